/*
 * Holds the per-character state that the rest of the class reads and writes: library and file
 * data, the defaults a new action starts from, display switches, animation run state and
 * frame-editing state. Most members are plain public fields. The properties add fallbacks, such as
 * the root frame when no default position frame is set, or fixed lighting and culling values when
 * there is no current action. The type flags are read by reflection from the class's
 * CharacterAttribute on each access. The geometric properties derive facing and mirroring from the
 * frames' matrices.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public abstract partial class Character
	{
		#region library and file data
		public string genericName;
		public string typeNameInDataBase;
		public string studioName;
		public string projectName;
		public string groupName;
		public string meshDescription;
		public bool isCopyrighted;
		public bool isExportFree;
		public bool exportToXFileDisabled;
		public byte[] xFileBytes;
		public string temperaryMeshFileName;
		public ArrayList textureFileBytesCollection;
		public ArrayList meshNames;
		public ArrayList arAmbients;
		public string shadowTxCharacterGuid;
		public string shadowTxMeshGuid;
		public bool isImportingModel;
		public bool isForExtractingAnimation;
		public bool disposed;
		#endregion

		#region defaults an action starts from
		/// <summary>
		/// Read through DefaultPositionFrame, which falls back to the root frame when this is null;
		/// that property's setter keeps defaultPositionFrameName in step with it.
		/// </summary>
		public FrameDerived defaultPositionFrame;
		public string defaultPositionFrameName;
		/// <summary>
		/// The local forward axis of the default position frame, which ObjectFacingDirection turns
		/// into world space.
		/// </summary>
		public Vector3 defaultPositionFrameDirectionMain = new Vector3(0, 0, -1);
		public Vector3 defaultPositionFrameDirectionSecond = new Vector3(1, 0, 0);
		public FrameDerived eyeFrame;
		public string eyeFrameName;
		public Vector3 eyeDirInEyeFrame = new Vector3(1, 0, 0);
		public Vector3 eyeUpInEyeFrame = new Vector3(0, 1, 0);
		public Vector3 eyePosInEyeFrame;
		public float shadowScale = 1f;
		public bool isBrightenShadow = true;
		public int shadowTransparency = 150;
		private float stepLevelScale = 1f;

		/// <summary>
		/// The position frame of new actions: the set one, else the root.
		/// </summary>
		public FrameDerived DefaultPositionFrame
		{
			get { return this.defaultPositionFrame ?? this.frameRoot; }
			// Setting null clears the name as well, so the getter then returns the root frame.
			set
			{
				this.defaultPositionFrame = value;
				this.defaultPositionFrameName = value != null ? value.Name : null;
			}
		}

		/// <summary>
		/// The body scale the position keys were made at; a new key records it.
		/// </summary>
		public float StepLevelScale
		{
			get { return this.stepLevelScale; }
			set { this.stepLevelScale = value; }
		}
		#endregion

		#region display
		public bool drawInGray;
		public bool drawInTransparent2;
		public bool boneVisible;
		public bool showTexture = true;
		public bool canRenderInMatCap = true;
		public bool isImagePlane;
		public bool renderImagelPlaneInFront;
		public bool isShadowAcceptor = true;
		public float staticCubeMapUVScale = 1f;
		public bool isInSkinSymmetrySetting;
		public bool canShowBoneSelection = true;
		public bool isUnderCursor;
		public bool isRetopoReference;
		public bool materialChanged;
		public bool canSetEmbreeBreak = true;
		public int symmetryAxis = -1;
		public Vector3 massCenter;
		public Vector3 boundingCenter;
		public float objectRadiusStatic;
		public FrameDerived pinnedFrame;

		public bool IsInDesignMode
		{
			get { return this.isInDesignMode; }
			set { this.isInDesignMode = value; }
		}

		/// <summary>
		/// True for an environment sky box, whose polygons all render with their own material.
		/// </summary>
		public bool isEnvSkyBox
		{
			// Uses a type test, so subclasses of SkyBoxCharacter count too.
			get { return this is SkyBoxCharacter; }
		}

		/// <summary>
		/// Lighting and face culling belong to the current action.
		/// </summary>
		public bool LightingEnabled
		{
			// With no current action, lighting reads as on and the setter has no effect, because
			// the value is stored only on the action.
			get { return this.boneAction == null || this.boneAction.lightingEnabled; }
			set
			{
				if (this.boneAction != null)
				{
					this.boneAction.lightingEnabled = value;
				}
			}
		}

		public Cull FaceCullMode
		{
			// With no action, the cull mode reads as counterclockwise and writes are dropped.
			get { return this.boneAction != null ? this.boneAction.faceCullMode : Cull.Counterclockwise; }
			set
			{
				if (this.boneAction != null)
				{
					this.boneAction.faceCullMode = value;
				}
			}
		}

		/// <summary>
		/// Environment maps apply to visible meshes that may be drawn in mat cap.
		/// </summary>
		public bool CanRenderEnvMap
		{
			// The flag tests short-circuit before GetMeshContainers, which is called again on
			// every read.
			get { return this.canRenderInMatCap && this.visible && !this.isImagePlane && this.GetMeshContainers().Count > 0; }
		}

		/// <summary>
		/// The centre of the character in world space.
		/// </summary>
		public Vector3 ObjectPosition
		{
			get { return this.ObjectCenter; }
		}

		/// <summary>
		/// The way the character faces, flat on the ground: the main direction of the default
		/// position frame turned into world space, with its height removed.
		/// </summary>
		public Vector3 ObjectFacingDirection
		{
			get
			{
				FrameDerived frame = this.DefaultPositionFrame;
				// ObjectMatrix is used only when both the default frame and the root frame are
				// null. TransformNormal applies just the rotation and scale part, so the frame's
				// position does not shift the direction.
				Matrix m = frame != null ? frame.CombinedTransformationMatrix : this.ObjectMatrix;
				Vector3 dir = Vector3.TransformNormal(this.defaultPositionFrameDirectionMain, m);
				// Dropping Y projects the direction onto the ground plane. For example, (0, 0.6,
				// -0.8) becomes (0, 0, -0.8) and normalizes to (0, 0, -1). A direction pointing
				// straight up or down has length 0 after this and is returned as the zero vector.
				dir.Y = 0;
				if (dir.Length() > 0)
				{
					dir.Normalize();
				}
				return dir;
			}
		}

		/// <summary>
		/// True when any frame's matrix turns the axes into a right-handed (mirrored) set.
		/// </summary>
		public bool HasRightHandedMatrix
		{
			get
			{
				foreach (FrameDerived frame in this.allFrames)
				{
					// Tests each frame's TransformMatrixPrev rather than its combined matrix, and
					// stops at the first hit; an empty frame list gives false.
					if (IsRightHanded(frame.TransformMatrixPrev))
					{
						return true;
					}
				}
				return false;
			}
		}

		private static bool IsRightHanded(Matrix m)
		{
			Vector3 x = new Vector3(m.M11, m.M12, m.M13), y = new Vector3(m.M21, m.M22, m.M23), z = new Vector3(m.M31, m.M32, m.M33);
			// The sign of the triple product (x × y) · z, the determinant of the upper 3x3 part,
			// shows whether the axes are mirrored. The identity gives +1, so false. Scaling(-1, 1,
			// 1) makes x × y = (0, 0, -1), giving -1, so true.
			return Vector3.Dot(Vector3.Cross(x, y), z) < 0;
		}
		#endregion

		#region character type flags (from the Character attribute)
		private CharacterAttribute Attribute
		{
			get
			{
				// Looked up by reflection on every access, inherited attributes included. Only the
				// first match is used, and null means the class has none.
				object[] attributes = this.GetType().GetCustomAttributes(typeof(CharacterAttribute), true);
				return attributes.Length > 0 ? (CharacterAttribute)attributes[0] : null;
			}
		}

		/// <summary>
		/// Without the attribute the first six flags read false, while CanHaveMultipleSkin and
		/// IsPlayVisible read true.
		/// </summary>
		public bool IsMeshObjectType { get { return this.Attribute != null && this.Attribute.IsMeshObject; } }
		public bool IsEffectObjectType { get { return this.Attribute != null && this.Attribute.IsEffectObject; } }
		public bool IsPictureObjectType { get { return this.Attribute != null && this.Attribute.IsPictureObject; } }
		public bool IsTextureContainerObjectType { get { return this.Attribute != null && this.Attribute.IsTextureContainerObject; } }
		public bool IsSoundContainerObjectType { get { return this.Attribute != null && this.Attribute.IsSoundContainerObject; } }
		public bool CanExportToXFile { get { return this.Attribute != null && this.Attribute.CanExportToXFile; } }
		public bool CanHaveMultipleSkin { get { return this.Attribute == null || this.Attribute.CanHaveMultipleSkin; } }
		public bool IsPlayVisible { get { return this.Attribute == null || this.Attribute.IsPlayVisible; } }
		#endregion

		#region animation run state
		public bool isInAnimationPlayingMode;
		public bool canBlendStartMatrix = true;
		public float characterAnimationStartMatrixBlendingPos;
		public ReferenceMatrix baseMatrxSave;
		public ReferenceMatrix mainCharacterMatrixSave;
		public ReferenceVector3 mainCharacterVXSave;
		public Matrix characterMatrixAtLastAnimationEnd = Matrix.Identity;
		public Matrix characterRootMatrixAtLastAnimationEnd = Matrix.Identity;
		public Character primaryEmbededCharacter;
		public bool positionHasbeenMovedByBinding;
		public bool isUpdatingFrameMatrixces;
		public bool isUpdatingFreeFallData;
		public ArrayList stringConstraintCharacters;
		public AnimationRootFrame animationRootFrame; // set by a loader that keeps the X file animation controller
		#endregion

		#region frame editing state
		public bool swapingFrames;
		public string swapFrameName;
		public FrameDerived linkFrame;
		public FrameDerived linkParentFrame;
		public FrameDerived deletingFrame;
		public ArrayList deletingFrames;
		#endregion
	}
}
