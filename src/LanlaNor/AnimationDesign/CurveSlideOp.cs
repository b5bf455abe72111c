/*
 * Sweeps each captured profile spline along a chosen path spline, or around a generated circle
 * when tube style is on, and shows the results as transparent preview meshes that the user can
 * commit. Settings are read live from the curveSlideCtrl panel; a change either rebuilds at once
 * through CreateObject or sets updateInWait so that the next Update rebuilds once. CreateObject
 * disposes the old previews and, for each profile still in the scene, runs CreateCharacter,
 * CreateComponent, CreateComponent_Static and CreateComponentStatic, which sample the curves,
 * build a frame per path sample and emit rings of vertices joined into quads. Begin must run first
 * to fill mainCharacters and the curve combo boxes; AddObjectIntoDesigner hands the previews, and
 * optionally spline objects traced in arSplinePoints, over to the designer. Curve choices are kept
 * by name in the *NameSave fields so they survive every refill of the combo lists.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;

namespace LanlaNor.AnimationDesign 
{
    /// <summary>
    /// The instance holds three kinds of state: the profile splines (mainCharacters), the preview
    /// holders built from them (characters) and the selected path and lookup curves. The static
    /// builders further down take every input as a parameter, so CreateTube can use them without an
    /// instance or any of the panel's controls.
    /// </summary>
    public class CurveSlideOp : BaseModelingOperation 
    {
        /// <summary>
        /// Set by btnE_Click just before the operation is cleared, so that Exit skips
        /// ClearSetupInfo and the next Begin keeps the same profiles, provided mainCharacters still
        /// holds any. Begin and CancelModifier reset it to false.
        /// </summary>
        bool isInExitMode;

        /// <summary>
        /// Path spline resolved from cmbxPathCurve. Unlike the other curves, which are looked up by
        /// name each time, it is stored when the combo selection changes. When tube style is off
        /// and it is null or no longer in meshSplineCharacters, CreateObject builds nothing.
        /// </summary>
        CharacterHolder pathCurveCharacter;
        /// <summary>
        /// Spline highlighted under the cursor while a curve-pick key is held; OnMouseMove sets and
        /// clears it, OnMouseDown reads it to decide which name to select.
        /// </summary>
        CharacterHolder underCurveCharacter;

        /// <summary>
        /// Profile splines captured in Begin. Each entry that is still in meshSplineCharacters
        /// yields one preview mesh, and the current-character selection returns to these when all
        /// curve-edit boxes are cleared.
        /// </summary>
        ArrayList mainCharacters = new ArrayList();
        /// <summary>
        /// Preview CharacterHolders built by CreateObject. They are disposed and rebuilt on every
        /// change, and are handed to the designer, then dropped from this list, by
        /// AddObjectIntoDesigner.
        /// </summary>
        ArrayList characters = new ArrayList();

        /// <summary>
        /// The three align flags are read live from radio buttons. In CreateComponentStatic only
        /// the first one found true, in X, Y, Z order, rotates each ring about its centroid toward
        /// the matching axis of the current view.
        /// </summary>
        bool alignToX { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.rdbX.Checked; } }
        bool alignToY { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.rdbY.Checked; } }
        bool alignToZ { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.rdbZ.Checked; } }

        /// <summary>
        /// Twist in full turns spread along the whole path; CreateComponentStatic multiplies it by
        /// 2π and distributes it over the samples.
        /// </summary>
        float numTwist { get { return (float)modelDesigner.mainForm.vertexModControl.curveSlideCtrl.nudNumTwist.Value; } }
        /// <summary>
        /// Extra starting angle, in full turns, for the circle generated in tube style; 0.25 starts
        /// the circle a quarter turn further round.
        /// </summary>
        float numRotation { get { return            (float)modelDesigner.mainForm.vertexModControl.curveSlideCtrl.nudNumRotation.Value; } }
        /// <summary>
        /// When a lock is true, the scale curve's value for that axis is replaced by 1, so the
        /// profile keeps its size along that axis.
        /// </summary>
        bool ScaleLockedY { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.ScaleLockedY; } }
        bool ScaleLockedZ { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.ScaleLockedZ; } }
        /// <summary>
        /// In tube style the profile spline itself becomes the path, and a circle of TubeRadius
        /// replaces the profile shape; the path combo and the second-profile and interpolate curves
        /// are then ignored.
        /// </summary>
        bool roundTubeStyle { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.RoundTubeStyle; } }
        float TubeRadius { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.TubeRadius; } }
        /// <summary>
        /// Cached references to the panel's combo boxes. Each lists spline names; a selection is
        /// turned into a CharacterHolder by matching the name against meshSplineCharacters whenever
        /// it is needed.
        /// </summary>
        ComboBox cmbxPathCurve;
        ComboBox cmbxRadiusCurve;
        ComboBox cmbxScaleCurve; 
        ComboBox cmbxScaleCurveZ;
        ComboBox cmbxMoveScaleCurve; 
        ComboBox cmbxTwistScaleCurve;

        ComboBox cmbxProfileSecondCurve;

        ComboBox cmbxProfileInterpulateCurve; 

        /// <summary>
        /// For a line-list path, widens the profile at each sharp corner by 1/cos of half the turn
        /// angle so the sweep keeps its width through the bend.
        /// </summary>
        bool ScaleAtLineListCorners { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.ScaleAtLineListCorners; } }
        /// <summary>
        /// When true, AddObjectIntoDesigner also creates a curve object from each entry of
        /// arSplinePoints.
        /// </summary>
        bool generateSplineObject { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.GenerageSpline; } }

        /// <summary>
        /// Reverses the vertex order of every quad built by CreateComponent_Static, turning the
        /// faces the other way.
        /// </summary>
        bool flipPoly { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxFlipPoly.Checked; } }

        /// <summary>
        /// Last names chosen in each combo. SetLookupCurveContents reselects these after it refills
        /// the lists; the reset buttons set the matching field to null so that a refill leaves that
        /// combo empty.
        /// </summary>
        string pathCurveNameSave;
        string radiusCurveNameSave;
        string scaleCurveNameSave;
        string scaleCurveZNameSave;
        string moveScaleCurveNameSave;
        string twistScaleCurveNameSave;
        string profileSecondCurveNameSave;
        string profileInterpulateCurveNameSave;

        /// <summary>
        /// When true, path frames come from the path spline's own orientation matrices rather than
        /// from its sampled direction vectors alone.
        /// </summary>
        bool UsingSplineTangentSpaceMatrix { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.UsingSplineTangentSpaceMatrix; } }
        /// <summary>
        /// When true, the ring-building pass rotates the profile so its local X follows the first
        /// segment of the spline traced in the earlier pass.
        /// </summary>
        bool AutoOrient { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.AutoOrient; } }
        /// <summary>
        /// Guard raised while cbxEditCurve_CheckedChanged moves the current character between
        /// splines; CreateObject and UpdateCurveEditButtonStates return at once while it is true,
        /// so that the resulting OnCharacterChanged calls rebuild nothing.
        /// </summary>
        public bool changingCharacterSelection = false;

        public override bool ItemSelectionOpLocked
        {
            get
            {
                if (modelDesigner.mainForm.Key_R_Down) { return true; }
                if (modelDesigner.mainForm.Key_S_Down) { return true; }
                if (modelDesigner.mainForm.Key_M_Down) { return true; }
                if (modelDesigner.mainForm.Key_T_Down) { return true; }
                if (modelDesigner.mainForm.Key_P_Down) { return true; }
                if (modelDesigner.mainForm.Key_F_Down) { return true; }
                if (modelDesigner.mainForm.Key_I_Down) { return true; }

                return false;
            }
        }

        /// <summary>
        /// Caches the panel's controls and subscribes the handlers. Every handler here reads or
        /// writes instance state, so the operation must outlive the panel's use of these events.
        /// </summary>
        public CurveSlideOp(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxCurveSlide, modelDesigner.mainForm.vertexModControl.curveSlideCtrl)
        {
            helpKeyString = "Topics\\Modeling\\Vertex Section\\Spline Vertex\\Spline Slide.htm";

            gbxSettings = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.gbxMain;

            itemSelectionOpLocked = true;

            hideVertexRender = true;

            cmbxPathCurve = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cmbxPathCurve;
            cmbxRadiusCurve = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cmbxRadiusCurve; 
            cmbxScaleCurve = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cmbxScaleCurve; 
            cmbxScaleCurveZ = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cmbxScaleCurveZ;
            cmbxMoveScaleCurve = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cmbxMoveScaleCurve; 
            cmbxTwistScaleCurve = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cmbxTwistScaleCurve;

            cmbxProfileSecondCurve = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cmbxProfileSecondCurve;

            cmbxProfileInterpulateCurve = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cmbxProfileInterpulateCurve; 

            // These three panel events only flag updateInWait and request a redraw, so a run of
            // value changes costs a single rebuild in the next Update.
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.onLineListCornerScaleOptionChanged += new CurveSlideCtrl.OnLineListCornerScaleOptionChanged(OnLineListCornerScaleOptionChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.onConstraintAxisChanged += new CurveSlideCtrl.OnConstraintAxisChanged(OnConstraintAxisChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.onInputValueChanged += new CurveSlideCtrl.OnInputValueChanged(OnInputValueChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxApplyClick += new CurveSlideCtrl.BtnClick(cbxApply_Click);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.btnEClick += new CurveSlideCtrl.BtnClick(btnE_Click);

            // Combo handlers rebuild only when their combo has focus, so selections set in code,
            // as by SetLookupCurveContents or OnMouseDown, do not trigger a rebuild from here.
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cmbxPathCurve.SelectedIndexChanged += new EventHandler(cmbxPathCurve_SelectedIndexChanged);
            cmbxRadiusCurve.SelectedIndexChanged += new EventHandler(cmbxRadiusCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.btnResetRadiusLookupCurve.Click += new EventHandler(btnResetRadiusLookupCurve_Click);
            cmbxScaleCurve.SelectedIndexChanged += new EventHandler(cmbxScaleCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.btnResetScaleLookupCurve.Click += new EventHandler(btnResetScaleLookupCurve_Click);
            cmbxScaleCurveZ.SelectedIndexChanged += new EventHandler(cmbxScaleCurveZ_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.btnResetScaleLookupCurveZ.Click += new EventHandler(btnResetScaleLookupCurveZ_Click);
            cmbxMoveScaleCurve.SelectedIndexChanged += new EventHandler(cmbxMoveScaleCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.btnResetMoveScaleLookupCurve.Click += new EventHandler(btnResetMoveScaleLookupCurve_Click);
            cmbxTwistScaleCurve.SelectedIndexChanged += new EventHandler(cmbxTwistScaleCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.btnResetTwistScaleLookupCurve.Click += new EventHandler(btnResetTwistScaleLookupCurve_Click);
      
            cmbxProfileSecondCurve.SelectedIndexChanged += new EventHandler(cmbxProfileSecondCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.btnResetSecondProfileCurve.Click += new EventHandler(btnResetProfileSecondLookupCurve_Click);
         
            cmbxProfileInterpulateCurve.SelectedIndexChanged += new EventHandler(cmbxProfileInterpulateCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.btnResetProfileInterpulateCurve.Click += new EventHandler(btnResetProfileInterpulateLookupCurve_Click);

            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxFlipPoly.CheckedChanged += new EventHandler(cbxFlipPoly_CheckedChanged);
            // All eight edit boxes share one handler, which tells them apart by sender and keeps
            // at most one checked.
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged); 
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);

            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.onInitializeTubeRadiusValue += new CurveSlideCtrl.OnInitializeTubeRadiusValue(OnInitializeTubeRadiusValue);
        }

        /// <summary>
        /// Each entry pairs a label with its key after the "&lt;&gt;" marker; the keys match those
        /// tested in OnMouseDown and OnMouseMove, with Ctrl+S choosing the Z scale curve.
        /// </summary>
        public override System.Collections.ArrayList GetOperationCueStrs()
        {
            return new System.Collections.ArrayList() { "Radius curve<>R", "Scale curveY<>S", "Scale curveZ<>S+Ctrl", "Move curve<>M", "Twist curve<>T", "Profile curve<>P", "Second Profile curve<>F", "Profile interpolate curve<>I" };
        }

        /// <summary>
        /// Seeds the tube radius with one hundredth of the current object's ObjectRadius; an object
        /// of radius 50 gives 0.5. Nothing changes when there is no current object.
        /// </summary>
        void OnInitializeTubeRadiusValue()
        {
            if (modelDesigner.CharacterCurrent != null && modelDesigner.CharacterCurrent.CharacterObject != null)
            {
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.nTxtPairRadius.Value = 0.01f*modelDesigner.CharacterCurrent.CharacterObject.ObjectRadius;
            }
        }

        /// <summary>
        /// Deferred rebuild: setting the flag and redrawing lets Update call CreateObject once,
        /// however many options change in between.
        /// </summary>
        void OnLineListCornerScaleOptionChanged()
        {
            updateInWait = true;
            graphicWindow.UpdateAllViews();
        }

        void OnConstraintAxisChanged()
        {
            updateInWait = true;
            graphicWindow.UpdateAllViews();
        }

        void OnInputValueChanged()
        {
            updateInWait = true;
            graphicWindow.UpdateAllViews();
        }


        /// <summary>
        /// Set by the panel's value-change handlers and consumed by Update.
        /// </summary>
        bool updateInWait;

        /// <summary>
        /// The flag is cleared before CreateObject, so a change raised during the rebuild schedules
        /// another rebuild for the next Update instead of being lost.
        /// </summary>
        public override void Update()
        {
            if (updateInWait)
            {
                updateInWait = false;
                CreateObject(true);
            }
            base.Update();
        }

        /// <summary>
        /// Always true while this operation is active.
        /// </summary>
        public override bool ShortCutKeyDisabled { get { return true; } }

        /// <summary>
        /// Returns the first spline, not a mesh, whose name equals the combo's selected text, or
        /// null when nothing is selected or no spline carries that name any more. With duplicate
        /// names the earliest in meshSplineCharacters wins.
        /// </summary>
        CharacterHolder GetCurveCharacter(ComboBox cmbx)
        {
            CharacterHolder ch = null;
            if (cmbx.SelectedIndex != -1)
            {
                string sName = (string)cmbx.Items[cmbx.SelectedIndex];
                foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                {
                    if (!chTmp.isMeshObject && chTmp.name == sName)
                    {
                        ch = chTmp;
                        break;
                    }
                }
            }

            return ch;
        }

        /// <summary>
        /// Brings the eight edit boxes in line with the combos after the current character changes:
        /// a checked box whose combo no longer resolves to a spline is cleared, and an unchecked
        /// box whose spline is now the current character is checked. Each Checked change raises
        /// cbxEditCurve_CheckedChanged.
        /// </summary>
        void UpdateCurveEditButtonStates()
        {
            if (changingCharacterSelection) { return; }

            ComboBox cmbx; CharacterHolder ch; CheckBox cbx;

            cmbx = cmbxRadiusCurve;
            cbx = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius;
            ch = GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) { cbx.Checked = false; }
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) { cbx.Checked = true; }
            }

            cmbx = cmbxScaleCurve;
            cbx = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale;
            ch = GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) { cbx.Checked = false; }
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) { cbx.Checked = true; }
            }

            cmbx = cmbxScaleCurveZ;
            cbx = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ;
            ch = GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) { cbx.Checked = false; }
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) { cbx.Checked = true; }
            }

            cmbx = cmbxMoveScaleCurve;
            cbx = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove;
            ch = GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) { cbx.Checked = false; }
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) { cbx.Checked = true; }
            }

            cmbx = cmbxTwistScaleCurve;
            cbx = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist;
            ch = GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) { cbx.Checked = false; }
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) { cbx.Checked = true; }
            }

            cmbx = cmbxPathCurve;
            cbx = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath;
            ch = GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) { cbx.Checked = false; }
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) { cbx.Checked = true; }
            }

            cmbx = cmbxProfileSecondCurve;
            cbx = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond;
            ch = GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) { cbx.Checked = false; }
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) { cbx.Checked = true; }
            }

            cmbx = cmbxProfileInterpulateCurve;
            cbx = modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate;
            ch = GetCurveCharacter(cmbx);
            if (cbx.Checked)
            {
                if (ch == null) { cbx.Checked = false; }
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) { cbx.Checked = true; }
            }
        }

        /// <summary>
        /// Runs for every edit box. It marks the selection changed and forwards to the shared
        /// sub-operation handler; then, when active and the box became checked, it makes the box's
        /// spline current and sole selected, or unchecks the box if the combo names no spline. When
        /// all eight boxes end up cleared, the selection returns to the profile splines.
        /// </summary>
        void cbxEditCurve_CheckedChanged(object sender, EventArgs e)
        {
            // Monitor locks are re-entrant on one thread, so the nested CheckedChanged events
            // raised below re-enter this block without blocking.
            lock (this)
            {
                changingCharacterSelection = true;

                modelDesigner.changeFlags.selectionChanged = true;
                AnimationDesignForm.cbxSubOperation_CheckedChanged((CheckBox)sender, e);

                if (active)
                {
                    if (((CheckBox)sender).Checked)
                    {
                        ComboBox cmbx = null;
                        // Maps the sender to its combo; an unknown sender leaves cmbx null and
                        // skips this block.
                        if (sender == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius) { cmbx = cmbxRadiusCurve; }
                        else if (sender == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale) { cmbx = cmbxScaleCurve; }
                        else if (sender == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ) { cmbx = cmbxScaleCurveZ; }
                        else if (sender == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove) { cmbx = cmbxMoveScaleCurve; }
                        else if (sender == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist) { cmbx = cmbxTwistScaleCurve; }
                        else if (sender == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath) { cmbx = cmbxPathCurve; }
                        else if (sender == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond) { cmbx = cmbxProfileSecondCurve; }
                        else if (sender == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate) { cmbx = cmbxProfileInterpulateCurve; }

                        if (cmbx != null)
                        {
                            CharacterHolder ch = GetCurveCharacter(cmbx);
                            // Unchecking here raises this handler again for the same box with
                            // Checked false, which then only runs the restore block below.
                            if (ch == null) { ((CheckBox)sender).Checked = false; }
                            else
                            {
                                if (modelDesigner.CharacterCurrent != ch)
                                {
                                    modelDesigner.CharacterCurrent = ch;
                                }

                                // Only the edited spline stays selected, so the editors act on it
                                // alone.
                                foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                                {
                                    if (chTmp != ch)
                                    {
                                        chTmp.Selected = false;
                                    }
                                }
                                // Unchecks the other seven boxes; each change that actually clears
                                // a box raises this handler again.
                                cbxEditCurve_CheckedChanged((CheckBox)sender);
                            }
                        }
                    }

                    // No curve is being edited any more: non-profile splines are deselected, the
                    // current character is moved to the first profile still in the scene if it is
                    // not already a profile, and every other profile is reselected.
                    if (!modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius.Checked&&
                        !modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale.Checked &&
                        !modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ.Checked &&
                        !modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove.Checked &&
                        !modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist.Checked &&
                        !modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath.Checked &&
                        !modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond.Checked &&
                        !modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate.Checked)
                    {
                        foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                        {
                            if (!mainCharacters.Contains(chTmp))
                            {
                                chTmp.Selected = false;
                            }
                        }

                        if (!mainCharacters.Contains(modelDesigner.characterCurrent))
                        {
                            foreach (CharacterHolder chTmp in mainCharacters)
                            {
                                if (modelDesigner.meshSplineCharacters.Contains(chTmp))
                                {
                                    modelDesigner.CharacterCurrent = chTmp;
                                    break;
                                }
                            }
                        }

                        foreach (CharacterHolder chTmp in mainCharacters)
                        {
                            if (chTmp != modelDesigner.characterCurrent)
                            {
                                chTmp.Selected = true;
                            }
                        }
                    }
                }

                changingCharacterSelection = false;
            }
        }

        /// <summary>
        /// Enforces one edit box at a time: the named box is left alone and the other seven are
        /// cleared. WinForms raises CheckedChanged only for boxes whose value actually changes.
        /// </summary>
        void cbxEditCurve_CheckedChanged(CheckBox checkBox)
        {
            if (checkBox == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius)
            {
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate.Checked = false;
                return;
            }

            if (checkBox == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale)
            {
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate.Checked = false;
                return;
            }

            if (checkBox == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ)
            {
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate.Checked = false;
                return;
            }

            if (checkBox == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove)
            {
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate.Checked = false;
                return;
            }

            if (checkBox == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist)
            {
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate.Checked = false;
                return;
            }

            if (checkBox == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath)
            {
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate.Checked = false;
                return;
            }

            if (checkBox == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond)
            {
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate.Checked = false;
                return;
            }

            if (checkBox == modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate)
            {
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond.Checked = false;
                return;
            }
        }

        /// <summary>
        /// Winding only affects polygon vertex order, but the mesh is rebuilt in full to apply it.
        /// </summary>
        void cbxFlipPoly_CheckedChanged(object sender, EventArgs e)
        {
            CreateObject(true);
        }

        /// <summary>
        /// Unlike the other combo handlers, this one updates pathCurveCharacter even when the
        /// selection is set in code, so SetLookupCurveContents and OnMouseDown both move the path.
        /// It rebuilds and saves names only for a user change.
        /// </summary>
        void cmbxPathCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxPathCurve.SelectedIndex != -1)
            {
                pathCurveCharacter = null;
                string sName = (string)cmbxPathCurve.Items[cmbxPathCurve.SelectedIndex];
                foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                {
                    if (!chTmp.isMeshObject && chTmp.name == sName)
                    {
                        pathCurveCharacter = chTmp;
                        break;
                    }
                }

                // ContainsFocus is true only when the user is working the combo itself.
                bool bContainsFocus = ((Control)sender).ContainsFocus;

                if (bContainsFocus)
                {
                    CreateObject(true); SaveCurveNames();
                }
            }
        }

        /// <summary>
        /// The radius curve is looked up by name when needed, so there is nothing to store; a user
        /// change rebuilds and then records the new name.
        /// </summary>
        void cmbxRadiusCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxRadiusCurve.SelectedIndex != -1)
            {
                bool bContainsFocus = ((Control)sender).ContainsFocus;

                if (bContainsFocus)
                {
                    CreateObject(true); SaveCurveNames();
                }
            }
        }

        /// <summary>
        /// Clearing SelectedIndex raises SelectedIndexChanged, which ignores -1. SaveCurveNames
        /// runs first to keep the other combos' choices, since it skips combos with no selection,
        /// and only then is this combo's saved name dropped so a later refill leaves it empty.
        /// </summary>
        void btnResetRadiusLookupCurve_Click(object sender, EventArgs e)
        {
            if (cmbxRadiusCurve.SelectedIndex != -1)
            {
                cmbxRadiusCurve.SelectedIndex = -1;
                cmbxRadiusCurve.Text = string.Empty;
                SaveCurveNames();
                radiusCurveNameSave = null;
                CreateObject(true);
            }
        }

        /// <summary>
        /// Same pattern as the radius combo, for the Y scale curve.
        /// </summary>
        void cmbxScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxScaleCurve.SelectedIndex != -1)
            {
                bool bContainsFocus = ((Control)sender).ContainsFocus;

                if (bContainsFocus)
                {
                    CreateObject(true); SaveCurveNames();
                }
            }
        }

        /// <summary>
        /// Same reset order as the radius reset: save the others, then forget this name, then
        /// rebuild without the curve.
        /// </summary>
        void btnResetScaleLookupCurve_Click(object sender, EventArgs e)
        {
            if (cmbxScaleCurve.SelectedIndex != -1)
            {
                cmbxScaleCurve.SelectedIndex = -1;
                cmbxScaleCurve.Text = string.Empty;
                SaveCurveNames();
                scaleCurveNameSave = null;
                CreateObject(true);
            }
        }

        /// <summary>
        /// Same pattern for the Z scale curve; CreateComponent falls back to the Y curve when this
        /// one is empty and the reverse.
        /// </summary>
        void cmbxScaleCurveZ_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxScaleCurveZ.SelectedIndex != -1)
            {
                bool bContainsFocus = ((Control)sender).ContainsFocus;

                if (bContainsFocus)
                {
                    CreateObject(true); SaveCurveNames();
                }
            }
        }

        /// <summary>
        /// Resets the Z scale curve; the rebuild then uses the Y scale curve for Z as well if one
        /// is set.
        /// </summary>
        void btnResetScaleLookupCurveZ_Click(object sender, EventArgs e)
        {
            if (cmbxScaleCurveZ.SelectedIndex != -1)
            {
                cmbxScaleCurveZ.SelectedIndex = -1;
                cmbxScaleCurveZ.Text = string.Empty;
                SaveCurveNames();
                scaleCurveZNameSave = null;
                CreateObject(true);
            }
        }


        /// <summary>
        /// Same pattern for the move curve, which is passed on as the move-scale lookup.
        /// </summary>
        void cmbxMoveScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxMoveScaleCurve.SelectedIndex != -1)
            {
                bool bContainsFocus = ((Control)sender).ContainsFocus;

                if (bContainsFocus)
                {
                    CreateObject(true); SaveCurveNames();
                }
            }
        }

  

        /// <summary>
        /// Resets the move curve with the same save-then-forget order.
        /// </summary>
        void btnResetMoveScaleLookupCurve_Click(object sender, EventArgs e)
        {
            if (cmbxMoveScaleCurve.SelectedIndex != -1)
            {
                cmbxMoveScaleCurve.SelectedIndex = -1;
                cmbxMoveScaleCurve.Text = string.Empty;
                SaveCurveNames();
                moveScaleCurveNameSave = null;
                CreateObject(true);
            }
        }

        /// <summary>
        /// Same pattern for the twist-scale curve, which weights each twist step along the path.
        /// </summary>
        void cmbxTwistScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxTwistScaleCurve.SelectedIndex != -1)
            {
                bool bContainsFocus = ((Control)sender).ContainsFocus;

                if (bContainsFocus)
                {
                    CreateObject(true);
                    SaveCurveNames();
                }
            }
        }


        /// <summary>
        /// Resets the twist-scale curve; twist then advances at an even rate.
        /// </summary>
        void btnResetTwistScaleLookupCurve_Click(object sender, EventArgs e)
        {
            if (cmbxTwistScaleCurve.SelectedIndex != -1)
            {
                cmbxTwistScaleCurve.SelectedIndex = -1;
                cmbxTwistScaleCurve.Text = string.Empty;
                SaveCurveNames();
                twistScaleCurveNameSave = null;
                CreateObject(true);
            }
        }

        /// <summary>
        /// Same pattern for the second profile, which is blended with the main profile along the
        /// path.
        /// </summary>
        void cmbxProfileSecondCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxProfileSecondCurve.SelectedIndex != -1)
            {
                bool bContainsFocus = ((Control)sender).ContainsFocus;

                if (bContainsFocus)
                {
                    CreateObject(true);
                    SaveCurveNames();
                }
            }
        }

        /// <summary>
        /// Resets the second profile, after which rings use the main profile only.
        /// </summary>
        void btnResetProfileSecondLookupCurve_Click(object sender, EventArgs e)
        {
            if (cmbxProfileSecondCurve.SelectedIndex != -1)
            {
                cmbxProfileSecondCurve.SelectedIndex = -1;
                cmbxProfileSecondCurve.Text = string.Empty;
                SaveCurveNames();
                profileSecondCurveNameSave = null;
                CreateObject(true);
            }
        }

        /// <summary>
        /// Same pattern for the curve that sets the blend weight between the two profiles along the
        /// path.
        /// </summary>
        void cmbxProfileInterpulateCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxProfileInterpulateCurve.SelectedIndex != -1)
            {
                bool bContainsFocus = ((Control)sender).ContainsFocus;

                if (bContainsFocus)
                {
                    CreateObject(true);
                    SaveCurveNames();
                }
            }
        }

        /// <summary>
        /// Resets the blend curve; the path itself is then sampled as a line list again if it is
        /// one.
        /// </summary>
        void btnResetProfileInterpulateLookupCurve_Click(object sender, EventArgs e)
        {
            if (cmbxProfileInterpulateCurve.SelectedIndex != -1)
            {
                cmbxProfileInterpulateCurve.SelectedIndex = -1;
                cmbxProfileInterpulateCurve.Text = string.Empty;
                SaveCurveNames();
                profileInterpulateCurveNameSave = null;
                CreateObject(true);
            }
        }

  
        /// <summary>
        /// Activates the panel, caps the segment-pair controls at 100, purges profiles that left
        /// the scene and, on a fresh start or when none remain, captures the selected splines with
        /// more than one point as profiles. It then refills the combos without saving first, so the
        /// names saved in an earlier session are reselected, and builds the preview.
        /// </summary>
        public override void Begin()
        {
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.OnActivate();

            // Caps each pair value at 100: 250 becomes 100, 40 stays 40.
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.nudCtrlPairSegsA.SetValue(Math.Min(100f, modelDesigner.mainForm.vertexModControl.curveSlideCtrl.nudCtrlPairSegsA.GetValue()));
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.nudCtrlPairSegsB.SetValue(Math.Min(100f, modelDesigner.mainForm.vertexModControl.curveSlideCtrl.nudCtrlPairSegsB.GetValue()));

            ArrayList removeArray = new ArrayList();
            foreach (CharacterHolder chTmp in mainCharacters)
            {
                if (!modelDesigner.meshSplineCharacters.Contains(chTmp))
                {
                    removeArray.Add(chTmp);
                }
            }
            foreach (CharacterHolder chTmp in removeArray)
            {
                mainCharacters.Remove(chTmp);
            }


           

            // In exit mode with profiles left over, the earlier profile set is reused as is.
            if (!isInExitMode || mainCharacters.Count == 0)
            {

                // Profiles are captured only when the current character is a spline; otherwise
                // mainCharacters stays empty and CreateObject builds nothing.
                if (modelDesigner.characterCurrent != null && !modelDesigner.characterCurrent.isMeshObject)
                {
                    foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                    {
                        if (!chTmp.isMeshObject && chTmp.Selected && ((Curve)((CurveCharacter)(chTmp.character)).curves[0]).points.Count > 1)
                        {
                            mainCharacters.Add(chTmp);
                        }
                    }
                }
            }
            isInExitMode = false;
            SetLookupCurveContents(false);
            CreateObject(true);

            base.Begin();
        }

        /// <summary>
        /// Saves the combo choices, clears the guard and removes curve highlights from the path,
        /// the hovered spline and every unselected spline. The full setup is cleared only when the
        /// exit was not started by btnE_Click.
        /// </summary>
        override public void Exit()
        {
            SaveCurveNames();

            changingCharacterSelection = false;

            if (pathCurveCharacter != null) { CurveCharacter.SetCurveHighlightStatus((CurveCharacter)pathCurveCharacter.CharacterObject, 0, false); }
           
            if (underCurveCharacter != null) { CurveCharacter.SetCurveHighlightStatus((CurveCharacter)underCurveCharacter.CharacterObject, 0, false); }
            foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
            {
                if (!chTmp.Selected && !chTmp.isMeshObject) { CurveCharacter.SetCurveHighlightStatus((CurveCharacter)chTmp.CharacterObject, 0, false); }
            }

            if (!isInExitMode)
            {
                ClearSetupInfo();
            }

            base.Exit();
        }


        /// <summary>
        /// Resets everything tied to the current session: edit boxes, previews, traced splines,
        /// combo lists and curve references. Previews already in meshSplineCharacters belong to the
        /// scene and are not disposed. Before the profile list is cleared, the current character is
        /// moved to a surviving profile when it is not one. The saved names are kept for the next
        /// Begin.
        /// </summary>
        public void ClearSetupInfo()
        {
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditRadius.Checked = false;
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScale.Checked = false;
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditScaleZ.Checked = false;
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditMove.Checked = false;
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditTwist.Checked = false;
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxEditPath.Checked = false;
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileSecond.Checked = false;
            modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxExitProfileInterpulate.Checked = false;

            foreach (CharacterHolder ch in characters)
            {
                if (ch != null)
                {
                    if (!modelDesigner.meshSplineCharacters.Contains(ch))
                    {
                        ch.Dispose();
                    }
                }
            }

            characters.Clear();

            arSplineClosed.Clear();
            arSplinePoints.Clear();

            cmbxPathCurve.Items.Clear();
            cmbxRadiusCurve.Items.Clear(); 
            cmbxScaleCurve.Items.Clear(); 
            cmbxScaleCurveZ.Items.Clear(); 
            cmbxMoveScaleCurve.Items.Clear();
            cmbxTwistScaleCurve.Items.Clear();

            cmbxProfileSecondCurve.Items.Clear();

            cmbxProfileInterpulateCurve.Items.Clear(); 

            pathCurveCharacter = null; underCurveCharacter = null;

            if (mainCharacters.Count > 0)
            {
                if (!mainCharacters.Contains(modelDesigner.characterCurrent))
                {
                    foreach (CharacterHolder chTmp in mainCharacters)
                    {
                        if (modelDesigner.meshSplineCharacters.Contains(chTmp))
                        {
                            modelDesigner.CharacterCurrent = chTmp;
                            break;
                        }
                    }
                }

                mainCharacters.Clear();
            }
        }

        /// <summary>
        /// Draws each preview's components, then their edges with lighting off, no texture and the
        /// selection material, restoring the lighting state after each component. Nothing is drawn
        /// while the hide-unselected key and its mouse button are both held.
        /// </summary>
        public override void Render()
        {
            if (!(modelDesigner.graphicWindow.hideUnselectedCharacterOp.KeyDowned() && modelDesigner.graphicWindow.hideUnselectedCharacterOp.MouseButtonMatched(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton)))
            {
                foreach (CharacterHolder ch in characters)
                {
                    foreach (Component component in ch.components)
                    {
                        component.Render();

                        Device device = modelDesigner.graphicWindow.device;

                        bool lightingEnable = (device.GetRenderState(RenderState.Lighting) != 0) ? true : false;
                        device.SetRenderState(RenderState.Lighting, false);

                        device.VertexFormat = CustomVertex.PositionColored.Format;
                        device.SetTexture(0, null);
                        device.Material = Component.polygonSelectionMaterial;
                        // The flag is raised only around RenderEdges and lowered straight after.
                        Component.DeviceDrawEdgeNotInitilized = true;
                        component.RenderEdges();
                        Component.DeviceDrawEdgeNotInitilized = false;

                        device.SetRenderState(RenderState.Lighting, lightingEnable);
                    }
                }
            }

            base.Render();
        }

        public override void RenderTwo()
        {
            base.RenderTwo();
        }

        /// <summary>
        /// Captures the device's lighting, specular, fog, cull, fill and stage-0 texture states
        /// into the Character statics, draws every preview with alpha blending and without solid
        /// materials, then writes the captured states back and leaves alpha blending off.
        /// </summary>
        public override void RenderMesh()
        {
            if (!(modelDesigner.graphicWindow.hideUnselectedCharacterOp.KeyDowned() && modelDesigner.graphicWindow.hideUnselectedCharacterOp.MouseButtonMatched(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton)))
            {
                if (characters.Count > 0)
                {

                    bool lightingEnable = (graphicWindow.device.GetRenderState(RenderState.Lighting) != 0) ? true : false;
                    Character.DeviceLightingEnanbled = lightingEnable;

                    Character.DeviceSpecularEnable = (graphicWindow.device.GetRenderState(RenderState.SpecularEnable) == 0.0f) ? false : true;

                    bool fogEnable = (graphicWindow.device.GetRenderState(RenderState.FogEnable) != 0) ? true : false;
                    Cull cull = (Cull)graphicWindow.device.GetRenderState(RenderState.CullMode);
                    Character.DeviceCull = cull;

                    FillMode fillmode = (FillMode)graphicWindow.device.GetRenderState(RenderState.FillMode);
                    Character.DeviceFillMode = fillmode;

                    Character.DeviceColorArgument1 = (TextureArgument)graphicWindow.device.GetTextureStageState(0, TextureStage.ColorArgument1);
                    Character.DeviceColorArgument2 = (TextureArgument)graphicWindow.device.GetTextureStageState(0, TextureStage.ColorArgument2);
                    Character.DeviceColorOperation = (TextureOperation)graphicWindow.device.GetTextureStageState(0, TextureStage.ColorOperation);
                    Character.DeviceAlphaArgument1 = (TextureArgument)graphicWindow.device.GetTextureStageState(0, TextureStage.AlphaArgument1);
                    Character.DeviceAlphaArgument2 = (TextureArgument)graphicWindow.device.GetTextureStageState(0, TextureStage.AlphaArgument2);
                    Character.DeviceAlphaOperation = (TextureOperation)graphicWindow.device.GetTextureStageState(0, TextureStage.AlphaOperation);

                    // Standard source-alpha blend: the result is src × alpha + dest × (1 − alpha).
                    graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, true);
                    graphicWindow.device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
                    graphicWindow.device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);

                    foreach (CharacterHolder ch in characters)
                    {
                        ch.CharacterObject.renderSolidMaterials = false;
                        ch.CharacterObject.Render();
                    }

                    graphicWindow.device.SetRenderState(RenderState.Lighting, lightingEnable);
                    graphicWindow.device.SetRenderState(RenderState.FogEnable, fogEnable);
                    graphicWindow.device.SetRenderState(RenderState.CullMode, cull);
                    graphicWindow.device.SetRenderState(RenderState.FillMode, fillmode);
                    graphicWindow.device.SetRenderState(RenderState.SpecularEnable, Character.DeviceSpecularEnable);
                    graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, false);

                    graphicWindow.device.SetTextureStageState(0, TextureStage.ColorArgument1, Character.DeviceColorArgument1);
                    graphicWindow.device.SetTextureStageState(0, TextureStage.ColorArgument2, Character.DeviceColorArgument2);
                    graphicWindow.device.SetTextureStageState(0, TextureStage.ColorOperation, Character.DeviceColorOperation);
                    graphicWindow.device.SetTextureStageState(0, TextureStage.AlphaArgument1, Character.DeviceAlphaArgument1);
                    graphicWindow.device.SetTextureStageState(0, TextureStage.AlphaArgument2, Character.DeviceAlphaArgument2);
                    graphicWindow.device.SetTextureStageState(0, TextureStage.AlphaOperation, Character.DeviceAlphaOperation);

                    graphicWindow.RefreshLightEnable();
                }
            }

            base.RenderMesh();
        }

        /// <summary>
        /// The spline set may have changed with the character, so the combo lists are rebuilt,
        /// keeping current choices by name, before the edit boxes are synced.
        /// </summary>
        public override void OnCharacterChanged()
        {
            SetLookupCurveContents(true);

            UpdateCurveEditButtonStates();

            base.OnCharacterChanged();
        }

        /// <summary>
        /// Flags every preview so its edges are redrawn with the new colour.
        /// </summary>
        public override void OnEdgeColorChanged()
        {
            foreach (CharacterHolder ch in characters)
            {
                ch.selectionChanged = true;
            }

            base.OnEdgeColorChanged();
        }

        /// <summary>
        /// Rebuilds the preview when any modified spline is a profile, the path (only outside tube
        /// style, where the path is used), or one of the six lookup curves. The lookups are
        /// resolved once before the loop, and a null list does nothing.
        /// </summary>
        public override void OnCurveModified(ArrayList curveCharacters)
        {
            if (curveCharacters != null)
            {
                CharacterHolder originPathCurveCharacter = pathCurveCharacter;
                CharacterHolder originRadiusCurveCharacter = LookupRadiusCharacter;

                CharacterHolder originScaleCurveCharacter = LookupScaleCharacter;
                CharacterHolder originScaleCurveCharacterZ = LookupScaleZCharacter;
                CharacterHolder originMoveScaleCurveCharacter = LookupMoveScaleCharacter;
                CharacterHolder originTwistScaleCurveCharacter = LookupTwistScaleCharacter;

                CharacterHolder originProfileSecondCurveCharacter = ProfileSecondCharacter;
                CharacterHolder originProfileInterpolateCurveCharacter = ProfileInterpulateCharacter;

                bool processedCurveModified = false;

                foreach (CharacterHolder ch in curveCharacters)
                {
                    if (ch != null)
                    {
                        if (mainCharacters.Contains(ch) || (ch == originPathCurveCharacter && !roundTubeStyle) || ch == originRadiusCurveCharacter || ch == originScaleCurveCharacter || ch == originScaleCurveCharacterZ || ch == originMoveScaleCurveCharacter || ch == originTwistScaleCurveCharacter || ch == originProfileSecondCurveCharacter || ch == originProfileInterpolateCurveCharacter)
                        {
                            processedCurveModified = true;
                            break;
                        }
                    }
                }


                if (processedCurveModified)
                {
                    CreateObject(true);
                }
            }

            base.OnCurveModified(curveCharacters);
        }

        /// <summary>
        /// Deselects every selected control point of the current spline's first curve; returns true
        /// only when at least one was selected, and false for a mesh or no current character.
        /// </summary>
        public override bool ClearHoldingData()
        {
            if (modelDesigner.characterCurrent != null && !modelDesigner.characterCurrent.isMeshObject)
            {
                Curve curve = (Curve)((CurveCharacter)(modelDesigner.characterCurrent.CharacterObject)).curves[0];
                bool wasSelected = false;
                foreach (CubicPoint pt in curve.points)
                {
                    if (pt.selected)
                    {
                        pt.selected = false;
                        wasSelected = true;
                    }
                }

                if (wasSelected)
                {
                    modelDesigner.changeFlags.selectionChanged = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Enter or Return commits the previews unless the panel's tab control has focus.
        /// </summary>
        public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
            {
                if (!TabControlFocused)
                {
                    cbxApply_Click(null, null);

                    modelDesigner.changeFlags.selectionChanged = true;
                }
            }

            base.OnAppFormKeyDown(sender, e);
        }

        public override bool TabControlFocused { get { return modelDesigner.mainForm.vertexModControl.curveSlideCtrl.TabControlFocused; } }


        public override void OnAppFormKeyUp(object sender, KeyEventArgs e)
        {
            base.OnAppFormKeyUp(sender, e);
        }

        /// <summary>
        /// Reports the clear action as disabled while R, S, M, T or P is held; otherwise the base
        /// class decides.
        /// </summary>
        public override bool ItemClearActionDisabled
        {
            get
            {
                if (modelDesigner.mainForm.Key_R_Down || modelDesigner.mainForm.Key_S_Down || modelDesigner.mainForm.Key_M_Down || modelDesigner.mainForm.Key_T_Down || modelDesigner.mainForm.Key_P_Down) { return true; }
                return base.ItemClearActionDisabled;
            }
        }

        override public bool ShowSplineVertex { get { return true; } }
        override public bool SplineVertexHighlightBlocked { get { return false; } }
        override public bool IsInSplineVertexMode { get { return true; } }

        /// <summary>
        /// Mouse presses reach the base class only while a curve-pick key is held, so without one
        /// the press is consumed here. A left click over a highlighted spline selects its name in
        /// the combo chosen by key, checked in the order Ctrl+S, R, S, M, T, P, F, I, so Ctrl+S
        /// picks the Z scale curve before plain S. Names missing from that combo, such as a closed
        /// spline for the radius list, are ignored.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (modelDesigner.mainForm.Key_R_Down || modelDesigner.mainForm.Key_S_Down || modelDesigner.mainForm.Key_M_Down || modelDesigner.mainForm.Key_T_Down || modelDesigner.mainForm.Key_P_Down || modelDesigner.mainForm.Key_F_Down || modelDesigner.mainForm.Key_I_Down || (modelDesigner.mainForm.Key_Ctrl_Down && modelDesigner.mainForm.Key_S_Down))
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (underCurveCharacter != null)
                    {

                        if (modelDesigner.mainForm.Key_Ctrl_Down && modelDesigner.mainForm.Key_S_Down)
                        {
                            for (int iIndex = 0; iIndex < cmbxScaleCurveZ.Items.Count; iIndex++)
                            {
                                // Reselecting the chosen name does nothing; a new name is selected
                                // and, since the combo lacks focus and its handler does not
                                // rebuild, the rebuild and save happen here.
                                if ((string)cmbxScaleCurveZ.Items[iIndex] == underCurveCharacter.name)
                                {
                                    if (cmbxScaleCurveZ.SelectedIndex == iIndex)
                                    {
                                        break;
                                    }

                                    cmbxScaleCurveZ.SelectedIndex = iIndex;
                                    CreateObject(true);
                                    SaveCurveNames();

                                    break;
                                }
                            }
                        }
                        else if (modelDesigner.mainForm.Key_R_Down)
                        {
                            for (int iIndex = 0; iIndex < cmbxRadiusCurve.Items.Count; iIndex++)
                            {
                                if ((string)cmbxRadiusCurve.Items[iIndex] == underCurveCharacter.name)
                                {
                                    if (cmbxRadiusCurve.SelectedIndex == iIndex)
                                    {
                                        break;
                                    }

                                    cmbxRadiusCurve.SelectedIndex = iIndex;
                                    CreateObject(true);
                                    SaveCurveNames();

                                    break;
                                }
                            }
                        }
                        else if (modelDesigner.mainForm.Key_S_Down)
                        {
                            for (int iIndex = 0; iIndex < cmbxScaleCurve.Items.Count; iIndex++)
                            {
                                if ((string)cmbxScaleCurve.Items[iIndex] == underCurveCharacter.name)
                                {
                                    if (cmbxScaleCurve.SelectedIndex == iIndex)
                                    {
                                        break;
                                    }

                                    cmbxScaleCurve.SelectedIndex = iIndex;
                                    CreateObject(true);
                                    SaveCurveNames();

                                    break;
                                }
                            }
                        }
                        else if (modelDesigner.mainForm.Key_M_Down)
                        {
                            for (int iIndex = 0; iIndex < cmbxMoveScaleCurve.Items.Count; iIndex++)
                            {
                                if ((string)cmbxMoveScaleCurve.Items[iIndex] == underCurveCharacter.name)
                                {
                                    if (cmbxMoveScaleCurve.SelectedIndex == iIndex)
                                    {
                                        break;
                                    }

                                    cmbxMoveScaleCurve.SelectedIndex = iIndex;
                                    CreateObject(true);
                                    SaveCurveNames();

                                    break;
                                }
                            }
                        }
                        else if (modelDesigner.mainForm.Key_T_Down)
                        {
                            for (int iIndex = 0; iIndex < cmbxTwistScaleCurve.Items.Count; iIndex++)
                            {
                                if ((string)cmbxTwistScaleCurve.Items[iIndex] == underCurveCharacter.name)
                                {
                                    if (cmbxTwistScaleCurve.SelectedIndex == iIndex)
                                    {
                                        break;
                                    }

                                    cmbxTwistScaleCurve.SelectedIndex = iIndex;
                                    CreateObject(true);  
                                    SaveCurveNames();

                                    break;
                                }
                            }
                        }
                        else if (modelDesigner.mainForm.Key_P_Down)
                        {
                            for (int iIndex = 0; iIndex < cmbxPathCurve.Items.Count; iIndex++)
                            {
                                if ((string)cmbxPathCurve.Items[iIndex] == underCurveCharacter.name)
                                {
                                    if (cmbxPathCurve.SelectedIndex == iIndex)
                                    {
                                        break;
                                    }

                                    // Setting the index raises the path handler synchronously, so
                                    // pathCurveCharacter is already updated when CreateObject runs
                                    // on the next line.
                                    cmbxPathCurve.SelectedIndex = iIndex;
                                    CreateObject(true);  
                                    SaveCurveNames();

                                    break;
                                }
                            }
                        }
                        else if (modelDesigner.mainForm.Key_F_Down)
                        {
                            for (int iIndex = 0; iIndex < cmbxProfileSecondCurve.Items.Count; iIndex++)
                            {
                                if ((string)cmbxProfileSecondCurve.Items[iIndex] == underCurveCharacter.name)
                                {
                                    if (cmbxProfileSecondCurve.SelectedIndex == iIndex)
                                    {
                                        break;
                                    }

                                    cmbxProfileSecondCurve.SelectedIndex = iIndex;
                                    CreateObject(true);
                                    SaveCurveNames();

                                    break;
                                }
                            }
                        }
                        else if (modelDesigner.mainForm.Key_I_Down)
                        {
                            for (int iIndex = 0; iIndex < cmbxProfileInterpulateCurve.Items.Count; iIndex++)
                            {
                                if ((string)cmbxProfileInterpulateCurve.Items[iIndex] == underCurveCharacter.name)
                                {
                                    if (cmbxProfileInterpulateCurve.SelectedIndex == iIndex)
                                    {
                                        break;
                                    }

                                    cmbxProfileInterpulateCurve.SelectedIndex = iIndex;
                                    CreateObject(true);
                                    SaveCurveNames();

                                    break;
                                }
                            }
                        }
                    }
                }

                base.OnMouseDown(sender, e);
            }
        }

        /// <summary>
        /// With no button pressed, drops the previous highlight and, while a curve-pick key is
        /// held, highlights the first visible non-profile spline that FindMouseOverPosition reports
        /// under the cursor. Profiles are skipped so they cannot be picked as their own lookup
        /// curves.
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                if (underCurveCharacter != null)
                {
                    CurveCharacter.SetCurveHighlightStatus((CurveCharacter)underCurveCharacter.CharacterObject, 0, false);
                }

                underCurveCharacter = null;

                if (modelDesigner.mainForm.Key_R_Down || modelDesigner.mainForm.Key_S_Down || modelDesigner.mainForm.Key_M_Down || modelDesigner.mainForm.Key_T_Down || modelDesigner.mainForm.Key_P_Down || modelDesigner.mainForm.Key_F_Down || modelDesigner.mainForm.Key_I_Down || (modelDesigner.mainForm.Key_Ctrl_Down && modelDesigner.mainForm.Key_S_Down))
                {
                    foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                    {
                        if (!ch.isMeshObject)
                        {
                            if (mainCharacters.Contains(ch)) { continue; }

                            CurveCharacter cch = (CurveCharacter)ch.CharacterObject;

                            float mouseOverPos;
                            if (cch.curveVisible && CurveCharacter.FindMouseOverPosition(cch, 0, new Point(e.X, e.Y), out mouseOverPos))
                            {
                                underCurveCharacter = ch;
                                CurveCharacter.SetCurveHighlightStatus(cch, 0, true);
                                break;
                            }
                        }
                    }
                }
            }

            base.OnMouseMove(sender, e);
        }

        /// <summary>
        /// Stores the selected name of each combo that has both items and a selection; combos
        /// without one keep their earlier saved name. Does nothing while the operation is inactive.
        /// </summary>
        void SaveCurveNames()
        {
            if (active)
            {
                if (cmbxPathCurve.Items.Count > 0 && cmbxPathCurve.SelectedIndex > -1) { pathCurveNameSave = (string)cmbxPathCurve.Items[cmbxPathCurve.SelectedIndex]; }
                if (cmbxRadiusCurve.Items.Count > 0 && cmbxRadiusCurve.SelectedIndex > -1) { radiusCurveNameSave = (string)cmbxRadiusCurve.Items[cmbxRadiusCurve.SelectedIndex]; }
                if (cmbxScaleCurve.Items.Count > 0 && cmbxScaleCurve.SelectedIndex > -1) { scaleCurveNameSave = (string)cmbxScaleCurve.Items[cmbxScaleCurve.SelectedIndex]; }
                if (cmbxScaleCurveZ.Items.Count > 0 && cmbxScaleCurveZ.SelectedIndex > -1) { scaleCurveZNameSave = (string)cmbxScaleCurveZ.Items[cmbxScaleCurveZ.SelectedIndex]; }
                if (cmbxMoveScaleCurve.Items.Count > 0 && cmbxMoveScaleCurve.SelectedIndex > -1) { moveScaleCurveNameSave = (string)cmbxMoveScaleCurve.Items[cmbxMoveScaleCurve.SelectedIndex]; }
                if (cmbxTwistScaleCurve.Items.Count > 0 && cmbxTwistScaleCurve.SelectedIndex > -1) { twistScaleCurveNameSave = (string)cmbxTwistScaleCurve.Items[cmbxTwistScaleCurve.SelectedIndex]; }
                if (cmbxProfileSecondCurve.Items.Count>0 && cmbxProfileSecondCurve.SelectedIndex > -1) { profileSecondCurveNameSave = (string)cmbxProfileSecondCurve.Items[cmbxProfileSecondCurve.SelectedIndex]; }
                if (cmbxProfileInterpulateCurve.Items.Count>0 && cmbxProfileInterpulateCurve.SelectedIndex > -1) { profileInterpulateCurveNameSave = (string)cmbxProfileInterpulateCurve.Items[cmbxProfileInterpulateCurve.SelectedIndex]; }
            }
        }

        /// <summary>
        /// Rebuilds every combo list from the scene and reselects saved names. List A holds visible
        /// splines without break points whose first curve has more than one point; list B is the
        /// open ones among them. Path and second profile take list A; the radius, scale, move,
        /// twist and blend combos take only open splines. Each list is sorted, so "b", "a" becomes
        /// "a", "b".
        /// </summary>
        void SetLookupCurveContents(bool saveCurveNamesFirst)
        {
            // OnCharacterChanged saves first to keep the live choices; Begin skips this so that
            // the saved names from the last session win.
            if (saveCurveNamesFirst)
            {
                SaveCurveNames();
            }

            cmbxPathCurve.Text = string.Empty;
            cmbxRadiusCurve.Text = string.Empty;
            cmbxScaleCurve.Text = string.Empty;
            cmbxScaleCurveZ.Text = string.Empty;
            cmbxMoveScaleCurve.Text = string.Empty;
            cmbxTwistScaleCurve.Text = string.Empty;
            cmbxProfileSecondCurve.Text = string.Empty; 
            cmbxProfileInterpulateCurve.Text = string.Empty;

            cmbxPathCurve.Items.Clear();
            cmbxRadiusCurve.Items.Clear();
            cmbxScaleCurve.Items.Clear();
            cmbxScaleCurveZ.Items.Clear(); 
            cmbxMoveScaleCurve.Items.Clear();
            cmbxTwistScaleCurve.Items.Clear();
            cmbxProfileSecondCurve.Items.Clear(); 
            cmbxProfileInterpulateCurve.Items.Clear(); 

            ArrayList namesA = new ArrayList();
            ArrayList namesB = new ArrayList();

            foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
            {
                if (!ch.isMeshObject && ch.HasCurveBreakPoints == false && ch.hidden_XXX == false)
                {
                    Curve curve = (Curve)((CurveCharacter)ch.CharacterObject).curves[0];
                    if (curve.points.Count > 1)
                    {

                        namesA.Add(ch.name);
                    }
                    if (!curve.isEnclosed && curve.points.Count > 1)
                    {
                        namesB.Add(ch.name);
                    }
                }
            }

            if (namesA.Count > 0)
            {
                if (namesA.Count > 1)
                {
                    namesA.Sort();
                }

                foreach (string sTmp in namesA)
                {
                    cmbxPathCurve.Items.Add(sTmp);
                    cmbxProfileSecondCurve.Items.Add(sTmp);
                }
            }

            if (namesB.Count > 0)
            {
                if (namesB.Count > 1)
                {
                    namesB.Sort();
                }

                foreach (string sTmp in namesB)
                {
                    cmbxRadiusCurve.Items.Add(sTmp);
                    cmbxScaleCurve.Items.Add(sTmp);
                    cmbxScaleCurveZ.Items.Add(sTmp);
                    cmbxMoveScaleCurve.Items.Add(sTmp);
                    cmbxTwistScaleCurve.Items.Add(sTmp);
                    cmbxProfileInterpulateCurve.Items.Add(sTmp);
                }
            }

            // Setting SelectedIndex in code raises the handlers without focus, so only the path
            // handler acts, storing pathCurveCharacter; a saved name no longer listed leaves its
            // combo empty.
            for (int iIndex = 0; iIndex < cmbxPathCurve.Items.Count; iIndex++)
            {
                if ((string)cmbxPathCurve.Items[iIndex] == pathCurveNameSave)
                {
                    cmbxPathCurve.SelectedIndex = iIndex;
                    break;
                }
            }

            for (int iIndex = 0; iIndex < cmbxRadiusCurve.Items.Count; iIndex++)
            {
                if ((string)cmbxRadiusCurve.Items[iIndex] == radiusCurveNameSave)
                {
                    cmbxRadiusCurve.SelectedIndex = iIndex;
                    break;
                }
            }

            for (int iIndex = 0; iIndex < cmbxScaleCurve.Items.Count; iIndex++)
            {
                if ((string)cmbxScaleCurve.Items[iIndex] == scaleCurveNameSave)
                {
                    cmbxScaleCurve.SelectedIndex = iIndex;
                    break;
                }
            }

            for (int iIndex = 0; iIndex < cmbxScaleCurveZ.Items.Count; iIndex++)
            {
                if ((string)cmbxScaleCurveZ.Items[iIndex] == scaleCurveZNameSave)
                {
                    cmbxScaleCurveZ.SelectedIndex = iIndex;
                    break;
                }
            }

            for (int iIndex = 0; iIndex < cmbxMoveScaleCurve.Items.Count; iIndex++)
            {
                if ((string)cmbxMoveScaleCurve.Items[iIndex] == moveScaleCurveNameSave)
                {
                    cmbxMoveScaleCurve.SelectedIndex = iIndex;
                    break;
                }
            }

            for (int iIndex = 0; iIndex < cmbxTwistScaleCurve.Items.Count; iIndex++)
            {
                if ((string)cmbxTwistScaleCurve.Items[iIndex] == twistScaleCurveNameSave)
                {
                    cmbxTwistScaleCurve.SelectedIndex = iIndex;
                    break;
                }
            }

        
            for (int iIndex = 0; iIndex < cmbxProfileSecondCurve.Items.Count; iIndex++)
            {
                if ((string)cmbxProfileSecondCurve.Items[iIndex] == profileSecondCurveNameSave)
                {
                    cmbxProfileSecondCurve.SelectedIndex = iIndex;
                    break;
                }
            }

            for (int iIndex = 0; iIndex < cmbxProfileInterpulateCurve.Items.Count; iIndex++)
            {
                if ((string)cmbxProfileInterpulateCurve.Items[iIndex] == profileInterpulateCurveNameSave)
                {
                    cmbxProfileInterpulateCurve.SelectedIndex = iIndex;
                    break;
                }
            }
        }

        void cbxApply_Click(object sender, EventArgs e)
        {
            AddObjectIntoDesigner();
        }

 
        /// <summary>
        /// Only with previews present: exit mode is set before the operation is cleared, so an Exit
        /// run in that step keeps the setup for the next Begin.
        /// </summary>
        void btnE_Click(object sender, EventArgs e)
        {
            if (characters.Count > 0)
            {
                isInExitMode = true;
                modelDesigner.CurrentOperation = null;
            }
        }

        /// <summary>
        /// Public hooks: finalize commits the previews like Apply, and the mode flag reports
        /// whether an exit via btnE_Click is pending.
        /// </summary>
        public void FinalizeModifier() { cbxApply_Click(null, null); }
        public bool IsInSplineModifyMode { get { return isInExitMode; } }
        /// <summary>
        /// Clears exit mode first so that Exit also runs ClearSetupInfo.
        /// </summary>
        public void CancelModifier()
        {
            isInExitMode = false;
            Exit();
        }

        /// <summary>
        /// Each lookup property repeats the name search of GetCurveCharacter for its own combo and
        /// rescans meshSplineCharacters on every read, returning null for no selection or no match.
        /// </summary>
        CharacterHolder LookupRadiusCharacter
        {
            get
            {
                if (cmbxRadiusCurve.SelectedIndex != -1)
                {
                    string sName = (string)cmbxRadiusCurve.Items[cmbxRadiusCurve.SelectedIndex];
                    foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                    {
                        if (!chTmp.isMeshObject && chTmp.name == sName)
                        {
                            return chTmp;
                        }
                    }
                }

                return null;
            }
        }

        CharacterHolder LookupScaleCharacter
        {
            get
            {
                if (cmbxScaleCurve.SelectedIndex != -1)
                {
                    string sName = (string)cmbxScaleCurve.Items[cmbxScaleCurve.SelectedIndex];
                    foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                    {
                        if (!chTmp.isMeshObject && chTmp.name == sName)
                        {
                            return chTmp;
                        }
                    }
                }

                return null;
            }
        }

        CharacterHolder LookupScaleZCharacter
        {
            get
            {
                if (cmbxScaleCurveZ.SelectedIndex != -1)
                {
                    string sName = (string)cmbxScaleCurveZ.Items[cmbxScaleCurveZ.SelectedIndex];
                    foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                    {
                        if (!chTmp.isMeshObject && chTmp.name == sName)
                        {
                            return chTmp;
                        }
                    }
                }

                return null;
            }
        }

        CharacterHolder LookupMoveScaleCharacter
        {
            get
            {
                if (cmbxMoveScaleCurve.SelectedIndex != -1)
                {
                    string sName = (string)cmbxMoveScaleCurve.Items[cmbxMoveScaleCurve.SelectedIndex];
                    foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                    {
                        if (!chTmp.isMeshObject && chTmp.name == sName)
                        {
                            return chTmp;
                        }
                    }
                }

                return null;
            }
        }

        CharacterHolder LookupTwistScaleCharacter
        {
            get
            {
                if (cmbxTwistScaleCurve.SelectedIndex != -1)
                {
                    string sName = (string)cmbxTwistScaleCurve.Items[cmbxTwistScaleCurve.SelectedIndex];
                    foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                    {
                        if (!chTmp.isMeshObject && chTmp.name == sName)
                        {
                            return chTmp;
                        }
                    }
                }

                return null;
            }
        }

        CharacterHolder ProfileSecondCharacter
        {
            get
            {
                if (cmbxProfileSecondCurve.SelectedIndex != -1)
                {
                    string sName = (string)cmbxProfileSecondCurve.Items[cmbxProfileSecondCurve.SelectedIndex];
                    foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                    {
                        if (!chTmp.isMeshObject && chTmp.name == sName)
                        {
                            return chTmp;
                        }
                    }
                }

                return null;
            }
        }

        CharacterHolder ProfileInterpulateCharacter
        {
            get
            {
                if (cmbxProfileInterpulateCurve.SelectedIndex != -1)
                {
                    string sName = (string)cmbxProfileInterpulateCurve.Items[cmbxProfileInterpulateCurve.SelectedIndex];
                    foreach (CharacterHolder chTmp in modelDesigner.meshSplineCharacters)
                    {
                        if (!chTmp.isMeshObject && chTmp.name == sName)
                        {
                            return chTmp;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the cross product of the two directions when both are usable and far from
        /// parallel, otherwise zero. The shorter length divided by the longer must exceed 0.01, and
        /// after normalising, |dot| must be below cos 10° ≈ 0.985. Example: (2,0,0) and (0,1,0)
        /// give ratio 0.5 and dot 0, so (0,0,1) is returned; (0,0.01,0) in place of the second
        /// gives ratio 0.005 and zero. Two zero vectors give 0/0 = NaN and also zero.
        /// </summary>
        static Vector3 ComputeCurvePtSideDirection(Vector3 vTangent, Vector3 vTangentDT)
        {
            float f0 = vTangent.Length(); float f1 = vTangentDT.Length(); float f;
            if (f0 > f1) { f = f1 / f0; }
            else { f = f0 / f1; }

            if (!float.IsInfinity(f) && !float.IsNaN(f) && Math.Abs(f) > 0.01f)
            {
                vTangent.Normalize();
                vTangentDT.Normalize();

                if (Math.Abs(Vector3.Dot(vTangent, vTangentDT)) < Math.Cos(10 * Math.PI / 180.0))
                {
                    return Vector3.Cross(vTangent, vTangentDT);
                }
            }
            return Vector3.Zero;
        }

        /// <summary>
        /// Gathers the instance's settings for one profile spline and calls CreateComponent_Static,
        /// then appends the traced spline points and closed flag. The segment counts are stored in
        /// fields so AddObjectIntoDesigner can tell whether the panel changed since this build.
        /// </summary>
        void CreateComponent(CurveCharacter curveCharacter, bool temporary, out Component component, out ArrayList materials)
        {
            creatingCurveASegs = (int)modelDesigner.mainForm.vertexModControl.curveSlideCtrl.nudCurveASegs.Value;
            creatingCurveBSegs = (int)modelDesigner.mainForm.vertexModControl.curveSlideCtrl.nudCurveBSegs.Value; 

            Curve curveA = (Curve)(curveCharacter.curves[0]);
            bool isEnclosedA = curveA.isEnclosed;

            if (roundTubeStyle) { isEnclosedA = true; }

            bool lineListA = curveCharacter.lineList;

            if (roundTubeStyle) { lineListA = false; }

            // A bare exception aborts the build; CreateCharacter catches it and returns null, so
            // this profile gets no preview.
            if (curveA.points.Count < 2) { throw new Exception(); }

            CurveCharacter curveCharacterB;

            // In tube style the profile spline is its own path. Otherwise pathCurveCharacter is
            // used, which CreateObject has checked to be non-null and in the scene.
            if (roundTubeStyle) { curveCharacterB = curveCharacter; }
            else { curveCharacterB = (CurveCharacter)(pathCurveCharacter.CharacterObject); }

            Curve curve = (Curve)(curveCharacterB.curves[0]);

            bool lineList = curveCharacterB.lineList;

            if (curve.points.Count < 2) { throw new Exception(); }

            float fTotalLength = 0f;

            for (int i = 0; i < curve.points.Count; i++)
            {
                CubicPoint pt0 = (CubicPoint)curve.points[i];
                CubicPoint pt1 = (CubicPoint)curve.points[(i + 1) % curve.points.Count];

                fTotalLength += (pt0.vPos - pt1.vPos).Length();

                if (!curve.isEnclosed && i == curve.points.Count - 2) { break; }
            }

            ArrayList splinePoints = new ArrayList(); 
            bool splineClosed = curve.isEnclosed;
           
            CurveCharacter lookupRadiusCurveCharacter = null;
            if (LookupRadiusCharacter != null) { lookupRadiusCurveCharacter = (CurveCharacter)LookupRadiusCharacter.CharacterObject; } 
            CurveCharacter lookupScaleCurveCharacter = null;
            if (LookupScaleCharacter != null) { lookupScaleCurveCharacter = (CurveCharacter)LookupScaleCharacter.CharacterObject; } 
            CurveCharacter lookupScaleCurveCharacterZ = null;
            if (LookupScaleZCharacter != null) { lookupScaleCurveCharacterZ = (CurveCharacter)LookupScaleZCharacter.CharacterObject; }

            // If only one scale curve is chosen it drives both axes: with just a Z curve set, Y
            // scale reads the Z curve too.
            if (lookupScaleCurveCharacter == null) { lookupScaleCurveCharacter = lookupScaleCurveCharacterZ; }
            if (lookupScaleCurveCharacterZ == null) { lookupScaleCurveCharacterZ = lookupScaleCurveCharacter; }

            CurveCharacter lookupMoveScaleCurveCharacter = null;
            if (LookupMoveScaleCharacter != null) { lookupMoveScaleCurveCharacter = (CurveCharacter)LookupMoveScaleCharacter.CharacterObject; } 
            CurveCharacter lookupTwistScaleCurveCharacter = null;
            if (LookupTwistScaleCharacter != null) { lookupTwistScaleCurveCharacter = (CurveCharacter)LookupTwistScaleCharacter.CharacterObject; }

            CurveCharacter profileSecondCurveCharacter = null;
            if (ProfileSecondCharacter != null) { profileSecondCurveCharacter = (CurveCharacter)ProfileSecondCharacter.CharacterObject; }
            CurveCharacter profileInterpolateCurveCharacter = null;
            if (ProfileInterpulateCharacter != null) { profileInterpolateCurveCharacter = (CurveCharacter)ProfileInterpulateCharacter.CharacterObject; }
    

            CreateComponent_Static(temporary, modelDesigner, creatingCurveASegs, creatingCurveBSegs, ScaleLockedY, ScaleLockedZ, roundTubeStyle,  TubeRadius, UsingSplineTangentSpaceMatrix, modelDesigner.mainForm.vertexModControl.curveSlideCtrl.cbxAutoOrientA.Checked, ScaleAtLineListCorners, numTwist, numRotation, ref splinePoints, ref splineClosed, AutoOrient, alignToX, alignToY, alignToZ, flipPoly, curveCharacter, curveCharacterB, lookupRadiusCurveCharacter, lookupScaleCurveCharacter, lookupScaleCurveCharacterZ, lookupMoveScaleCurveCharacter, lookupTwistScaleCurveCharacter, profileSecondCurveCharacter, profileInterpolateCurveCharacter, out  component, out materials);

            arSplinePoints.Add(splinePoints);
            arSplineClosed.Add(splineClosed);
        }


        /// <summary>
        /// Builds a permanent round tube along a spline: tube style with the given radius, segment
        /// counts, twist and frame option, no lookup curves, no rotation, flip, align or
        /// auto-orient, and corner scaling on. Orientation data is prepared with
        /// CreateCurvePointMatrixInfos before sampling. Returns null when anything throws, showing
        /// the error only in debug mode.
        /// </summary>
        public static LanlaNor.AnimationDesign.CharacterHolder CreateTube(CharacterHolder spline, ModelDesigner modelDesigner, float TubeRadius, int creatingCurveASegs, int creatingCurveBSegs, float numTwist, bool UsingSplineTangentSpaceMatrix)
        {
            bool temporary = false;
            try
            {
                CurveCharacter curveCharacter = (CurveCharacter)(spline.character);

                CharacterHolder newTube;


                curveCharacter.CreateCurvePointMatrixInfos(0); 

                Component component; ArrayList materials; ArrayList splinePoints = new ArrayList(); bool splineClosed=false;

                CreateComponent_Static(temporary, modelDesigner, creatingCurveASegs, creatingCurveBSegs, false, false, true, TubeRadius, UsingSplineTangentSpaceMatrix, false, true, numTwist, 0f, ref splinePoints, ref splineClosed, false, false, false, false, false, curveCharacter, curveCharacter, null, null, null, null, null, null, null, out component, out materials);

                if (component == null) { throw new Exception(); }

                newTube = CharacterHolder.CreateCharacter(modelDesigner, "Tube", component, null, materials);
                newTube.CharacterObject.isSelectedForAnimationDesign = true;

                newTube.CharacterObject.UpdateFrameMatrices();

                component.characterHolder = newTube;

                component.UpdateMesh(); 

                newTube.ComputeProfileData();
                modelDesigner.UpdateCharacter(newTube);

                return newTube;
            }
            catch (Exception exc)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(exc.ToString());
                }
            }

            return null;
        }

        /// <summary>
        /// One sample along the path: position, forward direction, secondary axis, normalized
        /// position along the curve used for lookups, and an optional orientation frame that can be
        /// replaced or flipped while frames are aligned.
        /// </summary>
        class StackPoint
        {
            public Vector3 vPos;
            public Vector3 vDir;
            public Vector3 vTangentDT;
            public float posInCurve;
            public ReferenceMatrix refMat;
        }

        /// <summary>
        /// Turns the rings from CreateComponentStatic into a polygon mesh. Ring edges join
        /// neighbouring vertices of one ring, closing the loop when the profile is enclosed; rail
        /// edges join vertex j of ring i to vertex j of ring i+1, wrapping to ring 0 when the path
        /// is enclosed. One quad is built per ring edge in each band between rings, then edges get
        /// their neighbouring quads, vertices get UVs through attaching groups, and quads get
        /// smoothing groups from the smooth breaks.
        /// </summary>
        public static void CreateComponent_Static(bool temporary, ModelDesigner modelDesigner, int creatingCurveASegs, int creatingCurveBSegs, bool ScaleLockedY, bool ScaleLockedZ, bool roundTubeStyle, float TubeRadius, bool UsingSplineTangentSpaceMatrix, bool AutoOrientA, bool ScaleAtLineListCorners, float numTwist, float numRotation, ref ArrayList splinePoints, ref bool splineClosed, bool AutoOrient, bool alignToX, bool alignToY, bool alignToZ, bool flipPoly, CurveCharacter curveCharacter, CurveCharacter curveCharacterB, CurveCharacter lookupRadiusCurveCharacter, CurveCharacter lookupScaleCurveCharacter, CurveCharacter lookupScaleCurveCharacterZ, CurveCharacter lookupMoveScaleCurveCharacter, CurveCharacter lookupTwistScaleCurveCharacter, CurveCharacter profileSecondCurveCharacter, CurveCharacter profileInterpulateCurveCharacter, out Component component, out ArrayList materials)
        {
            component = null;
            materials = null;

            component = new Component(); materials = new ArrayList();

            // The default skin material is recorded as the only material and assigned to every
            // polygon near the end.
            SkinMaterial skinMaterial = CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
            materials.Add(skinMaterial);

            Curve curveA = (Curve)(curveCharacter.curves[0]);
            bool isEnclosedA = curveA.isEnclosed;

            if (roundTubeStyle) { isEnclosedA = true; }

            bool lineListA = curveCharacter.lineList;

            if (roundTubeStyle) { lineListA = false; }

            if (curveA.points.Count < 2) { throw new Exception(); }

            Curve curveB = (Curve)(curveCharacterB.curves[0]);

            bool lineListB = curveCharacterB.lineList;

            if (curveB.points.Count < 2) { throw new Exception(); }

            // Length of the path's control polygon, point to point, not the curve's arc length;
            // used for line-list UVs. Open points (0,0,0), (3,0,0), (3,4,0) give 3 + 4 = 7;
            // enclosed adds the closing 5 for 12.
            float fTotalLengthB = 0f;

            for (int i = 0; i < curveB.points.Count; i++)
            {
                CubicPoint pt0 = (CubicPoint)curveB.points[i];
                CubicPoint pt1 = (CubicPoint)curveB.points[(i + 1) % curveB.points.Count];

                fTotalLengthB += (pt0.vPos - pt1.vPos).Length();

                if (!curveB.isEnclosed && i == curveB.points.Count - 2) { break; }
            }

            splinePoints = new ArrayList();
            splineClosed = curveB.IsEnclosed;

            ArrayList[] arLoopVertices; int loopStartVerticesLength;

            ArrayList arTxMapValues; ArrayList arTxMapValuesB;
            ArrayList smoothBreaksB; ArrayList smoothBreaks;
            bool profileCurveCheatedAsNonLineList, curveBCheatedAsNonLineList;

            // numSelfTwist is passed as 0 here, so only numTwist and its lookup curve twist this
            // sweep.
            CreateComponentStatic(curveCharacter, curveCharacterB, lookupRadiusCurveCharacter, lookupScaleCurveCharacter, lookupScaleCurveCharacterZ, ScaleLockedY, ScaleLockedZ, lookupMoveScaleCurveCharacter, lookupTwistScaleCurveCharacter, profileSecondCurveCharacter, profileInterpulateCurveCharacter, null, Vector3.Zero, roundTubeStyle, TubeRadius, creatingCurveASegs, creatingCurveBSegs, UsingSplineTangentSpaceMatrix, AutoOrientA, ScaleAtLineListCorners, numTwist, 0f, numRotation, false, AutoOrient, alignToX, alignToY, alignToZ, out splinePoints, out arLoopVertices, out loopStartVerticesLength,  out arTxMapValues, out arTxMapValuesB, out smoothBreaksB, out smoothBreaks, out profileCurveCheatedAsNonLineList, out curveBCheatedAsNonLineList);

            // When a profile or the path was resampled as a smooth curve, its line-list UV rule no
            // longer fits its samples, so the sampled texture values are used instead.
            if (profileCurveCheatedAsNonLineList) { lineListA = false; }
            if (curveBCheatedAsNonLineList) { lineListB = false; }

            int totalVertices = 0;

            int totalEdges = 0;

            int totalPolys = 0;

            // Vertex storage is reserved in one step before any vertex is added: one vertex per
            // ring sample.
            for (int r = 0; r < arLoopVertices.Length; r++)
            {
                totalVertices += arLoopVertices[r].Count;
                
            }

            component.ExpandVertexArray(totalVertices);

            ArrayList[] arArLoopVertices = new ArrayList[arLoopVertices.Length];

            for (int i = 0; i < arLoopVertices.Length; i++)
            {
                ArrayList arTmp = arLoopVertices[i];

                arArLoopVertices[i] = new ArrayList();

                for (int j = 0; j < arTmp.Count; j++)
                {
                    Vector3 vTmp = (Vector3)arTmp[j];
                    Vertex vertex = new Vertex(component);

                    component.AddVertexIntoArray(vertex); 
                    component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = vTmp;

                    arArLoopVertices[i].Add(vertex);
                }
            }



     
            for (int i = 0; i < arArLoopVertices.Length; i++)
            {
                ArrayList arTmp = arArLoopVertices[i];

                // Ring edges per ring: n for an enclosed profile, n − 1 for an open one; 8 samples
                // open gives 7.
                for (int j = 0; j < (isEnclosedA ? arTmp.Count : arTmp.Count - 1); j++) { totalEdges++; }
            }

            {
                // Rail edges: one per vertex for each band. An open path with 5 rings of 8
                // vertices has 4 bands and 32 rails; an enclosed one has 5 bands and 40.
                int iLength = curveB.isEnclosed ? arArLoopVertices.Length : (arArLoopVertices.Length - 1);

                for (int i = 0; i < iLength; i++)
                {
                    ArrayList arTmp0 = arArLoopVertices[i];
                    ArrayList arTmp1 = arArLoopVertices[(i + 1) % arArLoopVertices.Length];

                    for (int j = 0; j < arTmp0.Count; j++) { totalEdges++; }
                }
            }

          
            component.ExpandEdgeArray(totalEdges);

            // arArVVEdges[i][j] joins vertex j to vertex j + 1 of ring i, wrapping to vertex 0 for
            // the closing edge of an enclosed profile.
            ArrayList[] arArVVEdges = new ArrayList[arArLoopVertices.Length];
            for (int i = 0; i < arArLoopVertices.Length; i++)
            {
                arArVVEdges[i] = new ArrayList();

                ArrayList arTmp = arArLoopVertices[i];

                for (int j = 0; j < (isEnclosedA ? arTmp.Count : arTmp.Count - 1); j++)
                {
                    Edge edge = new Edge(component);

                    component.AddEdgeIntoArray(edge);

                    arArVVEdges[i].Add(edge);

                    Vertex vertA = (Vertex)arTmp[j]; 
                    Vertex vertB = (Vertex)arTmp[(j + 1) % arTmp.Count];

                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = vertA.vertexIndexInArray;
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vertB.vertexIndexInArray;

                    BaseVertex.AddEdge(BaseEdge.GetVertA(edge), edge);
                    BaseVertex.AddEdge(BaseEdge.GetVertB(edge), edge);
                }
            }

            // arArVVVEdges[i][j] joins vertex j of ring i to vertex j of the next ring, so there
            // is one list per band.
            ArrayList[] arArVVVEdges = new ArrayList[curveB.isEnclosed ? arArLoopVertices.Length : arArLoopVertices.Length - 1];

            for (int i = 0; i < arArVVVEdges.Length; i++)
            {
                arArVVVEdges[i] = new ArrayList();

                ArrayList arTmp0 = arArLoopVertices[i];
                ArrayList arTmp1 = arArLoopVertices[(i + 1) % arArLoopVertices.Length];

                for (int j = 0; j < arTmp0.Count; j++)
                {
                    Edge edge = new Edge(component);

                    component.AddEdgeIntoArray(edge);

                    arArVVVEdges[i].Add(edge);

                    Vertex vertA = (Vertex)arTmp0[j]; Vertex vertB = (Vertex)arTmp1[j];

                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = vertA.vertexIndexInArray;
                    component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vertB.vertexIndexInArray;

                    BaseVertex.AddEdge(BaseEdge.GetVertA(edge), edge);
                    BaseVertex.AddEdge(BaseEdge.GetVertB(edge), edge);
                }
            }

            bool createLoopCap = false;
            if (splineClosed) { createLoopCap = false; }

            // Quads: one per ring edge in each band, counted from the ring edge lists for the
            // number of bands.
            for (int i = arArVVVEdges.Length, r = 0; r < i; r++)
            {
                ArrayList arTmp = arArVVEdges[r];

                for (int j = 0; j < arTmp.Count; j++) { totalPolys++; }
            }

            if (createLoopCap) { totalPolys += 2; }

            component.ExpandPolyArray(totalPolys);

            // Quad j of band i uses vertices D = ring i[j], C = ring i[j+1], A = ring i+1[j], B =
            // ring i+1[j+1], and edges A = rail j, B = ring-i edge j, C = rail j+1, X = next-ring
            // edge j. The default order A, D, C, B runs one way round the quad; flipPoly lists A,
            // B, C, D with edges X, C, B, A for the opposite winding.
            ArrayList[] arArPolys = new ArrayList[arArVVVEdges.Length];
            for (int i = 0; i < arArPolys.Length; i++)
            {
                arArPolys[i] = new ArrayList();

                ArrayList arTmp0 = arArVVVEdges[i];

                ArrayList arTmp1 = arArVVEdges[i];
                ArrayList arTmp2 = arArVVEdges[(i + 1) % arArVVEdges.Length];
                ArrayList arTmpA = arArLoopVertices[i];
                ArrayList arTmpB = arArLoopVertices[(i + 1) % arArLoopVertices.Length];

                for (int j = 0; j < arTmp1.Count; j++)
                {
                    Polygon poly = new Polygon(component);

                    component.AddPolyIntoArray(poly);

                    arArPolys[i].Add(poly);

                    Edge edgeA = (Edge)arTmp0[j]; Edge edgeB = (Edge)arTmp1[j]; Edge edgeC = (Edge)arTmp0[(j + 1) % arTmp0.Count]; Edge edgeX = (Edge)arTmp2[j];

                    Vertex vertexA = (Vertex)arTmpB[j]; Vertex vertexD = (Vertex)arTmpA[j];
                    Vertex vertexC = (Vertex)arTmpA[(j + 1) % arTmpA.Count]; Vertex vertexB = (Vertex)arTmpB[(j + 1) % arTmpA.Count];

                    ArrayList arVertex = new ArrayList(); BaseEdge[] edges;
                    if (flipPoly)
                    {
                        arVertex.Add(vertexA); arVertex.Add(vertexB); arVertex.Add(vertexC); arVertex.Add(vertexD);
                        edges = new Edge[] { edgeX, edgeC, edgeB, edgeA };
                        BasePolygon.AssignEdges(poly, edges);
                    }
                    else
                    {
                        arVertex.Add(vertexA); arVertex.Add(vertexD); arVertex.Add(vertexC); arVertex.Add(vertexB);
                        edges = new Edge[] { edgeA, edgeB, edgeC, edgeX };
                        BasePolygon.AssignEdges(poly, edges);
                    }

                    BasePolygon.SetPolygonVertices(poly, BaseVertex.Convert(arVertex));
                }
            }

            // Each ring edge borders the quad in the band before its ring (polyA) and in the band
            // after (polyB). For an open path of 4 rings and 3 bands, ring 0 gets only band 0 and
            // ring 3 only band 2; an enclosed path wraps, so ring 0's polyA is the last band.
            for (int i = 0; i < arArVVEdges.Length; i++)
            {
                ArrayList arTmpV0 = arArVVEdges[i];
                ArrayList arTmpV1 = null;
                ArrayList arTmpV2 = null;

                //not passing uncloseable adding array.. 
                if (curveB.isEnclosed)
                {
                    arTmpV1 = arArPolys[(arArPolys.Length + i - 1) % arArPolys.Length];
                    arTmpV2 = arArPolys[i];
                }
                else
                {
                    if (i - 1 > -1) { arTmpV1 = arArPolys[(arArPolys.Length + i - 1) % arArPolys.Length]; }
                    if (i < arArPolys.Length) { arTmpV2 = arArPolys[i]; }
                }

                for (int j = 0; j < arTmpV0.Count; j++)
                {
                    Edge edge = (Edge)arTmpV0[j];

                    BaseEdge.SetPolyA(edge, arTmpV1 != null ? (Polygon)arTmpV1[j] : null);
                    BaseEdge.SetPolyB(edge, arTmpV2 != null ? (Polygon)arTmpV2[j] : null);
                }
            }

            // Each rail borders quad j − 1 (polyA) and quad j (polyB) of its band. On an enclosed
            // profile j − 1 wraps to the last quad; on an open one the first rail has only polyB
            // and the last rail, index equal to the quad count, only polyA.
            for (int i = 0; i < arArVVVEdges.Length; i++)
            {
                ArrayList arTmpV0 = arArVVVEdges[i];
                ArrayList arTmpV1 = arArPolys[i];

                for (int j = 0; j < arTmpV0.Count; j++)
                {
                    Edge edge = (Edge)arTmpV0[j];

                    if (isEnclosedA)
                    {
                        BaseEdge.SetPolyA(edge, (Polygon)arTmpV1[(arTmpV1.Count + j - 1) % arTmpV1.Count]);
                        BaseEdge.SetPolyB(edge, (Polygon)arTmpV1[j]);
                    }
                    else
                    {
                        if (j - 1 > -1)
                        {
                            BaseEdge.SetPolyA(edge, (Polygon)arTmpV1[(arTmpV1.Count + j - 1) % arTmpV1.Count]);
                        }
                        if (j < arTmpV1.Count)
                        {
                            BaseEdge.SetPolyB(edge, (Polygon)arTmpV1[j]);
                        }
                    }
                }
            }

            // Gives every vertex one smoothing group and one attaching group holding all its
            // neighbouring quads; UV seams and smoothing are refined below.
            foreach (Vertex vert in component.ar_Vertexs)
            {
                ArrayList tmpArray = BaseVertex.GetAllPolysFromEdges(vert);

                VertexSmoothGroup vsg = new VertexSmoothGroup();
                VertexSmoothGroup.AddPolys(ref vsg, tmpArray); BaseVertex.AddSmoothGroup(vert, ref vsg);

                VertexAttachingGroup vag = new VertexAttachingGroup();
                VertexAttachingGroup.AssignPolys(ref vag, tmpArray); BaseVertex.AssignAttachingGroup(vert, ref vag);
                BaseVertex.AssignAttachingSmoothGroup(vert);
            }

            // Profile control-polygon length used for line-list UVs across the profile; the
            // closing segment counts when the profile is enclosed, which tube style forces.
            float fTotalLengthA = 0f;

            for (int i = 0; i < curveA.points.Count; i++)
            {
                CubicPoint pt0 = (CubicPoint)curveA.points[i];
                CubicPoint pt1 = (CubicPoint)curveA.points[(i + 1) % curveA.points.Count];

                fTotalLengthA += (pt0.vPos - pt1.vPos).Length();

                if (!isEnclosedA && i == curveA.points.Count - 2) { break; }
            }

            // Assigns UVs per vertex. Along the profile a value runs from 0 to 1 by chord length
            // for line lists or from the sampled map values; along the path it does the same with
            // the path values. Seam vertices get separate attaching groups per side so textures do
            // not wrap back across a quad.
            for (int i = 0; i < arArLoopVertices.Length; i++)
            {
                ArrayList arTmp0 = arArLoopVertices[i];
                ArrayList arTmp1 = null, arTmp2 = null;

                //not passing uncloseable adding array.. 
                if (curveB.isEnclosed)
                {
                    arTmp1 = arArPolys[(arArPolys.Length + i - 1) % arArPolys.Length];
                    arTmp2 = arArPolys[i];
                }
                else
                {
                    if (i - 1 > -1) { arTmp1 = arArPolys[(arArPolys.Length + i - 1) % arArPolys.Length]; }
                    if (i < arArPolys.Length) { arTmp2 = arArPolys[i]; }
                }

                

                // Ring 0 of an enclosed path lies on the seam where the last band meets the first,
                // so each vertex gets v = 1 toward the last band and v = 0 toward band 0.
                if (i == 0 && curveB.isEnclosed)
                {
                    for (int j = 0; j < loopStartVerticesLength; j++)
                    {
                        Vertex v0 = (Vertex)arTmp0[j]; 

                        float fUvU ;

                        // Chord-length fraction of the profile up to point j; for straight
                        // segments of lengths 2 and 3, open, vertex 1 gets 2 / 5 = 0.4.
                        if (lineListA)
                        {
                            float fLengthAccum = 0f;
                            for (int l = 0; l < j; l++)
                            {
                                CubicPoint pt0 = (CubicPoint)curveA.points[l];
                                CubicPoint pt1 = (CubicPoint)curveA.points[(l + 1) % curveA.points.Count];

                                fLengthAccum += (pt0.vPos - pt1.vPos).Length();
                            }

                            fUvU = (fLengthAccum / fTotalLengthA) ;
                        }
                        else { fUvU = (float)(arTxMapValues[j]); }

                        // Vertex 0 of an enclosed profile on the path seam sits on both seams, so
                        // four groups cover the four quads with u and v each 1 on the wrapping
                        // side and 0 on the starting side.
                        if (j == 0 & isEnclosedA)
                        {
                            VertexAttachingGroup vag0 = new VertexAttachingGroup();
                            vag0.u = 1f; vag0.v = 1f;
                            VertexAttachingGroup.AddPoly(ref vag0, (Polygon)arTmp1[(loopStartVerticesLength + j - 1) % loopStartVerticesLength]);
                            VertexAttachingGroup vag1 = new VertexAttachingGroup();
                            vag1.u = 0f; vag1.v = 1f;
                            VertexAttachingGroup.AddPoly(ref vag1, (Polygon)arTmp1[j]);

                            VertexAttachingGroup vag2 = new VertexAttachingGroup();
                            vag2.u = 1f; vag2.v = 0f;
                            VertexAttachingGroup.AddPoly(ref vag2, (Polygon)arTmp2[(loopStartVerticesLength + j - 1) % loopStartVerticesLength]);
                            VertexAttachingGroup vag3 = new VertexAttachingGroup();
                            vag3.u = 0f; vag3.v = 0f;
                            VertexAttachingGroup.AddPoly(ref vag3, (Polygon)arTmp2[j]);

                            ArrayList attachArray0 = new ArrayList();
                            attachArray0.Add(vag0); attachArray0.Add(vag1); attachArray0.Add(vag2); attachArray0.Add(vag3);
                            BaseVertex.AssignAttachingGroups(v0, attachArray0);
                            BaseVertex.AssignAttachingSmoothGroup(v0);
                        }
                        else
                        {
                            VertexAttachingGroup vag0 = new VertexAttachingGroup();
                            vag0.u = fUvU; vag0.v = 1f;
                            // On an open profile the first vertex has no quad before it and the
                            // last vertex, whose index equals the quad count, none after it, so
                            // only existing quads are attached.
                            if (isEnclosedA || j > 0) { VertexAttachingGroup.AddPoly(ref vag0, (Polygon)arTmp1[(arTmp1.Count + j - 1) % arTmp1.Count]); }
                            if (j < arTmp1.Count) { VertexAttachingGroup.AddPoly(ref vag0, (Polygon)arTmp1[j]); }

                            VertexAttachingGroup vag1 = new VertexAttachingGroup();
                            vag1.u = fUvU; vag1.v = 0f;
                            if (isEnclosedA || j > 0) { VertexAttachingGroup.AddPoly(ref vag1, (Polygon)arTmp2[(arTmp2.Count + j - 1) % arTmp2.Count]); }
                            if (j < arTmp2.Count) { VertexAttachingGroup.AddPoly(ref vag1, (Polygon)arTmp2[j]); }

                            ArrayList attachArray0 = new ArrayList(); attachArray0.Add(vag0); attachArray0.Add(vag1);
                            BaseVertex.AssignAttachingGroups(v0, attachArray0);
                            BaseVertex.AssignAttachingSmoothGroup(v0);
                        }
                    }
                }
                else 
                {

                    float fUvU;

                    // Path fraction for ring i, computed into fUvU but stored as v below. For a
                    // line-list path it is the control-polygon length up to point i over the
                    // total, which relies on one ring per path point.
                    if (lineListB)
                    {

                        float fLengthAccum = 0f;
                        for (int j = 0; j < i; j++)
                        {
                            CubicPoint pta = (CubicPoint)curveB.points[j];
                            CubicPoint ptb = (CubicPoint)curveB.points[(j + 1) % curveB.points.Count];

                            fLengthAccum += (pta.vPos - ptb.vPos).Length();
                        }

                        fUvU = fLengthAccum / fTotalLengthB;
                    }
                    else
                    {
                        fUvU = (float)(arTxMapValuesB[i]);
                    }

                    for (int j = 0; j < arTmp0.Count; j++)
                    {
                        Vertex v0 = (Vertex)arTmp0[j];

                        float fUvV;

                        if (lineListA)
                        {
                            float fLengthAccum = 0f;
                            for (int k = 0; k < j; k++)
                            {
                                CubicPoint pt0 = (CubicPoint)curveA.points[k];
                                CubicPoint pt1 = (CubicPoint)curveA.points[(k + 1) % curveA.points.Count];

                                fLengthAccum += (pt0.vPos - pt1.vPos).Length();
                            }

                            fUvV = fLengthAccum / fTotalLengthA;
                        }
                        else
                        {
                            fUvV = (float)(arTxMapValues[j]);
                        }



                        // Vertex 0 of an enclosed profile is the seam across the profile: u = 1
                        // toward the last quad column and u = 0 toward column 0, in whichever
                        // neighbouring bands exist.
                        if (j == 0 & isEnclosedA)
                        {
                            VertexAttachingGroup vag0 = new VertexAttachingGroup();
                            vag0.u = 1f; vag0.v = fUvU;

                            if (arTmp1 != null) { VertexAttachingGroup.AddPoly(ref vag0, (Polygon)arTmp1[loopStartVerticesLength - 1]); }
                            if (arTmp2 != null) { VertexAttachingGroup.AddPoly(ref vag0, (Polygon)arTmp2[loopStartVerticesLength - 1]); }

                            VertexAttachingGroup vag1 = new VertexAttachingGroup();
                            vag1.u = 0f; vag1.v = fUvU;

                            if (arTmp1 != null) { VertexAttachingGroup.AddPoly(ref vag1, (Polygon)arTmp1[0]); }
                            if (arTmp2 != null) { VertexAttachingGroup.AddPoly(ref vag1, (Polygon)arTmp2[0]); }

                            ArrayList attachArray0 = new ArrayList(); attachArray0.Add(vag0); attachArray0.Add(vag1);
                            BaseVertex.AssignAttachingGroups(v0, attachArray0);
                            BaseVertex.AssignAttachingSmoothGroup(v0);

                            continue;
                        }

                        Vertex vertex = (Vertex)v0;
                        // Every other vertex keeps the single attaching group set up earlier and
                        // only has its UV written: the profile fraction fUvV becomes u and the
                        // path fraction fUvU becomes v.
                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = fUvV;
                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = fUvU;
                    }
                }
            }

            // Smoothing groups come from two counters that flip between 1 and 2 at each smooth
            // break, interV along the path and interI across the profile; the pair picks a group
            // from 1 to 9. On a closed curve, a last stretch that meets a break at index 0 gets a
            // third value so it differs from both neighbours, and a last stretch with no break at
            // index 0 is merged with the first through the toggle flags.
            int interV = 1;
            {
                bool polyToggle = false;

                for (int i = 0; i < arArPolys.Length; i++)
                {
                    ArrayList arTmp0 = arArPolys[i];

                    // Example for the profile counter, 8 columns, enclosed, breaks at 0, 3 and 6:
                    // columns 0–2 have 1, column 3 flips to 2, column 6 flips back to 1 but is the
                    // last break and index 0 is a break, so it becomes 3, giving groups 1, 2 and 7
                    // when interV is 1.
                    if (i > 0 && (bool)smoothBreaksB[i])
                    {
                        if (interV == 1) { interV = 2; }
                        else { interV = 1; }

                        if (curveB.isEnclosed)
                        {
                            bool lastSmoothBreak = true;
                            for (int k = i + 1; k < smoothBreaksB.Count; k++)
                            {
                                if ((bool)smoothBreaksB[k])
                                {
                                    lastSmoothBreak = false; break;
                                }
                            }
                            if (lastSmoothBreak)
                            {
                                if ((bool)smoothBreaksB[0])
                                {
                                    if (interV == 1) { interV = 3; }
                                }
                                else if (interV == 2) { polyToggle = true; }
                            }
                        }
                    }

                    int interI = 1;
                    bool polyToggleI = false;

                    for (int j = 0; j < arTmp0.Count; j++)
                    {
                        int iSmoothGroup = 0;
                        {
                            // Example with a single break at 3 and none at 0: columns 3–7 flip to
                            // 2, the last-break test sets polyToggleI, and column 7 also takes
                            // column 0's group so the surface smooths across the seam.
                            if (j > 0 && (bool)smoothBreaks[j])
                            {
                                if (interI == 1) { interI = 2; }
                                else { interI = 1; }

                                if (isEnclosedA)
                                {
                                    bool lastSmoothBreak = true;
                                    for (int k = j + 1; k < smoothBreaks.Count; k++)
                                    {
                                        if ((bool)smoothBreaks[k])
                                        {
                                            lastSmoothBreak = false; break;
                                        }
                                    }
                                    if (lastSmoothBreak)
                                    {
                                        if ((bool)smoothBreaks[0])
                                        {
                                            if (interI == 1) { interI = 3; }
                                        }
                                        else if (interI == 2) { polyToggleI = true; }
                                    }
                                }
                            }

                            // Mapping: interV 1 gives groups 1, 2, 7; interV 2 gives 3, 4, 8;
                            // interV 3 gives 5, 6, 9, each by interI 1, 2, 3.
                            if (interV == 1)
                            {
                                if (interI == 1) { iSmoothGroup = 1; }
                                else if (interI == 2) { iSmoothGroup = 2; }
                                else { iSmoothGroup = 7; }
                            }
                            else if (interV == 2)
                            {
                                if (interI == 1) { iSmoothGroup = 3; }
                                else if (interI == 2) { iSmoothGroup = 4; }
                                else { iSmoothGroup = 8; }
                            }
                            else
                            {
                                if (interI == 1) { iSmoothGroup = 5; }
                                else if (interI == 2) { iSmoothGroup = 6; }
                                else { iSmoothGroup = 9; }
                            }
                        }

                        Polygon poly = (Polygon)arTmp0[j];

                        // Flags are cleared first so each quad holds only the group computed here,
                        // plus the seam group added below.
                        poly.smoothFlags = 0;
                        Polygon.AddSmoothGroup(poly, iSmoothGroup);

                        if (j == arTmp0.Count - 1 && polyToggleI)
                        {
                            Polygon polyTmp = (Polygon)arTmp0[0];
                            if (polyTmp.smoothFlags != 0) { Polygon.AddSmoothGroup(poly, Polygon.GetFirstSmoothGroup(polyTmp)); }
                        }
                    }

                    // On the last band of a path closed without a break at index 0, each quad also
                    // takes the group of the quad in band 0 at the same column.
                    if (i == arArPolys.Length - 1 && polyToggle)
                    {
                        ArrayList arTmpZero = arArPolys[0];
                        for (int j = 0; j < arTmp0.Count; j++)
                        {
                            Polygon polyTrans = (Polygon)arTmpZero[j];
                            Polygon polyOrigin = (Polygon)arTmp0[j];
                            if (polyTrans.smoothFlags != 0) { Polygon.AddSmoothGroup(polyOrigin, Polygon.GetFirstSmoothGroup(polyTrans)); }
                        }
                    }
                }
            }

            // Vertex smoothing is recomputed from the final quad flags, replacing the single group
            // given to each vertex earlier.
            foreach (Vertex vertex in component.ar_Vertexs)
            {
                BaseVertex.AssignSmoothGroupNew(vertex);

                BaseVertex.AssignAttachingSmoothGroup(vertex);
            }

            if (createLoopCap)
            {
                for (int i = 0; i < 2; i++)
                {
                    ArrayList arVerticesTmp; ArrayList arEdgesTmp;
                    if (i == 0) { arVerticesTmp = arArLoopVertices[0]; arEdgesTmp = arArVVEdges[0]; }
                    else { arVerticesTmp = arArLoopVertices[arArLoopVertices.Length - 1]; arEdgesTmp = arArVVEdges[arArVVEdges.Length - 1]; }

                    bool capDirection0;
                    ArrayList arPolysTmp;

                    modelDesigner.polygonCreateOp.CreatePolygonFromSelectedVertices(component, arVerticesTmp, arEdgesTmp, false, false, false, false, false, false, out capDirection0, out arPolysTmp);
                }
            }

            foreach (Polygon poly in component.ar_Polys)
            {
                poly.skinMaterial = skinMaterial;
            }

            // Ring vertices and ring edges are tagged with an id shared by this component and
            // their ring index in orderNum; rail edge entries are left null.
            component.ar_SubobjectMiscInfo_Vertex = new SubobjectMiscInfo[component.ar_Vertexs.Length];
            component.ar_SubobjectMiscInfo_Edge = new SubobjectMiscInfo[component.ar_Edges.Length];

            int id = component.GetHashCode();
            for (int i = 0; i < arLoopVertices.Length; i++)
            {
                ArrayList arVertices = arArLoopVertices[i];
                ArrayList arEdges = arArVVEdges[i];

                for (int j = 0; j < arVertices.Count; j++)
                {
                    Vertex vertex = (Vertex)arVertices[j];
                    component.ar_SubobjectMiscInfo_Vertex[vertex.vertexIndexInArray] = new SubobjectMiscInfo();
                    component.ar_SubobjectMiscInfo_Vertex[vertex.vertexIndexInArray].id = id;
                    component.ar_SubobjectMiscInfo_Vertex[vertex.vertexIndexInArray].orderNum = i;
                }

                for (int j = 0; j < arEdges.Count; j++)
                {
                    Edge edge = (Edge)arEdges[j];
                    component.ar_SubobjectMiscInfo_Edge[edge.edgeIndexInArray] = new SubobjectMiscInfo();
                    component.ar_SubobjectMiscInfo_Edge[edge.edgeIndexInArray].id = id;
                    component.ar_SubobjectMiscInfo_Edge[edge.edgeIndexInArray].orderNum = i;
                }
            }
        }

        /// <summary>
        /// Shorter overload without the second profile, blend curve or rotation; the flags telling
        /// which curves were resampled are discarded.
        /// </summary>
        public static void CreateComponentStatic(CurveCharacter curveCharacter, CurveCharacter curveCharacterB, CurveCharacter lookupRadiusCurveCharacter, CurveCharacter lookupScaleCurveCharacter, CurveCharacter lookupScaleCurveCharacterZ, bool scaleLockedY, bool scaleLockedZ, CurveCharacter lookupMoveScaleCurveCharacter, CurveCharacter lookupTwistScaleCurveCharacter, ArrayList ptsIn, Vector3 ptsCenter, bool roundTubeStyle, float TubeRadius, int creatingCurveASegs, int creatingCurveBSegs, bool UsingSplineTangentSpaceMatrix, bool cbxAutoOrientAChecked, bool ScaleAtLineListCorners, float numTwist, float numSelfTwist, bool reverseScaleModifyOrder, bool AutoOrient, bool alignToX, bool alignToY, bool alignToZ, out ArrayList splinePoints, out ArrayList[] arLoopVertices, out int initialPtsLength, out ArrayList arTxMapValues, out ArrayList arTxMapValuesB, out ArrayList smoothBreaksB, out ArrayList smoothBreaks)
        {
            bool profileCurveCheatedAsNonLineList, curveBCheatedAsNonLineList;
            CreateComponentStatic(curveCharacter, curveCharacterB, lookupRadiusCurveCharacter, lookupScaleCurveCharacter, lookupScaleCurveCharacterZ, scaleLockedY, scaleLockedZ, lookupMoveScaleCurveCharacter, lookupTwistScaleCurveCharacter, null, null, ptsIn, ptsCenter, roundTubeStyle, TubeRadius, creatingCurveASegs, creatingCurveBSegs, UsingSplineTangentSpaceMatrix, cbxAutoOrientAChecked, ScaleAtLineListCorners, numTwist, numSelfTwist, 0f, reverseScaleModifyOrder, AutoOrient, alignToX, alignToY, alignToZ, out splinePoints, out arLoopVertices, out initialPtsLength, out arTxMapValues, out arTxMapValuesB, out smoothBreaksB, out smoothBreaks, out profileCurveCheatedAsNonLineList, out curveBCheatedAsNonLineList);
        }

        /// <summary>
        /// Samples the profile, optionally a second profile, and the path, then builds a frame per
        /// path sample and places a transformed copy of the profile at each one. A first pass
        /// records where each frame's origin lands in splinePoints and a second pass fills
        /// arLoopVertices with one ring per path sample. The other outputs give the ring size,
        /// texture values and smooth breaks for both directions, and which curves were resampled.
        /// </summary>
        public static void CreateComponentStatic(CurveCharacter curveCharacter, CurveCharacter curveCharacterB, CurveCharacter lookupRadiusCurveCharacter, CurveCharacter lookupScaleCurveCharacter, CurveCharacter lookupScaleCurveCharacterZ, bool scaleLockedY, bool scaleLockedZ, CurveCharacter lookupMoveScaleCurveCharacter, CurveCharacter lookupTwistScaleCurveCharacter, CurveCharacter curveCharacter2, CurveCharacter lookupInterPulatecurveCharacter, ArrayList ptsIn, Vector3 ptsCenter, bool roundTubeStyle, float TubeRadius, int creatingCurveASegs, int creatingCurveBSegs, bool UsingSplineTangentSpaceMatrix, bool cbxAutoOrientAChecked, bool ScaleAtLineListCorners, float numTwist, float numSelfTwist, float numRotation, bool reverseScaleModifyOrder, bool AutoOrient, bool alignToX, bool alignToY, bool alignToZ, out ArrayList splinePoints, out ArrayList[] arLoopVertices, out int initialPtsLength, out ArrayList arTxMapValues, out ArrayList arTxMapValuesB, out ArrayList smoothBreaksB, out ArrayList smoothBreaks, out bool profileCurveCheatedAsNonLineList, out bool curveBCheatedAsNonLineList)
        {
            profileCurveCheatedAsNonLineList = false;
            curveBCheatedAsNonLineList = false;

            // Tube style has no second profile or blend; the profile is marked as resampled so its
            // UVs come from the generated map values.
            if (roundTubeStyle)
            {
                curveCharacter2 = null; lookupInterPulatecurveCharacter = null;
                profileCurveCheatedAsNonLineList = true;
            }

            splinePoints = new ArrayList();

            Curve curve = (Curve)(curveCharacter.curves[0]);
            bool lineList = curveCharacter.lineList;

            if (roundTubeStyle) { lineList = false; }


            bool lineListB = curveCharacterB.lineList;


            Curve curveB = (Curve)(curveCharacterB.curves[0]);

            // Path sample count from the CurveB setting: max(3, segs) when enclosed, max(2, segs +
            // 1) when open, so 10 gives 10 or 11 and 1 on an enclosed path gives 3. In tube style
            // the profile spline is the path, hence its own closed flag is used.
            int numSegmentsA = creatingCurveBSegs + 1; 
            if (roundTubeStyle)
            {
                if (curve.isEnclosed) { numSegmentsA = Math.Max(3, creatingCurveBSegs); }
                else { numSegmentsA = Math.Max(2, creatingCurveBSegs + 1); }

            }
            else
            {
                if (curveB.isEnclosed) { numSegmentsA = Math.Max(3, creatingCurveBSegs); }
                else { numSegmentsA = Math.Max(2, creatingCurveBSegs + 1); }
            }


            // Profile sample count from the CurveA setting; tube style treats the circle as
            // enclosed, so 8 gives 8 samples.
            int numSegmentsB = creatingCurveASegs + 1;
            if (roundTubeStyle) { numSegmentsB = Math.Max(3, creatingCurveASegs); }
            else if (curve.isEnclosed) { numSegmentsB = Math.Max(3, creatingCurveASegs); }
            else { numSegmentsB = Math.Max(2, creatingCurveASegs + 1); }

            // The count before the line-list override is kept for resampling when a second profile
            // is given.
            int numSegmentsBOrigin = numSegmentsB;

            // A line-list profile gets one sample per control point.
            if (lineList)
            {
                numSegmentsB = curve.points.Count;
            }

            // A line-list path also gets one sample per control point, unless both the second
            // profile and the blend curve are set, in which case the path is sampled as a smooth
            // curve.
            if (curveCharacterB.lineList)
            {
                if (curveCharacter2 == null || lookupInterPulatecurveCharacter == null) { numSegmentsA = curveB.points.Count; }
            }

            Matrix matX = Matrix.Identity;

            Vector3[] vsPositionsA; float[] vsPositionValuesA; 
            ArrayList arMatX; ArrayList arLookupRadiusOffsets; ArrayList arSmoothBreaks;

            CurveLatheOp.GetCurveDividPoints(curveCharacter, curve, numSegmentsB, true, null, false, out vsPositionsA, out vsPositionValuesA, out arTxMapValues, out arMatX, out arLookupRadiusOffsets, out smoothBreaks, out arSmoothBreaks);
            
            Vector3[] vsPositionsAInter = null;

            // With a second profile, the two must have matching samples. b0 and b1 test whether
            // each profile is straight segments only, either as a line list or because every
            // tangent is zero; the unused outer tangent at an open end is ignored when the inner
            // one is zero.
            if (curveCharacter2 != null)
            {
                Curve curve2 = (Curve)(curveCharacter2.curves[0]);

                int num2 = numSegmentsBOrigin;

                if (curveCharacter2.lineList) { num2 = curve2.points.Count; }

                Vector3[] vsPositionsB; float[] vsPositionValuesB; ArrayList arTxMapValuesB2; ArrayList arMatXB; ArrayList arLookupRadiusOffsetsB; ArrayList cbxSmoothBreaksB; ArrayList arSmoothBreaksB;
                CurveLatheOp.GetCurveDividPoints(curveCharacter2, curve2, num2, true, null, false, out vsPositionsB, out vsPositionValuesB, out arTxMapValuesB2, out arMatXB, out arLookupRadiusOffsetsB, out cbxSmoothBreaksB, out arSmoothBreaksB);

                bool b0 = lineList;
                if (!b0 && curve.points.Count > 1)
                {
                    b0 = true; 

                    for (int i = 0; i < curve.points.Count; i++)
                    {
                        CubicPoint pt = (CubicPoint)curve.points[i];

                        if (i == 0 && !curve.isEnclosed)
                        {
                            if (pt.outTangent == Vector3.Zero)
                            {
                                continue;
                            }
                        }

                        if (i == curve.points.Count - 1 && !curve.isEnclosed)
                        {
                            if (pt.inTangent == Vector3.Zero) { continue; }
                        }

                        if (pt.inTangent != Vector3.Zero || pt.outTangent != Vector3.Zero)
                        {
                            b0 = false; break;
                        }
                    }
                }

                bool b1 = curveCharacter2.lineList;
                if (!b1 && curve2.points.Count > 1)
                {
                    b1 = true;

                    for (int i = 0; i < curve2.points.Count; i++)
                    {
                        CubicPoint pt = (CubicPoint)curve2.points[i];


                        if (i == 0 && !curve2.isEnclosed)
                        {
                            if (pt.outTangent == Vector3.Zero)
                            {
                                continue;
                            }
                        }

                        if (i == curve2.points.Count - 1 && !curve2.isEnclosed)
                        {
                            if (pt.inTangent == Vector3.Zero) { continue; }
                        }

                        if (pt.inTangent != Vector3.Zero || pt.outTangent != Vector3.Zero)
                        {
                            b1 = false; break;
                        }
                    }
                }

                // Two straight-segment profiles with equal sample counts pair point j with point j
                // directly; otherwise both are resampled as curves at one merged parameter set so
                // their samples still correspond.
                if (b0 && b1 && vsPositionsA.Length == vsPositionsB.Length)
                {
                    vsPositionsAInter = vsPositionsB;
                }
                else 
                {
                    profileCurveCheatedAsNonLineList = true;

                    CurveLatheOp.GetCurveDividPoints(1f, true, false, true, curveCharacter, curve, numSegmentsBOrigin, null, false, false, true, null, false, out vsPositionsA, out vsPositionValuesA, out arTxMapValues, out arMatX, out arLookupRadiusOffsets, out smoothBreaks, out arSmoothBreaks);
                    CurveLatheOp.GetCurveDividPoints(1f, true, false, true, curveCharacter2, curve2, numSegmentsBOrigin, null, false, false, true, null, false, out vsPositionsAInter, out vsPositionValuesB, out arTxMapValuesB2, out arMatXB, out arLookupRadiusOffsetsB, out cbxSmoothBreaksB, out arSmoothBreaksB);

                    ArrayList tmpParams = new ArrayList();
                    foreach (float ptValue in vsPositionValuesA) { tmpParams.Add(ptValue); }
                    foreach (float ptValue in vsPositionValuesB) { tmpParams.Add(ptValue); }
                    tmpParams.Sort();
                    ArrayList possibleParamsB = new ArrayList();
                    float lastValue = 0f;
                    // Parameters closer than the range to the previous value are merged. With 9
                    // samples the range is 0.001: sorted values 0, 0, 0.0005, 0.4, 0.5, 1, 1 keep
                    // 0, 0.4, 0.5, 1. Each value is compared with the one just before it, not with
                    // the last value kept.
                    float range = 0.01f * (1f / (numSegmentsB + 1));
                    for (int i = 0; i < tmpParams.Count; i++)
                    {
                        float fTmp = (float)tmpParams[i];
                        if (i == 0)
                        {
                            possibleParamsB.Add(fTmp);
                        }
                        else
                        {
                            if (fTmp - lastValue > range)
                            {
                                possibleParamsB.Add(fTmp);
                                lastValue = fTmp;
                            }
                        }

                        lastValue = fTmp;
                    }
                    float[] arTmp = new float[possibleParamsB.Count];
                    for (int i = 0; i < arTmp.Length; i++)
                    {
                        arTmp[i] = (float)possibleParamsB[i];
                    }

                    CurveLatheOp.GetCurveDividPoints(1f, true, false, true, curveCharacter, curve, arTmp.Length, arTmp, false, false, true, null, false, out vsPositionsA, out vsPositionValuesA, out arTxMapValues, out arMatX, out arLookupRadiusOffsets, out smoothBreaks, out arSmoothBreaks);
                    CurveLatheOp.GetCurveDividPoints(1f, true, false, true, curveCharacter2, curve2, arTmp.Length, arTmp, false, false, true, null, false, out vsPositionsAInter, out vsPositionValuesB, out arTxMapValuesB2, out arMatXB, out arLookupRadiusOffsetsB, out cbxSmoothBreaksB, out arSmoothBreaksB);
                }
            }



            // Blending needs both the second profile and its curve; the path is then treated as a
            // smooth curve.
            curveBCheatedAsNonLineList = (curveCharacter2 != null && lookupInterPulatecurveCharacter != null);

            if (curveBCheatedAsNonLineList) { lineListB = false; }

            Vector3[] splineVertexPositions; float[] vsPositionValues;
            ArrayList lookupCurveOffsets; ArrayList arRefMatrices;
            // The leading flag is true only with no twist, a path of more than two points, no
            // lookup curves and no blending; it and the other options are passed to
            // GetCurveDividPoints, which returns positions, parameters, path texture values,
            // directions, offsets, smooth breaks and frames.
            CurveLatheOp.GetCurveDividPoints(numTwist == 0f && curveB.points.Count > 2 && lookupRadiusCurveCharacter==null && lookupScaleCurveCharacter==null && lookupScaleCurveCharacterZ==null && lookupMoveScaleCurveCharacter==null && lookupTwistScaleCurveCharacter==null && ((curveCharacter2 == null) || (lookupInterPulatecurveCharacter == null)), 1f, curveBCheatedAsNonLineList, false, curveBCheatedAsNonLineList, curveCharacterB, curveB, numSegmentsA, null, UsingSplineTangentSpaceMatrix, ScaleAtLineListCorners, false, lookupMoveScaleCurveCharacter, false, out splineVertexPositions, out vsPositionValues, out arTxMapValuesB, out arMatX, out lookupCurveOffsets, out smoothBreaksB, out arRefMatrices);

            // The sampler's actual count replaces the requested one from here on.
            numSegmentsA = splineVertexPositions.Length;

            StackPoint[] arSPts = new StackPoint[splineVertexPositions.Length];
            for (int i = 0; i < arSPts.Length; i++)
            {
                arSPts[i] = new StackPoint();
                arSPts[i].vPos = splineVertexPositions[i];
                arSPts[i].vDir = (Vector3)arMatX[i];
                arSPts[i].vTangentDT = (Vector3)lookupCurveOffsets[i];
                arSPts[i].posInCurve = vsPositionValues[i];
                // For a smooth path with frames enabled, the sample's frame replaces the direction
                // vectors: its first row becomes forward and its third row the secondary axis.
                if (UsingSplineTangentSpaceMatrix && !lineListB)
                {
                    ReferenceMatrix refMat = (ReferenceMatrix)arRefMatrices[i];
                    arSPts[i].refMat = refMat;
                    if (refMat != null)
                    {
                        arSPts[i].vDir = new Vector3(refMat.matrix.M11, refMat.matrix.M12, refMat.matrix.M13);
                        arSPts[i].vTangentDT = new Vector3(refMat.matrix.M31, refMat.matrix.M32, refMat.matrix.M33);
                    }
                }
            }

            splineVertexPositions = null; vsPositionValues = null;  
              arMatX.Clear();

            // A line-list path with frames enabled needs frames per sample. With one sample per
            // control point they come from the spline's orientation data, skipping sub-points;
            // otherwise they are built from the polyline itself.
            if (UsingSplineTangentSpaceMatrix && lineListB)
            {
                if (arSPts.Length == curveB.points.Count)
                {
                    curveCharacterB.CreateCurvePointMatrixInfos(0);

                    for (int i = 0; i < curveB.points.Count; i++)
                    {
                        if (!((CubicPoint)(curveB.points[i])).isCBSubPt)
                        {
                            ReferenceMatrix refMat = curveCharacterB.GetOrientationMatrix(0, i, false, false);
                            arSPts[i].refMat = refMat;

                            if (refMat != null)
                            {
                                arSPts[i].vDir = new Vector3(refMat.matrix.M11, refMat.matrix.M12, refMat.matrix.M13);
                                arSPts[i].vTangentDT = new Vector3(refMat.matrix.M31, refMat.matrix.M32, refMat.matrix.M33);
                            }
                        }
                    }

                }
                else
                {
                    Vector3[] arDirX = new Vector3[arSPts.Length];

                    for (int i = 0; i < arSPts.Length; i++)
                    {
                        StackPoint spt = arSPts[i];

                        Vector3 vDirX = Vector3.Zero;

                        // End samples of an open path take the direction of their single segment
                        // and get no frame here; the fills below give them one.
                        if (i == 0 && !curveB.isEnclosed)
                        {
                            vDirX = arSPts[1].vPos - arSPts[0].vPos;
                        }
                        else if (i == arSPts.Length - 1 && !curveB.isEnclosed)
                        {
                            vDirX = arSPts[arSPts.Length - 1].vPos - arSPts[arSPts.Length - 2].vPos;
                        }
                        else
                        {
                            StackPoint prevpt = arSPts[(arSPts.Length + i - 1) % arSPts.Length];
                            StackPoint nextpt = arSPts[(i + 1) % arSPts.Length];

                            Vector3 v0 = spt.vPos - prevpt.vPos;
                            Vector3 v1 = nextpt.vPos - spt.vPos;

                            v0 = My3DUtil.NormalizeVector3(v0);
                            v1 = My3DUtil.NormalizeVector3(v1);

                            // Inner samples use the bisector of the two adjacent unit segments as
                            // X. Example: segments (1,0,0) and (0,1,0) give X ≈ (0.707, 0.707, 0),
                            // row 2 = (0, 0, 1), row 3 = X × row 2 ≈ (0.707, −0.707, 0). Collinear
                            // segments give a zero cross product and no frame.
                            vDirX = My3DUtil.NormalizeVector3(v0 + v1);

                            if (vDirX != Vector3.Zero)
                            {

                                Vector3 vNormZ = Vector3.Cross(v0, v1);
                                vNormZ = My3DUtil.NormalizeVector3(vNormZ);
                                if (vNormZ != Vector3.Zero)
                                {
                                    Vector3 vNormY = Vector3.Cross(vDirX, vNormZ);


                                    Matrix matTmp = Matrix.Translation(spt.vPos);
                                    matTmp.M11 = vDirX.X; matTmp.M12 = vDirX.Y; matTmp.M13 = vDirX.Z;
                                    matTmp.M21 = vNormZ.X; matTmp.M22 = vNormZ.Y; matTmp.M23 = vNormZ.Z;
                                    matTmp.M31 = vNormY.X; matTmp.M32 = vNormY.Y; matTmp.M33 = vNormY.Z;

                                    spt.refMat = new ReferenceMatrix(matTmp);
                                }
                            }
                        }

                        arDirX[i] = My3DUtil.NormalizeVector3(vDirX);
                    }

                    // Forward fill: a sample without a frame takes its previous neighbour's second
                    // row, orthogonalised against its own X, and the third row is rebuilt from the
                    // two.
                    for (int i = 0; i < arSPts.Length; i++)
                    {
                        StackPoint spt = arSPts[i];
                        if (spt.refMat == null)
                        {
                            if (i > 0 || curveB.isEnclosed)
                            {
                                StackPoint prevpt = arSPts[(arSPts.Length + i - 1) % arSPts.Length];
                                if (prevpt.refMat != null)
                                {
                                    Vector3 vDirX = arDirX[i];
                                    Vector3 vDirY = new Vector3(prevpt.refMat.matrix.M21, prevpt.refMat.matrix.M22, prevpt.refMat.matrix.M23);
                                    Vector3 vDirZ = Vector3.Cross(vDirX, vDirY);
                                    vDirZ = My3DUtil.NormalizeVector3(vDirZ);

                                    vDirY = Vector3.Cross(vDirZ, vDirX);
                                    vDirY = My3DUtil.NormalizeVector3(vDirY);

                                    if (vDirX != Vector3.Zero && vDirY != Vector3.Zero && vDirZ != Vector3.Zero)
                                    {
                                        spt.refMat = new ReferenceMatrix(Matrix.Identity);
                                        spt.refMat.matrix.M11 = vDirX.X; spt.refMat.matrix.M12 = vDirX.Y; spt.refMat.matrix.M13 = vDirX.Z;
                                        spt.refMat.matrix.M21 = vDirY.X; spt.refMat.matrix.M22 = vDirY.Y; spt.refMat.matrix.M23 = vDirY.Z;
                                        spt.refMat.matrix.M31 = vDirZ.X; spt.refMat.matrix.M32 = vDirZ.Y; spt.refMat.matrix.M33 = vDirZ.Z;
                                        spt.refMat.matrix.M41 = spt.vPos.X; spt.refMat.matrix.M42 = spt.vPos.Y; spt.refMat.matrix.M43 = spt.vPos.Z;
                                    }
                                }
                            }
                        }
                    }

                    // Backward fill with the next neighbour covers samples still missing a frame,
                    // such as the start of an open path.
                    for (int i = arSPts.Length - 1; i > -1; i--)
                    {
                        StackPoint spt = arSPts[i];
                        if (spt.refMat == null)
                        {
                            if (i < arSPts.Length - 1 || curveB.isEnclosed)
                            {
                                StackPoint nextpt = arSPts[(i + 1) % arSPts.Length];
                                if (nextpt.refMat != null)
                                {
                                    Vector3 vDirX = arDirX[i];
                                    Vector3 vDirY = new Vector3(nextpt.refMat.matrix.M21, nextpt.refMat.matrix.M22, nextpt.refMat.matrix.M23);
                                    Vector3 vDirZ = Vector3.Cross(vDirX, vDirY);
                                    vDirZ = My3DUtil.NormalizeVector3(vDirZ);

                                    vDirY = Vector3.Cross(vDirZ, vDirX);
                                    vDirY = My3DUtil.NormalizeVector3(vDirY);

                                    if (vDirX != Vector3.Zero && vDirY != Vector3.Zero && vDirZ != Vector3.Zero)
                                    {
                                        spt.refMat = new ReferenceMatrix(Matrix.Identity);
                                        spt.refMat.matrix.M11 = vDirX.X; spt.refMat.matrix.M12 = vDirX.Y; spt.refMat.matrix.M13 = vDirX.Z;
                                        spt.refMat.matrix.M21 = vDirY.X; spt.refMat.matrix.M22 = vDirY.Y; spt.refMat.matrix.M23 = vDirY.Z;
                                        spt.refMat.matrix.M31 = vDirZ.X; spt.refMat.matrix.M32 = vDirZ.Y; spt.refMat.matrix.M33 = vDirZ.Z;
                                        spt.refMat.matrix.M41 = spt.vPos.X; spt.refMat.matrix.M42 = spt.vPos.Y; spt.refMat.matrix.M43 = spt.vPos.Z;
                                    }
                                }
                            }
                        }
                    }

                    // Frames are made consistent in sequence, stopping at the first missing one.
                    // If the new second row lines up better with the previous third row than with
                    // the previous second row, the frame is turned a quarter turn about X; if the
                    // second rows still point apart, rows 2 and 3 are negated, a half turn that
                    // keeps handedness.
                    for (int i = 1; i < arSPts.Length; i++)
                    {
                        StackPoint spt0 = arSPts[i - 1];
                        StackPoint spt1 = arSPts[i];

                        if (spt0.refMat == null || spt1.refMat == null) { break; }

                        Matrix mat0 = spt0.refMat.matrix;
                        Matrix mat1 = spt1.refMat.matrix;

                        Vector3 vDirY0 = new Vector3(mat0.M21, mat0.M22, mat0.M23);
                        Vector3 vDirZ0 = new Vector3(mat0.M31, mat0.M32, mat0.M33);

                        Vector3 vDirY1 = new Vector3(mat1.M21, mat1.M22, mat1.M23);
                        Vector3 vDirZ1 = new Vector3(mat1.M31, mat1.M32, mat1.M33);

                        bool changed = false;

                        if (Math.Abs(Vector3.Dot(vDirY1, vDirZ0)) > Math.Abs(Vector3.Dot(vDirY1, vDirY0)))
                        {
                            mat1.M21 = spt1.refMat.matrix.M31; mat1.M22 = spt1.refMat.matrix.M32; mat1.M23 = spt1.refMat.matrix.M33;
                            mat1.M31 = -spt1.refMat.matrix.M21; mat1.M32 = -spt1.refMat.matrix.M22; mat1.M33 = -spt1.refMat.matrix.M23;

                            vDirY1 = new Vector3(mat1.M21, mat1.M22, mat1.M23);
                            vDirZ1 = new Vector3(mat1.M31, mat1.M32, mat1.M33);

                            changed = true;
                        }

                        if (Vector3.Dot(vDirY1, vDirY0) < 0)
                        {
                            mat1.M21 = -mat1.M21; mat1.M22 = -mat1.M22; mat1.M23 = -mat1.M23;
                            mat1.M31 = -mat1.M31; mat1.M32 = -mat1.M32; mat1.M33 = -mat1.M33;

                            vDirY1 = new Vector3(mat1.M21, mat1.M22, mat1.M23);
                            vDirZ1 = new Vector3(mat1.M31, mat1.M32, mat1.M33);

                            changed = true;
                        }

                        if (changed)
                        {
                            spt1.refMat.matrix = mat1;
                        }
                    }
                }
            }

            // Profile object axes, used to pick a starting up vector; the align bases are the
            // current view's axes.
            Matrix matObject = ((BasicVisibleObject)curveCharacter).ObjectMatrix;

            Vector3 xAxis = Vector3.TransformNormal(new Vector3(1f, 0f, 0f), matObject);
            Vector3 yAxis = Vector3.TransformNormal(new Vector3(0f, 1f, 0f), matObject);
            Vector3 zAxis = Vector3.TransformNormal(new Vector3(0f, 0f, 1f), matObject);

            Vector3 alignToXBase = Vector3.TransformNormal(new Vector3(1f, 0f, 0f), AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix);
            Vector3 alignToYBase = Vector3.TransformNormal(new Vector3(0f, 1f, 0f), AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix);
            Vector3 alignToZBase = Vector3.TransformNormal(new Vector3(0f, 0f, 1f), AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix);
            
            // Starting direction: the first sample's, or for a smooth enclosed path the frame at
            // point 0, with its second row as secondary axis. A direction that is not nearly unit
            // length, or any line-list path, is replaced by the chord from sample 0 to sample 1.
            Vector3 vDir = arSPts[0].vDir;
            Vector3 vTangentDT = arSPts[0].vTangentDT;
            if (!lineListB && curveB.isEnclosed)
            {
                curveCharacterB.CreateCurvePointMatrixInfos(0);
                ReferenceMatrix refMat = curveCharacterB.GetOrientationMatrix(0, 0, false, false);
                if (refMat != null)
                {
                    vDir = new Vector3(refMat.matrix.M11, refMat.matrix.M12, refMat.matrix.M13);
                    vTangentDT = new Vector3(refMat.matrix.M21, refMat.matrix.M22, refMat.matrix.M23);
                }
            }

            if (Math.Abs(1f - vDir.Length()) > 0.1f || lineListB)
            {
                vDir = arSPts[1].vPos - arSPts[0].vPos;
            }

            vDir = My3DUtil.NormalizeVector3(vDir);

            Vector3 vDirPerp = ComputeCurvePtSideDirection(vDir, vTangentDT);

            Vector3 up;

            // Up: the frame's second row for a smooth enclosed path. Otherwise vDir is crossed
            // with the profile object axis along which vDir is weakest; vDir ≈ (0.9, 0.3, 0.1) in
            // object space picks the Z axis.
            if (!lineListB && curveB.isEnclosed) { up = vTangentDT; }
            else
            {
                Vector3 vecCoT = Vector3.TransformNormal(vDir, Matrix.Invert(matObject));
                if (Math.Abs(vecCoT.X) <= Math.Abs(vecCoT.Y) && Math.Abs(vecCoT.X) <= Math.Abs(vecCoT.Z))
                {
                    up = Vector3.Cross(vDir, xAxis);
                }
                else if (Math.Abs(vecCoT.Y) <= Math.Abs(vecCoT.X) && Math.Abs(vecCoT.Y) <= Math.Abs(vecCoT.Z))
                {
                    up = Vector3.Cross(vDir, yAxis);
                }
                else
                {
                    up = Vector3.Cross(vDir, zAxis);
                }
            }

            // The reference side direction starts at zero, so the first sample's side direction is
            // kept as computed and each later one is flipped to agree with the one before.
            vDirPerp = Vector3.Zero;

            bool isEnclosedA = curve.isEnclosed;
            // The profile shape is replaced by given points, or in tube style by a circle: n
            // points of radius TubeRadius in the plane across vDir at the first path sample, UV
            // values i / n, no smooth breaks.
            if ((roundTubeStyle || ptsIn != null))
            {
                if (ptsIn != null)
                {
                    vsPositionsA = new Vector3[ptsIn.Count];
                    for (int i = 0; i < vsPositionsA.Length; i++)
                    {
                        vsPositionsA[i] = (Vector3)ptsIn[i];
                    }
                }
                else
                {
                    vsPositionsA = new Vector3[numSegmentsB];


                    arTxMapValues = new ArrayList(); smoothBreaks = new ArrayList();
                    for (int i = 0; i < vsPositionsA.Length; i++) { smoothBreaks.Add(false); }
                    for (int i = 0; i < vsPositionsA.Length; i++) { arTxMapValues.Add((float)i / vsPositionsA.Length); }

                    float fCircleRadius = TubeRadius;
                    Matrix mat = My3DUtil.BuildMatrixFromXAxis(vDir);
                    mat.M41 = arSPts[0].vPos.X; mat.M42 = arSPts[0].vPos.Y; mat.M43 = arSPts[0].vPos.Z;
                    for (int j = 0; j < vsPositionsA.Length; j++)
                    {
                        float angleInRadians = j * 2 * (float)Math.PI / vsPositionsA.Length;

                        // Start angle offset in turns; with n = 4 and rotation 0.25 the points sit
                        // at π/2, π, 3π/2 and 2π.
                        angleInRadians += numRotation * (float)(Math.PI) * 2;

                        vsPositionsA[j] = Vector3.TransformCoordinate(
                            new Vector3(0f,
                                        fCircleRadius * (float)Math.Cos(angleInRadians),
                                        fCircleRadius * (float)Math.Sin(angleInRadians)),
                                        mat);
                    }
                }
            }

            // Turns the profile so that it faces along the path. The first three non-collinear
            // samples give the profile plane's normal, flipped toward vDir, and the profile,
            // second profile and matX are rotated to bring that normal onto vDir. With no such
            // triple, the first chord is rotated onto its part across vDir instead.
            if (cbxAutoOrientAChecked)
            {
                bool iCheated = false;
                if (curve.points.Count > 2)
                {
                    for (int i = 0; i < vsPositionsA.Length - 2; i++)
                    {
                        Vector3 dir0 = vsPositionsA[i+1] - vsPositionsA[i];
                        Vector3 dir1 = vsPositionsA[i + 2] - vsPositionsA[i + 1];

                        Vector3 norm = Vector3.Cross(dir0, dir1);
                        norm.Normalize();

                        // A normalized cross product near unit length means the two chords were
                        // not parallel; parallel chords fail this test and the next triple is
                        // tried.
                        if (Math.Abs(1f - norm.Length()) < 0.1f)
                        {
                            if (Vector3.Dot(vDir, norm) < 0f)
                            {
                                norm = -norm;
                            }



                            Vector3 adjustVector = Vector3.Cross(norm, vDir); adjustVector.Normalize();
                            if (Math.Abs(1f - adjustVector.Length()) < 0.1f)
                            {
                                float fAngleTmp = My3DUtil.GetAngleBetweenTwoVectors(norm, vDir, adjustVector);

                                Matrix matAdj = Matrix.RotationAxis(adjustVector, fAngleTmp);

                                for (int i0 = 0; i0 < vsPositionsA.Length; i0++) { vsPositionsA[i0] = Vector3.TransformCoordinate(vsPositionsA[i0], matAdj); }

                                if (vsPositionsAInter != null)
                                {
                                    for (int i0 = 0; i0 < vsPositionsAInter.Length; i0++) { vsPositionsAInter[i0] = Vector3.TransformCoordinate(vsPositionsAInter[i0], matAdj); }
                                }

                                matX *= matAdj;
                            }

                            iCheated = true;

                            break;
                        }
                    }
                }
                if (!iCheated)
                {
                    Vector3 radial = vsPositionsA[1] - vsPositionsA[0];
                    Vector3 perpDir = Vector3.Cross(Vector3.Cross(vDir, radial), vDir);
                    Vector3 adjustVector = Vector3.Cross(radial, perpDir); adjustVector.Normalize();
                    if (Math.Abs(1f - adjustVector.Length()) < 0.1f)
                    {
                        float fAngleTmp = My3DUtil.GetAngleBetweenTwoVectors(radial, perpDir, adjustVector);


                        Matrix matAdj = Matrix.RotationAxis(adjustVector, fAngleTmp);

                        for (int i0 = 0; i0 < vsPositionsA.Length; i0++) { vsPositionsA[i0] = Vector3.TransformCoordinate(vsPositionsA[i0], matAdj); }

                        if (vsPositionsAInter != null)
                        {
                            for (int i0 = 0; i0 < vsPositionsAInter.Length; i0++) { vsPositionsAInter[i0] = Vector3.TransformCoordinate(vsPositionsAInter[i0], matAdj); }
                        }

                        matX *= matAdj;
                    }
                }
            }

            Vector3 centerPt = up;

            // midMatX is the path's starting frame: X = vDir, Y = up, Z = X × Y, origin at the
            // first path sample, or at the first profile point under auto-orient. A zero vDir
            // fails the unit-length check and aborts with an exception.
            Vector3 turningCenterA = arSPts[0].vPos; if (cbxAutoOrientAChecked) { turningCenterA = vsPositionsA[0]; }
            Matrix midMatX = Matrix.Translation(turningCenterA);

            Vector3 midMatX_NX = vDir; midMatX_NX.Normalize();

            Vector3 midMatX_NY = up; midMatX_NY.Normalize();


            Vector3 midMatX_NZ = Vector3.Cross(midMatX_NX, midMatX_NY);
            if (Math.Abs(1f - midMatX_NX.Length()) > 0.1f) { throw new Exception(); }

            midMatX.M11 = midMatX_NX.X; midMatX.M12 = midMatX_NX.Y; midMatX.M13 = midMatX_NX.Z;
            midMatX.M21 = midMatX_NY.X; midMatX.M22 = midMatX_NY.Y; midMatX.M23 = midMatX_NY.Z;
            midMatX.M31 = midMatX_NZ.X; midMatX.M32 = midMatX_NZ.Y; midMatX.M33 = midMatX_NZ.Z;

            // The profile is expressed in that frame's local space; each ring is later this local
            // profile carried by its own sample frame. matX collects the same transforms so the
            // profile's original axes can be recovered.
            Matrix invertTmp = Matrix.Invert(midMatX);

            Vector3 turninCenterTmp = Vector3.Zero;
            for (int i0 = 0; i0 < vsPositionsA.Length; i0++)
            {
                vsPositionsA[i0] = Vector3.TransformCoordinate(vsPositionsA[i0], invertTmp);
                turninCenterTmp += vsPositionsA[i0];
            }

            if (vsPositionsAInter != null)
            {
                for (int i0 = 0; i0 < vsPositionsAInter.Length; i0++) { vsPositionsAInter[i0] = Vector3.TransformCoordinate(vsPositionsAInter[i0], invertTmp); }
            }

            matX *= invertTmp;

            // Turning centre: the local profile's centroid, replaced by the given centre or,
            // outside tube style, by the profile spline's position. The profile is shifted so the
            // centre is at the origin, and turningMatrixTmp shifts it back after scaling and
            // self-twist, so those act around the centre.
            turninCenterTmp *= 1f / vsPositionsA.Length;

            if (ptsIn != null) { turninCenterTmp = Vector3.TransformCoordinate(ptsCenter, invertTmp); }
            else if (!roundTubeStyle) { turninCenterTmp = Vector3.TransformCoordinate(((BasicVisibleObject)curveCharacter).Position, invertTmp); }

            Matrix turningMatrixTmp = Matrix.Translation(turninCenterTmp);

            invertTmp = Matrix.Invert(turningMatrixTmp);
            for (int i0 = 0; i0 < vsPositionsA.Length; i0++) { vsPositionsA[i0] = Vector3.TransformCoordinate(vsPositionsA[i0], invertTmp); }

            if (vsPositionsAInter != null)
            {
                for (int i0 = 0; i0 < vsPositionsAInter.Length; i0++) { vsPositionsAInter[i0] = Vector3.TransformCoordinate(vsPositionsAInter[i0], invertTmp); }
            }

            matX *= Matrix.Invert(turningMatrixTmp);

            Matrix matTuningTmp = turningMatrixTmp;

            // For an enclosed path a pre-pass runs the same frame transport round the loop and
            // measures the angle between the last and first frames' Y axes about the first X axis.
            // That angle over n − 1 samples becomes a per-sample twist: 0.3 rad over 11 samples
            // gives 0.03, and sample i is rotated by 0.03 × i.
            float fTwistAngle = 0f;
            if (curveB.isEnclosed)
            {
                Matrix cucMat = midMatX;

                if (!lineListB && curveB.isEnclosed && arSPts[0].refMat != null)
                {
                    cucMat = arSPts[0].refMat.matrix;
                }

                ReferenceMatrix originMat = null;
                ReferenceVector3 prevDirX = null;

                float cucAngle = 0;

                Matrix[] matsX = new Matrix[arSPts.Length];

                for (int i = 0; i < arSPts.Length; i++)
                {
                    StackPoint spt = arSPts[i];

                    Matrix matTmp = cucMat;

                    matTmp.M41 = spt.vPos.X;
                    matTmp.M42 = spt.vPos.Y;
                    matTmp.M43 = spt.vPos.Z;

                    Matrix matRotTmp = Matrix.Identity;
                    Vector3 vecForward = My3DUtil.NormalizeVector3(arSPts[i].vDir);
                    if (vecForward == Vector3.Zero || lineListB)
                    {
                        if (lineListB)
                        {
                            if (i == 0 && !curveB.isEnclosed)
                            {
                                vecForward = arSPts[1].vPos - arSPts[0].vPos;
                            }
                            else if (i == arSPts.Length - 1 && !curveB.isEnclosed)
                            {
                                vecForward = arSPts[arSPts.Length - 1].vPos - arSPts[arSPts.Length - 2].vPos;
                            }
                            else
                            {
                                StackPoint prevPt = arSPts[(arSPts.Length + i - 1) % arSPts.Length];
                                StackPoint nextPt = arSPts[(i + 1) % arSPts.Length];

                                Vector3 dirA = spt.vPos - prevPt.vPos;
                                Vector3 dirB = nextPt.vPos - spt.vPos;

                                dirA = My3DUtil.NormalizeVector3(dirA);
                                dirB = My3DUtil.NormalizeVector3(dirB);

                                vecForward = dirA + dirB;

                                // Line-list corners sharper than the snap angle get a scale across
                                // the corner, inside the bend's plane, of 1/cos(half the turn
                                // angle): a 90° corner gives 1/cos 45° ≈ 1.414.
                                if (lineListB && ScaleAtLineListCorners && My3DUtil.GetAngleBetweenTwoVectors(dirA, dirB) > My3DUtil.snapRangeAngleRadian)
                                {
                                    Vector3 normY0 = Vector3.Cross(dirA, dirB);
                                    normY0 = My3DUtil.NormalizeVector3(normY0);
                                    if (normY0 != Vector3.Zero)
                                    {
                                        float fAngleTmp = My3DUtil.GetAngleBetweenTwoVectors(dirA, dirB, normY0);

                                        Vector3 normX0 = My3DUtil.NormalizeVector3(vecForward);
                                        Vector3 normZ0 = My3DUtil.NormalizeVector3(Vector3.Cross(normY0, vecForward));

                                        normY0 = My3DUtil.NormalizeVector3(normY0);

                                        Matrix matTmpX = Matrix.Translation(spt.vPos);

                                        matTmpX.M11 = normX0.X; matTmpX.M12 = normX0.Y; matTmpX.M13 = normX0.Z;
                                        matTmpX.M21 = normZ0.X; matTmpX.M22 = normZ0.Y; matTmpX.M23 = normZ0.Z;
                                        matTmpX.M31 = normY0.X; matTmpX.M32 = normY0.Y; matTmpX.M33 = normY0.Z;

                                        // Near a full reversal the factor grows without limit, so
                                        // infinities and NaN fall back to 1 and the rest is capped
                                        // at 100; a 179° turn gives about 114.6 and is capped.
                                        float fCompAngleTmp = 1f / (float)Math.Cos(0.5f * fAngleTmp);
                                        if (float.IsInfinity(fCompAngleTmp) || float.IsNaN(fCompAngleTmp)) { fCompAngleTmp = 1f; }

                                        fCompAngleTmp = Math.Min(100f, fCompAngleTmp);

                                        matRotTmp = Matrix.Invert(matTmpX) * Matrix.Scaling(1f, fCompAngleTmp, 1f) * matTmpX;
                                    }
                                }
                            }

                        }
                        else if (curveB.isEnclosed || i < arSPts.Length - 1)
                        {
                            vecForward = arSPts[(i + 1) % arSPts.Length].vPos - spt.vPos;
                        }
                        else if (i > 0)
                        {
                            StackPoint prevpt = arSPts[i - 1];
                            vecForward = spt.vPos - prevpt.vPos;
                        }

                        vecForward = My3DUtil.NormalizeVector3(vecForward);

                        if (vecForward == Vector3.Zero) { throw new Exception(); }
                    }

                    Vector3 vecDirPerp = ComputeCurvePtSideDirection(arSPts[i].vDir, arSPts[i].vTangentDT);
                    if (Vector3.Dot(vecDirPerp, vDirPerp) < 0) { vecDirPerp = -vecDirPerp; }

                    cucAngle = 0;

                    Vector3 normR;
                    Vector3 upTmp = Vector3.Cross(vecForward, up); upTmp.Normalize();

                    Vector3 cucAxis, cucNormal;
                    cucNormal = new Vector3(cucMat.M11, cucMat.M12, cucMat.M13);
                    cucAxis = vecForward;
                    // Each frame is the previous one turned by the smallest rotation taking its X
                    // onto the new forward direction. When forward is nearly reversed, the axis is
                    // taken across the step between frame origins instead, since X × forward is
                    // then close to zero.
                    cucAngle = My3DUtil.GetAngleBetweenTwoVectors(cucNormal, vecForward);
                    if (Vector3.Dot(cucAxis, cucNormal) < 0 && Math.Abs(cucAngle - Math.PI) < My3DUtil.snapRangeAngleRadian)
                    {
                        Vector3 vPosAxis = new Vector3(matTmp.M41 - cucMat.M41, matTmp.M42 - cucMat.M42, matTmp.M43 - cucMat.M43);
                        normR = My3DUtil.NormalizeVector3(Vector3.Cross(cucNormal, vPosAxis));
                    }
                    else
                    {
                        normR = My3DUtil.NormalizeVector3(Vector3.Cross(cucNormal, cucAxis));
                    }

                    if (normR != Vector3.Zero)
                    {
                        // The axis is moved into the frame's local space because the rotation is
                        // applied before the frame matrix.
                        normR = Vector3.TransformNormal(normR, Matrix.Invert(matTmp));
                        matTmp = Matrix.RotationAxis(normR, cucAngle) * matTmp;
                    }

                    vDirPerp = vecDirPerp;

                    if (i == 0)
                    {
                        if (spt.refMat != null)
                        {
                            prevDirX = new ReferenceVector3(new Vector3(spt.refMat.matrix.M21, spt.refMat.matrix.M22, spt.refMat.matrix.M23));

                            // At sample 0 the offset between the transported frame and the path's
                            // own frame is stored, so later frames reapply it to each sample's
                            // path frame and keep the starting roll.
                            originMat = new ReferenceMatrix(matTmp * Matrix.Invert(spt.refMat.matrix));
                        }
                    }
                    else
                    {
                        if (originMat != null && spt.refMat != null)
                        {
                            // Path frames whose second row opposes the previous one's get rows 2
                            // and 3 negated, a half turn about X, so neighbouring frames never
                            // flip.
                            if (prevDirX != null && Vector3.Dot(prevDirX.v, new Vector3(spt.refMat.matrix.M21, spt.refMat.matrix.M22, spt.refMat.matrix.M23)) < 0)
                            {
                                spt.refMat.matrix.M21 = -spt.refMat.matrix.M21; spt.refMat.matrix.M22 = -spt.refMat.matrix.M22; spt.refMat.matrix.M23 = -spt.refMat.matrix.M23;
                                spt.refMat.matrix.M31 = -spt.refMat.matrix.M31; spt.refMat.matrix.M32 = -spt.refMat.matrix.M32; spt.refMat.matrix.M33 = -spt.refMat.matrix.M33;
                            }

                            prevDirX = new ReferenceVector3(new Vector3(spt.refMat.matrix.M21, spt.refMat.matrix.M22, spt.refMat.matrix.M23));

                            Matrix msA = originMat.matrix * spt.refMat.matrix;
                            Vector3 vTangentDT1 = new Vector3(msA.M31, msA.M32, msA.M33);
                            Vector3 vTangentDT0 = new Vector3(matTmp.M31, matTmp.M32, matTmp.M33);
                            if (Vector3.Dot(vTangentDT1, vTangentDT0) < 0)
                            {
                                msA.M21 = -msA.M21; msA.M22 = -msA.M22; msA.M23 = -msA.M23;
                                msA.M31 = -msA.M31; msA.M32 = -msA.M32; msA.M33 = -msA.M33;
                            }
                            matTmp = msA;
                        }
                    }
                    matsX[i] = matTmp;

                    cucMat = matTmp;
                }

                Matrix matXStart_Original = matsX[0];
                Matrix matXEnd_Original = matsX[matsX.Length - 1];

                Vector3 rY_Start = Vector3.TransformNormal(new Vector3(0f, 1f, 0f), matXStart_Original);
                Vector3 rY_End = Vector3.TransformNormal(new Vector3(0f, 1f, 0f), matXEnd_Original);

                Vector3 rX_Start = Vector3.TransformNormal(new Vector3(1f, 0f, 0f), matXStart_Original);

                fTwistAngle = My3DUtil.GetAngleBetweenTwoVectors(rY_End, rY_Start, rX_Start) / ((float)(matsX.Length - 1));
            }

            arLoopVertices = new ArrayList[arSPts.Length];

            // Pass 0 records splinePoints; pass 1 builds the rings and, with AutoOrient, first
            // uses the first two spline points. Pass 0 must therefore come first.
            for (int ij = 0; ij < 2; ij++)
            {
                Matrix matOriginTmp = Matrix.Identity;
                if (ij == 1)
                {
                    if (AutoOrient)
                    {
                        // The first spline segment in the starting frame's local space; local X is
                        // rotated onto it about their common perpendicular.
                        Vector3 splineDir = (Vector3)splinePoints[1] - (Vector3)splinePoints[0];
                        splineDir = Vector3.TransformNormal(splineDir, Matrix.Invert(midMatX));
                        splineDir = My3DUtil.NormalizeVector3(splineDir);
                        if (splineDir != Vector3.Zero)
                        {
                            Vector3 axisY = new Vector3(1f, 0f, 0f);
                            Vector3 axisZ = My3DUtil.NormalizeVector3(Vector3.Cross(axisY, splineDir));
                            if (axisZ != Vector3.Zero)
                            {
                                float angle = My3DUtil.GetAngleBetweenTwoVectors(axisY, splineDir);

                                matOriginTmp = Matrix.RotationAxis(axisZ, angle);
                            }
                        }
                    }
                }

                Matrix matTmpXBase = midMatX;
                // Both passes start from the same frame as the pre-pass, so the measured twist
                // correction applies.
                if (!lineListB && curveB.isEnclosed && arSPts[0].refMat != null)
                {
                    matTmpXBase = arSPts[0].refMat.matrix;
                }

                ReferenceMatrix refMatOrigin0 = null; ReferenceVector3 prevDirX = null;

                float fTotalX = 0f;
                float fTotalY = 0f;

                for (int i = 0; i < arSPts.Length; i++)
                {
                    StackPoint spt = arSPts[i];
                    float fPosInCurve = spt.posInCurve;

                    Matrix matTmp = matTmpXBase;

                    matTmp.M41 = spt.vPos.X;
                    matTmp.M42 = spt.vPos.Y;
                    matTmp.M43 = spt.vPos.Z;

                    Matrix matRotTmp = Matrix.Identity;
                    Vector3 vecForward = My3DUtil.NormalizeVector3(arSPts[i].vDir);
                    if (vecForward == Vector3.Zero || lineListB)
                    {
                        if (lineListB)
                        {
                            if (i == 0 && !curveB.isEnclosed)
                            {
                                vecForward = arSPts[1].vPos - arSPts[0].vPos;
                            }
                            else if (i == arSPts.Length - 1 && !curveB.isEnclosed)
                            {
                                vecForward = arSPts[arSPts.Length - 1].vPos - arSPts[arSPts.Length - 2].vPos;
                            }
                            else
                            {
                                StackPoint prevPt = arSPts[(arSPts.Length + i - 1) % arSPts.Length];
                                StackPoint nextPt = arSPts[(i + 1) % arSPts.Length];

                                Vector3 dirA = spt.vPos - prevPt.vPos;
                                Vector3 dirB = nextPt.vPos - spt.vPos;

                                dirA = My3DUtil.NormalizeVector3(dirA);
                                dirB = My3DUtil.NormalizeVector3(dirB);

                                vecForward = dirA + dirB;

                                if (lineListB && ScaleAtLineListCorners && My3DUtil.GetAngleBetweenTwoVectors(dirA, dirB) > My3DUtil.snapRangeAngleRadian)
                                {
                                    Vector3 normY0 = Vector3.Cross(dirA, dirB);
                                    normY0 = My3DUtil.NormalizeVector3(normY0);
                                    if (normY0 != Vector3.Zero)
                                    {
                                        float fAngleTmp = My3DUtil.GetAngleBetweenTwoVectors(dirA, dirB, normY0);

                                        Vector3 normX0 = My3DUtil.NormalizeVector3(vecForward);
                                        Vector3 normZ0 = My3DUtil.NormalizeVector3(Vector3.Cross(normY0, vecForward));

                                        normY0 = My3DUtil.NormalizeVector3(normY0);

                                        Matrix matTmpX = Matrix.Translation(spt.vPos);

                                        matTmpX.M11 = normX0.X; matTmpX.M12 = normX0.Y; matTmpX.M13 = normX0.Z;
                                        matTmpX.M21 = normZ0.X; matTmpX.M22 = normZ0.Y; matTmpX.M23 = normZ0.Z;
                                        matTmpX.M31 = normY0.X; matTmpX.M32 = normY0.Y; matTmpX.M33 = normY0.Z;

                                        float fCompAngleTmp = 1f / (float)Math.Cos(0.5f * fAngleTmp);
                                        if (float.IsInfinity(fCompAngleTmp) || float.IsNaN(fCompAngleTmp)) { fCompAngleTmp = 1f; }

                                        fCompAngleTmp = Math.Min(100f, fCompAngleTmp);

                                        matRotTmp = Matrix.Invert(matTmpX) * Matrix.Scaling(1f, fCompAngleTmp, 1f) * matTmpX;
                                    }
                                }
                            }

                        }
                        else if (curveB.isEnclosed || i < arSPts.Length - 1)
                        {
                            vecForward = arSPts[(i + 1) % arSPts.Length].vPos - spt.vPos;
                        }
                        else if (i > 0)
                        {
                            StackPoint prevpt = arSPts[i - 1];
                            vecForward = spt.vPos - prevpt.vPos;
                        }

                        vecForward = My3DUtil.NormalizeVector3(vecForward);

                        if (vecForward == Vector3.Zero) { throw new Exception(); }
                    }

                    Vector3 vecDirPerp = ComputeCurvePtSideDirection(arSPts[i].vDir, arSPts[i].vTangentDT);
                    if (Vector3.Dot(vecDirPerp, vDirPerp) < 0) { vecDirPerp = -vecDirPerp; }

                    Vector3 normR;
                    Vector3 upTmp = Vector3.Cross(vecForward, up); upTmp.Normalize();

                    Vector3 cucAxis, cucNormal; float cucAngle;
                    cucNormal = new Vector3(matTmpXBase.M11, matTmpXBase.M12, matTmpXBase.M13);
                    cucAxis = vecForward;
                    cucAngle = My3DUtil.GetAngleBetweenTwoVectors(cucNormal, vecForward);
                    if (Vector3.Dot(cucAxis, cucNormal) < 0 && Math.Abs(cucAngle - Math.PI) < My3DUtil.snapRangeAngleRadian)
                    {
                        Vector3 vPosAxis = new Vector3(matTmp.M41 - matTmpXBase.M41, matTmp.M42 - matTmpXBase.M42, matTmp.M43 - matTmpXBase.M43);
                        normR = My3DUtil.NormalizeVector3(Vector3.Cross(cucNormal, vPosAxis));
                    }
                    else
                    {
                        normR = My3DUtil.NormalizeVector3(Vector3.Cross(cucNormal, cucAxis));
                    }

                    if (normR != Vector3.Zero)
                    {
                        normR = Vector3.TransformNormal(normR, Matrix.Invert(matTmp));
                        matTmp = Matrix.RotationAxis(normR, cucAngle) * matTmp;
                    }

                    vDirPerp = vecDirPerp;

                    if (i == 0)
                    {
                        if (spt.refMat != null)
                        {
                            prevDirX = new ReferenceVector3(new Vector3(spt.refMat.matrix.M21, spt.refMat.matrix.M22, spt.refMat.matrix.M23));
                            refMatOrigin0 = new ReferenceMatrix(matTmp * Matrix.Invert(spt.refMat.matrix));
                        }
                    }
                    else
                    {
                        if (refMatOrigin0 != null && spt.refMat != null)
                        {
                            if (prevDirX != null && Vector3.Dot(prevDirX.v, new Vector3(spt.refMat.matrix.M21, spt.refMat.matrix.M22, spt.refMat.matrix.M23)) < 0)
                            {
                                spt.refMat.matrix.M21 = -spt.refMat.matrix.M21; spt.refMat.matrix.M22 = -spt.refMat.matrix.M22; spt.refMat.matrix.M23 = -spt.refMat.matrix.M23;
                                spt.refMat.matrix.M31 = -spt.refMat.matrix.M31; spt.refMat.matrix.M32 = -spt.refMat.matrix.M32; spt.refMat.matrix.M33 = -spt.refMat.matrix.M33;
                            }

                            prevDirX = new ReferenceVector3(new Vector3(spt.refMat.matrix.M21, spt.refMat.matrix.M22, spt.refMat.matrix.M23));
                            Matrix msA = refMatOrigin0.matrix * spt.refMat.matrix;
                            Vector3 vTangentDT1 = new Vector3(msA.M31, msA.M32, msA.M33);
                            Vector3 vTangentDT0 = new Vector3(matTmp.M31, matTmp.M32, matTmp.M33);
                            if (Vector3.Dot(vTangentDT1, vTangentDT0) < 0)
                            {
                                msA.M21 = -msA.M21; msA.M22 = -msA.M22; msA.M23 = -msA.M23;
                                msA.M31 = -msA.M31; msA.M32 = -msA.M32; msA.M33 = -msA.M33;
                            }
                            matTmp = msA;
                        }
                    }

                    // The next sample starts from this frame before the twist correction is added,
                    // so corrections do not build on each other.
                    matTmpXBase = matTmp;

                    if (fTwistAngle != 0) { matTmp = Matrix.RotationX(fTwistAngle * i) * matTmp; }

                    // Self twist in turns, spread evenly: each step is 1/n of the total on an
                    // enclosed path and 1/(n − 1) on an open one, with none at sample 0. Open with
                    // 5 samples and one turn, steps are π/2 and the last ring is at 2π.
                    Matrix matTwist = Matrix.Identity;
                    float fTwistFactor;
                    if (curveB.isEnclosed)
                    {
                        fTwistFactor = 1f / arSPts.Length;
                    }
                    else
                    {
                        fTwistFactor = 1f / (arSPts.Length - 1);
                    }

                    if (i == 0)
                    {
                        fTwistFactor = 0.0f;
                    }

                    float fDeltaX = fTotalX + (fTwistFactor * (numSelfTwist * 2 * (float)Math.PI));

                    matTwist = Matrix.RotationX(fDeltaX);
                    fTotalX = fDeltaX;

                    // Main twist: each step's share of numTwist × 2π is weighted by the
                    // twist-scale curve at the sample's position. numTwist 2 over 5 open samples
                    // with no curve gives steps of π, reaching 4π; where the curve returns 0,
                    // rings stop turning.
                    Matrix matTwistScale = Matrix.Identity;
                    float fUvV;
                    float fLookupTwistScale = 1f;
                    if (lookupTwistScaleCurveCharacter != null)
                    {
                        float fPosInCurve0 = fPosInCurve;
                        if (!float.IsInfinity(fPosInCurve0) && !float.IsNaN(fPosInCurve0))
                        {
                            fLookupTwistScale = CurveLatheOp.GetScaleOffsetFromCurve(lookupTwistScaleCurveCharacter, fPosInCurve0);
                        }
                    }
                    if (curveB.isEnclosed)
                    {
                        fUvV = 1f / arSPts.Length;
                    }
                    else
                    {
                        fUvV = 1f / (arSPts.Length - 1);
                    }

                    if (i == 0)
                    {
                        fUvV = 0.0f;
                    }
                    float fDeltaY = fTotalY + (fLookupTwistScale * fUvV * numTwist * 2 * (float)Math.PI);
                    matTwistScale = Matrix.RotationX(fDeltaY);
                    fTotalY = fDeltaY;

                    // The radius curve moves the profile along the direction from the path to the
                    // turning centre in the frame's Y–Z plane, by the offset read at this position
                    // for the path's total length. Centres within ten times VolumeScaleSnapRange
                    // of the axis, as with a centred tube circle, have no direction and are not
                    // moved. TransformNormal ignores translation, so the inverse turning matrix
                    // leaves the offset vector unchanged.
                    Matrix matMoveScale = Matrix.Identity;
                    if (lookupRadiusCurveCharacter != null)
                    {
                        Vector3 vecUpA = new Vector3(0f, matTuningTmp.M42, matTuningTmp.M43);
                        if (vecUpA.Length() < 10f * My3DUtil.VolumeScaleSnapRange) { vecUpA = Vector3.Zero; }
                        vecUpA = My3DUtil.NormalizeVector3(vecUpA);
                        if (vecUpA != Vector3.Zero)
                        {
                            float fPosInCurve0 = fPosInCurve;
                            if (!float.IsInfinity(fPosInCurve0) && !float.IsNaN(fPosInCurve0))
                            {
                                matMoveScale = Matrix.Translation(Vector3.TransformNormal(CurveLatheOp.GetXOffsetFromCurve(lookupRadiusCurveCharacter, fPosInCurve0, curveB.TotalLength) * vecUpA, Matrix.Invert(turningMatrixTmp)));
                            }
                        }
                    }

                    // Y and Z scale come from the scale curves at this position, read from the far
                    // end when reverseScaleModifyOrder is set; locked axes stay at 1 and X, along
                    // the path, is never scaled.
                    Matrix matScale = Matrix.Identity;
                    if (lookupScaleCurveCharacter != null)
                    {
                        float fPosInCurve0 = fPosInCurve;
                        if (!float.IsInfinity(fPosInCurve0) && !float.IsNaN(fPosInCurve0))
                        {
                            if (reverseScaleModifyOrder) { fPosInCurve0 = 1f - fPosInCurve0; }
                            float fTmp = CurveLatheOp.GetScaleOffsetFromCurve(lookupScaleCurveCharacter, fPosInCurve0);
                            float fTmpZ = CurveLatheOp.GetScaleOffsetFromCurve(lookupScaleCurveCharacterZ, fPosInCurve0);
                            matScale = Matrix.Scaling(1f, scaleLockedY ? 1f : fTmp, scaleLockedZ ? 1f : fTmpZ);

                        }
                    }

                    // SlimDX composes row vectors left to right: scale, auto-orient turn and self
                    // twist act around the turning centre, then the radius move, the shift back
                    // from the centre and the main twist about the path axis.
                    Matrix matRot = matScale * matOriginTmp * matTwist * matMoveScale * turningMatrixTmp * matTwistScale;


                    if (ij == 0)
                    {
                        // Pass 0 keeps where the local origin lands: the path sample, offset by
                        // the turning centre and any radius move.
                        splinePoints.Add(Vector3.TransformCoordinate(Vector3.Zero, matRot * matTmp));
                    }
                    else
                    {
                        arLoopVertices[i] = new ArrayList();
                        ArrayList arPtsTmp = arLoopVertices[i];

                        Matrix matOrigin = Matrix.Identity;
                        // Ring transform: profile transforms, then the sample frame, then the
                        // corner scale for line-list paths.
                        Matrix matRotNew = matOrigin * matRot * matTmp * matRotTmp;

                        // Blend weight: the sample's position along the path, or the blend curve's
                        // value there. Each point mixes the two profiles linearly: 0.25 gives 75 %
                        // of the first and 25 % of the second. Without matching counts the first
                        // profile is used alone.
                        float uu = spt.posInCurve;
                        if (lookupInterPulatecurveCharacter != null)
                        {
                            float fPosInCurve0 = fPosInCurve;
                            if (!float.IsInfinity(fPosInCurve0) && !float.IsNaN(fPosInCurve0))
                            {
                                uu = CurveLatheOp.GetInterpulatePosFromCurve(lookupInterPulatecurveCharacter, fPosInCurve0);
                            }
                        }

                        for (int j = 0; j < vsPositionsA.Length; j++)
                        {
                            Vector3 arDestInter;
                            Vector3 arDest = Vector3.TransformCoordinate(vsPositionsA[j], matRotNew);
                            if (vsPositionsAInter != null && vsPositionsAInter.Length == vsPositionsA.Length)
                            {
                                Vector3 arDest1 = Vector3.TransformCoordinate(vsPositionsAInter[j], matRotNew);

                                arDestInter = arDest * (1f - uu) + arDest1 * (uu);

                            }
                            else { arDestInter = arDest; }

                            // NaN and infinite coordinates become 0 and the rest are clamped to
                            // ±Util.maxPosValue, so a bad sample cannot produce unusable geometry.
                            if (float.IsInfinity(arDestInter.X) || float.IsNaN(arDestInter.X)) { arDestInter.X = 0f; }
                            if (float.IsInfinity(arDestInter.Y) || float.IsNaN(arDestInter.Y)) { arDestInter.Y = 0f; }
                            if (float.IsInfinity(arDestInter.Z) || float.IsNaN(arDestInter.Z)) { arDestInter.Z = 0f; }

                            if (Math.Abs(arDestInter.X) > Util.maxPosValue) { arDestInter.X = Math.Sign(arDestInter.X) * Util.maxPosValue; }
                            if (Math.Abs(arDestInter.Y) > Util.maxPosValue) { arDestInter.Y = Math.Sign(arDestInter.Y) * Util.maxPosValue; }
                            if (Math.Abs(arDestInter.Z) > Util.maxPosValue) { arDestInter.Z = Math.Sign(arDestInter.Z) * Util.maxPosValue; }

                            arPtsTmp.Add(arDestInter);
                        }

                        // matX holds the transforms applied to the profile before sweeping, so
                        // matBase maps the profile's original axes to their place in this ring.
                        Matrix matBase = matX * matRotNew;

                        // Alignment turns the ring about its centroid by the angle between the
                        // chosen ring axis and the matching view axis, about their cross product;
                        // if they are parallel the cross is zero, the angle stays 0 and the ring
                        // is left as is.
                        if (alignToX | alignToY | alignToZ)
                        {
                            Vector3 vPos = Vector3.Zero;
                            foreach (Vector3 v0 in arPtsTmp)
                            {
                                vPos += v0;
                            }
                            vPos *= 1f / arPtsTmp.Count;

                            Vector3 v1 = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(1f, 0f, 0f), matBase));
                            Vector3 v2 = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0f, 1f, 0f), matBase));
                            Vector3 v3 = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0f, 0f, 1f), matBase));

                            Vector3 v4 = new Vector3(1f, 0f, 0f); float f = 0f;
                            if (alignToX)
                            {
                                v4 = My3DUtil.NormalizeVector3(Vector3.Cross(v1, alignToXBase));

                                if (v4 != Vector3.Zero)
                                {
                                    f = My3DUtil.GetAngleBetweenTwoVectors(v1, alignToXBase);
                                }
                            }
                            else if (alignToY)
                            {
                                v4 = My3DUtil.NormalizeVector3(Vector3.Cross(v2, alignToYBase));

                                if (v4 != Vector3.Zero)
                                {
                                    f = My3DUtil.GetAngleBetweenTwoVectors(v2, alignToYBase);
                                }
                            }
                            else if (alignToZ)
                            {
                                v4 = My3DUtil.NormalizeVector3(Vector3.Cross(v3, alignToZBase));

                                if (v4 != Vector3.Zero)
                                {
                                    f = My3DUtil.GetAngleBetweenTwoVectors(v3, alignToZBase);
                                }
                            }

                            if (f != 0f)
                            {
                                Matrix mat = Matrix.Invert(Matrix.Translation(vPos)) * Matrix.RotationAxis(v4, f) * Matrix.Translation(vPos);
                                for (int x = 0; x < arPtsTmp.Count; x++)
                                {
                                    arPtsTmp[x] = Vector3.TransformCoordinate((Vector3)arPtsTmp[x], mat);
                                }
                            }
                        }
                    }
                }
            }
         

            // Ring size, which CreateComponent_Static uses for the seam UV loops.
            initialPtsLength = vsPositionsA.Length;
        }

        /// <summary>
        /// Builds one preview holder named "Spline_Slide" from a profile: transparent, marked for
        /// the design view, with frames, mesh and profile data updated. Any failure returns null,
        /// shown in a message only in debug mode.
        /// </summary>
        CharacterHolder CreateCharacter(CharacterHolder chIn, bool temporary)
        {
            try
            {
                Component component; ArrayList materials;
                CreateComponent((CurveCharacter)chIn.character, temporary, out component, out materials);

                if (component == null) { throw new Exception(); }

                CharacterHolder ch = CharacterHolder.CreateCharacter(modelDesigner, "Spline_Slide", component, null, materials);
                ch.CharacterObject.isSelectedForAnimationDesign = true;
                ch.CharacterObject.drawInTransparent2 = true;
                ch.CharacterObject.UpdateFrameMatrices();

                component.characterHolder = ch;

                component.UpdateMesh();

                ch.ComputeProfileData();
                modelDesigner.UpdateCharacter(ch);

                return ch;
            }
            catch (Exception exc)
            {
                if (graphicWindow.Debuging)
                {
                    MessageBox.Show(exc.ToString());
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds every preview from scratch. It does nothing while the selection guard is up,
        /// and clears old previews and traced splines first. With a zero tube radius, or outside
        /// tube style without a path in the scene, nothing is built. One preview is built per
        /// profile still in the scene, under a wait cursor, and the views are redrawn even when
        /// nothing was built.
        /// </summary>
        void CreateObject(bool temporary)
        {
            if (changingCharacterSelection) { return; }

            // AddObjectIntoDesigner empties this list after committing, so only uncommitted
            // previews are disposed here.
            if (characters.Count > 0)
            {
                foreach (CharacterHolder ch in characters)
                {
                    ch.Dispose();
                }
            }

            characters.Clear();

            arSplineClosed.Clear();
            arSplinePoints.Clear();

        

            if (roundTubeStyle && TubeRadius == 0) { return; }
            if (!roundTubeStyle)
            {
                if (pathCurveCharacter == null || !modelDesigner.meshSplineCharacters.Contains(pathCurveCharacter)) { return; }
            }

            ArrayList realCharacters = new ArrayList();
            foreach (CharacterHolder ch in mainCharacters)
            {
                if (modelDesigner.meshSplineCharacters.Contains(ch))
                {
                    realCharacters.Add(ch);
                }
            }

            if (realCharacters.Count > 0)
            {



                Cursor backup = modelDesigner.mainForm.Cursor;
                modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

                try
                {
                    // The path's hover highlight is removed before building so it is not left lit
                    // under the new mesh.
                    if (pathCurveCharacter != null)
                    {
                        CurveCharacter.SetCurveHighlightStatus((CurveCharacter)pathCurveCharacter.CharacterObject, 0, false);
                    }

                    foreach (CharacterHolder ch in realCharacters)
                    {
                        CharacterHolder tubeTmp = CreateCharacter(ch, temporary);
                        if (tubeTmp != null) { characters.Add(tubeTmp); }
                    }
                }
                catch (Exception exc)
                {
                    if (graphicWindow.Debuging)
                    {
                        MessageBox.Show(exc.ToString());
                    }
                }
                modelDesigner.mainForm.Cursor = backup;
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Segment counts used for the last build; AddObjectIntoDesigner compares them with the
        /// panel to decide whether to rebuild before committing.
        /// </summary>
        int creatingCurveASegs;
        int creatingCurveBSegs;

        /// <summary>
        /// Commits the previews. If the segment controls changed since the last build, the previews
        /// are first rebuilt with temporary false. Each preview is then finalised and made opaque,
        /// and with spline generation on, a curve object is added for each traced list of two or
        /// more points. Everything goes to the designer and is selected, and the session ends
        /// through the operation being cleared or ClearSetupInfo.
        /// </summary>
        private void AddObjectIntoDesigner()
        {
            Cursor backup = modelDesigner.mainForm.Cursor;
            modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

            if (characters.Count > 0)
            {
                // Rebuilds only when there are previews and the panel's segment counts differ from
                // those used to build them.
                if (creatingCurveASegs != (int)modelDesigner.mainForm.vertexModControl.curveSlideCtrl.nudCurveASegs.Value || creatingCurveBSegs != (int)modelDesigner.mainForm.vertexModControl.curveSlideCtrl.nudCurveBSegs.Value) { CreateObject(false); }
            }
          
            if (characters.Count > 0)
            {

                foreach (CharacterHolder chTemp in characters)
                {
                    chTemp.creating = false;

                    chTemp.CharacterObject.isSelectedForAnimationDesign = false;

                    foreach (Component component in chTemp.components)
                    {
                        component.UpdateMesh();
                    }
                    chTemp.ComputeProfileData();

                    chTemp.modified = true;

                    chTemp.CharacterObject.drawInTransparent2 = false;
                }

                ArrayList selectionArray = new ArrayList(); foreach (CharacterHolder ch in characters) { selectionArray.Add(ch); }
                if (generateSplineObject)
                {
                    for (int i = 0; i < arSplinePoints.Count; i++)
                    {
                        ArrayList spts = (ArrayList)arSplinePoints[i];
                        bool closed = (bool)arSplineClosed[i];
                        if (spts.Count > 1)
                        {
                            CharacterHolder ch = CreateCurveOp.CreateCurveObject(modelDesigner, spts, closed);
                            if (ch != null)
                            {
                                selectionArray.Add(ch);
                            }
                        }
                    }
                }

                CharacterHolder.AddCharactersIntoDesigner(modelDesigner, selectionArray, false);
                // Both lists are emptied before the operation is cleared, so the cleanup that
                // follows neither disposes the committed characters nor moves the current
                // character back to a profile.
                mainCharacters.Clear();
                characters.Clear();

                if (modelDesigner.currentOperation == this) { modelDesigner.CurrentOperation = null; }
                else
                {
                    ClearSetupInfo();
                }

                modelDesigner.sceneExplorerControl.UnselectAllHierarchyGroups();

                CurveTubeOp.SelectObjects(modelDesigner, selectionArray);
            }

            modelDesigner.mainForm.Cursor = backup;
        }

        /// <summary>
        /// One list of traced path points per built sweep, with its closed flag at the same index
        /// in arSplineClosed; cleared together on every rebuild and on ClearSetupInfo.
        /// </summary>
        ArrayList arSplinePoints = new ArrayList();
        ArrayList arSplineClosed = new ArrayList();
    }
}
