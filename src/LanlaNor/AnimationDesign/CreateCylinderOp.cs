/*
 * Builds cylinders and tapered cylinders interactively, keeping the live parameters in the
 * cylinder parameter control that most properties here read or write. The mouse handlers run a
 * staged drag: press and drag a radius, release and move to set a signed height, press and drag
 * the far radius, then release. CreateComponent turns the control values, or the drag overrides,
 * into a mesh through CreateComponentStatic. That build also refills the static side polygon lists
 * that later drive hover, side picking and SetSizeCore resizing. While an object exists, a plain
 * left drag instead steps segment counts or sizes through a cue that Update consumes.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Data;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public class CreateCylinderOp:CreateBasicObjectOp
	{
		/// <summary>
		/// Drag-time size overrides. When they are non-null, CreateComponent uses them in place of
		/// the control values. The mouse handlers create them during the radius and height stages.
		/// They are reset to null when the fourth stage ends and in ClearInternalInfo, after which
		/// the control values rule again.
		/// </summary>
		ReferenceFloat refRadius1;
		ReferenceFloat refRadius2;
		/// <summary>
		/// Signed height from the third drag stage. Its sign tells which side of the start plane
		/// the cylinder grows toward. CreateComponent and the length control take its absolute
		/// value, while placement lifts the object by half of the signed value.
		/// </summary>
		ReferenceFloat refHeight;

		/// <summary>
		/// Inverted mapping: a checked checkbox means Organic is false. The setter writes the
		/// negation, so a get followed by a set round-trips, and saved settings store the property
		/// value rather than the raw checkbox state.
		/// </summary>
		protected override bool Organic
		{
			get
			{
				return !(modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxOrganic.Checked);
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxOrganic.Checked = !value;
			}
		}

		protected override bool UsingSnapPtNormal
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.cylinderParamControl.UsingSnapNormal;
			}
		}

		/// <summary>
		/// When true, OnMouseDown skips first-point detection, and the drag stages rebuild through
		/// OnObjectParamValueChanged instead of calling CreateTheObject.
		/// </summary>
		protected override bool DropToCreate
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.cylinderParamControl.DropToCreate;
			}
		}

		/// <summary>
		/// Quad-cap toggle backed by the checkbox. Ctrl+Alt+RMB flips it, and its CheckedChanged
		/// handler triggers a rebuild. CreateComponent honours it only when the slice count is
		/// even.
		/// </summary>
		bool QuadCap
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxQuadCap.Checked;
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxQuadCap.Checked = value;
			}
		}

		/// <summary>
		/// Segment count of the locked axis at the start of the drag. The value -1 marks that no
		/// direction has been locked yet in the current left-button drag.
		/// </summary>
		private int segsBeforeChange = -1;

		/// <summary>
		/// Default snapshot taken by SavePrimitiveSettingsAsDefault, together with the scene volume
		/// scale at that moment. LoadDefaultPrimitiveSettings multiplies each size by current scale
		/// over defaultSceneScale, so a default radius of 2 captured at scale 1 comes back as 8 at
		/// scale 4.
		/// </summary>
		float defaultSceneScale;
		float defaultRadius1;
		float defaultRadius2;
		float defaultLength;
		int defaultSliceSegs;
		int defaultStackSegs;
		int defaultCapSegs;
		/// <summary>
		/// True when the object came into being during the height drag. SetObjectMatrix then
		/// rebuilds its matrix from FacingMatrix and dragMatrix; otherwise it starts from
		/// objectOriginalCreationMatrix.
		/// </summary>
		bool objectCreatedByDraggedOut;
		/// <summary>
		/// Flip state that SetObjectMatrix applies by negating the second and third matrix rows. It
		/// is cleared in Begin and ClearInternalInfo and carried in the undo data.
		/// </summary>
		bool objectMatrixFlipped;

		/// <summary>
		/// Which segment count (0, 1 or 2, as passed to GetSegments and SetSegments) the current
		/// segment drag changes. It is chosen once per drag, when the direction locks.
		/// </summary>
		int segAxis_Div;
		/// <summary>
		/// Set once the segment drag has moved more than 16 pixels from its reference point. Until
		/// then moves only measure; afterwards the axis choices stay fixed until the next press.
		/// </summary>
		bool VHChangingDirSet;
		/// <summary>
		/// True when the locking move was mostly vertical. After the lock only the vertical delta
		/// counts (upward positive); otherwise only the horizontal delta counts.
		/// </summary>
		bool isSizeDir;
		/// <summary>
		/// Cursor positions saved on a segment-mode press. mouseDownPtPrev is the moving reference
		/// that deltas are measured against, and cursorPrevPt is where the cursor is warped back to
		/// on every move.
		/// </summary>
		Point mouseDownPtFixed;
		Point mouseDownPt;
		Point mouseDownPtPrev;
		Point cursorPrevPt;
		/// <summary>
		/// Latches once the fourth-stage drag exceeds ModelDesigner.MinMouseMoveExtrusionThreshold
		/// on either axis, so later small moves keep updating the far radius. It is reset on each
		/// press and in ClearInternalInfo.
		/// </summary>
		bool thresholdPased;

		public override bool TabControlFocused
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.cylinderParamControl.TabControlFocused;
			}
		}

		/// <summary>
		/// Wires the parameter control to this operation: creation requests, parameter changes,
		/// quad-cap toggles, reset clicks and facing changes all route here.
		/// </summary>
		public CreateCylinderOp(ModelDesigner modelDesigner)
			: base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxCylinder, modelDesigner.mainForm.bodyModControl.cylinderParamControl)
		{
			gbxSettings = modelDesigner.mainForm.bodyModControl.cylinderParamControl.gbxParams;
			objectName = "Cylinder";

			modelDesigner.mainForm.bodyModControl.cylinderParamControl.create += CreateObject;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.onObjectParamValueChanged += OnObjectParamValueChanged;

			modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxQuadCap.CheckedChanged += cbxQuadCap_CheckedChanged;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxReset.Click += cbxReset_Click;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.onFacingOptionChanged += OnFacingOptionChanged;

			// The three numeric pairs get this operation as their primitive creator.
			// OnValueChanged below matches its sender against exactly these pairs to decide
			// whether an edit is redirected into side resizing.
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.primitiveCreator = this;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.primitiveCreator = this;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.primitiveCreator = this;

			// Captures the control's initial sizes and the current volume scale as defaults.
			// Without this call defaultSceneScale stays 0, and LoadDefaultPrimitiveSettings would
			// divide by it.
			SavePrimitiveSettingsAsDefault();
		}

		/// <summary>
		/// Each entry is a "label&lt;&gt;shortcut" pair. The segment and size hints appear only in
		/// the post-creation editing state, with an object and no pending drag point, which is the
		/// same state in which OnMouseDown enters segment mode.
		/// </summary>
		public override ArrayList GetOperationCueStrs()
		{
			ArrayList strs = new ArrayList();
			SetCommonOperationCueStrs(strs);
			strs.Add("Toggle quad<>Ctrl+Alt+RMB");

			if (CreatedCharacter != null && dragStartPt == null && dragSecondPt == null && dragThirdPt == null && dragFourthPt == null)
			{
				if (this.IsInSizeSettingMode)
				{
					// The single-radius hint is limited to the cap sides, since SetSizeCore lets
					// Alt restrict a radius change to the selected end only for top and bottom
					// selections.
					if (topSideSelected || bottomSideSelected)
					{
						strs.Add("Single Radius<>Alt+C");
					}
				}
				strs.Add("Segment<>LMB-Drag");
				strs.Add("Size<>Ctrl+LMB-Drag");
			}

			if (strs != null)
			{
				strs.Add("Disable snapping<>Space Ctrl+Space");
			}
			return strs;
		}

		/// <summary>
		/// Builds a cylinder from explicit values without disturbing the user's settings. It
		/// stashes the current object, the placement flags and the control values, and forces
		/// creation at the origin. It then pushes the arguments into the controls that
		/// CreateComponent reads, creates the object, and restores everything.
		/// </summary>
		public void Create(float Radius1, float Radius2, float Length, int SliceSegs, int StackSegs, int CapSegs, bool QuadCap)
		{
			// createdCharacter is cleared so the build starts with no current object. It is
			// restored last, after the controls, so change handlers fired by the restoring
			// assignments still see no current object.
			CharacterHolder createdCharacterBefore = createdCharacter;
			createdCharacter = null;
			bool createInOrigin_saved = createInOrigin;
			bool createInSelectedObjectsWorldBoundingBox_saved = createInSelectedObjectsWorldBoundingBox;
			bool createInSelectedObjectsBoundingBox_saved = createInSelectedObjectsBoundingBox;
			bool createInSelectedSubobjctsBoundingBox_saved = createInSelectedSubobjctsBoundingBox;
			// Origin placement is forced and the three bounding-box modes are switched off, so no
			// selection-based placement applies during this call.
			createInOrigin = true;
			createInSelectedObjectsWorldBoundingBox = false;
			createInSelectedObjectsBoundingBox = false;
			createInSelectedSubobjctsBoundingBox = false;

			// The current control values are saved so the user's panel settings survive the call.
			float originalRadius1 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value;
			float originalRadius2 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value;
			float originalLength = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value;
			int originalSliceSegs = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairSlice.GetValue());
			int originalStackSegs = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairStack.GetValue());
			int originalCapSegs = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairCap.GetValue());
			bool originalQuadCap = modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxQuadCap.Checked;

			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value = Radius1;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value = Radius2;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value = Length;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairSlice.SetValue(SliceSegs);
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairStack.SetValue(StackSegs);
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairCap.SetValue(CapSegs);
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxQuadCap.Checked = QuadCap;

			CreateObject_Params();

			// Restores the controls in the same field order. The checkbox assignment can raise
			// CheckedChanged, which calls OnObjectParamValueChanged while createdCharacter is
			// still null, so that handler's matrix and screen-rect steps are skipped.
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value = originalRadius1;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value = originalRadius2;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value = originalLength;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairSlice.SetValue(originalSliceSegs);
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairStack.SetValue(originalStackSegs);
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairCap.SetValue(originalCapSegs);
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxQuadCap.Checked = originalQuadCap;

			createInOrigin = createInOrigin_saved;
			createInSelectedObjectsWorldBoundingBox = createInSelectedObjectsWorldBoundingBox_saved;
			createInSelectedObjectsBoundingBox = createInSelectedObjectsBoundingBox_saved;
			createInSelectedSubobjctsBoundingBox = createInSelectedSubobjctsBoundingBox_saved;
			createdCharacter = createdCharacterBefore;
		}

		/// <summary>
		/// Records the current panel values as a reusable tool. Its argument string lists radius1,
		/// radius2, length, slice, stack and cap segments and the quad-cap flag, in the same order
		/// as Create's parameters.
		/// </summary>
		public override void CreateCompositeToolFromSettings()
		{
			string name = "Create Cylinder";
			string group = modelDesigner.shortCutToolManager.objectToolGroupName;
			string metaOpName = "P_Create Cylinder";
			ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType metaArgType = ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType.Object;
			float originalRadius1 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value;
			float originalRadius2 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value;
			float originalLength = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value;
			int originalSliceSegs = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairSlice.GetValue());
			int originalStackSegs = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairStack.GetValue());
			int originalCapSegs = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairCap.GetValue());
			bool originalQuadCap = modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxQuadCap.Checked;
			// Sizes use four decimals in the current culture, segments are plain integers, and the
			// flag is "True" or "False". Radii 1 and 0.5, length 2, segments 16/1/1 and no quad
			// cap give "1.0000; 0.5000; 2.0000; 16; 1; 1; False".
			string argStr = originalRadius1.ToString("f4") + "; " + originalRadius2.ToString("f4") + "; " + originalLength.ToString("f4") + "; " + originalSliceSegs.ToString() + "; " +
															 originalStackSegs.ToString() + "; " + originalCapSegs.ToString() + "; " + originalQuadCap.ToString();
			modelDesigner.AddNewCompositeTool(name, group, metaOpName, argStr, metaArgType);
		}

		public override void OnPreferenceCustomized()
		{
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.OnPreferenceCustomized();
		}

		/// <summary>
		/// These four placement flags live in the parameter control. Create saves and overrides
		/// them, and CreateObject reads them to decide whether to size the object from the
		/// selection.
		/// </summary>
		bool createInOrigin
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.cylinderParamControl.createInOrigin;
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.cylinderParamControl.createInOrigin = value;
			}
		}

		bool createInSelectedObjectsWorldBoundingBox
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.cylinderParamControl.createInSelectedObjectsWorldBoundingBox;
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.cylinderParamControl.createInSelectedObjectsWorldBoundingBox = value;
			}
		}

		bool createInSelectedObjectsBoundingBox
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.cylinderParamControl.createInSelectedObjectsBoundingBox;
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.cylinderParamControl.createInSelectedObjectsBoundingBox = value;
			}
		}

		bool createInSelectedSubobjctsBoundingBox
		{
			get
			{
				return modelDesigner.mainForm.bodyModControl.cylinderParamControl.createInSelectedSubobjctsBoundingBox;
			}
			set
			{
				modelDesigner.mainForm.bodyModControl.cylinderParamControl.createInSelectedSubobjctsBoundingBox = value;
			}
		}

		/// <summary>
		/// Sizes and places a new object from the current selection when one of the bounding-box
		/// modes is on; otherwise it defers to the base creation path.
		/// </summary>
		public override void CreateObject()
		{
			ReferenceMatrix objectSpacematrix = null;

			float newRadius1 = 0f;
			float newRadius2 = 0f;
			float newHeight = 0f;

			// Selection-space sizing applies only while this operation is active and before an
			// object exists.
			if (modelDesigner.currentOperation == this && createdCharacter == null)
			{
				if (createInSelectedObjectsBoundingBox || createInSelectedSubobjctsBoundingBox || createInSelectedObjectsWorldBoundingBox)
				{
					GetSelectionSpaceInfo(modelDesigner, createInSelectedObjectsWorldBoundingBox, createInSelectedObjectsBoundingBox, createInSelectedSubobjctsBoundingBox, out newRadius1, out newRadius2, out newHeight, out objectSpacematrix);
				}
			}

			if (objectSpacematrix != null)
			{
				// With every dimension zero the controls keep their values. Otherwise each missing
				// dimension is filled from the others: radius1 0, radius2 3 and height 1 give
				// radius1 3 and radius2 3, with height left at 1.
				if (newRadius1 > 0 || newRadius2 > 0 || newHeight > 0)
				{
					if (newRadius1 == 0)
					{
						newRadius1 = Math.Max(newRadius2, newHeight);
					}
					if (newRadius2 == 0)
					{
						newRadius2 = Math.Max(newRadius1, newHeight);
					}
					if (newHeight == 0)
					{
						newHeight = Math.Max(newRadius1, newRadius2);
					}

					modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value = Math.Max(newRadius1, newHeight);
					modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value = Math.Max(newRadius1, newHeight);
					modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value = newRadius2;
				}
				// The object is built at the default placement. Its base matrix is then replaced
				// by the selection's space and recorded as the original creation matrix that
				// SetObjectMatrix and facing start from.
				CreateTheObject(true);
				if (createdCharacter != null)
				{
					createdCharacter.CharacterObject.BaseMatrix = objectSpacematrix.matrix;
					objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;
					SetFacing(createdCharacter);
				}
			}
			else
			{
				base.CreateObject();
			}
		}

		protected override void OnCharacterCreated()
		{
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.OnCharacterCreated();
		}

		protected override void OnToolBegin()
		{
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.OnToolBegin();
		}

		protected override int FacingAxis
		{
			get
			{
				return base.FacingAxis;
			}
			// The control's facing option boxes are updated before the base setter runs, so the
			// panel matches the value the base stores.
			set
			{
				modelDesigner.mainForm.bodyModControl.cylinderParamControl.SetFacingOptionsCheckState(value);
				base.FacingAxis = value;
			}
		}

		public override void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
		{
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.OnVolumeScaleChanged(volumeScalePrev, volumeScaleCurrent);
		}

		/// <summary>
		/// Writes one row to a "CylinderCreationSettings" table. The row holds the stored defaults,
		/// the current panel values, the volume scale those values belong to, and the quad-cap,
		/// organic and facing options.
		/// </summary>
		public override void SavePrimitiveSettings(DataSet ds)
		{
			try
			{
				DataTable table = new DataTable("CylinderCreationSettings");
				// DataSet throws if a table with this name is already present. The catch swallows
				// the exception, showing it only in debug mode, so nothing of this class is saved
				// but the base settings still are.
				ds.Tables.Add(table);
				table.Columns.Add(new DataColumn("defaultSceneScale", typeof(float)));
				table.Columns.Add(new DataColumn("defaultRadius1", typeof(float)));
				table.Columns.Add(new DataColumn("defaultRadius2", typeof(float)));
				table.Columns.Add(new DataColumn("defaultLength", typeof(float)));
				table.Columns.Add(new DataColumn("defaultSliceSegs", typeof(int)));
				table.Columns.Add(new DataColumn("defaultStackSegs", typeof(int)));
				table.Columns.Add(new DataColumn("defaultCapSegs", typeof(int)));

				table.Columns.Add(new DataColumn("scenScale", typeof(float)));
				table.Columns.Add(new DataColumn("Radius1", typeof(float)));
				table.Columns.Add(new DataColumn("Radius2", typeof(float)));
				table.Columns.Add(new DataColumn("Length", typeof(float)));
				table.Columns.Add(new DataColumn("SliceSegs", typeof(int)));
				table.Columns.Add(new DataColumn("StackSegs", typeof(int)));
				table.Columns.Add(new DataColumn("CapSegs", typeof(int)));

				table.Columns.Add(new DataColumn("QuadCap", typeof(bool)));
				table.Columns.Add(new DataColumn("Organic", typeof(bool)));
				table.Columns.Add(new DataColumn("FacingAxis", typeof(int)));

				DataRow row = table.NewRow();
				table.Rows.Add(row);
				row["defaultSceneScale"] = defaultSceneScale;
				row["defaultRadius1"] = defaultRadius1;
				row["defaultRadius2"] = defaultRadius2;
				row["defaultLength"] = defaultLength;
				row["defaultSliceSegs"] = defaultSliceSegs;
				row["defaultStackSegs"] = defaultStackSegs;
				row["defaultCapSegs"] = defaultCapSegs;

				// The volume scale is saved with the sizes so LoadPrimitiveSettings can rescale
				// them to whatever scale is current when they are read back.
				row["scenScale"] = graphicWindow.volumeScale;
				row["Radius1"] = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value;
				row["Radius2"] = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value;
				row["Length"] = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value;
				row["SliceSegs"] = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairSlice.GetValue());
				row["StackSegs"] = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairStack.GetValue());
				row["CapSegs"] = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairCap.GetValue());
				row["QuadCap"] = modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxQuadCap.Checked;
				row["Organic"] = this.Organic;
				row["FacingAxis"] = this.FacingAxis;
			}
			catch (Exception e)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					System.Windows.Forms.MessageBox.Show(e.ToString());
				}
			}
			// Runs even after a failure above.
			base.SavePrimitiveSettings(ds);

		}

		/// <summary>
		/// Reads back what SavePrimitiveSettings wrote. A missing table leaves everything
		/// unchanged. A table without rows, or with unexpected value types, throws inside the try
		/// and is swallowed, leaving any fields already read in place.
		/// </summary>
		public override void LoadPrimitiveSettings(DataSet ds)
		{
			try
			{
				DataTable table = ds.Tables["CylinderCreationSettings"];
				if (table != null)
				{
					// Only the first row is used.
					DataRow row = table.Rows[0];
					defaultSceneScale = (float)row["defaultSceneScale"];
					defaultRadius1 = (float)row["defaultRadius1"];
					defaultRadius2 = (float)row["defaultRadius2"];
					defaultLength = (float)row["defaultLength"];
					defaultSliceSegs = (int)row["defaultSliceSegs"];
					defaultStackSegs = (int)row["defaultStackSegs"];
					defaultCapSegs = (int)row["defaultCapSegs"];

					// Current sizes are rescaled by current scale over saved scale, so a radius of
					// 2 saved at scale 1 loads as 1 at scale 0.5. A non-positive saved scale skips
					// sizes, segments and quad cap, which also avoids dividing by it.
					float scenScale = (float)row["scenScale"];
					if (scenScale > 0)
					{
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value = ((float)row["Radius1"]) * graphicWindow.volumeScale / scenScale;
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value = ((float)row["Radius2"]) * graphicWindow.volumeScale / scenScale;
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value = ((float)row["Length"]) * graphicWindow.volumeScale / scenScale;
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairSlice.SetValue((int)row["SliceSegs"]);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairStack.SetValue((int)row["StackSegs"]);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairCap.SetValue((int)row["CapSegs"]);

						// The column checks let tables lacking these optional columns still load
						// the rest. The default fields need no rescaling here because they keep
						// their own defaultSceneScale.
						if (table.Columns["QuadCap"] != null)
						{
							modelDesigner.mainForm.bodyModControl.cylinderParamControl.cbxQuadCap.Checked = (bool)row["QuadCap"];
						}
					}

					if (table.Columns["Organic"] != null)
					{
						this.Organic = (bool)row["Organic"];
					}
					if (table.Columns["FacingAxis"] != null)
					{
						this.FacingAxis = (int)row["FacingAxis"];
					}
				}
			}
			catch (Exception e)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					System.Windows.Forms.MessageBox.Show(e.ToString());
				}
			}
			base.LoadPrimitiveSettings(ds);
		}

		/// <summary>
		/// Only sizes and segment counts become defaults, along with the scale they were measured
		/// at. Quad cap, organic and facing are not part of this snapshot.
		/// </summary>
		public override void SavePrimitiveSettingsAsDefault()
		{
			defaultSceneScale = graphicWindow.volumeScale;
			defaultRadius1 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value;
			defaultRadius2 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value;
			defaultLength = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value;
			defaultSliceSegs = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairSlice.GetValue());
			defaultStackSegs = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairStack.GetValue());
			defaultCapSegs = (int)(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairCap.GetValue());
			base.SavePrimitiveSettingsAsDefault();
		}

		public override void LoadDefaultPrimitiveSettings()
		{
			// Each default size is rescaled by current scale over captured scale, so defaults keep
			// their size relative to the scene.
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value = defaultRadius1 * graphicWindow.volumeScale / defaultSceneScale;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value = defaultRadius2 * graphicWindow.volumeScale / defaultSceneScale;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value = defaultLength * graphicWindow.volumeScale / defaultSceneScale;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairSlice.SetValue(defaultSliceSegs, false);
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairStack.SetValue(defaultStackSegs, false);
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCtrlPairCap.SetValue(defaultCapSegs, false);

			base.LoadDefaultPrimitiveSettings();
		}

		/// <summary>
		/// Per-key snapshot created by RetrieveUndoRedoExtraData and restored by
		/// ApplyUndoRedoExtraData. Its sizes come from the last built cylinder, not from the panel.
		/// </summary>
		class UndorRedoExtraData
		{
			public bool objectMatrixFlipped;
			public int SegsSlice;
			public int SegsCap;
			public int SegsStack;
			public float height;
			public float radius1;
			public float radius2;
		}

		protected override void IncreaseSeg1(int val)
		{

		}

		protected override void IncreaseSeg2(int val)
		{

		}

		protected override void IncreaseSeg3(int val)
		{

		}

		/// <summary>
		/// Both creation flags start false for each session, so SetObjectMatrix takes the
		/// creation-matrix path unless the height drag creates the object.
		/// </summary>
		public override void Begin()
		{
			objectCreatedByDraggedOut = false;
			objectMatrixFlipped = false;
			base.Begin();
		}

		/// <summary>
		/// Internal drag and side state is cleared before the base clears its own creation info.
		/// </summary>
		protected override void ClearCreationInfo()
		{
			ClearInternalInfo();

			base.ClearCreationInfo();
		}

		/// <summary>
		/// Resets everything tied to one created object. This covers the static side lists, side
		/// selection, highlight, flip and drag-creation flags, mouse capture on the render target,
		/// and the ref size overrides, after which CreateComponent falls back to the control
		/// values.
		/// </summary>
		void ClearInternalInfo()
		{
			// The side lists are static and refilled by each CreateComponentStatic call, so
			// clearing them here empties them for every reader until the next build.
			PolysTop.Clear();
			PolysBottom.Clear();
			PolysLeft.Clear();
			PolysRight.Clear();
			PolysFront.Clear();
			PolysBack.Clear();

			leftSideSelected = false;
			rightSideSelected = false;
			topSideSelected = false;
			bottomSideSelected = false;
			frontSideSelected = false;
			backSideSelected = false;

			highlightedPoly = null;

			objectCreatedByDraggedOut = false;
			objectMatrixFlipped = false;

			// Releases any mouse capture held by the render target.
			graphicWindow.selectedPresentTarget.renderTarget.Capture = false;

			refRadius1 = null;
			refRadius2 = null;
			refHeight = null;
			thresholdPased = false;
		}

		public override void Exit()
		{
			ClearInternalInfo();
			base.Exit();
		}

		bool canSelectSidePolys
		{
			get
			{
				return (this.createdCharacter != null);
			}
		}

		Polygon highlightedPolyInternal;// internal highligthed polygon, not taking consideration of whether the linked object is currently assigned as createdCharacter
		/// <summary>
		/// Filters the stored highlight. It is returned only while it belongs to the first
		/// component of the current createdCharacter, so a polygon left over from another object or
		/// component reads as null.
		/// </summary>
		Polygon highlightedPoly// reflecting the readlity
		{
			get
			{
				if (createdCharacter != null && highlightedPolyInternal != null && highlightedPolyInternal.component.characterHolder == createdCharacter && highlightedPolyInternal.component == createdCharacter.components[0])
				{
					return highlightedPolyInternal;
				}
				else
				{
					return null;
				}
			}
			set
			{
				this.highlightedPolyInternal = value;
			}
		}

		/// <summary>
		/// While an object exists, draws the hover highlight, then draws the object's first
		/// component again with the polygon selection material, alpha blended and unlit.
		/// </summary>
		public override void RenderOneHalf()
		{
			if (canSelectSidePolys)
			{
				if (highlightedPoly != null && highlightedPoly != null)
				{
					modelDesigner.streamLineEngine.RenderPolygon(highlightedPoly, false, false);
				}

				Device device = graphicWindow.device;

				// Cull mode and lighting are saved and restored around the overlay. Alpha blending
				// is switched off afterwards rather than restored to its prior state.
				Cull oldCulling = (Cull)device.GetRenderState(RenderState.CullMode);
				bool oldLighting = device.GetRenderState(RenderState.Lighting) != 0;
				device.SetRenderState(RenderState.Lighting, false);
				device.SetRenderState(RenderState.AlphaBlendEnable, true);
				device.SetRenderState<Blend>(RenderState.SourceBlend, Blend.SourceAlpha);
				device.SetRenderState<Blend>(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
				device.VertexFormat = LanlaNor.CustomVertex.PositionColored.Format;
				device.SetTexture(0, null);
				device.Material = Component.polygonSelectionMaterial;
				((Component)createdCharacter.components[0]).RenderPolygons();
				device.SetRenderState(RenderState.Lighting, oldLighting);
				device.SetRenderState(RenderState.AlphaBlendEnable, false);
				device.SetRenderState<Cull>(RenderState.CullMode, oldCulling);
			}
			base.RenderOneHalf();
		}

		/// <summary>
		/// During the radius stage, before the object exists, outlines the circle being dragged.
		/// </summary>
		public override void RenderTwo()
		{
			if (createdCharacter == null && this.dragStartPt != null && dragSecondPt != null)
			{
				// The Z-buffer is cleared so the outline draws over existing geometry.
				modelDesigner.graphicWindow.ClearZBuffer();
				SlimDX.Direct3D9.Line line = modelDesigner.graphicWindow.line_WD1;
				Vector3 vertexA = dragStartPt.v;
				Vector3 vertexB = dragSecondPt.v;
				// The radius is the distance between the two drag points. The circle lies in the
				// local XZ plane of dragMatrix, centred on its origin.
				float r = (dragSecondPt.v - dragStartPt.v).Length();
				int numSegs = 20;
				// The circle uses 20 segments of 2π/20 ≈ 0.314 radians (18 degrees) each. Angle 0
				// starts on local +Z, following the same sin/cos pattern as the mesh rings.
				float angleIncri = (float)Math.PI * 2 / (float)numSegs;
				for (int i = 0; i < numSegs; i++)
				{
					float angle = i * angleIncri;
					float angle2 = (i + 1) * angleIncri;
					vertexA = new Vector3(r * (float)Math.Sin(angle), 0, r * (float)Math.Cos(angle));
					vertexB = new Vector3(r * (float)Math.Sin(angle2), 0, r * (float)Math.Cos(angle2));
					Character.DrawLineFrom2PointsCliping(line, IndicationColor, graphicWindow, vertexA, vertexB, this.dragMatrix);
				}
			}
			base.RenderTwo();
		}

		/// <summary>
		/// Follows a parameter change: after the base handles it, the side selection is reapplied
		/// to the freshly filled side lists and the hover highlight is dropped.
		/// </summary>
		protected override void OnObjectParamValueChanged()
		{
			base.OnObjectParamValueChanged();
			UpdateSidePolySelection();
			highlightedPoly = null;

			if (createdCharacter != null)
			{
				createdCharacter.updatePolyScrRectRequired = true;
			}

			// SetObjectMatrix runs, but the matrix read beforehand is written back afterwards, so
			// this handler leaves the character's BaseMatrix as it was.
			if (createdCharacter != null)//don't apply dragMatrix at this point
			{
				Matrix objMat = createdCharacter.character.BaseMatrix;
				SetObjectMatrix();
				createdCharacter.character.BaseMatrix = objMat;
			}
		}

		/// <summary>
		/// apply dragMatrix
		/// </summary>
		void SetObjectMatrix()
		{
			// Recomputes the object's base matrix from the current length, facing, drag and flip
			// state.
			if (createdCharacter != null)
			{
				if (this.objectCreatedByDraggedOut)
				{
					// Offsets by half the length along local Y, signed by the height drag, so one
					// end rests on the drag plane and the body extends toward the side dragged to.
					// Length 4 with movementFromdragSecondPt -3 gives (0, -2, 0); a movement of 0
					// leaves the cylinder centred.
					Vector3 offset = new Vector3(0, 0.5f * Math.Sign(movementFromdragSecondPt) * modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value, 0);
					Matrix drgMat = FacingMatrix * dragMatrix;
					// Negating rows two and three reverses local Y and Z together. This is a half
					// turn about local X, so the matrix keeps its handedness.
					if (objectMatrixFlipped)
					{
						drgMat.M21 = -drgMat.M21;
						drgMat.M22 = -drgMat.M22;
						drgMat.M23 = -drgMat.M23;
						drgMat.M31 = -drgMat.M31;
						drgMat.M32 = -drgMat.M32;
						drgMat.M33 = -drgMat.M33;
					}

					// SlimDX multiplies row vectors, so the translation acts in local space before
					// the facing and drag transforms.
					Matrix mat = Matrix.Translation(offset) * drgMat;
					createdCharacter.CharacterObject.BaseMatrix = mat;
				}
				else
				{
					// Starts from the stored creation matrix every time, so repeated flips
					// alternate between two results instead of compounding.
					Matrix mat = objectOriginalCreationMatrix;
					if (objectMatrixFlipped)
					{
						mat.M21 = -mat.M21;
						mat.M22 = -mat.M22;
						mat.M23 = -mat.M23;
						mat.M31 = -mat.M31;
						mat.M32 = -mat.M32;
						mat.M33 = -mat.M33;
					}
					createdCharacter.CharacterObject.BaseMatrix = mat;
					Matrix matBefore = objectOriginalCreationMatrix;
					// The flipped matrix is lent to base.SetFacing as the creation matrix and the
					// original is put back afterwards, so the stored matrix stays unflipped.
					objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;
					base.SetFacing(createdCharacter);
					objectOriginalCreationMatrix = matBefore;
				}
			}
		}

		/// <summary>
		/// Toggles the flip about local X. The undo key is taken before the flag changes.
		/// </summary>
		void FlipObjectMatrix()
		{
			if (createdCharacter != null)
			{
				CreateUndoRedoKey(false);
				objectMatrixFlipped = !objectMatrixFlipped;
				SetObjectMatrix();
				modelDesigner.changeFlags.selectionChanged = true;
			}
		}

		protected override void SetFacing(CharacterHolder character)
		{
			// Applies only in the height stage, with three drag points and no fourth. dragMatrix
			// is rebuilt from the new facing and the initial drag matrix, and the object is lifted
			// by half the signed height so its end stays on the start plane. The result becomes
			// the creation matrix.
			if (createdCharacter != null && dragStartPt != null && dragSecondPt != null && dragThirdPt != null && dragFourthPt == null)
			{
				dragMatrix = FacingMatrix * dragMatrixIni;
				Matrix mat = SlimDX.Matrix.Translation(new Vector3(0, 0.5f * refHeight.f, 0)) * dragMatrix;
				createdCharacter.CharacterObject.BaseMatrix = mat;
				objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;

				return;
			}
			base.SetFacing(character);
		}

		public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
		{
			base.OnAppFormKeyDown(sender, e);
		}

		/// <summary>
		/// Chosen at direction lock: true when Ctrl alone was held, which makes Update change sizes
		/// instead of segment counts.
		/// </summary>
		bool isInSizeMode;
		/// <summary>
		/// Sizes recorded at direction lock for the chosen size axis.
		/// </summary>
		float[] sizeBeforeChange;

		/// <summary>
		/// Set when a drag has changed sizes or segments. Setting it true also clears the
		/// highlight, and OnMouseUp treats a segment-mode press without a change as a side pick.
		/// </summary>
		bool segChangedInternal = false;
		bool segChanged
		{
			get
			{
				return segChangedInternal;
			}
			set
			{
				segChangedInternal = value;
				if (value)
				{
					this.highlightedPoly = null;
				}
			}
		}

		/// <summary>
		/// Consumes at most one pending segment-mode cue per update. The cue is dropped afterwards
		/// even when it changed nothing, so each qualifying mouse move yields one step.
		/// </summary>
		public override void Update()
		{
			SegModeCueInfo cueInfo = segModeCueInfo;
			if (cueInfo != null)
			{
				float subMoveFactor = cueInfo.extrudeScrLength;
				if (isInSizeMode)
				{
					// Converts the cue's screen motion into a world distance, stepped by
					// ComputeIncreaseValue.
					float amt = GetCursorWorldMoveAmount(subMoveFactor, cueInfo.mouseDragX, cueInfo.mouseDragY);
					amt = ComputeIncreaseValue(amt);
					// Axes 0 and 2 are the two radii. Both grow by amt, then the smaller one is
					// rederived from the larger using the difference recorded in OnRecordCreated,
					// so a taper keeps its offset. Radii 3 and 1 (kR1 2) with amt 0.5 become 3.5
					// and 1.5. Equal radii give kR1 = kR2 = 0, so radius1 follows radius2.
					if (segAxis == 0 || segAxis == 2)
					{
						float size0 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.GetSize(0);
						float size0New = Math.Max(0, size0 + amt);
						float size2 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.GetSize(2);
						float size2New = Math.Max(0, size2 + amt);
						if (kR1 > kR2)
						{
							size2New = Math.Max(0, size0New - kR1);
						}
						else
						{
							size0New = Math.Max(0, size2New - kR2);
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.SetSize(0, size0New);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.SetSize(2, size2New);
					}
					else if (segAxis == 1)
					{
						// Axis 1 is the length. It grows by amt, clamped at zero.
						float sizePre = modelDesigner.mainForm.bodyModControl.cylinderParamControl.GetSize(segAxis);
						float sizeNew = Math.Max(0, sizePre + amt);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.SetSize(segAxis, sizeNew);
					}
					segChanged = true;
				}
				else
				{
					// Segment mode steps the count by one per cue, in the direction of the sign of
					// the cue's screen length. Counts of -2 or below are left untouched.
					int seg = modelDesigner.mainForm.bodyModControl.cylinderParamControl.GetSegments(segAxis_Div);
					if (seg > -2)
					{
						if (subMoveFactor > 0)
						{
							seg++;
						}
						else
						{
							seg--;
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.SetSegments(seg, segAxis_Div);
						segChanged = true;
					}
				}
			}
			// Cleared so a cue is never applied twice.
			segModeCueInfo = null;
			base.Update();
		}

		/// <summary>
		/// Press handling chooses between segment-mode editing of an existing object, starting the
		/// fourth drag stage, detecting the first drag point, and the quad-cap toggle.
		/// </summary>
		public override void OnMouseDown(object sender, MouseEventArgs e)
		{
			// Presses outside the viewport are ignored entirely, including the base handler.
			if (!IsCursorWithinViewport(e.X, e.Y))
			{
				return;
			}

			bool ctrl_alt_rightClick = (e.Button == MouseButtons.Right && modelDesigner.mainForm.Key_Ctrl_Down && modelDesigner.mainForm.Key_Alt_Down);

			// Post-creation state: an object exists and no drag stage is pending. A left press
			// here starts segment mode, but the direction is not locked until the cursor moves.
			if (createdCharacter != null && dragStartPt == null && dragSecondPt == null && dragThirdPt == null && dragFourthPt == null && !ctrl_alt_rightClick)
			{
				if (e.Button == MouseButtons.Left)
				{
					isInSegMode = true;
					segsBeforeChange = -1;
					segChanged = false;

					this.VHChangingDirSet = false;
					this.mouseDownPtFixed = new Point(e.X, e.Y);
					this.mouseDownPt = new Point(e.X, e.Y);
					this.mouseDownPtPrev = new Point(e.X, e.Y);
					this.cursorPrevPt = new Point(e.X, e.Y);
					// All four reference points start at the press position.
					InitializeSteppingValues();
				}
			}
			else if (e.Button == MouseButtons.Left)
			{
				this.thresholdPased = false;
				// Three drag points mean the height is already set. This press begins the
				// far-radius stage from the third point with zero accumulated movement.
				if (dragStartPt != null && dragSecondPt != null && dragThirdPt != null)
				{
					dragFourthPt = new ReferenceVector3(dragThirdPt.v);
					dragFourthPtCursorPt = new System.Drawing.Point(e.X, e.Y);
					movementFromdragThirdPt = 0;
				}
				else
				{
					// The first drag point is detected only when nothing exists yet and
					// drop-to-create is off.
					if (createdCharacter == null && !DropToCreate)
					{
						DetectFirstDragePoint(e.X, e.Y);
					}
				}
			}
			else if (dragStartPt != null || createdCharacter != null)
			{
				// Ctrl+Alt+RMB toggles quad cap once a drag has begun or an object exists.
				if (ctrl_alt_rightClick)
				{
					QuadCap = !(QuadCap);
				}
			}

			base.OnMouseDown(sender, e);
		}

		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (!IsCursorWithinViewport(e.X, e.Y))
			{
				return;
			}

			// With no button held, does hover highlighting: finds the polygon under the cursor on
			// the object's first component and keeps it only if it belongs to a side that is not
			// already selected.
			if (e.Button == MouseButtons.None)
			{
				Polygon polyUnderCursor = null;
				if (canSelectSidePolys)
				{
					Component characterComponent = ((Component)createdCharacter.components[0]);
					// The face count is filled lazily. Each polygon contributes its vertex count
					// minus 2 triangles, so 16 quads and 16 triangles give 48. The scene info
					// holder is refreshed afterwards.
					if (characterComponent.numFaces == 0)
					{
						for (int i = 0; i < characterComponent.ar_Polys.Length; i++)
						{
							characterComponent.numFaces += characterComponent.ar_PolyVertexInfos[i].numVertexs_XXX - 2;
						}
						characterComponent.UpdateElementSceneInfoDataHolder();
					}

					ArrayList polys = new ArrayList();

					Edge edge;
					characterComponent.FindUnderScrPtPolys(new Vector2(e.X, e.Y), false, polys, false, true, out edge);

					if (polys.Count > 0)
					{
						// With several hits, the list is sorted with
						// PolygonSortByRayIntersectClass and the last entry is taken.
						if (polys.Count > 1)
						{
							polys.Sort(new PolygonSortByRayIntersectClass(graphicWindow));
						}
						polyUnderCursor = (Polygon)polys[polys.Count - 1];
					}

					// Polygons outside all six side lists cannot be highlighted, for example body
					// faces whose normals fell outside every 45-degree sector during the build.
					if (!PolysTop.Contains(polyUnderCursor) && !PolysBottom.Contains(polyUnderCursor) && !PolysLeft.Contains(polyUnderCursor) && !PolysRight.Contains(polyUnderCursor) && !PolysFront.Contains(polyUnderCursor) && !PolysBack.Contains(polyUnderCursor))
					{
						polyUnderCursor = null;
					}

					// A polygon of the already selected side is not highlighted, so the highlight
					// only offers a different side.
					if (polyUnderCursor != null)
					{
						if (topSideSelected && PolysTop.Contains(polyUnderCursor))
						{
							polyUnderCursor = null;
						}
						else if (bottomSideSelected && PolysBottom.Contains(polyUnderCursor))
						{
							polyUnderCursor = null;
						}
						else if (leftSideSelected && PolysLeft.Contains(polyUnderCursor))
						{
							polyUnderCursor = null;
						}
						else if (rightSideSelected && PolysRight.Contains(polyUnderCursor))
						{
							polyUnderCursor = null;
						}
						else if (frontSideSelected && PolysFront.Contains(polyUnderCursor))
						{
							polyUnderCursor = null;
						}
						else if (backSideSelected && PolysBack.Contains(polyUnderCursor))
						{
							polyUnderCursor = null;
						}
					}
				}
				this.highlightedPoly = polyUnderCursor;
			}

			// Segment-mode dragging. This branch always returns after the base handler, so no
			// drag-stage code below runs while an existing object is being edited.
			if (createdCharacter != null && dragStartPt == null && dragSecondPt == null && dragThirdPt == null && dragFourthPt == null)
			{
				if (isInSegMode && (e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
				{
					int deltaX = e.X - mouseDownPtPrev.X;
					int deltaY = e.Y - mouseDownPtPrev.Y;
					int deltaXo = deltaX;
					int deltaYo = deltaY;
					// The initial change follows the screen-direction preferences in
					// AnimationDesignGraphicWindow. After the lock it is replaced by the
					// dominant-axis delta below.
					float adjustedChange = -deltaY;
					if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
					{
						adjustedChange = -adjustedChange;
					}
					if (AnimationDesignGraphicWindow.cursorLeftRightTransforming || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
					{
						adjustedChange = -deltaX;
						if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
						{
							adjustedChange = -adjustedChange;
						}
					}

					if (!VHChangingDirSet)
					{
						// Nothing is decided until the larger delta exceeds 16 pixels. Below that,
						// a release still counts as a side pick because segChanged stays false.
						int longestDelta = Math.Max(Math.Abs(deltaX), Math.Abs(deltaY));
						if (longestDelta > 16)
						{
							VHChangingDirSet = true;
							isSizeDir = (Math.Abs(deltaY) > Math.Abs(deltaX));
							Vector2 screenVector = new Vector2(deltaX, deltaY);

							// The object's local axes in world space are dotted with the view
							// direction to find which axis points most toward the camera.
							Vector3 wdX = Vector3.TransformNormal(new Vector3(1, 0, 0), createdCharacter.character.baseMatrix);
							Vector3 wdY = Vector3.TransformNormal(new Vector3(0, 1, 0), createdCharacter.character.baseMatrix);
							Vector3 wdZ = Vector3.TransformNormal(new Vector3(0, 0, 1), createdCharacter.character.baseMatrix);


							Vector3 vDir = this.graphicWindow.selectedPresentTarget.vEyeLookAtPt - this.graphicWindow.selectedPresentTarget.vEyePt;
							float a1 = Math.Abs(Vector3.Dot(vDir, wdX));
							float a2 = Math.Abs(Vector3.Dot(vDir, wdY));
							float a3 = Math.Abs(Vector3.Dot(vDir, wdZ));

							// The screen drag vector is turned into a world direction and then
							// into the object's local space; u, v and w are its absolute local
							// components.
							Vector3 moveDirVector3 = Vector3.TransformNormal(graphicWindow.selectedPresentTarget.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(screenVector), Matrix.Invert(createdCharacter.character.baseMatrix));
							float u = Math.Abs(moveDirVector3.X);
							float v = Math.Abs(moveDirVector3.Y);
							float w = Math.Abs(moveDirVector3.Z);

							// segment axis division
							if (a2 > a1 && a2 > a3)
							{
								// When the view looks mostly along local Y, the segment axis is 2
								// regardless of drag direction. Otherwise it is 1 if the drag runs
								// mostly along local Y, and 0 if not.
								segAxis_Div = 2;
							}
							else if (v >= u && v >= w)
							{
								segAxis_Div = 1;
							}
							else
							{
								segAxis_Div = 0;
							}

							// size axis 
							if (u >= v && u >= w)
							{
								// The size axis follows the dominant local drag component, with
								// ties favouring X and then Y. Dragging along the cylinder's
								// length picks 1 (length); dragging sideways picks a radius.
								segAxis = 0;
							}
							else if (v >= u && v >= w)
							{
								segAxis = 1;
							}
							else
							{
								segAxis = 2;
							}
							
							// Equality with Keys.Control means Ctrl alone. Ctrl together with
							// Shift or Alt gives segment mode.
							isInSizeMode = (Control.ModifierKeys == Keys.Control);
							this.sizeBeforeChange = modelDesigner.mainForm.bodyModControl.cylinderParamControl.GetSizes(segAxis);
							segsBeforeChange = modelDesigner.mainForm.bodyModControl.cylinderParamControl.GetSegments(segAxis);

							// The undo key is taken once per drag, at lock time, and confirmed by
							// ConfirmTemporaryUndoRedoKey on release.
							CreateUndoRedoKey(true);
						}
					}
					else
					{
						if (isSizeDir)
						{
							adjustedChange = -deltaY;
						}
						else
						{
							adjustedChange = deltaX;
						}
						// Emits a cue once the change exceeds 1 pixel in size mode or 16 pixels in
						// segment mode, then resets the reference. A 20-pixel rightward drag in
						// segment mode yields one step.
						if (Math.Abs(adjustedChange) > (isInSizeMode ? 1 : 16))
						{
							this.segModeCueInfo = new SegModeCueInfo(adjustedChange, deltaXo, deltaYo);
							mouseDownPtPrev = new Point(e.X, e.Y);
						}
					}

					// The cursor is warped back to the press point on every move, and the
					// reference is shifted by the same amount so deltas keep accumulating.
					// Pressing at (100,100) and moving to (110,95) shifts the reference to
					// (90,105), so a further move to (105,100) reads as 15 right and 5 up.
					Point diff = new Point(cursorPrevPt.X - e.X, cursorPrevPt.Y - e.Y);
					System.Windows.Forms.Cursor.Position = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.PointToScreen(this.cursorPrevPt);
					mouseDownPtPrev.X = mouseDownPtPrev.X + diff.X;
					mouseDownPtPrev.Y = mouseDownPtPrev.Y + diff.Y;
				}
				base.OnMouseMove(sender, e);
				return;
			}

			// Drag-stage handling for building a new object. snapPt stays null except when the
			// height stage snaps.
			ReferenceVector3 snapPt = null;
			if (e.Button == MouseButtons.Left)
			{
				if (this.dragFourthPt != null) // extruding along x
				{
					// Once past the threshold, horizontal movement changes the far radius. Each
					// pixel is worth 2·d·tan(22.5°)/backBufferHeight in world units, d being the
					// view depth of the midpoint between the first two drag points. At depth 10
					// and 800 pixels that is about 0.0104, so 50 pixels add about 0.52.
					if (thresholdPased || (Math.Abs(e.X - dragFourthPtCursorPt.X) > ModelDesigner.MinMouseMoveExtrusionThreshold || Math.Abs(e.Y - dragFourthPtCursorPt.Y) > ModelDesigner.MinMouseMoveExtrusionThreshold))
					{
						thresholdPased = true;
						AbstractGraphicWindow.PresentTarget pt = graphicWindow.selectedPresentTarget;
						Vector3 eyePt = pt.vEyePt;
						Vector3 lookAtPt = pt.vEyeLookAtPt;
						Vector3 viewDir = lookAtPt - eyePt;
						viewDir.Normalize();
						Vector3 toPoly = (0.5f * (dragStartPt.v + dragSecondPt.v)) - pt.vEyePt;
						float distFromCameraZ = Math.Abs(Vector3.Dot(viewDir, toPoly));
						float perspLengthPerScrHeightUnit = 2 * distFromCameraZ * (float)Math.Tan(Geometry.DegreeToRadian(22.5f)) / this.graphicWindow.selectedPresentTarget.backBufferHeight;
						int scrMovement = e.X - dragFourthPtCursorPt.X;
						movementFromdragThirdPt = perspLengthPerScrHeightUnit * scrMovement;

						// The end being changed depends on the height sign. A positive height sets
						// radius2 to radius1 plus the movement; a negative one sets radius1 to
						// radius2 plus it. Both are clamped at zero.
						if (refHeight.f > 0)
						{
							float newRadia2 = Math.Max(0, refRadius1.f + movementFromdragThirdPt);
							refRadius2 = new ReferenceFloat(newRadia2);
							modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value = refRadius2.f;
						}
						else
						{
							float newRadia1 = Math.Max(0, refRadius2.f + movementFromdragThirdPt);
							refRadius1 = new ReferenceFloat(newRadia1);
							modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value = refRadius1.f;
						}

						// Creates the object on the first qualifying move when possible; otherwise
						// rebuilds the existing one.
						if (createdCharacter == null && !DropToCreate)
						{
							CreateTheObject(false);
						}
						else
						{
							OnObjectParamValueChanged();
						}

						// Uses the same placement as the height stage: lifted by half the signed
						// height along dragMatrix's Y.
						if (createdCharacter != null)
						{
							Matrix mat = Matrix.Translation(new Vector3(0, 0.5f * refHeight.f, 0)) * dragMatrix;
							createdCharacter.CharacterObject.BaseMatrix = mat;
							objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;
						}
					}
				}
				else if (this.dragStartPt != null) 
				{
					// Radius stage: the second point sets both radii to its distance from the
					// first, giving a straight cylinder until the fourth stage.
					DetectSecondDragePoint();
					if (dragSecondPt != null) // extruding along z
					{
						ResetFacingAxis();
						Vector3 vEd = (dragSecondPt.v - this.dragStartPt.v);
						float r = vEd.Length();
						refRadius1 = new ReferenceFloat(r);
						refRadius2 = new ReferenceFloat(r);

						modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value = r;
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value = r;
					}
				}
			}
			else if (e.Button == MouseButtons.None)
			{
				// Height stage, entered after the radius-stage release and run while no button is
				// held.
				if (dragThirdPt != null) // extruding along y
				{
					this.SetViewportCaptured();
					AbstractGraphicWindow.PresentTarget pt = graphicWindow.selectedPresentTarget;
					// A snap point, if one is found, gives the height directly.
					ReferenceVector3 snapPt2nd = modelDesigner.GetSnapPoint(false, null, pt.cursorClerk.xCurrent, pt.cursorClerk.yCurrent, false, this.SnapToGridPoint, SnapToGridLine, this.SnapToFace, this.SnapToPolyCenter, this.SnapToEdge, this.SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, null);
					if (snapPt2nd != null)
					{
						snapPt = snapPt2nd;
					}

					// The cylinder axis is dragMatrix's second row, its local Y direction.
					Vector3 dragAxis = new Vector3(dragMatrix.M21, dragMatrix.M22, dragMatrix.M23);

					if (snapPt2nd == null)
					{
						Vector3 rayPt = Vector3.Zero;
						Vector3 rayDir = Vector3.Zero;
						graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(e.X, e.Y, out rayPt, out rayDir);

						float r_1, r_2;
						// Without a snap, the cursor ray is intersected with the axis line, unless
						// the ray lies within 30 degrees of the axis (|cos| ≥ 0.866), where the
						// closest-point solution between nearly parallel lines becomes unstable.
						if (Math.Abs(Vector3.Dot(dragAxis, rayDir)) < (float)Math.Cos(Geometry.DegreeToRadian(30)))
						{

							if (My3DUtil.GetCrossLineIntersectPosition(rayPt, rayPt + rayDir, dragThirdPt.v, dragThirdPt.v + dragAxis, 0, out r_1, out r_2))
							{
								snapPt2nd = new ReferenceVector3(dragThirdPt.v + r_1 * dragAxis);
							}
						}
					}

					// A hit point is taken into dragMatrix space, and its local Y is the signed
					// height.
					if (snapPt2nd != null)
					{
						Vector3 ln2ndHitPt = Vector3.TransformCoordinate(snapPt2nd.v, Matrix.Invert(dragMatrix));
						movementFromdragSecondPt = ln2ndHitPt.Y;
						dragThirdPtCursorPt = new System.Drawing.Point(e.X, e.Y);
					}
					else
					{
						// Otherwise the height changes incrementally from the cursor motion since
						// the last event, scaled by the same per-pixel world length as the fourth
						// stage.
						AbstractGraphicWindow.PresentTarget presentTarget = graphicWindow.selectedPresentTarget;
						Vector3 eyePt = presentTarget.vEyePt;
						Vector3 lookAtPt = presentTarget.vEyeLookAtPt;
						Vector3 viewDir = lookAtPt - eyePt;
						viewDir.Normalize();
						Vector3 toPoly = (0.5f * (dragStartPt.v + dragSecondPt.v)) - presentTarget.vEyePt;
						float distFromCameraZ = Math.Abs(Vector3.Dot(viewDir, toPoly));
						float perspLengthPerScrHeightUnit = 2 * distFromCameraZ * (float)Math.Tan(Geometry.DegreeToRadian(22.5f)) / this.graphicWindow.selectedPresentTarget.backBufferHeight;
						float scrHeightMovement = 0;
						Vector3 upVec = My3DUtil.NormalizeVector3(this.graphicWindow.selectedPresentTarget.vEyeUp);
						Vector3 toTarget = My3DUtil.NormalizeVector3(this.graphicWindow.selectedPresentTarget.vEyePt - this.graphicWindow.vEyeLookAtPt);
						Vector3 rgtVec = My3DUtil.NormalizeVector3(Vector3.Cross(upVec, toTarget));
						Vector3 dirVec = My3DUtil.NormalizeVector3(dragAxis - Vector3.Dot(dragAxis, toTarget) * toTarget);
						scrHeightMovement = e.Y - dragThirdPtCursorPt.Y;
						if (Vector3.Dot(dragAxis, upVec) < 0)
						{
							scrHeightMovement = -scrHeightMovement;
						}
						if (Math.Abs(Vector3.Dot(dirVec, upVec)) < (float)Math.Cos(Geometry.DegreeToRadian(45)))
						{
							scrHeightMovement = e.X - dragThirdPtCursorPt.X;
							if (Vector3.Dot(dragAxis, rgtVec) < 0)
							{
								scrHeightMovement = -scrHeightMovement;
							}
						}
						scrHeightMovement = Vector2.Dot(new Vector2(Vector3.Dot(dirVec, rgtVec), Vector3.Dot(dirVec, upVec)), new Vector2(e.X, e.Y) - new Vector2(dragThirdPtCursorPt.X, dragThirdPtCursorPt.Y));
						dragThirdPtCursorPt = new System.Drawing.Point(e.X, e.Y);
						movementFromdragSecondPt += -perspLengthPerScrHeightUnit * scrHeightMovement;
					}

					// The signed height is kept in refHeight and its magnitude is shown in the
					// length control.
					refHeight = new ReferenceFloat(movementFromdragSecondPt);
					modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value = Math.Abs(refHeight.f);

					// An object that first appears here is marked as dragged out, which makes
					// SetObjectMatrix use dragMatrix later.
					if (createdCharacter == null && !DropToCreate)
					{
						objectCreatedByDraggedOut = true;
						CreateTheObject(false);
					}
					else
					{
						OnObjectParamValueChanged();
					}

					if (createdCharacter != null)
					{
						Matrix mat = Matrix.Translation(new Vector3(0, 0.5f * refHeight.f, 0)) * dragMatrix;
						createdCharacter.CharacterObject.BaseMatrix = mat;
						objectOriginalCreationMatrix = createdCharacter.character.baseMatrix;
					}
				}
			}
			// Overwritten on every move, so it holds a snap only while the height stage finds one.
			refSnapPtSecond = snapPt;

			// Redraws every view when the transform manager asks for it during a drag.
			if (dragStartPt != null && modelDesigner.transformManager.updateAllViewsOnTransforming)
			{
				graphicWindow.UpdateAllViews();
			}

			base.OnMouseMove(sender, e);
		}

		/// <summary>
		/// Release ends segment mode and advances or finishes the drag stages.
		/// </summary>
		public override void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				segModeCueInfo = null;
				// A segment-mode press that changed nothing is a side pick. All sides are cleared
				// and the side containing the hovered polygon is selected, so clicking off the
				// object's sides clears the selection.
				if (isInSegMode && !segChanged)
				{
					topSideSelected = false;
					bottomSideSelected = false;
					leftSideSelected = false;
					rightSideSelected = false;
					frontSideSelected = false;
					backSideSelected = false;

					if (highlightedPoly != null)
					{
						if (PolysTop.Contains(highlightedPoly))
						{
							topSideSelected = true;
						}
						else if (PolysBottom.Contains(highlightedPoly))
						{
							bottomSideSelected = true;
						}
						else if (PolysLeft.Contains(highlightedPoly))
						{
							leftSideSelected = true;
						}
						else if (PolysRight.Contains(highlightedPoly))
						{
							rightSideSelected = true;
						}
						else if (PolysFront.Contains(highlightedPoly))
						{
							frontSideSelected = true;
						}
						else if (PolysBack.Contains(highlightedPoly))
						{
							backSideSelected = true;
						}
					}

					this.UpdateSidePolySelection();
					highlightedPoly = null;
				}
				isInSegMode = false;
				// Commits the undo key created at lock time, if any.
				ConfirmTemporaryUndoRedoKey();
			}

			if (e.Button == MouseButtons.Left)
			{
				// A fourth-stage release finishes creation. Drag points and ref sizes are dropped
				// so later rebuilds read the control values, and the finished object is passed to
				// TidyUpObjectMatrix.
				if (dragStartPt != null && dragSecondPt != null && dragThirdPt != null && dragFourthPt != null)
				{
					dragStartPt = null;
					dragSecondPt = null;
					dragThirdPt = null;
					dragFourthPt = null;
					refRadius1 = null;
					refRadius2 = null;
					refHeight = null;

					TidyUpObjectMatrix(createdCharacter);
				}
				else if (dragStartPt != null && dragSecondPt != null && dragThirdPt == null)
				{
					// A radius-stage release starts the height stage at the rim point with zero
					// movement.
					dragThirdPt = new ReferenceVector3(dragSecondPt.v);
					dragThirdPtCursorPt = new System.Drawing.Point(e.X, e.Y);
					movementFromdragSecondPt = 0;
				}
			}

			base.OnMouseUp(sender, e);
		}

		void cbxQuadCap_CheckedChanged(object sender, EventArgs e)
		{
			OnObjectParamValueChanged();
		}

		/// <summary>
		/// Builds the cylinder mesh with radius1 on the ring at y = -length/2 and radius2 at
		/// +length/2. quadCap means no pole vertices or pole fans. The open ends are then filled by
		/// Util.QuadCap, by a single n-gon when ngonCap is set, or left open when noCap is set.
		/// </summary>
		public static void CreateComponentStatic(ModelDesigner modelDesigner, bool quadCap, bool noCap, bool ngonCap, float radius1, float radius2, float length, int slices, int bodyStacks, int capStacks, out Component component, out ArrayList materials)
		{
			bool debugging = false;
			// These lists are static and are cleared and refilled on every call. The top list
			// receives the polygons at y = -length/2, the bottom list those at +length/2.
			PolysTop.Clear();
			PolysBottom.Clear();
			PolysLeft.Clear();
			PolysRight.Clear();
			PolysFront.Clear();
			PolysBack.Clear();

			component = new Component();
			materials = new ArrayList();

			SkinMaterial skinMat = CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
			materials.Add(skinMat);

			// Number of vertex levels: one pole, capStacks-1 cap rings, bodyStacks+1 body rings,
			// capStacks-1 cap rings and one pole. For 8 slices, 1 body stack and 1 cap stack that
			// is 4 levels and 2 + 2·8 = 18 vertices, or 16 with quad cap.
			int numVerts_body = bodyStacks + 2 * (capStacks) + 1;
			int numVerts = 2 + (numVerts_body - 2) * slices;
			if (quadCap)
			{
				numVerts = numVerts - 2;
			}
			component.ExpandVertexArray(numVerts);
			for (int i = 0; i < numVerts; i++)
			{
				component.AddVertexIntoArray(new Vertex(component));
			}

			// Ring edges for every ring plus column edges for every gap; quad cap drops the two
			// pole fans. In the same example that is 16 + 24 = 40 edges, or 24 with quad cap.
			int numEdges = (numVerts_body - 2) * slices + (numVerts_body - 1) * slices;
			if (quadCap)
			{
				numEdges = numEdges - 2 * slices;
			}
			component.ExpandEdgeArray(numEdges);
			for (int i = 0; i < numEdges; i++)
			{
				component.AddEdgeIntoArray(new Edge(component));
			}

			// One polygon per slice per gap: 24 in the example, 8 with quad cap.
			int numPolys = (numVerts_body - 1) * slices;
			if (quadCap)
			{
				numPolys = numPolys - 2 * slices;
			}
			component.ExpandPolyArray(numPolys);
			for (int i = 0; i < numPolys; i++)
			{
				component.AddPolyIntoArray(new Polygon(component));
			}

			// slices / 4 feeds the half-slice rotation below and the choice of weighted cap
			// vertices.
			int quarterSlices = slices / 4;
			int accrVertexIndex = 0;
			ArrayList[] verticesSetPerStack = new ArrayList[numVerts_body];

			float radianAdjust = 0;
			// With quad cap and an odd quarter count, every ring is turned by half a slice. 12
			// slices (quarter 3) shift by -15 degrees; 16 slices (quarter 4) are not shifted.
			if (quadCap && quarterSlices % 2 != 0)
			{
				radianAdjust = -(float)Math.PI / slices;
			}

			// Vertices are taken from the array in level order, so array indices run ring by ring
			// from the -Y pole.
			for (int stackLevel = 0; stackLevel < numVerts_body; stackLevel++)
			{
				verticesSetPerStack[stackLevel] = new ArrayList();
				if (stackLevel < capStacks)
				{
					if (stackLevel == 0)
					{
						if (!quadCap)
						{
							Vertex vertex = (Vertex)(component.ar_Vertexs[accrVertexIndex]);
							accrVertexIndex++;
							verticesSetPerStack[stackLevel].Add(vertex);
							vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = new Vector3(0, -length / 2, 0);
						}
					}
					else
					{
						// Inner cap rings shrink linearly toward the pole on the flat end: with 2
						// cap stacks and radius1 4, level 1 has radius 2.
						float radius = stackLevel * radius1 / capStacks;
						for (int i = 0; i < slices; i++)
						{
							Vertex vertex = (Vertex)(component.ar_Vertexs[accrVertexIndex]);
							accrVertexIndex++;
							verticesSetPerStack[stackLevel].Add(vertex);
							float rad = i * 2 * (float)Math.PI / slices + radianAdjust;
							// Slice i sits at angle i·2π/slices, measured from +Z toward +X.
							vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = new Vector3(radius * (float)Math.Sin(rad), -length / 2, radius * (float)Math.Cos(rad));
						}
					}
				}
				else if (stackLevel > capStacks + bodyStacks)
				{
					if (stackLevel == (numVerts_body - 1))
					{
						if (!quadCap)
						{
							Vertex vertex = (Vertex)(component.ar_Vertexs[accrVertexIndex]);
							accrVertexIndex++;
							verticesSetPerStack[stackLevel].Add(vertex);
							vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = new Vector3(0, length / 2, 0);
						}
					}
					else
					{
						float radius = (numVerts_body - 1 - stackLevel) * radius2 / capStacks;
						for (int i = 0; i < slices; i++)
						{
							Vertex vertex = (Vertex)(component.ar_Vertexs[accrVertexIndex]);
							accrVertexIndex++;
							verticesSetPerStack[stackLevel].Add(vertex);
							float rad = i * 2 * (float)Math.PI / slices + radianAdjust;
							vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = new Vector3(radius * (float)Math.Sin(rad), length / 2, radius * (float)Math.Cos(rad));
						}
					}
				}
				else
				{
					float theta = stackLevel * (float)Math.PI / (numVerts_body - 1);
					// Body rings step evenly in height and interpolate the radius. With 2 body
					// stacks, length 4 and radii 2 and 1, level capStacks+1 sits at y 0 with
					// radius 1.5.
					float yPos = -length / 2 + (stackLevel - capStacks) * length / bodyStacks;
					float radius = radius1 + (radius2 - radius1) * (stackLevel - capStacks) / bodyStacks;
					for (int i = 0; i < slices; i++)
					{
						Vertex vertex = (Vertex)(component.ar_Vertexs[accrVertexIndex]);
						accrVertexIndex++;
						verticesSetPerStack[stackLevel].Add(vertex);
						float rad = i * 2 * (float)Math.PI / slices + radianAdjust;
						vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = new Vector3(radius * (float)Math.Sin(rad), yPos, radius * (float)Math.Cos(rad));
					}
				}
			}

			int accrEdgeIndex = 0;
			ArrayList[] horizontalEdgesPerStack = new ArrayList[numVerts_body - 2];
			for (int stackLevel = 0; stackLevel < (numVerts_body - 2); stackLevel++)
			{
				horizontalEdgesPerStack[stackLevel] = new ArrayList();
				// horizontalEdgesPerStack[k] closes ring k+1, joining i to i+1 with wrap-around.
				// Pole levels have no ring edges, hence two fewer lists than levels.
				ArrayList vs = verticesSetPerStack[stackLevel + 1];
				for (int i = 0; i < vs.Count; i++)
				{
					Edge edge = (Edge)(component.ar_Edges[accrEdgeIndex]);
					accrEdgeIndex++;
					horizontalEdgesPerStack[stackLevel].Add(edge);

					Vertex vertA = (Vertex)vs[i];
					Vertex vertB = (Vertex)vs[(i + 1) % vs.Count];
					component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = vertA.vertexIndexInArray;
					component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vertB.vertexIndexInArray;
					BaseVertex.AddEdge(BaseEdge.GetVertA(edge), edge);
					BaseVertex.AddEdge(BaseEdge.GetVertB(edge), edge);
				}
			}

			ArrayList[] verticalEdgesPerStackGap = new ArrayList[numVerts_body - 1];
			for (int stackLevel = 0; stackLevel < (numVerts_body - 1); stackLevel++)
			{
				verticalEdgesPerStackGap[stackLevel] = new ArrayList();
				// Column edges in each gap join slice i on both sides. A single-vertex pole set is
				// reused for every slice, forming the fan. Quad cap skips the two pole gaps,
				// leaving their lists empty.
				if (!(quadCap && (stackLevel == 0 || stackLevel == numVerts_body - 2)))
				{
					ArrayList vsA = verticesSetPerStack[stackLevel];
					ArrayList vsB = verticesSetPerStack[stackLevel + 1];
					for (int i = 0; i < slices; i++)
					{
						Edge edge = (Edge)(component.ar_Edges[accrEdgeIndex]);
						accrEdgeIndex++;
						verticalEdgesPerStackGap[stackLevel].Add(edge);

						Vertex vertA = null;
						if (vsA.Count == 1)
						{
							vertA = (Vertex)vsA[0];
						}
						else
						{
							vertA = (Vertex)vsA[i];
						}
						Vertex vertB = null;
						if (vsB.Count == 1)
						{
							vertB = (Vertex)vsB[0];
						}
						else
						{
							vertB = (Vertex)vsB[i];
						}
						component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = vertA.vertexIndexInArray;
						component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vertB.vertexIndexInArray;
						BaseVertex.AddEdge(BaseEdge.GetVertA(edge), edge);
						BaseVertex.AddEdge(BaseEdge.GetVertB(edge), edge);
					}
				}
			}

			// Polygons are stored per gap in slice order. Empty lists mark the skipped pole gaps,
			// which later code tests with Count > 0.
			int accrPolyIndex = 0;
			ArrayList[] polysPerStackGap = new ArrayList[numVerts_body - 1];
			for (int stackLevel = 0; stackLevel < (numVerts_body - 1); stackLevel++)
			{
				polysPerStackGap[stackLevel] = new ArrayList();
				if (!(quadCap && (stackLevel == 0 || stackLevel == numVerts_body - 2)))
				{
					// Pole gaps are triangles with two column edges and one ring edge; middle gaps
					// are quads.
					if (stackLevel == 0)
					{
						ArrayList verticalEdges = verticalEdgesPerStackGap[stackLevel];
						ArrayList horizontalEdges = horizontalEdgesPerStack[stackLevel];
						ArrayList tops = verticesSetPerStack[stackLevel];
						ArrayList bottoms = verticesSetPerStack[stackLevel + 1];
						for (int i = 0; i < slices; i++)
						{
							Polygon poly = (Polygon)(component.ar_Polys[accrPolyIndex]);
							accrPolyIndex++;
							// The -Y pole fan goes to the top list, as do gaps below capStacks.
							// Gaps past numVerts_body - capStacks - 2 go to the bottom list.
							PolysTop.Add(poly);
							polysPerStackGap[stackLevel].Add(poly);

							Edge edge1 = (Edge)verticalEdges[i];
							Edge edge2 = (Edge)verticalEdges[(i + 1) % slices];
							Edge edge3 = (Edge)horizontalEdges[i];

							poly.AssignEdges(edge1, edge2, edge3);
							Vertex vert1 = (Vertex)(bottoms[i]);
							Vertex vert2 = (Vertex)(tops[0]);
							Vertex vert3 = (Vertex)(bottoms[(i + 1) % slices]);
							poly.SetPolygonVertices(vert1, vert2, vert3);
						}
					}
					else if (stackLevel == numVerts_body - 2)
					{
						ArrayList horizontalEdges = horizontalEdgesPerStack[stackLevel - 1];
						ArrayList verticalEdges = verticalEdgesPerStackGap[stackLevel];
						ArrayList tops = verticesSetPerStack[stackLevel];
						ArrayList bottoms = verticesSetPerStack[stackLevel + 1];
						for (int i = 0; i < slices; i++)
						{
							Polygon poly = (Polygon)(component.ar_Polys[accrPolyIndex]);
							accrPolyIndex++;
							PolysBottom.Add(poly);
							polysPerStackGap[stackLevel].Add(poly);

							Edge edge1 = (Edge)verticalEdges[i];
							Edge edge2 = (Edge)horizontalEdges[i];
							Edge edge3 = (Edge)verticalEdges[(i + 1) % slices];
							poly.AssignEdges(edge1, edge2, edge3);
							Vertex vert1 = (Vertex)(bottoms[0]);
							Vertex vert2 = (Vertex)(tops[i]);
							Vertex vert3 = (Vertex)(tops[(i + 1) % slices]);
							poly.SetPolygonVertices(vert1, vert2, vert3);
						}
					}
					else
					{
						ArrayList verticalEdges = verticalEdgesPerStackGap[stackLevel];
						ArrayList horizontalEdgesUp = horizontalEdgesPerStack[stackLevel - 1];
						ArrayList horizontalEdgesDn = horizontalEdgesPerStack[stackLevel];
						ArrayList tops = verticesSetPerStack[stackLevel];
						ArrayList bottoms = verticesSetPerStack[stackLevel + 1];
						for (int i = 0; i < slices; i++)
						{
							Polygon poly = (Polygon)(component.ar_Polys[accrPolyIndex]);
							accrPolyIndex++;
							if (stackLevel < capStacks)
							{
								PolysTop.Add(poly);
							}
							else if (stackLevel > numVerts_body - capStacks - 2)
							{
								PolysBottom.Add(poly);
							}
							polysPerStackGap[stackLevel].Add(poly);

							Edge edge1 = (Edge)verticalEdges[i];
							Edge edge2 = (Edge)horizontalEdgesUp[i];
							Edge edge3 = (Edge)verticalEdges[(i + 1) % slices];
							Edge edge4 = (Edge)horizontalEdgesDn[i];
							poly.AssignEdges(edge1, edge2, edge3, edge4);
							Vertex vert1 = (Vertex)(bottoms[i]);
							Vertex vert2 = (Vertex)(tops[i]);
							Vertex vert3 = (Vertex)(tops[(i + 1) % slices]);
							Vertex vert4 = (Vertex)(bottoms[(i + 1) % slices]);
							poly.SetPolygonVertices(vert1, vert2, vert3, vert4);
						}
					}
				}
			}

			// polys on edges
			for (int stackLevel = 0; stackLevel < (numVerts_body - 2); stackLevel++)
			{
				// Ring edge k lies between gap k (polyA) and gap k+1 (polyB). An empty gap gives
				// null, which is the open border in quad-cap builds.
				ArrayList horizontalEdges = horizontalEdgesPerStack[stackLevel];
				ArrayList polysUp = polysPerStackGap[stackLevel];
				ArrayList polysDn = polysPerStackGap[stackLevel + 1];
				for (int i = 0; i < slices; i++)
				{
					Edge horizontalEdge = (Edge)(horizontalEdges[i]);
					horizontalEdge.SetPolyA(polysUp.Count > 0 ? (Polygon)polysUp[i] : null);
					horizontalEdge.SetPolyB(polysDn.Count > 0 ? (Polygon)polysDn[i] : null);
				}
			}

			// Column edge i lies between polygon i-1 and polygon i, with wrap-around, so for i = 0
			// with 8 slices polyA is polygon 7.
			for (int stackLevel = 0; stackLevel < (numVerts_body - 1); stackLevel++)
			{
				ArrayList verticalEdges = verticalEdgesPerStackGap[stackLevel];
				ArrayList polys = polysPerStackGap[stackLevel];
				if (verticalEdges.Count > 0)
				{
					for (int i = 0; i < slices; i++)
					{
						Edge verticalEdge = (Edge)(verticalEdges[i]);
						verticalEdge.SetPolyA((Polygon)(polys[(slices + i - 1) % slices]));
						verticalEdge.SetPolyB((Polygon)(polys[i]));
					}
				}
			}

			// One smooth group per vertex over all polygons sharing its edges. The body/cap
			// boundary rings get split groups later.
			foreach (Vertex vert in component.ar_Vertexs)
			{
				ArrayList polysSharedSameEdge = BaseVertex.GetAllPolysFromEdges(vert);
				VertexSmoothGroup smoothGroup = new VertexSmoothGroup();
				smoothGroup.AddPolys(polysSharedSameEdge);
				vert.AddSmoothGroup(ref smoothGroup);
			}

			ArrayList list = new ArrayList();
			ArrayList uvIndices = new ArrayList();
			ArrayList polysGap_Top = new ArrayList();
			ArrayList polysGap_Bottom = new ArrayList();
			// Remembers the first and last body gaps for the planar cap UV pass. They stay empty
			// for no-cap and n-gon builds.
			if (!noCap && !ngonCap)
			{
				for (int stackLevel = 0; stackLevel < numVerts_body; stackLevel++)
				{
					if (stackLevel == capStacks)
					{
						polysGap_Top = polysPerStackGap[stackLevel];
					}
					else if (stackLevel == capStacks + bodyStacks)
					{
						polysGap_Bottom = polysPerStackGap[stackLevel - 1];
					}
				}
			}

			// attaching group
			for (int stackLevel = 0; stackLevel < numVerts_body; stackLevel++)
			{
				// Assigns UVs: u from the angle around Y, v by band. A vertex on slice 0 gets two
				// attaching groups, one for the polygons of slice slices-1 and one for those of
				// slice 0, so the seam can carry two u values.
				ArrayList vertsCurStack = verticesSetPerStack[stackLevel];
				if (stackLevel < capStacks)
				{
					if (stackLevel == 0)
					{
						if (!quadCap)
						{
							Vertex vert = (Vertex)(vertsCurStack[0]);
							vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = 0.5f;
							vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = 1;
						}
					}
					else
					{
						for (int i = 0; i < slices; i++)
						{
							Vertex vert = (Vertex)(vertsCurStack[i]);
							Vector3 col0 = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
							col0.Y = 0;
							col0.Normalize();

							float angle = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(0, 0, 1), col0, new Vector3(0, 1, 0), true);
							// u runs from 0 to 1 over a full turn, so half a turn gives 0.5.
							float u = 0.5f * angle / ((float)Math.PI);
							// The -Y cap band spans v from 1 down to 0.9; with 2 cap stacks, level
							// 1 gets 0.95.
							float v = 1 - stackLevel * 0.1f / capStacks;
							if (i == 0) // handle seam wrap
							{
								ArrayList polysAtTopGap = polysPerStackGap[stackLevel];
								ArrayList polysAtBtmGap = polysPerStackGap[stackLevel - 1];
								VertexAttachingGroup attachingGroup0 = new VertexAttachingGroup();
								if (polysAtTopGap.Count > 0)
								{
									attachingGroup0.AddPoly((Polygon)(polysAtTopGap[slices - 1]));
								}
								if (polysAtBtmGap.Count > 0)
								{
									attachingGroup0.AddPoly((Polygon)(polysAtBtmGap[slices - 1]));
								}
								attachingGroup0.u = 1 - u;
								attachingGroup0.v = v;

								VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
								if (polysAtTopGap.Count > 0)
								{
									attachingGroup1.AddPoly((Polygon)(polysAtTopGap[0]));
								}
								if (polysAtBtmGap.Count > 0)
								{
									attachingGroup1.AddPoly((Polygon)(polysAtBtmGap[0]));
								}
								attachingGroup1.u = u;
								attachingGroup1.v = v;

								vert.ClearAttachingGroups();
								ArrayList attachingGroupList = new ArrayList();
								attachingGroupList.Add(attachingGroup0);
								attachingGroupList.Add(attachingGroup1);
								vert.AssignAttachingGroups(attachingGroupList);
								vert.AssignAttachingSmoothGroup();
							}
							else
							{
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = u;
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = v;
							}
						}
					}
				}
				else if (stackLevel > capStacks + bodyStacks)
				{
					if (stackLevel == (numVerts_body - 1))
					{
						if (!quadCap)
						{
							Vertex vert = (Vertex)(vertsCurStack[0]);
							vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = 0.5f;
							vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = 0;
						}
					}
					else
					{
						for (int i = 0; i < slices; i++)
						{
							Vertex vert = (Vertex)(vertsCurStack[i]);
							Vector3 col0 = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
							col0.Y = 0;
							col0.Normalize();

							float angle = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(0, 0, 1), col0, new Vector3(0, 1, 0), true);
							float u = 0.5f * angle / ((float)Math.PI);
							// The +Y cap band spans v from 0.1 down to 0.
							float v = 0.1f - (stackLevel - capStacks - bodyStacks) * 0.1f / capStacks;
							if (i == 0) // handle seam wrap
							{
								ArrayList polysAtTopGap = polysPerStackGap[stackLevel];
								ArrayList polysAtBtmGap = polysPerStackGap[stackLevel - 1];
								VertexAttachingGroup attachingGroup0 = new VertexAttachingGroup();
								if (polysAtTopGap.Count > 0)
								{
									attachingGroup0.AddPoly((Polygon)(polysAtTopGap[slices - 1]));
								}
								if (polysAtBtmGap.Count > 0)
								{
									attachingGroup0.AddPoly((Polygon)(polysAtBtmGap[slices - 1]));
								}
								attachingGroup0.u = 1;
								attachingGroup0.v = v;

								VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
								if (polysAtTopGap.Count > 0)
								{
									attachingGroup1.AddPoly((Polygon)(polysAtTopGap[0]));
								}
								if (polysAtBtmGap.Count > 0)
								{
									attachingGroup1.AddPoly((Polygon)(polysAtBtmGap[0]));
								}
								attachingGroup1.u = 0;
								attachingGroup1.v = v;

								vert.ClearAttachingGroups();
								ArrayList attachingGroupList = new ArrayList();
								attachingGroupList.Add(attachingGroup0);
								attachingGroupList.Add(attachingGroup1);
								vert.AssignAttachingGroups(attachingGroupList);
								vert.AssignAttachingSmoothGroup();
							}
							else
							{
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = u;
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = v;
							}
						}
					}
				}
				else
				{
					for (int i = 0; i < slices; i++)
					{
						Vertex vert = (Vertex)(vertsCurStack[i]);
						Vector3 col0 = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
						col0.Y = 0;
						col0.Normalize();

						float angle = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(0, 0, 1), col0, new Vector3(0, 1, 0), true);
						float u = 0.5f * angle / ((float)Math.PI);
						// The body spans v from 0.9 to 0.1 between the cap bands; with 4 body
						// stacks, level capStacks+2 gets 0.5. Without pole caps the body takes the
						// whole range from 1 to 0.
						float v = 0.9f - (stackLevel - capStacks) * 0.8f / bodyStacks;
						if (quadCap || noCap || ngonCap)
						{
							v = 1 - (float)(stackLevel - capStacks) / (float)bodyStacks;
						}
						if (i == 0) // handle seam wrap
						{
							ArrayList polysAtTopGap = polysPerStackGap[stackLevel];
							ArrayList polysAtBtmGap = polysPerStackGap[stackLevel - 1];

							// On a quad-cap border ring, slice 0 gets three groups: one for the
							// cap-side polygons and two for the body's seam sides. The vertex is
							// also queued in list for the planar cap UVs.
							if (quadCap && (stackLevel == capStacks || stackLevel == capStacks + bodyStacks))
							{
								if (stackLevel == capStacks)
								{
									VertexAttachingGroup attachingGroup0 = new VertexAttachingGroup();
									if (polysAtBtmGap.Count > 0)
									{
										attachingGroup0.AddPoly((Polygon)(polysAtBtmGap[slices - 1]));
									}
									if (polysAtBtmGap.Count > 0)
									{
										attachingGroup0.AddPoly((Polygon)(polysAtBtmGap[0]));
									}
									attachingGroup0.u = 0;
									attachingGroup0.v = v;

									list.Add(vert);
									uvIndices.Add(0);

									VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
									if (polysAtTopGap.Count > 0)
									{
										attachingGroup1.AddPoly((Polygon)(polysAtTopGap[0]));
									}
									attachingGroup1.u = 0;
									attachingGroup1.v = v;

									VertexAttachingGroup attachingGroup2 = new VertexAttachingGroup();
									if (polysAtTopGap.Count > 0)
									{
										attachingGroup2.AddPoly((Polygon)(polysAtTopGap[slices - 1]));
									}
									attachingGroup2.u = 1;
									attachingGroup2.v = v;

									vert.ClearAttachingGroups();
									ArrayList attachingGroupList = new ArrayList();
									attachingGroupList.Add(attachingGroup0);
									attachingGroupList.Add(attachingGroup1);
									attachingGroupList.Add(attachingGroup2);
									vert.AssignAttachingGroups(attachingGroupList);
									vert.AssignAttachingSmoothGroup();
									continue;
								}
								else
								{
									VertexAttachingGroup attachingGroup0 = new VertexAttachingGroup();
									if (polysAtTopGap.Count > 0)
									{
										attachingGroup0.AddPoly((Polygon)(polysAtTopGap[slices - 1]));
									}
									if (polysAtTopGap.Count > 0)
									{
										attachingGroup0.AddPoly((Polygon)(polysAtTopGap[0]));
									}
									attachingGroup0.u = 0;
									attachingGroup0.v = v;

									list.Add(vert);
									uvIndices.Add(0);

									VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
									if (polysAtBtmGap.Count > 0)
									{
										attachingGroup1.AddPoly((Polygon)(polysAtBtmGap[0]));
									}
									attachingGroup1.u = 0;
									attachingGroup1.v = v;

									VertexAttachingGroup attachingGroup2 = new VertexAttachingGroup();
									if (polysAtBtmGap.Count > 0)
									{
										attachingGroup2.AddPoly((Polygon)(polysAtBtmGap[slices - 1]));
									}
									attachingGroup2.u = 1;
									attachingGroup2.v = v;

									vert.ClearAttachingGroups();
									ArrayList attachingGroupList = new ArrayList();
									attachingGroupList.Add(attachingGroup0);
									attachingGroupList.Add(attachingGroup1);
									attachingGroupList.Add(attachingGroup2);
									vert.AssignAttachingGroups(attachingGroupList);
									vert.AssignAttachingSmoothGroup();
									continue;
								}
							}

							VertexAttachingGroup attachingGroup = new VertexAttachingGroup();
							if (polysAtTopGap.Count > 0)
							{
								attachingGroup.AddPoly((Polygon)(polysAtTopGap[slices - 1]));
							}
							if (polysAtBtmGap.Count > 0)
							{
								attachingGroup.AddPoly((Polygon)(polysAtBtmGap[slices - 1]));
							}
							attachingGroup.u = 1;
							attachingGroup.v = v;

							VertexAttachingGroup attachingGroupSeam = new VertexAttachingGroup();
							if (polysAtTopGap.Count > 0)
							{
								attachingGroupSeam.AddPoly((Polygon)(polysAtTopGap[0]));
							}
							if (polysAtBtmGap.Count > 0)
							{
								attachingGroupSeam.AddPoly((Polygon)(polysAtBtmGap[0]));
							}
							attachingGroupSeam.u = 0;
							attachingGroupSeam.v = v;

							vert.ClearAttachingGroups();
							ArrayList attachingGroupList2 = new ArrayList();
							attachingGroupList2.Add(attachingGroup);
							attachingGroupList2.Add(attachingGroupSeam);
							vert.AssignAttachingGroups(attachingGroupList2);
							vert.AssignAttachingSmoothGroup();
						}
						else
						{
							ArrayList polysAtTopGap = polysPerStackGap[stackLevel];
							ArrayList polysAtBtmGap = polysPerStackGap[stackLevel - 1];

							if (quadCap && (stackLevel == capStacks || stackLevel == capStacks + bodyStacks))
							{
								// Other border-ring vertices get one group per existing side (cap
								// and body), each spanning the two neighbouring slices. Only
								// vertices with both sides present go into list. With capStacks 1
								// the cap-side gap is a skipped pole gap, so only the body group
								// remains.
								int numPolysAtTop = 0;
								int numPolysAtBtm = 0;
								VertexAttachingGroup attachingGroup0 = new VertexAttachingGroup();
								if (polysAtBtmGap.Count > 0)
								{
									attachingGroup0.AddPoly((Polygon)(polysAtBtmGap[i]));
									numPolysAtBtm++;
								}
								if (polysAtBtmGap.Count > 0)
								{
									attachingGroup0.AddPoly((Polygon)(polysAtBtmGap[(slices + i - 1) % slices]));
									numPolysAtBtm++;
								}
								attachingGroup0.u = u;
								attachingGroup0.v = v;
								VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
								if (polysAtTopGap.Count > 0)
								{
									attachingGroup1.AddPoly((Polygon)(polysAtTopGap[i]));
									numPolysAtTop++;
								}
								if (polysAtTopGap.Count > 0)
								{
									attachingGroup1.AddPoly((Polygon)(polysAtTopGap[(slices + i - 1) % slices]));
									numPolysAtTop++;
								}
								attachingGroup1.u = u;
								attachingGroup1.v = v;

								vert.ClearAttachingGroups();
								ArrayList attachingGroupList = new ArrayList();
								if (numPolysAtBtm > 0)
								{
									attachingGroupList.Add(attachingGroup0);
								}
								if (numPolysAtTop > 0)
								{
									attachingGroupList.Add(attachingGroup1);
								}
								vert.AssignAttachingGroups(attachingGroupList);
								vert.AssignAttachingSmoothGroup();
								if (numPolysAtBtm > 0 && numPolysAtTop > 0)
								{
									list.Add(vert);
									uvIndices.Add(stackLevel == capStacks ? 0 : 1);
								}
							}
							else
							{
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = u;
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = v;
							}
						}

						// At both body/cap borders, the vertex's smooth groups are split into the
						// two polygons below and the two above, so normals do not blend across the
						// border.
						if (stackLevel == capStacks || stackLevel == capStacks + bodyStacks)
						{
							ArrayList polysAtBtmGap = polysPerStackGap[stackLevel - 1];
							ArrayList polysAtTopGap = polysPerStackGap[stackLevel];
							if (polysAtBtmGap.Count > 0 && polysAtTopGap.Count > 0)
							{
								ArrayList polysGroup1 = new ArrayList();
								polysGroup1.Add(polysAtBtmGap[(slices + i - 1) % slices]);
								polysGroup1.Add(polysAtBtmGap[i]);
								VertexSmoothGroup smoothGroup1 = new VertexSmoothGroup();
								smoothGroup1.AssignPolys(polysGroup1);

								ArrayList polysGroup2 = new ArrayList();
								polysGroup2.Add(polysAtTopGap[(slices + i - 1) % slices]);
								polysGroup2.Add(polysAtTopGap[i]);
								VertexSmoothGroup smoothGroup2 = new VertexSmoothGroup();
								smoothGroup2.AssignPolys(polysGroup2);

								vert.ClearSmoothGroups();
								vert.AddSmoothGroup(ref smoothGroup1);
								vert.AddSmoothGroup(ref smoothGroup2);
								vert.AssignAttachingSmoothGroup();
							}
						}
					}
				}
			}

			// Mirrors u for every group of every vertex.
			foreach (Vertex vert in component.ar_Vertexs)
			{
				for (int ati = 0; ati < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; ati++)
				{
					if (ati == 0)
					{
						vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = 1 - vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u;
					}
					else
					{
						vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[ati - 1].u = 1 - vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[ati - 1].u;
					}
				}
			}


			// Polygon smooth group ids: 1 for the -Y cap, 2 for the body, 3 for the +Y cap.
			for (int stackLevel = 0; stackLevel < (numVerts_body - 1); stackLevel++)
			{
				foreach (Polygon poly in polysPerStackGap[stackLevel])
				{
					if (stackLevel < capStacks)
					{
						poly.AddSmoothGroup(1);
					}
					else if (stackLevel >= capStacks + bodyStacks)
					{
						poly.AddSmoothGroup(3);
					}
					else
					{
						poly.AddSmoothGroup(2);
					}
				}
			}

			// Fills each open end, ring 1 first and then the second-to-last ring; these are the
			// rings next to the missing poles.
			if (quadCap && !noCap)
			{
				for (int nepn = 0; nepn < 2; nepn++)
				{
					// Two vertices a quarter of the ring apart get weight 1 before the fill, and
					// every ring vertex is reset to 0 afterwards. With 16 slices these are indices
					// 14 and 2.
					ArrayList vertsCurProcessing;
					if (nepn == 0)
					{
						vertsCurProcessing = verticesSetPerStack[1];
					}
					else
					{
						vertsCurProcessing = verticesSetPerStack[verticesSetPerStack.Length - 2];
					}
					((Vertex)vertsCurProcessing[(vertsCurProcessing.Count - (quarterSlices / 2)) % vertsCurProcessing.Count]).weight = 1.0f;
					((Vertex)vertsCurProcessing[(vertsCurProcessing.Count - (quarterSlices / 2) + quarterSlices) % vertsCurProcessing.Count]).weight = 1.0f;
					ArrayList vertsEachSlice = new ArrayList(), polys = new ArrayList();
					Vertex[,] polysPerSlice = null;
					// Util.QuadCap runs only for real quad caps; in the n-gon case the slice
					// vertex list stays empty.
					if (!ngonCap)
					{
						Util.QuadCap(component, vertsCurProcessing, float.NaN, 0, true, null, null, out vertsEachSlice, out polys, out polysPerSlice);
					}
						if (ngonCap)
						{
							ArrayList vertsSlice = vertsCurProcessing;
							ArrayList edgesSlice;
							// For the first end the vertices keep their first entry and reverse
							// the rest, and the edges reverse completely, so this n-gon winds
							// opposite to the other end: a, b, c, d becomes a, d, c, b.
							if(nepn == 0)
							{
								edgesSlice = horizontalEdgesPerStack[0];
								ArrayList newSlice = new ArrayList();
								newSlice.Add(vertsSlice[0]);
								for (int i = 0;
									i < vertsSlice.Count - 1;
									i++)
								{
									newSlice.Add(vertsSlice[vertsSlice.Count - 1 - i]);
								}
								vertsSlice = newSlice;

								ArrayList newEdgesSlice = new ArrayList();
								for (int i = 0;
									i < edgesSlice.Count;
									i++)
								{
									newEdgesSlice.Add(edgesSlice[edgesSlice.Count - 1 - i]);
								}
								edgesSlice = newEdgesSlice;
							}
							else
							{
								// The second end uses the last ring's edges in their built order.
								edgesSlice = horizontalEdgesPerStack[horizontalEdgesPerStack.Length - 1];
							}
							Polygon selfCapPoly;
							Util.CreatePolygon(component, vertsSlice, edgesSlice, out selfCapPoly);
							polys.Add(selfCapPoly);
						}
					// New vertices from the quad fill are queued for planar UVs.
					foreach (Vertex vert in vertsEachSlice)
					{
						list.Add(vert);
						uvIndices.Add(0);
					}

					// Fill polygons join the side list of their end.
					if (nepn == 0)
					{
						foreach (Polygon poly in polys)
						{
							PolysTop.Add(poly);
						}
					}
					else if (nepn == 1)
					{
						foreach (Polygon poly in polys)
						{
							PolysBottom.Add(poly);
						}
					}

					foreach (Vertex vert in vertsCurProcessing)
					{
						vert.weight = 0;
						// SmoothWhole runs only when the cap has inner rings.
						if (capStacks > 1)
						{
							vert.SmoothWhole();
						}
					}
				}
			}

			{
				// Compacts the subobject arrays before the final passes.
				component.TidyUpSubobjectArrays();
				// With a regular cap every u is halved, so the cylindrical map uses the left half
				// of the texture and the right half is free for the planar caps.
				if (!noCap && !ngonCap)
				{
					foreach (Vertex vert in component.ar_Vertexs)
					{
						for (int ati = 0; ati < component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; ati++)
						{
							if (ati == 0)
							{
								component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u *= 0.5f;
							}
							else
							{
								component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[ati - 1].u *= 0.5f;
							}
						}
					}
				}

				if (quadCap && !noCap && !ngonCap)
				{
					// Planar cap UVs: x and z divided by four times the larger radius fall in
					// -0.25..0.25 and are shifted into the right half. The +Y end uses v 0..0.5
					// with z mirrored; the other end uses 0.5..1. For radius 2, a point at x 2, z
					// 0 on the -Y end gets u 1.0, v 0.75.
					float dim = 4 * Math.Max(radius1, radius2);
					foreach (Vertex vert in list)
					{
						if (vert.ContainedInComponent())
						{
							Vector3 refCol0 = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
							float newU = refCol0.X / dim;
							// NaN, infinite or out-of-range ratios, as produced when both radii
							// are zero, fall back to 0.
							if (float.IsNaN(newU) || float.IsInfinity(newU) || Math.Abs(newU) > 1.0f)
							{
								newU = 0;
							}
							float newV = refCol0.Z / dim;
							if (float.IsNaN(newV) || float.IsInfinity(newV) || Math.Abs(newV) > 1.0f)
							{
								newV = 0;
							}
							if (component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Y > 0)
							{
								newV = -newV;
								newU += 3.0f/4.0f;
								newV += 1.0f/4.0f;
							}
							else
							{
								newU += 3.0f / 4.0f;
								newV += 3.0f / 4.0f;
							}

							// A vertex with one group takes the planar UV. With several groups,
							// only those touching no polygon of the first or last body gap take
							// it, so body-side groups keep their cylindrical UVs.
							if (vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups == 1)
							{
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = newU;
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = newV;
							}
							else
							{
								for (int ati = 0; ati < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; ati++)
								{
									VertexAttachingGroup attachingGroup;
									if (ati == 0)
									{
										attachingGroup = vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0;
									}
									else
									{
										attachingGroup = vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[ati - 1];
									}
									bool newAssigned = true;
									// Flag trick: the group's polygons are cleared first, then the
									// body-gap polygons are flagged, so any flagged polygon in the
									// group means the group borders the body.
									if (attachingGroup.polysExtended != null && attachingGroup.polysExtended.Length > 0)
									{
										for (int api = 0; api < attachingGroup.polysExtended.Length; api++)
										{
											vert.component.ar_Polys[attachingGroup.polysExtended[api]].generalFlag = false;
										}
										foreach (Polygon poly in polysGap_Top)
										{
											poly.generalFlag = true;
										}
										foreach (Polygon poly in polysGap_Bottom)
										{
											poly.generalFlag = true;
										}
										for (int api = 0; api < attachingGroup.polysExtended.Length; api++)
										{
											if (vert.component.ar_Polys[attachingGroup.polysExtended[api]].generalFlag)
											{
												newAssigned = false;
												break;
											}
										}
									}
									else
									{
										newAssigned = true;
									}
									if (newAssigned)
									{
										if (ati == 0)
										{
											vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = newU;
											vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = newV;
										}
										else
										{
											vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[ati - 1].u = newU;
											vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[ati - 1].v = newV;
										}
									}
								}
							}
						}
					}
				}


				foreach (Polygon poly in component.ar_Polys)
				{
					poly.skinMaterial = skinMat;
				}

				// With a single cap stack, the edges of the first and last rings are passed to
				// BaseEdge.HardenSoftenEdgesBaseOnAngleThreshold with a 180-degree threshold.
				if (capStacks == 1)
				{
					ArrayList edges = new ArrayList();
					foreach (Edge edge in horizontalEdgesPerStack[0])
					{
						edges.Add(edge);
					}
					foreach (Edge edge in horizontalEdgesPerStack[horizontalEdgesPerStack.Length - 1])
					{
						edges.Add(edge);
					}
					BaseEdge.HardenSoftenEdgesBaseOnAngleThreshold(edges, Geometry.DegreeToRadian(180));
				}

				// Collects the non-cap polygons by flagging every polygon, then unflagging both
				// cap lists.
				ArrayList faces = new ArrayList();
				foreach (Polygon poly in component.ar_Polys)
				{
					Polygon polyCur = poly;
					polyCur.generalFlag = true;
				}
				foreach (Polygon poly in PolysTop)
				{
					poly.generalFlag = false;
				}
				foreach (Polygon poly in PolysBottom)
				{
					poly.generalFlag = false;
				}
				foreach (Polygon poly in component.ar_Polys)
				{
					if (poly.generalFlag)
					{
						faces.Add(poly);
					}
				}
				float cosa = (float)Math.Cos(Geometry.DegreeToRadian(45));
				float cosb = (float)Math.Cos(Geometry.DegreeToRadian(60));
				Vector3 dirX = new Vector3(1, 0, 0);
				Vector3 dirX_nega = new Vector3(-1, 0, 0);
				Vector3 dirZ = new Vector3(0, 0, 1);
				Vector3 dirZ_nega = new Vector3(0, 0, -1);
				// Each lateral face is binned by its average normal projected onto XZ. It joins
				// the list whose axis (+X right, -X left, +Z back, -Z front) it is strictly within
				// 45 degrees of, otherwise none. With 8 slices, face 0's normal sits 22.5 degrees
				// from +Z (dot 0.92), so it joins PolysBack.
				foreach (Polygon poly in faces)
				{
					SlimDX.Vector3 faceDir = BasePolygon.GetAverageNormal(poly);
					faceDir.Y = 0;
					faceDir = My3DUtil.NormalizeVector3(faceDir);
					if (Vector3.Dot(faceDir, dirX) > cosa)
					{
						PolysRight.Add(poly);
					}
					else if (Vector3.Dot(faceDir, dirX_nega) > cosa)
					{
						PolysLeft.Add(poly);
					}
					else if (Vector3.Dot(faceDir, dirZ) > cosa)
					{
						PolysBack.Add(poly);
					}
					else if (Vector3.Dot(faceDir, dirZ_nega) > cosa)
					{
						PolysFront.Add(poly);
					}
				}
			}
		}

		/// <summary>
		/// Variant without the n-gon option: it always fills quad caps through Util.QuadCap. It
		/// skips the quad-cap border UV groups, the subarray tidy-up, the u halving, the planar cap
		/// UVs and the edge hardening done by CreateComponentStatic.
		/// </summary>
		public static void CreateComponentStatic_Old(ModelDesigner modelDesigner, bool quadCap, bool noCap, float radius1, float radius2, float length, int slices, int bodyStacks, int capStacks, out Component component, out ArrayList materials)
		{
			PolysTop.Clear();
			PolysBottom.Clear();
			PolysLeft.Clear();
			PolysRight.Clear();
			PolysFront.Clear();
			PolysBack.Clear();

			component = new Component();
			materials = new ArrayList();

			SkinMaterial skinMat = CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
			materials.Add(skinMat);

			// Same vertex, edge and polygon counts as CreateComponentStatic.
			int numVerts_body = bodyStacks + 2 * (capStacks) + 1;
			int numVerts = 2 + (numVerts_body - 2) * slices;
			if (quadCap)
			{
				numVerts = numVerts - 2;
			}
			component.ExpandVertexArray(numVerts);
			for (int i = 0; i < numVerts; i++)
			{
				component.AddVertexIntoArray(new Vertex(component));
			}

			int numEdges = (numVerts_body - 2) * slices + (numVerts_body - 1) * slices;
			if (quadCap)
			{
				numEdges = numEdges - 2 * slices;
			}
			component.ExpandEdgeArray(numEdges);
			for (int i = 0; i < numEdges; i++)
			{
				component.AddEdgeIntoArray(new Edge(component));
			}

			int numPolys = (numVerts_body - 1) * slices;
			if (quadCap)
			{
				numPolys = numPolys - 2 * slices;
			}
			component.ExpandPolyArray(numPolys);
			for (int i = 0; i < numPolys; i++)
			{
				component.AddPolyIntoArray(new Polygon(component));
			}

			int quarterSlices = slices / 4;
			int accrVertexIndex = 0;
			ArrayList[] verticesSetPerStack = new ArrayList[numVerts_body];

			float radianAdjust = 0;
			if (quadCap && quarterSlices % 2 != 0)
			{
				radianAdjust = -(float)Math.PI / slices;
			}

			for (int stackLevel = 0; stackLevel < numVerts_body; stackLevel++)
			{
				verticesSetPerStack[stackLevel] = new ArrayList();
				if (stackLevel < capStacks)
				{
					if (stackLevel == 0)
					{
						if (!quadCap)
						{
							Vertex vertex = (Vertex)(component.ar_Vertexs[accrVertexIndex]);
							accrVertexIndex++;
							verticesSetPerStack[stackLevel].Add(vertex);
							vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = new Vector3(0, -length / 2, 0);
						}
					}
					else
					{
						float radius = stackLevel * radius1 / capStacks;
						for (int i = 0; i < slices; i++)
						{
							Vertex vertex = (Vertex)(component.ar_Vertexs[accrVertexIndex]);
							accrVertexIndex++;
							verticesSetPerStack[stackLevel].Add(vertex);
							float rad = i * 2 * (float)Math.PI / slices + radianAdjust;
							vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = new Vector3(radius * (float)Math.Sin(rad), -length / 2, radius * (float)Math.Cos(rad));
						}
					}
				}
				else if (stackLevel > capStacks + bodyStacks)
				{
					if (stackLevel == (numVerts_body - 1))
					{
						if (!quadCap)
						{
							Vertex vertex = (Vertex)(component.ar_Vertexs[accrVertexIndex]);
							accrVertexIndex++;
							verticesSetPerStack[stackLevel].Add(vertex);
							vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = new Vector3(0, length / 2, 0);
						}
					}
					else
					{
						float radius = (numVerts_body - 1 - stackLevel) * radius2 / capStacks;
						for (int i = 0; i < slices; i++)
						{
							Vertex vertex = (Vertex)(component.ar_Vertexs[accrVertexIndex]);
							accrVertexIndex++;
							verticesSetPerStack[stackLevel].Add(vertex);
							float rad = i * 2 * (float)Math.PI / slices + radianAdjust;
							vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = new Vector3(radius * (float)Math.Sin(rad), length / 2, radius * (float)Math.Cos(rad));
						}
					}
				}
				else
				{
					float theta = stackLevel * (float)Math.PI / (numVerts_body - 1);
					float yPos = -length / 2 + (stackLevel - capStacks) * length / bodyStacks;
					float radius = radius1 + (radius2 - radius1) * (stackLevel - capStacks) / bodyStacks;
					for (int i = 0; i < slices; i++)
					{
						Vertex vertex = (Vertex)(component.ar_Vertexs[accrVertexIndex]);
						accrVertexIndex++;
						verticesSetPerStack[stackLevel].Add(vertex);
						float rad = i * 2 * (float)Math.PI / slices + radianAdjust;
						vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = new Vector3(radius * (float)Math.Sin(rad), yPos, radius * (float)Math.Cos(rad));
					}
				}
			}

			int accrEdgeIndex = 0;
			ArrayList[] horizontalEdgesPerStack = new ArrayList[numVerts_body - 2];
			for (int stackLevel = 0; stackLevel < (numVerts_body - 2); stackLevel++)
			{
				horizontalEdgesPerStack[stackLevel] = new ArrayList();
				ArrayList vs = verticesSetPerStack[stackLevel + 1];
				for (int i = 0; i < vs.Count; i++)
				{
					Edge edge = (Edge)(component.ar_Edges[accrEdgeIndex]);
					accrEdgeIndex++;
					horizontalEdgesPerStack[stackLevel].Add(edge);

					Vertex vertA = (Vertex)vs[i];
					Vertex vertB = (Vertex)vs[(i + 1) % vs.Count];
					component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = vertA.vertexIndexInArray;
					component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vertB.vertexIndexInArray;
					BaseVertex.AddEdge(BaseEdge.GetVertA(edge), edge);
					BaseVertex.AddEdge(BaseEdge.GetVertB(edge), edge);
				}
			}

			ArrayList[] verticalEdgesPerStackGap = new ArrayList[numVerts_body - 1];
			for (int stackLevel = 0; stackLevel < (numVerts_body - 1); stackLevel++)
			{
				verticalEdgesPerStackGap[stackLevel] = new ArrayList();
				if (!(quadCap && (stackLevel == 0 || stackLevel == numVerts_body - 2)))
				{
					ArrayList vsA = verticesSetPerStack[stackLevel];
					ArrayList vsB = verticesSetPerStack[stackLevel + 1];
					for (int i = 0; i < slices; i++)
					{
						Edge edge = (Edge)(component.ar_Edges[accrEdgeIndex]);
						accrEdgeIndex++;
						verticalEdgesPerStackGap[stackLevel].Add(edge);

						Vertex vertA = null;
						if (vsA.Count == 1)
						{
							vertA = (Vertex)vsA[0];
						}
						else
						{
							vertA = (Vertex)vsA[i];
						}
						Vertex vertB = null;
						if (vsB.Count == 1)
						{
							vertB = (Vertex)vsB[0];
						}
						else
						{
							vertB = (Vertex)vsB[i];
						}
						component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = vertA.vertexIndexInArray;
						component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vertB.vertexIndexInArray;
						BaseVertex.AddEdge(BaseEdge.GetVertA(edge), edge);
						BaseVertex.AddEdge(BaseEdge.GetVertB(edge), edge);
					}
				}
			}

			int accrPolyIndex = 0;
			ArrayList[] polysPerStackGap = new ArrayList[numVerts_body - 1];
			for (int stackLevel = 0; stackLevel < (numVerts_body - 1); stackLevel++)
			{
				polysPerStackGap[stackLevel] = new ArrayList();
				if (!(quadCap && (stackLevel == 0 || stackLevel == numVerts_body - 2)))
				{
					if (stackLevel == 0)
					{
						ArrayList verticalEdges = verticalEdgesPerStackGap[stackLevel];
						ArrayList horizontalEdges = horizontalEdgesPerStack[stackLevel];
						ArrayList tops = verticesSetPerStack[stackLevel];
						ArrayList bottoms = verticesSetPerStack[stackLevel + 1];
						for (int i = 0; i < slices; i++)
						{
							Polygon poly = (Polygon)(component.ar_Polys[accrPolyIndex]);
							accrPolyIndex++;
							PolysTop.Add(poly);
							polysPerStackGap[stackLevel].Add(poly);

							Edge edge1 = (Edge)verticalEdges[i];
							Edge edge2 = (Edge)verticalEdges[(i + 1) % slices];
							Edge edge3 = (Edge)horizontalEdges[i];

							poly.AssignEdges(edge1, edge2, edge3);
							Vertex vert1 = (Vertex)(bottoms[i]);
							Vertex vert2 = (Vertex)(tops[0]);
							Vertex vert3 = (Vertex)(bottoms[(i + 1) % slices]);
							poly.SetPolygonVertices(vert1, vert2, vert3);
						}
					}
					else if (stackLevel == numVerts_body - 2)
					{
						ArrayList horizontalEdges = horizontalEdgesPerStack[stackLevel];
						ArrayList verticalEdges = verticalEdgesPerStackGap[stackLevel - 1];
						ArrayList tops = verticesSetPerStack[stackLevel];
						ArrayList bottoms = verticesSetPerStack[stackLevel + 1];
						for (int i = 0; i < slices; i++)
						{
							Polygon poly = (Polygon)(component.ar_Polys[accrPolyIndex]);
							accrPolyIndex++;
							PolysBottom.Add(poly);
							polysPerStackGap[stackLevel].Add(poly);

							Edge edge1 = (Edge)horizontalEdges[i];
							Edge edge2 = (Edge)verticalEdges[i];
							Edge edge3 = (Edge)horizontalEdges[(i + 1) % slices];
							poly.AssignEdges(edge1, edge2, edge3);
							Vertex vert1 = (Vertex)(bottoms[0]);
							Vertex vert2 = (Vertex)(tops[i]);
							Vertex vert3 = (Vertex)(tops[(i + 1) % slices]);
							poly.SetPolygonVertices(vert1, vert2, vert3);
						}
					}
					else
					{
						ArrayList horizontalEdges = horizontalEdgesPerStack[stackLevel];
						ArrayList verticalEdgesUp = verticalEdgesPerStackGap[stackLevel - 1];
						ArrayList verticalEdgesDn = verticalEdgesPerStackGap[stackLevel];
						ArrayList tops = verticesSetPerStack[stackLevel];
						ArrayList bottoms = verticesSetPerStack[stackLevel + 1];
						for (int i = 0; i < slices; i++)
						{
							Polygon poly = (Polygon)(component.ar_Polys[accrPolyIndex]);
							accrPolyIndex++;
							if (stackLevel < capStacks)
							{
								PolysTop.Add(poly);
							}
							else if (stackLevel > numVerts_body - capStacks - 2)
							{
								PolysBottom.Add(poly);
							}
							polysPerStackGap[stackLevel].Add(poly);

							Edge edge1 = (Edge)horizontalEdges[i];
							Edge edge2 = (Edge)verticalEdgesUp[i];
							Edge edge3 = (Edge)horizontalEdges[(i + 1) % slices];
							Edge edge4 = (Edge)verticalEdgesDn[i];
							poly.AssignEdges(edge1, edge2, edge3, edge4);
							Vertex vert1 = (Vertex)(bottoms[i]);
							Vertex vert2 = (Vertex)(tops[i]);
							Vertex vert3 = (Vertex)(tops[(i + 1) % slices]);
							Vertex vert4 = (Vertex)(bottoms[(i + 1) % slices]);
							poly.SetPolygonVertices(vert1, vert2, vert3, vert4);
						}
					}
				}
			}

			// polys on edges
			for (int stackLevel = 0; stackLevel < (numVerts_body - 2); stackLevel++)
			{
				ArrayList horizontalEdges = horizontalEdgesPerStack[stackLevel];
				ArrayList polysUp = polysPerStackGap[stackLevel];
				ArrayList polysDn = polysPerStackGap[stackLevel + 1];
				for (int i = 0; i < slices; i++)
				{
					Edge horizontalEdge = (Edge)(horizontalEdges[i]);
					horizontalEdge.SetPolyA(polysUp.Count > 0 ? (Polygon)polysUp[i] : null);
					horizontalEdge.SetPolyB(polysDn.Count > 0 ? (Polygon)polysDn[i] : null);
				}
			}

			for (int stackLevel = 0; stackLevel < (numVerts_body - 1); stackLevel++)
			{
				ArrayList verticalEdges = verticalEdgesPerStackGap[stackLevel];
				ArrayList polys = polysPerStackGap[stackLevel];
				if (verticalEdges.Count > 0)
				{
					for (int i = 0; i < slices; i++)
					{
						Edge verticalEdge = (Edge)(verticalEdges[i]);
						verticalEdge.SetPolyA((Polygon)(polys[(slices + i - 1) % slices]));
						verticalEdge.SetPolyB((Polygon)(polys[i]));
					}
				}
			}

			foreach (Vertex vert in component.ar_Vertexs)
			{
				ArrayList polysSharedSameEdge = BaseVertex.GetAllPolysFromEdges(vert);
				VertexSmoothGroup smoothGroup = new VertexSmoothGroup();
				smoothGroup.AddPolys(polysSharedSameEdge);
				vert.AddSmoothGroup(ref smoothGroup);
			}

			// attaching group
			for (int stackLevel = 0; stackLevel < numVerts_body; stackLevel++)
			{
				ArrayList vertsCurStack = verticesSetPerStack[stackLevel];
				if (stackLevel < capStacks)
				{
					if (stackLevel == 0)
					{
						if (!quadCap)
						{
							Vertex vert = (Vertex)(vertsCurStack[0]);
							vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = 0.5f;
							vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = 1;
						}
					}
					else
					{
						for (int i = 0; i < slices; i++)
						{
							Vertex vert = (Vertex)(vertsCurStack[i]);
							Vector3 col0 = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
							col0.Y = 0;
							col0.Normalize();

							float angle = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(0, 0, 1), col0, new Vector3(0, 1, 0), true);
							float u = 0.5f * angle / ((float)Math.PI);
							float v = 1 - stackLevel * 0.1f / capStacks;
							if (i == 0) // handle seam wrap
							{
								ArrayList polysAtTopGap = polysPerStackGap[stackLevel];
								ArrayList polysAtBtmGap = polysPerStackGap[stackLevel - 1];
								VertexAttachingGroup attachingGroup0 = new VertexAttachingGroup();
								if (polysAtTopGap.Count > 0)
								{
									attachingGroup0.AddPoly((Polygon)(polysAtTopGap[slices - 1]));
								}
								if (polysAtBtmGap.Count > 0)
								{
									attachingGroup0.AddPoly((Polygon)(polysAtBtmGap[slices - 1]));
								}
								attachingGroup0.u = 1 - u;
								attachingGroup0.v = v;

								VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
								if (polysAtTopGap.Count > 0)
								{
									attachingGroup1.AddPoly((Polygon)(polysAtTopGap[0]));
								}
								if (polysAtBtmGap.Count > 0)
								{
									attachingGroup1.AddPoly((Polygon)(polysAtBtmGap[0]));
								}
								attachingGroup1.u = u;
								attachingGroup1.v = v;

								vert.ClearAttachingGroups();
								ArrayList attachingGroupList = new ArrayList();
								attachingGroupList.Add(attachingGroup0);
								attachingGroupList.Add(attachingGroup1);
								vert.AssignAttachingGroups(attachingGroupList);
								vert.AssignAttachingSmoothGroup();
							}
							else
							{
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = u;
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = v;
							}
						}
					}
				}
				else if (stackLevel > capStacks + bodyStacks)
				{
					if (stackLevel == (numVerts_body - 1))
					{
						if (!quadCap)
						{
							Vertex vert = (Vertex)(vertsCurStack[0]);
							vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = 0.5f;
							vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = 0;
						}
					}
					else
					{
						for (int i = 0; i < slices; i++)
						{
							Vertex vert = (Vertex)(vertsCurStack[i]);
							Vector3 col0 = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
							col0.Y = 0;
							col0.Normalize();

							float angle = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(0, 0, 1), col0, new Vector3(0, 1, 0), true);
							float u = 0.5f * angle / ((float)Math.PI);
							float v = 0.1f - (stackLevel - capStacks - bodyStacks) * 0.1f / capStacks;
							if (i == 0) // handle seam wrap
							{
								ArrayList polysAtTopGap = polysPerStackGap[stackLevel];
								ArrayList polysAtBtmGap = polysPerStackGap[stackLevel - 1];
								VertexAttachingGroup attachingGroup0 = new VertexAttachingGroup();
								if (polysAtTopGap.Count > 0)
								{
									attachingGroup0.AddPoly((Polygon)(polysAtTopGap[slices - 1]));
								}
								if (polysAtBtmGap.Count > 0)
								{
									attachingGroup0.AddPoly((Polygon)(polysAtBtmGap[slices - 1]));
								}
								attachingGroup0.u = 1;
								attachingGroup0.v = v;

								VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
								if (polysAtTopGap.Count > 0)
								{
									attachingGroup1.AddPoly((Polygon)(polysAtTopGap[0]));
								}
								if (polysAtBtmGap.Count > 0)
								{
									attachingGroup1.AddPoly((Polygon)(polysAtBtmGap[0]));
								}
								attachingGroup1.u = 0;
								attachingGroup1.v = v;

								vert.ClearAttachingGroups();
								ArrayList attachingGroupList = new ArrayList();
								attachingGroupList.Add(attachingGroup0);
								attachingGroupList.Add(attachingGroup1);
								vert.AssignAttachingGroups(attachingGroupList);
								vert.AssignAttachingSmoothGroup();
							}
							else
							{
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = u;
								vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = v;
							}
						}
					}
				}
				else
				{
					for (int i = 0; i < slices; i++)
					{
						Vertex vert = (Vertex)(vertsCurStack[i]);
						Vector3 col0 = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
						col0.Y = 0;
						col0.Normalize();

						float angle = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(0, 0, 1), col0, new Vector3(0, 1, 0), true);
						float u = 0.5f * angle / ((float)Math.PI);
						// Body v always spans 0.9 to 0.1 here, whatever the cap mode.
						float v = 0.9f - (stackLevel - capStacks) * 0.8f / bodyStacks;
						if (i == 0) // handle seam wrap
						{
							ArrayList polysAtTopGap = polysPerStackGap[stackLevel];
							ArrayList polysAtBtmGap = polysPerStackGap[stackLevel - 1];
							VertexAttachingGroup attachingGroup0 = new VertexAttachingGroup();
							if (polysAtTopGap.Count > 0)
							{
								attachingGroup0.AddPoly((Polygon)(polysAtTopGap[slices - 1]));
							}
							if (polysAtBtmGap.Count > 0)
							{
								attachingGroup0.AddPoly((Polygon)(polysAtBtmGap[slices - 1]));
							}
							attachingGroup0.u = 1;
							attachingGroup0.v = v;

							VertexAttachingGroup attachingGroup1 = new VertexAttachingGroup();
							if (polysAtTopGap.Count > 0)
							{
								attachingGroup1.AddPoly((Polygon)(polysAtTopGap[0]));
							}
							if (polysAtBtmGap.Count > 0)
							{
								attachingGroup1.AddPoly((Polygon)(polysAtBtmGap[0]));
							}
							attachingGroup1.u = 0;
							attachingGroup1.v = v;

							vert.ClearAttachingGroups();
							ArrayList attachingGroupList = new ArrayList();
							attachingGroupList.Add(attachingGroup0);
							attachingGroupList.Add(attachingGroup1);
							vert.AssignAttachingGroups(attachingGroupList);
							vert.AssignAttachingSmoothGroup();
						}
						else
						{
							vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = u;
							vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.v = v;
						}


						if (stackLevel == capStacks || stackLevel == capStacks + bodyStacks)
						{
							ArrayList polysAtBtmGap = polysPerStackGap[stackLevel - 1];
							ArrayList polysAtTopGap = polysPerStackGap[stackLevel];
							if (polysAtBtmGap.Count > 0 && polysAtTopGap.Count > 0)
							{
								ArrayList polysGroup1 = new ArrayList();
								polysGroup1.Add(polysAtBtmGap[(slices + i - 1) % slices]);
								polysGroup1.Add(polysAtBtmGap[i]);
								VertexSmoothGroup smoothGroup1 = new VertexSmoothGroup();
								smoothGroup1.AssignPolys(polysGroup1);

								ArrayList polysGroup2 = new ArrayList();
								polysGroup2.Add(polysAtTopGap[(slices + i - 1) % slices]);
								polysGroup2.Add(polysAtTopGap[i]);
								VertexSmoothGroup smoothGroup2 = new VertexSmoothGroup();
								smoothGroup2.AssignPolys(polysGroup2);

								vert.ClearSmoothGroups();
								vert.AddSmoothGroup(ref smoothGroup1);
								vert.AddSmoothGroup(ref smoothGroup2);
								vert.AssignAttachingSmoothGroup();
							}
						}
					}
				}
			}

			foreach (Vertex vert in component.ar_Vertexs)
			{
				for (int ati = 0; ati < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; ati++)
				{
					if (ati == 0)
					{
						vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u = 1 - vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0.u;
					}
					else
					{
						vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[ati - 1].u = 1 - vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[ati - 1].u;
					}
				}
			}


			for (int stackLevel = 0; stackLevel < (numVerts_body - 1); stackLevel++)
			{
				foreach (Polygon poly in polysPerStackGap[stackLevel])
				{
					if (stackLevel < capStacks)
					{
						poly.AddSmoothGroup(1);
					}
					else if (stackLevel >= capStacks + bodyStacks)
					{
						poly.AddSmoothGroup(3);
					}
					else
					{
						poly.AddSmoothGroup(2);
					}
				}
			}

			// There is no n-gon path: any quad-cap build that is not noCap fills both ends with
			// Util.QuadCap.
			if (quadCap && !noCap)
			{
				for (int nepn = 0; nepn < 2; nepn++)
				{
					ArrayList vertsCurProcessing;
					if (nepn == 0)
					{
						vertsCurProcessing = verticesSetPerStack[1];
					}
					else
					{
						vertsCurProcessing = verticesSetPerStack[verticesSetPerStack.Length - 2];
					}
					((Vertex)vertsCurProcessing[(vertsCurProcessing.Count - (quarterSlices / 2)) % vertsCurProcessing.Count]).weight = 1.0f;
					((Vertex)vertsCurProcessing[(vertsCurProcessing.Count - (quarterSlices / 2) + quarterSlices) % vertsCurProcessing.Count]).weight = 1.0f;
					ArrayList vertsEachSlice, polys;
					Vertex[,] polysPerSlice;
					Util.QuadCap(component, vertsCurProcessing, float.NaN, 0, true, null, null, out vertsEachSlice, out polys, out polysPerSlice);
					if (nepn == 0)
					{
						foreach (Polygon poly in polys)
						{
							PolysTop.Add(poly);
						}
					}
					else if (nepn == 1)
					{
						foreach (Polygon poly in polys)
						{
							PolysBottom.Add(poly);
						}
					}

					foreach (Vertex vert in vertsCurProcessing)
					{
						vert.weight = 0;
						if (capStacks > 1)
						{
							vert.SmoothWhole();
						}
					}
				}
			}

			// Material assignment and side classification follow as in CreateComponentStatic,
			// without compacting the arrays first.
			foreach (Polygon poly in component.ar_Polys)
			{
				poly.skinMaterial = skinMat;
			}

			ArrayList faces = new ArrayList();
			foreach (Polygon poly in component.ar_Polys)
			{
				Polygon polyCur = poly;
				polyCur.generalFlag = true;
			}
			foreach (Polygon poly in PolysTop)
			{
				poly.generalFlag = false;
			}
			foreach (Polygon poly in PolysBottom)
			{
				poly.generalFlag = false;
			}
			foreach (Polygon poly in component.ar_Polys)
			{
				if (poly.generalFlag)
				{
					faces.Add(poly);
				}
			}
			float cosa = (float)Math.Cos(Geometry.DegreeToRadian(45));
			float cosb = (float)Math.Cos(Geometry.DegreeToRadian(60));
			Vector3 dirX = new Vector3(1, 0, 0);
			Vector3 dirX_nega = new Vector3(-1, 0, 0);
			Vector3 dirZ = new Vector3(0, 0, 1);
			Vector3 dirZ_nega = new Vector3(0, 0, -1);
			foreach (Polygon poly in faces)
			{
				SlimDX.Vector3 faceDir = BasePolygon.GetAverageNormal(poly);
				faceDir.Y = 0;
				faceDir = My3DUtil.NormalizeVector3(faceDir);
				if (Vector3.Dot(faceDir, dirX) > cosa)
				{
					PolysRight.Add(poly);
				}
				else if (Vector3.Dot(faceDir, dirX_nega) > cosa)
				{
					PolysLeft.Add(poly);
				}
				else if (Vector3.Dot(faceDir, dirZ) > cosa)
				{
					PolysBack.Add(poly);
				}
				else if (Vector3.Dot(faceDir, dirZ_nega) > cosa)
				{
					PolysFront.Add(poly);
				}
			}
		}

		/// <summary>
		/// Gathers sizes from the controls, using 0 if a read throws, and lets ref sizes from an
		/// active drag override them. It maps the cap segment count: -1 means open ends, 0 an n-gon
		/// cap, anything else that many cap stacks, at least 1.
		/// </summary>
		protected override void CreateComponent(bool final, out Component component, out ArrayList materials)
		{
			float radius1 = 0;
			try
			{
				radius1 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value;
			}
			catch { }
			if (refRadius1 != null)
			{
				radius1 = refRadius1.f;
			}
			float radius2 = 0;
			try
			{
				radius2 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value;
			}
			catch { }
			if (refRadius2 != null)
			{
				radius2 = refRadius2.f;
			}
			float length = 0;
			try
			{
				length = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value;
			}
			catch { }
			if (refHeight != null)
			{
				length = Math.Abs(refHeight.f);
			}

			int sliceSegs = My3DUtil.GetIntegerValueFromNudControl(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudSlices);

			int stackSegs = My3DUtil.GetIntegerValueFromNudControl(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudStacks);

			int capSegs = My3DUtil.GetIntegerValueFromNudControl(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCapStacks);

			// Quad-cap layout is used for quad caps with even slices and for both special cap
			// counts; capSegs 0 passes quadCap true, noCap false, ngonCap true and capStacks 1. An
			// odd slice count turns a checked quad cap into pole fans.
			CreateComponentStatic(modelDesigner, (QuadCap && sliceSegs % 2 == 0) || (capSegs == 0 || capSegs == -1), (capSegs == -1), (capSegs == 0), radius1, radius2, length, sliceSegs, stackSegs, Math.Max(1, capSegs), out component, out materials);

			// Sizes of the last build. Undo data and side resizing use them as the starting sizes.
			CreatedCylinderHeight = length;
			CreatedCylinderRadia1 = radius1;
			CreatedCylinderRadia2 = radius2;

			// After each build the polygon screen rectangles are flagged for update and the
			// selection is marked as changed.
			this.OnViewChanged();
			modelDesigner.changeFlags.selectionChanged = true;
		}

		/// <summary>
		/// Culling is off for the open-ended build (cap segments -1).
		/// </summary>
		protected override bool NoCull()
		{
			return My3DUtil.GetIntegerValueFromNudControl(modelDesigner.mainForm.bodyModControl.cylinderParamControl.nudCapStacks) == -1;
		}

		protected override object RetrieveUndoRedoExtraData()
		{
			UndorRedoExtraData data = new UndorRedoExtraData();
			data.objectMatrixFlipped = this.objectMatrixFlipped;
			data.SegsSlice = modelDesigner.mainForm.bodyModControl.cylinderParamControl.SegsSlice;
			data.SegsCap = modelDesigner.mainForm.bodyModControl.cylinderParamControl.SegsCap;
			data.SegsStack = modelDesigner.mainForm.bodyModControl.cylinderParamControl.SegsStack;
			data.height = CreatedCylinderHeight;
			data.radius1 = CreatedCylinderRadia1;
			data.radius2 = CreatedCylinderRadia2;
			return data;
		}

		/// <summary>
		/// Restores flip, segment counts and sizes (index 1 length, 0 radius1, 2 radius2), then
		/// rebuilds.
		/// </summary>
		protected override void ApplyUndoRedoExtraData(object dataIn)
		{
			UndorRedoExtraData data = (UndorRedoExtraData)dataIn;
			this.objectMatrixFlipped = data.objectMatrixFlipped;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.SegsSlice = data.SegsSlice;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.SegsCap = data.SegsCap;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.SegsStack = data.SegsStack;
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, data.height);
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, data.radius1);
			modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, data.radius2);
			OnObjectParamValueChanged();
		}

		float CreatedCylinderHeight;
		float CreatedCylinderRadia1;
		float CreatedCylinderRadia2;

		/// <summary>
		/// Taper offsets captured when a record is created: kR1 = radius1 - radius2 and kR2 is its
		/// negative, so kR1 &gt; kR2 exactly when radius1 is larger. Starting at 1 and 1, they
		/// compare equal until the first record.
		/// </summary>
		float kR1 = 1;
		float kR2 = 1;
		protected override void OnRecordCreated()
		{
			float cpr1 = CreatedCylinderRadia1;
			float cpr2 = CreatedCylinderRadia2;
			float maxRadia = Math.Max(cpr1, cpr2);
			kR1 = (cpr1 - cpr2);
			kR2 = (cpr2 - cpr1);

			base.OnRecordCreated();
		}

		#region Side Scaling 

		/// <summary>
		/// Size-setting mode is on whenever any side is selected.
		/// </summary>
		public override bool IsInSizeSettingMode
		{
			get
			{
				return leftSideSelected || rightSideSelected || topSideSelected || bottomSideSelected || frontSideSelected || backSideSelected;
			}
		}

		/// <summary>
		/// Frame for side resizing: the origin is at the centre of the selected side in world
		/// space, and the axes come from the base matrix, turned so local X points out of that
		/// side.
		/// </summary>
		public override Matrix GetSideSettingMatrix()
		{
			Matrix mat = createdCharacter.character.baseMatrix;
			float maxRadius = Math.Max(CreatedCylinderRadia1, CreatedCylinderRadia2);

			// Cap sides sit half the length off-centre; lateral sides sit at the larger of the two
			// radii.
			Vector3 offset = Vector3.Zero;
			if (this.topSideSelected)
			{
				offset = new Vector3(0, -0.5f * CreatedCylinderHeight, 0);
			}
			else if (this.bottomSideSelected)
			{
				offset = new Vector3(0, 0.5f * this.CreatedCylinderHeight, 0);
			}
			else if (this.leftSideSelected)
			{
				offset = new Vector3(-maxRadius, 0, 0);
			}
			else if (this.rightSideSelected)
			{
				offset = new Vector3(maxRadius, 0, 0);
			}
			else if (this.frontSideSelected)
			{
				offset = new Vector3(0, 0, -maxRadius);
			}
			else if (this.backSideSelected)
			{
				offset = new Vector3(0, 0, maxRadius);
			}

			// The component-space offset is taken to world space and written as the translation
			// row.
			offset = Vector3.TransformCoordinate(offset, ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix);
			mat.M41 = offset.X;
			mat.M42 = offset.Y;
			mat.M43 = offset.Z;

			// Rotations apply in local space ahead of mat. Z by -90 degrees sends local X to -Y
			// (top, at -length/2), +90 sends it to +Y (bottom), and 180 to -X (left). Y by +90
			// sends X to -Z (front), -90 to +Z (back); right keeps X.
			if (this.leftSideSelected)
			{
				mat = Matrix.RotationZ(Geometry.DegreeToRadian(180)) * mat;
			}
			else if (this.rightSideSelected)
			{
				mat = mat;
			}
			else if (this.topSideSelected)
			{
				mat = Matrix.RotationZ(-(Geometry.DegreeToRadian(90))) * mat;
			}
			else if (this.bottomSideSelected)
			{
				mat = Matrix.RotationZ((Geometry.DegreeToRadian(90))) * mat;
			}
			else if (this.frontSideSelected)
			{
				mat = Matrix.RotationY((Geometry.DegreeToRadian(90))) * mat;
			}
			else if (this.backSideSelected)
			{
				mat = Matrix.RotationY(-(Geometry.DegreeToRadian(90))) * mat;
			}

			return mat;
		}

		/// <summary>
		/// Side resizing that handles only top and bottom selections. It measures moves in
		/// component space, and snapped gizmo distances set both radii directly.
		/// </summary>
		public void SetSize_Old(Vector3 vMoveIn, ReferenceVector3 snapPt)
		{
			Matrix mat_component_to_world = ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix;
			Matrix mat_component_to_world_inverted = Matrix.Invert(mat_component_to_world);
			Vector3 vMove = Vector3.TransformNormal(vMoveIn, mat_component_to_world_inverted);
			if (snapPt != null)
			{
				snapPt.v = Vector3.TransformCoordinate(snapPt.v, mat_component_to_world_inverted);
			}
			Matrix mat_hFrame_Rotation_Inverted = Matrix.Invert(My3DUtil.NormalizeMatrix(GetSideSettingMatrix() * mat_component_to_world_inverted));

			Vector3 vMove_FrameRotated = Vector3.TransformNormal(vMove, mat_hFrame_Rotation_Inverted);

			bool altDown = modelDesigner.mainForm.Key_Alt_Down && modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated;


			// A snap with a Y, Z or Y+Z gizmo sets the radius to the snap's distance from the
			// frame axis and returns at once.
			if (snapPt != null && modelDesigner.transformManager.motionGismo.selectedAxisIndex3 < 0)// x drag == UI - no anchor point position
			{
				Vector3 v1 = Vector3.TransformCoordinate(snapPt.v, mat_hFrame_Rotation_Inverted);
				float snapPtDist = -1;

				if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 && modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)            // y drag
				{
					snapPtDist = Math.Abs(v1.Y);
				}
				else if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 && modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)  // z drag
				{
					snapPtDist = Math.Abs(v1.Z);
				}
				else if ((modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 && modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2) || // y + z
									(modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 && modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1))
				{
					snapPtDist = (float)Math.Sqrt(v1.Y * v1.Y + v1.Z * v1.Z);
				}

				if (snapPtDist >= 0)
				{
					if (!altDown || topSideSelected)
					{
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, snapPtDist);
					}
					if (!altDown || bottomSideSelected)
					{
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, snapPtDist);
					}

					OnObjectParamValueChanged();
					return;
				}
			}

			Vector3 correspondingOffsetTransform = Vector3.Zero;
			if (this.bottomSideSelected)
			{
				if (snapPt != null || (Math.Abs(vMove.Y) > 0.0001f * Math.Abs(vMove.X) && Math.Abs(vMove.Y) > 0.0001f * Math.Abs(vMove.Z)))
				{
					float length = CreatedCylinderHeight;

					// A length change here keeps the top fixed: length 4 and a Y move of 1 give
					// length 5 and a centre shift of 0.5.
					float len = Math.Max(vMove.Y, -0.5f * length) + 0.5f * length;
					if (snapPt != null)
					{
						len = snapPt.v.Y;
					}
					float len2 = len + 0.5f * length;
					float len3 = 0.5f * (len - 0.5f * length);
					if (len2 < 0)
					{
						len2 = 0;
						len3 = len;
					}
					correspondingOffsetTransform = new Vector3(0, len3, 0);
					modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, len2);
				}
				if (Math.Abs(vMove.X) > 0.0001f * Math.Abs(vMove.Y) || Math.Abs(vMove.Z) > 0.0001f * Math.Abs(vMove.Y))
				{
					float rad;
					if (Math.Abs(vMove_FrameRotated.Y) > Math.Abs(vMove_FrameRotated.Z))
					{
						rad = vMove_FrameRotated.Y;
					}
					else
					{
						rad = -vMove_FrameRotated.Z;
					}

					float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
					float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);
					if (!altDown || topSideSelected)
					{
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
					}
					if (!altDown || bottomSideSelected)
					{
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
			}
			else if (this.topSideSelected)
			{
				if (snapPt != null || (Math.Abs(vMove.Y) > 0.0001f * Math.Abs(vMove.X) && Math.Abs(vMove.Y) > 0.0001f * Math.Abs(vMove.Z)))
				{
					float length = CreatedCylinderHeight;

					float len = Math.Min(vMove.Y, 0.5f * length) - 0.5f * length;
					if (snapPt != null)
					{
						len = snapPt.v.Y;
					}
					float len2 = -len + 0.5f * length;
					float len3 = 0.5f * (len + 0.5f * length);
					if (len2 < 0)
					{
						len2 = 0;
						len3 = len;
					}
					correspondingOffsetTransform = new Vector3(0, len3, 0);
					modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, len2);
				}

				if (Math.Abs(vMove.X) > 0.0001f * Math.Abs(vMove.Y) || Math.Abs(vMove.Z) > 0.0001f * Math.Abs(vMove.Y))
				{
					float rad;
					if (Math.Abs(vMove_FrameRotated.Y) > Math.Abs(vMove_FrameRotated.Z))
					{
						rad = vMove_FrameRotated.Y;
					}
					else
					{
						rad = -vMove_FrameRotated.Z;
					}

					float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
					float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);
					if (!altDown || topSideSelected)
					{
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
					}
					if (!altDown || bottomSideSelected)
					{
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
			}

			// Rebuilds, then moves the character to the shifted centre if there is one.
			OnObjectParamValueChanged();

			if (correspondingOffsetTransform != Vector3.Zero)
			{
				correspondingOffsetTransform = SlimDX.Vector3.TransformCoordinate(correspondingOffsetTransform, mat_component_to_world);
				SlimDX.Matrix characterMatrix = createdCharacter.character.baseMatrix;
				characterMatrix.M41 = correspondingOffsetTransform.X;
				characterMatrix.M42 = correspondingOffsetTransform.Y;
				characterMatrix.M43 = correspondingOffsetTransform.Z;
				createdCharacter.character.baseMatrix = characterMatrix;
				createdCharacter.character.UpdateFrameMatrices();
			}
		}

		/// <summary>
		/// Resizes from the selected side. The move, a snap point or an injected change is
		/// expressed in the side frame, where X runs along the side's outward direction. It is then
		/// turned into new sizes and a component-space centre offset that repositions the object
		/// after the rebuild.
		/// </summary>
		public override void SetSizeCore(Vector3 vMoveIn, ReferenceVector3 snapPt, ReferenceVector3 refVMove)
		{
			// Whole-object resizing handled by the base takes precedence.
			if (SetSizeCore_WholeObject(ref vMoveIn, snapPt, refVMove))
			{
				return;
			}

			// A copy is kept because snapPt is rewritten into component space below.
			if (snapPt != null)
			{
				refSnapPt = new ReferenceVector3(snapPt.v);
			}
			else { refSnapPt = null; }

			// Frame matrices are read before the rebuild, so the offset below is computed against
			// the old frame.
			Matrix mat_component_to_world = ((Component)createdCharacter.components[0]).frame.CombinedTransformationMatrix;
			Matrix mat_component_to_world_inverted = Matrix.Invert(mat_component_to_world);
			Vector3 vMove = Vector3.TransformNormal(vMoveIn, mat_component_to_world_inverted);
			if (snapPt != null)
			{
				snapPt.v = Vector3.TransformCoordinate(snapPt.v, mat_component_to_world_inverted);
			}
			Matrix mat_hFrame_Rotation_Inverted = Matrix.Invert(My3DUtil.NormalizeMatrix(GetSideSettingMatrix() * mat_component_to_world_inverted));

			Vector3 vMove_FrameRotated = Vector3.TransformNormal(vMove, mat_hFrame_Rotation_Inverted);
			// OnValueChanged passes its change here directly in frame space, bypassing the
			// conversions.
			if (refVMove != null)
			{
				vMove_FrameRotated = refVMove.v;
			}
			ReferenceVector3 snapPt_FrameRotated = null;
			if (snapPt != null)
			{
				snapPt_FrameRotated = new ReferenceVector3(Vector3.TransformCoordinate(snapPt.v, mat_hFrame_Rotation_Inverted));
			}

			// Starts equal to the move; only snapping gives the far end a different radius change.
			Vector3 vMoveForOppositeEnd = vMove_FrameRotated;

			// The option cycler inverts the Alt state.
			bool altDown = modelDesigner.mainForm.Key_Alt_Down;
			if (modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated)
			{
				altDown = !altDown;
			}

			// Starting sizes come from the last build and are taken before any AssignSize call, so
			// every branch measures from the same cylinder.
			float heightIni = CreatedCylinderHeight;
			float radiusMaxIni = Math.Max(CreatedCylinderRadia1, CreatedCylinderRadia2);

			// Radius coupling through kR1/kR2 applies only while a mouse button is down, so
			// numeric edits change both radii by the same amount.
			bool anyMouseClick = graphicWindow.selectedPresentTarget.cursorClerk.IsAnyButtonDown;

			// Snapping replaces move components with distances implied by the snap point,
			// depending on which gizmo axes are selected.
			if (snapPt_FrameRotated != null && modelDesigner.transformManager.motionGismo.selectedAxisIndex3 < 0)// x drag == UI - no anchor point position
			{
				if (topSideSelected || bottomSideSelected)
				{
					if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
					{
						vMove_FrameRotated.X = snapPt_FrameRotated.v.X;
					}
					if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
					{
						if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)//y + z
						{
							vMove_FrameRotated.Z = 0;
							vMoveForOppositeEnd.Z = 0;
							// On a cap, a Y+Z gizmo turns the snap's radial distance into a radius
							// change per end: a snap at frame Y 3, Z 4 is 5 from the axis, so
							// radius 2 changes by 3. Z is zeroed for both ends.
							vMove_FrameRotated.Y = (float)Math.Sqrt(snapPt_FrameRotated.v.Y * snapPt_FrameRotated.v.Y + snapPt_FrameRotated.v.Z * snapPt_FrameRotated.v.Z) - this.CreatedCylinderRadia1;
							vMoveForOppositeEnd.Y = (float)Math.Sqrt(snapPt_FrameRotated.v.Y * snapPt_FrameRotated.v.Y + snapPt_FrameRotated.v.Z * snapPt_FrameRotated.v.Z) - this.CreatedCylinderRadia2;
						}
						else // y move
						{
							vMove_FrameRotated.Z = 0;
							vMoveForOppositeEnd.Z = 0;
							// With only Y selected, the distance is |Y|.
							vMove_FrameRotated.Y = Math.Abs(snapPt_FrameRotated.v.Y) - this.CreatedCylinderRadia1;
							vMoveForOppositeEnd.Y = Math.Abs(snapPt_FrameRotated.v.Y) - this.CreatedCylinderRadia2;
						}
					}
					else if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)	// z move
					{
						vMove_FrameRotated.Y = 0;
						vMoveForOppositeEnd.Y = 0;
						// Z changes are negated because the radius change is later read as -Z.
						vMove_FrameRotated.Z = -(Math.Abs(snapPt_FrameRotated.v.Z) - this.CreatedCylinderRadia1);
						vMoveForOppositeEnd.Z = -(Math.Abs(snapPt_FrameRotated.v.Z) - this.CreatedCylinderRadia2);
					}
				}
				else if (leftSideSelected || rightSideSelected || backSideSelected || frontSideSelected)	// this by itself does not work on its own - when a big radius when snapped to the sihouette edge 
				{
					// On a lateral side, an X+Y or X+Z gizmo fits a circle through the opposite
					// side at -2R and the snap point, centred on the frame X axis. The near side
					// moves to that circle's far end. With R 1 and a snap at (0, 1, 0), the chord
					// from (-2, 0, 0) is √5 long at 26.6 degrees, giving 1.25 and a new X of 0.5.
					if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)// x handle on yz plane gesture
					{
						if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
						{
							if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
							{
								Vector3 lineStart = new Vector3(-2 * radiusMaxIni, 0, 0);
								Vector3 lineEnd = new Vector3(snapPt_FrameRotated.v.X, snapPt_FrameRotated.v.Y, 0);
								Vector3 vd = lineEnd - lineStart;
								float vdLen = vd.Length();

								float angle = My3DUtil.GetAngleBetweenTwoVectors(lineEnd - lineStart, new Vector3(1, 0, 0));
								// Chords steeper than 85 degrees are skipped, since cos(angle)
								// then approaches zero.
								if (angle < Geometry.DegreeToRadian(85))
								{
									float verticalDistance = 0.5f * vdLen / (float)Math.Cos(angle);
									float newCenterX = lineStart.X + 2 * verticalDistance;
									vMove_FrameRotated.X = newCenterX;
									vMove_FrameRotated.Y = 0;
									vMove_FrameRotated.Z = 0;
								}
							}
							else if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
							{
								Vector3 lineStart = new Vector3(-2 * radiusMaxIni, 0, 0);
								Vector3 lineEnd = new Vector3(snapPt_FrameRotated.v.X, 0, snapPt_FrameRotated.v.Z);
								Vector3 vd = lineEnd - lineStart;
								float vdLen = vd.Length();
								float angle = My3DUtil.GetAngleBetweenTwoVectors(lineEnd - lineStart, new Vector3(1, 0, 0));
								if (angle < Geometry.DegreeToRadian(85))
								{
									float verticalDistance = 0.5f * vdLen / (float)Math.Cos(angle);
									float newCenterX = lineStart.X + 2 * verticalDistance;
									vMove_FrameRotated.X = newCenterX;
									vMove_FrameRotated.Y = 0;
									vMove_FrameRotated.Z = 0;
								}
							}
							else // only x move
							{
								vMove_FrameRotated.X = snapPt_FrameRotated.v.X;
								vMove_FrameRotated.Y = 0;
								vMove_FrameRotated.Z = 0;
							}
						}
					}
					else
					{
						// A Y move compares the snap's |Y| with half the height; a Z move compares
						// |Z| with the larger radius.
						if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)// y move
						{
							vMove_FrameRotated.Y = Math.Abs(snapPt_FrameRotated.v.Y) - 0.5f * heightIni;
						}
						if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)	// z move
						{
							vMove_FrameRotated.X = 0;
							vMoveForOppositeEnd.X = 0;
							vMove_FrameRotated.Z = -(Math.Abs(snapPt_FrameRotated.v.Z) - radiusMaxIni);
							vMoveForOppositeEnd.Z = -(Math.Abs(snapPt_FrameRotated.v.Z) - radiusMaxIni);
						}
					}
				}
			}

			// From here each side turns the frame move into sizes and an optional component-space
			// centre offset.
			Vector3 correspondingOffsetTransform = Vector3.Zero;
			if (bottomSideSelected)
			{
				// On a cap, frame X is the outward axis, so X changes the length and Y or -Z
				// change the radii. The tiny factors keep a purely radial move from touching the
				// length, and vice versa.
				if (Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Y) && Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
				{
					float length = heightIni;

					// The length grows with X while the opposite end stays put: length 4 and X 1
					// give 5 and a centre shift of 0.5. X below -4 clamps to length 0 with the
					// centre at the far end, -2.
					float len = Math.Max(vMove_FrameRotated.X, -length) + 0.5f * length;
					float len2 = len + 0.5f * length;
					float len3 = 0.5f * (len - 0.5f * length);
					if (len2 < 0)
					{
						len2 = 0;
						len3 = len;
					}
					correspondingOffsetTransform = new Vector3(0, len3, 0);
					// Moving beyond the far end calls HandleSideToggle with true, unless the
					// change came through refVMove.
					bool signFlipped = vMove_FrameRotated.X < -length;
					HandleSideToggle(signFlipped && refVMove == null);

					if (signFlipped)
					{
						len = 0;
					}

					modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, len2);
				}

				if (Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.X) || Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.X))
				{
					float rad;
					if (Math.Abs(vMove_FrameRotated.Y) > Math.Abs(vMove_FrameRotated.Z))
					{
						rad = vMove_FrameRotated.Y;
					}
					else
					{
						rad = -vMove_FrameRotated.Z;
					}

					// rad and rad2 differ only when snapping gave each end its own target.
					float rad2;
					if (Math.Abs(vMoveForOppositeEnd.Y) > Math.Abs(vMoveForOppositeEnd.Z))
					{
						rad2 = vMoveForOppositeEnd.Y;
					}
					else
					{
						rad2 = -vMoveForOppositeEnd.Z;
					}

					float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
					float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad2);

					// While dragging without Alt, the smaller radius is rederived from the larger
					// to keep the taper offset, as in Update.
					if (!altDown && anyMouseClick)
					{
						if (kR1 > kR2)
						{
							r2 = Math.Max(0, r1 - kR1);
						}
						else
						{
							r1 = Math.Max(0, r2 - kR2);
						}
					}
					// Alt limits the change to the selected end: top edits radius1, bottom edits
					// radius2.
					if (!altDown || topSideSelected)
					{
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
					}
					if (!altDown || bottomSideSelected)
					{
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
			}
			else if (topSideSelected)
			{
				if (Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Y) && Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
				{
					float length = heightIni;
					// Mirror of the bottom case using -X: length 4 and X 1 give len -3, length 5
					// and a centre shift of -0.5.
					float len = Math.Min(-vMove_FrameRotated.X, length) - 0.5f * length;
					float len2 = -len + 0.5f * length;
					float len3 = 0.5f * (len + 0.5f * length);
					if (len2 < 0) // caller check also necessary to snapping
					{
						len2 = 0;
						len3 = len;
					}
					correspondingOffsetTransform = new Vector3(0, len3, 0);
					bool signFlipped = (-vMove_FrameRotated.X > length);
					HandleSideToggle(signFlipped && refVMove == null);

					if (signFlipped)
					{
						len = 0;
					}

					modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, len2);
				}

				if (Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.X) || Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.X))
				{
					float rad;
					if (Math.Abs(vMove_FrameRotated.Y) > Math.Abs(vMove_FrameRotated.Z))
					{
						rad = vMove_FrameRotated.Y;
					}
					else
					{
						rad = -vMove_FrameRotated.Z;
					}

					float rad2;
					if (Math.Abs(vMoveForOppositeEnd.Y) > Math.Abs(vMoveForOppositeEnd.Z))
					{
						rad2 = vMoveForOppositeEnd.Y;
					}
					else
					{
						rad2 = -vMoveForOppositeEnd.Z;
					}

					float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
					float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad2);

					if (!altDown && anyMouseClick)
					{
						if (kR1 > kR2)
						{
							r2 = Math.Max(0, r1 - kR1);
						}
						else
						{
							r1 = Math.Max(0, r2 - kR2);
						}
					}
					if (!altDown || topSideSelected)
					{
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
					}
					if (!altDown || bottomSideSelected)
					{
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
			}
			else if (leftSideSelected)
			{
				// With the gizmo's X axis on a lateral side, X changes the diameter: for radius 1,
				// X 0.5 gives diameter 2.5 and X -0.5 gives 1.5. With a single gizmo axis, moving
				// past the opposite side sets the diameter to 0 and toggles the side.
				if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
				{
					float radius = 2 * radiusMaxIni;
					float length_total = 0;
					bool hasLength = false;
					if (Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Y) && Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{
						float length = radius;

						float len222 = Math.Abs(Math.Min(-vMove_FrameRotated.X, length) - 0.5f * length) + 0.5f * length;
						if (len222 < 0)
						{
							len222 = 0;
						}
						if (modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
						{
							bool signFlipped = (-vMove_FrameRotated.X > length);
							HandleSideToggle(signFlipped && refVMove == null);

							if (signFlipped)
							{
								len222 = 0;
							}
						}
						// Half the diameter is the new radius.
						length_total = 0.5f * len222;
						hasLength = true;
					}

					float radius_rightward_toChange = 0;
					bool hasRadius = false;
					if (Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.X) || Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.X))
					{
						float rad;
						if (Math.Abs(vMove_FrameRotated.Y) > Math.Abs(vMove_FrameRotated.Z))
						{
							rad = vMove_FrameRotated.Y;
						}
						else
						{
							rad = -vMove_FrameRotated.Z;
						}

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						radius_rightward_toChange = r1;
						hasRadius = true;
					}

					// The new radius is the larger of the length-derived and radius-derived values
					// when both apply; otherwise it is whichever one exists.
					float rad_for_opposite = Math.Max(length_total, radius_rightward_toChange);

					if (hasLength && hasRadius)
					{
						rad_for_opposite = Math.Max(length_total, radius_rightward_toChange);
					}
					else if (hasLength)
					{
						rad_for_opposite = length_total;
					}
					else if (hasRadius)
					{
						rad_for_opposite = radius_rightward_toChange;
					}

					if (hasLength || hasRadius)
					{
						float lenOffset2 = 0.5f * (radius - 2 * rad_for_opposite + radius);
						correspondingOffsetTransform = new Vector3(lenOffset2, 0, 0);

						// Both radii change by the same amount as the larger one, before coupling
						// is applied.
						float rad = rad_for_opposite - radiusMaxIni;
						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
				else
				{
					// Without the X axis, Y changes the length symmetrically (length 4 with Y 0.5
					// becomes 5), and Z or X move the side to change both radii.
					if (Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{
						float oriLen = 2 * (0.5f * heightIni + vMove_FrameRotated.Y);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, Math.Max(0, oriLen));
					}
					if (Math.Abs(vMove_FrameRotated.Z) > Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.Y))
					{
						float radius = 2 * radiusMaxIni;
						float lenOffset;
						if (radius > 0)
						{
							lenOffset = Math.Min(vMove_FrameRotated.Z, 0.5f * radius) - 0.5f * radius;
						}
						else
						{
							lenOffset = 0;
						}
						float roundedLenOffset = -lenOffset + 0.5f * radius;
						float roundedLenOffset2 = 0.5f * (lenOffset + 0.5f * radius);
						if (roundedLenOffset < 0)
						{
							roundedLenOffset = 0;
							roundedLenOffset2 = lenOffset;
						}

						correspondingOffsetTransform = new Vector3(roundedLenOffset2, 0, 0);
						float rad = 0.5f * roundedLenOffset - radiusMaxIni;

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
					else if (Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Y) && Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{

						float radius = 2 * radiusMaxIni;
						float centroidOffset3;
						if (radius > 0)
						{
							centroidOffset3 = Math.Max(vMove_FrameRotated.X, -0.5f * radius) + 0.5f * radius;
						}
						else
						{
							centroidOffset3 = 0;
						}
						float roundedLenOffset3 = centroidOffset3 + 0.5f * radius;
						float roundedLenOffset4 = 0.5f * (centroidOffset3 - 0.5f * radius);
						if (roundedLenOffset3 < 0)
						{
							roundedLenOffset3 = 0;
							roundedLenOffset4 = centroidOffset3;
						}
						correspondingOffsetTransform = new Vector3(roundedLenOffset4, 0, 0);
						float rad2 = 0.5f * roundedLenOffset3 - radiusMaxIni;

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad2);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad2);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
			}
			else if (rightSideSelected)
			{
				// The right side mirrors the left with +X outward: radius 1 and X 0.5 give
				// diameter 2.5, and X below -2 collapses it.
				if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
				{
					float radius = 2 * radiusMaxIni;
					float length_total = 0;
					bool hasLength = false;
					if (Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Y) && Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{
						float length222 = Math.Max(vMove_FrameRotated.X, -radius) + 0.5f * radius + 0.5f * radius;
						if (length222 < 0)
						{
							length222 = 0;
						}

						if (modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
						{
							bool signFlipped = vMove_FrameRotated.X < -radius;
							HandleSideToggle(signFlipped && refVMove == null);
							if (signFlipped)
							{
								length222 = 0;
							}
						}
						length_total = 0.5f * length222;
						hasLength = true;
					}

					float radius_rightward_toChange = 0;
					bool hasRadius = false;
					if (Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.X) || Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.X))
					{
						float rad;
						if (Math.Abs(vMove_FrameRotated.Y) > Math.Abs(vMove_FrameRotated.Z))
						{
							rad = vMove_FrameRotated.Y;
						}
						else
						{
							rad = -vMove_FrameRotated.Z;
						}

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						radius_rightward_toChange = r1;
						hasRadius = true;
					}

					float rad_for_opposite = Math.Max(length_total, radius_rightward_toChange);

					if (hasLength && hasRadius)
					{
						rad_for_opposite = Math.Max(length_total, radius_rightward_toChange);
					}
					else if (hasLength)
					{
						rad_for_opposite = length_total;
					}
					else if (hasRadius)
					{
						rad_for_opposite = radius_rightward_toChange;
					}

					if (hasLength || hasRadius)
					{
						float lenOffset2 = 0.5f * (2 * rad_for_opposite - 0.5f * radius - 0.5f * radius);
						correspondingOffsetTransform = new Vector3(lenOffset2, 0, 0);

						float rad = rad_for_opposite - radiusMaxIni;
						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}

						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
				else
				{
					if (Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{
						float length = 2 * (0.5f * heightIni + vMove_FrameRotated.Y);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, Math.Max(0, length));
					}
					if (Math.Abs(vMove_FrameRotated.Z) > Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.Y))
					{
						float radius = 2 * radiusMaxIni;
						float centroidOffset;
						if (radius > 0)
						{
							centroidOffset = Math.Max(-vMove_FrameRotated.Z, -0.5f * radius) + 0.5f * radius;
						}
						else
						{
							centroidOffset = 0;
						}
						float roundedLenOffset = centroidOffset + 0.5f * radius;
						float roundedLenOffset2 = 0.5f * (centroidOffset - 0.5f * radius);
						if (roundedLenOffset < 0)
						{
							roundedLenOffset = 0;
							roundedLenOffset2 = centroidOffset;
						}
						correspondingOffsetTransform = new Vector3(roundedLenOffset2, 0, 0);
						float rad = 0.5f * roundedLenOffset - radiusMaxIni;

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
					else if (Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Y) && Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{
						float radius = 2 * radiusMaxIni;
						float centroidOffset;
						if (radius > 0)
						{
							centroidOffset = Math.Min(-vMove_FrameRotated.X, 0.5f * radius) - 0.5f * radius;
						}
						else
						{
							centroidOffset = 0;
						}
						float roundedLenOffset = -centroidOffset + 0.5f * radius;
						float roundedLenOffset2 = 0.5f * (centroidOffset + 0.5f * radius);
						if (roundedLenOffset < 0)
						{
							roundedLenOffset = 0;
							roundedLenOffset2 = centroidOffset;
						}
						correspondingOffsetTransform = new Vector3(roundedLenOffset2, 0, 0);
						float rad = 0.5f * roundedLenOffset - radiusMaxIni;

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
			}
			else if (frontSideSelected)
			{
				// Front and back repeat the left and right arithmetic with the centre offset along
				// Z.
				if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
				{
					float radius = 2 * radiusMaxIni;
					float length_total = 0;
					bool hasLength = false;
					if (Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Y) && Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{
						float length222 = Math.Abs(Math.Min(-vMove_FrameRotated.X, radius) - 0.5f * radius) + 0.5f * radius;
						if (length222 < 0)
						{
							length222 = 0;
						}
						if (modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
						{
							bool signFlipped = -vMove_FrameRotated.X > radius;
							HandleSideToggle(signFlipped && refVMove == null);

							if (signFlipped)
							{
								length222 = 0;
							}
						}
						length_total = 0.5f * length222;
						hasLength = true;
					}

					float radius_rightward_toChange = 0;
					bool hasRadius = false;
					if (Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.X) || Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.X))
					{
						float rad;
						if (Math.Abs(vMove_FrameRotated.Y) > Math.Abs(vMove_FrameRotated.Z))
						{
							rad = vMove_FrameRotated.Y;
						}
						else
						{
							rad = -vMove_FrameRotated.Z;
						}

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						radius_rightward_toChange = r1;
						hasRadius = true;
					}

					float rad_for_opposite = Math.Max(length_total, radius_rightward_toChange);

					if (hasLength && hasRadius)
					{
						rad_for_opposite = Math.Max(length_total, radius_rightward_toChange);
					}
					else if (hasLength)
					{
						rad_for_opposite = length_total;
					}
					else if (hasRadius)
					{
						rad_for_opposite = radius_rightward_toChange;
					}

					if (hasLength || hasRadius)
					{
						float lenOffset2 = 0.5f * (radius - 2 * rad_for_opposite + radius);
						correspondingOffsetTransform = new Vector3(0, 0, lenOffset2);

						float rad = rad_for_opposite - radiusMaxIni;
						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
				else
				{
					if (Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{
						float length = 2 * (0.5f * heightIni + vMove_FrameRotated.Y);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, Math.Max(0, length));
					}
					if (Math.Abs(vMove_FrameRotated.Z) > Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.Y))
					{
						float radius = 2 * radiusMaxIni;
						float centroidOffset;
						if (radius > 0)
						{
							centroidOffset = Math.Min(vMove_FrameRotated.Z, 0.5f * radius) - 0.5f * radius;
						}
						else
						{
							centroidOffset = 0;
						}
						float roundedLenOffset = -centroidOffset + 0.5f * radius;
						float roundedLenOffset2 = 0.5f * (centroidOffset + 0.5f * radius);
						if (roundedLenOffset < 0)
						{
							roundedLenOffset = 0;
							roundedLenOffset2 = centroidOffset;
						}
						correspondingOffsetTransform = new Vector3(0, 0, roundedLenOffset2);
						float rad = 0.5f * roundedLenOffset - radiusMaxIni;

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
					else if (Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Y) && Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{

						float radius = 2 * radiusMaxIni;
						float centroidOffset;
						if (radius > 0)
						{
							centroidOffset = Math.Min(-vMove_FrameRotated.X, 0.5f * radius) - 0.5f * radius;
						}
						else
						{
							centroidOffset = 0;
						}
						float roundedLenOffset = -centroidOffset + 0.5f * radius;
						float roundedLenOffset2 = 0.5f * (centroidOffset + 0.5f * radius);
						if (roundedLenOffset < 0)
						{
							roundedLenOffset = 0;
							roundedLenOffset2 = centroidOffset;
						}
						correspondingOffsetTransform = new Vector3(0, 0, roundedLenOffset2);
						float rad = 0.5f * roundedLenOffset - radiusMaxIni;

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
			}
			else if (backSideSelected)
			{
				if (modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
				{
					float radius = 2 * radiusMaxIni;
					float length_total = 0;
					bool hasLength = false;
					if (Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Y) && Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{
						float length222 = Math.Max(vMove_FrameRotated.X, -radius) + 0.5f * radius + 0.5f * radius;
						if (length222 < 0)
						{
							length222 = 0;
						}

						if (modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
						{
							bool signFlipped = vMove_FrameRotated.X < -radius;
							HandleSideToggle(signFlipped && refVMove == null);

							if (signFlipped)
							{
								length222 = 0;
							}
						}
						length_total = 0.5f * length222;
						hasLength = true;
					}

					float radius_rightward_toChange = 0;
					bool hasRadius = false;
					if (Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.X) || Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.X))
					{
						float rad;
						if (Math.Abs(vMove_FrameRotated.Y) > Math.Abs(vMove_FrameRotated.Z))
						{
							rad = vMove_FrameRotated.Y;
						}
						else
						{
							rad = -vMove_FrameRotated.Z;
						}

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						radius_rightward_toChange = r1;
						hasRadius = true;
					}

					float rad_for_opposite = Math.Max(length_total, radius_rightward_toChange);

					if (hasLength && hasRadius)
					{
						rad_for_opposite = Math.Max(length_total, radius_rightward_toChange);
					}
					else if (hasLength)
					{
						rad_for_opposite = length_total;
					}
					else if (hasRadius)
					{
						rad_for_opposite = radius_rightward_toChange;
					}

					if (hasLength || hasRadius)
					{
						float lenOffset2 = 0.5f * (2 * rad_for_opposite - 0.5f * radius - 0.5f * radius);
						correspondingOffsetTransform = new Vector3(0, 0, lenOffset2);

						float rad = rad_for_opposite - radiusMaxIni;
						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
				else
				{
					if (Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Y) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{
						float length = 2 * (0.5f * heightIni + vMove_FrameRotated.Y);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, Math.Max(0, length));
					}
					if (Math.Abs(vMove_FrameRotated.Z) > Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.X) && Math.Abs(vMove_FrameRotated.Z) > 0.0001f * Math.Abs(vMove_FrameRotated.Y))
					{
						float radius = 2 * radiusMaxIni;
						float centroidOffset;
						if (radius > 0)
						{
							centroidOffset = Math.Max(vMove_FrameRotated.Z, -0.5f * radius) + 0.5f * radius;
						}
						else
						{
							centroidOffset = 0;
						}
						float roundedLenOffset = centroidOffset + 0.5f * radius;
						float roundedLenOffset2 = 0.5f * (centroidOffset - 0.5f * radius);
						if (roundedLenOffset < 0)
						{
							roundedLenOffset = 0;
							roundedLenOffset2 = centroidOffset;
						}
						correspondingOffsetTransform = new Vector3(0, 0, roundedLenOffset2);
						float rad = 0.5f * roundedLenOffset - radiusMaxIni;

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
					else if (Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Y) && Math.Abs(vMove_FrameRotated.X) > 0.0001f * Math.Abs(vMove_FrameRotated.Z))
					{
						float radius = 2 * radiusMaxIni;
						float centroidOffset;
						if (radius > 0)
						{
							centroidOffset = Math.Max(vMove_FrameRotated.X, -0.5f * radius) + 0.5f * radius;
						}
						else
						{
							centroidOffset = 0;
						}
						float roundedLenOffset = centroidOffset + 0.5f * radius;
						float roundedLenOffset2 = 0.5f * (centroidOffset - 0.5f * radius);
						if (roundedLenOffset < 0)
						{
							roundedLenOffset = 0;
							roundedLenOffset2 = centroidOffset;
						}
						correspondingOffsetTransform = new Vector3(0, 0, roundedLenOffset2);
						float rad = 0.5f * roundedLenOffset - radiusMaxIni;

						float r1 = Math.Max(0, this.CreatedCylinderRadia1 + rad);
						float r2 = Math.Max(0, this.CreatedCylinderRadia2 + rad);

						if (!altDown && anyMouseClick)
						{
							if (kR1 > kR2)
							{
								r2 = Math.Max(0, r1 - kR1);
							}
							else
							{
								r1 = Math.Max(0, r2 - kR2);
							}
						}
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, r1);
						modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, r2);
					}
				}
			}

			// The matrix from before the rebuild is restored when there is no centre offset, so
			// only resizes that need it move the object.
			Matrix mat_BaseCharacter = createdCharacter.character.baseMatrix;
			OnObjectParamValueChanged();

			if (correspondingOffsetTransform == Vector3.Zero)
			{
				createdCharacter.character.baseMatrix = mat_BaseCharacter;
				return;
			}
			// The component-space offset becomes the new translation row, and UpdateFrameMatrices
			// propagates it.
			correspondingOffsetTransform = SlimDX.Vector3.TransformCoordinate(correspondingOffsetTransform, mat_component_to_world);
			SlimDX.Matrix characterMatrix = createdCharacter.character.baseMatrix;
			characterMatrix.M41 = correspondingOffsetTransform.X;
			characterMatrix.M42 = correspondingOffsetTransform.Y;
			characterMatrix.M43 = correspondingOffsetTransform.Z;
			createdCharacter.character.baseMatrix = characterMatrix;
			createdCharacter.character.UpdateFrameMatrices();
		}

		/// <summary>
		/// Marks the polygons of the selected side. If a side is selected but its list is empty,
		/// every polygon is marked.
		/// </summary>
		protected override void UpdateSidePolySelection()
		{
			if (canSelectSidePolys)
			{
				Component comp = ((Component)createdCharacter.components[0]);
				foreach (Polygon poly in comp.ar_Polys)
				{
					poly.selected = false;
				}
				ArrayList polys = new ArrayList();
				if (topSideSelected)
				{
					polys = PolysTop;
				}
				else if (bottomSideSelected)
				{
					polys = PolysBottom;
				}
				else if (leftSideSelected)
				{
					polys = PolysLeft;
				}
				else if (rightSideSelected)
				{
					polys = PolysRight;
				}
				else if (frontSideSelected)
				{
					polys = PolysFront;
				}
				else if (backSideSelected)
				{
					polys = PolysBack;
				}
				foreach (Polygon poly in polys)
				{
					poly.selected = true;
				}
				if (polys.Count == 0)
				{
					if (topSideSelected || bottomSideSelected || leftSideSelected || rightSideSelected || frontSideSelected || backSideSelected)
					{
						foreach (Polygon poly in comp.ar_Polys)
						{
							poly.selected = true;
						}
					}
				}
				// Flags the sub-object selection and render info for refresh.
				comp.changeFlags.subObjectSelectionChanged = true;
				comp.UpdateElementsRenderInfo();
			}
		}

		/// <summary>
		/// Top and bottom toggles swap the two radii so the taper follows the toggled end, then
		/// rebuild.
		/// </summary>
		protected override void OnSidePolyToggled()
		{
			if (createdCharacter != null)
			{
				if (topSideSelected || bottomSideSelected)// need to be always switched regardless of the toggling decision
				{
					float radia1 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value;
					float radia2 = modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value;
					modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value = radia2;
					modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value = radia1;
					OnObjectParamValueChanged();
				}
			}

			base.OnSidePolyToggled();
		}

		/// <summary>
		/// In size mode, radius edits with a lateral side selected, and length edits with a cap
		/// selected, are redirected. The field goes back to its old value and the difference is fed
		/// to SetSizeCore as a frame X move.
		/// </summary>
		public override void OnValueChanged(object sender, float valOld, float valNew)
		{
			bool used = false;
			if (IsInSizeSettingMode)
			{
				if ((object)sender == (object)modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1)
				{
					if (this.leftSideSelected || this.rightSideSelected || this.frontSideSelected || this.backSideSelected)
					{
						used = true;

						modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius1.Value = valOld;

						// Passes twice the radius change, since SetSizeCore reads X as a diameter
						// change on lateral sides. With radii 1 and 0.5 and no button down,
						// editing 1 to 1.5 gives X 1.0, diameter 3, and radii 1.5 and 1.0.
						Vector3 sizeChange = new Vector3(2 * (valNew - valOld), 0, 0);
						SetSizeCore(Vector3.Zero, null, new ReferenceVector3(sizeChange));
					}
				}
				else if ((object)sender == (object)modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2)
				{
					if (this.leftSideSelected || this.rightSideSelected || this.frontSideSelected || this.backSideSelected)
					{
						used = true;

						modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairRadius2.Value = valOld;

						Vector3 sizeChange = new Vector3(2 * (valNew - valOld), 0, 0);
						SetSizeCore(Vector3.Zero, null, new ReferenceVector3(sizeChange));
					}
				}
				else if ((object)sender == (object)modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength)
				{
					if (this.topSideSelected || this.bottomSideSelected)
					{
						used = true;

						modelDesigner.mainForm.bodyModControl.cylinderParamControl.nTxtPairLength.Value = valOld;
						// A length change passes unscaled: editing 4 to 5 gives X 1 and length 5
						// for either cap.
						Vector3 sizeChange = new Vector3(valNew - valOld, 0, 0);
						SetSizeCore(Vector3.Zero, null, new ReferenceVector3(sizeChange));
					}
				}
			}

			// Other edits simply take the new value and rebuild.
			if (!used)
			{
				((NTxtUnitPair)sender).Value = valNew;
				OnObjectParamValueChanged();
			}

			// The selection and the transform manager are refreshed after every edit.
			modelDesigner.changeFlags.selectionChanged = true;
			modelDesigner.transformManager.Update();
			base.OnValueChanged(sender, valOld, valNew);
		}

		/// <summary>
		/// Screen rectangles of the object's polygons go stale when the view changes.
		/// </summary>
		public override void OnViewChanged()
		{
			if (canSelectSidePolys)
			{
				createdCharacter.updatePolyScrRectRequired = true;
			}

			base.OnViewChanged();
		}

		#endregion
	}
}
