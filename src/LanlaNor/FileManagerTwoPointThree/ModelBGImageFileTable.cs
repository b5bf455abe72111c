/*
 * Holds the background images of a saved model as ten parallel ArrayLists. Entry i of each list
 * describes image i, so all ten must be added to and removed from together. Positions and scales
 * are split into one list per axis.
 */
using System;
using System.Collections;

namespace LanlaNor.FileManagerTwoPointThree
{
	/// <summary>
	/// The background images of a saved model: parallel lists, one entry per image.
	/// </summary>
	[Serializable]
	public partial class ModelBGImageFileTable
	{
		public ArrayList arBackgroundImageColors = new ArrayList();
		public ArrayList arBackgroundImageFileNames = new ArrayList();
		public ArrayList arBackgroundImageNames = new ArrayList();
		public ArrayList arBackgroundImagePosesX = new ArrayList();
		public ArrayList arBackgroundImagePosesY = new ArrayList();
		public ArrayList arBackgroundImagePosesZ = new ArrayList();
		public ArrayList arBackgroundImageScalesX = new ArrayList();
		public ArrayList arBackgroundImageScalesY = new ArrayList();
		public ArrayList arBackgroundImageScalesZ = new ArrayList();
		public ArrayList arBackgroundImageVisibles = new ArrayList();
		/// <summary>
		/// Has no initializer, so a new table starts at 0. The media file's matching field starts
		/// at -1 instead.
		/// </summary>
		public int selectedBackgroundImageIndex;
	}
}
