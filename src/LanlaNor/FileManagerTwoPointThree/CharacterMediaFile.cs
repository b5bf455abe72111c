using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// The media file of one library mesh (MediaSource.srm): its texture files and background
	/// images with their bytes, in parallel lists (one entry per texture or per image).
	/// </summary>
	[Serializable]
	public class CharacterMediaFile
	{
		public ArrayList arTexturFileNames = new ArrayList();
		public ArrayList arBytes = new ArrayList();
		public ArrayList arTextureAlphaState = new ArrayList();
		public ArrayList arBackgroundImageNames = new ArrayList();
		public ArrayList arBackgroundImageBytes = new ArrayList();
		public ArrayList arBackgroundImageColors = new ArrayList();
		public ArrayList arBackgroundImagePosesX = new ArrayList();
		public ArrayList arBackgroundImagePosesY = new ArrayList();
		public ArrayList arBackgroundImagePosesZ = new ArrayList();
		public ArrayList arBackgroundImageScalesX = new ArrayList();
		public ArrayList arBackgroundImageScalesY = new ArrayList();
		public ArrayList arBackgroundImageScalesZ = new ArrayList();
		public ArrayList arBackgroundImageVisibles = new ArrayList();
		public int selectedBackgroundImageIndex = -1;
	}
}
