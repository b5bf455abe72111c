/*
 * Rebuilds one polygon's front-facing flags as a bool array sized from its vertex data. The first
 * two flags come from inline fields and the rest from frontFacingsExtended, all read from the info
 * array entry at polyIndexInArray.
 */
namespace LanlaNor{
    public struct BasePolygonFrontFacingInfo {
        public bool frontFacings0;
        public bool frontFacings1;
        public bool[] frontFacingsExtended;
        public static bool[] GetPolyFrontFacings(BasePolygon poly,BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos) {
            BasePolygon polygon = poly;
            // Subtracting two gives one flag per vertex past the second; for example, 4 vertices
            // produce flags at indexes 0 and 1.
            int numVertexs_XXX = polygon.component.ar_PolyVertexInfos[polygon.polyIndexInArray].numVertexs_XXX-2;

            bool[] flagArray = new bool[numVertexs_XXX];

            BasePolygonFrontFacingInfo basePolygonFrontFacingInfo=ar_BasePolygonFrontFacingInfos[polygon.polyIndexInArray];

            switch(numVertexs_XXX){
            case 1:
                flagArray[0]=basePolygonFrontFacingInfo.frontFacings0;
                break;
            case 2:
                flagArray[0]=basePolygonFrontFacingInfo.frontFacings0;
                flagArray[1]=basePolygonFrontFacingInfo.frontFacings1;
                break;
            default:
                flagArray[0]=basePolygonFrontFacingInfo.frontFacings0;
                flagArray[1]=basePolygonFrontFacingInfo.frontFacings1;

                // This case needs frontFacingsExtended to be non-null with length no greater than
                // count minus two; entries it does not reach remain false.
                for(int stuff=0;stuff<basePolygonFrontFacingInfo.frontFacingsExtended.Length;stuff++){
                     flagArray[stuff+2]=basePolygonFrontFacingInfo.frontFacingsExtended[stuff];
                }
                break;
            }

            return flagArray;
        }
    }
}
