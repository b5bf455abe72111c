/*
 * Unpacks one polygon's visibility flags, stored as two fields plus an extended array, into a bool
 * array. The caller supplies the array's length as numFaces.
 */
namespace LanlaNor{
    public struct BasePolygonVisibleInfo {
        public bool visibles0;
        public bool visibles1;
        public bool[] visiblesExtended;
        public static bool[] GetPolyVisibles(int polyIndexInArray, int numFaces, BasePolygonVisibleInfo[] ar_BasePolygonVisibleInfos) {
            bool[] flagArray = new bool[numFaces];

            BasePolygonVisibleInfo basePolygonVisibleInfo=ar_BasePolygonVisibleInfos[polyIndexInArray];

            // Counts 1 and 2 read only the inline fields. Larger counts also copy visiblesExtended
            // from index 2 onward, so it must be non-null; numFaces 4 with one extended flag
            // leaves index 3 false.
            switch(numFaces){
            case 1:
                flagArray[0]=basePolygonVisibleInfo.visibles0;
                break;
            case 2:
                flagArray[0]=basePolygonVisibleInfo.visibles0;
                flagArray[1]=basePolygonVisibleInfo.visibles1;
                break;
            default:
                flagArray[0]=basePolygonVisibleInfo.visibles0;
                flagArray[1]=basePolygonVisibleInfo.visibles1;

                for(int stuff=0;stuff<basePolygonVisibleInfo.visiblesExtended.Length;stuff++){
                     flagArray[stuff+2]=basePolygonVisibleInfo.visiblesExtended[stuff];
                }
                break;
            }

            return flagArray;
        }
    }
}
