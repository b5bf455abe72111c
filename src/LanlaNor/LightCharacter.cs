/*
 * Drives one of the graphic window's lights from a scene character. A two-frame bone hierarchy
 * gives the light its position, and the child frame's local +X axis gives its direction. Animation
 * steps (LightActionStep) hold colors, attenuation, cone angles and range. UpdateLight(float)
 * blends the current step toward the next, and UpdateLight(bool) writes the result into
 * graphicWindow.lights[lightIndex]. Step data is saved to XML and read back through a DataSet
 * whose schema both directions rebuild with GenerateAnimationSepecialDataSet. Per-device static
 * Line objects draw the cone outline and range gizmo, and explosion settings feed explodeMatrice
 * into every world-matrix calculation.
 */
namespace LanlaNor {
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

[Character("LightObject", IsEffectObject = true, IsPlayVisible = false, CanHaveMultipleSkin = false)]
public class LightCharacter : Character {

	/// <summary>
	/// Devices that already have a Line registered; a device's position in this list is the index
	/// that GetDeviceIndex returns. SetStaticProperties adds a device once, and device_Disposing
	/// removes it.
	/// </summary>
	private static ArrayList devices = new ArrayList();

	/// <summary>
	/// Shared by all light characters and created on the first SetStaticProperties call; it maps
	/// each device to its Line.
	/// </summary>
	private static LineContainer lineContainer;
	/// <summary>
	/// Per-instance cache of the Line for the current device, fetched lazily in DrawBonesAndGismos;
	/// DrawObjectOutLine and DrawRangeLine use it without a null check.
	/// </summary>
	private Line line;

	// you don't have to set it by the user.
	public float attenuation1 = 0;
	/// <summary>
	/// Both values are overwritten by UpdateLight(float) from the current and next animation steps.
	/// </summary>
	public float attenuation2 = 0;

    // these are set by calling SetMeshExplodeMatrices().
    public float explodeSpinSpeed          = 0;
    /// <summary>
    /// Overwritten with a random unit vector when SetExplosion runs with initializing set.
    /// </summary>
    public Vector3 explodeSpinDir          = new Vector3(0, 0, 0);
    /// <summary>
    /// A random unit vector on initialization; SetExplosion replaces it with the direction of
    /// explodeInfluenceCenter when that point lies more than 0.001 from the origin.
    /// </summary>
    public Vector3 explodeInfluenceDir     = new Vector3(1, 0, 0);
    /// <summary>
    /// Object-space offset that is placed between Invert(ObjectMatrix) and ObjectMatrix whenever
    /// explosionSize is nonzero.
    /// </summary>
    public Matrix  explodeMatrice          = Matrix.Identity;
    public Vector3 explodeInfluenceCenter  = Vector3.Zero;

	/// <summary>
	/// Every combinedMatrice calculation branches on this value, so setting it back to 0 returns
	/// the light and gizmos to the plain frame matrix.
	/// </summary>
	protected float explosionSize = 0; // 0 means not exploded



	/// <summary>
	/// Reverses GetAnimationSepecialDataSetStream. The first AnimationTable row supplies
	/// lightIndex, and each StepTable row becomes a LightActionStep appended in row order to the
	/// action's additionalAction steps. ReadXml reads from the stream's current position. An empty
	/// AnimationTable throws at Rows[0], and a missing element leaves DBNull, so its cast throws.
	/// The texture-pack outputs are always null for lights.
	/// </summary>
	private static void SetSpecialAnimationData(Character characterIn, MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid) {
        txUser = null;
        txCharacterGuid = txMeshGuid = null;

		LightCharacter character = (LightCharacter) characterIn;
		LightCharacterAnimation action = (LightCharacterAnimation) boneAction;

		// The typed schema must exist before ReadXml because IgnoreSchema skips any inline schema;
		// the int, bool and float casts below depend on these column types.
		DataSet animationData = LightCharacter.GenerateAnimationSepecialDataSet(character.TypeName);
		animationData.ReadXml(st, XmlReadMode.IgnoreSchema);

		// load the data into a table
		DataRow animationRow = animationData.Tables["AnimationTable"].Rows[0];
		action.lightIndex = (int) animationRow["lightIndex"];

		foreach (DataRow stepRow in animationData.Tables["StepTable"].Rows) {
			LightActionStep step = new LightActionStep();

			// Steps are linked to the action's LightAction and added to that same container, so
			// the container owns the loaded steps.
			step.parent            = boneAction.additionalAction;
			step.timeScaleReading  = (int) stepRow["TimeScaleReading"];
			step.softingStart      = (bool) stepRow["SoftingStart"];
			step.softingFinish     = (bool) stepRow["SoftingFinish"];
			step.smothStart        = (bool) stepRow["SmothStart"];
			step.smothFinish       = (bool) stepRow["SmothFinish"];
			step.softTf            = (float) stepRow["SoftTf"];
			step.softTfm           = (float) stepRow["SoftTfm"];
			step.softTr            = (float) stepRow["SoftTr"];
			step.softTrm           = (float) stepRow["SoftTrm"];

			// Color.FromArgb with three components yields an opaque color (alpha 255); only RGB is
			// stored, and any value outside 0..255 makes FromArgb throw.
			step.diffuse           = Color.FromArgb((int) stepRow["diffuseR"], (int) stepRow["diffuseG"], (int) stepRow["diffuseB"]);
			step.ambient           = Color.FromArgb((int) stepRow["ambientR"], (int) stepRow["ambientG"], (int) stepRow["ambientB"]);
			step.specular          = Color.FromArgb((int) stepRow["specularR"], (int) stepRow["specularG"], (int) stepRow["specularB"]);
			step.attenuation0      = (float)stepRow["attenuation0"];
			step.attenuation1      = (float)stepRow["attenuation1"];
			step.attenuation2      = (float)stepRow["attenuation2"];
			step.falloff           = (float)stepRow["falloff"];
			step.innerConeAngle    = (float)stepRow["innerConeAngle"];
			step.outerConeAngle    = (float)stepRow["outerConeAngle"];
			step.range             = (float)stepRow["range"];

			step.parent.steps.Add(step);
		}

		animationData.Dispose();
	}

