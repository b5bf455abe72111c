/*
 * Defines a billboard picture character for the Character framework. It keeps three facing flags
 * (no constraint, face the camera upright, face the camera) on the character and mirrors them into
 * its current BillBoardCharacterAnimation. Skin data and per-animation data are written to and
 * read from XML through small DataSets, so the writers and readers must use the same table and
 * column names. A shared effect container and a static device list are set up per device by
 * InitializeCharacter and cleared by device_Disposing. RenderBegin fetches the effect on first use
 * and skips drawing while it is unavailable, and Dispose keeps the texture while
 * FindSameGenericTypeCharacter still reports a match.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using System.IO;

namespace LanlaNor {
	[CharacterAttribute("BillBoardObject", IsPictureObject=true)]
	public class BillBoardCharacter : Character {
		#region Constructors
		public BillBoardCharacter() {
		}

		/// <summary>
		/// Clears both inherited none-cull-mode face-ordering flags. The parameterless constructor
		/// used by Clone leaves them at the base class values.
		/// </summary>
		public BillBoardCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic, string characterName, string typeName, string characterGroupName, string characterGuid, bool isCharacterIntrinsic,
				string bodyMeshPath, string bodyMeshFileName,
				AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying) : base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic, bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying) {
			renderBackFaceFirstInNoneCullMode = false;
			renderFrontFaceFirstInNoneCullMode = false;
		}
		#endregion

		#region No-instance methods
		/// <summary>
		/// Shared by every billboard character and built per device; "T" is the handle name that
		/// RenderBegin later asks for.
		/// </summary>
		private static EffectContainer effectContainer = new EffectContainer("Media\\Character\\Effects\\BillBoard.fx", new string[] {"T" });
		/// <summary>
		/// Devices that have already had the static effect built; a device's position here is the
		/// index GetStaticDeviceObject uses into a parallel list.
		/// </summary>
		static private ArrayList devices = new ArrayList();
		#endregion

		#region Get/Set skin specific data
		public override System.IO.MemoryStream GetSkinSpecificData() {
			return GetSkinSpecificData(this);
		}
		/// <summary>
		/// Writes a single row holding the three character flags into a DataSet named after the
		/// type name. The returned MemoryStream is positioned after the XML, so a reader must seek
		/// back to 0 first.
		/// </summary>
		static private System.IO.MemoryStream GetSkinSpecificData(Character characterIn) {
			BillBoardCharacter character = (BillBoardCharacter)characterIn;
			DataSet dataSet = GenerateSkinSpecificDataSet(characterIn.TypeName);
			DataTable mainTable = dataSet.Tables[0];
			DataRow dataRow = mainTable.NewRow();
			mainTable.Rows.Add(dataRow);
			dataRow["noFacingConstraint"] = character.noFacingConstraint;
			dataRow["facingCameraStraightUp"] = character.facingCameraStraightUp;
			dataRow["facingCamera"] = character.facingCamera;

			System.IO.MemoryStream mst = new System.IO.MemoryStream();
			dataSet.WriteXml(mst, XmlWriteMode.IgnoreSchema);
			dataSet.Dispose();
			return mst;
		}
		public override void SetSkinSpecificData(System.IO.MemoryStream st) {
			SetSkinSpecificData(this, st);
		}
		/// <summary>
		/// Reads from the stream's current position and takes the first row, so an empty stream
		/// makes Rows[0] throw. A missing element leaves DBNull, and the bool cast then throws.
		/// </summary>
		static private void SetSkinSpecificData(Character characterIn, System.IO.MemoryStream st) {
			BillBoardCharacter character = (BillBoardCharacter)characterIn;
			DataSet dataSet = GenerateSkinSpecificDataSet(characterIn.TypeName);
			dataSet.ReadXml(st, XmlReadMode.IgnoreSchema);
			DataRow dataRow = dataSet.Tables[0].Rows[0];
			character.noFacingConstraint = (bool)dataRow["noFacingConstraint"];
			character.facingCameraStraightUp = (bool)dataRow["facingCameraStraightUp"];
			character.facingCamera = (bool)dataRow["facingCamera"];
			dataSet.Dispose();
		}
		/// <summary>
		/// The table is added without a name and is reached by index 0. The animation layout names
		/// its table "Animation", so the two XML formats are not interchangeable.
		/// </summary>
		static private DataSet GenerateSkinSpecificDataSet(string characterTypeName) {
			DataSet dataSet = new DataSet(characterTypeName);
			DataTable mainTable = new DataTable();
			dataSet.Tables.Add(mainTable);
			mainTable.Columns.Add(new DataColumn("noFacingConstraint", typeof(bool)));
			mainTable.Columns.Add(new DataColumn("facingCameraStraightUp", typeof(bool)));
			mainTable.Columns.Add(new DataColumn("facingCamera", typeof(bool)));
			return dataSet;
		}
		#endregion

		#region New BoneAction and its serialization
		public override BoneAction CreateNewBoneAction(BoneAction.Type boneActionType, float scale) {
			return new BillBoardCharacterAnimation(this, boneActionType, scale);
		}
		public override System.IO.MemoryStream GetAnimationSepecialDataSetStream() {
			return GetAnimationSepecialDataSetStream(this);
		}
		public override void SetSpecialAnimationData(System.IO.MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid) {
			SetSpecialAnimationData(this, st, boneAction, out txUser, out txCharacterGuid, out txMeshGuid);
		}
		/// <summary>
		/// The flags come from the character fields, not from the animation object. The cast only
		/// checks that the current boneAction is a BillBoardCharacterAnimation.
		/// </summary>
		static private System.IO.MemoryStream GetAnimationSepecialDataSetStream(Character characterIn) {
			BillBoardCharacter character = (BillBoardCharacter)characterIn;
			BillBoardCharacterAnimation boneAction = (BillBoardCharacterAnimation)character.boneAction;
			DataSet dataSet = GenerateAnimationSepecialDataSet(character.TypeName);
			DataTable mainTable = dataSet.Tables["Animation"];
			DataRow dataRow = mainTable.NewRow();
			mainTable.Rows.Add(dataRow);
			dataRow["noFacingConstraint"] = character.noFacingConstraint;
			dataRow["facingCameraStraightUp"] = character.facingCameraStraightUp;
			dataRow["facingCamera"] = character.facingCamera;
			System.IO.MemoryStream mst = new System.IO.MemoryStream();
			dataSet.WriteXml(mst, XmlWriteMode.IgnoreSchema);
			return mst;
		}
		/// <summary>
		/// The out texture-pack values are always null. The flags go into the boneAction passed in,
		/// not into the character; ApplyBoneAction later copies them across.
		/// </summary>
		static private void SetSpecialAnimationData(Character characterIn, System.IO.MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid) {
			txUser = null;
			txCharacterGuid = null;
			txMeshGuid = null;

			BillBoardCharacter character = (BillBoardCharacter)characterIn;
			BillBoardCharacterAnimation characterAnimation = (BillBoardCharacterAnimation)boneAction;
			DataSet dataSet = GenerateAnimationSepecialDataSet(character.TypeName);
			dataSet.ReadXml(st, XmlReadMode.IgnoreSchema);
			DataRow dataRow = dataSet.Tables["Animation"].Rows[0];
			characterAnimation.noFacingConstraint = (bool)dataRow["noFacingConstraint"];
			characterAnimation.facingCameraStraightUp = (bool)dataRow["facingCameraStraightUp"];
			characterAnimation.facingCamera = (bool)dataRow["facingCamera"];
			dataSet.Dispose();
		}

		static private DataSet GenerateAnimationSepecialDataSet(string characterTypeName) {
			DataSet dataSet = new DataSet(characterTypeName);
			DataTable mainTable = new DataTable("Animation");
			dataSet.Tables.Add(mainTable);
			mainTable.Columns.Add(new DataColumn("noFacingConstraint", typeof(bool)));
			mainTable.Columns.Add(new DataColumn("facingCameraStraightUp", typeof(bool)));
			mainTable.Columns.Add(new DataColumn("facingCamera", typeof(bool)));
			return dataSet;
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// Linear scan over the registered devices, returning -1 when the device was never
		/// registered.
		/// </summary>
		static private int GetDeviceIndex(SlimDX.Direct3D9.Device device) {
			for (int i = 0; i < devices.Count; i++) {
				SlimDX.Direct3D9.Device objectDevice = (SlimDX.Direct3D9.Device)devices[i];
				if (objectDevice == device) {
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Returns null for an unknown device, an index past the end of objects, or a null slot.
		/// For example, with two registered devices and a one-entry list, the second device gets
		/// null.
		/// </summary>
		static private object GetStaticDeviceObject(ArrayList objects, SlimDX.Direct3D9.Device device) {
			int deviceIndex = GetDeviceIndex(device);
			if (-1 < deviceIndex && deviceIndex < objects.Count && objects[deviceIndex] != null) {
				return objects[deviceIndex];
			}
			return null;
		}
		/// <summary>
		/// Builds the effect before registering, so a device is listed only after its effect
		/// exists. The index check stops duplicate entries when this is called twice.
		/// </summary>
		static private void SetStaticProperties(SlimDX.Direct3D9.Device device) {
			effectContainer.BuildEffect(device);
			if (GetDeviceIndex(device) == -1) {
				devices.Add(device);
			}
		}
		/// <summary>
		/// Expects the sender to be the disposing Device. Its effect is deleted and it is unlisted,
		/// so a later InitializeCharacter on that device rebuilds both.
		/// </summary>
		static public void device_Disposing(object sender, System.EventArgs e) {
			SlimDX.Direct3D9.Device device = (SlimDX.Direct3D9.Device)sender;
			effectContainer.DeleteEffect(device);
			devices.Remove(device);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Cached per instance on the first RenderBegin and not refreshed afterwards.
		/// </summary>
		private SlimDX.Direct3D9.Effect billBoardEffect = null;
		private SlimDX.Direct3D9.EffectHandle billBoardEffectHandle = null;
		#region Public Properties
		private bool noFacingConstraint = true;
		/// <summary>
		/// The setter also pushes the value into the current animation when one exists and differs,
		/// so saving the animation later stores the same flags.
		/// </summary>
		public bool NoFacingConstraint {
			get {
				return noFacingConstraint;
			}
			set {
				noFacingConstraint = value;
				if (boneAction != null && ((BillBoardCharacterAnimation)boneAction).noFacingConstraint != value) {
					((BillBoardCharacterAnimation)boneAction).noFacingConstraint = value;
				}
			}
		}

		private bool facingCameraStraightUp = false;
		public bool FacingCameraStraightUp {
			get {
				return facingCameraStraightUp;
			}
			set {
				facingCameraStraightUp = value;
				if (boneAction != null && ((BillBoardCharacterAnimation)boneAction).facingCameraStraightUp != value) {
					((BillBoardCharacterAnimation)boneAction).facingCameraStraightUp = value;
				}
			}
		}

		private bool facingCamera = false;
		public bool FacingCamera {
			get {
				return facingCamera;
			}
			set {
				facingCamera = value;
				if (boneAction != null && ((BillBoardCharacterAnimation)boneAction).facingCamera != value) {
					((BillBoardCharacterAnimation)boneAction).facingCamera = value;
				}
			}
		}
		#endregion
		#region Script Visiable Properties
		#endregion
		#region Hidden Properties
		private int color = Color.White.ToArgb();
		private int colorAniTexture = Color.White.ToArgb();
		private int colorAlpha = 255;
		private SlimDX.Direct3D9.VertexBuffer vb = null;
		private SlimDX.Direct3D9.Texture texture = null;
		public byte[] textureFileBytes = null;
		private float width = 50.0f;
		private float height = 50.0f;
		private bool brightened = false;
		private SlimDX.Direct3D9.Material material = new SlimDX.Direct3D9.Material();
		public float explodeSpinSpeed = 0;
		public SlimDX.Vector3 explodeSpinDir = new SlimDX.Vector3();
		public SlimDX.Vector3 explodeInfluenceDir = new SlimDX.Vector3();
		public SlimDX.Matrix explodeMatrice = new SlimDX.Matrix();
		public SlimDX.Vector3 explodeInfluenceCenter = new SlimDX.Vector3();
		protected float explosionSize = 0;
		private SlimDX.Direct3D9.StateBlock savedStateBlock = null;
		private SlimDX.Direct3D9.StateBlock pictureDrawStateBlock = null;
		#endregion
		#endregion

		#region Copy & Clone
		/// <summary>
		/// The parameterless constructor is used, and base.Clone(newCharacter) fills in the
		/// remaining shared state.
		/// </summary>
		public override Character Clone() {
			BillBoardCharacter newCharacter = new BillBoardCharacter();
			// The texture objects are assigned to the clone, not rebuilt.
			newCharacter.texture = this.texture;
			newCharacter.textureFileBytes = this.textureFileBytes;
			return base.Clone(newCharacter);
		}
		/// <summary>
		/// Takes the other character's texture reference rather than a copy, which is why Dispose
		/// checks isSkinChangingCharacter before releasing the texture.
		/// </summary>
		public override void ChangeCharacterSkin(Character characterWithNewSkin) {
			texture = ((BillBoardCharacter)characterWithNewSkin).texture;
			base.ChangeCharacterSkin(characterWithNewSkin);
		}
		#endregion

		#region Initalization
		/// <summary>
		/// The effect setup runs only the first time a device is seen, then base initialization
		/// continues on every call.
		/// </summary>
		public override bool InitializeCharacter(SlimDX.Direct3D9.Device device) {
			if (GetDeviceIndex(device) == -1) {
				SetStaticProperties(device);
			}
			return base.InitializeCharacter(device);
		}
		/// <summary>
		/// The file argument is ignored; the character gets only an identity root bone frame
		/// instead of a loaded skeleton.
		/// </summary>
		protected override void CreateAnimation(string file) {
			CreateIdentityRootBoneFrame();
		}

		protected override void RestoreDeviceObjects(object sender, System.EventArgs e) {
		}
		#endregion

		/// <summary>
		/// Only the root frame is reported as holding animation textures.
		/// </summary>
		public override ArrayList GetAnimationTextureHoldingFrames() {
			return new ArrayList() { frameRoot };
		}

		public void CreateVB(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// Ignores both inputs and always reports a bone length of 50.
		/// </summary>
		protected override float SetBoneLength(FrameDerived frame, float boneLength, float boneWidth) {
			return 50;
		}
		/// <summary>
		/// Every frame is marked as a bone frame, whatever it contains.
		/// </summary>
		protected override void CheckIfFrameIsBoneFrame(FrameDerived frame) {
			frame.isBoneFrame = true;
		}

		public void UpdateVB(Color colorIn, bool brightened) {
		}

		private void SetExplosion(bool initializing, float explosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling) {
		}

		/// <summary>
		/// Base explosion setup runs first. The size is then scaled by objectRadius; for example, a
		/// maxExplosionSize of 2 with a radius of 25 gives 50.
		/// </summary>
		public override void SetMeshExplodeMatrices(bool initializing, float maxExplosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling) {
			base.SetMeshExplodeMatrices(initializing, maxExplosionSize, explosionGravity, explosionTime, downTime, isSwirling);
			float explosionSize = maxExplosionSize * objectRadius;
			SetExplosion(initializing, explosionSize, explosionGravity, explosionTime, downTime, isSwirling);
		}
		#region Rendering
		public System.Drawing.Bitmap GenerateThumbneilImage(SlimDX.Direct3D9.Texture texture) {
			return null;
		}

		#region Common Set
		/// <summary>
		/// Nothing is drawn in the solid-materials pass. The effect and its "T" handle are fetched
		/// once, and if the container has none for this device the method returns early. The field
		/// stays null, so the lookup is retried on the next frame.
		/// </summary>
		protected override void RenderBegin() {
			if (!renderSolidMaterials) {
				if (billBoardEffect == null) {
					billBoardEffect = BillBoardCharacter.effectContainer.GetEffect(device);
					billBoardEffectHandle = BillBoardCharacter.effectContainer.GetEffectHandle("T", device);
				}
				if (billBoardEffect == null) {
					return;
				}
				RenderImage();
				if (boneAction != null) {
					boneAction.RenderEffect();
				}
			}
		}
		#endregion
		#region Render Methods
		void RenderImage() {
		}
		bool RenderImageSecondPass(SlimDX.Direct3D9.Effect effect, int numPasses) {
			return true;
		}

		#endregion
		#endregion
		#region Glow
		public override void DrawGlow(SlimDX.Direct3D9.Material glowMaterial, float glowSize, bool isGlowBright) {
			bool dummy = drawInTransparent;
		}
		#endregion
		#region Highlight
		/// <summary>
		/// Draws the object's cube outline in the highlight color with alpha forced to 150.
		/// </summary>
		public override void DrawHighlitedGlow(Color highlightedColor) {
			Character.DrawObjectCubicLines(Color.FromArgb(150, highlightedColor).ToArgb(), this);
		}
		#endregion
		#region Animation
		/// <summary>
		/// After the base applies the action, the flags are copied through the property setters.
		/// These also update the character's current boneAction wherever its flags differ.
		/// </summary>
		public override void ApplyBoneAction(BoneAction boneAction) {
			base.ApplyBoneAction(boneAction);
			BillBoardCharacterAnimation characterAnimation = (BillBoardCharacterAnimation)boneAction;
			NoFacingConstraint = characterAnimation.noFacingConstraint;
			FacingCameraStraightUp = characterAnimation.facingCameraStraightUp;
			FacingCamera = characterAnimation.facingCamera;
		}
		/// <summary>
		/// Animation type that carries the three facing flags, so each animation can restore its
		/// own facing mode when applied.
		/// </summary>
		public class BillBoardCharacterAnimation : BoneAction {
			public bool facingCameraStraightUp = false;
			public bool facingCamera = false;
			public bool noFacingConstraint = true;

			public BillBoardCharacterAnimation(Character character, BoneAction.Type type, float scale)
				: base(character, type, scale) {
			}
			public override BoneAction CreateNewInstance() {
				return new BillBoardCharacterAnimation(character, type, scale);
			}
			/// <summary>
			/// The facing flags move to the target only when changeDefaultData is true; otherwise
			/// the target keeps its own values.
			/// </summary>
			protected override void TransplantCommonProperties(BoneAction sourceAction, BoneAction targetAction, bool changeDefaultData) {
				base.TransplantCommonProperties(sourceAction, targetAction, changeDefaultData);
				BillBoardCharacterAnimation source = (BillBoardCharacterAnimation)sourceAction;
				BillBoardCharacterAnimation target = (BillBoardCharacterAnimation)targetAction;
				if (changeDefaultData) {
					target.noFacingConstraint = source.noFacingConstraint;
					target.facingCameraStraightUp = source.facingCameraStraightUp;
					target.facingCamera = source.facingCamera;
				}
			}
			/// <summary>
			/// The cast requires base.Clone to produce a BillBoardCharacterAnimation and throws
			/// otherwise.
			/// </summary>
			public override BoneAction Clone() {
				BillBoardCharacterAnimation clonedAction = (BillBoardCharacterAnimation)base.Clone();
				return clonedAction;
			}
			public override void Transplant(BoneAction boneAction, bool changeDefaultData) {
				base.Transplant(boneAction, changeDefaultData);
				BillBoardCharacterAnimation targetAction = (BillBoardCharacterAnimation)boneAction;
			}
			public override BoneAction Clone(Character character, BaseSoundManager soundManager) {
				BillBoardCharacterAnimation clonedAction = (BillBoardCharacterAnimation)base.Clone(character, soundManager);
				return clonedAction;
			}
		}
		#endregion
		#region Disposing
		/// <summary>
		/// The vertex buffer is released on every call. If the graphic window still finds a
		/// matching character, the method returns before the texture is released and before
		/// base.Dispose runs. A skin-changing character never releases the texture here.
		/// </summary>
		public override void Dispose() {
			if (vb != null) {
				vb.Dispose();
				vb = null;
			}
			if (graphicWindow.FindSameGenericTypeCharacter(characterID, meshID, meshPaletteEntriesModifier, this) != null) {
				return;
			}
			if (!isSkinChangingCharacter && texture != null) {
				texture.Dispose();
				texture = null;
			}
			base.Dispose();
		}

		#endregion
	}
}
