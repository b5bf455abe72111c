using System;
using System.Collections;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public abstract partial class Character
	{
		#region creating
		/// <summary>
		/// Loads the body, links the frames, finds the bones and the bounds, gives the character
		/// a first action holding its pose and makes its device objects. False when there is no
		/// frame to animate, as when the loader cannot read the body file.
		/// </summary>
		public virtual bool InitializeCharacter(Device device)
		{
			this.device = device;
			string file = null;
			if (!string.IsNullOrEmpty(this.bodyMeshFileName))
			{
				file = string.IsNullOrEmpty(this.bodyMeshPath) ? this.bodyMeshFileName : Path.Combine(this.bodyMeshPath, this.bodyMeshFileName);
			}
			try
			{
				this.CreateAnimation(file);
			}
			catch (SlimDXException)
			{
				this.frameRoot = null;
			}
			if (this.frameRoot == null)
			{
				return false;
			}

			this.CollectFrames();
			foreach (FrameDerived frame in this.allFrames)
			{
				if (frame.actionSetting == null)
				{
					frame.actionSetting = new BoneActionSettings();
				}
				// A character in the designer keeps design data on its frames (its stored pose is read into them).
				if (frame.designPurposeProperties == null && this.IsInDesignMode)
				{
					frame.designPurposeProperties = new FrameDerived.DesignPurposeProperties(frame);
				}
				if (frame.transformPrev == Matrix.Identity)
				{
					frame.transformPrev = frame.TransformationMatrix;
				}
				this.CheckIfFrameIsBoneFrame(frame);
			}
			this.UpdateFrameMatrices();
			this.ComputeBoundingSphere();

			if (this.boneAction == null)
			{
				this.boneAction = this.CreateNewBoneAction(BoneAction.Type.Standard, 1f);
				this.FillFirstKeys(this.boneAction);
			}
			if (device != null)
			{
				this.InitializeDeviceObjects(device);
			}
			return true;
		}

		public virtual bool InitializeCharacter(Device device, bool isImportingCharacter)
		{
			this.isImportingCharacter = isImportingCharacter;
			return this.InitializeCharacter(device);
		}

		/// <summary>
		/// Builds frameRoot and the meshes from the body file (or from xFileStream when set): its
		/// frames with their meshes and the controller of its animation sets, as the X file
		/// hierarchy loader gives them. Without a file the root frame stays empty.
		/// </summary>
		protected virtual void CreateAnimation(string file)
		{
			this.frameRoot = new FrameDerived();
			this.frameRoot.Name = FrameRootDefaultName;
			this.frameRoot.character = this;
			this.frameRoot.TransformationMatrix = Matrix.Identity;
			this.frameRoot.TransformMatrixPrev = Matrix.Identity;

			if ((file != null && File.Exists(file) || this.xFileStream != null) && this.device != null)
			{
				AnimationController controller;
				Frame root;
				if (this.xFileStream != null)
				{
					this.xFileStream.Position = 0;
					root = Frame.LoadHierarchyFromX(this.device, this.xFileStream, MeshFlags.Managed, new AllocateHierarchyDerived(this), null, out controller);
				}
				else
				{
					root = Frame.LoadHierarchyFromX(this.device, file, MeshFlags.Managed, new AllocateHierarchyDerived(this), null, out controller);
				}
				this.frameRoot = (FrameDerived)root;
				this.frameRoot.Name = this.frameRoot.Name ?? FrameRootDefaultName;
				this.animationRootFrame = new AnimationRootFrame();
				this.animationRootFrame.Frame = root;
				this.animationRootFrame.AnimationController = controller;
			}
			// Frames without a mesh get an empty mesh container.
			this.CollectFrames();
			foreach (FrameDerived frame in this.allFrames)
			{
				if (frame.MeshContainer == null)
				{
					frame.MeshContainer = new MeshContainerDerived();
					frame.MeshContainer.MeshData = new MeshData((Mesh)null);
				}
			}
			this.SetupBoneMatrices(this.frameRoot);
		}

		/// <summary>
		/// Reads one mesh with its materials from the X file (or from xFileStream when set).
		/// With readMaterials false the materials come back empty.
		/// </summary>
		protected void CreateAnimationSingleMesh(string file, bool readMaterials, out Mesh mesh, out DataStream stream, out ExtendedMaterial[] materials)
		{
			stream = null;
			if (this.xFileStream != null)
			{
				this.xFileStream.Position = 0;
				mesh = Mesh.FromStream(this.device, this.xFileStream, MeshFlags.Managed);
			}
			else
			{
				mesh = Mesh.FromFile(this.device, file, MeshFlags.Managed);
			}
			materials = mesh != null && readMaterials ? mesh.GetMaterials() : new ExtendedMaterial[0];
		}

		protected virtual void InitializeDeviceObjects(Device device)
		{
			this.device = device;
		}

		protected virtual void RestoreDeviceObjects(object sender, EventArgs e)
		{
		}
		#endregion

		#region cloning
		/// <summary>
		/// A new character of the same class with its own copy of this one's frames.
		/// </summary>
		public virtual Character Clone()
		{
			return this.Clone((Character)Activator.CreateInstance(this.GetType()));
		}

		/// <summary>
		/// Fills the given new character with this one's identity, placement, media and state;
		/// the frame hierarchy and its mesh pieces are copied for the new character, so each
		/// copy places its frames by its own base matrix, and the action is cloned for it.
		/// </summary>
		protected virtual Character Clone(Character character)
		{
			character.characterID = this.characterID;
			character.meshID = this.meshID;
			character.meshGUID = this.meshGUID;
			character.isMeshIntrinsic = this.isMeshIntrinsic;
			character.characterName = this.characterName;
			character.typeName = this.typeName;
			character.characterGroupName = this.characterGroupName;
			character.characterGuid = this.characterGuid;
			character.isCharacterIntrinsic = this.isCharacterIntrinsic;
			character.bodyMeshPath = this.bodyMeshPath;
			character.bodyMeshFileName = this.bodyMeshFileName;
			character.graphicWindow = this.graphicWindow;
			character.isInDesignMode = this.isInDesignMode;
			character.isInModifying = this.isInModifying;
			character.device = this.device;
			character.isInModeling = this.isInModeling;

			character.baseMatrixInternal = this.baseMatrixInternal;
			character.vScaleInternal = this.vScaleInternal;
			character.refBaseMatrix = this.refBaseMatrix;
			character.refBaseVScale = this.refBaseVScale;
			character.objectRadius = this.objectRadius;
			character.objectCenter = this.objectCenter;
			character.objectBoundingBox = this.objectBoundingBox;

			if (this.frameRoot != null)
			{
				Hashtable clonedFrames = new Hashtable();
				character.frameRoot = this.CloneFrames(this.frameRoot, character, clonedFrames);
				character.UpdateAllFrameHashtable();
				// The mesh pieces look their bone frames up by name, so they follow the frames.
				foreach (DictionaryEntry entry in clonedFrames)
				{
					MeshContainerDerived meshContainer = ((FrameDerived)entry.Key).MeshContainer as MeshContainerDerived;
					if (meshContainer != null)
					{
						MeshContainerDerived meshContainerNew = meshContainer.Clone(character);
						meshContainerNew.frame = (FrameDerived)entry.Value;
						meshContainerNew.frame.MeshContainer = meshContainerNew;
					}
				}
			}
			else
			{
				character.allFrames = this.allFrames;
			}
			character.isSingleMesh = this.isSingleMesh;
			character.hasTransparentMaterial = this.hasTransparentMaterial;
			character.textureFileNames = this.textureFileNames;
			character.textureFileNames_FromSourceFile = this.textureFileNames_FromSourceFile;
			character.textureStreams = this.textureStreams;
			character.textureAlphaStates = this.textureAlphaStates;
			character.visible = this.visible;
			character.skinVisible = this.skinVisible;
			character.isDesignVisible = this.isDesignVisible;
			character.drawInTransparent = this.drawInTransparent;
			character.drawInWireFrame = this.drawInWireFrame;
			character.notMaintainBaseMatixOnBindingAtAll = this.notMaintainBaseMatixOnBindingAtAll;
			character.renderFrontFaceFirstInNoneCullMode = this.renderFrontFaceFirstInNoneCullMode;
			character.renderBackFaceFirstInNoneCullMode = this.renderBackFaceFirstInNoneCullMode;
			character.assignedEnvMapUnit = this.assignedEnvMapUnit;
			character.specularColor = this.specularColor;
			character.specularPower = this.specularPower;

			if (this.boneAction != null)
			{
				character.boneAction = this.boneAction.Clone(character, this.graphicWindow != null ? this.graphicWindow.soundManager : null);
			}

			return character;
		}

		/// <summary>
		/// Copies the frame and what hangs below it (its children and their siblings) for the
		/// new character, linked as here; each source frame is mapped to its copy.
		/// </summary>
		private FrameDerived CloneFrames(FrameDerived frame, Character character, Hashtable clonedFrames)
		{
			FrameDerived frameNew = frame.Clone(character);
			frameNew.actionSetting = new BoneActionSettings();
			clonedFrames[frame] = frameNew;
			for (Frame child = frame.FirstChild; child != null; child = child.Sibling)
			{
				FrameDerived.AppendChild(frameNew, this.CloneFrames((FrameDerived)child, character, clonedFrames));
			}
			return frameNew;
		}
		#endregion

		#region bone actions
		/// <summary>
		/// A new action of the given type whose first key holds the current pose of every
		/// frame (the root's first key pinned) and the current placement.
		/// </summary>
		public virtual BoneAction CreateNewBoneAction(BoneAction.Type boneActionType, float scale)
		{
			BoneAction action = new BoneAction(this, boneActionType, scale);
			this.FillFirstKeys(action);
			return action;
		}

		protected void FillFirstKeys(BoneAction action)
		{
			if (action == null)
			{
				return;
			}
			foreach (FrameDerived frame in this.allFrames)
			{
				FrameAction frameAction = (FrameAction)action.frameActionsHashtable[frame];
				if (frameAction == null || frameAction.steps.Count > 0)
				{
					continue;
				}
				FrameActionStep step = new FrameActionStep(0);
				step.parent = frameAction;
				step.boneActionSettings.matrix = frame.TransformMatrixPrev;
				step.boneActionSettings.vScale = frame.vScale;
				if (frame == this.frameRoot)
				{
					step.isPinned = true;
					step.combinedToBaseMatrix = new ReferenceMatrix(Matrix.Scaling(frame.vScale) * frame.TransformMatrixPrev);
				}
				frameAction.steps.Add(step);
			}

			if (action.positionAction != null && action.positionAction.steps.Count == 0)
			{
				BoneActionStep positionStep = new BoneActionStep(0);
				positionStep.parent = action.positionAction;
				positionStep.BaseMatrixStatic = this.baseMatrix;
				positionStep.baseMatrixStaticFixed = this.baseMatrix;
				action.positionAction.steps.Add(positionStep);
			}
			action.SortTime();
		}

		/// <summary>
		/// Makes the action the character's own and shows its first key.
		/// </summary>
		public virtual void ApplyBoneAction(BoneAction boneAction)
		{
			this.boneAction = boneAction;
			if (boneAction != null)
			{
				boneAction.character = this;
				boneAction.SortTime();
				foreach (FrameFreshScaleSet set in boneAction.FrameFreshScaleSets)
				{
					set.Apply();
				}
				this.SetSpecularSetting(boneAction.specularColor, boneAction.specularPower);
				this.UpdateFrames(0, true);
			}
		}

		public virtual void ApplyAnimationBlendingCharacterBoneAction(BoneAction boneAction)
		{
			if (this.animationBlendingCharacter != null)
			{
				this.animationBlendingCharacter.ApplyBoneAction(boneAction);
			}
		}

		/// <summary>
		/// A second character of the same kind, used to blend from the pose the character
		/// had into the new action.
		/// </summary>
		public virtual void CreateAnimationBlendingCharacter(bool createEmbededBlendingCharacterToo)
		{
			this.animationBlendingCharacter = (Character)Activator.CreateInstance(this.GetType());
			this.FillAnimationBlendingCharacter(createEmbededBlendingCharacterToo);
		}

		/// <summary>
		/// Fills the new animationBlendingCharacter: same identity and placement, and a copy of
		/// the frame hierarchy (sharing the meshes) whose frames are each linked to their
		/// counterpart through animationBlendFrame.
		/// </summary>
		protected virtual void FillAnimationBlendingCharacter(bool createEmbededBlendingCharacterToo)
		{
			Character blending = this.animationBlendingCharacter;
			if (blending == null)
			{
				return;
			}
			FrameDerived sharedRoot = this.frameRoot;
			this.Clone(blending);
			blending.boneAction = null;
			blending.isAnimationBlendingCharacter = true;
			blending.mainAnimationBlendingCharacter = this;
			blending.frameRoot = sharedRoot != null ? CopyFrameHierarchy(sharedRoot, blending) : null;
			blending.CollectFrames();
			foreach (FrameDerived frame in this.allFrames)
			{
				FrameDerived copy = blending.GetFrame(frame.Name);
				frame.animationBlendFrame = copy;
				frame.mainAnimationBlendFrame = frame;
				if (copy != null)
				{
					copy.animationBlendFrame = frame;
					copy.mainAnimationBlendFrame = frame;
					copy.primaryAnimationBlendFrame = copy;
				}
			}
			if (this.boneAction != null)
			{
				blending.boneAction = this.boneAction.Clone(blending, this.graphicWindow != null ? this.graphicWindow.soundManager : null);
			}
			blending.UpdateFrameMatrices();
			if (createEmbededBlendingCharacterToo && this.primaryEmbededCharacter != null)
			{
				this.primaryEmbededCharacter.CreateAnimationBlendingCharacter(false);
			}
		}

		private static FrameDerived CopyFrameHierarchy(FrameDerived source, Character owner)
		{
			FrameDerived copy = new FrameDerived();
			copy.Name = source.Name;
			copy.character = owner;
			copy.TransformationMatrix = source.TransformationMatrix;
			copy.TransformMatrixPrev = source.TransformMatrixPrev;
			copy.vScale = source.vScale;
			copy.MeshContainer = source.MeshContainer;
			copy.isBoneFrame = source.isBoneFrame;
			copy.isVirtualBoneFrame = source.isVirtualBoneFrame;
			copy.hasMesh = source.hasMesh;
			copy.hasSkin = source.hasSkin;
			copy.actionSetting = source.actionSetting != null ? source.actionSetting.Clone() : new BoneActionSettings();
			for (Frame child = source.FirstChild; child != null; child = child.Sibling)
			{
				copy.AppendChild(CopyFrameHierarchy((FrameDerived)child, owner));
			}
			return copy;
		}

		public virtual void ResetBeforeAnimationStart()
		{
			this.animationBlendingPos = 0;
			this.currentActionStep = null;
			foreach (FrameDerived frame in this.allFrames)
			{
				frame.ResetCurrentStep();
			}
		}

		/// <summary>
		/// Poses the frames for the time from the action's keys and recomputes their matrices.
		/// With updatePosition the placement follows the position keys too.
		/// </summary>
		public void UpdateFrames(float timeScaleReading, bool updatePosition)
		{
			if (this.boneAction == null)
			{
				this.UpdateFrameMatrices();
				return;
			}
			this.UpdatePositionByAction(timeScaleReading, updatePosition);
			foreach (FrameDerived frame in this.allFrames)
			{
				this.UpdateFrameDetail(frame, timeScaleReading, this.boneAction);
			}
			this.UpdateFrameMatrices();
		}

		/// <summary>
		/// Sets the frame's local matrix and scale for the time: the key in force, blended
		/// toward the next key by the (softened) fraction of the way to it.
		/// </summary>
		public void UpdateFrameDetail(FrameDerived frame, float timeScaleReading, BoneAction boneAction)
		{
			FrameAction frameAction = boneAction != null ? (FrameAction)boneAction.frameActionsHashtable[frame] : null;
			if (frameAction == null || frameAction.steps.Count == 0)
			{
				return;
			}

			FrameActionStep prevStep, currentStep, nextStep;
			int prevIndex, currentIndex, nextIndex;
			frameAction.GetPrevAndCurrentAndNextSteps(timeScaleReading, out prevStep, out prevIndex, out currentStep, out currentIndex, out nextStep, out nextIndex);
			if (currentStep == null)
			{
				currentStep = (FrameActionStep)frameAction.steps[0];
				nextStep = null;
			}
			frame.currentMarkStep = currentStep;
			frame.nextMarkStep = nextStep;

			BoneActionSettings from = currentStep.boneActionSettings;
			if (nextStep == null || nextStep.timeScaleReading == currentStep.timeScaleReading)
			{
				frame.transformPrev = from.matrix;
				frame.vScale = from.vScale;
				return;
			}

			BoneActionSettings to = nextStep.boneActionSettings;
			float rate = (timeScaleReading - currentStep.timeScaleReading) / (nextStep.timeScaleReading - currentStep.timeScaleReading);
			rate = My3DUtil.GetSoftedElapseTime(Math.Max(0f, Math.Min(1f, rate)), currentStep);
			frame.transformPrev = InterpolateMatrices(from.matrix, to.matrix, rate);
			frame.vScale = Vector3.Lerp(from.vScale, to.vScale, rate);
		}

		/// <summary>
		/// Finds the position key in force (currentActionStep) and, with updatePosition, moves
		/// the character along the position keys (steps attached to a frame keep the placement
		/// the attachment gives).
		/// </summary>
		protected void UpdatePositionByAction(float timeScaleReading, bool updatePosition)
		{
			PositionAction positionAction = this.boneAction.positionAction;
			if (positionAction == null || positionAction.steps.Count == 0)
			{
				return;
			}
			BoneActionStep currentStep, nextStep;
			int currentIndex, nextIndex;
			positionAction.GetCurrentAndNextSteps(timeScaleReading, out currentStep, out currentIndex, out nextStep, out nextIndex);
			if (currentStep == null)
			{
				currentStep = (BoneActionStep)positionAction.steps[0];
				nextStep = null;
			}
			this.currentActionStep = currentStep;
			if (!updatePosition || currentStep.frameAttachTo != null)
			{
				return;
			}

			if (nextStep == null || nextStep.frameAttachTo != null || nextStep.timeScaleReading == currentStep.timeScaleReading)
			{
				this.baseMatrix = currentStep.baseMatrixStatic;
			}
			else
			{
				float rate = (timeScaleReading - currentStep.timeScaleReading) / (nextStep.timeScaleReading - currentStep.timeScaleReading);
				rate = My3DUtil.GetSoftedElapseTime(Math.Max(0f, Math.Min(1f, rate)), currentStep);
				this.baseMatrix = InterpolateMatrices(currentStep.baseMatrixStatic, nextStep.baseMatrixStatic, rate);
			}
		}

		/// <summary>
		/// Brings the character to the time: placement, pose, effect and the acting time of the
		/// action.
		/// </summary>
		public virtual void UpdateCharacterDetail(float timeScaleReading, int currentTimeScalerReading, ref int timeScalerReadingSaved,
			bool isUpdateStepPositionToo, bool withFreeFallEffect, bool isPlayingAnimation, bool isGoFreeAnimation,
			bool isSettingDynamicStepPosition, bool isSettingFreeFall)
		{
			if (this.boneAction == null)
			{
				return;
			}
			this.UpdateFrames(timeScaleReading, isUpdateStepPositionToo || isPlayingAnimation);
			if (this.canUpdateEffect)
			{
				this.boneAction.UpdateEffect(timeScaleReading);
			}
			timeScalerReadingSaved = currentTimeScalerReading;
		}

		/// <summary>
		/// The update of the character the window animates: the sound follows the time and
		/// the pose is blended from the one before when blending is on.
		/// </summary>
		protected virtual void UpdateAsMainCharacter(float animationTimePos, int newTimeScalerReading, BaseSoundManager soundManager, Matrix matView,
			bool isGoFree, bool canPlaySound, bool canBlend, bool canBlendPosition, bool canBlendStartPosition, bool maintainPosition)
		{
			if (this.boneAction == null)
			{
				return;
			}
			Matrix placement = this.baseMatrix;
			this.UpdateFrames(animationTimePos, !maintainPosition);
			if (canBlend && this.animationBlendingPos > 0 && this.animationBlendingCharacter != null)
			{
				foreach (FrameDerived frame in this.allFrames)
				{
					FrameDerived blendFrame = frame.animationBlendFrame;
					if (blendFrame != null && blendFrame != frame)
					{
						frame.transformPrev = InterpolateMatrices(frame.transformPrev, blendFrame.transformPrev, this.animationBlendingPos);
						frame.vScale = Vector3.Lerp(frame.vScale, blendFrame.vScale, this.animationBlendingPos);
					}
				}
				if (canBlendPosition)
				{
					this.baseMatrix = InterpolateMatrices(this.baseMatrix, placement, this.animationBlendingPos);
				}
				this.UpdateFrameMatrices();
			}

			this.ApplyEmbededAnimationBlending();

			SlimDX.DirectSound.SecondarySoundBuffer buffer = this.boneAction.secondaryBuffer;
			if (buffer != null)
			{
				if (canPlaySound && !this.boneAction.muted)
				{
					if ((buffer.Status & SlimDX.DirectSound.BufferStatus.Playing) == 0)
					{
						buffer.Play(0, SlimDX.DirectSound.PlayFlags.None);
					}
				}
				else
				{
					buffer.Stop();
				}
			}
			this.boneAction.UpdateEffect(animationTimePos);
		}

		/// <summary>
		/// Blends the poses the embedded animations computed (FrameBlendingObject.Update left
		/// them in matrixUpdate and vScaleUpdate) into the frames, each by its animation's
		/// weight, and records the result in matrixOutput and vScaleOutput.
		/// </summary>
		protected void ApplyEmbededAnimationBlending()
		{
			if (this.embededAnimationBlendingObjects == null || this.embededAnimationBlendingObjects.Count == 0)
			{
				return;
			}
			foreach (EmbededAnimationBlendingObject blendingObject in this.embededAnimationBlendingObjects)
			{
				if (blendingObject.frameBlendingObjects == null)
				{
					continue;
				}
				float weight = Math.Max(0f, Math.Min(1f, blendingObject.weight));
				foreach (FrameDerived.FrameBlendingObject frameBlendingObject in blendingObject.frameBlendingObjects)
				{
					FrameDerived frame = frameBlendingObject.frame;
					if (weight > 0)
					{
						frame.transformPrev = InterpolateMatrices(frame.transformPrev, frameBlendingObject.matrixUpdate, weight);
						frame.vScale = Vector3.Lerp(frame.vScale, frameBlendingObject.vScaleUpdate, weight);
					}
					frameBlendingObject.matrixOutput = frame.transformPrev;
					frameBlendingObject.vScaleOutput = frame.vScale;
				}
			}
			this.UpdateFrameMatrices();
		}

		/// <summary>
		/// Blends two placements: position and scale linearly, the turn along the shortest
		/// arc.
		/// </summary>
		public static Matrix InterpolateMatrices(Matrix m1, Matrix m2, float t)
		{
			Vector3 s1, s2, p1, p2;
			Quaternion q1 = DecomposeMatrix(m1, out s1, out p1);
			Quaternion q2 = DecomposeMatrix(m2, out s2, out p2);
			float dot = q1.X * q2.X + q1.Y * q2.Y + q1.Z * q2.Z + q1.W * q2.W;
			if (dot < 0)
			{
				q2 = new Quaternion(-q2.X, -q2.Y, -q2.Z, -q2.W);
				dot = -dot;
			}
			float w1 = 1 - t, w2 = t;
			if (dot < 0.9995f)
			{
				float angle = (float)Math.Acos(Math.Min(1f, dot));
				float sin = (float)Math.Sin(angle);
				w1 = (float)Math.Sin((1 - t) * angle) / sin;
				w2 = (float)Math.Sin(t * angle) / sin;
			}
			Quaternion q = new Quaternion(w1 * q1.X + w2 * q2.X, w1 * q1.Y + w2 * q2.Y, w1 * q1.Z + w2 * q2.Z, w1 * q1.W + w2 * q2.W);
			float length = (float)Math.Sqrt(q.X * q.X + q.Y * q.Y + q.Z * q.Z + q.W * q.W);
			if (length > 0)
			{
				q = new Quaternion(q.X / length, q.Y / length, q.Z / length, q.W / length);
			}
			return Matrix.Scaling(Vector3.Lerp(s1, s2, t)) * Matrix.RotationQuaternion(q) * Matrix.Translation(Vector3.Lerp(p1, p2, t));
		}

		private static Quaternion DecomposeMatrix(Matrix m, out Vector3 scale, out Vector3 translation)
		{
			translation = new Vector3(m.M41, m.M42, m.M43);
			Vector3 x = new Vector3(m.M11, m.M12, m.M13), y = new Vector3(m.M21, m.M22, m.M23), z = new Vector3(m.M31, m.M32, m.M33);
			scale = new Vector3(x.Length(), y.Length(), z.Length());
			if (scale.X > 0) x = x * (1f / scale.X);
			if (scale.Y > 0) y = y * (1f / scale.Y);
			if (scale.Z > 0) z = z * (1f / scale.Z);
			Matrix r = Matrix.Identity;
			r.M11 = x.X; r.M12 = x.Y; r.M13 = x.Z;
			r.M21 = y.X; r.M22 = y.Y; r.M23 = y.Z;
			r.M31 = z.X; r.M32 = z.Y; r.M33 = z.Z;
			return Quaternion.RotationMatrix(r);
		}
		#endregion

		#region action data
		/// <summary>
		/// Extra action data a character type keeps beside the keys (null: none).
		/// </summary>
		public virtual MemoryStream GetAnimationSepecialDataSetStream()
		{
			return null;
		}

		public virtual void SetSpecialAnimationData(MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid)
		{
			txUser = null;
			txCharacterGuid = null;
			txMeshGuid = null;
		}

		public virtual MemoryStream GetSkinSpecificData()
		{
			return null;
		}

		public virtual void SetSkinSpecificData(MemoryStream st)
		{
		}

		/// <summary>
		/// The skin data a new skin inherits: by default the current skin's.
		/// </summary>
		public virtual MemoryStream SetSkinCopyInheritanceData(MemoryStream stCurrent, MemoryStream stFirstSkin)
		{
			return stCurrent;
		}

		public virtual ArrayList GetAnimationTextureHoldingFrames()
		{
			return new ArrayList();
		}

		protected virtual TextureContainerCharacter.TexturePack GetParticleTexturePack()
		{
			return null;
		}
		#endregion
	}
}
