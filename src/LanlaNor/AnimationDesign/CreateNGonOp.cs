/*
 * Runs the interactive tool that builds a flat regular polygon mesh in the object's local XZ
 * plane. Its corner radius, midpoint radius and side count live in the NGon parameter panel rather
 * than in fields. A left drag places the centre and sets both radii, the release arms a
 * button-free hover that pushes only the inserted rim midpoints out to a second radius, and the
 * next click fixes the shape. Once the shape exists, a left drag steps a segment count or, with
 * Ctrl, both radii, while hovering and clicking pick one of two cap polygon groups that switch
 * sizing over to the side-anchored logic in SetSizeCore. Settings persist in a one-row DataSet
 * table, and radii are rescaled by the ratio of scene volume scales.
 */
namespace LanlaNor.AnimationDesign
{
	public class CreateNGonOp : CreateBasicObjectOp
    {
		/// <summary>
		/// Defaults captured by SavePrimitiveSettingsAsDefault, which the constructor calls once.
		/// defaultSceneScale is the scene volume scale at capture time, and
		/// LoadDefaultPrimitiveSettings multiplies the stored radii by the current scale over this
		/// one. A radius of 2 saved at scale 1 therefore comes back as 20 at scale 10.
		/// </summary>
		private float defaultSceneScale;

		private float defaultRadius1;

		private float defaultRadius2;

		private int defaultSides;

		/// <summary>
		/// Midpoint vertices that CreateComponent inserts at the centre of every rim edge, in rim
		/// order. The hover phase after the first drag moves only these, which is how the second
		/// radius reshapes the outline while the corners keep the first radius. The list is rebuilt
		/// on every CreateComponent call and cleared on Exit.
		/// </summary>
		private System.Collections.ArrayList insertedVertices;

		/// <summary>
		/// Snapshot of every vertex position taken at the end of CreateComponent, indexed by
		/// vertexIndexInArray. The drag code only uses the normalized direction of each entry and
		/// multiplies it by a new radius, so each vertex keeps its bearing from the local origin
		/// while its distance changes. Set to null when the next click fixes the shape and on Exit.
		/// </summary>
		private SlimDX.Vector3[] vertOriginalPositions;

		/// <summary>
		/// Raw hover target, always read through highlightedPoly, which drops it once it no longer
		/// belongs to the first component of the current created character.
		/// </summary>
		private Polygon highlightedPolyInternal;

		/// <summary>
		/// Chosen once per left drag, at the moment the drag direction is locked: true when Ctrl is
		/// the only modifier held, in which case Update changes both radii instead of a segment
		/// count.
		/// </summary>
		private bool isInSizeMode;

		private float[] sizeBeforeChange;

		/// <summary>
		/// Backing field for segChanged, written only through that property so that a true value
		/// also clears the hover highlight.
		/// </summary>
		private bool segChangedInternal;

		/// <summary>
		/// False from mouse-down until the cursor has moved more than 16 pixels on one screen axis.
		/// No radius or segment change is queued before then, so small movement during a click
		/// never edits the shape.
		/// </summary>
		private bool VHChangingDirSet;

		/// <summary>
		/// Set when the direction is locked: true if that first move was more vertical than
		/// horizontal. Afterwards it decides whether the vertical or the horizontal delta drives
		/// segment steps.
		/// </summary>
		private bool isSizeDir;

		private System.Drawing.Point mouseDownPtFixed;

		private System.Drawing.Point mouseDownPt;

		/// <summary>
		/// Reference point that each drag delta is measured from. It catches up with the cursor
		/// only when a step is queued, and it is shifted by the warp offset after every move.
		/// </summary>
		private System.Drawing.Point mouseDownPtPrev;

		/// <summary>
		/// Stays at the press point for the whole drag. The cursor is warped back here after every
		/// move, so the drag can continue without the cursor reaching the edge of the screen.
		/// </summary>
		private System.Drawing.Point cursorPrevPt;

		/// <summary>
		/// Becomes true the first time the hover after the first drag moves more than
		/// ModelDesigner.MinMouseMoveExtrusionThreshold from the release point on either axis. It
		/// then stays true, so later small moves keep updating the second radius. Cleared at a new
		/// first press and on Exit.
		/// </summary>
		private bool thresholdPased;

		/// <summary>
		/// Forwarded to the NGon panel. When true, typing one radius copies it to the other, and
		/// the release that ends the first drag fixes the shape at once. With QuadCap also set and
		/// equal radii, CreateComponent builds the quad-cap mesh.
		/// </summary>
		private bool radiusLocked
		{
			get
			{
				return this.modelDesigner.mainForm.bodyModControl.nGonParamControl.radiusLocked;
			}
			set
			{
				this.modelDesigner.mainForm.bodyModControl.nGonParamControl.radiusLocked = value;
			}
		}

		/// <summary>
		/// Forwarded to the panel checkbox. Together with radiusLocked and equal radii it selects
		/// the quad-cap mesh in CreateComponent. In the fan mesh it stops the extra edge from the
		/// centre to each inserted midpoint.
		/// </summary>
		private bool QuadCap
		{
			get
			{
				return this.modelDesigner.mainForm.bodyModControl.nGonParamControl.cbxQuad.Checked;
			}
			set
			{
				this.modelDesigner.mainForm.bodyModControl.nGonParamControl.cbxQuad.Checked = value;
			}
		}

		/// <summary>
		/// Inverted mapping: Organic reads true when the panel checkbox is unchecked, and the
		/// setter stores the negation. Saved settings hold the inverted value and loading writes it
		/// back through the same setter, so the checkbox state survives a save and load round trip.
		/// </summary>
		protected override bool Organic
		{
			get
			{
				return !this.modelDesigner.mainForm.bodyModControl.nGonParamControl.cbxOrganic.Checked;
			}
			set
			{
				this.modelDesigner.mainForm.bodyModControl.nGonParamControl.cbxOrganic.Checked = !value;
			}
		}

		protected override bool UsingSnapPtNormal
		{
			get
			{
				return this.modelDesigner.mainForm.bodyModControl.nGonParamControl.UsingSnapNormal;
			}
		}

		protected override bool DropToCreate
		{
			get
			{
				return this.modelDesigner.mainForm.bodyModControl.nGonParamControl.DropToCreate;
			}
		}

		public override bool TabControlFocused
		{
			get
			{
				return this.modelDesigner.mainForm.bodyModControl.nGonParamControl.TabControlFocused;
			}
		}

		/// <summary>
		/// -1 means no drag has locked a direction since the last press. Otherwise it holds the
		/// segment count on segAxis at the moment the direction was locked.
		/// </summary>
		private int segsBeforeChange = -1;

		/// <summary>
		/// kR1 is radius2/radius1 and kR2 is radius1/radius2, both taken from the panel when
		/// OnRecordCreated runs; 1 and 1 keep no proportion. Drags apply the smaller ratio: with
		/// radii 2 and 1, kR1 is 0.5 and kR2 is 2, so radius2 is recomputed as 0.5 times the new
		/// radius1.
		/// </summary>
		private float kR1 = 1f;

		private float kR2 = 1f;

		/// <summary>
		/// Binds this operation to the NGon checkbox and parameter panel, subscribes to the panel's
		/// events and registers itself with both radius text pairs. Defaults are captured last,
		/// after every binding, from the values the panel holds at construction.
		/// </summary>
		public CreateNGonOp(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxNGon, modelDesigner.mainForm.bodyModControl.nGonParamControl)
		{
			this.gbxSettings = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.gbxParams;
			this.objectName = "NGon";
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.create += new NGonParamControl.Create(this.CreateObject);
			// Edits to either radius text or the side count all route to DeleteSavedCharacter.
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.txtRadius.TextChanged += new System.EventHandler(this.DeleteSavedCharacter);
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.txtRadius2.TextChanged += new System.EventHandler(this.DeleteSavedCharacter);
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nudSides.ValueChanged += new System.EventHandler(this.DeleteSavedCharacter);
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.onObjectParamValueChanged += new NGonParamControl.OnObjectParamValueChanged(this.OnObjectParamValueChanged);
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.cbxReset.Click += new System.EventHandler(this.cbxReset_Click);
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.onFacingOptionChanged += new NGonParamControl.OnFacingOptionChanged(this.OnFacingOptionChanged);
			// OnValueChanged below compares its sender with these two pairs to tell a first-radius
			// edit from a second-radius edit.
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.primitiveCreator = this;
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.primitiveCreator = this;
			this.SavePrimitiveSettingsAsDefault();
		}

		/// <summary>
		/// The extra hints appear only when an object exists and no creation drag point is set,
		/// that is, after the shape has been fixed. The single-radius hint is added only while a
		/// side or cap is selected.
		/// </summary>
		public override System.Collections.ArrayList GetOperationCueStrs()
		{
			System.Collections.ArrayList cueStrs = new System.Collections.ArrayList();
			this.SetCommonOperationCueStrs(cueStrs);
			if (this.CreatedCharacter != null && this.dragStartPt == null && this.dragSecondPt == null && this.dragThirdPt == null && this.dragFourthPt == null)
			{
				if (this.IsInSizeSettingMode)
				{
					cueStrs.Add("Single Radius<>Alt+C");
				}
				cueStrs.Add("Sides<>LMB-Drag");
				cueStrs.Add("Size<>Ctrl+LMB-Drag");
			}
			if (cueStrs != null)
			{
				cueStrs.Add("Disable snapping<>Space Ctrl+Space");
			}
			return cueStrs;
		}

		/// <summary>
		/// Creates one NGon at the origin from explicit values without disturbing the current
		/// session. It stashes the current created character and the four placement flags, forces
		/// origin placement, writes the three values into the panel and calls CreateObject_Params.
		/// It then restores the panel values, the flags and the created character, in that order.
		/// Clearing createdCharacter first makes CreateObject_Params start a new object rather than
		/// edit the one being built.
		/// </summary>
		public void Create(float Radius1, float Radius2, int Sides)
		{
			CharacterHolder createdCharacterBefore = this.createdCharacter;
			this.createdCharacter = null;
			bool inOriginBefore = this.createInOrigin;
			bool inWorldBoxBefore = this.createInSelectedObjectsWorldBoundingBox;
			bool inObjectsBoxBefore = this.createInSelectedObjectsBoundingBox;
			bool inSubobjectsBoxBefore = this.createInSelectedSubobjctsBoundingBox;
			this.createInOrigin = true;
			this.createInSelectedObjectsWorldBoundingBox = false;
			this.createInSelectedObjectsBoundingBox = false;
			this.createInSelectedSubobjctsBoundingBox = false;
			float radiusBefore = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value;
			float radius2Before = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value;
			// The side count is read as a float, truncated to an int and widened back, so SetValue
			// below receives a whole number; for example 6.0 stays 6.
			float sidesBefore = (int)this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nudCtrlPairSide.GetValue();
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value = Radius1;
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value = Radius2;
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nudCtrlPairSide.SetValue((float)Sides);
			this.CreateObject_Params();
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value = radiusBefore;
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value = radius2Before;
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nudCtrlPairSide.SetValue(sidesBefore);
			this.createInOrigin = inOriginBefore;
			this.createInSelectedObjectsWorldBoundingBox = inWorldBoxBefore;
			this.createInSelectedObjectsBoundingBox = inObjectsBoxBefore;
			this.createInSelectedSubobjctsBoundingBox = inSubobjectsBoxBefore;
			this.createdCharacter = createdCharacterBefore;
		}

		/// <summary>
		/// Builds a shortcut tool entry that replays the current panel values. The parameter string
		/// holds the two radii with four decimals, then the side count, separated by a semicolon
		/// and a space, for example 1.5000; 0.7500; 6.
		/// </summary>
		public override void CreateCompositeToolFromSettings()
		{
			string toolName = "Create NGon";
			string objectToolGroupName = this.modelDesigner.shortCutToolManager.objectToolGroupName;
			string commandName = "P_Create NGon";
			ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType elementType = ModelDesigner.ShortCutToolManager.CompositeOperation.ElementType.Object;
			float radius1Value = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value;
			float radius2Value = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value;
			float sideCountValue = (int)this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nudCtrlPairSide.GetValue();
			string toolParameter = radius1Value.ToString("f4") + "; " + radius2Value.ToString("f4") + "; " + sideCountValue.ToString();
			this.modelDesigner.AddNewCompositeTool(toolName, objectToolGroupName, commandName, toolParameter, elementType);
		}

		public override void OnPreferenceCustomized()
		{
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.OnPreferenceCustomized();
		}

		/// <summary>
		/// These four placement flags live on the panel. Create flips them temporarily, and
		/// CreateObject reads them to decide whether to size and place the new object from the
		/// selection.
		/// </summary>
		private bool createInOrigin
		{
			get
			{
				return this.modelDesigner.mainForm.bodyModControl.nGonParamControl.createInOrigin;
			}
			set
			{
				this.modelDesigner.mainForm.bodyModControl.nGonParamControl.createInOrigin = value;
			}
		}

		private bool createInSelectedObjectsWorldBoundingBox
		{
			get
			{
				return this.modelDesigner.mainForm.bodyModControl.nGonParamControl.createInSelectedObjectsWorldBoundingBox;
			}
			set
			{
				this.modelDesigner.mainForm.bodyModControl.nGonParamControl.createInSelectedObjectsWorldBoundingBox = value;
			}
		}

		private bool createInSelectedObjectsBoundingBox
		{
			get
			{
				return this.modelDesigner.mainForm.bodyModControl.nGonParamControl.createInSelectedObjectsBoundingBox;
			}
			set
			{
				this.modelDesigner.mainForm.bodyModControl.nGonParamControl.createInSelectedObjectsBoundingBox = value;
			}
		}

		private bool createInSelectedSubobjctsBoundingBox
		{
			get
			{
				return this.modelDesigner.mainForm.bodyModControl.nGonParamControl.createInSelectedSubobjctsBoundingBox;
			}
			set
			{
				this.modelDesigner.mainForm.bodyModControl.nGonParamControl.createInSelectedSubobjctsBoundingBox = value;
			}
		}

		/// <summary>
		/// Panel-triggered creation. When this is the active operation, nothing has been created
		/// yet and a bounding-box placement flag is on, the selection's extents and reference frame
		/// are fetched first. Otherwise, or when no frame is returned, the base creation path runs
		/// instead.
		/// </summary>
		public override void CreateObject()
		{
			ReferenceMatrix referenceMatrix = null;
			float selectionSizeX = 0f;
			float selectionSizeY = 0f;
			float selectionSizeZ = 0f;
			if (this.modelDesigner.currentOperation == this && this.createdCharacter == null && (this.createInSelectedObjectsBoundingBox || this.createInSelectedSubobjctsBoundingBox || this.createInSelectedObjectsWorldBoundingBox))
			{
				CreateBasicObjectOp.GetSelectionSpaceInfo(this.modelDesigner, this.createInSelectedObjectsWorldBoundingBox, this.createInSelectedObjectsBoundingBox, this.createInSelectedSubobjctsBoundingBox, out selectionSizeX, out selectionSizeY, out selectionSizeZ, out referenceMatrix);
			}
			if (referenceMatrix != null)
			{
				if (selectionSizeX > 0f || selectionSizeY > 0f || selectionSizeZ > 0f)
				{
					// A selection with only a Y extent still gives a usable size, because Y is
					// copied into X and Z. For example, extents 0, 3, 0 become 3, 3, 3, and both
					// radii below become 2 × 3 = 6. When all extents are zero the panel radii are
					// left as they are.
					if (selectionSizeX == 0f && selectionSizeZ == 0f)
					{
						selectionSizeX = (selectionSizeZ = selectionSizeY);
					}
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value = 2f * System.Math.Max(selectionSizeX, selectionSizeZ);
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value = 2f * System.Math.Max(selectionSizeX, selectionSizeZ);
				}
				// After final creation the object is placed in the selection frame, and that frame
				// is recorded as its original creation matrix before facing is applied.
				this.CreateTheObject(true);
				if (this.createdCharacter != null)
				{
					this.createdCharacter.CharacterObject.BaseMatrix = referenceMatrix.matrix;
					this.objectOriginalCreationMatrix = this.createdCharacter.character.baseMatrix;
					this.SetFacing(this.createdCharacter);
					return;
				}
			}
			else
			{
				base.CreateObject();
			}
		}

