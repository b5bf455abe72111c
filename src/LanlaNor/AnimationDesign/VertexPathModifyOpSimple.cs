/*
 * Bends, twists and scales the vertices of selected mesh characters by binding them to thousands
 * of evenly spaced sections along an axis curve and then laying those sections along a path curve,
 * with optional lookup curves driving radius, Y and Z scale, spacing and twist. Begin picks the
 * main and working characters, fills the curve combo boxes and calls DeformObject. DeformObject
 * lazily builds sections and component records through CreateModifySection, then runs
 * DoDeform_Static and pushes new positions into the meshes. Restore writes the recorded original
 * positions back and drops the binding, which must happen before any rebuild against a different
 * axis. Apply records an undo step from the saved originals and ends the operation. DeformUnit
 * objects keep extra bindings that re-run the same static deform when their curve changes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// One instance serves the spline-modify control for its whole lifetime. The constructor wires
    /// the control's events to it, and the saved curve names carry the user's last choices across
    /// activations.
    /// </summary>
    public class VertexPathModifyOpSimple : BaseModelingOperation
    {
        /// <summary>
        /// Set only by the E button just before the operation is cleared. While it is true, Exit
        /// keeps the deformed mesh and the binding instead of calling ClearSetupInfo. Begin then
        /// reuses the previous main character and working list, and RestoreObjectToOriginal and
        /// RestoreObjectToDeformed still act even though another operation is current.
        /// CancelModifier and Begin reset it.
        /// </summary>
        private bool isInExitMode;

        /// <summary>
        /// The character that was current when Begin ran. Leaving edit-curve mode and
        /// ClearSetupInfo both make it current again. OnCharacterChanged ends the operation once it
        /// is no longer among the mesh and spline characters.
        /// </summary>
        private CharacterHolder mainCharacter;
        /// <summary>
        /// Resolved from the axis combo box whenever its index changes, including changes made from
        /// code. DeformObject builds sections only while this is set, and ClearSetupInfo is the
        /// only place that clears it.
        /// </summary>
        private CharacterHolder axisCurveCharacter;
        /// <summary>
        /// Resolved from the path combo box like the axis. Nothing is deformed while it is null,
        /// and DeformUnit reads this field from the shared operation instance.
        /// </summary>
        private CharacterHolder pathCurveCharacter;
        /// <summary>
        /// The curve found under the mouse by OnMouseMove while P or A is held. It is highlighted
        /// during that time and becomes the path or axis on a left click.
        /// </summary>
        private CharacterHolder underCurveCharacter;
        /// <summary>
        /// True once a deform pass has moved vertices. RestoreCharactersToOriginal writes originals
        /// back only when it is true, so restoring twice, or restoring before any deform, leaves
        /// positions alone.
        /// </summary>
        private bool modified;
        /// <summary>
        /// The current binding. Null means no vertices are bound. It is built lazily by
        /// DeformObject and set back to null by Restore, by Apply, by a failed deform and by
        /// ClearSetupInfo.
        /// </summary>
        private Section[] sections;

        /// <summary>
        /// Holds one ComponentInfo per component that has bound vertices. Each record carries the
        /// original positions, normals and smooth-group records that restore and undo rely on. It
        /// is created together with sections and disposed after them.
        /// </summary>
        private ArrayList componentInfos;

        /// <summary>
        /// These are cached references to the control's seven combo boxes. Their items are plain
        /// curve names, and GetCurveCharacter turns a selected name back into a character each time
        /// it is asked.
        /// </summary>
        private ComboBox cmbxAxisCurve;
        private ComboBox cmbxPathCurve;
        private ComboBox cmbxRadiusCurve;
        private ComboBox cmbxScaleCurve;
        private ComboBox cmbxScaleCurveZ;
        private ComboBox cmbxMoveScaleCurve;
        private ComboBox cmbxTwistScaleCurve;

        /// <summary>
        /// These keep the last chosen name for each combo box, because SetLookupCurveContents
        /// empties and refills the lists. A refill reselects the item whose name matches. A null
        /// save leaves that box empty.
        /// </summary>
        private string axisCurveNameSave;
        private string pathCurveNameSave;
        private string radiusCurveNameSave;
        private string scaleCurveNameSave;
        private string scaleCurveZNameSave;
        private string moveScaleCurveNameSave;
        private string twistScaleCurveNameSave;

        /// <summary>
        /// While true, DeformObject, Restore and UpdateCurveEditButtonStates return at once, and
        /// OnCharacterChanged skips re-binding. cbxEditCurve_CheckedChanged sets it around its own
        /// changes of the current character, so selecting a control curve for editing does not
        /// rebuild the deformation.
        /// </summary>
        public bool changingCharacterSelection;

        /// <summary>
        /// Holds the mesh characters being deformed. Begin appends every selected editable mesh
        /// character and then the main character if it is missing. ClearSetupInfo empties the list
        /// after reselecting its members.
        /// </summary>
        private ArrayList workOnCharacters = new ArrayList();

        /// <summary>
        /// alignToX, alignToY and alignToZ read the control's radio buttons on every access.
        /// Section.Transform tests them in X, Y, Z order and uses only the first one that is set.
        /// </summary>
        private bool alignToX
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.rdbX.Checked;
            }
        }

        private bool alignToY
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.rdbY.Checked;
            }
        }

        private bool alignToZ
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.rdbZ.Checked;
            }
        }

        /// <summary>
        /// When true, DoDeform_Static copies each sampled point's reference matrix into its stack
        /// point. The frame walk then snaps frames to those matrices instead of relying only on the
        /// propagated rotation.
        /// </summary>
        private bool UsingSplineTangentSpaceMatrix
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.UsingSplineTangentSpaceMatrix;
            }
        }

        /// <summary>
        /// When true, the second deform pass rotates every section by the direction between the
        /// first two section origins measured in the first pass.
        /// </summary>
        private bool AutoOrient
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.AutoOrient;
            }
        }

        /// <summary>
        /// When true, the offset between the first section and the path start keeps the section's
        /// rotation but takes its position from the path start. The mesh therefore begins exactly
        /// on the path.
        /// </summary>
        private bool AutoAlignStartPos
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.AutoAlignStartPos;
            }
        }

        /// <summary>
        /// The smooth-group records come from CreateModifySection, which calls
        /// RecordVertexSmoothGroupInfoRecord for each bound component. They are cleared per
        /// character, not per component, so each distinct character is collected first. Callers
        /// restore positions before calling this, because the restore needs componentInfos.
        /// </summary>
        private void DisposeComponentInfos()
        {
            if (componentInfos != null)
            {
                // Several components of one character share a holder. The Contains test keeps each
                // character once, so its records are cleared only once.
                ArrayList characters = new ArrayList();
                foreach (ComponentInfo info in componentInfos)
                {
                    if (!characters.Contains(info.component.characterHolder))
                    {
                        characters.Add(info.component.characterHolder);
                    }
                }

                foreach (CharacterHolder character in characters)
                {
                    BaseComponent.ClearVertexSmoothGroupInfoRecord(character.components);
                }
            }
            componentInfos = null;
        }

        /// <summary>
        /// Sets the number of sections laid along the axis, and also the base division count for
        /// sampling the path. Example: a straight axis of length 9999 gives 9999 / (10000 − 1) = 1
        /// unit between section origins.
        /// </summary>
        private int numSections = 10000;

        /// <summary>
        /// Gives the number of full turns spread along the path. DoDeform_Static multiplies it by
        /// 2π and by a per-step fraction.
        /// </summary>
        private float numTwist
        {
            get
            {
                return (float)modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.nudNumTwist.Value;
            }
        }

        /// <summary>
        /// Gives the fraction of the path to use. Exactly 1 on a closed path switches on the loop
        /// handling: the first point is repeated at the end and a closing twist is added.
        /// </summary>
        private float percentage
        {
            get
            {
                return (float)modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.nudPercentage.Value;
            }
        }

        /// <summary>
        /// The control gives the offset in degrees. It is converted to radians here and added to
        /// every section's roll about its X axis.
        /// </summary>
        private float angleOffset
        {
            get
            {
                return Geometry.DegreeToRadian(modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.RotationX_Offset);
            }
        }

        /// <summary>
        /// ScaleLockedY and ScaleLockedZ hold that axis of the scale matrix at 1 even when a scale
        /// curve is chosen.
        /// </summary>
        private bool ScaleLockedY
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.ScaleLockedY;
            }
        }

        private bool ScaleLockedZ
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.ScaleLockedZ;
            }
        }

        /// <summary>
        /// ScaleY_YZPlane and ScaleZ_YZPlane are passed as the third argument of
        /// GetScaleOffsetFromCurve for the Y and Z scale lookups.
        /// </summary>
        private bool ScaleY_YZPlane
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.ScaleY_YZPlane;
            }
        }

        private bool ScaleZ_YZPlane
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.ScaleZ_YZPlane;
            }
        }

        /// <summary>
        /// Returns true while P or A is held. Left clicks then pick a path or axis curve in
        /// OnMouseDown instead of changing the item selection.
        /// </summary>
        public override bool ItemSelectionOpLocked
        {
            get
            {
                if (modelDesigner.mainForm.Key_P_Down) return true;
                if (modelDesigner.mainForm.Key_A_Down) return true;
                return false;
            }
        }

        /// <summary>
        /// Moving items is allowed only while the path or axis edit box is checked, that is, while
        /// one of those two curves is the current character being edited.
        /// </summary>
        public override bool ItemTransformOpLocked
        {
            get
            {
                if (modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath.Checked) return false;
                if (modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis.Checked) return false;
                return true;
            }
        }

        public override bool ShortCutKeyDisabled
        {
            get
            {
                return true;
            }
        }

        public override bool TabControlFocused
        {
            get
            {
                return modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.TabControlFocused;
            }
        }

        /// <summary>
        /// Uses the same P and A test as ItemSelectionOpLocked, so a clear action cannot drop the
        /// selection while curves are being picked. Otherwise the base class decides.
        /// </summary>
        public override bool ItemClearActionDisabled
        {
            get
            {
                if (modelDesigner.mainForm.Key_P_Down || modelDesigner.mainForm.Key_A_Down) return true;
                return base.ItemClearActionDisabled;
            }
        }

        /// <summary>
        /// Holds independent bindings created by CreateDeformUnit or installed by AddDeformUnits.
        /// OnCurveModified forwards curve changes to each of them. Only ClearSetupInfo(true)
        /// empties the list.
        /// </summary>
        private ArrayList deformUnits = new ArrayList();

        /// <summary>
        /// The base class receives the settings check box and the control. All event hookups happen
        /// here, so building a second instance on the same control would attach a second set of
        /// handlers.
        /// </summary>
        public VertexPathModifyOpSimple(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxSplineModifySimple /*cbxSettings */, modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple /*vertexSplineModifyControlAndOp*/)
        {
            helpKeyString = "Topics\\Modeling\\Vertex Section\\Mesh Vertex\\Spline Modify.htm";
            gbxSettings = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.gbxMain;

            isNormalInterruptMethod = false;

            cmbxAxisCurve = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cmbxAxisCurve;
            cmbxPathCurve = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cmbxPathCurve;
            cmbxRadiusCurve = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cmbxRadiusCurve;
            cmbxScaleCurve = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cmbxScaleCurve;
            cmbxScaleCurveZ = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cmbxScaleCurveZ;
            cmbxMoveScaleCurve = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cmbxMoveScaleCurve;
            cmbxTwistScaleCurve = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cmbxTwistScaleCurve;

            // Constraint and numeric changes only set updatInWait and request a redraw. The deform
            // then runs in Update, so a burst of changes costs one deform per update instead of
            // one per change.
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.onConstraintAxisChanged += new VertexSplineModifyCtrlSimple.OnConstraintAxisChanged(OnConstraintAxisChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.onInputValueChanged += new VertexSplineModifyCtrlSimple.OnInputValueChanged(OnInputValueChanged);

            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxApplyClick += new VertexSplineModifyCtrlSimple.BtnClick(cbxApply_Click);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.btnEClick += new VertexSplineModifyCtrlSimple.BtnClick(btnE_Click);

            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cmbxAxisCurve.SelectedIndexChanged += new EventHandler(cmbxAxisCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cmbxPathCurve.SelectedIndexChanged += new EventHandler(cmbxPathCurve_SelectedIndexChanged);
            cmbxRadiusCurve.SelectedIndexChanged += new EventHandler(cmbxRadiusCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.btnResetRadiusLookupCurve.Click += new EventHandler(btnResetRadiusLookupCurve_Click);
            cmbxScaleCurve.SelectedIndexChanged += new EventHandler(cmbxScaleCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.btnResetScaleLookupCurve.Click += new EventHandler(btnResetScaleLookupCurve_Click);
            cmbxScaleCurveZ.SelectedIndexChanged += new EventHandler(cmbxScaleCurveZ_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.btnResetScaleLookupCurveZ.Click += new EventHandler(btnResetScaleLookupCurveZ_Click);
            cmbxMoveScaleCurve.SelectedIndexChanged += new EventHandler(cmbxMoveScaleCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.btnResetMoveScaleLookupCurve.Click += new EventHandler(btnResetMoveScaleLookupCurve_Click);
            cmbxTwistScaleCurve.SelectedIndexChanged += new EventHandler(cmbxTwistScaleCurve_SelectedIndexChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.btnResetTwistScaleLookupCurve.Click += new EventHandler(btnResetTwistScaleLookupCurve_Click);


            // All seven edit check boxes share one handler. That handler, through its overload,
            // keeps at most one of them checked.
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis.CheckedChanged += new EventHandler(cbxEditCurve_CheckedChanged);

            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxReverse.CheckedChanged += new EventHandler(cbxReverse_CheckedChanged);

        }

        /// <summary>
        /// Shows the floating tool control for this operation over the main form.
        /// </summary>
        protected override void OpenFloatWindow()
        {
            modelDesigner.visualToolFloatControl.PutOnShow(this, graphicWindow.mainForm);
        }

        /// <summary>
        /// Reversal is applied only while sections are built. Restore therefore drops the current
        /// binding so that DeformObject rebuilds it, and the axis is read in the new direction.
        /// </summary>
        private void cbxReverse_CheckedChanged(object sender, EventArgs e)
        {
            Restore();
            modelDesigner.changeFlags.selectionChanged = false;
            DeformObject(true);
        }

        /// <summary>
        /// Set by the constraint and input handlers, cleared by Update. It lets several changes
        /// made between two updates collapse into a single DeformObject call.
        /// </summary>
        private bool updatInWait=false;
        private void OnConstraintAxisChanged()
        {
            updatInWait = true;
            graphicWindow.UpdateAllViews();
        }

        private void OnInputValueChanged()
        {
            updatInWait=true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// The flag is cleared before deforming, so a change raised during the deform schedules
        /// another pass instead of being lost.
        /// </summary>
        public override void Update()
        {
            if (updatInWait)
            {
                updatInWait=false;
                DeformObject(true);
            }
            base.Update();
        }

        /// <summary>
        /// Answers whether a character is one of the meshes being deformed. It is a plain
        /// membership test on workOnCharacters.
        /// </summary>
        public bool ModelDesignerCharacterCurrentIsModifyObject(CharacterHolder characterIn)
        {
            return workOnCharacters.Contains(characterIn);
        }

        /// <summary>
        /// The seven combo boxes are tested in turn, and the first match returns true. A null
        /// character, or a curve that none of the boxes names, gives false.
        /// </summary>
        public bool ModelDesignerCharacterCurrentIsModifyCurve(CharacterHolder characterIn)
        {
            if (characterIn != null)
            {
                CharacterHolder ch = GetCurveCharacter(cmbxRadiusCurve);
                if (ch != null && ch == characterIn) return true;
                ch = GetCurveCharacter(cmbxScaleCurve);
                if (ch != null && ch == characterIn) return true;
                ch = GetCurveCharacter(cmbxScaleCurveZ);
                if (ch != null && ch == characterIn) return true;
                ch = GetCurveCharacter(cmbxMoveScaleCurve);
                if (ch != null && ch == characterIn) return true;
                ch = GetCurveCharacter(cmbxTwistScaleCurve);
                if (ch != null && ch == characterIn) return true;
                ch = GetCurveCharacter(cmbxPathCurve);
                if (ch != null && ch == characterIn) return true;
                ch = GetCurveCharacter(cmbxAxisCurve);
                if (ch != null && ch == characterIn) return true;
            }
            return false;
        }

        /// <summary>
        /// Combo items hold names only, so the character is found again by name among the non-mesh
        /// entries of meshSplineCharacters, and the first match wins. It returns null when nothing
        /// is selected or when no curve has that name any more, for example after a rename or
        /// deletion.
        /// </summary>
        private CharacterHolder GetCurveCharacter(ComboBox cmbx)
        {
            CharacterHolder ret = null;

            if (cmbx.SelectedIndex != -1)
            {
                string name = (string)cmbx.Items[cmbx.SelectedIndex];

                foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                {
                    if (!ch.isMeshObject && ch.name == name)
                    {
                        ret = ch;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Keeps each edit box in step with its combo box in seven identical blocks. A checked box
        /// whose combo names no curve is unchecked. An unchecked box is checked when its combo
        /// names the current character. Example: if the scale combo names curve C and the user
        /// makes C current, the scale edit box becomes checked, which runs
        /// cbxEditCurve_CheckedChanged.
        /// </summary>
        private void UpdateCurveEditButtonStates()
        {
            // cbxEditCurve_CheckedChanged changes the current character itself. Without this
            // return, that change would come back here and toggle boxes while the handler is still
            // running.
            if (this.changingCharacterSelection) return;

            // radius curve
            ComboBox cmbx = this.cmbxRadiusCurve;
            CheckBox cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius;

            CharacterHolder ch = GetCurveCharacter(cmbx);

            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) cbx.Checked = true;
            }

            // scale curve
            cmbx = this.cmbxScaleCurve;
            cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale;

            ch = GetCurveCharacter(cmbx);

            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) cbx.Checked = true;
            }

            // scale curve z
            cmbx = this.cmbxScaleCurveZ;
            cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ;

            ch = GetCurveCharacter(cmbx);

            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) cbx.Checked = true;
            }

            // moving scale curve
            cmbx = this.cmbxMoveScaleCurve;
            cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove;

            ch = GetCurveCharacter(cmbx);

            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) cbx.Checked = true;
            }

            // twist scale curve
            cmbx = this.cmbxTwistScaleCurve;
            cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist;

            ch = GetCurveCharacter(cmbx);

            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) cbx.Checked = true;
            }

            // path curve
            cmbx = this.cmbxPathCurve;
            cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath;

            ch = GetCurveCharacter(cmbx);

            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) cbx.Checked = true;
            }

            // axis curve
            cmbx = this.cmbxAxisCurve;
            cbx = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis;

            ch = GetCurveCharacter(cmbx);

            if (cbx.Checked)
            {
                if (ch == null) cbx.Checked = false;
            }
            else
            {
                if (ch == modelDesigner.characterCurrent) cbx.Checked = true;
            }
        }

        /// <summary>
        /// Runs whenever any of the seven edit boxes changes. Checking a box makes its curve the
        /// current character and unchecks the rest. Once none is checked, the main character
        /// becomes current again and the working meshes are reselected. lock(this) shares its
        /// monitor with ClearSetupInfo. Monitor locks are reentrant on the same thread, so the
        /// nested calls raised by unchecking other boxes pass through.
        /// </summary>
        private void cbxEditCurve_CheckedChanged(object sender, EventArgs e)
        {
            lock (this)
            {
                // Set first so that the character changes below reach OnCharacterChanged and
                // DeformObject without rebuilding the deformation.
                this.changingCharacterSelection = true;
                modelDesigner.changeFlags.selectionChanged = true;
                // Passes the change on to the form's shared sub-operation handler before any of
                // this operation's own handling.
                AnimationDesignForm.cbxSubOperation_CheckedChanged((CheckBox)sender, e);
                // While the operation is inactive only the forwarded handler runs. The box states
                // are then left for ClearSetupInfo or Begin.
                if (active)
                {
                    // Only a newly checked box needs its curve found. Unchecking falls straight
                    // through to the none-checked test below.
                    if (((CheckBox)sender).Checked)
                    {
                        ComboBox cmbx = null;
                        if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius)
                        {
                            cmbx = cmbxRadiusCurve;
                        }
                        else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale)
                        {
                            cmbx = cmbxScaleCurve;
                        }
                        else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ)
                        {
                            cmbx = cmbxScaleCurveZ;
                        }
                        else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove)
                        {
                            cmbx = cmbxMoveScaleCurve;
                        }
                        else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist)
                        {
                            cmbx = cmbxTwistScaleCurve;
                        }
                        else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath)
                        {
                            cmbx = cmbxPathCurve;
                        }
                        else if (sender == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis)
                        {
                            cmbx = cmbxAxisCurve;
                        }

                        if (cmbx != null)
                        {
                            CharacterHolder ch = GetCurveCharacter(cmbx);

                            // No curve is chosen in the matching combo, so the box is unchecked.
                            // That fires this handler again with Checked false.
                            if (ch == null)
                            {
                                ((CheckBox)sender).Checked = false;
                            }
                            else
                            {
                                if (modelDesigner.CharacterCurrent != ch) modelDesigner.CharacterCurrent = ch;
                                // The overload unchecks every other edit box.
                                cbxEditCurve_CheckedChanged((CheckBox)sender);
                            }
                        }
                    }

                    // With every edit box clear the user has left curve editing. The main
                    // character is made current and every working mesh is selected again, so the
                    // deformed meshes are what the user sees next.
                    if (!modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius.Checked &&
                        !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale.Checked &&
                        !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ.Checked &&
                        !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove.Checked &&
                        !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist.Checked &&
                        !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath.Checked &&
                        !modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis.Checked)
                    {
                        if (modelDesigner.meshSplineCharacters.Contains(mainCharacter))
                        {
                            if (modelDesigner.characterCurrent != mainCharacter)
                            {
                                modelDesigner.CharacterCurrent = mainCharacter;
                            }
                            foreach (CharacterHolder ch in this.workOnCharacters)
                            {
                                ch.Selected = true;
                            }
                            modelDesigner.changeFlags.selectionChanged = true;
                        }
                        else
                        {
                            // The main character no longer exists, so the operation is ended
                            // instead of returning to it.
                            modelDesigner.CurrentOperation = null;
                        }
                    }
                }
                // Cleared inside the lock so later character and selection events rebuild
                // normally.
                this.changingCharacterSelection = false;
            }
        }

        /// <summary>
        /// Unchecks the six boxes other than the one given. Each uncheck raises the event handler
        /// with Checked false, and that call does nothing more because the given box is still
        /// checked.
        /// </summary>
        private void cbxEditCurve_CheckedChanged(CheckBox checkBox)
        {
            if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius)
            {
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis.Checked = false;
            }
            else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale)
            {
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis.Checked = false;
            }
            else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ)
            {
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis.Checked = false;
            }
            else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove)
            {
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis.Checked = false;
            }
            else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist)
            {
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis.Checked = false;
            }
            else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath)
            {
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis.Checked = false;
            }
            else if (checkBox == modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis)
            {
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist.Checked = false;
                modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath.Checked = false;
            }
        }

        /// <summary>
        /// Commits the deformation. For each character it builds parallel lists per component: the
        /// vertices including symmetric partners, the positions and normals saved before deforming,
        /// the custom-normal flags and the normals-modified flag. The undo record therefore holds
        /// the pre-deform state while the mesh keeps the deformed one. Afterwards the binding is
        /// dropped without restoring and the operation ends.
        /// </summary>
        private void cbxApply_Click(object sender, EventArgs e)
        {
            // Nothing is bound, so there is nothing to commit. Enter and FinalizeModifier can
            // reach this with no binding.
            if (sections != null)
            {
                ArrayList characters = new ArrayList();
                ArrayList arComponents = new ArrayList();
                ArrayList arVertexWeights = new ArrayList();
                ArrayList arVertices = new ArrayList();
                ArrayList arVertexPositions = new ArrayList();
                ArrayList arVertexNormals = new ArrayList();
                ArrayList arVertexNormalsCustomizedFlags = new ArrayList();
                ArrayList arNormalsModified = new ArrayList();


                // sections and componentInfos are created together in CreateModifySection_Static
                // and released together by Restore and ClearSetupInfo, so the list exists whenever
                // sections does.
                foreach (ComponentInfo info in componentInfos)
                {
                    if (!characters.Contains(info.component.characterHolder))
                    {
                        characters.Add(info.component.characterHolder);
                    }
                }

                foreach (CharacterHolder character in characters)
                {
                    ArrayList components = new ArrayList();
                    ArrayList arVertexWeights_ch = new ArrayList();
                    ArrayList arVertices_ch = new ArrayList();
                    ArrayList arVertexPositions_ch = new ArrayList();
                    ArrayList arVertexNormals_ch = new ArrayList();
                    ArrayList vertexNormalsCustomizedFlags_ch = new ArrayList();
                    ArrayList arComponentNormalsModifiedFlags = new ArrayList();

                    foreach (ComponentInfo info in componentInfos)
                    {
                        if (info.component.characterHolder == character)
                        {
                            components.Add(info.component.baseMeshComponent);
                            // Each component gets an empty weight list, so its entry lines up by
                            // index with the component, vertex, position and normal lists.
                            arVertexWeights_ch.Add(new ArrayList());

                            ArrayList vertices = new ArrayList();
                            // The vertices and original positions are copied into new lists. The
                            // record then does not share lists with the ComponentInfo that
                            // DisposeComponentInfos drops below.
                            foreach (Vertex v in info.vertices2)
                            {
                                vertices.Add(v);
                            }

                            ArrayList vertexPositions = new ArrayList();
                            foreach (Vector3 p in info.vertexPositonsOriginal)
                            {
                                vertexPositions.Add(p);
                            }

                            // A component without saved normals contributes null, which keeps the
                            // per-component index alignment of the normal lists.
                            ArrayList vertexNormals = null;
                            if (info.normalsOriginal != null)
                            {
                                vertexNormals = new ArrayList();
                                foreach (Vector3 vn in info.normalsOriginal)
                                {
                                    vertexNormals.Add(vn);
                                }
                            }

                            arVertices_ch.Add(vertices);
                            arVertexPositions_ch.Add(vertexPositions);
                            arVertexNormals_ch.Add(vertexNormals);

                            vertexNormalsCustomizedFlags_ch.Add(info.vertexNormalsCustomizedFlags);
                            arComponentNormalsModifiedFlags.Add(info.normalsModified);
                        }
                    }

                    arComponents.Add(components);
                    arVertexWeights.Add(arVertexWeights_ch);
                    arVertices.Add(arVertices_ch);
                    arVertexPositions.Add(arVertexPositions_ch);
                    arVertexNormals.Add(arVertexNormals_ch);

                    arVertexNormalsCustomizedFlags.Add(vertexNormalsCustomizedFlags_ch);
                    arNormalsModified.Add(arComponentNormalsModifiedFlags);
                }

                // With no bound vertices no record is written, but the binding is still dropped
                // below.
                if (characters.Count > 0)
                {
                    ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                    undoRedoFlags.polygonRetopoRewindDisabled = true;

                    // The record is created as temporary and then confirmed at once, so Apply
                    // produces one finished undo step named "Spline modify".
                    modelDesigner.undoRedoManager.CreateTemperaryVertexNormalPositionRecord("Spline modify", characters, arComponents, arVertexWeights, arVertices, arVertexPositions, arVertexNormals, arVertexNormalsCustomizedFlags, arNormalsModified, false, undoRedoFlags);
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                }
                // sections is set to null before DisposeComponentInfos. Restore and ClearSetupInfo
                // test sections, so the mesh keeps its deformed positions and is not rolled back.
                sections = null;
                DisposeComponentInfos();
                // FinalizeModifier can call this while another operation is current. In that case
                // the operation is not cleared; only its setup is reset, and the deform units are
                // kept.
                if (modelDesigner.currentOperation == this)
                {
                    modelDesigner.CurrentOperation = null;
                }
                else
                {
                    ClearSetupInfo(false);
                }
            }
        }

        /// <summary>
        /// With a binding present, it marks exit mode and then clears the current operation. Exit
        /// sees the flag and keeps the deformed mesh and binding, so Begin can resume them later.
        /// </summary>
        private void btnE_Click(object sender, EventArgs e)
        {
            if (sections != null)
            {
                isInExitMode = true;
                modelDesigner.CurrentOperation = null;
            }
        }

        /// <summary>
        /// This is the public way to commit from outside the control and behaves exactly like
        /// pressing Apply.
        /// </summary>
        public void FinalizeModifier()
        {
            cbxApply_Click(null, null);
        }

        public bool IsInSplineModifyMode
        {
            get
            {
                return isInExitMode;
            }
        }

        /// <summary>
        /// Clearing the flag first makes Exit call ClearSetupInfo, which restores the original
        /// positions. Begin calls this on the three sibling path modifiers before starting.
        /// </summary>
        public void CancelModifier()
        {
            isInExitMode = false;
            this.Exit();
        }

        /// <summary>
        /// The axis field is refreshed on every index change, including changes made from code
        /// during refills and mouse picks. Only a change the user makes in the focused box re-binds
        /// here. Restore must come first because the old sections were measured against the
        /// previous axis.
        /// </summary>
        private void cmbxAxisCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxAxisCurve.SelectedIndex != -1)
            {
                axisCurveCharacter = GetCurveCharacter(cmbxAxisCurve);

                if (((Control)sender).ContainsFocus)
                {
                    Restore();
                    DeformObject(true);
                    SaveCurveNames();
                }
            }
        }

        /// <summary>
        /// A new path does not invalidate the binding, so there is no Restore here. The sections
        /// are only laid along the new curve.
        /// </summary>
        private void cmbxPathCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxPathCurve.SelectedIndex != -1)
            {
                pathCurveCharacter = GetCurveCharacter(cmbxPathCurve);

                if (((Control)sender).ContainsFocus)
                {
                    DeformObject(true);
                    SaveCurveNames();
                }
            }
        }

        /// <summary>
        /// The lookup curves are resolved by name on every deform, so the handler only needs to
        /// deform again and save the name when the user changes the box.
        /// </summary>
        private void cmbxRadiusCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxRadiusCurve.SelectedIndex != -1 && ((Control)sender).ContainsFocus)
            {
                DeformObject(true);
                SaveCurveNames();
            }
        }

        /// <summary>
        /// Clears the radius lookup. SaveCurveNames skips boxes with no selection, so it keeps the
        /// old radius name. Setting that name to null afterwards stops the next refill from
        /// reselecting it. The following three reset handlers work the same way.
        /// </summary>
        private void btnResetRadiusLookupCurve_Click(object sender, EventArgs e)
        {
            if (cmbxRadiusCurve.SelectedIndex != -1)
            {
                cmbxRadiusCurve.SelectedIndex = -1;
                cmbxRadiusCurve.Text = string.Empty;
                SaveCurveNames();
                this.radiusCurveNameSave = null;
                DeformObject(true);
            }
        }

        private void cmbxScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxScaleCurve.SelectedIndex != -1 && ((Control)sender).ContainsFocus)
            {
                DeformObject(true);
                SaveCurveNames();
            }
        }

        private void btnResetScaleLookupCurve_Click(object sender, EventArgs e)
        {
            if (cmbxScaleCurve.SelectedIndex != -1)
            {
                cmbxScaleCurve.SelectedIndex = -1;
                cmbxScaleCurve.Text = string.Empty;
                SaveCurveNames();
                this.scaleCurveNameSave = null;
                DeformObject(true);
            }
        }

        private void cmbxScaleCurveZ_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxScaleCurveZ.SelectedIndex != -1 && ((Control)sender).ContainsFocus)
            {
                DeformObject(true);
                SaveCurveNames();
            }
        }

        private void btnResetScaleLookupCurveZ_Click(object sender, EventArgs e)
        {
            if (cmbxScaleCurveZ.SelectedIndex != -1)
            {
                cmbxScaleCurveZ.SelectedIndex = -1;
                cmbxScaleCurveZ.Text = string.Empty;
                SaveCurveNames();
                this.scaleCurveZNameSave = null;
                DeformObject(true);
            }
        }

        private void cmbxMoveScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxMoveScaleCurve.SelectedIndex != -1 && ((Control)sender).ContainsFocus)
            {
                DeformObject(true);
                SaveCurveNames();
            }
        }

        private void btnResetMoveScaleLookupCurve_Click(object sender, EventArgs e)
        {
            if (cmbxMoveScaleCurve.SelectedIndex != -1)
            {
                cmbxMoveScaleCurve.SelectedIndex = -1;
                cmbxMoveScaleCurve.Text = string.Empty;
                SaveCurveNames();
                this.moveScaleCurveNameSave = null;
                DeformObject(true);
            }
        }

        private void cmbxTwistScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbxTwistScaleCurve.SelectedIndex != -1 && ((Control)sender).ContainsFocus)
            {
                DeformObject(true);
                SaveCurveNames();
            }
        }

        private void btnResetTwistScaleLookupCurve_Click(object sender, EventArgs e)
        {
            if (cmbxTwistScaleCurve.SelectedIndex != -1)
            {
                cmbxTwistScaleCurve.SelectedIndex = -1;
                cmbxTwistScaleCurve.Text = string.Empty;
                SaveCurveNames();
                this.twistScaleCurveNameSave = null;
                DeformObject(true);
            }
        }

        /// <summary>
        /// Puts the meshes back to their pre-deform positions while this operation is current or
        /// parked in exit mode. RestoreCharactersToOriginal also drops sections, so a later
        /// RestoreObjectToDeformed rebuilds the binding from the restored positions. Errors are
        /// swallowed and shown only when debugging is on.
        /// </summary>
        public void RestoreObjectToOriginal()
        {
            try
            {
                if (modelDesigner.currentOperation == this || isInExitMode)
                {
                    RestoreCharactersToOriginal();
                }
            }
            catch (Exception exc)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                    System.Windows.Forms.MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Reapplies the deformation under the same conditions as the restore, rebuilding sections
        /// first when the restore dropped them. Errors are handled the same way.
        /// </summary>
        public void RestoreObjectToDeformed()
        {
            try
            {
                if (modelDesigner.currentOperation == this || isInExitMode)
                {
                    DeformObject(true);
                }
            }
            catch (Exception exc)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                    System.Windows.Forms.MessageBox.Show(exc.Message);
            }
        }

        /// <summary>
        /// Starts the operation. The sibling path modifiers are cancelled first. A main character
        /// that was deleted is forgotten. Main and working characters are chosen unless resuming
        /// from exit mode. Then the combo boxes are filled and a first deform runs before
        /// base.Begin.
        /// </summary>
        public override void Begin()
        {
            modelDesigner.vertexPathModifyOp.CancelModifier();
            modelDesigner.vertexPathModifyOp_Taper.CancelModifier();
            modelDesigner.vertexPathModifyOp_Twist.CancelModifier();

            // The main character kept from exit mode may have been deleted since. Forgetting it
            // here forces a fresh choice below.
            if (mainCharacter != null && !modelDesigner.AllCharacters.Contains(mainCharacter))
            {
                mainCharacter = null;
                workOnCharacters.Clear();
            }

            // When resuming from exit mode with a valid main character, the earlier working list
            // and binding are kept as they are.
            if (!isInExitMode || mainCharacter == null)
            {
                mainCharacter = modelDesigner.characterCurrent;
                if (mainCharacter != null)
                {
                    foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
                    {
                        workOnCharacters.Add(ch);
                    }
                    if (!workOnCharacters.Contains(mainCharacter))
                    {
                        workOnCharacters.Add(mainCharacter);
                    }
                }
            }
            isInExitMode = false;

            // false means the boxes are refilled without saving first. Their contents may be
            // stale, and the names saved at the last Exit are the ones to reselect.
            SetLookupCurveContents(false);
            DeformObject(true);
            base.Begin();
        }

        /// <summary>
        /// Ends the operation. Curve names are saved first, while the boxes still hold them. Then
        /// highlights on the path, the axis, the hovered curve and every unselected curve are
        /// cleared. Unless in exit mode, the mesh is restored and all setup is cleared. Finally the
        /// control switches to curve mode or mesh mode to match the current character.
        /// </summary>
        public override void Exit()
        {
            SaveCurveNames();

            // Reset so that no handler keeps skipping its work after the operation has ended.
            changingCharacterSelection = false;

            if (pathCurveCharacter != null)
            {
                CurveCharacter.SetCurveHighlightStatus((CurveCharacter)pathCurveCharacter.CharacterObject, 0/*being its mesh line index*/, false);
            }

            if (axisCurveCharacter != null)
            {
                CurveCharacter.SetCurveHighlightStatus((CurveCharacter)axisCurveCharacter.CharacterObject, 0/*being its mesh line index*/, false);
            }

            if (underCurveCharacter != null)
            {
                CurveCharacter.SetCurveHighlightStatus((CurveCharacter)underCurveCharacter.CharacterObject, 0/*being its mesh line index*/, false);
            }

            // Selected curves keep their highlight, and every other curve is turned off.
            foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
            {
                if (!ch.Selected && !ch.isMeshObject)
                {
                    CurveCharacter.SetCurveHighlightStatus((CurveCharacter)ch.CharacterObject, 0/*being its mesh line index*/, false);
                }
            }

            if (!isInExitMode)
            {
                ClearSetupInfo(false);
            }

            base.Exit();

            // true selects the curve layout of the control when a curve character is current, and
            // false selects the mesh layout.
            if (modelDesigner.characterCurrent != null && !modelDesigner.characterCurrent.isMeshObject)
            {
                modelDesigner.mainForm.vertexModControl.SwitchMode(true);
            }
            else
            {
                modelDesigner.mainForm.vertexModControl.SwitchMode(false);
            }
            InterruptActivationThread();
        }

        /// <summary>
        /// This public form also empties the deform unit list, unlike the calls made from Exit and
        /// Apply.
        /// </summary>
        public void ClearSetupInfo()
        {
            ClearSetupInfo(true);
        }

        /// <summary>
        /// Unchecks the edit boxes first, which runs their handler. Under the lock it then restores
        /// the original positions and drops the binding, and empties the combo lists while leaving
        /// the saved names alone. Finally it makes the main character current again, reselects the
        /// working meshes and forgets both.
        /// </summary>
        private void ClearSetupInfo(bool clearDeformUnits)
        {
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditRadius.Checked = false;
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScale.Checked = false;
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditScaleZ.Checked = false;
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditMove.Checked = false;
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditTwist.Checked = false;
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditPath.Checked = false;
            modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxEditAxis.Checked = false;

            lock (this)
            {
                // Restore must run before sections is set to null, because
                // RestoreCharactersToOriginal writes positions back only while sections is set.
                Restore();
                modified = false;
                sections = null;

                DisposeComponentInfos();
            }

            // Only the items are cleared. The saved names survive, so the next
            // SetLookupCurveContents reselects the same curves.
            cmbxAxisCurve.Items.Clear();
            cmbxPathCurve.Items.Clear();
            cmbxRadiusCurve.Items.Clear();
            cmbxScaleCurve.Items.Clear();
            cmbxScaleCurveZ.Items.Clear();
            cmbxMoveScaleCurve.Items.Clear();
            cmbxTwistScaleCurve.Items.Clear();

            axisCurveCharacter = null;
            pathCurveCharacter = null;
            underCurveCharacter = null;

            if (mainCharacter != null)
            {
                if (modelDesigner.characterCurrent != mainCharacter)
                {
                    modelDesigner.CharacterCurrent = mainCharacter;
                }
                foreach (CharacterHolder ch in this.workOnCharacters)
                {
                    ch.Selected = true;
                }
                modelDesigner.changeFlags.selectionChanged = true;
                mainCharacter = null;
                workOnCharacters.Clear();
            }
            if (clearDeformUnits)
                deformUnits.Clear();
        }

        /// <summary>
        /// A change of current character made by the user, and not to one of the control curves,
        /// refreshes the curve lists (saving the choices first). It then restores and re-binds, so
        /// that curves added or removed since are reflected. The edit boxes are then synced, and
        /// the operation ends if the main character is gone.
        /// </summary>
        public override void OnCharacterChanged()
        {
            if (!changingCharacterSelection && !ModelDesignerCharacterCurrentIsModifyCurve(modelDesigner.characterCurrent))
            {
                SetLookupCurveContents(true);
                Restore();
                DeformObject(true);
            }
            UpdateCurveEditButtonStates();

            if (!modelDesigner.meshSplineCharacters.Contains(mainCharacter))
            {
                modelDesigner.CurrentOperation = null;
            }

            base.OnCharacterChanged();
        }

        /// <summary>
        /// Rebuilds the binding after a selection change on the main character. That change can
        /// alter which vertices carry weight. The rebuild waits until real-time selection has
        /// finished and is skipped while a control curve is current.
        /// </summary>
        public override void OnSelectionChanged()
        {
            if (!changingCharacterSelection && !ModelDesignerCharacterCurrentIsModifyCurve(modelDesigner.characterCurrent) && mainCharacter == modelDesigner.characterCurrent && modelDesigner.realTimeSelectionFinished)
            {
                Restore();
                DeformObject(true);
            }

            base.OnSelectionChanged();
        }

        public override void OnSelectionCleared()
        {
            base.OnSelectionCleared();
        }

        public override void BeforeUndoRedo()
        {
            base.BeforeUndoRedo();
        }

        /// <summary>
        /// Curve edits drive the deform. A change to the axis invalidates the binding, so the mesh
        /// is restored and re-bound. A change to the path or to any lookup curve only needs a new
        /// deform. The deform units are notified in the second case.
        /// </summary>
        public override void OnCurveModified(ArrayList curveCharacters)
        {
            // While the axis curve itself is current, that is, being edited, every curve
            // notification first restores the mesh. The re-bind below runs only when the axis is
            // in the modified list.
            if (GetCurveCharacter(cmbxAxisCurve) == modelDesigner.characterCurrent)
            {
                this.Restore();
            }
            if (curveCharacters != null)
            {
                if (curveCharacters.Contains(axisCurveCharacter))
                {
                    Restore();
                    DeformObject(true);
                }
                else
                {
                    CharacterHolder chPath = this.PathCharacter;
                    CharacterHolder lookupChRadius = this.LookupRadiusCharacter;
                    CharacterHolder lookupChScale = this.LookupScaleCharacter;
                    CharacterHolder lookupChScaleZ = this.LookupScaleZCharacter;
                    CharacterHolder lookupChMoveScale = this.LookupMoveScaleCharacter;
                    CharacterHolder lookupChTwistScale = this.LookupTwistScaleCharacter;

                    bool controlCurveModified = false;
                    foreach (CharacterHolder ch in curveCharacters)
                    {
                        if (ch != null)
                        {
                            if (ch == axisCurveCharacter ||
                                ch == chPath ||
                                ch == lookupChRadius ||
                                ch == lookupChScale ||
                                ch == lookupChScaleZ ||
                                ch == lookupChMoveScale ||
                                ch == lookupChTwistScale)
                            {
                                controlCurveModified = true;
                                break;
                            }
                        }
                    }
                    if (controlCurveModified) DeformObject(true);

                    foreach (DeformUnit du in deformUnits)
                    {
                        du.OnCurveModified(curveCharacters);
                    }
                }
            }
            base.OnCurveModified(curveCharacters);
        }

        /// <summary>
        /// The Escape-style clear action. With a mesh current it clears the designer selection.
        /// With a curve current it deselects the points of its first curve. It returns true only if
        /// something was deselected.
        /// </summary>
        public override bool ClearHoldingData()
        {
            if (modelDesigner.characterCurrent != null)
            {
                if (modelDesigner.characterCurrent.isMeshObject)
                {
                    return modelDesigner.ClearSelection();
                }
                else
                {
                    Curve curve = (Curve)((CurveCharacter)modelDesigner.characterCurrent.CharacterObject).curves[0];
                    bool deselectedAny = false;
                    foreach (CubicPoint cubicPoint in curve.points)
                    {
                        if (cubicPoint.selected)
                        {
                            cubicPoint.selected = false;
                            deselectedAny = true;
                        }
                    }
                    if (deselectedAny)
                    {
                        modelDesigner.changeFlags.selectionChanged = true;
                        return true;
                    }
                }
            }

            return false;
        }

        public override void OnAppFormKeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the deformation unless focus is inside the control's tab control,
            // where the key belongs to the field being edited.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                if (!TabControlFocused)
                {
                    cbxApply_Click(null, null);
                    modelDesigner.changeFlags.selectionChanged = true;
                }
            }

            base.OnAppFormKeyDown(sender, e);
        }

        public override void OnAppFormKeyUp(object sender, KeyEventArgs e)
        {
            base.OnAppFormKeyUp(sender, e);
        }

        /// <summary>
        /// Picks a curve with a left click while P or A is held, using the curve highlighted by
        /// OnMouseMove. P sets the path and takes precedence when both keys are held. A sets the
        /// axis and needs a Restore because the binding depends on it. The base handler runs only
        /// while one of the keys is held.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (modelDesigner.mainForm.Key_P_Down || modelDesigner.mainForm.Key_A_Down)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (underCurveCharacter != null)
                    {
                        if (modelDesigner.mainForm.Key_P_Down)
                        {
                            // Setting SelectedIndex from code raises SelectedIndexChanged. Unless
                            // the combo holds focus, that handler only updates pathCurveCharacter,
                            // so the deform and the name save are done here.
                            for (int i = 0; i < cmbxPathCurve.Items.Count; i++)
                            {
                                if ((string)cmbxPathCurve.Items[i] == underCurveCharacter.name)
                                {
                                    if (cmbxPathCurve.SelectedIndex != i)
                                    {
                                        cmbxPathCurve.SelectedIndex = i;
                                        DeformObject(true);
                                        SaveCurveNames();
                                    }
                                    break;
                                }
                            }
                        }
                        else if (modelDesigner.mainForm.Key_A_Down)
                        {
                            for (int i = 0; i < cmbxAxisCurve.Items.Count; i++)
                            {
                                if ((string)cmbxAxisCurve.Items[i] == underCurveCharacter.name)
                                {
                                    if (cmbxAxisCurve.SelectedIndex != i)
                                    {
                                        cmbxAxisCurve.SelectedIndex = i;
                                        Restore();
                                        DeformObject(true);
                                        SaveCurveNames();
                                    }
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
        /// Tracks the curve under the cursor while no mouse button is down. The old highlight is
        /// always cleared. With P or A held, the first visible curve other than the current
        /// character that lies under the pointer is highlighted and remembered for OnMouseDown.
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                if (underCurveCharacter != null)
                {
                    CurveCharacter.SetCurveHighlightStatus((CurveCharacter)underCurveCharacter.CharacterObject, 0/*being its mesh line index*/, false);
                }
                underCurveCharacter = null;

                if (modelDesigner.mainForm.Key_P_Down || modelDesigner.mainForm.Key_A_Down)
                {
                    foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                    {
                        if (!ch.isMeshObject && ch != modelDesigner.characterCurrent)
                        {
                            CurveCharacter curveCharacter = (CurveCharacter)ch.CharacterObject;
                            float segmentT;
                            if (curveCharacter.curveVisible && CurveCharacter.FindMouseOverPosition(curveCharacter, 0/*being the mesh line's index*/, new Point(e.X, e.Y), out segmentT))
                            {
                                underCurveCharacter = ch;
                                CurveCharacter.SetCurveHighlightStatus(curveCharacter, 0/*being its mesh line index*/, true);
                                break;
                            }
                        }
                    }
                }
            }
            base.OnMouseMove(sender, e);
        }

        /// <summary>
        /// Copies each selected item's name into its save field. Boxes with nothing selected keep
        /// their old name. Nothing is saved while the operation is inactive, because the boxes may
        /// then be empty.
        /// </summary>
        private void SaveCurveNames()
        {
            if (active)
            {
                if (cmbxAxisCurve.Items.Count > 0 && cmbxAxisCurve.SelectedIndex > -1)
                {
                    axisCurveNameSave = (string)cmbxAxisCurve.Items[cmbxAxisCurve.SelectedIndex];
                }
                if (cmbxPathCurve.Items.Count > 0 && cmbxPathCurve.SelectedIndex > -1)
                {
                    pathCurveNameSave = (string)cmbxPathCurve.Items[cmbxPathCurve.SelectedIndex];
                }
                if (cmbxRadiusCurve.Items.Count > 0 && cmbxRadiusCurve.SelectedIndex > -1)
                {
                    radiusCurveNameSave = (string)cmbxRadiusCurve.Items[cmbxRadiusCurve.SelectedIndex];
                }
                if (cmbxScaleCurve.Items.Count > 0 && cmbxScaleCurve.SelectedIndex > -1)
                {
                    scaleCurveNameSave = (string)cmbxScaleCurve.Items[cmbxScaleCurve.SelectedIndex];
                }
                if (cmbxScaleCurveZ.Items.Count > 0 && cmbxScaleCurveZ.SelectedIndex > -1)
                {
                    scaleCurveZNameSave = (string)cmbxScaleCurveZ.Items[cmbxScaleCurveZ.SelectedIndex];
                }
                if (cmbxMoveScaleCurve.Items.Count > 0 && cmbxMoveScaleCurve.SelectedIndex > -1)
                {
                    moveScaleCurveNameSave = (string)cmbxMoveScaleCurve.Items[cmbxMoveScaleCurve.SelectedIndex];
                }
                if (cmbxTwistScaleCurve.Items.Count > 0 && cmbxTwistScaleCurve.SelectedIndex > -1)
                {
                    twistScaleCurveNameSave = (string)cmbxTwistScaleCurve.Items[cmbxTwistScaleCurve.SelectedIndex];
                }
            }
        }

        /// <summary>
        /// Rebuilds the seven lists from the current curves and reselects the saved names. A curve
        /// qualifies if it is not a mesh, has no break points, is not hidden and has at least two
        /// points. Closed curves may serve as axis or path, but only open curves may serve as
        /// lookups. Reselecting from code raises the index handlers, which refresh the axis and
        /// path fields.
        /// </summary>
        private void SetLookupCurveContents(bool saveCurveNamesFirst)
        {
            if (saveCurveNamesFirst)
            {
                SaveCurveNames();
            }

            cmbxAxisCurve.Text = string.Empty;
            cmbxPathCurve.Text = string.Empty;
            cmbxRadiusCurve.Text = string.Empty;
            cmbxScaleCurve.Text = string.Empty;
            cmbxScaleCurveZ.Text = string.Empty;
            cmbxMoveScaleCurve.Text = string.Empty;
            cmbxTwistScaleCurve.Text = string.Empty;

            cmbxAxisCurve.Items.Clear();
            cmbxPathCurve.Items.Clear();
            cmbxRadiusCurve.Items.Clear();
            cmbxScaleCurve.Items.Clear();
            cmbxScaleCurveZ.Items.Clear();
            cmbxMoveScaleCurve.Items.Clear();
            cmbxTwistScaleCurve.Items.Clear();

            ArrayList axisNames = new ArrayList();
            ArrayList pathNames = new ArrayList();
            ArrayList lookupNames = new ArrayList();

            foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
            {
                if (!ch.isMeshObject && !ch.HasCurveBreakPoints && !ch.hidden_XXX)
                {
                    Curve curve = (Curve)((CurveCharacter)ch.CharacterObject).curves[0];
                    if (curve.points.Count > 1)
                    {
                        axisNames.Add(ch.name);
                    }
                    if (curve.points.Count > 1)
                    {
                        pathNames.Add(ch.name);
                    }
                    if (!curve.isEnclosed && curve.points.Count > 1)
                    {
                        lookupNames.Add(ch.name);
                    }
                }
            }

            // ArrayList.Sort compares the string names with the default comparer, so each list
            // shows in name order. Example: "b", "a" becomes "a", "b".
            if (axisNames.Count > 1) axisNames.Sort();
            foreach (string name in axisNames)
            {
                cmbxAxisCurve.Items.Add(name);
            }

            if (pathNames.Count > 1) pathNames.Sort();
            foreach (string name in pathNames)
            {
                cmbxPathCurve.Items.Add(name);
            }

            if (lookupNames.Count > 1) lookupNames.Sort();
            foreach (string name in lookupNames)
            {
                cmbxRadiusCurve.Items.Add(name);
                cmbxScaleCurve.Items.Add(name);
                cmbxScaleCurveZ.Items.Add(name);
                cmbxMoveScaleCurve.Items.Add(name);
                cmbxTwistScaleCurve.Items.Add(name);
            }

            // Reselects by exact name. If no curve of that name remains, the box stays unselected
            // and the matching character resolves to null.
            for (int i = 0; i < cmbxAxisCurve.Items.Count; i++)
            {
                if ((string)cmbxAxisCurve.Items[i] == axisCurveNameSave)
                {
                    cmbxAxisCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < cmbxPathCurve.Items.Count; i++)
            {
                if ((string)cmbxPathCurve.Items[i] == pathCurveNameSave)
                {
                    cmbxPathCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < cmbxRadiusCurve.Items.Count; i++)
            {
                if ((string)cmbxRadiusCurve.Items[i] == radiusCurveNameSave)
                {
                    cmbxRadiusCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < cmbxScaleCurve.Items.Count; i++)
            {
                if ((string)cmbxScaleCurve.Items[i] == scaleCurveNameSave)
                {
                    cmbxScaleCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < cmbxScaleCurveZ.Items.Count; i++)
            {
                if ((string)cmbxScaleCurveZ.Items[i] == scaleCurveZNameSave)
                {
                    cmbxScaleCurveZ.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < cmbxMoveScaleCurve.Items.Count; i++)
            {
                if ((string)cmbxMoveScaleCurve.Items[i] == moveScaleCurveNameSave)
                {
                    cmbxMoveScaleCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < cmbxTwistScaleCurve.Items.Count; i++)
            {
                if ((string)cmbxTwistScaleCurve.Items[i] == twistScaleCurveNameSave)
                {
                    cmbxTwistScaleCurve.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// The path is the cached field, while each lookup below is resolved from its combo box by
        /// name on every access. A renamed or removed lookup curve therefore simply drops out of
        /// the next deform.
        /// </summary>
        private CharacterHolder PathCharacter
        {
            get
            {
                return pathCurveCharacter;
            }
        }

        private CharacterHolder LookupRadiusCharacter
        {
            get
            {
                return GetCurveCharacter(cmbxRadiusCurve);
            }
        }

        private CharacterHolder LookupScaleCharacter
        {
            get
            {
                return GetCurveCharacter(cmbxScaleCurve);
            }
        }

        private CharacterHolder LookupScaleZCharacter
        {
            get
            {
                return GetCurveCharacter(cmbxScaleCurveZ);
            }
        }

        private CharacterHolder LookupMoveScaleCharacter
        {
            get
            {
                return GetCurveCharacter(cmbxMoveScaleCurve);
            }
        }

        private CharacterHolder LookupTwistScaleCharacter
        {
            get
            {
                return GetCurveCharacter(cmbxTwistScaleCurve);
            }
        }

        public override void RenderTwo()
        {
            base.RenderTwo();
        }

        /// <summary>
        /// Builds the binding if it is missing and then deforms. The binding needs a mesh main
        /// character and an axis, and the deform itself needs a path. After the positions move,
        /// each component gets its symmetric side mirrored, its mesh or subdivision surface updated
        /// and its smooth-group normals reapplied. The characters' profile data is recomputed and
        /// all views are redrawn.
        /// </summary>
        private void DeformObject(bool temporary)
        {
            if (changingCharacterSelection) return;

            if (sections == null && mainCharacter != null && mainCharacter.isMeshObject && axisCurveCharacter != null)
            {
                CreateModifySection(workOnCharacters, (CurveCharacter)axisCurveCharacter.CharacterObject);
            }

            // modified records whether this call moved vertices. RestoreCharactersToOriginal
            // depends on it being accurate.
            modified = false;
            if (sections != null && pathCurveCharacter != null)
            {
                modified = true;
                DoDeform();

                foreach (CharacterHolder ch in workOnCharacters)
                {
                    ch.changeFlags.transformed = true;
                }

                foreach (ComponentInfo info in componentInfos)
                {
                    // Mirrors the positions written by the deform onto symmetric partners. The
                    // side with more moved vertices is mirrored first and the other side second.
                    // That order decides which side's positions are final where both sides were
                    // moved.
                    if (modelDesigner.IsSymmetryFlagOn && info.component.symmetryAxis > -1)
                    {
                        if (info.vertsN.Count > info.vertsP.Count)
                        {
                            foreach (Vertex vertex in info.vertsN)
                            {
                                Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                            }
                            foreach (Vertex vertex in info.vertsP)
                            {
                                Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                            }
                        }
                        else
                        {
                            foreach (Vertex vertex in info.vertsP)
                            {
                                Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                            }
                            foreach (Vertex vertex in info.vertsN)
                            {
                                Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                            }
                        }
                    }

                    // A subdivided component is refreshed through its subdivision surface.
                    // Otherwise the mesh vertices, normals and design-mode container are updated
                    // directly for the moved vertices and their partners.
                    if (info.component.subdivisionComponent != null)
                    {
                        Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(info.component, info.vertices2, modelDesigner.IsSymmetryFlagOn);
                    }
                    else
                    {
                        info.component.changeFlags.transformed = true;

                        info.component.UpdateMeshVerticesPositions(info.vertices2);
                        info.component.UpdateNormals(info.vertices2);
                        ((MeshContainerDerived)info.component.frame.MeshContainer).UpdateOnDesignMode(info.component.frame, false);
                    }
                    // Components whose normals had been customized before the operation get the
                    // smooth-group record taken when the binding was built reapplied. Neighbours
                    // of recorded vertices are flagged first so their normals are recomputed too.
                    if (info.component.normalsModifiedBeforeOperation)
                    {
                        foreach (Vertex vertex in info.vertices2)
                        {
                            if (vertex.vertexSmoothGroupInfoRecord != null)
                            {
                                BaseVertex.SetSurroundingVerticesNormalModifyFlags(vertex);
                            }
                        }
                        BaseComponent.ApplyVertexSmoothGroupInfoRecord(info.component, false);
                    }
                }

                foreach (CharacterHolder ch in workOnCharacters)
                {
                    ch.ComputeProfileData();
                }

                modelDesigner.graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>
        /// Runs the static deform with the live control values under a wait cursor. A false result
        /// means no start frame could be built. The binding is then dropped, and the next
        /// DeformObject rebuilds it.
        /// </summary>
        private void DoDeform()
        {
            Cursor cursor = modelDesigner.mainForm.Cursor;
            modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

            if (!DoDeform_Static(pathCurveCharacter, LookupRadiusCharacter, LookupScaleCharacter, LookupScaleZCharacter, LookupMoveScaleCharacter, LookupTwistScaleCharacter, numSections, percentage, angleOffset, UsingSplineTangentSpaceMatrix, alignToX, alignToY, alignToZ, AutoAlignStartPos, AutoOrient, numTwist, ScaleLockedY, ScaleLockedZ, ScaleY_YZPlane, ScaleZ_YZPlane, sections))
            {
                sections = null;
            }

            modelDesigner.mainForm.Cursor = cursor;
        }

        /// <summary>
        /// Builds the binding against the axis curve. With Reverse checked, the curve's point order
        /// is flipped and its segments rebuilt for the duration of the build, then flipped back, so
        /// the curve ends unchanged while the sections run from its other end. Restore info is
        /// captured right after binding, before any deform moves the vertices.
        /// </summary>
        private void CreateModifySection(ArrayList characters, CurveCharacter axisCurve)
        {
            Cursor cursor = modelDesigner.mainForm.Cursor;
            modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

            bool reverse = modelDesigner.mainForm.vertexModControl.vertexSplineModifyCtrlSimple.cbxReverse.Checked;
            if (reverse)
            {
                Curve.ReverseOrder((Curve)axisCurve.curves[0]);
                CurveCharacter.SetupCurveSegment(axisCurve, 0);
            }

            CreateModifySection_Static(characters, axisCurve, numSections, ref sections, ref componentInfos);

            if (componentInfos != null)
            {
                foreach (ComponentInfo info in componentInfos)
                {
                    // The smooth-group record and the original positions, normals and
                    // custom-normal flags are taken here. Restore, Apply and the normal
                    // reapplication in DeformObject all read them.
                    BaseComponent.RecordVertexSmoothGroupInfoRecord(info.component);
                    info.CreateRestoreInfo();
                }
            }

            if (reverse)
            {
                Curve.ReverseOrder((Curve)axisCurve.curves[0]);
                CurveCharacter.SetupCurveSegment(axisCurve, 0);
            }

            modelDesigner.mainForm.Cursor = cursor;
        }

        /// <summary>
        /// Moves every bound vertex onto the path. It resolves the lookup curves, samples the path
        /// into stack points and builds a start frame. It aligns section 0 with that frame to get a
        /// fixed offset, and for a closed full loop it computes a per-step closing twist. Pass 0
        /// then records section origins for AutoOrient, and pass 1 transforms the sections. It
        /// returns false only when the start direction is zero.
        /// </summary>
        private static bool DoDeform_Static(CharacterHolder pathCurveCharacter, CharacterHolder LookupRadiusCharacter, CharacterHolder LookupScaleCharacter, CharacterHolder LookupScaleZCharacter, CharacterHolder LookupMoveScaleCharacter, CharacterHolder LookupTwistScaleCharacter, int numSections, float percentage, float angleOffset, bool UsingSplineTangentSpaceMatrix, bool alignToX, bool alignToY, bool alignToZ, bool AutoAlignStartPos, bool AutoOrient, float numTwist, bool ScaleLockedY, bool ScaleLockedZ, bool ScaleY_YZPlane, bool ScaleZ_YZPlane, Section[] sections)
        {
            CurveCharacter pathCurve = (CurveCharacter)pathCurveCharacter.CharacterObject;
            Curve path = (Curve)pathCurve.curves[0];
            // A path with fewer than two points leaves every vertex where it is. It still returns
            // true, so the binding is kept.
            if (path.points.Count < 2) return true;

            CurveCharacter radiusCurve = null;
            if (LookupRadiusCharacter != null)
            {
                radiusCurve = (CurveCharacter)LookupRadiusCharacter.CharacterObject;
                // A lookup curve with fewer than two points is treated as absent. The same test
                // applies to each of the lookups below.
                if (((Curve)radiusCurve.curves[0]).points.Count < 2) radiusCurve = null;
            }

            CurveCharacter scaleCurve = null;
            if (LookupScaleCharacter != null)
            {
                scaleCurve = (CurveCharacter)LookupScaleCharacter.CharacterObject;
                if (((Curve)scaleCurve.curves[0]).points.Count < 2) scaleCurve = null;
            }

            CurveCharacter scaleCurveZ = null;
            if (LookupScaleZCharacter != null)
            {
                scaleCurveZ = (CurveCharacter)LookupScaleZCharacter.CharacterObject;
                if (((Curve)scaleCurveZ.curves[0]).points.Count < 2) scaleCurveZ = null;
            }

            // If only one of the Y and Z scale curves is usable, it drives both axes. Example:
            // with only a Y curve chosen, scaleCurveZ becomes that curve. With neither chosen,
            // both stay null and no scaling happens.
            if (scaleCurve == null) scaleCurve = scaleCurveZ;
            if (scaleCurveZ == null) scaleCurveZ = scaleCurve;

            CurveCharacter moveScaleCurve = null;
            if (LookupMoveScaleCharacter != null)
            {
                moveScaleCurve = (CurveCharacter)LookupMoveScaleCharacter.CharacterObject;
                if (((Curve)moveScaleCurve.curves[0]).points.Count < 2) moveScaleCurve = null;
            }

            CurveCharacter twistScaleCurve = null;
            if (LookupTwistScaleCharacter != null)
            {
                twistScaleCurve = (CurveCharacter)LookupTwistScaleCharacter.CharacterObject;
                if (((Curve)twistScaleCurve.curves[0]).points.Count < 2) twistScaleCurve = null;
            }

            // For a closed path used in full, one division fewer is requested because the first
            // sample is appended again at the end below.
            int divisionCount = numSections;
            if (percentage == 1f && path.isEnclosed) divisionCount--;

            Vector3[] positions;
            float[] positionsInCurve;
            ArrayList pointData, directions, tangents, segmentData, refMatrices;
            // The move-scale curve is handed only to this sampling call and is not used again
            // below. It reaches the result only through the positions that come back.
            CurveLatheOp.GetCurveDividPoints(true, false, false, percentage, false, true, true, pathCurve, path, divisionCount, (float[])null, false, false, false, moveScaleCurve, false, out positions, out positionsInCurve, out pointData, out directions, out tangents, out segmentData, out refMatrices);

            // a closed full path repeats its first point at the end
            if (path.isEnclosed && percentage == 1f)
            {
                // Every parallel list grows by one copy of entry 0. Index i then means the same
                // point across positions, directions, tangents, segment data and reference
                // matrices.
                int first = 0;
                pointData.Add(pointData[first]);
                directions.Add(directions[first]);
                tangents.Add(tangents[first]);

                Vector3[] extendedPositions = new Vector3[positions.Length + 1];
                positions.CopyTo(extendedPositions, 0);
                extendedPositions[extendedPositions.Length - 1] = positions[first];
                positions = extendedPositions;

                float[] extendedPositionsInCurve = new float[positionsInCurve.Length + 1];
                positionsInCurve.CopyTo(extendedPositionsInCurve, 0);
                extendedPositionsInCurve[extendedPositionsInCurve.Length - 1] = positionsInCurve[first];
                positionsInCurve = extendedPositionsInCurve;

                segmentData.Add(segmentData[first]);
                refMatrices.Add(refMatrices[first]);
            }

            // One stack point is made per sampled position. The reference matrix is copied only
            // when the tangent-space option is on. Otherwise it stays null, and the reference
            // branches of the frame walks are skipped.
            StackPoint[] stackPoints = new StackPoint[positions.Length];
            for (int i = 0; i < stackPoints.Length; i++)
            {
                stackPoints[i] = new StackPoint();
                stackPoints[i].vPos = positions[i];
                stackPoints[i].vDir = (Vector3)directions[i];
                stackPoints[i].vTangentDT = (Vector3)tangents[i];
                stackPoints[i].posInCurve = positionsInCurve[i];
                if (UsingSplineTangentSpaceMatrix)
                {
                    stackPoints[i].refMat = (ReferenceMatrix)refMatrices[i];
                }
            }
            // The sampled arrays are released once copied into the stack points. Only stackPoints
            // is read from here on.
            positions = null;
            positionsInCurve = null;
            directions.Clear();

            // start frame of the path
            Vector3 startDir = stackPoints[0].vDir;
            // A zero sampled direction cannot normalize to unit length, so it fails the length
            // test. In that case, and for polylines, the start direction is taken from the chord
            // to the second point.
            startDir.Normalize();
            if (Math.Abs(1f - startDir.Length()) > 0.1f || pathCurve.lineList)
            {
                startDir = stackPoints[1].vPos - stackPoints[0].vPos;
            }

            Vector3 sideDir;
            // The side vector is the cross product with the world axis along which startDir is
            // smallest. That axis is the least parallel to startDir, so the product cannot vanish
            // for a non-zero startDir. Example: startDir (0,0,1) ties X and Y, X is tested first,
            // and cross((0,0,1),(1,0,0)) = (0,1,0).
            if (Math.Abs(startDir.X) <= Math.Abs(startDir.Y) && Math.Abs(startDir.X) <= Math.Abs(startDir.Z))
            {
                sideDir = Vector3.Cross(startDir, new Vector3(1, 0, 0));
            }
            else if (Math.Abs(startDir.Y) <= Math.Abs(startDir.X) && Math.Abs(startDir.Y) <= Math.Abs(startDir.Z))
            {
                sideDir = Vector3.Cross(startDir, new Vector3(0, 1, 0));
            }
            else
            {
                sideDir = Vector3.Cross(startDir, new Vector3(0, 0, 1));
            }

            // The rows hold X = path direction, Y = side and Z = X × Y, with the origin at the
            // first sample. sideDir is perpendicular to startDir, so after normalizing the three
            // rows are orthonormal.
            Matrix startMatrix = Matrix.Translation(stackPoints[0].vPos);
            Vector3 axisX = My3DUtil.NormalizeVector3(startDir);
            Vector3 axisY = My3DUtil.NormalizeVector3(sideDir);
            Vector3 axisZ = Vector3.Cross(axisX, axisY);
            // A zero direction gives no usable frame. The caller drops the binding on false.
            if (axisX == Vector3.Zero) return false;

            startMatrix.M11 = axisX.X;
            startMatrix.M12 = axisX.Y;
            startMatrix.M13 = axisX.Z;
            startMatrix.M21 = axisY.X;
            startMatrix.M22 = axisY.Y;
            startMatrix.M23 = axisY.Z;
            startMatrix.M31 = axisZ.X;
            startMatrix.M32 = axisZ.Y;
            startMatrix.M33 = axisZ.Z;

            // align the first section to the start of the path
            Matrix sectionMatrix = sections[0].matrix.matrix;
            // Section 0 is the only section that keeps its matrix after binding. Its X axis is
            // turned onto the path's start direction. Parallel or opposite axes give a zero cross
            // product; opposite ones are turned by π about local Y instead.
            Vector3 sectionX = new Vector3(sectionMatrix.M11, sectionMatrix.M12, sectionMatrix.M13);
            Vector3 rotationAxis = My3DUtil.NormalizeVector3(Vector3.Cross(sectionX, axisX));
            float rotationAngle = 0f;
            if (rotationAxis == Vector3.Zero)
            {
                rotationAxis = new Vector3(0, 1, 0);
                if (Vector3.Dot(sectionX, axisX) < 0f)
                {
                    rotationAngle = (float)Math.PI;
                }
            }
            else
            {
                rotationAngle = My3DUtil.GetAngleBetweenTwoVectors(sectionX, axisX, rotationAxis);
            }
            // The rotation is premultiplied, so it acts in the section's local space, and its axis
            // is converted into that space first.
            rotationAxis = Vector3.TransformNormal(rotationAxis, Matrix.Invert(sectionMatrix));
            sectionMatrix = Matrix.RotationAxis(rotationAxis, rotationAngle) * sectionMatrix;

            // offsetMatrix is the section-0 frame expressed in the path's start frame. Each
            // section's final matrix is mediaMatrix times its path frame, and mediaMatrix contains
            // this offset. The mesh therefore keeps its original placement relative to the path
            // start. With AutoAlignStartPos the translation is taken from the start point, so only
            // the rotation remains.
            Matrix offsetMatrix = sectionMatrix * Matrix.Invert(startMatrix);
            if (AutoAlignStartPos)
            {
                Matrix alignedMatrix = sectionMatrix;
                alignedMatrix.M41 = startMatrix.M41;
                alignedMatrix.M42 = startMatrix.M42;
                alignedMatrix.M43 = startMatrix.M43;
                offsetMatrix = alignedMatrix * Matrix.Invert(startMatrix);
            }

            // twist needed to close a full loop
            float closingTwist = 0f;
            // For a closed full loop, the frame walk is run once just to see how far the last
            // frame's Y axis has rolled from the first. That mismatch is spread evenly over the
            // steps. Example: a 0.4 radian mismatch across 5 frames gives 0.1 radian per step, and
            // frame i is rolled by 0.1 × i in the pass below.
            if (path.isEnclosed && percentage == 1f)
            {
                Matrix previousFrame = startMatrix;
                ReferenceMatrix refOffset = null;
                ReferenceVector3 refUp = null;
                Matrix[] frames = new Matrix[stackPoints.Length];

                // Each frame starts as the previous one moved to the new point, then turned by the
                // smallest rotation that takes its X axis onto the local direction. This keeps the
                // frame from spinning around the path.
                for (int i = 0; i < stackPoints.Length; i++)
                {
                    StackPoint sp = stackPoints[i];
                    Matrix frame = previousFrame;
                    frame.M41 = sp.vPos.X;
                    frame.M42 = sp.vPos.Y;
                    frame.M43 = sp.vPos.Z;

                    Vector3 dir = My3DUtil.NormalizeVector3(stackPoints[i].vDir);
                    dir.Normalize();
                    // Used when the sampled direction is zero or the path is a polyline. Polylines
                    // use the chord at open ends and the bisector of the incoming and outgoing
                    // segments at inner points. Smooth curves use the forward chord, or the
                    // backward chord at an open end.
                    if (dir == Vector3.Zero || pathCurve.lineList)
                    {
                        if (pathCurve.lineList)
                        {
                            if (i == 0 && !path.isEnclosed)
                            {
                                dir = stackPoints[1].vPos - stackPoints[0].vPos;
                            }
                            else if (i == stackPoints.Length - 1 && !path.isEnclosed)
                            {
                                dir = stackPoints[stackPoints.Length - 1].vPos - stackPoints[stackPoints.Length - 2].vPos;
                            }
                            else
                            {
                                StackPoint prev = stackPoints[(stackPoints.Length + i - 1) % stackPoints.Length];
                                StackPoint next = stackPoints[(i + 1) % stackPoints.Length];
                                Vector3 dirIn = sp.vPos - prev.vPos;
                                Vector3 dirOut = next.vPos - sp.vPos;
                                dirIn.Normalize();
                                dirOut.Normalize();
                                // The sum of the two unit vectors bisects the corner. Example: in
                                // (1,0,0) and out (0,1,0) give (1,1,0), which is normalized below.
                                dir = dirIn + dirOut;
                            }
                        }
                        else if (path.isEnclosed || i < stackPoints.Length - 1)
                        {
                            dir = stackPoints[(i + 1) % stackPoints.Length].vPos - sp.vPos;
                        }
                        else
                        {
                            StackPoint prev = stackPoints[i - 1];
                            dir = sp.vPos - prev.vPos;
                        }
                        dir = My3DUtil.NormalizeVector3(dir);
                    }

                    if (dir != Vector3.Zero)
                    {
                        Vector3 prevX = new Vector3(previousFrame.M11, previousFrame.M12, previousFrame.M13);
                        float angle = My3DUtil.GetAngleBetweenTwoVectors(prevX, dir);
                        Vector3 axis;
                        // Near a 180° turn the cross product of the old X and the new direction is
                        // unstable. The axis is then taken from the old X and the step's movement
                        // instead.
                        if (Vector3.Dot(dir, prevX) < 0f && Math.Abs(angle - (float)Math.PI) < My3DUtil.snapRangeAngleRadian)
                        {
                            Vector3 move = new Vector3(frame.M41 - previousFrame.M41, frame.M42 - previousFrame.M42, frame.M43 - previousFrame.M43);
                            axis = My3DUtil.NormalizeVector3(Vector3.Cross(prevX, move));
                        }
                        else
                        {
                            axis = My3DUtil.NormalizeVector3(Vector3.Cross(prevX, dir));
                        }
                        if (axis != Vector3.Zero)
                        {
                            // The turn is premultiplied, so its axis is moved into the frame's
                            // local space first.
                            axis = Vector3.TransformNormal(axis, Matrix.Invert(frame));
                            frame = Matrix.RotationAxis(axis, angle) * frame;
                        }
                    }

                    // With reference matrices, the first point records the offset between the
                    // walked frame and its reference. Every later frame is that offset times the
                    // point's reference, which replaces the walked frame. Flips of the Y and Z
                    // rows keep the reference's up vector and the frame's Z axis from reversing
                    // between neighbours.
                    if (i == 0)
                    {
                        if (sp.refMat != null)
                        {
                            refUp = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));
                            refOffset = new ReferenceMatrix(frame * Matrix.Invert(sp.refMat.matrix));
                        }
                    }
                    else if (refOffset != null && sp.refMat != null)
                    {
                        if (refUp != null && Vector3.Dot(refUp.v, new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23)) < 0f)
                        {
                            // The flip is written into the stack point's own matrix, so the later
                            // walks over the same points see it already flipped.
                            sp.refMat.matrix.M21 = -sp.refMat.matrix.M21;
                            sp.refMat.matrix.M22 = -sp.refMat.matrix.M22;
                            sp.refMat.matrix.M23 = -sp.refMat.matrix.M23;
                            sp.refMat.matrix.M31 = -sp.refMat.matrix.M31;
                            sp.refMat.matrix.M32 = -sp.refMat.matrix.M32;
                            sp.refMat.matrix.M33 = -sp.refMat.matrix.M33;
                        }
                        refUp = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));

                        Matrix refFrame = refOffset.matrix * sp.refMat.matrix;
                        Vector3 refZ = new Vector3(refFrame.M31, refFrame.M32, refFrame.M33);
                        Vector3 frameZ = new Vector3(frame.M31, frame.M32, frame.M33);
                        if (Vector3.Dot(refZ, frameZ) < 0f)
                        {
                            refFrame.M21 = -refFrame.M21;
                            refFrame.M22 = -refFrame.M22;
                            refFrame.M23 = -refFrame.M23;
                            refFrame.M31 = -refFrame.M31;
                            refFrame.M32 = -refFrame.M32;
                            refFrame.M33 = -refFrame.M33;
                        }
                        frame = refFrame;
                    }

                    frames[i] = frame;
                    previousFrame = frame;
                }

                Matrix firstFrame = frames[0];
                Matrix lastFrame = frames[frames.Length - 1];
                Vector3 firstY = Vector3.TransformNormal(new Vector3(0, 1, 0), firstFrame);
                Vector3 lastY = Vector3.TransformNormal(new Vector3(0, 1, 0), lastFrame);
                Vector3 firstX = Vector3.TransformNormal(new Vector3(1, 0, 0), firstFrame);
                // The angle is divided by the number of steps, not the number of frames. Frame 0
                // therefore gets no roll and the last frame gets the whole mismatch.
                closingTwist = My3DUtil.GetAngleBetweenTwoVectors(lastY, firstY, firstX) / (frames.Length - 1);
            }

            bool lockY = ScaleLockedY;
            bool lockZ = ScaleLockedZ;
            ArrayList startPositions = new ArrayList();

            // pass 0 collects positions for auto orientation, pass 1 transforms the sections
            for (int pass = 0; pass < 2; pass++)
            {
                // Pass 0 only records each section's transformed origin. Pass 1 derives the
                // AutoOrient rotation from the first two of those origins and then transforms the
                // sections. Both passes restart the walk from startMatrix, so they see the same
                // frames.
                Matrix orientMatrix = Matrix.Identity;
                if (pass == 1)
                {
                    // The direction between the first two pass-0 origins is expressed in the start
                    // frame. The rotation taking local X onto it is applied to every section. A
                    // zero direction, or one already along X, leaves the identity.
                    if (AutoOrient)
                    {
                        Vector3 orientDir = (Vector3)startPositions[1] - (Vector3)startPositions[0];
                        orientDir = Vector3.TransformNormal(orientDir, Matrix.Invert(startMatrix));
                        orientDir = My3DUtil.NormalizeVector3(orientDir);
                        if (orientDir != Vector3.Zero)
                        {
                            Vector3 orientAxis = My3DUtil.NormalizeVector3(Vector3.Cross(new Vector3(1, 0, 0), orientDir));
                            if (orientAxis != Vector3.Zero)
                            {
                                float orientAngle = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(1, 0, 0), orientDir);
                                orientMatrix = Matrix.RotationAxis(orientAxis, orientAngle);
                            }
                        }
                    }
                }

                Matrix previousFrame = startMatrix;
                ReferenceMatrix refOffset = null;
                ReferenceVector3 refUp = null;
                float twistAngle = 0f;

                for (int i = 0; i < stackPoints.Length; i++)
                {
                    StackPoint sp = stackPoints[i];
                    Matrix frame = previousFrame;
                    frame.M41 = sp.vPos.X;
                    frame.M42 = sp.vPos.Y;
                    frame.M43 = sp.vPos.Z;

                    Vector3 dir = My3DUtil.NormalizeVector3(stackPoints[i].vDir);
                    dir.Normalize();
                    if (dir == Vector3.Zero || pathCurve.lineList)
                    {
                        if (pathCurve.lineList)
                        {
                            // A closed path used only in part has real ends. The open-end chords
                            // are therefore used whenever the path is open or the percentage is
                            // not 1.
                            if (i == 0 && (!path.isEnclosed || percentage != 1f))
                            {
                                dir = stackPoints[1].vPos - stackPoints[0].vPos;
                            }
                            else if (i == stackPoints.Length - 1 && (!path.isEnclosed || percentage != 1f))
                            {
                                dir = stackPoints[stackPoints.Length - 1].vPos - stackPoints[stackPoints.Length - 2].vPos;
                            }
                            else
                            {
                                StackPoint prev = stackPoints[(stackPoints.Length + i - 1) % stackPoints.Length];
                                StackPoint next = stackPoints[(i + 1) % stackPoints.Length];
                                Vector3 dirIn = sp.vPos - prev.vPos;
                                Vector3 dirOut = next.vPos - sp.vPos;
                                dirIn.Normalize();
                                dirOut.Normalize();
                                dir = dirIn + dirOut;
                            }
                        }
                        else if (i < stackPoints.Length - 1 || (path.isEnclosed && percentage == 1f))
                        {
                            dir = stackPoints[(i + 1) % stackPoints.Length].vPos - sp.vPos;
                        }
                        else
                        {
                            StackPoint prev = stackPoints[i - 1];
                            dir = sp.vPos - prev.vPos;
                        }
                        dir = My3DUtil.NormalizeVector3(dir);
                    }

                    if (dir != Vector3.Zero)
                    {
                        Vector3 prevX = new Vector3(previousFrame.M11, previousFrame.M12, previousFrame.M13);
                        float angle = My3DUtil.GetAngleBetweenTwoVectors(prevX, dir);
                        Vector3 axis;
                        if (Vector3.Dot(dir, prevX) < 0f && Math.Abs(angle - (float)Math.PI) < My3DUtil.snapRangeAngleRadian)
                        {
                            Vector3 move = new Vector3(frame.M41 - previousFrame.M41, frame.M42 - previousFrame.M42, frame.M43 - previousFrame.M43);
                            axis = My3DUtil.NormalizeVector3(Vector3.Cross(prevX, move));
                        }
                        else
                        {
                            axis = My3DUtil.NormalizeVector3(Vector3.Cross(prevX, dir));
                        }
                        if (axis != Vector3.Zero)
                        {
                            axis = Vector3.TransformNormal(axis, Matrix.Invert(frame));
                            frame = Matrix.RotationAxis(axis, angle) * frame;
                        }
                    }

                    if (i == 0)
                    {
                        if (sp.refMat != null)
                        {
                            refUp = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));
                            refOffset = new ReferenceMatrix(frame * Matrix.Invert(sp.refMat.matrix));
                        }
                    }
                    else if (refOffset != null && sp.refMat != null)
                    {
                        if (refUp != null && Vector3.Dot(refUp.v, new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23)) < 0f)
                        {
                            sp.refMat.matrix.M21 = -sp.refMat.matrix.M21;
                            sp.refMat.matrix.M22 = -sp.refMat.matrix.M22;
                            sp.refMat.matrix.M23 = -sp.refMat.matrix.M23;
                            sp.refMat.matrix.M31 = -sp.refMat.matrix.M31;
                            sp.refMat.matrix.M32 = -sp.refMat.matrix.M32;
                            sp.refMat.matrix.M33 = -sp.refMat.matrix.M33;
                        }
                        refUp = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));

                        Matrix refFrame = refOffset.matrix * sp.refMat.matrix;
                        Vector3 refZ = new Vector3(refFrame.M31, refFrame.M32, refFrame.M33);
                        Vector3 frameZ = new Vector3(frame.M31, frame.M32, frame.M33);
                        if (Vector3.Dot(refZ, frameZ) < 0f)
                        {
                            refFrame.M21 = -refFrame.M21;
                            refFrame.M22 = -refFrame.M22;
                            refFrame.M23 = -refFrame.M23;
                            refFrame.M31 = -refFrame.M31;
                            refFrame.M32 = -refFrame.M32;
                            refFrame.M33 = -refFrame.M33;
                        }
                        frame = refFrame;
                    }

                    // The previous frame is stored before the closing roll is applied. The roll is
                    // then not carried into the next step, where it would compound.
                    previousFrame = frame;
                    if (closingTwist != 0f)
                    {
                        // RotationX is premultiplied, so it rolls the frame about its own X axis,
                        // which is the path direction.
                        frame = Matrix.RotationX(closingTwist * i) * frame;
                    }

                    // twist
                    float twistScale = 1f;
                    // t runs from 0 by steps of 1/(n − 2), where n is the number of stack points,
                    // so at the last point t is (n − 1)/(n − 2). With n = 2 the division gives
                    // infinity or NaN, and the scale then stays 1.
                    if (twistScaleCurve != null)
                    {
                        float t = (float)i / (float)(stackPoints.Length - 2);
                        if (!float.IsInfinity(t) && !float.IsNaN(t))
                        {
                            twistScale = CurveLatheOp.GetScaleOffsetFromCurve(twistScaleCurve, t);
                        }
                    }
                    // Each step after the first adds twistScale × step × numTwist × 2π to the
                    // running angle, and the first point adds none. Example: 6 stack points,
                    // numTwist 2 and no twist curve give a step of 0.25, so each later point adds
                    // 0.25 × 2 × 2π = π.
                    float twistStep = 1f / (stackPoints.Length - 2);
                    if (i == 0) twistStep = 0f;
                    float twist = twistAngle + twistScale * twistStep * numTwist * 2f * (float)Math.PI;
                    // angleOffset is added to every section on top of the accumulated twist, so it
                    // rolls the whole result by a constant angle.
                    Matrix twistMatrix = Matrix.RotationX(twist + angleOffset);
                    twistAngle = twist;

                    // scale
                    Matrix scaleMatrix = Matrix.Identity;
                    // Only sections with bound vertices look up scale. Y and Z come from their
                    // curves at t unless locked, and X, the path direction, is never scaled.
                    if (scaleCurve != null && !sections[i].isEmpty)
                    {
                        float t = (float)i / (float)(stackPoints.Length - 2);
                        if (!float.IsInfinity(t) && !float.IsNaN(t))
                        {
                            float scaleY = CurveLatheOp.GetScaleOffsetFromCurve(scaleCurve, t, ScaleY_YZPlane);
                            float scaleZ = CurveLatheOp.GetScaleOffsetFromCurve(scaleCurveZ, t, ScaleZ_YZPlane);
                            scaleMatrix = Matrix.Scaling(1f, lockY ? 1f : scaleY, lockZ ? 1f : scaleZ);
                        }
                    }

                    // radius
                    Matrix moveMatrix = Matrix.Identity;
                    // Radius pushes each section outward along the start offset's Y–Z direction by
                    // the curve value at t, scaled by the path length. If the mesh sits within ten
                    // times the snap range of the path, there is no direction to push along and no
                    // move happens.
                    if (radiusCurve != null)
                    {
                        Vector3 offsetDir = new Vector3(0f, offsetMatrix.M42, offsetMatrix.M43);
                        if (offsetDir.Length() < 10f * My3DUtil.VolumeScaleSnapRange)
                        {
                            offsetDir = Vector3.Zero;
                        }
                        offsetDir = My3DUtil.NormalizeVector3(offsetDir);
                        if (offsetDir != Vector3.Zero)
                        {
                            float t = (float)i / (float)(stackPoints.Length - 2);
                            if (!float.IsInfinity(t) && !float.IsNaN(t))
                            {
                                // The move is computed in the start frame and then taken back
                                // through the inverse offset. It becomes a translation in the
                                // section's own space, ahead of the offset.
                                moveMatrix = Matrix.Translation(Vector3.TransformNormal(CurveLatheOp.GetXOffsetFromCurve(radiusCurve, t, path.TotalLength) * offsetDir, Matrix.Invert(offsetMatrix)));
                            }
                        }
                    }

                    // SlimDX uses row vectors, so a vertex passes through scale first, then
                    // orient, move, offset and twist, and finally the path frame.
                    Matrix mediaMatrix = scaleMatrix * orientMatrix * moveMatrix * offsetMatrix * twistMatrix;

                    if (pass == 0)
                    {
                        // The transformed origin of section i is recorded here. AutoOrient reads
                        // only entries 0 and 1.
                        startPositions.Add(Vector3.TransformCoordinate(Vector3.Zero, mediaMatrix * frame));
                    }
                    else
                    {
                        Matrix sectionOffset = Matrix.Identity;
                        // Stack points beyond the section array are skipped. In debug mode they
                        // throw instead.
                        if (i > -1 && i < sections.Length)
                        {
                            // The section combines its frame with the media matrix and moves its
                            // vertices. sectionOffset is the identity here.
                            sections[i].Transform(frame, sectionOffset * mediaMatrix, alignToX, alignToY, alignToZ);
                        }
                        else if (AbstractGraphicWindow.DebugingStatic)
                        {
                            throw new Exception();
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the binding. The axis is classed as straight or curved, and the sections are laid
        /// along X of a matrix built from the axis start and first direction. For a curved axis
        /// each section also receives the walked frame of its own point. Vertices with non-zero
        /// weight are bound by projection for a straight axis or by nearest section for a curved
        /// one, and their offsets are stored in that section's frame.
        /// </summary>
        private static void CreateModifySection_Static(ArrayList characters, CurveCharacter axisCurve, int numSections, ref Section[] sections, ref ArrayList componentInfos)
        {
            Vector3 startPos = default(Vector3);
            Vector3 secondPos = default(Vector3);

            if (characters.Count > 0 && axisCurve != null)
            {
                // The curve's per-point matrix info is prepared before points and frames are read.
                axisCurve.CreateCurvePointMatrixInfos(0);
                Curve axis = (Curve)axisCurve.curves[0];
                if (axis.points.Count > 1)
                {
                    // a two-point axis that is a straight line
                    bool straight = false;
                    // The axis counts as straight when it has two points and is open, and it is a
                    // polyline, has both handles zero, or has both handles within 1° of the chord.
                    // One zero handle with one non-zero handle counts as curved.
                    if (axis.points.Count == 2 && !axis.isEnclosed)
                    {
                        if (axisCurve.lineList)
                        {
                            straight = true;
                        }
                        else
                        {
                            CubicPoint p0 = (CubicPoint)axis.points[0];
                            CubicPoint p1 = (CubicPoint)axis.points[1];
                            if (p0.outTangent == Vector3.Zero && p1.inTangent == Vector3.Zero)
                            {
                                straight = true;
                            }
                            else if (p0.outTangent != Vector3.Zero && p1.inTangent != Vector3.Zero)
                            {
                                Vector3 lineDir = My3DUtil.NormalizeVector3(p1.vPos - p0.vPos);
                                Vector3 outDir = My3DUtil.NormalizeVector3(p0.outTangent);
                                float outDot = Math.Abs(Vector3.Dot(lineDir, outDir));
                                Vector3 inDir = My3DUtil.NormalizeVector3(p1.inTangent);
                                float inDot = Math.Abs(Vector3.Dot(lineDir, inDir));
                                // cos 1° ≈ 0.99985. The dots are absolute values, so a handle
                                // pointing back along the chord also passes.
                                float limit = (float)Math.Cos(Geometry.DegreeToRadian(1f));
                                if (outDot > limit && inDot > limit)
                                {
                                    straight = true;
                                }
                            }
                        }
                    }

                    // The first two points give the start and the direction. A curved axis keeps
                    // that direction but takes the full curve length, so the sections span the
                    // same distance as the curve. Example: a straight axis from (0,0,0) to
                    // (10,0,0) keeps (10,0,0).
                    axisCurve.GetPointInfo(0, 0, out startPos);
                    axisCurve.GetPointInfo(0, 1, out secondPos);
                    Vector3 axisVector = secondPos - startPos;
                    Vector3 axisDir = My3DUtil.NormalizeVector3(axisVector);
                    if (axisDir != Vector3.Zero)
                    {
                        if (!straight)
                        {
                            axisVector = axis.TotalLength * axisDir;
                        }
                        // The matrix is built from the direction expressed in the present view's
                        // definition space and then mapped back. The roll of the section frames
                        // around the axis therefore follows that view definition.
                        axisDir = Vector3.TransformNormal(axisDir, Matrix.Invert(AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
                        Matrix axisMatrix = My3DUtil.BuildMatrixFromXAxis(axisDir);
                        axisMatrix *= AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix;
                        axisMatrix.M41 = startPos.X;
                        axisMatrix.M42 = startPos.Y;
                        axisMatrix.M43 = startPos.Z;

                        // Binding goes ahead only if at least one enabled component has a vertex
                        // with non-zero weight. Otherwise sections and componentInfos are left as
                        // they were.
                        bool found = false;
                        foreach (CharacterHolder ch in characters)
                        {
                            foreach (Component comp in ch.components)
                            {
                                if (!comp.Disabled)
                                {
                                    Component baseComp = comp;
                                    if (baseComp.Subdivided)
                                    {
                                        baseComp = (Component)baseComp.baseMeshComponent;
                                    }
                                    foreach (Vertex v in baseComp.ar_Vertexs)
                                    {
                                        if (GetVertexWeight(v) != 0f)
                                        {
                                            found = true;
                                        }
                                    }
                                }
                            }
                        }

                        if (found)
                        {
                            // A curved axis divides its length by the section count. A straight
                            // one divides by one less, so the last origin lands on the end point.
                            // Example: a straight length of 9999 gives 1 unit and a last origin at
                            // 9999. A zero count gives infinity, which the check below rejects.
                            float sectionLength = axisVector.Length() / numSections;
                            if (straight)
                            {
                                sectionLength = axisVector.Length() / (numSections - 1);
                            }
                            if (!float.IsInfinity(sectionLength) && !float.IsNaN(sectionLength))
                            {
                                sections = new Section[numSections];
                                componentInfos = new ArrayList();
                                axisCurve.CreateCurvePointMatrixInfos(0);

                                for (int i = 0; i < sections.Length; i++)
                                {
                                    // Each section is the axis matrix moved i × sectionLength
                                    // along its own X, so all sections share the axis orientation.
                                    Matrix matrix = Matrix.Translation(new Vector3(i * sectionLength, 0, 0)) * axisMatrix;
                                    sections[i] = new Section(matrix);
                                }

                                if (!straight)
                                {
                                    // The curved axis is sampled with one more division than there
                                    // are sections. The walk below gives each section the frame of
                                    // its matching point, using the same rotation and reference
                                    // rules as DoDeform_Static, with reference matrices always on.
                                    int divisionCount = numSections + 1;
                                    Vector3[] positions;
                                    float[] positionsInCurve;
                                    ArrayList pointData, directions, tangents, segmentData, refMatrices;
                                    CurveLatheOp.GetCurveDividPoints(1f, true, true, true, axisCurve, axis, divisionCount, (float[])null, false, false, false, (CurveCharacter)null, false, out positions, out positionsInCurve, out pointData, out directions, out tangents, out segmentData, out refMatrices);

                                    StackPoint[] stackPoints = new StackPoint[positions.Length];
                                    for (int i = 0; i < stackPoints.Length; i++)
                                    {
                                        stackPoints[i] = new StackPoint();
                                        stackPoints[i].vPos = positions[i];
                                        stackPoints[i].vDir = (Vector3)directions[i];
                                        stackPoints[i].vTangentDT = (Vector3)tangents[i];
                                        stackPoints[i].posInCurve = positionsInCurve[i];
                                        stackPoints[i].refMat = (ReferenceMatrix)refMatrices[i];
                                    }
                                    positions = null;
                                    positionsInCurve = null;
                                    directions.Clear();

                                    // The walk starts from the axis matrix, so section frames
                                    // continue from the orientation of the straight sections.
                                    Matrix previousFrame = axisMatrix;
                                    ReferenceMatrix refOffset = null;
                                    ReferenceVector3 refUp = null;

                                    for (int i = 0; i < stackPoints.Length - 1; i++)
                                    {
                                        StackPoint sp = stackPoints[i];
                                        Matrix frame = previousFrame;
                                        frame.M41 = sp.vPos.X;
                                        frame.M42 = sp.vPos.Y;
                                        frame.M43 = sp.vPos.Z;

                                        Vector3 dir = My3DUtil.NormalizeVector3(stackPoints[i].vDir);
                                        dir.Normalize();
                                        if (dir == Vector3.Zero || axisCurve.lineList)
                                        {
                                            if (axisCurve.lineList)
                                            {
                                                if (i == 0 && !axis.isEnclosed)
                                                {
                                                    dir = stackPoints[1].vPos - stackPoints[0].vPos;
                                                }
                                                else if (i == stackPoints.Length - 1 && !axis.isEnclosed)
                                                {
                                                    dir = stackPoints[stackPoints.Length - 1].vPos - stackPoints[stackPoints.Length - 2].vPos;
                                                }
                                                else
                                                {
                                                    StackPoint prev = stackPoints[(stackPoints.Length + i - 1) % stackPoints.Length];
                                                    StackPoint next = stackPoints[(i + 1) % stackPoints.Length];
                                                    Vector3 dirIn = sp.vPos - prev.vPos;
                                                    Vector3 dirOut = next.vPos - sp.vPos;
                                                    dirIn.Normalize();
                                                    dirOut.Normalize();
                                                    dir = dirIn + dirOut;
                                                }
                                            }
                                            else if (axis.isEnclosed || i < stackPoints.Length - 1)
                                            {
                                                dir = stackPoints[(i + 1) % stackPoints.Length].vPos - sp.vPos;
                                            }
                                            else
                                            {
                                                StackPoint prev = stackPoints[i - 1];
                                                dir = sp.vPos - prev.vPos;
                                            }
                                            dir = My3DUtil.NormalizeVector3(dir);
                                        }

                                        if (dir != Vector3.Zero)
                                        {
                                            Vector3 prevX = new Vector3(previousFrame.M11, previousFrame.M12, previousFrame.M13);
                                            float angle = My3DUtil.GetAngleBetweenTwoVectors(prevX, dir);
                                            Vector3 rotAxis;
                                            if (Vector3.Dot(dir, prevX) < 0f && Math.Abs(angle - (float)Math.PI) < My3DUtil.snapRangeAngleRadian)
                                            {
                                                Vector3 move = new Vector3(frame.M41 - previousFrame.M41, frame.M42 - previousFrame.M42, frame.M43 - previousFrame.M43);
                                                rotAxis = My3DUtil.NormalizeVector3(Vector3.Cross(prevX, move));
                                            }
                                            else
                                            {
                                                rotAxis = My3DUtil.NormalizeVector3(Vector3.Cross(prevX, dir));
                                            }
                                            if (rotAxis != Vector3.Zero)
                                            {
                                                rotAxis = Vector3.TransformNormal(rotAxis, Matrix.Invert(frame));
                                                frame = Matrix.RotationAxis(rotAxis, angle) * frame;
                                            }
                                        }

                                        if (i == 0)
                                        {
                                            if (sp.refMat != null)
                                            {
                                                refUp = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));
                                                refOffset = new ReferenceMatrix(frame * Matrix.Invert(sp.refMat.matrix));
                                            }
                                        }
                                        else if (refOffset != null && sp.refMat != null)
                                        {
                                            if (refUp != null && Vector3.Dot(refUp.v, new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23)) < 0f)
                                            {
                                                sp.refMat.matrix.M21 = -sp.refMat.matrix.M21;
                                                sp.refMat.matrix.M22 = -sp.refMat.matrix.M22;
                                                sp.refMat.matrix.M23 = -sp.refMat.matrix.M23;
                                                sp.refMat.matrix.M31 = -sp.refMat.matrix.M31;
                                                sp.refMat.matrix.M32 = -sp.refMat.matrix.M32;
                                                sp.refMat.matrix.M33 = -sp.refMat.matrix.M33;
                                            }
                                            refUp = new ReferenceVector3(new Vector3(sp.refMat.matrix.M21, sp.refMat.matrix.M22, sp.refMat.matrix.M23));

                                            Matrix refFrame = refOffset.matrix * sp.refMat.matrix;
                                            Vector3 refZ = new Vector3(refFrame.M31, refFrame.M32, refFrame.M33);
                                            Vector3 frameZ = new Vector3(frame.M31, frame.M32, frame.M33);
                                            if (Vector3.Dot(refZ, frameZ) < 0f)
                                            {
                                                refFrame.M21 = -refFrame.M21;
                                                refFrame.M22 = -refFrame.M22;
                                                refFrame.M23 = -refFrame.M23;
                                                refFrame.M31 = -refFrame.M31;
                                                refFrame.M32 = -refFrame.M32;
                                                refFrame.M33 = -refFrame.M33;
                                            }
                                            frame = refFrame;
                                        }

                                        // Each section takes the frame of its own point, the one
                                        // the deform pass uses there. Vertex offsets are
                                        // measured against this frame.
                                        sections[i].refMatrix = new ReferenceMatrix(frame);
                                        previousFrame = frame;
                                    }
                                }

                                if (straight)
                                {
                                    // assign vertices by their position along the axis
                                    foreach (CharacterHolder ch in characters)
                                    {
                                        // Vertices of enabled components, or of their base mesh
                                        // when subdivided, are mapped into axis space. X divided
                                        // by the section length, plus a half, picks the nearest
                                        // section.
                                        foreach (Component comp in ch.components)
                                        {
                                            if (!comp.Disabled)
                                            {
                                                Component baseComp = comp;
                                                if (baseComp.Subdivided)
                                                {
                                                    baseComp = (Component)baseComp.baseMeshComponent;
                                                }
                                                // toAxis maps a component's local positions straight
                                                // into axis space, where X is the distance along the
                                                // axis.
                                                Matrix toAxis = baseComp.frame.CombinedTransformationMatrix * Matrix.Invert(axisMatrix);
                                                ArrayList vertices = new ArrayList();
                                                ArrayList worldPositions = new ArrayList();
                                                ArrayList offsetPositions = new ArrayList();
                                                ArrayList weights = new ArrayList();
                                                ArrayList sectionIndexes = new ArrayList();

                                                foreach (Vertex v in baseComp.ar_Vertexs)
                                                {
                                                    if (GetVertexWeight(v) != 0f)
                                                    {
                                                        Vector3 pos = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, toAxis);
                                                        int sectionIndex;
                                                        // Negative positions clamp to section 0, positions
                                                        // past the end clamp to the last section, and NaN or
                                                        // infinity goes to the last section. Example:
                                                        // sectionLength 2 and X = 5 give (5 + 1) / 2 = 3,
                                                        // which is section 3. X = −3 gives max(0, −1) = 0,
                                                        // which is section 0.
                                                        float position = Math.Max(0f, (pos.X + 0.5f * sectionLength) / sectionLength);
                                                        if (float.IsInfinity(position) || float.IsNaN(position))
                                                        {
                                                            sectionIndex = sections.Length - 1;
                                                        }
                                                        else if (position < sections.Length)
                                                        {
                                                            sectionIndex = (int)position;
                                                            if (sectionIndex > sections.Length - 1) sectionIndex = sections.Length - 1;
                                                        }
                                                        else
                                                        {
                                                            sectionIndex = sections.Length - 1;
                                                        }

                                                        vertices.Add(v);
                                                        // The world position is kept so that Transform can
                                                        // blend a partly weighted vertex between where it
                                                        // was and where the section takes it.
                                                        worldPositions.Add(Vector3.TransformCoordinate(baseComp.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, baseComp.frame.CombinedTransformationMatrix));
                                                        // The offset is the vertex in its section's frame:
                                                        // the walked reference frame when one exists,
                                                        // otherwise the plain section matrix. On a straight
                                                        // axis there are no reference frames, so the plain
                                                        // matrix is used.
                                                        offsetPositions.Add(Vector3.TransformCoordinate(baseComp.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, baseComp.frame.CombinedTransformationMatrix * Matrix.Invert(sections[sectionIndex].refMatrix != null ? sections[sectionIndex].refMatrix.matrix : sections[sectionIndex].matrix.matrix)));
                                                        weights.Add(GetVertexWeight(v));
                                                        sectionIndexes.Add(sectionIndex);
                                                    }
                                                }
                                                if (vertices.Count > 0)
                                                {
                                                    componentInfos.Add(new ComponentInfo(baseComp, vertices, worldPositions, offsetPositions, weights, sectionIndexes));
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // assign vertices to the nearest section
                                    foreach (CharacterHolder ch in characters)
                                    {
                                        // On a curved axis each vertex goes to the section whose
                                        // origin is nearest, by a linear search over all sections.
                                        // With 10000 sections, each weighted vertex makes 10000
                                        // distance tests.
                                        foreach (Component comp in ch.components)
                                        {
                                            if (!comp.Disabled)
                                            {
                                                Component baseComp = comp;
                                                if (baseComp.Subdivided)
                                                {
                                                    baseComp = (Component)baseComp.baseMeshComponent;
                                                }
                                                ArrayList vertices = new ArrayList();
                                                ArrayList worldPositions = new ArrayList();
                                                ArrayList offsetPositions = new ArrayList();
                                                ArrayList weights = new ArrayList();
                                                ArrayList sectionIndexes = new ArrayList();

                                                foreach (Vertex v in baseComp.ar_Vertexs)
                                                {
                                                    if (GetVertexWeight(v) != 0f)
                                                    {
                                                        Vector3 worldPos = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, baseComp.frame.CombinedTransformationMatrix);
                                                        float minDistance = float.MaxValue;
                                                        int sectionIndex = -1;
                                                        for (int i = 0; i < sections.Length; i++)
                                                        {
                                                            Vector3 sectionPos = new Vector3(sections[i].matrix.matrix.M41, sections[i].matrix.matrix.M42, sections[i].matrix.matrix.M43);
                                                            if (sections[i].refMatrix != null)
                                                            {
                                                                sectionPos = new Vector3(sections[i].refMatrix.matrix.M41, sections[i].refMatrix.matrix.M42, sections[i].refMatrix.matrix.M43);
                                                            }
                                                            // The comparison is strict, so of two equally near
                                                            // sections the lower index wins.
                                                            float distance = (worldPos - sectionPos).Length();
                                                            if (distance < minDistance)
                                                            {
                                                                minDistance = distance;
                                                                sectionIndex = i;
                                                            }
                                                        }

                                                        if (sectionIndex > -1)
                                                        {
                                                            vertices.Add(v);
                                                            worldPositions.Add(Vector3.TransformCoordinate(baseComp.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, baseComp.frame.CombinedTransformationMatrix));
                                                            offsetPositions.Add(Vector3.TransformCoordinate(baseComp.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, baseComp.frame.CombinedTransformationMatrix * Matrix.Invert(sections[sectionIndex].refMatrix != null ? sections[sectionIndex].refMatrix.matrix : sections[sectionIndex].matrix.matrix)));
                                                            weights.Add(GetVertexWeight(v));
                                                            sectionIndexes.Add(sectionIndex);
                                                        }
                                                    }
                                                }
                                                if (vertices.Count > 0)
                                                {
                                                    componentInfos.Add(new ComponentInfo(baseComp, vertices, worldPositions, offsetPositions, weights, sectionIndexes));
                                                }
                                            }
                                        }
                                    }
                                }

                                // Each vertex is now pushed into its section, grouped there by
                                // component, so that Transform can move it.
                                foreach (ComponentInfo info in componentInfos)
                                {
                                    info.TransferDataToSection(sections);
                                }

                                // After binding, the reference frames are no longer needed. Only
                                // section 0 keeps its matrix, because DoDeform_Static reads no
                                // other.
                                for (int i = 0; i < sections.Length; i++)
                                {
                                    sections[i].refMatrix = null;
                                    if (i != 0)
                                    {
                                        sections[i].matrix = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the deformation and drops the binding. Afterwards both sections and
        /// componentInfos are null, and the next DeformObject rebuilds them from the current
        /// positions. It is skipped while the edit boxes are changing the selection.
        /// </summary>
        private void Restore()
        {
            if (changingCharacterSelection) return;

            Cursor cursor = modelDesigner.mainForm.Cursor;
            modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

            RestoreCharactersToOriginal();
            modified = false;
            DisposeComponentInfos();

            modelDesigner.mainForm.Cursor = cursor;
        }

        /// <summary>
        /// Writes the saved positions back by index. vertices2 and vertexPositonsOriginal are
        /// parallel lists, filled in the same order by CreateRestoreInfo. Custom-normal flags are
        /// restored only when they cover every vertex of the component, because they were recorded
        /// for all of them. The original normals are reapplied and subdivision surfaces refreshed.
        /// sections is set to null on every call, even when nothing was restored.
        /// </summary>
        private void RestoreCharactersToOriginal()
        {
            if (sections != null && componentInfos != null && modified)
            {
                foreach (ComponentInfo info in componentInfos)
                {
                    for (int i = 0; i < info.vertices2.Count; i++)
                    {
                        Vertex v = (Vertex)info.vertices2[i];
                        v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)info.vertexPositonsOriginal[i];
                    }
                    info.component.UpdateMesh();

                    if (info.vertexNormalsCustomizedFlags != null && info.vertexNormalsCustomizedFlags.Count == info.component.ar_Vertexs.Length)
                    {
                        for (int i = 0; i < info.component.ar_Vertexs.Length; i++)
                        {
                            info.component.ar_Vertexs[i].normalCustomized = (bool)info.vertexNormalsCustomizedFlags[i];
                        }
                    }
                    info.component.ApplyNormals(info.normalsOriginal);
                    info.component.changeFlags.transformed = true;

                    if (info.component.subdivisionComponent != null)
                    {
                        Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(info.component, info.vertices2, true);
                    }
                }

                ArrayList characters = new ArrayList();
                foreach (ComponentInfo info in componentInfos)
                {
                    if (!characters.Contains(info.component.characterHolder))
                    {
                        characters.Add(info.component.characterHolder);
                    }
                }
                foreach (CharacterHolder ch in characters)
                {
                    ch.ComputeProfileData();
                }
            }
            sections = null;
        }

        /// <summary>
        /// Installs units coming from CopyDeformUnits or from elsewhere. Name fields are cleared. A
        /// unit is kept only if it has a path and every one of its records has a component and at
        /// least one vertex; one bad record rejects the whole unit. Kept units rebuild their vertex
        /// lists and fill their sections.
        /// </summary>
        public void AddDeformUnits(ArrayList units)
        {
            foreach (DeformUnit du in units)
            {
                du.chPathName = null;

                bool flag = du.chPath != null;
                if (flag)
                {
                    foreach (ComponentInfo info in du.componentInfos)
                    {
                        info.characterName = null;
                        info.componentName = null;
                        info.vertexIndices = null;

                        if (info.component == null || info.vertices == null || info.vertices.Count == 0)
                        {
                            flag = false;
                        }
                    }
                }
                if (flag)
                {
                    foreach (ComponentInfo info in du.componentInfos)
                    {
                        info.Initialize();
                        info.TransferDataToSection(du.sections);
                    }

                    deformUnits.Add(du);
                }
            }
        }

        /// <summary>
        /// Builds a unit that binds the selected editable meshes to this curve, used as the axis,
        /// and replaces any unit already made for the same curve. A curve with fewer than two
        /// points, or a binding that produced no sections, leaves the existing units untouched.
        /// Unlike CreateModifySection, no restore info or smooth-group record is taken.
        /// </summary>
        public void CreateDeformUnit(CharacterHolder chPath)
        {
            if (!chPath.isMeshObject)
            {
                CurveCharacter curveCharacter = (CurveCharacter)chPath.character;
                Curve axis = (Curve)curveCharacter.curves[0];
                if (axis.points.Count > 1)
                {
                    CharacterHolder chTemp = chPath.Clone();

                    Section[] sections = null;
                    ArrayList componentInfos = null;

                    CreateModifySection_Static(modelDesigner.AllSelectedEditableMeshCharacters, curveCharacter, numSections, ref sections, ref componentInfos);

                    if (sections != null && sections.Length > 0)
                    {
                        // clear old deform units
                        ArrayList removedUnits = new ArrayList();
                        foreach (DeformUnit du in deformUnits)
                        {
                            if (du.chPath == chPath)
                            {
                                removedUnits.Add(du);
                            }
                        }
                        foreach (DeformUnit du in removedUnits)
                        {
                            deformUnits.Remove(du);
                        }

                        // create new deform unit
                        deformUnits.Add(new DeformUnit(modelDesigner, chPath, sections, componentInfos));
                    }

                    chTemp.Dispose();
                }
            }
        }

        /// <summary>
        /// The matches are gathered first and removed afterwards, because removing from an
        /// ArrayList while a foreach runs over it throws InvalidOperationException.
        /// </summary>
        public void RemoveDeformUnit(CharacterHolder chPath)
        {
            ArrayList removedUnits = new ArrayList();
            foreach (DeformUnit du in deformUnits)
            {
                if (du.chPath == chPath)
                {
                    removedUnits.Add(du);
                }
            }
            foreach (DeformUnit du in removedUnits)
            {
                deformUnits.Remove(du);
            }
        }

        /// <summary>
        /// Returns copies of the units that are still usable. Units whose curve was disposed, or
        /// whose vertices have all left their components, are left out. The copies share their
        /// sections arrays with the originals.
        /// </summary>
        public ArrayList CopyDeformUnits()
        {
            ArrayList ret = new ArrayList();
            foreach (DeformUnit du in this.deformUnits)
            {
                if (du.Copy() != null) ret.Add(du.Copy());
            }
            return ret;
        }

        /// <summary>
        /// In body or component object mode every vertex counts fully, hidden or not. Otherwise a
        /// hidden vertex weighs 0 and any other uses its own weight. A zero weight keeps a vertex
        /// out of the binding altogether.
        /// </summary>
        private static float GetVertexWeight(Vertex vertex)
        {
            if (((Component)vertex.component).modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body || ((Component)vertex.component).modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.component)
            {
                return 1f;
            }
            if (BaseVertex.IsHidden(vertex))
            {
                return 0f;
            }
            return vertex.weight;
        }

        /// <summary>
        /// A binding kept apart from the operation's own sections. chPath is the curve the binding
        /// was built from and the trigger for a redeform. The path the vertices are laid along, and
        /// every setting, is read from the operation when the redeform runs.
        /// </summary>
        public class DeformUnit
        {
            private ModelDesigner modelDesigner;
            public CharacterHolder chPath;
            public string chPathName;
            public Section[] sections;
            public ArrayList componentInfos;
            public ArrayList workOnCharacterNames; // mesh characters
            /// <summary>
            /// Holds the distinct characters of the records, rebuilt by Refresh before each deform.
            /// </summary>
            public ArrayList workOnCharacters = new ArrayList();

            /// <summary>
            /// Used by Copy, which fills the fields itself.
            /// </summary>
            public DeformUnit(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
            }

            public DeformUnit(ModelDesigner modelDesigner, CharacterHolder chPath, Section[] sections, ArrayList componentInfos)
            {
                this.modelDesigner = modelDesigner;
                this.chPath = chPath;
                this.sections = sections;
                this.componentInfos = componentInfos;
                Refresh();
            }

            public void Refresh()
            {
                workOnCharacters.Clear();
                foreach (ComponentInfo info in componentInfos)
                {
                    if (!workOnCharacters.Contains(info.component.characterHolder))
                    {
                        workOnCharacters.Add(info.component.characterHolder);
                    }
                }
            }

            /// <summary>
            /// Redeforms only when this unit's curve is among the modified ones.
            /// </summary>
            public void OnCurveModified(ArrayList curveCharacters)
            {
                if (curveCharacters != null && curveCharacters.Contains(chPath))
                {
                    DoDeform();
                }
            }

            /// <summary>
            /// Deforms this unit's sections with the operation's current path and settings. It does
            /// nothing while the operation has no path. Disposed characters are skipped, and
            /// vertices no longer in their component are left out of mirroring and mesh updates.
            /// Profile data is then recomputed and all views redrawn. The result of the static
            /// deform is not checked.
            /// </summary>
            private void DoDeform()
            {
                Refresh();
                if (modelDesigner.vertexPathModifyOpSimple.pathCurveCharacter == null) return;
                VertexPathModifyOpSimple.DoDeform_Static(
                    modelDesigner.vertexPathModifyOpSimple.pathCurveCharacter,
                    modelDesigner.vertexPathModifyOpSimple.LookupRadiusCharacter,
                    modelDesigner.vertexPathModifyOpSimple.LookupScaleCharacter,
                    modelDesigner.vertexPathModifyOpSimple.LookupScaleZCharacter,
                    modelDesigner.vertexPathModifyOpSimple.LookupMoveScaleCharacter,
                    modelDesigner.vertexPathModifyOpSimple.LookupTwistScaleCharacter,
                    modelDesigner.vertexPathModifyOpSimple.numSections,
                    modelDesigner.vertexPathModifyOpSimple.percentage,
                    modelDesigner.vertexPathModifyOpSimple.angleOffset,
                    modelDesigner.vertexPathModifyOpSimple.UsingSplineTangentSpaceMatrix,
                    modelDesigner.vertexPathModifyOpSimple.alignToX,
                    modelDesigner.vertexPathModifyOpSimple.alignToY,
                    modelDesigner.vertexPathModifyOpSimple.alignToZ,
                    modelDesigner.vertexPathModifyOpSimple.AutoAlignStartPos,
                    modelDesigner.vertexPathModifyOpSimple.AutoOrient,
                    modelDesigner.vertexPathModifyOpSimple.numTwist,
                    modelDesigner.vertexPathModifyOpSimple.ScaleLockedY,
                    modelDesigner.vertexPathModifyOpSimple.ScaleLockedZ,
                    modelDesigner.vertexPathModifyOpSimple.ScaleY_YZPlane,
                    modelDesigner.vertexPathModifyOpSimple.ScaleZ_YZPlane,
                    sections
                    );

                ArrayList chs = new ArrayList();
                foreach (CharacterHolder ch in this.workOnCharacters)
                {
                    if (!ch.disposed) chs.Add(ch);
                }
                foreach (CharacterHolder ch in chs)
                {
                    ch.changeFlags.transformed = true;
                }

                foreach (ComponentInfo info in componentInfos)
                {
                    if (info.component.characterHolder != null && !info.component.characterHolder.disposed)
                    {
                        if (modelDesigner.IsSymmetryFlagOn && info.component.symmetryAxis > -1)
                        {
                            if (info.vertsN.Count > info.vertsP.Count)
                            {
                                foreach (Vertex vertex in info.vertsN)
                                {
                                    if (BaseVertex.ContainedInComponent(vertex))
                                    {
                                        Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    }
                                }
                                foreach (Vertex vertex in info.vertsP)
                                {
                                    if (BaseVertex.ContainedInComponent(vertex))
                                    {
                                        Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    }
                                }
                            }
                            else
                            {
                                foreach (Vertex vertex in info.vertsP)
                                {
                                    if (BaseVertex.ContainedInComponent(vertex))
                                    {
                                        Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    }
                                }

                                foreach (Vertex vertex in info.vertsN)
                                {
                                    if (BaseVertex.ContainedInComponent(vertex))
                                    {
                                        Util.UpdateSymmetricalVertexPosition(vertex, vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                    }
                                }
                            }
                        }

                        // The record's own list is used unless a detached vertex is found. A
                        // filtered copy then takes its place, and the record itself is left
                        // unchanged.
                        ArrayList vertices = info.vertices2;
                        bool hasDetachedVertex = false;
                        foreach (Vertex vertex in vertices)
                        {
                            if (!BaseVertex.ContainedInComponent(vertex))
                            {
                                hasDetachedVertex = true;
                                break;
                            }
                        }
                        if (hasDetachedVertex)
                        {
                            ArrayList attachedVertices = new ArrayList();
                            foreach (Vertex vertex in vertices)
                            {
                                if (BaseVertex.ContainedInComponent(vertex))
                                {
                                    attachedVertices.Add(vertex);
                                }
                            }
                            vertices = attachedVertices;
                        }

                        if (info.component.subdivisionComponent != null)
                        {
                            Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(info.component, vertices, modelDesigner.IsSymmetryFlagOn);
                        }
                        else
                        {
                            info.component.changeFlags.transformed = true;

                            info.component.UpdateMeshVerticesPositions(vertices);
                            info.component.UpdateNormals(vertices);
                            ((MeshContainerDerived)info.component.frame.MeshContainer).UpdateOnDesignMode(info.component.frame, false);
                        }
                        if (info.component.normalsModifiedBeforeOperation)
                        {
                            foreach (Vertex vertex in vertices)
                            {
                                if (vertex.vertexSmoothGroupInfoRecord != null)
                                {
                                    BaseVertex.SetSurroundingVerticesNormalModifyFlags(vertex);
                                }
                            }
                            BaseComponent.ApplyVertexSmoothGroupInfoRecord(info.component, false);
                        }
                    }
                }

                foreach (CharacterHolder ch in chs)
                {
                    ch.ComputeProfileData();
                }

                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// Returns null when the curve is disposed or no record survives. The sections array is
            /// shared with the original, while each record is copied through ComponentInfo.Copy.
            /// </summary>
            public DeformUnit Copy()
            {
                if (chPath.disposed)
                {
                    return null;
                }
                DeformUnit ret = new DeformUnit(modelDesigner);
                ret.chPath = this.chPath;
                ret.sections = this.sections;
                ret.componentInfos = new ArrayList();
                foreach (ComponentInfo info in this.componentInfos)
                {
                    ComponentInfo info2 = info.Copy();
                    if (info2 != null) ret.componentInfos.Add(info2);
                }
                if (ret.componentInfos.Count == 0) return null;
                ret.Refresh();
                return ret;
            }
        }

        /// <summary>
        /// One sample of a curve. It holds the position, the direction used to turn the frame, and
        /// an optional reference matrix that replaces the walked frame when present.
        /// </summary>
        private class StackPoint
        {
            public Vector3 vPos;
            public Vector3 vDir;
            public Vector3 vTangentDT;
            public float posInCurve;
            public ReferenceMatrix refMat;
        }

        /// <summary>
        /// One frame along the axis, with the vertices bound to it grouped by component. matrix is
        /// the frame at build time, and only section 0 keeps it after binding. refMatrix exists
        /// only during binding on a curved axis. isEmpty stays true until a vertex is added.
        /// </summary>
        public class Section
        {
            public ReferenceMatrix matrix;
            public ReferenceMatrix refMatrix;
            private ArrayList componentUnits;

            public bool isEmpty
            {
                get { return componentUnits == null; }
            }
            public Section()
            {
            }

            public Section(Matrix matrix)
            {
                this.matrix = new ReferenceMatrix(matrix);
            }

            /// <summary>
            /// Finds this component's unit by reference, with a linear search, or creates it. It
            /// then stores the vertex with its precomputed world position, offset and weight.
            /// </summary>
            public void AddVertex(Component component, Vertex vertex, Vector3 worldPos, Vector3 pos, float weight)
            {
                if (componentUnits == null)
                {
                    componentUnits = new ArrayList();
                }
                ComponentUnit unit = null;
                foreach (ComponentUnit cu in componentUnits)
                {
                    if (cu.component == component)
                    {
                        unit = cu;
                        break;
                    }
                }
                if (unit == null)
                {
                    unit = new ComponentUnit(component);
                    componentUnits.Add(unit);
                }
                unit.AddVertex(vertex, worldPos, pos, weight);
            }

            /// <summary>
            /// This overload computes the offset itself from the vertex's current position. It uses
            /// refMatrix when set and matrix otherwise, so one of the two must be present.
            /// </summary>
            public void AddVertex(Component component, Vertex vertex)
            {
                if (componentUnits == null)
                {
                    componentUnits = new ArrayList();
                }
                ComponentUnit unit = null;
                foreach (ComponentUnit cu in componentUnits)
                {
                    if (cu.component == component)
                    {
                        unit = cu;
                        break;
                    }
                }
                if (unit == null)
                {
                    unit = new ComponentUnit(component);
                    componentUnits.Add(unit);
                }
                unit.AddVertex(vertex, component.frame.CombinedTransformationMatrix * Matrix.Invert(this.refMatrix != null ? this.refMatrix.matrix : this.matrix.matrix));
            }

            /// <summary>
            /// Moves every bound vertex of the section. A section without vertices does nothing.
            /// </summary>
            public void Transform(Matrix targetMatrix, Matrix mediaMatrix, bool alignToX, bool alignToY, bool alignToZ)
            {
                if (componentUnits != null)
                {
                    foreach (ComponentUnit cu in componentUnits)
                    {
                        cu.Transform(targetMatrix, mediaMatrix, alignToX, alignToY, alignToZ);
                    }
                }
            }

            private class ComponentUnit
            {
                public Component component;
                private ArrayList vertexHolders = new ArrayList();

                public ComponentUnit(Component component)
                {
                    this.component = component;
                }

                public void AddVertex(Vertex vertex, Vector3 worldPos, Vector3 pos, float weight)
                {
                    vertexHolders.Add(new VertexHolder(vertex, worldPos, pos, weight));
                }

                public void AddVertex(Vertex vertex, Matrix matrix)
                {
                    vertexHolders.Add(new VertexHolder(vertex, matrix));
                }

                /// <summary>
                /// Places one component's vertices. The section frame and media matrix are
                /// combined, and if an alignment option is set the combined matrix is turned so the
                /// chosen local axis points along the matching world axis. Each offset is then
                /// mapped through it, blended with the original world position by weight and mapped
                /// back into component space. Components whose character is gone, or that have left
                /// it, are skipped.
                /// </summary>
                public void Transform(Matrix targetMatrix, Matrix mediaMatrix, bool alignToX, bool alignToY, bool alignToZ)
                {
                    if (component.characterHolder == null || component.characterHolder.disposed)
                    {
                        return;
                    }
                    if (!component.ContainsInCharacterHolder)
                    {
                        return;
                    }

                    Matrix matrix = mediaMatrix * targetMatrix;

                    // Only the first set option among X, Y and Z is used. If the axis is already
                    // parallel, the cross product is zero and the angle is left at 0.
                    if (alignToX || alignToY || alignToZ)
                    {
                        Vector3 f_x = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(1, 0, 0), matrix));
                        Vector3 f_y = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0, 1, 0), matrix));
                        Vector3 f_z = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(0, 0, 1), matrix));

                        Vector3 axis = new Vector3(1, 0, 0);
                        float angle = 0;

                        if (alignToX)
                        {
                            axis = My3DUtil.NormalizeVector3(Vector3.Cross(f_x, new Vector3(1, 0, 0)));
                            if (axis != Vector3.Zero)
                            {
                                angle = My3DUtil.GetAngleBetweenTwoVectors(f_x, new Vector3(1, 0, 0));
                            }
                        }
                        else if (alignToY)
                        {
                            axis = My3DUtil.NormalizeVector3(Vector3.Cross(f_y, new Vector3(0, 1, 0)));
                            if (axis != Vector3.Zero)
                            {
                                angle = My3DUtil.GetAngleBetweenTwoVectors(f_y, new Vector3(0, 1, 0));
                            }
                        }
                        else if (alignToZ)
                        {
                            axis = My3DUtil.NormalizeVector3(Vector3.Cross(f_z, new Vector3(0, 0, 1)));
                            if (axis != Vector3.Zero)
                            {
                                angle = My3DUtil.GetAngleBetweenTwoVectors(f_z, new Vector3(0, 0, 1));
                            }
                        }
                        axis = Vector3.TransformNormal(axis, Matrix.Invert(matrix));
                        matrix = Matrix.RotationAxis(axis, angle) * matrix;
                    }

                    Matrix invSourceMatrix = Matrix.Invert(component.frame.CombinedTransformationMatrix);

                    foreach (VertexHolder vertexHolder in vertexHolders)
                    {
                        if (BaseVertex.ContainedInComponent(vertexHolder.vertex))
                        {
                            // The vertex is blended by weight between its deformed and its
                            // original world position. Example: weight 0.25 lands a quarter of the
                            // way from the original toward the deformed position.
                            Vector3 pos0 = Vector3.TransformCoordinate(vertexHolder.position, matrix);

                            Vector3 pos = vertexHolder.weight * pos0 + (1 - vertexHolder.weight) * vertexHolder.worldPosition;
                            pos = Vector3.TransformCoordinate(pos, invSourceMatrix);

                            // A non-finite coordinate becomes 0 and an oversized one is clamped to
                            // ±Util.maxPosValue. This keeps a degenerate frame from writing
                            // unusable values into the mesh.
                            if (float.IsInfinity(pos.X) || float.IsNaN(pos.X)) pos.X = 0;
                            if (float.IsInfinity(pos.Y) || float.IsNaN(pos.Y)) pos.Y = 0;
                            if (float.IsInfinity(pos.Z) || float.IsNaN(pos.Z)) pos.Z = 0;

                            if (Math.Abs(pos.X) > Util.maxPosValue)
                            {
                                pos.X = Math.Sign(pos.X) * Util.maxPosValue;
                            }
                            if (Math.Abs(pos.Y) > Util.maxPosValue)
                            {
                                pos.Y = Math.Sign(pos.Y) * Util.maxPosValue;
                            }
                            if (Math.Abs(pos.Z) > Util.maxPosValue)
                            {
                                pos.Z = Math.Sign(pos.Z) * Util.maxPosValue;
                            }

                            // The position is written into the vertex's own component, which is
                            // where the restore code reads from.
                            vertexHolder.vertex.component.ar_VertexGeometryInfos[vertexHolder.vertex.vertexIndexInArray].vPos_XXX = pos;
                        }
                    }
                }

                /// <summary>
                /// Holds one bound vertex: its offset in the section frame, its original world
                /// position and its weight.
                /// </summary>
                private class VertexHolder
                {
                    public Vertex vertex;
                    public float weight;
                    public Vector3 position;
                    public Vector3 worldPosition;

                    public VertexHolder(Vertex vertex, Vector3 worldPos, Vector3 pos, float weight)
                    {
                        this.vertex = vertex;
                        this.weight = weight;
                        this.position = pos;
                        this.worldPosition = worldPos;
                    }

                    /// <summary>
                    /// Weight and positions are read from the vertex at construction, so a later
                    /// change of weight does not affect this holder.
                    /// </summary>
                    public VertexHolder(Vertex vertex, Matrix matrix)
                    {
                        this.vertex = vertex;
                        this.weight = GetVertexWeight(vertex);
                        this.position = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, matrix);
                        this.worldPosition = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, this.vertex.component.frame.CombinedTransformationMatrix);
                    }            
                }
            }
        }

        /// <summary>
        /// Holds the binding for one component. The arrays are parallel to vertices. vertices2 adds
        /// symmetric partners that are not already bound. After CreateRestoreInfo,
        /// vertexPositonsOriginal is parallel to vertices2. The name fields and vertexIndices are
        /// cleared by AddDeformUnits.
        /// </summary>
        public class ComponentInfo
        {
            public Component component;
            public string characterName;
            public string componentName;
            public int[] vertexIndices;
            public ArrayList normalsOriginal;
            public ArrayList vertexNormalsCustomizedFlags;
            public bool normalsModified;
            public ArrayList vertices = new ArrayList();
            public ArrayList vertices2 = new ArrayList();
            public ArrayList vertexPositonsOriginal = new ArrayList();
            /// <summary>
            /// vertsP and vertsN hold the bound vertices on the positive and negative side. Centre
            /// vertices and vertices without symmetry go in neither.
            /// </summary>
            public ArrayList vertsP = new ArrayList(); // symmetry stuff
            public ArrayList vertsN = new ArrayList(); // symmetry stuff
            public Vector3[] arWorldPosition;
            public Vector3[] arOffsetPosition;
            public float[] arWeight;
            public int[] arSectionIndex;

            public ComponentInfo()
            {
            }

            /// <summary>
            /// Copies the ArrayLists into arrays. All four lists must match the vertex list in
            /// length and order.
            /// </summary>
            public ComponentInfo(Component component, ArrayList vertices, ArrayList arWorldPosition, ArrayList arOffsetPosition, ArrayList arWeight, ArrayList arSectionIndex)
            {
                this.component = component;
                this.arWorldPosition = new Vector3[arWorldPosition.Count];
                for (int i = 0; i < this.arWorldPosition.Length; i++)
                {
                    this.arWorldPosition[i] = (Vector3)arWorldPosition[i];
                }
                this.arOffsetPosition = new Vector3[arOffsetPosition.Count];
                for (int i = 0; i < this.arOffsetPosition.Length; i++)
                {
                    this.arOffsetPosition[i] = (Vector3)arOffsetPosition[i];
                }
                this.arWeight = new float[arWeight.Count];
                for (int i = 0; i < this.arWeight.Length; i++)
                {
                    this.arWeight[i] = (float)arWeight[i];
                }
                this.arSectionIndex = new int[arSectionIndex.Count];
                for (int i = 0; i < this.arSectionIndex.Length; i++)
                {
                    this.arSectionIndex[i] = (int)arSectionIndex[i];
                }
                foreach (Vertex vertex in vertices)
                {
                    this.vertices.Add(vertex);
                }
                Initialize();
            }

            /// <summary>
            /// Fills vertices2 and the symmetry lists. Each call appends, so it expects a record
            /// whose vertices2 is still empty. Example: with bound vertices {a, b}, where b is a's
            /// partner, vertices2 stays {a, b}. If a's partner c is unbound, c is added and becomes
            /// {a, b, c}.
            /// </summary>
            public void Initialize()
            {
                foreach (Vertex v in vertices)
                {
                    this.vertices2.Add(v);
                }

                //symmetry stuff
                foreach (Vertex v in vertices)
                {
                    if (component.symmetryAxis > -1)
                    {
                        if (!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
                        {
                            if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
                            {
                                vertsP.Add(v);
                            }
                            else
                            {
                                vertsN.Add(v);
                            }
                        }

                        // symmetrical vertex
                        BaseVertex sv = BaseVertex.GetSymmetricalVertex(v);
                        // Partner positions are added here. CreateRestoreInfo rebuilds the whole
                        // list for vertices2 when called.
                        if (sv != null && !vertices.Contains(sv))
                        {
                            vertices2.Add(sv);
                            vertexPositonsOriginal.Add(sv.component.ar_VertexGeometryInfos[sv.vertexIndexInArray].vPos_XXX);
                        }
                    }
                }
            }

            /// <summary>
            /// Returns a copy holding only the vertices still in their component, with the arrays
            /// compacted to match. Example: if the second of three vertices is detached, entries 0
            /// and 2 become 0 and 1. vertices2 and the saved originals are not copied, and
            /// Initialize rebuilds vertices2. It returns null when the component or every vertex is
            /// gone.
            /// </summary>
            public ComponentInfo Copy()
            {
                if (component.characterHolder == null || component.characterHolder.disposed)
                {
                    return null;
                }
                if (!component.ContainsInCharacterHolder)
                {
                    return null;
                }
                ComponentInfo ret = new ComponentInfo();
                ret.component = this.component;
                ret.vertices = new ArrayList();
                bool[] oks = new bool[vertices.Count];
                for (int i = 0; i < vertices.Count; i++)
                {
                    Vertex v = (Vertex)(vertices[i]);
                    oks[i] = BaseVertex.ContainedInComponent(v);
                    if (oks[i]) ret.vertices.Add(v);
                }
                if (ret.vertices.Count == 0) return null;
                ret.arWorldPosition = new Vector3[ret.vertices.Count];
                ret.arOffsetPosition = new Vector3[ret.vertices.Count];
                ret.arWeight = new float[ret.vertices.Count];
                ret.arSectionIndex = new int[ret.vertices.Count];
                int index = 0;
                for (int i = 0; i < vertices.Count; i++)
                {
                    if (oks[i])
                    {
                        ret.arWorldPosition[index] = arWorldPosition[i];
                        ret.arOffsetPosition[index] = arOffsetPosition[i];
                        ret.arWeight[index] = arWeight[i];
                        ret.arSectionIndex[index] = arSectionIndex[i];
                        index++;
                    }
                }
                return ret;
            }

            /// <summary>
            /// Captures the current state as the originals: positions for every entry of vertices2,
            /// the component's normals (which may be null), and the custom-normal flag of every
            /// vertex in the component. It must run before the first deform moves anything.
            /// </summary>
            public void CreateRestoreInfo()
            {
                vertexPositonsOriginal = new ArrayList();
                foreach (Vertex v in vertices2)
                {
                    vertexPositonsOriginal.Add(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                }
                normalsOriginal = component.RetrieveNormals();
                normalsModified = component.normalsModified;
                if (normalsOriginal != null)
                {
                    vertexNormalsCustomizedFlags = new ArrayList();
                    foreach (Vertex v in component.ar_Vertexs)
                    {
                        vertexNormalsCustomizedFlags.Add(v.normalCustomized);
                    }
                }
            }

            /// <summary>
            /// Adds each vertex to the section at its recorded index. Sections do not check for
            /// vertices they already hold, so each call adds them again.
            /// </summary>
            public void TransferDataToSection(Section[] sections)
            {
                for (int i = 0; i < vertices.Count; i++)
                {
                    Vertex v = (Vertex)vertices[i];
                    sections[arSectionIndex[i]].AddVertex(component, v, arWorldPosition[i], arOffsetPosition[i], arWeight[i]);
                }
            }
        }
    }
}
