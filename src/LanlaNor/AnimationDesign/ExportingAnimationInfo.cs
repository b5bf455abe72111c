/*
 * Holds plain data for one character animation action to export; isIntrinsic defaults to false.
 */
namespace LanlaNor.AnimationDesign
{
    public class ExportingAnimationInfo
    {
        public int      characterID;
        public string   characterGuid;
        public string   typeName;
        public int      actionID;
        public bool     isIntrinsic = false;

    }
}
