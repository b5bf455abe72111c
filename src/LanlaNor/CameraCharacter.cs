/*
 * Models a camera as a scene character with two frames: the combined matrix of the child frame
 * places the eye at its origin, with the view direction along its local +X and up along its local
 * +Y. Each animation step stores view angle, aspect ratio and near/far planes, along with timing
 * and softening settings. The steps are written to and read from XML through a DataSet with one
 * StepTable row per step. UpdateCameraPosition(float) blends the current and next step's values,
 * then recomputes the pose. When explosionSize is non-zero, an explosion offset built by
 * SetExplosion is inserted into every pose calculation. A static list keeps one stippled Line per
 * Direct3D device to draw the camera's pyramid outline and clip-plane line, and the pyramid's side
 * triangles built on the first outline draw are used for ray picking.
 */
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using SlimDX.Direct3D9;
using SlimDX;



namespace LanlaNor
{
    /// <summary>
    /// Summary description for CameraCharacter.
    /// </summary>
    [Character("CameraObject", IsEffectObject = true, IsPlayVisible = false, CanHaveMultipleSkin = false)]
    public class CameraCharacter : Character
    {
        /// <summary>
        /// Shared by every camera instance: holds one Line per device, added in SetStaticProperties
        /// and removed in device_Disposing.
        /// </summary>
        private static LineContainer camLineContainer = new LineContainer();
        /// <summary>
        /// Devices already given a line, matched by reference in GetDeviceIndex; a device's
        /// position here is its index for GetStaticDeviceObject.
        /// </summary>
        private static ArrayList devices = new ArrayList();

        /// <summary>
        /// Per-instance cache of this device's line from camLineContainer; stays null until a draw
        /// call finds one.
        /// </summary>
        private Line camLine = null;

        /// <summary>
        /// In radians; defaults to a quarter of pi, and UpdateCameraPosition(float) overwrites it
        /// whenever a current step exists.
        /// </summary>
        private float eyeViewAngle = (float)(Math.PI / 4.0);		//eye view angle
        private float fAspect = 1.0f;				//ratio of view size w : h
        /// <summary>
        /// Kept in unscaled units; NearViewPlanePos and FarViewPlanePos apply the window's volume
        /// scale on read and write.
        /// </summary>
        public float nearViewPlanePos = 50.0f;		//view plane near
        public float farViewPlanePos = 10000.0f;	//view plane far

        public static float MinOrthoZoomScale = 0.0000001f;
        public static float MaxOrthoZoomScale = 10000000.0f;
        public float orthographicZoomScale = 0.01f;

        /// <summary>
        /// Written by UpdateCameraPosition(); the public CamPosition, VDir and VUp properties
        /// compute their values afresh from matCam instead of reading these.
        /// </summary>
        private Vector3 camPosition = new SlimDX.Vector3(0, 0, 0);
        private Vector3 vDir = new SlimDX.Vector3(0, 0, 0);
        private Vector3 vUp = new SlimDX.Vector3(0, 0, 0);

        public float lookAtPtDist = 50.0f;	//distance from eye position to center of view 
        public bool orthographicView = false;	//orthographic view on/off

        /// <summary>
        /// Explosion state: SetExplosion fills these, Clone copies them, and explosionSize of zero
        /// makes every pose calculation skip explodeMatrice.
        /// </summary>
        public float explodeSpinSpeed = 0;
        public Vector3 explodeSpinDir = new SlimDX.Vector3(0, 0, 0);
        public Vector3 explodeInfluenceDir = new SlimDX.Vector3(0, 0, 0);
        public Matrix explodeMatrice;
        public Vector3 explodeInfluenceCenter = new SlimDX.Vector3(0, 0, 0);
        protected float explosionSize = 0.0f;

        /// <summary>
        /// The four side triangles of the outline pyramid in the child frame's local space, filled
        /// once by DrawCameraOutLine and scanned by IsUnderCursor.
        /// </summary>
        ArrayList surfaceTriangles = new ArrayList();

