/*
 * Defines a cloth-like flag character for the program's Character framework. It saves and loads
 * its per-character settings, and its per-animation wind steps, as XML through ADO.NET DataSets,
 * and it shares one compiled effect per Direct3D device. Skin data (one row of settings) passes
 * through GetSkinSpecificData and SetSkinSpecificData. Animation data (one settings row plus one
 * row per ClothActionStep) passes through GetAnimationSepecialDataSetStream and
 * SetSpecialAnimationData, and each pair rebuilds the same typed schema before writing or reading.
 * A device is added to a static list the first time InitializeCharacter sees it and removed by
 * device_Disposing, and RenderBegin fetches that device's effect on the first draw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;
namespace LanlaNor
{
	/// <summary>
	/// Registered under "FlagObject" as a picture object; the static members below are shared by
	/// every flag instance.
	/// </summary>
	[Character("FlagObject", IsPictureObject = true)]
	public class FlagCharacter : Character
	{
		#region static values
		/// <summary>
		/// Public mutable statics, so any code can change these limits for all flags at run time;
		/// the default heightWidthRatio of 0.7 lies between 0.3 and 6.
		/// </summary>
		public static float minHeightWidthRatio = 0.3f;
		public static float maxHeightWidthRatio = 6f;
		#endregion
		#region static properties

		/// <summary>
		/// One wind vector shared by every FlagCharacter; it starts at zero, meaning no wind.
		/// </summary>
		public static Vector3 globleWind = Vector3.Zero;

		#endregion

		#region static methods
		/// <summary>
		/// Serializes the eight skin settings into a single-row table and writes it as XML without
		/// a schema. The cast yields null for a non-flag character, so the first field read would
		/// then throw NullReferenceException. WriteXml leaves the returned stream positioned at its
		/// end, so a reader must seek back to 0 first.
		/// </summary>
		private static MemoryStream GetSkinSpecificData(Character characterIn)
		{
			FlagCharacter radarCharacter = characterIn as FlagCharacter;

			DataSet ds = GenerateSkinSpecificDataSet(characterIn.TypeName);
			DataTable dt = ds.Tables[0];
			DataRow row = dt.NewRow();
			// Every column is filled below; a column left unset would be DBNull, be omitted from
			// the XML, and make the matching typed cast in SetSkinSpecificData throw
			// InvalidCastException.
			dt.Rows.Add(row);
			row["fixedOnSideFlag"] = radarCharacter.fixedOnSideFlag;
			row["fixedWholeLineFlag"] = radarCharacter.fixedWholeLineFlag;
			row["fixedTwoPointFlag"] = radarCharacter.fixedTwoPointFlag;
			row["fixedOnePointFlag"] = radarCharacter.fixedOnePointFlag;
			row["num_rows"] = radarCharacter.num_rows;
			row["num_columns"] = radarCharacter.num_columns;
			row["heightWidthRatio"] = radarCharacter.heightWidthRatio;
			row["standardSecondsPerTimeScale"] = radarCharacter.standardSecondsPerTimeScale;
			
			MemoryStream st = new MemoryStream();
			// IgnoreSchema writes data only; the reader recovers the column types by rebuilding
			// the same set through GenerateSkinSpecificDataSet.
			ds.WriteXml(st, XmlWriteMode.IgnoreSchema);
			ds.Dispose();
			return st;
		}
		/// <summary>
		/// Reads XML from the stream's current position into a freshly generated typed set and
		/// copies row 0 back onto the character. Because the schema comes from
		/// GenerateSkinSpecificDataSet, the typed casts hold. An empty stream throws from ReadXml,
		/// a document with no row throws at Rows[0], and elements the schema does not know are
		/// ignored.
		/// </summary>
		private static void SetSkinSpecificData(Character characterIn, MemoryStream st)
		{
			FlagCharacter radarCharater = characterIn as FlagCharacter;
			DataSet ds = GenerateSkinSpecificDataSet(characterIn.TypeName);
			ds.ReadXml(st, XmlReadMode.IgnoreSchema);

			DataTable dt = ds.Tables[0];
			DataRow row = dt.Rows[0];
			radarCharater.fixedOnSideFlag = (bool)row["fixedOnSideFlag"];
			radarCharater.fixedWholeLineFlag = (bool)row["fixedWholeLineFlag"];
			radarCharater.fixedTwoPointFlag = (bool)row["fixedTwoPointFlag"];
			radarCharater.fixedOnePointFlag = (bool)row["fixedOnePointFlag"];
			radarCharater.num_rows = (int)row["num_rows"];
			radarCharater.num_columns = (int)row["num_columns"];
			radarCharater.heightWidthRatio = (float)row["heightWidthRatio"];
			radarCharater.standardSecondsPerTimeScale = (float)row["standardSecondsPerTimeScale"];

			ds.Dispose();
		}
		/// <summary>
		/// Builds the skin schema: a DataSet named after the character's type, holding one unnamed
		/// table (given a default name on Add) with eight typed columns. Writer and reader both
		/// call this, so renaming a column here breaks loading of data saved under the old name.
		/// </summary>
		private static DataSet GenerateSkinSpecificDataSet(string characterTypeName)
		{
			DataSet ds = new DataSet(characterTypeName);
			DataTable dt = new DataTable();
			ds.Tables.Add(dt);
			DataColumn column;

			column = new DataColumn("fixedOnSideFlag", typeof(bool));
			dt.Columns.Add(column);

			column = new DataColumn("fixedWholeLineFlag", typeof(bool));
			dt.Columns.Add(column);

			column = new DataColumn("fixedTwoPointFlag", typeof(bool));
			dt.Columns.Add(column);

			column = new DataColumn("fixedOnePointFlag", typeof(bool));
			dt.Columns.Add(column);

			column = new DataColumn("num_rows", typeof(int));
			dt.Columns.Add(column);

			column = new DataColumn("num_columns", typeof(int));
			dt.Columns.Add(column);

			column = new DataColumn("heightWidthRatio", typeof(float));
			dt.Columns.Add(column);

			column = new DataColumn("standardSecondsPerTimeScale", typeof(float));
			dt.Columns.Add(column);

			return ds;
		}

		/// <summary>
		/// Restores an animation from XML: one Animation row onto the FlagCharacterAnimation's own
		/// fields, then one ClothActionStep per FlagStepTable row. The texture-pack out values are
		/// set to null and left so. Steps are appended to the action's existing list rather than
		/// replacing it, so loading twice into the same animation doubles the steps. A bone action
		/// of another type leaves animation null, and the first assignment throws.
		/// </summary>
		private static void SetSpecialAnimationData(Character characterIn, MemoryStream st, BoneAction boneAction,
			out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid)
		{
			txUser = null;
			txCharacterGuid = null;
			txMeshGuid = null;
			FlagCharacter volumeCharacter = characterIn as FlagCharacter;
			FlagCharacterAnimation animation = boneAction as FlagCharacterAnimation;

			DataSet ds = GenerateAnimationSepecialDataSet(volumeCharacter.TypeName);
			ds.ReadXml(st, XmlReadMode.IgnoreSchema);

			DataTable dt = ds.Tables["Animation"];
			DataRow row = dt.Rows[0];
			animation.fixedOnSideFlag = (bool)row["fixedOnSideFlag"];
			animation.fixedWholeLineFlag = (bool)row["fixedWholeLineFlag"];
			animation.fixedTwoPointFlag = (bool)row["fixedTwoPointFlag"];
			animation.fixedOnePointFlag = (bool)row["fixedOnePointFlag"];
			animation.num_rows = (int)row["num_rows"];
			animation.num_columns = (int)row["num_columns"];
			animation.heightWidthRatio = (float)row["heightWidthRatio"];
			animation.standardSecondsPerTimeScale = (float)row["standardSecondsPerTimeScale"];
			
			foreach (DataRow stepRow in ds.Tables["FlagStepTable"].Rows)
			{
				ClothActionStep step = new ClothActionStep();
				// Parent is set before the step is added, so the Add at the end of the loop
				// targets the ClothAction this animation owns.
				step.parent = animation.additionalAction;

				step.timeScaleReading = (int)stepRow["TimeScaleReading"];
				
				step.softingStart = (bool)stepRow["SoftingStart"];
				step.softingFinish = (bool)stepRow["SoftingFinish"];
				step.smothStart = (bool)stepRow["SmothStart"];
				step.smothFinish = (bool)stepRow["SmothFinish"];
				step.softTf = (float)stepRow["SoftTf"];
				step.softTfm = (float)stepRow["SoftTfm"];
				step.softTr = (float)stepRow["SoftTr"];
				step.softTrm = (float)stepRow["SoftTrm"];
				
				step.windStrength = (float)stepRow["WindStrength"];
				step.turbulenceStrength = (float)stepRow["TurbulenceStrength"];
				step.isLocalWind = (bool)stepRow["IsLocalWind"];
				step.randomDirection = (bool)stepRow["RandomDirection"];

				step.randomAround = (bool)stepRow["RandomAround"];
				step.randomHorizontalOnly = (bool)stepRow["RandomHorizontalOnly"];
				step.randomHorizontalAndUpward = (bool)stepRow["RandomHorizontalAndUpward"];
				step.randomHorizontalAndDownward = (bool)stepRow["RandomHorizontalAndDownward"];
				step.randomAllDirection = (bool)stepRow["RandomAllDirection"];
				step.randomAroundLocal = (bool)stepRow["RandomAroundLocal"];
				
				// The wind direction is stored as a quaternion; the identity matrix, for example,
				// saves as QW=1, QX=QY=QZ=0 and loads back to identity. SlimDX's constructor takes
				// (x, y, z, w), hence the reordering.
				float qW = (float)stepRow["QW"];
				float qX = (float)stepRow["QX"];
				float qY = (float)stepRow["QY"];
				float qZ = (float)stepRow["QZ"];
				Quaternion quaternion = new Quaternion(qX, qY, qZ, qW);
				// Only rotation survives the round trip: RotationQuaternion builds a pure rotation
				// matrix, so any scale or translation in a saved windDirMatrix is lost.
				Matrix m = Matrix.RotationQuaternion(quaternion);
				step.windDirMatrix = m;
				step.parent.steps.Add(step);
			}

			ds.Dispose();
		}
		/// <summary>
		/// Writes the current animation as XML. The Animation row takes its values from the
		/// character's fields, while the step rows come from the bone action's ClothAction, so
		/// boneAction must be a FlagCharacterAnimation or the steps loop throws. As with the skin
		/// data, the stream is returned positioned at its end.
		/// </summary>
		private static MemoryStream GetAnimationSepecialDataSetStream(Character characterIn)
		{
			FlagCharacter radarCharacter = characterIn as FlagCharacter;
			FlagCharacterAnimation animation = radarCharacter.boneAction as FlagCharacterAnimation;

			DataSet ds = GenerateAnimationSepecialDataSet(radarCharacter.TypeName);

			DataTable dtAnimation = ds.Tables["Animation"];

			DataRow rowAnimation = dtAnimation.NewRow();
			dtAnimation.Rows.Add(rowAnimation);

			rowAnimation["fixedOnSideFlag"] = radarCharacter.fixedOnSideFlag;
			rowAnimation["fixedWholeLineFlag"] = radarCharacter.fixedWholeLineFlag;
			rowAnimation["fixedTwoPointFlag"] = radarCharacter.fixedTwoPointFlag;
			rowAnimation["fixedOnePointFlag"] = radarCharacter.fixedOnePointFlag;
			rowAnimation["num_rows"] = radarCharacter.num_rows;
			rowAnimation["num_columns"] = radarCharacter.num_columns;
			rowAnimation["heightWidthRatio"] = radarCharacter.heightWidthRatio;
			
			rowAnimation["standardSecondsPerTimeScale"] = radarCharacter.standardSecondsPerTimeScale;
			

			DataTable dt = ds.Tables["FlagStepTable"];
			foreach (ClothActionStep step in animation.additionalAction.steps)
			{
				DataRow row = dt.NewRow();
				dt.Rows.Add(row);
				// data row

				row["TimeScaleReading"] = step.timeScaleReading;
				
				row["SoftingStart"] = step.softingStart;
				row["SoftingFinish"] = step.softingFinish;
				row["SmothStart"] = step.smothStart;
				row["SmothFinish"] = step.smothFinish;
				row["SoftTf"] = step.softTf;
				row["SoftTfm"] = step.softTfm;
				row["SoftTr"] = step.softTr;
				row["SoftTrm"] = step.softTrm;
				
				row["WindStrength"] = step.windStrength;
				row["TurbulenceStrength"] = step.turbulenceStrength;
				row["IsLocalWind"] = step.isLocalWind;
				row["RandomDirection"] = step.randomDirection;
				row["RandomAround"] = step.randomAround;
				row["RandomHorizontalOnly"] = step.randomHorizontalOnly;
				row["RandomHorizontalAndUpward"] = step.randomHorizontalAndUpward;
				row["RandomHorizontalAndDownward"] = step.randomHorizontalAndDownward;
				row["RandomAllDirection"] = step.randomAllDirection;
				row["RandomAroundLocal"] = step.randomAroundLocal;

				// Converts the rotation matrix to a quaternion so four floats describe it instead
				// of sixteen; SetSpecialAnimationData reverses this.
				Quaternion quaternion = Quaternion.RotationMatrix(step.windDirMatrix);
				row["QW"] = quaternion.W;
				row["QX"] = quaternion.X;
				row["QY"] = quaternion.Y;
				row["QZ"] = quaternion.Z;
			}

			MemoryStream st = new MemoryStream();
			ds.WriteXml(st, XmlWriteMode.IgnoreSchema);

			return st;
		}

		/// <summary>
		/// Animation schema shared by writer and reader: an Animation table with the same eight
		/// columns as the skin table, and a FlagStepTable with one column per serialized
		/// ClothActionStep field. These column names are the keys used in both directions, so they
		/// must match the string indexers in GetAnimationSepecialDataSetStream and
		/// SetSpecialAnimationData exactly.
		/// </summary>
		private static DataSet GenerateAnimationSepecialDataSet(string characterTypeName)
		{
			DataSet ds = new DataSet(characterTypeName);
			DataTable dt = new DataTable("Animation");
			DataTable dt2 = new DataTable("FlagStepTable");
			ds.Tables.Add(dt);
			ds.Tables.Add(dt2);
			DataColumn column;

			column = new DataColumn("fixedOnSideFlag", typeof(bool));
			dt.Columns.Add(column);

			column = new DataColumn("fixedWholeLineFlag", typeof(bool));
			dt.Columns.Add(column);

			column = new DataColumn("fixedTwoPointFlag", typeof(bool));
			dt.Columns.Add(column);

			column = new DataColumn("fixedOnePointFlag", typeof(bool));
			dt.Columns.Add(column);

			column = new DataColumn("num_rows", typeof(int));
			dt.Columns.Add(column);

			column = new DataColumn("num_columns", typeof(int));
			dt.Columns.Add(column);

			column = new DataColumn("heightWidthRatio", typeof(float));
			dt.Columns.Add(column);

			column = new DataColumn("standardSecondsPerTimeScale", typeof(float));
			dt.Columns.Add(column);


			column = new DataColumn("TimeScaleReading", typeof(int));
			dt2.Columns.Add(column);
			
			column = new DataColumn("SoftingStart", typeof(bool));
			dt2.Columns.Add(column);
			column = new DataColumn("SoftingFinish", typeof(bool));
			dt2.Columns.Add(column);
			column = new DataColumn("SmothStart", typeof(bool));
			dt2.Columns.Add(column);
			column = new DataColumn("SmothFinish", typeof(bool));
			dt2.Columns.Add(column);

			column = new DataColumn("SoftTf", typeof(float));
			dt2.Columns.Add(column);
			column = new DataColumn("SoftTfm", typeof(float));
			dt2.Columns.Add(column);
			column = new DataColumn("SoftTr", typeof(float));
			dt2.Columns.Add(column);
			column = new DataColumn("SoftTrm", typeof(float));
			dt2.Columns.Add(column);
			

			column = new DataColumn("WindStrength", typeof(float));
			dt2.Columns.Add(column);

			column = new DataColumn("TurbulenceStrength", typeof(float));
			dt2.Columns.Add(column);

			column = new DataColumn("IsLocalWind", typeof(bool));
			dt2.Columns.Add(column);

			column = new DataColumn("RandomDirection", typeof(bool));
			dt2.Columns.Add(column);

			column = new DataColumn("RandomAround", typeof(bool));
			dt2.Columns.Add(column);

			column = new DataColumn("RandomHorizontalOnly", typeof(bool));
			dt2.Columns.Add(column);

			column = new DataColumn("RandomHorizontalAndUpward", typeof(bool));
			dt2.Columns.Add(column);

			column = new DataColumn("RandomHorizontalAndDownward", typeof(bool));
			dt2.Columns.Add(column);

			column = new DataColumn("RandomAllDirection", typeof(bool));
			dt2.Columns.Add(column);

			column = new DataColumn("RandomAroundLocal", typeof(bool));
			dt2.Columns.Add(column);

			// The quaternion components of windDirMatrix; W comes first here, but column order has
			// no effect because every access is by name.
			column = new DataColumn("QW", typeof(float));
			dt2.Columns.Add(column);

			column = new DataColumn("QX", typeof(float));
			dt2.Columns.Add(column);

			column = new DataColumn("QY", typeof(float));
			dt2.Columns.Add(column);

			column = new DataColumn("QZ", typeof(float));
			dt2.Columns.Add(column);

			return ds;
		}


		/// <summary>
		/// One effect container for all flags, built once per device in SetStaticProperties and
		/// queried by the technique name "T" in RenderBegin.
		/// </summary>
		private static EffectContainer effectContainer = new EffectContainer(@"Media\Character\Effects\Flag.fx", new string[] { "T" });
		/// <summary>
		/// Devices whose effect has been built; a device's position in this list is the index
		/// GetStaticDeviceObject uses into a parallel list.
		/// </summary>
		private static ArrayList devices = new ArrayList();
		/// <summary>
		/// Linear search using ==; returns -1 when the device was never registered or has been
		/// removed by device_Disposing.
		/// </summary>
		private static int GetDeviceIndex(Device device)
		{
			for (int i = 0; i < devices.Count; i++)
			{
				if ((Device)devices[i] == device)
				{
					return i;
				}
			}
			return -1;
		}
		/// <summary>
		/// Looks up the entry at the same index as the device in devices. It returns null for an
		/// unknown device, an index past the end of objects, or a null slot. Example: with devices
		/// [A, B] and objects [x], asking for B gives index 1, which is past the end of objects, so
		/// the result is null.
		/// </summary>
		private static object GetStaticDeviceObject(ArrayList objects, Device device)
		{
			int index = GetDeviceIndex(device);
			if (-1 < index && index < objects.Count && objects[index] != null)
			{
				return objects[index];
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region static constructors
		/// <summary>
		/// Builds the effect for the device first, then records the device, so a device appears in
		/// devices only after its effect exists. The second check keeps the list free of duplicates
		/// even when this is called directly.
		/// </summary>
		private static void SetStaticProperties(Device device)
		{
			effectContainer.BuildEffect(device);
			if (GetDeviceIndex(device) == -1)
			{
				devices.Add(device);
			}
		}
		/// <summary>
		/// Handler for a device's disposal; the sender must be the Device or the cast throws.
		/// Removing it shifts every later device down one index.
		/// </summary>
		public static void device_Disposing(object sender, System.EventArgs e)
		{
			Device device = (Device)sender;
			effectContainer.DeleteEffect(device);
			devices.Remove(device);
		}
		#endregion

		#region private static field
		/// <summary>
		/// Cloth physics constants shared by all flags.
		/// </summary>
		private static float gravity = 30.0f;
		private	static float spring_tension = 20.0f;
		private	static float damping = 0.1f;
		private	static float drag_coefficient = 0.001f;
		#endregion
		#region private field
		private Effect flagEffect;
		private EffectHandle flagEffectHandle;
		private VertexBuffer vb;
		private bool isRenderingThumbNeilImage;
		private Texture texture;
		public byte[] textureFileBytes;
		private bool brightened;
		private Material material;
		public float explodeSpinSpeed;
		public Vector3 explodeSpinDir;
		public Vector3 explodeInfluenceDir;
		public Matrix explodeMatrice;
		public Vector3 explodeInfluenceCenter;
		protected float explosionSize;
		private StateBlock savedStateBlock;
		private StateBlock pictureDrawStateBlock;
		private float turbulenceStrength;
		public bool fixedTwoPointFlag;
		public bool fixedOnePointFlag;
		private float height;
		private float animationTimeSave;
		private float timeAdvancedSave;
		private float accumulatedAdvancedTime;
		private Vector3 flagSpeedInLocalSpaceSave;
		private BaseStep additionalActionStepSave;
		private bool isGeneratingDirectionLooking;

		/// <summary>
		/// Color.White.ToArgb() is 0xFFFFFFFF, which is -1 as an int; colorAlpha starts fully
		/// opaque at 255.
		/// </summary>
		private int color = Color.White.ToArgb();
		private int colorAlpha = 255;
		// wind
		private float maxTurbulenceStrength = 140f;
		private float maxWindStrength = 120f;
		private Vector3 globleSpaceWind = Vector3.Zero;
		private Vector3 localSpaceWind = Vector3.Zero;

		/// <summary>
		/// Defaults of the serialized skin settings, in effect until SetSkinSpecificData overwrites
		/// them.
		/// </summary>
		public bool fixedOnSideFlag = true;
		public bool fixedWholeLineFlag = true;
		public int num_rows = 7;
		public int num_columns = 10;



		public float heightWidthRatio = 0.7f;
		private	float width = 50.0f;
		
		private	float mass = 1.0f;
		
		public float standardSecondsPerTimeScale = 0.1f;
		/// <summary>
		/// 0.066666667 / 2 is about 0.0333 seconds, roughly one frame at 30 frames per second.
		/// </summary>
		private float idealFrameTime = 0.066666667f / 2;



		#endregion
		#region private textures and surfaces

		/// <summary>
		/// Field order must match Format: position (3 floats), normal (3 floats), then one 2D
		/// texture coordinate, 32 bytes per vertex. Reordering fields without changing Format would
		/// misread the vertex data.
		/// </summary>
		private struct ClothVertex
		{
			public Vector3 pos; // The position for the vertex
			public Vector3 normal;      // The vertex normal
			public float tu, tv;        // The texture coordinates
			public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Normal | VertexFormat.Texture1;
		}

		/// <summary>
		/// Bone action for flags; it carries the same eight settings as the character, so
		/// SetSpecialAnimationData can store them per animation, and it owns a ClothAction for the
		/// wind steps.
		/// </summary>
		public class FlagCharacterAnimation : BoneAction
		{
			// additional action properties are listed below

			public bool fixedOnSideFlag;
			public bool fixedWholeLineFlag;
			public bool fixedTwoPointFlag;
			public bool fixedOnePointFlag;
			public int num_rows;
			public int num_columns;
			public float heightWidthRatio;
			public float standardSecondsPerTimeScale;

			// additional action methods are listed below

			public FlagCharacterAnimation(Character character, Type type, float scale)
				: base(character, type, scale)
			{
				// Each animation gets a fresh ClothAction bound to itself, so step lists are not
				// shared between animations built by this constructor.
				additionalAction = new ClothAction(this);
			}
			/// <summary>
			/// Creates an empty animation with the same character, type and scale; settings and
			/// steps are not copied.
			/// </summary>
			public override BoneAction CreateNewInstance()
			{
				return new FlagCharacterAnimation(character, type, scale);
			}
			protected override void TransplantCommonProperties(BoneAction sourceAction, BoneAction targetAction, 
				bool changeDefaultData)
			{
				base.TransplantCommonProperties(sourceAction, targetAction, changeDefaultData);
			}

			/// <summary>
			/// The cast throws InvalidCastException if the base clone returns something other than
			/// a FlagCharacterAnimation.
			/// </summary>
			public override BoneAction Clone()
			{
				return (FlagCharacterAnimation)base.Clone();
			}

			public override void Transplant(BoneAction boneAction, bool changeDefaultData)
			{
				base.Transplant(boneAction, changeDefaultData);
				FlagCharacterAnimation radarCharacterAction = (FlagCharacterAnimation)boneAction;
			}
			public override BoneAction Clone(Character character, BaseSoundManager soundManager)
			{
				return (FlagCharacterAnimation)base.Clone(character, soundManager);
			}



		}
		/// <summary>
		/// The step container of a flag animation; canMoveFirstStep is set to true for every
		/// instance.
		/// </summary>
		public class ClothAction : AdditionalAction
		{
			public ClothAction(BoneAction action)
				: base(action)
			{
				canMoveFirstStep = true;
			}			
		}
		/// <summary>
		/// One wind keyframe: strength, turbulence, local or global wind, a set of random-direction
		/// modes, and the wind direction as a rotation matrix.
		/// </summary>
		public class ClothActionStep : BaseStep
		{
			public bool isLocalWind;
			public float windStrength;
			public bool randomDirection;
			public bool randomAround;
			public bool randomHorizontalOnly;
			public bool randomHorizontalAndUpward;
			public bool randomHorizontalAndDownward;
			public bool randomAllDirection;
			public bool randomAroundLocal;
			public Matrix windDirMatrix = Matrix.Identity;
			public float turbulenceStrength;
			/// <summary>
			/// Clone at another time reading: the fields are copied as in Clone(), and only
			/// timeScaleReading is replaced.
			/// </summary>
			public override BasicStep Clone(int timeScaleReading)
			{
				BasicStep step = this.Clone();
				step.timeScaleReading = timeScaleReading;
				return step;
			}
			/// <summary>
			/// base.Clone fills the fresh ClothActionStep with the base-class fields, and the
			/// flag-specific fields are copied here. Any field added to this class must also be
			/// added to this list, or clones will lose it. windDirMatrix is a struct and is copied
			/// by value.
			/// </summary>
			public override BasicStep Clone()
			{
				ClothActionStep step = (ClothActionStep)base.Clone(new ClothActionStep());
				step.isLocalWind = this.isLocalWind;
				step.windStrength = this.windStrength;
				step.randomDirection = this.randomDirection;
				step.randomAround = this.randomAround;
				step.randomHorizontalOnly = this.randomHorizontalOnly;
				step.randomHorizontalAndUpward = this.randomHorizontalAndUpward;
				step.randomHorizontalAndDownward = this.randomHorizontalAndDownward;
				step.randomAllDirection = this.randomAllDirection;
				step.randomAroundLocal = this.randomAroundLocal;
				step.windDirMatrix = this.windDirMatrix;
				step.turbulenceStrength = this.turbulenceStrength;
				return step;
			}
			/// <summary>
			/// Clone for another container: the copy's parent is replaced, but the copy is not
			/// added to that container's steps here.
			/// </summary>
			public override BasicStep Clone(BaseStepContainer parent)
			{
				BasicStep step = this.Clone();
				step.parent = parent;
				return step;
			}
		}
		/// <summary>
		/// Per-node state of the cloth grid held in nodes.
		/// </summary>
		private struct Node
		{
			public float mass;
			public float inverse_mass;
			public Vector3 position;
			public Vector3 positionSave;
			public Vector3 normal;
			public Vector3 velocity;
			public Vector3 acceleration;
			public Vector3 force;
			public bool draging;
			public bool constrained;

			public Node(float mass_, double x, double y, double z, bool fixed_in_place)
			{
				mass = 0;
				inverse_mass = 0;
				position = Vector3.Zero;
				positionSave = Vector3.Zero;
				normal = Vector3.Zero;
				velocity = Vector3.Zero;
				acceleration = Vector3.Zero;
				force = Vector3.Zero;
				draging = false;
				constrained = false;
				
			}
			public Node Clone()
			{
				return new Node(0, 0, 0, 0, true);
			}
		}

		struct NodeIndex
		{
			public int row;
			public int column;
		}
		/// <summary>
		/// A link between two nodes addressed by row and column, with its own stiffness, damping
		/// and rest length.
		/// </summary>
		struct Spring
		{
			public NodeIndex node1;
			public NodeIndex node2;
			public float spring_constant;
			public float damping;
			public float length;
		};

		Node[,] nodes;

		Int16[] indices;
		int num_springs;
		int num_faces;
		int num_nodes;
		Spring[] springs;
		#endregion
		#region private fields
		
		ClothVertex[] m_vertices;
		VertexBuffer m_VB;

		
		IndexBuffer m_IB;


		#endregion
		#region public constructors
		/// <summary>
		/// Parameterless constructor; Clone creates the copy with it and passes that copy to
		/// base.Clone.
		/// </summary>
		public FlagCharacter()
			: base()
		{
		}
		public FlagCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic,
			string characterName, string typeName, string characterGroupName, string characterGuid,
			bool isCharacterIntrinsic, string bodyMeshPath, string bodyMeshFileName,
			AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying)
			:base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName,
			characterGuid, isCharacterIntrinsic, bodyMeshPath, bodyMeshFileName, graphicWindow, 
			isInDesignMode, isInModifying)
		{
		}
		#endregion

		#region ICharacterSkin members
		/// <summary>
		/// Instance entry point for skin data; hands this character to the static serializer.
		/// </summary>
		public override MemoryStream GetSkinSpecificData()
		{
			return FlagCharacter.GetSkinSpecificData((Character)this);
		}
		public override void SetSkinSpecificData(MemoryStream st)
		{
			FlagCharacter.SetSkinSpecificData((Character)this, st);
		}
		#endregion

		public override BoneAction CreateNewBoneAction(BoneAction.Type boneActionType, float scale)
		{
			return new FlagCharacterAnimation(this, boneActionType, scale);
		}
		#region ICharacterSpecialAnimation members
		/// <summary>
		/// Instance entry point for animation data; hands this character to the static writer.
		/// </summary>
		public override MemoryStream GetAnimationSepecialDataSetStream()
		{
			return FlagCharacter.GetAnimationSepecialDataSetStream((Character)this);
		}
		public override void SetSpecialAnimationData(MemoryStream st, BoneAction boneAction,
			out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid)
		{
			FlagCharacter.SetSpecialAnimationData((Character)this, st, boneAction,
				out txUser, out txCharacterGuid, out txMeshGuid);
		}
		#endregion

		#region public members
		/// <summary>
		/// Builds the shared effect only the first time this device is seen, then lets the base
		/// class initialize.
		/// </summary>
		public override bool InitializeCharacter(Device device)
		{
			if (GetDeviceIndex(device) == -1)
			{
				SetStaticProperties(device);
			}
			return base.InitializeCharacter(device);
		}
		/// <summary>
		/// The texture byte array is the same reference in both characters, so changing its
		/// contents in one changes them in the other.
		/// </summary>
		public override Character Clone()
		{
			FlagCharacter newCharacter = new FlagCharacter();
			// The texture objects are assigned to the clone, not rebuilt.
			newCharacter.texture = this.texture;
			newCharacter.textureFileBytes = this.textureFileBytes;
			return base.Clone(newCharacter);
		}
		/// <summary>
		/// Takes over the other flag's texture reference before the base class switches the skin; a
		/// non-flag argument makes the cast throw.
		/// </summary>
		public override void ChangeCharacterSkin(Character characterWithNewSkin)
		{
			texture = ((FlagCharacter)characterWithNewSkin).texture;
			base.ChangeCharacterSkin(characterWithNewSkin);
		}

		private void CreateFlagNodesAndSprings(bool usingExistingRowColumnNumber)
		{
		}
		public void ReCreateFlagNodesAndSprings()
		{
		}
		/// <summary>
		/// Calls CreateFlagNodesAndSprings with usingExistingRowColumnNumber false before the base
		/// initialization runs.
		/// </summary>
		public override bool InitializeCharacter(Device device, bool isImportingCharacter)
		{
			CreateFlagNodesAndSprings(false); 
			return base.InitializeCharacter(device, isImportingCharacter);
		}
		/// <summary>
		/// Ignores the file and builds an identity root bone frame instead.
		/// </summary>
		protected override void CreateAnimation(string file)
		{
			CreateIdentityRootBoneFrame();
		}
		/// <summary>
		/// Only the root frame is listed as holding the animation texture.
		/// </summary>
		public override ArrayList GetAnimationTextureHoldingFrames()
		{
			ArrayList frames = new ArrayList();
			frames.Add(frameRoot);
			return frames;
		}

		#endregion

		#region private members
		protected override void RestoreDeviceObjects(object sender, System.EventArgs e)
		{
		}

		#region CreateVB
		
		private void PopulateBuffer(object sender, System.EventArgs e)
		{
		}
		private void PopulateIndexBuffer(object sender, System.EventArgs e)
		{
		}
		private void CreateVB(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region skeleton
		/// <summary>
		/// Every bone gets length 50, whatever the frame and the given length and width.
		/// </summary>
		protected override float SetBoneLength(FrameDerived frame, float boneLength, float boneWidth)
		{
			return 50f;
		}
		/// <summary>
		/// Marks every frame as a bone frame.
		/// </summary>
		protected override void CheckIfFrameIsBoneFrame(FrameDerived frame)
		{
			frame.isBoneFrame = true;
		}
		#endregion
		// explosion
		private void SetExplosion(bool initializing, float explosionSize, float explosionGravity, float explosionTime,
			float downTime, bool isSwirling)
		{
		}

		/// <summary>
		/// Scales the explosion by the character's radius after the base class sets its matrices;
		/// for example, maxExplosionSize 2 with objectRadius 25 gives 50.
		/// </summary>
		public override void SetMeshExplodeMatrices(bool initializing, float maxExplosionSize,
			float explosionGravity,
			float explosionTime, float downTime, bool isSwirling)
		{
			base.SetMeshExplodeMatrices(initializing, maxExplosionSize, explosionGravity, explosionTime, downTime, isSwirling);
			
			float explosionSize = maxExplosionSize * objectRadius;
			SetExplosion(initializing, explosionSize, explosionGravity, explosionTime, downTime, isSwirling);
		}
		public Bitmap GenerateThumbneilImage(Texture texture)
		{
			return null;
		}

		public void GenerateDirectionLooking(float timeScaleReading)
		{
		}
		/// <summary>
		/// After the base class places the character, GenerateDirectionLooking is called at time
		/// reading 0.
		/// </summary>
		public override void SetOnGroundPosition(Vector3 vPos)
		{
			base.SetOnGroundPosition(vPos);
			GenerateDirectionLooking(0);
		}
		public override void ApplyBoneAction(BoneAction boneAction)
		{
		}

		#region Properties
		public void SetColor(System.Drawing.Color colorIn, bool isBrighten)
		{
		}
		#endregion

		#region View related members
		/// <summary>
		/// Runs the base view update first, then calls PopulateBuffer with the vertex buffer as
		/// sender and no event args.
		/// </summary>
		public override void UpdateViewRelatedStatus(float timeScaleReading)
		{
			base.UpdateViewRelatedStatus(timeScaleReading);
			PopulateBuffer(m_VB, null);
		}
		#endregion
		#region event handlers
		public override void UpdateCharacterDetail(float timeScaleReading, int currentTimeScalerReading, 
			   ref int timeScalerReadingSaved,
			   bool isUpdateStepPositionToo,
			   bool withFreeFallEffect, bool isPlayingAnimation, bool isGoFreeAnimation,
			   bool isSettingDynamicStepPosition, bool isSettingFreeFall)
		{
		}
		private void SetupStepWind(BaseStep currentStep, bool isPlayingAnimation)
		{
		}
		private void UpdateFlagSurface(float timeAdvanced, Vector3 flagSpeed)
		{
		}
		/// <summary>
		/// Clears the saved step so the next animation run does not carry over the previous run's
		/// step.
		/// </summary>
		public override void ResetBeforeAnimationStart()
		{
			additionalActionStepSave = null;
		}
		private void CalculateNormals()
		{
		}

		private void DoPhysics(float advancedTime, Vector3 flagSpeed)
		{
		}
		
		#endregion
		/// <summary>
		/// Use this to render a frame (for now!) </summary>
		public override void Render()
		{
			// Draws only when visible, skin visible and in view. Render states are saved first and
			// restored afterwards, so the flag's state changes do not carry into the next object
			// drawn.
			if (this.visible && this.skinVisible && IsInView)
			{
				SaveRenderStates();
				SetRenderStates();
				RenderBegin();
				RestoreRenderStates();
			}
		}
		
		/// <summary>
		/// Nothing is drawn here when renderSolidMaterials is set.
		/// </summary>
		protected override void RenderBegin()
		{
			if (!renderSolidMaterials)
			{
				// The effect and its "T" handle are fetched once per character, on the first draw,
				// and cached in these fields.
				if (flagEffect == null)
				{
					flagEffect = effectContainer.GetEffect(device);
					flagEffectHandle = effectContainer.GetEffectHandle("T", device);
				}
				RenderImage();
				// The bone action's effect is drawn after the image, and only when an action is
				// attached.
				if (boneAction != null)
				{
					boneAction.RenderEffect();
				}

			}
		}

		private void RenderImage()
		{
		}
		private bool RenderImageSecondPass(Effect effect, int numPasses)
		{
			return true;
		}
		#region Draw Glow
		public override void DrawGlow(Material glowMaterial, float glowSize, bool isGlowBright)
		{
		}
		public override void DrawHighlitedGlow(System.Drawing.Color highlightedColor)
		{
			// Draws the bounding cube lines in the highlight color at alpha 150 of 255, about 59%
			// opacity.
			Character.DrawObjectCubicLines(System.Drawing.Color.FromArgb(150, highlightedColor).ToArgb(), this);
		}
		#endregion
		#region Dispose Method
		public override void Dispose()
		{
			base.Dispose();
		}
		#endregion
		#endregion
	}

}
