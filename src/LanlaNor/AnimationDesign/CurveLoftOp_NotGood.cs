/*
 * Builds a lofted polygon mesh from spline characters and runs the interactive session around it.
 * The loft has two sources. One is a list of splines picked with P held, whose control-point
 * averages form a path that carries blended profiles. The other is a pair of profiles, the current
 * spline at Begin and a second selected spline, blended row by row and optionally shifted by
 * radius and scale lookup splines chosen in combo boxes. CreateObject discards the previous
 * preview and calls CreateCharacter, which gets vertex loops from CreateComponent's static helpers
 * and stitches them into edges, quads, texture groups and smooth groups. Setting changes, curve
 * edits and mouse picks all lead to CreateObject, directly or through the updateInWait flag that
 * Update consumes, while Apply or Enter hands the preview to the designer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public class CurveLoftOp_NotGood: BaseModelingOperation
	{
        /// <summary>
        /// Set by btnE_Click so that Exit keeps the chosen profiles and Begin reuses them instead
        /// of reading the selection again. Begin clears it after that decision, and
        /// IsInSplineModifyMode reports it.
        /// </summary>
        private bool isInExitMode = false;
        /// <summary>
        /// First profile of the two-profile loft. Begin takes it from the current character when
        /// that character's first curve has more than one point. ProfileCharacter returns it, and
        /// in round tube style pathCurveCharacter returns it too.
        /// </summary>
        private CharacterHolder mainCharacter;
        /// <summary>
        /// Second profile, taken in Begin from a selection of exactly two editable splines.
        /// CreateComponent blends toward it and compares its end points with the first profile's to
        /// decide whether the first profile is reversed.
        /// </summary>
        private CharacterHolder mainCharacter2;
        /// <summary>
        /// Preview mesh holder built by CreateCharacter. Code that replaces or drops it nulls the
        /// field before calling Dispose on the old holder. AddObjectIntoDesigner instead hands it
        /// to the designer and then just lets go of the reference.
        /// </summary>
        private CharacterHolder character;
        /// <summary>
        /// Backing store for pathCurveCharacter, set from cmbxPathCurve; the getter ignores it
        /// while round tube style is on.
        /// </summary>
        private CharacterHolder pathCurveCharacterInternal;
        /// <summary>
        /// Spline under the mouse while S, F or P is held. OnMouseMove highlights it and
        /// OnMouseDown consumes it; it is null when nothing is hovered.
        /// </summary>
        private CharacterHolder underCurveCharacter;
        /// <summary>
        /// Splines picked with P held, in click order, for the multi-loft. Repeats are allowed:
        /// picking the first spline again as the last entry makes CreateComponentStatic_MultiLoft
        /// build an enclosed path.
        /// </summary>
        private ArrayList loftSplines = new ArrayList();
		/// <summary>
		/// Segment counts read from nudCurveASegs and nudCurveBSegs when the last preview was
		/// built. AddObjectIntoDesigner compares them with the controls to decide whether to
		/// rebuild before committing.
		/// </summary>
		private int creatingCurveASegs = 0;
		private int creatingCurveBSegs = 0;
		/// <summary>
		/// Path sample positions from the last build, used by AddObjectIntoDesigner for the
		/// optional extra spline; splineClosed says whether that spline is enclosed. The
		/// two-profile builder returns this list empty.
		/// </summary>
		private ArrayList splinePoints = null;
		private bool splineClosed = false;
        /// <summary>
        /// Combo boxes of the loft control, cached by the constructor. Each one lists spline names,
        /// and a selection is resolved back to a CharacterHolder by exact name.
        /// </summary>
        private ComboBox cmbxPathCurve;
        private ComboBox cmbxRadiusCurve;
        private ComboBox cmbxScaleCurve;
        private ComboBox cmbxScaleCurveZ;
        private ComboBox cmbxMoveScaleCurve;
        private ComboBox cmbxTwistScaleCurve;
        private ComboBox cmbxProfileSecondCurve;
        private ComboBox cmbxProfileInterpulateCurve;
        /// <summary>
        /// Last selected name for each combo box. These names are kept while the lists are cleared
        /// and refilled, so SetLookupCurveContents can select the same spline again. A reset button
        /// sets its name to null so that spline is not reselected.
        /// </summary>
        private string pathCurveNameSave = null;
        private string radiusCurveNameSave = null;
        private string scaleCurveNameSave = null;
        private string scaleCurveZNameSave = null;
        private string moveScaleCurveNameSave = null;
        private string twistScaleCurveNameSave = null;
        private string profileSecondCurveNameSave = null;
        private string profileInterpulateCurveNameSave = null;
        /// <summary>
        /// True while cbxEditCurve_CheckedChanged swaps the current character. CreateObject and
        /// UpdateCurveEditButtonStates return at once while it is set, so the character change
        /// neither rebuilds the preview nor toggles boxes.
        /// </summary>
        public bool changingCharacterSelection = false;
        /// <summary>
        /// Set by the loft control's change events. Update consumes it and rebuilds once, so
        /// several changes before the next update cost a single rebuild.
        /// </summary>
        private bool updateInWait = false;
        /// <summary>
        /// Path curve read by CreateComponent and OnCurveModified. In round tube style the getter
        /// returns mainCharacter, so the first profile doubles as the path. The setter has no
        /// branch and writes the internal field in both styles.
        /// </summary>
        private CharacterHolder pathCurveCharacter
        {
            get
            {
                if (this.roundTubeStyle)
                {
                    return this.mainCharacter;
                }
                else
                {
                    return this.pathCurveCharacterInternal;
                }
            }
            set
            {
                this.pathCurveCharacterInternal = value;
            }
        }
        /// <summary>
        /// The axis and option properties below read the loft control on each access, so a rebuild
        /// picks up whatever the controls hold at that moment.
        /// </summary>
        private bool alignToX
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.rdbX.Checked;
            }
        }
        private bool alignToY
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.rdbY.Checked;
            }
        }
        private bool alignToZ
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.rdbZ.Checked;
            }
        }
        /// <summary>
        /// Twist count from nudNumTwist, passed to CreateComponentStatic as numTwist.
        /// </summary>
        private float numTwist
        {
            get
            {
                return (float)this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudNumTwist.Value;
            }
        }
        private bool ScaleLockedY
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.ScaleLockedY;
            }
        }
        private bool ScaleLockedZ
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.ScaleLockedZ;
            }
        }
        /// <summary>
        /// Round tube style makes the profile count as enclosed and smooth, sends mainCharacter
        /// back as the path, and blocks the preview while TubeRadius is zero.
        /// </summary>
        private bool roundTubeStyle
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.RoundTubeStyle;
            }
        }
        private float TubeRadius
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.TubeRadius;
            }
        }
        private bool ScaleAtLineListCorners
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.ScaleAtLineListCorners;
            }
        }
        private bool generateSplineObject
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.GenerageSpline;
            }
        }
        private bool flipPoly
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxFlipPoly.Checked;
            }
        }
        /// <summary>
        /// Fixed to false. The multi-loft reads it as isEvenPathSeg, so the path is divided per
        /// control-point span through div_info unless the path is a line list.
        /// </summary>
        private bool EvenPathSegments
        {
            get
            {
                return false;
            }
        }
        private bool ReverseCurveOrder
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxReverseCurveOrder.Checked;
            }
        }
        /// <summary>
        /// Fixed to false, so CreateComponentStatic applies the lookup splines as plain position
        /// offsets rather than through the profile orientation matrices.
        /// </summary>
        private bool UsingSplineTangentSpaceMatrix
        {
            get
            {
                return false;
            }
        }
        private bool AutoOrient
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.AutoOrient;
            }
        }
		/// <summary>
		/// Reports selection as locked while S, F or P is held; OnMouseDown uses these same keys to
		/// pick lookup splines and loft splines.
		/// </summary>
		public override bool ItemSelectionOpLocked
		{
			get
			{
                if (this.modelDesigner.mainForm.Key_S_Down)
				{
					return true;
				}
                if (this.modelDesigner.mainForm.Key_F_Down)
				{
					return true;
				}
                if (this.modelDesigner.mainForm.Key_P_Down)
                {
                    return true;
                }
				return false;
			}
		}
        public override bool ShortCutKeyDisabled
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Forwards the settings control's focus state; OnAppFormKeyDown checks it before treating
        /// Enter as Apply.
        /// </summary>
        public override bool TabControlFocused
        {
            get
            {
                return this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.TabControlFocused;
            }
        }
        /// <summary>
        /// While S, F or P is held, clear actions are reported as disabled, so they stay off during
        /// picking. Otherwise the base rule applies.
        /// </summary>
        public override bool ItemClearActionDisabled
        {
            get
            {
                if (this.modelDesigner.mainForm.Key_S_Down || this.modelDesigner.mainForm.Key_F_Down || this.modelDesigner.mainForm.Key_P_Down)
                {
                    return true;
                }
                return base.ItemClearActionDisabled;
            }
        }
		/// <summary>
		/// Caches the loft control's combo boxes and subscribes to its events once, at
		/// construction. It also marks item selection as locked and vertex rendering as hidden
		/// while the loft runs.
		/// </summary>
		public CurveLoftOp_NotGood(ModelDesigner modelDesigner): base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxLoft, modelDesigner.mainForm.vertexModControl.curveLoftCtrl)
        {
			this.helpKeyString = "Topics\\Modeling\\Vertex Section\\Spline Vertex\\Spline Loft.htm";
            this.gbxSettings = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.gbxMain;
			this.itemSelectionOpLocked = true;
            this.hideVertexRender = true;
            this.cmbxPathCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxPathCurve;
            this.cmbxRadiusCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxRadiusCurve;
            this.cmbxScaleCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxScaleCurve;
            this.cmbxScaleCurveZ = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxScaleCurveZ;
            this.cmbxMoveScaleCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxMoveScaleCurve;
            this.cmbxTwistScaleCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxTwistScaleCurve;
            this.cmbxProfileSecondCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxProfileSecondCurve;
            this.cmbxProfileInterpulateCurve = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxProfileInterpulateCurve;

            // Three loft-control notifications only set updateInWait and request a redraw; the
            // rebuild itself happens in Update.
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.onLineListCornerScaleOptionChanged += new CurveLoftCtrl.OnLineListCornerScaleOptionChanged(OnLineListCornerScaleOptionChanged);
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.onConstraintAxisChanged += new CurveLoftCtrl.OnConstraintAxisChanged(OnConstraintAxisChanged);
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.onInputValueChanged += new CurveLoftCtrl.OnInputValueChanged(OnInputValueChanged);
			// Apply commits the preview. btnE asks for the setup to be kept for the next Begin.
			modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxApply.Click += new System.EventHandler(this.cbxApply_Click);
			modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnE.Click += new System.EventHandler(this.btnE_Click);

            // Picking a name rebuilds only when the combo has focus. Each reset button clears its
            // combo, forgets its saved name and rebuilds.
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cmbxPathCurve.SelectedIndexChanged += new EventHandler(this.cmbxPathCurve_SelectedIndexChanged);
            this.cmbxRadiusCurve.SelectedIndexChanged += new EventHandler(this.cmbxRadiusCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetRadiusLookupCurve.Click += new EventHandler(this.btnResetRadiusLookupCurve_Click);
            this.cmbxScaleCurve.SelectedIndexChanged += new EventHandler(this.cmbxScaleCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetScaleLookupCurve.Click += new EventHandler(this.btnResetScaleLookupCurve_Click);
            this.cmbxScaleCurveZ.SelectedIndexChanged += new EventHandler(this.cmbxScaleCurveZ_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetScaleLookupCurveZ.Click += new EventHandler(this.btnResetScaleLookupCurveZ_Click);
            this.cmbxMoveScaleCurve.SelectedIndexChanged += new EventHandler(this.cmbxMoveScaleCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetMoveScaleLookupCurve.Click += new EventHandler(this.btnResetMoveScaleLookupCurve_Click);
            this.cmbxTwistScaleCurve.SelectedIndexChanged += new EventHandler(this.cmbxTwistScaleCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetTwistScaleLookupCurve.Click += new EventHandler(this.btnResetTwistScaleLookupCurve_Click);
            this.cmbxProfileSecondCurve.SelectedIndexChanged += new EventHandler(this.cmbxProfileSecondCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetSecondProfileCurve.Click += new EventHandler(this.btnResetProfileSecondLookupCurve_Click);
            this.cmbxProfileInterpulateCurve.SelectedIndexChanged += new EventHandler(this.cmbxProfileInterpulateCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.curveLoftCtrl.btnResetProfileInterpulateCurve.Click += new EventHandler(this.btnResetProfileInterpulateLookupCurve_Click);

            modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxFlipPoly.CheckedChanged += new System.EventHandler(this.cbxFlipPoly_CheckedChanged);

            // All eight edit check boxes share one handler, which tells them apart by sender.
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.CheckedChanged += new EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.CheckedChanged += new EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.CheckedChanged += new EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.CheckedChanged += new EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.CheckedChanged += new EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.CheckedChanged += new EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.CheckedChanged += new EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.CheckedChanged += new EventHandler(this.cbxEditCurve_CheckedChanged);

            // The control asks for a starting tube radius through this event.
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.onInitializeTubeRadiusValue += new CurveLoftCtrl.OnInitializeTubeRadiusValue(this.OnInitializeTubeRadiusValue);
        }
        /// <summary>
        /// Returns two cue strings naming the start-curve and finish-curve actions together with
        /// the keys S and F.
        /// </summary>
        public override ArrayList GetOperationCueStrs()
        {
            return new ArrayList()
				{
					"Start curve<>S",
					"Finish curve<>F"
				};
        }
        /// <summary>
        /// Seeds the tube radius field with 1% of the current object's ObjectRadius; for example, a
        /// radius of 250 gives 2.5. It does nothing when there is no current character or that
        /// character has no object.
        /// </summary>
        private void OnInitializeTubeRadiusValue()
        {
            if (this.modelDesigner.CharacterCurrent != null && this.modelDesigner.CharacterCurrent.CharacterObject != null)
            {
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nTxtPairRadius.Value = 0.01f * ((LanlaNor.BasicVisibleObject)this.modelDesigner.CharacterCurrent.CharacterObject).ObjectRadius;
            }
        }
        /// <summary>
        /// These three handlers defer the rebuild: they set updateInWait and ask for a redraw, and
        /// Update does the work.
        /// </summary>
        private void OnLineListCornerScaleOptionChanged()
        {
            this.updateInWait = true;
            this.graphicWindow.UpdateAllViews();
        }
        private void OnConstraintAxisChanged()
        {
            this.updateInWait = true;
            this.graphicWindow.UpdateAllViews();
        }
        private void OnInputValueChanged()
        {
            this.updateInWait = true;
            this.graphicWindow.UpdateAllViews();
        }
        /// <summary>
        /// Runs the deferred rebuild before the base update. The flag is cleared first, so a change
        /// raised during CreateObject schedules another rebuild instead of being lost.
        /// </summary>
        public override void Update()
        {
            if (this.updateInWait)
            {
                this.updateInWait = false;
                this.CreateObject(true);
            }
            base.Update();
        }
        /// <summary>
        /// Resolves a combo selection to the first non-mesh character in meshSplineCharacters with
        /// that exact name. It returns null when nothing is selected or no spline of that name is
        /// left.
        /// </summary>
        private CharacterHolder GetCurveCharacter(ComboBox cmbx)
        {
            CharacterHolder returnVal = null;
            if (cmbx.SelectedIndex != -1)
            {
                string name = (string)cmbx.Items[cmbx.SelectedIndex];
                foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
                {
                    if (!cc.isMeshObject && cc.name == name)
                    {
                        returnVal = cc;
                        break;
                    }
                }
            }
            return returnVal;
        }
        /// <summary>
        /// Brings the eight edit check boxes in line with their combos. A checked box whose combo
        /// no longer resolves is unchecked, and an unchecked box whose combo resolves to the
        /// current character is checked. Each change here raises cbxEditCurve_CheckedChanged. The
        /// method does nothing while a selection change is in progress.
        /// </summary>
        private void UpdateCurveEditButtonStates()
        {
            if (this.changingCharacterSelection)
            {
                return;
            }

            // Radius pair first; the seven blocks after it apply the same test to the other pairs,
            // in the same order cbxEditCurve_CheckedChanged uses to map senders.
            ComboBox cmbx = this.cmbxRadiusCurve;
            CheckBox checkbox = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius;
            CharacterHolder cc = this.GetCurveCharacter(cmbx);
            if (checkbox.Checked)
            {
                if (cc == null)
                {
                    checkbox.Checked = false;
                }
            }
            else if (cc == this.modelDesigner.characterCurrent)
            {
                checkbox.Checked = true;
            }
            
            cmbx = this.cmbxScaleCurve;
            checkbox = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale;
            cc = this.GetCurveCharacter(cmbx);
            if (checkbox.Checked)
            {
                if (cc == null)
                {
                    checkbox.Checked = false;
                }
            }
            else if (cc == this.modelDesigner.characterCurrent)
            {
                checkbox.Checked = true;
            }
            
            cmbx = this.cmbxScaleCurveZ;
            checkbox = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ;
            cc = this.GetCurveCharacter(cmbx);
            if (checkbox.Checked)
            {
                if (cc == null)
                {
                    checkbox.Checked = false;
                }
            }
            else if (cc == this.modelDesigner.characterCurrent)
            {
                checkbox.Checked = true;
            }

            cmbx = this.cmbxMoveScaleCurve;
            checkbox = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove;
            cc = this.GetCurveCharacter(cmbx);
            if (checkbox.Checked)
            {
                if (cc == null)
                {
                    checkbox.Checked = false;
                }
            }
            else if (cc == this.modelDesigner.characterCurrent)
            {
                checkbox.Checked = true;
            }
            
            cmbx = this.cmbxTwistScaleCurve;
            checkbox = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist;
            cc = this.GetCurveCharacter(cmbx);
            if (checkbox.Checked)
            {
                if (cc == null)
                {
                    checkbox.Checked = false;
                }
            }
            else if (cc == this.modelDesigner.characterCurrent)
            {
                checkbox.Checked = true;
            }

            cmbx = this.cmbxPathCurve;
            checkbox = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath;
            cc = this.GetCurveCharacter(cmbx);
            if (checkbox.Checked)
            {
                if (cc == null)
                {
                    checkbox.Checked = false;
                }
            }
            else if (cc == this.modelDesigner.characterCurrent)
            {
                checkbox.Checked = true;
            }

            cmbx = this.cmbxProfileSecondCurve;
            checkbox = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond;
            cc = this.GetCurveCharacter(cmbx);
            if (checkbox.Checked)
            {
                if (cc == null)
                {
                    checkbox.Checked = false;
                }
            }
            else if (cc == this.modelDesigner.characterCurrent)
            {
                checkbox.Checked = true;
            }

            cmbx = this.cmbxProfileInterpulateCurve;
            checkbox = this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate;
            cc = this.GetCurveCharacter(cmbx);
            if (checkbox.Checked)
            {
                if (cc == null)
                {
                    checkbox.Checked = false;
                }
            }
            else if (cc == this.modelDesigner.characterCurrent)
            {
                checkbox.Checked = true;
            }
        }
        /// <summary>
        /// Handler shared by the eight edit check boxes. Checking a box makes that box's spline the
        /// current character and unchecks the other boxes. When no box is left checked, the first
        /// profile becomes current again and the second profile is selected again.
        /// </summary>
        private void cbxEditCurve_CheckedChanged(object sender, System.EventArgs e)
        {
            // The lock is taken by the same thread again in the nested calls below, because
            // unchecking other boxes re-enters this handler.
            lock (this)
            {
                // Set before the current character changes, so CreateObject and
                // UpdateCurveEditButtonStates return early meanwhile.
                this.changingCharacterSelection = true;
                this.modelDesigner.changeFlags.selectionChanged = true;
                // The shared sub-operation handling in AnimationDesignForm runs first, whether or
                // not this operation is active.
                AnimationDesignForm.cbxSubOperation_CheckedChanged((CheckBox)sender, e);
                if (this.active)
                {
                    // Only a newly checked box switches characters; an unchecked box goes straight
                    // to the all-unchecked test below.
                    if (((CheckBox)sender).Checked)
                    {
                        ComboBox cmbx = null;
                        if (sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius)
                        {
                            cmbx = this.cmbxRadiusCurve;
                        }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale)
                        {
                            cmbx = this.cmbxScaleCurve;
                        }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ)
                        {
                            cmbx = this.cmbxScaleCurveZ;
                        }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove)
                        {
                            cmbx = this.cmbxMoveScaleCurve;
                        }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist)
                        {
                            cmbx = this.cmbxTwistScaleCurve;
                        }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath)
                        {
                            cmbx = this.cmbxPathCurve;
                        }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond)
                        {
                            cmbx = this.cmbxProfileSecondCurve;
                        }
                        else if (sender == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate)
                        {
                            cmbx = this.cmbxProfileInterpulateCurve;
                        }

                        if (cmbx != null)
                        {
                            CharacterHolder cc = this.GetCurveCharacter(cmbx);
                            if (cc == null)
                            {
                                ((CheckBox)sender).Checked = false;
                            }
                            else
                            {
                                // The resolved spline becomes current. A combo that resolves to
                                // nothing unchecks the box instead, which re-enters this handler
                                // with Checked false.
                                if (this.modelDesigner.CharacterCurrent != cc)
                                {
                                    this.modelDesigner.CharacterCurrent = cc;
                                }
                                if (this.mainCharacter2 != null)
                                {
                                    this.mainCharacter2.Selected = false;
                                }
                                this.modelDesigner.changeFlags.selectionChanged = true;
                                // The overload unchecks the other seven boxes, leaving at most one
                                // checked; each uncheck re-enters this handler.
                                this.cbxEditCurve_CheckedChanged((CheckBox)sender);
                            }
                        }
                    }
                    // With no edit box checked, selection returns to the loft's own profiles.
                    // Every other spline is deselected, mainCharacter becomes current if it is
                    // still in meshSplineCharacters, and mainCharacter2 is selected again under
                    // the same condition.
                    if (!this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked
                      && !this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked
                      && !this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked
                      && !this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked
                      && !this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked
                      && !this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked
                      && !this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked
                      && !this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked
                      )
                    {
                        foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
                        {
                            if (cc != this.mainCharacter && cc != this.mainCharacter2)
                            {
                                cc.Selected = false;
                            }
                        }
                        if (this.modelDesigner.characterCurrent != this.mainCharacter
                          && this.modelDesigner.meshSplineCharacters.Contains(this.mainCharacter)
                        )
                        {
                            this.modelDesigner.CharacterCurrent = this.mainCharacter;
                        }
                        if (this.mainCharacter2 != null
                          && this.modelDesigner.meshSplineCharacters.Contains(this.mainCharacter2)
                        )
                        {
                            this.mainCharacter2.Selected = true;
                        }
                        this.modelDesigner.changeFlags.selectionChanged = true;
                    }
                }
                this.changingCharacterSelection = false;
            }
        }
        /// <summary>
        /// Unchecks every edit box except the given one. A check box that is not one of the eight
        /// changes nothing.
        /// </summary>
        private void cbxEditCurve_CheckedChanged(CheckBox checkBox)
        {
            if (checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius)
            {
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale)
            {
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
           }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ)
            {
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove)
            {
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist)
            {
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath)
            {
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond)
            {
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;
            }
            else if (checkBox == this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate)
            {
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
                this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
            }
        }
        /// <summary>
        /// Polygon winding is fixed when polygons are created, so flipping needs a full rebuild.
        /// </summary>
        private void cbxFlipPoly_CheckedChanged(object sender, System.EventArgs e)
        {
            this.CreateObject(true);
        }
        /// <summary>
        /// Updates pathCurveCharacter from the chosen name even for a programmatic change. It
        /// rebuilds and saves names only for a change made while the combo has focus.
        /// </summary>
        private void cmbxPathCurve_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.cmbxPathCurve.SelectedIndex != -1)
            {
                // Cleared first, so a name that no longer resolves leaves no stale path.
                this.pathCurveCharacter = null;
                string name = (string)this.cmbxPathCurve.Items[this.cmbxPathCurve.SelectedIndex];
                foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
                {
                    if (!cc.isMeshObject && cc.name == name)
                    {
                        this.pathCurveCharacter = cc;
                        break;
                    }
                }
                // ContainsFocus is false when SetLookupCurveContents restores a selection or
                // OnMouseDown picks one. This avoids one rebuild per restored combo; OnMouseDown
                // rebuilds on its own.
                if (((Control)sender).ContainsFocus)
                {
                    this.CreateObject(true);
                    this.SaveCurveNames();
                }
            }
        }
        /// <summary>
        /// Same focus rule as the path combo. The radius spline itself is looked up again whenever
        /// CreateComponent reads LookupRadiusCharacter.
        /// </summary>
        private void cmbxRadiusCurve_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.cmbxRadiusCurve.SelectedIndex != -1)
            {
                if (((Control)sender).ContainsFocus)
                {
                    this.CreateObject(true);
                    this.SaveCurveNames();
                }
            }
        }
        /// <summary>
        /// Clears the radius lookup. SaveCurveNames runs while the combo has no selection, so it
        /// leaves radiusCurveNameSave unchanged. The next line nulls that name so a later refill
        /// does not reselect the spline.
        /// </summary>
        private void btnResetRadiusLookupCurve_Click(object sender, System.EventArgs e)
        {
            if (this.cmbxRadiusCurve.SelectedIndex != -1)
            {
                this.cmbxRadiusCurve.SelectedIndex = -1;
                this.cmbxRadiusCurve.Text = string.Empty;
                this.SaveCurveNames();
                this.radiusCurveNameSave = null;
                this.CreateObject(true);
            }
        }
        /// <summary>
        /// Scale lookup combo: rebuilds and saves only on a focused change.
        /// </summary>
        private void cmbxScaleCurve_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.cmbxScaleCurve.SelectedIndex != -1)
            {
                if (((Control)sender).ContainsFocus)
                {
                    this.CreateObject(true);
                    this.SaveCurveNames();
                }
            }
        }
        /// <summary>
        /// Same reset sequence as the radius lookup, for the scale lookup.
        /// </summary>
        private void btnResetScaleLookupCurve_Click(object sender, System.EventArgs e)
        {
            if (this.cmbxScaleCurve.SelectedIndex != -1)
            {
                this.cmbxScaleCurve.SelectedIndex = -1;
                this.cmbxScaleCurve.Text = string.Empty;
                this.SaveCurveNames();
                this.scaleCurveNameSave = null;
                this.CreateObject(true);
            }
        }
        /// <summary>
        /// Z scale lookup combo: rebuilds and saves only on a focused change.
        /// </summary>
        private void cmbxScaleCurveZ_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.cmbxScaleCurveZ.SelectedIndex != -1)
            {
                if (((Control)sender).ContainsFocus)
                {
                    this.CreateObject(true);
                    this.SaveCurveNames();
                }
            }
        }
        /// <summary>
        /// Same reset sequence, for the Z scale lookup.
        /// </summary>
        private void btnResetScaleLookupCurveZ_Click(object sender, System.EventArgs e)
        {
            if (this.cmbxScaleCurveZ.SelectedIndex != -1)
            {
                this.cmbxScaleCurveZ.SelectedIndex = -1;
                this.cmbxScaleCurveZ.Text = string.Empty;
                this.SaveCurveNames();
                this.scaleCurveZNameSave = null;
                this.CreateObject(true);
            }
        }
        /// <summary>
        /// Move lookup combo: rebuilds and saves only on a focused change.
        /// </summary>
        private void cmbxMoveScaleCurve_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.cmbxMoveScaleCurve.SelectedIndex != -1)
            {
                if (((Control)sender).ContainsFocus)
                {
                    this.CreateObject(true);
                    this.SaveCurveNames();
                }
            }
        }
        /// <summary>
        /// Same reset sequence, for the move lookup.
        /// </summary>
        private void btnResetMoveScaleLookupCurve_Click(object sender, System.EventArgs e)
        {
            if (this.cmbxMoveScaleCurve.SelectedIndex != -1)
            {
                this.cmbxMoveScaleCurve.SelectedIndex = -1;
                this.cmbxMoveScaleCurve.Text = string.Empty;
                this.SaveCurveNames();
                this.moveScaleCurveNameSave = null;
                this.CreateObject(true);
            }
        }
        /// <summary>
        /// Twist lookup combo: rebuilds and saves only on a focused change.
        /// </summary>
        private void cmbxTwistScaleCurve_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.cmbxTwistScaleCurve.SelectedIndex != -1)
            {
                if (((Control)sender).ContainsFocus)
                {
                    this.CreateObject(true);
                    this.SaveCurveNames();
                }
            }
        }
        /// <summary>
        /// Same reset sequence, for the twist lookup.
        /// </summary>
        private void btnResetTwistScaleLookupCurve_Click(object sender, System.EventArgs e)
        {
            if (this.cmbxTwistScaleCurve.SelectedIndex != -1)
            {
                this.cmbxTwistScaleCurve.SelectedIndex = -1;
                this.cmbxTwistScaleCurve.Text = string.Empty;
                this.SaveCurveNames();
                this.twistScaleCurveNameSave = null;
                this.CreateObject(true);
            }
        }
        /// <summary>
        /// Second-profile combo: rebuilds and saves only on a focused change.
        /// </summary>
        private void cmbxProfileSecondCurve_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.cmbxProfileSecondCurve.SelectedIndex != -1)
            {
                if (((Control)sender).ContainsFocus)
                {
                    this.CreateObject(true);
                    this.SaveCurveNames();
                }
            }
        }
        /// <summary>
        /// Same reset sequence, for the second-profile combo.
        /// </summary>
        private void btnResetProfileSecondLookupCurve_Click(object sender, System.EventArgs e)
        {
            if (this.cmbxProfileSecondCurve.SelectedIndex != -1)
            {
                this.cmbxProfileSecondCurve.SelectedIndex = -1;
                this.cmbxProfileSecondCurve.Text = string.Empty;
                this.SaveCurveNames();
                this.profileSecondCurveNameSave = null;
                this.CreateObject(true);
            }
        }
        /// <summary>
        /// Interpolation-profile combo: rebuilds and saves only on a focused change.
        /// </summary>
        private void cmbxProfileInterpulateCurve_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.cmbxProfileInterpulateCurve.SelectedIndex != -1)
            {
                if (((Control)sender).ContainsFocus)
                {
                    this.CreateObject(true);
                    this.SaveCurveNames();
                }
            }
        }
        /// <summary>
        /// Same reset sequence, for the interpolation-profile combo.
        /// </summary>
        private void btnResetProfileInterpulateLookupCurve_Click(object sender, System.EventArgs e)
        {
            if (this.cmbxProfileInterpulateCurve.SelectedIndex != -1)
            {
                this.cmbxProfileInterpulateCurve.SelectedIndex = -1;
                this.cmbxProfileInterpulateCurve.Text = string.Empty;
                this.SaveCurveNames();
                this.profileInterpulateCurveNameSave = null;
                this.CreateObject(true);
            }
        }
		/// <summary>
		/// Starts the operation in this order: cap two segment fields at 100, drop profiles deleted
		/// since the last session, pick the profiles unless reuse after btnE applies, fill the
		/// combos, build the first preview, and only then run the base Begin.
		/// </summary>
		public override void Begin()
		{
			// For example, a stored value of 250 is set back to 100; values at or below 100 are
			// written back unchanged.
			this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCtrlPairSegsA.SetValue(Math.Min(100.0f, this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCtrlPairSegsA.GetValue()));
			this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCtrlPairSegsB.SetValue(Math.Min(100.0f, this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCtrlPairSegsB.GetValue()));


            // A profile no longer in AllCharacters is forgotten here, before the reuse test below.
            if (this.mainCharacter != null && !this.modelDesigner.AllCharacters.Contains(this.mainCharacter))
            {
                this.mainCharacter = null;
            }
            if (this.mainCharacter2 != null && !this.modelDesigner.AllCharacters.Contains(this.mainCharacter2))
            {
                this.mainCharacter2 = null;
            }

            // After btnE the previous first profile is kept. Otherwise, or if it was dropped
            // above, the current character is taken when it is a spline whose first curve has at
            // least two points. If it fails that test, mainCharacter keeps its old value.
            if (!this.isInExitMode || this.mainCharacter == null)
            {
                if (this.modelDesigner.characterCurrent != null)
                {
                    if (!this.modelDesigner.characterCurrent.isMeshObject)
                    {
						if (((Curve)((CurveCharacter)this.modelDesigner.characterCurrent.character).curves[0]).points.Count > 1)
						{
							this.mainCharacter = this.modelDesigner.characterCurrent;
						}
                    }
                }
            }

            // The second profile needs exactly two selected editable splines; it is the one that
            // is not mainCharacter and has at least two points. With one, three or more selected,
            // mainCharacter2 keeps its previous value.
            if (!this.isInExitMode || this.mainCharacter2 == null)
            {
                ArrayList selectedSplines = this.modelDesigner.AllSelectedEditableSplineCharacters;
                if (selectedSplines.Count == 2)
                {
                    foreach (CharacterHolder cc in selectedSplines)
                    {
                        if (cc != this.mainCharacter)
                        {
                            if (!cc.isMeshObject)
                            {
                                if (((Curve)((CurveCharacter)cc.character).curves[0]).points.Count > 1)
                                {
                                    this.mainCharacter2 = cc;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Reuse happens once: the flag is cleared before the combos are filled and the preview
            // is built.
            this.isInExitMode = false;
            // false: the names saved at the last Exit are used as they stand to reselect the
            // splines.
            this.SetLookupCurveContents(false);
            this.CreateObject(true);

			base.Begin();
		}
        /// <summary>
        /// Shows the float tool window for this operation on the main form.
        /// </summary>
        protected override void OpenFloatWindow()
        {
            this.modelDesigner.visualToolFloatControl.PutOnShow(this, this.graphicWindow.mainForm);
        }
		/// <summary>
		/// Ends the operation. It saves the combo names, turns off highlighting on the path spline,
		/// on the hovered spline and on each unselected spline, and clears the whole setup unless
		/// btnE asked to keep it.
		/// </summary>
		public override void Exit()
		{
            this.SaveCurveNames();
            this.changingCharacterSelection = false;
            if (this.pathCurveCharacter != null)
            {
                CurveCharacter.SetCurveHighlightStatus((CurveCharacter)this.pathCurveCharacter.CharacterObject, 0, false);
            }
            if (this.underCurveCharacter != null)
            {
                CurveCharacter.SetCurveHighlightStatus((CurveCharacter)this.underCurveCharacter.CharacterObject, 0, false);
            }
            // Selected splines keep their highlight state; only unselected ones are reset.
            foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
            {
                if (!cc.Selected && !cc.isMeshObject)
                {
                    CurveCharacter.SetCurveHighlightStatus((CurveCharacter)cc.CharacterObject, 0, false);
                }
            }
            // With isInExitMode set, the profiles, loft list and preview remain until the next
            // Begin. CancelModifier clears the flag first, so in that case everything is reset
            // here.
            if (!this.isInExitMode)
            {
                this.ClearSetupInfo();
            }
			base.Exit();
		}
        /// <summary>
        /// Resets the session. It unchecks the edit boxes, disposes the preview unless the designer
        /// already holds it, empties the combos and the loft list, and makes the first profile
        /// current again before forgetting both profiles.
        /// </summary>
        public void ClearSetupInfo()
        {
            // Each uncheck raises cbxEditCurve_CheckedChanged. If the operation is still active,
            // the handler restores mainCharacter as current once no box is left checked, because
            // mainCharacter is still set at this point.
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditRadius.Checked = false;
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScale.Checked = false;
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditScaleZ.Checked = false;
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditMove.Checked = false;
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditTwist.Checked = false;
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxEditPath.Checked = false;
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileSecond.Checked = false;
            this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxExitProfileInterpulate.Checked = false;

            // A preview that already sits in meshSplineCharacters belongs to the designer and is
            // not disposed. As elsewhere, the field is nulled before Dispose.
            if (this.character != null)
            {
                if (!this.modelDesigner.meshSplineCharacters.Contains(this.character))
                {
                    CharacterHolder tmpHolder = this.character;
                    this.character = null;
                    tmpHolder.Dispose();
                }
            }
            this.splinePoints = null;
            this.cmbxPathCurve.Items.Clear();
            this.cmbxRadiusCurve.Items.Clear();
            this.cmbxScaleCurve.Items.Clear();
            this.cmbxScaleCurveZ.Items.Clear();
            this.cmbxMoveScaleCurve.Items.Clear();
            this.cmbxTwistScaleCurve.Items.Clear();
            this.cmbxProfileSecondCurve.Items.Clear();
            this.cmbxProfileInterpulateCurve.Items.Clear();
            this.pathCurveCharacter = null;
            this.underCurveCharacter = null;
            // Making mainCharacter current before forgetting it leaves the designer on the spline
            // the session started from.
            if (this.mainCharacter != null)
            {
                if (this.modelDesigner.characterCurrent != this.mainCharacter)
                {
                    this.modelDesigner.CharacterCurrent = this.mainCharacter;
                }
                this.mainCharacter = null;
            }
            this.mainCharacter2 = null;
            this.loftSplines.Clear();
        }
		/// <summary>
		/// Draws each preview component's faces, then its edges, with lighting off, a colored
		/// vertex format, no texture and the selection material. Lighting is restored after each
		/// component. Nothing is drawn while the hide-unselected operation's key and its mouse
		/// button are both held.
		/// </summary>
		public override void Render()
		{
            if (!(this.modelDesigner.graphicWindow.hideUnselectedCharacterOp.KeyDowned()
                  && this.modelDesigner.graphicWindow.hideUnselectedCharacterOp.MouseButtonMatched(this.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton)
                ))
            {
                if (this.character != null)
                {
                    foreach (Component comp in this.character.components)
                    {
                        comp.Render();

                        Device device = this.modelDesigner.graphicWindow.device;
                        // The lighting state is read back here so it can be put back after the
                        // edge pass.
                        bool oldLighting = device.GetRenderState(RenderState.Lighting) != 0;
                        device.SetRenderState(RenderState.Lighting, false);
                        device.VertexFormat = CustomVertex.PositionColored.Format;
                        device.SetTexture(0, null);
                        device.Material = Component.polygonSelectionMaterial;


                        Component.DeviceDrawEdgeNotInitilized = true;
                        comp.RenderEdges();
                        Component.DeviceDrawEdgeNotInitilized = true;

                        device.SetRenderState(RenderState.Lighting, oldLighting);
                    }
                    
                }
            }
			base.Render();
		}
		/// <summary>
		/// Draws the preview mesh with alpha blending. The device states mirrored in Character's
		/// static fields are captured first, the mesh is drawn without solid materials, the
		/// captured states are written back, and the light enable state is refreshed.
		/// </summary>
		public override void RenderMesh()
		{
            if (!(this.modelDesigner.graphicWindow.hideUnselectedCharacterOp.KeyDowned()
                  && this.modelDesigner.graphicWindow.hideUnselectedCharacterOp.MouseButtonMatched(this.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton)
                ))
            {
                if (this.character != null)
                {
                    bool OldLightingEnable = this.graphicWindow.device.GetRenderState(SlimDX.Direct3D9.RenderState.Lighting) != 0;
                    Character.DeviceLightingEnanbled = OldLightingEnable;
                    Character.DeviceSpecularEnable = !(this.graphicWindow.device.GetRenderState(RenderState.SpecularEnable) == 0);
                    bool OldFogEnable = this.graphicWindow.device.GetRenderState(RenderState.FogEnable) != 0;
                    Cull OldCull = (Cull)this.graphicWindow.device.GetRenderState(RenderState.CullMode);
                    Character.DeviceCull = OldCull;
                    FillMode OldFillMode = (FillMode)this.graphicWindow.device.GetRenderState(RenderState.FillMode);
                    Character.DeviceFillMode = OldFillMode;

                    Character.DeviceColorArgument1 = (TextureArgument)this.graphicWindow.device.GetTextureStageState(0, TextureStage.ColorArg1);
                    Character.DeviceColorArgument2 = (TextureArgument)this.graphicWindow.device.GetTextureStageState(0, TextureStage.ColorArg2);
                    Character.DeviceColorOperation = (TextureOperation)this.graphicWindow.device.GetTextureStageState(0, TextureStage.ColorOperation);

                    Character.DeviceAlphaArgument1 = (TextureArgument)this.graphicWindow.device.GetTextureStageState(0, TextureStage.AlphaArg1);
                    Character.DeviceAlphaArgument2 = (TextureArgument)this.graphicWindow.device.GetTextureStageState(0, TextureStage.AlphaArg2);
                    Character.DeviceAlphaOperation = (TextureOperation)this.graphicWindow.device.GetTextureStageState(0, TextureStage.AlphaOperation);

                    // Source alpha over inverse source alpha: a fragment with alpha 0.3 keeps 70%
                    // of what lies behind it.
                    this.graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, true);
                    this.graphicWindow.device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
                    this.graphicWindow.device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
                    this.character.CharacterObject.renderSolidMaterials = false;
                    this.character.CharacterObject.Render();

                    this.graphicWindow.device.SetRenderState(RenderState.Lighting, OldLightingEnable);
                    this.graphicWindow.device.SetRenderState(RenderState.FogEnable, OldFogEnable);
                    this.graphicWindow.device.SetRenderState(RenderState.CullMode, OldCull);
                    this.graphicWindow.device.SetRenderState(RenderState.FillMode, OldFillMode);
                    this.graphicWindow.device.SetRenderState(RenderState.SpecularEnable, Character.DeviceSpecularEnable);
                    this.graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, false);

                    this.graphicWindow.device.SetTextureStageState(0, TextureStage.ColorArg1, Character.DeviceColorArgument1);
                    this.graphicWindow.device.SetTextureStageState(0, TextureStage.ColorArg2, Character.DeviceColorArgument2);
                    this.graphicWindow.device.SetTextureStageState(0, TextureStage.ColorOperation, Character.DeviceColorOperation);

                    this.graphicWindow.device.SetTextureStageState(0, TextureStage.AlphaArg1, Character.DeviceAlphaArgument1);
                    this.graphicWindow.device.SetTextureStageState(0, TextureStage.AlphaArg2, Character.DeviceAlphaArgument2);
                    this.graphicWindow.device.SetTextureStageState(0, TextureStage.AlphaOperation, Character.DeviceAlphaOperation);

                    this.graphicWindow.RefreshLightEnable();
                }
            }
			base.RenderMesh();
		}
		/// <summary>
		/// When the current character changes, the names are saved, the combos are refilled and the
		/// edit boxes are resynced.
		/// </summary>
		public override void OnCharacterChanged()
		{
            this.SetLookupCurveContents(true);

            UpdateCurveEditButtonStates();
			base.OnCharacterChanged();
		}
		/// <summary>
		/// Marks the preview's selection as changed, so the new edge color reaches the preview.
		/// </summary>
		public override void OnEdgeColorChanged()
		{
			if (this.character != null)
			{
				this.character.selectionChanged = true;
			}
			base.OnEdgeColorChanged();
		}
        /// <summary>
        /// Rebuilds the preview when any modified spline feeds the loft: either profile, the path,
        /// any lookup spline or any picked loft spline. One match is enough, so the loop stops at
        /// the first one.
        /// </summary>
        public override void OnCurveModified(ArrayList curveCharacters)
        {
            if (curveCharacters != null)
            {
                // All participating characters are resolved once before the loop, because each
                // lookup getter scans meshSplineCharacters.
                CharacterHolder profileCharacter = this.ProfileCharacter;
                CharacterHolder cp = this.mainCharacter2;
                CharacterHolder path = this.PathCharacter;
                CharacterHolder radiusCC = this.LookupRadiusCharacter;
                CharacterHolder scaleCC = this.LookupScaleCharacter;
                CharacterHolder scaleCCZ = this.LookupScaleZCharacter;
                CharacterHolder moveScaleCC = this.LookupMoveScaleCharacter;
                CharacterHolder twistScaleCC = this.LookupTwistScaleCharacter;
                CharacterHolder secondProfile = this.ProfileSecondCharacter;
                CharacterHolder interpulateProfile = this.ProfileInterpulateCharacter;
                bool needReloft = false;
                foreach (CharacterHolder cc in curveCharacters)
                {
                    if (cc != null)
                    {
                        // The path counts only outside round tube style. In that style
                        // pathCurveCharacter is mainCharacter, which is already matched as the
                        // profile.
                        if (cc == profileCharacter
                          || cc == cp
                          || (cc == path && ! this.roundTubeStyle)
                          || cc == radiusCC
                          || cc == scaleCC
                          || cc == scaleCCZ
                          || cc == moveScaleCC
                          || cc == twistScaleCC
                          || cc == secondProfile
                          || cc == interpulateProfile
                          || loftSplines.Contains(cc))
                        {
                            needReloft = true;
                            break;
                        }
                    }
                }
                if (needReloft)
                {
                    this.CreateObject(true);
                }
            }
            base.OnCurveModified(curveCharacters);
        }
		/// <summary>
		/// Deselects every selected point on the current spline's first curve. It returns true and
		/// flags a selection change only when at least one point was deselected. It returns false
		/// for a mesh, for no current character, or when nothing was selected.
		/// </summary>
		public override bool ClearHoldingData()
		{
			if (this.modelDesigner.characterCurrent != null)
			{
				if (!this.modelDesigner.characterCurrent.isMeshObject)
				{
					Curve curve = (Curve)((CurveCharacter)this.modelDesigner.characterCurrent.CharacterObject).curves[0];
					bool needUpdate = false;
					foreach (CubicPoint pnt in curve.points)
					{
						if (pnt.selected)
						{
							pnt.selected = false;
							needUpdate = true;
						}
					}

					if (needUpdate)
					{
						this.modelDesigner.changeFlags.selectionChanged = true;
						return true;
					}
				}
			}
			return false;
		}
		public override void OnAppFormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter commits the preview through cbxApply_Click unless the settings tab control
            // reports focus.
            if (e.KeyCode == System.Windows.Forms.Keys.Return
                || e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                if (!this.TabControlFocused)
                {
                    this.cbxApply_Click(null, null);
                    this.modelDesigner.changeFlags.selectionChanged = true;
                }
            }

            base.OnAppFormKeyDown(sender, e);
        }
        public override void OnAppFormKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            base.OnAppFormKeyUp(sender, e);
        }
		/// <summary>
		/// Mouse picking, active only while S, F or P is held; the base handler is reached only in
		/// that case too. With a spline under the cursor, S with the left button makes it the
		/// radius lookup, F with the left button makes it the scale lookup, and P adds it (left) or
		/// removes it (right) from the loft list. A right click away from any spline clears the
		/// loft list.
		/// </summary>
		public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (this.modelDesigner.mainForm.Key_S_Down || this.modelDesigner.mainForm.Key_F_Down || this.modelDesigner.mainForm.Key_P_Down)
            {
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    if (this.underCurveCharacter != null)
                    {
                        if (this.modelDesigner.mainForm.Key_S_Down)
                        {
                            if (e.Button == MouseButtons.Left)
                            {
                                // Finds the hovered spline's name in the combo; the rebuild and
                                // name save run only when the selection actually changes. A spline
                                // left out of the list, because it is closed, hidden or has break
                                // points, cannot be picked this way.
                                for (int nCtrOfCmbxItems = 0; nCtrOfCmbxItems < this.cmbxRadiusCurve.Items.Count; nCtrOfCmbxItems++)
                                {
                                    if ((string)this.cmbxRadiusCurve.Items[nCtrOfCmbxItems] == this.underCurveCharacter.name)
                                    {
                                        if (this.cmbxRadiusCurve.SelectedIndex != nCtrOfCmbxItems)
                                        {
                                            this.cmbxRadiusCurve.SelectedIndex = nCtrOfCmbxItems;
                                            this.CreateObject(true);
                                            this.SaveCurveNames();
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else if (this.modelDesigner.mainForm.Key_F_Down)
                        {
                            if (e.Button == MouseButtons.Left)
                            {
                                for (int nCtrOfCmbxItems = 0; nCtrOfCmbxItems < this.cmbxScaleCurve.Items.Count; nCtrOfCmbxItems++)
                                {
                                    if ((string)this.cmbxScaleCurve.Items[nCtrOfCmbxItems] == this.underCurveCharacter.name)
                                    {
                                        if (this.cmbxScaleCurve.SelectedIndex != nCtrOfCmbxItems)
                                        {
                                            this.cmbxScaleCurve.SelectedIndex = nCtrOfCmbxItems;
                                            this.CreateObject(true);
                                            this.SaveCurveNames();
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else if (this.modelDesigner.mainForm.Key_P_Down)
                        {
                            // P picks: the left button appends, even a spline already in the list,
                            // and the right button removes the first occurrence.
                            if (e.Button == MouseButtons.Left)
                            {
                                this.loftSplines.Add(this.underCurveCharacter);
                            }
                            else if (e.Button == MouseButtons.Right)
                            {
                                this.loftSplines.Remove(this.underCurveCharacter);
                            }
                            // Two or more picked splines give a multi-loft preview; with fewer,
                            // any existing preview is disposed.
                            if (this.loftSplines.Count > 1)
                            {
                                this.CreateObject(true);
                            }
                            else if (this.character != null)
                            {
                                CharacterHolder tmpHolder = this.character;
                                this.character = null;
                                tmpHolder.Dispose();
                            }
                        }
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        // A right click away from any spline disposes the preview only while the
                        // loft list holds two or more splines, then empties the list.
                        if (this.loftSplines.Count > 1)
                        {
                            if (this.character != null)
                            {
                                CharacterHolder tmpHolder = this.character;
                                this.character = null;
                                tmpHolder.Dispose();
                            }
                        }
                        this.loftSplines.Clear();
                    }
                }
                base.OnMouseDown(sender, e);
            }
        }
        /// <summary>
        /// Tracks hovering only while no mouse button is down. The previous highlight is cleared,
        /// and with S, F or P held the first visible spline under the cursor is highlighted and
        /// stored in underCurveCharacter.
        /// </summary>
        public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                if (this.underCurveCharacter != null)
                {
                    CurveCharacter.SetCurveHighlightStatus((CurveCharacter)this.underCurveCharacter.CharacterObject, 0, false);
                }
                this.underCurveCharacter = null;
                if (this.modelDesigner.mainForm.Key_S_Down || this.modelDesigner.mainForm.Key_F_Down || this.modelDesigner.mainForm.Key_P_Down)
                {
                    foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!cc.isMeshObject)
                        {
                            // The two profiles are excluded from S and F picks but can be picked
                            // with P, so they can join a multi-loft.
                            if ((cc != this.mainCharacter && cc != this.mainCharacter2) || this.modelDesigner.mainForm.Key_P_Down)
                            {
                                CurveCharacter ccc = (CurveCharacter)cc.CharacterObject;
                                float posMouseOverCurve;
                                // Hidden curves are skipped before the hit test against the
                                // spline's first curve.
                                if (ccc.curveVisible && CurveCharacter.FindMouseOverPosition(ccc, 0, new Point(e.X, e.Y), out posMouseOverCurve))
                                {
                                    this.underCurveCharacter = cc;
                                    CurveCharacter.SetCurveHighlightStatus((CurveCharacter)this.underCurveCharacter.CharacterObject, 0, true);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            base.OnMouseMove(sender, e);
        }
        /// <summary>
        /// Copies each combo's selected name into its save field while the operation is active. A
        /// combo with no selection leaves its saved name untouched, so a name survives refills in
        /// which its spline is briefly absent.
        /// </summary>
        private void SaveCurveNames()
        {
            if (this.active)
            {
                if (this.cmbxPathCurve.Items.Count > 0 && this.cmbxPathCurve.SelectedIndex > -1)
				{
					this.pathCurveNameSave = (string)this.cmbxPathCurve.Items[this.cmbxPathCurve.SelectedIndex];
				}
                if (this.cmbxRadiusCurve.Items.Count > 0 && this.cmbxRadiusCurve.SelectedIndex > -1)
				{
					this.radiusCurveNameSave = (string)this.cmbxRadiusCurve.Items[this.cmbxRadiusCurve.SelectedIndex];
				}
                if (this.cmbxScaleCurve.Items.Count > 0 && this.cmbxScaleCurve.SelectedIndex > -1)
				{
					this.scaleCurveNameSave = (string)this.cmbxScaleCurve.Items[this.cmbxScaleCurve.SelectedIndex];
				}
                if (this.cmbxScaleCurveZ.Items.Count > 0 && this.cmbxScaleCurveZ.SelectedIndex > -1)
                {
                    this.scaleCurveZNameSave = (string)this.cmbxScaleCurveZ.Items[this.cmbxScaleCurveZ.SelectedIndex];
                }
                if (this.cmbxMoveScaleCurve.Items.Count > 0 && this.cmbxMoveScaleCurve.SelectedIndex > -1)
                {
                    this.moveScaleCurveNameSave = (string)this.cmbxMoveScaleCurve.Items[this.cmbxMoveScaleCurve.SelectedIndex];
                }
                if (this.cmbxTwistScaleCurve.Items.Count > 0 && this.cmbxTwistScaleCurve.SelectedIndex > -1)
                {
                    this.twistScaleCurveNameSave = (string)this.cmbxTwistScaleCurve.Items[this.cmbxTwistScaleCurve.SelectedIndex];
                }
                if (this.cmbxProfileSecondCurve.Items.Count > 0 && this.cmbxProfileSecondCurve.SelectedIndex > -1)
				{
                    this.profileSecondCurveNameSave = (string)this.cmbxProfileSecondCurve.Items[this.cmbxProfileSecondCurve.SelectedIndex];
				}
                if (this.cmbxProfileInterpulateCurve.Items.Count > 0 && this.cmbxProfileInterpulateCurve.SelectedIndex > -1)
				{
                    this.profileInterpulateCurveNameSave = (string)this.cmbxProfileInterpulateCurve.Items[this.cmbxProfileInterpulateCurve.SelectedIndex];
				}
            }
        }
        /// <summary>
        /// Refills all eight combos from meshSplineCharacters and reselects the saved names. The
        /// path and second-profile combos list every usable spline; the six lookup combos list only
        /// open ones.
        /// </summary>
        private void SetLookupCurveContents(bool saveCurveNamesFirst)
        {
            if (saveCurveNamesFirst)
            {
                this.SaveCurveNames();
            }
            // Text is cleared along with the items, so a removed name is not left showing in the
            // edit field.
            this.cmbxPathCurve.Text = string.Empty;
            this.cmbxRadiusCurve.Text = string.Empty;
            this.cmbxScaleCurve.Text = string.Empty;
            this.cmbxScaleCurveZ.Text = string.Empty;
            this.cmbxMoveScaleCurve.Text = string.Empty;
            this.cmbxTwistScaleCurve.Text = string.Empty;
            this.cmbxProfileSecondCurve.Text = string.Empty;
            this.cmbxProfileInterpulateCurve.Text = string.Empty;
            this.cmbxPathCurve.Items.Clear();
            this.cmbxRadiusCurve.Items.Clear();
            this.cmbxScaleCurve.Items.Clear();
            this.cmbxScaleCurveZ.Items.Clear();
            this.cmbxMoveScaleCurve.Items.Clear();
            this.cmbxTwistScaleCurve.Items.Clear();
            this.cmbxProfileSecondCurve.Items.Clear();
            this.cmbxProfileInterpulateCurve.Items.Clear();
            ArrayList nameArray = new ArrayList();
            ArrayList nameArray2 = new ArrayList();
            foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
            {
                // A usable spline has no break points, is not flagged hidden_XXX, and has a first
                // curve with at least two points.
                if (!cc.isMeshObject && !cc.HasCurveBreakPoints && !cc.hidden_XXX)
                {
                    Curve curve = (Curve)((CurveCharacter)cc.CharacterObject).curves[0];
					if (curve.points.Count > 1)
                    {
                        nameArray.Add(cc.name);
                    }
                    // Lookup splines must also be open; an enclosed curve is left out of the
                    // radius, scale, Z scale, move, twist and interpolation combos.
                    if (!curve.isEnclosed && curve.points.Count > 1)
                    {
                        nameArray2.Add(cc.name);
                    }
                }
            }
            // Names are listed in ascending order; for example, b and a are shown as a then b.
            if (nameArray.Count > 0)
            {
                if (nameArray.Count > 1)
                {
                    nameArray.Sort();
                }
                foreach (string name in nameArray)
                {
                    this.cmbxPathCurve.Items.Add(name);
                    this.cmbxProfileSecondCurve.Items.Add(name);
                }
            }
            if (nameArray2.Count > 0)
            {
                if (nameArray2.Count > 1)
                {
                    nameArray2.Sort();
                }
                foreach (string name in nameArray2)
                {
                    this.cmbxRadiusCurve.Items.Add(name);
                    this.cmbxScaleCurve.Items.Add(name);
                    this.cmbxScaleCurveZ.Items.Add(name);
                    this.cmbxMoveScaleCurve.Items.Add(name);
                    this.cmbxTwistScaleCurve.Items.Add(name);
                    this.cmbxProfileInterpulateCurve.Items.Add(name);
                }
            }
            // Reselects each saved name that is still listed; an unmatched or null name leaves its
            // combo with no selection. These assignments raise SelectedIndexChanged, and the
            // handlers rebuild only when their combo has focus.
            for (int i = 0; i < this.cmbxPathCurve.Items.Count; i++)
            {
                if ((string)this.cmbxPathCurve.Items[i] == this.pathCurveNameSave)
                {
                    this.cmbxPathCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < this.cmbxRadiusCurve.Items.Count; i++)
            {
                if ((string)this.cmbxRadiusCurve.Items[i] == this.radiusCurveNameSave)
                {
                    this.cmbxRadiusCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < this.cmbxScaleCurve.Items.Count; i++)
            {
                if ((string)this.cmbxScaleCurve.Items[i] == this.scaleCurveNameSave)
                {
                    this.cmbxScaleCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < this.cmbxScaleCurveZ.Items.Count; i++)
            {
                if ((string)this.cmbxScaleCurveZ.Items[i] == this.scaleCurveZNameSave)
                {
                    this.cmbxScaleCurveZ.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < this.cmbxMoveScaleCurve.Items.Count; i++)
            {
                if ((string)this.cmbxMoveScaleCurve.Items[i] == this.moveScaleCurveNameSave)
                {
                    this.cmbxMoveScaleCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < this.cmbxTwistScaleCurve.Items.Count; i++)
            {
                if ((string)this.cmbxTwistScaleCurve.Items[i] == this.twistScaleCurveNameSave)
                {
                    this.cmbxTwistScaleCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < this.cmbxProfileSecondCurve.Items.Count; i++)
            {
                if ((string)this.cmbxProfileSecondCurve.Items[i] == this.profileSecondCurveNameSave)
                {
                    this.cmbxProfileSecondCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < this.cmbxProfileInterpulateCurve.Items.Count; i++)
            {
                if ((string)this.cmbxProfileInterpulateCurve.Items[i] == this.profileInterpulateCurveNameSave)
                {
                    this.cmbxProfileInterpulateCurve.SelectedIndex = i;
                    break;
                }
            }
        }
        #region public member methods
		
        /// <summary>
        /// Apply: commits the current preview.
        /// </summary>
        private void cbxApply_Click(object sender, System.EventArgs e)
        {
            this.AddObjectIntoDesigner();
        }
        /// <summary>
        /// Asks for the setup to be kept. Only when a preview exists does it set isInExitMode and
        /// clear the designer's current operation; with the flag set, Exit leaves the profiles,
        /// loft list and preview in place for the next Begin.
        /// </summary>
        private void btnE_Click(object sender, System.EventArgs e)
        {
            if (this.character != null)
            {
                this.isInExitMode = true;
                this.modelDesigner.CurrentOperation = null;
            }
        }
		/// <summary>
		/// Public entry point that does the same as pressing Apply.
		/// </summary>
		public void FinalizeModifier()
		{
            this.cbxApply_Click(null, null);
		}
        /// <summary>
        /// True from btnE until the next Begin or CancelModifier.
        /// </summary>
        public bool IsInSplineModifyMode
        {
            get
            {
                return this.isInExitMode;
            }
        }
        /// <summary>
        /// Clears the keep-setup flag before Exit, so the full ClearSetupInfo reset runs.
        /// </summary>
        public void CancelModifier()
        {
            this.isInExitMode = false;
            this.Exit();
        }

        #endregion
        #region private properties
        #region private properties to return current curve setup
        /// <summary>
        /// Profile A of the two-profile loft.
        /// </summary>
        private CharacterHolder ProfileCharacter
        {
            get
            {
                return this.mainCharacter;
            }
        }
        private CharacterHolder PathCharacter
        {
            get
            {
                return this.pathCurveCharacter;
            }
        }
        /// <summary>
        /// The lookup getters each resolve their combo by exact name among non-mesh characters and
        /// return the first match or null. They repeat GetCurveCharacter's rule for their own combo
        /// and search again on every read.
        /// </summary>
        private CharacterHolder LookupRadiusCharacter
        {
            get
            {
                if (this.cmbxRadiusCurve.SelectedIndex != -1)
                {
                    string name = (string)this.cmbxRadiusCurve.Items[this.cmbxRadiusCurve.SelectedIndex];
                    foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!cc.isMeshObject && cc.name == name)
                        {
                            return cc;
                        }
                    }
                }
                return null;
            }
        }
        private CharacterHolder LookupScaleCharacter
        {
            get
            {
                if (this.cmbxScaleCurve.SelectedIndex != -1)
                {
                    string name = (string)this.cmbxScaleCurve.Items[this.cmbxScaleCurve.SelectedIndex];
                    foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!cc.isMeshObject && cc.name == name)
                        {
                            return cc;
                        }
                    }
                }
                return null;
            }
        }
        private CharacterHolder LookupScaleZCharacter
        {
            get
            {
                if (this.cmbxScaleCurveZ.SelectedIndex != -1)
                {
                    string name = (string)this.cmbxScaleCurveZ.Items[this.cmbxScaleCurveZ.SelectedIndex];
                    foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!cc.isMeshObject && cc.name == name)
                        {
                            return cc;
                        }
                    }
                }
                return null;
            }
        }
        private CharacterHolder LookupMoveScaleCharacter
        {
            get
            {
                if (this.cmbxMoveScaleCurve.SelectedIndex != -1)
                {
                    string name = (string)this.cmbxMoveScaleCurve.Items[this.cmbxMoveScaleCurve.SelectedIndex];
                    foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!cc.isMeshObject && cc.name == name)
                        {
                            return cc;
                        }
                    }
                }
                return null;
            }
        }
        private CharacterHolder LookupTwistScaleCharacter
        {
            get
            {
                if (this.cmbxTwistScaleCurve.SelectedIndex != -1)
                {
                    string name = (string)this.cmbxTwistScaleCurve.Items[this.cmbxTwistScaleCurve.SelectedIndex];
                    foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!cc.isMeshObject && cc.name == name)
                        {
                            return cc;
                        }
                    }
                }
                return null;
            }
        }
        private CharacterHolder ProfileSecondCharacter
        {
            get
            {
                if (this.cmbxProfileSecondCurve.SelectedIndex != -1)
                {
                    string name = (string)this.cmbxProfileSecondCurve.Items[this.cmbxProfileSecondCurve.SelectedIndex];
                    foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!cc.isMeshObject && cc.name == name)
                        {
                            return cc;
                        }
                    }
                }
                return null;
            }
        }
        private CharacterHolder ProfileInterpulateCharacter
        {
            get
            {
                if (this.cmbxProfileInterpulateCurve.SelectedIndex != -1)
                {
                    string name = (string)this.cmbxProfileInterpulateCurve.Items[this.cmbxProfileInterpulateCurve.SelectedIndex];
                    foreach (CharacterHolder cc in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!cc.isMeshObject && cc.name == name)
                        {
                            return cc;
                        }
                    }
                }
                return null;
            }
        }
        #endregion
        #endregion
        #region private member methods
        /// <summary>
        /// Returns the cross product of the normalized tangent and derivative when both are usable,
        /// and Vector3.Zero otherwise. The ratio of the shorter length to the longer must be finite
        /// and above 0.01; lengths 2 and 0.01 give 0.005, so zero is returned. Two zero vectors
        /// give NaN and also return zero.
        /// </summary>
        private static Vector3 ComputeCurvePtSideDirection(Vector3 vTangent, Vector3 vTangentDT)
        {
            float percentage;
            float vTangentLength = vTangent.Length();
            float vTangentDTLength = vTangentDT.Length();
            if (vTangentLength > vTangentDTLength)
            {
                percentage = vTangentDTLength/vTangentLength;
            }
            else
            {
                percentage = vTangentLength/vTangentDTLength;
            }
            if (!float.IsInfinity(percentage) && !float.IsNaN(percentage) && Math.Abs(percentage) > 0.01f)
            {
                vTangent.Normalize();
                vTangentDT.Normalize();
                // The two directions must differ by more than 0.1745329 radians, about 10 degrees.
                // Perpendicular vectors give a dot product of 0, below cos(10°) ≈ 0.985, so their
                // cross product, of length 1, is returned.
                if ((Math.Abs(Vector3.Dot(vTangent, vTangentDT)) < (float)Math.Cos((double)0.1745329f)))
                {
                    return Vector3.Cross(vTangent, vTangentDT);
                }
            }
            return Vector3.Zero;
        }
        /// <summary>
        /// Builds the loft into a new Component plus a one-entry material list. Both stay null
        /// unless there is a loft list of two or more or two spline profiles. A static builder
        /// supplies the vertex loops. This method then adds vertices, ring edges within each loop,
        /// rail edges between loops, one quad per ring edge and rail row, edge-to-polygon links,
        /// texture groups and smooth groups.
        /// </summary>
        private void CreateComponent(bool temporary, out Component component, out ArrayList materials)
        {
            component = null;
			materials = null;
            if (this.loftSplines.Count > 1 || (this.mainCharacter != null && !this.mainCharacter.isMeshObject && this.mainCharacter2 != null && !this.mainCharacter2.isMeshObject))
            {
                component = new Component();
                materials = new ArrayList();
                // The default skin material is looked up once and given to every polygon at the
                // end.
                SkinMaterial skinMaterial = CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
                materials.Add(skinMaterial);

                // Segment counts are read once and stored, so AddObjectIntoDesigner can detect
                // later changes.
                this.creatingCurveASegs = (int)modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCurveASegs.Value;
                this.creatingCurveBSegs = (int)modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCurveBSegs.Value;
                CurveCharacter curveCharacter = null;
                Curve curveA = null;
                bool profileCurveIsEnclosed = false;
                bool profileCurveIsLineList = false;
                Curve curveB = null;
                // Reset before building; the builders replace the list, and splineClosed stays
                // false outside the multi-loft.
                this.splinePoints = new ArrayList();
                this.splineClosed = false;
                #region create curve character for path curve
                ArrayList[] arLoopVertices;
                int initialPtsLength;
				ArrayList arTxMapValues;
				ArrayList arTxMapValuesB;
				ArrayList smoothBreaksB;
				ArrayList smoothBreaks;
                bool profileCurveCheatedAsNonLineList;
                bool curveBCheatedAsNonLineList;
                bool isAllLineListWithSamePoints;
                // A non-empty loft list takes priority over the two profiles. A single picked
                // spline throws here even when both profiles are set; CreateCharacter catches
                // that, and no preview is built.
                if (this.loftSplines.Count > 0)
                {
                    if (this.loftSplines.Count < 2)
                    {
                        throw new Exception();
                    }
                    curveCharacter = (CurveCharacter)((CharacterHolder)this.loftSplines[0]).CharacterObject;
                    curveA = (Curve)curveCharacter.curves[0];
                    profileCurveIsEnclosed = curveA.isEnclosed;
                    profileCurveIsLineList = curveCharacter.lineList;
                    bool isEvenPathSeg = this.EvenPathSegments;
                    // The multi-loft returns its path as curveB; whether curveB is enclosed
                    // decides if the loops wrap around and if the added spline is closed.
                    CreateComponentStatic_MultiLoft(this.modelDesigner, this.loftSplines, false, isEvenPathSeg, this.creatingCurveASegs, this.creatingCurveBSegs, out this.splinePoints, out arLoopVertices, out initialPtsLength, out arTxMapValues, out arTxMapValuesB, out smoothBreaksB, out smoothBreaks, out profileCurveCheatedAsNonLineList, out curveBCheatedAsNonLineList, out isAllLineListWithSamePoints, out curveB);
                    this.splineClosed = curveB.isEnclosed;
                    // Texturing by edge length along the profile needs every picked spline to be a
                    // line list with the same point count.
                    profileCurveIsLineList &= isAllLineListWithSamePoints;
                }
                else
                {
                    // In the two-profile branch curveB stays null, so the loops form an open
                    // sequence from profile A to profile B.
                    if (this.ProfileCharacter != null)
                    {
                        curveCharacter = (CurveCharacter)this.ProfileCharacter.CharacterObject;
                    }
                    curveA = (Curve)curveCharacter.curves[0];
                    profileCurveIsEnclosed = curveA.isEnclosed;
                    // Round tube style treats the profile as enclosed and smooth, whatever the
                    // curve's own flags say.
                    if (this.roundTubeStyle)
                    {
                        profileCurveIsEnclosed = true;
                    }
                    profileCurveIsLineList = curveCharacter.lineList;
                    if (this.roundTubeStyle)
                    {
                        profileCurveIsLineList = false;
                    }
                    // A profile with fewer than two points throws and yields no preview.
                    if (curveA.points.Count < 2)
                    {
                        throw new Exception();
                    }
                    CurveCharacter curveCharacterA = null;
                    if (this.PathCharacter != null)
                    {
                        curveCharacterA = (CurveCharacter)this.PathCharacter.CharacterObject;
                    }
                    CurveCharacter curveLookRadius = null;
                    if (this.LookupRadiusCharacter != null)
                    {
                        curveLookRadius = (CurveCharacter)this.LookupRadiusCharacter.CharacterObject;
                    }
                    CurveCharacter curveLookScale = null;
                    if (this.LookupScaleCharacter != null)
                    {
                        curveLookScale = (CurveCharacter)this.LookupScaleCharacter.CharacterObject;
                    }
                    CurveCharacter curveLookScaleZ = null;
                    if (this.LookupScaleZCharacter != null)
                    {
                        curveLookScaleZ = (CurveCharacter)this.LookupScaleZCharacter.CharacterObject;
                    }
                    CurveCharacter curveLookMoveScale = null;
                    if (this.LookupMoveScaleCharacter != null)
                    {
                        curveLookMoveScale = (CurveCharacter)this.LookupMoveScaleCharacter.CharacterObject;
                    }
                    CurveCharacter curveLookTwistScale = null;
                    if (this.LookupTwistScaleCharacter != null)
                    {
                        curveLookTwistScale = (CurveCharacter)this.LookupTwistScaleCharacter.CharacterObject;
                    }

                    CurveCharacter curveConvertProfile = null;
                    if (this.mainCharacter2 != null)
                    {
                        curveConvertProfile = (CurveCharacter)this.mainCharacter2.CharacterObject;
                    }
                    CurveCharacter curveExitProfile = null;
                    if (this.ProfileInterpulateCharacter != null)
                    {
                        curveExitProfile = (CurveCharacter)this.ProfileInterpulateCharacter.CharacterObject;
                    }

					// The profiles are paired end to end. Profile A is reversed when pairing start
					// with end and end with start gives a shorter total than pairing start with
					// start and end with end. For example, A from (0,0,0) to (1,0,0) and B from
					// (1,1,0) to (0,1,0) give a straight sum of about 2.83 and a crossed sum of 2,
					// so A is reversed.
					bool reverseScaleModifyOrder = false;
                    if (curveConvertProfile != null)
                    {
                        Vector3 cont0 = curveCharacter.GetPoint(0, 0f, true);
                        Vector3 cont1 = curveCharacter.GetPoint(0, 1f, true);

                        Vector3 converted0 = curveConvertProfile.GetPoint(0, 0f, true);
                        Vector3 converted1 = curveConvertProfile.GetPoint(0, 1f, true);
                        float length0 = (cont0 - converted0).Length() + (cont1 - converted1).Length();

                        float length1 = (cont0 - converted1).Length() + (cont1 - converted0).Length();
                        if (length1 < length0)
                        {
                            reverseScaleModifyOrder = true;
                        }
                    }
                    // The reverse-order check box inverts whatever the endpoint test chose.
                    if (this.ReverseCurveOrder)
                    {
                        reverseScaleModifyOrder = !reverseScaleModifyOrder;
                    }
                    // The reversal works on the object returned by Clone and then rebuilds its
                    // segment data. curveA is read again from it, so the texture lengths later
                    // follow the new order.
                    if (reverseScaleModifyOrder)
                    {
                        curveCharacter = (CurveCharacter)curveCharacter.Clone();
                        curveA = (Curve)curveCharacter.curves[0];
                        Curve.ReverseOrder(curveA);
                        CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                    }
                    // ptsIn is passed as null, ptsCenter as zero, numSelfTwist as 0 and
                    // reverseScaleModifyOrder as false; the other settings are read live from the
                    // control.
                    CreateComponentStatic(curveCharacter, curveCharacterA, curveLookRadius, curveLookScale, curveLookScaleZ, this.ScaleLockedY, this.ScaleLockedZ, curveLookMoveScale, curveLookTwistScale, curveConvertProfile, curveExitProfile, null, Vector3.Zero, this.roundTubeStyle, this.TubeRadius, this.creatingCurveASegs, this.creatingCurveBSegs, this.UsingSplineTangentSpaceMatrix, this.modelDesigner.mainForm.vertexModControl.curveLoftCtrl.cbxAutoOrientA.Checked, this.ScaleAtLineListCorners, this.numTwist, 0f, false, this.AutoOrient, this.alignToX, this.alignToY, this.alignToZ, out this.splinePoints, out arLoopVertices, out initialPtsLength, out arTxMapValues, out arTxMapValuesB, out smoothBreaksB, out smoothBreaks, out profileCurveCheatedAsNonLineList, out curveBCheatedAsNonLineList);
                }
                #endregion
                // When the builder had to resample a line-list profile as a curve, texture U comes
                // from the sampled parameters instead of control-point edge lengths, because the
                // loop vertices no longer sit on control points.
                if (profileCurveCheatedAsNonLineList)
                {
                    profileCurveIsLineList = false;
                }

                int edgeIndex = 0;
                int polyIndex = 0;

                // Arrays are sized before objects are added: vertices first, then edges counted
                // the same way they are later created, then polygons.
                int allLoopPtsCount = 0;
                for (int i = 0; i < arLoopVertices.Length; i++)
                {
                    allLoopPtsCount += arLoopVertices[i].Count;
                }
                component.ExpandVertexArray(allLoopPtsCount);

                // arLoopVerts mirrors arLoopVertices with Vertex objects; entry [i][j] is the j-th
                // profile sample of loop i.
                ArrayList[] arLoopVerts = new ArrayList[arLoopVertices.Length];
                for (int i = 0; i < arLoopVertices.Length; i++)
                {
                    ArrayList loopVertices0 = arLoopVertices[i];
                    arLoopVerts[i] = new ArrayList();
                    foreach (Vector3 vPos in loopVertices0)
                    {
                        Vertex vertex = new Vertex(component);
                        component.AddVertexIntoArray(vertex);
                        component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = vPos;
                        arLoopVerts[i].Add(vertex);
                    }
                }

                // A loop of n vertices gets n ring edges when the profile is enclosed and n - 1
                // when it is open. Each loop links to the next by one rail edge per vertex, for
                // every loop on an enclosed path and for all but the last otherwise. For example,
                // 3 loops of 4 vertices, both open, give 9 + 8 = 17 edges.
                for (int i = 0; i < arLoopVerts.Length; i++)
                {
                    ArrayList loopVertices0 = arLoopVerts[i];
					for (int j = 0; j < (profileCurveIsEnclosed ? loopVertices0.Count : loopVertices0.Count - 1); j++)
                    {
                        edgeIndex++;
                    }
                }
                for (int i = 0; i < ((curveB != null && curveB.isEnclosed) ? arLoopVerts.Length : arLoopVerts.Length - 1); i++)
                {
                    ArrayList loopVerts0 = arLoopVerts[i];
                    for (int j = 0; j < loopVerts0.Count; j++)
                    {
                        edgeIndex++;
                    }
                }

                component.ExpandEdgeArray(edgeIndex);

                // arHLines[i] holds the ring edges of loop i in profile order.
                ArrayList[] arHLines = new ArrayList[arLoopVerts.Length];
                for (int i = 0; i < arLoopVerts.Length; i++)
                {
                    arHLines[i] = new ArrayList();
                    ArrayList verts = arLoopVerts[i];
					for (int j = 0; j < (profileCurveIsEnclosed ? verts.Count : verts.Count - 1); j++)
                    {
                        Edge edge = new Edge(component);
                        component.AddEdgeIntoArray(edge);
                        arHLines[i].Add(edge);
                        Vertex vertA = (Vertex)verts[j];
                        // The modulo closes an enclosed ring back to vertex 0; an open ring stops
                        // before reaching it.
                        Vertex vertB = (Vertex)verts[(j + 1) % verts.Count];
                        component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = vertA.vertexIndexInArray;
                        component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vertB.vertexIndexInArray;
                        BaseVertex.AddEdge(BaseEdge.GetVertA(edge), edge);
                        BaseVertex.AddEdge(BaseEdge.GetVertB(edge), edge);
                    }
                }
                // arVLines[i] holds the rail edges from loop i to loop i + 1, wrapping to loop 0
                // on an enclosed path. Edge j joins vertex j of both loops, so every loop must
                // have the same vertex count.
                ArrayList[] arVLines = new ArrayList[(curveB != null && curveB.isEnclosed) ? arLoopVerts.Length : arLoopVerts.Length - 1];
                for (int i = 0; i < arVLines.Length; i++)
                {
                    arVLines[i] = new ArrayList();
                    ArrayList verts0 = arLoopVerts[i];
                    ArrayList verts1 = arLoopVerts[(i + 1)%arLoopVerts.Length];
                    for (int j = 0; j < verts0.Count; j++)
                    {
                        Edge edge = new Edge(component);
                        component.AddEdgeIntoArray(edge);
                        arVLines[i].Add(edge);
                        Vertex vert0 = (Vertex)verts0[j];
                        Vertex vert1 = (Vertex)verts1[j];
                        component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = vert0.vertexIndexInArray;
                        component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = vert1.vertexIndexInArray;
                        BaseVertex.AddEdge(BaseEdge.GetVertA(edge), edge);
                        BaseVertex.AddEdge(BaseEdge.GetVertB(edge), edge);
                    }
                }

                // One polygon per ring edge of loop i in each rail row; in the example above, 2
                // rows × 3 ring edges give 6 quads.
                for (int i = arVLines.Length, counterI = 0; counterI < i; counterI++)
                {
                    ArrayList lines0 = arHLines[counterI];
                    for (int j = 0; j < lines0.Count; j++)
                    {
                        polyIndex++;
                    }
                }
                component.ExpandPolyArray(polyIndex);

                // arPolys[i][j] is the quad between loops i and i + 1 and between profile samples
                // j and j + 1.
                ArrayList[] arPolys = new ArrayList[arVLines.Length];
                for (int i = 0; i < arPolys.Length; i++)
                {
                    arPolys[i] = new ArrayList();
                    ArrayList vLines0 = arVLines[i];
                    ArrayList hLines0 = arHLines[i];
                    ArrayList hLines1 = arHLines[(i + 1) % arHLines.Length];

                    ArrayList curveLoopVertices0 = arLoopVerts[i];
                    ArrayList curveLoopVertices1 = arLoopVerts[(i + 1) % arLoopVerts.Length];
                    for (int j = 0; j < hLines0.Count; j++)
                    {
                        Polygon poly = new Polygon(component);
                        component.AddPolyIntoArray(poly);
                        arPolys[i].Add(poly);

                        Edge vLine0 = (Edge)vLines0[j];
                        Edge hLine0 = (Edge)hLines0[j];
                        Edge vLine1 = (Edge)vLines0[(j + 1) % vLines0.Count];
                        Edge hLine1 = (Edge)hLines1[j];

                        // Corner names give the loop first and then the sample: vert00 is loop i
                        // at sample j, and vert11 is loop i + 1 at sample j + 1.
                        Vertex vert10 = (Vertex)curveLoopVertices1[j];
                        Vertex vert00 = (Vertex)curveLoopVertices0[j];
                        Vertex vert01 = (Vertex)curveLoopVertices0[(j + 1) % curveLoopVertices0.Count];
                        Vertex vert11 = (Vertex)curveLoopVertices1[(j + 1) % curveLoopVertices0.Count];

                        ArrayList polyVerts = new ArrayList();
                        // Flipping reverses the winding. The unflipped corner order is 10, 00, 01,
                        // 11, the flipped order is 10, 11, 01, 00, and the edge list is reversed
                        // to match.
                        if (this.flipPoly)
                        {
                            polyVerts.Add(vert10);
                            polyVerts.Add(vert11);
                            polyVerts.Add(vert01);
                            polyVerts.Add(vert00);

                            Polygon.AssignEdges(poly, new Edge[] { hLine1, vLine1, hLine0, vLine0 });
                        }
                        else
                        {
                            polyVerts.Add(vert10);
                            polyVerts.Add(vert00);
                            polyVerts.Add(vert01);
                            polyVerts.Add(vert11);

                            Polygon.AssignEdges(poly, new Edge[] { vLine0, hLine0, vLine1, hLine1 });
                        }
                        Polygon.SetPolygonVertices(poly, BaseVertex.Convert(polyVerts));
                    }
                }

                // A ring edge takes the quad in the row before it as polyA and the quad in the row
                // after it as polyB. On an open path the first loop has no polyA and the last loop
                // has no polyB.
                for (int i = 0; i < arHLines.Length; i++)
                {
                    ArrayList hLines0 = arHLines[i];
                    ArrayList polys0 = null;
                    ArrayList polys1 = null;
					if (curveB != null && curveB.isEnclosed)
                    {
                        polys0 = arPolys[(arPolys.Length + i - 1) % arPolys.Length];
                        polys1 = arPolys[i];
                    }
                    else
                    {
                        if (i - 1 > -1)
                        {
                            polys0 = arPolys[(arPolys.Length + i - 1) % arPolys.Length];
                        }
                        if (i < arPolys.Length)
                        {
                            polys1 = arPolys[i];
                        }
                    }
                    for (int j = 0; j < hLines0.Count; j++)
                    {
                        Edge hLine0 = (Edge)hLines0[j];
                        BaseEdge.SetPolyA(hLine0, polys0 != null ? (Polygon)polys0[j] : null);
                        BaseEdge.SetPolyB(hLine0, polys1 != null ? (Polygon)polys1[j] : null);
                    }
                }
                // A rail edge takes the quad at sample j - 1 as polyA and the quad at sample j as
                // polyB. On an open profile the first rail has no polyA and the last has no polyB,
                // since a row holds one quad fewer than it has rails.
                for (int i = 0; i < arVLines.Length; i++)
                {
                    ArrayList vLines = arVLines[i];
                    ArrayList polys = arPolys[i];
                    for (int j = 0; j < vLines.Count; j++)
                    {
                        Edge vLine = (Edge)vLines[j];
                        if (profileCurveIsEnclosed)
                        {
                            BaseEdge.SetPolyA(vLine, (Polygon)polys[(polys.Count + j - 1) % polys.Count]);
                            BaseEdge.SetPolyB(vLine, (Polygon)polys[j]);
                        }
                        else
                        {
                            if (j - 1 > -1)
                            {
                                BaseEdge.SetPolyA(vLine, (Polygon)polys[(polys.Count + j - 1) % polys.Count]);
                            }
                            if (j < polys.Count)
                            {
                                BaseEdge.SetPolyB(vLine, (Polygon)polys[j]);
                            }
                        }
                    }
                }
                // Each vertex starts with one smooth group and one attaching group that cover all
                // its quads; the texture pass below may replace the attaching groups.
                foreach (Vertex vertex in component.ar_Vertexs)
                {
                    ArrayList vertexPolys = BaseVertex.GetAllPolysFromEdges(vertex);
                    VertexSmoothGroup smoothGroup = new VertexSmoothGroup();
                    VertexSmoothGroup.AddPolys(ref smoothGroup, vertexPolys);
                    BaseVertex.AddSmoothGroup(vertex, ref smoothGroup);
                    VertexAttachingGroup attachingGroup = new VertexAttachingGroup();
                    VertexAttachingGroup.AssignPolys(ref attachingGroup, vertexPolys);
                    BaseVertex.AssignAttachingGroup(vertex, ref attachingGroup);
                    BaseVertex.AssignAttachingSmoothGroup(vertex);
                }

                // Profile length over the control points, including the closing segment only when
                // the profile is enclosed. For example, open points (0,0,0), (3,0,0) and (3,4,0)
                // give 3 + 4 = 7.
                float profileLength = 0f;
                for (int i = 0; i < curveA.points.Count; i++)
                {
                    CubicPoint pnt0 = (CubicPoint)curveA.points[i];
                    CubicPoint pnt1 = (CubicPoint)curveA.points[(i + 1) % curveA.points.Count];
                    profileLength += (pnt0.vPos - pnt1.vPos).Length();
                    if (!profileCurveIsEnclosed && i == curveA.points.Count - 2)
                    {
                        break;
                    }
                }

                // Texture coordinates: U runs along the profile and V along the sequence of loops.
                // Vertices on a seam get several attaching groups, so the quads on each side see
                // different U or V values.
                for (int i = 0; i < arLoopVerts.Length; i++)
                {
                    ArrayList verts = arLoopVerts[i];
                    ArrayList polys0 = null;
                    ArrayList polys1 = null;
                    if (curveB != null && curveB.isEnclosed)
                    {
                        polys0 = arPolys[(arPolys.Length + i - 1) % arPolys.Length];
                        polys1 = arPolys[i];
                    }
                    else
                    {
                        if (i - 1 > -1)
                        {
                            polys0 = arPolys[(arPolys.Length + i - 1) % arPolys.Length];
                        }
                        if (i < arPolys.Length)
                        {
                            polys1 = arPolys[i];
                        }
                    }
                    // On an enclosed path, loop 0 is the V seam: the quads in the row before it
                    // use V = 1 and the quads in the row after it use V = 0.
                    if (i == 0 && curveB != null && curveB.isEnclosed)
                    {
                        for (int j = 0; j < initialPtsLength; j++)
                        {
                            Vertex vertex = (Vertex)verts[j];
                            float texU;
                            // Line-list U is the edge length up to control point j divided by the
                            // total; with the 3-then-4 profile above, vertex 1 gets 3 / 7 ≈ 0.43.
                            if (profileCurveIsLineList)
                            {
                                float length = 0f;
                                for (int k = 0; k < j; k++)
                                {
                                    CubicPoint pnt0 = (CubicPoint)curveA.points[k];
                                    CubicPoint pnt1 = (CubicPoint)curveA.points[(k + 1) % curveA.points.Count];
                                    length += (pnt0.vPos - pnt1.vPos).Length();
                                }
                                texU = length / profileLength;
                            }
                            else
                            {
                                texU = (float)arTxMapValues[j];
                            }
                            // Vertex 0 of an enclosed profile is also the U seam, so it splits
                            // into four groups, one per surrounding quad, each with its corner's U
                            // and V.
                            if (j == 0 && profileCurveIsEnclosed)
                            {
                                VertexAttachingGroup group0 = new VertexAttachingGroup();
                                group0.u = 1f;
                                group0.v = 1f;
                                VertexAttachingGroup.AddPoly(ref group0, (BasePolygon)polys0[(initialPtsLength + j - 1) % initialPtsLength]);
                                VertexAttachingGroup group1 = new VertexAttachingGroup();
                                group1.u = 0f;
                                group1.v = 1f;
                                VertexAttachingGroup.AddPoly(ref group1, (BasePolygon)polys0[j]);
                                VertexAttachingGroup group2 = new VertexAttachingGroup();
                                group2.u = 1f;
                                group2.v = 0f;
                                VertexAttachingGroup.AddPoly(ref group2, (BasePolygon)polys1[(initialPtsLength + j - 1) % initialPtsLength]);
                                VertexAttachingGroup group3 = new VertexAttachingGroup();
                                group3.u = 0f;
                                group3.v = 0f;
                                VertexAttachingGroup.AddPoly(ref group3, (BasePolygon)polys1[j]);
                                ArrayList groups = new ArrayList();
                                groups.Add(group0);
                                groups.Add(group1);
                                groups.Add(group2);
                                groups.Add(group3);
                                BaseVertex.AssignAttachingGroups(vertex, groups);
                                BaseVertex.AssignAttachingSmoothGroup(vertex);
                            }
                            else
                            {
                                // The other vertices of the seam loop split only in V: the row
                                // before gets V = 1 and the row after gets V = 0. On an open
                                // profile, vertex 0 has no quad before it and the last vertex has
                                // no quad at its own index.
                                VertexAttachingGroup groupTop = new VertexAttachingGroup();
                                groupTop.u = texU;
                                groupTop.v = 1f;
                                if (profileCurveIsEnclosed || j > 0)
                                {
                                    VertexAttachingGroup.AddPoly(ref groupTop, (BasePolygon)polys0[(polys0.Count + j - 1) % polys0.Count]);
                                }
                                if (j < polys0.Count)
                                {
                                    VertexAttachingGroup.AddPoly(ref groupTop, (BasePolygon)polys0[j]);
                                }
                                VertexAttachingGroup groupBottom = new VertexAttachingGroup();
                                groupBottom.u = texU;
                                groupBottom.v = 0f;
                                if (profileCurveIsEnclosed || j > 0)
                                {
                                    VertexAttachingGroup.AddPoly(ref groupBottom, (BasePolygon)polys1[(polys1.Count + j - 1) % polys1.Count]);
                                }
                                if (j < polys1.Count)
                                {
                                    VertexAttachingGroup.AddPoly(ref groupBottom, (BasePolygon)polys1[j]);
                                }
                                ArrayList groups = new ArrayList();
                                groups.Add(groupTop);
                                groups.Add(groupBottom);
                                BaseVertex.AssignAttachingGroups(vertex, groups);
                                BaseVertex.AssignAttachingSmoothGroup(vertex);
                            }
                        }
                    }
                    else
                    {
                        // Rows away from the V seam take V from arTxMapValuesB: i / (rows - 1) in
                        // the two-profile loft, and the sample's path parameter in the multi-loft.
                        float texV = (float)arTxMapValuesB[i];
                        for (int j = 0; j < verts.Count; j++)
                        {
                            Vertex vertex = (Vertex)verts[j];
                            float texU;
                            if (profileCurveIsLineList)
                            {
                                float length = 0f;
                                for (int k = 0; k < j; k++)
                                {
                                    CubicPoint pnt0 = (CubicPoint)curveA.points[k];
                                    CubicPoint pnt1 = (CubicPoint)curveA.points[(k + 1) % curveA.points.Count];
                                    length += (pnt0.vPos - pnt1.vPos).Length();
                                }
                                texU = length / profileLength;
                            }
                            else
                            {
                                texU = (float)arTxMapValues[j];
                            }
                            // U seam only: group0 with U = 1 holds the last quad of the rows on
                            // both sides, and group1 with U = 0 holds their first quads. Rows
                            // missing at the ends of an open path are skipped.
                            if (j == 0 && profileCurveIsEnclosed)
                            {
                                VertexAttachingGroup group0 = new VertexAttachingGroup();
                                group0.u = 1f;
                                group0.v = texV;
                                if (polys0 != null)
                                {
                                    VertexAttachingGroup.AddPoly(ref group0, (BasePolygon)polys0[initialPtsLength - 1]);
                                }
                                if (polys1 != null)
                                {
                                    VertexAttachingGroup.AddPoly(ref group0, (BasePolygon)polys1[initialPtsLength - 1]);
                                }
                                VertexAttachingGroup group1 = new VertexAttachingGroup();
                                group1.u = 0f;
                                group1.v = texV;
                                if (polys0 != null)
                                {
                                    VertexAttachingGroup.AddPoly(ref group1, (BasePolygon)polys0[0]);
                                }
                                if (polys1 != null)
                                {
                                    VertexAttachingGroup.AddPoly(ref group1, (BasePolygon)polys1[0]);
                                }
                                ArrayList groups = new ArrayList();
                                groups.Add(group0);
                                groups.Add(group1);
                                BaseVertex.AssignAttachingGroups(vertex, groups);
                                BaseVertex.AssignAttachingSmoothGroup(vertex);
                            }
                            else
                            {
                                // An ordinary vertex keeps the single group made earlier and only
                                // receives its U and V.
                                vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = texU;
                                vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = texV;
                            }
                        }
                    }
                }

                // Smooth groups: a band index changes at each smooth break, in rows along the path
                // and in columns along the profile. Each pair of row band and column band maps to
                // a group number from 1 to 9, so neighbouring quads on opposite sides of a break
                // do not share a group.
                int rowGroup = 1;
                bool wrapRows = false;
                for (int i = 0; i < arPolys.Length; i++)
                {
                    // Break flags are read from index 1 onward; the first row's flag matters only
                    // in the enclosed wrap test.
                    if (i > 0 && (bool)smoothBreaksB[i])
                    {
                        if (rowGroup == 1)
                        {
                            rowGroup = 2;
                        }
                        else
                        {
                            rowGroup = 1;
                        }
                        // On an enclosed path the last band meets the first. If the first position
                        // is also a break and the toggle has come back to 1, the last band becomes
                        // 3 so it differs from the first. If it is not a break and the last band
                        // is 2, wrapRows later adds the first row's groups to the last row.
                        if (curveB != null && curveB.isEnclosed)
                        {
                            bool isLast = true;
                            for (int k = i + 1; k < smoothBreaksB.Count; k++)
                            {
                                if ((bool)smoothBreaksB[k])
                                {
                                    isLast = false;
                                    break;
                                }
                            }
                            if (isLast)
                            {
                                if ((bool)smoothBreaksB[0])
                                {
                                    if (rowGroup == 1)
                                    {
                                        rowGroup = 3;
                                    }
                                }
                                else if (rowGroup == 2)
                                {
                                    wrapRows = true;
                                }
                            }
                        }
                    }
                    ArrayList polys = arPolys[i];
                    // The same scheme runs along the profile for each row, and wrapColumns joins
                    // the last column band to the first on an enclosed profile.
                    int columnGroup = 1;
                    bool wrapColumns = false;
                    for (int j = 0; j < polys.Count; j++)
                    {
                        // Example on an open profile with break flags F, F, T, F: columns 0 to 3
                        // get bands 1, 1, 2, 2.
                        if (j > 0 && (bool)smoothBreaks[j])
                        {
                            if (columnGroup == 1)
                            {
                                columnGroup = 2;
                            }
                            else
                            {
                                columnGroup = 1;
                            }
                            if (profileCurveIsEnclosed)
                            {
                                bool isLast = true;
                                for (int k = j + 1; k < smoothBreaks.Count; k++)
                                {
                                    if ((bool)smoothBreaks[k])
                                    {
                                        isLast = false;
                                        break;
                                    }
                                }
                                if (isLast)
                                {
                                    if ((bool)smoothBreaks[0])
                                    {
                                        if (columnGroup == 1)
                                        {
                                            columnGroup = 3;
                                        }
                                    }
                                    else if (columnGroup == 2)
                                    {
                                        wrapColumns = true;
                                    }
                                }
                            }
                        }
                        // Group table: row band 1 gives 1, 2, 7 for column bands 1, 2, 3; row band
                        // 2 gives 3, 4, 8; row band 3 gives 5, 6, 9.
                        int val;
                        if (rowGroup == 1)
                        {
                            if (columnGroup == 1)
                            {
                                val = 1;
                            }
                            else if (columnGroup == 2)
                            {
                                val = 2;
                            }
                            else
                            {
                                val = 7;
                            }
                        }
                        else if (rowGroup == 2)
                        {
                            if (columnGroup == 1)
                            {
                                val = 3;
                            }
                            else if (columnGroup == 2)
                            {
                                val = 4;
                            }
                            else
                            {
                                val = 8;
                            }
                        }
                        else if (columnGroup == 1)
                        {
                            val = 5;
                        }
                        else if (columnGroup == 2)
                        {
                            val = 6;
                        }
                        else
                        {
                            val = 9;
                        }
                        Polygon vPoly = (Polygon)polys[j];
                        // smoothFlags is cleared before the group is added.
                        vPoly.smoothFlags = 0;
                        Polygon.AddSmoothGroup(vPoly, val);

                        // The last quad of a wrapped row also takes the first quad's first group,
                        // so smoothing continues across the profile seam.
                        if (j == polys.Count - 1 && wrapColumns)
                        {
                            Polygon firstPoly = (Polygon)polys[0];
                            if (firstPoly.smoothFlags != 0)
                            {
                                Polygon.AddSmoothGroup(vPoly, Polygon.GetFirstSmoothGroup(firstPoly));
                            }
                        }
                    }
                    // Likewise, each quad of the last row takes the first group of the first-row
                    // quad in the same column.
                    if (i == arPolys.Length - 1 && wrapRows)
                    {
                        ArrayList firstRowPolys = arPolys[0];
                        for (int j = 0; j < polys.Count; j++)
                        {
                            Polygon poly0 = (Polygon)firstRowPolys[j];
                            Polygon poly1 = (Polygon)polys[j];
                            if (poly0.smoothFlags != 0)
                            {
                                Polygon.AddSmoothGroup(poly1, Polygon.GetFirstSmoothGroup(poly0));
                            }
                        }
                    }
                }
                // Vertex smoothing is recomputed from the final polygon groups.
                foreach (Vertex vertex in component.ar_Vertexs)
                {
                    BaseVertex.AssignSmoothGroupNew(vertex);
                    BaseVertex.AssignAttachingSmoothGroup(vertex);
                }

                foreach (Polygon poly in component.ar_Polys)
                {
                    poly.skinMaterial = skinMaterial;
                }
            }
        }
        /// <summary>
        /// One path sample: its position, two direction vectors, its curve parameter (clamped to 0
        /// to 1 before use) and an optional frame matrix.
        /// </summary>
        private class StackPoint
        {
            public Vector3 vPos;
            public Vector3 vDir;
            public Vector3 vTangentDT;
            public float posInCurve;
            public ReferenceMatrix refMat;
            public StackPoint()
            {
            }
        }
        /// <summary>
        /// Loop builder for the multi-loft. Each picked spline adds its control-point average as a
        /// path point, and the spline through those points is sampled. Each profile is resampled to
        /// a common count and stored in the path's local frame at its own point. Every path sample
        /// then gets a loop blended from the two profiles around it and carried into the sample's
        /// frame. Throws when a spline has fewer than two points or a profile resamples to the
        /// wrong count.
        /// </summary>
        private static void CreateComponentStatic_MultiLoft(ModelDesigner modelDesigner,
                    ArrayList loftSplines, bool lineListPath,
                    bool isEvenPathSeg,
                    int creatingCurveASegs, int creatingCurveBSegs,
                    out ArrayList splinePoints,
                    out ArrayList[] arLoopVertices,
                    out int initialPtsLength,
                    out ArrayList arTxMapValues,
                    out ArrayList arTxMapValuesB,
                    out ArrayList smoothBreaksB,
                    out ArrayList smoothBreaks,
                    out bool profileCurveCheatedAsNonLineList,
                    out bool curveBCheatedAsNonLineList,
                    out bool isAllLineListWithSamePoints,
                    out Curve curveB
                )
        {
            ArrayList positions = new ArrayList();
            bool isEnclosedCurve = false;
            isAllLineListWithSamePoints = true;
            Curve curve0 = null;
            Vector3 vPos = Vector3.Zero;
            for (int i = 0; i < loftSplines.Count; i++)
            {
                // A last entry equal to the first closes the path and is not sampled again; for
                // example, A, B, C, A gives three centers and an enclosed path.
                if (i == loftSplines.Count - 1 && loftSplines[i] == loftSplines[0])
                {
                    isEnclosedCurve = true;
                    break;
                }
                CurveCharacter curveCharacter0 = (CurveCharacter)((CharacterHolder)loftSplines[i]).character;
                Curve curve1 = (Curve)curveCharacter0.curves[0];
                // isAllLineListWithSamePoints stays true only if every spline is a line list with
                // the same point count as the spline before it.
                if (i > 0)
                {
                    if (!curveCharacter0.lineList || (curve1.points.Count != curve0.points.Count))
                    {
                        isAllLineListWithSamePoints = false;
                    }
                }
                else
                {
                    if (!curveCharacter0.lineList)
                    {
                        isAllLineListWithSamePoints = false;
                    }
                }
                curve0 = curve1;

                // The center is the plain average of the control points; for example, (0,0,0),
                // (2,0,0), (2,2,0) and (0,2,0) give (1,1,0).
                Vector3 vCenter = Vector3.Zero;
                if (curve1.points.Count > 1)
                {
                    for (int j = 0; j < curve1.points.Count; j++)
                    {
                        curveCharacter0.GetPointInfo(0, j, ref vPos);
                        vCenter += vPos;
                    }
                    vCenter *= 1.0f / (curve1.points.Count);

                    positions.Add(vCenter);
                }
                else
                {
                    throw new Exception();
                }
            }
            // The path is a new spline through the centers in pick order; its point matrix data is
            // created before the orientation lookups below.
            CurveCharacter curveCharacter1 = (CurveCharacter)CreateCurveOp.CreateCurveObject(modelDesigner, positions, isEnclosedCurve, lineListPath).character;
            curveCharacter1.CreateCurvePointMatrixInfos(0);
            curveB = (Curve)curveCharacter1.curves[0];
            // The default sample count is one more than the B segment setting. The even-segment
            // branch raises it to at least 3 for an enclosed path or 2 for an open one, and uses
            // the point count for a line list.
            int numB_Segs = creatingCurveBSegs + 1;
            if (isEvenPathSeg)
            {
                if (curveB.isEnclosed)
                {
                    numB_Segs = (int)Math.Max(3, creatingCurveBSegs);
                }
                else
                {
                    numB_Segs = (int)Math.Max(2, creatingCurveBSegs + 1);
                }
                if (curveCharacter1.lineList)
                {
                    numB_Segs = curveB.points.Count;
                }
            }
            // Curve parameter of each path control point, used both to place samples and to find
            // which two profiles a sample lies between.
            float[] posInCurve = new float[curveB.points.Count];
            for (int i = 0; i < curveB.points.Count; i++)
            {
                float positionInCurve = CurveCharacter.GetPointInCurvePosition(curveCharacter1, 0, i);
                posInCurve[i] = positionInCurve;
            }
            float[] div_info = null;
            // For a smooth path without even segments, each span between control points gets
            // creatingCurveBSegs evenly spaced parameters, so samples stay tied to the profile
            // positions. For example, an open path with parameters 0, 0.4 and 1 and 2 segments
            // gives 0, 0.2, 0.4, 0.7 and then the end value 1.
            if (!isEvenPathSeg && !curveCharacter1.lineList)
            {
                ArrayList list = new ArrayList();
                // On an enclosed path the last span runs from the last point to parameter 1, and
                // no end value is appended.
                if (curveB.isEnclosed)
                {
                    for (int i = 0; i < curveB.points.Count; i++)
                    {
                        float fPointDT = posInCurve[i];
                        float fPointTangentDT = posInCurve[(i + 1) % curveB.points.Count];
                        for (int j = 0; j < creatingCurveBSegs; j++)
                        {
                            list.Add((float)(fPointDT + ((j) * ((i < curveB.points.Count - 1 ? fPointTangentDT : 1) - fPointDT) / creatingCurveBSegs)));
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < curveB.points.Count - 1; i++)
                    {
                        float fPointDT = posInCurve[i];
                        float fPointTangentDT = posInCurve[i + 1];
                        for (int j = 0; j < creatingCurveBSegs; j++)
                        {
                            list.Add((float)(fPointDT + (j * (fPointTangentDT - fPointDT) / creatingCurveBSegs)));
                        }
                        if (i == curveB.points.Count - 2)
                        {
                            list.Add(fPointTangentDT);
                        }
                    }
                }
                div_info = new float[list.Count];
                for (int i = 0; i < div_info.Length; i++)
                {
                    div_info[i] = (float)list[i];
                }
                numB_Segs = div_info.Length;
            }

            curveBCheatedAsNonLineList = false;
            Vector3[] mPos;
            float[] mDT;
            ArrayList xxxX1;
            ArrayList xxxX2;
            ArrayList matrixs;
            // Samples the path. The returned texture values and break flags are replaced right
            // after, and the sample count is taken from what came back.
            CurveLatheOp.GetCurveDividPoints(1f, false, true, curveBCheatedAsNonLineList, curveCharacter1, curveB, numB_Segs, div_info, true, false, false, (CurveCharacter)null, false, out mPos, out mDT, out arTxMapValuesB, out xxxX1, out xxxX2, out smoothBreaksB, out matrixs);
            numB_Segs = mPos.Length;

            // V is the sample's curve parameter, and every break flag equals the path's lineList,
            // so a line-list path breaks smoothing at each row.
            arTxMapValuesB = new ArrayList();
            smoothBreaksB = new ArrayList();
            StackPoint[] phPoints0 = new StackPoint[mPos.Length];
            for (int i = 0; i < phPoints0.Length; i++)
            {
                phPoints0[i] = new StackPoint();
                phPoints0[i].vPos = mPos[i];
                phPoints0[i].vDir = (Vector3)xxxX1[i];
                phPoints0[i].vTangentDT = (Vector3)xxxX2[i];
                phPoints0[i].posInCurve = mDT[i];
                ReferenceMatrix tmpMatrix = (ReferenceMatrix)matrixs[i];
                phPoints0[i].refMat = tmpMatrix;
                // When a frame matrix exists, its first and third rows replace the returned
                // direction vectors.
                if (tmpMatrix != null)
                {
                    phPoints0[i].vDir = new Vector3(tmpMatrix.matrix.M11, tmpMatrix.matrix.M12, tmpMatrix.matrix.M13);
                    phPoints0[i].vTangentDT = new Vector3(tmpMatrix.matrix.M31, tmpMatrix.matrix.M32, tmpMatrix.matrix.M33);
                }
                arTxMapValuesB.Add(phPoints0[i].posInCurve);
                smoothBreaksB.Add(curveCharacter1.lineList);
            }
            mPos = null;
            mDT = null;
            xxxX1.Clear();
            profileCurveCheatedAsNonLineList = false;
            curveBCheatedAsNonLineList = false;
            splinePoints = new ArrayList();
            CurveCharacter curveCharacter = (CurveCharacter)((CharacterHolder)loftSplines[0]).character;
            Curve curveA = (Curve)curveCharacter.curves[0];
            // Profile sample count: at least 3 when the first profile is enclosed and at least 2
            // when it is open, so 1 segment gives 3 or 2. Line lists with matching points use
            // their point count instead.
            int creatingProfileSegs = creatingCurveASegs + 1;
            if (curveA.isEnclosed)
            {
                creatingProfileSegs = (int)Math.Max(3, creatingCurveASegs);
            }
            else
            {
                creatingProfileSegs = (int)Math.Max(2, creatingCurveASegs + 1);
            }
            if (curveCharacter.lineList && isAllLineListWithSamePoints)
            {
                creatingProfileSegs = curveA.points.Count;
            }
            Vector3[][] arLoopVertices0 = new Vector3[curveB.points.Count][];
            arTxMapValues = null;
            smoothBreaks = null;
            curveCharacter1.CreateCurvePointMatrixInfos(0);
            // One profile per path point: profile i is loft spline i, whose center became path
            // point i.
            for (int i = 0; i < curveB.points.Count; i++)
            {
                CurveCharacter curveCharacter0 = (CurveCharacter)((CharacterHolder)loftSplines[i]).character;
                Curve profileCurve = (Curve)curveCharacter0.curves[0];

                Vector3[] tmpPosA;
                float[] tmpDTA;
                ArrayList xxX1;
                ArrayList xxX2;
                ArrayList matrix0;
                CurveLatheOp.GetCurveDividPoints(1f, false, true, !isAllLineListWithSamePoints, curveCharacter0, profileCurve, creatingProfileSegs, (float[])null, false, false, true, (CurveCharacter)null, false, out tmpPosA, out tmpDTA, out arTxMapValues, out xxX1, out xxX2, out smoothBreaks, out matrix0);
                // Every profile must yield exactly creatingProfileSegs samples, so the loops pair
                // up point by point.
                if (tmpPosA.Length != creatingProfileSegs)
                {
                    throw new Exception();
                }
                // Each profile is moved into the path's local frame at its own point by the
                // inverse orientation matrix. Applying a sample's frame later carries that shape
                // along the path.
                ReferenceMatrix om = curveCharacter1.GetOrientationMatrix(0, i);
                if (om != null)
                {
                    Matrix om_inverted = Matrix.Invert(om.matrix);
                    for (int j = 0; j < tmpPosA.Length; j++)
                    {
                        tmpPosA[j] = Vector3.TransformCoordinate(tmpPosA[j], om_inverted);
                    }
                }
                arLoopVertices0[i] = tmpPosA;
            }
            // One loop per path sample, not one per control point.
            arLoopVertices = new ArrayList[phPoints0.Length];
            for (int i = 0; i < phPoints0.Length; i++)
            {
                StackPoint stackPoint = phPoints0[i];
                // The path samples are the points of the spline that the loft can add beside
                // the mesh.
                splinePoints.Add(stackPoint.vPos);
				// Parameters are clamped to the range 0 to 1 before the span search.
				if (stackPoint.posInCurve > 1f)
				{
					stackPoint.posInCurve = 1f;
				}
				if (stackPoint.posInCurve < 0f)
				{
					stackPoint.posInCurve = 0f;
				}
				arLoopVertices[i] = new ArrayList();
                ArrayList curveLoopVertices = arLoopVertices[i];
                int index0 = 0;
                float subPercentMinus = 0;
				// On an enclosed path a sample lies in the first span whose end parameter exceeds
				// it, and the last span runs to 1. For example, with point parameters 0 and 0.5, a
				// sample at 0.75 is in span 1 with fraction (0.75 - 0.5) / (1 - 0.5) = 0.5.
				if (curveB.isEnclosed)
				{
					for (int j = 1; j < posInCurve.Length + 1; j++)
					{
						if (j == posInCurve.Length)
						{
							if (stackPoint.posInCurve <= 1f)
							{
								index0 = j - 1;
								subPercentMinus = (stackPoint.posInCurve - posInCurve[j - 1]) / (1.0f - posInCurve[j - 1]);
								break;
							}
						}
						else if (stackPoint.posInCurve < posInCurve[j])
						{
							index0 = j - 1;
							subPercentMinus = (stackPoint.posInCurve - posInCurve[j - 1]) / (posInCurve[j] - posInCurve[j - 1]);
							break;
						}
					}
				}
				else
				{
					// On an open path a sample at or past the last point uses the last span with
					// fraction 1, which gives the last profile exactly.
					index0 = posInCurve.Length - 2;
					subPercentMinus = 1f;
					for (int j = 1; j < posInCurve.Length; j++)
					{
						if (stackPoint.posInCurve < posInCurve[j])
						{
							index0 = j - 1;
							subPercentMinus = (stackPoint.posInCurve - posInCurve[j - 1]) / (posInCurve[j] - posInCurve[j - 1]);
							break;
						}
					}
				}

                // A zero-width span divides zero by zero, so the fraction falls back to 0, which
                // is the earlier profile of the span.
                if (float.IsNaN(subPercentMinus) || float.IsInfinity(subPercentMinus))
                {
                    subPercentMinus = 0f;
                }

                // Without a frame matrix the loop is only translated to the sample position.
                Matrix convertMat = Matrix.Translation(stackPoint.vPos);
                if (stackPoint.refMat != null)
                {
                    convertMat = stackPoint.refMat.matrix;
                }
                // posB wraps to profile 0 on the closing span of an enclosed path.
                Vector3[] posA = arLoopVertices0[index0];
                Vector3[] posB = arLoopVertices0[(index0 + 1) % arLoopVertices0.Length];
                for (int j = 0; j < posA.Length; j++)
                {
                    Vector3 pos000 = posA[j];
                    Vector3 pos010 = posB[j];
                    Vector3.TransformCoordinate(ref pos000, ref convertMat, out pos000);
                    Vector3.TransformCoordinate(ref pos010, ref convertMat, out pos010);

                    // Both profiles are put into the sample's frame and then blended; a fraction
                    // of 0.25 takes 75% of the earlier profile.
                    Vector3 val0 = (1.0f - subPercentMinus) * pos000 + (subPercentMinus) * pos010;
                    curveLoopVertices.Add(val0);
                }
            }
            // initialPtsLength is the number of vertices per loop.
            initialPtsLength = arLoopVertices0[0].Length;
        }
		/// <summary>
		/// Loop builder for the two-profile loft. It samples profile A, matches profile B to the
		/// same sample count, and makes creatingCurveBSegs + 1 loops that blend linearly from A to
		/// B. A radius lookup spline moves each loop's first point onto it and a scale lookup
		/// spline moves its last point; with both, the shift is blended across the loop.
		/// </summary>
		private static void CreateComponentStatic(CurveCharacter curveCharacter, CurveCharacter curveCharacterB,
					CurveCharacter lookupRadiusCurveCharacter,
					CurveCharacter lookupScaleCurveCharacter,
					CurveCharacter lookupScaleCurveCharacterZ,
					bool scaleLockedY,
					bool scaleLockedZ,
					CurveCharacter lookupMoveScaleCurveCharacter,
					CurveCharacter lookupTwistScaleCurveCharacter,
					CurveCharacter curveCharacter2,
					CurveCharacter lookupInterPulatecurveCharacter,
                    ArrayList ptsIn, Vector3 ptsCenter,
					bool roundTubeStyle, float TubeRadius,
					int creatingCurveASegs,
					int creatingCurveBSegs,
					bool UsingSplineTangentSpaceMatrix,
					bool cbxAutoOrientAChecked,
					bool ScaleAtLineListCorners,
					float numTwist, float numSelfTwist, bool reverseScaleModifyOrder,
                    bool AutoOrient,
                    bool alignToX, bool alignToY, bool alignToZ, out ArrayList splinePoints, out ArrayList[] arLoopVertices, out int initialPtsLength,
					out ArrayList arTxMapValues, out ArrayList arTxMapValuesB, out ArrayList smoothBreaksB, out ArrayList smoothBreaks, 
					out bool profileCurveCheatedAsNonLineList, out bool curveBCheatedAsNonLineList)
		{
			profileCurveCheatedAsNonLineList = false;
			curveBCheatedAsNonLineList = false;
			splinePoints = new ArrayList();
            Curve curveA = (Curve)curveCharacter.curves[0];
            bool profileCenterIsLinelist = curveCharacter.lineList;
            // The row count is one more than the B segment setting; 3 segments give 4 loops at 0,
            // 1/3, 2/3 and 1.
            int creatingBSegs1 = creatingCurveBSegs + 1;
            int creatingProfileSegs = creatingCurveASegs + 1;
            // Profile sample count: at least 3 for round tube style or an enclosed profile, and at
            // least 2 for an open one.
            if (roundTubeStyle)
            {
                creatingProfileSegs = (int)Math.Max(3, creatingCurveASegs);
            }
			else if (curveA.isEnclosed)
			{
				creatingProfileSegs = (int)Math.Max(3, creatingCurveASegs);
			}
			else
			{
				creatingProfileSegs = (int)Math.Max(2, creatingCurveASegs + 1);
			}
			// The count from before the line-list override is kept for profile B and for the
			// resampling fallback.
			int creatingProfileSegs0 = creatingProfileSegs;
			if (profileCenterIsLinelist)
			{
				creatingProfileSegs = curveA.points.Count;
			}
			Vector3[] tmpPosA;
			float[] tmpDTA;
			ArrayList dts;
			ArrayList dummy1;
			ArrayList dummy2;
			// This overload samples profile A and also returns the per-sample parameters tmpDTA
			// that later weight the lookup offsets.
			CurveLatheOp.GetCurveDividPoints(curveCharacter, curveA, creatingProfileSegs, true, (CurveCharacter)null, false, out tmpPosA, out tmpDTA, out arTxMapValues, out dummy1, out dummy2, out smoothBreaks, out dts);
			Vector3[] tmpPosB = null;
			float[] tmpDTB = null;

			// Profile B is sampled with the same count, or with its own point count when it is a
			// line list.
			if (curveCharacter2 != null)
			{
				Curve curveB_Geom = (Curve)curveCharacter2.curves[0];
				int creatingProfileSegsB = creatingProfileSegs0;
				if (curveCharacter2.lineList)
				{
					creatingProfileSegsB = curveB_Geom.points.Count;
				}
				Vector3[] geomPosB;
				ArrayList txMapB;
				ArrayList dummyB1;
				ArrayList dummyB2;
				ArrayList smoothB;
				ArrayList dtsB;
				CurveLatheOp.GetCurveDividPoints(curveCharacter2, curveB_Geom, creatingProfileSegsB, true, (CurveCharacter)null, false, out geomPosB, out tmpDTB, out txMapB, out dummyB1, out dummyB2, out smoothB, out dtsB);

				// A profile counts as straight when it is a line list or when every tangent that
				// shapes a segment is zero. On an open curve the first point only needs a zero out
				// tangent and the last point a zero in tangent.
				bool profileAIsStraight = curveCharacter.lineList;
				if (!profileAIsStraight && curveA.points.Count > 1)
				{
					profileAIsStraight = true;
					for (int i = 0; i < curveA.points.Count; i++)
					{
						CubicPoint pnt = (CubicPoint)curveA.points[i];
						if (i == 0 && !curveA.isEnclosed)
						{
							if (pnt.outTangent != Vector3.Zero)
							{
								profileAIsStraight = false;
								break;
							}
						}
						else if (i == curveA.points.Count - 1 && !curveA.isEnclosed)
						{
							if (pnt.inTangent != Vector3.Zero)
							{
								profileAIsStraight = false;
								break;
							}
						}
						else if (pnt.inTangent != Vector3.Zero || pnt.outTangent != Vector3.Zero)
						{
							profileAIsStraight = false;
							break;
						}
					}
				}
				// This check starts from the second profile's line-list flag. It then inspects the
				// second profile's tangents.
				bool profileBIsStraight = curveCharacter2.lineList;
				if (!profileBIsStraight && curveB_Geom.points.Count > 1)
				{
					profileBIsStraight = true;
					for (int i = 0; i < curveB_Geom.points.Count; i++)
					{
						CubicPoint pnt = (CubicPoint)curveB_Geom.points[i];
						if (i == 0 && !curveB_Geom.isEnclosed)
						{
							if (pnt.outTangent != Vector3.Zero)
							{
								profileBIsStraight = false;
								break;
							}
						}
						else if (i == curveB_Geom.points.Count - 1 && !curveB_Geom.isEnclosed)
						{
							if (pnt.inTangent != Vector3.Zero)
							{
								profileBIsStraight = false;
								break;
							}
						}
						else if (pnt.inTangent != Vector3.Zero || pnt.outTangent != Vector3.Zero)
						{
							profileBIsStraight = false;
							break;
						}
					}
				}
				// Straight profiles with equal sample counts are blended sample for sample.
				if (profileAIsStraight && profileBIsStraight && tmpPosA.Length == geomPosB.Length)
				{
					tmpPosB = geomPosB;
				}
				else
				{
					// Otherwise both profiles are resampled as curves and then again at the union
					// of their parameters, so they end up with the same count at matching
					// parameters. The flag tells CreateComponent to take U from those parameters.
					profileCurveCheatedAsNonLineList = true;
					CurveLatheOp.GetCurveDividPoints(1f, true, false, true, curveCharacter, curveA, creatingProfileSegs0, (float[])null, false, false, true, (CurveCharacter)null, false, out tmpPosA, out tmpDTA, out arTxMapValues, out dummy1, out dummy2, out smoothBreaks, out dts);
					CurveLatheOp.GetCurveDividPoints(1f, true, false, true, curveCharacter2, curveB_Geom, creatingProfileSegs0, (float[])null, false, false, true, (CurveCharacter)null, false, out geomPosB, out tmpDTB, out txMapB, out dummyB1, out dummyB2, out smoothB, out dtsB);

					ArrayList intervalPercentage = new ArrayList();
					for (int i = 0; i < tmpDTA.Length; i++)
					{
						intervalPercentage.Add(tmpDTA[i]);
					}
					for (int i = 0; i < tmpDTB.Length; i++)
					{
						intervalPercentage.Add(tmpDTB[i]);
					}
					intervalPercentage.Sort();

					ArrayList lastValues = new ArrayList();
					float lastElement = 0.0f;
					// Values closer than 0.01 / (creatingProfileSegs + 1) to the previous value
					// are dropped; with 4 segments that is 0.002. For example, A at 0, 0.5, 1 and
					// B at 0, 0.3, 1 merge to 0, 0.3, 0.5, 1.
					float variance = 0.01f * ( 1.0f / (creatingProfileSegs + 1) );
					for (int i = 0; i < intervalPercentage.Count; i++)
					{
						float currval = (float)intervalPercentage[i];
						if (i == 0)
						{
							lastValues.Add(currval);
						}
						else
						{
							if (currval - lastElement > variance)
							{
								lastValues.Add(currval);
								lastElement = currval;
							}
						}
						lastElement = currval;
					}

					float[] xParams = new float[lastValues.Count];
					for (int i = 0; i < xParams.Length; i++)
					{
						xParams[i] = (float)lastValues[i];
					}

					CurveLatheOp.GetCurveDividPoints(1f, true, false, true, curveCharacter, curveA, xParams.Length, xParams, false, false, true, (CurveCharacter)null, false, out tmpPosA, out tmpDTA, out arTxMapValues, out dummy1, out dummy2, out smoothBreaks, out dts);
					CurveLatheOp.GetCurveDividPoints(1f, true, false, true, curveCharacter2, curveB_Geom, xParams.Length, xParams, false, false, true, (CurveCharacter)null, false, out geomPosB, out tmpDTB, out txMapB, out dummyB1, out dummyB2, out smoothB, out dtsB);
					tmpPosB = geomPosB;
				}
			}
            // Rows carry only a parameter here; texture V is that parameter, and no row is a
            // smooth break.
            arTxMapValuesB = new ArrayList();
            smoothBreaksB = new ArrayList();
            StackPoint[] phPoints0 = new StackPoint[creatingBSegs1];
			for (int i = 0; i < phPoints0.Length; i++)
			{
                phPoints0[i] = new StackPoint();
                phPoints0[i].posInCurve = (float)i / (float)(creatingBSegs1 - 1);
                arTxMapValuesB.Add(phPoints0[i].posInCurve);
                smoothBreaksB.Add(false);
			}
            Vector3 scaleTrackor = Vector3.Zero;
            Vector3 vDir = Vector3.Zero;
            Vector3 tangentDT = Vector3.Zero;
            int unuseInt0 = 0;
            Vector3[] scaleTrackorArrayRadius = null;
            // Radius lookup: the spline is sampled at each row parameter. The samples are reversed
            // when the last one lies nearer to profile A's first point than the first one does, so
            // row 0 uses the spline end nearest that point.
            if (lookupRadiusCurveCharacter != null)
            {
                Vector3[] scaleTrackorArray = new Vector3[creatingBSegs1];
                for (int i = 0; i < creatingBSegs1; i++)
                {
                    lookupRadiusCurveCharacter.GetPoint(0, (float)i / (float)(creatingBSegs1 - 1), true, ref scaleTrackor, ref vDir, ref tangentDT, ref unuseInt0);
                    scaleTrackorArray[i] = scaleTrackor;
                }
                if ((scaleTrackorArray[scaleTrackorArray.Length - 1] - tmpPosA[0]).Length() < (scaleTrackorArray[0] - tmpPosA[0]).Length())
                {
                    Vector3[] reversedArray = new Vector3[creatingBSegs1];
                    for (int i = 0; i < creatingBSegs1; i++)
                    {
                        reversedArray[i] = scaleTrackorArray[creatingBSegs1 - 1 - i];
                    }
                    scaleTrackorArray = reversedArray;
                }
                scaleTrackorArrayRadius = scaleTrackorArray;
            }
            Vector3 scaleTrackorZ = Vector3.Zero;
            Vector3 vDirZ = Vector3.Zero;
            Vector3 tangentDTZ = Vector3.Zero;
            int unuseInt1 = 0;
            Vector3[] scaleTrackorArrayScale = null;
            // The scale lookup is sampled the same way but compared against profile A's last
            // point.
            if (lookupScaleCurveCharacter != null)
            {
                Vector3[] scaleTrackorArray = new Vector3[creatingBSegs1];
                for (int i = 0; i < creatingBSegs1; i++)
                {
                    lookupScaleCurveCharacter.GetPoint(0, (float)i / (float)(creatingBSegs1 - 1), true, ref scaleTrackorZ, ref vDirZ, ref tangentDTZ, ref unuseInt1);
                    scaleTrackorArray[i] = scaleTrackorZ;
                }
                if ((scaleTrackorArray[scaleTrackorArray.Length - 1] - tmpPosA[tmpPosA.Length - 1]).Length() < (scaleTrackorArray[0] - tmpPosA[tmpPosA.Length - 1]).Length())
                {
                    Vector3[] reversedArray = new Vector3[creatingBSegs1];
                    for (int i = 0; i < creatingBSegs1; i++)
                    {
                        reversedArray[i] = scaleTrackorArray[creatingBSegs1 - 1 - i];
                    }
                    scaleTrackorArray = reversedArray;
                }
                scaleTrackorArrayScale = scaleTrackorArray;
            }

			arLoopVertices = new ArrayList[phPoints0.Length];
			curveCharacter.CreateCurvePointMatrixInfos(0);
			curveCharacter2.CreateCurvePointMatrixInfos(0);
            // Orientation matrices at each sample's parameter on A and B. The tangent-space branch
            // uses them to carry a lookup point from an end sample's frame into sample j's frame.
            Matrix[] profileAPointMatrix = new Matrix[tmpPosA.Length];
            Matrix[] profileBPointMatrix = new Matrix[tmpPosA.Length];
            for (int i = 0; i < profileAPointMatrix.Length; i++)
            {
                ReferenceMatrix rm0 = curveCharacter.GetOrientationMatrix(0, tmpDTA[i], true, false);
                if (rm0 != null)
                {
                    profileAPointMatrix[i] = rm0.matrix;
                }
                ReferenceMatrix rm1 = curveCharacter2.GetOrientationMatrix(0, tmpDTB[i], true, false);
                if (rm1 != null)
                {
                    profileBPointMatrix[i] = rm1.matrix;
                }
            }
			for (int i = 0; i < phPoints0.Length; i++)
			{
				StackPoint stackPoint = phPoints0[i];
				arLoopVertices[i] = new ArrayList();
				ArrayList curveLoopVertices_0 = arLoopVertices[i];
                ReferenceVector3 refVec3 = null;
                if (scaleTrackorArrayRadius != null)
                {
                    refVec3 = new ReferenceVector3(scaleTrackorArrayRadius[i]);
                }
                ReferenceVector3 refVec3Z = null;
                if (scaleTrackorArrayScale != null)
                {
                    refVec3Z = new ReferenceVector3(scaleTrackorArrayScale[i]);
                }
                Vector3[] array = new Vector3[tmpPosA.Length];
                float percent = stackPoint.posInCurve;
                for (int j = 0; j < tmpPosA.Length; j++)
                {
                    // Linear blend by the row parameter; at 0.25, a sample at (0,0,0) on A and
                    // (4,0,0) on B lands at (1,0,0).
                    array[j] = (1.0f - percent) * tmpPosA[j] + percent * tmpPosB[j];
                }
                // Tangent-space variant: the lookup point is expressed in each sample's frame and
                // blended between A and B.
                if (UsingSplineTangentSpaceMatrix)
                {
                    if (refVec3 != null && refVec3Z != null)
                    {
                        for (int j = 0; j < tmpPosA.Length; j++)
                        {
                            Vector3 startA = Vector3.TransformCoordinate(refVec3.v, Matrix.Invert(profileAPointMatrix[0]) * profileAPointMatrix[j]);
                            Vector3 startB = Vector3.TransformCoordinate(refVec3.v, Matrix.Invert(profileBPointMatrix[0]) * profileBPointMatrix[j]);
                            Vector3 start = (1.0f - percent) * startA + percent * startB;
                            Vector3 endA = Vector3.TransformCoordinate(refVec3Z.v, Matrix.Invert(profileAPointMatrix[profileAPointMatrix.Length - 1]) * profileAPointMatrix[j]);
                            Vector3 endB = Vector3.TransformCoordinate(refVec3Z.v, Matrix.Invert(profileBPointMatrix[profileBPointMatrix.Length - 1]) * profileBPointMatrix[j]);
                            Vector3 end = (1.0f - percent) * endA + percent * endB;
                            float ratio = (1.0f - percent) * tmpDTA[j] + percent * tmpDTB[j];
                            array[j] = (1.0f - ratio) * start + ratio * end;
                        }
                    }
                    else if (refVec3 != null)
                    {
                        for (int j = 0; j < tmpPosA.Length; j++)
                        {
                            Vector3 startA = Vector3.TransformCoordinate(refVec3.v, Matrix.Invert(profileAPointMatrix[0]) * profileAPointMatrix[j]);
                            Vector3 startB = Vector3.TransformCoordinate(refVec3.v, Matrix.Invert(profileBPointMatrix[0]) * profileBPointMatrix[j]);
                            array[j] = (1.0f - percent) * startA + percent * startB;
                        }
                    }
                    else if (refVec3Z != null)
                    {
                        for (int j = 0; j < tmpPosA.Length; j++)
                        {
                            Vector3 endA = Vector3.TransformCoordinate(refVec3Z.v, Matrix.Invert(profileAPointMatrix[profileAPointMatrix.Length - 1]) * profileAPointMatrix[j]);
                            Vector3 endB = Vector3.TransformCoordinate(refVec3Z.v, Matrix.Invert(profileBPointMatrix[profileAPointMatrix.Length - 1]) * profileBPointMatrix[j]);
                            array[j] = (1.0f - percent) * endA + percent * endB;
                        }
                    }
                }
                else if (refVec3 != null && refVec3Z != null)
                {
                    // With both lookups, the shift is blended by each sample's profile parameter.
                    // For example, with a start shift of (1,0,0) and an end shift of (0,0,0), a
                    // sample at ratio 0.25 moves by (0.75,0,0).
                    Vector3 startOffset = refVec3.v - array[0];
                    Vector3 endOffset = refVec3Z.v - array[array.Length - 1];
                    for (int j = 0; j < tmpPosA.Length; j++)
                    {
                        float ratio = (1.0f - percent) * tmpDTA[j] + percent * tmpDTB[j];
                        array[j] += (1.0f - ratio) * startOffset + ratio * endOffset;
                    }
                }
                else if (refVec3 != null)
                {
                    // Radius only: the whole loop moves so its first point sits on the radius
                    // sample.
                    Vector3 startOffset = refVec3.v - array[0];
                    for (int j = 0; j < tmpPosA.Length; j++)
                    {
                        array[j] += startOffset;
                    }
                }
                else if (refVec3Z != null)
                {
                    // Scale only: the whole loop moves so its last point sits on the scale sample.
                    Vector3 endOffset = refVec3Z.v - array[array.Length - 1];
                    for (int j = 0; j < tmpPosA.Length; j++)
                    {
                        array[j] += endOffset;
                    }
                }
                for (int j = 0; j < tmpPosA.Length; j++)
                {
                    curveLoopVertices_0.Add(array[j]);
                }
            }
            initialPtsLength = tmpPosA.Length;
        }
		/// <summary>
		/// Wraps CreateComponent's result in a new CharacterHolder named Spline_Loft, flagged as
		/// selected for animation design and drawn transparent, and registers it with the designer.
		/// Any failure, including a null component, is caught and returns null; the exception is
		/// shown only in debug mode.
		/// </summary>
		private CharacterHolder CreateCharacter(bool temporary)
        {
            try
            {
				Component component;
				ArrayList toUseTextures;
				CreateComponent(temporary, out component, out toUseTextures);
  
                if (component == null)
                {
                    throw new Exception();
                }
				CharacterHolder characterHolder = CharacterHolder.CreateCharacter(modelDesigner, "Spline_Loft", component, (Curve)null, toUseTextures);
                characterHolder.CharacterObject.isSelectedForAnimationDesign = true;
                characterHolder.CharacterObject.drawInTransparent2 = true;
                ((LanlaNor.BasicVisibleObject)characterHolder.CharacterObject).UpdateFrameMatrices();
                component.characterHolder = characterHolder;
                component.UpdateMesh();
                characterHolder.ComputeProfileData();
                this.modelDesigner.UpdateCharacter(characterHolder);
                return characterHolder;
            }
            catch (Exception err)
            {
                if (this.graphicWindow.Debuging)
                {
                    MessageBox.Show(err.ToString());
                }
            }
            return null;
        }
		/// <summary>
		/// Rebuilds the preview. The old holder is disposed first, so a failed build leaves no
		/// preview. Nothing happens while the edit check boxes are switching characters.
		/// </summary>
		private void CreateObject(bool temporary)
        {
            if (this.changingCharacterSelection)
            {
                return;
            }

            if (this.character != null)
            {
                CharacterHolder tmpHolder = this.character;
                this.character = null;
                tmpHolder.Dispose();
            }
            // Round tube style with a radius of zero produces no preview.
            if (this.roundTubeStyle)
            {
                if (this.TubeRadius == 0f)
                {
                    return;
                }
            }
            // The two-profile loft needs both profiles to be visible splines still in
            // meshSplineCharacters; a loft list of two or more is accepted without these checks.
            bool containsCharacters = this.modelDesigner.meshSplineCharacters.Contains(this.mainCharacter)
                                      && this.modelDesigner.meshSplineCharacters.Contains(this.mainCharacter2);
            if (this.loftSplines.Count > 1 || ((this.mainCharacter != null && !this.mainCharacter.isMeshObject
              && ((CurveCharacter)this.mainCharacter.CharacterObject).curveVisible
              && this.mainCharacter2 != null && !this.mainCharacter2.isMeshObject
              && ((CurveCharacter)this.mainCharacter2.CharacterObject).curveVisible) && containsCharacters))
            {
                // The wait cursor covers the build and is restored afterwards, because any
                // exception is caught before that line.
                Cursor oldCursor = this.modelDesigner.mainForm.Cursor;
                this.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                try
                {
                    this.character = this.CreateCharacter(temporary);
                }
                catch (Exception err)
                {
                    if (this.graphicWindow.Debuging)
                    {
                        MessageBox.Show(err.ToString());
                    }
                }
                this.modelDesigner.mainForm.Cursor = oldCursor;
            }
            // Views are refreshed even when nothing was built, so a removed preview disappears.
            this.graphicWindow.UpdateAllViews();
        }
        #region add object into designer
        /// <summary>
        /// Commits the preview. It rebuilds first if the segment controls changed since the last
        /// build, then turns the preview into a regular, non-transparent, modified character. It
        /// can add a spline through the path samples, hands everything to the designer, resets the
        /// session and selects the new objects.
        /// </summary>
        private void AddObjectIntoDesigner()
        {
            Cursor oldCursor = this.modelDesigner.mainForm.Cursor;
            this.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
            if (this.character != null)
            {
                // Changed segment counts force a rebuild with temporary set to false.
                if (this.creatingCurveASegs != (int)modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCurveASegs.Value
                    || this.creatingCurveBSegs != (int)modelDesigner.mainForm.vertexModControl.curveLoftCtrl.nudCurveBSegs.Value)
                {
                    this.CreateObject(false);
                }
            }
            if (this.character != null)
            {
                this.character.creating = false;
                this.character.CharacterObject.isSelectedForAnimationDesign = false;
                foreach (Component component in this.character.components)
                {
                    component.UpdateMesh();
                }
                this.character.ComputeProfileData();
                this.character.modified = true;
                this.character.CharacterObject.drawInTransparent2 = false;
                ArrayList characters0 = new ArrayList();
                characters0.Add(this.character);
                // The extra spline needs the option and at least two path samples, and only the
                // multi-loft fills splinePoints.
                if (this.generateSplineObject && this.splinePoints != null && this.splinePoints.Count > 1)
                {
                    CharacterHolder splineCharacter = CreateCurveOp.CreateCurveObject(this.modelDesigner, this.splinePoints, this.splineClosed);
                    if (splineCharacter != null)
                    {
                        characters0.Add(splineCharacter);
                    }
                }
                CharacterHolder.AddCharactersIntoDesigner(this.modelDesigner, characters0, false);

                // The designer now holds these characters, so the fields are dropped without
                // disposing anything.
                this.mainCharacter = null;
                this.mainCharacter2 = null;
                this.loftSplines.Clear();
                this.character = null;
                // If this is still the current operation, clearing it ends the session; otherwise
                // ClearSetupInfo resets the state directly.
                if (this.modelDesigner.currentOperation == this)
                {
                    this.modelDesigner.CurrentOperation = null;
                }
                else
                {
                    this.ClearSetupInfo();
                }
                // The hierarchy selection is cleared before the new mesh and spline are selected.
                this.modelDesigner.sceneExplorerControl.UnselectAllHierarchyGroups();
                CurveTubeOp.SelectObjects(this.modelDesigner, characters0);
            }
            this.modelDesigner.mainForm.Cursor = oldCursor;
        }
        #endregion
        #endregion
    }
}
