/*
 * Implements a chamfer operation for edges or, when built with chamferPolygon true, for polygons.
 * Most properties pick where each setting lives: in extrude style, amounts, segment counts and
 * push are read from and written to modelDesigner.extrudeEdgeOp; otherwise they come from the
 * chamfer control's widgets or from flags set by an external caller. While a preview form is
 * assigned, the operation locks selection, transform and clearing, reports itself as hanging, and
 * allows crease-weight editing. RetrieveSplinePtsInfo turns the Scene Explorer's reference spline
 * into a flat profile whose end points sit at (0,0,0) and (0,1,0). Chamfer either runs directly or
 * copies its arguments into the _SideThread fields and starts a side thread through a progress
 * form, which later calls the full Chamfer overload with those copies.
 */
namespace LanlaNor.AnimationDesign {
    using System;
    using System.Collections;
    using System.Data;
    using LanlaNor;
    using System.Threading;
    using SlimDX;
    using SlimDX.Direct3D9;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;

    public partial class ChamferEdgeOp : BaseExtrudeOp {
        /// <summary>
        /// Static, so it needs no instance; it reads the cancellation flag that
        /// AbstractGraphicWindow keeps for its side process thread.
        /// </summary>
        private static bool IsSideProcessThreadCancelled {
            get {
                return AbstractGraphicWindow.IsSideProcessThreadCancelled;
            }
        }
        /// <summary>
        /// Tests the same condition as the lock properties further down, so callers outside the
        /// class can tell when those locks are active.
        /// </summary>
        public bool PreviewFormPresented {
            get {
                return extrudPreviewForm != null;
            }
        }
        protected ExtrusionPreviewFormDerived extrudPreviewFormInternal;
        /// <summary>
        /// The setter enables the weight group box exactly when a form is assigned and disables it
        /// on null. Assign through this property rather than the backing field, or the group box
        /// falls out of step with the preview state.
        /// </summary>
        protected ExtrusionPreviewFormDerived extrudPreviewForm {
            get {
                return extrudPreviewFormInternal;
            }
            set {
                extrudPreviewFormInternal = value;
                modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.gbxWeight.Enabled = value != null;
            }
        }
        /// <summary>
        /// A static boolean-style flag on ChamferUnit forces this option off, whatever the designer
        /// setting is.
        /// </summary>
        private bool option_2 {
            get {
                if (ChamferUnit.isBooleanStyle)
                    return false;
                return modelDesigner.EdgeChamferOption2Enabled;
            }
        }

        private bool sudivideInExtrudeStyleEnabled = true;
        /// <summary>
        /// In extrude style, rounding comes from the extrude-edge operation and not from the
        /// chamfer control.
        /// </summary>
        private bool sudivideInExtrudeStyleRounded {
            get {
                return modelDesigner.extrudeEdgeOp.Rounded;
            }
        }

        protected override Cursor cursor {
            get {
                return modelDesigner.chamferCursor;
            }
        }

        protected bool isPolygonChamfer;
        /// <summary>
        /// Holds the polygon-chamfer amount apart from the edge amount in totalExtrudeAmount, so
        /// switching modes does not overwrite either one.
        /// </summary>
        protected float totalExtrudeAmountPoly;

        /// <summary>
        /// The extrude-style check runs first, so the extrude operation's amount wins even for a
        /// polygon chamfer. In edge mode the setter stores the value without raising
        /// OnTotalExtrudeAmountChanged while extrudeInCursorDirection or extrudeAlongSplineLine is
        /// set. The polygon and extrude-style paths always raise it.
        /// </summary>
        protected override float TotalExtrudeAmount {
            get {
                if (extrudeStyle) {
                    return modelDesigner.extrudeEdgeOp.totalExtrudeAmount;
                }
                if (!chamferPolygon)
                    return totalExtrudeAmount;
                else
                    return totalExtrudeAmountPoly;
            }
            set {
                if (extrudeStyle) {
                    modelDesigner.extrudeEdgeOp.totalExtrudeAmount = value;
                    OnTotalExtrudeAmountChanged();
                    return;
                }
                if (!chamferPolygon) {
                    totalExtrudeAmount = value;
                    if (!extrudeInCursorDirection && !extrudeAlongSplineLine)
                        OnTotalExtrudeAmountChanged();
                }
                else {
                    totalExtrudeAmountPoly = value;
                    OnTotalExtrudeAmountChanged();
                }
            }
        }

        /// <summary>
        /// When this is non-null, its b field overrides every other rule in extrudeStyle.
        /// </summary>
        private ReferenceBoolean refExtrudeStyle;