        #region static functions for save and load
        /// <summary>
        /// Rebuilds the camera steps from XML: every row of StepTable becomes a new
        /// CameraActionStep appended to boneAction.additionalAction.steps in row order. The out
        /// parameters are always null because a camera uses no texture pack. Every row must carry
        /// every column, because the casts unbox the cell values directly.
        /// </summary>
        private static void SetSpecialAnimationData(Character characterIn, MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid)
        {
            txUser = null;
            txCharacterGuid = null;
            txMeshGuid = null;
            CameraCharacter character = (CameraCharacter)characterIn;
            CameraCharacter.CameraCharacterAnimation cameraBoneAction = (CameraCharacter.CameraCharacterAnimation)boneAction;
            // The schema comes from GenerateAnimationSepecialDataSet, so reader and writer agree;
            // with IgnoreSchema, any XML data that does not match this schema is discarded.
            DataSet descriptionDataSet = GenerateAnimationSepecialDataSet(character.TypeName);
            descriptionDataSet.ReadXml(st, XmlReadMode.IgnoreSchema);
            foreach (DataRow stepRow in descriptionDataSet.Tables["StepTable"].Rows)
            {
                CameraCharacter.CameraActionStep cameraStep = new CameraCharacter.CameraActionStep();

                // Each step points at the same additional action it is added to below, so the
                // parent and the list membership stay consistent.
                cameraStep.parent = boneAction.additionalAction;

                cameraStep.timeScaleReading = (int)stepRow["TimeScaleReading"];
                cameraStep.softingStart = (bool)stepRow["SoftingStart"];
                cameraStep.softingFinish = (bool)stepRow["SoftingFinish"];
                cameraStep.smothStart = (bool)stepRow["SmothStart"];
                cameraStep.smothFinish = (bool)stepRow["SmothFinish"];
                cameraStep.softTf = (float)stepRow["SoftTf"];
                cameraStep.softTfm = (float)stepRow["SoftTfm"];
                cameraStep.softTr = (float)stepRow["SoftTr"];
                cameraStep.softTrm = (float)stepRow["SoftTrm"];

                cameraStep.eyeViewAngle = (float)stepRow["EyeAngle"];
                cameraStep.fAspect = (float)stepRow["AspectRatio"];
                cameraStep.nearViewPlanePos = (float)stepRow["NearPlane"];
                cameraStep.farViewPlanePos = (float)stepRow["FarPlane"];

                cameraStep.parent.steps.Add(cameraStep);
            }
            descriptionDataSet.Dispose();
        }
        /// <summary>
        /// Writes one StepTable row per step of the character's additional action and serialises
        /// the DataSet as XML without a schema. The returned MemoryStream is left positioned at its
        /// end after WriteXml, so a reader must seek to the start first.
        /// </summary>
        private static MemoryStream GetAnimationSepecialDataSetStream(Character characterIn)
        {
            CameraCharacter character = (CameraCharacter)characterIn;
            CameraCharacter.CameraCharacterAnimation cameraBoneAction = (CameraCharacter.CameraCharacterAnimation)character.boneAction;

            DataSet descriptionDataSet = GenerateAnimationSepecialDataSet(character.TypeName);
            DataTable stepTable = descriptionDataSet.Tables["StepTable"];
            foreach (CameraCharacter.CameraActionStep cameraStep in cameraBoneAction.additionalAction.steps)
            {
                DataRow stepRow = stepTable.NewRow();
                // The row is attached before it is filled; DataTable accepts values set on a row
                // already in its Rows.
                stepTable.Rows.Add(stepRow);

                stepRow["TimeScaleReading"] = cameraStep.timeScaleReading;
                stepRow["SoftingStart"] = cameraStep.softingStart;
                stepRow["SoftingFinish"] = cameraStep.softingFinish;
                stepRow["SmothStart"] = cameraStep.smothStart;
                stepRow["SmothFinish"] = cameraStep.smothFinish;
                stepRow["SoftTf"] = cameraStep.softTf;
                stepRow["SoftTfm"] = cameraStep.softTfm;
                stepRow["SoftTr"] = cameraStep.softTr;
                stepRow["SoftTrm"] = cameraStep.softTrm;

                stepRow["EyeAngle"] = cameraStep.eyeViewAngle;
                stepRow["AspectRatio"] = cameraStep.fAspect;
                stepRow["NearPlane"] = cameraStep.nearViewPlanePos;
                stepRow["FarPlane"] = cameraStep.farViewPlanePos;
            }

            MemoryStream st = new MemoryStream();
            descriptionDataSet.WriteXml(st, XmlWriteMode.IgnoreSchema);
            return st;
        }
        /// <summary>
        /// Single source of the step schema shared by save and load. Column names and types must
        /// stay identical on both sides, or values read back are dropped or fail their casts.
        /// </summary>
        private static DataSet GenerateAnimationSepecialDataSet(string characterTypeName)
        {

            DataSet descriptionDataSet = new DataSet(characterTypeName);
            DataTable stepTable = new DataTable("StepTable");
            descriptionDataSet.Tables.Add(stepTable);
            stepTable.Columns.Add(new DataColumn("TimeScaleReading", typeof(int)));

            stepTable.Columns.Add(new DataColumn("SoftingStart", typeof(bool)));
            stepTable.Columns.Add(new DataColumn("SoftingFinish", typeof(bool)));
            stepTable.Columns.Add(new DataColumn("SmothStart", typeof(bool)));
            stepTable.Columns.Add(new DataColumn("SmothFinish", typeof(bool)));
            stepTable.Columns.Add(new DataColumn("SoftTf", typeof(float)));
            stepTable.Columns.Add(new DataColumn("SoftTfm", typeof(float)));
            stepTable.Columns.Add(new DataColumn("SoftTr", typeof(float)));
            stepTable.Columns.Add(new DataColumn("SoftTrm", typeof(float)));

            stepTable.Columns.Add(new DataColumn("EyeAngle", typeof(float)));
            stepTable.Columns.Add(new DataColumn("AspectRatio", typeof(float)));
            stepTable.Columns.Add(new DataColumn("NearPlane", typeof(float)));
            stepTable.Columns.Add(new DataColumn("FarPlane", typeof(float)));
            return descriptionDataSet;
        }
        #endregion
        /// <summary>
        /// The camera's world matrix. With an explosion it is child * inverse(Object) *
        /// explodeMatrice * Object: the pose is moved into object-local space, offset there by the
        /// explosion, then returned to world space. The same formula is repeated in
        /// UpdateCameraPosition and both draw methods.
        /// </summary>
        private Matrix matCam
        {
            get
            {
                if (this.explosionSize == 0)
                {
                    return ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix;
                }
                else
                {
                    Matrix explodeMat = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix * Matrix.Invert(this.ObjectMatrix)
                         * this.explodeMatrice * this.ObjectMatrix;
                    return explodeMat;
                }
            }
        }
        public Vector3 CamPosition
        {
            get
            {
                // The frame origin is the eye position.
                return Vector3.TransformCoordinate(Vector3.Zero, matCam);
            }
        }
        public Vector3 VDir
        {
            get
            {
                // Local +X, turned into world space without translation and normalised, is the
                // look direction.
                return My3DUtil.NormalizeVector3(Vector3.TransformNormal(new SlimDX.Vector3(1, 0, 0), matCam));
            }
        }
        public Vector3 VUp
        {
            get
            {
                return My3DUtil.NormalizeVector3(Vector3.TransformNormal(new SlimDX.Vector3(0, 1, 0), matCam));
            }
        }
        public float EyeViewAngle
        {
            get
            {
                return eyeViewAngle;
            }
            set
            {
                eyeViewAngle = value;
            }
        }
        public float FAspect
        {
            get
            {
                return fAspect;
            }
            set
            {
                fAspect = value;
            }
        }
        /// <summary>
        /// distance from camera to nearest clip plane
        /// </summary>
        public float NearViewPlanePos
        {
            // Returns the stored distance scaled to world units, for example volumeScale 2 and
            // stored 50 give 100, or 50 in modelling mode with vScaleInternal.X 0.5. The setter
            // divides by the same factor, so a write followed by a read round-trips; a zero factor
            // stores infinity or NaN.
            get
            {
                if (isInModeling)
                {
                    return this.graphicWindow.volumeScale * vScaleInternal.X * nearViewPlanePos;
                }
                else
                {
                    return this.graphicWindow.volumeScale * nearViewPlanePos;
                }
            }
            set
            {
                if (this.isInModeling)
                {
                    this.nearViewPlanePos = value / ((this.graphicWindow.volumeScale * this.vScaleInternal.X));
                }
                else
                {
                    this.nearViewPlanePos = value / ((this.graphicWindow.volumeScale));
                }
            }
        }