	/// <summary>
	/// Writes the character's current bone action as XML: one AnimationTable row holding
	/// lightIndex, then one StepTable row per step in list order.
	/// </summary>
	private static MemoryStream GetAnimationSepecialDataSetStream(Character characterIn) {
		LightCharacter character = (LightCharacter) characterIn;
		LightCharacterAnimation action = (LightCharacterAnimation) character.boneAction;

		// in order to save in a memory stream, you need a plain old .NET dataset
		DataSet userDataSet = GenerateAnimationSepecialDataSet(character.TypeName);

		DataTable animationTable = userDataSet.Tables["AnimationTable"];
		DataRow animationRow = animationTable.NewRow();
		animationTable.Rows.Add(animationRow);
		
		animationRow["lightIndex"] = action.lightIndex;

		DataTable stepTable = userDataSet.Tables["StepTable"];

		foreach (LightActionStep step in action.additionalAction.steps) {
			DataRow stepRow = stepTable.NewRow();
			stepTable.Rows.Add(stepRow);

			stepRow["TimeScaleReading"] = step.timeScaleReading;
			stepRow["SoftingStart"] = step.softingStart;
			stepRow["SoftingFinish"] = step.softingFinish;
			stepRow["SmothStart"] = step.smothStart;
			stepRow["SmothFinish"] = step.smothFinish;
			stepRow["SoftTf"] = step.softTf;
			stepRow["SoftTfm"] = step.softTfm;
			stepRow["SoftTr"] = step.softTr;
			stepRow["SoftTrm"] = step.softTrm;

			// Color.R/G/B are bytes; assigning them to int-typed columns stores them as ints,
			// which is what the reading casts expect.
			stepRow["diffuseR"] = step.diffuse.R;
			stepRow["diffuseG"] = step.diffuse.G;
			stepRow["diffuseB"] = step.diffuse.B;
			stepRow["ambientR"] = step.ambient.R;
			stepRow["ambientG"] = step.ambient.G;
			stepRow["ambientB"] = step.ambient.B;
			stepRow["specularR"] = step.specular.R;
			stepRow["specularG"] = step.specular.G;
			stepRow["specularB"] = step.specular.B;
			stepRow["attenuation0"] = step.attenuation0;
			stepRow["attenuation1"] = step.attenuation1;
			stepRow["attenuation2"] = step.attenuation2;
			stepRow["falloff"] = step.falloff;
			stepRow["innerConeAngle"] = step.innerConeAngle;
			stepRow["outerConeAngle"] = step.outerConeAngle;
			stepRow["range"] = step.range;
		}

		MemoryStream stream = new MemoryStream();
		// The schema is omitted from the XML, so whoever reads it back must rebuild it with
		// GenerateAnimationSepecialDataSet.
		userDataSet.WriteXml(stream, XmlWriteMode.IgnoreSchema);

		// After WriteXml the stream's position is at its end, so a reader must seek back to 0
		// before passing it to SetSpecialAnimationData.
		return stream;
	}

	/// <summary>
	/// The one schema shared by save and load; a renamed or retyped column here must match both the
	/// writes and the casts above.
	/// </summary>
	private static DataSet GenerateAnimationSepecialDataSet(string characterTypeName) {
		DataSet userDataSet = new DataSet(characterTypeName);

		DataTable animationTable = new DataTable("AnimationTable");
		userDataSet.Tables.Add(animationTable);
		animationTable.Columns.Add(new DataColumn("lightIndex", typeof(int)));

		DataTable stepTable = new DataTable("StepTable");
		userDataSet.Tables.Add(stepTable);

		stepTable.Columns.Add(new DataColumn("TimeScaleReading", typeof(int)));
		stepTable.Columns.Add(new DataColumn("SoftingStart", typeof(bool)));
		stepTable.Columns.Add(new DataColumn("SoftingFinish", typeof(bool)));
		stepTable.Columns.Add(new DataColumn("SmothStart", typeof(bool)));
		stepTable.Columns.Add(new DataColumn("SmothFinish", typeof(bool)));
		stepTable.Columns.Add(new DataColumn("SoftTf", typeof(float)));
		stepTable.Columns.Add(new DataColumn("SoftTfm", typeof(float)));
		stepTable.Columns.Add(new DataColumn("SoftTr", typeof(float)));
		stepTable.Columns.Add(new DataColumn("SoftTrm", typeof(float)));

		stepTable.Columns.Add(new DataColumn("diffuseR", typeof(int)));
		stepTable.Columns.Add(new DataColumn("diffuseG", typeof(int)));
		stepTable.Columns.Add(new DataColumn("diffuseB", typeof(int)));
		stepTable.Columns.Add(new DataColumn("ambientR", typeof(int)));
		stepTable.Columns.Add(new DataColumn("ambientG", typeof(int)));
		stepTable.Columns.Add(new DataColumn("ambientB", typeof(int)));
		stepTable.Columns.Add(new DataColumn("specularR", typeof(int)));
		stepTable.Columns.Add(new DataColumn("specularG", typeof(int)));
		stepTable.Columns.Add(new DataColumn("specularB", typeof(int)));
		stepTable.Columns.Add(new DataColumn("attenuation0", typeof(float)));
		stepTable.Columns.Add(new DataColumn("attenuation1", typeof(float)));
		stepTable.Columns.Add(new DataColumn("attenuation2", typeof(float)));
		stepTable.Columns.Add(new DataColumn("falloff", typeof(float)));
		stepTable.Columns.Add(new DataColumn("innerConeAngle", typeof(float)));
		stepTable.Columns.Add(new DataColumn("outerConeAngle", typeof(float)));
		stepTable.Columns.Add(new DataColumn("range", typeof(float)));

		return userDataSet;
	}

