/*
 * Adds a band of new polygons between two open borders (holes) of meshes, either from two mouse
 * clicks or from the public Bridge call. The first click stores a border in bridgingBorder with a
 * hint vertex. The second creates a BridgingInfo and runs DoBridge, which passes through Bridge,
 * BridgeSameMesh or BridgeAcrossMeshes, and BuildBridge to an equal- or different-edge-count
 * builder. The result stays under the undo manager's second temporary key: settings changes set
 * updateInWait, and Update recovers that key and rebuilds from the stored edge. AcceptResult
 * confirms the key and CancelResult recovers it; a flat mode fills the gap from projected
 * outlines.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Interactive state moves through three stages. In the first, nothing is picked. In the
    /// second, bridgingBorder and hintVertex are set after the first border click while
    /// bridgingInfo stays null. In the third, a built but unconfirmed bridge exists and
    /// bridgingInfo is non-null. Many handlers branch on the current stage, and ClearInnerInfo
    /// wipes the pick state only in the first two stages.
    /// </summary>
    public class BorderBridgeOp : BaseModelingOperation
    {
        /// <summary>
        /// Backing flag for isInExitMode; while it is true, Exit leaves the pending bridge
        /// unaccepted so the bridge survives a switch to curve editing.
        /// </summary>
        bool isInExitModeInternal;

        /// <summary>
        /// Settings captured for one bridge attempt. A new instance is made for each attempt and
        /// set back to null when the bridge is accepted, cancelled or fails to rebuild.
        /// </summary>
        class BridgingInfo
        {
            /// <summary>
            /// Edge of the second picked border; UpdateBridge passes it back to DoBridge each time
            /// the bridge is rebuilt.
            /// </summary>
            public Edge bridgeSourceEdge = null;
            public bool ReverseOrderUsed = false;
            /// <summary>
            /// Vertex-hint setting at creation. While a bridge is pending, the UseVertexHint
            /// property returns this value instead of the control's, so rebuilds keep the start
            /// vertices chosen at that time.
            /// </summary>
            public bool UseVertexHintUsed = false;
            /// <summary>
            /// Rotation applied to border B's order in BuildBridge. The up and down buttons change
            /// it by one, and negative values wrap around, so -1 on a 4-vertex border starts B at
            /// index 3.
            /// </summary>
            public int connectOrderOffset = 0;
            /// <summary>
            /// Path curve that BuildBridge generated for a curved bridge when no curve was chosen.
            /// CancelResult removes it from the scene, and the path reset button reselects it.
            /// </summary>
            public CharacterHolder createdPathCurve = null;
        }

        /// <summary>
        /// Setting this to false also releases ChSplineModify, which clears the spline-modify flag
        /// on the mesh that was handed over for curve editing.
        /// </summary>
        bool isInExitMode
        {
            get { return isInExitModeInternal; }
            set
            {
                isInExitModeInternal = value;
                if (value == false)
                {
                    ChSplineModify = null;
                }
            }
        }

        BridgingInfo bridgingInfoInternal = null;
        /// <summary>
        /// Non-null exactly while a bridge is built but not yet accepted or cancelled;
        /// OperationHanging reports this.
        /// </summary>
        BridgingInfo bridgingInfo
        {
            get { return bridgingInfoInternal; }
            set
            {
                bridgingInfoInternal = value;
            }
        }

        /// <summary>
        /// Border picked first (border A). It stays set after a successful interactive build so
        /// UpdateBridge can rebuild against it; accepting, cancelling or ClearInnerInfo with no
        /// bridge pending resets it.
        /// </summary>
        Border bridgingBorder;
        /// <summary>
        /// Vertex of the first border used as its start when the vertex hint option is on; it is
        /// also the origin of the rubber-band line drawn in Render.
        /// </summary>
        Vertex hintVertex;
        /// <summary>
        /// Border that contains the second picked edge (border B); filled in by BridgeSameMesh or
        /// by the public Bridge.
        /// </summary>
        Border borderUnderCursor;
        /// <summary>
        /// Endpoint of the last clicked open edge that is nearer to the cursor on screen. It
        /// becomes hintVertex on the first click and B's start vertex when the vertex hint option
        /// is on.
        /// </summary>
        Vertex vertexUnderCursor;
        /// <summary>
        /// Last cursor position, updated on hover and on picking clicks; it is the free end of the
        /// line drawn in Render.
        /// </summary>
        int mouseX;
        int mouseY;

        /// <summary>
        /// Read from the control on every call, so it is not frozen for a pending bridge the way
        /// UseVertexHint is.
        /// </summary>
        bool ReverseOrder
        {
            get { return modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.ReverseOrder; }
        }

        bool UseVertexHint
        {
            get
            {
                if (bridgingInfo != null)
                {
                    return bridgingInfo.UseVertexHintUsed;
                }
                else
                {
                    return modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.UseVertexHint;
                }
            }
        }

        /// <summary>
        /// Segment count typed in the control; BuildBridge may replace it with the line count of a
        /// line-list path curve.
        /// </summary>
        int Segments
        {
            get { return modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.Segments; }
        }

        /// <summary>
        /// Chooses the flat-bridging branch in Render, OnMouseMove and OnMouseDown; when false, the
        /// ring-bridge path is used.
        /// </summary>
        bool IsFlatBridging = false;

        bool CurvedStyle
        {
            get { return modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.CurvedStyle; }
        }

        float TwistA
        {
            get { return modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.TwistA; }
        }

        float TwistB
        {
            get { return modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.TwistB; }
        }

        bool UsingSplineTangentSpaceMatrix
        {
            get { return modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.UsingSplineTangentSpaceMatrix; }
        }

        bool ScaleAtLineListCorners
        {
            get { return modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.ScaleAtLineListCorners; }
        }

        /// <summary>
        /// True while a bridge is built and waiting for accept or cancel.
        /// </summary>
        public override bool OperationHanging
        {
            get { return bridgingInfo != null; }
        }

        public override bool VertexShouldPresented
        {
            get { return false; }
        }

        CharacterHolder chSplineModify = null;
        /// <summary>
        /// Setting a holder marks it as being in spline-modify mode, and setting null clears that
        /// flag on the previous holder. Either change notifies the scene explorer and flags a
        /// selection change.
        /// </summary>
        CharacterHolder ChSplineModify
        {
            get { return chSplineModify; }
            set
            {
                if (value != null)
                {
                    value.isInSplineModifyMode = true;
                    modelDesigner.sceneExplorerControl.OnCharacterVisibleChanged();
                    modelDesigner.changeFlags.selectionChanged = true;
                }
                else if (chSplineModify != null)
                {
                    chSplineModify.isInSplineModifyMode = false;
                    modelDesigner.sceneExplorerControl.OnCharacterVisibleChanged();
                    modelDesigner.changeFlags.selectionChanged = true;
                }
                chSplineModify = value;
            }
        }

        /// <summary>
        /// Binds the operation to the bridge check box and its settings control, sets base flags
        /// for item selection and highlighting, and subscribes to the buttons, combo boxes and
        /// check boxes of that control.
        /// </summary>
        public BorderBridgeOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.edgeModControl.cbxBridge, modelDesigner.mainForm.edgeModControl.borderBridgeCtrl)
        {
            this.helpKeyString = "Topics\\Modeling\\Edge Section\\Bridge Holes .htm";

            this.gbxSettings = this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.gbxMain;

            this.itemSelectionOpLocked = true;

            this.vertexShouldPresented = true;

            this.vertexHilightBlocked = true;

            this.polygonHilightBlocked = true;

            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxCancel.Click += new EventHandler(this.cbxCancel_Click);

            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxE.Click += new EventHandler(this.cbxE_Click);

            // The connect-order buttons shift the pairing between the two borders; see
            // connectOrderOffset.
            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxConnectOrderUpClick += new BorderBridgeCtrl.CbxClick(this.cbxConnectOrderUp_Click);

            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxConnectOrderDownClick += new BorderBridgeCtrl.CbxClick(this.cbxConnectOrderDown_Click);

            // Any value change reported by the control asks for a deferred rebuild through
            // OnInputValueChanged.
            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.onInputValueChanged += new BorderBridgeCtrl.OnInputValueChanged(this.OnInputValueChanged);

            cmbxPathCurve = this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cmbxPathCurve;
            cmbxScaleCurve = this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cmbxScaleCurve;
            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cmbxPathCurve.SelectedIndexChanged += new EventHandler(this.cmbxPathCurve_SelectedIndexChanged);
            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.btnResetPathCurve.Click += new EventHandler(this.btnResetPathCurve_Click);

            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cmbxScaleCurve.SelectedIndexChanged += new EventHandler(this.cmbxScaleCurve_SelectedIndexChanged);
            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.btnResetScaleLookupCurve.Click += new EventHandler(this.btnResetScaleLookupCurve_Click);

            // Both edit check boxes share one handler, which tells them apart by sender.
            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditScale.CheckedChanged += new EventHandler(this.cbxEditCurve_CheckedChanged);
            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditPath.CheckedChanged += new EventHandler(this.cbxEditCurve_CheckedChanged);
        }

        /// <summary>
        /// Increments the pairing offset of a pending bridge and asks for a rebuild; does nothing
        /// before a bridge exists.
        /// </summary>
        void cbxConnectOrderDown_Click(object sender, EventArgs e)
        {
            if (this.bridgingInfo != null)
            {
                this.bridgingInfo.connectOrderOffset++;
                OnInputValueChanged();
            }
        }

        /// <summary>
        /// Mirror of the down button: decrements the offset, which can go negative and is wrapped
        /// in BuildBridge.
        /// </summary>
        void cbxConnectOrderUp_Click(object sender, EventArgs e)
        {
            if (this.bridgingInfo != null)
            {
                this.bridgingInfo.connectOrderOffset--;
                OnInputValueChanged();
            }
        }

        /// <summary>
        /// Hands the path curve over for editing while a bridge is pending. It marks the hinted
        /// mesh for spline-modify mode, makes the curve current, switches to vertex mode and drops
        /// this operation. Without a pending bridge or a chosen path curve, nothing happens.
        /// </summary>
        void cbxE_Click(object sender, EventArgs e)
        {
            CharacterHolder lookupPathCurveCharacter = GetCurveCharacter(this.cmbxPathCurve);

            if (this.bridgingInfo != null && lookupPathCurveCharacter != null)
            {
                // Set before the operation is dropped so that Exit, seeing it, does not accept the
                // bridge. The temporary key then waits for FinalizeModifier or CancelModifier.
                isInExitMode = true;

                if (hintVertex != null)
                {
                    this.ChSplineModify = (CharacterHolder)hintVertex.component.characterHolder;
                }

                modelDesigner.CharacterCurrent = lookupPathCurveCharacter;

                this.modelDesigner.CurrentObjectMode = ModelDesigner.ObjectMode.vertex;

                this.modelDesigner.CurrentOperation = null;

                graphicWindow.UpdateAllViews();

                modelDesigner.changeFlags.selectionChanged = true;
            }
        }

        void cbxCancel_Click(object sender, EventArgs e)
        {
            CancelResult();
        }

        ComboBox cmbxPathCurve;
        ComboBox cmbxScaleCurve;
        /// <summary>
        /// Names last chosen in the two lists; SetLookupCurveContents restores them after the lists
        /// are refilled.
        /// </summary>
        string pathCurveNameSave;
        string scaleCurveNameSave;

        /// <summary>
        /// Stores the selected names only while the operation is active and an item is selected. An
        /// empty list or no selection keeps the previously saved name.
        /// </summary>
        void SaveCurveNames()
        {
            if (active)
            {
                if (this.cmbxPathCurve.Items.Count > 0 && this.cmbxPathCurve.SelectedIndex > -1)
                {
                    pathCurveNameSave = (string)this.cmbxPathCurve.Items[this.cmbxPathCurve.SelectedIndex];
                }

                if (this.cmbxScaleCurve.Items.Count > 0 && this.cmbxScaleCurve.SelectedIndex > -1)
                {
                    scaleCurveNameSave = (string)this.cmbxScaleCurve.Items[this.cmbxScaleCurve.SelectedIndex];
                }
            }
        }

        /// <summary>
        /// Refills both curve lists from the scene and reselects the saved names. Pass true to save
        /// the current selection first; Begin passes false so the names saved at the last Exit
        /// survive.
        /// </summary>
        void SetLookupCurveContents(bool saveCurveNamesFirst)
        {
            if (saveCurveNamesFirst)
            {
                SaveCurveNames();
            }

            // The text is cleared along with the items, so a stale value does not linger when no
            // saved name matches.
            this.cmbxPathCurve.Text = string.Empty;
            this.cmbxScaleCurve.Text = string.Empty;
            this.cmbxPathCurve.Items.Clear();
            this.cmbxScaleCurve.Items.Clear();

            ArrayList arPathCurveNames = new ArrayList();
            ArrayList arScaleCurveNames = new ArrayList();
            foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
            {
                // A curve is listed only if it is not a mesh, has no break points, is not hidden,
                // and its first curve is open with at least two points. Both lists receive the
                // same names.
                if (!ch.isMeshObject && !ch.HasCurveBreakPoints && !ch.hidden_XXX)
                {
                    CurveCharacter ccTarget = (CurveCharacter)ch.CharacterObject;
                    Curve curveTarget = (Curve)ccTarget.curves[0];
                    if (!curveTarget.isEnclosed)
                    {
                        if (curveTarget.points.Count > 1)
                        {
                            arPathCurveNames.Add(ch.name);
                            arScaleCurveNames.Add(ch.name);
                        }
                    }
                }
            }

            // Names are sorted, so the combo boxes index sorted names rather than scene order.
            if (arPathCurveNames.Count > 0)
            {
                if (arPathCurveNames.Count > 1)
                {
                    arPathCurveNames.Sort();
                }
                foreach (string name in arPathCurveNames)
                {
                    this.cmbxPathCurve.Items.Add(name);
                }
            }

            if (arScaleCurveNames.Count > 0)
            {
                if (arScaleCurveNames.Count > 1)
                {
                    arScaleCurveNames.Sort();
                }
                foreach (string name in arScaleCurveNames)
                {
                    this.cmbxScaleCurve.Items.Add(name);
                }
            }
            // Reselects the saved names; when a name no longer exists, the list is left without a
            // selection.
            for (int i = 0; i < this.cmbxPathCurve.Items.Count; i++)
            {
                string name = (string)this.cmbxPathCurve.Items[i];
                if (name == pathCurveNameSave)
                {
                    this.cmbxPathCurve.SelectedIndex = i;
                    break;
                }
            }
            for (int i = 0; i < this.cmbxScaleCurve.Items.Count; i++)
            {
                string name = (string)this.cmbxScaleCurve.Items[i];
                if (name == scaleCurveNameSave)
                {
                    this.cmbxScaleCurve.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Keeps the edit check boxes consistent with the lists. A checked box whose list has no
        /// curve is unchecked, and an unchecked box whose curve is already the current character is
        /// checked. Both boxes are handled the same way.
        /// </summary>
        void UpdateCurveEditButtonStates()
        {
            // Skipped while cbxEditCurve_CheckedChanged is changing the current character, so the
            // boxes are not toggled back in the middle of that change.
            if (changingCharacterSelection)
            {
                return;
            }
            ComboBox cmbx;
            CheckBox chbx;
            CharacterHolder chLookup;

            cmbx = cmbxScaleCurve;
            chbx = this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditScale;
            chLookup = GetCurveCharacter(cmbx);
            if (chbx.Checked)
            {
                if (chLookup == null)
                {
                    chbx.Checked = false;
                }
            }
            else
            {
                if (chLookup == modelDesigner.characterCurrent)
                {
                    chbx.Checked = true;
                }
            }

            cmbx = cmbxPathCurve;
            chbx = this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditPath;
            chLookup = GetCurveCharacter(cmbx);
            if (chbx.Checked)
            {
                if (chLookup == null)
                {
                    chbx.Checked = false;
                }
            }
            else
            {
                if (chLookup == modelDesigner.characterCurrent)
                {
                    chbx.Checked = true;
                }
            }
        }

        /// <summary>
        /// Maps a list's selected name to the first non-mesh holder with that name, or returns null
        /// when there is no selection or no match. Two curves with the same name resolve to the
        /// first one in scene order.
        /// </summary>
        CharacterHolder GetCurveCharacter(ComboBox cmbx)
        {
            CharacterHolder chLookup = null;
            if (cmbx.SelectedIndex != -1)
            {
                string name = (string)cmbx.Items[cmbx.SelectedIndex];
                foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                {
                    if (!ch.isMeshObject)
                    {
                        if (ch.name == name)
                        {
                            chLookup = ch;
                            break;
                        }
                    }
                }            
            }
            return chLookup;
        }

        /// <summary>
        /// While true, list changes made by code rather than by the user are ignored by the path
        /// list handler.
        /// </summary>
        bool curve_SelectedIndexChangedBlocked = false;
        /// <summary>
        /// Holder of the selected path curve; Exit clears its highlight.
        /// </summary>
        CharacterHolder pathCurveCharacter = null;
        /// <summary>
        /// Updates pathCurveCharacter. Only for changes made while the list has focus does it also
        /// ask for a rebuild and save the names. Programmatic changes made while blocked are
        /// ignored entirely.
        /// </summary>
        void cmbxPathCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Blocked and not user-driven: nothing to do.
            if (curve_SelectedIndexChangedBlocked && !((Control)sender).ContainsFocus)
            { }
            else
            {
                if (this.cmbxPathCurve.SelectedIndex != -1)
                {
                    pathCurveCharacter = null;
                    string name = (string)this.cmbxPathCurve.Items[this.cmbxPathCurve.SelectedIndex];
                    foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                    {
                        if (ch.name == name)
                        {
                            pathCurveCharacter = ch;
                            break;
                        }
                    }
                    if (((Control)sender).ContainsFocus)
                    {
                        OnInputValueChanged();
                        SaveCurveNames();
                    }
                }
            }
        }

        /// <summary>
        /// With a pending bridge that generated its own path curve, this selects that curve again
        /// and rebuilds when it was not already selected. Otherwise it clears the path selection,
        /// forgets the saved name so the next refill does not restore it, and rebuilds.
        /// </summary>
        void btnResetPathCurve_Click(object sender, EventArgs e)
        {
            if (this.bridgingInfo != null && this.bridgingInfo.createdPathCurve != null)
            {
                for (int i = 0; i < cmbxPathCurve.Items.Count; i++)
                {
                    if ((string)cmbxPathCurve.Items[i] == this.bridgingInfo.createdPathCurve.name)
                    {
                        if (this.cmbxPathCurve.SelectedIndex != i)
                        {
                            this.cmbxPathCurve.SelectedIndex = i;
                            OnInputValueChanged();
                        }
                        break;
                    }
                }
            }
            else if (curve_SelectedIndexChangedBlocked && !((Control)sender).ContainsFocus)
            {}
            else
            {
                if (this.cmbxPathCurve.SelectedIndex != -1)
                {
                    this.cmbxPathCurve.SelectedIndex = -1;
                    this.cmbxPathCurve.Text = string.Empty;
                    SaveCurveNames();
                    // SaveCurveNames skips a list with no selection, so the old name would
                    // otherwise stay saved and be reselected on the next refill.
                    pathCurveNameSave = null;
                    OnInputValueChanged();
                }
            }
        }

        /// <summary>
        /// Only user changes with focus and a selection trigger a rebuild and a name save;
        /// programmatic changes pass silently.
        /// </summary>
        void cmbxScaleCurve_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((Control)sender).ContainsFocus && this.cmbxScaleCurve.SelectedIndex != -1 && ((Control)sender).ContainsFocus)
            {
                OnInputValueChanged();
                SaveCurveNames();
            }
        }

        /// <summary>
        /// Clears the scale curve choice, forgets its saved name and rebuilds; nothing happens if
        /// no curve is selected.
        /// </summary>
        void btnResetScaleLookupCurve_Click(object sender, EventArgs e)
        {
            if (this.cmbxScaleCurve.SelectedIndex != -1)
            {
                this.cmbxScaleCurve.SelectedIndex = -1;
                this.cmbxScaleCurve.Text = string.Empty;
                SaveCurveNames();
                scaleCurveNameSave = null;
                OnInputValueChanged();
            }
        }

        /// <summary>
        /// Public flag that is true while cbxEditCurve_CheckedChanged runs;
        /// UpdateCurveEditButtonStates returns early while it is set.
        /// </summary>
        public bool changingCharacterSelection = false;
        /// <summary>
        /// Shared handler for both edit boxes. It passes the change to the common sub-operation
        /// handler. Then, for a box checked while active, it makes the chosen curve the current
        /// character and unchecks the other box. With no curve chosen, it unchecks the box again.
        /// The lock and the flag cover the whole sequence.
        /// </summary>
        void cbxEditCurve_CheckedChanged(object sender, EventArgs e)
        {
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
                        if (sender == modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditScale)
                        {
                            cmbx = cmbxScaleCurve;
                        }
                        else if (sender == modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditPath)
                        {
                            cmbx = cmbxPathCurve;
                        }
                        if (cmbx != null)
                        {
                            CharacterHolder chLookup = GetCurveCharacter(cmbx);
                            // Unchecking raises this handler again on the same thread. lock is
                            // re-entrant, and the inner run, seeing the box unchecked, only passes
                            // the change on and clears changingCharacterSelection early.
                            if (chLookup == null)
                            {
                                ((CheckBox)sender).Checked = false;
                            }
                            else
                            {
                                if (this.modelDesigner.CharacterCurrent != chLookup)
                                {
                                    this.modelDesigner.CharacterCurrent = chLookup;
                                }
                                // Makes the two edit boxes mutually exclusive.
                                cbxEditCurve_CheckedChanged((CheckBox)sender);
                            }
                        }
                    }
                }

                changingCharacterSelection = false;
            }
        }

        /// <summary>
        /// Unchecks the other edit box. That raises the shared handler, which for an unchecked box
        /// does nothing beyond the sub-operation call.
        /// </summary>
        void cbxEditCurve_CheckedChanged(CheckBox checkBox)
        {
            if (checkBox == modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditScale)
            {
                modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditPath.Checked = false;
            }
            else if (checkBox == modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditPath)
            {
                modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditScale.Checked = false;
            }

        }

        /// <summary>
        /// Confirms a bridge that was left pending while its path curve was being edited.
        /// </summary>
        public void FinalizeModifier()
        {
            AcceptResult();
        }

        /// <summary>
        /// Reports whether the bridge is waiting for curve editing to finish.
        /// </summary>
        public bool IsInSplineModifyMode
        {
            get { return this.isInExitMode; }
        }

        /// <summary>
        /// Clears exit mode first so the spline-modify mesh is released, then undoes the pending
        /// bridge.
        /// </summary>
        public void CancelModifier()
        {
            isInExitMode = false;
            CancelResult();
        }

        /// <summary>
        /// Resets the control and forgets every pick without touching the undo keys; a pending
        /// temporary key is neither confirmed nor recovered here.
        /// </summary>
        public void ClearSetupInfo()
        {
            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditPath.Checked = false;
            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.cbxEditScale.Checked = false;
            this.cmbxPathCurve.Items.Clear();
            this.cmbxScaleCurve.Items.Clear();
            bridgingInfo = null;
            isInExitMode = false;
            this.ClearInnerInfo();
        }

        /// <summary>
        /// Prepares the tool: clamps the segment count, fills the curve lists without triggering
        /// rebuilds, and leaves exit mode before the base class starts.
        /// </summary>
        public override void Begin()
        {
            // The segment count is capped at 100 when the tool starts; for example, a stored 250
            // becomes 100, while 12 stays 12.
            this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.nudCtrlPairSegs.SetValue(Math.Min(100f, this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.nudCtrlPairSegs.GetValue()));

            // Blocks the path list handler while the lists are refilled by code.
            curve_SelectedIndexChangedBlocked = true;
            SetLookupCurveContents(false);
            curve_SelectedIndexChangedBlocked = false;

            isInExitMode = false;

            base.Begin();
        }

        /// <summary>
        /// Saves the list names, removes curve highlights left by hovering or selection, and
        /// accepts a pending bridge unless the tool is exiting into curve editing.
        /// </summary>
        public override void Exit()
        {
            SaveCurveNames();

            this.changingCharacterSelection = false;

            if (pathCurveCharacter != null)
            {
                CurveCharacter.SetCurveHighlightStatus((CurveCharacter)pathCurveCharacter.CharacterObject, 0, false);
            }
            if (underCurveCharacter != null)
            {
                CurveCharacter.SetCurveHighlightStatus((CurveCharacter)underCurveCharacter.CharacterObject, 0, false);
            }
            // Unselected curves are unhighlighted as well, so highlights from S or P hovering do
            // not remain.
            foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
            {
                if (!ch.Selected && !ch.isMeshObject)
                {
                    CurveCharacter.SetCurveHighlightStatus((CurveCharacter)ch.CharacterObject, 0, false);
                }
            }
            if (underCurveCharacter != null)
            {
                CurveCharacter.SetCurveHighlightStatus((CurveCharacter)underCurveCharacter.CharacterObject, 0, false);
            }

            // In exit mode, the temporary key is left for FinalizeModifier or CancelModifier.
            if (!isInExitMode)
            {
                AcceptResult();
            }

            base.Exit();
        }

        /// <summary>
        /// Undoes a pending bridge by recovering the second temporary key. If the bridge created
        /// its own path curve, that curve is removed from the scene and the lists are refilled.
        /// Pick state and exit mode are reset in every case.
        /// </summary>
        void CancelResult()
        {
            if (this.bridgingInfo != null)
            {
                if (this.modelDesigner.undoRedoManager.HasTemperaryRecord2)
                {
                    // The created curve is held in a local because bridgingInfo is set to null
                    // before the key is recovered.
                    CharacterHolder chDelete = this.bridgingInfo.createdPathCurve;
                    this.bridgingInfo = null;
                    this.modelDesigner.undoRedoManager.RecoverFromTemperaryKey2();
                    if (chDelete != null)
                    {
                        // The curve is removed from the scene list and the view. The lists are
                        // then rebuilt with the change handler blocked, so no rebuild is queued.
                        this.modelDesigner.meshSplineCharacters.Remove(chDelete);
                        this.graphicWindow.RemoveCharacter(chDelete.CharacterObject);
                        this.curve_SelectedIndexChangedBlocked = true;
                        SetLookupCurveContents(true);
                        this.curve_SelectedIndexChangedBlocked = false;
                    }
                }
            }
            // bridgingInfo is null again before ClearInnerInfo runs, so that call also forgets the
            // picked borders and vertices.
            this.bridgingInfo = null;
            isInExitMode = false;
            this.ClearInnerInfo();
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Commits a pending bridge by confirming the second temporary key, then resets the same
        /// state as CancelResult. Without a pending bridge, it only resets the pick state.
        /// </summary>
        void AcceptResult()
        {
            if (this.bridgingInfo != null)
            {
                if (this.modelDesigner.undoRedoManager.HasTemperaryRecord2)
                {
                    this.modelDesigner.undoRedoManager.ConfirmTemperaryKey2();
                }
            }
            this.bridgingInfo = null;
            isInExitMode = false;
            this.ClearInnerInfo();
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Rebuilds the pending bridge when either the chosen path curve or the chosen scale curve
        /// is among the modified curves; null entries are skipped.
        /// </summary>
        public override void OnCurveModified(ArrayList curveCharacters)
        {
            if (curveCharacters != null)
            {
                CharacterHolder chPathCurve = GetCurveCharacter(cmbxPathCurve);
                CharacterHolder chScaleCurve = GetCurveCharacter(cmbxScaleCurve);

                bool needUpdate = false;
                foreach (CharacterHolder ch in curveCharacters)
                {
                    if (ch != null)
                    {
                        if (ch == chPathCurve || ch == chScaleCurve)
                        {
                            needUpdate = true;
                            break;
                        }
                    }
                }

                if (needUpdate)
                {
                    UpdateBridge();
                }
            }
            base.OnCurveModified(curveCharacters);
        }

        /// <summary>
        /// Refills the curve lists, saving the current selections first, then resyncs the edit
        /// check boxes.
        /// </summary>
        public override void OnCharacterChanged()
        {
            SetLookupCurveContents(true);

            UpdateCurveEditButtonStates();

            base.OnCharacterChanged();
        }

        /// <summary>
        /// Draws a rubber-band line in the selected view from the first pick to the cursor. In flat
        /// mode it starts at the source edge's center; otherwise it starts at the hint vertex while
        /// no bridge is pending.
        /// </summary>
        public override void Render()
        {
            if (this.graphicWindow.IsCurrentPresentTargetSelected)
            {
                int targetIndex = this.graphicWindow.SelectedPresentTargetIndex;
                if (IsFlatBridging)
                {
                    if (bridgingBorder != null && bridgingInfo != null)
                    {
                        Vector3 edgeCenter = BaseEdge.GetEdgeCenter(bridgingInfo.bridgeSourceEdge);

                        // The edge center is local to its component, so it goes through the
                        // frame's combined transform to world space before being projected to the
                        // screen.
                        Vector2 v2 = this.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(edgeCenter, bridgingInfo.bridgeSourceEdge.component.frame.CombinedTransformationMatrix));

                        Vector2[] vectors = new Vector2[2];

                        vectors[0] = new Vector2(v2.X, v2.Y);
                        vectors[1] = new Vector2(mouseX, mouseY);

                        // The segment is drawn first as a solid white line, then as a stippled
                        // black line over it.
                        this.graphicWindow.line_WD1.Begin();

                        this.graphicWindow.line_WD1.Draw(vectors, new Color4(System.Drawing.Color.White));

                        this.graphicWindow.line_WD1.End();

                        this.graphicWindow.line_Stipple_WD1.Begin();

                        this.graphicWindow.line_Stipple_WD1.Draw(vectors, new Color4(System.Drawing.Color.Black));

                        this.graphicWindow.line_Stipple_WD1.End();
                    }
                }
                else if (bridgingInfo == null)
                {
                    if (canRenderLine)
                    {
                        if (bridgingBorder != null)
                        {
                            if (hintVertex != null)
                            {
                                Vertex hintVertexUsed = hintVertex;

                                // For a subdivided mesh, the hint vertex is replaced by its
                                // subdivided counterpart, so the line starts at that vertex's
                                // position.
                                if (hintVertexUsed.component.subdivisionComponent != null)
                                {
                                    hintVertexUsed = Vertex.GetSubVertex(hintVertexUsed);
                                }

                                Vector2 v2 = this.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(hintVertexUsed.component.ar_VertexGeometryInfos[hintVertexUsed.vertexIndexInArray].vPos_XXX, hintVertexUsed.component.frame.CombinedTransformationMatrix));

                                Vector2[] vectors = new Vector2[2];

                                vectors[0] = new Vector2(v2.X, v2.Y);
                                vectors[1] = new Vector2(mouseX, mouseY);

                                this.graphicWindow.line_WD1.Begin();

                                this.graphicWindow.line_WD1.Draw(vectors, new Color4(System.Drawing.Color.White));

                                this.graphicWindow.line_WD1.End();

                                this.graphicWindow.line_Stipple_WD1.Begin();

                                this.graphicWindow.line_Stipple_WD1.Draw(vectors, new Color4(System.Drawing.Color.Black));

                                this.graphicWindow.line_Stipple_WD1.End();
                            }
                        }
                    }
                }
            }

            base.Render();
        }

        /// <summary>
        /// Set by any input change. Update consumes it once, so several changes before the next
        /// update cause a single rebuild.
        /// </summary>
        bool updateInWait = false;
        /// <summary>
        /// Defers the rebuild to Update and requests a redraw of all views.
        /// </summary>
        void OnInputValueChanged()
        {
            this.updateInWait = true;
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Curve currently highlighted under the cursor while S or P is held; OnMouseDown picks it
        /// as the scale or path curve.
        /// </summary>
        CharacterHolder underCurveCharacter = null;
        /// <summary>
        /// On hover only (no button pressed), this records the cursor. Outside flat mode it also
        /// moves the curve highlight: the old highlight is cleared, and while S or P is held, the
        /// first visible curve under the cursor other than the current character is highlighted.
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                this.mouseX = e.X;
                this.mouseY = e.Y;
            }

            if (e.Button == MouseButtons.None && !IsFlatBridging)
            {
                if (this.underCurveCharacter != null)
                {
                    CurveCharacter.SetCurveHighlightStatus((CurveCharacter)this.underCurveCharacter.CharacterObject, 0, false);
                }
                this.underCurveCharacter = null;
                if (this.modelDesigner.mainForm.Key_S_Down || this.modelDesigner.mainForm.Key_P_Down)
                {
                    foreach (CharacterHolder ch in this.modelDesigner.meshSplineCharacters)
                    {
                        if (!ch.isMeshObject)
                        {
                            if (ch != this.modelDesigner.characterCurrent)
                            {
                                CurveCharacter cc = (CurveCharacter)ch.CharacterObject;
                                if (cc.curveVisible)
                                {
                                    float mindist;
                                    if (CurveCharacter.FindMouseOverPosition(cc, 0, new System.Drawing.Point(e.X, e.Y), out mindist))
                                    {
                                        this.underCurveCharacter = ch;
                                        CurveCharacter.SetCurveHighlightStatus(cc, 0, true);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            base.OnMouseMove(sender, e);
        }

        /// <summary>
        /// In flat mode, the first click on an open, unbranched border stores it, and a second
        /// click on another border builds the flat bridge. Otherwise, a left click may first pick
        /// the highlighted curve with S or P held. Then, with no bridge pending, it picks an open
        /// edge to start or complete the ring bridge.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (IsFlatBridging)
            {
                // Picking uses the edge highlighted by the stream line engine rather than the raw
                // mouse position.
                Edge edge = this.modelDesigner.streamLineEngine.HighlightedEdge;

                if (edge != null)
                {
                    // Edges of a subdivided mesh are mapped to their top parent edge, so borders
                    // come from the base mesh.
                    if (edge.component.subdivisionParentComponent != null)
                    {
                        edge = Edge.GetTopSubParentEdge(edge);
                    }

                    // An edge is open when one of its two polygon slots is empty; only such edges
                    // lie on a border.
                    if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
                    {
                        // Clicking the already stored border again is ignored.
                        if (bridgingBorder == null || !bridgingBorder.edges.Contains(edge))
                        {
                            Component c = (Component)edge.component;
                            // Borders are rebuilt on the clicked component; a border with branches
                            // is never used.
                            Util.BuildBorders(c);

                            Border bd = null;
                            if (c.borders != null)
                            {
                                foreach (Border bdr in c.borders)
                                {
                                    if (!bdr.hasBranches)
                                    {
                                        if (bdr.edges.Contains(edge))
                                        {
                                            bd = bdr;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (bd != null)
                            {
                                if (bridgingBorder == null)
                                {
                                    bridgingBorder = bd;
                                    bridgingInfo = new BridgingInfo();
                                    bridgingInfo.ReverseOrderUsed = this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.ReverseOrder;
                                    bridgingInfo.UseVertexHintUsed = this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.UseVertexHint;
                                    bridgingInfo.bridgeSourceEdge = edge;
                                }
                                else
                                {
                                    // Second border: builds the flat bridge and returns to the
                                    // nothing-picked state.
                                    DoFlatBridge(bridgingBorder, bd);
                                    bridgingInfo = null;
                                    bridgingBorder = null;
                                }
                            }
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                // Holding S sets the scale curve and holding P sets the path curve from the
                // highlighted curve; a change to a different list item queues a rebuild.
                if (this.modelDesigner.mainForm.Key_S_Down || this.modelDesigner.mainForm.Key_P_Down)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        if (this.underCurveCharacter != null)
                        {
                            if (this.modelDesigner.mainForm.Key_S_Down)
                            {
                                for (int i = 0; i < cmbxScaleCurve.Items.Count; i++)
                                {
                                    if ((string)cmbxScaleCurve.Items[i] == this.underCurveCharacter.name)
                                    {
                                        if (this.cmbxScaleCurve.SelectedIndex != i)
                                        {
                                            this.cmbxScaleCurve.SelectedIndex = i;
                                            OnInputValueChanged();
                                            SaveCurveNames();
                                        }
                                        break;
                                    }
                                }
                            }
                            else if (this.modelDesigner.mainForm.Key_P_Down)
                            {
                                for (int i = 0; i < cmbxPathCurve.Items.Count; i++)
                                {
                                    if ((string)cmbxPathCurve.Items[i] == this.underCurveCharacter.name)
                                    {
                                        if (this.cmbxPathCurve.SelectedIndex != i)
                                        {
                                            this.cmbxPathCurve.SelectedIndex = i;
                                            OnInputValueChanged();
                                            SaveCurveNames();
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Picks only while no bridge is pending; further clicks on a pending bridge do
                // nothing here.
                if (this.bridgingInfo == null)
                {
                    this.mouseX = e.X;
                    this.mouseY = e.Y;
                    Edge edgeActive = modelDesigner.streamLineEngine.HighlightedEdge;
                    if (edgeActive != null)
                    {
                        if (edgeActive.component.subdivisionParentComponent != null)
                        {
                            edgeActive = Edge.GetTopSubParentEdge(edgeActive);
                        }
                        if (BaseEdge.GetPolyA(edgeActive) == null || BaseEdge.GetPolyB(edgeActive) == null)
                        {
                            int index = this.modelDesigner.graphicWindow.SelectedPresentTargetIndex;

                            Vector2 vPt = new Vector2(e.X, e.Y);
                            BaseVertex bvertA = BaseEdge.GetVertA(edgeActive);
                            BaseVertex bvertB = BaseEdge.GetVertB(edgeActive);

                            // Both endpoints are projected to screen space through the edge's
                            // component frame and compared with the click point. For example,
                            // endpoints 4 and 9 pixels away select vertex A, and a tie selects
                            // vertex B.
                            Vector2 v2A = this.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(bvertA.component.ar_VertexGeometryInfos[bvertA.vertexIndexInArray].vPos_XXX, edgeActive.component.frame.CombinedTransformationMatrix));
                            Vector2 v2B = this.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(bvertB.component.ar_VertexGeometryInfos[bvertB.vertexIndexInArray].vPos_XXX, edgeActive.component.frame.CombinedTransformationMatrix));

                            float dist1 = (v2A - vPt).Length();
                            float dist2 = (v2B - vPt).Length();

                            if (dist1 < dist2)
                            {
                                vertexUnderCursor = (Vertex)BaseEdge.GetVertA(edgeActive);
                            }
                            else
                            {
                                vertexUnderCursor = (Vertex)BaseEdge.GetVertB(edgeActive);
                            }

                            // A click on an edge of the stored first border is ignored. Otherwise
                            // a BridgingInfo is created and DoBridge runs. On the first border it
                            // only records the border and returns false; on a second border it
                            // builds the bridge and returns true when the build succeeds.
                            if (bridgingBorder == null || !bridgingBorder.edges.Contains(edgeActive))
                            {
                                bridgingInfo = new BridgingInfo();
                                bridgingInfo.ReverseOrderUsed = this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.ReverseOrder;
                                bridgingInfo.UseVertexHintUsed = this.modelDesigner.mainForm.edgeModControl.borderBridgeCtrl.UseVertexHint;
                                if (DoBridge(edgeActive))
                                {
                                    bridgingInfo.bridgeSourceEdge = edgeActive;
                                }
                                else
                                {
                                    // A failed call or a first-border call leaves no pending
                                    // bridge.
                                    bridgingInfo = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Clicking where no edge is highlighted drops a stored first border.
                        ClearHoldingData();
                    }
                }
            }

            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Set on mouse enter; Render draws the rubber-band line only while it is true.
        /// </summary>
        bool canRenderLine = true;
        public override void OnMouseEnter(object sender, EventArgs e)
        {
            canRenderLine = true;
            base.OnMouseEnter(sender, e);
        }

        public override void OnMouseLeave(object sender, EventArgs e)
        {
            base.OnMouseLeave(sender, e);
        }


        /// <summary>
        /// After a mesh change, cached borders and picks are dropped unless a bridge is pending.
        /// </summary>
        public override void OnMeshModified()
        {
            ClearInnerInfo();
            base.OnMeshModified();
        }

        /// <summary>
        /// Drops a stored first border when no bridge is pending: it clears the component's border
        /// list and every edge's border reference, then returns true. It returns false when there
        /// is nothing to drop or a bridge is pending.
        /// </summary>
        public override bool ClearHoldingData()
        {
            if (bridgingInfo == null && bridgingBorder != null)
            {
                // The component is taken from the border's first vertex, and all border data of
                // that component is cleared, not just this border.
                Component c = (Component)((Vertex)bridgingBorder.vertices[0]).component;
                c.borders.Clear();
                foreach (Edge e in c.ar_Edges)
                {
                    c.ar_EdgeModelingAidInfos[e.edgeIndexInArray].border = null;
                }
                bridgingBorder = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// While no bridge is pending, clears the cached borders of the picked components and
        /// forgets every pick and curve reference. With a bridge pending, only the base class runs,
        /// so rebuilds keep the picks.
        /// </summary>
        public override void ClearInnerInfo()
        {
            if (bridgingInfo == null)
            {
                if (bridgingBorder != null)
                {
                    Component c = (Component)((Vertex)bridgingBorder.vertices[0]).component;
                    c.borders.Clear();
                    foreach (Edge e in c.ar_Edges)
                    {
                        c.ar_EdgeModelingAidInfos[e.edgeIndexInArray].border = null;
                    }
                    bridgingBorder = null;
                }

                if (borderUnderCursor != null)
                {
                    Component c = (Component)((Vertex)borderUnderCursor.vertices[0]).component;
                    c.borders.Clear();
                    foreach (Edge e in c.ar_Edges)
                    {
                        c.ar_EdgeModelingAidInfos[e.edgeIndexInArray].border = null;
                    }
                    borderUnderCursor = null;
                }

                hintVertex = null;
                vertexUnderCursor = null;

                pathCurveCharacter = null;

                underCurveCharacter = null;
            }
            base.ClearInnerInfo();
        }

        /// <summary>
        /// Runs at most one deferred rebuild per update. The flag is reset before rebuilding, so a
        /// change raised during the rebuild queues another one.
        /// </summary>
        public override void Update()
        {
            if (updateInWait)
            {
                updateInWait = false;
                UpdateBridge();
            }

            base.Update();
        }

        /// <summary>
        /// Rebuilds a pending bridge: it recovers the second temporary key, then runs DoBridge
        /// again with the stored edge and the current settings. If the rebuild fails, the pending
        /// bridge is dropped. Without the key, nothing happens.
        /// </summary>
        void UpdateBridge()
        {
            if (this.bridgingInfo != null)
            {
                if (this.modelDesigner.undoRedoManager.HasTemperaryRecord2)
                {
                    // Recovering the key first returns the mesh to its state before the bridge, so
                    // each rebuild starts from the unbridged borders.
                    this.modelDesigner.undoRedoManager.RecoverFromTemperaryKey2();
                    this.modelDesigner.undoRedoManager.mouseUpPrevValueCreationBlockedFlag = false;
                    // DoBridge creates a fresh record and moves it into the second slot again.
                    if (!DoBridge(bridgingInfo.bridgeSourceEdge))
                    {
                        this.bridgingInfo = null;
                        this.ClearInnerInfo();
                    }
                }
            }
        }

        /// <summary>
        /// Flat-bridges two borders chosen by selection. Across every enabled component of the
        /// selected editable meshes, a border counts when one of its edges is selected or an
        /// endpoint of one of its edges has weight exactly 1. Exactly two such borders must be
        /// found in total; otherwise nothing happens.
        /// </summary>
        public void DoFlatBridge()
        {
            int total = 0;
            ArrayList arSelectedBorders = null;
            ArrayList arCreatedBorders = new ArrayList();
            foreach (CharacterHolder chMesh in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                foreach (Component c in chMesh.components)
                {
                    if (!c.Disabled)
                    {
                        // Borders are built on the base mesh component, so subdivided meshes are
                        // searched at their base level.
                        Component cBase = (Component)c.baseMeshComponent;
                        cBase.BuildBorders();

                        ArrayList arSelectedInComponent = new ArrayList();

                        if (cBase.borders != null)
                        {
                            foreach (Border bdr in cBase.borders)
                            {
                                bool isSelected = false;
                                foreach (Edge ed in bdr.edges)
                                {
                                    if (ed.selected)
                                    {
                                        isSelected = true;
                                        break;
                                    }
                                    else
                                    {
                                        Vertex va = (Vertex)BaseEdge.GetVertA(ed);
                                        Vertex vb = (Vertex)BaseEdge.GetVertB(ed);
                                        if (va.weight == 1 || vb.weight == 1)
                                        {
                                            isSelected = true;
                                            break;
                                        }
                                    }
                                }
                                if (isSelected)
                                {
                                    total++;
                                    arSelectedInComponent.Add(bdr);
                                    arCreatedBorders.Add(bdr);
                                }
                            }
                        }
                        if (arSelectedInComponent.Count == 2)
                        {
                            arSelectedBorders = arSelectedInComponent;
                        }
                        // Border info is cleared per component after the search; the collected
                        // Border objects stay in arCreatedBorders for the bridge.
                        cBase.ClearBorderInfo();
                    }
                }
            }

            // Exactly two borders overall are required; one, three or more do nothing.
            if (total == 2)
            {
                Border bdA = (Border)arCreatedBorders[0];
                Border bdB = (Border)arCreatedBorders[1];
                Component cA = (Component)((Vertex)bdA.vertices[0]).component;
                Component cB = (Component)((Vertex)bdB.vertices[0]).component;
                // The border on the component with the larger bounding radius becomes border A;
                // equal radii keep the order in which the borders were found.
                float avgBoundingRadiusA = cA.boundingRadius;
                float avgBoundingRadiusB = cB.boundingRadius;
                if (avgBoundingRadiusB > avgBoundingRadiusA)
                {
                    Border bd = bdA;
                    bdA = bdB;
                    bdB = bd;
                }

                DoFlatBridge(bdA, bdB);
            }
        }

        /// <summary>
        /// Bridges two picked borders flat. When they lie in different components, B's component
        /// must belong to another character with a single component. Its clone's polygons are moved
        /// into A's component, and that character is removed afterwards. BuildFlatBridge then fills
        /// the gap, with undo keys, smoothing, symmetry and subdivision updated around it.
        /// </summary>
        void DoFlatBridge(Border borderA, Border borderB)
        {
            bool isSymmetryFlagOn = modelDesigner.IsSymmetryFlagOn;

            ArrayList vertsA = borderA.vertices;
            ArrayList vertsB = borderB.vertices;
            Component cA = (Component)((Vertex)vertsA[0]).component;

            ArrayList arRecordedComponents = new ArrayList();
            CharacterHolder chTemp = null;
            // Different components take the merge path; the same component goes straight to the
            // build.
            if (cA != (Component)((Vertex)vertsB[0]).component)
            {
                Component cB = (Component)((Vertex)vertsB[0]).component;
                // Two components of the same character are not flat-bridged.
                if (cA.characterHolder == cB.characterHolder)
                {
                    return;
                }
                // B's character must have only one component.
                if (cB.characterHolder.components.Count > 1)
                {
                    return;
                }
                chTemp = (CharacterHolder)cB.characterHolder;
                // Symmetry handling is turned off when a second character is merged in.
                isSymmetryFlagOn = false;

                ArrayList arChsCreated4Recording = new ArrayList();
                arChsCreated4Recording.Add(cA.characterHolder);

                ArrayList arCreatedComponents = new ArrayList();
                ArrayList arModifiedComponents = new ArrayList();
                arRecordedComponents.Add(arModifiedComponents);
                arModifiedComponents.Add(cA);
                ArrayList arCreatedSubObjects = new ArrayList();
                arCreatedComponents.Add(arCreatedSubObjects);
                ArrayList arCreatedSubSubObjects = new ArrayList();
                arCreatedSubObjects.Add(arCreatedSubSubObjects);
                ArrayList arDeletedCharacters = new ArrayList();
                arDeletedCharacters.Add(chTemp);
                ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                if (isSymmetryFlagOn && (cA.symmetryAxis > -1))
                {
                    flags.vertexSymmetryInfoClearingSuppressed = true;
                }
                // The key lists B's character as deleted and A's component as modified.
                modelDesigner.undoRedoManager.CreateTemperaryBridgeHoleKey("Bridge border edges", arDeletedCharacters, arChsCreated4Recording, arRecordedComponents, arCreatedComponents, flags);

                foreach (ArrayList arModifiedCs in arRecordedComponents)
                {
                    BaseComponent.RecordVertexSmoothGroupInfoRecord(arModifiedCs);
                }

                bool borderSelectionChanged = false;
                bool borderSelectionChanged1 = false;

                // The clone supplies the polygons that are moved; the original character is
                // removed only after a successful build.
                CharacterHolder chNew = ((CharacterHolder)cB.characterHolder).Clone(true, false, false, false);
                Component cNew = null;
                // The clone component matching cB is found by its position in the component list.
                for (int i = 0; i < cB.characterHolder.components.Count; i++)
                {
                    if (((Component)cB.characterHolder.components[i]).baseMeshComponent == cB.baseMeshComponent)
                    {
                        cNew = (Component)((Component)chNew.components[i]).baseMeshComponent;
                        break;
                    }
                }
                if (cNew != null)
                {
                    ArrayList arNewVertices = new ArrayList();
                    // Border B is re-pointed at the clone's vertices with the same array indices.
                    foreach (Vertex v in borderB.vertices)
                    {
                        arNewVertices.Add(cNew.ar_Vertexs[v.vertexIndexInArray]);
                    }
                    borderB.vertices = arNewVertices;

                    ArrayList arPolysForMove = new ArrayList();
                    foreach (Polygon p in cNew.ar_Polys)
                    {
                        arPolysForMove.Add(p);
                    }
                    Util.MovePolygonsBtwComponents(cA, cNew, arPolysForMove, true);
                    cA.TidyUpSubobjectArrays();
                    cA.BuildBorders();
                    if (cA.borders != null)
                    {
                        // After the merge, the borders of A's component are rebuilt and matched
                        // back to A and B by vertex count, and by both endpoints of the first edge
                        // being in the old border's vertex list.
                        foreach (Border bd in cA.borders)
                        {
                            if (!borderSelectionChanged)
                            {
                                if (bd.vertices.Count == borderA.vertices.Count)
                                {
                                    Edge edge = (Edge)bd.edges[0];
                                    Vertex vA = (Vertex)BaseEdge.GetVertA(edge);
                                    Vertex vB = (Vertex)BaseEdge.GetVertB(edge);
                                    if (borderA.vertices.Contains(vA) && borderA.vertices.Contains(vB))
                                    {
                                        borderSelectionChanged = true;
                                        borderA = bd;
                                    }
                                }
                            }
                            if (!borderSelectionChanged1)
                            {
                                if (bd.vertices.Count == borderB.vertices.Count)
                                {
                                    Edge edge = (Edge)bd.edges[0];
                                    Vertex vA = (Vertex)BaseEdge.GetVertA(edge);
                                    Vertex vB = (Vertex)BaseEdge.GetVertB(edge);
                                    if (borderB.vertices.Contains(vA) && borderB.vertices.Contains(vB))
                                    {
                                        borderSelectionChanged1 = true;
                                        borderB = bd;
                                        vertsB = borderB.vertices;
                                    }
                                }
                            }
                        }
                    }
                }
                chNew.Dispose();
                // If either border cannot be matched, the key is unconfirmed and nothing is built.
                if (!borderSelectionChanged || !borderSelectionChanged1)
                {
                    modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                    return;
                }

                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            }

            // From here the same path handles both cases, with c set to A's component.
            Component c = cA;
            ArrayList arVertices = vertsB;

            bool isForward = true;
            // For a single component, the key is created here. With symmetry on and an axis set,
            // the side is chosen by counting A's off-center vertices; for example, 5 negative
            // against 3 positive sets isForward to false.
            if (chTemp == null)
            {
                ArrayList arChsCreated4Recording = new ArrayList();
                arChsCreated4Recording.Add(c.characterHolder);

                ArrayList arCreatedComponents = new ArrayList();
                ArrayList arModifiedComponents = new ArrayList();
                arRecordedComponents.Add(arModifiedComponents);
                arModifiedComponents.Add(c);
                ArrayList arCreatedSubObjects = new ArrayList();
                arCreatedComponents.Add(arCreatedSubObjects);
                ArrayList arCreatedSubSubObjects = new ArrayList();
                arCreatedSubObjects.Add(arCreatedSubSubObjects);
                ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                if (isSymmetryFlagOn && (c.symmetryAxis > -1))
                {
                    flags.vertexSymmetryInfoClearingSuppressed = true;
                }
                modelDesigner.undoRedoManager.CreateTemperaryBridgeHoleKey("Bridge border edges", null, arChsCreated4Recording, arRecordedComponents, arCreatedComponents, flags);

                foreach (ArrayList arModifiedCs in arRecordedComponents)
                {
                    BaseComponent.RecordVertexSmoothGroupInfoRecord(arModifiedCs);
                }

                // Only vertices that are neither unassigned nor on the center count toward the
                // majority.
                if (isSymmetryFlagOn && (c.symmetryAxis > -1))
                {
                    int totalNegative = 0;
                    int totalPositive = 0;
                    foreach (Vertex v in vertsA)
                    {
                        if (!c.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !c.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
                        {
                            if (c.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive)
                            {
                                totalPositive++;
                            }
                            else
                            {
                                totalNegative++;
                            }
                        }
                    }
                    if (totalNegative > totalPositive)
                    {
                        isForward = false;
                    }
                }
            }

            ArrayList arVerts = new ArrayList();
            arVerts.Add(arVertices);

            ArrayList createdPolys;
            // BuildFlatBridge adds the new polygons to c; the rest of this block finishes the mesh
            // and commits.
            if (BuildFlatBridge(c, vertsA, arVerts, null, out createdPolys))
            {
                foreach (Vertex v in borderA.vertices)
                {
                    if (v.vertexSmoothGroupInfoRecord != null)
                    {
                        v.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                    }
                }
                foreach (Vertex v in borderB.vertices)
                {
                    if (v.vertexSmoothGroupInfoRecord != null)
                    {
                        v.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                    }
                }

                c.TidyUpSubobjectArrays();

                {
                    // The open edges of the new polygons are hardened or softened by the global
                    // threshold angle.
                    ArrayList arTestCreatedEdges = Component.GetBorderEdges(createdPolys);
                    if (arTestCreatedEdges.Count > 0)
                    {
                        BaseEdge.HardenSoftenEdgesBaseOnAngleThreshold(arTestCreatedEdges, Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle));
                    }
                }
                // The mirrored side is rebuilt from the side chosen above.
                if (isSymmetryFlagOn && (c.symmetryAxis > -1))
                {
                    Util.RebuildSymmetrySide(c, isForward);
                }
                cA.UpdateMesh();
                BaseComponent.ApplyVertexSmoothGroupInfoRecord(c, isSymmetryFlagOn);
                if (c.subdivisionComponent != null)
                {
                    Component.SubDivideComponent(c, c.subdivisionLevel);
                }
                ((CharacterHolder)c.characterHolder).ComputeProfileData();
                BaseComponent.ClearVertexSmoothGroupInfoRecord((BaseComponent)c);
                if (chTemp == null)
                {
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                }
                // The merged-in character is removed; if it was current, A's character becomes
                // current first.
                if (chTemp != null)
                {
                    if (this.modelDesigner.characterCurrent == chTemp)
                    {
                        this.modelDesigner.CharacterCurrent = (CharacterHolder)cA.characterHolder;
                    }

                    ArrayList arCharacterForRemove = new ArrayList();
                    arCharacterForRemove.Add(chTemp);
                    modelDesigner.RemoveObject(arCharacterForRemove);

                    modelDesigner.RefreshHiddenStates();
                }
            }
            else
            {
                // For a single component, a failed build unconfirms the key it created.
                if (chTemp == null)
                {
                    modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                }
            }
        }

        /// <summary>
        /// Fills the gap between border A and one or more other vertex loops. World positions go to
        /// the positional DoFlatBridge, which returns a helper character and a table from its
        /// vertices to (loop index, vertex index) pairs. Each helper polygon is rebuilt in c from
        /// the matching border vertices. Returns true with the new polygons in createdPolys, or
        /// false if the helper could not be made.
        /// </summary>
        public bool BuildFlatBridge(Component c, ArrayList vertsA, ArrayList arVerts, SkinMaterial mtrl, out ArrayList createdPolys)
        {
            bool result = false;
            createdPolys = new ArrayList();

            // All loops are converted to world space so the helper is built in one common space.
            Vector3[] vPositionsA = new Vector3[vertsA.Count];
            ArrayList arVertPosB = new ArrayList();
            for (int i = 0; i < vertsA.Count; i++)
            {
                Vertex v = (Vertex)vertsA[i];
                vPositionsA[i] = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, v.component.frame.CombinedTransformationMatrix);
            }
            foreach (ArrayList arVerts1 in arVerts)
            {
                Vector3[] vPositionsB = new Vector3[arVerts1.Count];
                arVertPosB.Add(vPositionsB);
                for (int i = 0; i < arVerts1.Count; i++)
                {
                    Vertex v = (Vertex)arVerts1[i];
                    vPositionsB[i] = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, v.component.frame.CombinedTransformationMatrix);
                }
            }

            CharacterHolder ch;
            Hashtable tb_Vertex_VertexPtIndexInfo;

            DoFlatBridge(vPositionsA, arVertPosB, out ch, out tb_Vertex_VertexPtIndexInfo);

            // Success needs both the character and the table; a character without a table is only
            // kept as the sample.
            if (ch != null && tb_Vertex_VertexPtIndexInfo != null)
            {
                Component sc = (Component)ch.components[0];
                int totalVerts = 0;
                int totalEdges = sc.ar_Edges.Length;
                int totalPolys = sc.ar_Polys.Length;
                // Only edges and polygons are reserved, with no vertices, since every polygon
                // reuses existing border vertices.
                c.AllocateNewGeometryInMemory(totalVerts, totalEdges, totalPolys);

                foreach (BasePolygon bpoly in sc.ar_Polys)
                {
                    Polygon poly = (Polygon)bpoly;
                    ArrayList arPolyVertices = new ArrayList();
                    foreach (Vertex v in BasePolygon.GetVertexArray(poly))
                    {
                        // A helper polygon with any vertex missing from the table is skipped
                        // entirely.
                        if (tb_Vertex_VertexPtIndexInfo[v] == null)
                        {
                            arPolyVertices.Clear();
                            break;
                        }
                        Vector2 v2 = (Vector2)tb_Vertex_VertexPtIndexInfo[v];

                        // Indices are stored as floats, so 0.1 is added before truncation; for
                        // example, 2.9999 becomes 3 rather than 2. Loop 0 is A, and loop k is
                        // arVerts[k - 1].
                        int idxA = (int)(v2.X + 0.1f);
                        int idxB = (int)(v2.Y + 0.1f);
                        Vertex newV;
                        if (idxA == 0)
                        {
                            newV = (Vertex)vertsA[idxB];
                        }
                        else
                        {
                            newV = (Vertex)((ArrayList)arVerts[idxA -1])[idxB];
                        }

                        arPolyVertices.Add(newV);
                    }

                    if (arPolyVertices.Count > 0)
                    {
                        Polygon p = Util.CreatePolygon(arPolyVertices);

                        // When optimization returns polygons, they replace the single polygon;
                        // otherwise the polygon is kept as created.
                        ArrayList arOptimized = Util.OptimizePolygons(p);

                        if (arOptimized != null && arOptimized.Count > 0)
                        {
                            foreach (Polygon polyOptimized in arOptimized)
                            {
                                createdPolys.Add(polyOptimized);
                            }
                        }
                        else
                        {
                            createdPolys.Add(p);
                        }
                    }
                }

                if (mtrl != null)
                {
                    foreach (Polygon poly in createdPolys)
                    {
                        ((Polygon)poly).skinMaterial = mtrl;
                    }
                }
                result = true;
            }

            // The helper character is kept as ch_Sample, emptied of subobjects, and passed back in
            // on the next call.
            if (ch != null)
            {
                ch_Sample = ch;
                ((Component)ch.components[0]).ClearSubobjectArrays();
            }
            return result;
        }

        /// <summary>
        /// Returns the X and Z extents of the points and the center of their XZ bounding box, with
        /// Y set to 0. For example, points at X 1 and 5 give dx 4 and a center X of 3.
        /// </summary>
        void GetPointsRectInfo(ArrayList vPositions, out float dx, out float dz, out Vector3 vCenter)
        {
            float minX = float.MaxValue;
            float maxX = float.MinValue;
            float minZ = float.MaxValue;
            float maxZ = float.MinValue;
            foreach (Vector3 v in vPositions)
            {
                if (minX > v.X)
                {
                    minX = v.X;
                }
                if (maxX < v.X)
                {
                    maxX = v.X;
                }
                if (minZ > v.Z)
                {
                    minZ = v.Z;
                }
                if (maxZ < v.Z)
                {
                    maxZ = v.Z;
                }
            }
            dx = (maxX - minX);
            dz = (maxZ - minZ);
            vCenter = new Vector3(minX + dx * 0.5f,0, minZ + dz * 0.5f);
        }

        /// <summary>
        /// Scales each point about vCenter separately in X and Z; Y is untouched.
        /// </summary>
        ArrayList ScalePointsRectInfo(ArrayList vPositions, Vector3 vCenter, float scaleX, float scaleZ)
        {
            // An axis is left unscaled when its factor is infinite, NaN, or of magnitude at or
            // above the bound, as happens when a zero extent is divided into.
            bool scaleInX = !float.IsInfinity(scaleX) && !float.IsNaN(scaleX) && Math.Abs(scaleX) < 3.4028235e+37f;
            bool scaleInZ = !float.IsInfinity(scaleZ) && !float.IsNaN(scaleZ) && Math.Abs(scaleZ) < 3.4028235e+37f;
            ArrayList arInfosScaled = new ArrayList();
            foreach (object vObj in vPositions)
            {
                Vector3 v = (Vector3)vObj;
                Vector3 vScaled = v;
                if (scaleInX)
                {
                    vScaled.X = vCenter.X + scaleX * (v.X - vCenter.X);
                }
                if (scaleInZ)
                {
                    vScaled.Z = vCenter.Z + scaleZ * (v.Z - vCenter.Z);
                }
                arInfosScaled.Add(vScaled);
            }
            return arInfosScaled;
        }

        /// <summary>
        /// Translates every point by mx and mz in the XZ plane.
        /// </summary>
        ArrayList MovePointsRectInfo(ArrayList vPositions, float mx, float mz)
        {
            ArrayList arInfosMoved = new ArrayList();
            foreach (object obj in vPositions)
            {
                Vector3 v = (Vector3)obj;
                Vector3 vMoved = v + new Vector3(mx, 0, mz);
                arInfosMoved.Add(vMoved);
            }
            return arInfosMoved;
        }

        /// <summary>
        /// Returns as many new points as were given, ignoring their positions. Each point is
        /// vCenter offset by r on X, rotated about the Y axis by i steps of 360/n degrees, then
        /// translated by vCenter. With 4 points the steps are 0, 90, 180 and 270 degrees, negated
        /// when reversed.
        /// </summary>
        ArrayList CircularizePoints(ArrayList vPositions, Vector3 vCenter, float r, bool reversed)
        {
            float ddd = Geometry.DegreeToRadian(360);
            float rotationAngle = ddd / vPositions.Count;

            if (reversed)
            {
                rotationAngle = -rotationAngle;
            }

            Matrix m = Matrix.Translation(vCenter);
            ArrayList arRotated = new ArrayList();
            for (int i = 0; i < vPositions.Count; i++)
            {
                Vector3 v = vCenter + new Vector3(r, 0, 0);
                v = Vector3.TransformCoordinate(v, Matrix.RotationY(i * rotationAngle) * m);
                arRotated.Add(v);
            }
            return arRotated;
        }

        /// <summary>
        /// Helper character reused between calls to CreateObjectFromPts.
        /// </summary>
        CharacterHolder ch_Sample = null;
        /// <summary>
        /// Builds a helper mesh that joins outline A to the other outlines. Both are projected into
        /// A's plane, and up to three attempts are made: the raw projections, then extents
        /// normalized and nested in each other, then points on a regular rotated pattern. The first
        /// attempt that returns both a character and its vertex table wins.
        /// </summary>
        void DoFlatBridge(Vector3[] vPositionsA, ArrayList arVPositions, out CharacterHolder ch, out Hashtable tb_Vertex_VertexPtIndexInfo)
        {
            // Only the first other outline is normalized in the later attempts.
            Vector3[] vPositionsB = (Vector3[])arVPositions[0];

            ch = null;
            tb_Vertex_VertexPtIndexInfo = null;
            // Fewer than three A points, or no other outline, leaves both outputs null.
            if (vPositionsA != null && vPositionsA.Length > 2 && arVPositions.Count > 0)
            {
                Vector3 vCenterA = Vector3.Zero;
                Vector3 vCenterB = Vector3.Zero;
                foreach (Vector3 v in vPositionsA)
                {
                    vCenterA += v;
                }

                vCenterA /= vPositionsA.Length;

                Vector3 vNormalA = Vector3.Zero;

                // Normal of A: unit cross products of consecutive points around the centroid, each
                // flipped to agree with the running sum, then summed and normalized.
                for (int i = 0; i < vPositionsA.Length; i++)
                {
                    Vector3 v1 = vPositionsA[i];
                    Vector3 v2 = vPositionsA[(i + 1) % vPositionsA.Length];
                    Vector3 vTemp = My3DUtil.NormalizeVector3(Vector3.Cross(v2 - vCenterA, v1 - vCenterA));
                    if (Vector3.Dot(vTemp, vNormalA) < 0)
                    {
                        vTemp = -vTemp;
                    }
                    vNormalA += vTemp;
                }

                vNormalA = My3DUtil.NormalizeVector3(vNormalA);

                foreach (Vector3 v in vPositionsB)
                {
                    vCenterB += v;
                }

                vCenterB /= vPositionsB.Length;

                Vector3 vNormalB = Vector3.Zero;

                for (int i = 0; i < vPositionsB.Length; i++)
                {
                    Vector3 v1 = vPositionsB[i];
                    Vector3 v2 = vPositionsB[(i + 1) % vPositionsB.Length];
                    Vector3 vTemp = My3DUtil.NormalizeVector3(Vector3.Cross(v2 - vCenterB, v1 - vCenterB));
                    if (Vector3.Dot(vTemp, vNormalB) < 0)
                    {
                        vTemp = -vTemp;
                    }
                    vNormalB += vTemp;
                }

                vNormalB = My3DUtil.NormalizeVector3(vNormalB);
                // A zero normal, such as from collinear points, skips the bridge and leaves ch
                // null.
                if (vNormalA != Vector3.Zero)
                {
                    // Frame with Y along A's normal and its origin at A's centroid; its inverse
                    // maps world points into that frame.
                    Matrix m = My3DUtil.BuildMatrixFromYAxis(vNormalA);
                    m.M41 = vCenterA.X;
                    m.M42 = vCenterA.Y;
                    m.M43 = vCenterA.Z;

                    Matrix m_n = Matrix.Invert(m);

                    ArrayList arPositions1 = new ArrayList();
                    ArrayList arPositions2 = new ArrayList();
                    ArrayList arPositions3 = new ArrayList();
                    for (int i = 0; i < vPositionsA.Length; i++)
                    {
                        Vector3 v = vPositionsA[i];
                        Vector3 v1 = Vector3.TransformCoordinate(v, m_n);
                        // Y is dropped after the inverse transform, so every outline becomes flat
                        // in A's plane and B's offset along A's normal is lost.
                        v1.Y = 0;
                        arPositions1.Add(v1);
                    }
                    for (int i = 0; i < vPositionsB.Length; i++)
                    {
                        Vector3 v = vPositionsB[i];
                        Vector3 v1 = Vector3.TransformCoordinate(v, m_n);
                        v1.Y = 0;
                        arPositions2.Add(v1);
                    }

                    foreach (Vector3[] arPositions in arVPositions)
                    {
                        ArrayList arPositions111 = new ArrayList();
                        arPositions3.Add(arPositions111);
                        for (int i = 0; i < arPositions.Length; i++)
                        {
                            Vector3 v = arPositions[i];
                            Vector3 v1 = Vector3.TransformCoordinate(v, m_n);
                            v1.Y = 0;
                            arPositions111.Add(v1);
                        }
                    }

                    // Attempt 0 uses the projections unchanged.
                    for (int k = 0; k < 3; k++)
                    {
                        if (k == 1)
                        {
                            float dx1;
                            float dz1;
                            Vector3 vCenter1;
                            GetPointsRectInfo(arPositions1, out dx1, out dz1, out vCenter1);

                            float dx2;
                            float dz2;
                            Vector3 vCenter2;
                            GetPointsRectInfo(arPositions2, out dx2, out dz2, out vCenter2);

                            // Both outlines are stretched to the larger extent on each axis, the
                            // outline with the smaller original area is halved, and B is moved
                            // onto A's center. For example, with A at 4×2 and B at 2×2, B becomes
                            // 4×2 and is then halved to 2×1 inside A.
                            float space = Math.Max(dx1, dx2);
                            float space1 = Math.Max(dz1, dz2);

                            arPositions1 = ScalePointsRectInfo(arPositions1, vCenter1, space / dx1, space1 / dz1);
                            arPositions2 = ScalePointsRectInfo(arPositions2, vCenter2, space / dx2, space1 / dz2);

                            // The area comparison uses the extents measured before stretching.
                            if (dx1 * dz1 < dx2 * dz2)
                            {
                                arPositions1 = ScalePointsRectInfo(arPositions1, vCenter1, 0.5f, 0.5f);
                            }
                            else
                            {
                                arPositions2 = ScalePointsRectInfo(arPositions2, vCenter2, 0.5f, 0.5f);
                            }

                            // B's center is moved onto A's center in X and Z.
                            arPositions2 = MovePointsRectInfo(arPositions2, vCenter1.X - vCenter2.X, vCenter1.Z - vCenter2.Z);

                            arPositions3[0] = arPositions2;
                        }
                        else if (k == 2)
                        {
                            float dx1;
                            float dz1;
                            Vector3 vCenter1;
                            GetPointsRectInfo(arPositions1, out dx1, out dz1, out vCenter1);

                            float dx2;
                            float dz2;
                            Vector3 vCenter2;
                            GetPointsRectInfo(arPositions2, out dx2, out dz2, out vCenter2);

                            // Radii come from each outline's larger extent, with a small floor;
                            // the larger floor goes to the outline with the larger area. B's
                            // direction is reversed when the two normals have a negative dot
                            // product.
                            float space = 0.00001f;
                            float space1 = 0.000005f;
                            if (dx2 * dz2 > dx1 * dz1)
                            {
                                float t = space;
                                space = space1;
                                space1 = t;
                            }

                            arPositions1 = CircularizePoints(arPositions1, vCenter1, Math.Max(space, Math.Max(dx1, dz1)), false);
                            arPositions2 = CircularizePoints(arPositions2, vCenter2, Math.Max(space1, Math.Max(dx2, dz2)), Vector3.Dot(vNormalA, vNormalB) < 0);

                            arPositions3[0] = arPositions2;
                        }

                        ArrayList arTemp1 = new ArrayList();
                        foreach (Vector3 v in arPositions1)
                        {
                            arTemp1.Add(v);
                        }


                        ArrayList arTemp2 = new ArrayList();
                        foreach (ArrayList arPos in arPositions3)
                        {
                            ArrayList arTemp = new ArrayList();
                            arTemp2.Add(arTemp);
                            foreach (Vector3 v in arPos)
                            {
                                arTemp.Add(v);
                            }
                        }

                        // Input to CreateObjectFromPts: A first, then all other outlines on
                        // attempt 0 and only the first one on later attempts.
                        ArrayList arVPositionsExtended = new ArrayList();
                        arVPositionsExtended.Add(arTemp1);

                        foreach (object obj in arTemp2)
                        {
                            arVPositionsExtended.Add(obj);
                            if (k > 0)
                            {
                                break;
                            }
                        }

                        // The sample character is passed in each time for reuse.
                        ch = this.modelDesigner.createTextOp.CreateObjectFromPts(ch_Sample, arVPositionsExtended, Matrix.Identity, new ArrayList(), true, out tb_Vertex_VertexPtIndexInfo);

                        if (ch != null && tb_Vertex_VertexPtIndexInfo != null)
                        {
                            break;
                        }
                        else
                        {
                            // A character without a table is kept as the sample for the next
                            // attempt.
                            if (ch != null)
                            {
                                ch_Sample = ch;
                                ((Component)ch.components[0]).ClearSubobjectArrays();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts or completes an interactive bridge from a clicked edge using the current control
        /// settings: selected path and scale curves, curved style, twists and segment count.
        /// </summary>
        bool DoBridge(Edge edge)
        {
            CharacterHolder lookupPathCurveCharacter = GetCurveCharacter(cmbxPathCurve);
            CharacterHolder lookupScaleCurveCharacter = GetCurveCharacter(cmbxScaleCurve);

            bool curvedStyle = CurvedStyle;
            float twistA = TwistA;
            float twistB = TwistB;

            CurveCharacter ccPath = lookupPathCurveCharacter != null ? (CurveCharacter)lookupPathCurveCharacter.character : null;
            CurveCharacter ccLookupScale = lookupScaleCurveCharacter != null ? (CurveCharacter)lookupScaleCurveCharacter.character : null;
            bool usingSplineTangentSpaceMatrix = UsingSplineTangentSpaceMatrix;
            bool scaleAtLineListCorners = ScaleAtLineListCorners;
            bool alignToX = false;
            bool alignToY = false;
            bool alignToZ = false;

            // Arguments: segIn -1, externalCall false, record needed, mesh and symmetry updated,
            // record kept unconfirmed, and overlap removal off.
            return Bridge(
                edge, 
                Segments, 
                -1,
                false, 
                true, 
                true, 
                false,
                curvedStyle, 
                twistA, 
                twistB, 
                ccPath, 
                ccLookupScale,
                usingSplineTangentSpaceMatrix,
                scaleAtLineListCorners,
                alignToX,
                alignToY,
                alignToZ,
                false);
        }

        /// <summary>
        /// Bridges two borders given by one edge on each, for callers outside the interactive flow.
        /// It uses straight style with no curves or twists and segIn segments (1 when segIn is not
        /// positive), and pairs vertices by distance. It returns false when createRecordKeyNeeded
        /// is false, even after a successful build; failures then surface as exceptions.
        /// </summary>
        public bool Bridge(
            Edge edgeA, Edge edgeB, 
            bool createRecordKeyNeeded, 
            bool updateMeshAndSymmetry, 
            bool canRemoveOverlapPolysIn,
            int segIn)
        {
            // Edges no longer in a component are rejected before any border work.
            if (!BaseEdge.ContainedInComponent(edgeA) || !BaseEdge.ContainedInComponent(edgeB))
            {
                return false;
            }
            bool result = false;

            int segs = 1;

            if (segIn > 0)
            {
                segs = segIn;
            }

            bool curvedStyle = false;
            float twistA = 0;
            float twistB = 0;

            CurveCharacter ccPath = null;
            CurveCharacter ccLookupScale = null;
            bool usingSplineTangentSpaceMatrix = false;
            bool scaleAtLineListCorners = true;
            bool alignToX = false;
            bool alignToY = false;
            bool alignToZ = false;

            // Subdivided edges are replaced by their top parent edges, so borders are built on the
            // base mesh.
            if (edgeA.component.subdivisionParentComponent != null)
            {
                edgeA = Edge.GetTopSubParentEdge(edgeA);
            }

            Component c = (Component)edgeA.component;
            c.BuildBorders();
            // The edge's border cache entry must be set and unbranched; otherwise nothing is
            // built.
            if (c.ar_EdgeModelingAidInfos[edgeA.edgeIndexInArray].border != null && !c.ar_EdgeModelingAidInfos[edgeA.edgeIndexInArray].border.hasBranches)
            {
                if (edgeB.component.subdivisionParentComponent != null)
                {
                    edgeB = Edge.GetTopSubParentEdge(edgeB);
                }

                Component c1 = (Component)edgeB.component;

                if (c1 != c)
                {
                    c1.BuildBorders();
                }

                if (c1.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].border != null && !c1.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].border.hasBranches)
                {
                    // The two edges must lie on different borders.
                    if (c1.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].border != c.ar_EdgeModelingAidInfos[edgeA.edgeIndexInArray].border)
                    {
                        // The shared pick fields are filled as the interactive flow would fill
                        // them, using the first endpoint of each edge. Because the vertex hint is
                        // off for external calls, start vertices are still chosen by distance.
                        bridgingBorder = c.ar_EdgeModelingAidInfos[edgeA.edgeIndexInArray].border;
                        hintVertex = (Vertex)BaseEdge.GetVertA(edgeA);
                        borderUnderCursor = c1.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].border;
                        vertexUnderCursor = (Vertex)BaseEdge.GetVertA(edgeB);

                        // With externalCall and canConfirmRecordKey both true, the record is
                        // confirmed at once and the control's reverse and hint settings are
                        // ignored.
                        result = this.Bridge(
                            edgeB,
                            segs,
                            segIn,
                            true,
                            createRecordKeyNeeded,
                            updateMeshAndSymmetry,
                            true,
                            curvedStyle, 
                            twistA, 
                            twistB, 
                            ccPath, 
                            ccLookupScale,
                            usingSplineTangentSpaceMatrix,
                            scaleAtLineListCorners,
                            alignToX,
                            alignToY,
                            alignToZ,
                            canRemoveOverlapPolysIn);

                        // The pick fields are reset so no interactive state remains.
                        bridgingBorder = null;
                        hintVertex = null;
                        borderUnderCursor = null;
                        vertexUnderCursor = null;
                    }
                }
                // Border info is cleared on both components before returning, whatever the result.
                c1.ClearBorderInfo();
            }
            c.ClearBorderInfo();
            return result;
        }

        /// <summary>
        /// Chooses the builder. When the stored first border is on another component of the same
        /// character, BridgeAcrossMeshes is used. Every other case, including the same component, a
        /// different character and no stored border, goes to BridgeSameMesh.
        /// </summary>
        bool Bridge(
            Edge edge, 
            int segs, 
            int segIn, 
            bool externalCall, 
            bool createRecordKeyNeeded, 
            bool updateMeshAndSymmetry, 
            bool canConfirmRecordKey, 
            bool curvedStyle, 
            float twistA, 
            float twistB,
            CurveCharacter lookupPathCurveCharacter,
            CurveCharacter lookupScaleCurveCharacter,
            bool usingSplineTangentSpaceMatrix,
            bool scaleAtLineListCorners,
            bool alignToX,
            bool alignToY,
            bool alignToZ,
            bool canRemoveOverlapPolysIn)
        {
            bool result = false;
            // The component test uses the first edge of the stored border.
            if (bridgingBorder != null
                && ((Edge)bridgingBorder.edges[0]).component != edge.component
                && ((Edge)bridgingBorder.edges[0]).component.characterHolder == edge.component.characterHolder)
            {
                result = BridgeAcrossMeshes(edge, segs, externalCall, createRecordKeyNeeded, canConfirmRecordKey, curvedStyle, twistA, twistB, lookupPathCurveCharacter, lookupScaleCurveCharacter, usingSplineTangentSpaceMatrix, scaleAtLineListCorners, alignToX, alignToY, alignToZ);

            }
            else
            {
                result = BridgeSameMesh(edge,
                    segs,
                    segIn,
                    externalCall,
                    createRecordKeyNeeded,
                    updateMeshAndSymmetry,
                    canConfirmRecordKey,
                    curvedStyle,
                    twistA,
                    twistB,
                    lookupPathCurveCharacter,
                    lookupScaleCurveCharacter,
                    usingSplineTangentSpaceMatrix,
                    scaleAtLineListCorners,
                    alignToX,
                    alignToY,
                    alignToZ,
                    canRemoveOverlapPolysIn);
            }
            return result;
        }

        /// <summary>
        /// Finds border B containing the edge in the edge's component. With no first border yet, it
        /// stores that border as the first and returns false. With a first border, it checks edge
        /// counts unless different counts are allowed, records undo data for the first border's
        /// component, builds the bridge, and updates subdivision and profile data. On an exception
        /// the temporary key is recovered; when no record was asked for, a new exception is thrown
        /// instead.
        /// </summary>
        bool BridgeSameMesh(Edge edge,
            int segs,
            int segIn,
            bool externalCall,
            bool createRecordKeyNeeded,
            bool updateMeshAndSymmetry,
            bool canConfirmRecordKey,
            bool curvedStyle,
            float twistA,
            float twistB,
            CurveCharacter lookupPathCurveCharacter,
            CurveCharacter lookupScaleCurveCharacter,
            bool usingSplineTangentSpaceMatrix,
            bool scaleAtLineListCorners,
            bool alignToX,
            bool alignToY,
            bool alignToZ,
            bool canRemoveOverlapPolysIn)
        {
            bool result = false;
            Component comp = null;
            // comp is the first border's base component; undo recording, smoothing and subdivision
            // all refer to it.
            if (hintVertex != null)
            {
                comp = (Component)hintVertex.component.baseMeshComponent;
            }
            Component c = (Component)edge.component;
            Util.BuildBorders(c);

            // Cleared first so that a stale border from a previous call is not used when the edge
            // is on no unbranched border.
            borderUnderCursor = null;
            if (c.borders != null)
            {
                foreach (Border bdr in c.borders)
                {
                    if (!bdr.hasBranches)
                    {
                        if (bdr.edges.Contains(edge))
                        {
                            borderUnderCursor = bdr;
                            break;
                        }
                    }
                }
            }


            if (borderUnderCursor != null)
            {
                if (bridgingBorder != null)
                {
                    // Counts are compared on edges; for example, a 6-edge hole and an 8-edge hole
                    // are bridged only when the option allows it.
                    if (this.modelDesigner.AllowBridgeHolesWithDifferentEdgeNumber || bridgingBorder.edges.Count == borderUnderCursor.edges.Count)
                    {
                        // Undo data lists comp as modified, with all its current polygons.
                        ArrayList arModifiedComponents = new ArrayList();
                        ArrayList arCreatedSubObjects1 = new ArrayList();

                        arModifiedComponents.Add(comp);
                        ArrayList arModifiedPolys = new ArrayList();
                        arCreatedSubObjects1.Add(arModifiedPolys);
                        foreach (Polygon p in comp.ar_Polys)
                        {
                            arModifiedPolys.Add(p);
                        }

                        ArrayList arRecordedCharacters = new ArrayList();
                        arRecordedCharacters.Add(comp.characterHolder);
                        ArrayList arRecordedComponents1 = new ArrayList();
                        arRecordedComponents1.Add(arModifiedComponents);
                        ArrayList arCreatedComponents1 = new ArrayList();
                        arCreatedComponents1.Add(arCreatedSubObjects1);

                        // Undo recording is skipped when the caller asked for no record, and the
                        // result then stays false even on success.
                        if (createRecordKeyNeeded)
                        {
                            ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                            if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1)
                            {
                                flags.vertexSymmetryInfoClearingSuppressed = true;
                            }
                            modelDesigner.undoRedoManager.CreateTemperaryBridgeHoleKey("Bridge border edges", null, arRecordedCharacters, arRecordedComponents1, arCreatedComponents1, flags);
                            // Interactive calls move the key into the second temporary slot, where
                            // AcceptResult, CancelResult and UpdateBridge look for it.
                            if (!canConfirmRecordKey)
                            {
                                modelDesigner.undoRedoManager.MoveTemporaryKeyToTemporaryKey2();
                            }
                            result = true;


                            foreach (ArrayList arModifiedCs in arRecordedComponents1)
                            {
                                BaseComponent.RecordVertexSmoothGroupInfoRecord(arModifiedCs);
                            }
                        }

                        try
                        {
                            // When the component's normals were modified before this step, the
                            // border vertices' smoothing records are flagged as modified; B's
                            // vertices are flagged only when B lies on comp itself.
                            if (comp.normalsModifiedBeforeOperation)
                            {
                                foreach (Edge e in bridgingBorder.edges)
                                {
                                    BaseVertex bv = BaseEdge.GetVertA(e);
                                    if (bv.vertexSmoothGroupInfoRecord != null)
                                    {
                                        bv.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                                    }

                                    bv = BaseEdge.GetVertB(e);
                                    if (bv.vertexSmoothGroupInfoRecord != null)
                                    {
                                        bv.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                                    }
                                }

                                if (comp == c)
                                {
                                    foreach (Edge e in borderUnderCursor.edges)
                                    {
                                        BaseVertex bv = BaseEdge.GetVertA(e);
                                        if (bv.vertexSmoothGroupInfoRecord != null)
                                        {
                                            bv.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                                        }

                                        bv = BaseEdge.GetVertB(e);
                                        if (bv.vertexSmoothGroupInfoRecord != null)
                                        {
                                            bv.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                                        }
                                    }

                                }
                            }

                            // Reverse order and vertex hint come from the control only for
                            // interactive calls, and sameMesh is passed as true.
                            BuildBridge(
                                updateMeshAndSymmetry,
                                bridgingBorder, 
                                hintVertex, 
                                borderUnderCursor, 
                                vertexUnderCursor, 
                                segs, 
                                segIn,
                                !externalCall && ReverseOrder, 
                                !externalCall && UseVertexHint, 
                                true, 
                                curvedStyle, 
                                twistA, 
                                twistB, 
                                lookupPathCurveCharacter, 
                                lookupScaleCurveCharacter,
                                usingSplineTangentSpaceMatrix,
                                scaleAtLineListCorners,
                                alignToX,
                                alignToY,
                                alignToZ,
                                canRemoveOverlapPolysIn);

                            // Saved smoothing data is applied back only when a record was created,
                            // because it was captured only then.
                            if (createRecordKeyNeeded)
                            {
                                BaseComponent.ApplyVertexSmoothGroupInfoRecord(comp, modelDesigner.IsSymmetryFlagOn);
                            }

                            if (comp.subdivisionComponent != null & updateMeshAndSymmetry)
                            {
                                Component.SubDivideComponent(comp, comp.subdivisionLevel);
                            }

                            ((CharacterHolder)comp.characterHolder).ComputeProfileData();

                            // Only calls that may confirm, with a record, confirm it now and trim
                            // redundant undo data.
                            if (createRecordKeyNeeded & canConfirmRecordKey)
                            {
                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                                modelDesigner.undoRedoManager.RemoveRedundantData();
                            }
                        }
                        catch (Exception exc)
                        {
                            if (AbstractGraphicWindow.DebugingStatic)
                            {
                                MessageBox.Show(exc.ToString());
                            }
                            // Without a record there is nothing to restore, so the failure is
                            // passed up as a new exception without the original details.
                            if (!createRecordKeyNeeded)
                            {
                                throw new Exception();
                            }
                            // Restores from whichever slot the key was placed in.
                            if (canConfirmRecordKey)
                            {
                                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            }
                            else
                            {
                                modelDesigner.undoRedoManager.RecoverFromTemperaryKey2();
                            }
                            result = false;
                        }
                        // Subobject arrays are compacted whether or not the build succeeded.
                        comp.TidyUpSubobjectArrays();


                        if (createRecordKeyNeeded)
                        {
                            foreach (ArrayList arModifiedCs in arRecordedComponents1)
                            {
                                BaseComponent.ClearVertexSmoothGroupInfoRecord(arModifiedCs);
                            }
                        }
                    }
                    else
                    {
                        // The error message is shown only when the stream line engine has no tool
                        // activated.
                        if (!modelDesigner.streamLineEngine.HasToolActivated)
                        {
                            modelDesigner.graphicWindow.myMessageBox.Show("Failed to create the bridge. The two borders do not have the same number of edges. This option is off, Edit > Options > Allow Bridging Holes of Different Edge Number.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    // Pick state survives interactive builds, whose key is not confirmed yet, so
                    // UpdateBridge can rebuild against the same first border.
                    if (canConfirmRecordKey)
                    {
                        bridgingBorder = null;
                        borderUnderCursor = null;
                        vertexUnderCursor = null;
                        hintVertex = null;
                    }
                    modelDesigner.graphicWindow.ResetCursor();
                }
                else
                {
                    // First border: it is stored together with the nearer clicked endpoint as its
                    // hint vertex, and no geometry is made.
                    bridgingBorder = borderUnderCursor;
                    hintVertex = vertexUnderCursor;
                    borderUnderCursor = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Bridges borders on two components of one character. Both components are passed to
        /// Util.DuplicateComponents, and the copies of the picks are looked up in the resulting
        /// component. Borders are rebuilt there and BuildBridge runs on it. A wait cursor and a
        /// render block cover the work, and any failure, including missing borders, recovers the
        /// undo key.
        /// </summary>
        bool BridgeAcrossMeshes(Edge edge,
            int segs,
            bool externalCall,
            bool createRecordKeyNeeded,
            bool canConfirmRecordKey,
            bool curvedStyle,
            float twistA,
            float twistB,
            CurveCharacter lookupPathCurveCharacter,
            CurveCharacter lookupScaleCurveCharacter,
            bool usingSplineTangentSpaceMatrix,
            bool scaleAtLineListCorners,
            bool alignToX,
            bool alignToY,
            bool alignToZ)
        {
            bool result = false;
            // The previous cursor is restored at the end whatever happens.
            Cursor cursorBack = modelDesigner.mainForm.Cursor;
            modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
            ArrayList arChsCreated = new ArrayList();
            arChsCreated.Add(edge.component.characterHolder);
            ArrayList arRecordedComponents = new ArrayList();
            arRecordedComponents.Add(new ArrayList());
            ArrayList arCreatedComponents = new ArrayList();
            arCreatedComponents.Add(new ArrayList());
            if (createRecordKeyNeeded)
            {
                // This path records component frames for the character rather than per-polygon
                // data.
                modelDesigner.undoRedoManager.CreateTemperaryComponentsFramesKey("Bridge holes", arChsCreated, arRecordedComponents, null);
                if (!canConfirmRecordKey)
                {
                    modelDesigner.undoRedoManager.MoveTemporaryKeyToTemporaryKey2();
                }
                result = true;
            }

            // Rendering stays blocked until after the catch, so it is released on both success and
            // failure.
            graphicWindow.renderBlocked = true;

            try
            {
                Component compTarget = (Component)this.hintVertex.component;
                Component compSource = (Component)edge.component;

                compTarget.TidyUpSubobjectArrays();
                compSource.TidyUpSubobjectArrays();

                ArrayList arArray = new ArrayList();
                arArray.Add(compTarget);
                arArray.Add(compSource);

                // The original picks are saved so their copies can be found after duplication and
                // the fields restored afterwards.
                int vIndexSourceLookup = this.vertexUnderCursor.vertexIndexInArray;
                int edgeIndexSourceLookup = edge.edgeIndexInArray;

                Vertex vHintTargetLookup = this.hintVertex;

                Vertex vBtwTargetLookup = this.vertexUnderCursor;

                // The out component replaces compTarget; the picks are searched for in it.
                Util.DuplicateComponents((CharacterHolder)edge.component.characterHolder, arArray, true, true, out compTarget);

                ((CharacterHolder)compTarget.characterHolder).ComputeProfileData();
                compTarget.Selected = false;

                // A subdivided result is swapped for its base component, so bridging happens on
                // base geometry.
                if (compTarget.Subdivided)
                {
                    compTarget = (Component)compTarget.baseMeshComponent;
                }

                compTarget.TidyUpSubobjectArrays();

                Vertex vHintTarget = this.hintVertex;
                Vertex vBTWTarget = this.vertexUnderCursor;
                this.hintVertex = vHintTargetLookup;
                this.vertexUnderCursor = vBtwTargetLookup;

                Vertex vHintTarget1 = null;
                Vertex vBTWTarget1 = null;
                // Each copied vertex's splitVertex points back to its source, which identifies the
                // copies of the hint and cursor vertices; the last match wins.
                foreach (Vertex v in compTarget.ar_Vertexs)
                {
                    if (v.splitVertex == this.hintVertex)
                    {
                        vHintTarget1 = v;
                    }
                    if (v.splitVertex == this.vertexUnderCursor)
                    {
                        vBTWTarget1 = v;
                    }
                }
                this.hintVertex = vHintTarget1;
                this.vertexUnderCursor = vBTWTarget1;

                Edge edgeSource1 = null;
                // The copied edge is found the same way, through splitEdge.
                foreach (Edge e in compTarget.ar_Edges)
                {
                    if (compTarget.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge == edge)
                    {
                        edgeSource1 = e;
                        break;
                    }
                }

                edge = edgeSource1;

                compTarget.ClearSubObjectMarkers();
                Util.BuildBorders(compTarget);

                Border borderSource1 = null;

                if (compTarget.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].border != null && !compTarget.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].border.hasBranches)
                {
                    borderSource1 = (Border)compTarget.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].border;
                }

                // The original first border is set aside and replaced by the copy's border, found
                // through an open edge at the copied hint vertex.
                Border b = bridgingBorder;
                bridgingBorder = null;
                // Only open edges at the hint vertex whose border is unbranched qualify, and the
                // first one found is used.
                foreach (Edge e in BaseVertex.GetEdgeArray(this.hintVertex))
                {
                    if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                    {
                        if (compTarget.ar_EdgeModelingAidInfos[e.edgeIndexInArray].border != null && !compTarget.ar_EdgeModelingAidInfos[e.edgeIndexInArray].border.hasBranches)
                        {
                            bridgingBorder = compTarget.ar_EdgeModelingAidInfos[e.edgeIndexInArray].border;
                            break;
                        }
                    }
                }

                // Border info is cleared before building; the two Border objects found remain in
                // use.
                compTarget.ClearBorderInfo();

                // Both borders must be found on the copy, with equal edge counts unless the option
                // allows otherwise.
                if (borderSource1 != null && bridgingBorder != null && (this.modelDesigner.AllowBridgeHolesWithDifferentEdgeNumber || borderSource1.edges.Count == bridgingBorder.edges.Count))
                {
                    BuildBridge(true, bridgingBorder, 
                        this.hintVertex, 
                        borderSource1, 
                        this.vertexUnderCursor,
                        segs,
                        -1,
                        !externalCall && ReverseOrder, 
                        !externalCall && UseVertexHint, 
                        false, 
                        curvedStyle, 
                        twistA, 
                        twistB, 
                        lookupPathCurveCharacter, 
                        lookupScaleCurveCharacter,
                        usingSplineTangentSpaceMatrix,
                        scaleAtLineListCorners,
                        alignToX,
                        alignToY,
                        alignToZ,
                        false);
                    // The original picks are restored so a later rebuild starts from the source
                    // components again.
                    bridgingBorder = b;
                    this.hintVertex = vHintTarget;
                    this.vertexUnderCursor = vBTWTarget;

                    if (compTarget.subdivisionComponent != null)
                    {
                        Component.SubDivideComponent(compTarget, compTarget.subdivisionLevel);
                    }

                    ((CharacterHolder)compTarget.characterHolder).ComputeProfileData();
                }
                else
                {
                    // Missing borders or unequal counts reset the picks and throw, handing control
                    // to the catch block below.
                    bridgingBorder = null;
                    borderUnderCursor = null;
                    vertexUnderCursor = null;
                    hintVertex = null;
                    throw new Exception();
                }

                ((CharacterHolder)edge.component.characterHolder).changeFlags.transformed = true;

                // Only calls that may confirm do so here.
                if (createRecordKeyNeeded & canConfirmRecordKey)
                {
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                }


                if (canConfirmRecordKey)
                {
                    bridgingBorder = null;
                    borderUnderCursor = null;
                    vertexUnderCursor = null;
                    hintVertex = null;
                }
                modelDesigner.graphicWindow.ResetCursor();
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
                if (!createRecordKeyNeeded)
                {
                    throw new Exception();
                }
                if (canConfirmRecordKey)
                {
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }
                else
                {
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey2();
                }
                result = false;
            }

            // The render block, the selection flag and the cursor are restored on every path.
            graphicWindow.renderBlocked = false;

            modelDesigner.changeFlags.selectionChanged = true;
            modelDesigner.mainForm.Cursor = cursorBack;
            return result;
        }

        /// <summary>
        /// Core builder. It orders both borders from matching start vertices in matching
        /// directions, copies B's border into A's component when they differ, sets up curved style
        /// and its path curve, then calls the equal- or different-count builder. Afterwards it
        /// recomputes smoothing groups for new and border vertices, removes both borders from their
        /// lists, and, when asked, rebuilds symmetry and updates the mesh. New geometry lands in
        /// A's component.
        /// </summary>
        void BuildBridge(bool updateMeshAndSymmetry,
            Border borderA,
            Vertex firstVertexA,
            Border borderB,
            Vertex firstVertexB,
            int segments,
            int segIn,
            bool opositeOrder,
            bool useHintingVertex,
            bool sameMesh,
            bool curvedStyle,
            float twistA,
            float twistB,
            CurveCharacter lookupPathCurveCharacter,
            CurveCharacter lookupScaleCurveCharacter,
            bool usingSplineTangentSpaceMatrix,
            bool scaleAtLineListCorners,
            bool alignToX,
            bool alignToY,
            bool alignToZ,
            bool canRemoveOverlapPolysIn)
        {
            Component cA = (Component)((Vertex)borderA.vertices[0]).component;
            Component cB = (Component)((Vertex)borderB.vertices[0]).component;
            Component.RecordEdgeSmoothingStates(cA);

            // Vertices that exist before the build; at the end, only vertices outside this list
            // plus border vertices get their smoothing groups recomputed.
            BaseVertex[] oldVertices = new BaseVertex[cA.ar_Vertexs.Length];
            for (int i = 0; i < oldVertices.Length; i++)
            {
                oldVertices[i] = cA.ar_Vertexs[i];
            }

            // Border vertices are collected per edge, so each appears twice; B's are added only
            // when B shares A's component.
            ArrayList arBorderVertices = new ArrayList();
            foreach (Edge e in borderA.edges)
            {
                arBorderVertices.Add(BaseEdge.GetVertA(e));
                arBorderVertices.Add(BaseEdge.GetVertB(e));
            }
            if (cA == cB)
            {
                foreach (Edge e in borderB.edges)
                {
                    arBorderVertices.Add(BaseEdge.GetVertA(e));
                    arBorderVertices.Add(BaseEdge.GetVertB(e));
                }
            }

            int totalNewVerts;
            int totalNewEdges;
            int totalNewPolys;
            // Room is reserved for the larger of the two edge counts at the given segment count.
            Util.ComputeNewGeometryForEdgeBridging(segments, Math.Max(borderA.edges.Count, borderB.edges.Count), out totalNewVerts, out totalNewEdges, out totalNewPolys);
            cA.AllocateNewGeometryInMemory(totalNewVerts, totalNewEdges, totalNewPolys);

            // With symmetry on for a same-mesh bridge, isForward becomes false when more border
            // edges are on the negative side; a tie keeps it true.
            bool isForward = true;
            if (sameMesh && modelDesigner.IsSymmetryFlagOn && cA.symmetryAxis > -1)
            {
                int totalPositive = 0;
                int totalNegative = 0;
                foreach (Edge e in borderA.edges)
                {
                    if (Edge.IsSymmetricalPositive(e))
                    {
                        totalPositive++;
                    }
                    else if (Edge.IsSymmetricalNegative(e))
                    {
                        totalNegative++;
                    }
                }
                if (cA == cB)
                {
                    foreach (Edge e in borderB.edges)
                    {
                        if (Edge.IsSymmetricalPositive(e))
                        {
                            totalPositive++;
                        }
                        else if (Edge.IsSymmetricalNegative(e))
                        {
                            totalNegative++;
                        }
                    }
                }
                if (totalNegative > totalPositive)
                {
                    isForward = false;
                }
            }

            ArrayList edgesA = null;
            ArrayList verticesA = null;
            ArrayList edgesB = null;
            ArrayList verticesB = null;

            // Maps B's local positions into A's local space: B's frame to world, then the inverse
            // of A's frame. It is only applied when the components differ.
            Matrix mBToA = cB.frame.CombinedTransformationMatrix * Matrix.Invert(cA.frame.CombinedTransformationMatrix);

            // Centers are averages of local border positions, and B's center is moved into A's
            // space.
            Vector3 vCenterA = Vector3.Zero;
            foreach (Vertex v in borderA.vertices)
            {
                vCenterA += v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
            }
            vCenterA *= 1f / borderA.vertices.Count;

            Vector3 vCenterB = Vector3.Zero;
            foreach (Vertex v in borderB.vertices)
            {
                vCenterB += v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
            }
            vCenterB *= 1f / borderB.vertices.Count;
            if (cA != cB)
            {
                vCenterB = Vector3.TransformCoordinate(vCenterB, mBToA);
            }

            // Start indices stay -1 until one of the three searches sets them.
            int startA = -1;
            int startB = -1;
            ReferenceBoolean reversedFound = null;

            // With the vertex hint, the starts are the hint vertices' indices; a hint that is not
            // on its border leaves -1, and no bridge is built.
            if (useHintingVertex)
            {
                for (int i = 0; i < borderA.vertices.Count; i++)
                {
                    if (borderA.vertices[i] == firstVertexA)
                    {
                        startA = i;
                        break;
                    }
                }
                for (int i = 0; i < borderB.vertices.Count; i++)
                {
                    if (borderB.vertices[i] == firstVertexB)
                    {
                        startB = i;
                        break;
                    }
                }
            }
            else if (borderA.vertices.Count == borderB.vertices.Count)
            {
                // Equal counts: every offset is tried in both directions, and the pairing with the
                // smallest summed distance wins. For 4 vertices at offset 1, forward pairs A0-B1,
                // A1-B2, A2-B3, A3-B0, and backward pairs A0-B1, A1-B0, A2-B3, A3-B2.
                float minTotalDist = float.MaxValue;
                int bestOffset = -1;
                int bestDirection = -1;
                for (int direction = 0; direction < 2; direction++)
                {
                    for (int offset = 0; offset < borderA.vertices.Count; offset++)
                    {
                        float totalDist = 0;
                        for (int i = 0; i < borderB.vertices.Count; i++)
                        {
                            Vertex vA = (Vertex)borderA.vertices[i];
                            // The backward direction steps B down from the offset: (count + offset
                            // - i) % count.
                            int indexB = (i + offset) % borderB.vertices.Count;
                            if (direction == 1)
                            {
                                indexB = (borderB.vertices.Count + offset - i) % borderB.vertices.Count;
                            }
                            Vertex vB = (Vertex)borderB.vertices[indexB];
                            Vector3 posA = vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX;
                            Vector3 posB = vB.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX;
                            if (cA != cB)
                            {
                                posB = Vector3.TransformCoordinate(posB, mBToA);
                            }
                            totalDist += (posA - posB).Length();
                        }
                        if (totalDist < minTotalDist)
                        {
                            minTotalDist = totalDist;
                            bestOffset = offset;
                            bestDirection = direction;
                        }
                    }
                }
                // A starts at 0 and B at the best offset, and the best direction is passed on so
                // it is not measured again.
                if (bestDirection > -1)
                {
                    startA = 0;
                    startB = bestOffset;
                    reversedFound = new ReferenceBoolean(bestDirection == 1);
                }
            }
            else
            {
                // Different counts: each pair (A i, B j) scores the distance from B j to the line
                // from A i toward A i shifted by the center offset, plus their direct distance.
                // The lowest finite score gives the starts.
                float minDist = float.MaxValue;
                for (int i = 0; i < borderA.vertices.Count; i++)
                {
                    Vertex vA = (Vertex)borderA.vertices[i];
                    Vector3 posA = vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX;
                    Vector3 posAMoved = posA + vCenterB - vCenterA;
                    for (int j = 0; j < borderB.vertices.Count; j++)
                    {
                        Vertex vB = (Vertex)borderB.vertices[j];
                        Vector3 posB = vB.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX;
                        if (cA != cB)
                        {
                            posB = Vector3.TransformCoordinate(posB, mBToA);
                        }
                        float dist = My3DUtil.GetPointToLineDistance(posB, posA, posAMoved) + (posA - posB).Length();
                        if (!float.IsInfinity(dist) && !float.IsNaN(dist) && dist < minDist)
                        {
                            startA = i;
                            startB = j;
                            minDist = dist;
                        }
                    }
                }
            }

            // Without both starts, no lists are made and edgesA stays null, so nothing below is
            // built.
            if (startA != -1 && startB != -1)
            {
                bool reversed = false;
                // The direction comes from the full search if it ran, otherwise from summed
                // distances for equal counts, otherwise from the side test below.
                if (reversedFound != null)
                {
                    reversed = reversedFound.b;
                }
                else if (borderA.vertices.Count == borderB.vertices.Count)
                {
                    // Both directions from the fixed starts are summed; backward wins only when it
                    // is strictly shorter.
                    float[] totalDists = new float[2];
                    for (int direction = 0; direction < 2; direction++)
                    {
                        for (int i = 0; i < borderA.vertices.Count; i++)
                        {
                            Vertex vA = (Vertex)borderA.vertices[(i + startA) % borderA.vertices.Count];
                            Vertex vB = (Vertex)borderB.vertices[(i + startB) % borderB.vertices.Count];
                            if (direction == 1)
                            {
                                vB = (Vertex)borderB.vertices[(borderB.vertices.Count - i + startB) % borderB.vertices.Count];
                            }
                            Vector3 posA = vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX;
                            Vector3 posB = vB.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX;
                            if (cA != cB)
                            {
                                posB = Vector3.TransformCoordinate(posB, mBToA);
                            }
                            totalDists[direction] += (posA - posB).Length();
                        }
                    }
                    reversed = totalDists[1] < totalDists[0];
                }
                else
                {
                    // Side test: the neighbor directions at each start are projected onto the
                    // plane across the center axis, and the sides they turn toward the axis are
                    // compared. A negative dot means the borders run in opposite ways.
                    for (int pass = 0; pass < 2; pass++)
                    {
                        Vertex vA = (Vertex)borderA.vertices[startA];
                        Vertex vANext = (Vertex)borderA.vertices[(startA + 1) % borderA.vertices.Count];
                        Vertex vAPrev = (Vertex)borderA.vertices[(borderA.vertices.Count + startA - 1) % borderA.vertices.Count];
                        Vertex vB = (Vertex)borderB.vertices[startB];
                        Vertex vBNext = (Vertex)borderB.vertices[(startB + 1) % borderB.vertices.Count];
                        Vertex vBPrev = (Vertex)borderB.vertices[(borderB.vertices.Count + startB - 1) % borderB.vertices.Count];
                        // The second pass swaps B's neighbors and inverts the result; it runs only
                        // when no test in the first pass gave a nonzero answer.
                        if (pass == 1)
                        {
                            Vertex vTemp = vBNext;
                            vBNext = vBPrev;
                            vBPrev = vTemp;
                        }

                        // Axis from A's center to B's center, in A's space.
                        Vector3 vAxis = My3DUtil.NormalizeVector3(vCenterB - vCenterA);
                        Vector3 posA = vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX;
                        Vector3 posB = vB.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX;
                        if (cA != cB)
                        {
                            posB = Vector3.TransformCoordinate(posB, mBToA);
                        }
                        // Points on the center axis level with each start vertex; the vectors from
                        // a start to these points are what the side cross products use.
                        Vector3 vAxisPtA = vCenterA + vAxis * Vector3.Dot(posA - vCenterA, vAxis);
                        Vector3 vAxisPtB = vCenterB + vAxis * Vector3.Dot(posB - vCenterB, vAxis);

                        Vector3 vDirANext = vANext.component.ar_VertexGeometryInfos[vANext.vertexIndexInArray].vPos_XXX - posA;
                        // Neighbor directions lose their axis component, so only the turn around
                        // the axis is compared.
                        vDirANext = My3DUtil.NormalizeVector3(vDirANext - vAxis * Vector3.Dot(vDirANext, vAxis));
                        Vector3 posBNext = vBNext.component.ar_VertexGeometryInfos[vBNext.vertexIndexInArray].vPos_XXX;
                        if (cA != cB)
                        {
                            posBNext = Vector3.TransformCoordinate(posBNext, mBToA);
                        }
                        Vector3 vDirBNext = posBNext - posB;
                        vDirBNext = My3DUtil.NormalizeVector3(vDirBNext - vAxis * Vector3.Dot(vDirBNext, vAxis));
                        Vector3 vSideANext = My3DUtil.NormalizeVector3(Vector3.Cross(vDirANext, vAxisPtA - posA));
                        Vector3 vSideBNext = My3DUtil.NormalizeVector3(Vector3.Cross(vDirBNext, vAxisPtB - posB));

                        Vector3 vDirAPrev = vAPrev.component.ar_VertexGeometryInfos[vAPrev.vertexIndexInArray].vPos_XXX - posA;
                        vDirAPrev = My3DUtil.NormalizeVector3(vDirAPrev - vAxis * Vector3.Dot(vDirAPrev, vAxis));
                        Vector3 posBPrev = vBPrev.component.ar_VertexGeometryInfos[vBPrev.vertexIndexInArray].vPos_XXX;
                        if (cA != cB)
                        {
                            posBPrev = Vector3.TransformCoordinate(posBPrev, mBToA);
                        }
                        Vector3 vDirBPrev = posBPrev - posB;
                        vDirBPrev = My3DUtil.NormalizeVector3(vDirBPrev - vAxis * Vector3.Dot(vDirBPrev, vAxis));
                        Vector3 vSideAPrev = My3DUtil.NormalizeVector3(Vector3.Cross(vDirAPrev, vAxisPtA - posA));
                        Vector3 vSideBPrev = My3DUtil.NormalizeVector3(Vector3.Cross(vDirBPrev, vAxisPtB - posB));

                        float dotNext = Vector3.Dot(vSideANext, vSideBNext);
                        float dotPrev = Vector3.Dot(vSideAPrev, vSideBPrev);
                        bool decided = false;
                        // Tests are tried in order: next sides, previous sides, then the raw next
                        // or previous directions; zero results fall through to the next test.
                        if (dotNext != 0)
                        {
                            reversed = dotNext < 0;
                            decided = true;
                        }
                        else if (dotPrev != 0)
                        {
                            reversed = dotPrev < 0;
                            decided = true;
                        }
                        else if (vDirANext != Vector3.Zero && vDirBNext != Vector3.Zero)
                        {
                            reversed = Vector3.Dot(vDirANext, vDirBNext) < 0;
                            decided = true;
                        }
                        else if (vDirAPrev != Vector3.Zero && vDirBPrev != Vector3.Zero)
                        {
                            reversed = Vector3.Dot(vDirAPrev, vDirBPrev) < 0;
                            decided = true;
                        }
                        if (decided)
                        {
                            if (pass == 1)
                            {
                                reversed = !reversed;
                            }
                            break;
                        }
                    }
                }

                // The reverse-order option flips whatever direction was found.
                if (opositeOrder)
                {
                    reversed = !reversed;
                }

                edgesA = new ArrayList();
                verticesA = new ArrayList();
                edgesB = new ArrayList();
                verticesB = new ArrayList();
                // The lists are rotated so index 0 is the start vertex. Index i pairs vertex i
                // with edge i, which the polygon step treats as running from vertex i to vertex i
                // + 1.
                for (int i = 0; i < borderA.vertices.Count; i++)
                {
                    int index = (startA + i) % borderA.edges.Count;
                    edgesA.Add(borderA.edges[index]);
                    verticesA.Add(borderA.vertices[index]);
                }
                for (int i = 0; i < borderB.vertices.Count; i++)
                {
                    int index = (startB + i) % borderB.edges.Count;
                    edgesB.Add(borderB.edges[index]);
                    verticesB.Add(borderB.vertices[index]);
                }

                // Reversal keeps vertex 0 as the start and reverses the rest, while all edges
                // reverse. So [v0 v1 v2 v3] becomes [v0 v3 v2 v1] and [e0 e1 e2 e3] becomes [e3 e2
                // e1 e0], and edge i still joins vertex i and i + 1.
                if (reversed)
                {
                    ArrayList edgesReversed = new ArrayList();
                    for (int i = edgesB.Count - 1; i > -1; i--)
                    {
                        edgesReversed.Add(edgesB[i]);
                    }
                    ArrayList verticesReversed = new ArrayList();
                    verticesReversed.Add(verticesB[0]);
                    for (int i = verticesB.Count - 1; i > 0; i--)
                    {
                        verticesReversed.Add(verticesB[i]);
                    }
                    edgesB = edgesReversed;
                    verticesB = verticesReversed;
                }

                // connectOrderOffset rotates B after the direction is fixed. C# % keeps the sign,
                // so negative indices are wrapped by adding the count.
                if (bridgingInfo != null)
                {
                    int connectOrderOffset = bridgingInfo.connectOrderOffset;
                    ArrayList edgesShifted = new ArrayList();
                    for (int i = 0; i < edgesB.Count; i++)
                    {
                        int index = (i + connectOrderOffset) % edgesB.Count;
                        // For example, offset -1 on 4 entries: (0 - 1) % 4 is -1, which wraps to
                        // 3.
                        if (index < 0)
                        {
                            index += edgesB.Count;
                        }
                        edgesShifted.Add(edgesB[index]);
                    }
                    ArrayList verticesShifted = new ArrayList();
                    for (int i = 0; i < verticesB.Count; i++)
                    {
                        int index = (i + connectOrderOffset) % verticesB.Count;
                        if (index < 0)
                        {
                            index += verticesB.Count;
                        }
                        verticesShifted.Add(verticesB[index]);
                    }
                    edgesB = edgesShifted;
                    verticesB = verticesShifted;
                }
            }

            if (edgesA != null)
            {
                // Copies of B's lists taken before any remapping; curved info needs the vertices
                // in their own component.
                ArrayList edgesBOriginal = new ArrayList();
                foreach (Edge e in edgesB)
                {
                    edgesBOriginal.Add(e);
                }
                ArrayList verticesBOriginal = new ArrayList();
                foreach (Vertex v in verticesB)
                {
                    verticesBOriginal.Add(v);
                }

                // B lies in another component: its border vertices and edges are copied into A's
                // component with positions mapped by mBToA, and edgesB and verticesB switch to the
                // copies. The original B geometry is not changed here.
                if (cA != cB)
                {
                    ArrayList arEdgesB = new ArrayList();
                    foreach (Edge e in edgesB)
                    {
                        arEdgesB.Add(e);
                    }
                    ArrayList arVerticesB = new ArrayList();
                    foreach (Edge e in arEdgesB)
                    {
                        Vertex vA = (Vertex)BaseEdge.GetVertA(e);
                        Vertex vB = (Vertex)BaseEdge.GetVertB(e);
                        if (!arVerticesB.Contains(vA))
                        {
                            arVerticesB.Add(vA);
                        }
                        if (!arVerticesB.Contains(vB))
                        {
                            arVerticesB.Add(vB);
                        }
                    }

                    // Each B vertex gets exactly one copy, found through the table, even though it
                    // appears on two edges.
                    Hashtable tbVertexCopies = new Hashtable();
                    foreach (Vertex v in arVerticesB)
                    {
                        Vertex vNew = new Vertex(cA);
                        cA.AddVertexIntoArray(vNew);
                        tbVertexCopies[v] = vNew;
                        cA.ar_VertexGeometryInfos[vNew.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, mBToA);
                    }

                    Hashtable tbEdgeCopies = new Hashtable();
                    foreach (Edge e in arEdgesB)
                    {
                        Edge eNew = new Edge(cA);
                        cA.AddEdgeIntoArray(eNew);
                        tbEdgeCopies[e] = eNew;
                        // Copied edges keep their selection flag.
                        eNew.selected = e.selected;
                        Vertex vA = (Vertex)BaseEdge.GetVertA(e);
                        Vertex vB = (Vertex)BaseEdge.GetVertB(e);
                        Vertex vANew = (Vertex)tbVertexCopies[vA];
                        Vertex vBNew = (Vertex)tbVertexCopies[vB];
                        cA.ar_EdgeGeometryInfos[eNew.edgeIndexInArray].vertA = vANew.vertexIndexInArray;
                        cA.ar_EdgeGeometryInfos[eNew.edgeIndexInArray].vertB = vBNew.vertexIndexInArray;
                        BaseVertex.AddEdge(vANew, eNew);
                        BaseVertex.AddEdge(vBNew, eNew);
                    }

                    ArrayList edgesBNew = new ArrayList();
                    foreach (Edge e in edgesB)
                    {
                        edgesBNew.Add(tbEdgeCopies[e]);
                    }
                    edgesB = edgesBNew;

                    ArrayList verticesBNew = new ArrayList();
                    foreach (Vertex v in verticesB)
                    {
                        verticesBNew.Add(tbVertexCopies[v]);
                    }
                    verticesB = verticesBNew;
                }

                // Curved style needs at least two segments; the later checks can turn it off as
                // well.
                CurveCharacter ccPath = lookupPathCurveCharacter;
                if (segments <= 1)
                {
                    curvedStyle = false;
                }
                CurvedInfo curvedInfoA = null;
                CurvedInfo curvedInfoB = null;
                // CurvedInfo for A uses A's lists, and for B the original lists, so each center
                // and normal is taken to world space from its own component.
                if (curvedStyle)
                {
                    curvedInfoA = new CurvedInfo(verticesA, edgesA, true);
                    curvedInfoB = new CurvedInfo(verticesBOriginal, edgesBOriginal, false);
                    Vector3 vDist = curvedInfoB.vCenter - curvedInfoA.vCenter;
                    Vector3 vDir = My3DUtil.NormalizeVector3(vDist);
                    // Curved style is dropped when both border centers coincide, since there is no
                    // direction between them.
                    if (vDir == Vector3.Zero)
                    {
                        curvedStyle = false;
                        ccPath = null;
                        curvedInfoA = null;
                        curvedInfoB = null;
                    }
                    else if (ccPath == null)
                    {
                        // No path curve was chosen, so a two-point curve named from Bridge_Path is
                        // made, added to the scene and selected in the list. This needs both
                        // border normals to be nonzero; otherwise the final check below turns
                        // curved style off.
                        if (curvedInfoA.vNormal != Vector3.Zero && curvedInfoB.vNormal != Vector3.Zero)
                        {
                            Vector3 vDirBack = -vDir;
                            float angleMax = MathHelper.Pi;
                            float angleHalf = MathHelper.PiOver2;
                            float factorMin = 0f;
                            float factorMid = 2.1f;
                            float factorMax = 5f;

                            // Tangent length factors grow with the angle between the center
                            // direction and each border's normal, linearly from 0 at 0 degrees
                            // through 2.1 at 90 degrees to 5 at 180 degrees. For example, 45
                            // degrees gives 0.5 × 0 + 0.5 × 2.1 = 1.05, and 135 degrees gives 0.5
                            // × 2.1 + 0.5 × 5 = 3.55.
                            float factorA;
                            float angleA = My3DUtil.GetAngleBetweenTwoVectors(vDir, curvedInfoA.vNormal);
                            if (angleA < angleHalf)
                            {
                                factorA = (angleHalf - angleA) / angleHalf * factorMin + angleA / angleHalf * factorMid;
                            }
                            else
                            {
                                factorA = (angleMax - angleHalf - (angleA - angleHalf)) / angleHalf * factorMid + (angleA - angleHalf) / angleHalf * factorMax;
                            }

                            float factorB;
                            // B's factor uses the reversed direction, since its end of the path
                            // points back toward A.
                            float angleB = My3DUtil.GetAngleBetweenTwoVectors(vDirBack, curvedInfoB.vNormal);
                            if (angleB < angleHalf)
                            {
                                factorB = (angleHalf - angleB) / angleHalf * factorMin + angleB / angleHalf * factorMid;
                            }
                            else
                            {
                                factorB = (angleMax - angleHalf - (angleB - angleHalf)) / angleHalf * factorMid + (angleB - angleHalf) / angleHalf * factorMax;
                            }

                            // Tangents scale with the distance between the centers, and B's
                            // tangent points against its normal.
                            Vector3 vTangentA = factorA * curvedInfoA.vNormal * vDist.Length();
                            Vector3 vTangentB = -factorB * curvedInfoB.vNormal * vDist.Length();

                            ArrayList arPathPoints = new ArrayList();
                            arPathPoints.Add(curvedInfoA.vCenter);
                            arPathPoints.Add(curvedInfoB.vCenter);
                            // The path's endpoints are the two border centers in world space.
                            CharacterHolder chPath = CreateCurveOp.CreateCurveObject(modelDesigner, arPathPoints, false);
                            ArrayList arExistingNames = modelDesigner.AllExitingCharacterNames;
                            chPath.name = My3DUtil.GetUniqueName(arExistingNames, "Bridge_Path");
                            ccPath = (CurveCharacter)chPath.character;
                            Curve curvePath = (Curve)ccPath.curves[0];
                            CubicPoint ptStart = (CubicPoint)curvePath.points[0];
                            CubicPoint ptEnd = (CubicPoint)curvePath.points[1];
                            // Tangents are built in world space and converted into the curve's own
                            // space before being set as in and out tangents.
                            Vector3 vTangent = Vector3.TransformNormal(vTangentA, Matrix.Invert(ccPath.GetCurveSpaceMatrix()));
                            ptStart.outTangent = vTangent;
                            ptStart.inTangent = vTangent;
                            vTangent = Vector3.TransformNormal(vTangentB, Matrix.Invert(ccPath.GetCurveSpaceMatrix()));
                            ptEnd.outTangent = vTangent;
                            ptEnd.inTangent = vTangent;
                            curvePath.SetupSegments(false);
                            curvePath.ComputeSegmentLength(false);
                            // The new curve starts at A, so A is mapped to its start point.
                            curvedInfoA.mappedToSplineStartPoint = true;
                            curvedInfoB.mappedToSplineStartPoint = false;

                            // The curve is added to the scene list and the view, refreshed, and
                            // left unselected.
                            modelDesigner.meshSplineCharacters.Add(chPath);
                            graphicWindow.AddCharacter(chPath.CharacterObject);
                            chPath.changeFlags.transformed = true;
                            chPath.changeFlags.visibilityChanged = true;
                            modelDesigner.UpdateCharacter(chPath);
                            chPath.Selected = false;
                            // Stored so CancelResult can delete the curve and the reset button can
                            // reselect it. bridgingInfo is set on interactive calls, and external
                            // calls never use curved style.
                            bridgingInfo.createdPathCurve = chPath;

                            // The path list is rebuilt sorted with the new name, and the new curve
                            // is selected with the change handler blocked, so no extra rebuild is
                            // queued.
                            ArrayList arPathCurveNames = new ArrayList();
                            foreach (string name in cmbxPathCurve.Items)
                            {
                                arPathCurveNames.Add(name);
                            }
                            arPathCurveNames.Add(bridgingInfo.createdPathCurve.name);
                            if (arPathCurveNames.Count > 1)
                            {
                                arPathCurveNames.Sort();
                            }
                            cmbxPathCurve.Items.Clear();
                            int selectedIndex = -1;
                            for (int i = 0; i < arPathCurveNames.Count; i++)
                            {
                                string name = (string)arPathCurveNames[i];
                                cmbxPathCurve.Items.Add(name);
                                if (name == bridgingInfo.createdPathCurve.name)
                                {
                                    selectedIndex = i;
                                }
                            }
                            curve_SelectedIndexChangedBlocked = true;
                            cmbxPathCurve.SelectedIndex = selectedIndex;
                            curve_SelectedIndexChangedBlocked = false;
                        }
                    }
                    else
                    {
                        // A chosen path must have more than one point and be open; otherwise
                        // curved style is dropped.
                        Curve curvePath = (Curve)ccPath.curves[0];
                        if (curvePath.points.Count > 1 && !curvePath.isEnclosed)
                        {
                            Vector3 vStart = default(Vector3);
                            Vector3 vEnd = default(Vector3);
                            ccPath.GetPointInfo(0, 0, out vStart);
                            ccPath.GetPointInfo(0, curvePath.points.Count - 1, out vEnd);
                            // Whichever border center is closer to the curve's first point is
                            // mapped to it; ties go to B.
                            if ((curvedInfoA.vCenter - vStart).Length() < (curvedInfoB.vCenter - vStart).Length())
                            {
                                curvedInfoA.mappedToSplineStartPoint = true;
                                curvedInfoB.mappedToSplineStartPoint = false;
                            }
                            else
                            {
                                curvedInfoA.mappedToSplineStartPoint = false;
                                curvedInfoB.mappedToSplineStartPoint = true;
                            }
                            // A line-list path sets one segment per line, so 4 points give 3
                            // segments.
                            if (ccPath.lineList)
                            {
                                segments = curvePath.points.Count - 1;
                            }
                        }
                        else
                        {
                            curvedStyle = false;
                            ccPath = null;
                            curvedInfoA = null;
                            curvedInfoB = null;
                        }
                    }
                    // Final guard: curved style needs a curve and more than one segment; for
                    // example, a two-point line list gives 1 segment and turns it off.
                    if (ccPath == null || segments <= 1)
                    {
                        curvedStyle = false;
                        ccPath = null;
                        curvedInfoA = null;
                        curvedInfoB = null;
                    }
                }

                // Equal edge counts get one quad per edge pair; otherwise the mapped
                // quad-and-triangle layout is used.
                if (edgesA.Count == edgesB.Count)
                {
                    BuildBrigdge_EqualEdgeNumBer(cA, segments, segIn, verticesA, verticesB, edgesA, edgesB, curvedStyle, twistA, twistB, ccPath, lookupScaleCurveCharacter, usingSplineTangentSpaceMatrix, scaleAtLineListCorners, alignToX, alignToY, alignToZ, curvedInfoA, curvedInfoB, canRemoveOverlapPolysIn);
                }
                else
                {
                    BuildBrigdge_DifferentEdgeNumBer(cA, segments, verticesA, verticesB, edgesA, edgesB, curvedStyle, twistA, twistB, ccPath, lookupScaleCurveCharacter, usingSplineTangentSpaceMatrix, scaleAtLineListCorners, alignToX, alignToY, alignToZ, curvedInfoA, curvedInfoB);
                }

                foreach (Edge e in cA.ar_Edges)
                {
                    if (e != null)
                    {
                        Edge.SetupOldNewFlag(e);
                    }
                }
                // generalFlag marks vertices for smoothing: it is set on all, cleared on
                // pre-existing ones, and set again on border ones. Only flagged vertices get
                // smoothing groups from the hard edge threshold.
                foreach (BaseVertex bv in cA.ar_Vertexs)
                {
                    if (bv != null)
                    {
                        bv.generalFlag = true;
                    }
                }
                foreach (BaseVertex bv in oldVertices)
                {
                    if (bv != null)
                    {
                        bv.generalFlag = false;
                    }
                }
                foreach (BaseVertex bv in arBorderVertices)
                {
                    bv.generalFlag = true;
                }
                foreach (BaseVertex bv in cA.ar_Vertexs)
                {
                    if (bv != null && bv.generalFlag)
                    {
                        BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(bv, Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle), false, true);
                    }
                }

                // The used borders are removed from their components' lists.
                cA.borders.Remove(borderA);
                cB.borders.Remove(borderB);

                // Symmetry is rebuilt only for same-mesh bridges with symmetry on and an axis set.
                if (updateMeshAndSymmetry)
                {
                    if (sameMesh && modelDesigner.IsSymmetryFlagOn && cA.symmetryAxis > -1)
                    {
                        Util.RebuildSymmetrySide(cA, isForward);
                    }
                    cA.UpdateMesh();
                    ((CharacterHolder)cA.characterHolder).ComputeProfileData();
                }
            }
            modelDesigner.changeFlags.selectionChanged = true;
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Builds one quad per border edge pair between same-sized borders, then optional rings.
        /// With overlap removal allowed and a single or fixed segment count, it first looks for
        /// straight quad strips already joining the two borders. When such strips are found, the
        /// bridge takes their segment count and spacing, and then those strips and the new columns
        /// beside them are removed and welded. Otherwise, with one segment, a single quad already
        /// joining a pair of edges is removed and welded the same way.
        /// </summary>
        void BuildBrigdge_EqualEdgeNumBer(Component component,
            int segments,
            int segIn,
            ArrayList verticesA,
            ArrayList verticesB,
            ArrayList edgesA,
            ArrayList edgesB,
            bool curvedStyle,
            float twistA,
            float twistB,
            CurveCharacter curveCharacter,
            CurveCharacter lookupScaleCurveCharacter,
            bool usingSplineTangentSpaceMatrix,
            bool scaleAtLineListCorners,
            bool alignToX,
            bool alignToY,
            bool alignToZ,
            CurvedInfo curvedInfoA,
            CurvedInfo curvedInfoB,
            bool canRemoveOverlapPolysIn)
        {
            // If any polygon beside either border is marked nonsymmetry, every new polygon gets
            // the mark too.
            bool isNonsymmetry = false;
            foreach (Edge e in edgesA)
            {
                BasePolygon polyA = BaseEdge.GetPolyA(e);
                BasePolygon polyB = BaseEdge.GetPolyB(e);
                if ((polyA != null && polyA.isNonsymmetryPolygon) || (polyB != null && polyB.isNonsymmetryPolygon))
                {
                    isNonsymmetry = true;
                    break;
                }
            }
            foreach (Edge e in edgesB)
            {
                BasePolygon polyA = BaseEdge.GetPolyA(e);
                BasePolygon polyB = BaseEdge.GetPolyB(e);
                if ((polyA != null && polyA.isNonsymmetryPolygon) || (polyB != null && polyB.isNonsymmetryPolygon))
                {
                    isNonsymmetry = true;
                    break;
                }
            }

            bool removeOverlapStrips = false;
            ArrayList arStrips = new ArrayList();
            ArrayList arStripEdgeIndices = new ArrayList();
            ArrayList arStripSidesA = new ArrayList();
            ArrayList arStripSidesB = new ArrayList();
            ArrayList arSegmentRatios = null;

            // Overlap removal runs only when it is enabled and either one segment was asked for or
            // segIn is positive; interactive bridging never enables it.
            if ((segments == 1 || segIn > 0) & canRemoveOverlapPolysIn)
            {
                int minStripLength = int.MaxValue;
                ArrayList arFoundStrips = new ArrayList();
                ArrayList arFoundEdgeIndices = new ArrayList();
                ArrayList arFoundSidesA = new ArrayList();
                ArrayList arFoundSidesB = new ArrayList();
                ArrayList arFoundStraight = new ArrayList();
                // For each A edge, walks across quads from its open side, keeping two side chains
                // of vertices, until it reaches the matching B edge with no polygon beyond it.
                for (int i = 0; i < edgesA.Count; i++)
                {
                    Edge edge = (Edge)edgesA[i];
                    ArrayList arSideA = new ArrayList();
                    ArrayList arSideB = new ArrayList();
                    BaseVertex bvA = BaseEdge.GetVertA(edge);
                    BaseVertex bvB = BaseEdge.GetVertB(edge);
                    Polygon polyA = (Polygon)BaseEdge.GetPolyA(edge);
                    Polygon polyB = (Polygon)BaseEdge.GetPolyB(edge);
                    // Only edges with exactly one polygon start a walk.
                    if (polyA == null || polyB == null)
                    {
                        ArrayList arStripPolys = new ArrayList();
                        ArrayList arStripEdges = new ArrayList();
                        Edge edgeCurrent = edge;
                        Polygon polyNext;
                        for (Polygon polyCurrent = polyA != null ? polyA : polyB; polyCurrent != null; polyCurrent = polyNext)
                        {
                            arStripEdges.Add(edgeCurrent);
                            arSideA.Add(bvA);
                            arSideB.Add(bvB);
                            // The opposite edge of the current quad continues the walk; a non-quad
                            // or a revisited edge ends it.
                            Edge edgeOpposite = Util.GetQuadPolygonCrossOppositeEge(edgeCurrent, polyCurrent);
                            polyNext = null;
                            if (edgeOpposite == null || arStripEdges.Contains(edgeOpposite))
                            {
                                break;
                            }
                            arStripPolys.Add(polyCurrent);
                            BaseVertex bvOppositeA = BaseEdge.GetVertA(edgeOpposite);
                            BaseVertex bvOppositeB = BaseEdge.GetVertB(edgeOpposite);
                            // The chains keep to their sides: if the current A-side vertex shares
                            // an edge with the opposite edge's first vertex, that vertex continues
                            // the A chain.
                            bool connected = false;
                            foreach (BaseEdge be in BaseVertex.GetEdgeArray(bvA))
                            {
                                Edge e = (Edge)be;
                                BaseVertex bvEdgeA = BaseEdge.GetVertA(e);
                                BaseVertex bvEdgeB = BaseEdge.GetVertB(e);
                                if (bvEdgeA == bvOppositeA || bvEdgeB == bvOppositeA)
                                {
                                    connected = true;
                                    break;
                                }
                            }
                            if (connected)
                            {
                                bvA = bvOppositeA;
                                bvB = bvOppositeB;
                            }
                            else
                            {
                                bvA = bvOppositeB;
                                bvB = bvOppositeA;
                            }
                            Polygon polyOppositeA = (Polygon)BaseEdge.GetPolyA(edgeOpposite);
                            Polygon polyOppositeB = (Polygon)BaseEdge.GetPolyB(edgeOpposite);
                            // The next quad is the one across the opposite edge from the current
                            // quad; null ends the walk at a border.
                            polyNext = polyOppositeA != polyCurrent ? polyOppositeA : polyOppositeB;
                            // A strip counts only when it ends exactly on the paired B edge and
                            // spans at least two polygons.
                            if (polyNext == null && edgeOpposite == (Edge)edgesB[i])
                            {
                                if (arStripPolys.Count <= 1)
                                {
                                    break;
                                }
                                arSideA.Add(bvA);
                                arSideB.Add(bvB);
                                // A strip is straight when every vertex of each side lies within
                                // 10% of that side's end-to-end length from the line through its
                                // ends; for example, with a length of 10, a vertex 1.2 off the
                                // line fails.
                                bool isStraight = true;
                                for (int side = 0; side < 2; side++)
                                {
                                    ArrayList arSide = side == 0 ? arSideA : arSideB;
                                    Vertex vFirst = (Vertex)arSide[0];
                                    Vertex vLast = (Vertex)arSide[arSide.Count - 1];
                                    Vector3 posFirst = component.ar_VertexGeometryInfos[vFirst.vertexIndexInArray].vPos_XXX;
                                    Vector3 posLast = component.ar_VertexGeometryInfos[vLast.vertexIndexInArray].vPos_XXX;
                                    float length = (posFirst - posLast).Length();
                                    for (int k = 0; k < arSide.Count - 1; k++)
                                    {
                                        Vertex v = (Vertex)arSide[k];
                                        if (My3DUtil.GetPointToLineDistance(component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, posFirst, posLast) > 0.1f * length)
                                        {
                                            isStraight = false;
                                            break;
                                        }
                                    }
                                    if (!isStraight)
                                    {
                                        break;
                                    }
                                }
                                arFoundStrips.Add(arStripPolys);
                                arFoundEdgeIndices.Add(i);
                                arFoundSidesA.Add(arSideA);
                                arFoundSidesB.Add(arSideB);
                                arFoundStraight.Add(isStraight);
                                // minStripLength is the length of the shortest straight strip;
                                // non-straight strips do not affect it.
                                if (isStraight && minStripLength > arStripPolys.Count)
                                {
                                    minStripLength = arStripPolys.Count;
                                }
                                break;
                            }
                            edgeCurrent = edgeOpposite;
                        }
                    }
                }

                // Only straight strips of exactly the shortest length are kept.
                if (arFoundStrips.Count > 0)
                {
                    for (int i = 0; i < arFoundStrips.Count; i++)
                    {
                        ArrayList arStripPolys = (ArrayList)arFoundStrips[i];
                        if ((bool)arFoundStraight[i] && arStripPolys.Count == minStripLength)
                        {
                            arStrips.Add(arStripPolys);
                            arStripEdgeIndices.Add(arFoundEdgeIndices[i]);
                            arStripSidesA.Add(arFoundSidesA[i]);
                            arStripSidesB.Add(arFoundSidesB[i]);
                        }
                    }
                    if (arStrips.Count > 0)
                    {
                        // When segIn is not set or equals the strip length, segments becomes the
                        // strip length and the ring spacing follows the first strip's A side. For
                        // example, side lengths 1 and 3 give cumulative lengths 1 and 4 and a
                        // ratio of 0.25. A NaN or infinite ratio drops the spacing, leaving
                        // uniform rings.
                        if (segIn < 1 || segIn == minStripLength)
                        {
                            segments = minStripLength;
                            removeOverlapStrips = true;
                            ArrayList arFirstSide = (ArrayList)arStripSidesA[0];
                            float totalLength = 0;
                            float[] lengths = new float[arFirstSide.Count - 1];
                            for (int i = 1; i < arFirstSide.Count; i++)
                            {
                                Vertex v = (Vertex)arFirstSide[i];
                                Vertex vPrev = (Vertex)arFirstSide[i - 1];
                                Vector3 pos = component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                                Vector3 posPrev = component.ar_VertexGeometryInfos[vPrev.vertexIndexInArray].vPos_XXX;
                                totalLength += (pos - posPrev).Length();
                                lengths[i - 1] = totalLength;
                            }
                            arSegmentRatios = new ArrayList();
                            for (int i = 1; i < segments; i++)
                            {
                                float ratio = lengths[i - 1] / totalLength;
                                if (!float.IsNaN(ratio) && !float.IsInfinity(ratio))
                                {
                                    arSegmentRatios.Add(ratio);
                                }
                                else
                                {
                                    arSegmentRatios = null;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // One bridge edge per A vertex joins it to the B vertex at the same index.
            ArrayList arBridgeEdges = new ArrayList();
            for (int i = 0; i < edgesA.Count; i++)
            {
                Edge edge = new Edge(component);
                component.AddEdgeIntoArray(edge);
                arBridgeEdges.Add(edge);
                BaseEdge.SetVertA(edge, (Vertex)verticesA[i]);
                BaseEdge.SetVertB(edge, (Vertex)verticesB[i]);
                BaseVertex.AddEdge(BaseEdge.GetVertA(edge), edge);
                BaseVertex.AddEdge(BaseEdge.GetVertB(edge), edge);
            }

            // The material of the polygon next to A's first edge is used for every new polygon.
            SkinMaterial mtrl = null;
            ArrayList arBridgePolys = new ArrayList();
            for (int i = 0; i < edgesA.Count; i++)
            {
                Edge edgeA = (Edge)edgesA[i];
                Vertex vA = (Vertex)verticesA[i];
                Vertex vANext = (Vertex)verticesA[(i + 1) % verticesA.Count];
                Edge edgeB = (Edge)edgesB[i];
                Vertex vB = (Vertex)verticesB[i];
                Vertex vBNext = (Vertex)verticesB[(i + 1) % verticesB.Count];
                Edge edgeSide = (Edge)arBridgeEdges[i];
                Edge edgeSideNext = (Edge)arBridgeEdges[(i + 1) % arBridgeEdges.Count];
                // Old polygon beside the A edge, used for the material and the winding test.
                Polygon polyOld = BaseEdge.GetPolyA(edgeA) != null ? (Polygon)BaseEdge.GetPolyA(edgeA) : (Polygon)BaseEdge.GetPolyB(edgeA);

                Polygon poly = new Polygon(component);
                component.AddPolyIntoArray(poly);
                arBridgePolys.Add(poly);
                poly.isNonsymmetryPolygon = isNonsymmetry;
                if (i == 0)
                {
                    mtrl = polyOld.skinMaterial;
                }
                poly.skinMaterial = mtrl;

                // Quad order is A i, A i+1, B i+1, B i, and the edges follow the same loop.
                BasePolygon.AddVertex(poly, vA);
                BasePolygon.AddVertex(poly, vANext);
                BasePolygon.AddVertex(poly, vBNext);
                BasePolygon.AddVertex(poly, vB);
                BaseVertex[] polyVertices = BasePolygon.GetVertexArray(poly);
                BasePolygon.SetPolygonVertices(poly, polyVertices);
                BasePolygon.AddEdge(poly, edgeA);
                BasePolygon.AddEdge(poly, edgeSideNext);
                BasePolygon.AddEdge(poly, edgeB);
                BasePolygon.AddEdge(poly, edgeSide);

                // Each quad is flipped when its winding disagrees with the existing polygon across
                // its A edge.
                if (Util.Is2PolysFlipped(poly, polyOld, vA, vANext))
                {
                    ArrayList arFlip = new ArrayList();
                    arFlip.Add(poly);
                    Util.FlipPolygons(component, arFlip);
                }

                // The new quad fills the empty polygon slot of both border edges, closing them.
                if (BaseEdge.GetPolyA(edgeA) == null)
                {
                    BaseEdge.SetPolyA(edgeA, poly);
                }
                else
                {
                    BaseEdge.SetPolyB(edgeA, poly);
                }
                if (BaseEdge.GetPolyA(edgeB) == null)
                {
                    BaseEdge.SetPolyA(edgeB, poly);
                }
                else
                {
                    BaseEdge.SetPolyB(edgeB, poly);
                }
            }

            // Bridge edge i lies between quad i - 1 and quad i, wrapping around; with 4 quads,
            // edge 0 gets quads 3 and 0.
            for (int i = 0; i < arBridgeEdges.Count; i++)
            {
                Edge edge = (Edge)arBridgeEdges[i];
                BaseEdge.SetPolyA(edge, (Polygon)arBridgePolys[(arBridgePolys.Count + i - 1) % arBridgePolys.Count]);
                BaseEdge.SetPolyB(edge, (Polygon)arBridgePolys[i]);
            }

            for (int i = 0; i < arBridgeEdges.Count; i++)
            {
                Vertex vA = (Vertex)verticesA[i];
                Vertex vB = (Vertex)verticesB[i];
                Polygon poly = (Polygon)arBridgePolys[i];
                Polygon polyPrev = (Polygon)arBridgePolys[(arBridgePolys.Count + i - 1) % arBridgePolys.Count];

                bool attachedA = false;
                // A border vertex with one attaching group adds the two new quads to it when its
                // smooth group count is other than one; with exactly one smooth group, nothing is
                // added. Any other vertex gets a new group of the two quads. Smooth groups are
                // then reassigned from all polygons around the vertex.
                if (vA.component.ar_VertexAttachingGroupInfos[vA.vertexIndexInArray].numAttachingGroups == 1)
                {
                    if (vA.component.ar_VertexSmoothGroupInfos[vA.vertexIndexInArray].numSmoothGroups != 1)
                    {
                        VertexAttachingGroup.AddPoly(ref vA.component.ar_VertexAttachingGroupInfos[vA.vertexIndexInArray].attachingGroup0, poly);
                        VertexAttachingGroup.AddPoly(ref vA.component.ar_VertexAttachingGroupInfos[vA.vertexIndexInArray].attachingGroup0, polyPrev);
                    }
                    attachedA = true;
                }
                if (!attachedA)
                {
                    VertexAttachingGroup group = default(VertexAttachingGroup);
                    VertexAttachingGroup.AddPoly(ref group, poly);
                    VertexAttachingGroup.AddPoly(ref group, polyPrev);
                    BaseVertex.AddAttachingGroup(vA, ref group);
                }
                BaseVertex.AssignSmoothGroupNew(vA, BaseVertex.GetAllPolysFromEdges(vA));
                BaseVertex.AssignAttachingSmoothGroup(vA);

                bool attachedB = false;
                if (vB.component.ar_VertexAttachingGroupInfos[vB.vertexIndexInArray].numAttachingGroups == 1)
                {
                    if (vB.component.ar_VertexSmoothGroupInfos[vB.vertexIndexInArray].numSmoothGroups != 1)
                    {
                        VertexAttachingGroup.AddPoly(ref vB.component.ar_VertexAttachingGroupInfos[vB.vertexIndexInArray].attachingGroup0, poly);
                        VertexAttachingGroup.AddPoly(ref vB.component.ar_VertexAttachingGroupInfos[vB.vertexIndexInArray].attachingGroup0, polyPrev);
                    }
                    attachedB = true;
                }
                if (!attachedB)
                {
                    VertexAttachingGroup group = default(VertexAttachingGroup);
                    VertexAttachingGroup.AddPoly(ref group, poly);
                    VertexAttachingGroup.AddPoly(ref group, polyPrev);
                    BaseVertex.AddAttachingGroup(vB, ref group);
                }
                BaseVertex.AssignSmoothGroupNew(vB, BaseVertex.GetAllPolysFromEdges(vB));
                BaseVertex.AssignAttachingSmoothGroup(vB);
            }

            ArrayList arStripPolysNew = new ArrayList();
            ArrayList arSideVertices = new ArrayList();
            // Ring ratios are i / segments, for example 1/3 and 2/3 for three segments.
            if (segments > 1)
            {
                ArrayList arRatios = new ArrayList();
                for (int i = 1; i < segments; i++)
                {
                    arRatios.Add((float)i / (float)segments);
                }
                // Strip spacing replaces them only when it has exactly segments - 1 ratios.
                if (arSegmentRatios != null && arSegmentRatios.Count == arRatios.Count)
                {
                    arRatios = arSegmentRatios;
                }

                ArrayList arInsertedVertices = new ArrayList();
                ArrayList arInsertedEdges = new ArrayList();
                ArrayList arRingEdges = new ArrayList();
                foreach (Edge edge in arBridgeEdges)
                {
                    ArrayList arNewVertices;
                    ArrayList arNewEdges;
                    // Vertices inserted on each bridge edge run from vertex A to vertex B; arSide
                    // lists the whole chain including its ends.
                    Util.InsertVerticesOnAnEdge(component, edge, arRatios, false, out arNewVertices, out arNewEdges);
                    arInsertedEdges.Add(arNewEdges);
                    arInsertedVertices.Add(arNewVertices);
                    arRingEdges.Add(new ArrayList());
                    ArrayList arSide = new ArrayList();
                    arSideVertices.Add(arSide);
                    arSide.Add(BaseEdge.GetVertA(edge));
                    foreach (Vertex v in arNewVertices)
                    {
                        arSide.Add(v);
                    }
                    arSide.Add(BaseEdge.GetVertB(edge));
                }

                // Ring edges join the s-th inserted vertex of bridge edge i to the s-th of edge i
                // + 1, cutting across quad i.
                for (int s = 0; s < segments - 1; s++)
                {
                    for (int i = 0; i < arInsertedVertices.Count; i++)
                    {
                        ArrayList arVerts = (ArrayList)arInsertedVertices[i];
                        ArrayList arVertsNext = (ArrayList)arInsertedVertices[(i + 1) % arInsertedVertices.Count];
                        Vertex v = (Vertex)arVerts[s];
                        Vertex vNext = (Vertex)arVertsNext[s];
                        Edge edgeNew;
                        Util.CreateAnEdgeBtwTwoVertices(component, v, vNext, out edgeNew);
                        ((ArrayList)arRingEdges[i]).Add(edgeNew);
                    }
                }

                // The polygons on both sides of each column's ring edges form that column's new
                // strip, used for overlap removal.
                for (int i = 0; i < arRingEdges.Count; i++)
                {
                    ArrayList arEdges = (ArrayList)arRingEdges[i];
                    ArrayList arPolys = new ArrayList();
                    arStripPolysNew.Add(arPolys);
                    foreach (Edge edge in arEdges)
                    {
                        BasePolygon polyA = BaseEdge.GetPolyA(edge);
                        BasePolygon polyB = BaseEdge.GetPolyB(edge);
                        if (!arPolys.Contains(polyA))
                        {
                            arPolys.Add(polyA);
                        }
                        if (!arPolys.Contains(polyB))
                        {
                            arPolys.Add(polyB);
                        }
                    }
                }

                // Curved positions apply only with a path curve; otherwise inserted vertices keep
                // the positions given by the insertion.
                if (curvedStyle && curveCharacter != null)
                {
                    curvedInfoA.ComputePositions(curveCharacter, segments, twistA, lookupScaleCurveCharacter, usingSplineTangentSpaceMatrix, scaleAtLineListCorners, alignToX, alignToY, alignToZ);
                    curvedInfoB.ComputePositions(curveCharacter, segments, twistB, lookupScaleCurveCharacter, usingSplineTangentSpaceMatrix, scaleAtLineListCorners, alignToX, alignToY, alignToZ);
                    // Curve positions are used only when each border yields one position list per
                    // inner ring.
                    if (curvedInfoA.arPositions.Count == segments - 1 && curvedInfoB.arPositions.Count == segments - 1)
                    {
                        Matrix mInvert = Matrix.Invert(component.frame.CombinedTransformationMatrix);
                        int count = segments - 1;
                        for (int s = 0; s < count; s++)
                        {
                            ArrayList arPositionsA = (ArrayList)curvedInfoA.arPositions[s];
                            // B's lists are taken in reverse because B's sweep runs from the other
                            // end, so ring s of A pairs with entry count - 1 - s of B.
                            ArrayList arPositionsB = (ArrayList)curvedInfoB.arPositions[count - 1 - s];
                            for (int i = 0; i < verticesA.Count; i++)
                            {
                                Vertex v = (Vertex)((ArrayList)arInsertedVertices[i])[s];
                                Vector3 posA = Vector3.TransformCoordinate((Vector3)arPositionsA[i], mInvert);
                                Vector3 posB = Vector3.TransformCoordinate((Vector3)arPositionsB[i], mInvert);
                                // Each ring blends the two sweeps by its distance from A; with 4
                                // segments, ring 0 takes 75% of A's position and 25% of B's.
                                float weight = 1f - (float)(s + 1) / (float)segments;
                                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = weight * posA + (1f - weight) * posB;
                            }
                        }
                        // With a line-list path, the inserted edges along the bridge are hardened.
                        if (curveCharacter.lineList)
                        {
                            ArrayList arHardEdges = new ArrayList();
                            foreach (ArrayList arEdges in arInsertedEdges)
                            {
                                foreach (Edge edge in arEdges)
                                {
                                    arHardEdges.Add(edge);
                                }
                            }
                            BaseComponent.HardenEdges(component, arHardEdges);
                        }
                    }
                }
            }

            // Removes the old strips and the new columns beside them, then welds each new side
            // chain's inner vertices onto the old chain whose first vertex matches; chain ends are
            // not welded.
            if (removeOverlapStrips)
            {
                ArrayList arPolysForRemove = new ArrayList();
                for (int i = 0; i < arStrips.Count; i++)
                {
                    int edgeIndex = (int)arStripEdgeIndices[i];
                    ArrayList arOldPolys = (ArrayList)arStrips[i];
                    ArrayList arNewPolys = (ArrayList)arStripPolysNew[edgeIndex];
                    foreach (Polygon p in arOldPolys)
                    {
                        arPolysForRemove.Add(p);
                    }
                    foreach (Polygon p in arNewPolys)
                    {
                        arPolysForRemove.Add(p);
                    }
                }

                // Removal needs at least two polygons collected.
                if (arPolysForRemove.Count > 1)
                {
                    component.TidyUpSubobjectArrays();
                    foreach (BasePolygon bp in component.ar_Polys)
                    {
                        ((Polygon)bp).selected = false;
                    }
                    foreach (Polygon p in arPolysForRemove)
                    {
                        p.selected = true;
                    }
                    Util.RemovePolygons(component, arPolysForRemove);
                    component.TidyUpSubobjectArrays();

                    for (int i = 0; i < arStrips.Count; i++)
                    {
                        int edgeIndex = (int)arStripEdgeIndices[i];
                        for (int side = 0; side < 2; side++)
                        {
                            ArrayList arSide = (ArrayList)arSideVertices[edgeIndex];
                            if (side == 1)
                            {
                                arSide = (ArrayList)arSideVertices[(1 + edgeIndex) % arSideVertices.Count];
                            }
                            ArrayList arOldSideA = (ArrayList)arStripSidesA[i];
                            ArrayList arOldSideB = (ArrayList)arStripSidesB[i];
                            ArrayList arOldSide = null;
                            // The matching old chain is the one that starts at the same vertex;
                            // chains of a different length are skipped.
                            if (arSide[0] == arOldSideA[0])
                            {
                                arOldSide = arOldSideA;
                            }
                            if (arSide[0] == arOldSideB[0])
                            {
                                arOldSide = arOldSideB;
                            }
                            if (arOldSide != null && arOldSide.Count == arSide.Count)
                            {
                                for (int k = 1; k < arOldSide.Count - 1; k++)
                                {
                                    Vertex vNew = (Vertex)arSide[k];
                                    Vertex vOld = (Vertex)arOldSide[k];
                                    if (vNew != vOld && BaseVertex.ContainedInComponent(vNew) && BaseVertex.ContainedInComponent(vOld))
                                    {
                                        ModelUtil.Weld2Vertices(vNew, vOld, false, false, false, true, false, (ReferenceVector3)null);
                                    }
                                }
                            }
                        }
                    }
                }
                component.TidyUpSubobjectArrays();

                // Next, any remaining non-column polygon whose vertices all coincide with a new
                // column polygon is removed together with it, and the matching vertices are
                // welded.
                bool[] isStripPoly = new bool[component.ar_Polys.Length];
                foreach (ArrayList arPolys in arStripPolysNew)
                {
                    foreach (Polygon p in arPolys)
                    {
                        if (BasePolygon.ContainedInComponent(p))
                        {
                            isStripPoly[p.polyIndexInArray] = true;
                        }
                    }
                }

                ArrayList arOtherPolys = new ArrayList();
                for (int i = 0; i < isStripPoly.Length; i++)
                {
                    if (!isStripPoly[i] && component.ar_Polys[i] != null)
                    {
                        arOtherPolys.Add(component.ar_Polys[i]);
                    }
                }

                // The bounding box of the remaining non-column polygons sets the match tolerance.
                float minX = float.MaxValue;
                float maxX = float.MinValue;
                float minY = float.MaxValue;
                float maxY = float.MinValue;
                float minZ = float.MaxValue;
                float maxZ = float.MinValue;
                foreach (Polygon p in arOtherPolys)
                {
                    foreach (Vertex v in BasePolygon.GetVertexArray(p))
                    {
                        Vector3 pos = component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                        if (minX > pos.X)
                        {
                            minX = pos.X;
                        }
                        if (maxX < pos.X)
                        {
                            maxX = pos.X;
                        }
                        if (minY > pos.Y)
                        {
                            minY = pos.Y;
                        }
                        if (maxY < pos.Y)
                        {
                            maxY = pos.Y;
                        }
                        if (minZ > pos.Z)
                        {
                            minZ = pos.Z;
                        }
                        if (maxZ < pos.Z)
                        {
                            maxZ = pos.Z;
                        }
                    }
                }
                float maxSize = Math.Max(maxX - minX, Math.Max(maxY - minY, maxZ - minZ));
                // The tolerance is 0.0001 of the largest extent; an extent of 20 gives 0.002.
                float tolerance = 0.0001f * maxSize;

                ArrayList arOverlapPolys = new ArrayList();
                ArrayList arOverlapVerticesA = new ArrayList();
                ArrayList arOverlapVerticesB = new ArrayList();
                foreach (Polygon poly in arOtherPolys)
                {
                    if (BasePolygon.ContainedInComponent(poly))
                    {
                        BaseVertex[] polyVertices = BasePolygon.GetVertexArray(poly);
                        foreach (ArrayList arPolys in arStripPolysNew)
                        {
                            foreach (Polygon polyStrip in arPolys)
                            {
                                if (BasePolygon.ContainedInComponent(polyStrip) && !arOverlapPolys.Contains(polyStrip))
                                {
                                    BaseVertex[] stripVertices = BasePolygon.GetVertexArray(polyStrip);
                                    if (polyVertices.Length == stripVertices.Length)
                                    {
                                        ArrayList arMatchedA = new ArrayList();
                                        ArrayList arMatchedB = new ArrayList();
                                        bool allMatched = true;
                                        bool[] used = new bool[polyVertices.Length];
                                        // Each vertex must match a distinct strip vertex within
                                        // the tolerance; a single miss rejects the pair.
                                        for (int m = 0; m < polyVertices.Length; m++)
                                        {
                                            BaseVertex bv = polyVertices[m];
                                            Vector3 pos = component.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX;
                                            bool matched = false;
                                            for (int n = 0; n < polyVertices.Length; n++)
                                            {
                                                if (!used[n])
                                                {
                                                    BaseVertex bvStrip = stripVertices[n];
                                                    Vector3 posStrip = component.ar_VertexGeometryInfos[bvStrip.vertexIndexInArray].vPos_XXX;
                                                    if ((pos - posStrip).Length() < tolerance)
                                                    {
                                                        arMatchedA.Add(bv);
                                                        arMatchedB.Add(bvStrip);
                                                        used[n] = true;
                                                        matched = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (!matched)
                                            {
                                                allMatched = false;
                                                break;
                                            }
                                        }
                                        // A match removes both polygons and later welds their
                                        // vertex pairs.
                                        if (allMatched)
                                        {
                                            arOverlapPolys.Add(poly);
                                            arOverlapPolys.Add(polyStrip);
                                            arOverlapVerticesA.Add(arMatchedA);
                                            arOverlapVerticesB.Add(arMatchedB);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (arOverlapPolys.Count > 0)
                {
                    component.TidyUpSubobjectArrays();
                    foreach (BasePolygon bp in component.ar_Polys)
                    {
                        ((Polygon)bp).selected = false;
                    }
                    foreach (Polygon p in arOverlapPolys)
                    {
                        p.selected = true;
                    }
                    Util.RemovePolygons(component, arOverlapPolys);
                    component.TidyUpSubobjectArrays();
                    for (int i = 0; i < arOverlapVerticesA.Count; i++)
                    {
                        ArrayList arA = (ArrayList)arOverlapVerticesA[i];
                        ArrayList arB = (ArrayList)arOverlapVerticesB[i];
                        for (int k = 0; k < arA.Count; k++)
                        {
                            Vertex vA = (Vertex)arA[k];
                            Vertex vB = (Vertex)arB[k];
                            if (vA != vB && BaseVertex.ContainedInComponent(vA) && BaseVertex.ContainedInComponent(vB))
                            {
                                ModelUtil.Weld2Vertices(vA, vB, false, false, false, true, false, (ReferenceVector3)null);
                            }
                        }
                    }
                    // Returns after welding, skipping the single-segment check below.
                    return;
                }
            }
            else if (segments == 1 & canRemoveOverlapPolysIn)
            {
                // Single segment without strips: when the old polygon across an A edge is a quad
                // that also contains the paired B edge, that quad and the new one are removed.
                // Each new side edge left open is then welded to an open edge of the removed quad
                // between the same two vertices.
                ArrayList arPolysForRemove = new ArrayList();
                ArrayList arEdgesForWeld = new ArrayList();
                ArrayList arCandidateEdges = new ArrayList();
                for (int i = 0; i < edgesA.Count; i++)
                {
                    Edge edgeA = (Edge)edgesA[i];
                    Edge edgeB = (Edge)edgesB[i];
                    Polygon poly = (Polygon)arBridgePolys[i];
                    BasePolygon polyA = BaseEdge.GetPolyA(edgeA);
                    BasePolygon polyB = BaseEdge.GetPolyB(edgeA);
                    // The polygon across the A edge that is not the new quad.
                    Polygon polyOther = polyA != poly ? (Polygon)polyA : (Polygon)polyB;
                    BaseEdge[] otherEdges = BasePolygon.GetEdgeArray(polyOther);
                    // Four edges including the B edge means the old quad already spans both
                    // borders.
                    if (otherEdges.Length == 4 && BaseEdge.Contains(edgeB, otherEdges))
                    {
                        arPolysForRemove.Add(poly);
                        arPolysForRemove.Add(polyOther);
                        Edge edgeSide = (Edge)arBridgeEdges[i];
                        Edge edgeSideNext = (Edge)arBridgeEdges[(i + 1) % edgesA.Count];
                        arEdgesForWeld.Add(edgeSide);
                        arEdgesForWeld.Add(edgeSideNext);
                        foreach (Edge e in otherEdges)
                        {
                            arCandidateEdges.Add(e);
                        }
                    }
                }

                if (arPolysForRemove.Count > 1)
                {
                    component.TidyUpSubobjectArrays();
                    foreach (BasePolygon bp in component.ar_Polys)
                    {
                        ((Polygon)bp).selected = false;
                    }
                    foreach (Polygon p in arPolysForRemove)
                    {
                        p.selected = true;
                    }
                    Util.RemovePolygons(component, arPolysForRemove);
                    component.TidyUpSubobjectArrays();

                    // Weld candidates are deduplicated and limited to edges still in the
                    // component.
                    ArrayList arValidEdges = new ArrayList();
                    foreach (Edge e in arEdgesForWeld)
                    {
                        if (BaseEdge.ContainedInComponent(e) && !arValidEdges.Contains(e))
                        {
                            arValidEdges.Add(e);
                        }
                    }
                    arEdgesForWeld = arValidEdges;

                    foreach (Edge edge in arEdgesForWeld)
                    {
                        if (BaseEdge.ContainedInComponent(edge))
                        {
                            Vertex vA = (Vertex)BaseEdge.GetVertA(edge);
                            Vertex vB = (Vertex)BaseEdge.GetVertB(edge);
                            BaseEdge[] edgesOfA = BaseVertex.GetEdgeArray(vA);
                            BaseEdge[] edgesOfB = BaseVertex.GetEdgeArray(vB);
                            Edge edgeBorder = null;
                            Edge edgeOverlap = null;
                            foreach (Edge eA in edgesOfA)
                            {
                                foreach (Edge eB in edgesOfB)
                                {
                                    if (eA == eB)
                                    {
                                        if (BaseEdge.GetPolyA(eA) == null || BaseEdge.GetPolyB(eA) == null)
                                        {
                                            if (eA == edge)
                                            {
                                                edgeBorder = eA;
                                            }
                                            else if (arCandidateEdges.Contains(eA))
                                            {
                                                edgeOverlap = eA;
                                            }
                                        }
                                    }
                                }
                            }
                            // A weld needs both an open side edge and a distinct open candidate
                            // edge on the same two vertices.
                            if (edgeBorder != null && edgeOverlap != null && edgeBorder != edgeOverlap)
                            {
                                Util.WeldOverlapEdges(component, edgeBorder, edgeOverlap);
                            }
                            component.TidyUpSubobjectArrays();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bridges borders with different vertex counts. The larger border becomes A, and each A
        /// vertex is mapped to the B vertex at the same relative position around the loop.
        /// Consecutive A vertices with the same mapping form a triangle, others a quad, so a B
        /// vertex may touch several polygons. Rings and curved positions follow as in the
        /// equal-count builder.
        /// </summary>
        void BuildBrigdge_DifferentEdgeNumBer(Component component,
            int segments,
            ArrayList verticesA,
            ArrayList verticesB,
            ArrayList edgesA,
            ArrayList edgesB,
            bool curvedStyle,
            float twistA,
            float twistB,
            CurveCharacter curveCharacter,
            CurveCharacter lookupScaleCurveCharacter,
            bool usingSplineTangentSpaceMatrix,
            bool scaleAtLineListCorners,
            bool alignToX,
            bool alignToY,
            bool alignToZ,
            CurvedInfo curvedInfoA,
            CurvedInfo curvedInfoB)
        {
            // The material comes from the polygon next to A's first edge and is read before any
            // swap.
            SkinMaterial mtrl = null;
            Edge edgeFirst = (Edge)edgesA[0];
            if (BaseEdge.GetPolyA(edgeFirst) != null)
            {
                mtrl = BaseEdge.GetPolyA(edgeFirst).skinMaterial;
            }
            else
            {
                mtrl = BaseEdge.GetPolyB(edgeFirst).skinMaterial;
            }

            // Swaps so that A has at least as many vertices as B, carrying the twists and curved
            // info along.
            if (verticesA.Count < verticesB.Count)
            {
                ArrayList verticesTemp = verticesA;
                ArrayList edgesTemp = edgesA;
                float twistTemp = twistA;
                CurvedInfo curvedInfoTemp = curvedInfoA;
                verticesA = verticesB;
                edgesA = edgesB;
                twistA = twistB;
                curvedInfoA = curvedInfoB;
                verticesB = verticesTemp;
                edgesB = edgesTemp;
                twistB = twistTemp;
                curvedInfoB = curvedInfoTemp;
            }

            // arMappedIndices[j] lists the A indices mapped to B vertex j.
            ArrayList[] arMappedIndices = new ArrayList[verticesB.Count];
            for (int i = 0; i < verticesB.Count; i++)
            {
                arMappedIndices[i] = new ArrayList();
            }
            int[] mapping = new int[verticesA.Count];
            for (int i = 0; i < verticesA.Count; i++)
            {
                // mapping[i] = round(i × nB / nA) mod nB. With 6 and 4 vertices this gives 0, 1,
                // 1, 2, 3, 3, so B 1 and B 3 each take two A vertices.
                int index = (int)(i * ((float)verticesB.Count / (float)verticesA.Count) + 0.5f) % verticesB.Count;
                arMappedIndices[index].Add(i);
                mapping[i] = index;
            }

            // One bridge edge per A vertex, ending at its mapped B vertex.
            ArrayList arBridgeEdges = new ArrayList();
            for (int i = 0; i < edgesA.Count; i++)
            {
                Edge edge = new Edge(component);
                component.AddEdgeIntoArray(edge);
                arBridgeEdges.Add(edge);
                Vertex vA = (Vertex)verticesA[i];
                Vertex vB = (Vertex)verticesB[mapping[i]];
                BaseEdge.SetVertA(edge, vA);
                BaseEdge.SetVertB(edge, vB);
                BaseVertex.AddEdge(BaseEdge.GetVertA(edge), edge);
                BaseVertex.AddEdge(BaseEdge.GetVertB(edge), edge);
            }

            // Polygon i uses A i, A i+1 and their mapped B vertices; in the example, polygon 1
            // maps both to B 1 and becomes a triangle.
            ArrayList arBridgePolys = new ArrayList();
            bool flipped = false;
            ArrayList arFlip = new ArrayList();
            for (int i = 0; i < edgesA.Count; i++)
            {
                Edge edgeA = (Edge)edgesA[i];
                Vertex vA = (Vertex)verticesA[i];
                Vertex vANext = (Vertex)verticesA[(i + 1) % verticesA.Count];
                Vertex vB = (Vertex)verticesB[mapping[i]];
                Vertex vBNext = (Vertex)verticesB[mapping[(i + 1) % verticesA.Count]];
                Edge edgeB = null;
                // B's edge is used only for quads; triangles have no B edge.
                if (vB != vBNext)
                {
                    edgeB = (Edge)edgesB[mapping[i]];
                }
                Edge edgeSide = (Edge)arBridgeEdges[i];
                Edge edgeSideNext = (Edge)arBridgeEdges[(i + 1) % arBridgeEdges.Count];
                Polygon polyOldA = BaseEdge.GetPolyA(edgeA) != null ? (Polygon)BaseEdge.GetPolyA(edgeA) : (Polygon)BaseEdge.GetPolyB(edgeA);
                Polygon polyOldB = null;
                if (edgeB != null)
                {
                    polyOldB = BaseEdge.GetPolyA(edgeB) != null ? (Polygon)BaseEdge.GetPolyA(edgeB) : (Polygon)BaseEdge.GetPolyB(edgeB);
                }

                Polygon poly = new Polygon(component);
                component.AddPolyIntoArray(poly);
                arBridgePolys.Add(poly);
                poly.isNonsymmetryPolygon = isNormalInterruptMethod;
                poly.skinMaterial = mtrl;

                BasePolygon.AddVertex(poly, vA);
                BasePolygon.AddVertex(poly, vANext);
                BasePolygon.AddVertex(poly, vBNext);
                // The fourth vertex is added only for quads.
                if (vB != vBNext)
                {
                    BasePolygon.AddVertex(poly, vB);
                }
                BaseVertex[] polyVertices = BasePolygon.GetVertexArray(poly);
                BasePolygon.SetPolygonVertices(poly, polyVertices);
                BasePolygon.AddEdge(poly, edgeA);
                BasePolygon.AddEdge(poly, edgeSideNext);
                if (edgeB != null)
                {
                    BasePolygon.AddEdge(poly, edgeB);
                }
                BasePolygon.AddEdge(poly, edgeSide);

                // Winding is tested once, on the first polygon, against A's old polygon or else
                // B's, and the resulting flip is applied to all later polygons.
                if (i == 0)
                {
                    if (polyOldA != null)
                    {
                        if (Util.Is2PolysFlipped(poly, polyOldA, vA, vANext))
                        {
                            arFlip.Clear();
                            arFlip.Add(poly);
                            Util.FlipPolygons(component, arFlip);
                            flipped = true;
                        }
                    }
                    else if (polyOldB != null && vB != vBNext && Util.Is2PolysFlipped(poly, polyOldB, vBNext, vB))
                    {
                        arFlip.Clear();
                        arFlip.Add(poly);
                        Util.FlipPolygons(component, arFlip);
                        flipped = true;
                    }
                }
                else if (flipped)
                {
                    // Every later polygon follows the first polygon's flip.
                    arFlip.Clear();
                    arFlip.Add(poly);
                    Util.FlipPolygons(component, arFlip);
                }

                if (BaseEdge.GetPolyA(edgeA) == null)
                {
                    BaseEdge.SetPolyA(edgeA, poly);
                }
                else
                {
                    BaseEdge.SetPolyB(edgeA, poly);
                }
                if (edgeB != null)
                {
                    if (BaseEdge.GetPolyA(edgeB) == null)
                    {
                        BaseEdge.SetPolyA(edgeB, poly);
                    }
                    else
                    {
                        BaseEdge.SetPolyB(edgeB, poly);
                    }
                }
            }

            // Bridge edges get their polygon pair with the same wrap-around as in the equal-count
            // builder.
            for (int i = 0; i < arBridgeEdges.Count; i++)
            {
                Edge edge = (Edge)arBridgeEdges[i];
                BaseEdge.SetPolyA(edge, (Polygon)arBridgePolys[(arBridgePolys.Count + i - 1) % arBridgePolys.Count]);
                BaseEdge.SetPolyB(edge, (Polygon)arBridgePolys[i]);
            }

            // Each A vertex gets a new attaching group of its two adjacent polygons.
            for (int i = 0; i < verticesA.Count; i++)
            {
                Vertex v = (Vertex)verticesA[i];
                Polygon poly = (Polygon)arBridgePolys[i];
                Polygon polyPrev = (Polygon)arBridgePolys[(arBridgePolys.Count + i - 1) % arBridgePolys.Count];
                VertexAttachingGroup group = default(VertexAttachingGroup);
                VertexAttachingGroup.AddPoly(ref group, poly);
                VertexAttachingGroup.AddPoly(ref group, polyPrev);
                BaseVertex.AddAttachingGroup(v, ref group);
                BaseVertex.AssignSmoothGroupNew(v, BaseVertex.GetAllPolysFromEdges(v));
                BaseVertex.AssignAttachingSmoothGroup(v);
            }

            // Each B vertex groups every polygon beside the A vertices mapped to it; in the
            // example, B 1 gathers polygons 1, 0 and 2.
            for (int i = 0; i < verticesB.Count; i++)
            {
                Vertex v = (Vertex)verticesB[i];
                ArrayList arPolys = new ArrayList();
                ArrayList arIndices = arMappedIndices[i];
                for (int k = 0; k < arIndices.Count; k++)
                {
                    int index = (int)arIndices[k];
                    Polygon poly = (Polygon)arBridgePolys[index];
                    Polygon polyPrev = (Polygon)arBridgePolys[(arBridgePolys.Count + index - 1) % arBridgePolys.Count];
                    if (!arPolys.Contains(poly))
                    {
                        arPolys.Add(poly);
                    }
                    if (!arPolys.Contains(polyPrev))
                    {
                        arPolys.Add(polyPrev);
                    }
                }
                VertexAttachingGroup group = default(VertexAttachingGroup);
                VertexAttachingGroup.AddPolys(ref group, arPolys);
                BaseVertex.AddAttachingGroup(v, ref group);
                BaseVertex.AssignSmoothGroupNew(v, BaseVertex.GetAllPolysFromEdges(v));
                BaseVertex.AssignAttachingSmoothGroup(v);
            }

            // Rings are spaced uniformly here; this builder has no strip spacing.
            if (segments > 1)
            {
                ArrayList arRatios = new ArrayList();
                for (int i = 1; i < segments; i++)
                {
                    arRatios.Add((float)i / (float)segments);
                }

                ArrayList arInsertedVertices = new ArrayList();
                ArrayList arInsertedEdges = new ArrayList();
                foreach (Edge edge in arBridgeEdges)
                {
                    ArrayList arNewVertices;
                    ArrayList arNewEdges;
                    Util.InsertVerticesOnAnEdge(component, edge, arRatios, false, out arNewVertices, out arNewEdges);
                    arInsertedEdges.Add(arNewEdges);
                    arInsertedVertices.Add(arNewVertices);
                }

                // Ring edges are made as in the equal-count builder, but no column lists are kept.
                for (int s = 0; s < segments - 1; s++)
                {
                    for (int i = 0; i < arInsertedVertices.Count; i++)
                    {
                        ArrayList arVerts = (ArrayList)arInsertedVertices[i];
                        ArrayList arVertsNext = (ArrayList)arInsertedVertices[(i + 1) % arInsertedVertices.Count];
                        Vertex v = (Vertex)arVerts[s];
                        Vertex vNext = (Vertex)arVertsNext[s];
                        Edge edgeNew;
                        Util.CreateAnEdgeBtwTwoVertices(component, v, vNext, out edgeNew);
                    }
                }

                if (curvedStyle && curveCharacter != null)
                {
                    curvedInfoA.ComputePositions(curveCharacter, segments, twistA, lookupScaleCurveCharacter, usingSplineTangentSpaceMatrix, scaleAtLineListCorners, alignToX, alignToY, alignToZ);
                    curvedInfoB.ComputePositions(curveCharacter, segments, twistB, lookupScaleCurveCharacter, usingSplineTangentSpaceMatrix, scaleAtLineListCorners, alignToX, alignToY, alignToZ);
                    if (curvedInfoA.arPositions.Count == segments - 1 && curvedInfoB.arPositions.Count == segments - 1)
                    {
                        Matrix mInvert = Matrix.Invert(component.frame.CombinedTransformationMatrix);
                        int count = segments - 1;
                        for (int s = 0; s < count; s++)
                        {
                            ArrayList arPositionsA = (ArrayList)curvedInfoA.arPositions[s];
                            ArrayList arPositionsB = (ArrayList)curvedInfoB.arPositions[count - 1 - s];
                            for (int i = 0; i < verticesA.Count; i++)
                            {
                                Vertex v = (Vertex)((ArrayList)arInsertedVertices[i])[s];
                                Vector3 posA = Vector3.TransformCoordinate((Vector3)arPositionsA[i], mInvert);
                                // B's positions are looked up through the mapping, so A vertices
                                // that share a B vertex blend toward the same sweep point.
                                Vector3 posB = Vector3.TransformCoordinate((Vector3)arPositionsB[mapping[i]], mInvert);
                                float weight = 1f - (float)(s + 1) / (float)segments;
                                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = weight * posA + (1f - weight) * posB;
                            }
                        }
                        if (curveCharacter.lineList)
                        {
                            ArrayList arHardEdges = new ArrayList();
                            foreach (ArrayList arEdges in arInsertedEdges)
                            {
                                foreach (Edge edge in arEdges)
                                {
                                    arHardEdges.Add(edge);
                                }
                            }
                            BaseComponent.HardenEdges(component, arHardEdges);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds one border's loop for curved style: its vertex and edge lists, a world-space
        /// center, a normal oriented by the surrounding edge or polygon normals, and, after
        /// ComputePositions, one list of positions per inner ring.
        /// </summary>
        class CurvedInfo
        {
            Component component;
            public ArrayList arPositions;
            public Vector3 vCenter;
            public Vector3 vNormal;
            ArrayList verts;
            ArrayList edges;
            bool isStartInfo;
            /// <summary>
            /// True when this border sits at the path curve's first point; otherwise
            /// ComputePositions works on a reversed clone of the curve.
            /// </summary>
            public bool mappedToSplineStartPoint = false;

            /// <summary>
            /// Copies the lists, then computes the center and normal in local space and moves them
            /// to world space.
            /// </summary>
            public CurvedInfo(ArrayList verts, ArrayList edges, bool isStartInfo)
            {
                this.component = (Component)((Vertex)verts[0]).component;
                this.isStartInfo = isStartInfo;
                this.verts = new ArrayList();
                foreach (Vertex v in verts)
                {
                    this.verts.Add(v);
                }
                this.edges = new ArrayList();
                foreach (Edge e in edges)
                {
                    this.edges.Add(e);
                }

                // The center comes from the vertices' local positions.
                vCenter = BaseVertex.ComputeGeometryCenter(component, verts);

                // Cross products around the center are summed, each flipped to agree with the
                // running sum, which starts at zero.
                for (int k = 0; k < verts.Count; k++)
                {
                    Vertex v1 = (Vertex)verts[k];
                    Vertex v2 = (Vertex)verts[(k + 1) % verts.Count];
                    Vector3 vTemp = Vector3.Cross(v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX - vCenter, v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX - vCenter);
                    if (Vector3.Dot(vTemp, vNormal) < 0)
                    {
                        vTemp = -vTemp;
                    }
                    vNormal += vTemp;
                }

                Vector3 av1 = Vector3.Zero;
                Vector3 av2 = Vector3.Zero;
                // The normal's sign is set by whichever sum, edge normals or adjacent polygon
                // normals, lines up more strongly with it. For example, dots of 0.2 and -3 pick
                // the polygon sum and flip the normal.
                foreach (Edge e in this.edges)
                {
                    BasePolygon base_Poly = BaseEdge.GetPolyA(e) != null ? BaseEdge.GetPolyA(e) : BaseEdge.GetPolyB(e);
                    if (base_Poly == null)
                    {
                        MessageBox.Show("null");
                    }
                    av1 += BaseEdge.GetEdgeNormal(e);
                    av2 += BasePolygon.GetAverageNormal(base_Poly);
                }

                Vector3 av = Vector3.Zero;
                if (Math.Abs(Vector3.Dot(av1, vNormal)) > Math.Abs(Vector3.Dot(av2, vNormal)))
                {
                    av = av1;
                }
                else
                {
                    av = av2;
                }

                if (Vector3.Dot(vNormal, av) < 0)
                {
                    vNormal = -vNormal;
                }

                // The center and normal go to world space, and the normal is normalized after
                // transforming.
                vCenter = Vector3.TransformCoordinate(vCenter, component.frame.CombinedTransformationMatrix);
                vNormal = Vector3.TransformNormal(vNormal, component.frame.CombinedTransformationMatrix);
                vNormal = My3DUtil.NormalizeVector3(vNormal);
            }

            /// <summary>
            /// Sweeps this border's world positions along the curve through
            /// CurveSlideOp.CreateComponentStatic, with this border's twist and the scale curve.
            /// The inner entries of the returned per-ring lists, all but the first and last, become
            /// arPositions; callers check that their count equals segments - 1.
            /// </summary>
            public void ComputePositions(CurveCharacter curveCharacter, int segments, float twist, 
                CurveCharacter lookupScaleCurveCharacter,
                bool usingSplineTangentSpaceMatrix,
                bool scaleAtLineListCorners,
                bool alignToX,
                bool alignToY,
                bool alignToZ)
            {
                // A border at the curve's end clones and reverses the curve, so the sweep starts
                // at this border.
                if (!mappedToSplineStartPoint)
                {
                    curveCharacter = (CurveCharacter)curveCharacter.Clone();
                    Curve.ReverseOrder((Curve)curveCharacter.curves[0]);
                    CurveCharacter.SetupCurveSegment(curveCharacter, 0);
                }
                ArrayList arInfos = new ArrayList();
                // World positions of the border vertices, in loop order, are the point list passed
                // to the sweep.
                foreach (Vertex v in verts)
                {
                    arInfos.Add(BaseVertex.ComputeWorldPosition(v));
                }

                ArrayList arPositionsCurve;
                ArrayList[] scaleFactors;
                int positionsOffset;
                ArrayList arPositionsOffsetStart;
                ArrayList arPositionsOffsetEnd;
                ArrayList arVPositions;
                ArrayList arVPositionsScaled;
                CurveSlideOp.CreateComponentStatic(
                    curveCharacter,
                    curveCharacter,
                    null,
                    lookupScaleCurveCharacter,
                    lookupScaleCurveCharacter,
                    false,
                    false,
                    null,
                    null,
                    arInfos,
                    vCenter,
                    false,
                    0,
                    segments,
                    segments,
                    usingSplineTangentSpaceMatrix,
                    false,
                    scaleAtLineListCorners,
                    0,
                    twist,
                    !isStartInfo,
                    false,
                    alignToX,
                    alignToY,
                    alignToZ,
                    out arPositionsCurve,
                    out scaleFactors,
                    out positionsOffset,
                    out arPositionsOffsetStart,
                    out arPositionsOffsetEnd,
                    out arVPositions,
                    out arVPositionsScaled);

                // Positions are taken from index 1 and stop before the last entry.
                this.arPositions = new ArrayList();
                for (int i = 1; i < scaleFactors.Length - 1; i++)
                {
                    ArrayList arFactors = scaleFactors[i];
                    arPositions.Add(arFactors);
                }
            }
        }
    }
}