		protected override void OnCharacterCreated()
		{
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.OnCharacterCreated();
		}

		protected override void OnToolBegin()
		{
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.OnToolBegin();
		}

		/// <summary>
		/// The setter brings the panel's facing checkboxes into step before storing the axis in the
		/// base, so loading settings and toggling in the panel show the same state.
		/// </summary>
		protected override int FacingAxis
		{
			get
			{
				return base.FacingAxis;
			}
			set
			{
				this.modelDesigner.mainForm.bodyModControl.nGonParamControl.SetFacingOptionsCheckState(value);
				base.FacingAxis = value;
			}
		}

		public override void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
		{
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.OnVolumeScaleChanged(volumeScalePrev, volumeScaleCurrent);
		}

		/// <summary>
		/// Writes a single-row table named NGonCreationSettings holding the defaults, the current
		/// panel values, the lock and cap options and the scene scale at save time. Column names
		/// must match LoadPrimitiveSettings exactly, including scenScale. Any exception, such as a
		/// table of that name already in the set, is shown only in debug mode, and the base
		/// settings are still saved.
		/// </summary>
		public override void SavePrimitiveSettings(System.Data.DataSet ds)
		{
			try
			{
				System.Data.DataTable dataTable = new System.Data.DataTable("NGonCreationSettings");
				ds.Tables.Add(dataTable);
				dataTable.Columns.Add(new System.Data.DataColumn("defaultSceneScale", typeof(float)));
				dataTable.Columns.Add(new System.Data.DataColumn("defaultRadius1", typeof(float)));
				dataTable.Columns.Add(new System.Data.DataColumn("defaultRadius2", typeof(float)));
				dataTable.Columns.Add(new System.Data.DataColumn("defaultSides", typeof(int)));
				dataTable.Columns.Add(new System.Data.DataColumn("scenScale", typeof(float)));
				dataTable.Columns.Add(new System.Data.DataColumn("Radius1", typeof(float)));
				dataTable.Columns.Add(new System.Data.DataColumn("Radius2", typeof(float)));
				dataTable.Columns.Add(new System.Data.DataColumn("Sides", typeof(int)));
				dataTable.Columns.Add(new System.Data.DataColumn("radiusLocked", typeof(bool)));
				dataTable.Columns.Add(new System.Data.DataColumn("QuadCap", typeof(bool)));
				dataTable.Columns.Add(new System.Data.DataColumn("Organic", typeof(bool)));
				dataTable.Columns.Add(new System.Data.DataColumn("FacingAxis", typeof(int)));
				System.Data.DataRow dataRow = dataTable.NewRow();
				dataTable.Rows.Add(dataRow);
				dataRow["defaultSceneScale"] = this.defaultSceneScale;
				dataRow["defaultRadius1"] = this.defaultRadius1;
				dataRow["defaultRadius2"] = this.defaultRadius2;
				dataRow["defaultSides"] = this.defaultSides;
				dataRow["scenScale"] = this.graphicWindow.volumeScale;
				dataRow["Radius1"] = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value;
				dataRow["Radius2"] = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value;
				dataRow["Sides"] = (int)this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nudCtrlPairSide.GetValue();
				dataRow["radiusLocked"] = this.radiusLocked;
				dataRow["QuadCap"] = this.QuadCap;
				dataRow["Organic"] = this.Organic;
				dataRow["FacingAxis"] = this.FacingAxis;
			}
			catch (System.Exception ex)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					System.Windows.Forms.MessageBox.Show(ex.ToString());
				}
			}
			base.SavePrimitiveSettings(ds);
		}

		/// <summary>
		/// Reads NGonCreationSettings if present. Radii are rescaled by the current volume scale
		/// over the saved one, so 2 saved at scale 1 becomes 4 at scale 2; radii and side count are
		/// skipped when the saved scale is not positive. The four option columns are each checked
		/// for presence, so a table without them still loads. An exception stops reading but keeps
		/// fields already assigned, and the base load always runs.
		/// </summary>
		public override void LoadPrimitiveSettings(System.Data.DataSet ds)
		{
			try
			{
				System.Data.DataTable dataTable = ds.Tables["NGonCreationSettings"];
				if (dataTable != null)
				{
					// Only the first row is read; an empty table throws here, and the exception is
					// caught below.
					System.Data.DataRow dataRow = dataTable.Rows[0];
					this.defaultSceneScale = (float)dataRow["defaultSceneScale"];
					this.defaultRadius1 = (float)dataRow["defaultRadius1"];
					this.defaultRadius2 = (float)dataRow["defaultRadius2"];
					this.defaultSides = (int)dataRow["defaultSides"];
					float savedSceneScale = (float)dataRow["scenScale"];
					if (savedSceneScale > 0f)
					{
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value = (float)dataRow["Radius1"] * this.graphicWindow.volumeScale / savedSceneScale;
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value = (float)dataRow["Radius2"] * this.graphicWindow.volumeScale / savedSceneScale;
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nudCtrlPairSide.SetValue((float)((int)dataRow["Sides"]));
					}
					if (dataTable.Columns["radiusLocked"] != null)
					{
						this.radiusLocked = (bool)dataRow["radiusLocked"];
					}
					if (dataTable.Columns["QuadCap"] != null)
					{
						this.QuadCap = (bool)dataRow["QuadCap"];
					}
					if (dataTable.Columns["Organic"] != null)
					{
						this.Organic = (bool)dataRow["Organic"];
					}
					if (dataTable.Columns["FacingAxis"] != null)
					{
						this.FacingAxis = (int)dataRow["FacingAxis"];
					}
				}
			}
			catch (System.Exception ex)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					System.Windows.Forms.MessageBox.Show(ex.ToString());
				}
			}
			base.LoadPrimitiveSettings(ds);
		}

		/// <summary>
		/// Captures the current panel values together with the scene scale they were made at, so
		/// LoadDefaultPrimitiveSettings can rescale them.
		/// </summary>
		public override void SavePrimitiveSettingsAsDefault()
		{
			this.defaultSceneScale = this.graphicWindow.volumeScale;
			this.defaultRadius1 = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value;
			this.defaultRadius2 = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value;
			this.defaultSides = (int)this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nudCtrlPairSide.GetValue();
			base.SavePrimitiveSettingsAsDefault();
		}

		/// <summary>
		/// Restores the defaults scaled by current over saved volume scale, the same rule
		/// LoadPrimitiveSettings uses. The side count is set without scaling.
		/// </summary>
		public override void LoadDefaultPrimitiveSettings()
		{
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value = this.defaultRadius1 * this.graphicWindow.volumeScale / this.defaultSceneScale;
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value = this.defaultRadius2 * this.graphicWindow.volumeScale / this.defaultSceneScale;
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nudCtrlPairSide.SetValue(this.defaultSides, false);
			base.LoadDefaultPrimitiveSettings();
		}

		/// <summary>
		/// These three overrides are empty, so segment stepping requests that reach them change
		/// nothing here. Segment counts are changed in Update through the panel instead.
		/// </summary>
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
		/// The shared cap lists and side flags are cleared before the base clears its own creation
		/// state.
		/// </summary>
		protected override void ClearCreationInfo()
		{
			this.ClearInternalInfo();
			base.ClearCreationInfo();
		}

		/// <summary>
		/// The six polygon lists are static on CreateBasicObjectOp, so they are shared with other
		/// creation operations. Clearing them here and in CreateComponent keeps polygons from
		/// another object out of hover and selection checks.
		/// </summary>
		private void ClearInternalInfo()
		{
			CreateBasicObjectOp.PolysTop.Clear();
			CreateBasicObjectOp.PolysBottom.Clear();
			CreateBasicObjectOp.PolysLeft.Clear();
			CreateBasicObjectOp.PolysRight.Clear();
			CreateBasicObjectOp.PolysFront.Clear();
			CreateBasicObjectOp.PolysBack.Clear();
			this.leftSideSelected = false;
			this.rightSideSelected = false;
			this.topSideSelected = false;
			this.bottomSideSelected = false;
			this.frontSideSelected = false;
			this.backSideSelected = false;
			this.highlightedPoly = null;
		}

		/// <summary>
		/// Releases mouse capture on the render target and drops the per-object drag data before
		/// the base exit runs.
		/// </summary>
		public override void Exit()
		{
			this.ClearInternalInfo();
			this.graphicWindow.selectedPresentTarget.renderTarget.Capture = false;
			this.insertedVertices = null;
			this.thresholdPased = false;
			this.vertOriginalPositions = null;
			base.Exit();
		}

		/// <summary>
		/// After the base handles the parameter change, the created object is flagged to skip
		/// culling and to recompute its polygon screen rectangles, and the cap selection is
		/// reapplied. The hover highlight is cleared on every call, so the next mouse move must
		/// pick it again.
		/// </summary>
		protected override void OnObjectParamValueChanged()
		{
			base.OnObjectParamValueChanged();
			if (this.createdCharacter != null)
			{
				this.createdCharacter.noCullInCreating = true;
				this.createdCharacter.updatePolyScrRectRequired = true;
				this.UpdateSidePolySelection();
			}
			this.highlightedPoly = null;
		}

		private bool canSelectSidePolys
		{
			get
			{
				return this.createdCharacter != null;
			}
		}

		/// <summary>
		/// Returns the stored polygon only while it belongs to the current created character's
		/// first component, so a polygon from an earlier object or from a replaced component is
		/// never highlighted or selected.
		/// </summary>
		private Polygon highlightedPoly
		{
			get
			{
				if (this.createdCharacter != null && this.highlightedPolyInternal != null && this.highlightedPolyInternal.component.characterHolder == this.createdCharacter && this.highlightedPolyInternal.component == this.createdCharacter.components[0])
				{
					return this.highlightedPolyInternal;
				}
				return null;
			}
			set
			{
				this.highlightedPolyInternal = value;
			}
		}

		/// <summary>
		/// Draws the hovered polygon as a highlight, then draws the created component's polygons
		/// with lighting off and alpha blending on, using the polygon selection material.
		/// Afterwards lighting and cull mode go back to their saved values, while alpha blending is
		/// switched off.
		/// </summary>
		public override void RenderOneHalf()
		{
			if (this.canSelectSidePolys)
			{
				if (this.highlightedPoly != null)
				{
					Polygon polygon = this.highlightedPoly;
					if (polygon != null)
					{
						// A hovered polygon that belongs to the cap already selected is not drawn
						// again as a highlight.
						if (this.topSideSelected && CreateBasicObjectOp.PolysTop.Contains(polygon))
						{
							polygon = null;
						}
						else if (this.bottomSideSelected && CreateBasicObjectOp.PolysBottom.Contains(polygon))
						{
							polygon = null;
						}
					}
					if (polygon != null)
					{
						this.modelDesigner.streamLineEngine.RenderPolygon(this.highlightedPoly, false, false);
					}
				}
				SlimDX.Direct3D9.Device device = this.graphicWindow.device;
				SlimDX.Direct3D9.Cull savedCullMode = (SlimDX.Direct3D9.Cull)device.GetRenderState(SlimDX.Direct3D9.RenderState.CullMode);
				bool lightingWasOn = device.GetRenderState(SlimDX.Direct3D9.RenderState.Lighting) != 0;
				device.SetRenderState(SlimDX.Direct3D9.RenderState.Lighting, false);
				device.SetRenderState(SlimDX.Direct3D9.RenderState.AlphaBlendEnable, true);
				device.SetRenderState<SlimDX.Direct3D9.Blend>(SlimDX.Direct3D9.RenderState.SourceBlend, SlimDX.Direct3D9.Blend.SourceAlpha);
				device.SetRenderState<SlimDX.Direct3D9.Blend>(SlimDX.Direct3D9.RenderState.DestinationBlend, SlimDX.Direct3D9.Blend.InverseSourceAlpha);
				device.VertexFormat = CustomVertex.PositionColored.Format;
				device.SetTexture(0, null);
				device.Material = Component.polygonSelectionMaterial;
				((Component)this.createdCharacter.components[0]).RenderPolygons();
				device.SetRenderState(SlimDX.Direct3D9.RenderState.Lighting, lightingWasOn);
				device.SetRenderState(SlimDX.Direct3D9.RenderState.AlphaBlendEnable, false);
				device.SetRenderState<SlimDX.Direct3D9.Cull>(SlimDX.Direct3D9.RenderState.CullMode, savedCullMode);
			}
			base.RenderOneHalf();
		}

		/// <summary>
		/// Tells a click from a drag: OnMouseDown clears it, Update sets it whenever a radius or
		/// segment count changes, and OnMouseUp toggles the cap selection only while it is still
		/// false.
		/// </summary>
		private bool segChanged
		{
			get
			{
				return this.segChangedInternal;
			}
			set
			{
				this.segChangedInternal = value;
				if (value)
				{
					this.highlightedPoly = null;
				}
			}
		}

		/// <summary>
		/// Applies at most one queued drag step per call. OnMouseMove leaves a SegModeCueInfo, and
		/// this method turns it into a radius or segment change and then clears it, so a step is
		/// never applied twice.
		/// </summary>
		public override void Update()
		{
			SegModeCueInfo segModeCueInfo = this.segModeCueInfo;
			if (segModeCueInfo != null)
			{
				float extrudeScrLength = segModeCueInfo.extrudeScrLength;
				if (this.isInSizeMode)
				{
					// Size mode acts only when the locked axis is local X or Z, the plane the
					// polygon lies in; a Y lock changes nothing. The screen move becomes a world
					// amount, passes through ComputeIncreaseValue and is added to both radii, each
					// clamped at 0.
					if (this.segAxis == 0 || this.segAxis == 2)
					{
						float cursorWorldMoveAmount = this.GetCursorWorldMoveAmount(extrudeScrLength, segModeCueInfo.mouseDragX, segModeCueInfo.mouseDragY);
						cursorWorldMoveAmount = this.ComputeIncreaseValue(cursorWorldMoveAmount);
						float newRadius1 = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.GetSize(0);
						newRadius1 = System.Math.Max(0f, newRadius1 + cursorWorldMoveAmount);
						float newRadius2 = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.GetSize(2);
						newRadius2 = System.Math.Max(0f, newRadius2 + cursorWorldMoveAmount);
						// The proportion step then overrides one radius. With radii 2 and 1 (kR1
						// 0.5, kR2 2) and an amount of 1, the raw values are 3 and 2; kR1 is the
						// smaller ratio, so radius2 becomes 0.5 × 3 = 1.5.
						if (this.kR1 < this.kR2)
						{
							newRadius2 = this.kR1 * newRadius1;
						}
						else
						{
							newRadius1 = this.kR2 * newRadius2;
						}
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.SetSize(0, newRadius1);
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.SetSize(2, newRadius2);
						this.segChanged = true;
					}
				}
				else
				{
					// Segment mode adds or removes one segment per queued step, by the sign of
					// extrudeScrLength. A drag never changes a count that is already 0 or below.
					int segmentCount = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.GetSegments(this.segAxis);
					if (segmentCount > 0)
					{
						if (extrudeScrLength > 0f)
						{
							segmentCount++;
						}
						else
						{
							segmentCount--;
						}
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.SetSegments(segmentCount, this.segAxis);
						this.segChanged = true;
					}
				}
			}
			this.segModeCueInfo = null;
			base.Update();
		}

		/// <summary>
		/// Clicks outside the viewport are ignored, and the base handler does not see them either.
		/// With an object and no active first drag, a left press starts a segment or size drag.
		/// Otherwise the press either fixes a shape that is in its second-radius phase or looks for
		/// the first drag point.
		/// </summary>
		public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!this.IsCursorWithinViewport(e.X, e.Y))
			{
				return;
			}
			if (this.createdCharacter != null && this.dragSecondPt == null)
			{
				if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					// Every reference point starts at the press point, and stepping values are
					// initialised before any move is measured.
					this.isInSegMode = true;
					this.segsBeforeChange = -1;
					this.segChanged = false;
					this.VHChangingDirSet = false;
					this.mouseDownPtFixed = new System.Drawing.Point(e.X, e.Y);
					this.mouseDownPt = new System.Drawing.Point(e.X, e.Y);
					this.mouseDownPtPrev = new System.Drawing.Point(e.X, e.Y);
					this.cursorPrevPt = new System.Drawing.Point(e.X, e.Y);
					this.InitializeSteppingValues();
				}
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				this.thresholdPased = false;
				// A press while the second-radius hover is active fixes the shape. The drag points
				// are cleared, the object matrix is tidied and the original positions are dropped,
				// so later moves no longer reshape the vertices.
				if (this.dragThirdPt != null)
				{
					this.dragStartPt = null;
					this.dragSecondPt = null;
					this.dragThirdPt = null;
					this.TidyUpObjectMatrix(this.createdCharacter);
					this.vertOriginalPositions = null;
				}
				else if (this.createdCharacter == null && !this.DropToCreate)
				{
					this.DetectFirstDragePoint(e.X, e.Y);
				}
			}
			base.OnMouseDown(sender, e);
		}

		/// <summary>
		/// Handles three phases in turn: hover picking of cap polygons, the segment or size drag on
		/// an existing object, and the first-radius drag and second-radius hover while building.
		/// </summary>
		public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!this.IsCursorWithinViewport(e.X, e.Y))
			{
				return;
			}
			// Hover picking runs only with no button held and outside the second-radius phase.
			if (e.Button == System.Windows.Forms.MouseButtons.None && this.dragThirdPt == null)
			{
				Polygon polygon = null;
				if (this.canSelectSidePolys)
				{
					Component component = (Component)this.createdCharacter.components[0];
					// numFaces is filled lazily as a triangle count, where a polygon with n
					// vertices adds n - 2, so a triangle adds 1 and a quad adds 2. The scene data
					// holder is refreshed before picking.
					if (component.numFaces == 0)
					{
						for (int i = 0; i < component.ar_Polys.Length; i++)
						{
							component.numFaces += component.ar_PolyVertexInfos[i].numVertexs_XXX - 2;
						}
						component.UpdateElementSceneInfoDataHolder();
					}
					System.Collections.ArrayList polysUnderCursor = new System.Collections.ArrayList();
					Edge edge;
					component.FindUnderScrPtPolys(new SlimDX.Vector2((float)e.X, (float)e.Y), false, polysUnderCursor, false, true, out edge);
					if (polysUnderCursor.Count > 0)
					{
						// With several polygons under the cursor, they are ordered by ray
						// intersection and the last one is taken. Only a polygon in PolysTop or
						// PolysBottom is kept as the highlight.
						if (polysUnderCursor.Count > 1)
						{
							polysUnderCursor.Sort(new PolygonSortByRayIntersectClass(this.graphicWindow));
						}
						polygon = (Polygon)polysUnderCursor[polysUnderCursor.Count - 1];
					}
					if (!CreateBasicObjectOp.PolysTop.Contains(polygon) && !CreateBasicObjectOp.PolysBottom.Contains(polygon))
					{
						polygon = null;
					}
				}
				this.highlightedPoly = polygon;
			}
			if (this.createdCharacter != null && this.dragSecondPt == null)
			{
				if (this.isInSegMode && (e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
				{
					// Deltas are measured from mouseDownPtPrev. dragY is positive for an upward
					// move and is flipped by the invert option; the left-right options replace it
					// with the horizontal delta, which can also be flipped.
					int deltaX = e.X - this.mouseDownPtPrev.X;
					int deltaY = e.Y - this.mouseDownPtPrev.Y;
					int dragX = deltaX;
					int screenDragY = deltaY;
					float dragY = (float)(-(float)deltaY);
					if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
					{
						dragY = -dragY;
					}
					if (AnimationDesignGraphicWindow.cursorLeftRightTransforming || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
					{
						dragY = (float)(-(float)deltaX);
						if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
						{
							dragY = -dragY;
						}
					}
					// Nothing changes until the move exceeds 16 pixels on one axis; at that point
					// the direction is locked for the rest of the drag.
					if (!this.VHChangingDirSet)
					{
						if (System.Math.Max(System.Math.Abs(deltaX), System.Math.Abs(deltaY)) > 16)
						{
							this.VHChangingDirSet = true;
							this.isSizeDir = (System.Math.Abs(deltaY) > System.Math.Abs(deltaX));
							// The screen move is turned into a world vector and then into the
							// object's local frame through the inverse base matrix. The largest
							// local component picks segAxis, with ties going to X, then Y, so a
							// local vector (0.2, 0.1, 0.9) picks axis 2.
							SlimDX.Vector2 inPt = new SlimDX.Vector2((float)deltaX, (float)deltaY);
							SlimDX.Vector3 vectorOut = SlimDX.Vector3.TransformNormal(this.graphicWindow.selectedPresentTarget.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(inPt), SlimDX.Matrix.Invert(this.createdCharacter.character.baseMatrix));
							float absLocalX = System.Math.Abs(vectorOut.X);
							float absLocalY = System.Math.Abs(vectorOut.Y);
							float absLocalZ = System.Math.Abs(vectorOut.Z);
							if (absLocalX >= absLocalY && absLocalX >= absLocalZ)
							{
								this.segAxis = 0;
							}
							else if (absLocalY >= absLocalX && absLocalY >= absLocalZ)
							{
								this.segAxis = 1;
							}
							else
							{
								this.segAxis = 2;
							}
							// Size mode requires Ctrl alone; Ctrl with Shift gives a segment drag.
							// The starting sizes and segment count are captured here, and an undo
							// key is created before the first change, which OnMouseUp confirms.
							this.isInSizeMode = (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control);
							this.sizeBeforeChange = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.GetSizes(this.segAxis);
							this.segsBeforeChange = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.GetSegments(this.segAxis);
							this.CreateUndoRedoKey(true);
						}
					}
					else
					{
						// After the lock, segment mode follows the locked direction, while size
						// mode follows whichever screen axis moved more on this event. A step is
						// queued once the chosen delta passes 1 pixel in size mode or 16 in
						// segment mode. Only then does the reference point catch up, so slow
						// segment drags still add up to steps.
						if (this.isSizeDir)
						{
							dragY = (float)(-(float)deltaY);
						}
						else
						{
							dragY = (float)deltaX;
						}
						if (this.isInSizeMode)
						{
							if (System.Math.Abs(deltaY) > System.Math.Abs(deltaX))
							{
								dragY = (float)(-(float)deltaY);
							}
							else
							{
								dragY = (float)deltaX;
							}
						}
						if (System.Math.Abs(dragY) > (this.isInSizeMode ? 1 : 16))
						{
							this.segModeCueInfo = new CreateBasicObjectOp.SegModeCueInfo(dragY, dragX, screenDragY);
							this.mouseDownPtPrev = new System.Drawing.Point(e.X, e.Y);
						}
					}
					// The cursor is warped back to the press point after every move, and the
					// reference point is shifted by the same offset, so the next delta still
					// counts from where the last step left off. Pressing at (100, 100) and moving
					// to (110, 100) queues nothing, warps back and leaves the reference at (90,
					// 100), so a further 6-pixel move measures 16.
					System.Drawing.Point warpOffset = new System.Drawing.Point(this.cursorPrevPt.X - e.X, this.cursorPrevPt.Y - e.Y);
					System.Windows.Forms.Cursor.Position = this.modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.PointToScreen(this.cursorPrevPt);
					this.mouseDownPtPrev.X = this.mouseDownPtPrev.X + warpOffset.X;
					this.mouseDownPtPrev.Y = this.mouseDownPtPrev.Y + warpOffset.Y;
				}
			}
			else
			{
				if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					// During the first drag, finding the second point creates the object on the
					// first qualifying move. Both radii are then set to the distance between the
					// two drag points.
					if (this.dragStartPt != null)
					{
						this.DetectSecondDragePoint();
						if (this.dragSecondPt != null)
						{
							this.ResetFacingAxis();
							// Radii are made tiny before the first build, so the initial mesh is
							// minute; only its vertex directions are used below.
							this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value = (float)(0.001f * this.graphicWindow.volumeScale);
							this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value = (float)(0.001f * this.graphicWindow.volumeScale);
							if (this.createdCharacter == null && !this.DropToCreate)
							{
								this.CreateTheObject(false);
								if (this.createdCharacter != null)
								{
									// Multiplying by a zero translation leaves dragMatrix
									// unchanged, so the object starts in the drag frame, and that
									// frame is kept as its creation matrix.
									SlimDX.Matrix creationMatrix = SlimDX.Matrix.Translation(SlimDX.Vector3.Zero) * this.dragMatrix;
									this.createdCharacter.CharacterObject.BaseMatrix = creationMatrix;
									this.objectOriginalCreationMatrix = this.createdCharacter.character.baseMatrix;
								}
							}
							float dragRadius = (this.dragSecondPt.v - this.dragStartPt.v).Length();
							this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value = dragRadius;
							this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value = dragRadius;
							// With QuadCap and the radius lock, the component is rebuilt through
							// the parameter change path. Otherwise every vertex, midpoints
							// included, is moved to dragRadius along its original direction and
							// the profile data is recomputed, so both radii stay equal during this
							// phase.
							if (this.QuadCap && this.radiusLocked)
							{
								this.OnObjectParamValueChanged();
							}
							else if (this.createdCharacter != null)
							{
								foreach (Vertex vertex in ((Component)this.createdCharacter.components[0]).ar_Vertexs)
								{
									SlimDX.Vector3 unitDirection = My3DUtil.NormalizeVector3(this.vertOriginalPositions[vertex.vertexIndexInArray]);
									vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = unitDirection * dragRadius;
								}
								this.createdCharacter.ComputeProfileData();
							}
						}
					}
				}
				else if (e.Button == System.Windows.Forms.MouseButtons.None && this.dragThirdPt != null && (this.thresholdPased || System.Math.Abs(e.X - this.dragThirdPtCursorPt.X) > ModelDesigner.MinMouseMoveExtrusionThreshold || System.Math.Abs(e.Y - this.dragThirdPtCursorPt.Y) > ModelDesigner.MinMouseMoveExtrusionThreshold))
				{
					// Second-radius phase: after the release, the cursor hovers with no button
					// held. Once the threshold is passed, the viewport is captured and the drag
					// point is tracked, keeping the previous third point when none is found. Only
					// the inserted midpoints move to the distance from the start point, and only
					// radius2 in the panel changes.
					this.thresholdPased = true;
					this.SetViewportCaptured();
					ReferenceVector3 detectedPoint = this.DetectDragePoint();
					if (detectedPoint != null)
					{
						this.dragThirdPt = detectedPoint;
					}
					float dragRadius = (this.dragThirdPt.v - this.dragStartPt.v).Length();
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value = dragRadius;
					foreach (Vertex vertex in this.insertedVertices)
					{
						SlimDX.Vector3 unitDirection = My3DUtil.NormalizeVector3(this.vertOriginalPositions[vertex.vertexIndexInArray]);
						vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = unitDirection * dragRadius;
					}
					this.createdCharacter.ComputeProfileData();
				}
				// When the transform manager's option is on, all views are redrawn on each move
				// while a creation drag point exists.
				if (this.dragStartPt != null && this.modelDesigner.transformManager.updateAllViewsOnTransforming)
				{
					this.graphicWindow.UpdateAllViews();
				}
			}
			base.OnMouseMove(sender, e);
		}

		/// <summary>
		/// A left release ends any segment or size drag and confirms its undo key. A release with
		/// no change counts as a click: the cap under the cursor becomes the selected side, or
		/// nothing is selected when the cursor is over no cap.
		/// </summary>
		public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				this.segModeCueInfo = null;
				if (this.isInSegMode && !this.segChanged)
				{
					this.leftSideSelected = false;
					this.rightSideSelected = false;
					this.topSideSelected = false;
					this.bottomSideSelected = false;
					this.frontSideSelected = false;
					this.backSideSelected = false;
					if (this.highlightedPoly != null)
					{
						if (CreateBasicObjectOp.PolysTop.Contains(this.highlightedPoly))
						{
							this.topSideSelected = true;
						}
						else if (CreateBasicObjectOp.PolysBottom.Contains(this.highlightedPoly))
						{
							this.bottomSideSelected = true;
						}
					}
					// Reapplying the selection marks the chosen cap's polygons, and the hover
					// highlight is then cleared.
					this.UpdateSidePolySelection();
					this.highlightedPoly = null;
				}
				this.isInSegMode = false;
				this.ConfirmTemporaryUndoRedoKey();
			}
			// Ending the first drag arms the second-radius phase. The third point starts at the
			// second point, and the release position becomes the reference for the move threshold.
			// With the radius lock, OnMouseDown is called at once with this event; it sees the
			// third point and fixes the shape, so the second-radius phase is skipped.
			if (e.Button == System.Windows.Forms.MouseButtons.Left && this.dragStartPt != null && this.dragSecondPt != null && this.dragThirdPt == null)
			{
				this.dragThirdPt = new ReferenceVector3(this.dragSecondPt.v);
				this.dragThirdPtCursorPt = new System.Drawing.Point(e.X, e.Y);
				this.movementFromdragSecondPt = 0f;
				if (this.radiusLocked)
				{
					this.OnMouseDown(sender, e);
				}
			}
			base.OnMouseUp(sender, e);
		}

		/// <summary>
		/// Records the radius proportion from the panel, leaving both ratios at 1 when both radii
		/// are below the snap range. A zero radius gives an infinite or NaN ratio, which is
		/// replaced by 1. With radii 0 and 2, kR1 becomes 1 and kR2 is 0, so drags keep radius1 at
		/// 0 × radius2 = 0.
		/// </summary>
		protected override void OnRecordCreated()
		{
			float recordedRadius1 = this.CreatedCylinderRadia1;
			float recordedRadius2 = this.CreatedCylinderRadia2;
			if (System.Math.Max(recordedRadius1, recordedRadius2) < My3DUtil.generalSnapRange)
			{
				this.kR1 = 1f;
				this.kR2 = 1f;
			}
			else
			{
				this.kR1 = recordedRadius2 / recordedRadius1;
				this.kR2 = recordedRadius1 / recordedRadius2;
				if (float.IsNaN(this.kR1) || float.IsInfinity(this.kR1))
				{
					this.kR1 = 1f;
				}
				if (float.IsNaN(this.kR2) || float.IsInfinity(this.kR2))
				{
					this.kR2 = 1f;
				}
			}
			base.OnRecordCreated();
		}

		/// <summary>
		/// True while any of the six side flags is set. This switches drags to the side-anchored
		/// sizing in SetSizeCore and lets OnValueChanged replay typed radii as side moves.
		/// </summary>
		public override bool IsInSizeSettingMode
		{
			get
			{
				return this.leftSideSelected || this.rightSideSelected || this.topSideSelected || this.bottomSideSelected || this.frontSideSelected || this.backSideSelected;
			}
		}

		/// <summary>
		/// Builds the frame used to express moves relative to the selected side. The side's origin
		/// is found in local space, moved into world space by the component's frame matrix and
		/// written as the translation of a copy of the base matrix. A rotation is then applied
		/// first, in local terms.
		/// </summary>
		public override SlimDX.Matrix GetSideSettingMatrix()
		{
			SlimDX.Matrix baseMatrix = this.createdCharacter.character.baseMatrix;
			float largerRadius = System.Math.Max(this.CreatedCylinderRadia1, this.CreatedCylinderRadia2);
			SlimDX.Vector3 sideOrigin = SlimDX.Vector3.Zero;
			// CreatedCylinderHeight is 0, so the top and bottom origins are at the local centre,
			// while left, right, front and back sit at the larger radius on local X or Z. With
			// radii 2 and 1, the left origin is (-2, 0, 0).
			if (this.topSideSelected)
			{
				sideOrigin = new SlimDX.Vector3(0f, -0.5f * this.CreatedCylinderHeight, 0f);
			}
			else if (this.bottomSideSelected)
			{
				sideOrigin = new SlimDX.Vector3(0f, 0.5f * this.CreatedCylinderHeight, 0f);
			}
			else if (this.leftSideSelected)
			{
				sideOrigin = new SlimDX.Vector3(-largerRadius, 0f, 0f);
			}
			else if (this.rightSideSelected)
			{
				sideOrigin = new SlimDX.Vector3(largerRadius, 0f, 0f);
			}
			else if (this.frontSideSelected)
			{
				sideOrigin = new SlimDX.Vector3(0f, 0f, -largerRadius);
			}
			else if (this.backSideSelected)
			{
				sideOrigin = new SlimDX.Vector3(0f, 0f, largerRadius);
			}
			sideOrigin = SlimDX.Vector3.TransformCoordinate(sideOrigin, ((Component)this.createdCharacter.components[0]).frame.CombinedTransformationMatrix);
			baseMatrix.M41 = sideOrigin.X;
			baseMatrix.M42 = sideOrigin.Y;
			baseMatrix.M43 = sideOrigin.Z;
			// Left turns 180° about Z, top and bottom turn -90° and 90° about Z, front and back
			// turn 90° and -90° about Y, and right keeps the base orientation.
			if (this.leftSideSelected)
			{
				baseMatrix = SlimDX.Matrix.RotationZ(Geometry.DegreeToRadian(180f)) * baseMatrix;
			}
			else if (this.rightSideSelected)
			{
				baseMatrix = baseMatrix;
			}
			else if (this.topSideSelected)
			{
				baseMatrix = SlimDX.Matrix.RotationZ(-Geometry.DegreeToRadian(90f)) * baseMatrix;
			}
			else if (this.bottomSideSelected)
			{
				baseMatrix = SlimDX.Matrix.RotationZ(Geometry.DegreeToRadian(90f)) * baseMatrix;
			}
			else if (this.frontSideSelected)
			{
				baseMatrix = SlimDX.Matrix.RotationY(Geometry.DegreeToRadian(90f)) * baseMatrix;
			}
			else if (this.backSideSelected)
			{
				baseMatrix = SlimDX.Matrix.RotationY(-Geometry.DegreeToRadian(90f)) * baseMatrix;
			}
			return baseMatrix;
		}

		/// <summary>
		/// Converts a world move into component space and then into the selected side's frame. With
		/// a snap point and one or two motionGismo axes, the radii are set directly from the snap's
		/// distance in the side frame. Otherwise the top or bottom case adjusts height and both
		/// radii by the drag, and any centre shift goes into the base matrix. Results are written
		/// through cylinderParamControl.AssignSize. snapPt.v is converted to local space in place,
		/// so the caller's vector changes.
		/// </summary>
		public void SetSize_Old(SlimDX.Vector3 vMoveIn, ReferenceVector3 snapPt)
		{
			SlimDX.Matrix combinedTransformationMatrix = ((Component)this.createdCharacter.components[0]).frame.CombinedTransformationMatrix;
			SlimDX.Vector3 localMove = SlimDX.Vector3.TransformNormal(vMoveIn, SlimDX.Matrix.Invert(combinedTransformationMatrix));
			if (snapPt != null)
			{
				snapPt.v = SlimDX.Vector3.TransformCoordinate(snapPt.v, SlimDX.Matrix.Invert(combinedTransformationMatrix));
			}
			SlimDX.Matrix sideMatrix = My3DUtil.NormalizeMatrix(this.GetSideSettingMatrix() * SlimDX.Matrix.Invert(combinedTransformationMatrix));
			SlimDX.Vector3 sideMove = SlimDX.Vector3.TransformNormal(localMove, SlimDX.Matrix.Invert(sideMatrix));
			bool altCyclerActive = this.modelDesigner.mainForm.Key_Alt_Down && this.modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated;
			// motionGismo axis 1 alone measures |Y|, axis 2 alone measures |Z|, and axes 1 and 2
			// together measure the distance in that plane, so a snap at (0, 3, 4) with both gives
			// 5.
			if (snapPt != null && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex3 < 0)
			{
				SlimDX.Vector3 snapInSideFrame = SlimDX.Vector3.TransformCoordinate(snapPt.v, SlimDX.Matrix.Invert(sideMatrix));
				float snappedRadius = -1f;
				if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
				{
					snappedRadius = System.Math.Abs(snapInSideFrame.Y);
				}
				else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
				{
					snappedRadius = System.Math.Abs(snapInSideFrame.Z);
				}
				else if ((this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2) || (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1))
				{
					snappedRadius = (float)System.Math.Sqrt((double)(snapInSideFrame.Y * snapInSideFrame.Y + snapInSideFrame.Z * snapInSideFrame.Z));
				}
				if (snappedRadius >= 0f)
				{
					if (!altCyclerActive || this.topSideSelected)
					{
						this.modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, snappedRadius);
					}
					if (!altCyclerActive || this.bottomSideSelected)
					{
						this.modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, snappedRadius);
					}
					this.OnObjectParamValueChanged();
					return;
				}
			}
			SlimDX.Vector3 center = SlimDX.Vector3.Zero;
			if (this.bottomSideSelected)
			{
				if (snapPt != null || (System.Math.Abs(localMove.Y) > 0.0001f * System.Math.Abs(localMove.X) && System.Math.Abs(localMove.Y) > 0.0001f * System.Math.Abs(localMove.Z)))
				{
					float oldHeight = this.CreatedCylinderHeight;
					float edgeMove = System.Math.Max(localMove.Y, -0.5f * oldHeight) + 0.5f * oldHeight;
					if (snapPt != null)
					{
						edgeMove = snapPt.v.Y;
					}
					float newHeight = edgeMove + 0.5f * oldHeight;
					float centreShift = 0.5f * (edgeMove - 0.5f * oldHeight);
					if (newHeight < 0f)
					{
						newHeight = 0f;
						centreShift = edgeMove;
					}
					center = new SlimDX.Vector3(0f, centreShift, 0f);
					this.modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, newHeight);
				}
				// Radii change only when X or Z is not negligible against Y. The larger of the
				// side-frame Y and -Z components is the drag added to both radii, each clamped at
				// 0, and under the Alt cycler only the selected cap's radius is written.
				if (System.Math.Abs(localMove.X) > 0.0001f * System.Math.Abs(localMove.Y) || System.Math.Abs(localMove.Z) > 0.0001f * System.Math.Abs(localMove.Y))
				{
					float radiusDrag;
					if (System.Math.Abs(sideMove.Y) > System.Math.Abs(sideMove.Z))
					{
						radiusDrag = sideMove.Y;
					}
					else
					{
						radiusDrag = -sideMove.Z;
					}
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusDrag);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusDrag);
					if (!altCyclerActive || this.topSideSelected)
					{
						this.modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, newRadius1);
					}
					if (!altCyclerActive || this.bottomSideSelected)
					{
						this.modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, newRadius2);
					}
				}
			}
			else if (this.topSideSelected)
			{
				if (snapPt != null || (System.Math.Abs(localMove.Y) > 0.0001f * System.Math.Abs(localMove.X) && System.Math.Abs(localMove.Y) > 0.0001f * System.Math.Abs(localMove.Z)))
				{
					float oldHeight = this.CreatedCylinderHeight;
					float edgeMove = System.Math.Min(localMove.Y, 0.5f * oldHeight) - 0.5f * oldHeight;
					if (snapPt != null)
					{
						edgeMove = snapPt.v.Y;
					}
					float newHeight = -edgeMove + 0.5f * oldHeight;
					float centreShift = 0.5f * (edgeMove + 0.5f * oldHeight);
					if (newHeight < 0f)
					{
						newHeight = 0f;
						centreShift = edgeMove;
					}
					center = new SlimDX.Vector3(0f, centreShift, 0f);
					this.modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(1, newHeight);
				}
				if (System.Math.Abs(localMove.X) > 0.0001f * System.Math.Abs(localMove.Y) || System.Math.Abs(localMove.Z) > 0.0001f * System.Math.Abs(localMove.Y))
				{
					float radiusDrag;
					if (System.Math.Abs(sideMove.Y) > System.Math.Abs(sideMove.Z))
					{
						radiusDrag = sideMove.Y;
					}
					else
					{
						radiusDrag = -sideMove.Z;
					}
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusDrag);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusDrag);
					if (!altCyclerActive || this.topSideSelected)
					{
						this.modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(0, newRadius1);
					}
					if (!altCyclerActive || this.bottomSideSelected)
					{
						this.modelDesigner.mainForm.bodyModControl.cylinderParamControl.AssignSize(2, newRadius2);
					}
				}
			}
			this.OnObjectParamValueChanged();
			if (center != SlimDX.Vector3.Zero)
			{
				center = SlimDX.Vector3.TransformCoordinate(center, combinedTransformationMatrix);
				SlimDX.Matrix baseMatrix = this.createdCharacter.character.baseMatrix;
				baseMatrix.M41 = center.X;
				baseMatrix.M42 = center.Y;
				baseMatrix.M43 = center.Z;
				this.createdCharacter.character.baseMatrix = baseMatrix;
				this.createdCharacter.character.UpdateFrameMatrices();
			}
		}

		/// <summary>
		/// Handles only top and bottom selections. After SetSizeCore_WholeObject, it follows the
		/// same conversion and snap steps as SetSizeCore and writes the radii through the NGon
		/// panel without the proportion step.
		/// </summary>
		public void SetSizeCore_Old(SlimDX.Vector3 vMoveIn, ReferenceVector3 snapPt, ReferenceVector3 refVMove)
		{
			if (this.SetSizeCore_WholeObject(ref vMoveIn, snapPt, refVMove))
			{
				return;
			}
			if (snapPt != null)
			{
				this.refSnapPt = new ReferenceVector3(snapPt.v);
			}
			else
			{
				this.refSnapPt = null;
			}
			SlimDX.Matrix combinedTransformationMatrix = ((Component)this.createdCharacter.components[0]).frame.CombinedTransformationMatrix;
			SlimDX.Vector3 localMove = SlimDX.Vector3.TransformNormal(vMoveIn, SlimDX.Matrix.Invert(combinedTransformationMatrix));
			if (snapPt != null)
			{
				snapPt.v = SlimDX.Vector3.TransformCoordinate(snapPt.v, SlimDX.Matrix.Invert(combinedTransformationMatrix));
			}
			SlimDX.Matrix sideMatrix = My3DUtil.NormalizeMatrix(this.GetSideSettingMatrix() * SlimDX.Matrix.Invert(combinedTransformationMatrix));
			SlimDX.Vector3 sideMove = SlimDX.Vector3.TransformNormal(localMove, SlimDX.Matrix.Invert(sideMatrix));
			if (refVMove != null)
			{
				sideMove = refVMove.v;
			}
			ReferenceVector3 snapInSideFrame = null;
			if (snapPt != null)
			{
				snapInSideFrame = new ReferenceVector3(SlimDX.Vector3.TransformCoordinate(snapPt.v, SlimDX.Matrix.Invert(sideMatrix)));
			}
			SlimDX.Vector3 sideMoveR2 = sideMove;
			bool altCyclerActive = this.modelDesigner.mainForm.Key_Alt_Down && this.modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated;
			if (snapInSideFrame != null && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex3 < 0)
			{
				if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
				{
					sideMove.X = snapInSideFrame.v.X;
				}
				if ((this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1) && (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2))
				{
					sideMove.Z = 0f;
					sideMoveR2.Z = 0f;
					sideMove.Y = (float)System.Math.Sqrt((double)(snapInSideFrame.v.Y * snapInSideFrame.v.Y + snapInSideFrame.v.Z * snapInSideFrame.v.Z)) - this.CreatedCylinderRadia1;
					sideMoveR2.Y = (float)System.Math.Sqrt((double)(snapInSideFrame.v.Y * snapInSideFrame.v.Y + snapInSideFrame.v.Z * snapInSideFrame.v.Z)) - this.CreatedCylinderRadia2;
				}
				else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
				{
					sideMove.Z = 0f;
					sideMoveR2.Z = 0f;
					sideMove.Y = System.Math.Abs(snapInSideFrame.v.Y) - this.CreatedCylinderRadia1;
					sideMoveR2.Y = System.Math.Abs(snapInSideFrame.v.Y) - this.CreatedCylinderRadia2;
				}
				else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
				{
					sideMove.Y = 0f;
					sideMoveR2.Y = 0f;
					sideMove.Z = -(System.Math.Abs(snapInSideFrame.v.Z) - this.CreatedCylinderRadia1);
					sideMoveR2.Z = -(System.Math.Abs(snapInSideFrame.v.Z) - this.CreatedCylinderRadia2);
				}
			}
			SlimDX.Vector3 centreOffset = SlimDX.Vector3.Zero;
			if (this.bottomSideSelected)
			{
				if (System.Math.Abs(sideMove.Y) > 0.0001f * System.Math.Abs(sideMove.X) || System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X))
				{
					float radius1Drag;
					if (System.Math.Abs(sideMove.Y) > System.Math.Abs(sideMove.Z))
					{
						radius1Drag = sideMove.Y;
					}
					else
					{
						radius1Drag = -sideMove.Z;
					}
					float radius2Drag;
					if (System.Math.Abs(sideMoveR2.Y) > System.Math.Abs(sideMoveR2.Z))
					{
						radius2Drag = sideMoveR2.Y;
					}
					else
					{
						radius2Drag = -sideMoveR2.Z;
					}
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radius1Drag);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radius2Drag);
					if (!altCyclerActive || this.topSideSelected)
					{
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
					}
					if (!altCyclerActive || this.bottomSideSelected)
					{
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
					}
				}
			}
			else if (this.topSideSelected && (System.Math.Abs(sideMove.Y) > 0.0001f * System.Math.Abs(sideMove.X) || System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X)))
			{
				float radius1Drag;
				if (System.Math.Abs(sideMove.Y) > System.Math.Abs(sideMove.Z))
				{
					radius1Drag = sideMove.Y;
				}
				else
				{
					radius1Drag = -sideMove.Z;
				}
				float radius2Drag;
				if (System.Math.Abs(sideMoveR2.Y) > System.Math.Abs(sideMoveR2.Z))
				{
					radius2Drag = sideMoveR2.Y;
				}
				else
				{
					radius2Drag = -sideMoveR2.Z;
				}
				float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radius1Drag);
				float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radius2Drag);
				if (!altCyclerActive || this.topSideSelected)
				{
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
				}
				if (!altCyclerActive || this.bottomSideSelected)
				{
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
				}
			}
			SlimDX.Matrix baseMatrix = this.createdCharacter.character.baseMatrix;
			this.OnObjectParamValueChanged();
			if (centreOffset == SlimDX.Vector3.Zero)
			{
				this.createdCharacter.character.baseMatrix = baseMatrix;
				return;
			}
			centreOffset = SlimDX.Vector3.TransformCoordinate(centreOffset, combinedTransformationMatrix);
			SlimDX.Matrix movedBaseMatrix = this.createdCharacter.character.baseMatrix;
			movedBaseMatrix.M41 = centreOffset.X;
			movedBaseMatrix.M42 = centreOffset.Y;
			movedBaseMatrix.M43 = centreOffset.Z;
			this.createdCharacter.character.baseMatrix = movedBaseMatrix;
			this.createdCharacter.character.UpdateFrameMatrices();
		}

		/// <summary>
		/// Main side-anchored resize. A move or a snap point is turned into the selected side's
		/// frame and reduced to separate changes for radius1 and radius2; these are written to the
		/// panel and the object is rebuilt. For left, right, front and back selections the centre
		/// also shifts, so the opposite edge stays where it was.
		/// </summary>
		public override void SetSizeCore(SlimDX.Vector3 vMoveIn, ReferenceVector3 snapPt, ReferenceVector3 refVMove)
		{
			// Whole-object sizing takes precedence; when it reports the move as handled, nothing
			// else runs.
			if (this.SetSizeCore_WholeObject(ref vMoveIn, snapPt, refVMove))
			{
				return;
			}
			// refSnapPt keeps a world-space copy, taken before snapPt.v is converted to local
			// space in place below.
			if (snapPt != null)
			{
				this.refSnapPt = new ReferenceVector3(snapPt.v);
			}
			else
			{
				this.refSnapPt = null;
			}
			SlimDX.Matrix combinedTransformationMatrix = ((Component)this.createdCharacter.components[0]).frame.CombinedTransformationMatrix;
			SlimDX.Vector3 localMove = SlimDX.Vector3.TransformNormal(vMoveIn, SlimDX.Matrix.Invert(combinedTransformationMatrix));
			if (snapPt != null)
			{
				snapPt.v = SlimDX.Vector3.TransformCoordinate(snapPt.v, SlimDX.Matrix.Invert(combinedTransformationMatrix));
			}
			// The side frame relative to the component is normalized to remove scale, so sideMove
			// is in the same units as the radii. A non-null refVMove replaces the converted move
			// outright, and OnValueChanged uses this to replay typed values.
			SlimDX.Matrix sideMatrix = My3DUtil.NormalizeMatrix(this.GetSideSettingMatrix() * SlimDX.Matrix.Invert(combinedTransformationMatrix));
			SlimDX.Vector3 sideMove = SlimDX.Vector3.TransformNormal(localMove, SlimDX.Matrix.Invert(sideMatrix));
			if (refVMove != null)
			{
				sideMove = refVMove.v;
			}
			ReferenceVector3 snapInSideFrame = null;
			if (snapPt != null)
			{
				snapInSideFrame = new ReferenceVector3(SlimDX.Vector3.TransformCoordinate(snapPt.v, SlimDX.Matrix.Invert(sideMatrix)));
			}
			// sideMoveR2 starts equal to sideMove and gets its own values only where a snap target
			// must be reached from radius2 rather than from radius1.
			SlimDX.Vector3 sideMoveR2 = sideMove;
			bool altCyclerActive = this.modelDesigner.mainForm.Key_Alt_Down && this.modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated;
			float cylinderHeight = this.CreatedCylinderHeight;
			// largerRadius is the larger of the two radii, treated as the half-width of the shape for the
			// side-anchored resizes below.
			float largerRadius = System.Math.Max(this.CreatedCylinderRadia1, this.CreatedCylinderRadia2);
			// isAnyButtonDown separates mouse drags from typed input, because the kR1 and kR2
			// proportion is enforced only while a button is held.
			bool isAnyButtonDown = this.graphicWindow.selectedPresentTarget.cursorClerk.IsAnyButtonDown;
			if (snapInSideFrame != null && this.modelDesigner.transformManager.motionGismo.selectedAxisIndex3 < 0)
			{
				// Cap snapping: the snap's distance from the axis, in the plane of the selected
				// motionGismo axes, minus each current radius is the drag needed to land on it.
				// With radius1 2 and a snap at (0, 3, 4) on axes 1 and 2, sideMove.Y is 5 - 2 = 3,
				// so radius1 becomes 5.
				if (this.topSideSelected || this.bottomSideSelected)
				{
					if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
					{
						sideMove.X = snapInSideFrame.v.X;
					}
					if ((this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1) && (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2))
					{
						sideMove.Z = 0f;
						sideMoveR2.Z = 0f;
						sideMove.Y = (float)System.Math.Sqrt((double)(snapInSideFrame.v.Y * snapInSideFrame.v.Y + snapInSideFrame.v.Z * snapInSideFrame.v.Z)) - this.CreatedCylinderRadia1;
						sideMoveR2.Y = (float)System.Math.Sqrt((double)(snapInSideFrame.v.Y * snapInSideFrame.v.Y + snapInSideFrame.v.Z * snapInSideFrame.v.Z)) - this.CreatedCylinderRadia2;
					}
					else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
					{
						sideMove.Z = 0f;
						sideMoveR2.Z = 0f;
						sideMove.Y = System.Math.Abs(snapInSideFrame.v.Y) - this.CreatedCylinderRadia1;
						sideMoveR2.Y = System.Math.Abs(snapInSideFrame.v.Y) - this.CreatedCylinderRadia2;
					}
					else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
					{
						sideMove.Y = 0f;
						sideMoveR2.Y = 0f;
						sideMove.Z = -(System.Math.Abs(snapInSideFrame.v.Z) - this.CreatedCylinderRadia1);
						sideMoveR2.Z = -(System.Math.Abs(snapInSideFrame.v.Z) - this.CreatedCylinderRadia2);
					}
				}
				else if (this.leftSideSelected || this.rightSideSelected || this.backSideSelected || this.frontSideSelected)
				{
					if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
					{
						if ((this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0) && (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0) && (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1))
						{
							// Fits a circle whose diameter starts at the opposite edge, 2 ×
							// largerRadius behind the side, and passes through the snap, so radius
							// = chord / 2 / cos(angle to X). With largerRadius 1 and a snap at (0,
							// 2, 0), the chord is about 2.83 at 45°, the radius is 2 and
							// sideMove.X becomes -2 + 4 = 2. Beyond 85° the cosine nears zero and
							// the radius would grow without bound, so the move is left unchanged.
							SlimDX.Vector3 oppositeEdge = new SlimDX.Vector3(-2f * largerRadius, 0f, 0f);
							SlimDX.Vector3 snapInPlane = new SlimDX.Vector3(snapInSideFrame.v.X, snapInSideFrame.v.Y, 0f);
							SlimDX.Vector3 chordVector = snapInPlane - oppositeEdge;
							float chordLength = chordVector.Length();
							float chordAngle = My3DUtil.GetAngleBetweenTwoVectors(snapInPlane - oppositeEdge, new SlimDX.Vector3(1f, 0f, 0f));
							if (chordAngle < Geometry.DegreeToRadian(85f))
							{
								float fittedRadius = chordLength / 2f / (float)System.Math.Cos((double)chordAngle);
								float fittedFarEdgeX = oppositeEdge.X + 2f * fittedRadius;
								sideMove.X = fittedFarEdgeX;
								sideMove.Y = 0f;
								sideMove.Z = 0f;
							}
						}
						else if ((this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0) && (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0) && (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2))
						{
							SlimDX.Vector3 oppositeEdge = new SlimDX.Vector3(-2f * largerRadius, 0f, 0f);
							// Same circle fit, using the snap's X and Z in the XZ plane.
							SlimDX.Vector3 snapInPlane = new SlimDX.Vector3(snapInSideFrame.v.X, 0f, snapInSideFrame.v.Z);
							SlimDX.Vector3 chordVector = snapInPlane - oppositeEdge;
							float chordLength = chordVector.Length();
							float chordAngle = My3DUtil.GetAngleBetweenTwoVectors(snapInPlane - oppositeEdge, new SlimDX.Vector3(1f, 0f, 0f));
							if (chordAngle < Geometry.DegreeToRadian(85f))
							{
								float fittedRadius = chordLength / 2f / (float)System.Math.Cos((double)chordAngle);
								float fittedFarEdgeX = oppositeEdge.X + 2f * fittedRadius;
								sideMove.X = fittedFarEdgeX;
								sideMove.Y = 0f;
								sideMove.Z = 0f;
							}
						}
						else if ((this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1) && (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2))
						{
							// With Y and Z selected, the snap's distance in the YZ plane minus the
							// larger radius becomes the across drag. A single Y or Z axis uses
							// that coordinate's absolute value instead, and X alone uses the
							// snap's X as the along drag.
							sideMove.Z = 0f;
							sideMove.Y = (float)System.Math.Sqrt((double)(snapInSideFrame.v.Y * snapInSideFrame.v.Y + snapInSideFrame.v.Z * snapInSideFrame.v.Z)) - largerRadius;
						}
						else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
						{
							sideMove.X = 0f;
							sideMove.Y = System.Math.Abs(snapInSideFrame.v.Y) - largerRadius;
							sideMove.Z = 0f;
						}
						else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
						{
							sideMove.X = 0f;
							sideMove.Y = System.Math.Abs(snapInSideFrame.v.Z) - largerRadius;
							sideMove.Z = 0f;
						}
						else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
						{
							sideMove.X = snapInSideFrame.v.X;
							sideMove.Y = 0f;
							sideMove.Z = 0f;
						}
					}
					else
					{
						if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 1 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 1)
						{
							// Without axis 0, a selected Y axis measures the snap's |Y| from the
							// centre, since the height is 0. X with Z uses the radial distance in
							// that plane minus each radius.
							sideMove.Y = System.Math.Abs(snapInSideFrame.v.Y) - 0.5f * cylinderHeight;
						}
						if ((this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0) && (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2))
						{
							sideMove.Z = 0f;
							sideMoveR2.Z = 0f;
							sideMove.X = (float)System.Math.Sqrt((double)(snapInSideFrame.v.X * snapInSideFrame.v.X + snapInSideFrame.v.Z * snapInSideFrame.v.Z)) - this.CreatedCylinderRadia1;
							sideMoveR2.X = (float)System.Math.Sqrt((double)(snapInSideFrame.v.X * snapInSideFrame.v.X + snapInSideFrame.v.Z * snapInSideFrame.v.Z)) - this.CreatedCylinderRadia2;
						}
						else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
						{
							sideMove.Z = 0f;
							sideMoveR2.Z = 0f;
							sideMove.X = System.Math.Abs(snapInSideFrame.v.X);
							sideMoveR2.X = System.Math.Abs(snapInSideFrame.v.X);
						}
						else if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 2 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 2)
						{
							sideMove.X = 0f;
							sideMoveR2.X = 0f;
							sideMove.Z = -(System.Math.Abs(snapInSideFrame.v.Z) - largerRadius);
							sideMoveR2.Z = -(System.Math.Abs(snapInSideFrame.v.Z) - largerRadius);
						}
					}
				}
			}
			SlimDX.Vector3 centreOffset = SlimDX.Vector3.Zero;
			if (this.bottomSideSelected)
			{
				// Cap drags count only when Y or Z is not negligible against X. The larger of Y
				// and -Z is the drag, found separately for each radius, and each result is clamped
				// at 0.
				if (System.Math.Abs(sideMove.Y) > 0.0001f * System.Math.Abs(sideMove.X) || System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X))
				{
					float radius1Drag;
					if (System.Math.Abs(sideMove.Y) > System.Math.Abs(sideMove.Z))
					{
						radius1Drag = sideMove.Y;
					}
					else
					{
						radius1Drag = -sideMove.Z;
					}
					float radius2Drag;
					if (System.Math.Abs(sideMoveR2.Y) > System.Math.Abs(sideMoveR2.Z))
					{
						radius2Drag = sideMoveR2.Y;
					}
					else
					{
						radius2Drag = -sideMoveR2.Z;
					}
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radius1Drag);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radius2Drag);
					// The proportion is applied only for mouse drags without the Alt cycler. The
					// Alt cycler instead limits the write to the selected cap's radius, radius1
					// for top and radius2 for bottom.
					if (!altCyclerActive && isAnyButtonDown)
					{
						if (this.kR1 < this.kR2)
						{
							newRadius2 = this.kR1 * newRadius1;
						}
						else
						{
							newRadius1 = this.kR2 * newRadius2;
						}
					}
					if (!altCyclerActive || this.topSideSelected)
					{
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
					}
					if (!altCyclerActive || this.bottomSideSelected)
					{
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
					}
				}
			}
			else if (this.topSideSelected && (System.Math.Abs(sideMove.Y) > 0.0001f * System.Math.Abs(sideMove.X) || System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X)))
			{
				// Same computation as for the bottom cap above.
				float radius1Drag;
				if (System.Math.Abs(sideMove.Y) > System.Math.Abs(sideMove.Z))
				{
					radius1Drag = sideMove.Y;
				}
				else
				{
					radius1Drag = -sideMove.Z;
				}
				float radius2Drag;
				if (System.Math.Abs(sideMoveR2.Y) > System.Math.Abs(sideMoveR2.Z))
				{
					radius2Drag = sideMoveR2.Y;
				}
				else
				{
					radius2Drag = -sideMoveR2.Z;
				}
				float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radius1Drag);
				float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radius2Drag);
				if (!altCyclerActive && isAnyButtonDown)
				{
					if (this.kR1 < this.kR2)
					{
						newRadius2 = this.kR1 * newRadius1;
					}
					else
					{
						newRadius1 = this.kR2 * newRadius2;
					}
				}
				if (!altCyclerActive || this.topSideSelected)
				{
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
				}
				if (!altCyclerActive || this.bottomSideSelected)
				{
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
				}
			}
			else if (this.leftSideSelected)
			{
				// Left side with motionGismo X selected: an along-X drag sets a width anchored at
				// the opposite edge, an across drag sets a radius directly, and when both occur
				// the larger result wins.
				if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
				{
					float oldWidth = 2f * largerRadius;
					float alongRadius = 0f;
					bool hasAlongDrag = false;
					if (System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Y) && System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Z))
					{
						// newWidth works out to oldWidth - min(-sideMove.X, oldWidth). With
						// largerRadius 1 (width 2) and sideMove.X 0.5, the width is 2.5 and
						// alongRadius 1.25; a move of -2 or less gives a width of 0.
						float newWidth = -(System.Math.Min(-sideMove.X, oldWidth) - 0.5f * oldWidth) + 0.5f * oldWidth;
						if (newWidth < 0f)
						{
							newWidth = 0f;
						}
						// With a single motionGismo axis, crossing the opposite edge calls
						// HandleSideToggle with true, except for replayed typed values, and the
						// width is forced to 0.
						if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
						{
							bool passedOppositeEdge = -sideMove.X > oldWidth;
							this.HandleSideToggle(passedOppositeEdge && refVMove == null);
							if (passedOppositeEdge)
							{
								newWidth = 0f;
							}
						}
						alongRadius = 0.5f * newWidth;
						hasAlongDrag = true;
					}
					float acrossRadius = 0f;
					bool hasAcrossDrag = false;
					if (System.Math.Abs(sideMove.Y) > 0.0001f * System.Math.Abs(sideMove.X) || System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X))
					{
						float acrossDrag;
						if (System.Math.Abs(sideMove.Y) > System.Math.Abs(sideMove.Z))
						{
							acrossDrag = sideMove.Y;
						}
						else
						{
							acrossDrag = -sideMove.Z;
						}
						acrossRadius = System.Math.Max(0f, largerRadius + acrossDrag);
						hasAcrossDrag = true;
					}
					float newLargerRadius = System.Math.Max(alongRadius, acrossRadius);
					if (hasAlongDrag && hasAcrossDrag)
					{
						newLargerRadius = System.Math.Max(alongRadius, acrossRadius);
					}
					else if (hasAlongDrag)
					{
						newLargerRadius = alongRadius;
					}
					else if (hasAcrossDrag)
					{
						newLargerRadius = acrossRadius;
					}
					if (hasAlongDrag || hasAcrossDrag)
					{
						// centreShift is half the width change with opposite sign, which keeps the
						// opposite edge fixed: a width going from 2 to 2.5 shifts the centre by
						// -0.25, so the edges move from -1 and 1 to -1.5 and 1.
						float centreShift = 0.5f * (0.5f * oldWidth - 2f * newLargerRadius + 0.5f * oldWidth);
						centreOffset = new SlimDX.Vector3(centreShift, 0f, 0f);
						// The change is added to both radii, which preserves their difference, and
						// during a mouse drag the proportion step then overrides one of them.
						// Radii 2 and 1 growing by 0.5 give 2.5 and 1.5, and with kR1 0.5 radius2
						// becomes 1.25.
						float radiusChange = newLargerRadius - largerRadius;
						float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
						float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
						if (isAnyButtonDown)
						{
							if (this.kR1 < this.kR2)
							{
								newRadius2 = this.kR1 * newRadius1;
							}
							else
							{
								newRadius1 = this.kR2 * newRadius2;
							}
						}
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
					}
				}
				else if (System.Math.Abs(sideMove.Z) > System.Math.Abs(sideMove.X) && System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X) && System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.Y))
				{
					// Without motionGismo X, a dominant Z drag moves the edge. With width 2 and Z
					// of -1, edgeMove is -2, the width becomes 3 and the centre shifts by -0.5,
					// leaving the edge at +1 fixed.
					float oldWidth = 2f * largerRadius;
					float edgeMove = System.Math.Min(sideMove.Z, 0.5f * oldWidth) - 0.5f * oldWidth;
					float newWidth = -edgeMove + 0.5f * oldWidth;
					float centreShift = 0.5f * (edgeMove + 0.5f * oldWidth);
					if (newWidth < 0f)
					{
						newWidth = 0f;
						centreShift = edgeMove;
					}
					centreOffset = new SlimDX.Vector3(centreShift, 0f, 0f);
					float radiusChange = 0.5f * newWidth - largerRadius;
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
					if (isAnyButtonDown)
					{
						if (this.kR1 < this.kR2)
						{
							newRadius2 = this.kR1 * newRadius1;
						}
						else
						{
							newRadius1 = this.kR2 * newRadius2;
						}
					}
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
				}
				else if (System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Y) && System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Z))
				{
					// Same rule for a dominant X drag without motionGismo X, using -sideMove.X as
					// the edge move.
					float oldWidth = 2f * largerRadius;
					float edgeMove = System.Math.Min(-sideMove.X, 0.5f * oldWidth) - 0.5f * oldWidth;
					float newWidth = -edgeMove + 0.5f * oldWidth;
					float centreShift = 0.5f * (edgeMove + 0.5f * oldWidth);
					if (newWidth < 0f)
					{
						newWidth = 0f;
						centreShift = edgeMove;
					}
					centreOffset = new SlimDX.Vector3(centreShift, 0f, 0f);
					float radiusChange = 0.5f * newWidth - largerRadius;
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
					if (isAnyButtonDown)
					{
						if (this.kR1 < this.kR2)
						{
							newRadius2 = this.kR1 * newRadius1;
						}
						else
						{
							newRadius1 = this.kR2 * newRadius2;
						}
					}
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
				}
			}
			else if (this.rightSideSelected)
			{
				// The right side mirrors the left with the sign of X reversed, so the left edge is
				// the one held fixed.
				if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
				{
					float oldWidth = 2f * largerRadius;
					float alongRadius = 0f;
					bool hasAlongDrag = false;
					if (System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Y) && System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Z))
					{
						// newWidth is max(sideMove.X, -oldWidth) + oldWidth, so width 2 with a
						// move of 0.5 gives 2.5; a move below -oldWidth crosses the opposite edge.
						float newWidth = System.Math.Max(sideMove.X, -oldWidth) + 0.5f * oldWidth + 0.5f * oldWidth;
						if (newWidth < 0f)
						{
							newWidth = 0f;
						}
						if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
						{
							bool passedOppositeEdge = sideMove.X < -oldWidth;
							this.HandleSideToggle(passedOppositeEdge && refVMove == null);
							if (passedOppositeEdge)
							{
								newWidth = 0f;
							}
						}
						alongRadius = 0.5f * newWidth;
						hasAlongDrag = true;
					}
					float acrossRadius = 0f;
					bool hasAcrossDrag = false;
					if (System.Math.Abs(sideMove.Y) > 0.0001f * System.Math.Abs(sideMove.X) || System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X))
					{
						float acrossDrag;
						if (System.Math.Abs(sideMove.Y) > System.Math.Abs(sideMove.Z))
						{
							acrossDrag = sideMove.Y;
						}
						else
						{
							acrossDrag = -sideMove.Z;
						}
						acrossRadius = System.Math.Max(0f, largerRadius + acrossDrag);
						hasAcrossDrag = true;
					}
					float newLargerRadius = System.Math.Max(alongRadius, acrossRadius);
					if (hasAlongDrag && hasAcrossDrag)
					{
						newLargerRadius = System.Math.Max(alongRadius, acrossRadius);
					}
					else if (hasAlongDrag)
					{
						newLargerRadius = alongRadius;
					}
					else if (hasAcrossDrag)
					{
						newLargerRadius = acrossRadius;
					}
					if (hasAlongDrag || hasAcrossDrag)
					{
						float newWidth = 2f * newLargerRadius;
						// A width going from 2 to 2.5 shifts the centre by +0.25, so the edges go
						// from -1 and 1 to -1 and 1.5.
						float centreShift = 0.5f * (newWidth - 0.5f * oldWidth - 0.5f * oldWidth);
						centreOffset = new SlimDX.Vector3(centreShift, 0f, 0f);
						float radiusChange = newLargerRadius - largerRadius;
						float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
						float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
						if (isAnyButtonDown)
						{
							if (this.kR1 < this.kR2)
							{
								newRadius2 = this.kR1 * newRadius1;
							}
							else
							{
								newRadius1 = this.kR2 * newRadius2;
							}
						}
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
					}
				}
				else if (System.Math.Abs(sideMove.Z) > System.Math.Abs(sideMove.X) && System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X) && System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.Y))
				{
					float oldWidth = 2f * largerRadius;
					// edgeMove is max(-z, -half width) + half width. With width 2 and z of -1,
					// edgeMove is 2, the width becomes 3 and the shift is +0.5, keeping the left
					// edge at -1.
					float edgeMove = System.Math.Max(-sideMove.Z, -0.5f * oldWidth) + 0.5f * oldWidth;
					float newWidth = edgeMove + 0.5f * oldWidth;
					float centreShift = 0.5f * (edgeMove - 0.5f * oldWidth);
					if (newWidth < 0f)
					{
						newWidth = 0f;
						centreShift = edgeMove;
					}
					centreOffset = new SlimDX.Vector3(centreShift, 0f, 0f);
					float radiusChange = 0.5f * newWidth - largerRadius;
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
					if (isAnyButtonDown)
					{
						if (this.kR1 < this.kR2)
						{
							newRadius2 = this.kR1 * newRadius1;
						}
						else
						{
							newRadius1 = this.kR2 * newRadius2;
						}
					}
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
				}
				else if (System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Y) && System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Z))
				{
					float oldWidth = 2f * largerRadius;
					// Same rule for a dominant X drag, using sideMove.X as the edge move.
					float edgeMove = System.Math.Max(sideMove.X, -0.5f * oldWidth) + 0.5f * oldWidth;
					float newWidth = edgeMove + 0.5f * oldWidth;
					float centreShift = 0.5f * (edgeMove - 0.5f * oldWidth);
					if (newWidth < 0f)
					{
						newWidth = 0f;
						centreShift = edgeMove;
					}
					centreOffset = new SlimDX.Vector3(centreShift, 0f, 0f);
					float radiusChange = 0.5f * newWidth - largerRadius;
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
					if (isAnyButtonDown)
					{
						if (this.kR1 < this.kR2)
						{
							newRadius2 = this.kR1 * newRadius1;
						}
						else
						{
							newRadius1 = this.kR2 * newRadius2;
						}
					}
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
				}
			}
			else if (this.frontSideSelected)
			{
				// The front side uses the left-side arithmetic, with the centre shift applied on
				// local Z instead of X.
				if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
				{
					float oldWidth = 2f * largerRadius;
					float alongRadius = 0f;
					bool hasAlongDrag = false;
					if (System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Y) && System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Z))
					{
						float newWidth = -(System.Math.Min(-sideMove.X, oldWidth) - 0.5f * oldWidth) + 0.5f * oldWidth;
						if (newWidth < 0f)
						{
							newWidth = 0f;
						}
						if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
						{
							bool passedOppositeEdge = -sideMove.X > oldWidth;
							this.HandleSideToggle(passedOppositeEdge && refVMove == null);
							if (passedOppositeEdge)
							{
								newWidth = 0f;
							}
						}
						alongRadius = 0.5f * newWidth;
						hasAlongDrag = true;
					}
					float acrossRadius = 0f;
					bool hasAcrossDrag = false;
					if (System.Math.Abs(sideMove.Y) > 0.0001f * System.Math.Abs(sideMove.X) || System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X))
					{
						float acrossDrag;
						if (System.Math.Abs(sideMove.Y) > System.Math.Abs(sideMove.Z))
						{
							acrossDrag = sideMove.Y;
						}
						else
						{
							acrossDrag = -sideMove.Z;
						}
						acrossRadius = System.Math.Max(0f, largerRadius + acrossDrag);
						hasAcrossDrag = true;
					}
					float newLargerRadius = System.Math.Max(alongRadius, acrossRadius);
					if (hasAlongDrag && hasAcrossDrag)
					{
						newLargerRadius = System.Math.Max(alongRadius, acrossRadius);
					}
					else if (hasAlongDrag)
					{
						newLargerRadius = alongRadius;
					}
					else if (hasAcrossDrag)
					{
						newLargerRadius = acrossRadius;
					}
					if (hasAlongDrag || hasAcrossDrag)
					{
						float centreShift = 0.5f * (0.5f * oldWidth - 2f * newLargerRadius + 0.5f * oldWidth);
						centreOffset = new SlimDX.Vector3(0f, 0f, centreShift);
						float radiusChange = newLargerRadius - largerRadius;
						float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
						float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
						if (isAnyButtonDown)
						{
							if (this.kR1 < this.kR2)
							{
								newRadius2 = this.kR1 * newRadius1;
							}
							else
							{
								newRadius1 = this.kR2 * newRadius2;
							}
						}
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
					}
				}
				else if (System.Math.Abs(sideMove.Z) > System.Math.Abs(sideMove.X) && System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X) && System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.Y))
				{
					float oldWidth = 2f * largerRadius;
					float edgeMove = System.Math.Min(sideMove.Z, 0.5f * oldWidth) - 0.5f * oldWidth;
					float newWidth = -edgeMove + 0.5f * oldWidth;
					float centreShift = 0.5f * (edgeMove + 0.5f * oldWidth);
					if (newWidth < 0f)
					{
						newWidth = 0f;
						centreShift = edgeMove;
					}
					centreOffset = new SlimDX.Vector3(0f, 0f, centreShift);
					float radiusChange = 0.5f * newWidth - largerRadius;
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
					if (isAnyButtonDown)
					{
						if (this.kR1 < this.kR2)
						{
							newRadius2 = this.kR1 * newRadius1;
						}
						else
						{
							newRadius1 = this.kR2 * newRadius2;
						}
					}
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
				}
				else if (System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Y) && System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Z))
				{
					float oldWidth = 2f * largerRadius;
					float edgeMove = System.Math.Min(-sideMove.X, 0.5f * oldWidth) - 0.5f * oldWidth;
					float newWidth = -edgeMove + 0.5f * oldWidth;
					float centreShift = 0.5f * (edgeMove + 0.5f * oldWidth);
					if (newWidth < 0f)
					{
						newWidth = 0f;
						centreShift = edgeMove;
					}
					centreOffset = new SlimDX.Vector3(0f, 0f, centreShift);
					float radiusChange = 0.5f * newWidth - largerRadius;
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
					if (isAnyButtonDown)
					{
						if (this.kR1 < this.kR2)
						{
							newRadius2 = this.kR1 * newRadius1;
						}
						else
						{
							newRadius1 = this.kR2 * newRadius2;
						}
					}
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
				}
			}
			else if (this.backSideSelected)
			{
				// The back side uses the right-side arithmetic, with the centre shift applied on
				// local Z instead of X.
				if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == 0 || this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 == 0)
				{
					float oldWidth = 2f * largerRadius;
					float alongRadius = 0f;
					bool hasAlongDrag = false;
					if (System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Y) && System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Z))
					{
						float newWidth = System.Math.Max(sideMove.X, -oldWidth) + 0.5f * oldWidth + 0.5f * oldWidth;
						if (newWidth < 0f)
						{
							newWidth = 0f;
						}
						if (this.modelDesigner.transformManager.motionGismo.selectedAxisIndex2 < 0)
						{
							bool passedOppositeEdge = sideMove.X < -oldWidth;
							this.HandleSideToggle(passedOppositeEdge && refVMove == null);
							if (passedOppositeEdge)
							{
								newWidth = 0f;
							}
						}
						alongRadius = 0.5f * newWidth;
						hasAlongDrag = true;
					}
					float acrossRadius = 0f;
					bool hasAcrossDrag = false;
					if (System.Math.Abs(sideMove.Y) > 0.0001f * System.Math.Abs(sideMove.X) || System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X))
					{
						float acrossDrag;
						if (System.Math.Abs(sideMove.Y) > System.Math.Abs(sideMove.Z))
						{
							acrossDrag = sideMove.Y;
						}
						else
						{
							acrossDrag = -sideMove.Z;
						}
						acrossRadius = System.Math.Max(0f, largerRadius + acrossDrag);
						hasAcrossDrag = true;
					}
					float newLargerRadius = System.Math.Max(alongRadius, acrossRadius);
					if (hasAlongDrag && hasAcrossDrag)
					{
						newLargerRadius = System.Math.Max(alongRadius, acrossRadius);
					}
					else if (hasAlongDrag)
					{
						newLargerRadius = alongRadius;
					}
					else if (hasAcrossDrag)
					{
						newLargerRadius = acrossRadius;
					}
					if (hasAlongDrag || hasAcrossDrag)
					{
						float newWidth = 2f * newLargerRadius;
						float centreShift = 0.5f * (newWidth - 0.5f * oldWidth - 0.5f * oldWidth);
						centreOffset = new SlimDX.Vector3(0f, 0f, centreShift);
						float radiusChange = newLargerRadius - largerRadius;
						float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
						float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
						if (isAnyButtonDown)
						{
							if (this.kR1 < this.kR2)
							{
								newRadius2 = this.kR1 * newRadius1;
							}
							else
							{
								newRadius1 = this.kR2 * newRadius2;
							}
						}
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
					}
				}
				else if (System.Math.Abs(sideMove.Z) > System.Math.Abs(sideMove.X) && System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.X) && System.Math.Abs(sideMove.Z) > 0.0001f * System.Math.Abs(sideMove.Y))
				{
					float oldWidth = 2f * largerRadius;
					float edgeMove = System.Math.Max(-sideMove.Z, -0.5f * oldWidth) + 0.5f * oldWidth;
					float newWidth = edgeMove + 0.5f * oldWidth;
					float centreShift = 0.5f * (edgeMove - 0.5f * oldWidth);
					if (newWidth < 0f)
					{
						newWidth = 0f;
						centreShift = edgeMove;
					}
					centreOffset = new SlimDX.Vector3(0f, 0f, centreShift);
					float radiusChange = 0.5f * newWidth - largerRadius;
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
					if (isAnyButtonDown)
					{
						if (this.kR1 < this.kR2)
						{
							newRadius2 = this.kR1 * newRadius1;
						}
						else
						{
							newRadius1 = this.kR2 * newRadius2;
						}
					}
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
				}
				else if (System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Y) && System.Math.Abs(sideMove.X) > 0.0001f * System.Math.Abs(sideMove.Z))
				{
					float oldWidth = 2f * largerRadius;
					float edgeMove = System.Math.Max(sideMove.X, -0.5f * oldWidth) + 0.5f * oldWidth;
					float newWidth = edgeMove + 0.5f * oldWidth;
					float centreShift = 0.5f * (edgeMove - 0.5f * oldWidth);
					if (newWidth < 0f)
					{
						newWidth = 0f;
						centreShift = edgeMove;
					}
					centreOffset = new SlimDX.Vector3(0f, 0f, centreShift);
					float radiusChange = 0.5f * newWidth - largerRadius;
					float newRadius1 = System.Math.Max(0f, this.CreatedCylinderRadia1 + radiusChange);
					float newRadius2 = System.Math.Max(0f, this.CreatedCylinderRadia2 + radiusChange);
					if (isAnyButtonDown)
					{
						if (this.kR1 < this.kR2)
						{
							newRadius2 = this.kR1 * newRadius1;
						}
						else
						{
							newRadius1 = this.kR2 * newRadius2;
						}
					}
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = newRadius1;
					this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = newRadius2;
				}
			}
			// The base matrix is read before the rebuild and written back when there is no centre
			// shift, so it ends as it was before the rebuild. Otherwise the local shift is mapped
			// through the component frame captured at the start, replaces the base matrix
			// translation, and the frame matrices are refreshed.
			SlimDX.Matrix baseMatrix = this.createdCharacter.character.baseMatrix;
			this.OnObjectParamValueChanged();
			if (centreOffset == SlimDX.Vector3.Zero)
			{
				this.createdCharacter.character.baseMatrix = baseMatrix;
				return;
			}
			centreOffset = SlimDX.Vector3.TransformCoordinate(centreOffset, combinedTransformationMatrix);
			SlimDX.Matrix movedBaseMatrix = this.createdCharacter.character.baseMatrix;
			movedBaseMatrix.M41 = centreOffset.X;
			movedBaseMatrix.M42 = centreOffset.Y;
			movedBaseMatrix.M43 = centreOffset.Z;
			this.createdCharacter.character.baseMatrix = movedBaseMatrix;
			this.createdCharacter.character.UpdateFrameMatrices();
		}

		/// <summary>
		/// Clears every polygon's selection flag, then selects both cap lists for a side selection,
		/// or only the chosen cap's list for a top or bottom selection. Finally it flags the
		/// component's sub-object selection as changed and refreshes its render info.
		/// </summary>
		protected override void UpdateSidePolySelection()
		{
			if (this.canSelectSidePolys)
			{
				Component component = (Component)this.createdCharacter.components[0];
				foreach (object polyEntry in component.ar_Polys)
				{
					((Polygon)polyEntry).selected = false;
				}
				if (this.frontSideSelected || this.backSideSelected || this.leftSideSelected || this.rightSideSelected)
				{
					foreach (object polyEntry in CreateBasicObjectOp.PolysTop)
					{
						((Polygon)polyEntry).selected = true;
					}
					foreach (object polyEntry in CreateBasicObjectOp.PolysBottom)
					{
						((Polygon)polyEntry).selected = true;
					}
				}
				else
				{
					System.Collections.ArrayList selectedCapList = new System.Collections.ArrayList();
					// With no side or cap flag set, this empty list leaves every polygon
					// unselected.
					if (this.topSideSelected)
					{
						selectedCapList = CreateBasicObjectOp.PolysTop;
					}
					else if (this.bottomSideSelected)
					{
						selectedCapList = CreateBasicObjectOp.PolysBottom;
					}
					foreach (object polyEntry in selectedCapList)
					{
						((Polygon)polyEntry).selected = true;
					}
				}
				component.changeFlags.subObjectSelectionChanged = true;
				component.UpdateElementsRenderInfo();
			}
		}

		/// <summary>
		/// Handles edits from the two radius text pairs. With left, right, front or back selected,
		/// the old value is put back and the edit is replayed through SetSizeCore as a side-frame X
		/// move of twice the difference. Otherwise the value is stored, mirrored to the other
		/// radius if locked, and the object is rebuilt. In both cases the transform manager is
		/// refreshed.
		/// </summary>
		public override void OnValueChanged(object sender, float valOld, float valNew)
		{
			bool replayedAsSideDrag = false;
			if (this.IsInSizeSettingMode)
			{
				if (sender == this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius)
				{
					if (this.leftSideSelected || this.rightSideSelected || this.frontSideSelected || this.backSideSelected)
					{
						replayedAsSideDrag = true;
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value = valOld;
						// Typing 1.5 over 1 gives a move of 1. On the right side the width goes
						// from 2 to 3 and the larger radius to 1.5, and because no button is down
						// both radii grow by 0.5 without the proportion step.
						SlimDX.Vector3 typedSideMove = new SlimDX.Vector3(2f * (valNew - valOld), 0f, 0f);
						this.SetSizeCore(SlimDX.Vector3.Zero, null, new ReferenceVector3(typedSideMove));
					}
				}
				else if (sender == this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2)
				{
					if (this.leftSideSelected || this.rightSideSelected || this.frontSideSelected || this.backSideSelected)
					{
						replayedAsSideDrag = true;
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value = valOld;
						SlimDX.Vector3 typedSideMove = new SlimDX.Vector3(2f * (valNew - valOld), 0f, 0f);
						this.SetSizeCore(SlimDX.Vector3.Zero, null, new ReferenceVector3(typedSideMove));
					}
				}
			}
			if (!replayedAsSideDrag)
			{
				((NTxtUnitPair)sender).Value = valNew;
				// With the lock on, the other pair is set to the same value, so both radii change
				// together.
				if (this.radiusLocked)
				{
					if (sender == this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius)
					{
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value;
					}
					else if (sender == this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2)
					{
						this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value;
					}
				}
				this.OnObjectParamValueChanged();
			}
			// Runs for replayed and direct edits alike.
			this.modelDesigner.changeFlags.selectionChanged = true;
			this.modelDesigner.transformManager.Update();
			base.OnValueChanged(sender, valOld, valNew);
		}

		/// <summary>
		/// After a view change, the created object's polygon screen rectangles are flagged for
		/// recomputation.
		/// </summary>
		public override void OnViewChanged()
		{
			if (this.canSelectSidePolys)
			{
				this.createdCharacter.updatePolyScrRectRequired = true;
			}
			base.OnViewChanged();
		}

		/// <summary>
		/// Always 0 because the shape is flat, so every term scaled by height drops out; for
		/// example, the top and bottom side origins sit at the local centre.
		/// </summary>
		private float CreatedCylinderHeight
		{
			get
			{
				return 0f;
			}
		}

		private float CreatedCylinderRadia1
		{
			get
			{
				return this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1;
			}
		}

		private float CreatedCylinderRadia2
		{
			get
			{
				return this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2;
			}
		}

		/// <summary>
		/// Builds the whole mesh from the panel values. It also rebuilds the shared cap lists,
		/// insertedVertices and vertOriginalPositions that hover picking and the drag phases rely
		/// on.
		/// </summary>
		protected override void CreateComponent(bool final, out Component component, out System.Collections.ArrayList materials)
		{
			CreateBasicObjectOp.PolysTop.Clear();
			CreateBasicObjectOp.PolysBottom.Clear();
			CreateBasicObjectOp.PolysLeft.Clear();
			CreateBasicObjectOp.PolysRight.Clear();
			CreateBasicObjectOp.PolysFront.Clear();
			CreateBasicObjectOp.PolysBack.Clear();
			this.insertedVertices = new System.Collections.ArrayList();
			component = new Component();
			materials = new System.Collections.ArrayList();
			SkinMaterial defaultMaterial = CreateBasicObjectOp.GetDefaultMaterial(this.modelDesigner.materialLibraryControl.skinMaterials);
			materials.Add(defaultMaterial);
			float cornerRadius = 0f;
			// Radius reads are guarded: a failing first read leaves cornerRadius at 0, and a
			// failing second read leaves midpointRadius at half the corner radius.
			try
			{
				cornerRadius = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius.Value;
			}
			catch
			{
			}
			float midpointRadius = 0.5f * cornerRadius;
			try
			{
				midpointRadius = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nTxtPairRadius2.Value;
			}
			catch
			{
			}
			int sideCount = My3DUtil.GetIntegerValueFromNudControl(this.modelDesigner.mainForm.bodyModControl.nGonParamControl.nudSides);
			System.Collections.ArrayList cornerVertices = new System.Collections.ArrayList();
			System.Collections.ArrayList midpointsOrOddCorners = new System.Collections.ArrayList();
			// The quad-cap mesh is built only with QuadCap, the lock, and radii equal to within
			// 1E-13; otherwise the triangle-fan mesh below is built.
			if (this.QuadCap && this.radiusLocked && System.Math.Abs(cornerRadius - midpointRadius) < 1E-13f)
			{
				int vertexCount = sideCount;
				component.ExpandVertexArray(vertexCount);
				for (int i = 0; i < vertexCount; i++)
				{
					component.AddVertexIntoArray(new Vertex(component));
				}
				SlimDX.Vector3 center = SlimDX.Vector3.Zero;
				// 2π over the number of sides is the angle between neighbouring corners.
				// For example, 6 sides gives about 1.047 rad (60°).
				float angleStep = (float)(2 * System.Math.PI) / (float)sideCount;
				// Corner order here sets the winding of the n-gon face and the order of cornerVertices.
				// The interleave used by QuadCap depends on that order.
				Vertex[] ringCorners = new Vertex[sideCount];
				for (int j = 0; j < sideCount; j++)
				{
					ringCorners[j] = (Vertex)component.ar_Vertexs[j];
					cornerVertices.Add(ringCorners[j]);
					float cornerAngle = (float)j * angleStep;
					// When the side count mod 4 is 2 or 3, corners turn back by a quarter step.
					// With 6 sides this puts them at -15°, 45°, 105° and so on, measured from +Z
					// toward +X, since X uses sine and Z uses cosine.
					if (sideCount % 4 != 0 && sideCount % 4 != 1)
					{
						cornerAngle -= 0.25f * angleStep;
					}
					ringCorners[j].component.ar_VertexGeometryInfos[ringCorners[j].vertexIndexInArray].vPos_XXX = new SlimDX.Vector3(cornerRadius * (float)System.Math.Sin((double)cornerAngle), 0f, cornerRadius * (float)System.Math.Cos((double)cornerAngle));
				}
				int edgeCount = sideCount;
				component.ExpandEdgeArray(edgeCount);
				for (int k = 0; k < edgeCount; k++)
				{
					component.AddEdgeIntoArray(new Edge(component));
				}
				Edge[] rimEdges = new Edge[sideCount];
				// Rim edge l joins corner l to corner l + 1, wrapping to 0, and is registered on
				// both of its vertices.
				for (int l = 0; l < sideCount; l++)
				{
					Vertex edgeStart = ringCorners[l];
					Vertex edgeEnd = ringCorners[(l + 1) % sideCount];
					rimEdges[l] = (Edge)component.ar_Edges[l];
					rimEdges[l].SetVertA(edgeStart);
					rimEdges[l].SetVertB(edgeEnd);
					edgeStart.AddEdge(rimEdges[l]);
					edgeEnd.AddEdge(rimEdges[l]);
				}
				foreach (Vertex ringVertex in component.ar_Vertexs)
				{
					if (ringVertex.GetEdgeArray().Length < 2)
					{
						System.Windows.Forms.MessageBox.Show(ringVertex.vertexIndexInArray.ToString());
					}
				}
				// A single face spans the whole ring; it is removed after the quad cap has been
				// built.
				int polyCount = 1;
				component.ExpandPolyArray(polyCount);
				for (int m = 0; m < polyCount; m++)
				{
					component.AddPolyIntoArray(new Polygon(component));
				}
				Polygon[] ngonFaces = new Polygon[1];
				for (int n = 0; n < 1; n++)
				{
					Polygon ngonFace = (Polygon)component.ar_Polys[0];
					ngonFaces[n] = ngonFace;
					ngonFace.SetPolygonVertices(ringCorners);
					ngonFace.AssignEdges(rimEdges);
					foreach (Edge edge in ngonFace.GetEdgeArray())
					{
						edge.SetPolyA(ngonFace);
					}
				}
				// Each vertex gets one smooth group and one attaching group, both built from the
				// polygons around it.
				foreach (Vertex meshVertex in component.ar_Vertexs)
				{
					System.Collections.ArrayList vertexPolys = meshVertex.GetAllPolysFromEdges();
					VertexSmoothGroup smoothGroup = default(VertexSmoothGroup);
					smoothGroup.AddPolys(vertexPolys);
					meshVertex.AddSmoothGroup(ref smoothGroup);
					VertexAttachingGroup attachingGroup = default(VertexAttachingGroup);
					attachingGroup.AssignPolys(vertexPolys);
					meshVertex.AssignAttachingGroup(ref attachingGroup);
					meshVertex.AssignAttachingSmoothGroup();
				}
				foreach (Polygon meshPolygon in component.ar_Polys)
				{
					meshPolygon.skinMaterial = defaultMaterial;
					meshPolygon.AddSmoothGroup(1);
				}
				// Each rim edge is split at its middle, and the new vertex is pushed out along its
				// direction from the centre to midpointRadius. It is recorded both for the
				// second-radius drag and for the interleaved ring.
				for (int rimIndex = 0; rimIndex < sideCount; rimIndex++)
				{
					Edge rimEdge = rimEdges[rimIndex];
					Vertex midpointVertex;
					Util.InsertOneVertexOnAnEdge(component, rimEdge, 0.5f, false, out midpointVertex);
					SlimDX.Vector3 midpointDirection = midpointVertex.component.ar_VertexGeometryInfos[midpointVertex.vertexIndexInArray].vPos_XXX - center;
					midpointDirection.Normalize();
					midpointVertex.component.ar_VertexGeometryInfos[midpointVertex.vertexIndexInArray].vPos_XXX = center + midpointDirection * midpointRadius;
					this.insertedVertices.Add(midpointVertex);
					midpointsOrOddCorners.Add(midpointVertex);
				}
				System.Collections.ArrayList interleavedRing = new System.Collections.ArrayList();
				for (int cornerIndex = 0; cornerIndex < cornerVertices.Count; cornerIndex++)
				{
					interleavedRing.Add(cornerVertices[cornerIndex]);
					interleavedRing.Add(midpointsOrOddCorners[cornerIndex]);
				}
				// interleavedRing alternates corner, midpoint, corner, midpoint, so it holds 2·sides
				// entries, and quarterCount is a quarter of that count. With 8 sides the count is 16 and
				// quarterCount is 4. The weighted indices are then (16 - 2) % 16 = 14 and (16 - 2 + 4) %
				// 16 = 2, two ring vertices a quarter-turn apart.
				int quarterCount = interleavedRing.Count / 4;
				((Vertex)interleavedRing[(interleavedRing.Count - quarterCount / 2) % interleavedRing.Count]).weight = 1f;
				((Vertex)interleavedRing[(interleavedRing.Count - quarterCount / 2 + quarterCount) % interleavedRing.Count]).weight = 1f;
				// QuadCap fills the ring using the two weighted vertices; afterwards the weights
				// on all ring vertices are set back to 0.
				Util.QuadCap(component, interleavedRing);
				foreach (object ringEntry in interleavedRing)
				{
					((Vertex)ringEntry).weight = 0f;
				}
				// The temporary n-gon is removed, and every remaining polygon, skipping null
				// entries, is flipped.
				Util.RemoveSinglePolygon(ngonFaces[0]);
				System.Collections.ArrayList capPolys = new System.Collections.ArrayList();
				foreach (Polygon capCandidate in component.ar_Polys)
				{
					if (capCandidate != null && capCandidate != ngonFaces[0])
					{
						capPolys.Add(capCandidate);
					}
				}
				Util.FlipPolygons(component, capPolys);
				// Positions are recorded after all topology changes, so the array covers every
				// vertex index.
				this.vertOriginalPositions = new SlimDX.Vector3[component.ar_Vertexs.Length];
				for (int vertexIndex = 0; vertexIndex < this.vertOriginalPositions.Length; vertexIndex++)
				{
					this.vertOriginalPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX;
				}
			}
			else
			{
				// Fan mesh: one centre vertex at the origin followed by one vertex per corner.
				int vertexCount = 1 + sideCount;
				component.ExpandVertexArray(vertexCount);
				for (int newVertexIndex = 0; newVertexIndex < vertexCount; newVertexIndex++)
				{
					component.AddVertexIntoArray(new Vertex(component));
				}
				int nextVertexIndex = 0;
				Vertex centreVertex = (Vertex)component.ar_Vertexs[nextVertexIndex];
				nextVertexIndex++;
				centreVertex.component.ar_VertexGeometryInfos[centreVertex.vertexIndexInArray].vPos_XXX = SlimDX.Vector3.Zero;
				float angleStep = (float)(2 * System.Math.PI) / (float)sideCount;
				Vertex[] ringCorners = new Vertex[sideCount];
				for (int cornerIndex = 0; cornerIndex < sideCount; cornerIndex++)
				{
					ringCorners[cornerIndex] = (Vertex)component.ar_Vertexs[nextVertexIndex];
					nextVertexIndex++;
					// Even-indexed corners go to cornerVertices and odd ones to midpointsOrOddCorners. These lists
					// are filled here but not read again in this branch.
					if (cornerIndex % 2 == 0)
					{
						cornerVertices.Add(ringCorners[cornerIndex]);
					}
					else
					{
						midpointsOrOddCorners.Add(ringCorners[cornerIndex]);
					}
					// Each corner sits at half a step plus π plus its index times the step. With 4
					// sides that gives 225°, 315°, 45° and 135°, so the edges run parallel to the
					// X and Z axes.
					float cornerAngle = 0.5f * angleStep + (float)cornerIndex * angleStep + MathHelper.Pi;
					ringCorners[cornerIndex].component.ar_VertexGeometryInfos[ringCorners[cornerIndex].vertexIndexInArray].vPos_XXX = new SlimDX.Vector3(cornerRadius * (float)System.Math.Sin((double)cornerAngle), 0f, cornerRadius * (float)System.Math.Cos((double)cornerAngle));
				}
				// Two edges per side: a spoke from the corner to the centre (spokeEdges), and the rim
				// edge to the next corner (rimEdges).
				int edgeCount = 2 * sideCount;
				component.ExpandEdgeArray(edgeCount);
				for (int newEdgeIndex = 0; newEdgeIndex < edgeCount; newEdgeIndex++)
				{
					component.AddEdgeIntoArray(new Edge(component));
				}
				int nextEdgeIndex = 0;
				Edge[] spokeEdges = new Edge[sideCount];
				Edge[] rimEdges = new Edge[sideCount];
				// Spoke i runs from corner i to the centre, and rim edge i from corner i to the
				// next corner; both ends of each edge record it.
				for (int sideIndex = 0; sideIndex < sideCount; sideIndex++)
				{
					Vertex sideStart = ringCorners[sideIndex];
					Vertex sideEnd = ringCorners[(sideIndex + 1) % sideCount];
					spokeEdges[sideIndex] = (Edge)component.ar_Edges[nextEdgeIndex];
					nextEdgeIndex++;
					spokeEdges[sideIndex].SetVertA(sideStart);
					spokeEdges[sideIndex].SetVertB(centreVertex);
					spokeEdges[sideIndex].GetVertA().AddEdge(spokeEdges[sideIndex]);
					spokeEdges[sideIndex].GetVertB().AddEdge(spokeEdges[sideIndex]);
					rimEdges[sideIndex] = (Edge)component.ar_Edges[nextEdgeIndex];
					nextEdgeIndex++;
					rimEdges[sideIndex].SetVertA(sideStart);
					rimEdges[sideIndex].SetVertB(sideEnd);
					rimEdges[sideIndex].GetVertA().AddEdge(rimEdges[sideIndex]);
					rimEdges[sideIndex].GetVertB().AddEdge(rimEdges[sideIndex]);
				}
				int polyCount = sideCount;
				component.ExpandPolyArray(polyCount);
				for (int newPolyIndex = 0; newPolyIndex < polyCount; newPolyIndex++)
				{
					component.AddPolyIntoArray(new Polygon(component));
				}
				int nextPolyIndex = 0;
				Polygon[] fanPolys = new Polygon[sideCount];
				// Fan triangle i is the centre, corner i and corner i + 1, with the leading spoke,
				// rim and trailing spoke as its edges. An edge gets this triangle as PolyA when it
				// has none yet and as PolyB otherwise, so each spoke ends up shared by two
				// neighbouring triangles.
				for (int sideIndex = 0; sideIndex < sideCount; sideIndex++)
				{
					Polygon fanPoly = (Polygon)component.ar_Polys[nextPolyIndex];
					nextPolyIndex++;
					fanPolys[sideIndex] = fanPoly;
					Vertex sideStart = ringCorners[sideIndex];
					Vertex sideEnd = ringCorners[(sideIndex + 1) % sideCount];
					Edge rimEdge = rimEdges[sideIndex];
					Edge leadingSpoke = spokeEdges[sideIndex];
					Edge trailingSpoke = spokeEdges[(sideIndex + 1) % sideCount];
					fanPoly.SetPolygonVertices(new Vertex[]{centreVertex, sideStart, sideEnd});
					fanPoly.AssignEdges(new Edge[]{leadingSpoke, rimEdge, trailingSpoke});
					foreach (Edge fanPolyEdge in fanPoly.GetEdgeArray())
					{
						if (fanPolyEdge.GetPolyA() == null)
						{
							fanPolyEdge.SetPolyA(fanPoly);
						}
						else
						{
							fanPolyEdge.SetPolyB(fanPoly);
						}
					}
				}
				foreach (Vertex meshVertex in component.ar_Vertexs)
				{
					System.Collections.ArrayList vertexPolys = meshVertex.GetAllPolysFromEdges();
					VertexSmoothGroup smoothGroup = default(VertexSmoothGroup);
					smoothGroup.AddPolys(vertexPolys);
					meshVertex.AddSmoothGroup(ref smoothGroup);
					VertexAttachingGroup attachingGroup = default(VertexAttachingGroup);
					attachingGroup.AssignPolys(vertexPolys);
					meshVertex.AssignAttachingGroup(ref attachingGroup);
					meshVertex.AssignAttachingSmoothGroup();
				}
				foreach (Polygon meshPolygon in component.ar_Polys)
				{
					meshPolygon.skinMaterial = defaultMaterial;
					meshPolygon.AddSmoothGroup(1);
				}
				// Each rim edge is split at its middle, and without QuadCap an extra edge joins
				// the centre to the new vertex. The midpoint is then moved to midpointRadius along
				// its direction from the centre and stored in insertedVertices.
				for (int rimIndex = 0; rimIndex < sideCount; rimIndex++)
				{
					Edge rimEdge = rimEdges[rimIndex];
					Vertex midpointVertex;
					Util.InsertOneVertexOnAnEdge(component, rimEdge, 0.5f, false, out midpointVertex);
					Edge midpointSpoke;
					if (!this.QuadCap)
					{
						Util.CreateAnEdgeBtwTwoVertices(component, centreVertex, midpointVertex, out midpointSpoke);
					}
					SlimDX.Vector3 midpointDirection = midpointVertex.component.ar_VertexGeometryInfos[midpointVertex.vertexIndexInArray].vPos_XXX - centreVertex.component.ar_VertexGeometryInfos[centreVertex.vertexIndexInArray].vPos_XXX;
					midpointDirection.Normalize();
					midpointVertex.component.ar_VertexGeometryInfos[midpointVertex.vertexIndexInArray].vPos_XXX = centreVertex.component.ar_VertexGeometryInfos[centreVertex.vertexIndexInArray].vPos_XXX + midpointDirection * midpointRadius;
					this.insertedVertices.Add(midpointVertex);
				}
				this.vertOriginalPositions = new SlimDX.Vector3[component.ar_Vertexs.Length];
				for (int vertexIndex = 0; vertexIndex < this.vertOriginalPositions.Length; vertexIndex++)
				{
					this.vertOriginalPositions[vertexIndex] = component.ar_VertexGeometryInfos[vertexIndex].vPos_XXX;
				}
			}
			// Every edge is marked visible at all times. Polygons are then split by array index,
			// even ones into PolysBottom and odd ones into PolysTop, so indices 0, 2 and 4 are
			// bottom and 1, 3 and 5 are top. Hover picking and cap selection choose between only
			// these two lists.
			component.TidyUpSubobjectArrays();
			foreach (Edge meshEdge in component.ar_Edges)
			{
				component.ar_EdgeModelingAidInfos[meshEdge.edgeIndexInArray].visibleAllTime = true;
			}
			for (int polyIndex = 0; polyIndex < component.ar_Polys.Length; polyIndex++)
			{
				Polygon meshPolygon = (Polygon)component.ar_Polys[polyIndex];
				if (polyIndex % 2 == 0)
				{
					CreateBasicObjectOp.PolysBottom.Add(meshPolygon);
				}
				else
				{
					CreateBasicObjectOp.PolysTop.Add(meshPolygon);
				}
			}
		}

		/// <summary>
		/// Assigns planar texture coordinates before the base adds the character. X and Z are
		/// divided by the farthest vertex distance and mapped into 0 to 1, with V flipped. With a
		/// farthest distance of 2, a vertex at (2, 0, 0) gets u 1 and v 0.5, and one at (0, 0, 2)
		/// gets u 0.5 and v 0. If that distance is 0 the results are NaN, and the coordinates are
		/// left untouched.
		/// </summary>
		protected override void AddCharacterIntoDesigner(CharacterHolder character)
		{
			Component component = (Component)character.components[0];
			float maxVertexDistance = 0f;
			for (int i = 0; i < component.ar_Vertexs.Length; i++)
			{
				float vertexDistance = component.ar_VertexGeometryInfos[i].vPos_XXX.Length();
				if (vertexDistance > maxVertexDistance)
				{
					maxVertexDistance = vertexDistance;
				}
			}
			for (int j = 0; j < component.ar_Vertexs.Length; j++)
			{
				SlimDX.Vector3 vPos_XXX = component.ar_VertexGeometryInfos[j].vPos_XXX;
				float texU = vPos_XXX.X / maxVertexDistance;
				float texV = vPos_XXX.Z / maxVertexDistance;
				texU = 0.5f * texU + 0.5f;
				texV = 0.5f * texV + 0.5f;
				texV = 1f - texV;
				if (!float.IsNaN(texU) && !float.IsInfinity(texU) && !float.IsNaN(texV) && !float.IsInfinity(texV))
				{
					component.ar_VertexAttachingGroupInfos[j].attachingGroup0.u = texU;
					component.ar_VertexAttachingGroupInfos[j].attachingGroup0.v = texV;
				}
			}
			base.AddCharacterIntoDesigner(character);
		}

		protected override bool NoCull()
		{
			return true;
		}

		/// <summary>
		/// Undo snapshot of both radii and the segment count from the panel. ApplyUndoRedoExtraData
		/// writes them back and rebuilds through OnObjectParamValueChanged.
		/// </summary>
		protected override object RetrieveUndoRedoExtraData()
		{
			return new CreateNGonOp.UndorRedoExtraData
			{
				radius1 = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1,
				radius2 = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2,
				NumSegs = this.modelDesigner.mainForm.bodyModControl.nGonParamControl.NumSegs
			};
		}

		protected override void ApplyUndoRedoExtraData(object dataIn)
		{
			CreateNGonOp.UndorRedoExtraData undorRedoExtraData = (CreateNGonOp.UndorRedoExtraData)dataIn;
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius1 = undorRedoExtraData.radius1;
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.Radius2 = undorRedoExtraData.radius2;
			this.modelDesigner.mainForm.bodyModControl.nGonParamControl.NumSegs = undorRedoExtraData.NumSegs;
			this.OnObjectParamValueChanged();
		}

		/// <summary>
		/// Plain holder for the values captured by RetrieveUndoRedoExtraData.
		/// </summary>
		private class UndorRedoExtraData
		{
			public float radius1;

			public float radius2;

			public int NumSegs;
		}
	}
}