	/// <summary>
	/// Linear search by reference; the object casts force reference comparison instead of any
	/// overloaded == on Device. Returns -1 for an unregistered device.
	/// </summary>
	private static int GetDeviceIndex(Device device) {
		for (int i = 0; i < devices.Count; i++) {
			if ((object) device == (object) (Device) devices[i])
				return i;
		}

		return -1;
	}

	// If it is not device dependent, it only return if exists
	private static object GetStaticDeviceObject(ArrayList objects, Device device) {
		int deviceIndex = GetDeviceIndex(device);
		if (deviceIndex > -1 && deviceIndex < objects.Count && objects[deviceIndex] != null)
			return objects[deviceIndex];
		else
			return null;
	}

	/// <summary>
	/// Runs its body only for a device that is not yet registered, so repeated calls for the same
	/// device create no extra Line.
	/// </summary>
	private static void SetStaticProperties(Device device) {
		if (GetDeviceIndex(device) == -1) {
			devices.Add(device);

			// this Line class can actually draw multiple times
			Line line1 = new Line(device);
			line1.Width = 2.0f;
			line1.PatternScale = 1.0f;
	
			if (lineContainer == null)
				lineContainer = new LineContainer();

			lineContainer.AddLine(line1, device);
		}
	}

	/// <summary>
	/// Meant as a handler for a Device's disposing event; the sender must be the Device. It drops
	/// the device's Line from the container and removes the device from the registry.
	/// </summary>
	public static void device_Disposing(object sender, EventArgs e) {
		Device device = (Device) sender;
		if (lineContainer != null)
			lineContainer.DeleteLine(device);
		devices.Remove(device);
	}

	// IPositionable IMemberAlinable implementations
	public override Vector3 ObjectCenter { get {return this.Position;}}

	/// <summary>
	/// Default light values used until UpdateLight(float) finds a current step. The inner cone is
	/// PI/6 (30 degrees) and the outer cone PI/4 (45 degrees).
	/// </summary>
	public Color diffuse  = System.Drawing.Color.White;
	public Color ambient  = System.Drawing.Color.Black;
	public Color specular = System.Drawing.Color.White;
	public float attenuation0 = 1;
	public float falloff = 1;
	public float innerConeAngle = (float)Math.PI / 6;
	public float outerConeAngle = (float)Math.PI / 4;
	public float range = 1024f;

	public LightCharacter() {
	}

