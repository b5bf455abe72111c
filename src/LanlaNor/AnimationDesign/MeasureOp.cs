/*
 * Measures the 3D offset and angles between two picked points in the model designer's graphic
 * window. Each measurement takes two left clicks. The first stores the start point and sets
 * startPointSet, whose setter also updates the measure control's frozen state. The second computes
 * the world-space delta, publishes it to the measure control and to
 * modelDesigner.refLastMeasurement, computes the on-screen direction angle and, when both snap
 * points lie on objects with snap normals, the angle between those normals, and then clears
 * startPointSet. In snap mode, button-less mouse moves refresh the candidate snap point; otherwise
 * picking works only in a selected orthographic view using raw screen pixels. Render draws a
 * rubber-band line from the start point to the current point while a measurement is pending.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;


namespace LanlaNor.AnimationDesign
{
    public class MeasureOp : BaseModelingOperation
    {
        /// <summary>
        /// Written only by SetExternalCallSettings and read only in channeled operation mode, where
        /// true turns snap-point measuring off.
        /// </summary>
        private bool externalCallOrthographic;

        private bool startPointSetInternal;
        /// <summary>
        /// True between the first and second click of a measurement. The setter calls
        /// Freeze(!value), so the measure control is frozen whenever no start point is pending.
        /// Exit, ClearHoldingData, ClearInnerInfo, both click paths and the non-orthographic
        /// mouse-move path all reset through this setter, which keeps the control in step.
        /// </summary>
        public bool startPointSet
        {
            get
            {
                return this.startPointSetInternal;
            }
            set
            {
                this.startPointSetInternal = value;

                this.modelDesigner.mainForm.bodyModControl.measureControl.Freeze(!value);
            }
        }

        /// <summary>
        /// Screen pixel positions. In raw mode both ends of the measurement come from them. In snap
        /// mode, secondPoint is only the rubber-band end used when no snap point is found.
        /// </summary>
        private System.Drawing.Point startPoint;
        private System.Drawing.Point secondPoint;

        // The object the snap point that was pre-selected is on.
        private object snappedObject;
        // The object the snap point that was post-selected is on.
        private object snappedObject0;
        private ReferenceVector3 refSnapPtInternal;
        /// <summary>
        /// In channeled operation mode the getter returns the StreamLineTool's snapping point,
        /// while the setter still writes only the internal field. Assigning null here therefore
        /// does not clear what the getter returns in that mode.
        /// </summary>
        private ReferenceVector3 refSnapPt
        {
            get
            {
                if (isInChanneledOperationMode)
                    return ModelDesigner.StreamLineTool.SnappingPoint;
                else
                    return refSnapPtInternal;
            }
            set
            {
                refSnapPtInternal = value;
            }
        }
        /// <summary>
        /// Snap point captured on the first click in snap mode. Render reprojects it every frame,
        /// and the second click measures from its v.
        /// </summary>
        private ReferenceVector3 snapPt;

        /// <summary>
        /// Chooses between snap-point measuring and raw screen-pixel measuring. In channeled mode
        /// the external setting decides; otherwise the measure control's own option decides.
        /// </summary>
        private bool UsingSnapPoint
        {
            get
            {
                if (isInChanneledOperationMode)
                    return !this.externalCallOrthographic;
                else
                    return this.modelDesigner.mainForm.bodyModControl.measureControl.UsingSnapPoint;
            }
        }
        public override bool ItemClearActionDisabled
        {
            get
            {
                return true;
            }
        }
        public override bool ItemSelectionOpLocked
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// The snap flags forward the shared snappingManager settings, so this op follows the
        /// global snap options when OnMouseMove passes them to GetSnapPoint.
        /// </summary>
        public override bool SnapToVertex
        {
            get
            {
                return this.modelDesigner.snappingManager.SnapToVertex;
            }
        }
        public override bool SnapToEdgeMidPoint
        {
            get
            {
                return this.modelDesigner.snappingManager.SnapToEdgeMidPoint;
            }
        }
        public override bool SnapToEdge
        {
            get
            {
                return this.modelDesigner.snappingManager.SnapToEdge;
            }
        }
        public override bool SnapToFace
        {
            get
            {
                return this.modelDesigner.snappingManager.SnapToFace;
            }
        }
        public override bool SnapToPolyCenter
        {
            get
            {
                return this.modelDesigner.snappingManager.SnapToPolyCenter;
            }
        }
        public override bool SnapToSpline
        {
            get
            {
                return this.modelDesigner.snappingManager.SnapToSpline;
            }
        }
        public override bool SnapToPlane
        {
            get
            {
                return this.modelDesigner.snappingManager.SnapToPlane;
            }
        }
        public override bool SnapToGridPoint
        {
            get
            {
                return this.modelDesigner.snappingManager.SnapToGridPoint;
            }
        }
        public override bool SnapToGridLine
        {
            get
            {
                return this.modelDesigner.snappingManager.SnapToGridLine;
            }
        }
        public override bool SnapToObject
        {
            get
            {
                return this.modelDesigner.snappingManager.SnapToObject;
            }
        }
        public override bool SnapToMesh
        {
            get
            {
                return this.modelDesigner.snappingManager.SnapToMesh;
            }
        }


        /// <summary>
        /// Registers ComputePolygonSelectionArea as the measure control's callback, so the control
        /// can ask this op for the total area of the selected polygons.
        /// </summary>
        public MeasureOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxMeasure, 
                modelDesigner.mainForm.bodyModControl.measureControl)
        {
            this.gbxSettings = this.modelDesigner.mainForm.bodyModControl.measureControl.gbxParams;

            this.helpKeyString = "Topics\\Modeling\\Object Section\\Measure.htm";
            this.itemTransformOpLocked = true;

            this.modelDesigner.mainForm.bodyModControl.measureControl.computePolygonSelectionArea =
                new MeasureControl.ComputePolygonSelectionArea(this.ComputePolygonSelectionArea);
        }

        /// <summary>
        /// In channeled operation mode, passing true makes UsingSnapPoint false, so points come
        /// from raw pixels in an orthographic view.
        /// </summary>
        public void SetExternalCallSettings(bool externalCallOrthographic)
        {
            this.externalCallOrthographic = externalCallOrthographic;
        }

        /// <summary>
        /// Drops any pending measurement before base.Exit. ResetCursor is wrapped in an empty catch
        /// so that a failure there cannot stop base.Exit from running.
        /// </summary>
        public override void Exit()
        {
            this.refSnapPt = null;
            this.startPointSet = false;

            try
            {
                this.modelDesigner.graphicWindow.ResetCursor();
            }
            catch { }

            base.Exit();
        }

        /// <summary>
        /// Returns true only when it actually cancelled a pending start point, which lets the
        /// caller tell whether anything was cleared.
        /// </summary>
        public override bool ClearHoldingData()
        {
            if (this.startPointSet)
            {
                this.startPointSet = false;
                return true;
            }
            else
                return false;
        }

        public override void ClearInnerInfo()
        {
            this.startPointSet = false;

            base.ClearInnerInfo();
        }
        protected override void OpenFloatWindow()
        {
            this.modelDesigner.visualToolFloatControl.PutOnShow(this, this.graphicWindow.mainForm);

        }
        /// <summary>
        /// The line is in screen space. In snap mode the start point is reprojected from world
        /// space each frame, so it stays on the snapped geometry if the view changes. The line is
        /// drawn twice, solid white and then stippled black over it. The snap marker is drawn
        /// whenever a snap point exists, even with no measurement pending.
        /// </summary>
        public override void Render()
        {
            if (graphicWindow.IsCurrentPresentTargetSelected && this.startPointSet)
            {
                Vector2[] pts = new Vector2[2];
                if (this.UsingSnapPoint)
                {
                    // use the snap point, not the mouse point for measuring
                    pts[0] = this.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(this.snapPt.v);

                    // Reads the property once, because in channeled mode the getter goes to the
                    // StreamLineTool on every access.
                    ReferenceVector3 refSnapPt = this.refSnapPt;
                    if (refSnapPt != null)
                    {
                        Vector3 v = refSnapPt.v;
                        pts[1] = this.graphicWindow.SelectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(v);
                    }
                    else
                        pts[1] = new Vector2(this.secondPoint.X, this.secondPoint.Y);
                }
                else
                {
                    pts[0] = new Vector2(this.startPoint.X, this.startPoint.Y);
                    pts[1] = new Vector2(this.secondPoint.X, this.secondPoint.Y);
                }
                this.graphicWindow.line_WD1.Begin();
                this.graphicWindow.line_WD1.Draw(pts, new Color4(Color.White));
                this.graphicWindow.line_WD1.End();

                this.graphicWindow.line_Stipple_WD1.Begin();
                this.graphicWindow.line_Stipple_WD1.Draw(pts, new Color4(Color.Black));
                this.graphicWindow.line_Stipple_WD1.End();
            }

            if (this.refSnapPt != null)
                this.modelDesigner.RenderSnapPoint(this.refSnapPt);

            base.Render();
        }

        /// <summary>
        /// Only hover moves, with no button held, update state. In snap mode the snap point and
        /// snappedObject are recomputed and the raw cursor is kept as a fallback line end.
        /// </summary>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                if (this.UsingSnapPoint)
                {
                    this.refSnapPt = this.modelDesigner.GetSnapPoint(
                        false,
                        null,
                        e.X,
                        e.Y,
                        SnapToPlane,
                        SnapToGridPoint,
                        SnapToGridLine,
                        SnapToFace,
                        SnapToPolyCenter,
                        SnapToEdge,
                        SnapToEdgeMidPoint,
                        SnapToVertex,
                        SnapToSpline,
                        SnapToObject,
                        SnapToMesh,
                        null,
                        out this.snappedObject);
                    this.secondPoint = new System.Drawing.Point(e.X, e.Y);
                }
                else
                {
                    this.refSnapPt = null;

                    // Raw-pixel measuring needs a selected orthographic target. Moving anywhere
                    // else cancels the pending start point.
                    if (graphicWindow.IsCurrentPresentTargetSelected && graphicWindow.orthographicView)
                    {
                        if (this.startPointSet)
                            this.secondPoint = new System.Drawing.Point(e.X, e.Y);
                    }
                    else
                        this.startPointSet = false;
                }
            }

            base.OnMouseMove(sender, e);
        }

        /// <summary>
        /// Handles the left button only. angle stays empty unless both snapped normals are
        /// available, so the general angle field is cleared on first clicks and on raw-mode clicks.
        /// </summary>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                String angle = string.Empty;

                if (this.UsingSnapPoint)
                {
                    // A click with no snap point under the cursor records nothing, but it still
                    // clears the snap point and resets the cursor below.
                    if (this.refSnapPt != null)
                    {
                        if (!this.startPointSet)
                        {
                            // The current snapped object is remembered with the start point, so
                            // the normal angle can be computed on the second click.
                            this.snapPt = this.refSnapPt;
                            this.snappedObject0 = this.snappedObject;
                            this.startPointSet = true;
                        }
                        else
                        {
                            Vector3 vPt1;
                            Vector3 vPt2;

                            vPt1 = this.snapPt.v;
                            vPt2 = this.refSnapPt.v;

                            // Example: start (1,2,3) and end (4,6,3) give delta (3,4,0), which is
                            // stored as the last measurement and shown in the control.
                            Vector3 delta = vPt2 - vPt1;
                            this.modelDesigner.refLastMeasurement = new ReferenceVector3(delta);
                            this.modelDesigner.mainForm.bodyModControl.measureControl.SetValue(delta);

                            this.ComputeScreenAngle(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(vPt1),
                                modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(vPt2));

                            // The normal angle needs both clicks to have snapped onto objects that
                            // yield a snap normal; otherwise angle stays empty.
                            if (this.snappedObject0 != null && this.snappedObject != null)
                            {
                                ReferenceVector3 normal0 = CreateBasicObjectOp.GetSnapNormal(this.snappedObject0);
                                ReferenceVector3 normal1 = CreateBasicObjectOp.GetSnapNormal(this.snappedObject);
                                if (normal0 != null && normal1 != null)
                                {
                                    float angleRad = My3DUtil.GetAngleBetweenTwoVectors(normal0.v, normal1.v);
                                    angleRad = Geometry.RadianToDegree(angleRad);
                                    angle = angleRad.ToString();
                                }
                            }

                            this.startPointSet = false;
                        }
                    }
                    // Cleared after every click; the next hover move recomputes it.
                    this.refSnapPt = null;
                    this.modelDesigner.graphicWindow.ResetCursor();
                }
                else if (graphicWindow.IsCurrentPresentTargetSelected && graphicWindow.orthographicView)
                {
                    if (!this.startPointSet)
                    {
                        this.startPoint = new System.Drawing.Point(e.X, e.Y);
                        // The second point starts equal to the first, so the rubber band has zero
                        // length until the mouse moves.
                        this.secondPoint = this.startPoint;
                        this.startPointSet = true;
                    }
                    else
                    {
                        // The end point is the last hover position recorded by OnMouseMove, not
                        // e.X/e.Y of this click. Both pixels are converted to world space at click
                        // time.
                        Vector3 vPt1 = graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(this.startPoint.X, this.startPoint.Y);
                        Vector3 vPt2 = graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(this.secondPoint.X, this.secondPoint.Y);

                        Vector3 delta = vPt2 - vPt1;
                        this.modelDesigner.refLastMeasurement = new ReferenceVector3(delta);
                        this.modelDesigner.mainForm.bodyModControl.measureControl.SetValue(delta);

                        this.ComputeScreenAngle(new Vector2(this.startPoint.X, this.startPoint.Y),
                            new Vector2(this.secondPoint.X, this.secondPoint.Y));
                        this.startPointSet = false;
                    }
                }
                // Runs on every left click in both modes, so a stale normal angle never remains
                // after a new click.
                this.modelDesigner.mainForm.bodyModControl.measureControl.SetAngleValue_General(angle);
            }

            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Builds the 2D direction B minus A with Z = 0, measures its angle from +X about the +Z
        /// axis, converts it to degrees and negates it. Example: A (0,0) and B (10,0) give
        /// direction (10,0,0), so the angle is 0.
        /// </summary>
        private void ComputeScreenAngle(Vector2 vPtA, Vector2 vPtB)
        {
            Vector3 vSrc = new Vector3(1, 0, 0);
            Vector3 vCenter = new Vector3(0, 0, 1);

            Vector3 vSelectedCursor = new Vector3();
            vSelectedCursor.X = vPtB.X-vPtA.X;
            vSelectedCursor.Y = vPtB.Y-vPtA.Y;
            vSelectedCursor.Z = 0;
            float fAngle =(-1)*Geometry.RadianToDegree(My3DUtil.GetAngleBetweenTwoVectors(vSrc,vSelectedCursor, vCenter));

            this.modelDesigner.mainForm.bodyModControl.measureControl.SetAngleValue_Screen(fAngle);
        }

        /// <summary>
        /// Sums GetPolygonArea over polygons that are selected and not hidden, in enabled
        /// components of every selected editable mesh character. It returns 0 when nothing
        /// qualifies. The measure control calls it through the delegate registered in the
        /// constructor.
        /// </summary>
        private float ComputePolygonSelectionArea()
        {
            float returnedValue = 0;

            foreach (CharacterHolder character in this.modelDesigner.AllSelectedEditableMeshCharacters)
            {
                foreach (Component component in character.components)
                {
                    if (component.Disabled)
                        continue;

                    Component com = component as Component;
                    foreach (Polygon poly in com.ar_Polys)
                    {
                        if (poly.hidden)
                            continue;

                        if (poly.selected)
                            returnedValue += BasePolygon.GetPolygonArea(poly);
                    }
                }
            }

            return returnedValue;
        }
    }
}
