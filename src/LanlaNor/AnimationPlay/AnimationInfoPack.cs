/*
 * Holds a character name and four attaching flags as public fields, with no behavior.
 */
namespace LanlaNor.AnimationPlay
{
	public class AnimationInfoPack
	{
		public string characterNameInAnimation;

		public bool totalAttachingFree;
		public bool totalAttaching;
		public bool firstStepAttachingFree;
		public bool lastStepAttachingFree;

		public AnimationInfoPack()
		{
		}
	}
}