	public LightCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic, string characterName, string typeName, string characterGroupName, string characterGuid, bool isCharacterIntrinsic, string bodyMeshPath, string bodyMeshFileName, AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying)
		: base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic, bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying) 
	{
		// Both face-ordering options are turned off for this character when culling is off.
		renderBackFaceFirstInNoneCullMode = false;
		renderFrontFaceFirstInNoneCullMode = false;
	}

	/// <summary>
	/// Every bone action of a light is a LightCharacterAnimation, which the unchecked casts
	/// throughout this class rely on.
	/// </summary>
	public override BoneAction CreateNewBoneAction(BoneAction.Type boneActionType, float scale) {
		return new LightCharacterAnimation(this, boneActionType, scale); 
	}

	public override MemoryStream GetAnimationSepecialDataSetStream() { return LightCharacter.GetAnimationSepecialDataSetStream(this); }
    public override void SetSpecialAnimationData(MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid) {
        LightCharacter.SetSpecialAnimationData(this, st, boneAction, out txUser, out txCharacterGuid, out txMeshGuid);
    }
	/// <summary>
	/// Registers the device's Line before base initialization, so lineContainer holds a Line for
	/// this device by the time DrawBonesAndGismos asks for it.
	/// </summary>
	public override bool InitializeCharacter(Device device) {
		if (GetDeviceIndex(device) == -1)
			SetStaticProperties(device);

		return base.InitializeCharacter(device);
	}

	/// <summary>
	/// Copies the explosion state explicitly; everything else is left to base.Clone(clone).
	/// </summary>
	public override Character Clone() {
		// some clone part of the bone frame hierarchy, which is specific to Character Type
		LightCharacter clone = new LightCharacter();
        clone.explodeSpinSpeed = this.explodeSpinSpeed;
        clone.explodeSpinDir = this.explodeSpinDir;
        clone.explodeInfluenceDir = this.explodeInfluenceDir;
        clone.explodeMatrice = this.explodeMatrice;
        clone.explodeInfluenceCenter = this.explodeInfluenceCenter;
        clone.explosionSize = this.explosionSize;

		return base.Clone(clone);
	}

	/// <summary>
	/// Ignores file and builds the hierarchy in code: a root rotated 90 degrees about Y with one
	/// child, Bone_Second, carrying an empty mesh container. With SlimDX's RotationY, local (1,0,0)
	/// maps to (0,0,-1), so the +X axis used as the light direction starts along -Z.
	/// </summary>
	protected override void CreateAnimation(string file) {
		frameRoot = new FrameDerived();
		frameRoot.character = this;
		frameRoot.isBoneFrame = true;
		frameRoot.Name = FrameRootDefaultName; 
		frameRoot.TransformationMatrix = Matrix.RotationY((float)Math.PI/2);
		// Keeping the previous matrix equal to the current one gives the first frame no
		// interpolation jump.
		frameRoot.TransformMatrixPrev = frameRoot.TransformationMatrix;

		FrameDerived bone_Second = new FrameDerived();
		bone_Second.character = this;
		bone_Second.Name = "Bone_Second";
		bone_Second.isBoneFrame = true;
		bone_Second.MeshContainer = new MeshContainerDerived();
		bone_Second.TransformationMatrix = Matrix.Identity;
		bone_Second.TransformMatrixPrev = bone_Second.TransformationMatrix;

		frameRoot.AppendChild(bone_Second);

		// Radius 50 matches the 50-unit outline ring drawn in DrawObjectOutLine and the 50-unit
		// non-root bone length.
		this.objectRadius = 50;
		this.objectCenter = Vector3.Zero;

		// setup combined matrix for fast rendering and pixelSkinning
		SetupBoneMatrices(this.frameRoot);
	}

	/// <summary>
	/// Lifts the position by ObjectRadius (50 after CreateAnimation) above the ground point that
	/// base.SetOnGroundPosition sets.
	/// </summary>
	public override void SetOnGroundPosition(Vector3 vPos) {
		base.SetOnGroundPosition (vPos);
		// LightCharacter has small cone at bottom, therefore have to elevate acean ObjectRadius
		this.Position += new Vector3(0, this.ObjectRadius, 0);
	}

	/// <summary>
	/// Stores explosionSize unconditionally, so a 0 size switches the light back to its unexploded
	/// matrix. With initializing set, it picks a spin speed in [0, 20) and random unit spin and
	/// influence directions. It then computes explodeMatrice as the root's transform relative to
	/// the object. For a positive size, it replaces that with an outward move plus optional swirl
	/// and gravity drop.
	/// </summary>
	private void SetExplosion(bool initializing, float explosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling) {
		this.explosionSize = explosionSize;

		if (explosionSize != 0 || initializing) {
			if (initializing) {
				explodeSpinSpeed = (float) random.NextDouble() * 20;
				float x = (float) random.NextDouble() - 0.5f;
				float y = (float) random.NextDouble() - 0.5f;
				float z = (float) random.NextDouble() - 0.5f;

				Vector3 dir = new Vector3(x, y, z);
				// Normalizing a zero vector is avoided by falling back to +X.
				if (dir != Vector3.Zero)
					dir.Normalize();
				else
					dir = new Vector3(1, 0, 0);
				explodeSpinDir = dir;

				x = (float) random.NextDouble() - 0.5f;
				y = (float) random.NextDouble() - 0.5f;
				z = (float) random.NextDouble() - 0.5f;

				Vector3 influenceDir = new Vector3(x, y, z);
				if (influenceDir != Vector3.Zero)
					influenceDir.Normalize();
				else
					influenceDir = new Vector3(1, 0, 0);
				explodeInfluenceDir = influenceDir;
			}

			// Root combined matrix times the inverse object matrix gives the root's transform in
			// object space.
			explodeMatrice = frameRoot.CombinedTransformationMatrix * Matrix.Invert(this.ObjectMatrix);
			
			// note: need .ObjectMatrix becuase, frameRoot.TransformationMatrix doesn't include affecting outer world transformation
			explodeInfluenceCenter = Vector3.TransformCoordinate(Vector3.Zero, explodeMatrice);

			// The 0.001 threshold keeps the random influence direction when the root's origin sits
			// at the object origin, where no outward direction can be derived.
			if (explodeInfluenceCenter.Length() > 0.001f) {
				explodeInfluenceDir = explodeInfluenceCenter;
				explodeInfluenceDir.Normalize();
			}

			if (explosionSize > 0) {
				// Pushes the frame outward by explosionSize along the influence direction; for
				// example, maxExplosionSize 2 with objectRadius 50 moves it 100 units.
				Matrix move = Matrix.Translation(explosionSize * explodeInfluenceDir); // it is local matrix, therefore should be post multiply to frame matrix

                // Swirl: translate the influence center to the origin, rotate by explosionTime *
                // explodeSpinSpeed radians about explodeSpinDir, translate back, then apply the
                // outward move.
                if (isSwirling)
				    move = Matrix.Translation(-explodeInfluenceCenter) * Matrix.RotationAxis(explodeSpinDir, explosionTime * explodeSpinSpeed) * Matrix.Translation(explodeInfluenceCenter) * move;

				// calc grond hit
                if (explosionGravity> 0) {
				    // World -Y is taken into object space with the inverse object matrix, so the
				    // drop below is applied in the same space as move.
				    Matrix isolator = Matrix.Invert(this.ObjectMatrix);
				    Vector3 down = Vector3.TransformNormal(new Vector3(0, -1, 0), isolator);

				    // Adds a fall of explosionGravity * downTime along the object-space down
				    // direction.
				    Matrix drop = move * Matrix.Translation(explosionGravity * downTime * down);

				    // World position of the dropped frame's origin, used to test it against the
				    // ground height at that point.
				    Vector3 center = Vector3.TransformCoordinate(Vector3.Zero, drop * this.ObjectMatrix);
				    AbstractGraphicWindow.GroundHeightInfo gFInfo = graphicWindow.GroundHeightField(center.X, center.Y, center.Z);

				    // A negative distance means the origin is below ground. Translating by
				    // distance * down moves it back up; for example, -3 moves it 3 units opposite
				    // to down.
				    float distance = center.Y - gFInfo.height; // distance between object center and ground
				    if (distance < 0) {
					    drop = drop * Matrix.Translation(distance * down);
				    }

				    this.explodeMatrice = drop;
                }
                else
                    this.explodeMatrice = move;
			}
		}
	}

	/// <summary>
	/// The base class handles its own explosion state first; the light's displacement is
	/// maxExplosionSize scaled by objectRadius.
	/// </summary>
	public override void SetMeshExplodeMatrices(bool initializing, float maxExplosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling) {
		base.SetMeshExplodeMatrices(initializing, maxExplosionSize, explosionGravity, explosionTime, downTime, isSwirling);
		float explosionSize = maxExplosionSize * objectRadius;
		SetExplosion(initializing, explosionSize, explosionGravity, explosionTime, downTime, isSwirling);
	}

	/// <summary>
	/// After the base update, the light is re-blended for the same time reading so it follows the
	/// animation.
	/// </summary>
	public override void UpdateCharacterDetail(float timeScaleReading, int currentTimeScalerReading, ref int timeScalerReadingSaved, bool isUpdateStepPositionToo, bool withFreeFallEffect, bool isPlayingAnimation, bool isGoFreeAnimation, bool isSettingDynamicStepPosition, bool isSettingFreeFall) {
		base.UpdateCharacterDetail(timeScaleReading, currentTimeScalerReading, ref timeScalerReadingSaved, isUpdateStepPositionToo, withFreeFallEffect, isPlayingAnimation, isGoFreeAnimation, isSettingDynamicStepPosition, isSettingFreeFall);

		UpdateLight(timeScaleReading);
	}

	/// <summary>
	/// Re-applies the light at once after frame matrices change, keeping its position and direction
	/// in step with the frames.
	/// </summary>
	public override void UpdateFrameMatrices() {
		base.UpdateFrameMatrices();
		UpdateLight(false);
	}

	/// <summary>
	/// Finds the steps around timeScaleReading and blends every light field from the current step
	/// to the next. For steps at 10 and 20 with a reading of 15, the raw fraction is 0.5, which
	/// GetSoftedElapseTime may reshape using the current step's softing settings. With no current
	/// step, the fields keep their values, and the light is applied either way.
	/// </summary>
	public void UpdateLight(float timeScaleReading) {
		BaseStep prevStep;
		int prevStepIndex;
		BaseStep currentStep;
		int currentStepIndex;
		BaseStep nextStep;
		int nextStepIndex;
		boneAction.additionalAction.GetPrevAndCurrentAndNextSteps(timeScaleReading, out prevStep, out prevStepIndex, out currentStep, out currentStepIndex, out nextStep, out nextStepIndex);
		LightActionStep pStep = (LightActionStep)prevStep;
		LightActionStep cStep = (LightActionStep)currentStep;
		LightActionStep nStep = (LightActionStep)nextStep;

		if (cStep != null) {
			if (nStep != null) {
				// Fraction of the way from the current step's time to the next step's time, before
				// softing.
				float elapse_soften = My3DUtil.GetSoftedElapseTime((timeScaleReading - cStep.timeScaleReading) / (nStep.timeScaleReading - cStep.timeScaleReading), cStep);

				this.diffuse = ColorOperator.Lerp(cStep.diffuse, nStep.diffuse, elapse_soften);
				this.ambient = ColorOperator.Lerp(cStep.ambient, nStep.ambient, elapse_soften);
				this.specular = ColorOperator.Lerp(cStep.specular, nStep.specular, elapse_soften);
				this.attenuation0 = cStep.attenuation0 + (nStep.attenuation0 - cStep.attenuation0) * elapse_soften;
				this.attenuation1 = cStep.attenuation1 + (nStep.attenuation1 - cStep.attenuation1) * elapse_soften;
				this.attenuation2 = cStep.attenuation2 + (nStep.attenuation2 - cStep.attenuation2) * elapse_soften;
				this.falloff = cStep.falloff + (nStep.falloff - cStep.falloff) * elapse_soften;
				this.innerConeAngle = cStep.innerConeAngle + (nStep.innerConeAngle - cStep.innerConeAngle) * elapse_soften;
				this.outerConeAngle = cStep.outerConeAngle + (nStep.outerConeAngle - cStep.outerConeAngle) * elapse_soften;
				this.range = cStep.range + (nStep.range - cStep.range) * elapse_soften;
			}
			else {
				// Past the last step, its values are held as they are.
				this.diffuse = cStep.diffuse;
				this.ambient = cStep.ambient;
				this.specular = cStep.specular;
				this.attenuation0 = cStep.attenuation0;
				this.attenuation1 = cStep.attenuation1;
				this.attenuation2 = cStep.attenuation2;
				this.falloff = cStep.falloff;
				this.innerConeAngle = cStep.innerConeAngle;
				this.outerConeAngle = cStep.outerConeAngle;
				this.range = cStep.range;
			}
		}

		this.UpdateLight(false);
	}

	/// <summary>
	/// Writes the light's fields, world position and direction into
	/// graphicWindow.lights[lightIndex], then calls Apply. It does nothing without a bone action,
	/// with light control disabled, or when lightIndex is not below NumLights.
	/// </summary>
	public void UpdateLight(bool defered) {
		if (boneAction != null && ((LightCharacterAnimation)boneAction).lightControlEnabled && ((LightCharacterAnimation)boneAction).lightIndex < graphicWindow.NumLights) {
			Matrix  combinedMatrice;
			// Exploded case: take the child's world matrix into object space, apply
			// explodeMatrice, then return to world space.
			if (explosionSize != 0)
				combinedMatrice = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix * Matrix.Invert(this.ObjectMatrix) * explodeMatrice * this.ObjectMatrix;
			else
				combinedMatrice =((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix;

			AbstractGraphicWindow.LightObject light = graphicWindow.lights[((LightCharacterAnimation)boneAction).lightIndex];

			// The light direction is Bone_Second's local +X axis; TransformNormal ignores
			// translation, and Normalize removes any scale.
			Vector3 dir = Vector3.TransformNormal(new Vector3(1, 0, 0), combinedMatrice);
			dir.Normalize();

			light.Direction                                   = dir;
			// The light position is the world position of Bone_Second's origin.
			light.Position                                    = Vector3.TransformCoordinate(Vector3.Zero, combinedMatrice);
			light.Enabledk                                   = true;
			light.Type                                        = ((LightCharacterAnimation)boneAction).lightType;
			light.Diffuse                                     = this.diffuse;
			light.Ambient                                     = this.ambient;
			light.Specular                                    = this.specular;
			light.Attenuation0                                = this.attenuation0;
			light.Attenuation1                                = this.attenuation1;
			light.Attenuation2                                = this.attenuation2;
			light.Falloff                                     = this.falloff;
			light.InnerConeAngle                              = this.innerConeAngle;
			light.OuterConeAngle                              = this.outerConeAngle;
			light.Range                                       = this.range;
			
			// defered is forwarded to Apply unchanged.
			light.Apply(defered);
		}
	}

	/// <summary>
	/// When no Line exists yet for this device, it returns before base drawing as well, so neither
	/// bones nor outline are drawn that frame.
	/// </summary>
	protected override void DrawBonesAndGismos() {
		// build line resources
		if (line == null)
			line = lineContainer.GetLine(device);

		if (line == null) // can happen just after the camera editing in the "Face info tab page", refer CheckIfCallDrawScene()
			return;

		base.DrawBonesAndGismos();
		DrawObjectOutLine();
	}

	/// <summary>
	/// Draws a 16-point ring of radius 50 in the frame's local YZ plane, joined edge to edge in
	/// translucent white, plus spokes from the origin to each ring point in translucent blue. For
	/// spot types, the ring sits at x = 50 * cos(PI/8), about 46.19, forming a cone along +X. For
	/// point lights it sits at x = 0 and is turned to face the camera.
	/// </summary>
	private void DrawObjectOutLine() {
		if (boneAction != null) {
			float z_scail = 50;
			float conAngle = (float)Math.PI / 4; // in reality it is hard coded
			float outerRadius = z_scail * (float) Math.Cos(conAngle/2); 

			int num = 16;

			Vector3 [] boundingSet = new Vector3[num];
			PointF [] boundary = new PointF[num];

			for (int i = 0; i < num; i++)
            {
                // Each point is 2*PI/16 apart, which is 22.5 degrees.
                float angle = i * 2 * (float)Math.PI / num;
                boundary[i].X = z_scail * (float)Math.Cos(angle);
                boundary[i].Y = z_scail * (float)Math.Sin(angle);

				if (((LightCharacterAnimation)boneAction).lightType == LightType.Point)
					boundingSet[i] = new Vector3(0, z_scail * (float)Math.Cos(angle), z_scail * (float)Math.Sin(angle));
				else
					boundingSet[i] = new Vector3(outerRadius, z_scail * (float)Math.Cos(angle), z_scail * (float)Math.Sin(angle));
            }

			Vector3 base_point = new Vector3(0, 0, 0);

			Matrix combinedMatrice;
			if (explosionSize != 0)
				combinedMatrice = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix * Matrix.Invert(this.ObjectMatrix) * explodeMatrice * this.ObjectMatrix;
			else
				combinedMatrice = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix;

			// Billboard for point lights: the rotation rows are replaced by camera-aligned axes,
			// with local X along the view direction so the ring faces the viewer. Each row keeps
			// its original length as scale, and the translation row is left untouched.
			if (((LightCharacterAnimation)boneAction).lightType == LightType.Point) {
				Vector3 target = graphicWindow.vEyeLookAtPt - graphicWindow.vEyePt;
				target.Normalize();
				Vector3 zaxis = target;
				Vector3 xaxis = Vector3.Cross(zaxis, new Vector3(0, 1, 0));
				// When the view direction is parallel to world up, the cross product with up would
				// be zero, so world Z is used instead.
				if (My3DUtil.TwoVectorsAlligned(zaxis, new Vector3(0, 1, 0)))
						xaxis = Vector3.Cross(zaxis, new Vector3(0, 0, 1));

				if (xaxis != Vector3.Zero) {
					Vector3 yaxis = Vector3.Cross(xaxis, zaxis);
				
					zaxis.Normalize();
					yaxis.Normalize();
					xaxis.Normalize();

					// Each row's length is the scale along that local axis; it is reapplied to the
					// new axes below.
					float scaleX = (float)Math.Sqrt(combinedMatrice.M11 * combinedMatrice.M11 + combinedMatrice.M12 * combinedMatrice.M12 + combinedMatrice.M13 * combinedMatrice.M13);
					float scaleY = (float)Math.Sqrt(combinedMatrice.M21 * combinedMatrice.M21 + combinedMatrice.M22 * combinedMatrice.M22 + combinedMatrice.M23 * combinedMatrice.M23);
					float scaleZ = (float)Math.Sqrt(combinedMatrice.M31 * combinedMatrice.M31 + combinedMatrice.M32 * combinedMatrice.M32 + combinedMatrice.M33 * combinedMatrice.M33);
					combinedMatrice.M11 = zaxis.X * scaleX;
					combinedMatrice.M12 = zaxis.Y * scaleX;
					combinedMatrice.M13 = zaxis.Z * scaleX;
					combinedMatrice.M21 = yaxis.X * scaleY;
					combinedMatrice.M22 = yaxis.Y * scaleY;
					combinedMatrice.M23 = yaxis.Z * scaleY;
					combinedMatrice.M31 = xaxis.X * scaleZ;
					combinedMatrice.M32 = xaxis.Y * scaleZ;
					combinedMatrice.M33 = xaxis.Z * scaleZ;
				}
			}

			// Alpha 50 of 255 keeps the gizmo lines mostly transparent.
			int outerConeColor = Color.FromArgb(50, Color.Blue).ToArgb();
			int innerConeColor = Color.FromArgb(50, Color.White).ToArgb();

			line.Begin();
			for (int j = 0; j < num; j++)
			{
				Vector3 p1 = boundingSet[j];
				Vector3 p2;
				// The last point connects back to the first, closing the ring.
				if (j < num-1)
					p2 = boundingSet[j+1];
				else
					p2 = boundingSet[0];

				DrawLineFrom2PointsCliping(line, innerConeColor, this.graphicWindow, p1, p2, combinedMatrice);
			}

			for (int i = 0; i < num; i++)
			{
				DrawLineFrom2PointsCliping(line, outerConeColor, this.graphicWindow, base_point, boundingSet[i], combinedMatrice);
			}

			line.End();
		}
	}

    /// <summary>
    /// Draws the range as a dashed red line from the light origin along local +X, then a solid X
    /// marker at its end if that point is in the view frustum. It uses line directly, so
    /// DrawBonesAndGismos must already have fetched it for this device.
    /// </summary>
    public void DrawRangeLine()
    {
        float range = this.range;
        
        // meshes always clear the z buffer after they are rendered, because if more than two meshes are overlapped each other, the first mesh has a position error. So before drawing any gismo, z-buffer should be cleared
        graphicWindow.ClearZBuffer();
        Matrix combinedMatrice;

        if (explosionSize != 0)
            combinedMatrice = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix * Matrix.Invert(this.ObjectMatrix) * explodeMatrice * this.ObjectMatrix;
        else
            combinedMatrice = ((FrameDerived)frameRoot.FirstChild).CombinedTransformationMatrix;

        // The matrix passes through NormalizeMatrix before drawing, so the line's length comes
        // from range and the unit +X direction.
        combinedMatrice = My3DUtil.NormalizeMatrix(combinedMatrice);

        Vector3 base_point = Vector3.Zero;
        Vector3 target = new Vector3(1, 0, 0);

        Vector3 p1 = base_point;
        Vector3 p2 = base_point + target * range;

        int rangeColor = Color.FromArgb(100, Color.Red).ToArgb();
        line.Pattern = AbstractGraphicWindow.StippleLinePatter;
        line.Begin();
        DrawLineFrom2PointsCliping(line, rangeColor, graphicWindow, p1, p2, combinedMatrice);
        line.End();

        // A pattern of -1 sets every bit, which draws the marker solid after the stippled range
        // line.
        line.Pattern = -1;
        line.Begin();

        // End point goes to world space, then to view space for the frustum test and projection.
        Vector3 p22 = Vector3.TransformCoordinate(p2, combinedMatrice);
        Vector3 p21 = Vector3.TransformCoordinate(p22, graphicWindow.matView);

        bool w2 = Character.IsWithinViewFrustum(p21, graphicWindow, graphicWindow.nearViewPlanePos, graphicWindow.farViewPlanePos);

        int x_size = 4, y_size = 4;
        if (w2)
        {
            Vector3 p21ss = p21;
            p21ss = Vector3.TransformCoordinate(p21ss, graphicWindow.matProj);
            // Projected x and y in [-1, 1] become pixels, with y flipped. For a back buffer 800
            // wide, x = 0 maps to 400 and x = 1 maps to 800.
            Vector2 p2ss = new Vector2(p21ss.X * graphicWindow.CurrentPresentTarget.backBufferWidth / 2 + graphicWindow.CurrentPresentTarget.backBufferWidth / 2, -p21ss.Y * graphicWindow.CurrentPresentTarget.backBufferHeight / 2 + graphicWindow.CurrentPresentTarget.backBufferHeight / 2);

            // Four segments, each from the end point to one corner 4 pixels away diagonally, form
            // an X 8 pixels across.
            Vector2[] vertexs = new Vector2[8];

            vertexs[0] = p2ss;
            vertexs[1] = new Vector2(p2ss.X - x_size, p2ss.Y - y_size);
            vertexs[2] = p2ss;
            vertexs[3] = new Vector2(p2ss.X + x_size, p2ss.Y - y_size);
            vertexs[4] = p2ss;
            vertexs[5] = new Vector2(p2ss.X + x_size, p2ss.Y + y_size);
            vertexs[6] = p2ss;
            vertexs[7] = new Vector2(p2ss.X - x_size, p2ss.Y + y_size);

            line.Draw(vertexs, new Color4(rangeColor));
        }

        line.End();
    }

    /// <summary>
    /// Non-root bones are drawn 50 long, matching the 50-unit outline; the root is drawn 20 long.
    /// </summary>
    protected override float SetBoneLength(FrameDerived frame, float boneLength, float boneWidth) {
		if (frame != frameRoot)
			return (float)50;
		else
			return (float)20;
	}

	/// <summary>
	/// The root bone is drawn at double width, other bones at the given width.
	/// </summary>
	protected override float SetBoneWidth(FrameDerived frame, float boneWidth){
		if (frame != frameRoot)
			return boneWidth;
		else
			return (float)(boneWidth * 2);
	}

	/// <summary>
	/// Every frame counts as a bone frame, including Bone_Second with its empty mesh container.
	/// </summary>
	protected override void CheckIfFrameIsBoneFrame(FrameDerived frame) {
		frame.isBoneFrame = true;
	}

	protected override void RenderBegin() {
	}

	/// <summary>
	/// Resets the light slot only when this character was controlling a valid index, so removing
	/// the character turns that light's settings back.
	/// </summary>
	public override void OnRemovedFromGraphicWindow()
	{
		if (boneAction != null)
		{
			LightCharacterAnimation lightBoneAction = (LightCharacterAnimation)boneAction;

			if (lightBoneAction.lightControlEnabled && lightBoneAction.lightIndex >= 0 && lightBoneAction.lightIndex < graphicWindow.NumLights)
				graphicWindow.lights[lightBoneAction.lightIndex].Reset();
		}
	}

	/// <summary>
	/// Bone action for lights. It records which graphic-window light slot to drive (default 2),
	/// whether to drive it, and the light type (default Spot). Its additionalAction is a
	/// LightAction that holds the LightActionStep keyframes.
	/// </summary>
	public class LightCharacterAnimation: BoneAction
	{
		public int lightIndex                                                       = 2;
		public bool lightControlEnabled                                             = true;
		public LightType lightType                                                 = LightType.Spot;

		public LightCharacterAnimation(Character character, BoneAction.Type type, float scale)
			: base(character, type, scale)
		{ 
			// Every instance owns a fresh LightAction, so steps are never shared between actions
			// through this constructor.
			additionalAction = new LightAction(this); 
		}

		public override BoneAction CreateNewInstance()
		{
			return new LightCharacterAnimation(character, type, scale);
		}

		protected override void TransplantCommonProperties(BoneAction sourceAction, BoneAction targetAction, bool changeDefaultData) {
			// The slot, enable flag and type are copied only when changeDefaultData is set; the
			// base transplant runs in both cases.
			if (changeDefaultData) {
				((LightCharacterAnimation)targetAction).lightIndex = ((LightCharacterAnimation)sourceAction).lightIndex;
				((LightCharacterAnimation)targetAction).lightControlEnabled = ((LightCharacterAnimation)sourceAction).lightControlEnabled;
				((LightCharacterAnimation)targetAction).lightType = ((LightCharacterAnimation)sourceAction).lightType;
			}

			base.TransplantCommonProperties(sourceAction, targetAction, changeDefaultData);
		}

		public override BoneAction Clone() {
			return (LightCharacterAnimation) base.Clone();
		}

		public override void Transplant(BoneAction boneAction, bool changeDefaultData) {
			base.Transplant(boneAction, changeDefaultData);
			LightCharacterAnimation action = (LightCharacterAnimation) boneAction;
		}

		public override BoneAction Clone(Character character, BaseSoundManager soundManager) {
			return (LightCharacterAnimation) base.Clone(character, soundManager);
		}


	}

	public class LightAction : AdditionalAction {
		public LightAction(BoneAction action) : base(action) { }
	}

	/// <summary>
	/// One keyframe of light settings, blended by UpdateLight(float) and serialized through the
	/// StepTable row layout.
	/// </summary>
	public class LightActionStep : BaseStep {
		public Color diffuse;
		public Color ambient;
		public Color specular;
		public float attenuation0 = 0;
		public float attenuation1;
		public float attenuation2;
		public float falloff;
		public float innerConeAngle;
		public float outerConeAngle;
		public float range;

		/// <summary>
		/// Copies the step and moves the copy to the given time reading.
		/// </summary>
		public override BasicStep Clone(int timeScaleReading) {
			BasicStep step = Clone();
			step.timeScaleReading = timeScaleReading;
			return step;
		}

		public override BasicStep Clone() {
			LightActionStep step = new LightActionStep();
			// The result of Clone(step) is cast back to LightActionStep, so it must return that
			// type. The light fields are copied after it.
			step = (LightActionStep) Clone(step);

			step.diffuse = diffuse;
			step.ambient = ambient;
			step.specular = specular;
			step.attenuation0 = attenuation0;
			step.attenuation1 = attenuation1;
			step.attenuation2 = attenuation2;
			step.falloff = falloff;
			step.innerConeAngle = innerConeAngle;
			step.outerConeAngle = outerConeAngle;
			step.range = range;
		    
			return step;
		}

		/// <summary>
		/// Copies the step and attaches the copy to parent, without adding it to that container's
		/// steps.
		/// </summary>
		public override BasicStep Clone(BaseStepContainer parent) {
			BasicStep step = Clone();
			step.parent = parent;
			return step;
		}
    }
}
}
