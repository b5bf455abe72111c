/*
 * Recomputes the drag splines of every VertexHolder during an edge drag. Two screen points, the
 * drag start and the mouse or segRefPt, are cast onto a plane facing the camera to give a world
 * drag vector, vCursor. From it a start frame, refStartMatrix, is built once per drag, and an end
 * transform, endMatrix, is derived with bend, edgeScale and edgeRotationAngle before UpdateSpline
 * runs on each holder. For a closed loop the ends are refitted to a closed curve, taken from a
 * worker thread's cut-line result or built from the holders' end points, and the holders are
 * spread along it. Symmetry-centre splines are then flattened onto the symmetry plane and their
 * offsets copied to the rest, CreateVSplines runs, and retopo surface snapping follows when a
 * reference object is present.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using LanlaNor;
using SlimDX;
using System.Threading;
using System.Windows.Media.Media3D;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region Main Class
        public partial class Strln_DrawRetopo : StrLn_BuiltInTool
        {
            #region Vertex Drag Unit
            private partial class EdgeDragUnit
            {
                /// <summary>
                /// isFinal is passed unchanged to every UpdateSpline call, and mousePt is used only
                /// when segRefPt is null. splineResetPerformed comes back true only when the retopo
                /// retarget path at the end has called ResetSpline on every holder. State such as
                /// refStartMatrix, cursorDirFlagSetOnLoopExtrude, threadTimeToolLong and
                /// retopoSpline carries over between calls, so a drag is expected to call this
                /// repeatedly with the same holders.
                /// </summary>
                private void UpdateSplines_Core(bool segSplinesOnly, bool isFinal, bool canPerformEndSplineControl, System.Drawing.Point mousePt, out bool splineResetPerformed)
                {
                    // An out parameter must be assigned on every path, so it starts false; it is
                    // set true only where the holders' splines are reset before snapping to the
                    // retopo surface.
                    splineResetPerformed = false;

                    #region Check Loop Snapping
                    // With segSplinesOnly set, the cursor, frame, spline update and loop-fitting
                    // work is skipped. In that case loopSnapped and loopSnappedToRetopoRefObject
                    // keep the values from the previous call, and the mirroring and retopo steps
                    // below still run.
                    if (!segSplinesOnly)
                    {
                        // The snap results are collected in locals and written to the fields only
                        // once, at the end of this block, so code that reads the fields never sees
                        // a half-updated state.
                        bool loopSnappedL = false;
                        bool loopSnappedToRetopoRefObjectL = false;
                        ReferenceVector3 loopCenterRefL = null;
                        // loopCenterRefL stays null unless a loop normal exists and
                        // snapToLoopCenter is on. It is then handed to every UpdateSpline call,
                        // and in the loop refit it is used in place of the per-point curve
                        // position.
                        if (refLoopNormal != null && snapToLoopCenter)
                        {
                            loopCenterRefL = new ReferenceVector3(loopCenter);
                        }

                        // The drag plane passes through the camera look-at point by default, and
                        // through vCenter when vCenter lies between the clipping planes. Either
                        // way it faces the viewer, because its normal is the view direction.
                        AbstractGraphicWindow.PresentTarget presentTarget = op.modelDesigner.graphicWindow.selectedPresentTarget;
                        Vector3 planePt = presentTarget.vEyeLookAtPt;
                        if (presentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(vCenter))
                        {
                            planePt = vCenter;
                        }
                        // The plane normal is the unit vector from the eye to the look-at point,
                        // so the drag plane is perpendicular to the view.
                        Vector3 planeNormal = My3DUtil.NormalizeVector3(presentTarget.vEyeLookAtPt - presentTarget.vEyePt);
                        // v2A is where the drag began on screen, and v2B is the current mouse
                        // position unless a segment reference point overrides it.
                        Vector2 v2A = new Vector2(startPt.X, startPt.Y);
                        Vector2 v2B = new Vector2(mousePt.X, mousePt.Y);
                        if (segRefPt != null)
                        {
                            v2B = new Vector2(segRefPt.X, segRefPt.Y);
                        }
                        ReferenceVector3 refPt1 = null, refPt2 = null;
                        // Both screen points are turned into world rays and intersected with the
                        // drag plane. If either ray misses, its reference stays null, and vCursor
                        // below remains zero for this call.
                        for (int i = 0; i < 2; i++)
                        {
                            Vector2 v2;
                            if (i == 0)
                                v2 = v2A;
                            else
                                v2 = v2B;
                            Vector3 vCursorDir = Vector3.Zero, vCursorPickPt = Vector3.Zero;
                            // The cursor clerk turns a screen pixel into a world-space pick point
                            // and ray direction, and these feed the line-plane intersection that
                            // follows.
                            presentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(v2.X, v2.Y, out vCursorPickPt, out vCursorDir);
                            Vector3 planeItsectPt = Vector3.Zero;
                            bool hit = false, front = false;
                            My3DUtil.GetLineAndPlaneIntersetPoint(vCursorPickPt, vCursorDir, planePt, planeNormal,
                                ref planeItsectPt, ref hit, ref front);
                            if (hit)
                            {
                                if (i == 0)
                                    refPt1 = new ReferenceVector3(planeItsectPt);
                                else
                                    refPt2 = new ReferenceVector3(planeItsectPt);
                            }
                        }
                        // refVAxis and vCursor are cleared on each call, so a failed intersection
                        // leaves no drag vector from an earlier call.
                        this.refVAxis = null;
                        vCursor = Vector3.Zero;
                        // vCursor is the world drag vector between the two plane hits. For
                        // example, if the start hits (0,0,0) and the mouse hits (2,1,0), vCursor
                        // is (2,1,0).
                        if (refPt1 != null && refPt2 != null)
                        {
                            vCursor = refPt2.v - refPt1.v;
                            ReferenceFloat refRelValue = null;
                            ReferenceVector3 pSnappingPoint = this.SnappingPoint;
                            if (refVAxis != null)
                            {
                                Vector3 vCursorT = Vector3.TransformNormal(refVAxis.v, AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix);
                                if (Vector3.Dot(vCursorT, vCursor) < 0)
                                    vCursorT = -vCursorT;
                                if (refRelValue != null)
                                    vCursor = refRelValue.f * vCursorT;
                                else
                                    vCursor = vCursor.Length() * vCursorT;
                            }

                        }
                        // cursorDir is decided only once per drag. The flag is set before the
                        // test, so later calls keep the first decision even when the camera moves.
                        if (!cursorDirFlagSetOnLoopExtrude)
                        {
                            cursorDirFlagSetOnLoopExtrude = true;
                            if (refLoopNormal != null)
                            {
                                Vector3 vCamDir = My3DUtil.NormalizeVector3(op.modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt - op.modelDesigner.graphicWindow.selectedPresentTarget.vEyePt);
                                // |dot| < cos 30°, about 0.866, holds when the loop normal is more
                                // than 30° away from the view axis. A loop seen nearly edge-on to
                                // its normal gets cursorDir true, and a loop facing the camera
                                // head-on gets false. With no loop normal the previous value of
                                // cursorDir stands.
                                cursorDir = (Math.Abs(Vector3.Dot(My3DUtil.NormalizeVector3(refLoopNormal.v), vCamDir)) < Math.Cos(Geometry.DegreeToRadian(30)));
                            }
                        }
                        // we need to know if we have a symmetry edge that is affecting this point
                        VertexHolder head = (VertexHolder)vertexHolders[0];
                        Component singleCharCompL = null;
                        if (head.vert != null)
                            singleCharCompL = (Component)head.vert.component;
                        // These three flags record whether the dragged vertices sit on the
                        // symmetry plane, on the positive side or on the negative side. A centre
                        // vertex, or a mix of both sides, means the loop straddles the plane.
                        bool symVertCenterFoundL = false;
                        bool symVertNegFoundL = false;
                        bool symVertPosFoundL = false;
                        // Classification runs only when the head vertex's component has a symmetry
                        // axis (index above -1) and symmetry is switched on in the designer.
                        if (singleCharCompL != null && singleCharCompL.symmetryAxis > -1 && op.modelDesigner.IsSymmetryFlagOn)
                        {
                            // in case we no longer have a head... such as we are bridging
                            foreach (VertexHolder vH in vertexHolders)
                            {
                                // Holders with no vertex, holders that already end on a vertex
                                // (endPtVert), and vertices whose symmetry info is symmetryNone
                                // are ignored. Any other vertex that is neither centre nor
                                // positive counts as negative.
                                if (vH.vert != null && vH.endPtVert == null && !vH.vert.component.ar_VertexSymmetryInfos[vH.vert.vertexIndexInArray].symmetryNone)
                                {
                                    if (vH.vert.component.ar_VertexSymmetryInfos[vH.vert.vertexIndexInArray].symmetryCenter)
                                        symVertCenterFoundL = true;
                                    else if (vH.vert.component.ar_VertexSymmetryInfos[vH.vert.vertexIndexInArray].symmetryPositive)
                                        symVertPosFoundL = true;
                                    else
                                        symVertNegFoundL = true;
                                }
                            }
                        }
                        // The start frame is built once per drag, and only in cursorDir mode. The
                        // two screen points must also be more than MinMouseMoveDetectionThreshold
                        // apart, so a tiny initial jitter cannot fix the direction. Once
                        // refStartMatrix is set, every later call reuses it.
                        if (refStartMatrix == null && cursorDir)
                        {
                            // compute cursor dir on screen
                            if ((v2A - v2B).Length() > MinMouseMoveDetectionThreshold)
                            {
                                Vector3 vCursorT = vCursor;
                                // For a non-border extrude, the drag direction is replaced by the
                                // screen-space perpendicular to the line from the first to the
                                // last projected loop vertex. The loop is then pushed sideways off
                                // its own line rather than along the raw mouse motion.
                                if (!isBorderExtrude)
                                {
                                    // project direction onto screen plane
                                    ArrayList loopScreenPts = new ArrayList();
                                    foreach (VertexHolder vH in vertexHolders)
                                    {
                                        // Vertices whose final position does not project to the
                                        // screen return null and are left out of the list.
                                        ReferencePointF refPt = op.GetScreenPoint(vH.finalPt.refVPos.v);
                                        if (refPt != null)
                                            loopScreenPts.Add(new Vector2(refPt.X, refPt.Y));
                                    }
                                    // At least two projected points are needed to form a
                                    // direction. Below 0.1 pixel on both axes the direction is
                                    // treated as degenerate and vCursor is kept.
                                    if (loopScreenPts.Count > 1)
                                    {
                                        Vector2 v2Start = (Vector2)loopScreenPts[0];
                                        Vector2 v2Dir = (Vector2)loopScreenPts[loopScreenPts.Count - 1] - v2Start;
                                        if (Math.Abs(v2Dir.X) > 0.1f || Math.Abs(v2Dir.Y) > 0.1f)
                                        {
                                            Vector3 vDir = new Vector3(v2Dir.X, v2Dir.Y, 0);
                                            Vector3 vUnit = new Vector3(0, 0, 1);
                                            // Crossing +Z with (dx,dy,0) gives (-dy,dx,0), a
                                            // screen vector at right angles to the loop line. For
                                            // example, a loop running from (100,200) to (300,200)
                                            // gives v2Dir (200,0), and the cross product is
                                            // (0,200,0).
                                            Vector3 vCross = Vector3.Cross(vUnit, vDir);
                                            // The screen perpendicular is converted to a
                                            // world-space direction. It is then flipped if needed
                                            // so it points the same way the cursor moved, with a
                                            // positive dot product against vCursor.
                                            vCross = op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(new Vector2(vCross.X, vCross.Y));
                                            // pick normal towards cursor vector
                                            if (Vector3.Dot(vCross, vCursor) < 0)
                                                vCross = -vCross;
                                            // The perpendicular keeps only its direction; its
                                            // length is set to the drag distance, so the extrude
                                            // still follows how far the mouse went.
                                            vCross = My3DUtil.NormalizeVector3(vCross);
                                            if (vCross != Vector3.Zero)
                                            {
                                                vCursorT = vCursor.Length() * vCross;
                                            }
                                        }
                                    }
                                }

                                // If the chosen direction has zero length, no frame is built, and
                                // the next call tries again.
                                Vector3 vDirCore = My3DUtil.NormalizeVector3(vCursorT);
                                if (vDirCore != Vector3.Zero)
                                {
                                    // The start frame's X axis points along the drag direction,
                                    // and its translation row (M41 to M43) is placed at vCenter.
                                    // Later code reads "local X" as "along the drag".
                                    this.refStartMatrix = new ReferenceMatrix(My3DUtil.BuildMatrixFromXAxis(vDirCore));
                                    this.refStartMatrix.matrix.M41 = vCenter.X;
                                    this.refStartMatrix.matrix.M42 = vCenter.Y;
                                    this.refStartMatrix.matrix.M43 = vCenter.Z;
                                }
                            }
                        }
                        // These defaults apply when no start frame exists yet.
                        // circularRotationAngle stays 0 unless a bend rotation is applied below,
                        // and that value later decides which loop normal the cut-line uses.
                        Vector3 vectorToCamera = new Vector3(1, 0, 0);
                        float circularRotationAngle = 0;
                        if (refStartMatrix != null)
                        {
                            // SlimDX Matrix is a value type, so m is a working copy; moving or
                            // rotating it does not alter refStartMatrix.
                            Matrix m = refStartMatrix.matrix;
                            // The frame origin is moved by the world drag vector, so m describes
                            // where the start frame ends up after the drag.
                            m.M41 += vCursor.X;
                            m.M42 += vCursor.Y;
                            m.M43 += vCursor.Z;
                            // For a loop that straddles the symmetry plane, the moved origin is
                            // brought into start-frame space and its local Y and Z are zeroed,
                            // then it is mapped back. The drag is then limited to the frame's X
                            // axis: a local offset of (3,1,2) becomes (3,0,0).
                            if (symVertCenterFoundL || (symVertNegFoundL && symVertPosFoundL))
                            {
                                Vector3 vp1 = new Vector3(m.M41, m.M42, m.M43);
                                Matrix m0 = Matrix.Invert(refStartMatrix.matrix);
                                vp1 = Vector3.TransformCoordinate(vp1, m0);
                                vp1.Y = 0;
                                vp1.Z = 0;
                                vp1 = Vector3.TransformCoordinate(vp1, refStartMatrix.matrix);
                                m.M41 = vp1.X; m.M42 = vp1.Y; m.M43 = vp1.Z;
                            }
                            // In an orthographic view the view direction is the same everywhere.
                            // In perspective it is taken from the eye to the moved frame origin,
                            // the point transformed by m.
                            Vector3 vL;
                            if (op.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
                                vL = op.modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt -
                                    op.modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                            else
                                vL = Vector3.TransformCoordinate(new Vector3(0, 0, 0), m) -
                                 op.modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;

                            // vectorToCamera is used first in world space to measure the loop's
                            // spread across the view, and then in the frame's local space as the
                            // axis for edgeRotationAngle.
                            vectorToCamera = My3DUtil.NormalizeVector3(vL);
                            // The multiplier scales the bend rotation from 0 to 1 by how far the
                            // cursor moved across the view compared with the loop's size. It stays
                            // 1 when the move is at least maxL.
                            float retoporRaioMultiplier = 1;

                            Vector3 vLoopCenter = Vector3.Zero;
                            foreach (VertexHolder vH in vertexHolders)
                                vLoopCenter += vH.finalPt.refVPos.v;
                            vLoopCenter *= (1.0f / vertexHolders.Count);
                            // maxL becomes the largest distance of any loop vertex from the loop
                            // centroid, measured in the plane perpendicular to the view.
                            float maxL = 0;
                            foreach (VertexHolder vH in vertexHolders)
                            {
                                // Removing the component along the view direction measures each
                                // offset as seen on screen, so depth differences do not count as
                                // loop size.
                                Vector3 vOffset = vH.finalPt.refVPos.v - vLoopCenter;
                                vOffset -= Vector3.Dot(vOffset, vectorToCamera) * vectorToCamera;
                                float distL = vOffset.Length();
                                if (maxL < distL)
                                    maxL = distL;
                            }
                            // LL is the drag length with its component along the view direction
                            // removed, which is the sideways part that drives the bend.
                            Vector3 vTest = vCursor - Vector3.Dot(vCursor, vectorToCamera) * vectorToCamera;
                            float LL = vTest.Length();
                            // The reference size is twice the loop radius, but never below the
                            // general snap range. This keeps tiny loops from reaching the full
                            // bend from a very small move.
                            maxL = Math.Max(2.0f * maxL, My3DUtil.generalSnapRange);
                            // Worked example: with maxL 4 and LL 2, the ratio is 0.5, and
                            // sin(0.5·π/2) is about 0.707. The sine eases the bend in, and an
                            // infinite or NaN ratio is treated as no bend.
                            if (LL < maxL)
                            {
                                retoporRaioMultiplier = (LL / maxL);
                                if (float.IsInfinity(retoporRaioMultiplier) || float.IsNaN(retoporRaioMultiplier)) retoporRaioMultiplier = 0;
                                retoporRaioMultiplier = Math.Min(1, retoporRaioMultiplier);
                                retoporRaioMultiplier = (float)Math.Sin(retoporRaioMultiplier * 0.5f * Math.PI);
                            }
                            // A loop that straddles the symmetry plane never bends, so its two
                            // mirrored halves stay level with each other.
                            if (symVertCenterFoundL || (symVertNegFoundL && symVertPosFoundL))
                                retoporRaioMultiplier = 0;
                            // The bend tilts the frame's X axis toward the drag direction,
                            // expressed in the frame's own space, by the eased fraction of the
                            // angle between them.
                            if (refVAxis == null)
                            {
                                // Transforming with the inverse of m expresses the drag vector in
                                // the moved frame's local axes, where local X is the original drag
                                // direction.
                                Vector3 vLocalCursor = Vector3.TransformNormal(vCursor, Matrix.Invert(m));
                                float rotValue = retoporRaioMultiplier * My3DUtil.GetAngleBetweenTwoVectors(vLocalCursor, new Vector3(1, 0, 0));
                                if (Math.Abs(rotValue) > My3DUtil.snapRangeAngleRadian)
                                {
                                    // The rotation is about the axis perpendicular to both local X
                                    // and the local cursor. With row vectors the rotation on the
                                    // left is applied in local space before m places the frame.
                                    // Angles within snapRangeAngleRadian are ignored.
                                    m = Matrix.RotationAxis(Vector3.Cross(new Vector3(1, 0, 0), vLocalCursor), rotValue) * m;
                                    circularRotationAngle = rotValue;
                                }
                            }
                            // The view direction is moved into the final frame's local space, so
                            // the user's edge rotation spins the loop about the line of sight.
                            vectorToCamera = My3DUtil.NormalizeVector3(Vector3.TransformNormal(vectorToCamera, Matrix.Invert(m)));
                            // The user's uniform edgeScale and the edgeRotationAngle about the
                            // local view axis are applied before the frame transform, so both act
                            // around the frame origin.
                            m = Matrix.Scaling(edgeScale, edgeScale, edgeScale) *
                                Matrix.RotationAxis(vectorToCamera, edgeRotationAngle) * m;
                            // endMatrix maps a world point in the start pose to the end pose:
                            // inverse(start) brings it into start-frame space, and m then places
                            // it.
                            endMatrix = Matrix.Invert(refStartMatrix.matrix) * m;
                        }
                        // Each holder rebuilds its spline. A bridge object is paired with it by
                        // index only when bridgeVerts has exactly one entry per holder; otherwise
                        // null is passed.
                        for (int vCount = 0; vCount < vertexHolders.Count; vCount++)
                        {
                            BridgeObject bO = null;
                            // When the counts differ, no bridge objects are used, so index
                            // mismatches between the two lists cannot pair the wrong vertices.
                            if (bridgeVerts != null && bridgeVerts.Count == vertexHolders.Count)
                            {
                                bO = (BridgeObject)bridgeVerts[vCount];
                            }
                            ((VertexHolder)vertexHolders[vCount]).UpdateSpline(bO, isFinal, loopCenterRefL);
                        }
                        // Loop refitting runs only for a closed loop: not bridging, both drag
                        // edges the same (edgeB == edgeA), and more than two holders. It reads
                        // each holder's vEndPt after UpdateSpline has run for this call.
                        if (!bridgingToSpline && bridgeVerts == null && bridgeVerts2 == null && edgeB != null && edgeB == edgeA && vertexHolders.Count > 2)
                        {
                            // cos 60° = 0.5 is the limit: any direction more than 60° from the
                            // reference axis, in either sense, fails the loop check.
                            float dot_Product_ThresHold_value = (float)Math.Cos(Geometry.DegreeToRadian(60));
                            bool loopLooksOk = true;
                            // When a recorded start position exists for every holder, each end
                            // point must have moved mostly along the loop normal. One movement
                            // tilted more than 60° from it cancels the refit.
                            if (vertexHolders.Count == loopPositions.Length)
                            {
                                for (int vCount = 0; vCount < vertexHolders.Count; vCount++)
                                {
                                    // The absolute value of the dot product makes motion along
                                    // either side of the normal acceptable.
                                    if (Math.Abs(Vector3.Dot(My3DUtil.NormalizeVector3(((VertexHolder)vertexHolders[vCount]).vEndPt - loopPositions[vCount]), refLoopNormal.v)) < dot_Product_ThresHold_value)
                                    {
                                        loopLooksOk = false;
                                        break;
                                    }
                                }
                            }
                            // When cursorDir is off, each holder with a non-zero vDir3 must point
                            // within 60° of the drag direction, either way. This rejects loops
                            // whose individual directions disagree with the mouse motion.
                            if (!cursorDir)
                            {
                                foreach (VertexHolder vH in vertexHolders)
                                {
                                    if (vH.vDir3 != Vector3.Zero)
                                    {
                                        if (Math.Abs(Vector3.Dot(My3DUtil.NormalizeVector3(vH.vDir3), My3DUtil.NormalizeVector3(vCursor))) < dot_Product_ThresHold_value)
                                        {
                                            loopLooksOk = false;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Only a loop that passed both checks gets a curve; otherwise the
                            // splines keep what UpdateSpline produced and loopSnapped is reported
                            // false.
                            if (loopLooksOk)
                            {
                                CharacterHolder longCutline = null, chCurve;
                                // The cut-line search against the retopo reference runs only for
                                // border extrudes in retopo mode. threadTimeToolLong stays set
                                // once a search has timed out, so later calls go straight to the
                                // curve built from the holders.
                                if (op.modelDesigner.RetopoModeEnabled && isBorderExtrude && !threadTimeToolLong)
                                {
                                    // vPt1 is the centroid of the holders' end points. It is the
                                    // plane point for the cut and the fallback distance reference
                                    // when no loop normal exists.
                                    Vector3 vPt1 = Vector3.Zero;
                                    for (int vCount = 0; vCount < vertexHolders.Count; vCount++)
                                    {
                                        Vector3 v1 = ((VertexHolder)vertexHolders[vCount]).vEndPt;
                                        vPt1 += v1;
                                    }
                                    vPt1 = (1.0f / vertexHolders.Count) * vPt1;
                                    Vector3 vN = Vector3.Zero;
                                    // The loop normal is the sum of normalized fan cross products
                                    // around the centroid. Each pair of neighbouring end points
                                    // contributes one, so the result follows the loop's winding.
                                    for (int vCount = 0; vCount < vertexHolders.Count; vCount++)
                                    {
                                        VertexHolder vH1 = (VertexHolder)vertexHolders[vCount];
                                        // The modulo pairs the last holder with the first, closing
                                        // the fan. With 4 holders, index 3 pairs with index 0.
                                        VertexHolder vH2 = (VertexHolder)vertexHolders[(vCount + 1) % vertexHolders.Count];
                                        Vector3 v1 = vH1.vEndPt;
                                        Vector3 v2 = vH2.vEndPt;
                                        Vector3 vector = Vector3.Cross(v1 - vPt1, v2 - vPt1);
                                        vN += My3DUtil.NormalizeVector3(vector);
                                    }
                                    vN = My3DUtil.NormalizeVector3(vN);
                                    // If no bend was applied, the stored loop normal replaces the
                                    // computed one, so a flat drag keeps the loop's original
                                    // orientation.
                                    if (circularRotationAngle == 0 && this.refLoopNormal != null)
                                    {
                                        vN = refLoopNormal.v;
                                    }
                                    // A zero normal, from a degenerate or collinear loop, skips
                                    // the cut-line search, and the fallback curve is built below.
                                    if (vN != Vector3.Zero)
                                    {
                                        Vector3 vNeededPt = vPt1;
                                        Vector3 vNeededNormal = vN;
                                        // With a start frame, the normal is taken into start-frame
                                        // space. It is then put back through the edge rotation
                                        // about the local view axis and the start frame, so it
                                        // follows edgeRotationAngle.
                                        if (refStartMatrix != null)
                                        {
                                            vNeededNormal = Vector3.TransformNormal(vN, Matrix.Invert(this.refStartMatrix.matrix));
                                            Matrix finalRotL = Matrix.RotationAxis(vectorToCamera, edgeRotationAngle) * this.refStartMatrix.matrix;
                                            vNeededNormal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(vNeededNormal, finalRotL));
                                        }
                                        // Any worker from an earlier call is aborted first.
                                        // Exceptions from Abort are swallowed so that a thread
                                        // already gone does not stop the drag.
                                        if (cutlineThread != null)
                                        {
                                            try
                                            {
                                                cutlineThread.Abort();
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // The plane point and normal are stored in fields just
                                        // before the worker starts, because a ThreadStart delegate
                                        // takes no arguments.
                                        this.planePt_Thread = vNeededPt;
                                        this.planeNormal_Thread = vNeededNormal;
                                        // The calling thread polls the worker every 10 ms and
                                        // waits at most MAX_WAIT_TIME, measured in the units of
                                        // the DXUtil absolute timer, so the drag blocks for up to
                                        // that long.
                                        float lockTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                                        float MAX_WAIT_TIME = 1;
                                        this.cutlineThread = new Thread(new ThreadStart(GetCutLine));
                                        this.cutlineThread.Start();
                                        // The loop ends either when the worker finishes or when
                                        // the time limit is exceeded.
                                        while (cutlineThread.IsAlive)
                                        {
                                            // On timeout the worker is aborted, and
                                            // threadTimeToolLong disables this search for later
                                            // calls. Both result lists are replaced with empty
                                            // ones, so no cut-line is chosen this time.
                                            if ((DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - lockTime) > MAX_WAIT_TIME)
                                            {
                                                cutlineThread.Abort();
                                                threadTimeToolLong = true;
                                                this.arPts_Thread = new ArrayList();
                                                this.arCloseFlags_Thread = new ArrayList();
                                                break;
                                            }
                                            Thread.Sleep(10);
                                        }

                                        // The worker's results come back through these two fields:
                                        // a list of point lists, and a parallel list of closed
                                        // flags.
                                        ArrayList arPts = this.arPts_Thread;
                                        ArrayList arClosed = this.arCloseFlags_Thread;
                                        // Results are used only when there is at least one
                                        // polyline and each polyline has a matching closed flag.
                                        if (arPts.Count > 0 && arPts.Count == this.arCloseFlags_Thread.Count)
                                        {
                                            float min_dist = float.MaxValue;
                                            ArrayList arBestPoints = null;
                                            // Among the returned polylines, the nearest closed one
                                            // with at least three points is picked. Open or tiny
                                            // cuts cannot form a loop ring.
                                            for (int vC0 = 0; vC0 < arPts.Count; vC0++)
                                            {
                                                ArrayList arPtsT0 = (ArrayList)arPts[vC0];
                                                // The flag is unboxed from the ArrayList, so every
                                                // entry there must be a bool.
                                                if (arPtsT0.Count >= 3 && (bool)arClosed[vC0])
                                                {
                                                    Vector3 vPt0 = Vector3.Zero;
                                                    foreach (Vector3 vT0 in arPtsT0)
                                                        vPt0 += vT0;
                                                    vPt0 *= (1.0f / arPtsT0.Count);
                                                    float dist;
                                                    // With a loop normal, closeness is the distance from
                                                    // the polyline centroid to the loop axis through
                                                    // loopCenter. Without one, it is the plain distance
                                                    // to the end-point centroid vPt1.
                                                    if (refLoopNormal != null)
                                                        dist = My3DUtil.GetPointToLineDistance(vPt0, loopCenter, loopCenter + refLoopNormal.v);
                                                    else
                                                    {
                                                        Vector3 dVec = vPt0 - vPt1;
                                                        dist = dVec.Length();
                                                    }
                                                    // The strict comparison keeps the first polyline on
                                                    // a tie.
                                                    if (min_dist > dist)
                                                    {
                                                        min_dist = dist;
                                                        arBestPoints = arPtsT0;
                                                    }
                                                }
                                            }
                                            // No qualifying polyline leaves longCutline null,
                                            // which sends the code to the fallback curve built
                                            // from the holders.
                                            if (arBestPoints != null)
                                            {
                                                chCurve = this.CreateACurveObject(false, true);
                                                CurveCharacter cC = (CurveCharacter)chCurve.character;
                                                Curve curveOb = (Curve)cC.curves[0];
                                                curveOb.isEnclosed = true;
                                                // Curve points are stored in the curve character's
                                                // local space, so world cut points go through the
                                                // inverse of its holding matrix.
                                                Matrix mIn = Matrix.Invert(cC.GetCurveHoldingMatrix());
                                                foreach (Vector3 V1 in arBestPoints)
                                                {
                                                    CubicPoint cPoint = new CubicPoint(Vector3.TransformCoordinate(V1, mIn));
                                                    curveOb.points.Add(cPoint);
                                                }
                                                // SetupCurveSegment runs after all points are added,
                                                // so the segment data reflects the full enclosed
                                                // ring.
                                                CurveCharacter.SetupCurveSegment(cC, 0);
                                                longCutline = chCurve;
                                                loopSnappedToRetopoRefObjectL = true;
                                            }
                                        }
                                    }
                                }
                                // earlierRetoporSplineisDisposed is set only on the fallback path.
                                // It then means the curve starts at holder 0 in holder order, so
                                // no closest-point search or direction test is needed.
                                bool earlierRetoporSplineisDisposed = false;
                                // Fallback: an enclosed curve runs through the holders' end
                                // points. It is built whenever no cut-line was found, including
                                // outside retopo mode.
                                if (longCutline == null)
                                {
                                    chCurve = this.CreateACurveObject(false, true);
                                    CurveCharacter cC = (CurveCharacter)chCurve.character;
                                    Curve curveOb = (Curve)cC.curves[0];
                                    curveOb.isEnclosed = true;
                                    Matrix mIn = Matrix.Invert(cC.GetCurveHoldingMatrix());
                                    Vector3 center = Vector3.Zero;
                                    foreach (VertexHolder vH in vertexHolders)
                                    {
                                        // The centroid is taken in curve-local space, the same
                                        // space the points are stored in, so the scaling below is
                                        // about the loop's own centre.
                                        center += Vector3.TransformCoordinate(vH.vEndPt, mIn);
                                    }
                                    center *= (1.0f / vertexHolders.Count);
                                    foreach (VertexHolder vH in vertexHolders)
                                    {
                                        Vector3 v1 = Vector3.TransformCoordinate(vH.vEndPt, mIn);
                                        // Each point is scaled toward the centroid by edgeScale.
                                        // For example, with edgeScale 0.5, centre (0,0,0) and
                                        // point (2,0,0), the stored point is (1,0,0).
                                        v1 = center + edgeScale * (v1 - center);
                                        CubicPoint cPoint = new CubicPoint(v1);
                                        curveOb.points.Add(cPoint);
                                    }
                                    cC.lineList = false;
                                    CurveCharacter.ComputeDataFromAllPoints(cC, 0);
                                    // lineList is cleared and ComputeDataFromAllPoints is used
                                    // instead of SetupCurveSegment, presumably to compute smooth
                                    // data through the points.
                                    earlierRetoporSplineisDisposed = true;
                                    longCutline = chCurve;
                                }
                                // Only one retopo curve is kept: the previous one is disposed
                                // before the new one replaces it.
                                if (retopoSpline != null)
                                {
                                    this.DisposeCurveObject(retopoSpline);
                                }
                                // retopoSpline now owns the new curve, and the next call disposes
                                // it in turn.
                                retopoSpline = longCutline;

                                chCurve = this.retopoSpline;
                                if (chCurve != null)
                                {
                                    Component struckComponent = (Component)edgeA.component;
                                    CharacterHolder ch2 = chCurve;
                                    CurveCharacter cC = (CurveCharacter)ch2.character;
                                    // arOrigV0 lists the dragged vertices in holder order for the
                                    // op.GetClosestCurvePoint calls below.
                                    ArrayList arOrigV0 = new ArrayList();
                                    foreach (VertexHolder vH0 in vertexHolders)
                                    {
                                        arOrigV0.Add(vH0.vert);
                                    }
                                    VertexHolder vHSelected = null;
                                    float beginPtParam = 0;
                                    bool reverseLookUp = false;
                                    Vector3 pickedPt = Vector3.Zero;
                                    // On the fallback curve, holder 0 sits at parameter 0, so it
                                    // is the start. Otherwise the start holder is the one lying
                                    // closest to the curve.
                                    if (earlierRetoporSplineisDisposed)
                                        vHSelected = (VertexHolder)vertexHolders[0];
                                    else
                                    {
                                        // The search keeps the holder with the smallest distance
                                        // to the curve, along with its curve parameter t and the
                                        // point found.
                                        float closestDist = float.MaxValue;
                                        for (int vCount = 0; vCount < vertexHolders.Count; vCount++)
                                        {
                                            VertexHolder vHT = (VertexHolder)vertexHolders[vCount];
                                            Vertex VT = vHT.vert;
                                            Vector3 vTestPt;
                                            // When a start position is recorded for every holder,
                                            // it is used as the test point; otherwise the vertex's
                                            // current world position is used.
                                            if (this.loopPositions != null && this.loopPositions.Length == vertexHolders.Count)
                                                vTestPt = this.loopPositions[vCount];
                                            else
                                                vTestPt = BaseVertex.ComputeWorldPosition(VT);
                                            Vector3 fPt;
                                            float t;
                                            // op.GetClosestCurvePoint is tried first. Only when it
                                            // returns false is the plain nearest point on curve 0
                                            // used instead.
                                            if (!op.GetClosestCurvePoint(VT, arOrigV0, ch2, out t, out fPt))
                                            {
                                                CurveCharacter.GetClosestPointOnCurve((CurveCharacter)ch2.character, vTestPt, 0, out t, out fPt);
                                            }
                                            Vector3 vDiff = fPt - vTestPt;
                                            float dist = vDiff.Length();
                                            if (closestDist > dist)
                                            {
                                                closestDist = dist;
                                                vHSelected = vHT;
                                                beginPtParam = t;
                                                pickedPt = fPt;
                                            }
                                        }
                                    }
                                    // vHSelected stays null only if the search found no finite
                                    // distance, and then no holder is respaced.
                                    if (vHSelected != null)
                                    {
                                        if (!earlierRetoporSplineisDisposed)
                                        {
                                            bool foundBestCut = false;
                                            // With symmetry on, a loop that crosses the symmetry
                                            // plane should start at a centre vertex. The start
                                            // then lies where the curve meets that plane, so both
                                            // mirrored halves are laid out from the same spot.
                                            if (op.modelDesigner.IsSymmetryFlagOn && struckComponent.symmetryAxis > -1)
                                            {
                                                VertexHolder vhA = null, vhB = null;
                                                // vhA takes the first centre vertex. vhB takes the
                                                // last of any later ones, since it is overwritten
                                                // for each further match.
                                                foreach (VertexHolder vH in vertexHolders)
                                                {
                                                    if (struckComponent.ar_VertexSymmetryInfos[vH.vert.vertexIndexInArray].symmetryNone == false &&
                                                        struckComponent.ar_VertexSymmetryInfos[vH.vert.vertexIndexInArray].symmetryCenter)
                                                    {
                                                        if (vhA == null)
                                                            vhA = vH;
                                                        else
                                                            vhB = vH;
                                                    }
                                                }
                                                // With two centre vertices, the one whose
                                                // screen-space point has the smaller absolute Z is
                                                // kept as vhA.
                                                if (vhA != null && vhB != null)
                                                {
                                                    Vector3 v1 = op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(BaseVertex.ComputeWorldPosition(vhA.vert));
                                                    if (Math.Abs(op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtWithZFromWorldSpacePt(BaseVertex.ComputeWorldPosition(vhB.vert)).Z) <
                                                        Math.Abs(v1.Z))
                                                        vhA = vhB;
                                                }
                                                // op.FindSymmetryCutPoints returns parallel lists of
                                                // curve points and their parameters. The cut nearest
                                                // to vhA's world position becomes the start
                                                // parameter, with vhA as the start holder.
                                                if (vhA != null)
                                                {
                                                    ArrayList p3dArsA, param3dArsA;
                                                    op.FindSymmetryCutPoints(ch2, struckComponent, out p3dArsA, out param3dArsA);
                                                    float minDist = float.MaxValue;
                                                    Vector3 v0 = BaseVertex.ComputeWorldPosition(vhA.vert);
                                                    // Both lists are indexed by the same i, so they must
                                                    // have equal length.
                                                    for (int i = 0; i < p3dArsA.Count; i++)
                                                    {
                                                        Vector3 v1 = (Vector3)p3dArsA[i];
                                                        float param1 = (float)param3dArsA[i];
                                                        Vector3 vDiff = v0 - v1;
                                                        float dist = vDiff.Length();
                                                        if (minDist > dist)
                                                        {
                                                            minDist = dist;
                                                            foundBestCut = true;
                                                            beginPtParam = param1;
                                                            pickedPt = v1;
                                                            vHSelected = vhA;
                                                        }
                                                    }
                                                }
                                                // If no cut point exists but a centre vertex was
                                                // found, that vertex still becomes the start holder,
                                                // and its parameter is computed just below.
                                                if (!foundBestCut)
                                                {
                                                    if (vhA != null)
                                                        vHSelected = vhA;
                                                    else if (vhA != null && vhB != null)
                                                    {
                                                        // this case should rarely be encountered since we don't have loops of 2 and we
                                                        // do not allow an edge, symmetry edge and a regular edge iin a single loop
                                                        // select the vertex closest to the component intersectio...
                                                        Vector3 v0a = struckComponent.ar_VertexGeometryInfos[vhA.vert.vertexIndexInArray].vPos_XXX;
                                                        Vector3 v0b = struckComponent.ar_VertexGeometryInfos[vhB.vert.vertexIndexInArray].vPos_XXX;
                                                        Vector3 v0c = struckComponent.ar_VertexGeometryInfos[vHSelected.vert.vertexIndexInArray].vPos_XXX;
                                                        Vector3 v0d = v0a - v0c;
                                                        float dist0a = v0d.Length();
                                                        v0d = v0b - v0c;
                                                        float dist0b = v0d.Length();
                                                        if (dist0a < dist0b)
                                                            vHSelected = vhA;
                                                        else
                                                            vHSelected = vhB;
                                                    }
                                                }
                                            }
                                            // Without a symmetry cut, the start parameter is the
                                            // curve point nearest to the selected vertex's current
                                            // world position. op.GetClosestCurvePoint is tried
                                            // first, as in the search above.
                                            if (!foundBestCut)
                                            {
                                                if (!op.GetClosestCurvePoint(vHSelected.vert, arOrigV0, ch2, out beginPtParam, out pickedPt))
                                                {
                                                    CurveCharacter.GetClosestPointOnCurve((CurveCharacter)ch2.character,
                                                        BaseVertex.ComputeWorldPosition(vHSelected.vert), 0, out beginPtParam, out pickedPt);
                                                }
                                            }
                                        }
                                        // The position of the selected holder in the list is
                                        // needed to walk the loop from it in either direction.
                                        int selectedVHParamIndex = -1;
                                        for (int vCount = 0; vCount < vertexHolders.Count; vCount++)
                                        {
                                            VertexHolder vH1 = (VertexHolder)vertexHolders[vCount];
                                            if (vHSelected == vH1)
                                            {
                                                selectedVHParamIndex = vCount;
                                                break;
                                            }
                                        }
                                        // If the selected holder were not in the list, no
                                        // respacing would happen.
                                        if (selectedVHParamIndex > -1)
                                        {
                                            // dParam is one equal share of the curve's parameter
                                            // range per holder; with 8 holders it is 0.125.
                                            float dParam = 1.0f / vertexHolders.Count;
                                            if (!earlierRetoporSplineisDisposed)
                                            {
                                                // The direction test compares the step from the
                                                // selected holder to the next one with the curve
                                                // step from beginPtParam to beginPtParam + dParam.
                                                // Opposite directions, a negative dot product, mean
                                                // the curve runs against holder order.
                                                VertexHolder vH11 = (VertexHolder)vertexHolders[(1 + selectedVHParamIndex) % vertexHolders.Count];
                                                Vector3 my_v1 = vHSelected.vEndPt;
                                                Vector3 ch2_v1 = cC.GetPoint(0, beginPtParam, true);
                                                Vector3 my_v2 = vH11.vEndPt;
                                                Vector3 ch2_v2 = cC.GetPoint(0, beginPtParam + dParam, true);
                                                // reverseLookUp decides both the sign of curveOffset
                                                // and whether holders are visited backward when
                                                // placed on the curve.
                                                reverseLookUp = Vector3.Dot(my_v1 - my_v2, ch2_v1 - ch2_v2) < 0;
                                                // test other side if this is a loop...
                                                if (this.refLoopNormal != null)
                                                {
                                                    // For loops, a second test samples the curve at
                                                    // equal steps from the start parameter. If its
                                                    // winding is consistent, that winding is compared
                                                    // with the stored loop normal.
                                                    Vector3 v0 = Vector3.Zero;
                                                    for (int vCount = 0; vCount < vertexHolders.Count; vCount++)
                                                    {
                                                        float t0 = (beginPtParam + vCount * dParam) % 1;
                                                        Vector3 v1 = cC.GetPoint(0, t0, true);
                                                        v0 += v1;
                                                    }
                                                    v0 *= (1.0f / vertexHolders.Count);
                                                    Vector3 v4 = Vector3.Zero;
                                                    Vector3 vLoopNormal = Vector3.Zero;
                                                    // Fan cross products around the sample centroid are
                                                    // summed into v4. vLoopNormal is zeroed as soon as
                                                    // two consecutive ones point opposite ways, which
                                                    // marks the winding as unreliable.
                                                    for (int vCount = 0; vCount < vertexHolders.Count; vCount++)
                                                    {
                                                        float t0 = (beginPtParam + vCount * dParam) % 1;
                                                        Vector3 v1 = cC.GetPoint(0, t0, true);
                                                        // "% 1" wraps parameters back into range; for
                                                        // example 0.9 + 0.25 = 1.15 becomes 0.15.
                                                        float dT1 = (beginPtParam + (vCount + 1) * dParam) % 1;
                                                        Vector3 v2 = cC.GetPoint(0, dT1, true);
                                                        Vector3 vC1 = Vector3.Cross(v1 - v0, v2 - v0);
                                                        v4 += My3DUtil.NormalizeVector3(vC1);
                                                        if (vCount > 0)
                                                        {
                                                            if (Vector3.Dot(vC1, vLoopNormal) < 0)
                                                            {
                                                                vLoopNormal = Vector3.Zero;
                                                                break;
                                                            }
                                                        }
                                                        vLoopNormal = vC1;
                                                    }
                                                    v4 = My3DUtil.NormalizeVector3(v4);
                                                    // Only a consistent winding overrides the first
                                                    // test: the curve is taken as reversed when its
                                                    // averaged normal opposes refLoopNormal.
                                                    if (vLoopNormal != Vector3.Zero)
                                                    {
                                                        reverseLookUp = Vector3.Dot(v4, refLoopNormal.v) < 0;
                                                    }
                                                }
                                            }
                                            // curveOffset shifts the start along the curve, in the
                                            // direction the holders will be walked.
                                            float d0 = curveOffset;
                                            if (reverseLookUp)
                                                d0 = -d0;
                                            beginPtParam += d0;
                                            // totalLength is the perimeter of the original loop.
                                            // Each term is the edge from a holder's vertex to the
                                            // previous holder's vertex, read from vPos_XXX.
                                            float totalLength = 0;
                                            for (int vCount = 0; vCount < vertexHolders.Count; vCount++)
                                            {
                                                VertexHolder vH0 = (VertexHolder)vertexHolders[vCount];
                                                // Adding Count before subtracting 1 keeps the index
                                                // non-negative; with 4 holders, holder 0's
                                                // predecessor is index 3.
                                                VertexHolder vH1 = (VertexHolder)vertexHolders[(vertexHolders.Count + vCount - 1) % vertexHolders.Count];
                                                Vertex v0 = vH0.vert;
                                                Vertex v1 = vH1.vert;
                                                Vector3 v5 = v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX;
                                                Vector3 v6 = v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
                                                Vector3 dVec = v5 - v6;
                                                totalLength += dVec.Length();
                                            }
                                            // equalSpacing[k] is the share of the perimeter taken
                                            // by the edge ending at holder k. For example, edges
                                            // of 1, 1 and 2 give 0.25, 0.25 and 0.5, and the new
                                            // points keep those proportions in curve parameter.
                                            float[] equalSpacing = new float[vertexHolders.Count];
                                            for (int vCount = 0; vCount < vertexHolders.Count; vCount++)
                                            {
                                                VertexHolder vH0 = (VertexHolder)vertexHolders[vCount];
                                                VertexHolder vH1 = (VertexHolder)vertexHolders[(vertexHolders.Count + vCount - 1) % vertexHolders.Count];
                                                Vertex v0 = vH0.vert;
                                                Vertex v1 = vH1.vert;
                                                Vector3 v5 = v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX;
                                                Vector3 v6 = v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
                                                Vector3 dVec = v5 - v6;
                                                // A zero perimeter makes the ratio NaN or infinite.
                                                // That entry is then left at 0 and the placement
                                                // does not advance for it.
                                                float valRel = dVec.Length() / totalLength;
                                                if (!float.IsNaN(valRel) && !float.IsInfinity(valRel))
                                                {
                                                    if (valRel < 2)
                                                        equalSpacing[vCount] = valRel;
                                                }
                                            }
                                            // beginPtParam0 holds the parameter of the holder
                                            // placed last, and each further holder advances from
                                            // it.
                                            float beginPtParam0 = beginPtParam;
                                            for (int vCount = 0; vCount < vertexHolders.Count; vCount++)
                                            {
                                                // Forward walking starts at the selected holder and
                                                // goes up the list. In reverse, the index goes down,
                                                // wrapping through Count.
                                                VertexHolder vH0 = (VertexHolder)vertexHolders[(vCount + selectedVHParamIndex) % vertexHolders.Count];
                                                if (reverseLookUp)
                                                    vH0 = (VertexHolder)vertexHolders[(vertexHolders.Count + selectedVHParamIndex - vCount) % vertexHolders.Count];
                                                // The first holder gets the start parameter. Each
                                                // later one replaces this value with the previous
                                                // parameter plus its edge share.
                                                float beginPtParam1 = (beginPtParam + vCount * dParam) % 1;
                                                if (vCount > 0)
                                                {
                                                    int vIndex = (vCount + selectedVHParamIndex) % vertexHolders.Count;
                                                    if (reverseLookUp)
                                                        vIndex = (vertexHolders.Count + selectedVHParamIndex - vCount) % vertexHolders.Count;
                                                    float dX = equalSpacing[vIndex];
                                                    if (reverseLookUp)
                                                        dX = equalSpacing[(vIndex + 1) % vertexHolders.Count];
                                                    // In reverse, the share at vIndex+1 is used, because
                                                    // that entry belongs to the edge between vIndex and
                                                    // the holder just placed. Adding 2 before "% 1"
                                                    // keeps the result positive while the running
                                                    // parameter is above -2. Example: 0.9 plus 0.25
                                                    // gives (3.15) % 1 = 0.15.
                                                    beginPtParam1 = (2 + beginPtParam0 + dX) % 1;
                                                    beginPtParam0 = beginPtParam1;

                                                }
                                                // Each holder's spline is updated again with no
                                                // bridge object. The argument slot that otherwise
                                                // carries loopCenterRefL gets that value when it is
                                                // set, and the curve point at the holder's parameter
                                                // when it is not. Reaching this line marks the loop
                                                // as snapped.
                                                Vector3 vNeededPt = cC.GetPoint(0, beginPtParam1, true);
                                                vH0.UpdateSpline(null, isFinal, loopCenterRefL != null ? loopCenterRefL : new ReferenceVector3(vNeededPt));
                                                loopSnappedL = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The snap outcome is published here. loopSnappedToRetopoRefObject is true
                        // only when a worker cut-line was used, and the retopo decision at the end
                        // depends on it.
                        loopSnapped = loopSnappedL;
                        loopSnappedToRetopoRefObject = loopSnappedToRetopoRefObjectL;
                    }
                    #endregion
                    #region Mirror Vertices if Needed
                    // Mirroring runs even when segSplinesOnly is set, so segment-only updates also
                    // keep centre splines on the symmetry plane.
                    if (op.modelDesigner.IsSymmetryFlagOn)
                    {
                        // first check if any vertex is continuing movement on symmetry
                        Component singleCharCompL;
                        int axisL;
                        // op.GetSymmetryIndex gives the default component and axis. The component
                        // of the first holder that has a vertex overrides both.
                        op.GetSymmetryIndex(out singleCharCompL, out axisL);
                        foreach (VertexHolder vH in vertexHolders)
                        {
                            if (vH.vert != null)
                            {
                                singleCharCompL = (Component)vH.vert.component;
                                axisL = singleCharCompL.symmetryAxis;
                                break;
                            }
                        }
                        // axisL selects the local frame axis to flatten: 0 is X, 1 is Y, 2 is Z.
                        // Any value below 0 means no symmetry plane, and the mirroring is skipped.
                        if (axisL > -1 && singleCharCompL != null)
                        {
                            Vector3[] vAr = null;
                            // mFrame maps component-local space to world, and mInv maps world back
                            // to it. Together they express directions relative to the symmetry
                            // plane.
                            Matrix mFrame = singleCharCompL.frame.CombinedTransformationMatrix;
                            Matrix mInv = Matrix.Invert(mFrame);
                            Vector3 vCamPos = op.modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                            Vector3 vCamDir = op.modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt - op.modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                            Vector3 vCamDirNormalized = My3DUtil.NormalizeVector3(vCamDir);
                            foreach (VertexHolder vH in vertexHolders)
                            {
                                // Only symmetry-centre vertices that do not already end on a
                                // vertex have their splines forced onto the plane.
                                if (vH.vert != null && vH.endPtVert == null && !vH.vert.component.ar_VertexSymmetryInfos[vH.vert.vertexIndexInArray].symmetryNone && vH.vert.component.ar_VertexSymmetryInfos[vH.vert.vertexIndexInArray].symmetryCenter)
                                {
                                    CurveCharacter cCT = (CurveCharacter)vH.chCurve.character;
                                    Curve cT = (Curve)cCT.curves[0];
                                    // mCurve maps curve-local points into the component's local
                                    // space, where the symmetry plane is simply one coordinate set
                                    // to zero.
                                    Matrix mCurve = cCT.GetCurveHoldingMatrix() * Matrix.Invert(singleCharCompL.frame.CombinedTransformationMatrix);
                                    Matrix mCurveInv = Matrix.Invert(mCurve);
                                    // vAr records, per curve point, how far mirroring moved it in
                                    // world space. Indexing starts at 1, so point 0 is left in
                                    // place and vAr[0] stays zero.
                                    vAr = new Vector3[cT.points.Count];
                                    // Each curve point except the first is flattened onto the
                                    // symmetry plane and, in retopo mode, may be projected onto
                                    // the reference surface.
                                    for (int i = 1; i < cT.points.Count; i++)
                                    {
                                        CubicPoint cP = (CubicPoint)cT.points[i];
                                        Vector3 vCT = Vector3.TransformCoordinate(cP.vPos, cCT.GetCurveHoldingMatrix());
                                        Vector3 v2 = cP.vPos;
                                        v2 = Vector3.TransformCoordinate(v2, mCurve);
                                        // Zeroing the axis coordinate puts the point on the
                                        // symmetry plane; with axis 0, (3,1,2) becomes (0,1,2).
                                        switch (axisL)
                                        {
                                            case 0:
                                                v2.X = 0;
                                                break;
                                            case 1:
                                                v2.Y = 0;
                                                break;
                                            case 2:
                                                v2.Z = 0;
                                                break;
                                        }
                                        // Border extrudes skip surface projection; their points
                                        // keep only the flattening onto the plane.
                                        if (!isBorderExtrude)
                                        {
                                            Vector3 vEyeDir;
                                            // The eye direction is the view direction in an
                                            // orthographic view. In perspective it is the
                                            // direction from the eye toward the point.
                                            if (op.modelDesigner.graphicWindow.orthographicView)
                                                vEyeDir = op.modelDesigner.graphicWindow.vEyeLookAtPt -
                                                 op.modelDesigner.graphicWindow.vEyePt;
                                            else
                                                vEyeDir = v2 - op.modelDesigner.graphicWindow.vEyePt;
                                            vEyeDir = My3DUtil.NormalizeVector3(vEyeDir);
                                            // A zero eye direction gives no usable ray, so
                                            // projection is skipped for that point.
                                            if (vEyeDir != Vector3.Zero)
                                            {
                                                vEyeDir = Vector3.TransformNormal(vEyeDir, mInv);
                                                // The eye direction is moved into component space,
                                                // and its axis component is removed so the ray lies
                                                // inside the symmetry plane. The ray then cannot
                                                // push the point off the plane.
                                                switch (axisL)
                                                {
                                                    case 0:
                                                        vEyeDir.X = 0;
                                                        break;
                                                    case 1:
                                                        vEyeDir.Y = 0;
                                                        break;
                                                    case 2:
                                                        vEyeDir.Z = 0;
                                                        break;
                                                }
                                                // The in-plane direction is taken back to world
                                                // space. If the view looked straight along the
                                                // symmetry axis, it normalizes to zero and the point
                                                // is not projected.
                                                vEyeDir = Vector3.TransformNormal(vEyeDir, mFrame);
                                                vEyeDir = My3DUtil.NormalizeVector3(vEyeDir);
                                                // A zero in-plane direction leaves the flattened
                                                // point as it is.
                                                if (vEyeDir != Vector3.Zero)
                                                {
                                                    // Surface projection happens only while the scene
                                                    // explorer's retopo mode is on.
                                                    if (op.modelDesigner_sceneExplorerControl_RetopoModeEnabled)
                                                    {
                                                        Vector3 vRayPt = v2;
                                                        Vector3 v0 = vEyeDir;
                                                        Vector3 v1 = vRayPt - vCamPos;
                                                        // vNearEyePt is the projection of the eye-to-point
                                                        // vector on the view axis; its length is the point's
                                                        // depth in front of the camera.
                                                        Vector3 vNearEyePt = Vector3.Dot(v1, vCamDirNormalized) * vCamDirNormalized;
                                                        Vector3 v2a = v0;
                                                        // The ray direction is flipped, if needed, so it
                                                        // points against the view direction. Stepping along
                                                        // it moves the ray start back toward the viewer's
                                                        // side.
                                                        if (Vector3.Dot(v2a, vCamDir) > 0)
                                                            v2a = -v2a;
                                                        // The ray start is pulled back by the point's depth,
                                                        // so the ray begins in front of the surface.
                                                        vRayPt = vRayPt + vNearEyePt.Length() * v2a;
                                                        // The cast direction runs from the new ray start
                                                        // through the flattened point, so the hit lies on
                                                        // the line through it.
                                                        v0 = My3DUtil.NormalizeVector3(v2 - vRayPt);
                                                        Polygon pIxPoly;
                                                        Vector3 vIxPt;
                                                        ArrayList p3dAr = null, pAr = null;
                                                        // The scene explorer casts the ray against the
                                                        // scene. Only when it reports a polygon does the hit
                                                        // point replace the flattened position.
                                                        op.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(true, true, true, null, vRayPt, v0, out pIxPoly, out vIxPt, p3dAr, pAr);
                                                        if (pIxPoly != null)
                                                            v2 = vIxPt;
                                                    }
                                                }
                                            }
                                        }
                                        // The adjusted point is converted back into curve-local
                                        // space before it is stored.
                                        v2 = Vector3.TransformCoordinate(v2, mCurveInv);
                                        cP.vPos = v2;
                                        // The offset is the point's new world position minus its
                                        // world position before mirroring, vCT, measured in world
                                        // space so other curves can reuse it.
                                        vAr[i] = Vector3.TransformCoordinate(cP.vPos, cCT.GetCurveHoldingMatrix()) - vCT;
                                    }
                                    // The segment is rebuilt after all its points have moved.
                                    CurveCharacter.SetupCurveSegment(cCT, 0);
                                }
                            }
                            // vAr is reassigned for every centre holder, so the offsets copied to
                            // the other splines come from the last centre holder processed.
                            if (vAr != null)
                            {
                                foreach (VertexHolder vH in vertexHolders)
                                {
                                    if (vH.vert != null && vH.endPtVert == null)
                                    {
                                        // Non-centre holders, including those with no symmetry
                                        // info, receive the same world offsets. The loop moves as
                                        // a whole instead of only its centre vertices shifting.
                                        if (vH.vert.component.ar_VertexSymmetryInfos[vH.vert.vertexIndexInArray].symmetryNone ||
                                            !vH.vert.component.ar_VertexSymmetryInfos[vH.vert.vertexIndexInArray].symmetryCenter)
                                        {
                                            CurveCharacter cCT = (CurveCharacter)vH.chCurve.character;
                                            Curve cT = (Curve)cCT.curves[0];
                                            Matrix mCurve = cCT.GetCurveHoldingMatrix();
                                            Matrix mCurveInv = Matrix.Invert(mCurve);
                                            // Offsets are applied only to curves with the same
                                            // point count as vAr, since they are matched by index.
                                            if (cT.points.Count == vAr.Length)
                                            {
                                                for (int i = 1; i < cT.points.Count; i++)
                                                {
                                                    CubicPoint cP = (CubicPoint)cT.points[i];
                                                    Vector3 vCT = cP.vPos;
                                                    // Each point goes to world space, is moved by the
                                                    // matching offset, and comes back into curve-local
                                                    // space.
                                                    vCT = Vector3.TransformCoordinate(vCT, mCurve) + vAr[i];
                                                    vCT = Vector3.TransformCoordinate(vCT, mCurveInv);
                                                    cP.vPos = vCT;
                                                }
                                                CurveCharacter.SetupCurveSegment(cCT, 0);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    // CreateVSplines is called after every spline has its final shape for this
                    // call, including the symmetry adjustments.
                    CreateVSplines();
                    bool retargetTopPtB = false;
                    // Retopo retargeting is considered only when a retopo reference object exists.
                    // It is then triggered by a snap to a worker cut-line, by bridging to a spline
                    // or border, or by loop-centre snapping.
                    if (op.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
                    {
                        if ((loopSnapped && loopSnappedToRetopoRefObject) ||
                            bridgingToSpline || bridgingToBorder ||
                            (refLoopNormal != null && snapToLoopCenter))
                            retargetTopPtB = true;
                    }
                    // When retargeting applies, the splines may be reset first, and
                    // SnapToRetopoSurface runs in either case.
                    if (retargetTopPtB)
                    {
                        // The reset runs only on full updates that are not bridging to a spline
                        // character or to a border. When it runs, the caller is told through
                        // splineResetPerformed.
                        if (!segSplinesOnly && this.bridgingToSplineCh == null && !bridgingToBorder && this.vertexHolders != null)
                        {
                            foreach (VertexHolder vH in vertexHolders)
                            {
                                vH.ResetSpline();
                            }
                            splineResetPerformed = true;
                        }
                        // SnapToRetopoSurface runs whenever retargeting applies, including
                        // segment-only updates where no reset happened.
                        SnapToRetopoSurface();
                    }
                }
            }
            #endregion
        }
        #endregion
    }
}
