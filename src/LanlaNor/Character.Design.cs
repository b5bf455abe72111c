using System;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public abstract partial class Character
	{
		/// <summary>
		/// The root frame of an imported animation and the controller playing it.
		/// </summary>
		public class AnimationRootFrame
		{
			public Frame Frame;
			public AnimationController AnimationController;
		}

		private Hashtable allFramesHashtable = new Hashtable();

		/// <summary>
		/// The bone frames, in hierarchy order.
		/// </summary>
		public FrameDerived[] allBoneFrames
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach (FrameDerived frame in this.allFrames)
				{
					if (frame.isBoneFrame)
					{
						list.Add(frame);
					}
				}
				return (FrameDerived[])list.ToArray(typeof(FrameDerived));
			}
		}

		#region setting up
		/// <summary>
		/// Resolves the names kept for the default position and eye frames into frames and
		/// hands the defaults to the current action.
		/// </summary>
		public void InitializeBasicInfo()
		{
			this.UpdateAllFrameHashtable();
			if (!string.IsNullOrEmpty(this.defaultPositionFrameName))
			{
				this.defaultPositionFrame = this.GetFrame(this.defaultPositionFrameName);
			}
			if (!string.IsNullOrEmpty(this.eyeFrameName))
			{
				this.eyeFrame = this.GetFrame(this.eyeFrameName);
			}
			if (this.boneAction != null)
			{
				this.boneAction.positionFrame = this.DefaultPositionFrame;
				this.boneAction.positionFrameDirectionMain = this.defaultPositionFrameDirectionMain;
				this.boneAction.positionFrameDirectionSecond = this.defaultPositionFrameDirectionSecond;
				this.boneAction.eyeFrame = this.eyeFrame;
				this.boneAction.eyeDirInEyeFrame = this.eyeDirInEyeFrame;
				this.boneAction.eyeUpInEyeFrame = this.eyeUpInEyeFrame;
				this.boneAction.eyePosInEyeFrame = this.eyePosInEyeFrame;
				this.boneAction.shadowScale = this.shadowScale;
				this.boneAction.isBrightenShadow = this.isBrightenShadow;
				this.boneAction.shadowTransparency = this.shadowTransparency;
			}
		}

		/// <summary>
		/// Rebuilds allFrames and the frame lookup by name.
		/// </summary>
		public void UpdateAllFrameHashtable()
		{
			this.CollectFrames();
			this.allFramesHashtable.Clear();
			foreach (FrameDerived frame in this.allFrames)
			{
				if (frame.Name != null && !this.allFramesHashtable.ContainsKey(frame.Name))
				{
					this.allFramesHashtable[frame.Name] = frame;
				}
			}
		}

		/// <summary>
		/// Prepares the character for showing an animation: frames linked, matrices current,
		/// bounds known and the drawing data of the meshes in place.
		/// </summary>
		public void SetupAnimationDrawingData()
		{
			this.SetupAnimationDrawingData(true);
		}

		/// <summary>
		/// As above; with recomputeBounds false the bounds found before are kept.
		/// </summary>
		public void SetupAnimationDrawingData(bool recomputeBounds)
		{
			this.UpdateAllFrameHashtable();
			this.SetupBoneMatrices(this.frameRoot);
			this.UpdateFrameMatrices();
			if (recomputeBounds || this.objectRadiusStatic == 0)
			{
				this.ComputeBoundingSphere();
				this.objectRadiusStatic = this.objectRadius;
			}
		}

		public static FrameDerived[] GetAllFramesArray(Character character)
		{
			character.CollectFrames();
			return character.allFrames;
		}

		/// <summary>
		/// The radius around the root that holds every frame pivot, in world size (at least
		/// the character's own radius).
		/// </summary>
		public static float ComputeObjectRadiusFromHierarchy(Character character)
		{
			character.UpdateFrameMatrices();
			Vector3 center = character.ObjectCenter;
			float radius = character.ObjectRadius;
			foreach (FrameDerived frame in character.allFrames)
			{
				radius = Math.Max(radius, (GetFramePosition(frame) - center).Length());
			}
			return radius;
		}

		public static void GetAllTexturedMeshContainers(ArrayList meshes, FrameDerived frame)
		{
			if (frame == null)
			{
				return;
			}
			for (MeshContainerDerived mc = frame.MeshContainer as MeshContainerDerived; mc != null; mc = mc.NextMeshContainder())
			{
				Texture[] textures = mc.GetTextures();
				if (textures != null && Array.Exists(textures, t => t != null))
				{
					meshes.Add(mc);
				}
			}
			for (Frame child = frame.FirstChild; child != null; child = child.Sibling)
			{
				GetAllTexturedMeshContainers(meshes, (FrameDerived)child);
			}
		}

		/// <summary>
		/// A frame is a bone unless it only carries a mesh at the root.
		/// </summary>
		public static void SetBoneNature(Character character)
		{
			foreach (FrameDerived frame in character.allFrames)
			{
				character.CheckIfFrameIsBoneFrame(frame);
			}
		}

		/// <summary>
		/// Bones with no bone child and no mesh are virtual (end markers).
		/// </summary>
		public static void SetVirtualBone(Character character)
		{
			foreach (FrameDerived frame in character.allFrames)
			{
				frame.isVirtualBoneFrame = frame.isBoneFrame && !frame.hasMesh && FrameDerived.FindDirectChildBoneFrames(frame, true).Length == 0 && frame.parentFrame != null;
			}
		}

		/// <summary>
		/// Works out each frame's pivot (its origin in its own space) and the distance of its
		/// pivot to its parent's in world space.
		/// </summary>
		public static void SetupHelpingFrameInfos(Character character)
		{
			character.UpdateFrameMatrices();
			foreach (FrameDerived frame in character.allFrames)
			{
				if (frame.designPurposeProperties == null)
				{
					frame.designPurposeProperties = new FrameDerived.DesignPurposeProperties(frame);
				}
				frame.pivotPos = GetFramePosition(frame);
				frame.pivotPtToParentWSLength = frame.parentFrame != null ? (frame.pivotPos - GetFramePosition(frame.parentFrame)).Length() : 0f;
			}
		}

		public static void ConvertToLeftHandedMatrix(Character character)
		{
			foreach (FrameDerived frame in character.allFrames)
			{
				if (IsRightHanded(frame.TransformMatrixPrev))
				{
					Matrix m = Matrix.Scaling(1, 1, -1) * frame.TransformMatrixPrev;
					frame.TransformationMatrix = m;
					frame.TransformMatrixPrev = m;
					frame.isRightHanded = true;
					frame.isRightHandedChanged = true;
				}
			}
			character.UpdateFrameMatrices();
		}

		/// <summary>
		/// Takes out of the placement any scale it picked up, so that the scale stays in
		/// vScale alone.
		/// </summary>
		public void CorrectBaseMatrix()
		{
			Vector3 scale, translation;
			Quaternion rotation = DecomposeMatrix(this.baseMatrix, out scale, out translation);
			this.baseMatrix = Matrix.RotationQuaternion(rotation) * Matrix.Translation(translation);
			this.UpdateFrameMatrices();
		}

		/// <summary>
		/// Puts every frame below back to the matrix it was loaded with.
		/// </summary>
		public static void RestoreToOriginalPosition(FrameDerived frame)
		{
			if (frame == null)
			{
				return;
			}
			frame.TransformMatrixPrev = frame.TransformationMatrix;
			frame.vScale = new Vector3(1, 1, 1);
			for (Frame child = frame.FirstChild; child != null; child = child.Sibling)
			{
				RestoreToOriginalPosition((FrameDerived)child);
			}
		}

		public static void RenameFrame(Character character, FrameDerived frame, string newName)
		{
			if (frame == null)
			{
				return;
			}
			frame.Name = newName;
			foreach (MeshContainerDerived mc in character.GetMeshContainers())
			{
				mc.GenerateFrameNames();
			}
			character.UpdateAllFrameHashtable();
		}

		/// <summary>
		/// Adds a new frame named boneName under the parent, at the parent's pivot.
		/// </summary>
		public static void AddChildFrame(Character character, FrameDerived parentFrame, string boneName, out FrameDerived newChildFrame)
		{
			newChildFrame = new FrameDerived();
			newChildFrame.Name = boneName;
			newChildFrame.character = character;
			newChildFrame.TransformationMatrix = Matrix.Identity;
			newChildFrame.TransformMatrixPrev = Matrix.Identity;
			newChildFrame.actionSetting = new BoneActionSettings();
			newChildFrame.isBoneFrame = true;
			MeshContainerDerived mc = new MeshContainerDerived();
			mc.character = character;
			mc.frame = newChildFrame;
			mc.MeshData = new MeshData((Mesh)null);
			newChildFrame.MeshContainer = mc;
			parentFrame.AppendChild(newChildFrame);
			character.UpdateAllFrameHashtable();
			character.UpdateFrameMatrices();

			if (character.boneAction != null)
			{
				FrameAction frameAction = new FrameAction(character.boneAction, newChildFrame);
				FrameActionStep step = new FrameActionStep(0);
				step.parent = frameAction;
				step.boneActionSettings.matrix = newChildFrame.TransformMatrixPrev;
				step.boneActionSettings.vScale = newChildFrame.vScale;
				frameAction.steps.Add(step);
				character.boneAction.frameActionsHashtable[newChildFrame] = frameAction;
			}
		}

		public static void AddChildFrame(Character character, FrameDerived parentFrame, string boneName, out Character characterOut, out FrameDerived subFrame, out FrameDerived newChildFrame)
		{
			AddChildFrame(character, parentFrame, boneName, out newChildFrame);
			characterOut = character;
			subFrame = parentFrame;
		}
		#endregion

		#region selection
		/// <summary>
		/// Marks the frame (and the given earlier ones) as the support bones of the current
		/// binding; null clears all support marks.
		/// </summary>
		public void SelectSupportFrame(FrameDerived frame, FrameDerived[] otherSupportFrames)
		{
			foreach (FrameDerived f in this.allFrames)
			{
				if (f.designPurposeProperties != null)
				{
					f.designPurposeProperties.isSupportBone = false;
				}
			}
			MarkSupport(frame);
			if (otherSupportFrames != null)
			{
				foreach (FrameDerived f in otherSupportFrames)
				{
					MarkSupport(f);
				}
			}
		}

		private static void MarkSupport(FrameDerived frame)
		{
			if (frame != null && frame.designPurposeProperties != null)
			{
				frame.designPurposeProperties.isSupportBone = true;
			}
		}

		/// <summary>
		/// Marks the frame and everything below it for scaling.
		/// </summary>
		public void SelecteScaleFrames(FrameDerived frame, bool highlightOnly)
		{
			foreach (FrameDerived f in FrameDerived.GetContainingFrames(frame))
			{
				if (f.designPurposeProperties == null)
				{
					continue;
				}
				if (highlightOnly)
				{
					f.designPurposeProperties.isSelectedForScalingHighlight = true;
				}
				else
				{
					f.designPurposeProperties.isSelectedForScaling = true;
				}
			}
		}

		public void DeselecteScaleFrames(FrameDerived frame)
		{
			this.DeselecteScaleFrames(frame, false);
		}

		/// <summary>
		/// Clears the scaling marks of the frame and everything below it (only the highlight
		/// marks with highlightOnly).
		/// </summary>
		public void DeselecteScaleFrames(FrameDerived frame, bool highlightOnly)
		{
			if (frame == null)
			{
				return;
			}
			foreach (FrameDerived f in FrameDerived.GetContainingFrames(frame))
			{
				if (f.designPurposeProperties == null)
				{
					continue;
				}
				f.designPurposeProperties.isSelectedForScalingHighlight = false;
				if (!highlightOnly)
				{
					f.designPurposeProperties.isSelectedForScaling = false;
				}
			}
		}

		/// <summary>
		/// Highlights the frame and everything below it for scaling; null clears the
		/// highlight on all frames.
		/// </summary>
		public void SelectScaleHighlightFrames(FrameDerived frame)
		{
			this.DeselecteScaleFrames(this.frameRoot, true);
			if (frame != null)
			{
				this.SelecteScaleFrames(frame, true);
			}
		}

		public void ClearTemporaryFrameOperationInfo()
		{
			foreach (FrameDerived frame in this.allFrames)
			{
				if (frame.designPurposeProperties != null)
				{
					frame.designPurposeProperties.isSelectedForScalingHighlight = false;
					frame.designPurposeProperties.isSelectingForpinFrame = false;
					frame.designPurposeProperties.symmetricMirroringProperties = null;
				}
			}
			this.swapingFrames = false;
			this.swapFrameName = null;
			this.linkFrame = null;
			this.linkParentFrame = null;
			this.deletingFrame = null;
			this.deletingFrames = null;
		}

		/// <summary>
		/// True when the ray passes within the (scaled) bounding sphere, nearer than
		/// maxDistance.
		/// </summary>
		public bool IsUnderCursor(float maxDistance, Vector3 rayOrigin, Vector3 rayDirection, float radiusModifier)
		{
			float distance;
			return RayHitsSphere(rayOrigin, rayDirection, this.ObjectCenter, this.ObjectRadius * radiusModifier, out distance) && distance <= maxDistance;
		}

		private static bool RayHitsSphere(Vector3 origin, Vector3 direction, Vector3 center, float radius, out float distance)
		{
			distance = float.MaxValue;
			if (direction.Length() == 0)
			{
				return false;
			}
			direction.Normalize();
			Vector3 toCenter = center - origin;
			float along = Vector3.Dot(toCenter, direction);
			float d2 = Vector3.Dot(toCenter, toCenter) - along * along;
			if (d2 > radius * radius)
			{
				return false;
			}
			distance = Math.Max(0f, along - (float)Math.Sqrt(radius * radius - d2));
			return along >= -radius;
		}

		/// <summary>
		/// The bone whose segment (pivot to parent pivot) passes nearest the ray, within a
		/// tenth of the character's radius; null when none is that near.
		/// </summary>
		public FrameDerived FindUnderCursorBone(Vector3 rayOrigin, Vector3 rayDirection, bool excludeVirtualBone)
		{
			return FindUnderCursorBone(rayOrigin, rayDirection, excludeVirtualBone, false);
		}

		/// <summary>The nearest bone to the ray by its segment, or with pivotOnly by its pivot.</summary>
		private FrameDerived FindUnderCursorBone(Vector3 rayOrigin, Vector3 rayDirection, bool excludeVirtualBone, bool pivotOnly)
		{
			FrameDerived best = null;
			float bestDistance = this.ObjectRadius * 0.1f;
			if (rayDirection.Length() == 0)
			{
				return null;
			}
			rayDirection.Normalize();
			foreach (FrameDerived frame in this.allFrames)
			{
				if (!frame.isBoneFrame || (excludeVirtualBone && frame.isVirtualBoneFrame))
				{
					continue;
				}
				Vector3 a = GetFramePosition(frame);
				Vector3 b = !pivotOnly && frame.parentFrame != null ? GetFramePosition(frame.parentFrame) : a;
				float distance = DistanceRayToSegment(rayOrigin, rayDirection, a, b);
				if (distance < bestDistance)
				{
					bestDistance = distance;
					best = frame;
				}
			}
			return best;
		}

		/// <summary>
		/// Like FindUnderCursorBone, but tests each bone's pivot only.
		/// </summary>
		public FrameDerived FindUnderCursorBone2(Vector3 rayOrigin, Vector3 rayDirection, bool excludeVirtualBone)
		{
			return FindUnderCursorBone(rayOrigin, rayDirection, excludeVirtualBone, true);
		}

		private static float DistanceRayToSegment(Vector3 origin, Vector3 direction, Vector3 a, Vector3 b)
		{
			float best = float.MaxValue;
			for (int i = 0; i <= 10; i++)
			{
				Vector3 p = Vector3.Lerp(a, b, i / 10f);
				float along = Math.Max(0f, Vector3.Dot(p - origin, direction));
				best = Math.Min(best, (origin + direction * along - p).Length());
			}
			return best;
		}

		/// <summary>
		/// The frame pinned at the time: the pin key in force, else the root.
		/// </summary>
		public FrameDerived GetEffectivePinFrame(float timeScaleReading)
		{
			if (this.boneAction != null && this.boneAction.pinFrameObject != null)
			{
				PinFrameStep prev, current, next;
				int prevIndex, currentIndex, nextIndex;
				this.boneAction.pinFrameObject.GetPrevAndCurrentAndNextStep((int)timeScaleReading, out prev, out prevIndex, out current, out currentIndex, out next, out nextIndex);
				if (current != null && current.frameActionStep != null && current.frameActionStep.parent is FrameAction)
				{
					return ((FrameAction)current.frameActionStep.parent).frame;
				}
			}
			return this.frameRoot;
		}

		public ArrayList GetEffectSteps()
		{
			return this.boneAction != null ? this.boneAction.GetEffectSteps() : null;
		}

		public bool UsingWholeTextureContainer(TextureContainerCharacter textureContainer)
		{
			return this.UsingTexturePackOf(textureContainer, null);
		}

		public bool UsingTexturePack(TextureContainerCharacter.TexturePack texturePack)
		{
			return texturePack != null && this.UsingTexturePackOf(null, texturePack);
		}

		private bool UsingTexturePackOf(TextureContainerCharacter container, TextureContainerCharacter.TexturePack texturePack)
		{
			if (this.boneAction == null)
			{
				return false;
			}
			ArrayList packs = new ArrayList();
			packs.Add(this.boneAction.shadowTexturePack);
			if (this.boneAction.effectObject != null)
			{
				packs.Add(this.boneAction.effectObject.GetParticleTexturePack());
			}
			packs.Add(this.GetParticleTexturePack());
			foreach (TextureContainerCharacter.TexturePack pack in packs)
			{
				if (pack != null && (pack == texturePack || (container != null && pack.container == container)))
				{
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
