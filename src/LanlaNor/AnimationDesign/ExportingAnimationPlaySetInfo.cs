/*
 * Holds plain data naming an animation play set to export, non-intrinsic by default.
 */
namespace LanlaNor.AnimationDesign
{
    public class ExportingAnimationPlaySetInfo
    {
        public int playSetID;
        public bool isIntrinsic = false;

    }
}
