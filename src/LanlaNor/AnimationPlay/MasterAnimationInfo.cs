/*
 * Adds nothing to AnimationInfo; its constructor forwards each argument to the base constructor
 * unchanged.
 */
using System;
using SlimDX.DirectInput;

namespace LanlaNor.AnimationPlay
{
	public class MasterAnimationInfo : AnimationInfo
	{

		public MasterAnimationInfo(CharacterInfo characterInfo, string aniName, string aniGuid, BoneAction.Type type) : base(characterInfo, aniName, aniGuid, type)
		{

		}

	}
}
