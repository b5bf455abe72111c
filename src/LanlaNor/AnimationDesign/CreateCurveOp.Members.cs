/*
 * Holds the tangent scale factors, per-press state fields and read-only views of live panel
 * controls, keyboard modifiers and snapping settings, plus the helpers that maintain the CB point
 * selection. The selection lives in two places that must agree: the selectedCBPts list and each
 * point's selected flag, and ClearSelectedCBPts and AddSelectedCBPt update both together. Undo
 * restore clears the selection first and then re-adds points by index through these two helpers.
 */
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class CreateCurveOp
    {
        // Handle offset to Bezier tangent scale, the same factor AddCurvePointOp uses when both handles are set.
        public static float TangentK = 2.0055f;
        /// <summary>
        /// Copied from the static when the instance is created, so a later change to TangentK
        /// affects only operations created afterwards.
        /// </summary>
        private float tangentK = TangentK;
        // Used when only one handle is set.
        private float tangentK2 = 1.662f;

        private CBCurvePoint capturedPtCB;
        private SlimDX.Vector3 cpStartOutTangent;
        private SlimDX.Vector3 inTangentPt;
        private SlimDX.Vector3 outTangentPt;
        /// <summary>
        /// Set by a drag-mode press to the snapped press position after the retopo clamp; it keeps
        /// its old value when no snap point was found.
        /// </summary>
        private ReferenceVector3 mouseDownSnapPt;

        // Saved with the preferences.
        public bool DeleteTemporaryPointOnExit { get; set; }
        public bool IsConvertingCBCurve { get; set; }
        public bool IsMergingCBCurve { get; set; }
        public bool IsConvertingCubicCurve { get; set; }

        /// <summary>
        /// Read live on every call, so flipping the panel radio button changes how the next mouse
        /// press is routed.
        /// </summary>
        public bool IsInCircleBezierMode
        {
            get { return this.modelDesigner.mainForm.bodyModControl.splineParamControl.rdbCBSpline.Checked; }
        }

        public bool ShowTangents
        {
            get { return this.modelDesigner.mainForm.bodyModControl.splineParamControl.cbxShowTangent.Checked; }
        }

        /// <summary>
        /// Merging and undo restore write this checkbox from curve.isEnclosed, so it normally
        /// mirrors the curve's state.
        /// </summary>
        public bool IsClosedCBCurve
        {
            get { return this.modelDesigner.mainForm.bodyModControl.splineParamControl.cbxClosed.Checked; }
        }

        public bool IsLineType
        {
            get { return this.modelDesigner.mainForm.vertexModControl.addCurvePointCtrl.cbxLineList.Checked; }
        }

        private bool Symmetric
        {
            get { return this.modelDesigner.mainForm.vertexModControl.moveCurvePointCtrl.rdbCurveTangentSymmetry.Checked; }
        }

        private bool Asymmetric
        {
            get { return this.modelDesigner.mainForm.vertexModControl.moveCurvePointCtrl.rdbCurveTangentAsymmetry.Checked; }
        }

        // Snapping follows the snapping settings, as for the add-curve-point tool; a point that
        // snaps to nothing else lands on the grid plane.
        public override bool SnapToVertex { get { return modelDesigner.snappingManager.SnapToVertex; } }
        public override bool SnapToEdgeMidPoint { get { return modelDesigner.snappingManager.SnapToEdgeMidPoint; } }
        public override bool SnapToEdge { get { return modelDesigner.snappingManager.SnapToEdge; } }
        public override bool SnapToFace { get { return modelDesigner.snappingManager.SnapToFace; } }
        public override bool SnapToPolyCenter { get { return modelDesigner.snappingManager.SnapToPolyCenter; } }
        public override bool SnapToSpline { get { return modelDesigner.snappingManager.SnapToSpline; } }
        /// <summary>
        /// Only this override is forced on; the retopo clamp in OnMouseDown reads the snapping
        /// manager's own plane setting instead.
        /// </summary>
        public override bool SnapToPlane { get { return true; } }
        public override bool SnapToGridPoint { get { return modelDesigner.snappingManager.SnapToGridPoint; } }
        public override bool SnapToGridLine { get { return modelDesigner.snappingManager.SnapToGridLine; } }
        public override bool SnapToObject { get { return modelDesigner.snappingManager.SnapToObject; } }
        public override bool SnapToMesh { get { return modelDesigner.snappingManager.SnapToMesh; } }

        private bool MoveInViewPlane
        {
            get { return this.modelDesigner.mainForm.vertexModControl.moveCurvePointCtrl.MoveInViewPlane; }
        }

        /// <summary>
        /// Shift alone, Ctrl alone and Shift+Ctrl map to these three in turn, and Alt cancels all
        /// of them, so at most one is true at a time.
        /// </summary>
        private bool VHConstrained { get { return modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Alt_Down; } }
        private bool StepConstrained { get { return modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Shift_Down && !modelDesigner.mainForm.Key_Alt_Down; } }
        private bool StepConstrained2 { get { return modelDesigner.mainForm.Key_Shift_Down && modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Alt_Down; } }

        public void ClearSelectedCBPts()
        {
            // The list is created lazily so callers can clear before anything was ever selected.
            if (this.selectedCBPts == null)
                this.selectedCBPts = new ArrayList();
            // Flags are cleared on every curve point as well as on listed ones, which also resets
            // flags on points missing from the list; with no curve only the listed points are
            // reset.
            if (this.curve != null && this.curve.curveCBPts != null)
            {
                foreach (CBCurvePoint cbPt in this.curve.curveCBPts)
                    cbPt.selected = false;
            }
            foreach (CBCurvePoint cbPt in this.selectedCBPts)
                cbPt.selected = false;
            this.selectedCBPts.Clear();
        }

        /// <summary>Selects pt; a point already in the selection is deselected instead.</summary>
        public void AddSelectedCBPt(CBCurvePoint pt)
        {
            // The list is created before the null check, so it is non-null after any call, even
            // with a null pt.
            if (this.selectedCBPts == null)
                this.selectedCBPts = new ArrayList();
            if (pt == null)
                return;
            // The Ctrl+click path in OnMouseDown depends on this toggle: a second Ctrl+click on
            // the same point deselects it.
            if (this.selectedCBPts.Contains(pt))
            {
                this.selectedCBPts.Remove(pt);
                pt.selected = false;
            }
            else
            {
                this.selectedCBPts.Add(pt);
                pt.selected = true;
            }
        }
    }
}