        /// <summary>
        /// distance from camera to farthest clip plane
        /// </summary>
        public float FarViewPlanePos
        {
            // Same scaling rule as NearViewPlanePos, applied to the far distance.
            get
            {
                if (isInModeling)
                {
                    return this.graphicWindow.volumeScale * vScaleInternal.X * farViewPlanePos;
                }
                else
                {
                    return this.graphicWindow.volumeScale * farViewPlanePos;
                }
            }
            set
            {
                if (isInModeling)
                {
                    farViewPlanePos = value / (this.graphicWindow.volumeScale * this.vScaleInternal.X);
                }
                else
                {
                    farViewPlanePos = value / (this.graphicWindow.volumeScale);
                }
            }
        }
        /// <summary>
        /// Uses the character's Position, not the objectCenter field set in CreateAnimation.
        /// </summary>
        public override Vector3 ObjectCenter
        {
            get
            {
                return this.Position;
            }
        }
        /// <summary>
        /// Scale is uniform and clamped to [0.01, 100] on both read and write, and only the X
        /// component of a new value is used. For example, setting (500, 1, 1) stores (100, 100,
        /// 100), and reading returns VolumeScaleStatic times that.
        /// </summary>
        public override Vector3 vScale
        {
            get
            {
                float inputScale = Math.Min(100.0f, Math.Max(0.01f, this.vScaleInternal.X));
                return AbstractGraphicWindow.VolumeScaleStatic * new Vector3(inputScale, inputScale, inputScale);
            }
            set
            {
                float inputScale = Math.Min(100.0f, Math.Max(0.01f, value.X));
                this.vScaleInternal = new SlimDX.Vector3(inputScale, inputScale, inputScale);
            }
        }
        #region life and death
        /// <summary>
        /// Bare constructor used by Clone; the base Clone(outCharacter) is left to fill in the
        /// rest.
        /// </summary>
        public CameraCharacter()
        {

        }
        public CameraCharacter(int characterID, int meshID, string meshGUID,
            bool isMeshIntrinsic, string characterName, string typeName, string characterGroupName, string characterGuid,
            bool isCharacterIntrinsic, string bodyMeshPath, string bodyMeshFileName, AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying)
            : base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic, bodyMeshPath,
            bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying)
        {
            this.renderBackFaceFirstInNoneCullMode = false;
            this.renderFrontFaceFirstInNoneCullMode = false;



        }
        #endregion

        #region create animation
        /// <summary>
        /// The camera animation's constructor attaches a CameraAction, so additionalAction.steps
        /// exists for the step load, save and interpolation code.
        /// </summary>
        public override BoneAction CreateNewBoneAction(BoneAction.Type boneActionType, float scale)
        {

            BoneAction boneAction = new CameraCharacter.CameraCharacterAnimation(this, boneActionType, scale);

            return boneAction;
        }

        public override MemoryStream GetAnimationSepecialDataSetStream()
        {
            return CameraCharacter.GetAnimationSepecialDataSetStream(this);
        }
        public override void SetSpecialAnimationData(MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid)
        {
            CameraCharacter.SetSpecialAnimationData(this, st, boneAction, out txUser, out txCharacterGuid, out txMeshGuid);
        }
        #endregion