        /// <summary>
        /// Always the opposite of extrudeStyle.
        /// </summary>
        private bool RemoveRefineRedundantEdges {
            get {
                if (extrudeStyle)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Checks run in a fixed order: the reference override, then polygon chamfer (always
        /// false), then the extrude-edge operation. That last check returns true only when that
        /// operation is current or channeled and uses shoulder-style extrusion. Once this is true,
        /// the amount, segment, offset, push, Refine and EmptyExtrusion accessors all go through
        /// extrudeEdgeOp.
        /// </summary>
        public bool extrudeStyle {
            get {
                if (refExtrudeStyle != null)
                    return refExtrudeStyle.b;
                if (chamferPolygon)
                    return false;
                if (modelDesigner.CurrentOperation == modelDesigner.extrudeEdgeOp || modelDesigner.extrudeEdgeOp.IsInChanneledOperationMode) {
                    if (modelDesigner.extrudeEdgeOp.shoulderStyleExtusion)
                        return true;
                    else
                        return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Virtual, so a derived operation can refresh a different control.
        /// </summary>
        protected virtual void UpdateOptionChecked() {
            modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.UpdateOptionCheded();
        }
        /// <summary>
        /// With a spline active, the count comes from the sample count n as (int)((n + 1) / 2 - 1 +
        /// 0.5), which is the rounded value. For n = 7: 4 - 1 + 0.5 = 3.5, which becomes 3. For n =
        /// 6: 2.5 + 0.5 = 3.0, which becomes 3. This reads the useSpline field, not the UseSpline
        /// property, and numSplinePts needs splinePts to be assigned whenever the field is true.
        /// </summary>
        private int SegmentEdgeChamferUsed {
            get {
                if (!extrudeStyle && useSpline && !isInChanneledOperationMode) {
                    return (int)((numSplinePts + 1) / 2.0f - 1 + 0.5f);
                }
                return SegmentEdgeChamfer;
            }
        }

        /// <summary>
        /// The control value is a decimal truncated to int. The setter goes through
        /// My3DUtil.SetNudControlValue for the control path. In extrude style it writes
        /// ShoulderSegment instead.
        /// </summary>
        protected virtual int SegmentEdgeChamfer {
            get {
                if (extrudeStyle) {
                    return modelDesigner.extrudeEdgeOp.ShoulderSegment;
                }
                return (int)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudSeg.Value;
            }
            set {
                if (extrudeStyle) {
                    modelDesigner.extrudeEdgeOp.ShoulderSegment = value;
                    return;
                }
                My3DUtil.SetNudControlValue(value, modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudSeg);
            }
        }

        /// <summary>
        /// A spline-driven profile uses no offset segments, whatever the control says.
        /// </summary>
        private int OffsetSegmentUsed {
            get {
                if (!extrudeStyle && useSpline && !isInChanneledOperationMode) {
                    return 0;
                }
                return OffsetSegment;
            }
        }

        /// <summary>
        /// Extrude style is checked before channeled mode, so a channeled extrude still returns
        /// extrudeEdgeOp.OffsetSegment. Only the control path is forced to 0. The setter writes the
        /// control even in channeled mode.
        /// </summary>
        protected virtual int OffsetSegment {
            get {
                if (extrudeStyle) {
                    return modelDesigner.extrudeEdgeOp.OffsetSegment;
                }
                if (isInChanneledOperationMode)
                    return 0;
                return (int)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudOffsetSeg.Value;
            }
            set {
                if (extrudeStyle) {
                    modelDesigner.extrudeEdgeOp.OffsetSegment = value;
                    return;
                }
                My3DUtil.SetNudControlValue(value, modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudOffsetSeg);
            }
        }

        /// <summary>
        /// Outside extrude style there is no push, so the value is 0.
        /// </summary>
        private float push {
            get {
                if (extrudeStyle)
                    return modelDesigner.extrudeEdgeOp.ExtrudeScale;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Every condition must hold: not extrude style, not channeled, this is the current
        /// operation, not a polygon chamfer, Flatten on, and the control's checkbox on. The setter
        /// only writes the checkbox, so reading the property back after setting true can still give
        /// false.
        /// </summary>
        private bool UseSpline {
            get {
                return !extrudeStyle && !isInChanneledOperationMode && modelDesigner.currentOperation == this && !isPolygonChamfer && Flatten && modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.UseSpline;
            }
            set {
                modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.UseSpline = value;
            }
        }

        /// <summary>
        /// Read fresh from the control on each access. In RetrieveSplinePtsInfo, reversing the
        /// spline also toggles the offset inversion.
        /// </summary>
        private bool reverseSpline {
            get {
                return modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.ReverseSpline;
            }
        }

        private bool inverseOffset {
            get {
                return modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.InverseOffset;
            }
        }

        /// <summary>
        /// A plain field, separate from the UseSpline property. splinePts holds the normalized
        /// profile that numSplinePts counts.
        /// </summary>
        private bool useSpline;
        private Vector3[] splinePts;

        private int numSplinePts {
            get {
                return splinePts.Length;
            }
        }

        /// <summary>
        /// Samples the reference spline picked in Scene Explorer, flattens it into the XY plane,
        /// and maps it so the first point lands at the origin and the last at (0,1,0). It returns
        /// false and sets strOperationError when any step fails: no reference, a mesh object, a
        /// holder not in meshSplineCharacters, an enclosed curve, fewer than two control points,
        /// two or fewer samples, no usable normal, or end points closer than generalSnapRange. pts
        /// stays null on failure.
        /// </summary>
        private bool RetrieveSplinePtsInfo(int segs, out Vector3[] pts) {
            pts = null;
            CharacterHolder referenceSplineHolder = modelDesigner.sceneExplorerControl.referenceSpline;
            if (referenceSplineHolder != null) {
                if (!referenceSplineHolder.isMeshObject) {
                    if (modelDesigner.meshSplineCharacters.Contains(referenceSplineHolder)) {
                        CurveCharacter splineChara = (CurveCharacter)referenceSplineHolder.CharacterObject;
                        Curve crv = (Curve)splineChara.curves[0];
                        if (!crv.isEnclosed && crv.points.Count > 1) {
                            ArrayList pt_ext;
                            int num;
                            // Asks for at least 3 samples. For the open curves that reach this
                            // point it asks for segs + 1; for example, segs 4 requests 5 points.
                            if (crv.isEnclosed)
                                num = Math.Max(3, segs);
                            else
                                num = Math.Max(3, segs + 1);
                            // Line-list splines keep one sample per control point, which replaces
                            // the count above.
                            if (splineChara.lineList)
                                num = crv.points.Count;
                            ArrayList xx, yy, zz;
                            // The samples go into a local array that hides the splinePts field.
                            // The field is not assigned anywhere in this method.
                            CurveLatheOp.GetCurveDividPoints(splineChara, crv, num, true, null, false, out Vector3[] splinePts, out _, out xx, out yy, out zz, out pt_ext, out _);

                            // A plane normal needs at least three points.
                            if (splinePts.Length > 2) {
                                // Estimates the plane normal. Each consecutive pair contributes
                                // its cross product about the centroid, flipped when it opposes
                                // the running sum, so segments that wind the other way add to the
                                // sum instead of cancelling it. The first term is never flipped
                                // because the sum starts at zero and the dot product is 0.
                                Vector3 center = Vector3.Zero;
                                foreach (Vector3 vec in splinePts)
                                    center += vec;
                                center /= splinePts.Length;
                                Vector3 normal = Vector3.Zero;
                                for (int i = 0; i < splinePts.Length - 1; ++i) {
                                    Vector3 v0 = splinePts[i];
                                    Vector3 n = Vector3.Cross(splinePts[i + 1] - center, v0 - center);
                                    if (Vector3.Dot(normal, n) < 0)
                                        n *= -1;
                                    normal += n;
                                }
                                normal = My3DUtil.NormalizeVector3(normal);
                                // Makes the sign consistent: the normal is flipped to point
                                // positive along its dominant axis. For example, (0.2, -0.9, 0.1)
                                // is Y-dominant with a negative dot product, so it becomes (-0.2,
                                // 0.9, -0.1). Ties fall back to X.
                                float absnx = Math.Abs(normal.X);
                                float absny = Math.Abs(normal.Y);
                                float absnz = Math.Abs(normal.Z);
                                Vector3 dir_coord = new Vector3(1, 0, 0);
                                if (absny > absnx && absny > absnz)
                                    dir_coord = new Vector3(0, 1, 0);
                                else if (absnz > absnx && absnz > absny)
                                    dir_coord = new Vector3(0, 0, 1);
                                if (Vector3.Dot(normal, dir_coord) < 0)
                                    normal = -normal;

                                // Collinear samples leave a zero normal. The fallback crosses the
                                // chord with the axis on which the chord's component is smallest,
                                // giving a vector at right angles to the chord. When no component
                                // is strictly smallest, it uses Z.
                                if (normal == Vector3.Zero) {
                                    Vector3 v0 = splinePts[0];
                                    Vector3 v = splinePts[splinePts.Length - 1] - v0;
                                    if (Math.Abs(v.X) < Math.Abs(v.Y) && Math.Abs(v.X) < Math.Abs(v.Z)) {
                                        normal = My3DUtil.NormalizeVector3(Vector3.Cross(v, new Vector3(1, 0, 0)));
                                    }
                                    else if (Math.Abs(v.Y) < Math.Abs(v.X) && Math.Abs(v.Y) < Math.Abs(v.Z)) {
                                        normal = My3DUtil.NormalizeVector3(Vector3.Cross(v, new Vector3(0, 1, 0)));
                                    }
                                    else {
                                        normal = My3DUtil.NormalizeVector3(Vector3.Cross(v, new Vector3(0, 0, 1)));
                                    }
                                }
                                // Rotates the curve so its normal lies along the Z axis. When the
                                // normal's Z component is below cos 89° (about 0.017), the target
                                // is -Z, which keeps the turn under 91°. Normals already within
                                // 0.1° of the target skip the rotation.
                                if (normal != Vector3.Zero) {
                                    Vector3 dirZ = new Vector3(0, 0, 1);
                                    if (Vector3.Dot(normal, dirZ) < (float)Math.Cos(Geometry.DegreeToRadian(89)))
                                        dirZ = -dirZ;
                                    if (Math.Abs(Vector3.Dot(dirZ, normal)) < (float)Math.Cos(Geometry.DegreeToRadian(0.1f))) {
                                        Vector3 dltAxis = Vector3.Cross(normal, dirZ);
                                        float ang = My3DUtil.GetAngleBetweenTwoVectors(normal, dirZ, dltAxis);
                                        Matrix mat = SlimDX.Matrix.RotationAxis(dltAxis, ang);
                                        for (int i = 0; i < splinePts.Length; ++i) {
                                            splinePts[i] = Vector3.TransformCoordinate(splinePts[i], mat);
                                        }
                                    }
                                    // Drops any leftover depth from samples that were not quite
                                    // planar.
                                    for (int i = 0; i < splinePts.Length; ++i)
                                        splinePts[i].Z = 0;

                                    // Orients the profile so it starts at the lower Y end. The
                                    // user's reverse option then flips it again and toggles
                                    // offsetInverted.
                                    if (splinePts[0].Y > splinePts[splinePts.Length - 1].Y) {
                                        Vector3[] newSplinePts = new Vector3[splinePts.Length];
                                        for (int i = 0; i < splinePts.Length; ++i)
                                            newSplinePts[i] = splinePts[splinePts.Length - 1 - i];
                                        splinePts = newSplinePts;
                                    }
                                    bool offsetInverted = inverseOffset;
                                    if (reverseSpline) {
                                        offsetInverted = !offsetInverted;
                                        Vector3[] newSplinePts = new Vector3[splinePts.Length];
                                        for (int i = 0; i < splinePts.Length; ++i)
                                            newSplinePts[i] = splinePts[splinePts.Length - 1 - i];
                                        splinePts = newSplinePts;
                                    }

                                    // When the chord is longer than the snap range, the inverse of
                                    // scale(len)·rotZ(-ang)·translate(start) maps the start to the
                                    // origin and the end to (0,1,0). For example, start (2,1,0)
                                    // and end (2,5,0) give len 4 and ang 0, so the midpoint
                                    // (2,3,0) maps to (0,0.5,0). A shorter chord falls through to
                                    // the error.
                                    Vector3 start = splinePts[0];
                                    Vector3 dlt = splinePts[splinePts.Length - 1] - start;
                                    if (dlt.Length() > My3DUtil.generalSnapRange) {
                                        float len = dlt.Length();
                                        dlt = My3DUtil.NormalizeVector3(dlt);
                                        if (dlt != Vector3.Zero) {
                                            float ang = My3DUtil.GetAngleBetweenTwoVectors(dlt, new Vector3(0, 1, 0), new Vector3(0, 0, 1));
                                            Matrix mat_dlt = SlimDX.Matrix.Invert(SlimDX.Matrix.Scaling(len, len, len) * SlimDX.Matrix.RotationZ(-ang) * SlimDX.Matrix.Translation(start));
                                            for (int i = 0; i < splinePts.Length; ++i)
                                                splinePts[i] = Vector3.TransformCoordinate(splinePts[i], mat_dlt);

                                            // Mirrors X so the profile bulges toward the other
                                            // side.
                                            if (offsetInverted)
                                                for (int i = 0; i < splinePts.Length; ++i)
                                                    splinePts[i].X = -splinePts[i].X;
                                            pts = splinePts;
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Every failure path ends here with the same message, including a spline that exists
            // but is enclosed or degenerate.
            graphicWindow.strOperationError = "Reference spline missing.\n  It can be set in Scene Explorer window.";
            return false;
        }

        /// <summary>
        /// Refine, Rounded and Flatten return these flags when
        /// ExternalCallAndNotUsingInternalOptions holds and no channelStyle is set.
        /// SetExternalCallSettings writes the first three.
        /// </summary>
        protected bool refineExternalCall = false;
        protected bool roundedExternalCall = false;
        protected bool flatExternalCall = false;
        protected bool chamferPolygon = false;

        private bool onMouseMoveChamferConstructDisabled;
        /// <summary>
        /// Public. When true, Chamfer returns at once, OperationHanging reports true, and, together
        /// with a non-empty chamferUnits, mouse-wheel zoom is disabled.
        /// </summary>
        public bool chamferConstructed;
        private bool chamfered;
        private int xSave;
        private int ySave;
        private float maxMoveLength;
        protected bool useChopOffStyleAlways;
        /// <summary>
        /// When set during an external call, i selects the style: 0 means no refine, any non-zero
        /// value refines, 2 also means rounded, and 3 also means flat.
        /// </summary>
        protected ReferenceInt channelStyle;
        private bool rearrangeEdgeSelection;
        private VertexWeightInfo highlightedVertexWeightInfo;
        private EdgeWeightInfo highlightedEdgeWeightInfo;

        /// <summary>
        /// Priority order: extrude style always refines; useChopOffStyleAlways then forces false;
        /// an external call uses channelStyle or refineExternalCall; otherwise the control's
        /// checkbox decides.
        /// </summary>
        public virtual bool Refine {
            get {
                if (extrudeStyle)
                    return true;
                if (useChopOffStyleAlways)
                    return false;

                if (ExternalCallAndNotUsingInternalOptions) {
                    if (channelStyle != null) {
                        return channelStyle.i != 0;
                    }
                    return refineExternalCall;
                }
                return modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.Refine;
            }
        }

        /// <summary>
        /// With channelStyle.i == 2, Refine is true as well, so a rounded channel is always
        /// refined. With i == 1, Refine is true and Rounded and Flatten are false.
        /// </summary>
        public virtual bool Rounded {
            get {
                if (ExternalCallAndNotUsingInternalOptions) {
                    if (channelStyle != null) {
                        return channelStyle.i == 2;
                    }
                    return roundedExternalCall;
                }
                return modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.Rounded;
            }
        }

        /// <summary>
        /// Only channelStyle.i == 3 flattens, so Rounded and Flatten are never both true through
        /// channelStyle.
        /// </summary>
        public virtual bool Flatten {
            get {
                if (ExternalCallAndNotUsingInternalOptions) {
                    if (channelStyle != null) {
                        return channelStyle.i == 3;
                    }
                    return flatExternalCall;
                }
                return modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.Flat;
            }
        }

        private bool updateAllViews {
            get {
                return modelDesigner.mainForm.modellingControlTopBar.cbxUpdateAll.Checked;
            }
        }

        /// <summary>
        /// Starts empty. MouseWheelZoomViewDisabled tests its count.
        /// </summary>
        private ArrayList chamferUnits = new ArrayList();

        /// <summary>
        /// Weight editing is possible only while the preview form is open and the chamfer is
        /// neither channeled, polygon nor extrude style. The vertex checkbox then turns this mode
        /// on.
        /// </summary>
        private bool InVertexWeightMode {
            get {
                if (isInChanneledOperationMode)
                    return false;
                if (chamferPolygon)
                    return false;
                if (extrudeStyle)
                    return false;
                return extrudPreviewForm != null && modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.cbxVertex.Checked;
            }
        }

        /// <summary>
        /// Same preconditions as InVertexWeightMode, switched by the edge checkbox instead.
        /// </summary>
        private bool InEdgeWeightMode {
            get {
                if (isInChanneledOperationMode)
                    return false;
                if (chamferPolygon)
                    return false;
                if (extrudeStyle)
                    return false;
                return extrudPreviewForm != null && modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.cbxEdge.Checked;
            }
        }

        /// <summary>
        /// In control mode the extrusion counts as empty only when the amount control is exactly
        /// zero.
        /// </summary>
        protected virtual bool EmptyExtrusion {
            get {
                if (extrudeStyle)
                    return modelDesigner.extrudeEdgeOp.EmptyExtrusion;
                return (float)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value == 0;
            }
        }

        /// <summary>
        /// From here to OperationHanging, an open preview form locks selection, transform and
        /// clearing, blocks highlighting and marks the operation as hanging. Without a preview,
        /// selection defers to the base class and the transform lock is off.
        /// </summary>
        public override bool ItemSelectionOpLocked {
            get {
                if (extrudPreviewForm != null)
                    return true;
                return base.ItemSelectionOpLocked;
            }
        }

        public override bool ItemTransformOpLocked {
            get {
                if (extrudPreviewForm != null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Highlighting also stays blocked in either weight mode, which already requires the
        /// preview form.
        /// </summary>
        public override bool ItemHighlightBlocked {
            get {
                return extrudPreviewForm != null || InVertexWeightMode || InEdgeWeightMode;
            }
        }

        public override bool ItemTransformOpOnAllTime {
            get {
                if (extrudPreviewForm != null)
                    return false;
                return base.ItemTransformOpOnAllTime;
            }
        }

        public override bool ItemClearActionDisabled {
            get {
                if (extrudPreviewForm != null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Without a preview form, the operation hangs only while a constructed chamfer is pending.
        /// </summary>
        public override bool OperationHanging {
            get {
                if (extrudPreviewForm != null)
                    return true;
                return chamferConstructed;
            }
        }

        /// <summary>
        /// Zoom is disabled only when a constructed chamfer holds at least one unit. Otherwise the
        /// base class decides.
        /// </summary>
        public override bool MouseWheelZoomViewDisabled {
            get {
                if (chamferConstructed && chamferUnits != null && chamferUnits.Count > 0)
                    return true;
                return base.MouseWheelZoomViewDisabled;
            }
        }

        private bool allowOpenEdges = true;
        /// <summary>
        /// Fixed at six pre-transformed coloured vertices, allocated once and reused.
        /// </summary>
        private CustomVertex.TransformedColored[] renderVertices = new CustomVertex.TransformedColored[6];
        private ArrayList weightEdges = new ArrayList();
        private ArrayList weightVerts = new ArrayList();

        /// <summary>
        /// Created only for edge chamfers, so it stays null when chamferPolygon is true.
        /// </summary>
        private NudCtrlPair nudCtrlPair;

        /// <summary>
        /// Only the edge-chamfer variant gets help text, a settings group and UI handlers. A
        /// polygon chamfer skips all of that wiring. Both variants turn off isNormalSleepMethod and
        /// isNormalInterruptMethod.
        /// </summary>
        public ChamferEdgeOp(ModelDesigner modelDesigner, CheckBox cbxControl, Control opControl, bool chamferPolygon)
            : base(modelDesigner, cbxControl, opControl) {
            this.chamferPolygon = chamferPolygon;
            if (!chamferPolygon) {
                helpKeyString = @"Topics\Modeling\Edge Section\Chamfer Edge.htm";
                gbxSettings = this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.gbxMain;
                this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.btnExtrude.Click += new System.EventHandler(btnExtrude_Click);
                this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.btnPreview.Click += new System.EventHandler(btnPreview_Click);
                this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.onExtrudStyleChanged += new ChamferEdgeCtrl.OnExtrudStyleChanged(OnExtrudStyleChanged);
                this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.onExtrudValueChanged += new ChamferEdgeCtrl.OnExtrudValueChanged(OnExtrudValueChanged);

                this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.ptxExtrude.MouseDown += new MouseEventHandler(this.ptxExtrude_MouseDown);
                this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.ptxExtrude.MouseMove += new MouseEventHandler(this.ptxExtrude_MouseMove);

                // Value, scroll and typed-input changes all go to OnNudCtrlValueChanged, so every
                // edit path applies the weight straight away. The displayed maximum is 5.
                nudCtrlPair = new NudCtrlPair(modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudCreaseWeight, modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.panelParent, modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.panelChild, 1, true);
                nudCtrlPair.onValueChanged += new NudCtrlPair.OnValueChanged(OnNudCtrlValueChanged);
                nudCtrlPair.onScrolled += new NudCtrlPair.OnScrolled(OnNudCtrlValueChanged);
                nudCtrlPair.onInputValueChanged += new NudCtrlPair.OnInputValueChanged(OnNudCtrlValueChanged);
                nudCtrlPair.onValueChangeFinished += new NudCtrlPair.OnValueChangeFinished(this.OnValueChangeFinished);
                nudCtrlPair.onMouseRightButtongDown += new NudCtrlPair.OnMouseRightButtongDown(this.OnSliderMouseRightButtoneDown);
                nudCtrlPair.useRMBClickFlag = true;
                nudCtrlPair.refMaxCtrlDisplayValue = new ReferenceFloat(5f);

                // These callbacks are assigned with = rather than +=, so constructing another edge
                // chamfer replaces the handlers of the previous one.
                this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.onWeightModeChanged = new ChamferEdgeCtrl.OnWeightModeChanged(SetWeightValueControlValueBaseOnSelection);
                this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.resetWeight = new ChamferEdgeCtrl.ResetWeight(ResetWeight);
                this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.clearSelection = new ChamferEdgeCtrl.ClearSelection(ClearSelection);
                this.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.inverseSelection = new ChamferEdgeCtrl.InverseSelection(InverseSelection);
            }

            isNormalSleepMethod = false;
            isNormalInterruptMethod = false;
        }

        /// <summary>
        /// Builds an edge chamfer, not a polygon one, bound to the edge panel's chamfer checkbox
        /// and control.
        /// </summary>
        public ChamferEdgeOp(ModelDesigner modelDesigner)
            : this(modelDesigner, modelDesigner.mainForm.edgeModControl.cbxChamfer, modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl, false) {
        }

        /// <summary>
        /// Writes a one-row table named EdgeChamferingSettings with Segs and OffsetSegs taken from
        /// the controls, even in extrude style. Any exception, such as a table that already exists
        /// in ds, is swallowed and shown only in debug mode. The base settings are always saved
        /// afterwards.
        /// </summary>
        public override void SavePrimitiveSettings(DataSet ds) {
            if (!chamferPolygon) {
                try {
                    DataTable dt = new DataTable("EdgeChamferingSettings");
                    ds.Tables.Add(dt);

                    DataColumn dcSeg = new DataColumn("Segs", typeof(int));
                    dt.Columns.Add(dcSeg);
                    DataColumn dcOffsetSeg = new DataColumn("OffsetSegs", typeof(int));
                    dt.Columns.Add(dcOffsetSeg);

                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                    dr["Segs"] = (int)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudSeg.Value;
                    dr["OffsetSegs"] = (int)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudOffsetSeg.Value;
                }
                catch (Exception ex) {
                    if (AbstractGraphicWindow.DebugingStatic) {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            base.SavePrimitiveSettings(ds);
        }
        /// <summary>
        /// A missing table leaves the controls unchanged. Only the first row is read, and the casts
        /// expect int values. Errors are swallowed as in SavePrimitiveSettings, and the base
        /// settings always load afterwards.
        /// </summary>
        public override void LoadPrimitiveSettings(DataSet ds) {
            if (!chamferPolygon) {
                try {
                    DataTable dt = ds.Tables["EdgeChamferingSettings"];
                    if (dt != null) {
                        DataRow dr = dt.Rows[0];
                        My3DUtil.SetNudControlValue((int)dr["Segs"], modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudSeg);
                        My3DUtil.SetNudControlValue((int)dr["OffsetSegs"], modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudOffsetSeg);
                    }
                }
                catch (Exception ex) {
                    if (AbstractGraphicWindow.DebugingStatic) {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            base.LoadPrimitiveSettings(ds);
        }

        /// <summary>
        /// Only a left-button press on the preview picture box starts a drag, passing the converted
        /// point with the flag set to true.
        /// </summary>
        public void ptxExtrude_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                OnMouseDownCore(sender, ConvertMousePoint(e), true);
            }
        }
        /// <summary>
        /// Redraws every view after each step of a left-button drag.
        /// </summary>
        public void ptxExtrude_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                OnMouseMoveCore(sender, ConvertMousePoint(e), true);
                graphicWindow.UpdateAllViews();
            }
        }

        private void OnSliderMouseRightButtoneDown() {
        }

        /// <summary>
        /// Slider changes outside weight mode are ignored.
        /// </summary>
        private void OnNudCtrlValueChanged() {
            if (InEdgeWeightMode || InVertexWeightMode) {
                SetWeight(nudCtrlPair.GetValue(), false);
            }
        }
        public void OnValueChangeFinished() {
        }

        /// <summary>
        /// Clears externalCallUsingInternalOptions so that Refine, Rounded and Flatten read the
        /// stored flags instead of the control.
        /// </summary>
        public void SetExternalCallSettings(bool refineExternalCall, bool roundedExternalCall, bool flatExternalCall, bool chamferPolygon) {
            externalCallUsingInternalOptions = false;
            this.refineExternalCall = refineExternalCall;
            this.roundedExternalCall = roundedExternalCall;
            this.flatExternalCall = flatExternalCall;
        }

        private float lastValue;

        /// <summary>
        /// Pairs with RestoreLastValue to snapshot the amount control. Restoring before any record
        /// writes 0.
        /// </summary>
        public void RecordLastValue() {
            lastValue = (float)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value;
        }

        /// <summary>
        /// Writes the snapshot back into the control and also returns it.
        /// </summary>
        public float RestoreLastValue() {
            modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value = lastValue;
            return lastValue;
        }

        public void SetAmount(float val) {
            modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudPtxPairExtrude.Value = val;
        }

        /// <summary>
        /// Takes the same path as pressing Extrude, with null sender and arguments.
        /// </summary>
        public void Apply() {
            btnExtrude_Click(null, null);
        }

        /// <summary>
        /// These fields are a snapshot of Chamfer's arguments. The UI thread writes them before the
        /// side thread starts, and DoChamfer_SideThread reads them later.
        /// </summary>
        private float amount_SideThread;
        private bool chopCornerOff_SideThread;
        private bool refine_SideThread;
        private bool hardEdges_SideThread;
        private bool rounded_SideThread;
        private bool flat_SideThread;
        private int segs_SideThread;
        private int offset_SideThread;
        private bool equalAmount_SideThread;
        private bool option1_SideThread;
        private bool option2_SideThread;
        private bool expandable_SideThread;
        private bool relax_SideThread;
        private int flattenAxis_SideThread;

        /// <summary>
        /// Does nothing while the UI is blocked, a chamfer is already constructed, or the preview
        /// is open. An expandable request made while a side thread is running is dropped without
        /// notice. A non-expandable one runs the full overload synchronously, with null as its
        /// extra argument.
        /// </summary>
        public void Chamfer(float amount, bool chopCornerOff, bool refine, bool hardEdges, bool rounded, bool flat, int segs, int offset, bool equalAmount, bool option1, bool expandable, bool relax, int flattenAxis, bool option2) {
            if (modelDesigner.UIProcessBlocked)
                return;
            if (chamferConstructed)
                return;
            if (extrudPreviewForm != null)
                return;
            if (expandable) {
                if (!AbstractGraphicWindow.IsSideProcessThreadOn) {
                    amount_SideThread = amount;
                    chopCornerOff_SideThread = chopCornerOff;
                    refine_SideThread = refine;
                    hardEdges_SideThread = hardEdges;
                    rounded_SideThread = rounded;
                    flat_SideThread = flat;
                    segs_SideThread = segs;
                    offset_SideThread = offset;
                    equalAmount_SideThread = equalAmount;
                    option1_SideThread = option1;
                    option2_SideThread = option2;
                    expandable_SideThread = expandable;
                    relax_SideThread = relax;
                    flattenAxis_SideThread = flattenAxis;
                    // The progress form is kept on the designer so DoChamfer_SideThreadStart can
                    // pass the same instance to the side-thread starter.
                    modelDesigner.selectRetopoOffsetPolysForm = new ProcessStateForm(modelDesigner.graphicWindow, null, true, new MethodInvoker(DoChamfer_SideThreadStart));
                    modelDesigner.selectRetopoOffsetPolysForm.StartPosition = FormStartPosition.Manual;
                    modelDesigner.selectRetopoOffsetPolysForm.Show();
                }
            }
            else
                Chamfer(amount, chopCornerOff, refine, hardEdges, rounded, flat, segs, offset, equalAmount, option1, null, expandable, relax, flattenAxis, option2);
        }

        /// <summary>
        /// Runs on the side thread and uses only the snapshot fields, not the original arguments.
        /// </summary>
        void DoChamfer_SideThread() {
            Chamfer(amount_SideThread, chopCornerOff_SideThread, refine_SideThread, hardEdges_SideThread, rounded_SideThread, flat_SideThread, segs_SideThread, offset_SideThread, equalAmount_SideThread, option1_SideThread, null, expandable_SideThread, relax_SideThread, flattenAxis_SideThread, option2_SideThread);
        }

        /// <summary>
        /// Invoked through the progress form. It hands DoChamfer_SideThread, that same form and the
        /// graphic window to StartSideProcessThread.
        /// </summary>
        private void DoChamfer_SideThreadStart() {
            ThreadStart ts = new ThreadStart(DoChamfer_SideThread);
            int delay = 100;
            AbstractGraphicWindow.StartSideProcessThread(modelDesigner.selectRetopoOffsetPolysForm, modelDesigner.graphicWindow, ts, true, delay);
        }

        private ModelDesigner.UndoRedoManager.Record record;
        private bool updateInWait;
        private Edge initialEdge2;
        private Edge initialEdge;
        private MoveChamferPointsCueInfo moveChamferPointsCueInfo;
        /// <summary>
        /// Static counters, so every ChamferEdgeOp instance shares the same totals.
        /// </summary>
        private static int totalTime;
        private static int chamferPtCreateTime;
        private static int weldTime;
        private static int RearTime;
        private static int ConnectLineTime;
        private static int RemoveBlockTime;
        private static int CreateUnitTime;
        private static int structTime;
        private static int TidyUpSubobjectArraysTime;
    }
}
