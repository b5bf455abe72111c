/*
 * Defines a six-sided box character whose per-side textures, vertex buffers, frames and centers
 * are held in six-element arrays. One billboard effect container and one device list are static,
 * so all instances share them. InitializeCharacter registers each Direct3D device once through
 * SetStaticProperties, and device_Disposing undoes that registration. Animation-specific data
 * round-trips as XML through a DataSet named after the character's type name. Clone shares
 * textures with the new instance, so Dispose checks the graphic window for a character of the same
 * generic type before releasing them.
 */
using System;
using System.IO;
using System.Drawing;
using System.Data;
using System.Collections;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	/// <summary>
	/// This class contain all cubic box characters.
	/// </summary>
	[Character("SkyBoxObject", IsPictureObject = true)]
	public class SkyBoxCharacter : Character
	{
		#region static data
		/// <summary>
		/// billboard effect file and handler
		/// </summary>
		private static EffectContainer effectContainer = new EffectContainer("Media\\Character\\Effects\\BillBoard.fx",
			new string[]{"T"});

		/// <summary>
		/// Devices the shared effect has been built on; a device's position in this list is the
		/// index GetStaticDeviceObject uses to pick that device's entry from a parallel list.
		/// </summary>
		private static ArrayList devices = new ArrayList();

		/// <summary>
		/// For each uv object, effect files must be created according 
		/// to different devices.
		/// </summary>
		private Effect billBoardEffect;
		private EffectHandle billBoardEffectHandle;
		#endregion

		private bool inwardFacing;
		private Texture texture;
		private bool brightened;
		private Material material;

		#region data structure
		/// <summary>
		/// Pairs a wall index with its distance to the eye so the walls can be ordered by
		/// WallPositionSortClass.
		/// </summary>
		class SortInfoPack
		{
			//stores the wall index
			public int index;
			public float disToEye;
			public SortInfoPack(int index, float disToEye)
			{
				this.index = index;
				this.disToEye = disToEye;
			}
		}

		class WallPositionSortClass:IComparer
		{
			/// <summary>
			/// Sorts by descending distance, so farther walls come first: distances 10 and 3 give
			/// -1, placing 10 before 3; equal distances give 0.
			/// </summary>
			public int Compare(object left, object right)
			{
				// A null on either side counts as equal rather than throwing on the casts below.
				if(left == null || right == null) return 0;

				SortInfoPack leftInfo = (SortInfoPack)left;
				SortInfoPack rightInfo = (SortInfoPack)right;

				if(leftInfo.disToEye == rightInfo.disToEye)
					return 0;
				else if(leftInfo.disToEye < rightInfo.disToEye)
					return 1;
				else
					return -1;
			}
		}
		#endregion

		#region inner classes
		/// <summary>
		/// Per-wall frame carrying the explode state: the transform, push direction, spin axis and
		/// speed, size, time and swirl flag.
		/// </summary>
		private class PictureBoxFrame: FrameDerived
		{
			public Matrix explodeMatrice;
			//direction of the explode
			public Vector3 explodeInfluenceDir;
			public Vector3 explodeSpinDir;
			public float explodeSpinSpeed;
			public float explosionSize;
			public float explosionTime;
			public bool isSwirling;
		}
		/// <summary>
		/// Format declares position, normal and one texture coordinate pair, in the same order as
		/// the fields, which is what a vertex buffer of this struct must match.
		/// </summary>
		private struct PositionNormalColoredTexturedVertex
		{
			public Vector3 Position;
			public Vector3 Normal;
			public float Tu, Tv;

			public void SetPosition(Vector3 vPos)
			{
				Position = vPos;
			}

			public void SetNormal(Vector3 n)
			{
				Normal = n;
			}

			public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Normal | VertexFormat.Texture1;
		}

		/// <summary>
		/// Adds no data of its own, so each override defers to BoneAction and only casts the result
		/// back to this type.
		/// </summary>
		public class SkyBoxCharacterAnimation : BoneAction
		{
			public SkyBoxCharacterAnimation(Character character, BoneAction.Type type, float scale)
				:base(character, type, scale)
			{
			}

			public override BoneAction CreateNewInstance()
			{
				// Builds a fresh instance from the current character, type and scale rather than
				// copying any other state.
				return new SkyBoxCharacterAnimation(character, type, scale);
			}

			protected override void TransplantCommonProperties(BoneAction sourceAction, BoneAction targetAction, bool changeDefaultData)
			{
				base.TransplantCommonProperties(sourceAction, targetAction, changeDefaultData);
			}

			public override BoneAction Clone()
			{
				// The cast throws InvalidCastException if the base clone ever yields another
				// BoneAction type.
				return (SkyBoxCharacterAnimation)base.Clone();
			}

			public override void Transplant(BoneAction boneAction, bool changeDefaultData)
			{
				base.Transplant(boneAction, changeDefaultData);
				SkyBoxCharacterAnimation action = (SkyBoxCharacterAnimation)boneAction;
			}

			public override BoneAction Clone(Character character, BaseSoundManager soundManager)
			{
				return (SkyBoxCharacterAnimation)base.Clone(character, soundManager);
			}
		}
		#endregion 

		#region static methods
		/// <summary>
		/// This function will be called before the data is decoded from character and 
		/// after the data is encoded from character file.
		/// </summary>
		/// <param name="characterIn"></param>
		/// <param name="st"></param>
		/// <param name="boneAction"></param>
		/// <param name="txUser"></param>
		/// <param name="txCharacterGuid"></param>
		/// <param name="txMeshGuid"></param>
		private static void SetSpecialAnimationData(
			Character characterIn,
			MemoryStream st,
			BoneAction boneAction,
			out IUseTexcturePack txUser,
			out string txCharacterGuid,
			out string txMeshGuid)
		{
			// The out values are always null, since this character supplies no texture pack,
			// character GUID or mesh GUID.
			txUser = null;
			txCharacterGuid = null;
			txMeshGuid = null;

			SkyBoxCharacter thisCharacter = (SkyBoxCharacter)characterIn;
			SkyBoxCharacterAnimation action = (SkyBoxCharacterAnimation)boneAction;
			// The DataSet has no tables, and ReadXml with IgnoreSchema discards data that does not
			// match the existing schema, so the stream is read without filling anything.
			DataSet ds = GenerateAnimationSepecialDataSet(thisCharacter.TypeName);
			ds.ReadXml(st,XmlReadMode.IgnoreSchema);
			ds.Dispose();
		}

		/// <summary>
		/// Writes the empty DataSet as XML; the stream's Position is left after the written data,
		/// so a reader must seek back to zero first.
		/// </summary>
		private static MemoryStream GetAnimationSepecialDataSetStream(
			Character characterIn)
		{
			SkyBoxCharacter thisCharacter = (SkyBoxCharacter)characterIn;
			SkyBoxCharacterAnimation action = (SkyBoxCharacterAnimation)thisCharacter.boneAction;

			DataSet ds = GenerateAnimationSepecialDataSet(thisCharacter.TypeName);
			MemoryStream st = new MemoryStream();

			ds.WriteXml(st,XmlWriteMode.IgnoreSchema);

			return st;
		}

		private static DataSet GenerateAnimationSepecialDataSet(string characterTypeName)
		{
			// The DataSet name becomes the root element name of the written XML.
			DataSet ds = new DataSet(characterTypeName);

			return ds;
		}

		#region get static resource objects according to device
		/// <summary>
		/// Linear search comparing each stored device with ==; -1 means the device has not been
		/// registered.
		/// </summary>
		private static int GetDeviceIndex(Device device)
		{
			for(int i=0; i<devices.Count; i++)
			{
				if((Device)devices[i] == device)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns null when the device is unregistered, when its index is past the end of objects,
		/// or when that slot is null.
		/// </summary>
		private static object GetStaticDeviceObject(ArrayList objects, Device device)
		{
			int deviceIndex = GetDeviceIndex(device);
            
			if(deviceIndex > -1 && deviceIndex < objects.Count && objects[deviceIndex] != null)
			{
				return objects[deviceIndex];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The effect is built on every call, but the device is appended only when absent, so the
		/// list holds no duplicates.
		/// </summary>
		private static void SetStaticProperties(Device device)
		{
			effectContainer.BuildEffect(device);

			if(SkyBoxCharacter.GetDeviceIndex(device) == -1)
			{
				devices.Add(device);
			}
		}

		/// <summary>
		/// The sender must be a Device or the cast throws; the effect for it is deleted before it
		/// leaves the list.
		/// </summary>
		public static void device_Disposing(object sender, EventArgs e)
		{
			Device device = (Device)sender;

			effectContainer.DeleteEffect(device);
			SkyBoxCharacter.devices.Remove(device);
		}
		#endregion
		#endregion

		/// <summary>
		/// There are 6 textures for 6 different cube side
		/// </summary>
		Texture[] textures = new Texture[6];
		/// <summary>
		/// Each wall has one vertex buffer
		/// </summary>
		VertexBuffer[] vbs = new VertexBuffer[6];

		/// <summary>
		/// Raw image file bytes, one array per side.
		/// </summary>
		public byte[][] arTextureFileBytes = new byte[6][];

		private PictureBoxFrame[] wallFrames = new PictureBoxFrame[6];
		private Vector3[] wallCenters = new Vector3[6];

		/// <summary>
		/// Used to set the render color of the whole character
		/// </summary>
		private int color = System.Drawing.Color.White.ToArgb();
		private int colorAlpha = 255;
		private int colorAniTexture = Color.White.ToArgb();

		/// <summary>
		/// the width, height and depth of the box
		/// </summary>
		private float width = 50, height = 50, depth = 50;
		
		#region constructor
		/// <summary>
		/// Parameterless form used by Clone, which fills the fields itself afterwards.
		/// </summary>
		public SkyBoxCharacter(){}
		public SkyBoxCharacter(
			int characterID, 
			int meshID, 
			string meshGUID, 
			bool isMeshIntrinsic,
			string characterName,
			string typeName,
			string characterGroupName,
			string characterGuid,
			bool isCharacterIntrinsic,
			string bodyMeshPath,
			string bodyMeshFileName,
			AbstractGraphicWindow graphicWindow,
			bool isInDesignMode,
			bool isInModifying)
		:base(
			 characterID, 
			 meshID,
			 meshGUID,
			 isMeshIntrinsic,
			 characterName,
			 typeName,
			 characterGroupName,
			 characterGuid,
			 isCharacterIntrinsic,
			 bodyMeshPath,
			 bodyMeshFileName,
			 graphicWindow,
			 isInDesignMode,
			 isInModifying)
		{
			//because the all objects are global, there is no need to decide which side is rendered first
			this.renderBackFaceFirstInNoneCullMode = false;
			this.renderFrontFaceFirstInNoneCullMode = false;
		}
		#endregion

		#region bone action
		/// <summary>
		/// The new animation is bound to this character.
		/// </summary>
		public override BoneAction CreateNewBoneAction(
			BoneAction.Type boneActionType,
			float scale)
		{
			return new SkyBoxCharacterAnimation(this, boneActionType, scale);
		}

		/// <summary>
		/// Delegates to the static version with this character.
		/// </summary>
		public override MemoryStream GetAnimationSepecialDataSetStream()
		{
			return GetAnimationSepecialDataSetStream(this);
		}

		/// <summary>
		/// This function will be called before the data is decoded from character and 
		/// after the data is encoded from character file.
		/// </summary>
		/// <param name="st"></param>
		/// <param name="boneAction"></param>
		public override void SetSpecialAnimationData(
			MemoryStream st, BoneAction boneAction,
			out IUseTexcturePack txUser,
			out string txCharacterGuid,
			out string txMeshGuid)
		{
			// Delegates to the static version, which assigns all three out values.
			SetSpecialAnimationData(
				this, st, boneAction,
				out txUser, out txCharacterGuid, out txMeshGuid);
		}
		#endregion

		#region InitializeCharacter
		/// <summary>
		/// Registers the device's static resources before base initialization; SetStaticProperties
		/// checks again, so the device is added once.
		/// </summary>
		public override bool InitializeCharacter(Device device)
		{
			if(SkyBoxCharacter.GetDeviceIndex(device) == -1)
			{
				SkyBoxCharacter.SetStaticProperties(device);
			}

			return base.InitializeCharacter(device);
		}
		#endregion

		#region CreateAnimation
		protected override void CreateAnimation(string file)
		{
			// The file argument is not read; the skeleton is just an identity root bone frame.
			CreateIdentityRootBoneFrame();
		}
		#endregion
		
		#region GetAnimationTextureHoldingFrames
		/// <summary>
		/// Copies each frame of allFrames into a new list, so callers can change the list without
		/// touching allFrames.
		/// </summary>
		public override ArrayList GetAnimationTextureHoldingFrames()
		{
			ArrayList list = new ArrayList();

			foreach(FrameDerived frame in this.allFrames)
			{
				list.Add(frame);
			}

			return list;
		}
		#endregion

		#region data preparing
		private void createTexuresAndGeometryData()
		{
		}
		#endregion

		#region overrided methods
		protected override void RestoreDeviceObjects(object sender, EventArgs e)
		{
		}

		public void CreateVB(object sender, EventArgs e)
		{
		}
		private void CreateVB0(object sender, EventArgs e)
		{
		}

		private void CreateVB1(object sender, EventArgs e)
		{
		}
		private void CreateVB2(object sender, EventArgs e)
		{
		}
		private void CreateVB3(object sender, EventArgs e)
		{
		}
		private void CreateVB4(object sender, EventArgs e)
		{
		}
		private void CreateVB5(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// overrided method for setting bone length.
		/// </summary>
		/// <param name="frame"></param>
		protected override float SetBoneLength(FrameDerived frame, float boneLength, float boneWidth)
		{
			// Always 50 whatever the arguments; this equals the default width, height and depth.
			return 50;
		}

		protected override void CheckIfFrameIsBoneFrame(FrameDerived frame)
		{
            // Every frame is treated as a bone frame.
            frame.isBoneFrame = true;
		}

		public void UpdateVB(Color colorIn, bool brightened)
		{
		}
		#endregion
		#region explode characters
		/// <summary>
		/// Calcuate frames each time when setting a new explode
		/// </summary>
		public override void SetMeshExplodeMatrices(bool initializing, 
			float maxExplosionSize,float explosionGravity, float explosionTime,float downTime, bool isSwirling)
		{
			//get out the current explosion size
			float maxExplode = maxExplosionSize*this.objectRadius;
			// maxExplode scales the requested size by the object radius, for example 2 × 25 = 50;
			// downTime is passed before explosionTime to match the parameter order of the cascade.
			SetMeshExplodeMatricesCascade(initializing, frameRoot, maxExplode,
				explosionGravity, downTime,explosionTime, isSwirling);
		}

		/// <summary>
		/// cascade version
		/// </summary>
		/// <param name="frame"></param>
		/// <param name="explosionSize"></param>
		private void SetMeshExplodeMatricesCascade(bool initializing, FrameDerived frame,float explosionSize, float explosionGravity, float downTime,
			float explosionTime, bool isSwirling)
		{
			// Visits the frame, then its sibling chain, then its first child, so the recursion
			// depth grows with both sibling and child counts.
			SetMeshExplodeMatricesFinal(initializing, frame, explosionSize, explosionGravity, downTime, explosionTime, isSwirling);
			if(frame.Sibling != null)
			{
				SetMeshExplodeMatricesCascade(initializing, (FrameDerived)frame.Sibling, explosionSize, explosionGravity, downTime, explosionTime,isSwirling);
			}

			if(frame.FirstChild != null)
			{
				SetMeshExplodeMatricesCascade(initializing, (FrameDerived)frame.FirstChild, explosionSize, explosionGravity, downTime, explosionTime,isSwirling);
			}
		}

		private void SetMeshExplodeMatricesFinal(bool initializing, FrameDerived frame, float explosionSize,
			float explosionGravity, float downTime, float explosionTime,bool isSwirling)
		{
			
		}
		#endregion
		#region generateThumbneilImage
		public Bitmap GenerateThumbNeilImageSpecial()
		{
			return null;
		}

		private Bitmap GenerateBitmap(Matrix matView, Matrix matProj)
		{
			return null;
		}

		public Bitmap GenerateSingleSideThumbneilImage(Texture texture, int sideIndex)
		{
			return null;
		}
		#endregion
		
		#region Render object functions
		protected override void RenderBegin()
		{
		}

		private void RenderImage()
		{
		}
		#endregion
		
		#region glow function
		public override void DrawGlow(Material glowMaterial, float glowSize, bool isGlowBright)
		{
            
		}
		#endregion

		#region DrawHighlitedGlow
		public override void DrawHighlitedGlow(Color highlightedColor)
		{
            // The outline color keeps the highlight's RGB with alpha forced to 150, for example
            // red becomes ARGB (150, 255, 0, 0).
            Character.DrawObjectCubicLines(Color.FromArgb(150,highlightedColor).ToArgb(),this);
		}
		#endregion

		#region Dispose
		public override void Dispose()
		{
			// Vertex buffers are released first, before the shared-resource check, because each
			// instance has its own.
			if(vbs != null)
			{
				for(int i=0; i<vbs.Length; i++)
				{
					VertexBuffer vb = (VertexBuffer)vbs[i];
					if(vb != null)
					{
						vb.Dispose();
						vb = null;
					}
				}
			}

			// If another character of the same generic type still exists, the shared texture and
			// side textures stay alive for it; base.Dispose is then skipped as well.
			if(graphicWindow.FindSameGenericTypeCharacter(
				this.characterID,
				this.meshID,
				this.meshPaletteEntriesModifier,
				this) != null)
			{
				return;
			}

			if(texture != null)
			{
				texture.Dispose();
				texture = null;
			}

			//other clones own this texture, so don't dispose it at this point
			if(isSkinChangingCharacter == false)
			{
				if(textures != null)
				{
					for(int i=0; i<textures.Length; i++)
					{
						Texture texture = (Texture)textures[i];
						if(texture != null)
						{
							texture.Dispose();
							texture = null;
						}
					}
				}
			}

			base.Dispose ();
			
		}
		#endregion

		#region ChangeCharacterSkin
		/// <summary>
		/// Change the appearance of the character
		/// </summary>
		/// <param name="characterWithNewSkin"></param>
		public override void ChangeCharacterSkin(Character characterWithNewSkin)
		{
			// Assigns the array reference, so both characters share one array and any change to an
			// element shows in both.
			this.textures = ((SkyBoxCharacter)characterWithNewSkin).textures;

			base.ChangeCharacterSkin (characterWithNewSkin);
		}
		#endregion

		#region Clone
		public override Character Clone()
		{
			// Textures, color, brightness, material and box dimensions are copied by reference or
			// value before the base clone fills in inherited state.
			SkyBoxCharacter characterIn = (SkyBoxCharacter)new SkyBoxCharacter();

			//because textures are read only, so share them
			characterIn.texture = this.texture;
			characterIn.textures = this.textures;
			characterIn.color = color;
			characterIn.brightened = brightened;
			characterIn.material = material;

			characterIn.width = this.width;
			characterIn.height = this.height;
			characterIn.depth = this.depth;
            

			//base class clone
			characterIn = (SkyBoxCharacter)this.Clone(characterIn);

			//create graphic relation
			characterIn.InitializeCharacter(this.device);
			
			// InitializeCharacter on the same device registers it only if absent, so cloning does
			// not grow the static device list.
			return characterIn;
		}
		#endregion
	}
}