        #region device
        /// <summary>
        /// Compares as object so only reference identity counts; returns -1 for a device never
        /// registered.
        /// </summary>
        private static int GetDeviceIndex(Device device)
        {
            int n = CameraCharacter.devices.Count;
            for (int i = 0; i < n; i++)
            {
                if ((object)(CameraCharacter.devices[i]) == (object)device)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns the entry at the device's index in a list kept parallel to devices, or null when
        /// the device is unknown, the list is shorter, or the slot is empty.
        /// </summary>
        private static object GetStaticDeviceObject(ArrayList objects, Device device)
        {
            int deviceIndex = GetDeviceIndex(device);
            if ((-1 < deviceIndex) && (deviceIndex < objects.Count) && (objects[deviceIndex] != null))
                return objects[deviceIndex];
            return null;
        }
        /// <summary>
        /// A device gets its shared line the first time any camera is initialised on it, before
        /// base initialisation runs.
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
        /// Repeats the registration check, so a second call for the same device adds nothing; the
        /// line is 2 pixels wide with the window's stipple pattern.
        /// </summary>
        private static void SetStaticProperties(Device device)
        {
            if (CameraCharacter.GetDeviceIndex(device) == -1)
            {
                CameraCharacter.devices.Add(device);

                Line line = new Line(device);
                line.Width = 2.0f;
                line.Pattern = AbstractGraphicWindow.StippleLinePatter;
                line.PatternScale = 1.0f;
                camLineContainer.AddLine(line, device);
            }
        }
        /// <summary>
        /// The sender must be a Device. Its shared line and its registration are removed, so a
        /// later InitializeCharacter on a device will register it again.
        /// </summary>
        public static void device_Disposing(object sender, EventArgs e)
        {
            Device device = (Device)sender;
            int deviceIndex = CameraCharacter.GetDeviceIndex(device);
            camLineContainer.DeleteLine(device);
            CameraCharacter.devices.Remove(device);
        }
        #endregion

        /// <summary>
        /// Only the explosion state is copied here and base Clone(outCharacter) copies the rest;
        /// Vector3 and Matrix are structs, so the copy shares nothing with the original.
        /// </summary>
        public override Character Clone()
        {
            CameraCharacter outCharacter = new CameraCharacter();
            outCharacter.explodeSpinSpeed = this.explodeSpinSpeed;
            outCharacter.explodeSpinDir = this.explodeSpinDir;
            outCharacter.explodeInfluenceDir = this.explodeInfluenceDir;
            outCharacter.explodeMatrice = this.explodeMatrice;
            outCharacter.explodeInfluenceCenter = this.explodeInfluenceCenter;
            outCharacter.explosionSize = this.explosionSize;
            return this.Clone(outCharacter);
        }
        /// <summary>
        /// Ignores the file and builds the skeleton in code: a root turned a quarter turn about Y,
        /// holding one identity child whose combined matrix is the camera pose read everywhere
        /// through frameRoot.FirstChild.
        /// </summary>
        protected override void CreateAnimation(string file)
        {
            frameRoot = new FrameDerived();
            frameRoot.character = this;
            frameRoot.isBoneFrame = true;
            frameRoot.Name = FrameRootDefaultName;
            frameRoot.TransformationMatrix = Matrix.RotationY((float)(Math.PI / 2.0));
            frameRoot.TransformMatrixPrev = frameRoot.TransformationMatrix;

            FrameDerived boneFrame = new FrameDerived();
            boneFrame.character = this;
            boneFrame.Name = "Bone_Second";
            boneFrame.isBoneFrame = true;
            boneFrame.MeshContainer = new MeshContainerDerived();
            boneFrame.TransformationMatrix = Matrix.Identity;
            boneFrame.TransformMatrixPrev = boneFrame.TransformationMatrix;
            frameRoot.AppendChild(boneFrame);

            // Radius 50 matches the outline size in DrawCameraOutLine; it also scales the
            // explosion distance and the lift in SetOnGroundPosition.
            objectRadius = 50;
            objectCenter = Vector3.Zero;

            SetupBoneMatrices(frameRoot);
        }
        public override void SetOnGroundPosition(SlimDX.Vector3 vPos)
        {
            base.SetOnGroundPosition(vPos);
            // Lifts the camera by its radius, so its centre sits that far above the ground point
            // rather than on it.
            this.Position += new Vector3(0, ObjectRadius, 0);
        }

        /// <summary>
        /// Builds explodeMatrice for the current explosion frame. On initialisation it draws a spin
        /// speed in [0, 20) and random unit spin and influence directions. explodeMatrice first
        /// holds the root pose relative to the object; its origin is the influence centre. When
        /// that centre lies more than 0.001 from the object origin, the outward direction to it
        /// replaces the random influence direction. A positive size then yields a translation along
        /// that direction, optionally swirled about the centre and pulled down by gravity.
        /// </summary>
        private void SetExplosion(bool initializing, float explosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling)
        {
            this.explosionSize = explosionSize;
            // With size zero and no initialisation nothing changes, and the pose calculations then
            // ignore explodeMatrice anyway.
            if (explosionSize != 0 || initializing)
            {
                if (initializing)
                {
                    this.explodeSpinSpeed = (float)random.NextDouble() * 20.0f;
                    float nx = (float)random.NextDouble() - 0.5f;
                    float ny = (float)random.NextDouble() - 0.5f;
                    float nz = (float)random.NextDouble() - 0.5f;
                    SlimDX.Vector3 vDir = new SlimDX.Vector3(nx, ny, nz);
                    // Each component lies in [-0.5, 0.5), so the zero vector is possible; it falls
                    // back to +X because normalising zero gives NaN.
                    if (vDir != Vector3.Zero)
                    {
                        vDir.Normalize();
                    }
                    else
                    {
                        vDir = new SlimDX.Vector3(1, 0, 0);
                    }
                    this.explodeSpinDir = vDir;

                    nx = (float)random.NextDouble() - 0.5f;
                    ny = (float)random.NextDouble() - 0.5f;
                    nz = (float)random.NextDouble() - 0.5f;
                    SlimDX.Vector3 vExplodeInfDir = new SlimDX.Vector3(nx, ny, nz);
                    if (vExplodeInfDir != Vector3.Zero)
                    {
                        vExplodeInfDir.Normalize();
                    }
                    else
                    {
                        vExplodeInfDir = new SlimDX.Vector3(1, 0, 0);
                    }
                    this.explodeInfluenceDir = vExplodeInfDir;
                }
                // Temporarily stores the root transform relative to the object, then is
                // overwritten below once a positive size is given.
                this.explodeMatrice = frameRoot.CombinedTransformationMatrix * Matrix.Invert(this.ObjectMatrix);
                this.explodeInfluenceCenter = Vector3.TransformCoordinate(Vector3.Zero, this.explodeMatrice);
                if (this.explodeInfluenceCenter.Length() > 0.001f)
                {
                    this.explodeInfluenceDir = this.explodeInfluenceCenter;
                    this.explodeInfluenceDir.Normalize();
                }
                if (this.explosionSize > 0)
                {
                    // For example, size 10 and influence direction (0, 0, 1) move the camera 10
                    // units along object-space +Z.
                    Matrix transExplosion = Matrix.Translation(this.explosionSize * this.explodeInfluenceDir);
                    if (isSwirling)
                    {
                        // Translates the influence centre to the origin, rotates by time times
                        // spin speed about the spin axis, moves back, then applies the outward
                        // push.
                        transExplosion =
                            Matrix.Translation(-this.explodeInfluenceCenter)
                            * Matrix.RotationAxis(this.explodeSpinDir, explosionTime * this.explodeSpinSpeed)
                            * Matrix.Translation(this.explodeInfluenceCenter)
                            * transExplosion;
                    }
                    if (explosionGravity > 0)
                    {
                        // World down (0, -1, 0) is expressed in object space, so the gravity drop
                        // is gravity times downTime along it.
                        SlimDX.Vector3 vExplosionDownDir = Vector3.TransformNormal(new SlimDX.Vector3(0, -1, 0), Matrix.Invert(this.ObjectMatrix));
                        SlimDX.Matrix transMatrice = transExplosion * Matrix.Translation(explosionGravity * downTime * vExplosionDownDir);
                        SlimDX.Vector3 vPos = Vector3.TransformCoordinate(Vector3.Zero, transMatrice * ObjectMatrix);
                        // The offset world position is tested against the ground height sampled at
                        // its X, Y, Z; when it is below, a further translation of vPos.Y along the
                        // down direction is appended.
                        if (vPos.Y < this.graphicWindow.GroundHeightField(vPos.X, vPos.Y, vPos.Z).height)
                        {
                            transMatrice *= Matrix.Translation(vPos.Y * vExplosionDownDir);
                        }
                        this.explodeMatrice = transMatrice;
                    }
                    else
                    {
                        this.explodeMatrice = transExplosion;
                    }

                }
            }
        }
        /// <summary>
        /// Converts the relative explosion size to units of this camera, for example 0.2 times
        /// radius 50 gives a 10-unit push.
        /// </summary>
        public override void SetMeshExplodeMatrices(bool initializing, float maxExplosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling)
        {
            base.SetMeshExplodeMatrices(initializing, maxExplosionSize, explosionGravity, explosionTime, downTime, isSwirling);

            float explosionSize = maxExplosionSize * this.objectRadius;
            SetExplosion(initializing, explosionSize, explosionGravity, explosionTime, downTime, isSwirling);
        }

        /// <summary>
        /// update character's details where follow with timeScaleReading;
        ///(careful!!)the function always must call from main thread;
        /// </summary>
        /// <param name="timeScaleReading"></param>
        public override void UpdateCharacterDetail(float timeScaleReading, int currentTimeScalerReading, ref int timeScalerReadingSaved, bool isUpdateStepPositionToo
            , bool withFreeFallEffect, bool isPlayingAnimation, bool isGoFreeAnimation
            , bool isSettingDynamicStepPosition, bool isSettingFreeFall)
        {
            // The base update runs first so the frame matrices are current before the camera
            // values and pose are read from them.
            base.UpdateCharacterDetail(timeScaleReading, currentTimeScalerReading, ref timeScalerReadingSaved, isUpdateStepPositionToo, withFreeFallEffect, isPlayingAnimation,
                isGoFreeAnimation, isSettingDynamicStepPosition, isSettingFreeFall);
            UpdateCameraPosition(timeScaleReading);
        }

        public override void UpdateFrameMatrices()
        {
            base.UpdateFrameMatrices();
            // Keeps the cached position and direction in step with every frame matrix refresh.
            UpdateCameraPosition();
        }


        /// <summary>
        /// update camera position and view direction following with timeScaleReading
        /// </summary>
        /// <param name="timeScaleReading">0~maxTimeScale</param>
        public void UpdateCameraPosition(float timeScaleReading)
        {
            BaseStep actionStepPrev = null, actionStepCurrent = null, actionStepNext = null;
            int indexPrev, indexCurrent, indexNext;
            this.boneAction.additionalAction.GetPrevAndCurrentAndNextSteps(timeScaleReading,
                out actionStepPrev, out indexPrev, out actionStepCurrent, out indexCurrent,
                out actionStepNext, out indexNext);
            CameraCharacter.CameraActionStep decipherStepPrev = (CameraCharacter.CameraActionStep)actionStepPrev;
            CameraCharacter.CameraActionStep decipherStepCurrent = (CameraCharacter.CameraActionStep)actionStepCurrent;
            CameraCharacter.CameraActionStep decipherStepNext = (CameraCharacter.CameraActionStep)actionStepNext;
            if (decipherStepCurrent != null)
            {
                if (decipherStepNext != null)
                {
                    float timeElapseRate = My3DUtil.GetSoftedElapseTime((timeScaleReading - decipherStepCurrent.timeScaleReading) / ((float)decipherStepNext.timeScaleReading - decipherStepCurrent.timeScaleReading), decipherStepCurrent);
                    eyeViewAngle = decipherStepCurrent.eyeViewAngle + (decipherStepNext.eyeViewAngle - decipherStepCurrent.eyeViewAngle) * timeElapseRate;
                    fAspect = decipherStepCurrent.fAspect + (decipherStepNext.fAspect - decipherStepCurrent.fAspect) * timeElapseRate;
                    // Assigns the raw fields, so interpolated distances are in the same unscaled
                    // units that the steps store.
                    nearViewPlanePos = decipherStepCurrent.nearViewPlanePos + (decipherStepNext.nearViewPlanePos - decipherStepCurrent.nearViewPlanePos) * timeElapseRate;
                    farViewPlanePos = decipherStepCurrent.farViewPlanePos + (decipherStepNext.farViewPlanePos - decipherStepCurrent.farViewPlanePos) * timeElapseRate;
                }
                else
                {
                    eyeViewAngle = decipherStepCurrent.eyeViewAngle;
                    fAspect = decipherStepCurrent.fAspect;
                    nearViewPlanePos = decipherStepCurrent.nearViewPlanePos;
                    farViewPlanePos = decipherStepCurrent.farViewPlanePos;
                }
            }
            // Always refreshes the pose, even when no step was found.
            UpdateCameraPosition();
        }
        /// <summary>
        /// update camera position and view direction, following with frameRoot`s matrix
        /// </summary>
        private void UpdateCameraPosition()
        {
            Matrix trans;
            if (this.explosionSize == 0)
            {
                trans = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix;
            }
            else
            {
                trans = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix * Matrix.Invert(this.ObjectMatrix) * this.explodeMatrice * this.ObjectMatrix;
            }
            camPosition = Vector3.TransformCoordinate(Vector3.Zero, trans);
            vDir = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new SlimDX.Vector3(1, 0, 0), trans));
            vUp = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new SlimDX.Vector3(0, 1, 0), trans));
        }

        public void UpdateViewDirection()
        {
        }
        #region line, surface properties for drawing and housing
        /// <summary>
        /// When this device has no shared line, nothing is drawn at all, not even the base bones
        /// and gizmos.
        /// </summary>
        protected override void DrawBonesAndGismos()
        {
            if (camLine == null)
            {
                camLine = CameraCharacter.camLineContainer.GetLine(device);
            }
            if (camLine == null)
            {
                return;
            }
            base.DrawBonesAndGismos();
            DrawCameraOutLine();
        }

        /// <summary>
        /// Lazily fetches this device's shared line, then draws with it; silently returns when the
        /// device has none.
        /// </summary>
        public void DrawCameraOutLine()
        {
            if (camLine == null)
            {
                camLine = CameraCharacter.camLineContainer.GetLine(device);
            }
            if (camLine == null)
            {
                return; ;
            }
            DrawCameraOutLine(camLine);
        }
        /// <summary>
        /// Draws the camera as a pyramid: the apex at the eye, a square base at the front, and a
        /// green tick marking up. During a screen snapshot the window's own line replaces the given
        /// one. UpdateFrameMatrices runs first so the drawing and the cached pose match the latest
        /// frames.
        /// </summary>
        public void DrawCameraOutLine(Line lineIn)
        {
            if (this.graphicWindow.renderingScrSnapShot)
            {
                lineIn = this.graphicWindow.line_WDX;
            }
            UpdateFrameMatrices();

            float size = 50.0f;
            float viewAngle = this.eyeViewAngle;
            // Each base corner is 50 from the apex at half the view angle from the axis. For a
            // quarter-pi angle, rad is about 46.19 and k about 13.53, and the corner's distance
            // from the axis, k times root 2, is about 19.13, which equals 50 times sin(pi/8).
            float rad = size * (float)Math.Cos(viewAngle / 2);
            float k = size * (float)Math.Sin(viewAngle / 2) * (float)Math.Sin(Math.PI / 4);
            SlimDX.Vector3[] vDest = {
                                     new Vector3(rad,k,k),
                                     new Vector3(rad,k,-k),
                                     new Vector3(rad,-k,-k),
                                     new Vector3(rad,-k,k),
                                     new Vector3(0,0,0),
                                     new Vector3(rad,0,0),
                                     new Vector3(rad,size / 2,0),
                                 };
            SlimDX.Matrix totalMatrix;
            if (this.explosionSize == 0)
            {
                totalMatrix = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix;
            }
            else
            {
                totalMatrix = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix * Matrix.Invert(this.ObjectMatrix) * this.explodeMatrice * this.ObjectMatrix;
            }

            if (lineIn != null)
            {
                // Alpha is 100 normally and 255 when selected or in a snapshot; under the cursor,
                // all three colours become the highlight colour at that alpha.
                int colorIndex = 100;
                if (this.isSelectedForAnimationDesign)
                {
                    colorIndex = 255;
                }
                if (this.graphicWindow.renderingScrSnapShot)
                {
                    colorIndex = 255;
                }
                int colorAsBlue = Color.FromArgb(colorIndex, Color.Blue).ToArgb();
                int colorAsWhite = Color.FromArgb(colorIndex, Color.White).ToArgb();
                int colorAsGreen = Color.FromArgb(colorIndex, Color.Green).ToArgb();
                if (this.isUnderCursor)
                {
                    int newColorIndex = Color.FromArgb(colorIndex, AbstractGraphicWindow.modelHighlightColor).ToArgb();
                    colorAsBlue = newColorIndex;
                    colorAsWhite = newColorIndex;
                    colorAsGreen = newColorIndex;
                }

                lineIn.Begin();

                // The four base edges are drawn in white.
                DrawLineFrom2PointsCliping(lineIn, colorAsWhite, this.graphicWindow, vDest[0], vDest[1],
                    totalMatrix);
                DrawLineFrom2PointsCliping(lineIn, colorAsWhite, this.graphicWindow, vDest[1], vDest[2],
                    totalMatrix);
                DrawLineFrom2PointsCliping(lineIn, colorAsWhite, this.graphicWindow, vDest[2], vDest[3],
                    totalMatrix);
                DrawLineFrom2PointsCliping(lineIn, colorAsWhite, this.graphicWindow, vDest[3], vDest[0],
                    totalMatrix);

                // The blue edges run from the apex to each base corner.
                DrawLineFrom2PointsCliping(lineIn, colorAsBlue, this.graphicWindow, vDest[4], vDest[0], totalMatrix);
                DrawLineFrom2PointsCliping(lineIn, colorAsBlue, this.graphicWindow, vDest[4], vDest[1], totalMatrix);
                DrawLineFrom2PointsCliping(lineIn, colorAsBlue, this.graphicWindow, vDest[4], vDest[2], totalMatrix);
                DrawLineFrom2PointsCliping(lineIn, colorAsBlue, this.graphicWindow, vDest[4], vDest[3], totalMatrix);

                // A green tick of length 25 rises from the base centre along local +Y to show
                // which way is up.
                DrawLineFrom2PointsCliping(lineIn, colorAsGreen, this.graphicWindow, vDest[5], vDest[6], totalMatrix);

                lineIn.End();
            }
            // Built on the first call only, from that call's view angle, so later angle changes do
            // not reshape the triangles used by IsUnderCursor.
            if (this.surfaceTriangles.Count == 0)
            {
                SurfaceTriangle t;
                t = new SurfaceTriangle();
                this.surfaceTriangles.Add(t);
                t.vPt0 = vDest[4];
                t.vPt1 = vDest[0];
                t.vPt2 = vDest[1];
                t = new SurfaceTriangle();
                this.surfaceTriangles.Add(t);
                t.vPt0 = vDest[4];
                t.vPt1 = vDest[1];
                t.vPt2 = vDest[2];
                t = new SurfaceTriangle();
                this.surfaceTriangles.Add(t);
                t.vPt0 = vDest[4];
                t.vPt1 = vDest[2];
                t.vPt2 = vDest[3];
                t = new SurfaceTriangle();
                this.surfaceTriangles.Add(t);
                t.vPt0 = vDest[4];
                t.vPt1 = vDest[3];
                t.vPt2 = vDest[0];
                foreach (object obj in this.surfaceTriangles)
                {
                    SurfaceTriangle surface = (SurfaceTriangle)obj;
                    // SetProperties fills each triangle's centre and normal, which IsUnderCursor
                    // uses for its side test and plane intersection.
                    SurfaceTriangle.SetProperties(surface);
                }
            }

        }

        /// <summary>
        /// Lazily fetches this device's shared line, then draws the clip-plane line; silently
        /// returns when the device has none.
        /// </summary>
        public void DrawClipPlanePositionLine()
        {
            if (camLine == null)
            {
                camLine = CameraCharacter.camLineContainer.GetLine(device);
            }
            if (camLine == null)
            {
                return; ;
            }
            DrawClipPlanePositionLine(camLine);
        }
        /// <summary>
        /// Draws a stippled line along the look axis from the near to the far distance in the child
        /// frame's local units. It then draws solid X markers in screen space at whichever end
        /// passes IsWithinViewFrustum. The line's pattern is restored at the end.
        /// </summary>
        public void DrawClipPlanePositionLine(Line lineIn)
        {
            UpdateFrameMatrices();

            int saveLinePattern = lineIn.Pattern;

            SlimDX.Matrix totalMatrix;
            if (this.explosionSize == 0)
            {
                totalMatrix = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix;
            }
            else
            {
                totalMatrix = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix * Matrix.Invert(this.ObjectMatrix) * this.explodeMatrice * this.ObjectMatrix;
            }
            SlimDX.Vector3 basePt = SlimDX.Vector3.Zero;
            SlimDX.Vector3 projVDir = new SlimDX.Vector3(1, 0, 0);
            Vector3 prevPt, afterPt;


            // Dividing by the scale's X component gives infinity or NaN when it is zero; the
            // unscaled value is used instead in that case.
            float nearPlane = this.nearViewPlanePos / this.vScaleInternal.X;
            if (float.IsInfinity(nearPlane) || float.IsNaN(nearPlane))
            {
                nearPlane = nearViewPlanePos;
            }
            float farPlane = this.farViewPlanePos / this.vScaleInternal.X;
            if (float.IsInfinity(farPlane) || float.IsNaN(farPlane))
            {
                farPlane = farViewPlanePos;
            }

            // In modelling mode the near end uses the raw stored distance, while the far end
            // always uses the divided one.
            if (isInModeling)
            {
                prevPt = basePt + projVDir * nearViewPlanePos;
            }
            else
            {
                prevPt = basePt + projVDir * nearPlane;
            }
            afterPt = basePt + projVDir * farPlane;

            int colorIndex = Color.FromArgb(100, Color.Red).ToArgb();
            // Orange instead of red signals that the stored near distance is not less than the far
            // distance.
            if (nearViewPlanePos >= farViewPlanePos)
            {
                colorIndex = Color.FromArgb(100, Color.Orange).ToArgb();
            }
            lineIn.Pattern = AbstractGraphicWindow.StippleLinePatter;

            lineIn.Begin();
            DrawLineFrom2PointsCliping(lineIn, colorIndex, this.graphicWindow, prevPt, afterPt,
                totalMatrix);
            lineIn.End();
            // A pattern of -1 makes the markers solid after the stippled axis line.
            lineIn.Pattern = -1;

            lineIn.Begin();
            int actHalfLength = 4;
            Vector3 tpPt, bmPt;
            tpPt = Vector3.TransformCoordinate(prevPt, totalMatrix);
            bmPt = Vector3.TransformCoordinate(afterPt, totalMatrix);
            // The ends are taken into the window's view space, because that is the space
            // IsWithinViewFrustum is given along with the window's own clip distances.
            tpPt = Vector3.TransformCoordinate(tpPt, this.graphicWindow.matView);
            bmPt = Vector3.TransformCoordinate(bmPt, this.graphicWindow.matView);
            bool isTpOutSide = Character.IsWithinViewFrustum(tpPt, this.graphicWindow, this.graphicWindow.nearViewPlanePos, this.graphicWindow.farViewPlanePos);
            bool isBmOutSide = Character.IsWithinViewFrustum(bmPt, this.graphicWindow, this.graphicWindow.nearViewPlanePos, this.graphicWindow.farViewPlanePos);
            if (isTpOutSide)
            {
                Vector3 tpProjPt = tpPt;
                tpProjPt = Vector3.TransformCoordinate(tpProjPt, this.graphicWindow.matProj);
                // Maps projected X and Y in [-1, 1] to back-buffer pixels with Y flipped. For
                // example, with a width of 800, X 0 maps to pixel 400 and X 1 to pixel 800.
                Vector2 tpScrPt = new Vector2((tpProjPt.X * this.graphicWindow.CurrentPresentTarget.backBufferWidth / 2f + this.graphicWindow.CurrentPresentTarget.backBufferWidth / 2f),
                    (-tpProjPt.Y * this.graphicWindow.CurrentPresentTarget.backBufferHeight / 2f + this.graphicWindow.CurrentPresentTarget.backBufferHeight / 2f));
                // The four offsets of 4 pixels along the diagonals make an 8-by-8 X centred on the
                // end point.
                Vector2 tpScrPtL = new Vector2(tpScrPt.X - actHalfLength, tpScrPt.Y - actHalfLength);
                Vector2 tpScrPtR = new Vector2(tpScrPt.X + actHalfLength, tpScrPt.Y - actHalfLength);
                Vector2 tpScrPtT = new Vector2(tpScrPt.X + actHalfLength, tpScrPt.Y + actHalfLength);
                Vector2 tpScrPtB = new Vector2(tpScrPt.X - actHalfLength, tpScrPt.Y + actHalfLength);
                lineIn.Draw(new Vector2[] { 
                        tpScrPt, tpScrPtL,
                        tpScrPt, tpScrPtR,
                        tpScrPt, tpScrPtT,
                        tpScrPt, tpScrPtB }, new SlimDX.Color4(colorIndex));
            }
            if (isBmOutSide)
            {
                Vector3 bmProjPt = bmPt;
                bmProjPt = Vector3.TransformCoordinate(bmProjPt, this.graphicWindow.matProj);
                Vector2 bmScrPt = new Vector2((bmProjPt.X * this.graphicWindow.CurrentPresentTarget.backBufferWidth / 2f + this.graphicWindow.CurrentPresentTarget.backBufferWidth / 2f),
                    (-bmProjPt.Y * this.graphicWindow.CurrentPresentTarget.backBufferHeight / 2f + this.graphicWindow.CurrentPresentTarget.backBufferHeight / 2f));
                Vector2 bmScrPtL = new Vector2(bmScrPt.X - actHalfLength, bmScrPt.Y - actHalfLength);
                Vector2 bmScrPtR = new Vector2(bmScrPt.X + actHalfLength, bmScrPt.Y - actHalfLength);
                Vector2 bmScrPtT = new Vector2(bmScrPt.X + actHalfLength, bmScrPt.Y + actHalfLength);
                Vector2 bmScrPtB = new Vector2(bmScrPt.X - actHalfLength, bmScrPt.Y + actHalfLength);
                lineIn.Draw(new Vector2[] { 
                        bmScrPt, bmScrPtL,
                        bmScrPt, bmScrPtR,
                        bmScrPt, bmScrPtT,
                        bmScrPt, bmScrPtB }, new SlimDX.Color4(colorIndex));
            }
            lineIn.End();
            lineIn.Pattern = saveLinePattern;
        }

        /// <summary>
        /// Casts a ray against the pyramid sides in the child frame's local space, which leaves out
        /// the explosion offset. The three cross products of vectors from the ray origin to the
        /// vertices give the normals of the planes through each edge. The ray enters the triangle
        /// only if its direction lies on the expected side of all three. The expected side flips
        /// with the side of the triangle the origin is on.
        /// </summary>
        public bool IsUnderCursor(SlimDX.Vector3 projectPt, SlimDX.Vector3 projectDir, out SlimDX.Vector3 interceptPt)
        {
            interceptPt = SlimDX.Vector3.Zero;

            SlimDX.Matrix inverseMat = SlimDX.Matrix.Invert(((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix);
            projectPt = Vector3.TransformCoordinate(projectPt, inverseMat);
            projectDir = Vector3.TransformNormal(projectDir, inverseMat);
            // Returns on the first triangle that passes, in list order, not the nearest; an empty
            // list returns false with interceptPt at zero.
            foreach (SurfaceTriangle triangle in this.surfaceTriangles)
            {
                SlimDX.Vector3 vLengthPt0 = projectPt - triangle.vPt0;
                SlimDX.Vector3 vLengthPt1 = projectPt - triangle.vPt1;
                SlimDX.Vector3 vLengthPt2 = projectPt - triangle.vPt2;
                SlimDX.Vector3 vNormalEdge0 = SlimDX.Vector3.Cross(vLengthPt0, vLengthPt1);
                SlimDX.Vector3 vNormalEdge1 = SlimDX.Vector3.Cross(vLengthPt1, vLengthPt2);
                SlimDX.Vector3 vNormalEdge2 = SlimDX.Vector3.Cross(vLengthPt2, vLengthPt0);
                if (SlimDX.Vector3.Dot(projectPt - triangle.vCenterPt, triangle.vNormal) > 0)
                {
                    if (SlimDX.Vector3.Dot(projectDir, vNormalEdge0) > 0
                        || SlimDX.Vector3.Dot(projectDir, vNormalEdge1) > 0
                        || SlimDX.Vector3.Dot(projectDir, vNormalEdge2) > 0)
                        continue;
                }
                else
                {
                    if (SlimDX.Vector3.Dot(projectDir, vNormalEdge0) < 0
                        || SlimDX.Vector3.Dot(projectDir, vNormalEdge1) < 0
                        || SlimDX.Vector3.Dot(projectDir, vNormalEdge2) < 0)
                        continue;
                }
                bool isInRayRange;
                bool isSecondFlag;
                // When false is returned after a triangle got this far, interceptPt keeps whatever
                // this call wrote.
                My3DUtil.GetLineAndPlaneIntersetPoint(projectPt, projectDir, triangle.vCenterPt, triangle.vNormal,
                    out interceptPt, out isInRayRange, out isSecondFlag);
                if (isInRayRange)
                {
                    // Inverting inverseMat restores the child's combined matrix, so the hit is
                    // returned in the object's local space, not world space.
                    interceptPt = Vector3.TransformCoordinate(interceptPt, Matrix.Invert(inverseMat) * Matrix.Invert(this.ObjectMatrix)) ;
                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Ignores its inputs: the root bone is drawn 20 long and the camera bone 50, matching the
        /// outline size.
        /// </summary>
        protected override float SetBoneLength(FrameDerived frame, float boneLength, float boneWidth)
        {
            if (frame != frameRoot)
            {
                return 50.0f;
            }
            else
            {
                return 20.0f;
            }
        }
        /// <summary>
        /// Only the root bone is drawn twice as wide as the given width.
        /// </summary>
        protected override float SetBoneWidth(FrameDerived frame, float boneWidth)
        {
            if (frame != frameRoot)
            {
                return boneWidth;
            }
            else
            {
                return boneWidth * 2.0f;
            }
        }
        /// <summary>
        /// Every frame of the camera is marked as a bone, whatever its content.
        /// </summary>
        protected override void CheckIfFrameIsBoneFrame(FrameDerived frame)
        {
            frame.isBoneFrame = true;
        }
        protected override void RenderBegin()
        {
        }
        #region classes
        /// <summary>
        /// The camera's animation type: each instance owns a CameraAction holding the
        /// CameraActionStep list that is saved, loaded and interpolated.
        /// </summary>
        public class CameraCharacterAnimation : BoneAction
        {
            public CameraCharacterAnimation(Character character, BoneAction.Type type, float scale)
                : base(character, type, scale)
            {
                this.additionalAction = new CameraCharacter.CameraAction(this);
            }
            public override BoneAction CreateNewInstance()
            {
                // Creates a new animation with the same character, type and scale; its own new
                // CameraAction starts with no steps.
                BoneAction boneAction = new CameraCharacter.CameraCharacterAnimation(character, this.type, this.scale);
                return boneAction;
            }
            protected override void TransplantCommonProperties(BoneAction sourceAction, BoneAction targetAction, bool changeDefaultData)
            {
                base.TransplantCommonProperties(sourceAction, targetAction, changeDefaultData);
            }
            public override BoneAction Clone()
            {
                // The cast requires the base clone to produce a camera animation; any other type
                // throws InvalidCastException.
                return (CameraCharacter.CameraCharacterAnimation)base.Clone();
            }
            public override void Transplant(BoneAction boneAction, bool changeDefaultData)
            {
                base.Transplant(boneAction, changeDefaultData);
                // The cast throws InvalidCastException when the target is not a camera animation,
                // after the base transplant has already run.
                CameraCharacter.CameraCharacterAnimation targetAction = (CameraCharacter.CameraCharacterAnimation)boneAction;
            }

            /// <param name="character">needed to make frames</param>
            public override BoneAction Clone(Character character, BaseSoundManager soundManager)
            {
                return (CameraCharacter.CameraCharacterAnimation)base.Clone(character, soundManager);
            }
        }
        /// <summary>
        /// A typed container for camera steps; it adds nothing to the base additional action.
        /// </summary>
        public class CameraAction : AdditionalAction
        {
            public CameraAction(BoneAction action)
                : base(action)
            {
            }
        }
        /// <summary>
        /// A key of the camera animation: projection values in the same unscaled units as the
        /// camera's raw fields, at a given time reading.
        /// </summary>
        public class CameraActionStep : BaseStep
        {
            public float eyeViewAngle, fAspect;
            public float nearViewPlanePos, farViewPlanePos;

            /// <summary>
            /// The copy at a new time keeps every value and the same parent.
            /// </summary>
            public override BasicStep Clone(int timeScaleReading)
            {
                BasicStep returnStep = this.Clone();
                returnStep.timeScaleReading = timeScaleReading;
                return returnStep;
            }
            /// <summary>
            /// A field-by-field copy; the parent reference is shared, but the copy is not added to
            /// the parent's step list.
            /// </summary>
            public override BasicStep Clone()
            {
                CameraCharacter.CameraActionStep newActionStep = new CameraCharacter.CameraActionStep();

                newActionStep.softingStart = this.softingStart;
                newActionStep.softingFinish = this.softingFinish;
                newActionStep.smothStart = this.smothStart;
                newActionStep.smothFinish = this.smothFinish;
                newActionStep.softTf = this.softTf;
                newActionStep.softTfm = this.softTfm;
                newActionStep.softTr = this.softTr;
                newActionStep.softTrm = this.softTrm;
                newActionStep.timeScaleReading = this.timeScaleReading;
                newActionStep.parent = this.parent;

                newActionStep.eyeViewAngle = this.eyeViewAngle;
                newActionStep.fAspect = this.fAspect;
                newActionStep.nearViewPlanePos = this.nearViewPlanePos;
                newActionStep.farViewPlanePos = this.farViewPlanePos;
                return newActionStep;
            }
            /// <summary>
            /// Re-parents the copy only; the caller must still add it to the new parent's steps.
            /// </summary>
            public override BasicStep Clone(BaseStepContainer parent)
            {
                BasicStep newActionStep = this.Clone();
                newActionStep.parent = parent;
                return newActionStep;
            }
        }
        #endregion
    }
}
