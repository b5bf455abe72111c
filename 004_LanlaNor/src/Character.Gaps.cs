using System;
using System.Collections;

namespace LanlaNor
{
	public abstract partial class Character
	{
		#region Embree and texture baking state
		/// <summary>
		/// Set when the object's placement changed since the Embree scene last took its matrix
		/// (polygon, edge and vertex scenes each track it); the Embree update clears them.
		/// </summary>
		public bool objTransformed_Embree_Poly = false;
		public bool objTransformed_Embree_Edge = false;
		public bool objTransformed_Embree_Vertex = false;

		/// <summary>Whether this boolean object is the one picked in the boolean operation.</summary>
		public bool isSelectedBooleanObj = false;

		/// <summary>The mesh whose faces the texture baking draws; null when not baking.</summary>
		public MeshContainerDerived textureBakingMesh;

		/// <summary>One flag per face of textureBakingMesh: whether the baking pass draws it.</summary>
		public bool[] faceDrawStates;
		#endregion

		/// <summary>
		/// The root of a character that loads no mesh (its body is built on the device): a bone
		/// frame with an identity transform, as the sound container makes it.
		/// </summary>
		protected void CreateIdentityRootBoneFrame()
		{
			frameRoot = new FrameDerived();
			frameRoot.character = this;
			frameRoot.isBoneFrame = true;
			frameRoot.Name = FrameRootDefaultName;
			frameRoot.TransformationMatrix = SlimDX.Matrix.Identity;
			frameRoot.TransformMatrixPrev = frameRoot.TransformationMatrix;
		}
	}
}
