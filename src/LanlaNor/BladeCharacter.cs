/*
 * Blade object, registered as a mesh object that can be exported to an X file. Per skin it stores
 * a blade count and two stride angles. Each animation step stores timing and softing settings plus
 * curve, spread, swing and blur rates. Both kinds are written to and read from MemoryStreams as
 * DataSet XML without schema. Each stream uses a DataSet built by the same generator for writing
 * and reading, so names and column types agree. One effect per Direct3D device is shared by all
 * instances: InitializeCharacter builds it the first time a device is seen and records the device
 * in a static list, and device_Disposing removes both. Clone copies the skin fields first, lets
 * the base class copy the rest, and then rebuilds the frame list from the clone's own frames.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Data;

namespace LanlaNor
{
	/// <summary>
	/// Summary description for BladeCharacter.
	/// </summary>
	[CharacterAttribute
	 (
		 "BladeObject",
		 IsMeshObject = true,
		 CanExportToXFile = true
	 )]
	public class BladeCharacter : Character
	{
		public class FrameSortClass : IComparer
		{
			/// <summary>
			/// Direction to the eye, given at construction.
			/// </summary>
			Vector3 vToEye;
			public FrameSortClass( Vector3 vToEye )
			{
				this.vToEye = vToEye;
			}

			public int Compare( object left, object right )
			{
				return 1;
			}
		}

		#region BoneAnimation

		public class BladeCharacterAnimation : BoneAction
		{
			/// <summary>
			/// Every blade animation gets a BladeAction as its additional action. Its steps are the
			/// BladeActionStep items written and read by the animation data methods.
			/// </summary>
			public BladeCharacterAnimation( Character character, Type type, float scale ) : base( character, type, scale )
			{
				this.additionalAction = new BladeAction( this );
			}

			/// <summary>
			/// Returns a fresh animation for the same character, type and scale, with none of this
			/// one's steps.
			/// </summary>
			public override BoneAction CreateNewInstance()
			{
				BladeCharacter.BladeCharacterAnimation boneActionCreated = new BladeCharacter.BladeCharacterAnimation( this.character, this.type, this.scale );
				return boneActionCreated;
			}

			protected override void TransplantCommonProperties( BoneAction sourceAction, BoneAction targetAction, bool changeDefaultData )
			{
				base.TransplantCommonProperties( sourceAction, targetAction, changeDefaultData );
			}

			public override BoneAction Clone()
			{
				// The cast requires base.Clone to produce this subtype. Otherwise it throws
				// InvalidCastException.
				BladeCharacter.BladeCharacterAnimation boneActionCloned = (BladeCharacter.BladeCharacterAnimation)base.Clone();
				return boneActionCloned;
			}

			public override void Transplant( BoneAction boneAction, bool changeDefaultData )
			{
				base.Transplant( boneAction, changeDefaultData );

				// The explicit cast throws InvalidCastException unless the action passed in is a
				// blade animation.
				BladeCharacter.BladeCharacterAnimation boneActionFromData = (BladeCharacter.BladeCharacterAnimation)boneAction;
			}

			public override BoneAction Clone( Character character, BaseSoundManager soundManager )
			{
				BladeCharacter.BladeCharacterAnimation boneActionCloned = (BladeCharacter.BladeCharacterAnimation)base.Clone( character, soundManager );
				return boneActionCloned;
			}
		}

		public class BladeAction : AdditionalAction
		{
			public BladeAction( BoneAction action ) : base( action )
			{
			}
		}

		/// <summary>
		/// One keyed step of a blade animation. The seven blade values are saved as one row of
		/// StepTable.
		/// </summary>
		public class BladeActionStep : BaseStep
		{
			public float bladeCurveRate;
			public float bladeSpreadRate;
			public float bladeSwingAngle;
			public float bladeBlurAllRate;
			public float bladeBlurWidthRate;
			public float bladeBlurRadiusRate;
			/// <summary>
			/// Starts at 1, while the other blade rates start at 0.
			/// </summary>
			public float bladeEdgeBlurRate = 1f;

			public BladeActionStep() : base()
			{
			}

			/// <summary>
			/// Builds on the parameterless Clone, so only the time scale reading differs from the
			/// source step.
			/// </summary>
			public override BasicStep Clone( int timeScaleReading )
			{
				BasicStep basicStepCopied = Clone();
				basicStepCopied.timeScaleReading = timeScaleReading;

				return basicStepCopied;
			}
			public override BasicStep Clone()
			{
				// base.Clone fills the new BladeActionStep with the base step settings. All seven
				// blade values are then copied by hand, so a new field needs a line here too.
				BladeCharacter.BladeActionStep bladeActionStepCopied = (BladeCharacter.BladeActionStep)base.Clone(new BladeCharacter.BladeActionStep());
				bladeActionStepCopied.bladeCurveRate = this.bladeCurveRate;
				bladeActionStepCopied.bladeSpreadRate = this.bladeSpreadRate;
				bladeActionStepCopied.bladeSwingAngle = this.bladeSwingAngle;
				bladeActionStepCopied.bladeBlurAllRate = this.bladeBlurAllRate;
				bladeActionStepCopied.bladeBlurWidthRate = this.bladeBlurWidthRate;
				bladeActionStepCopied.bladeBlurRadiusRate = this.bladeBlurRadiusRate;
				bladeActionStepCopied.bladeEdgeBlurRate = this.bladeEdgeBlurRate;

				return bladeActionStepCopied;
			}
			/// <summary>
			/// Same copy as Clone(), moved under another container by replacing its parent.
			/// </summary>
			public override BasicStep Clone( BaseStepContainer parent )
			{
				BasicStep basicStepCopied = Clone();
				basicStepCopied.parent = parent;

				return basicStepCopied;
			}
		}

		#endregion

		#region effect
		/// <summary>
		/// One container for the whole process. BuildEffect and DeleteEffect are called on it per
		/// device.
		/// </summary>
		private static EffectContainer effectContainer = new EffectContainer( @"Media\Character\Effects\Blade.fx" );
		/// <summary>
		/// Devices that have had static setup. A device's position in this list is the index
		/// GetStaticDeviceObject uses in parallel lists.
		/// </summary>
		private static ArrayList devices = new ArrayList();
		private Effect bladeEffect;
		#endregion

		#region member

		public int noBlades;
		public float curveRate = 0f;
		public float spreadRate = 0f;
		
		public float swingAngle = 0f;

		public float blurAllRate;
		public float blurWidthRate;
		public float blurRadiusRate = 0f;

		/// <summary>
		/// These start at opposite ends of the float range. Clone and ChangeCharacterSkin carry
		/// them over from the source character.
		/// </summary>
		private float maxZ = float.MinValue;

		private float minZ = float.MaxValue;

		/// <summary>
		/// Frames under frameRoot. Clone refills this list from the clone's own hierarchy.
		/// </summary>
		private ArrayList bladeFrames;

		private bool isRenderingThumbNeil;

		/// <summary>
		/// The centre is the position itself, with no offset.
		/// </summary>
		public override Vector3 ObjectCenter
		{
			get
			{
				return this.Position;
			}
		}


		public float edgeBlurRate = 1f;

		#endregion

		#region method

		public override System.IO.MemoryStream GetSkinSpecificData()
		{
			return BladeCharacter.GetSkinSpecificData( this );
		}
		
		public override void SetSkinSpecificData( System.IO.MemoryStream st )
		{
			BladeCharacter.SetSkinSpecificData( this, st );
		}

		public override System.IO.MemoryStream SetSkinCopyInheritanceData( System.IO.MemoryStream stCurrent, System.IO.MemoryStream stFirstSkin )
		{
			return BladeCharacter.SetSkinCopyInheritanceData( this, stCurrent, stFirstSkin );
		}


#region static methods

		/// <summary>
		/// Writes one row with the blade count and both stride angles. WriteXml leaves the stream's
		/// position at its end, so a reader must rewind it first, as SetSkinCopyInheritanceData
		/// does.
		/// </summary>
		private static System.IO.MemoryStream GetSkinSpecificData( Character characterIn )
		{
			BladeCharacter blade = (BladeCharacter)characterIn;

			System.Data.DataSet dsMaterial = BladeCharacter.GenerateSkinSpecificDataSet( characterIn.TypeName );

			System.Data.DataTable tblMaterial = dsMaterial.Tables[0];
			System.Data.DataRow row = tblMaterial.NewRow();
			tblMaterial.Rows.Add( row );
			row["noBlades"] = blade.noBlades;
			row["bladeStrideAngle1st"] = blade.bladeStrideAngle1st;
			row["bladeStrideAngle2nd"] = blade.bladeStrideAngle2nd;

			System.IO.MemoryStream stMaterial = new System.IO.MemoryStream();
			dsMaterial.WriteXml( stMaterial, XmlWriteMode.IgnoreSchema );
			dsMaterial.Dispose();

			return stMaterial;
		}

		/// <summary>
		/// Reads from the stream's current position, so the caller must rewind it first. Rows[0]
		/// throws IndexOutOfRangeException when the XML holds no row. The unboxing casts work
		/// because the generated columns are typed int and float.
		/// </summary>
		private static void SetSkinSpecificData( Character characterIn, System.IO.MemoryStream st )
		{
			BladeCharacter blade = (BladeCharacter)characterIn;

			System.Data.DataSet dsMaterial = BladeCharacter.GenerateSkinSpecificDataSet( characterIn.TypeName );

			dsMaterial.ReadXml( st, XmlReadMode.IgnoreSchema );

			System.Data.DataRow row = dsMaterial.Tables[0].Rows[0];

			blade.noBlades = (int)row["noBlades"];
			blade.bladeStrideAngle1st = (float)row["bladeStrideAngle1st"];
			blade.bladeStrideAngle2nd = (float)row["bladeStrideAngle2nd"];

			dsMaterial.Dispose();
		}

		/// <summary>
		/// Builds new skin data whose three values all come from the first skin. For example, with
		/// 6 blades in the current stream and 3 in the first skin, the result holds 3.
		/// </summary>
		private static System.IO.MemoryStream SetSkinCopyInheritanceData( Character characterIn, System.IO.MemoryStream stCurrent, System.IO.MemoryStream stFirstSkin )
		{
			// current
			stCurrent.Position = 0;
			System.Data.DataSet dsMaterialCurrent = BladeCharacter.GenerateSkinSpecificDataSet( characterIn.TypeName );

			dsMaterialCurrent.ReadXml( stCurrent, XmlReadMode.IgnoreSchema );

			System.Data.DataRow rowCurrent = dsMaterialCurrent.Tables[0].Rows[0];


			// first skin
			stFirstSkin.Position = 0;
			System.Data.DataSet dsMaterialFirstSkin = BladeCharacter.GenerateSkinSpecificDataSet( characterIn.TypeName );
			
			dsMaterialFirstSkin.ReadXml( stFirstSkin, XmlReadMode.IgnoreSchema );

			System.Data.DataRow rowFirstSkin = dsMaterialFirstSkin.Tables[0].Rows[0];

			
			
			System.Data.DataSet dsMaterialCopied = BladeCharacter.GenerateSkinSpecificDataSet( characterIn.TypeName );
			System.Data.DataTable tblMaterial = dsMaterialCopied.Tables[0];
			System.Data.DataRow rowCopied = tblMaterial.NewRow();
			tblMaterial.Rows.Add( rowCopied );
			rowCopied["noBlades"] = rowFirstSkin["noBlades"];
			rowCopied["bladeStrideAngle1st"] = rowFirstSkin["bladeStrideAngle1st"];
			rowCopied["bladeStrideAngle2nd"] = rowFirstSkin["bladeStrideAngle2nd"];

			System.IO.MemoryStream stMaterialCopied = new System.IO.MemoryStream();
			dsMaterialCopied.WriteXml( stMaterialCopied, XmlWriteMode.IgnoreSchema );
			dsMaterialCopied.Dispose();

			dsMaterialCurrent.Dispose();
			dsMaterialFirstSkin.Dispose();

			return stMaterialCopied;
		}

		/// <summary>
		/// One unnamed table in a DataSet named after the character type. Readers and writers both
		/// use this builder, so the column names and types always match.
		/// </summary>
		private static System.Data.DataSet GenerateSkinSpecificDataSet( string characterTypeName )
		{
			string dataSetName = characterTypeName;

			System.Data.DataSet dataSet = new System.Data.DataSet( dataSetName );
			System.Data.DataTable table = new System.Data.DataTable();
			dataSet.Tables.Add( table );

			table.Columns.Add( new DataColumn( "noBlades", typeof( int ) ) );
			table.Columns.Add( new DataColumn( "bladeStrideAngle1st", typeof( float ) ) );
			table.Columns.Add( new DataColumn( "bladeStrideAngle2nd", typeof( float ) ) );
			
			return dataSet;
		}

#endregion





		public override BoneAction CreateNewBoneAction( BoneAction.Type boneActionType, float scale )
		{
			// Hands the base class the blade animation type, so new actions get a BladeAction.
			return new BladeCharacter.BladeCharacterAnimation( this, boneActionType, scale );
		}


		public override System.IO.MemoryStream GetAnimationSepecialDataSetStream()
		{
			return BladeCharacter.GetAnimationSepecialDataSetStream( this );
		}
		
		public override void SetSpecialAnimationData( System.IO.MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid )
		{
			BladeCharacter.SetSpecialAnimationData( this, st, boneAction, out txUser, out txCharacterGuid, out txMeshGuid );
		}

#region static methods

		/// <summary>
		/// Appends one BladeActionStep per StepTable row to the action's additional action, in row
		/// order, under the existing steps. Nothing texture-related applies, so all three outputs
		/// are null. The explicit casts throw InvalidCastException unless both the character and
		/// the action are blade types.
		/// </summary>
		private static void SetSpecialAnimationData( Character characterIn, System.IO.MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid )
		{
			txUser = null;
			txCharacterGuid = null;
			txMeshGuid = null;
			
			BladeCharacter blade = (BladeCharacter)characterIn;
			BladeCharacterAnimation bladeAction = (BladeCharacterAnimation)boneAction;

			System.Data.DataSet dataSet = BladeCharacter.GenerateAnimationSepecialDataSet( blade.TypeName );
			dataSet.ReadXml( st, XmlReadMode.IgnoreSchema );

			foreach ( System.Data.DataRow row in dataSet.Tables["StepTable"].Rows )
			{
				BladeActionStep actionStep = new BladeActionStep();
				// The parent is set first, because the step is then added through its parent's
				// list.
				actionStep.parent = boneAction.additionalAction;
				
				actionStep.timeScaleReading = (int)row["TimeScaleReading"];
				actionStep.softingStart = (bool)row["SoftingStart"];
				actionStep.softingFinish = (bool)row["SoftingFinish"];
				actionStep.smothStart = (bool)row["SmothStart"];
				actionStep.smothFinish = (bool)row["SmothFinish"];

				actionStep.softTf = (float)row["SoftTf"];
				actionStep.softTfm = (float)row["SoftTfm"];
				actionStep.softTr = (float)row["SoftTr"];
				actionStep.softTrm = (float)row["SoftTrm"];

				actionStep.bladeCurveRate = (float)row["CurveRate"];
				actionStep.bladeSpreadRate = (float)row["SpreadRate"];
				actionStep.bladeSwingAngle = (float)row["SwingAngle"];

				actionStep.bladeBlurAllRate = (float)row["BlurAllRate"];
				actionStep.bladeBlurWidthRate = (float)row["BlurWidthRate"];
				actionStep.bladeBlurRadiusRate = (float)row["BlurRadiusRate"];
				actionStep.bladeEdgeBlurRate = (float)row["EdgeBlurRate"];
			
			
				actionStep.parent.steps.Add( actionStep );
			}

			dataSet.Dispose();
		}

		/// <summary>
		/// Writes one StepTable row per step of the character's current bone action, in list order.
		/// The foreach casts every step to BladeActionStep and throws InvalidCastException on any
		/// other type. The returned stream is positioned at its end.
		/// </summary>
		private static System.IO.MemoryStream GetAnimationSepecialDataSetStream( Character characterIn )
		{
			BladeCharacter blade = (BladeCharacter)characterIn;
			BladeCharacterAnimation bladeAction = (BladeCharacterAnimation)blade.boneAction;

			System.Data.DataSet dataSet = BladeCharacter.GenerateAnimationSepecialDataSet( blade.TypeName );

			System.Data.DataTable table = dataSet.Tables["StepTable"];

			foreach ( BladeActionStep actionStep in bladeAction.additionalAction.steps )
			{
				System.Data.DataRow row = table.NewRow();
				table.Rows.Add( row );

				row["TimeScaleReading"] = actionStep.timeScaleReading;
				row["SoftingStart"] = actionStep.softingStart;
				row["SoftingFinish"] = actionStep.softingFinish;
				row["SmothStart"] = actionStep.smothStart;
				row["SmothFinish"] = actionStep.smothFinish;

				row["SoftTf"] = actionStep.softTf;
				row["SoftTfm"] = actionStep.softTfm;
				row["SoftTr"] = actionStep.softTr;
				row["SoftTrm"] = actionStep.softTrm;

				row["CurveRate"] = actionStep.bladeCurveRate;
				row["SpreadRate"] = actionStep.bladeSpreadRate;
				row["SwingAngle"] = actionStep.bladeSwingAngle;

				row["BlurAllRate"] = actionStep.bladeBlurAllRate;
				row["BlurWidthRate"] = actionStep.bladeBlurWidthRate;
				row["BlurRadiusRate"] = actionStep.bladeBlurRadiusRate;
				row["EdgeBlurRate"] = actionStep.bladeEdgeBlurRate;
			}


			System.IO.MemoryStream stAnimationData = new System.IO.MemoryStream();
			dataSet.WriteXml( stAnimationData, XmlWriteMode.IgnoreSchema );

			return stAnimationData;
		}
		/// <summary>
		/// The column names must match the row keys used above and below exactly, spellings
		/// included. Columns are typed, so values read from schema-less XML come back as int, bool
		/// or float.
		/// </summary>
		private static System.Data.DataSet GenerateAnimationSepecialDataSet( string characterTypeName )
		{
			System.Data.DataSet dataSet = new System.Data.DataSet( characterTypeName );

			System.Data.DataTable table = new System.Data.DataTable( "StepTable" );
			dataSet.Tables.Add( table );


			table.Columns.Add(new DataColumn("TimeScaleReading", typeof(int)));
			table.Columns.Add(new DataColumn("SoftingStart", typeof(bool)));
			table.Columns.Add(new DataColumn("SoftingFinish", typeof(bool)));
			table.Columns.Add(new DataColumn("SmothStart", typeof(bool)));
			table.Columns.Add(new DataColumn("SmothFinish", typeof(bool)));
			
			table.Columns.Add(new DataColumn("SoftTf", typeof(float)));
			table.Columns.Add(new DataColumn("SoftTfm", typeof(float)));
			table.Columns.Add(new DataColumn("SoftTr", typeof(float)));
			table.Columns.Add(new DataColumn("SoftTrm", typeof(float)));
			
			table.Columns.Add(new DataColumn("CurveRate", typeof(float)));
			table.Columns.Add(new DataColumn("SpreadRate", typeof(float)));
			table.Columns.Add(new DataColumn("SwingAngle", typeof(float)));
			
			table.Columns.Add(new DataColumn("BlurAllRate", typeof(float)));
			table.Columns.Add(new DataColumn("BlurWidthRate", typeof(float)));
			table.Columns.Add(new DataColumn("BlurRadiusRate", typeof(float)));
			table.Columns.Add(new DataColumn("EdgeBlurRate", typeof(float)));
			
			return dataSet;
		}

#endregion




		public override Character Clone()
		{
			// Skin fields and the Z range are set on the new object before the base copy, which
			// fills in everything else.
			BladeCharacter blade = new BladeCharacter();
			blade.noBlades = this.noBlades;
			blade.bladeStrideAngle1st = this.bladeStrideAngle1st;
			blade.bladeStrideAngle2nd = this.bladeStrideAngle2nd;
			
			blade.maxZ = this.maxZ;
			blade.minZ = this.minZ;

			blade = (BladeCharacter)this.Clone( blade );

			// Rebuilt from the clone's own root, so the clone's list does not point at the
			// source's frames.
			blade.bladeFrames = FrameDerived.GetContainingFrames( blade.frameRoot );

			return blade;
		}





		protected override void CreateAnimation( string file )
		{
		}

		
		/// <summary>
		/// Gives the root frame a length of twice the bone width, for example width 0.5 gives
		/// length 1. All other frames keep the length passed in.
		/// </summary>
		protected override float SetBoneLength( FrameDerived frame, float boneLength, float boneWidth )
		{
			if ( frame == this.frameRoot )
			{
				return 2f*boneWidth;
			}
			return boneLength;
		}
		
		public override void ChangeCharacterSkin( Character characterWithNewSkin )
		{
			// The Z range comes from the new skin before the base class swaps the skin. The cast
			// throws InvalidCastException when the other character is not a blade.
			this.minZ = ((BladeCharacter)characterWithNewSkin).minZ;
			this.maxZ = ((BladeCharacter)characterWithNewSkin).maxZ;

			base.ChangeCharacterSkin( characterWithNewSkin );
		}




		public override void TransplantMesh( MeshContainerSet meshContainerSet )
		{
			base.TransplantMesh( meshContainerSet );
		}


		#region BladeGeometry

		private void SetupBladeGeometry( Mesh meshOriginal )
		{
		}

		public void AddBladeFrames( int numBlades )
		{
		}

		#endregion

		
		public Bitmap GenerateThumbneilImage( int noBlades, float bladeStrideAngle1st, float bladeStrideAngle2nd )
		{
			return null;
		}

		public override void SetOnGroundPosition( Vector3 vPos )
		{
			base.SetOnGroundPosition( vPos );
			// Raises the position the base call set by ObjectRadius. For example, with radius 2 a
			// y of 1 becomes 3.
			this.Position += new Vector3( 0, this.ObjectRadius, 0 );
		}

		public override void UpdateCharacterDetail( float timeScaleReading, int currentTimeScalerReading, ref int timeScalerReadingSaved, bool isUpdateStepPositionToo, bool withFreeFallEffect, bool isPlayingAnimation, bool isGoFreeAnimation, bool isSettingDynamicStepPosition, bool isSettingFreeFall )
		{
			base.UpdateCharacterDetail( timeScaleReading, currentTimeScalerReading, ref timeScalerReadingSaved, isUpdateStepPositionToo, withFreeFallEffect, isPlayingAnimation, isGoFreeAnimation, isSettingDynamicStepPosition, isSettingFreeFall );
		}



		#region Rendering

		protected override void RenderBegin()
		{
		}

		public void DrawMesh()
		{
		}
		
		public override void DrawGlow( Material glowMaterial, float glowSize, bool isGlowBright )
		{
		}
		
		private void RenderGlow( Material glowMaterial, float glowSize )
		{
		}

		#endregion



		#region static method

		/// <summary>
		/// Linear search comparing each stored device with == and returning its index. Returns -1
		/// when the device has not been registered.
		/// </summary>
		private static int GetDeviceIndex( Device device )
		{
			for ( int i = 0; i < BladeCharacter.devices.Count; i++ )
			{
				if ( (Device)BladeCharacter.devices[i] == device )
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Uses the device's position in devices to pick from a parallel list. Returns null when
		/// the device is unknown or the list is shorter than that index.
		/// </summary>
		private static object GetStaticDeviceObject( ArrayList objects, Device device )
		{
			int deviceIndex = GetDeviceIndex( device );

			if ( deviceIndex <= -1 )
				return null;
			if ( deviceIndex >= objects.Count )
				return null;

			return objects[deviceIndex];
		}

		/// <summary>
		/// The effect is built before the device is recorded. The device is added only once, even
		/// if this is called again.
		/// </summary>
		private static void SetStaticProperties( Device device )
		{
			effectContainer.BuildEffect( device );

			if ( BladeCharacter.GetDeviceIndex( device ) == -1 )
			{
				BladeCharacter.devices.Add( device );
			}
		}

		/// <summary>
		/// Handler for a device's disposing event, so sender must be a Device. Removing it shifts
		/// the index of every later device, so parallel lists read through GetStaticDeviceObject
		/// have to shift with it.
		/// </summary>
		public static void device_Disposing( object sender,  System.EventArgs e )
		{
			Device device = ( Device )sender;
			effectContainer.DeleteEffect( device );
			BladeCharacter.devices.Remove( device );
		}

		#endregion

		/// <summary>
		/// Default stride angles are 180 for the first and 90 for the second. They are saved with
		/// the skin data.
		/// </summary>
		public float bladeStrideAngle1st = 180f;

		public float bladeStrideAngle2nd = 90f;

		/// <summary>
		/// Static setup runs only the first time a device is seen. Later characters on the same
		/// device share its effect.
		/// </summary>
		public override bool InitializeCharacter( Device device )
		{
			if ( BladeCharacter.GetDeviceIndex( device ) == -1 )
			{
				SetStaticProperties( device );
			}

			return base.InitializeCharacter( device );
		}

		public BladeCharacter() : base()
		{
		}
		public BladeCharacter( int characterID, int meshID, string meshGUID, bool isMeshIntrinsic, string characterName, string typeName, string characterGroupName, string characterGuid, bool isCharacterIntrinsic, string bodyMeshPath, string bodyMeshFileName, AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying ) : base( characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic, bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying )
		{
		}


		public override void GetProperties(out int numVertices, out int numFaces)
		{
			MeshContainerDerived mc = (MeshContainerDerived)this.frameRoot.MeshContainer;
			numVertices = 0;
			numFaces = 0;
		}

		#endregion
	}
}
