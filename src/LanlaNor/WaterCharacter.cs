/*
 * Defines a water character whose constructor derives a 64 by 64 grid of height and velocity cells
 * and the measurements of a sphere-shaped bowl. A normalized Thickness setting is turned into a
 * damping factor and a refraction index, and setting it rebuilds a refraction lookup table that
 * all instances share. A static EffectContainer builds one effect per device. A static list of
 * devices is filled by InitializeCharacter and emptied by device_Disposing. Skin settings and
 * animation data (steps and their drops) go to and from XML through DataSets that have matching
 * column layouts. Nested classes hold the animation, its action, its steps and their drops, and
 * each has Clone methods that make deep copies.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Data;

namespace LanlaNor
{
    /// <summary>
    /// Summary description for WaterCharacter.
    /// </summary>
    [Character("WaterObject", IsPictureObject=true)]
    public class WaterCharacter : Character
    {
        #region static variables


        // Array of pre-calculations
        private static UInt64[] CausticTable;

        // Refraction values for Bottom
        private static WATER_REFRACT[] RefrectionTable;

        /// <summary>
        /// Static, so one container serves every instance. SetStaticProperties asks it to build an
        /// effect for a device, and device_Disposing asks it to delete that effect. The six names
        /// are passed along with the effect file path.
        /// </summary>
        private static EffectContainer effectContainer = new EffectContainer(@"Media\Character\Effects\Water.fx", new string[]{"T0","T1","T2","T3","T4","T5"});

        /// <summary>
        /// Devices whose effect has already been built. A device's position in this list is the
        /// index GetStaticDeviceObject uses in any list kept parallel to it. Removing a device
        /// moves every later device down one position.
        /// </summary>
        private static ArrayList devices = new ArrayList();

        #endregion

        #region non-static member variables


        private Effect m_pEffect;

        private EffectHandle effectHandleT0;
        private EffectHandle effectHandleT1;
        private EffectHandle effectHandleT2;
        private EffectHandle effectHandleT3;
        private EffectHandle effectHandleT4;
        private EffectHandle effectHandleT5;

        private VertexBuffer vb;
        private Texture texture;
        private Texture textureSky;
        [NonSerialized]
        public byte[] textureFileBytes;
        [NonSerialized]
        public byte[] textureFileBytesSky;

        private BaseStep additionalActionStepSave;
        private float animationTimeSave;
        private float timeAdvancedSave;
        private float accumulatedAdvancedTime = 0;

        /// <summary>
        /// When true, UpdateViewRelatedStatus skips its call to UpdateWater.
        /// </summary>
        public bool isGeneratingStepDropsForDesignView = false;

        public float explodeSpinSpeed;
        public Vector3 explodeSpinDir;
        public Vector3 explodeInfluenceDir;
        public Matrix explodeMatrice;
        public Vector3 explodeInfluenceCenter;
        protected float explosionSize;

        /// <summary>
        /// 1/13 is about 0.0769 seconds.
        /// </summary>
        private float idealFrameTime = 1.0f/13;

        #endregion

        #region Watter fields

        /// <summary>
        /// The parameterless constructor leaves WATER_SIZE, WATER_AREA and WATER_MASK at zero. The
        /// full constructor derives them from WATER_SHIFT, and Clone copies them across.
        /// </summary>
        private uint WATER_SIZE;
        private uint WATER_AREA;      // Square of Size
        private uint WATER_MASK;      // Size - 1
        private float WATER_DEPTH = 20.0f;
        private int WATER_SHIFT = 6;      // 2^6 = 64, the size of the grid

        /// <summary>
        /// The constructor sets this to WATER_DEPTH (20), so the sphere centre is at (0, 20, 0).
        /// The squared radius, 35*35 = 1225, is cached in WATER_SPHERE_RADIUS2.
        /// </summary>
        private float WATER_SPHERE_HEIGHT;
        private float WATER_SPHERE_RADIUS2;
        private float waterSphereRadius = 35.0f;
        private Vector3 waterSphereCenter;

        private uint WATER_CAUSTICS_SIZE = 128;

        // Real world size of the water plane
        private float m_fSize;
        /// <summary>
        /// The constructor sets this to waterSphereRadius - WATER_SPHERE_HEIGHT = 35 - 20 = 15.
        /// </summary>
        private float m_fDepth;
        // Real world texture scale factor for the water plane
        private float m_fScaleTex;
        // Maximum height of the ripples
        private float maxRippleHeight = 0.5f;

        /// <summary>
        /// Radius of the circle where the plane y = 0 cuts a sphere of radius 35 whose centre is 20
        /// units above that plane: sqrt(35*35 - 20*20) = sqrt(825), about 28.72.
        /// </summary>
        private float pondRadius;

        private uint m_uIndices;              // Number of indices for the vert mesh
        private uint m_uVertices;             // Number of vertices

        /// <summary>
        /// One entry per grid cell, WATER_AREA entries long. Clone gives the copy a fresh array
        /// with every value at zero instead of copying this one.
        /// </summary>
        private WATER_SURFACE[] m_pSurface;
        /// <summary>
        /// The Thickness setter recomputes this linearly, from 0.99 at Thickness 0 down to 0.3 at
        /// Thickness 1.
        /// </summary>
        private float damper = 0.99f;
        /// <summary>
        /// Holds the raw value. When Thickness is set within 0..1, this stays within [minThickness,
        /// maxThickness] = [1, 3]. The Thickness property shows it normalized.
        /// </summary>
        private float thickness = 1.0f;
        private float maxThickness = 3.0f;
        private float minThickness = 1.0f;
        
        private float minRefrection = 1.333f;
        private float maxRefrection = 4.000f;
        /// <summary>
        /// Refraction index used by SetRefrectionTable. The Thickness setter moves it linearly from
        /// minRefrection (1.333) to maxRefrection (4.0).
        /// </summary>
        private float refrection = 1.333f;


        private IndexBuffer m_pibIndices = null;

        SlimDX.Direct3D9.VertexBuffer vbWaterColor = null;
        SlimDX.Direct3D9.VertexBuffer vbWaterSky = null;

        // Memory to store the water verts internally
        private VertexBuffer m_pvbVertices = null;

        // Memory to store the vertices of the water
        SlimDX.Direct3D9.VertexBuffer m_pvbCaustics = null;

        // A Texture object to hold the procedurally built caustics
        private Texture m_pCausticTex = null;

        // Texture Surface to render the caustics to (performance)
        private Surface m_pCausticSurf = null;


        SlimDX.Direct3D9.RenderToSurface m_pRenderToSurface = null;

        /// <summary>
        /// floorVisibility, showFloor, showSky and showCaustic, together with isRoundPond,
        /// isFlatBottom, Thickness and standardSecondsPerTimeScale, are the nine values that both
        /// XML formats write and read.
        /// </summary>
        public float floorVisibility=0.3f;
        public bool showFloor = true;
        public bool showSky = true;
        public bool showCaustic = true;

        uint waterDiffuse;
        bool isBrighten;

        public bool isRoundPond = true;
        public bool isFlatBottom = false;

        private float minReflectionEffect=0.05f;
        private float maxReflectionEffect=1.00f;
        public float skyVisibility=0.3F;
        private float skyHeight=500;
        private float skyHalfSize=500;
        /// <summary>
        /// The constructor sets this to atan(skyHalfSize/skyHeight) divided by pi/2. With 500 and
        /// 500 that is (pi/4)/(pi/2) = 0.5.
        /// </summary>
        private float reflectionAngleRatio;
        private float flatFloorDepth = 1500;

        public float standardSecondsPerTimeScale = 0.1f;

        // Material for the Mesh
        private Material material;
        /// <summary>
        /// The constructor takes this from material. ResetSpecular assigns it back to material, and
        /// SetSpecular calls ResetSpecular when the power is -1.
        /// </summary>
        private Material originalMaterial;

        private WATER_VERTEX[] pVertices;
        private WATERColor_VERTEX[] colorVerts;
        private WATERSky_VERTEX[] skyVerts;
        private CAUSTICS_VERTEX[] pCausticVertices;

        #endregion

        /// <summary>
        /// Direct3D 9 fixed-function vertex formats store position, normal, diffuse colour and
        /// texture coordinates in that order. The field order of each vertex struct must match its
        /// Format flags, or the device reads the wrong bytes.
        /// </summary>
        private struct WATERColor_VERTEX
        {
            public Vector3 pos;
            public Vector3 normal;
            public uint color;
            public static readonly VertexFormat Format = VertexFormat.PositionNormal|VertexFormat.Diffuse;
        };

        /// <summary>
        /// Fields run position, normal, colour, then one pair of texture coordinates, matching
        /// Texture1 in the flags.
        /// </summary>
        private struct WATERSky_VERTEX
        {
            public Vector3 pos;
            public Vector3 normal;
            public uint color;
            public float tu, tv;
            public static readonly VertexFormat Format = VertexFormat.PositionNormal|VertexFormat.Texture1|VertexFormat.Diffuse;
        };

        private struct WATER_VERTEX
        {
            public Vector3 m_vecPos;           // Position
            public Vector3 m_vecNormal;        // Normal for lighting
            public uint m_dwDiffuse;          // Diffuse Color
            public Vector2 m_vecTex;           // Texture
            public static readonly VertexFormat Format = VertexFormat.PositionNormal|VertexFormat.Diffuse|VertexFormat.Texture1;
        };

        // Structure of a vertex that holds the water caustics
        // Notice that there are no normals, since there is no lighting calculation
        // done on this mesh.  Also, there are no texture coordinates.
        private struct CAUSTICS_VERTEX
        {
            public Vector3 m_vecPos;           // Position
            public uint m_dwDiffuse;          // Diffuse Color
            public static readonly VertexFormat Format = VertexFormat.Position|VertexFormat.Diffuse;
        };

        /// <summary>
        /// SetRefrectionTable fills all 512 entries of this struct.
        /// </summary>
        private struct WATER_REFRACT
        {
            public float fRefract;
            public float fRefractNorm;
            public uint alphaValue;
        };

        /// <summary>
        /// Each cell holds a current height and velocity, plus a second pair of the same kind.
        /// </summary>
        private struct WATER_SURFACE
        {
            public float fHeight;
            public float fVelocity;
            public float fVelocitySave;
            public float fHeightSave;
        };

        /// <summary>
        /// Builds the schema with GenerateSkinSpecificDataSet, fills its single row from the
        /// character's current settings, and writes the XML without a schema into a new
        /// MemoryStream. WriteXml leaves the stream at its end, so a reader must seek back to 0
        /// first. The caller owns the stream. Throws InvalidCastException if characterIn is not a
        /// WaterCharacter.
        /// </summary>
        static protected MemoryStream GetSkinSpecificData(Character characterIn)
        {
            WaterCharacter characterToDraw = (WaterCharacter)characterIn;
            DataSet XDataSet = GenerateSkinSpecificDataSet(characterIn.TypeName);
            DataTable XDataTable = XDataSet.Tables[0];
            DataRow XDataRow;
            XDataRow = XDataTable.NewRow();
            XDataTable.Rows.Add(XDataRow);
            XDataRow["isRoundPond"] = characterToDraw.isRoundPond;
            XDataRow["isFlatBottom"] = characterToDraw.isFlatBottom;
            XDataRow["showFloor"] = characterToDraw.showFloor;
            XDataRow["showSky"] = characterToDraw.showSky;
            XDataRow["showCaustic"] = characterToDraw.showCaustic;
            XDataRow["Thickness"] = characterToDraw.Thickness;
            XDataRow["floorVisibility"] = characterToDraw.floorVisibility;
            XDataRow["skyVisibility"] = characterToDraw.skyVisibility;
            XDataRow["standardSecondsPerTimeScale"] = characterToDraw.standardSecondsPerTimeScale;
            MemoryStream stream=new MemoryStream();
            XDataSet.WriteXml(stream, XmlWriteMode.IgnoreSchema);
            XDataSet.Dispose();
            return stream;
        }

        /// <summary>
        /// Reads XML written by GetSkinSpecificData from the stream's current position into a
        /// freshly built schema, so column names and types line up, then copies the first row back
        /// into the character. An empty table makes Rows[0] throw, and a missing value arrives as
        /// DBNull, which the casts reject.
        /// </summary>
        static protected void SetSkinSpecificData(Character characterIn, System.IO.MemoryStream stream)
        {
            WaterCharacter characterToDraw = (WaterCharacter)characterIn;
            DataSet XDataSet = GenerateSkinSpecificDataSet(characterIn.TypeName);
            XDataSet.ReadXml(stream, XmlReadMode.IgnoreSchema);
            DataRow XDataRow;
            XDataRow = XDataSet.Tables[0].Rows[0];
            characterToDraw.isRoundPond=(bool)XDataRow["isRoundPond"];
            characterToDraw.isFlatBottom = (bool)XDataRow["isFlatBottom"];
            characterToDraw.showFloor=(bool)XDataRow["showFloor"];
            characterToDraw.showSky=(bool)XDataRow["showSky"];
            characterToDraw.showCaustic=(bool)XDataRow["showCaustic"];
            // Going through the property instead of the field also recomputes damper and
            // refrection and rebuilds the static refraction table used by every instance.
            characterToDraw.Thickness=(float)XDataRow["Thickness"];
            characterToDraw.floorVisibility=(float)XDataRow["floorVisibility"];
            characterToDraw.skyVisibility=(float)XDataRow["skyVisibility"];
            characterToDraw.standardSecondsPerTimeScale=(float)XDataRow["standardSecondsPerTimeScale"];
            XDataSet.Dispose();
        }

        /// <summary>
        /// Schema shared by GetSkinSpecificData and SetSkinSpecificData. A new setting needs its
        /// column here and in both of those methods, with the same name and type. The DataSet is
        /// named after the character type name, which becomes the XML root element.
        /// </summary>
        static protected DataSet GenerateSkinSpecificDataSet(string characterTypeName)
        {
            DataSet XDataSet;
            XDataSet = new DataSet(characterTypeName);
            DataTable XDataTable = new DataTable();
            XDataSet.Tables.Add(XDataTable);
            XDataTable.Columns.Add(new DataColumn("isRoundPond", typeof(System.Boolean)));
            XDataTable.Columns.Add(new DataColumn("isFlatBottom", typeof(System.Boolean)));
            XDataTable.Columns.Add(new DataColumn("showFloor", typeof(System.Boolean)));
            XDataTable.Columns.Add(new DataColumn("showSky", typeof(System.Boolean)));
            XDataTable.Columns.Add(new DataColumn("showCaustic", typeof(System.Boolean)));
            XDataTable.Columns.Add(new DataColumn("Thickness", typeof(System.Single)));
            XDataTable.Columns.Add(new DataColumn("floorVisibility", typeof(System.Single)));
            XDataTable.Columns.Add(new DataColumn("skyVisibility", typeof(System.Single)));
            XDataTable.Columns.Add(new DataColumn("standardSecondsPerTimeScale", typeof(System.Single)));
            return XDataSet;
        }

        /// <summary>
        /// Rebuilds a WaterCharacterAnimation from XML written by
        /// GetAnimationSepecialDataSetStream. The first Animation row fills the animation's
        /// settings, each WaterStepTable row becomes a WaterActionStep appended to
        /// boneAction.additionalAction.steps, and WaterDrops rows are attached to steps by StepID.
        /// boneAction must be a WaterCharacterAnimation. The three out values are set to null.
        /// </summary>
        static protected void SetSpecialAnimationData(Character characterIn, System.IO.MemoryStream stream, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid)
        {
            txUser = null;
            txCharacterGuid = null;
            txMeshGuid = null;
            WaterCharacter waterCharacter = (WaterCharacter)characterIn;
            WaterCharacter.WaterCharacterAnimation animation = (WaterCharacter.WaterCharacterAnimation)boneAction;
            DataSet XDataSet = GenerateAnimationSepecialDataSet(waterCharacter.TypeName);
            XDataSet.ReadXml(stream, XmlReadMode.IgnoreSchema);
            DataTable XDataTableAnimation = XDataSet.Tables["Animation"];
            DataTable XDataTableSteps = XDataSet.Tables["WaterStepTable"];
            DataTable XDataTableDrops = XDataSet.Tables["WaterDrops"];
            DataRow XDataRow;
            XDataRow = XDataTableAnimation.Rows[0];
            // When no column has the exact name, DataColumnCollection lookup falls back to a
            // case-insensitive match. So IsRoundPond and the other capitalized names here resolve
            // to the lowercase columns defined in GenerateAnimationSepecialDataSet.
            animation.isRoundPond = (System.Boolean)XDataRow["IsRoundPond"];
            animation.isFlatBottom = (System.Boolean)XDataRow["IsFlatBottom"];
            animation.showFloor = (System.Boolean)XDataRow["ShowFloor"];
            animation.showSky = (System.Boolean)XDataRow["ShowSky"];
            animation.showCaustic = (System.Boolean)XDataRow["ShowCaustic"];
            animation.thickness = (System.Single)XDataRow["Thickness"];
            animation.floorVisibility = (System.Single)XDataRow["FloorVisibility"];
            animation.skyVisibility = (System.Single)XDataRow["SkyVisibility"];
            animation.standardSecondsPerTimeScale = (System.Single)XDataRow["standardSecondsPerTimeScale"];

            // Each step scans drop rows forward from where the previous step stopped, which relies
            // on rows being grouped by ascending StepID. Example with three steps and StepIDs
            // 0,0,1: step 0 takes rows 0 and 1 and stops at row 2; step 1 takes row 2 and runs off
            // the end; step 2 starts at row 2, sees StepID 1 and takes nothing.
            int dropRowsIndex = 0;
            for (int j = 0; j < XDataTableSteps.Rows.Count; j++)
            {
                DataRow stepRowStepTable = XDataTableSteps.Rows[j];
                WaterCharacter.WaterActionStep step = new WaterCharacter.WaterActionStep();
                // parent is set here, and the step is appended to parent.steps at the end of this
                // iteration.
                step.parent = boneAction.additionalAction;
                step.timeScaleReading = (System.Int32)stepRowStepTable["TimeScaleReading"];
                step.softingStart = (System.Boolean)stepRowStepTable["SoftingStart"];
                step.softingFinish = (System.Boolean)stepRowStepTable["SoftingFinish"];
                step.smothStart = (System.Boolean)stepRowStepTable["SmothStart"];
                step.smothFinish = (System.Boolean)stepRowStepTable["SmothFinish"];
                step.softTf = (System.Single)stepRowStepTable["SoftTf"];
                step.softTfm = (System.Single)stepRowStepTable["SoftTfm"];
                step.softTr = (System.Single)stepRowStepTable["SoftTr"];
                step.softTrm = (System.Single)stepRowStepTable["SoftTrm"];
                step.randomSet = (System.Boolean)stepRowStepTable["RandomSet"];
                step.maxRandomDrops = (System.Int32)stepRowStepTable["MaxRandomDrops"];
                step.randomMaxWeight = (System.Single)stepRowStepTable["RandomMaxWeight"];
                // Replaces the empty list created by the WaterActionStep field initializer.
                ArrayList drops = new ArrayList();
                step.drops = drops;

                for (int k = dropRowsIndex; k < XDataTableDrops.Rows.Count; k++)
                {
                    DataRow dropRow = XDataTableDrops.Rows[k];
                    if ((int)dropRow["StepID"] == j)
                    {
                        // The WaterDrop constructor takes position, isDropDown and weight, in that
                        // order.
                        WaterCharacter.WaterActionStep.WaterDrop drop = new WaterCharacter.WaterActionStep.WaterDrop(new Vector2((float)dropRow["X"],(float)dropRow["Y"]), (bool)dropRow["IsDropDown"], (float)dropRow["DropWeight"]);
                        drops.Add(drop);
                    }
                    else
                    {
                        dropRowsIndex = k;
                        break;
                    }
                }
                step.parent.steps.Add(step);
            }
            XDataSet.Dispose();
        }


        /// <summary>
        /// Writes the character's water settings and its animation's steps and drops into the
        /// three-table XML that SetSpecialAnimationData reads. The Animation row takes its values
        /// from the character's own fields. Every entry in additionalAction.steps must be a
        /// WaterActionStep, or the cast throws. The returned stream is left at its end.
        /// </summary>
        static private MemoryStream GetAnimationSepecialDataSetStream(Character characterIn)
        {
            WaterCharacter characterToDraw = (WaterCharacter)characterIn;
            // Throws InvalidCastException if the character's boneAction is not a
            // WaterCharacterAnimation.
            WaterCharacter.WaterCharacterAnimation waterBoneAction = (WaterCharacter.WaterCharacterAnimation)characterToDraw.boneAction;
            DataTable XDataTable;
            DataRow XDataRow;
            DataSet XDataSet = GenerateAnimationSepecialDataSet(characterToDraw.TypeName);

            //fill in animation info;

            XDataTable = XDataSet.Tables["Animation"];
            XDataRow = XDataTable.NewRow();
            XDataTable.Rows.Add(XDataRow);
            XDataRow["isRoundPond"] = characterToDraw.isRoundPond;
            XDataRow["isFlatBottom"] = characterToDraw.isFlatBottom;
            XDataRow["showFloor"] = characterToDraw.showFloor;
            XDataRow["showSky"] = characterToDraw.showSky;
            XDataRow["showCaustic"] = characterToDraw.showCaustic;
            XDataRow["thickness"] = characterToDraw.Thickness;
            XDataRow["floorVisibility"] = characterToDraw.floorVisibility;
            XDataRow["skyVisibility"] = characterToDraw.skyVisibility;
            XDataRow["standardSecondsPerTimeScale"] = characterToDraw.standardSecondsPerTimeScale;

            //fill in steps info;
            DataTable XDataTableSkeltoon = XDataSet.Tables["WaterStepTable"];
            DataTable XDataTableDrops = XDataSet.Tables["WaterDrops"];
            // Each drop row carries its step's position i as StepID and is written right after
            // that step. This keeps drop rows grouped in ascending StepID order, which the forward
            // scan in SetSpecialAnimationData needs.
            for (int i = 0; i < characterToDraw.boneAction.additionalAction.steps.Count; i++)
            {
                WaterCharacter.WaterActionStep step = (WaterCharacter.WaterActionStep)characterToDraw.boneAction.additionalAction.steps[i];
                XDataRow = XDataTableSkeltoon.NewRow();
                XDataTableSkeltoon.Rows.Add(XDataRow);
                XDataRow["TimeScaleReading"] = step.timeScaleReading;
                XDataRow["SoftingStart"]=step.softingStart;
                XDataRow["SoftingFinish"]=step.softingFinish;
                XDataRow["SmothStart"]=step.smothStart;
                XDataRow["SmothFinish"]=step.smothFinish;
                XDataRow["SoftTf"]=step.softTf;
                XDataRow["SoftTfm"] = step.softTfm;
                XDataRow["SoftTr"] = step.softTr;
                XDataRow["SoftTrm"] = step.softTrm;
                XDataRow["RandomSet"] = step.randomSet;
                XDataRow["MaxRandomDrops"] = step.maxRandomDrops;
                XDataRow["RandomMaxWeight"]=step.randomMaxWeight;

                // A step whose drops list is null writes no drop rows and reads back with an empty
                // list.
                if (step.drops != null)
                {
                    foreach (WaterCharacter.WaterActionStep.WaterDrop drop in step.drops)
                    {
                        XDataRow = XDataTableDrops.NewRow();
                        XDataTableDrops.Rows.Add(XDataRow);
                        XDataRow["StepID"] = i;
                        XDataRow["X"] = drop.position.X;
                        XDataRow["Y"] = drop.position.Y;
                        XDataRow["IsDropDown"] = drop.isDropDown;
                        XDataRow["DropWeight"] = drop.dropWeight;
                    }
                }
            }
            MemoryStream stream=new MemoryStream();
            XDataSet.WriteXml(stream, XmlWriteMode.IgnoreSchema); 
            return stream;
        }

        /// <summary>
        /// Defines the three tables that GetAnimationSepecialDataSetStream writes and
        /// SetSpecialAnimationData reads, and both look the tables up by these names.
        /// WaterDrops.StepID points to the zero-based position of a step in WaterStepTable, but no
        /// relation or constraint enforces that link.
        /// </summary>
        static private DataSet GenerateAnimationSepecialDataSet(string characterTypeName)
        {
            DataSet XDataSet = new DataSet(characterTypeName);
            DataTable XDataTableSkeltoon = new DataTable("Animation");
            DataTable XDataTableSteps = new DataTable("WaterStepTable");
            DataTable XDataTableDrops = new DataTable("WaterDrops");
            XDataSet.Tables.Add(XDataTableSkeltoon);
            XDataSet.Tables.Add(XDataTableSteps);
            XDataSet.Tables.Add(XDataTableDrops);
            XDataTableSkeltoon.Columns.Add(new DataColumn("isRoundPond", typeof(System.Boolean)));
            XDataTableSkeltoon.Columns.Add(new DataColumn("isFlatBottom", typeof(System.Boolean)));
            XDataTableSkeltoon.Columns.Add(new DataColumn("showFloor", typeof(System.Boolean)));
            XDataTableSkeltoon.Columns.Add(new DataColumn("showSky", typeof(System.Boolean)));
            XDataTableSkeltoon.Columns.Add(new DataColumn("showCaustic", typeof(System.Boolean)));
            XDataTableSkeltoon.Columns.Add(new DataColumn("thickness", typeof(System.Single)));
            XDataTableSkeltoon.Columns.Add(new DataColumn("floorVisibility", typeof(System.Single)));
            XDataTableSkeltoon.Columns.Add(new DataColumn("skyVisibility", typeof(System.Single)));
            XDataTableSkeltoon.Columns.Add(new DataColumn("standardSecondsPerTimeScale", typeof(System.Single)));
            XDataTableSteps.Columns.Add(new DataColumn("TimeScaleReading", typeof(System.Int32)));
            XDataTableSteps.Columns.Add(new DataColumn("SoftingStart", typeof(System.Boolean)));
            XDataTableSteps.Columns.Add(new DataColumn("SoftingFinish", typeof(System.Boolean)));
            XDataTableSteps.Columns.Add(new DataColumn("SmothStart", typeof(System.Boolean)));
            XDataTableSteps.Columns.Add(new DataColumn("SmothFinish", typeof(System.Boolean)));
            XDataTableSteps.Columns.Add(new DataColumn("SoftTf", typeof(System.Single)));
            XDataTableSteps.Columns.Add(new DataColumn("SoftTfm", typeof(System.Single)));
            XDataTableSteps.Columns.Add(new DataColumn("SoftTr", typeof(System.Single)));
            XDataTableSteps.Columns.Add(new DataColumn("SoftTrm", typeof(System.Single)));
            XDataTableSteps.Columns.Add(new DataColumn("RandomSet", typeof(System.Boolean)));
            XDataTableSteps.Columns.Add(new DataColumn("MaxRandomDrops", typeof(System.Int32)));
            XDataTableSteps.Columns.Add(new DataColumn("RandomMaxWeight", typeof(System.Single)));
            XDataTableDrops.Columns.Add(new DataColumn("StepID", typeof(System.Int32)));
            XDataTableDrops.Columns.Add(new DataColumn("X", typeof(System.Single)));
            XDataTableDrops.Columns.Add(new DataColumn("Y", typeof(System.Single)));
            XDataTableDrops.Columns.Add(new DataColumn("IsDropDown", typeof(System.Boolean)));
            XDataTableDrops.Columns.Add(new DataColumn("DropWeight", typeof(System.Single)));
            return XDataSet;
        }

        /// <summary>
        /// Runs once, before the type is first used. It hooks the AssemblyResolve handler onto the
        /// current AppDomain and fills the 32 CausticTable entries.
        /// </summary>
        static WaterCharacter()
        {

            //setting the event to load assemblies.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AbstractGraphicWindow.CurrentDomain_AssemblyResolve);

            // Precalculate the lookups
            int tableLength=32;
            CausticTable  = new UInt64[tableLength];
            for (ulong i=0; i<(ulong)tableLength; i++)
            {
                // 64/(i+1) is ulong integer division, so the quotient is truncated before scaling.
                // i=0 gives 64*65793 = 4210752, i=2 gives 21*65793 = 1381653, and i=31 gives
                // 2*65793 = 131586.
                CausticTable[i] = (ulong)(64/(i+1)*65793);
            }

        }

        #region private static functions

        /// <summary>
        /// Searches the static devices list in order, comparing with ==. Returns the device's
        /// position, or -1 if it is not registered.
        /// </summary>
        static private int GetDeviceIndex(SlimDX.Direct3D9.Device device)
        {
            for (int i=0; i<devices.Count; i++)
            {
                if ((SlimDX.Direct3D9.Device)devices[i]==device)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Looks up the device's slot in a list kept parallel to devices. Returns null when the
        /// device is not registered, when the list is shorter than the device's index, or when the
        /// slot holds null.
        /// </summary>
        static private object GetStaticDeviceObject(ArrayList objects, SlimDX.Direct3D9.Device device)
        {
            int deviceIndex = GetDeviceIndex(device);
            if (-1<deviceIndex && deviceIndex<objects.Count && objects[deviceIndex]!=null)
            {
                return objects[deviceIndex];
            }
            return null;
        }

        /// <summary>
        /// Builds the effect before registering the device. InitializeCharacter calls this only for
        /// devices that are not registered, so each device gets one build until device_Disposing
        /// removes it.
        /// </summary>
        static private void SetStaticProperties(SlimDX.Direct3D9.Device device)
        {
            //setting Effect
            effectContainer.BuildEffect(device);

            if (GetDeviceIndex(device)==-1)
            {
                devices.Add(device);
            }
        }

        /// <summary>
        /// sender must be a Device, or the cast throws. Deletes that device's effect and removes
        /// the device, so a later InitializeCharacter on it builds the effect again. Later devices
        /// in the list move down one position.
        /// </summary>
        public static void device_Disposing(object sender, EventArgs e)
        {
            SlimDX.Direct3D9.Device device = (SlimDX.Direct3D9.Device)sender;
            effectContainer.DeleteEffect(device);
            //disposing effect of device
            devices.Remove(device);
        }

        #endregion

        /// <summary>
        /// Normalized view of thickness: 0 maps to minThickness (1) and 1 maps to maxThickness (3).
        /// The getter reverses the mapping, so thickness 2 reads back as 0.5. Values outside 0..1
        /// are not clamped.
        /// </summary>
        public float Thickness
        {
            get
            {
                return (thickness - minThickness) / (maxThickness - minThickness);
            }
            set
            {
                float maxDamper = 0.99f;
                float minDamper = 0.3f;
                // Worked example for value 0.5: thickness = 1 + 2*0.5 = 2; damper =
                // (2-1)*(0.3-0.99)/2 + 0.99 = 0.645; refrection = 1.333 + 2.667*0.5 = 2.6665.
                thickness = minThickness + (maxThickness - minThickness) * value;
                damper = (thickness - minThickness) * (minDamper - maxDamper) / (maxThickness - minThickness) + maxDamper;
                refrection = minRefrection + (maxRefrection - minRefrection) * value;
                // RefrectionTable is static, so this rebuild replaces the table for every
                // WaterCharacter. The instance that set Thickness last decides its contents.
                SetRefrectionTable();
            }
        }


        /// <summary>
        /// Constructor.
        /// </summary>
        public WaterCharacter()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="characterID"></param>
        /// <param name="meshID"></param>
        /// <param name="meshGUID"></param>
        /// <param name="isMeshIntrinsic"></param>
        /// <param name="characterName"></param>
        /// <param name="typeName"></param>
        /// <param name="characterGroupName"></param>
        /// <param name="characterGuid"></param>
        /// <param name="isCharacterIntrinsic"></param>
        /// <param name="bodyMeshPath"></param>
        /// <param name="bodyMeshFileName"></param>
        /// <param name="graphicWindow"></param>
        /// <param name="isInDesignMode"></param>
        /// <param name="isInModifying"></param>
        public WaterCharacter(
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
            :base(characterID, meshID, meshGUID, isMeshIntrinsic, 
            characterName, typeName, 
            characterGroupName, 
            characterGuid, isCharacterIntrinsic, 
            bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying)
        {

            // With WATER_SHIFT at 6 this gives 64 cells per side, 4096 cells in all, and a mask of
            // 63.
            WATER_SIZE = (uint)(1<<WATER_SHIFT);
            WATER_AREA = WATER_SIZE * WATER_SIZE;
            WATER_MASK = WATER_SIZE - 1;

            // The sphere has radius 35 and its centre is at (0, 20, 0). Its squared radius, 1225,
            // is stored for later use.
            this.waterSphereRadius = 35.0f;
            WATER_SPHERE_HEIGHT=WATER_DEPTH;
            WATER_SPHERE_RADIUS2 = waterSphereRadius * waterSphereRadius;
            this.waterSphereCenter = new Vector3(0.0f, WATER_SPHERE_HEIGHT, 0.0f);

            m_fSize   = 64.0f;
            m_fDepth  = waterSphereRadius - WATER_SPHERE_HEIGHT;
            m_fScaleTex = 1/m_fSize;
            // sqrt(1225 - 400) = sqrt(825), about 28.72.
            pondRadius=(float)System.Math.Sqrt(waterSphereRadius*waterSphereRadius-WATER_DEPTH*WATER_DEPTH);
            
            // One vertex per grid cell, 4096 in all, and twice as many indices, 8192.
            m_uVertices = WATER_AREA;
            m_uIndices = m_uVertices * 2;

            // atan(500/500) = pi/4, so the ratio comes to 0.5.
            float angle=(float)Math.Atan(skyHalfSize/skyHeight);
            reflectionAngleRatio=angle/((float)Math.PI/2);

            // White diffuse and specular, black ambient, specular power 40. originalMaterial keeps
            // these values for ResetSpecular.
            material = new Material();
            material.Diffuse = (Color4)Color.White;
            material.Ambient= (Color4)Color.Black;
            material.Specular = (Color4)Color.White;
            material.Power=40;
            originalMaterial=material;


            m_pSurface = new WATER_SURFACE[WATER_AREA];

            // Setting this through the property makes thickness 1, damper 0.99 and refrection
            // 1.333, and builds the static refraction table. The parameterless constructor does
            // none of this.
            this.Thickness = 0.0f;


            renderBackFaceFirstInNoneCullMode=false;
            renderFrontFaceFirstInNoneCullMode=false;
        }


        #region Outer call functions

        public override System.IO.MemoryStream GetSkinSpecificData()
        {
            return GetSkinSpecificData(this);
        }

        public override void SetSkinSpecificData(System.IO.MemoryStream stream)
        {
            SetSkinSpecificData(this, stream);
        }

        /// <summary>
        /// The WaterCharacterAnimation constructor attaches a WaterAction. The static serializers
        /// need that, because they cast the bone action and its steps to the water types.
        /// </summary>
        public override BoneAction CreateNewBoneAction(BoneAction.Type boneActionType, float scale)
        {
            return new WaterCharacter.WaterCharacterAnimation(this, boneActionType, scale);
        }

        public override System.IO.MemoryStream GetAnimationSepecialDataSetStream()
        {
            return GetAnimationSepecialDataSetStream(this);
        }

        public override void SetSpecialAnimationData(System.IO.MemoryStream stream, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid)
        {
            SetSpecialAnimationData(this, stream, boneAction, out  txUser, out  txCharacterGuid, out  txMeshGuid);
        }

        /// <summary>
        /// Builds and registers the shared effect the first time any WaterCharacter is initialized
        /// on this device, then continues with the base initialization.
        /// </summary>
        public override bool InitializeCharacter(SlimDX.Direct3D9.Device device)
        {
            if (GetDeviceIndex(device) == -1)
            {
                SetStaticProperties(device);
            }
            return base.InitializeCharacter(device);
        }
        #endregion

        /// <summary>
        /// Fills 512 entries. The upper half, entry 256+i, is computed for an incident value of
        /// i/256, which runs from 0 to about 0.996. Every entry in the lower half is a copy of
        /// entry 256, which the i=0 pass sets before its first copy is taken. The table is
        /// reallocated on each call.
        /// </summary>
        private void SetRefrectionTable()
        {
            // Calculate Refraction table
            RefrectionTable = new WATER_REFRACT[512];

            for( uint i=0; i < 256; i++ )
            {
                float fIncident = (float)(i/256.0f);

                {
                    float sine = (float)System.Math.Sin((float)Geometry.DotToAngle(fIncident));
                    float fRatio = sine / refrection;
                    float cosine = (float)System.Math.Cos((float)System.Math.Asin(fRatio));
                    // Whenever sine is nonzero, sine/fRatio equals refrection, so this is
                    // refrection*cosine - fIncident. With refrection 1.333 and fRatio 0.5, cosine
                    // is sqrt(1-0.25), about 0.866, giving about 1.155 - fIncident.
                    RefrectionTable[i + 256].fRefract = sine / fRatio * cosine - fIncident;

                    // In the same way, -fRatio/sine reduces to -1/refrection, for example -0.75
                    // when refrection is 1.333.
                    RefrectionTable[i + 256].fRefractNorm = -fRatio / sine;
                }
                
                // 255 is a constant, so the arithmetic stays in uint, and 255^3 shifted left by 8
                // is 4244832000, which still fits. The shift right by 24 keeps about
                // (255-i)^3/65536, and scaling by 0.25 then adding 0.5 rounds the result. i=0
                // gives 253, then 63; i=128 gives 31, then 8; i=255 gives 0.
                uint alpha=(uint)((255-i)*(255-i)*(255-i)<<8);
                alpha>>=24;
                alpha=(uint)(alpha*0.25f+0.5f);
                if(alpha>255)
                {
                    alpha=255;
                }
                RefrectionTable[i+256].alphaValue=alpha;

                // WATER_REFRACT is a struct, so this stores a copy of entry 256's values, not a
                // reference to it.
                RefrectionTable[i] = RefrectionTable[256];
            }

        }


        /// <summary>
        /// Builds a new instance with the parameterless constructor and copies the settings one
        /// field at a time, including the grid and sphere values that the full constructor would
        /// derive. The texture and textureSky objects are shared with this instance. The base
        /// Clone(Character) is then run on the copy, and RestoreDeviceObjects is called with a null
        /// sender and null arguments.
        /// </summary>
        public override Character Clone()
        {
            WaterCharacter characterToClone = new WaterCharacter();
            characterToClone.texture = this.texture;
            characterToClone.textureSky = this.textureSky;
            characterToClone.explodeSpinSpeed = this.explodeSpinSpeed;
            characterToClone.explodeSpinDir = this.explodeSpinDir;
            characterToClone.explodeInfluenceDir = this.explodeInfluenceDir;
            characterToClone.explodeMatrice = this.explodeMatrice;
            characterToClone.explodeInfluenceCenter = this.explodeInfluenceCenter;
            characterToClone.explosionSize = this.explosionSize;



            characterToClone.WATER_DEPTH = WATER_DEPTH ;
            characterToClone.WATER_SHIFT = WATER_SHIFT;
            characterToClone.WATER_SIZE = WATER_SIZE;
            characterToClone.WATER_AREA = WATER_AREA;
            characterToClone.WATER_MASK = WATER_MASK;
            characterToClone.WATER_SPHERE_HEIGHT = WATER_SPHERE_HEIGHT;
            characterToClone.WATER_SPHERE_RADIUS2 = WATER_SPHERE_RADIUS2;
            characterToClone.waterSphereRadius=waterSphereRadius;
            characterToClone.waterSphereCenter=waterSphereCenter;
            characterToClone.WATER_CAUSTICS_SIZE = WATER_CAUSTICS_SIZE;

            characterToClone.m_fSize = m_fSize;
            characterToClone.m_fDepth = m_fDepth;
            characterToClone.m_fScaleTex = m_fScaleTex;
            characterToClone.pondRadius = pondRadius;

            characterToClone.m_uIndices = m_uIndices;
            characterToClone.m_uVertices = m_uVertices;

            characterToClone.waterDiffuse = waterDiffuse;
            characterToClone.isBrighten = isBrighten;
            characterToClone.isRoundPond = isRoundPond;
            characterToClone.maxRippleHeight = maxRippleHeight;
            characterToClone.damper = damper;
            characterToClone.thickness = thickness;
            characterToClone.maxThickness = maxThickness;
            characterToClone.minThickness = minThickness;
            characterToClone.isFlatBottom = isFlatBottom;
            
            characterToClone.floorVisibility = floorVisibility;
            characterToClone.skyVisibility = skyVisibility;
            characterToClone.showFloor = showFloor;
            characterToClone.showSky = showSky;
            characterToClone.showCaustic = showCaustic;
            characterToClone.minReflectionEffect = minReflectionEffect;
            characterToClone.maxReflectionEffect = maxReflectionEffect;
            characterToClone.skyHeight=skyHeight;
            characterToClone.skyHalfSize = skyHalfSize;
            characterToClone.reflectionAngleRatio = reflectionAngleRatio;

            characterToClone.idealFrameTime = idealFrameTime;
            characterToClone.standardSecondsPerTimeScale = standardSecondsPerTimeScale;            
            
            characterToClone.material=material;
            characterToClone.originalMaterial=originalMaterial;


            // Every height and velocity in the clone's grid starts at zero, whatever state this
            // instance holds.
            characterToClone.m_pSurface = new WATER_SURFACE[WATER_AREA];

            WaterCharacter clonedCharacter=(WaterCharacter)Clone(characterToClone);
            clonedCharacter.RestoreDeviceObjects(null,null);
            return clonedCharacter;
        }


        /// <summary>
        /// Throws InvalidCastException if the argument is not a WaterCharacter. Both texture
        /// objects are shared with it, not duplicated.
        /// </summary>
        public override void ChangeCharacterSkin(Character characterWithNewSkin)
        {
            texture = ((WaterCharacter)characterWithNewSkin).texture;
            textureSky = ((WaterCharacter)characterWithNewSkin).textureSky;
            base.ChangeCharacterSkin(characterWithNewSkin);
        }

        /// <summary>
        /// Ignores the file argument and sets up only an identity root bone frame.
        /// </summary>
        protected override void CreateAnimation(string file)
        {
            CreateIdentityRootBoneFrame();
        }

        protected override void RestoreDeviceObjects(object sender, EventArgs e)
        {
        }

        private void OnIndexBufferCreated( object sender , EventArgs e )
        {
        }

        private void CreateVB(Object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Returns 50 whatever bone length and width are passed in.
        /// </summary>
        protected override float SetBoneLength(FrameDerived frame, float boneLength, float boneWidth)
        {
            return 50;
        }

        /// <summary>
        /// Marks every frame as a bone frame, without checking it.
        /// </summary>
        protected override void CheckIfFrameIsBoneFrame(FrameDerived frame)
        {
            frame.isBoneFrame = true;
        }

        /// <summary>
        /// A power of -1 restores the original material. Any other value writes the colour and
        /// power into material. Color.Empty has an ARGB value of 0, so it converts to a Color4 with
        /// every component at zero.
        /// </summary>
        protected override void SetSpecular(System.Drawing.Color specularColor, int specularPower)
        {
            if (specularPower != -1)
            {
                this.material.Specular = (Color4)specularColor;
                if (specularColor == System.Drawing.Color.Empty)
                {
                    this.material.Specular =(Color4)System.Drawing.Color.Empty;
                }
                this.material.Power = (float)specularPower;
                return;
            }
            else
            {
                this.ResetSpecular();
            }
        }

        protected override void ResetSpecular()
        {
            this.material=this.originalMaterial;
        }

        #region work on exploding...
        private void SetExplosion(bool initializing, float explosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling)
        {
        }

        public override void SetMeshExplodeMatrices(bool initializing, float maxExplosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling)
        {
            base.SetMeshExplodeMatrices(initializing, maxExplosionSize, explosionGravity, explosionTime, downTime, isSwirling);
            // This local shadows the explosionSize field, which this method leaves unchanged. It
            // is scaled by objectRadius, so maxExplosionSize 2 with objectRadius 10 gives 20.
            float explosionSize = maxExplosionSize * this.objectRadius;
            SetExplosion(initializing, explosionSize, explosionGravity, explosionTime, downTime, isSwirling);
        }

        #endregion

        public System.Drawing.Bitmap GenerateThumbneilImage(SlimDX.Direct3D9.Texture texture)
        {
            return null;
        }

        private void CreateDropsFromStepSetting(float timeScaleReading)
        {
        }

        private void CreateOneRandomDrop(float maxWeight)
        {
            // x and y fall in [0,1), the weight falls in [0,maxWeight), and isDropDown is true
            // about half the time. The four NextDouble calls run left to right, so the order in
            // which values are taken from random is fixed.
            Drop ((float)random.NextDouble(), (float)random.NextDouble(), (float)random.NextDouble()*maxWeight, ((float)random.NextDouble()<0.5f));
        }

        private void CreateOneDropAtASpecifiedLocation(Vector2 vDropPosition, float dropWeight, bool isDropDown)
        {
            // Reorders the arguments into Drop's order: x, y, weight, then isDropDown.
            Drop (vDropPosition.X, vDropPosition.Y, dropWeight, isDropDown);
        }

        private void Drop(float x, float y, float dropWeight, bool isDropDown)
        {
        }

        private int WATER_INDEX_WRAP(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// After the base update, calls UpdateWater with no time advanced, no animation playing and
        /// no reset, unless isGeneratingStepDropsForDesignView is set.
        /// </summary>
        public  override void UpdateViewRelatedStatus(float timeScaleReading)
        {
            base.UpdateViewRelatedStatus(timeScaleReading);
            if (!isGeneratingStepDropsForDesignView)
            {
                this.UpdateWater(0, false, false);
            }
        }

        private void UpdateWaterSurfaceHeight(float timeAdvanced, bool forResetting, bool updateBaseHeight)
        {
        }

        private void UpdateWaterSurface(float timeAdvanced, bool forResetting)
        {
        }

        public void UpdateWater(float timeAdvanced, bool isPlayingAnimation, bool resetWaterSurface)
        {
        }

        public void SetColor(Color waterColor, bool isBrighten)
        {
        }

        public override void UpdateCharacterDetail(float timeScaleReading, int currentTimeScalerReading, ref int timeScalerReadingSaved, bool isUpdateStepPositionToo, bool withFreeFallEffect, bool isPlayingAnimation, bool isGoFreeAnimation, bool isSettingDynamicStepPosition, bool isSettingFreeFall)
        {
            base.UpdateCharacterDetail(timeScaleReading, currentTimeScalerReading, ref timeScalerReadingSaved, isUpdateStepPositionToo, withFreeFallEffect, isPlayingAnimation, isGoFreeAnimation, isSettingDynamicStepPosition, isSettingFreeFall);
        }


        public override void ResetBeforeAnimationStart()
        {
        }

        public void GeneratingDropsDesignView(float timeScaleReading)
        {
        }


        private void DrawCaustics()
        {
        }


        public override void Render()
        {
        }



        protected override void RenderBegin()
        {
        }

        private void RenderImage()
        {
        }


        private void RenderWater()
        {
        }

        public override void DrawGlow(SlimDX.Direct3D9.Material glowMaterial, float glowSize, bool isGlowBright)
        {
        }

        public override void DrawHighlitedGlow(System.Drawing.Color highlightedColor)
        {
            // Keeps the RGB of highlightedColor and sets alpha to 150 of 255, about 59 percent
            // opacity. ToArgb packs the colour into the int that DrawObjectCubicLines takes.
            Color lineColor = Color.FromArgb(150, highlightedColor);
            Character.DrawObjectCubicLines(lineColor.ToArgb(), this);
        }

        public override void ApplyBoneAction(BoneAction boneAction)
        {
            base.ApplyBoneAction(boneAction);
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        bool FindSpereInterSectionPoint_1(Vector3 firstKnownPt, Vector3 secondKnownPt, out Vector3 foundPoint)
        {
            foundPoint = Vector3.Zero;
            return false;
        }

        bool FindSpereInterSectionPoint(Vector3 firstKnownPt, Vector3 secondKnownPt, out Vector3 foundPoint)
        {
            foundPoint = Vector3.Zero;
            return false;
        }


        /// <summary>
        /// The new modifier hides any inherited nested type with the same name. This class holds a
        /// per-animation copy of the nine water settings, filled by SetSpecialAnimationData.
        /// </summary>
        new public class WaterCharacterAnimation : BoneAction
        {
            public bool isRoundPond;
            public bool isFlatBottom;
            public bool showFloor;
            public bool showSky;
            public bool showCaustic;

            public float thickness;
            public float floorVisibility;
            public float skyVisibility;

            public float standardSecondsPerTimeScale;

            public WaterCharacterAnimation(Character character, Type type, float scale)
                :base(character, type, scale)
            {
                // Attaching a WaterAction here means the steps that SetSpecialAnimationData
                // appends land in a WaterAction.
                additionalAction = new WaterCharacter.WaterAction(this);
            }

            /// <summary>
            /// Creates a blank instance with the same character, type and scale. The water settings
            /// are not copied into it.
            /// </summary>
            public override BoneAction CreateNewInstance()
            {
                return new WaterCharacter.WaterCharacterAnimation(this.character, this.type, this.scale);
            }

            protected override void TransplantCommonProperties(BoneAction sourceAction, BoneAction targetAction, bool changeDefaultData)
            {
                base.TransplantCommonProperties(sourceAction, targetAction, changeDefaultData);
            }

            /// <summary>
            /// The cast throws if the base clone returns a different BoneAction type.
            /// </summary>
            public override BoneAction Clone()
            {
                return (WaterCharacter.WaterCharacterAnimation)base.Clone();
            }

            public override void Transplant(BoneAction boneAction, bool changeDefaultData)
            {
                base.Transplant(boneAction,changeDefaultData);
                // Throws InvalidCastException if boneAction is not a WaterCharacterAnimation.
                WaterCharacter.WaterCharacterAnimation animation =(WaterCharacter.WaterCharacterAnimation)boneAction;
            }

            public override BoneAction Clone(Character character, BaseSoundManager soundManager)
            {
                return (WaterCharacter.WaterCharacterAnimation)base.Clone(character, soundManager);
            }

        }

        public class WaterAction:AdditionalAction
        {
            public WaterAction(BoneAction action):base(action)
            {
                // Sets the inherited canMoveFirstStep flag to true for every water action.
                canMoveFirstStep=true;
            }
        }

        /// <summary>
        /// Adds random-drop settings and a list of WaterDrop entries to the base step.
        /// GetAnimationSepecialDataSetStream and SetSpecialAnimationData write and read each of
        /// these.
        /// </summary>
        public class WaterActionStep:BaseStep
        {
            public bool randomSet;
            public int maxRandomDrops;

            public override BasicStep Clone(Int32 timeScaleReading)
            {
                // Makes a full deep copy through Clone(), then overwrites only timeScaleReading.
                BasicStep step = this.Clone();
                step.timeScaleReading = timeScaleReading;
                return step;
            }

            public override BasicStep Clone()
            {
                // base.Clone fills the base fields of the new instance. The random settings are
                // then copied, and each drop is cloned into the new step's own list from its field
                // initializer. Editing drops on one step never touches the other, and a null drops
                // list leaves the clone with an empty list.
                WaterCharacter.WaterActionStep step = (WaterCharacter.WaterActionStep)base.Clone(new WaterCharacter.WaterActionStep());
                step.randomSet = this.randomSet;
                step.maxRandomDrops = this.maxRandomDrops;
                step.randomMaxWeight = this.randomMaxWeight;
                if (this.drops != null)
                {
                    foreach (WaterCharacter.WaterActionStep.WaterDrop drop in this.drops)
                    {
                        step.drops.Add(drop.Clone());
                    }
                }
                return step;
            }

            public override BasicStep Clone(BaseStepContainer parent)
            {
                // Sets parent on the copy but does not add it to parent.steps. The caller must do
                // that.
                BasicStep step = this.Clone();
                step.parent = parent;
                return step;
            }

            /// <summary>
            /// Upper bound on the weight of randomly created drops. It defaults to 1.0 and is
            /// written and read as RandomMaxWeight.
            /// </summary>
            public float randomMaxWeight=1.0f;

            /// <summary>
            /// Starts as an empty list. SetSpecialAnimationData replaces it with the drops read for
            /// the step.
            /// </summary>
            public ArrayList drops=new ArrayList();

            /// <summary>
            /// Stored in the WaterDrops table as X, Y, IsDropDown and DropWeight. The X and Y rows
            /// hold position.X and position.Y.
            /// </summary>
            public class WaterDrop
            {
                public Vector2 position;
                public float dropWeight;
                public bool isDropDown = true;

                public WaterDrop(Vector2 position, bool isDropDown, float dropWeight)
                {
                    this.position=position;
                    this.isDropDown=isDropDown;
                    this.dropWeight=dropWeight;
                }

                public WaterCharacter.WaterActionStep.WaterDrop Clone()
                {
                    // Vector2 is a value type, so the copy shares nothing with this drop.
                    return new WaterCharacter.WaterActionStep.WaterDrop(this.position, this.isDropDown, this.dropWeight);
                }
            }
        }
    }
}
