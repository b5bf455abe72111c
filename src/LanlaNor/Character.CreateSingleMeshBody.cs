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
		/// <summary>
		/// Loads the body as one mesh on the root frame (from the body file, or from xFileStream
		/// when the object comes from the library) with its materials; the file's bytes are kept
		/// for storing the object. The terrain and morph objects load their bodies so.
		/// </summary>
		protected void CreateSingleMeshBody(string file, out SlimDX.Direct3D9.Mesh mesh, out SlimDX.Direct3D9.ExtendedMaterial[] materials)
		{
			SlimDX.DataStream stream;

			if (this.xFileStream == null && file != null && System.IO.File.Exists(file))
			{
				this.xFileBytes = System.IO.File.ReadAllBytes(file);
			}
			this.CreateAnimationSingleMesh(file, true, out mesh, out stream, out materials);
			if (this.xFileStream != null)
			{
				this.xFileStream.Close();
				this.xFileStream = null;
			}

			this.frameRoot = new FrameDerived();
			this.frameRoot.Name = FrameRootDefaultName;
			this.frameRoot.character = this;
			this.frameRoot.TransformationMatrix = SlimDX.Matrix.Identity;
			this.frameRoot.TransformMatrixPrev = SlimDX.Matrix.Identity;
			MeshContainerDerived meshContainer = new MeshContainerDerived();
			meshContainer.character = this;
			meshContainer.frame = this.frameRoot;
			meshContainer.MeshData = new SlimDX.Direct3D9.MeshData(mesh);
			this.frameRoot.MeshContainer = meshContainer;
			this.frameRoot.hasMesh = mesh != null;

			for (int i = 0; i < materials.Length; i++)
			{
				// Ambient follows diffuse, as for the other mesh characters.
				SlimDX.Direct3D9.Material mat = materials[i].MaterialD3D;
				mat.Ambient = mat.Diffuse;
				materials[i].MaterialD3D = mat;
			}
			meshContainer.SetMaterials(materials);
			meshContainer.SetOriginalMaterial(materials);
			meshContainer.SetTextures(new SlimDX.Direct3D9.Texture[materials.Length]);
		}
	}
}
