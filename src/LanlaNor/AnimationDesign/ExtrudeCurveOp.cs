/*
 * Turns the selected spline characters into a new mesh object by extruding each curve into a strip
 * of quads, then lets the user drag, snap, step and subdivide that strip interactively. A drag
 * past a pixel threshold calls CreateExtrudeCharacters, which builds one ExtrudeUnit whose
 * component holds one OpenEdgeSelectionGroup per spline, made by ConstructEdgeExtrude_Static.
 * Later mouse moves are coalesced into a MoveExtrudeGroupCueInfo and applied on the next Update,
 * through MoveExtrudeGroupFromSCRFromCueInfo, MoveExtrudeGroup and ExtrudeUnit.MoveExtrudeGroup.
 * Wheel and plus/minus keys queue segment changes that Update applies by rebuilding the geometry
 * while keeping the accumulated amounts. The flags extrudeGroupSorted and extruded, the running
 * totals and the undo manager's temporary key are shared by every step. OnMouseUp either confirms
 * the temporary key or rolls it back, and a cancel disposes the new object.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using Device = SlimDX.Direct3D9.Device;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Interactive curve-extrusion operation; every build of geometry happens inside an undo
    /// temporary record that OnMouseUp, CreateExtrude or a cancel in Update later confirms,
    /// unconfirms or recovers.
    /// </summary>
    public class ExtrudeCurveOp : BaseExtrudeOp
    {
        /// <summary>
        /// Units being extruded; CreateExtrudeCharacters clears the list and adds exactly one unit
        /// per build, and Exit, cancel, rebuild and mouse-up clear it again.
        /// </summary>
        private ArrayList extrudeUnits = new ArrayList();
        /// <summary>
        /// Set only through SetExternalCallSettings; while in channeled operation mode it decides
        /// whether AxisConstrained is true.
        /// </summary>
        private bool externalCallAxisConstrained;
        /// <summary>
        /// Set only through SetExternalCallSettings; while in channeled operation mode it decides
        /// whether AxisConstrained2 (the two-axis plane mode) is true.
        /// </summary>
        private bool externalCallPlaneConstrained;
        /// <summary>
        /// Set to true in OnMouseUp once a valid extrusion has been confirmed in the undo manager;
        /// nothing in this class sets it back to false.
        /// </summary>
        public bool objectCreated;
        /// <summary>
        /// True from the moment CreateExtrudeCharacters has built geometry until it is confirmed,
        /// cancelled or rebuilt; while true the op reports InAction, blocks wheel zoom and treats
        /// wheel turns as segment changes.
        /// </summary>
        public bool extrudeGroupSorted;
        /// <summary>
        /// Set by ExtrudeUnit.MoveExtrudeGroup after a real vertex move; OnMouseUp confirms the
        /// undo key only when it is set, and ClearHoldingData returns true while it is set.
        /// </summary>
        private bool extruded;
        /// <summary>
        /// Last mouse X seen by OnMouseMove, so each event measures a delta from the previous one;
        /// OffsetMousePoint shifts it together with ySave.
        /// </summary>
        private int xSave;
        private int ySave;
        /// <summary>
        /// Characters made by the last CreateExtrudeCharacters call; when it holds at least one,
        /// the next build reuses the first one's component instead of creating another object.
        /// </summary>
        public ArrayList newCharacters;
        /// <summary>
        /// Default material created for the new object; CreateExtrudeCharacters assigns it to every
        /// polygon of the rebuilt component.
        /// </summary>
        private SkinMaterial skmCreated;
        /// <summary>
        /// Average world position of all curve points, stored on a new set-up;
        /// ComputeExtrudeAmountFromMouseMove uses it as the depth reference when converting pixels
        /// to world units.
        /// </summary>
        private Vector3 selectionCenter;
        /// <summary>
        /// Pixel distance from the button-down point at the previous move; in cursor-direction mode
        /// the per-event amount is the growth of that distance.
        /// </summary>
        private float extrudeScrStridePrev;
        /// <summary>
        /// Running total along the secondary axis in plane mode; CreateExtrudeCharacters zeroes it,
        /// so CreateExtrude and the segment rebuild save and restore it around that call.
        /// </summary>
        private float totalAmount2;
        /// <summary>
        /// Secondary move direction stored by MoveExtrudeGroup and preserved across segment
        /// rebuilds like totalAmount2.
        /// </summary>
        private Vector3 extrudeDir2;
        /// <summary>
        /// Stepping accumulators for the secondary amount, passed by reference to
        /// My3DUtil.ComputeIncreaseValue_Move and kept apart from the primary ones so each axis
        /// steps on its own.
        /// </summary>
        private float accumulatedMove2;
        private float performedMove2;
        private int lastScaleReading2;
        /// <summary>
        /// When true each move is split evenly: the extruded copy goes half the amount forward and
        /// its initial vertex half the amount backward, so the strip grows about the curve.
        /// </summary>
        public bool bothDirection;
        /// <summary>
        /// Tracks the step size for repeated wheel or key segment changes; its lastSegIncTarget is
        /// 1 when the last change went to CurveSegs and -1 when it went to Segment, and switching
        /// target resets the counter.
        /// </summary>
        WMBCounter wMBCounter;

        //divisions
        public bool disabled0, disabled1, disabled2, disabled3, disabled4, disabled5, disabled6, disabled7, disabled8, disabled9;
        public bool disabledN0, disabledN1, disabledN2, disabledN3, disabledN4, disabledN5, disabledN6, disabledN7, disabledN8, disabledN9;

        /// <summary>
        /// Divisions along each smooth curve: a closed curve gets max(3, CurveSegs) points and an
        /// open one max(2, CurveSegs + 1); line-list curves ignore it and use their own point
        /// count.
        /// </summary>
        public int CurveSegs = 12;

        /// <summary>
        /// Cached result of ExtrudeableSplines; CreateExtrudeCharacters fills it, and Begin, Exit,
        /// the channel switches and OnMouseUp null it so the selection is read again.
        /// </summary>
        private ArrayList extrudeableSplines;

        public int increment = 1;

        /// <summary>
        /// Mouse movement queued by MoveExtrudeGroupFromSCR; Update applies it once and then clears
        /// it, so many mouse events between frames become a single move.
        /// </summary>
        private MoveExtrudeGroupCueInfo moveExtrudeGroupCueInfo;

        /// <summary>
        /// Set in OnMouseDown when the move gizmo is highlighted and neither axis constraint is
        /// active; it is cleared on every left-button mouse-up and mouse-down.
        /// </summary>
        private bool moveManipulatorHighlighted;
        private int moveManipulatorSelectedAxis1;
        private int moveManipulatorSelectedAxis2;

		/// <summary>
		/// Index 0, 1 or 2 of the primary constrained axis (X, Y or Z of the directional view
		/// matrix); OnMouseMove chooses it when the drag first passes the threshold.
		/// </summary>
		private int constrainedAxis = 1;
        /// <summary>
        /// Index of the secondary axis used in plane mode; it is picked in OnMouseMove together
        /// with constrainedAxis so the two never name the same axis.
        /// </summary>
        private int constrainedAxis2 = 1;

		protected override Cursor cursor
        {
			get { return modelDesigner.cursorExtrudeCursor; }
		}
		/// <summary>
		/// Returns true, so UsingManipulator is true and OnMouseMove derives the amount from the
		/// cursor's distance to the button-down point rather than from raw vertical motion.
		/// </summary>
		protected override bool extrudeInCursorDirectionInternal
        {
			get { return true; }
		}
		/// <summary>
		/// Reads the update-all checkbox of the modelling top bar; when it is clear,
		/// MoveExtrudeGroupFromSCRFromCueInfo does not redraw every view after a move.
		/// </summary>
		private bool updateAllViews
        {
			get { return modelDesigner.mainForm.modellingControlTopBar.cbxUpdateAll.Checked; }
		}
        // --------------------------------------------------------
        public bool EmptyExtrusion
        {
            // True when the numeric amount control reads zero; CreateExtrude skips such an amount
            // unless it is told to allow zero extrusion.
            get { return modelDesigner.mainForm.vertexModControl.curveExtrudeCtrl.nudPtxPairExtrude.Value == 0; }
        }
		private bool AxisConstrained
        {
			// True outside channeled operation mode; inside it, true only when an external caller
			// asked for the axis constraint.
			get { return (!isInChanneledOperationMode) || externalCallAxisConstrained; }
		}
		private Vector3 ConstrainedAxisDir
        {
			get
            {
				// Turns unit X, Y or Z by the directional view definition matrix and normalizes
				// it; any index other than 0 or 1 gives the Z direction.
				switch (constrainedAxis)
                {
					case 0:
						return My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(1, 0, 0), AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
					case 1:
						return My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0, 1, 0), AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
					default:
						return My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0, 0, 1), AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
				}
			}
		}
		private bool AxisConstrained2
        {
			// Same rule as AxisConstrained, but controlled by the external plane flag; when true
			// the move works on two axes at once.
			get { return (!isInChanneledOperationMode) || externalCallPlaneConstrained; }
		}
		private Vector3 ConstrainedAxisDir2
        {
			get
            {
				// Same mapping as ConstrainedAxisDir but for constrainedAxis2, the secondary
				// direction of plane mode.
				switch (constrainedAxis2)
                {
					case 0:
						return My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(1, 0, 0), AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
					case 1:
						return My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0, 1, 0), AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
					default:
						return My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0, 0, 1), AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
				}
			}
		}
        //--------------------------
        public int DivisionSeg { get { return Segment; } set { Segment = value; } }
        // --------------------------------------------------------
        public void ToggleBothDirectionOption()
        {
            // After flipping the flag the current segment count is rebuilt, so an extrusion
            // already on screen is laid out again with the new one-sided or two-sided rule.
            bothDirection = !bothDirection;
            int curSegValue = DivisionSeg;
            CreateExtrusionOnSegmentCommandCore(curSegValue);
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Writing the total pushes the value into the numeric control, but only while the move is
        /// axis constrained.
        /// </summary>
        protected override float TotalExtrudeAmount
        {
            get { return totalExtrudeAmount; }
            
            set
            {
                totalExtrudeAmount = value;
                if (AxisConstrained)
                {
                    OnTotalExtrudeAmountChanged();
                }
            }
        }

        // --------------------------------------------------------
        public override bool ItemTransformOpLocked
        {
            get { return false; }
        }

        public override bool MouseWheelZoomViewDisabled
        {
            get
            {
                // While geometry is built, wheel turns are taken over by OnMouseWheel to change
                // segment counts, so view zoom is switched off.
                if (extrudeGroupSorted)
                {
                    return true;
                }
                return base.MouseWheelZoomViewDisabled;
            }
        }

        public override bool UsingManipulator
        {
            get { return extrudeInCursorDirectionInternal; }
        }

        //-----------------------------------

        public override bool SnapToVertex
        {
            // Each snapping property below just forwards the designer's snapping manager setting;
            // MoveExtrudeGroup reads them to decide whether to snap and which kinds to ask for.
            get { return modelDesigner.snappingManager.SnapToVertex; }
        }

        public override bool SnapToEdgeMidPoint
        {
            get { return modelDesigner.snappingManager.SnapToEdgeMidPoint; }
        }

        public override bool SnapToEdge
        {
            get { return modelDesigner.snappingManager.SnapToEdge; }
        }

        public override bool SnapToFace
        {
            get { return modelDesigner.snappingManager.SnapToFace; }
        }

        public override bool SnapToPolyCenter
        {
            get { return modelDesigner.snappingManager.SnapToPolyCenter; }
        }

        public override bool SnapToSpline
        {
            get { return modelDesigner.snappingManager.SnapToSpline; }
        }

        public override bool SnapToPlane
        {
            get { return modelDesigner.snappingManager.SnapToPlane; }
        }

        public override bool SnapToGridPoint
        {
            get { return modelDesigner.snappingManager.SnapToGridPoint; }
        }

        public override bool SnapToGridLine
        {
            get { return modelDesigner.snappingManager.SnapToGridLine; }
        }

        public override bool SnapToObject
        {
            get { return modelDesigner.snappingManager.SnapToObject; }
        }

        public override bool SnapToMesh
        {
            get { return modelDesigner.snappingManager.SnapToMesh; }
        }

        /// <summary>
        /// Hooks the Apply button to btnExtrude_Click, turns on cursor-direction extrusion, and
        /// creates the counter used for wheel and key segment steps.
        /// </summary>
        public ExtrudeCurveOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxSplineExtrude, modelDesigner.mainForm.vertexModControl.curveExtrudeCtrl)
        {
            this.gbxSettings = this.modelDesigner.mainForm.vertexModControl.curveExtrudeCtrl.gbxMain;
            this.isNormalSleepMethod = false;
            this.isNormalInterruptMethod = false;
            this.modelDesigner.mainForm.vertexModControl.curveExtrudeCtrl.btnApply.Click += new EventHandler(btnExtrude_Click);
            extrudeInCursorDirection = true;
            wMBCounter = new WMBCounter();
        }

        private void ptxExtrude_MouseDown(object sender, MouseEventArgs e)
        {
            // Only left-button presses start or drive an extrusion; the point is converted before
            // reaching the shared OnMouseDown handler.
            if (e.Button != MouseButtons.Left) return;
            OnMouseDown(sender, ConvertMousePoint(e));
        }

        private void ptxExtrude_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            
            // After the shared move handler runs, all views are redrawn so the drag is seen at
            // once.
            OnMouseMove(sender, ConvertMousePoint(e));
            graphicWindow.UpdateAllViews();
        }

        public void SetExternalCallSettings(bool externalCallAxisConstrained, bool externalCallPlaneConstrained)
        {
            this.externalCallAxisConstrained = externalCallAxisConstrained;
            this.externalCallPlaneConstrained = externalCallPlaneConstrained;
            // The counter is reset and its target set to 0, neither 1 nor -1, so the next segment
            // change from either path resets it again before use.
            wMBCounter.Reset();
            wMBCounter.lastSegIncTarget = 0;
        }

        /// <summary>
        /// Clears the spline cache and created-object references before base.Begin so that the
        /// extrudeable set is taken from the current selection, then builds the extrude group data
        /// and parks the activation thread.
        /// </summary>
        public override void Begin()
        {
            newCharacters = null;
            skmCreated = null;
            extrudeableSplines = null;
            base.Begin();
            BuildExtrudeGroupData();
            PutActivationThreadToSleep();
        }

        /// <summary>
        /// Besides clearing the caches this drops the build flags and units, restores the cursor
        /// and interrupts the activation thread started in Begin.
        /// </summary>
        public override void Exit()
        {
            newCharacters = null;
            skmCreated = null;
            extrudeableSplines = null;
            base.Exit();
            extrudeGroupSorted = false;
            extruded = false;
            extrudeUnits.Clear();
            this.graphicWindow.RestoreCursor();
            this.InterruptActivationThread();
        }

        public override void ExitChannelOperation()
        {
            // Channel mode changes what AxisConstrained means, so cached splines and
            // created-object references are dropped before the switch.
            newCharacters = null;
            skmCreated = null;
            extrudeableSplines = null;
            base.ExitChannelOperation();
        }

        public override void SetAsChannelOperation()
        {
            // Same clearing as ExitChannelOperation, done before entering channel mode.
            newCharacters = null;
            skmCreated = null;
            extrudeableSplines = null;
            base.SetAsChannelOperation();
        }

        /// <summary>
        /// Runs queued input on the update pass in a fixed order: a stored key press, then a
        /// segment change (which rebuilds geometry), then the pending mouse move on that geometry,
        /// and finally a cancel check.
        /// </summary>
        public override void Update()
        {
            Object _sender = this.keyDownSender;
            KeyEventArgs _e = this.keyDownE;
            if (_sender != null && _e != null)
            {
                OnAppFormKeyDownInner(_sender, _e);
            }
            this.keyDownSender = null;
            this.keyDownE = null;
            //--------------------------------
            if (incSegInWait != 0)
            {
                // curSegmValue starts as the current Segment, so when only CurveSegs changes the
                // rebuild keeps the segment count and picks up the new curve division.
                int curSegmValue = DivisionSeg;
                // With the stream-line option cycler active, wheel and keys change CurveSegs by up
                // to 100 per step; otherwise they change Segment by up to 10, and both stay at
                // least 1.
                if (modelDesigner.shortCutToolManager.IsStreamLineToolOptionCyclerActivated)
                {
                    if (wMBCounter.lastSegIncTarget != 1)
                    {
                        wMBCounter.Reset();
                        wMBCounter.lastSegIncTarget = 1;
                    }
                    // Example: CurveSegs 12, counter increment 3 and a wheel-up give 15;
                    // wheel-down from 2 with increment 5 gives max(1, -3) = 1.
                    CurveSegs = Math.Max(1, CurveSegs + (incSegInWait > 0 ? 1 : -1) * Math.Min(100, wMBCounter.increment));
                }
                else
                {
                    if (wMBCounter.lastSegIncTarget != -1)
                    {
                        wMBCounter.Reset();
                        wMBCounter.lastSegIncTarget = -1;
                    }
                    // Example: Segment 4, increment 2 and a minus key give max(1, 4 - 2) = 2
                    // divisions along the extrusion.
                    curSegmValue = Math.Max(1, Segment + (incSegInWait > 0 ? 1 : -1) * Math.Min(10, wMBCounter.increment));
                }
                CreateExtrusionOnSegmentCommandCore(curSegmValue);
                // Cleared only after the rebuild, so a new wheel event during this update is not
                // lost to an earlier reset.
                incSegInWait = 0;
            }
            //--------------------------------
            MoveExtrudeGroupCueInfo moveExtrudeGroupCueInfo = this.moveExtrudeGroupCueInfo;
            if (moveExtrudeGroupCueInfo != null)
            {
                // Apply runs the coalesced move through MoveExtrudeGroupFromSCRFromCueInfo using
                // the summed pixel amount.
                moveExtrudeGroupCueInfo.Apply();
            }
            this.moveExtrudeGroupCueInfo = null;
           
            // On a cancel the value display and snap point are cleared; when geometry exists
            // inside a temporary undo record, the new objects are disposed and the record is
            // rolled back.
            if (modelDesigner.changeFlags.actionCanceled)
            {
                AbstractGraphicWindow.strTransformationValueDisplay = null;
                AbstractGraphicWindow.ptTransformationOrigin = null;
                snapPt = null;
                //-------------
                if (extrudeGroupSorted && modelDesigner.undoRedoManager.HasTemperaryRecord)
                {
                    ArrayList componentOwners = new ArrayList();
                    // Collects each owning character once, because several units could share a
                    // holder and each should be disposed only one time.
                    foreach (ExtrudeUnit unit in extrudeUnits)
                    {
                        if (!componentOwners.Contains(unit.component.characterHolder))
                        {
                            componentOwners.Add(unit.component.characterHolder);
                        }
                    }
                    foreach (CharacterHolder owner in componentOwners)
                    {
                        owner.Dispose();
                    }
                    extrudeGroupSorted = false;
                    extruded = false;
                    extrudeUnits.Clear();
                    // Recovery happens after disposal and after the units list is cleared, so no
                    // unit still points at the disposed component.
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                    OnActionCanceled();
                }
            }
		    base.Update();
        }

        public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
        {
            // Plus and minus only queue a one-step segment change for Update; they do not add to
            // the wheel counter, so its current increment sets the step size.
            if (KeyboardControler.IsMinusKey(e.KeyCode) || KeyboardControler.IsPlusKey(e.KeyCode))
            {
                incSegInWait = KeyboardControler.IsMinusKey(e.KeyCode) ? -1 : 1;
            }
            else
            {
                // Other keys are stored and handled by OnAppFormKeyDownInner on the next Update
                // rather than inside the key event.
                keyDownSender = sender;
                keyDownE = e;
            }
            base.OnAppFormKeyDown(sender, e);
            graphicWindow.UpdateAllViews();
        }

        public void OnAppFormKeyDownInner(Object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the extrusion with a new division count while a temporary undo record is open,
        /// keeping the primary total, the secondary total and the secondary direction across the
        /// rebuild.
        /// </summary>
        private void CreateExtrusionOnSegmentCommandCore(int extrusionDivision)
        {
            if (extrudeGroupSorted && modelDesigner.undoRedoManager.HasTemperaryRecord)
            {
                this.Segment = extrusionDivision;
                float ext = this.totalExtrudeAmount;
                float ext2 = this.totalAmount2;
                Vector3 dir2 = this.extrudeDir2;
                extrudeGroupSorted = false;
                extruded = false;
                extrudeUnits.Clear();
                this.totalExtrudeAmount = ext;
                this.totalAmount2 = ext2;
                this.extrudeDir2 = dir2;
                // allow0Extrusion lets the rebuild happen even when the numeric control reads
                // zero, exitOnDone false keeps the undo record open, and forSubdivision marks it
                // as a rebuild.
                CreateExtrude(true, null, false, true);
            }
        }

        private void CreateExtrusionOnSegmentCommand(int extrusionDivision)
        {
            // Skips the rebuild when the requested division already matches Segment.
            if (this.Segment != extrusionDivision)
            {
                CreateExtrusionOnSegmentCommandCore(extrusionDivision);
            }
        }

        //-----------------------------------------
        private void SubdivideExtrusion(int extrusionDivision)
        {
            // Only acts for more than one division and once geometry exists; each unit inserts
            // extrusionDivision - 1 rings along its bridge edges and then refreshes its mesh.
            if (extrusionDivision > 1 && extrudeGroupSorted && extrudeUnits != null && extrudeUnits.Count > 0)
            {
                foreach (ExtrudeUnit extrudeUnit in extrudeUnits)
                {
                    if (extrudeUnit.CreateSegments(extrusionDivision))
                    {
                        extrudeUnit.component.UpdateMesh();
                    }
                }
            }
        }

        //-----------------------------------------
        public override bool ClearHoldingData()
        {
            // While an extrusion has been moved but not finished, the held data is kept, so the
            // base clearing is skipped and true returned.
            if (extruded)
            {
                return true;
            }
            return base.ClearHoldingData();
        }

        public override void ClearInnerInfo()
        {
            // Clears the units and both flags before the base class clears its part, so no
            // half-built extrusion stays referenced.
            extrudeUnits.Clear();
            extrudeGroupSorted = false;
            extruded = false;
            AbstractGraphicWindow.strTransformationValueDisplay = null;
            base.ClearInnerInfo();
        }

        public override void OnMeshModified()
        {

        }

        public override bool InAction
        {
            get
            {
                if (extrudeGroupSorted)
                {
                    return true;
                }
                return false;
            }
        }

        public override void OnSelectionChanged()
        {
            // Rebuilds the group data for the new selection before the base class reacts to the
            // change.
            BuildExtrudeGroupData();
            base.OnSelectionChanged();
        }

        public override void SetSelectionState()
        {
            // hasSelection gates all three mouse handlers; when it is false they act only in
            // channeled mode with a highlighted edge.
            hasSelection = ExtrudeableSplines.Count > 0;
        }

        public override void OnTotalExtrudeAmountChanged()
        {
            // Writes the float total into the decimal numeric control, keeping the panel in step
            // with dragged amounts.
            modelDesigner.mainForm.vertexModControl.curveExtrudeCtrl.nudPtxPairExtrude.Value = this.totalExtrudeAmount;
        }

        //-----------------------------------------

        private ArrayList ExtrudeableSplines
        {
            // Returns the cached list when one exists; otherwise it scans the scene without
            // storing the result, and CreateExtrudeCharacters is the caller that caches it.
            get
            {
                if (extrudeableSplines != null)
                {
                    return extrudeableSplines;
                }
                ArrayList arrSplines = new ArrayList();
                foreach (CharacterHolder character in modelDesigner.meshSplineCharacters)
                {
                    // A character qualifies when it is selected, is not a mesh, has no curve break
                    // points, and its first curve has at least two points; only that first curve
                    // is used.
                    if (character.Selected && !character.isMeshObject && !character.HasCurveBreakPoints)
                    {
                        CurveCharacter cc = (CurveCharacter)character.CharacterObject;
                        Curve curve = (Curve)cc.curves[0];
                        if (curve.points.Count > 1)
                        {
                            arrSplines.Add(character);
                        }
                    }
                }
                return arrSplines;
            }
        }

        // --------------------------------------------------------

        private ArrayList CreateExtrudeCharacters()
        {
            // A new object is made when no earlier character is held; otherwise the existing
            // component is emptied and reused, so segment rebuilds keep the same object.
            bool newSetUp = newCharacters == null || newCharacters.Count <= 0;

            bool hasCurveLine = false;
            // Secondary-axis state and stepping are reset because each build starts from zero
            // offset; callers that must keep totals save them before the call.
            this.totalAmount2 = 0f;
            extrudeDir2 = Vector3.Zero;
            accumulatedMove2 = 0f;
            performedMove2 = 0f;
            lastScaleReading2 = 0;
            isInitialMove = true;
		    // Units are cleared before the new unit is added, so the list never holds geometry
		    // from an earlier build.
		    extrudeUnits.Clear();
            ArrayList arrCharacters = new ArrayList();
            ArrayList arrMaterials = new ArrayList();
            ArrayList extrudeableSplines = this.ExtrudeableSplines;
            // -----------------------------------mesh------------------------------------
            if (extrudeableSplines.Count > 0)
            {
                this.extrudeableSplines = extrudeableSplines;
                foreach (CharacterHolder character in extrudeableSplines)
                {
                    CurveCharacter curveCh = (CurveCharacter)character.CharacterObject;
                    Curve curve = (Curve)curveCh.curves[0];
                    // Any line-list curve marks the set as containing straight lines, which later
                    // keeps the new object from being made organic.
                    if (curveCh.lineList)
                    {
                        hasCurveLine = true;
                    }
                }
                // ------------------------------------
                Component component;
                CharacterHolder ch;
                if (newSetUp)
                {
                    component = new Component();
                    ch = CharacterHolder.CreateCharacter(modelDesigner, "Extrusion_Obj", component, null, null);
                    ch.modified = true;
                    // The default material is stored in arrMaterials so its image generation can
                    // be switched back on at the end, after the build.
                    SkinMaterial skm = CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
                    arrMaterials.Add(skm);
                    skm.imgGenSupressed = true;
                    ch.AddMaterial(skm);
                    skmCreated = skm;
                    // When the material is the fixed default or already in the library, the object
                    // uses shared materials instead of its own.
                    if (skm == AnimationDesignGraphicWindow.fixedDefaultMaterial || (modelDesigner.materialLibraryControl.skinMaterials.Contains(skm)))
                    {
                        ch.useSelfMaterials = false;
                    }

                    // Calculate the center of the spline profiles
                    Vector3 splineCenter = new Vector3(0, 0, 0);
                    int count = 0;
                    foreach (CharacterHolder character in extrudeableSplines)
                    {
                        CurveCharacter curveCh = (CurveCharacter)character.CharacterObject;
                        Curve curve = (Curve)curveCh.curves[0];
                        for (int idx = 0; idx < curve.points.Count; ++idx)
                        {
                            Vector3 ptPosInWorld = CurveCharacter.GetPointWorldSpacePosition(curveCh, 0, idx);
                            splineCenter += ptPosInWorld;
                            count++;
                        }
                    }
                    splineCenter *= (1.0f / count);
                    // The object is placed at the curve centre; compTrans later maps world curve
                    // points into this object's local space.
                    ch.CharacterObject.Position = splineCenter;
                    // ---------
                    ch.renderEdgesAsObjectSelected = true;
                    // Only in the Rocket3D mode and only when no line-list curve is present is the
                    // object marked organic, which later selects the subdivision smoothing set-up.
                    if (AbstractGraphicWindow.IsRocket3D && (!hasCurveLine))
                    {
                        ch.isOrganicType = true;
                    }
                    modelDesigner.mainForm.matCapControl.AssignDefaultMatcap(ch);
                    // ---------------                

                    selectionCenter = splineCenter;

                    ch.Selected = true;
                }
                else
                {
                    // On a rebuild the first held character and its first component are reused and
                    // their subobject arrays emptied so new geometry replaces the old.
                    ch = (CharacterHolder)newCharacters[0];
                    component = (Component)ch.components[0];
                    component.ClearSubobjectArrays();
                }
                arrCharacters.Add(ch);
                //---------------Extrude Steps--------------
                Matrix compTrans = Matrix.Invert(component.frame.CombinedTransformationMatrix);
                // Extrude all splines
				ExtrudeUnit extrudeUnit = new ExtrudeUnit(this);
				// One unit holds every spline; each spline becomes its own OpenEdgeSelectionGroup
				// within the one component.
				extrudeUnits.Add(extrudeUnit);
				extrudeUnit.component = component;
                extrudeUnit.openEdgeSelectionGroups = new System.Collections.ArrayList();
				foreach (CharacterHolder character in extrudeableSplines)
                {
                    CurveCharacter curveCh = (CurveCharacter)character.CharacterObject;
                    Curve curve = (Curve)curveCh.curves[0];
                    ArrayList vlist = new ArrayList();
                    int segm;
                    // Example with CurveSegs 12: a closed curve is sampled at 12 points and an
                    // open one at 13, which gives 12 spans in both cases.
                    if (curve.isEnclosed)
                    {
                        segm = Math.Max(3, this.CurveSegs);
                    }
                    else
                    {
                        segm = Math.Max(2, this.CurveSegs + 1);
                    }
                    if (curveCh.lineList)
                    {
                        segm = curve.points.Count;
                    }
					ArrayList smoothBreaks, initialVertexNeighbors, selectedEdges, innerAngleNormalSharperEnoughEdges, cornerEdges;
					Vector3[] pts;
					float[] centerAngles;
                    // Supplies the sampled world points and a smoothBreaks flag per point, which
                    // ConstructEdgeExtrude_Static uses to decide whether the strip is creased at
                    // that point.
                    CurveLatheOp.GetCurveDividPoints(curveCh, curve, segm, true, null, false, out pts, out centerAngles, out initialVertexNeighbors, out selectedEdges, out innerAngleNormalSharperEnoughEdges, out smoothBreaks, out cornerEdges);
                    foreach (Vector3 pt in pts)
                    {
                        // Points go into component space so that later moves, done in local space,
                        // add to these positions.
                        vlist.Add(Vector3.TransformCoordinate(pt, compTrans));
                    }
                    // --------
                    OpenEdgeSelectionGroup opGroup = new OpenEdgeSelectionGroup();
                    extrudeUnit.openEdgeSelectionGroups.Add(opGroup);
                    opGroup.seperateExtrusion = true;
                    // Builds initial vertices on the curve points and extruded copies at the same
                    // positions, so the strip starts with zero width until the first move.
                    ConstructEdgeExtrude_Static(component, vlist, smoothBreaks, curve.IsEnclosed, out opGroup.initialVerts, out opGroup.extrudedVertices, out opGroup.extrudedEdges, out opGroup.bridgeEdges);
                    opGroup.normals = new ArrayList();
                    // For each copy, remembers its local start position (the base of every later
                    // move), links it to its initial vertex for two-sided moves, and stores an up
                    // normal.
                    for (int wi = 0; wi < vlist.Count; wi++)
                    {
                        Vertex vert = (Vertex)opGroup.extrudedVertices[wi];
                        opGroup.vertex_originalPostion_table[vert] = (Vector3)vlist[wi];
                        opGroup.tb_vertex_vertexIni[vert] = (Vertex)opGroup.initialVerts[wi];
                        opGroup.normals.Add(new Vector3(0f, 1f, 0f));
                    }
                }
				// Marks the unit as built; ExtrudeUnit.MoveExtrudeGroup does nothing until this is
				// set.
				extrudeUnit.constructed = true;
                foreach (OpenEdgeSelectionGroup opGroup in extrudeUnit.openEdgeSelectionGroups)
                {
                    foreach (Vertex vert in opGroup.extrudedVertices)
                    {
				        // Only the extruded copies are selected and affected at first;
				        // ExtrudeUnit.Update later widens affectedVertices to every vertex.
				        extrudeUnit.selectedVertices.Add(vert);
				        extrudeUnit.affectedVertices.Add(vert);
                    }
                }
				extrudeUnit.component.TidyUpSubobjectArrays();
				foreach (Polygon poly in extrudeUnit.component.ar_Polys)
                {
					// Every polygon gets the material created here, replacing whatever
					// ConstructEdgeExtrude_Static assigned from the owner's material list.
					poly.skinMaterial = skmCreated;
				}
				// ExtrudeUnit.Update does nothing while this flag is set.
				extrudeUnit.component.meshNotUpdated = true;
				extrudeUnit.component.UpdateMesh();
				ch.CharacterObject.UpdateAllFrameHashtable();
				if (arrCharacters.Count > 0)
                {
					if (newSetUp)
                    {
						// The add record is only issued for a new object, so a segment rebuild
						// does not register the same character again.
						modelDesigner.OnInfoAddRemoveCharacterHolder("Extrude from spline", arrCharacters, null, null, null, null, null, false, true);
					}
					// From here the op counts as in action and later mouse moves go to
					// MoveExtrudeGroupFromSCR.
					extrudeGroupSorted = true;
					foreach (CharacterHolder ch2 in arrCharacters)
                    {
						ch2.creating2 = true;
					}
                    // In plane mode the display shows only the division counts, e.g. "2, 12";
                    // otherwise the total amount as a unit string sits above those counts.
                    if (AxisConstrained2)
                    {
                        //-----------------
                        AbstractGraphicWindow.strTransformationValueDisplay = this.Segment.ToString() + ", " + this.CurveSegs.ToString();
                        //-----------------
                    }
                    else
                    {
                        AbstractGraphicWindow.strTransformationValueDisplay = My3DUtil.ConvertFloatValueToUnitString(this.TotalExtrudeAmount) + "\n" + this.Segment.ToString() + ", " + this.CurveSegs.ToString();
                    }
					this.modelDesigner.sceneExplorerControl.UnselectAllHierarchyGroups();
				}
			}
            // --------------------------------------------------------

            foreach (SkinMaterial skm in arrMaterials)
            {
                // Image generation is turned back on only after all geometry and materials are in
                // place.
                skm.imgGenSupressed = false;
            }
            // Stored so the next build can reuse this object instead of making a new one.
            this.newCharacters = arrCharacters;
            return arrCharacters;
        }

        // --------------------------------------------------------
        private void btnExtrude_Click(object sender, System.EventArgs e)
        {
            // Requests a normal extrusion from the panel button, where a zero amount is refused.
            ApplyExtrudeCommand(false, null);
        }

        private void ApplyExtrudeCommand(bool allow0Extrusion, ReferenceFloat extrudeAmountIn)
        {
            // Refused while the UI is blocked, while extruding in cursor direction, or while an
            // extrusion is already built.
            if (modelDesigner.UIProcessBlocked)
            {
                return;
            }
            if (extrudeInCursorDirectionInternal)
            {
                return;
            }
            if (extrudeGroupSorted)
            {
                return;
            }
            CreateExtrude(allow0Extrusion, extrudeAmountIn, true, false);
        }

        /// <summary>
        /// Builds the extrusion from the panel amount (or extrudeAmountIn when given), moves it,
        /// subdivides it and, if exitOnDone is set, finishes it and confirms the undo record.
        /// </summary>
        private void CreateExtrude(bool allow0Extrusion, ReferenceFloat extrudeAmountIn, bool exitOnDone, bool forSubdivision)
        {
            // The previous stride and secondary state are saved here because
            // CreateExtrudeCharacters resets them during the build.
            float posNegMoveDiffStride = this.extrudeScrStridePrev;
            float amountInput_extrudeSegment = 0;
            amountInput_extrudeSegment = (float) modelDesigner.mainForm.vertexModControl.curveExtrudeCtrl.nudPtxPairExtrude.Value;
            if (extrudeAmountIn != null)
            {
                amountInput_extrudeSegment = extrudeAmountIn.f;
            }
            // A zero amount returns before any state changes unless the caller allows it, as
            // segment rebuilds do.
            if (amountInput_extrudeSegment == 0 && !allow0Extrusion)
            {
                return;
            }
            float savedTotalAmount2 = this.totalAmount2;
            Vector3 savedExtrudeDir2 = this.extrudeDir2;
            extruded = false;
            beveled = false;
            extrudeGroupSorted = false;
            extrudeUnits.Clear();
            if (this.ExtrudeableSplines.Count > 0)
            {
                try
                {
                    ArrayList newChs_fromSplines = CreateExtrudeCharacters();
                    // Puts back the secondary total that the build zeroed; the saved secondary
                    // direction is passed straight to MoveExtrudeGroup.
                    this.totalAmount2 = savedTotalAmount2;
                    if (newChs_fromSplines.Count > 0)
                    {
                        this.extrudeScrStridePrev = posNegMoveDiffStride;
                        Vector3 extrudeDirSave = extrudeDir;
                        // When the move gizmo is highlighted, the gizmo's accumulated displacement
                        // replaces the panel value: its length is the amount and its normalized
                        // vector is the direction.
                        if (extrudeInCursorDirectionInternal && modelDesigner.transformManager.gizmoHighlighted)
                        {
                            amountInput_extrudeSegment = this.gizmoDirMove.Length();
                            extrudeDirSave = My3DUtil.NormalizeVector3(gizmoDirMove);
                        }
                        // Snapping is off here; MoveExtrudeGroup places vertices from the running
                        // totals held in the fields, not from the amounts passed in.
                        this.MoveExtrudeGroup(false, amountInput_extrudeSegment, savedTotalAmount2, extrudeDirSave, savedExtrudeDir2, false);
                        if (this.Segment > 1)
                        {
                            // Subdivision runs after the move, inserting Segment - 1 rings along
                            // each bridge edge of the strip.
                            SubdivideExtrusion(this.Segment);
                        }

                        // Profile data is recomputed once per owning character after the geometry
                        // changes.
                        System.Collections.ArrayList componentOwners = new ArrayList();
                        foreach (ExtrudeUnit unit in extrudeUnits)
                        {
                            if (!componentOwners.Contains(unit.component.characterHolder))
                            {
                                componentOwners.Add(unit.component.characterHolder);
                            }
                        }
                        foreach (CharacterHolder owner in componentOwners)
                        {
                            owner.ComputeProfileData();
                        }
                        //---------------
                        if (exitOnDone)
                        {
                            // Finishing clears selections and flags before the undo record is
                            // confirmed, and the new character becomes current.
                            UpdateExtrudedComponents();
                            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                            modelDesigner.undoRedoManager.RemoveRedundantData();
                            modelDesigner.CharacterCurrent = (CharacterHolder)newChs_fromSplines[0];
                        }
                    }
                }
                catch (Exception extrudeE)
                {
                    // On any failure the build state is cleared and the temporary undo record
                    // recovered; the exception is shown only in debugging mode.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(extrudeE.ToString());
                    }
                    extruded = false;
                    beveled = false;
                    extrudeGroupSorted = false;
                    extrudeUnits.Clear();
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                    extruded = false;
                    extrudeGroupSorted = false;
                }
            }
        }
        // -----------------For New implementation -----------------
        public static ArrayList GetOrderedVerticesFromOrderedEdges(ArrayList initialEdges, bool closed)
        {
            ArrayList vertexList = new ArrayList();
            // A single edge has no neighbour to compare with, so both ends are returned whatever
            // closed says; an empty list returns an empty list.
            if (initialEdges.Count == 1)
            {
                Edge edge = (Edge)initialEdges[0];
                vertexList.Add(BaseEdge.GetVertA(edge));
                vertexList.Add(BaseEdge.GetVertB(edge));
            }
            else
            {
                for (int eI = 0; eI < initialEdges.Count; eI++)
                {
                    Edge edgeep = eI > 0 ? (Edge)initialEdges[eI - 1] : null;
                    Edge edgeop = (Edge)initialEdges[eI];
                    Edge edgeen = eI < initialEdges.Count - 1 ? (Edge)initialEdges[eI + 1] : null;

                    // Example with open edges (a,b),(b,c): the first edge adds a, since a is not
                    // on the next edge; the second adds b, shared with the previous one; being
                    // last and open it then adds c, giving [a,b,c].
                    if (edgeep == null)
                    {
                        if (BaseEdge.GetVertA(edgeop) != BaseEdge.GetVertA(edgeen) && BaseEdge.GetVertA(edgeop) != BaseEdge.GetVertB(edgeen))
                        {
                            vertexList.Add(BaseEdge.GetVertA(edgeop));
                        }
                        else
                        {
                            vertexList.Add(BaseEdge.GetVertB(edgeop));
                        }
                    }
                    else
                    {
                        if (BaseEdge.GetVertA(edgeop) == BaseEdge.GetVertA(edgeep) || BaseEdge.GetVertA(edgeop) == BaseEdge.GetVertB(edgeep))
                        {
                            vertexList.Add(BaseEdge.GetVertA(edgeop));
                        }
                        else
                        {
                            vertexList.Add(BaseEdge.GetVertB(edgeop));
                        }
                    }
                    // For a closed chain of n edges nothing is added here, so it yields n
                    // vertices, one per edge, matching the n curve points.
                    if (eI == initialEdges.Count - 1 && (!closed))
                    {
                        if (BaseEdge.GetVertA(edgeop) != BaseEdge.GetVertA(edgeep) && BaseEdge.GetVertA(edgeop) != BaseEdge.GetVertB(edgeep))
                        {
                            vertexList.Add(BaseEdge.GetVertA(edgeop));
                        }
                        else
                        {
                            vertexList.Add(BaseEdge.GetVertB(edgeop));
                        }
                    }
                }
            }
            return vertexList;
        }
        /// <summary>
        /// Builds an open or closed strip in component: initial vertices on vPts, coincident
        /// copies, edges along both rows, one bridge edge per point, and one quad per span, with
        /// adjacency and smoothing groups wired up.
        /// </summary>
        public static void ConstructEdgeExtrude_Static(Component component, ArrayList vPts, ArrayList smoothBreaks, bool closed,
            out ArrayList initialVerts, out ArrayList extrudedVertices, out ArrayList extrudedEdges, out ArrayList bridgeEdges)
        {
            ArrayList ar_extrudedEdges = new ArrayList();
            ArrayList ar_initialEdges = new ArrayList();
            // Reserves 2n + 2 vertices, 3n + 1 edges and n polygons for n points; e.g. n = 4
            // reserves 10, 13 and 4.
            int vertexNum = vPts.Count + 1;
            int edgeNum = vPts.Count + vPts.Count + 1;
            int polyNum = vPts.Count;
            vertexNum += (vPts.Count + 1);
            edgeNum += vPts.Count;
            component.AllocateNewGeometryInMemory(vertexNum, edgeNum, polyNum);
            // --------------initial verts and edges-----------
            ArrayList ar_initialVerts = new ArrayList();
            initialVerts = ar_initialVerts;
            foreach (Vector3 vPt in vPts)
            {
                Vertex v = new Vertex(component);
                component.AddVertexIntoArray(v);
                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = vPt;
                ar_initialVerts.Add(v);
            }
            // A closed curve has n spans, the last joining the final point back to the first; an
            // open one has n - 1.
            int maxSegNum = closed ? vPts.Count : vPts.Count - 1;
            for (int eI = 0; eI < maxSegNum; eI++)
            {
                Edge e = new Edge(component);
                component.AddEdgeIntoArray(e);
                if (eI == maxSegNum - 1 && closed)
                {
                    BaseEdge.SetVertA(e, (Vertex)ar_initialVerts[eI]);
                    BaseEdge.SetVertB(e, (Vertex)ar_initialVerts[0]);
                }
                else
                {
                    BaseEdge.SetVertA(e, (Vertex)ar_initialVerts[eI]);
                    BaseEdge.SetVertB(e, (Vertex)ar_initialVerts[eI + 1]);
                }
                ar_initialEdges.Add(e);
                //----------------------------------
                BaseVertex.AddEdge(BaseEdge.GetVertA(e), e);
                BaseVertex.AddEdge(BaseEdge.GetVertB(e), e);
            }
            // --------------vertices on edge-----------
            ArrayList outerCustomArray = new ArrayList();
            ArrayList outerCirclePts = new ArrayList();
            // The initial vertices are read back in chain order so that index i of forBridging and
            // of outerCirclePts refer to the same curve point.
            ArrayList forBridging = GetOrderedVerticesFromOrderedEdges(ar_initialEdges, closed);
            foreach (Vertex edgeSegmVert in forBridging)
            {
                Vertex outside = new Vertex(component);
                component.AddVertexIntoArray(outside);
                // Each copy starts at the same position as its initial vertex and takes its
                // symmetry flags, so symmetry handling treats both alike.
                outside.component.ar_VertexGeometryInfos[outside.vertexIndexInArray].vPos_XXX = edgeSegmVert.component.ar_VertexGeometryInfos[edgeSegmVert.vertexIndexInArray].vPos_XXX;
                outerCirclePts.Add(outside);
                //-------------------------------
                outside.component.ar_VertexSymmetryInfos[outside.vertexIndexInArray].symmetryNone = edgeSegmVert.component.ar_VertexSymmetryInfos[edgeSegmVert.vertexIndexInArray].symmetryNone;
                outside.component.ar_VertexSymmetryInfos[outside.vertexIndexInArray].symmetryCenter = edgeSegmVert.component.ar_VertexSymmetryInfos[edgeSegmVert.vertexIndexInArray].symmetryCenter;
                outside.component.ar_VertexSymmetryInfos[outside.vertexIndexInArray].symmetryPositive = edgeSegmVert.component.ar_VertexSymmetryInfos[edgeSegmVert.vertexIndexInArray].symmetryPositive;
            }
            extrudedVertices = outerCirclePts;
            extrudedEdges = ar_extrudedEdges;
            // Edges along the copy row mirror the initial edges, including the wrap from last to
            // first on a closed curve.
            for (int idxV = 0; idxV < ar_initialEdges.Count; idxV++)
            {
                Edge e = new Edge(component);
                component.AddEdgeIntoArray(e);
                if (idxV == ar_initialEdges.Count - 1 && closed)
                {
                    BaseEdge.SetVertA(e, (Vertex)outerCirclePts[idxV]);
                    BaseEdge.SetVertB(e, (Vertex)outerCirclePts[0]);
                }
                else
                {
                    BaseEdge.SetVertA(e, (Vertex)outerCirclePts[idxV]);
                    BaseEdge.SetVertB(e, (Vertex)outerCirclePts[idxV + 1]);
                }
                ar_extrudedEdges.Add(e);
                //----------------------------------
                BaseVertex.AddEdge(BaseEdge.GetVertA(e), e);
                BaseVertex.AddEdge(BaseEdge.GetVertB(e), e);
            }
            // Bridge edge i joins initial vertex i to its copy i; these are the edges that later
            // carry subdivision rings.
            for (int iZ = 0; iZ < outerCirclePts.Count; iZ++)
            {
                Edge e = new Edge(component);
                component.AddEdgeIntoArray(e);
                BaseEdge.SetVertA(e, (Vertex)forBridging[iZ]);
                BaseEdge.SetVertB(e, (Vertex)outerCirclePts[iZ]);
                outerCustomArray.Add(e);
                //---------------------------
                BaseVertex.AddEdge(BaseEdge.GetVertA(e), e);
                BaseVertex.AddEdge(BaseEdge.GetVertB(e), e);
            }
            // --------------Y2 polys-------------
            SkinMaterial sm = null;
            // Polygons take the first material used by the owning character; when it uses none,
            // the material stays null.
            ArrayList usedMaterialList = component.characterHolder.GetUsedMaterialList();
            if (usedMaterialList.Count > 0)
            {
                sm = (SkinMaterial)usedMaterialList[0];
            }
            ArrayList polys = new ArrayList();
            // Quad i uses initial i, initial i+1, copy i+1 and copy i, with index i+1 wrapping to
            // 0 on the last span of a closed curve.
            for (int idxx = 0; idxx < ar_initialEdges.Count; idxx++)
            {
                Polygon polyOuterCircle = new Polygon(component);
                component.AddPolyIntoArray(polyOuterCircle);
                polys.Add(polyOuterCircle);
                //---------------------------
                BasePolygon.AddVertex(polyOuterCircle, (Vertex)forBridging[idxx]);
                if (idxx + 1 < forBridging.Count)
                {
                    BasePolygon.AddVertex(polyOuterCircle, (Vertex)forBridging[idxx + 1]);
                    BasePolygon.AddVertex(polyOuterCircle, (Vertex)outerCirclePts[idxx + 1]);
                }
                else
                {
                    BasePolygon.AddVertex(polyOuterCircle, (Vertex)forBridging[0]);
                    BasePolygon.AddVertex(polyOuterCircle, (Vertex)outerCirclePts[0]);
                }
                BasePolygon.AddVertex(polyOuterCircle, (Vertex)outerCirclePts[idxx]);
                // The vertex array built by the AddVertex calls is set back as the polygon's
                // vertex list to commit that order.
                BaseVertex[] forSet = BasePolygon.GetVertexArray(polyOuterCircle);
                BasePolygon.SetPolygonVertices(polyOuterCircle, forSet);
                //-----------------------
                BasePolygon.AddEdge(polyOuterCircle, (BaseEdge)ar_initialEdges[idxx]);
                if (idxx + 1 < outerCustomArray.Count)
                {
                    BasePolygon.AddEdge(polyOuterCircle, (BaseEdge)outerCustomArray[idxx + 1]);
                }
                else
                {
                    BasePolygon.AddEdge(polyOuterCircle, (BaseEdge)outerCustomArray[0]);
                }
                BasePolygon.AddEdge(polyOuterCircle, (BaseEdge)ar_extrudedEdges[idxx]);
                BasePolygon.AddEdge(polyOuterCircle, (BaseEdge)outerCustomArray[idxx]);
                polyOuterCircle.skinMaterial = sm;
            }
            // ---------kind of hacking----
            for (int idx = 0; idx < ar_initialEdges.Count; idx++)
            {
                Edge ei = (Edge)ar_initialEdges[idx];
                Edge ej = (Edge)ar_extrudedEdges[idx];
                Polygon pb = (Polygon)polys[idx];
                if (BaseEdge.GetPolyA(ei) == null)
                {
                    BaseEdge.SetPolyA(ei, pb);
                }
                else
                {
                    BaseEdge.SetPolyB(ei, pb);
                }
                BaseEdge.SetPolyA(ej, pb);
            }
            // ---------compute polys----
            bridgeEdges = new ArrayList();
            // Bridge i takes the quad before it as PolyA and the quad after it as PolyB; e.g. an
            // open curve of 3 points has 2 quads, giving (none, q0), (q0, q1) and (q1, none),
            // while a closed curve wraps bridge 0 to the last quad.
            for (int bEI = 0; bEI < outerCustomArray.Count; bEI++)
            {
                // smoothBreaks is read by bridge index, so it must hold at least one flag per
                // curve point.
                bool smoothOgv = (bool)smoothBreaks[bEI];
                Polygon biPoly = null;
                if (bEI == 0)
                {
                    if (closed)
                    {
                        biPoly = (Polygon)polys[polys.Count - 1];
                    }
                }
                else
                {
                    biPoly = (Polygon)polys[bEI - 1];
                }
                Polygon bjPoly = null;
                if (bEI == outerCustomArray.Count - 1)
                {
                    if (closed)
                    {
                        bjPoly = (Polygon)polys[bEI];
                    }
                }
                else
                {
                    bjPoly = (Polygon)polys[bEI];
                }
                Edge bridgingEdge = (Edge)outerCustomArray[bEI];
                bridgeEdges.Add(bridgingEdge);
                if (biPoly != null)
                {
                    BaseEdge.SetPolyA(bridgingEdge, biPoly);
                }
                if (bjPoly != null)
                {
                    BaseEdge.SetPolyB(bridgingEdge, bjPoly);
                }
                //---------------
                Vertex vert1 = (Vertex)forBridging[bEI];
                Vertex vert2 = (Vertex)outerCirclePts[bEI];
                // set VertexAttachingGroup
                ArrayList v1AttachingGroups = new ArrayList();
                VertexAttachingGroup group = new VertexAttachingGroup();
                if (biPoly != null)
                {
                    VertexAttachingGroup.AddPoly(ref group, biPoly);
                }
                if (bjPoly != null)
                {
                    VertexAttachingGroup.AddPoly(ref group, bjPoly);
                }
                v1AttachingGroups.Add(group);
                BaseVertex.AddAttachingGroups(vert1, v1AttachingGroups);
                // set VertexSmoothGroup
                ArrayList smthV1Groups = new ArrayList();
                // With the flag set, each neighbouring quad gets its own smooth group (a crease at
                // this point); without it both share one group and shade smoothly across.
                if (smoothOgv)
                {
                    if (biPoly != null)
                    {
                        VertexSmoothGroup groupV1 = new VertexSmoothGroup();
                        VertexSmoothGroup.AddPoly(ref groupV1, biPoly);
                        smthV1Groups.Add(groupV1);
                    }
                    if (bjPoly != null)
                    {
                        VertexSmoothGroup groupV2 = new VertexSmoothGroup();
                        VertexSmoothGroup.AddPoly(ref groupV2, bjPoly);
                        smthV1Groups.Add(groupV2);
                    }
                }
                else
                {
                    VertexSmoothGroup groupV = new VertexSmoothGroup();
                    if (biPoly != null)
                    {
                        VertexSmoothGroup.AddPoly(ref groupV, biPoly);
                    }
                    if (bjPoly != null)
                    {
                        VertexSmoothGroup.AddPoly(ref groupV, bjPoly);
                    }
                    smthV1Groups.Add(groupV);
                }
                BaseVertex.AddSmoothGroups(vert1, smthV1Groups);
                // Attaching and smoothing groups are added first, then combined for the vertex.
                BaseVertex.AssignAttachingSmoothGroup(vert1);

                // The copy vertex gets the same attaching and smoothing layout so both rows of the
                // strip shade alike.
                ArrayList v2AttachingGrps = new ArrayList();
                VertexAttachingGroup v2Group = new VertexAttachingGroup();
                if (biPoly != null)
                {
                    VertexAttachingGroup.AddPoly(ref v2Group, biPoly);
                }
                if (bjPoly != null)
                {
                    VertexAttachingGroup.AddPoly(ref v2Group, bjPoly);
                }
                v2AttachingGrps.Add(v2Group);
                BaseVertex.AddAttachingGroups(vert2, v2AttachingGrps);

                ArrayList smthV2Grps = new ArrayList();
                if (smoothOgv)
                {
                    if (biPoly != null)
                    {
                        VertexSmoothGroup v2ndGroupV1 = new VertexSmoothGroup();
                        VertexSmoothGroup.AddPoly(ref v2ndGroupV1, biPoly);
                        smthV2Grps.Add(v2ndGroupV1);

                    }
                    if (bjPoly != null)
                    {
                        VertexSmoothGroup v2ndGroup2 = new VertexSmoothGroup();
                        VertexSmoothGroup.AddPoly(ref v2ndGroup2, bjPoly);
                        smthV2Grps.Add(v2ndGroup2);
                    }
                }
                else
                {
                    VertexSmoothGroup v2ndGroup = new VertexSmoothGroup();
                    if (biPoly != null)
                    {
                        VertexSmoothGroup.AddPoly(ref v2ndGroup, biPoly);
                    }
                    if (bjPoly != null)
                    {
                        VertexSmoothGroup.AddPoly(ref v2ndGroup, bjPoly);
                    }
                    smthV2Grps.Add(v2ndGroup);
                }
                BaseVertex.AddSmoothGroups(vert2, smthV2Grps);
                BaseVertex.AssignAttachingSmoothGroup(vert2);
            }
        }

        /// <summary>
        /// Mirrors a moved vertex across the symmetry axis only when it still belongs to a
        /// component, symmetry is on, the component has an axis, and the vertex lies on the centre
        /// or on a side flagged in the unit.
        /// </summary>
        private void MoveSymmetryVertex(ExtrudeUnit u, Vertex vert)
        {
	        if (Vertex.ContainedInComponent(vert) && modelDesigner.IsSymmetryFlagOn && u.component.symmetryAxis > -1)
            {
		        if (vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter || u.hasSelectedPositiveEdge && vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive || u.hasSelectedNegativeEdge && !vert.component.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryPositive)
                {
			        Util.UpdateSymmetricalVertexPosition(vert, vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
		        }
	        }
        }

        /// <summary>
        /// Coalesces mouse input until the next Update: the first event fixes the direction and
        /// later ones add their pixel amounts, e.g. moves of 3 and 5 become one move of 8.
        /// </summary>
        private void MoveExtrudeGroupFromSCR(float cursorMove, Vector3 cursorDir)
        {
            MoveExtrudeGroupCueInfo moveExtrudeGroupCueInfo = this.moveExtrudeGroupCueInfo;
            if (moveExtrudeGroupCueInfo != null)
            {
                moveExtrudeGroupCueInfo.AddAmount(cursorMove);
            }
            else
            {
                this.moveExtrudeGroupCueInfo = new MoveExtrudeGroupCueInfo(this, cursorMove, cursorDir);
            }
        }

        /// <summary>
        /// Converts one coalesced pixel move into world amounts on one or two axes, applies
        /// stepping, adds the results to the running totals and moves the vertices.
        /// </summary>
        private void MoveExtrudeGroupFromSCRFromCueInfo(float cursorMove, Vector3 cursorDir)
        {
            // With no units there is nothing to move, but the initial-move flag is still cleared.
            if (extrudeUnits.Count <= 0)
            {
                isInitialMove = false;
                return;
            }
            if (modelDesigner.IsSmallTransformIncreament)
            {
                // Fine mode scales the raw pixel amount down by the window's fine navigation
                // factor.
                cursorMove *= AbstractGraphicWindow.fineTransformNavigateSpeed;
            }
            float amount = 0;
            float amount2 = 0;
            Vector3 cursorDir2 = Vector3.Zero;
            // When a gizmo axis is selected, the amount is the change in length of the accumulated
            // gizmo displacement, e.g. length 2 growing to 2.5 gives 0.5, and the direction is
            // that displacement normalized.
            bool extrudedByGizmo = this.extrudeInCursorDirection && !(modelDesigner.transformManager.motionGismo.selectedAxisIndex1 == -1);
            if (extrudedByGizmo)
            {
                Vector3 moveFromGizmo = modelDesigner.transformManager.GetMoveFromMoveGizmoBetweenUpdates();
                //-----------
                Vector3 curGizDirMove = this.gizmoDirMove + moveFromGizmo;
                amount = curGizDirMove.Length() - this.gizmoDirMove.Length();
                cursorDir = My3DUtil.NormalizeVector3(curGizDirMove);
                extrudedByGizmo = true;
                this.gizmoDirMove = curGizDirMove;
            }
            else
            {
                AbstractGraphicWindow.PresentTarget t = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget;
                Vector3 eyePos = t.vEyePt;
                Vector3 viewDir = t.vEyeLookAtPt - t.vEyePt;
                viewDir.Normalize();
                // The cursor direction loses its component along the view direction, so the move
                // lies in the screen plane.
                cursorDir = My3DUtil.NormalizeVector3(cursorDir - Vector3.Dot(cursorDir, viewDir) * viewDir);
                amount = amount2 = ComputeExtrudeAmountFromMouseMove(cursorMove);
                // In plane mode the pixel amount is projected onto both constrained axes, giving a
                // primary amount along constrainedAxis and a secondary one along constrainedAxis2.
                if (AxisConstrained2)
                {
                    Vector3 dirA = this.ConstrainedAxisDir2;
                    amount2 *= Vector3.Dot(dirA, cursorDir);
                    cursorDir2 = dirA;
                    Vector3 dirA2 = this.ConstrainedAxisDir;
                    amount *= Vector3.Dot(dirA2, cursorDir);
                    cursorDir = dirA2;
                }
                else if (AxisConstrained)
                {
                    // With one axis, the magnitude is taken first and the dot product with the
                    // axis gives the sign, so dragging against the axis gives a negative amount.
                    amount = Math.Abs(amount);
                    Vector3 dirA = this.ConstrainedAxisDir;
                    amount *= Vector3.Dot(dirA, cursorDir);
                    cursorDir = dirA;
                }
                if (AxisConstrained2)
                {
                    // When stepping must be guaranteed, the amount is rescaled by step / (world
                    // length of the stepping pixel interval); an infinite or NaN ratio, such as
                    // when that length is zero, leaves it as is.
                    if (modelDesigner.EnsureSteppingHappeningInExtrusion)
                    {
                        float stepV = graphicWindow.MoveSteppingValueSet;
                        if (stepV != 0)
                        {
                            float p = ComputeExtrudeAmountFromMouseMove(modelDesigner.graphicWindow.SteppingPixelInterval);
                            float q = stepV / p;
                            if (!float.IsInfinity(q) && !float.IsNaN(q))
                            {
                                amount *= q;
                            }
                        }
                    }
                    // On the first move, an amount smaller than one step is raised to one step,
                    // keeping its sign, so the strip jumps straight to the first step.
                    if (isInitialMove && steppingEnabled && stepValue != 0)
                    {
                        if (Math.Abs(amount) < Math.Abs(stepValue))
                        {
                            amount = Math.Sign(amount) * Math.Abs(stepValue);
                        }
                    }
                    // Quantizes the amount to the step using the primary accumulators; the
                    // returned value is the move to perform now.
                    amount = My3DUtil.ComputeIncreaseValue_Move(amount, steppingEnabled ? stepValue : 0.0f, ref accumulatedMove, ref performedMove, ref lastScaleReading);
                    //-----------
                    if (modelDesigner.EnsureSteppingHappeningInExtrusion)
                    {
                        float stepV = graphicWindow.MoveSteppingValueSet;
                        if (stepV != 0)
                        {
                            float p = ComputeExtrudeAmountFromMouseMove(modelDesigner.graphicWindow.SteppingPixelInterval);
                            float q = stepV / p;
                            if (!float.IsInfinity(q) && !float.IsNaN(q))
                            {
                                amount2 *= q;
                            }
                        }
                    }
                    if (isInitialMove && steppingEnabled && stepValue != 0)
                    {
                        if (Math.Abs(amount2) < Math.Abs(stepValue))
                        {
                            amount2 = Math.Sign(amount2) * Math.Abs(stepValue);
                        }
                    }
                    // The secondary amount is quantized with its own accumulators so the two axes
                    // step on their own.
                    amount2 = My3DUtil.ComputeIncreaseValue_Move(amount2, steppingEnabled ? stepValue : 0.0f, ref accumulatedMove2, ref performedMove2, ref lastScaleReading2);
                }
                else if (AxisConstrained || !extrudeInCursorDirectionInternal)
                {
                    if (modelDesigner.EnsureSteppingHappeningInExtrusion)
                    {
                        float stepV = graphicWindow.MoveSteppingValueSet;
                        if (stepV != 0)
                        {
                            float p = ComputeExtrudeAmountFromMouseMove(modelDesigner.graphicWindow.SteppingPixelInterval);
                            float q = stepV / p;
                            if (!float.IsInfinity(q) && !float.IsNaN(q))
                            {
                                amount *= q;
                            }
                        }
                    }
                    if (isInitialMove && steppingEnabled && stepValue != 0)
                    {
                        if (Math.Abs(amount) < Math.Abs(stepValue))
                        {
                            amount = Math.Sign(amount) * Math.Abs(stepValue);
                        }
                    }
                    amount = My3DUtil.ComputeIncreaseValue_Move(amount, steppingEnabled ? stepValue : 0.0f, ref accumulatedMove, ref performedMove, ref lastScaleReading);
                }
            }
            // Totals are updated before MoveExtrudeGroup, which places vertices from these totals
            // rather than the increments.
            totalAmount2 += amount2;
            TotalExtrudeAmount += amount;
            this.MoveExtrudeGroup(true, amount, amount2, cursorDir, cursorDir2, extrudedByGizmo);
            if (AxisConstrained2)
            {
                //-----------------
                AbstractGraphicWindow.strTransformationValueDisplay = this.Segment.ToString() + ", " + this.CurveSegs.ToString();
                //-----------------
            }
            else
            {
                AbstractGraphicWindow.strTransformationValueDisplay = My3DUtil.ConvertFloatValueToUnitString(this.TotalExtrudeAmount) + "\n" + this.Segment.ToString() + ", " + this.CurveSegs.ToString();
            }
            if (updateAllViews)
            {
            graphicWindow.UpdateAllViews();
            }
            // Only the very first move after a build gets the minimum-step treatment.
            isInitialMove = false;
        }

        /// <summary>
        /// Converts a pixel distance into world units at the depth of the curve centre, so a drag
        /// moves about as far on screen as the cursor.
        /// </summary>
        protected float ComputeExtrudeAmountFromMouseMove(float cursorMove)
        {
            AbstractGraphicWindow.PresentTarget presentTarget = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget;
            Vector3 eyePt = presentTarget.vEyePt;
            Vector3 viewDir = presentTarget.vEyeLookAtPt - eyePt;

            viewDir.Normalize();
            //center of selection
            Vector3 cSctrToEye = this.selectionCenter - presentTarget.vEyePt;
            // When the centre is outside the clipping planes, the look-at distance is used as the
            // depth instead.
            if (!presentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(selectionCenter))
            {
                cSctrToEye = presentTarget.vEyeLookAtPt - presentTarget.vEyePt;
            }
            // Half the view height at that depth, taken as depth times tan 22.5 degrees; e.g.
            // depth 10 gives about 4.142.
            float dist = Math.Abs(Vector3.Dot(viewDir, cSctrToEye)) * (float)Math.Tan(Geometry.DegreeToRadian(22.5f));
            
            //Limit upper bound and low bound
            if(modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.CharacterObject != null)
            {
                // The distance is clamped to between zero and 1000 times the current object's
                // radius, only when a current object exists.
                dist = Math.Max(0.0f*modelDesigner.characterCurrent.CharacterObject.ObjectRadius, dist);
                dist = Math.Min(1000.0f*modelDesigner.characterCurrent.CharacterObject.ObjectRadius, dist);
            }
            //-----------------------
            float scale = 2.00f * dist * (cursorMove / ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.backBufferHeight);
            if (((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.orthographicView)
            {
                // Orthographic views have no depth, so the scale comes from the projection's M22
                // term instead.
                scale = 2/(float)((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.matProjOriginal.M22 * cursorMove / ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget.backBufferHeight;
            }
            // The result is divided by the 2D zoom scale so the move tracks the cursor when
            // zoomed.
            scale /= ((AbstractGraphicWindow)graphicWindow).SelectedPresentTarget.Get2DZoomScale();
            return scale;
        }

        /// <summary>
        /// Stores the move directions, optionally finds a snap point, then places every unit's
        /// vertices from the running totals and refreshes the meshes.
        /// </summary>
        private void MoveExtrudeGroup(bool snappingAlowed, float amount, float amount2, Vector3 cursorDir, Vector3 cursorDir2, bool extrudedByGizmo)
        {
            this.extrudeDir = cursorDir;
            this.extrudeDir2 = cursorDir2;
            if (this.extrudeUnits.Count > 0)
            {
                if (snappingAlowed)
                {
					// Snapping is tried only with an axis constraint and at least one snap kind
					// among the listed ones turned on; all other cases clear snapPt.
					if (AxisConstrained)
                    {
						if (SnapToVertex || SnapToEdgeMidPoint || SnapToEdge || SnapToFace || SnapToPolyCenter || SnapToSpline || SnapToPlane || SnapToGridPoint || SnapToGridLine)
						{
						    // The strip's own extruded vertices are excluded from snap targets so
						    // the move cannot snap to itself, and the exclusion is cleared right
						    // after the query.
						    System.Collections.ArrayList verticesToExcludeSnappingObjects = new System.Collections.ArrayList();
						    foreach (object unit_obj in extrudeUnits)
                            {
						        ExtrudeUnit unit = (ExtrudeUnit)unit_obj;
						        foreach (object op_obj in unit.openEdgeSelectionGroups)
                                {
						            OpenEdgeSelectionGroup op = (OpenEdgeSelectionGroup)op_obj;
						            foreach (Vertex v in op.extrudedVertices)
                                    {
							            verticesToExcludeSnappingObjects.Add(v);
						            }
						        }
						    }
						    modelDesigner.transformManager.SetExcludeSnappingObjectsFromVertices(verticesToExcludeSnappingObjects);
							object ignorableObject;
							snapPt = modelDesigner.GetSnapPoint(false, (ReferenceVector3)null, (float)((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.XCurrent, (float)((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.YCurrent, this.SnapToPlane, this.SnapToGridPoint, this.SnapToGridLine, this.SnapToFace, this.SnapToPolyCenter, this.SnapToEdge, this.SnapToEdgeMidPoint, this.SnapToVertex, this.SnapToSpline, this.SnapToObject, this.SnapToMesh, null, out ignorableObject);
							modelDesigner.transformManager.ClearExcludeSnappingObjects_Old();
						} else {
							this.snapPt = null;
						}
					} else {
						this.snapPt = null;
					}
				} else {
					this.snapPt = null;
				}
				// The passed amounts are replaced by the running totals, because each unit sets
				// positions as start position plus total offset.
				amount = totalExtrudeAmount;
				amount2 = totalAmount2;
                float mindistToSnapPt = float.MaxValue;
				// A first pass, outside plane mode, finds the extruded vertex whose start is
				// nearest the snap point across all units, and uses the projection of the gap onto
				// the move direction as the primary amount.
				if (snappingAlowed && this.snapPt != null && !AxisConstrained2) {
					foreach (ExtrudeUnit unit in extrudeUnits)
                    {
						ReferenceFloat snappingAmount;
						unit.MoveExtrudeGroup(amount, amount2, cursorDir, cursorDir2, this.snapPt, extrudedByGizmo, true, out snappingAmount, ref mindistToSnapPt);
						if (snappingAmount != null)
                        {
							amount = snappingAmount.f;
						}
					}
				}
				// The second pass actually moves the vertices with the possibly snapped amount.
				foreach (ExtrudeUnit unit in extrudeUnits)
                {
                    ReferenceFloat snappingAmount;
                    unit.MoveExtrudeGroup(amount, amount2, cursorDir, cursorDir2, snapPt, extrudedByGizmo, false, out snappingAmount, ref mindistToSnapPt);
				}
				UpdateMeshVertexPosition();
			}
		}

		/// <summary>
		/// Finishes the extrusion: syncs edge selection in built units, ends the creating state of
		/// each owner, recomputes profiles, then clears the build state, all under a wait cursor.
		/// </summary>
		private void UpdateExtrudedComponents()
        {
            Cursor cr = graphicWindow.mainForm.Cursor;
            graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
            ArrayList componentOwners = new ArrayList();
            if (extruded)
            {
                foreach (ExtrudeUnit unit in extrudeUnits)
                {
                    // Built units sync their selection from edges and drop object selection; units
                    // that were never built just clear item selection.
                    if (unit.constructed)
                    {
                        unit.component.SynclonizeSelectionByEdges();
                        unit.component.selected = false;
                    }
                    else
                    {
                        unit.component.ClearItemSelection();
                    }
                    if (!componentOwners.Contains(unit.component.characterHolder))
                    {
                        componentOwners.Add(unit.component.characterHolder);
                    }
                }
                foreach (CharacterHolder owner in componentOwners)
                {
                    owner.creating = false;
                    owner.creating2 = false;
                    owner.ComputeProfileData();
                    owner.renderEdgesAsObjectSelected = false;
                    owner.modified = true;
                }
            }
            // The flags and units are cleared even when nothing was extruded, so the op always
            // leaves the built state.
            extruded = false;
            extrudeGroupSorted = false;
            modelDesigner.changeFlags.selectionChanged = true;
            extrudeUnits.Clear();
            graphicWindow.UpdateAllViews();
            graphicWindow.mainForm.Cursor = cr;
        }

        /// <summary>
        /// Every unit's component is marked transformed before any unit updates, then each unit
        /// pushes its changed vertices to its mesh.
        /// </summary>
        private void UpdateMeshVertexPosition()
        {
            if (extrudeUnits != null)
            {
                foreach (ExtrudeUnit u in extrudeUnits)
                {
                    u.component.changeFlags.transformed = true;
                }
                foreach (ExtrudeUnit u in extrudeUnits)
                {
                    u.Update();
                }
            }
        }

        /// <summary>
        /// Ends a drag: a moved extrusion is validated and confirmed, a built but unmoved one has
        /// its undo record unconfirmed, and the op state is reset either way.
        /// </summary>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (!hasSelection)
            {
                if ((!isInChanneledOperationMode) || modelDesigner.streamLineEngine.HighlightedEdge == null)
                {
                    return;
                }
            }
            if (e.Button == MouseButtons.Left)
            {	
				AbstractGraphicWindow.strTransformationValueDisplay = null;
                AbstractGraphicWindow.ptTransformationOrigin = null;
                snapPt = null;
                moveManipulatorHighlighted = false;
                if (extrudeGroupSorted)
                {
                    if (extruded)
                    {
                        try
                        {
                            if (extrudeUnits != null)
                            {
                                foreach (ExtrudeUnit u in extrudeUnits)
                                {
                                    foreach (Edge edge in u.component.ar_Edges)
                                    {
                                        // The extruded strip's edges stop being drawn at all times
                                        // once the drag ends.
                                        u.component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].visibleAllTime = false;
                                    }
                                }
                            }
                            bool validExtrusion = true;
                            // With a move step set, the total must exceed half a step; e.g. step 1
                            // and total 0.4 is rejected and the undo record recovered.
                            if (modelDesigner.graphicWindow.moveStepValue != 0)
                            {
                                validExtrusion = Math.Abs(this.TotalExtrudeAmount) > 0.5f * modelDesigner.graphicWindow.moveStepValue;
                            }
                            if (validExtrusion)
                            {
                                foreach (ExtrudeUnit u in extrudeUnits)
                                {
                                    CharacterHolder characterHolderTmp = (CharacterHolder)u.component.characterHolder;
                                    // Turns the new object's pivot so its Y axis points along the
                                    // extrusion, but only when the cosine of the angle between
                                    // them is below the snap-range threshold and the cross product
                                    // is not zero.
                                    if (extrudeDir != Vector3.Zero)
                                    {
                                        Vector3 vTmp = My3DUtil.NormalizeVector3(extrudeDir);
                                        if (vTmp != Vector3.Zero)
                                        {
                                            Matrix objN = characterHolderTmp.character.baseMatrix;
                                            Vector3 objYDir = new Vector3(objN.M21, objN.M22, objN.M23);
                                            float deg = My3DUtil.GetAngleBetweenTwoVectors(objYDir, vTmp);
                                            if (Math.Abs(Math.Cos(deg)) < My3DUtil.SnapRangeAngleDot)
                                            { 
                                                Vector3 axis1 = My3DUtil.NormalizeVector3(Vector3.Cross(objYDir, vTmp));
                                                if (axis1 != Vector3.Zero)
                                                {
                                                    // The rotation axis is moved into the object's own
                                                    // space before building the rotation applied to the
                                                    // base matrix.
                                                    axis1 = Vector3.TransformNormal(axis1, Matrix.Invert(objN));
                                                    Matrix rm = Matrix.RotationAxis(axis1, deg);
                                                    objN = rm * objN;
                                                    modelDesigner.characterPivotOp.TransformCharacterPivots(characterHolderTmp, objN, false, true);
                                                }
                                            }
                                        }
                                    }
                                    characterHolderTmp.ComputeProfileData();
                                    characterHolderTmp.changeFlags.transformed = true;
                                    //--------------------------------
                                
                                    // save extruded edges
                                    ArrayList arrEdges = new ArrayList();
                                    foreach (OpenEdgeSelectionGroup o in u.openEdgeSelectionGroups)
                                    {
                                        foreach (Edge e1 in o.extrudedEdges)
                                        {
                                            arrEdges.Add(e1);
                                        }
                                    }
                                }
                                modelDesigner.changeFlags.selectionChanged = true;

                                UpdateExtrudedComponents();
                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                modelDesigner.undoRedoManager.RemoveRedundantData();
                                objectCreated = true;
                            }
                            else
                            {
                                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            }
                        }
                        catch (Exception extrudeE)
                        {
                            if (AbstractGraphicWindow.DebugingStatic)
                            {
                                MessageBox.Show(extrudeE.ToString());
                            }
                            modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        }
                    }
                    else
                    {
					    // Geometry was built but never moved, so the temporary record is
					    // unconfirmed rather than confirmed.
					    modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                    }
                }
                // Clearing the caches makes the next drag read the selection again and create a
                // fresh object.
                newCharacters = null;
                skmCreated = null;
                extrudeableSplines = null;
            
                extruded = false;
                extrudeGroupSorted = false;
                extrudeUnits.Clear();
            }
            base.OnMouseUp(sender, e);
        }
        

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (!hasSelection)
            {
                if ((!isInChanneledOperationMode) || modelDesigner.streamLineEngine.HighlightedEdge == null)
                {
                    return;
                }
            }
            if (e.Button == MouseButtons.Left)
            {
                // Saves the press point both for per-event deltas and for the threshold that
                // decides when the first drag builds geometry.
                xSave = e.X;
                ySave = e.Y;
                mouseLeftBtnDownPt = new Vector2(e.X, e.Y); 
                this.extrudeScrStridePrev = 0f;

                //----------------
                moveManipulatorHighlighted = false;
                // Gizmo dragging is recorded only when neither axis constraint is active; the
                // highlighted axes are then read from the transform manager.
                if ((extrudeInCursorDirectionInternal && (modelDesigner.transformManager.gizmoHighlighted)
                    && (!AxisConstrained) && (!AxisConstrained2)))
                {
                    moveManipulatorHighlighted = true;
                    modelDesigner.transformManager.GetMoveManipulatorHilightedAxis(out moveManipulatorSelectedAxis1, out moveManipulatorSelectedAxis2);
                }
            }
            base.OnMouseDown(sender, e);
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!hasSelection)
            {
                if ((!isInChanneledOperationMode) || modelDesigner.streamLineEngine.HighlightedEdge == null)
                {
                    return;
                }
            }
            // Only acts while the left button is held and the base class has registered the press.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && mouseLeftBtnDown)
            {
                int curMX = e.X;
				int curMY = e.Y;
				int difX = curMX - xSave;
                int difY = curMY - ySave;
                xSave = curMX;
                ySave = curMY;
				// Upward mouse motion is positive by default; the invert options flip it, and
				// left-right mode uses horizontal motion instead.
				float y = -(float)difY;
				if (AnimationDesignGraphicWindow.cursorUpDownTransformingInvert)
                {
					y = -y;
				}
				if (AnimationDesignGraphicWindow.cursorLeftRightTransforming || AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                {
					y = -(float)difX;
					if (AnimationDesignGraphicWindow.cursorLeftRightTransformingInvert)
                    {
						y = -y;
					}
				}
                if (Math.Abs(y) > 0 || extrudeInCursorDirectionInternal)
                {
                    // Before geometry exists, stepping accumulators and the gizmo start are reset
                    // on each move until the drag passes the threshold.
                    if (!extrudeGroupSorted)
                    {
                        accumulatedMove = 0;
                        performedMove = 0;
                        lastScaleReading = 0;
						AbstractGraphicWindow.ptTransformationOrigin = new ReferencePoint(e.X, e.Y);
                        modelDesigner.transformManager.ResetMoveGizmoTransformationStartData();
                        // The build waits until the cursor has moved past a pixel threshold in X
                        // or Y from the press point, a different threshold when axis constrained.
                        int minPixMove = ModelDesigner.MinMouseMoveExtrusionThreshold;
                        if (AxisConstrained)
                        {
                            minPixMove = ModelDesigner.MinMouseMoveDirectionSensing;
                        }
                        if (Math.Abs(mouseLeftBtnDownPt.X - e.X) > minPixMove || Math.Abs(mouseLeftBtnDownPt.Y - e.Y) > minPixMove)
                        {
                            // In plane mode the dominant axis of the view direction (in
                            // directional-view space) is the one left out; e.g. looking mostly
                            // along X gives primary Y and secondary Z.
                            if (AxisConstrained2)
                            {
                                Vector3 vtmp0 = Vector3.TransformNormal(modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt - modelDesigner.graphicWindow.selectedPresentTarget.vEyePt,
                                    Matrix.Invert(AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
                                float xlen = Math.Abs(vtmp0.X);
                                float ylen = Math.Abs(vtmp0.Y);
                                float zlen = Math.Abs(vtmp0.Z);
                                if (xlen >= ylen && xlen >= zlen)
                                {
                                    constrainedAxis = 1;
                                    constrainedAxis2 = 2;
							    } else if (ylen >= xlen && ylen >= zlen) {
                                    constrainedAxis = 2;
                                    constrainedAxis2 = 0;
							    } else {
                                    constrainedAxis = 0;
                                    constrainedAxis2 = 1;
							    }
                            } else if (AxisConstrained) {
                                Vector3 vtmp0 = Vector3.TransformNormal(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector((new Vector2((float)modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.XMovedAbs, 
                                    (float)modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.YMovedAbs))),
                                    Matrix.Invert(AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
                                float xlen = Math.Abs(vtmp0.X);
                                float ylen = Math.Abs(vtmp0.Y);
                                float zlen = Math.Abs(vtmp0.Z);
                                if (xlen >= ylen && xlen >= zlen)
                                {
                                    constrainedAxis = 0;
                                } else if (ylen >= xlen && ylen >= zlen) {
                                    constrainedAxis = 1;
                                } else {
                                    constrainedAxis = 2;
                                }
                            }
                            // The first build happens inside the drag, after the axes are fixed,
                            // so the first coalesced move already uses them.
                            ArrayList arr = CreateExtrudeCharacters();
                            if (arr.Count > 0)
                            {
                                try
						        {
							        if (this.extrudeUnits != null)
                                    {
								        foreach (ExtrudeUnit unit in this.extrudeUnits)
                                        {
									        unit.SetNewEdgesVisibleAllTime();
								        }
								        if (this.Segment > 1)
                                        {
									        this.SubdivideExtrusion(this.Segment);
								        }
								        // Accumulators, stride, total and gizmo displacement
								        // restart at zero so the first move is measured from the
								        // new geometry.
								        accumulatedMoveAmount = 0.0f;
								        lastStepMoveJump = 0.0f;
								        extrudeScrStridePrev = 0.0f;
								        totalExtrudeAmount = 0;
                                        gizmoDirMove = Vector3.Zero;

                                        System.Collections.ArrayList componentOwners = new ArrayList();
                                        foreach (ExtrudeUnit unit in extrudeUnits)
                                        {
                                            if (!componentOwners.Contains(unit.component.characterHolder))
                                            {
                                                componentOwners.Add(unit.component.characterHolder);
                                            }
                                        }
                                        foreach (CharacterHolder owner in componentOwners)
                                        {
                                            owner.ComputeProfileData();
                                        }
							        }
						        }
						        catch (Exception extrudeE)
						        {
							        if (AbstractGraphicWindow.DebugingStatic)
                                    {
								        MessageBox.Show(extrudeE.ToString());
							        }
							        modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						        }
						    }
                        }
                    }
					Vector3 cursorDir = Vector3.Zero;
					if (extrudeInCursorDirectionInternal)
					{
						// In cursor-direction mode the amount is how much farther the cursor is
						// from the press point than at the last event, and the direction runs from
						// the pressed world point to the current one.
						float dist = (new Vector2(e.X, e.Y) - mouseLeftBtnDownPt).Length();
						y = dist - extrudeScrStridePrev;
						this.extrudeScrStridePrev = dist;
						Vector3 projOnObjectPt = graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(mouseLeftBtnDownPt.X, mouseLeftBtnDownPt.Y);
						cursorDir = My3DUtil.NormalizeVector3(graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(e.X, e.Y) - projOnObjectPt);
						// With a constraint, the direction is the last world cursor motion and the
						// amount that motion's pixel length, always positive; the sign comes later
						// from the dot product with the axis.
						if (AxisConstrained || AxisConstrained2)
						{
							cursorDir = My3DUtil.NormalizeVector3(graphicWindow.selectedPresentTarget.cursorClerk.GetCursorMovedWorldVector());
							y = (new Vector2(graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, graphicWindow.selectedPresentTarget.cursorClerk.yCurrent) - new Vector2(graphicWindow.selectedPresentTarget.cursorClerk.xSaved, graphicWindow.selectedPresentTarget.cursorClerk.ySaved)).Length();
						}
					}
					if (extrudeGroupSorted)
					{
						// Moves are only queued here; Update applies them.
						MoveExtrudeGroupFromSCR(y, cursorDir);
					}
                }
            }
            base.OnMouseMove(sender, e);
        }

        public override void OnMouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel turns matter only once geometry exists; each one updates the step counter and
            // queues one segment step up or down for Update.
            if (this.extrudeGroupSorted && extrudeUnits != null && extrudeUnits.Count > 0)
            {
                if (e.Delta > 0)
                {
                    wMBCounter.Add(1);
                    this.incSegInWait = 1;
                }
                else
                {
                    wMBCounter.Add(-1);
                    this.incSegInWait = -1;
                }
            }
            base.OnMouseWheel(sender, e);
        }

        public override void OffsetMousePoint(System.Drawing.Point ptOld, System.Drawing.Point ptNew, int difX, int difY)
        {
            // The saved mouse position is shifted together with the cursor, so the next delta is
            // measured from the moved point.
            this.xSave += difX;
            this.ySave += difY;
            base.OffsetMousePoint(ptOld, ptNew, difX, difY);
        }

        // --------------------------------------------------------
        // --------------MoveExtrudeGroupCueInfo--------------------
        // --------------------------------------------------------
        private class MoveExtrudeGroupCueInfo
        {
            /// <summary>
            /// The op whose MoveExtrudeGroupFromSCRFromCueInfo receives the summed move.
            /// </summary>
            private ExtrudeCurveOp extrudeEdgeOp;
            private float cursorMove;
            private Vector3 cursorDir;
            
            /// <summary>
            /// Runs the queued move once with the summed pixel amount and the direction of the
            /// first queued event.
            /// </summary>
            public void Apply()
            {
                extrudeEdgeOp.MoveExtrudeGroupFromSCRFromCueInfo(cursorMove, cursorDir);
            }

            public void AddAmount(float cursorMove)
            {
                this.cursorMove += cursorMove;
            }

            public MoveExtrudeGroupCueInfo(ExtrudeCurveOp extrudeEdgeOp, float cursorMove, Vector3 cursorDir)
            {
                this.extrudeEdgeOp = extrudeEdgeOp;
                this.cursorMove = cursorMove;
                this.cursorDir = cursorDir;
            }
        }

        // --------------------------------------------------------
        // -------------------ExtrudeUnit--------------------------
		// --------------------------------------------------------
        private class ExtrudeUnit
        {
            /// <summary>
            /// The owning op, read for bothDirection, extrudeInCursorDirection and symmetry
            /// mirroring.
            /// </summary>
            private ExtrudeCurveOp op;
            /// <summary>
            /// Filled by CreateExtrudeCharacters with the extruded copies.
            /// </summary>
            public System.Collections.ArrayList selectedVertices = new System.Collections.ArrayList();
            public System.Collections.ArrayList affectedVertices = new System.Collections.ArrayList();
            /// <summary>
            /// Start positions of the base mesh vertices, in array order, as recorded by
            /// RecordVertexOriginalPositions.
            /// </summary>
            private System.Collections.ArrayList vertexOriginalPositions = new System.Collections.ArrayList();
			public Component component;
			/// <summary>
			/// Set once CreateExtrudeCharacters has filled the unit; MoveExtrudeGroup returns at
			/// once when it is false.
			/// </summary>
			public bool constructed;
            /// <summary>
            /// Makes SetSmoothingGroup run its set-up only once per unit.
            /// </summary>
            private bool smoothingSorted;
			public bool hasSelectedNegativeEdge;
			public bool hasSelectedPositiveEdge;
			public System.Collections.ArrayList openEdgeSelectionGroups;
			public Vector3 vAverageNormalH;
			public Vector3 vAverageNormalV;
            public bool subdivided;
            private bool edgeInsertVertsAddedToUpdateVerts;
            //---------------------------------------
            public ExtrudeUnit(ExtrudeCurveOp op)
            {
                this.op = op;
            }
        
            /// <summary>
            /// Refreshes the mesh after a move unless the component is flagged as not updated; it
            /// treats every non-null vertex as affected and sets smoothing the first time.
            /// </summary>
            public void Update()
            {
                if (!component.meshNotUpdated)
                {
                    affectedVertices.Clear();
                    foreach (Vertex v in component.ar_Vertexs)
                    {
                        if (v != null)
                        {
                            affectedVertices.Add(v);
                        }
                    }
                    SetSmoothingGroup();
                    // With a subdivision component the subdivided mesh is updated from the base;
                    // otherwise the base mesh is deformed in place.
                    if (component.subdivisionComponent != null && affectedVertices != null && affectedVertices.Count > 0)
                    {
                        Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(component, affectedVertices, component.modelDesigner.IsSymmetryFlagOn);
                    }
                    else
                    {
                        component.UpdateAfterDeforming(affectedVertices);
                    }
                }
            }

			/// <summary>
			/// Inserts extrusionDivision - 1 vertices along each bridge edge and joins matching
			/// inserts on neighbouring bridges into rings; it returns subdivided, which it sets to
			/// true.
			/// </summary>
			public bool CreateSegments(int extrusionDivision)
			{
				this.subdivided = true;
				if (this.openEdgeSelectionGroups != null)
				{
					int newVertexNum = 0;
					int newEdgeNum = 0;
					int newPolyNum = 0;
					for (int eI = 0; eI < this.openEdgeSelectionGroups.Count; eI++)
					{
						OpenEdgeSelectionGroup opGroup = (OpenEdgeSelectionGroup)this.openEdgeSelectionGroups[eI];
						int vertexNum;
						int edgeNum;
						int polyNum;
						// Space for all groups is counted first and reserved in one allocation
						// before any vertex is inserted.
						Util.ComputeNewGeometryForEdgeBridging(extrusionDivision, opGroup.bridgeEdges.Count, out vertexNum, out edgeNum, out polyNum);
						newVertexNum += vertexNum;
						newEdgeNum += edgeNum;
						newPolyNum += polyNum;
					}
					this.component.AllocateNewGeometryInMemory(newVertexNum, newEdgeNum, newPolyNum);
					for (int eI = 0; eI < this.openEdgeSelectionGroups.Count; eI++)
					{
						OpenEdgeSelectionGroup opGroup = (OpenEdgeSelectionGroup)this.openEdgeSelectionGroups[eI];
                        ArrayList bridgeEdges = opGroup.bridgeEdges;
						bool closed = opGroup.closed;
                        System.Collections.ArrayList newEdgeInserts = new System.Collections.ArrayList();
						foreach (Edge edge_obj in bridgeEdges)
                        {
                            Edge edge = (Edge)(edge_obj);
							ArrayList subdividePositions = new ArrayList();
							for (int eI3 = 0; eI3 < extrusionDivision - 1; eI3++)
							{
								// Fractions along each bridge edge; e.g. 3 divisions give 1/3 and
								// 2/3.
								subdividePositions.Add((float)(eI3 + 1) / (float)extrusionDivision);
							}
							ArrayList newVertexs;
							ArrayList ar_newEdges;
							Util.InsertVerticesOnAnEdge(component, edge, subdividePositions, false, out newVertexs, out ar_newEdges);
							for (int iN = 0; iN < newVertexs.Count; iN++)
							{
								// Each inserted vertex is recorded with its fraction and the
								// edge's end vertices so later moves can place it again by
								// interpolation.
								opGroup.edgeInsertVerts.Add(new EdgeInsertVertex((Vertex)newVertexs[iN], (float)subdividePositions[iN], BaseEdge.GetVertA(edge), BaseEdge.GetVertB(edge)));
							}
                            newEdgeInserts.Add(newVertexs);
						}
                        for (int bI = 0; bI < bridgeEdges.Count; bI++)
                        {
                            Edge edgeI = (Edge)(bridgeEdges[bI]);
                            for (int bJ = bI + 1; bJ < bridgeEdges.Count; bJ++)
						    {
                                Edge edgeJ = (Edge)(bridgeEdges[bJ]);
                                // Two bridge edges are joined only when they share a polygon, i.e.
                                // they bound the same quad; the insert at each fraction is then
                                // connected across, forming one ring edge per division inside that
                                // quad.
                                if ((BaseEdge.GetPolyA(edgeI) != null) && ((BaseEdge.GetPolyA(edgeI) == BaseEdge.GetPolyA(edgeJ)) || (BaseEdge.GetPolyA(edgeI) == BaseEdge.GetPolyB(edgeJ))) || (BaseEdge.GetPolyB(edgeI) != null) && ((BaseEdge.GetPolyB(edgeI) == BaseEdge.GetPolyA(edgeJ)) || (BaseEdge.GetPolyB(edgeI) == BaseEdge.GetPolyB(edgeJ))))
							    {
                                    ArrayList edgeInsertsI = (ArrayList)newEdgeInserts[bI];
                                    ArrayList edgeInsertsJ = (ArrayList)newEdgeInserts[bJ];
								    for (int iN2 = 0; iN2 < extrusionDivision - 1; iN2++)
							        {
								        Vertex va = (Vertex)edgeInsertsI[iN2];
								        Vertex vb = (Vertex)edgeInsertsJ[iN2];
								        Edge ar_newEdge;
								        Util.CreateAnEdgeBtwTwoVertices(component, va, vb, out ar_newEdge);
							        }
							    }

                            }
                        }
					}
				}
				return this.subdivided;
			}

            /// <summary>
            /// Places each extruded vertex at its start position plus the primary and secondary
            /// offsets in local space, or, in the snapping pass, only works out the snapped amount.
            /// </summary>
            public void MoveExtrudeGroup(float amount, float amount2, Vector3 cursorDir, Vector3 cursorDir2, ReferenceVector3 snapPt, bool extrudedByGizmo, bool isForSnappingAmountCalculation, out ReferenceFloat snappingAmount, ref float mindistToSnapPt)
            {
                bool bothDirectionFlag = this.op.bothDirection;
                snappingAmount = null;
                if (!constructed)
                {
                    return;
                }
                // World directions and amounts are turned into component-local ones through the
                // inverse of the component's combined transform.
                Matrix compMatrixInv = Matrix.Invert(this.component.frame.CombinedTransformationMatrix);
                Vector3 cursorDiro = Vector3.TransformNormal(cursorDir, compMatrixInv);
                Vector3 cursorDir2o = Vector3.TransformNormal(cursorDir2, compMatrixInv);
                float lenScale = 1.00f;
                if (cursorDir != Vector3.Zero)
                {
                    // lenScale is how much the inverse transform stretches the direction; e.g. a
                    // component scaled by 2 gives 0.5, so a world amount of 4 becomes 2 locally.
                    lenScale = cursorDiro.Length() / cursorDir.Length();
                }
                else if (amount != 0)
                {
                    Vector3 vx = new Vector3(amount, 0, 0);
                    Vector3 vz = new Vector3(0, 0, amount);
                    Vector3 vy = new Vector3(0, amount, 0);
                    Vector3 vxx = Vector3.TransformNormal(vx, compMatrixInv);
                    Vector3 vzz = Vector3.TransformNormal(vz, compMatrixInv);
                    Vector3 vyy = Vector3.TransformNormal(vy, compMatrixInv);
                    lenScale = (vxx.Length() + vzz.Length() + vyy.Length()) / (3.00f * (float)Math.Abs(amount));
                }
                // A NaN or infinite stretch, such as from a zero-length direction, becomes 0, so
                // such a move leaves the vertices at their start positions.
                if (float.IsNaN(lenScale) || float.IsInfinity(lenScale))
                {
                    lenScale = 0;
                }
                cursorDiro = My3DUtil.NormalizeVector3(cursorDiro);
                float amount1_local = lenScale * amount;
                float amount2_local = lenScale * amount2;
                foreach (OpenEdgeSelectionGroup opGroup in this.openEdgeSelectionGroups)
                {
                    for (int i = 0; i < opGroup.extrudedVertices.Count; ++i)
                    {
                        Vertex extrudedVertex = (Vertex)opGroup.extrudedVertices[i];
                        if (Vertex.ContainedInComponent(extrudedVertex))
                        {
                            Vector3 mdir1 = Vector3.Zero;
                            Vector3 mdir2 = cursorDir2o;
                            // The primary offset applies only in cursor-direction mode; otherwise
                            // mdir1 stays zero and only the secondary offset moves the vertices.
                            if (op.extrudeInCursorDirection)
                            {
                                mdir1 = cursorDiro;
                            }
                            if (isForSnappingAmountCalculation)
                            {
                                if (opGroup.vertex_originalPostion_table[extrudedVertex] != null)
                                {
                                    // The start position is taken to world space and the gap to
                                    // the snap point projected onto the world move direction; the
                                    // shared minimum keeps only the closest vertex over all units.
                                    Vector3 vtmp = Vector3.TransformCoordinate((Vector3)opGroup.vertex_originalPostion_table[extrudedVertex], component.frame.CombinedTransformationMatrix);
                                    float frtc = (snapPt.v - vtmp).Length();
                                    if (frtc < mindistToSnapPt)
                                    {
                                        mindistToSnapPt = frtc;
                                        Vector3 vtmp0 = Vector3.TransformNormal(mdir1, this.component.frame.CombinedTransformationMatrix);
                                        snappingAmount = new ReferenceFloat(Vector3.Dot(snapPt.v - vtmp, vtmp0));
                                    }
                                }
                            }
                            else
                            {
                                float am = 1.00f;
                                // Two-sided mode halves the primary offset: e.g. an amount of 2
                                // puts the copy at +1 and moves its initial vertex to -1, for a
                                // total width of 2.
                                if (bothDirectionFlag)
                                {
                                    am = 0.5f;
                                    if (opGroup.vertex_originalPostion_table[extrudedVertex] != null)
                                    {
                                        Vertex v0_0 = (Vertex)opGroup.tb_vertex_vertexIni[extrudedVertex];
                                        v0_0.component.ar_VertexGeometryInfos[v0_0.vertexIndexInArray].vPos_XXX
                                                = ((Vector3)opGroup.vertex_originalPostion_table[extrudedVertex]) - am * amount1_local * mdir1;
                                    }
                                }

                                // Both branches set the same position: start plus the primary and
                                // secondary offsets.
                                if (op.extrudeInCursorDirection && (!extrudedByGizmo))
                                {
                                    if (opGroup.vertex_originalPostion_table[extrudedVertex] != null)
                                    {
                                        extrudedVertex.component.ar_VertexGeometryInfos[extrudedVertex.vertexIndexInArray].vPos_XXX
                                                = ((Vector3)opGroup.vertex_originalPostion_table[extrudedVertex]) + am * amount1_local * mdir1 + amount2_local * mdir2;
                                    }
                                }
                                else
                                {
                                    if (opGroup.vertex_originalPostion_table[extrudedVertex] != null)
                                    {
                                        extrudedVertex.component.ar_VertexGeometryInfos[extrudedVertex.vertexIndexInArray].vPos_XXX
                                                = ((Vector3)opGroup.vertex_originalPostion_table[extrudedVertex]) + am * amount1_local * mdir1 + amount2_local * mdir2;
                                    }
                                }
                                // ---------------
                                extrudedVertex.component.ar_VertexGeometryInfos[extrudedVertex.vertexIndexInArray].vPos_XXX = Util.ConfinePositionValue(extrudedVertex.component.ar_VertexGeometryInfos[extrudedVertex.vertexIndexInArray].vPos_XXX);

                                op.MoveSymmetryVertex(this, extrudedVertex);
                            }
                        }
                    }
                }
                if (!isForSnappingAmountCalculation)
                {
                    // update edgeInsertVerts
                    foreach (OpenEdgeSelectionGroup opGroup in this.openEdgeSelectionGroups)
                    {
                        // Ring vertices from subdivision are placed again from their edge ends
                        // after those have moved, keeping their fractions along the bridges.
                        foreach (EdgeInsertVertex eiVert in opGroup.edgeInsertVerts)
                        {
                            if (!eiVert.deleted)
                            {
                                eiVert.UpdatePos();
                                op.MoveSymmetryVertex(this, (Vertex)eiVert.vert);
                            }
                        }
                    }
                }

                if (!isForSnappingAmountCalculation)
                {
                    // Only a real move, not the snapping pass, marks the extrusion as moved, which
                    // OnMouseUp needs to confirm it.
                    op.extruded = true;
                }
            }

            public void SetNewEdgesVisibleAllTime()
            {
            }

            /// <summary>
            /// Sets up shading the first time Update runs: organic objects get every vertex
            /// smoothed with a zero threshold and their polygon smooth flags cleared, others get
            /// threshold-angle smoothing at both ends of each bridge edge still in the component.
            /// </summary>
            private void SetSmoothingGroup()
            {
                if (smoothingSorted)
                {
                    return;
                }
                smoothingSorted = true;
                if ((openEdgeSelectionGroups != null && openEdgeSelectionGroups.Count > 0))
                {
                    // setup for sub division mesh
                    if (component.characterHolder.isOrganicType)
                    {
                        foreach (Vertex v in this.component.ar_Vertexs)
                        {
                            BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(v, 0.0f, false, false);
                        }
                        foreach (Polygon p in this.component.ar_Polys)
                        {
                            p.smoothFlags = 0;
                        }
                        // The menu option decides whether a new organic object is drawn with sharp
                        // edges.
                        if (op.modelDesigner.mainForm.mnuSharpEdgesOnOnNewOrganicObject.Checked)
                        {
                            this.component.characterHolder.renderInSharpEdges = true;
                        }
                    }
                    // setup for patch quad mesh
                    else
                    {
                        foreach (Edge edge in this.component.ar_Edges)
                        {
                            Edge.SetupOldNewFlag(edge);
                        }
                        foreach (OpenEdgeSelectionGroup opGroup in openEdgeSelectionGroups)
                        {
                            if (opGroup.bridgeEdges != null)
                            {
                                foreach (Edge edge in opGroup.bridgeEdges)
                                {
                                    if (Edge.Contains(edge, this.component.ar_Edges))
                                    {
                                        BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(BaseEdge.GetVertA(edge), Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle), true, true);
                                        BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(BaseEdge.GetVertB(edge), Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle), true, true);
                                    }
                                }
                            }
                        }
                    }
                    // The mesh is rebuilt, and subdivided again at its level when it has a
                    // subdivision component, before profile data is computed.
                    this.component.UpdateMesh();
                    if (this.component.subdivisionComponent != null)
                    {
                        Component.SubDivideComponent(component, component.subdivisionLevel);
                    }
                    ((CharacterHolder)component.characterHolder).ComputeProfileData();
                }
            }
            
            /// <summary>
            /// Appends the current position of every base mesh vertex, in array order, for
            /// RestoreVertexOriginalPositions to read back by index.
            /// </summary>
            public void RecordVertexOriginalPositions()
            {
                foreach (Vertex v in component.baseMeshComponent.ar_Vertexs)
                {
                    this.vertexOriginalPositions.Add(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                }
            }

            /// <summary>
            /// Writes the saved positions back by index, so it needs a recording taken over the
            /// same number of vertices, then smooths or deforms the mesh so the rendered result
            /// follows.
            /// </summary>
            public void RestoreVertexOriginalPositions()
            {
                for (int i = 0; i < component.baseMeshComponent.totalNumVertexs; ++i)
                {
                    component.baseMeshComponent.ar_VertexGeometryInfos[i].vPos_XXX = (Vector3)vertexOriginalPositions[i];
                }
                if (component.baseMeshComponent.subdivisionComponent != null)
                {
                    Util.SmoothSubdivisionComponent((Component)component.baseMeshComponent, true);
                    ArrayList arr = component.mostSubDivisionMeshComponent.ConvertVertexArrayToArrayList();
                    ((Component)component.mostSubDivisionMeshComponent).UpdateMeshVerticesPositions(arr);
                    ((Component)component.mostSubDivisionMeshComponent).UpdateNormals(arr);
                    ((Component)component.mostSubDivisionMeshComponent).changeFlags.transformed = true;
                }
                else
                {
                    ((Component)component.baseMeshComponent).UpdateAfterDeforming(component.baseMeshComponent.ConvertVertexArrayToArrayList());
                }
            }

            /// <summary>
            /// A ring vertex tied to a fixed fraction along a bridge edge, so moving the strip
            /// carries the ring along.
            /// </summary>
            private class EdgeInsertVertex
            {
                public BaseVertex vert;
                private float pos;
                private BaseVertex edgeVertA;
                private BaseVertex edgeVertB;
                public EdgeInsertVertex(BaseVertex vert, float pos, BaseVertex edgeVertA, BaseVertex edgeVertB)
                {
                    this.vert = vert;
                    this.pos = pos;
                    this.edgeVertA = edgeVertA;
                    this.edgeVertB = edgeVertB;
                }
                /// <summary>
                /// Linear interpolation between the edge ends; e.g. fraction 0.25 with ends (0,0,0)
                /// and (0,4,0) gives (0,1,0); skipped when any of the three vertices has left its
                /// component.
                /// </summary>
                public void UpdatePos()
                {
                    if (Vertex.ContainedInComponent(this.vert) && Vertex.ContainedInComponent(this.edgeVertA) && Vertex.ContainedInComponent(this.edgeVertB))
                    {
                        this.vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = this.edgeVertA.component.ar_VertexGeometryInfos[this.edgeVertA.vertexIndexInArray].vPos_XXX + this.pos * (this.edgeVertB.component.ar_VertexGeometryInfos[this.edgeVertB.vertexIndexInArray].vPos_XXX - this.edgeVertA.component.ar_VertexGeometryInfos[this.edgeVertA.vertexIndexInArray].vPos_XXX);
                    }
                }
                public bool deleted;
            }
        }

        // -----------------------------------------------------
        // ------------------OpenEdgeSelectionGroup-------------
        // -----------------------------------------------------
        private class OpenEdgeSelectionGroup
        {
            /// <summary>
            /// Set for every group built from a spline, marking it as an extrusion of its own.
            /// </summary>
            public bool seperateExtrusion;
			public bool crossingSymmetryBorder;
			public System.Collections.ArrayList edges;
			public System.Collections.ArrayList normalsH;
			public System.Collections.ArrayList normalsV;
            public System.Collections.ArrayList normals;
			public bool closed;
			public Vector3 geoCenter;
            /// <summary>
            /// Bridge edges of the strip in curve order; CreateSegments subdivides them and
            /// SetSmoothingGroup smooths their ends.
            /// </summary>
            public System.Collections.ArrayList bridgeEdges;
            /// <summary>
            /// Vertices on the curve points; in two-sided mode they move backward by half the
            /// amount.
            /// </summary>
            public System.Collections.ArrayList initialVerts;
            /// <summary>
            /// Copies of the initial vertices in the same order; these are the vertices each move
            /// places.
            /// </summary>
            public System.Collections.ArrayList extrudedVertices;
            public System.Collections.ArrayList extrudedEdges;
            public System.Collections.ArrayList updateVertices = new System.Collections.ArrayList();
            public System.Collections.ArrayList edgeInsertVerts = new System.Collections.ArrayList();
            /// <summary>
            /// Maps each extruded vertex to its local start position; every move adds the full
            /// total to this value, so repeated moves do not accumulate error.
            /// </summary>
            public System.Collections.Hashtable vertex_originalPostion_table = new System.Collections.Hashtable();
            public System.Collections.Hashtable vertex_originalPostionIni_table = new System.Collections.Hashtable();
            /// <summary>
            /// Maps each extruded vertex to the initial vertex on the same curve point, used by the
            /// two-sided move.
            /// </summary>
            public System.Collections.Hashtable tb_vertex_vertexIni = new System.Collections.Hashtable();
        }
    }
}
