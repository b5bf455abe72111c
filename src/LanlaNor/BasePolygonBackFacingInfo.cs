/*
 * Expands one polygon's stored back-facing flags into a plain bool array. It looks up the
 * polygon's entry by polyIndexInArray, keeping the first two flags as fields and any further ones
 * in an extra array.
 */
namespace LanlaNor{
    public struct BasePolygonBackFacingInfo {
        public bool backFacings0;
        public bool backFacings1;
        public bool[] backFacingsExtended;
        public static bool[] GetPolyBackFacings(BasePolygon poly,BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos) {
            BasePolygon polygon = poly;
            // The flag count is the vertex count minus two, so a polygon with 5 vertices yields 3
            // flags.
            int numVertexs_XXX = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX-2;

            bool[] flagArray = new bool[numVertexs_XXX];

            BasePolygonBackFacingInfo basePolygonBackFacingInfo=ar_BasePolygonBackFacingInfos[polygon.polyIndexInArray];

            switch(numVertexs_XXX){
            case 1:
                flagArray[0]=basePolygonBackFacingInfo.backFacings0;
                break;
            case 2:
                flagArray[0]=basePolygonBackFacingInfo.backFacings0;
                flagArray[1]=basePolygonBackFacingInfo.backFacings1;
                break;
            default:
                flagArray[0]=basePolygonBackFacingInfo.backFacings0;
                flagArray[1]=basePolygonBackFacingInfo.backFacings1;

                // Copies extended flags from index 2 onward. backFacingsExtended must be non-null
                // and hold at most count minus two entries; any unfilled slots stay false.
                for(int stuff=0;stuff<basePolygonBackFacingInfo.backFacingsExtended.Length;stuff++){
                     flagArray[stuff+2]=basePolygonBackFacingInfo.backFacingsExtended[stuff];
                }
                break;
            }

            return flagArray;
        }
    }
}
