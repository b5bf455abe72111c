using System;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public abstract partial class Character
	{
		public const string FrameRootDefaultName = "FrameRoot";
		private const float MinRadius = 0.000001f;

		public FrameDerived frameRoot;
		/// <summary>
		/// Every frame of the hierarchy, parents before children (pre-order from frameRoot).
		/// </summary>
		public FrameDerived[] allFrames = new FrameDerived[0];
		public FrameDerived selectedFrame;
		/// <summary>
		/// Centre of the bounding sphere in object space; objectRadius is its radius.
		/// </summary>
		public Vector3 objectCenter;
		public BoundingBox objectBoundingBox;

		#region hierarchy
		/// <summary>
		/// Rebuilds allFrames from frameRoot and links each frame to this character, its parent
		/// frame and its depth (frameLevel, 0 for the root).
		/// </summary>
		public void CollectFrames()
		{
			ArrayList list = new ArrayList();
			if (this.frameRoot != null)
			{
				this.frameRoot.parentFrame = null;
				this.CollectFrames(this.frameRoot, 0, list);
			}
			this.allFrames = (FrameDerived[])list.ToArray(typeof(FrameDerived));
		}

		private void CollectFrames(FrameDerived frame, int level, ArrayList list)
		{
			frame.character = this;
			frame.frameLevel = level;
			list.Add(frame);
			for (Frame child = frame.FirstChild; child != null; child = child.Sibling)
			{
				FrameDerived childFrame = (FrameDerived)child;
				childFrame.parentFrame = frame;
				this.CollectFrames(childFrame, level + 1, list);
			}
		}

		/// <summary>
		/// The frame of that name in this character's hierarchy, or null.
		/// </summary>
		public FrameDerived GetFrame(string frameName)
		{
			if (this.frameRoot == null || frameName == null)
			{
				return null;
			}
			return FrameDerived.GetFrame(frameName, this.frameRoot);
		}

		public FrameDerived GetFrame(int index)
		{
			return index >= 0 && index < this.allFrames.Length ? this.allFrames[index] : null;
		}

		public int GetFrameIndex(FrameDerived frame)
		{
			return Array.IndexOf(this.allFrames, frame);
		}

		/// <summary>
		/// Makes the frame the selected one (null clears the selection); only a frame of this
		/// character can be selected.
		/// </summary>
		public void SelectFrame(FrameDerived frame)
		{
			this.SelectFrame(frame, null);
		}

		/// <summary>
		/// Selects the frame and marks the bone selection on the frames: the frame itself,
		/// its parent bone, and forParentFrame as the frame picked to become a parent. Nulls
		/// clear the marks.
		/// </summary>
		public void SelectFrame(FrameDerived frame, FrameDerived forParentFrame)
		{
			this.selectedFrame = frame != null && Array.IndexOf(this.allFrames, frame) >= 0 ? frame : null;
			foreach (FrameDerived f in this.allFrames)
			{
				if (f.designPurposeProperties == null)
				{
					continue;
				}
				f.designPurposeProperties.selected = f == this.selectedFrame;
				f.designPurposeProperties.isBoneSelected = f == this.selectedFrame;
				f.designPurposeProperties.isParentBoneSelected = this.selectedFrame != null && f == this.selectedFrame.parentFrame;
				f.designPurposeProperties.isSelectedForParent = f == forParentFrame;
			}
		}

		/// <summary>
		/// The mesh containers on all frames, in frame order.
		/// </summary>
		public ArrayList GetMeshContainers()
		{
			ArrayList list = new ArrayList();
			foreach (FrameDerived frame in this.allFrames)
			{
				for (MeshContainerDerived mc = frame.MeshContainer as MeshContainerDerived; mc != null; mc = mc.NextMeshContainder())
				{
					list.Add(mc);
				}
			}
			return list;
		}

		/// <summary>
		/// Gives every frame one empty mesh container of this character, dropping what the
		/// frames held.
		/// </summary>
		public void EmptyMeshContainers()
		{
			this.CollectFrames();
			foreach (FrameDerived frame in this.allFrames)
			{
				MeshContainerDerived meshContainer = new MeshContainerDerived();
				meshContainer.character = this;
				meshContainer.frame = frame;
				meshContainer.MeshData = new MeshData((Mesh)null);
				frame.MeshContainer = meshContainer;
				frame.hasMesh = false;
				frame.hasSkin = false;
			}
		}

		/// <summary>
		/// Links every skinned mesh container below the frame to the frames its bones are named
		/// after, and keeps each bone's offset matrix.
		/// </summary>
		public void SetupBoneMatrices(FrameDerived frame)
		{
			if (frame == null)
			{
				return;
			}
			if (this.frameRoot == frame)
			{
				this.CollectFrames();
			}

			for (MeshContainerDerived mc = frame.MeshContainer as MeshContainerDerived; mc != null; mc = mc.NextMeshContainder())
			{
				mc.character = this;
				mc.frame = frame;
				frame.hasMesh = mc.MeshData != null && mc.MeshData.Mesh != null;
				SkinInfo skinInfo = mc.SkinInfo;
				if (skinInfo != null && skinInfo.BoneCount > 0)
				{
					FrameDerived[] frames = new FrameDerived[skinInfo.BoneCount];
					Matrix[] offsets = new Matrix[skinInfo.BoneCount];
					for (int i = 0; i < skinInfo.BoneCount; i++)
					{
						frames[i] = this.GetFrame(skinInfo.GetBoneName(i));
						offsets[i] = skinInfo.GetBoneOffsetMatrix(i);
					}
					mc.SetFrames(frames);
					mc.SetOffsetMatrices(offsets);
					frame.hasSkin = true;
				}
			}

			for (Frame child = frame.FirstChild; child != null; child = child.Sibling)
			{
				this.SetupBoneMatrices((FrameDerived)child);
			}
		}

		/// <summary>
		/// Decides whether a frame is a bone: by default any frame that is not the root and
		/// carries no mesh of its own, or that skinned meshes are bound to.
		/// </summary>
		protected virtual void CheckIfFrameIsBoneFrame(FrameDerived frame)
		{
			bool usedBySkin = false;
			foreach (MeshContainerDerived mc in this.GetMeshContainers())
			{
				FrameDerived[] frames = mc.IsSkinInfoValid ? mc.GetFrames() : null;
				if (frames != null && Array.IndexOf(frames, frame) >= 0)
				{
					usedBySkin = true;
					break;
				}
			}
			frame.isBoneFrame = usedBySkin || (frame != this.frameRoot && !frame.hasMesh);
		}

		/// <summary>
		/// The length a bone is drawn with: by default the distance to its first child, else
		/// the given length.
		/// </summary>
		protected virtual float SetBoneLength(FrameDerived frame, float boneLength, float boneWidth)
		{
			FrameDerived[] children = FrameDerived.FindDirectChildBoneFrames(frame, false);
			if (children.Length > 0)
			{
				Matrix m = children[0].TransformMatrixPrev;
				float length = new Vector3(m.M41, m.M42, m.M43).Length();
				if (length > 0)
				{
					return length;
				}
			}
			return boneLength;
		}

		protected virtual float SetBoneWidth(FrameDerived frame, float boneWidth)
		{
			return boneWidth;
		}
		#endregion

		#region matrices
		/// <summary>
		/// Recomputes every frame's world matrix from the root down: a child's local matrix
		/// (its translation stretched by the parent's vScale) times the parent's unscaled
		/// combined matrix; the root sits on ObjectMatrix. CombinedTransformationMatrix adds the
		/// frame's own vScale in front.
		/// </summary>
		public override void UpdateFrameMatrices()
		{
			if (this.frameRoot != null)
			{
				this.UpdateFrameMatrices(this.frameRoot, this.ObjectMatrix);
			}
		}

		/// <summary>
		/// Recomputes the world matrices of the frame and everything below it, from its
		/// parent's current matrix.
		/// </summary>
		public void UpdateFrameMatricesDownward(FrameDerived frame)
		{
			if (frame == null)
			{
				return;
			}
			this.UpdateFrameMatricesFromParent(frame, frame.parentFrame == null ? this.ObjectMatrix : frame.parentFrame.combinedMatToChildren, null);
		}

		/// <summary>
		/// Same as UpdateFrameMatricesDownward(frame).
		/// </summary>
		public void UpdateFrameMatrices(FrameDerived frame)
		{
			this.UpdateFrameMatricesDownward(frame);
		}

		/// <summary>
		/// Gives the frame the world matrix (its own scale included) and brings everything
		/// below it along.
		/// </summary>
		public void UpdateFrameMatricesDownward(FrameDerived frame, Matrix combinedMatrix)
		{
			this.UpdateFrameMatrices(frame, combinedMatrix, (FrameDerived)null);
		}

		/// <summary>
		/// Gives the frame the world matrix (its own scale included) and brings the frames
		/// below it along, leaving out stopFrame and what hangs below it.
		/// </summary>
		public void UpdateFrameMatrices(FrameDerived frame, Matrix combinedMatrix, FrameDerived stopFrame)
		{
			if (frame == null)
			{
				return;
			}
			frame.CombinedTransformationMatrix = combinedMatrix;
			frame.combinedMatToChildren = Matrix.Invert(Matrix.Scaling(frame.vScale)) * combinedMatrix;
			for (Frame child = frame.FirstChild; child != null; child = child.Sibling)
			{
				if (child != stopFrame)
				{
					this.UpdateFrameMatrices((FrameDerived)child, frame.combinedMatToChildren, stopFrame);
				}
			}
		}

		private void UpdateFrameMatrices(FrameDerived frame, Matrix parentMatrix)
		{
			this.UpdateFrameMatricesFromParent(frame, parentMatrix, null);
		}

		private void UpdateFrameMatricesFromParent(FrameDerived frame, Matrix parentMatrix, FrameDerived stopFrame)
		{
			Matrix local = frame.TransformMatrixPrev;
			if (frame.parentFrame != null)
			{
				Vector3 s = frame.parentFrame.vScale;
				local.M41 *= s.X;
				local.M42 *= s.Y;
				local.M43 *= s.Z;
			}
			frame.combinedMatToChildren = local * parentMatrix;
			frame.CombinedTransformationMatrix = Matrix.Scaling(frame.vScale) * frame.combinedMatToChildren;

			for (Frame child = frame.FirstChild; child != null; child = child.Sibling)
			{
				if (child != stopFrame)
				{
					this.UpdateFrameMatricesFromParent((FrameDerived)child, frame.combinedMatToChildren, stopFrame);
				}
			}
		}

		/// <summary>
		/// The pivot of the frame in world space.
		/// </summary>
		public static Vector3 GetFramePosition(FrameDerived frame)
		{
			Matrix m = frame.CombinedTransformationMatrix;
			return new Vector3(m.M41, m.M42, m.M43);
		}
		#endregion

		#region bounds
		/// <summary>
		/// Object space positions of all mesh vertices, moved by their frames as posed now.
		/// Vertices come from the containers' CPU copies, else from the mesh vertex buffers.
		/// </summary>
		public ArrayList GetMeshVertexPositions()
		{
			ArrayList positions = new ArrayList();
			Matrix toObject = Matrix.Invert(this.ObjectMatrix);
			foreach (MeshContainerDerived mc in this.GetMeshContainers())
			{
				Matrix toWorld = mc.frame != null ? mc.frame.CombinedTransformationMatrix : this.ObjectMatrix;
				Matrix m = toWorld * toObject;
				foreach (Vector3 v in GetContainerPositions(mc))
				{
					positions.Add(Vector3.TransformCoordinate(v, m));
				}
			}
			return positions;
		}

		private static ArrayList GetContainerPositions(MeshContainerDerived mc)
		{
			ArrayList list = new ArrayList();
			if (mc.vertsPositionNormal != null) foreach (CustomVertex.PositionNormal v in mc.vertsPositionNormal) list.Add(v.Position);
			else if (mc.vertsPositionNormalTextured != null) foreach (CustomVertex.PositionNormalTextured v in mc.vertsPositionNormalTextured) list.Add(v.Position);
			else if (mc.vertsPositionNormalColored != null) foreach (CustomVertex.PositionNormalColored v in mc.vertsPositionNormalColored) list.Add(v.Position);
			else if (mc.vertsPositionNormalColoredTextured != null) foreach (PositionNormalColoredTextured v in mc.vertsPositionNormalColoredTextured) list.Add(v.Position);
			else if (mc.MeshData != null && mc.MeshData.Mesh != null)
			{
				Mesh mesh = mc.MeshData.Mesh;
				DataStream stream = mesh.LockVertexBuffer(LockFlags.ReadOnly);
				byte[] vertex = new byte[mesh.BytesPerVertex];
				for (int i = 0; i < mesh.VertexCount && mesh.BytesPerVertex >= 12; i++)
				{
					stream.Position = (long)i * mesh.BytesPerVertex;
					stream.Read(vertex, 0, vertex.Length);
					list.Add(new Vector3(BitConverter.ToSingle(vertex, 0), BitConverter.ToSingle(vertex, 4), BitConverter.ToSingle(vertex, 8)));
				}
				mesh.UnlockVertexBuffer();
			}
			return list;
		}

		/// <summary>
		/// Computes objectCenter, objectRadius and objectBoundingBox (object space) from the
		/// meshes as posed now. A character without mesh vertices is bounded by its frame
		/// pivots, keeping the centre and radius its type or holder gave it when the pivots lie
		/// closer together.
		/// The radius never drops below MinRadius.
		/// </summary>
		public void ComputeBoundingSphere()
		{
			ArrayList positions = this.GetMeshVertexPositions();
			bool fromMeshes = positions.Count > 0;
			if (!fromMeshes)
			{
				Matrix toObject = Matrix.Invert(this.ObjectMatrix);
				foreach (FrameDerived frame in this.allFrames)
				{
					positions.Add(Vector3.TransformCoordinate(GetFramePosition(frame), toObject));
				}
			}
			if (positions.Count == 0)
			{
				return;
			}

			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			foreach (Vector3 v in positions)
			{
				min = new Vector3(Math.Min(min.X, v.X), Math.Min(min.Y, v.Y), Math.Min(min.Z, v.Z));
				max = new Vector3(Math.Max(max.X, v.X), Math.Max(max.Y, v.Y), Math.Max(max.Z, v.Z));
			}
			this.objectBoundingBox = new BoundingBox(min, max);
			Vector3 center = (min + max) * 0.5f;
			float radius = 0;
			foreach (Vector3 v in positions)
			{
				radius = Math.Max(radius, (v - center).Length());
			}
			if (fromMeshes || radius > this.objectRadius)
			{
				this.objectCenter = center;
			}
			this.objectRadius = Math.Max(fromMeshes ? radius : Math.Max(radius, this.objectRadius), MinRadius);
		}

		/// <summary>
		/// The centre of the bounding sphere in world space.
		/// </summary>
		public virtual Vector3 ObjectCenter
		{
			get { return Vector3.TransformCoordinate(this.objectCenter, this.ObjectMatrix); }
		}
		#endregion
	}
}
