/*
 * Holds a character's identity, its runtime flags, its media lists and its animation-blending
 * state, and sets the scale and specular look of its meshes. The full constructor only copies
 * identity and the window; frames, action and device come later through InitializeCharacter. Scale
 * changes at once recompute the frame matrices. Specular changes either rewrite every mesh
 * container's materials or restore the materials each container first had.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	/// <summary>
	/// The base of every object of a scene: a frame hierarchy (frameRoot, allFrames) carrying
	/// meshes, the bone action that moves the frames, the placement inherited from
	/// BasicVisibleObject and the drawing through the graphic window's device. Subclasses build
	/// their frames in CreateAnimation and draw in Render.
	/// </summary>
	public abstract partial class Character : BasicVisibleObject
	{
		#region identity
		public int characterID = -1;
		public int meshID = -1;
		public string meshGUID;
		public bool isMeshIntrinsic;
		public string characterName;
		public string typeName;
		public string characterGroupName;
		public string characterGuid;
		public bool isCharacterIntrinsic;
		public string bodyMeshPath;
		public string bodyMeshFileName;
		public bool isInDesignMode;
		public bool isInModifying;
		public bool isImportingCharacter;
		#endregion

		#region state
		public Device device;
		public BoneAction boneAction;
		/// <summary>
		/// Seeded from the millisecond of the clock, so characters created in the same millisecond
		/// get the same random sequence.
		/// </summary>
		public Random random = new Random(DateTime.Now.Millisecond);
		public bool visible = true;
		public bool skinVisible = true;
		public bool isDesignVisible = true;
		public bool freezed;
		public bool drawInTransparent;
		public bool drawInWireFrame;
		public bool isSelectedForAnimationDesign;
		public bool isSingleMesh;
		public bool notMaintainBaseMatixOnBindingAtAll = true;
		public bool hasTransparentMaterial;
		public bool isSkinChangingCharacter;
		public bool isMeshMoveDisabled;
		public bool isInBoneModifying;
		public bool isInVertexMode;
		public bool skeletonObjectOnly;
		public bool canUpdateEffect = true;
		public int shadowVectexFormatIndex;
		public float meshPaletteEntriesModifier;
		public BoneActionStep currentActionStep;
		#endregion

		#region media
		public ArrayList textureFileNames = new ArrayList();
		public ArrayList textureFileNames_FromSourceFile;
		public ArrayList textureStreams;
		public ArrayList textureAlphaStates = new ArrayList();
		/// <summary>
		/// When set, the loaders in the animation partial read the body from this stream instead of
		/// the file and rewind it to position 0 before each read.
		/// </summary>
		public Stream xFileStream;
		#endregion

		#region animation blending
		public Character animationBlendingCharacter;
		public Character mainAnimationBlendingCharacter;
		public bool isAnimationBlendingCharacter;
		/// <summary>
		/// Weight toward animationBlendingCharacter's pose in UpdateAsMainCharacter; at 0 no
		/// blending is done (ResetBeforeAnimationStart sets 0), at 0.25 each frame moves a quarter
		/// of the way toward its blend frame.
		/// </summary>
		public float animationBlendingPos;
		public float animationSelfBlendingPos;
		public float animationTexturePos;
		public Matrix posFrameCombinMatBeforeBlending = Matrix.Identity;
		public Vector3 firstBindingFramePrevPos;
		public Vector3 secondBindingFramePrevPos;
		public Vector3 thirdBindingFramePrevPos;
		#endregion

		#region constructors
		public Character()
		{
		}

		public Character(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic,
			string characterName, string typeName, string characterGroupName, string characterGuid, bool isCharacterIntrinsic,
			string bodyMeshPath, string bodyMeshFileName,
			AbstractGraphicWindow graphicWindow,
			bool isInDesignMode, bool isInModifying)
		{
			this.characterID = characterID;
			this.meshID = meshID;
			this.meshGUID = meshGUID;
			this.isMeshIntrinsic = isMeshIntrinsic;
			this.characterName = characterName;
			this.typeName = typeName;
			this.characterGroupName = characterGroupName;
			this.characterGuid = characterGuid;
			this.isCharacterIntrinsic = isCharacterIntrinsic;
			this.bodyMeshPath = bodyMeshPath;
			this.bodyMeshFileName = bodyMeshFileName;
			this.graphicWindow = graphicWindow;
			this.isInDesignMode = isInDesignMode;
			this.isInModifying = isInModifying;
		}
		#endregion

		#region properties
		/// <summary>
		/// The type name the character was created with, else the one of its Character
		/// attribute, else its class name.
		/// </summary>
		public string TypeName
		{
			get
			{
				if (!string.IsNullOrEmpty(this.typeName))
				{
					return this.typeName;
				}
				// With inherit true, a subclass without its own Character attribute reports the
				// type name of the nearest base class that has one.
				object[] attributes = this.GetType().GetCustomAttributes(typeof(CharacterAttribute), true);
				if (attributes.Length > 0)
				{
					return ((CharacterAttribute)attributes[0]).TypeName;
				}
				return this.GetType().Name;
			}
		}

		public Vector3 VScale
		{
			get { return this.vScale; }
			set
			{
				this.vScale = value;
				// The frame matrices are recomputed at once, so the new scale shows without
				// waiting for the next action update.
				this.UpdateFrameMatrices();
			}
		}

		/// <summary>
		/// The scale the current action was designed at; the same on all three axes.
		/// </summary>
		public float ActionLevelScale
		{
			// Without an action the X component of vScale stands in, and setting a value is then
			// ignored.
			get { return this.boneAction != null ? this.boneAction.scale : this.vScale.X; }
			set
			{
				if (this.boneAction != null)
				{
					this.boneAction.scale = value;
				}
			}
		}
		#endregion

		#region specular
		private Color specularColor = Color.Empty;
		/// <summary>
		/// -1 is the "no override" state, so a new character leaves its mesh materials untouched
		/// until a power is set.
		/// </summary>
		private int specularPower = -1;

		public Color SpecularColor
		{
			get { return this.specularColor; }
			set { this.SetSpecularSetting(value, this.specularPower); }
		}

		public int SpecularPower
		{
			get { return this.specularPower; }
			set { this.SetSpecularSetting(this.specularColor, value); }
		}

		/// <summary>
		/// A power of -1 means no override: the meshes keep their own materials.
		/// </summary>
		public void SetSpecularSetting(Color specularColor, int specularPower)
		{
			this.specularColor = specularColor;
			this.specularPower = specularPower;
			if (specularPower == -1)
			{
				this.ResetSpecular();
			}
			else
			{
				this.SetSpecular(specularColor, specularPower);
			}
		}

		protected virtual void SetSpecular(Color specularColor, int specularPower)
		{
			foreach (MeshContainerDerived meshContainer in this.GetMeshContainers())
			{
				ExtendedMaterial[] materials = meshContainer.GetMaterials();
				if (materials == null)
				{
					continue;
				}
				for (int i = 0; i < materials.Length; i++)
				{
					// Material is a struct: it is changed as a copy and written back into the
					// array, which SetMaterials then hands back to the container.
					Material material = materials[i].MaterialD3D;
					material.Specular = new Color4(specularColor);
					material.Power = specularPower;
					materials[i].MaterialD3D = material;
				}
				meshContainer.SetMaterials(materials);
			}
		}

		protected virtual void ResetSpecular()
		{
			foreach (MeshContainerDerived meshContainer in this.GetMeshContainers())
			{
				ExtendedMaterial[] originals = meshContainer.GetOriginalMaterials();
				if (originals != null)
				{
					// The container receives a copy of the original array, so later SetSpecular
					// edits change that copy rather than the array GetOriginalMaterials returns.
					meshContainer.SetMaterials((ExtendedMaterial[])originals.Clone());
				}
			}
		}
		#endregion
	}
}
