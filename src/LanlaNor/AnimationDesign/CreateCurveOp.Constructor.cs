using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class CreateCurveOp
    {
        public CreateCurveOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxCurve, modelDesigner.mainForm.bodyModControl.splineParamControl)
        {
            this.gbxSettings = this.modelDesigner.mainForm.bodyModControl.splineParamControl.gbxParams;
            this.selectedCBPts = new ArrayList();
            // The tool takes the views' left-button clicks and drags: no object selection runs beside it.
            this.itemSelectionOpLocked = true;
        }

        // Mouse state of the current press and drag.
        private bool capturedPtMoved;
        private bool capturedPtMousePtPassed;
        private System.Drawing.Point capturedPtMousePt;
        private System.Drawing.Point mouseDownPtWMB;
        private System.Drawing.Point mousePtPrev;
        private int xSave;
        private int ySave;
        private bool pointDeselected;
        // Set on the first real move of a chamfer or height drag; cleared on the next press.
        private bool extrudeGroupSorted;
        // Axis (0 X, 1 Y, 2 Z) used as the fallback drag plane normal.
        private int planeNormalIndex;
        private LanlaNor.CBCurvePoint cpFullRoundControl;
        // The current character when the channeled operation started; put back when it ends.
        private CharacterHolder mainSelectedCh;

        // Resampling state of the convert-to-regular drag.
        private float convertingCurveLength;
        private float convertingInterval;

        // Freehand drawing adds at most one point per interval (seconds).
        private float prevAddPointTime;
        private float minAddPointTimeInterval = 0.05f;

        // Stepped chamfer/height amount, as in BaseExtrudeOp.
        private float TotalExtrudeAmount;
        private float accumulatedMove;
        private float performedMove;
        private int lastScaleReading;

        /// <summary>Handle-to-tangent factor used when both control points are set.</summary>
        private float tangentK_New { get { return this.tangentK; } }

        private bool steppingEnabled { get { return this.graphicWindow.moveStepValue != 0F; } }

        private float stepValue { get { return this.graphicWindow.moveStepValue; } }

        public bool AlwaysConvertToRegularCubicCurve { get; set; }
        public bool IsMergingCBCurveInReverseOrder { get; set; }
        public bool ShowArcCenter { get; set; }
        public bool ShowConnections { get; set; }

        /// <summary>Resets the stepped amount so the next drag starts from zero.</summary>
        public void ClearSteppingInfo()
        {
            this.TotalExtrudeAmount = 0f;
            this.accumulatedMove = 0f;
            this.performedMove = 0f;
            this.lastScaleReading = 0;
        }

        /// <summary>Rebuilds selectedCBPts from the selection flags of the curve's points.</summary>
        private void UpdateSelectedCBPts()
        {
            if (this.selectedCBPts == null)
                this.selectedCBPts = new ArrayList();
            else
                this.selectedCBPts.Clear();
            if (this.curve == null || this.curve.curveCBPts == null)
                return;
            foreach (CBCurvePoint cbPt in this.curve.curveCBPts)
            {
                if (cbPt.selected)
                    this.selectedCBPts.Add(cbPt);
            }
        }

        /// <summary>
        /// Returns a copy of a cubic spline character whose curve is point-based: every cubic
        /// point becomes a joint point at the same position.
        /// </summary>
        public static CharacterHolder ConvertCubicSplineToABSpline(ModelDesigner modelDesigner, CharacterHolder chSrc)
        {
            CharacterHolder chNew = chSrc.Clone();
            CurveCharacter ch = (CurveCharacter)chNew.CharacterObject;
            Curve c = (Curve)ch.curves[0];
            ArrayList cbPts = new ArrayList();
            foreach (CubicPoint cp in c.points)
            {
                cbPts.Add(new CBCurvePoint(cp.vPos, false, false));
            }
            c.curveCBPts = cbPts;
            Curve.BuildCBCurveUnits(ch, c);
            return chNew;
        }
    }
}
