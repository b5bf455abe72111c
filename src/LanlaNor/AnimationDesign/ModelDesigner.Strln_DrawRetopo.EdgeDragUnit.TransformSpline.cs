/*
 * Builds a cubic transform spline through a chain or loop of mesh vertices for the retopology
 * edge-drag tool, lets the user pick and drag its control points with snapping and symmetry, and
 * pushes the reshaped curve back onto the attached vertices. CollectLoopVertices grows the vertex
 * chain; when it starts from a single vertex it calls CreateTransformSpline, which fills the
 * shared curve objects and the per-vertex curve parameters. DetectSplinePoint sets
 * highlightedSplintPt, which MoveHighlightedSplinePoint needs before it can do anything; that then
 * goes through SetTransformSplineVertexPosition. SetTransformSplineVertexPosition and
 * UpdateSplineTransform both pick the plain or evenly spaced parameter array and hand the curve to
 * OnCurveModified_ApplyVertexAttaching. ComputeExtrudeAmountFromMouseMove turns a cursor move in
 * pixels into a world-space amount.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows.Forms;
using System.Management;

using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;


namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo : StrLn_BuiltInTool
        {
            private partial class EdgeDragUnit
            {
                /// <summary>
                /// Rebuilds the transform spline from the given vertices, all taken to belong to
                /// the component of verts[0]. It sets one cubic point per vertex at its
                /// component-local position, smooths the tangents, fills a second copy of the
                /// curve, and records each vertex's parameter along the curve so later edits can
                /// move the attached vertices.
                /// </summary>
                private void CreateTransformSpline(ArrayList verts, bool closedSpline)
                {
                    transformSplineVerts = verts;
                    Component compo = (Component)((Vertex)verts[0]).component;
                    ArrayList wps = new ArrayList();
                    foreach (Vertex vert in transformSplineVerts)
                    {
                        wps.Add(Vector3.TransformCoordinate(compo.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, compo.frame.CombinedTransformationMatrix));
                    }


                    // The two curve holders are created once and kept in static fields, so every
                    // call overwrites the same pair of curve objects.
                    if (chTransformSpline_static == null)
                    {
                        chTransformSpline_static = CreateACurveObject(true, false);
                        chTransformSplineCopied_static = CreateACurveObject(true, false);
                    }
                    chTransformSpline = chTransformSpline_static;
                    chTransformSplineCopied = chTransformSplineCopied_static;

                    CurveCharacter ch = (CurveCharacter)chTransformSpline.character;
                    // The base matrix carries the component's world transform, while the frame
                    // transforms are reset to identity below; this lets the points stay in
                    // component-local space (see the loop that fills curve.points).
                    ch.baseMatrix = compo.frame.CombinedTransformationMatrix;
                    // transformPrev is reset along with TransformationMatrix so that no leftover
                    // transform from an earlier use of the shared curve remains.
                    ch.frameRoot.transformPrev = ch.frameRoot.TransformationMatrix = Matrix.Identity;
                    if (ch.frameRoot.FirstChild != null)
                    {
                        ((FrameDerived)ch.frameRoot.FirstChild).transformPrev = ((FrameDerived)ch.frameRoot.FirstChild).TransformationMatrix = Matrix.Identity;
                    }
                    // Frame matrices must be refreshed after the resets, before
                    // GetCurveHoldingMatrix is read and the segments are set up.
                    ch.UpdateFrameMatrices();
                    ch.lineList = false;
                    Curve curve = (Curve)ch.curves[0];
                    // The shared curve may still hold points from the previous spline, so they are
                    // cleared before the new vertices are added in order.
                    curve.points.Clear();
                    curve.isEnclosed = closedSpline;
                    Matrix invMat = Matrix.Invert(ch.GetCurveHoldingMatrix());
                    for (int j = 0; j < transformSplineVerts.Count; j++)
                    {
                        Vertex vert = (Vertex)transformSplineVerts[j];
                        // Points take the raw component-local vertex positions. Point j stays
                        // paired with transformSplineVerts[j]; the attachment arrays below depend
                        // on that pairing.
                        curve.points.Add(new CubicPoint(compo.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX));
                    }

                    ArrayList tangentInfo;
                    // Tangents are derived from the new point positions and segments are then
                    // rebuilt; this order is the same one SetTransformSplineVertexPosition uses
                    // after a point is moved.
                    CurveCharacter.NaturalizeAllTangents(ch, 0, out tangentInfo);
                    CurveCharacter.SetupCurveSegment(ch, 0);


                    // The copy holds the shape at creation time, separate from chTransformSpline,
                    // which later edits change.
                    op.CopyContents(chTransformSpline, chTransformSplineCopied);
                    CurveCharacter.SetupCurveSegment((CurveCharacter)chTransformSplineCopied.character, 0);



                    {
                        BaseVertex bv = (BaseVertex)transformSplineVerts[0];
                        CurveCharacter co = (CurveCharacter)this.chTransformSpline.character;
                        // Attachment state ties the curve to the component of the first vertex;
                        // OnCurveModified_ApplyVertexAttaching moves these vertices from their
                        // stored curve parameters.
                        co.attachedCharacterHolder = bv.component.characterHolder;
                        co.attachedComponent = bv.component;
                        co.attachedVertices = new BaseVertex[transformSplineVerts.Count];
                        co.attachedVertexPositionsInCurve = new float[transformSplineVerts.Count];
                        // Two parameter sets are kept per vertex: one from the curve's own point
                        // parameterisation and one evenly spaced. transformSplineEvenSpacing
                        // selects between them later and starts false here.
                        attachedVertexPositionsInCurve = new float[transformSplineVerts.Count];
                        attachedVertexPositionsInCurve_EvenSpace = new float[transformSplineVerts.Count];
                        transformSplineEvenSpacing = false;
                        for (int j = 0; j < transformSplineVerts.Count; j++)
                        {
                            Vertex vert = (Vertex)transformSplineVerts[j];
                            // Parameter of control point j as the curve computes it, so vertex j
                            // sits exactly on its own control point.
                            float pointInCurve = Curve.GetPointInCurvePosition(curve, j);
                            float pointInCurve_EvenSpace;
                            // A closed curve wraps back to its start, so the even spacing divides
                            // by the count instead of count-1. With 4 vertices closed gives 0,
                            // 0.25, 0.5, 0.75; open gives 0, 1/3, 2/3, 1.
                            if (curve.isEnclosed)
                            {
                                pointInCurve_EvenSpace = ((float)j) / (float)transformSplineVerts.Count;
                            }
                            else
                            {
                                pointInCurve_EvenSpace = ((float)j) / (float)(transformSplineVerts.Count - 1);
                            }
                            co.attachedVertices[j] = vert;
                            attachedVertexPositionsInCurve[j] = pointInCurve;
                            attachedVertexPositionsInCurve_EvenSpace[j] = pointInCurve_EvenSpace;
                        }
                        // The array allocated on the curve a few lines up is replaced by the field
                        // array, so the curve and this unit share one parameter array.
                        co.attachedVertexPositionsInCurve = this.attachedVertexPositionsInCurve;
                        // Symmetry pairing is built only after the points exist.
                        // SetTransformSplineVertexPosition uses it only while its length still
                        // equals the point count.
                        this.BuildTransformSplineSymmetryInfo();
                        op.modelDesigner.streamLineEngine.ClearHighlightedItems();
                    }


                }

                /// <summary>
                /// Extends the drag chain from its last vertex to vert, using the designer's loop
                /// search, and returns the list that received the result. With checkingOnly the
                /// caller's list is first filled with a copy of this.transformVerts and only that
                /// list is changed; no spline is created, so the call can preview what a click
                /// would select.
                /// </summary>
                private System.Collections.ArrayList CollectLoopVertices(Vertex vert, MouseEventArgs eIn, bool checkingOnly, System.Collections.ArrayList transformVertsIn, bool canCorrectVertsOrder)
                {
                    System.Collections.ArrayList transformVerts = transformVertsIn;
                    if (checkingOnly)
                    {
                        transformVerts.Clear();
                        foreach (Vertex v in this.transformVerts)
                        {
                            transformVerts.Add(v);
                        }
                    }

                    // The path search always runs from the chain's current end (prevVert). The
                    // adjacency fallback below tests against the chain's start (firstVert).
                    Vertex prevVert = (Vertex)this.transformVerts[this.transformVerts.Count - 1];
                    Vertex firstVert = (Vertex)this.transformVerts[0];
                    bool firstVertLast2PointLoop;
                    // firstVertLast2PointLoop reports that the search found a closed loop rather
                    // than an open path.
                    ArrayList loop = op.modelDesigner.CollectLoopVertices(prevVert, vert, false, false, true, out firstVertLast2PointLoop);
                    bool canProcced = false;
                    if (loop != null && loop.Count > 1)
                    {
                        // Closed loop case. From a single start vertex the whole loop becomes a
                        // closed spline; otherwise only the clicked vertex is appended.
                        if (firstVertLast2PointLoop)
                        {
                            if (this.transformVerts.Count == 1)
                            {
                                if (!checkingOnly)
                                {
                                    AbstractGraphicWindow.ptTransformationOrigin = new ReferencePoint(eIn.X, eIn.Y);
                                    this.mouseDownPtPrev2 = new System.Drawing.Point(eIn.X, eIn.Y);

                                    // Rotates the loop so the clicked vertex comes first. For loop
                                    // [a,b,c,d] with vert == c the result is [c,d,a,b].
                                    for (int i = 0; i < loop.Count; i++)
                                    {
                                        if (loop[i] == vert)
                                        {
                                            ArrayList loopV = new ArrayList();
                                            for (int j = 0; j < loop.Count; j++)
                                            {
                                                loopV.Add(loop[(j + i) % loop.Count]);
                                            }
                                            loop = loopV;
                                            break;
                                        }
                                    }
                                    // The transformation origin and mouse point are set just
                                    // before building the spline, so the drag starts from this
                                    // click position.
                                    CreateTransformSpline(loop, true);
                                    this.updating = false;
                                }
                                else if (loop.Count > 0)
                                {
                                    transformVerts.Clear();
                                    foreach (Vertex v in loop)
                                    {
                                        transformVerts.Add(v);
                                    }
                                    // In preview mode the first loop vertex is appended again,
                                    // which gives the returned list an explicit closing entry.
                                    transformVerts.Add(loop[0]);
                                }
                            }
                            else
                            {
                                transformVerts.Add(vert);
                            }
                            canProcced = true;
                        }
                        else
                        {
                            bool handledAsSegment = false;
                            // An open path of at least three vertices whose ends are not prevVert
                            // and vert (in either order) is used as a whole segment. A path that
                            // does run between those two vertices falls through to the
                            // path-walking code below.
                            if (loop.Count > 2)
                            {
                                if (loop[0] != prevVert || loop[loop.Count - 1] != vert)
                                {
                                    if (loop[0] != vert || loop[loop.Count - 1] != prevVert)
                                    {
                                        // As with the closed loop, only a chain that is still a
                                        // single vertex turns the found path into a new open
                                        // spline; a longer chain just receives the clicked vertex.
                                        if (this.transformVerts.Count == 1)
                                        {
                                            if (!checkingOnly)
                                            {
                                                AbstractGraphicWindow.ptTransformationOrigin = new ReferencePoint(eIn.X, eIn.Y);
                                                this.mouseDownPtPrev2 = new System.Drawing.Point(eIn.X, eIn.Y);
                                                CreateTransformSpline(loop, false);
                                                this.updating = false;
                                            }
                                            else
                                            {
                                                transformVerts.Clear();
                                                foreach (Vertex v in loop)
                                                {
                                                    transformVerts.Add(v);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            transformVerts.Add(vert);
                                        }
                                        canProcced = true;
                                        handledAsSegment = true;
                                    }
                                }
                            }


                            // A path between prevVert and vert is appended only if none of its
                            // vertices, apart from prevVert, is already in the chain, so the walk
                            // cannot fold back onto itself.
                            if (!handledAsSegment)
                            {
                                bool passTest = false;
                                foreach (Vertex v in loop)
                                {
                                    if ((v != prevVert) && this.transformVerts.Contains(v))
                                    {
                                        passTest = true;
                                        break;
                                    }
                                }
                                if (!passTest)
                                {
                                    // The path is walked away from prevVert. If it does not start
                                    // at prevVert it is taken to end there and is read backwards.
                                    bool reverse = false;
                                    if (loop[0] == prevVert)
                                    {
                                        reverse = false;
                                    }
                                    else
                                    {
                                        reverse = true;
                                    }

                                    for (int i = 1; i < loop.Count; i++)
                                    {
                                        Vertex _v = (Vertex)loop[i];
                                        if (reverse)
                                        {
                                            // Reverse walk skips the last entry (prevVert). For
                                            // loop [v,x,y,prevVert] it appends y, x, v in that
                                            // order.
                                            _v = (Vertex)loop[loop.Count - 1 - i];
                                        }
                                        transformVerts.Add(_v);
                                        canProcced = true;
                                    }
                                }
                            }
                        }
                    }
                    // If no path was accepted, the clicked vertex is still added when it shares an
                    // edge with the chain's first vertex.
                    if (!canProcced)
                    {
                        Edge[] es = firstVert.GetEdgeArray();
                        foreach (Edge e in es)
                        {
                            if ((vert == e.GetVertA()) || (vert == e.GetVertB()))
                            {
                                loop = new ArrayList();
                                loop.Add(vert);

                                transformVerts.Add(vert);

                                break;
                            }
                        }
                    }
                    return transformVerts;
                }
                /// <summary>
                /// Finds the spline control point nearest the cursor on screen and stores it in
                /// highlightedSplintPt, or leaves it null. Candidates hidden behind the retopology
                /// reference surface are rejected.
                /// </summary>
                private void DetectSplinePoint(int x, int y)
                {
                    highlightedSplintPt = null;
                    bool perspectView = !op.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView;
                    {
                        float distMin = float.MaxValue;
                        if (chTransformSpline != null)
                        {
                            CurveCharacter ch = (CurveCharacter)chTransformSpline.character;
                            Curve curve = (Curve)ch.curves[0];
                            Matrix mWMInv = ch.GetCurveHoldingMatrix();
                            // Each point is taken from curve space to world space through the
                            // curve-holding matrix before it is projected to the screen.
                            foreach (CubicPoint cp in curve.points)
                            {
                                Vector3 pt = Vector3.TransformCoordinate(cp.vPos, mWMInv);
                                ReferencePointF rp = op.GetScreenPoint(pt);
                                if (rp != null)
                                {
                                    // Screen distance is the larger of the x and y offsets, which
                                    // gives a square pick area. A point at (103,98) with the
                                    // cursor at (100,100) gives d = 3.
                                    float d = Math.Max(Math.Abs(x - rp.X), Math.Abs(y - rp.Y));


                                    // The pick radius grows with the on-screen dot size. Because
                                    // the test is distMin > d, a later point at the same distance
                                    // does not replace an earlier one.
                                    if (d < 4 + op.dotSystem.dotScrSize && distMin > d)
                                    {
                                        bool passedSurface = false;
                                        // Occlusion test: if a reference surface lies under the
                                        // projected point, the point passes only if it is in front
                                        // of it or close to it.
                                        ReferenceVector3 p3 = op.GetRetopReferenceSurfacePoint(rp.X, rp.Y);
                                        if (p3 != null)
                                        {
                                            pt = StreamLineEngine.AdvanceVertexRenderPositionInView_Static(op.modelDesigner, pt);
                                            Vector3 dir;
                                            // The viewing direction runs from the eye to the point
                                            // in perspective and is constant in orthographic
                                            // views.
                                            if (perspectView)
                                            {
                                                dir = pt - op.modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                                            }
                                            else
                                            {
                                                dir = op.modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt - op.modelDesigner.graphicWindow.selectedPresentTarget.vEyePt;
                                            }
                                            // A positive dot product means the point lies beyond
                                            // the surface along the view direction. It is still
                                            // accepted if it is within twice half the gizmo's
                                            // world size of the surface point, which allows points
                                            // sitting on the surface.
                                            if (Vector3.Dot(dir, pt - p3.v) > 0)
                                            {
                                                float gizmoRatio = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(op.modelDesigner.graphicWindow, p3.v, op.dotSystem.vDotObjectVisibleThreshold);
                                                if ((p3.v - pt).Length() < 2f * gizmoRatio)
                                                {
                                                    passedSurface = true;
                                                }
                                            }
                                            else
                                            {
                                                passedSurface = true;
                                            }
                                        }
                                        else
                                        {
                                            // With no reference surface under the cursor there is
                                            // nothing that can hide the point, so it is accepted.
                                            passedSurface = true;
                                        }
                                        if (passedSurface)
                                        {
                                            distMin = d;
                                            highlightedSplintPt = cp;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                /// <summary>
                /// Drags the highlighted point to the cursor at the depth of its current world
                /// position, snaps it onto another control point if one is close enough on screen,
                /// then applies the result. Does nothing unless DetectSplinePoint has highlighted a
                /// point.
                /// </summary>
                private void MoveHighlightedSplinePoint(int x, int y)
                {
                    if (highlightedSplintPt != null)
                    {
                        highlightedSplintPtMoved = true;

                        CurveCharacter ch = (CurveCharacter)chTransformSpline.character;
                        Curve curve = (Curve)ch.curves[0];
                        Matrix mWMInv = ch.GetCurveHoldingMatrix();
                        // The point's current world position is passed as the reference for the
                        // depth at which the screen position is turned into a 3D point.
                        ReferenceVector3 vPt = op.GetPoint(x, y, true, new ReferenceVector3(Vector3.TransformCoordinate(highlightedSplintPt.vPos, mWMInv)));
                        ReferenceVector3 vPtSaved = op.GetPoint(op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, op.modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent, true, new ReferenceVector3(Vector3.TransformCoordinate(highlightedSplintPt.vPos, mWMInv)));

                        if (vPt != null)
                        {
                            // The picked world point goes back into curve space through the
                            // inverse of the curve-holding matrix, the space in which cubic points
                            // are stored.
                            Vector3 vPos = Vector3.TransformCoordinate(vPt.v, Matrix.Invert(mWMInv));

                            CubicPoint cpSnapped = null;
                            Vector2 ptS = new Vector2(x, y);
                            float distMin = float.MaxValue;
                            // Snapping uses the straight-line screen distance to every other
                            // control point and keeps the closest one under snappingTolerance.
                            foreach (CubicPoint cp in curve.points)
                            {
                                if (cp != highlightedSplintPt)
                                {
                                    ReferencePointF rp = op.GetScreenPoint(Vector3.TransformCoordinate(cp.vPos, mWMInv));
                                    if (rp != null)
                                    {
                                        Vector2 pt = new Vector2(rp.X, rp.Y);
                                        float d = (ptS - pt).Length();
                                        if (d < AnimationDesignGraphicWindow.snappingTolerance)
                                        {
                                            if (distMin > d)
                                            {
                                                distMin = d;
                                                cpSnapped = cp;
                                            }
                                        }
                                    }
                                }
                            }
                            // After a snap the dragged point takes the snapped point's exact
                            // curve-space position, so the two coincide.
                            if (cpSnapped != null)
                            {
                                vPos = cpSnapped.vPos;
                            }
                            SetTransformSplineVertexPosition(vPos, cpSnapped);
                        }
                    }
                }

                /// <summary>
                /// Moves the highlighted point to vPos, mirrors or flattens it for symmetry,
                /// rebuilds the curve and moves the attached mesh vertices. cpSnapped is the point
                /// it was snapped onto, or null.
                /// </summary>
                void SetTransformSplineVertexPosition(Vector3 vPos, CubicPoint cpSnapped)
                {
                    CurveCharacter ch = (CurveCharacter)chTransformSpline.character;
                    Curve curve = (Curve)ch.curves[0];
                    Matrix mWM = ch.GetCurveHoldingMatrix();

                    highlightedSplintPt.vPos = vPos;
                    if (op.modelDesigner.IsSymmetryFlagOn)
                    {
                        // Symmetry is applied only when the pairing table matches the current
                        // point count, the chain is not empty and the component has a symmetry
                        // axis (0, 1 or 2).
                        if (transformSplinePtSymmetryInfo != null && transformSplinePtSymmetryInfo.Length == curve.points.Count)
                        {
                            if (transformSplineVerts != null && transformSplineVerts.Count > 0)
                            {
                                Component compo = (Component)((Vertex)transformSplineVerts[0]).component;
                                if (compo.symmetryAxis > -1)
                                {
                                    for (int i = 0; i < curve.points.Count; i++)
                                    {
                                        if (curve.points[i] == highlightedSplintPt)
                                        {
                                            CubicPoint cpS = null;
                                            {
                                                // Entry 0 means no mirror partner. Otherwise the
                                                // partner index is recovered from the sign-coded
                                                // value: -1 gives 0 and -3 gives 2; 1 gives 0 and 3
                                                // gives 2.
                                                if (transformSplinePtSymmetryInfo[i] != 0)
                                                {
                                                    int k = transformSplinePtSymmetryInfo[i];
                                                    if (k < 0)
                                                    {
                                                        k = -(k + 1);
                                                    }
                                                    else
                                                    {
                                                        k = k - 1;
                                                    }
                                                    cpS = (CubicPoint)curve.points[k];
                                                }
                                            }
                                            // A point paired with itself is left as placed. A
                                            // point with a partner writes the mirrored position
                                            // into the partner. A point with no partner has its
                                            // symmetry-axis coordinate forced to 0, which keeps it
                                            // on the mirror plane.
                                            if (cpS != highlightedSplintPt)
                                            {
                                                Vector3 v = vPos;
                                                switch (compo.symmetryAxis)
                                                {
                                                    case 0: // X axis
                                                        if (cpS != null)
                                                        {
                                                            v.X = -v.X;
                                                        }
                                                        else
                                                        {
                                                            v.X = 0;
                                                        }
                                                        break;
                                                    case 1: // Y axis
                                                        if (cpS != null)
                                                        {
                                                            v.Y = -v.Y;
                                                        }
                                                        else
                                                        {
                                                            v.Y = 0;
                                                        }
                                                        break;
                                                    case 2: // Z axis
                                                        if (cpS != null)
                                                        {
                                                            v.Z = -v.Z;
                                                        }
                                                        else
                                                        {
                                                            v.Z = 0;
                                                        }
                                                        break;
                                                }
                                                if (cpS == null)
                                                {
                                                    highlightedSplintPt.vPos = v;
                                                }
                                                else
                                                {
                                                    cpS.vPos = v;
                                                }
                                                // Snapping a point onto its own mirror partner makes
                                                // the two meet, so both are set to 0 on the symmetry
                                                // axis.
                                                if (cpSnapped != null && cpSnapped == cpS)
                                                {
                                                    switch (compo.symmetryAxis)
                                                    {
                                                        case 0: // X axis
                                                            cpS.vPos.X = 0;
                                                            highlightedSplintPt.vPos.X = 0;
                                                            break;
                                                        case 1: // Y axis
                                                            cpS.vPos.Y = 0;
                                                            highlightedSplintPt.vPos.Y = 0;
                                                            break;
                                                        case 2: // Z axis
                                                            cpS.vPos.Z = 0;
                                                            highlightedSplintPt.vPos.Z = 0;
                                                            break;
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Tangents and segments are rebuilt after every point move so the curve
                    // follows the new positions before the vertices are moved.
                    ArrayList tangentInfo;
                    CurveCharacter.NaturalizeAllTangents(ch, 0, out tangentInfo);
                    CurveCharacter.SetupCurveSegment(ch, 0);
                    ArrayList chs = new ArrayList();
                    chs.Add(chTransformSpline);
                    // The field arrays are assigned again on each call so the
                    // transformSplineEvenSpacing toggle takes effect on the next update.
                    ch.attachedVertexPositionsInCurve = attachedVertexPositionsInCurve;
                    if (transformSplineEvenSpacing)
                    {
                        ch.attachedVertexPositionsInCurve = attachedVertexPositionsInCurve_EvenSpace;
                    }
                    // Each attached vertex is moved to the curve at its stored parameter.
                    op.modelDesigner.OnCurveModified_ApplyVertexAttaching(chs, false);
                }

                /// <summary>
                /// Moves the attached vertices again with the current spline and selected spacing
                /// mode, without changing any control point, then redraws every view.
                /// </summary>
                void UpdateSplineTransform()
                {
                    CharacterHolder ch = chTransformSpline;
                    CurveCharacter co = (CurveCharacter)ch.character;

                    ArrayList chs = new ArrayList();
                    chs.Add(ch);
                    co.attachedVertexPositionsInCurve = attachedVertexPositionsInCurve;
                    if (transformSplineEvenSpacing)
                    {
                        co.attachedVertexPositionsInCurve = attachedVertexPositionsInCurve_EvenSpace;
                    }
                    op.modelDesigner.OnCurveModified_ApplyVertexAttaching(chs, false);

                    op.modelDesigner.graphicWindow.UpdateAllViews();
                }

                /// <summary>
                /// Converts a cursor move in pixels into a world-space amount at the depth of vPt,
                /// so a given mouse move covers about the same screen distance at any zoom.
                /// </summary>
                private float ComputeExtrudeAmountFromMouseMove(float cursorMove, Vector3 vPt)
                {
                    AbstractGraphicWindow.PresentTarget presentTarget = op.modelDesigner.graphicWindow.selectedPresentTarget;
                    Vector3 eyePt = presentTarget.vEyePt;
                    Vector3 lookAtPt = presentTarget.vEyeLookAtPt;
                    Vector3 dirCenter = lookAtPt - eyePt;
                    dirCenter.Normalize();
                    Vector3 dirPt = vPt - presentTarget.vEyePt;
                    // A point outside the clipping planes would give an unusable depth, so the
                    // look-at distance is used in its place.
                    if (!presentTarget.cursorClerk.IsWorldPointBetweenClippingPlane(vPt))
                    {
                        dirPt = presentTarget.vEyeLookAtPt - presentTarget.vEyePt;
                    }
                    // Depth along the view direction times tan(22.5°) gives the half-height of a
                    // 45° view at that depth. A depth of 10 gives about 4.14.
                    float distAtTargetPlane = Math.Abs(Vector3.Dot(dirCenter, dirPt)) * (float)Math.Tan(Geometry.DegreeToRadian(22.5f));
                    distAtTargetPlane = Math.Max(0 * op.modelDesigner.characterCurrent.CharacterObject.ObjectRadius, distAtTargetPlane);
                    // The lower bound works out to 0; the upper bound caps the scale at 1000
                    // object radii.
                    distAtTargetPlane = Math.Min(1000 * op.modelDesigner.characterCurrent.CharacterObject.ObjectRadius, distAtTargetPlane);
                    // The visible height (2 × half-height) divided by the buffer height gives
                    // world units per pixel; the sign is negated. With half-height 4.14, a 50
                    // pixel move and a 1000 pixel buffer, the result is about -0.414.
                    float grbRatio = -2f * distAtTargetPlane * (float)(cursorMove) / op.modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight;
                    if (op.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
                    {
                        // In orthographic views the visible height is 2/M22 of the original
                        // projection, whatever the depth; this branch keeps a positive sign.
                        grbRatio = 2.0f / op.modelDesigner.graphicWindow.selectedPresentTarget.matProjOriginal.M22 * (float)(cursorMove) / op.modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight;
                    }
                    // The result is divided by the 2D zoom scale, so a higher zoom scale gives a
                    // smaller amount for the same move.
                    grbRatio = grbRatio / op.modelDesigner.graphicWindow.SelectedPresentTarget.Get2DZoomScale();
                    return grbRatio;
                }
            }
        }
    }
}
