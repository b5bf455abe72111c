/*
 * Builds the helper curves that retopology patching works from, and wires up a few entry points
 * for geometry creation and pole lines. One path walks the open borders of selected editable mesh
 * components, starting from mesh vertices bound to curve points, and emits one two-point curve per
 * border edge. It can drop edges whose polygon faces away from the view. The other path splits
 * every working curve at its mesh-bound points and records each piece's source curve. It then adds
 * two-point curves along open mesh border edges that no existing curve already spans. The
 * remaining methods forward geometry creation to deeper overloads, run patch-line creation under a
 * wait cursor, and start pole-line creation on a side thread after the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using System.Windows.Forms;
using System.Threading;
using SlimDX.Direct3D9;
using SlimDX;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {

        public partial class Strln_DrawRetopo : StrLn_BuiltInTool
        {

            /// <summary>
            /// selection of retopolgy polygons areas
            /// </summary>
            void CreateExtraLinesForProjectionProcess(ArrayList curvesInProcess,
                CharacterHolder hintObj, bool isPatchSecondTry,
                ArrayList extraLines, ArrayList edgeLines, int method, out Hashtable tb_newCh_SourchCh)
            {

                // Assigned before any branch so callers always receive a table. Only the splitting
                // path fills it, mapping each new piece to the curve it was cut from; the
                // second-try path and the method 0 early return leave it empty.
                tb_newCh_SourchCh = new Hashtable();

                // Both conditions must hold for the border-walking path. A null hintObj sends
                // control to the splitting path even when isPatchSecondTry is true.
                if (hintObj != null && isPatchSecondTry)
                {

                    // Method 0 adds nothing on the second try. Method 1 adds a facing filter
                    // further down, and any other value keeps every reached border edge.
                    if (method == 0)
                    {
                        return;
                    }

                    if (isPatchSecondTry)
                    {

                        // The eye position and view direction (look-at point minus eye) of the
                        // current render target are read once here. Only the method 1 facing test
                        // below uses them.
                        Vector3 eyePt1 = modelDesigner.mainForm.graphicWindow.selectedPresentTarget.vEyePt;
                        Vector3 lookingEyePt1 = modelDesigner.mainForm.graphicWindow.selectedPresentTarget.vEyeLookAtPt -
                            modelDesigner.mainForm.graphicWindow.selectedPresentTarget.vEyePt;



                        // Maps each mesh component to the vertices of the chCurves points bound to
                        // it. A vertex bound by several points is listed several times; the walk
                        // below skips repeats through the visited flag.
                        Hashtable tb_comp_eps = new Hashtable();
                        foreach (CharacterHolder ch in chCurves)
                        {
                            CurveCharacter cur = (CurveCharacter)ch.character;
                            Curve curve = (Curve)cur.curves[0];
                            foreach (CubicPoint cp in curve.points)
                            {
                                if (cp.obj != null && cp.obj is Vertex)
                                {
                                    // Only vertices for which ContainedInComponent is true are
                                    // grouped, because the code then reads their component field.
                                    if (BaseVertex.ContainedInComponent((Vertex)cp.obj))
                                    {

                                        BaseComponent comp = ((Vertex)cp.obj).component;
                                        if (!tb_comp_eps.Contains(comp))
                                        {
                                            tb_comp_eps[comp] = new ArrayList();
                                        }
                                        ((ArrayList)tb_comp_eps[comp]).Add(cp.obj);
                                    }
                                }
                            }
                        }

                        // If no curve point is bound to a component vertex, there is no start
                        // vertex, so no border lines are made.
                        if (tb_comp_eps.Count > 0)
                        {


                            foreach (CharacterHolder editableMeshCh in modelDesigner.AllSelectedEditableMeshCharacters)
                            {

                                //get vertexes that are selected and not connecting to any polygons
                                foreach (Component comp in editableMeshCh.components)
                                {

                                    ArrayList sel_explored_vertexes = new ArrayList();

                                    // Disabled and subdivided components are skipped, as are
                                    // components that no curve point touches.
                                    if (comp.Disabled || comp.Subdivided)
                                    {
                                        continue;
                                    }

                                    if (!tb_comp_eps.Contains(comp))
                                    {
                                        continue;
                                    }

                                    // generalFlag is the visited mark for the walk below. It is
                                    // cleared on every edge and vertex of this component first.
                                    // Left-over flags from earlier use would stop the walk early
                                    // or put unrelated edges into the result.
                                    foreach (Edge ed in comp.ar_Edges)
                                    {
                                        ed.generalFlag = false;
                                    }
                                    foreach (Vertex ve in comp.ar_Vertexs)
                                    {
                                        ve.generalFlag = false;
                                    }

                                    // Each bound vertex starts a breadth-first walk unless an
                                    // earlier walk in this component already reached it.
                                    ArrayList ar_firstVertexes = ((ArrayList)tb_comp_eps[comp]);
                                    foreach (Vertex started_ve in ar_firstVertexes)
                                    {
                                        if (started_ve.generalFlag)
                                        {
                                            continue;
                                        }

                                        // ar_vertexesInProcess is the current frontier and
                                        // ar_checked collects the next one.
                                        ArrayList ar_vertexesInProcess = new ArrayList();
                                        ar_vertexesInProcess.Add(started_ve);
                                        ArrayList ar_checked = new ArrayList();

                                        // Frontier vertices are flagged before they are expanded,
                                        // so two neighbours in the same frontier do not queue each
                                        // other again.
                                        while (true)
                                        {
                                            foreach (Vertex ve in ar_vertexesInProcess)
                                            {
                                                ve.generalFlag = true;
                                            }

                                            // Clearing here empties whichever list was swapped in
                                            // as scratch on the previous round.
                                            ar_checked.Clear();
                                            foreach (Vertex ve in ar_vertexesInProcess)
                                            {
                                                Edge[] eds = Array.ConvertAll(BaseVertex.GetEdgeArray(ve), e => (Edge)e);
                                                foreach (Edge ed in eds)
                                                {
                                                    // An edge counts as a border when either side's
                                                    // polygon index is negative. Only border edges are
                                                    // flagged and followed, so the walk stays on the
                                                    // open boundary that holds the start vertex. For
                                                    // example, starting on the rim of a hole in a grid
                                                    // visits the whole rim loop, while interior edges
                                                    // with both indices at 0 or more are never flagged.
                                                    if (comp.ar_EdgeGeometryInfos[ed.edgeIndexInArray].polyA < 0 ||
                                                        comp.ar_EdgeGeometryInfos[ed.edgeIndexInArray].polyB < 0)
                                                    {

                                                        ed.generalFlag = true;

                                                        Vertex va = (Vertex)BaseEdge.GetVertA(ed);
                                                        Vertex vb = (Vertex)BaseEdge.GetVertB(ed);
                                                        if (!va.generalFlag)
                                                        {
                                                            ar_checked.Add(va);
                                                        }
                                                        if (!vb.generalFlag)
                                                        {
                                                            ar_checked.Add(vb);
                                                        }
                                                    }
                                                }
                                            }

                                            // The walk ends when a round finds no unvisited
                                            // neighbour. ar_checked can hold the same vertex twice
                                            // when two frontier vertices share it, which does no
                                            // harm because it is flagged at the top of the next
                                            // round.
                                            if (ar_checked.Count == 0)
                                            {
                                                break;
                                            }

                                            // Swapping the two lists reuses the old frontier list
                                            // as the next round's scratch list instead of
                                            // allocating a new one.
                                            ArrayList swapTmp = ar_vertexesInProcess;
                                            ar_vertexesInProcess = ar_checked;
                                            ar_checked = swapTmp;
                                        }
                                    }

                                    // Despite its name, this list gathers edges: every edge of the
                                    // component flagged by any of the walks above.
                                    foreach (Edge ed in comp.ar_Edges)
                                    {
                                        if (ed.generalFlag)
                                        {
                                            sel_explored_vertexes.Add(ed);
                                        }
                                    }


                                    if (sel_explored_vertexes.Count > 0)
                                    {

                                        foreach (Edge ed in sel_explored_vertexes)
                                        {

                                            // Hidden edges never get a line, whatever the method.
                                            if (!ed.IsHidden())
                                            {

                                                bool make = true;

                                                if (method == 1)
                                                {

                                                    BasePolygon polygon;
                                                    // A border edge has at most one polygon, so
                                                    // whichever side exists is used. If neither exists,
                                                    // the normal stays zero, the dot products below are
                                                    // 0, and the edge is kept.
                                                    if (ed.GetPolyA() != null)
                                                    {
                                                        polygon = ed.GetPolyA();
                                                    }
                                                    else
                                                    {
                                                        polygon = ed.GetPolyB();
                                                    }

                                                    // The polygon's normal and center are taken into
                                                    // world space through the component frame so they
                                                    // can be compared with the world-space eye values.
                                                    Vector3 vNorm = polygon == null ? Vector3.Zero :
                                                        Vector3.TransformNormal(polygon.GetAverageNormal(), comp.frame.CombinedTransformationMatrix);
                                                    Vector3 vCenter = polygon == null ? Vector3.Zero : Vector3.TransformCoordinate(polygon.GetPolygonCenter(), comp.frame.CombinedTransformationMatrix);

                                                    // In orthographic view the normal is compared with
                                                    // the fixed view direction; in perspective it is
                                                    // compared with the ray from the eye to the polygon
                                                    // center. A positive dot product means the polygon
                                                    // faces away, and its edge is skipped. Example: eye
                                                    // (0,0,-10) looking at the origin gives direction
                                                    // (0,0,10); a normal (0,0,1) gives 10 > 0 and is
                                                    // skipped, while (0,0,-1) gives -10 and is kept.
                                                    if (modelDesigner.mainForm.graphicWindow.selectedPresentTarget.orthographicGridVisible)
                                                    {
                                                        if (Vector3.Dot(vNorm, lookingEyePt1) > 0)
                                                        {
                                                            make = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (Vector3.Dot(vNorm, vCenter - eyePt1) > 0)
                                                        {
                                                            make = false;
                                                        }
                                                    }
                                                }

                                                // Each kept edge becomes one two-point curve,
                                                // recorded both in edgeLines and in the working list
                                                // curvesInProcess.
                                                if (make)
                                                {
                                                    Vertex va = ed.GetVertA();
                                                    Vertex vb = ed.GetVertB();
                                                    CharacterHolder retopoJob1 = CreateACurveObject(false);
                                                    edgeLines.Add(retopoJob1);
                                                    curvesInProcess.Add(retopoJob1);
                                                    CurveCharacter cur = (CurveCharacter)retopoJob1.character;
                                                    Curve curve7867 = (Curve)cur.curves[0];

                                                    // Curve points live in the curve's own space, so the
                                                    // vertices' world positions go through the inverse
                                                    // of the holding matrix. Setting obj links each end
                                                    // to its vertex, which later steps use to recognise
                                                    // bound points.
                                                    Matrix invMat = Matrix.Invert(cur.GetCurveHoldingMatrix());
                                                    CubicPoint cp = new CubicPoint(Vector3.TransformCoordinate(va.ComputeWorldPosition(), invMat));
                                                    cp.obj = va;
                                                    curve7867.points.Add(cp);
                                                    CubicPoint cp2 = new CubicPoint(Vector3.TransformCoordinate(vb.ComputeWorldPosition(), invMat));
                                                    cp2.obj = vb;
                                                    curve7867.points.Add(cp2);
                                                    // SetupCurveSegment is called on segment 0 only
                                                    // after both points are in place. The same order is
                                                    // kept for every curve this file builds.
                                                    CurveCharacter.SetupCurveSegment(cur, 0);

                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                else
                {


                    //editing curves path by splitting show exiting mesh
                    ArrayList ar_add = new ArrayList();
                    // Splitting cannot change curvesInProcess while the foreach walks it, because
                    // an ArrayList enumerator throws InvalidOperationException after a change.
                    // Replaced curves and new pieces are therefore gathered in remCurves and
                    // ar_add and applied after the loop.
                    ArrayList remCurves = new ArrayList();
                    //split curves at existing mesh


                    foreach (CharacterHolder chExisting in curvesInProcess)
                    {

                        CurveCharacter cur = (CurveCharacter)chExisting.character;
                        Curve curve = (Curve)cur.curves[0];
                        System.Collections.ArrayList ar_nPoints = curve.points;
                        Matrix mat = cur.GetCurveHoldingMatrix();

                        // firstIndex is the first point bound to a component vertex that is not
                        // the last point. A curve whose only bound point is its last one keeps -1
                        // and is left unsplit.
                        int firstIndex = -1;
                        for (int j = 0; j < ar_nPoints.Count; j++)
                        {
                            CubicPoint cp = (CubicPoint)ar_nPoints[j];
                            if (cp.obj != null && cp.obj is Vertex)
                            {
                                if (BaseVertex.ContainedInComponent((Vertex)cp.obj))
                                {
                                    if (j != ar_nPoints.Count - 1)//not the last one
                                    {
                                        firstIndex = j;
                                        break;
                                    }
                                }
                            }
                        }

                        // Splitting only happens when firstIndex was found, which needs at least
                        // two points.
                        if (firstIndex != -1)
                        {
                            ArrayList ar_tmp = new ArrayList();

                            //if it's a modified line cretae a new line object that comprise whole array
                            if (curve.isEnclosed)
                            {
                                // For a closed curve, the points are rotated so the first bound
                                // point sits at index 0. Example: 5 points with firstIndex 2 give
                                // the order 2,3,4,0,1.
                                ArrayList ar_rotated = new ArrayList();
                                for (int j = 0; j < curve.points.Count; j++)
                                {
                                    ar_rotated.Add(curve.points[(j + firstIndex) % curve.points.Count]);
                                }

                                int firstm_index = 0;
                                // j runs up to Count inclusive, and j % Count wraps it back to
                                // index 0. This emits the closing piece that returns to the first
                                // bound point.
                                for (int j = 1; j < ar_rotated.Count + 1; j++)
                                {
                                    CubicPoint cp = (CubicPoint)ar_rotated[j % ar_rotated.Count];
                                    if ((cp.obj != null && cp.obj is Vertex && BaseVertex.ContainedInComponent((Vertex)cp.obj))
                                        || j == ar_rotated.Count)
                                    {

                                        CharacterHolder retopoJob = CreateACurveObject(false);
                                        ar_tmp.Add(retopoJob);
                                        CurveCharacter cur2 = (CurveCharacter)retopoJob.character;
                                        Curve curve2 = (Curve)cur2.curves[0];
                                        Matrix mat2 = cur2.GetCurveHoldingMatrix();
                                        // relation carries points from the old curve's space into
                                        // the new one: mat takes them to world space, then the
                                        // inverse of mat2 takes them into the new curve's space.
                                        // SlimDX row vectors apply mat first.
                                        Matrix relation = mat * Matrix.Invert(mat2);
                                        // Each piece copies points firstm_index through j
                                        // inclusive, so neighbouring pieces share their bound end
                                        // point. Example: 6 rotated points bound at 0 and 3 give
                                        // pieces 0..3 and 3..6, where 6 wraps to 0, with 4 points
                                        // each.
                                        for (int k = firstm_index; k < j + 1; k++)
                                        {
                                            CubicPoint cp2 = (CubicPoint)ar_rotated[k % ar_rotated.Count];
                                            CubicPoint cp3 = new CubicPoint(Vector3.TransformCoordinate(cp2.vPos, relation));
                                            cp3.obj = cp2.obj;
                                            curve2.points.Add(cp3);
                                        }

                                        // A piece holds Count+1 points only when the loop has a
                                        // single bound point, so one piece spans the whole ring.
                                        // Its last point then repeats the first, so it is dropped
                                        // and the piece is marked enclosed. Example: 4 points with
                                        // one bound gives 5 copied points, trimmed to 4.
                                        if (curve2.points.Count == ar_rotated.Count + 1)
                                        {
                                            curve2.points.RemoveAt(curve2.points.Count - 1);
                                            curve2.isEnclosed = true;
                                        }
                                        CurveCharacter.SetupCurveSegment(cur2, 0);

                                        // The next piece starts at the bound point that ended this
                                        // one.
                                        firstm_index = j;
                                    }
                                }
                            }
                            else
                            {

                                int firstm_index = 0;
                                // For an open curve, firstm_index starts at 0, so points before
                                // the first bound point go into the first piece, and the last
                                // piece always ends at the final point. Example: 6 points bound at
                                // 2 and 4 give pieces 0..2, 2..4 and 4..5. If only point 0 is
                                // bound, one piece copies the whole curve.
                                for (int j = 1; j < curve.points.Count; j++)
                                {
                                    CubicPoint cp = (CubicPoint)curve.points[j];
                                    if ((cp.obj != null && cp.obj is Vertex && BaseVertex.ContainedInComponent((Vertex)cp.obj))
                                        || j == curve.points.Count - 1)
                                    {

                                        CharacterHolder retopoJob = CreateACurveObject(false);
                                        // Pieces of open curves copy symmetryAxis_SSS from their
                                        // source curve.
                                        retopoJob.symmetryAxis_SSS = chExisting.symmetryAxis_SSS;
                                        ar_tmp.Add(retopoJob);
                                        CurveCharacter cur2 = (CurveCharacter)retopoJob.character;
                                        Curve curve2 = (Curve)cur2.curves[0];
                                        Matrix mat2 = cur2.GetCurveHoldingMatrix();
                                        Matrix relation = mat * Matrix.Invert(mat2);
                                        for (int k = firstm_index; k < j + 1; k++)
                                        {
                                            CubicPoint cp2 = (CubicPoint)curve.points[k];
                                            CubicPoint cp3 = new CubicPoint(Vector3.TransformCoordinate(cp2.vPos, relation));
                                            cp3.obj = cp2.obj;
                                            curve2.points.Add(cp3);
                                        }

                                        CurveCharacter.SetupCurveSegment(cur2, 0);
                                        firstm_index = j;
                                    }
                                }
                            }

                            // The source curve is queued for removal, and each piece is queued for
                            // adding and mapped back to its source in tb_newCh_SourchCh.
                            if (ar_tmp.Count > 0)
                            {
                                remCurves.Add(chExisting);
                                foreach (CharacterHolder ch in ar_tmp)
                                {
                                    ar_add.Add(ch);

                                    tb_newCh_SourchCh[ch] = chExisting;
                                }
                            }
                        }


                    }//enf foreach


                    //removing old curves
                    foreach (CharacterHolder ch in remCurves)
                    {
                        // The replacement is applied only now that enumeration of curvesInProcess
                        // has finished.
                        curvesInProcess.Remove(ch);
                    }

                    //add new curves
                    foreach (CharacterHolder ch in ar_add)
                    {
                        curvesInProcess.Add(ch);
                    }


                    /////////////////////////////////////////////////
                    //modeling guide line that encloses existing polygons 
                    ar_add = new ArrayList();
                    {
                        // ar_processedA and ar_processedB are parallel lists. Index i holds a pair
                        // (ve, vOther) for which a border-edge curve was made, and lookups match
                        // the pair in either order.
                        ArrayList ar_processedA = new ArrayList();
                        {
                            ArrayList ar_processedB = new ArrayList();


                            // Every point bound to a vertex, on every curve including the new
                            // pieces, is checked. Each of its border edges is a candidate for a
                            // new two-point line; here a border is detected by a null polygon
                            // rather than a negative index.
                            foreach (CharacterHolder ch in curvesInProcess)
                            {
                                CurveCharacter cur = (CurveCharacter)ch.character;
                                Curve curve = (Curve)cur.curves[0];
                                Matrix mat = cur.GetCurveHoldingMatrix();
                                foreach (CubicPoint cp in curve.points)
                                {

                                    if (cp.obj != null && cp.obj is Vertex)
                                    {
                                        Vertex ve = (Vertex)cp.obj;
                                        Vector3 vPos1 = Vector3.TransformCoordinate(ve.ComputeWorldPosition(), mat);
                                        Edge[] eds = ve.GetEdgeArray();
                                        foreach (Edge ed in eds)
                                        {
                                            if (ed.GetPolyA() == null || ed.GetPolyB() == null)
                                            {

                                                // vOther is the far end of the border edge as seen
                                                // from ve.
                                                Vertex vOther = ed.GetVertA() != ve ? ed.GetVertA() : ed.GetVertB();
                                                bool isConnectedAlready = false;
                                                // This linear scan stops the same edge from getting
                                                // a second line, whether it is reached from its
                                                // other end or from another point bound to the same
                                                // vertex.
                                                for (int i = 0; i < ar_processedA.Count; i++)
                                                {
                                                    Vertex vertA = (Vertex)ar_processedA[i];
                                                    Vertex vertB = (Vertex)ar_processedB[i];

                                                    if ((ve == vertA && vOther == vertB) ||
                                                        (vOther == vertA && ve == vertB))
                                                    {
                                                        isConnectedAlready = true;
                                                        break;
                                                    }
                                                }

                                                if (!isConnectedAlready)
                                                {
                                                    //check if other edge of existing mesh connected to this vertex
                                                    //curves is not a geounx edge
                                                    bool addGeounEdgeCurve = true;
                                                    // This looks for an existing curve that already runs
                                                    // between ve and vOther with no other bound vertex
                                                    // between them. If one exists, the border edge is
                                                    // already represented and no line is added.
                                                    foreach (CharacterHolder ch2 in curvesInProcess)
                                                    {
                                                        Curve curve2 = (Curve)((CurveCharacter)ch2.character).curves[0];
                                                        // Open curve: scanning goes forward. The first point
                                                        // bound to either end becomes verAA. After it,
                                                        // unbound points and repeats of verAA are passed
                                                        // over. Reaching the other end means the edge is
                                                        // covered, and any other bound vertex ends the scan.
                                                        // Example: [ve, free, free, vOther] is covered; [ve,
                                                        // x, vOther] with x bound is not.
                                                        if (curve2.isEnclosed == false)
                                                        {
                                                            Vertex verAA = null;
                                                            Vertex verBB = null;

                                                            for (int k = 0; k < curve2.points.Count; k++)
                                                            {
                                                                CubicPoint cpA = (CubicPoint)curve2.points[k % curve2.points.Count];
                                                                if (verAA == null)
                                                                {
                                                                    if (cpA.obj != null && (cpA.obj == ve || cpA.obj == vOther))
                                                                    {
                                                                        verAA = (Vertex)cpA.obj;
                                                                        verBB = verAA == ve ? vOther : ve;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if (cpA.obj != null && cpA.obj is Vertex)
                                                                    {
                                                                        if (cpA.obj == verBB)
                                                                        {
                                                                            addGeounEdgeCurve = false;
                                                                            break;
                                                                        }
                                                                        else if (cpA.obj != verAA)
                                                                        {
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {

                                                            // Closed curve: the first point bound to either end
                                                            // is found, then the ring is walked both ways from
                                                            // it, because the other end may lie in either
                                                            // direction. Example: Count 5 and indx 1 give up =
                                                            // 1,2,3,4,0 and down = 1,0,4,3,2.
                                                            int indx = -1;
                                                            for (int k = 0; k < curve2.points.Count; k++)
                                                            {
                                                                CubicPoint cpA = (CubicPoint)curve2.points[k % curve2.points.Count];
                                                                if (cpA.obj != null)
                                                                {
                                                                    if (cpA.obj == ve || cpA.obj == vOther)
                                                                    {
                                                                        indx = k;
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            if (indx != -1)
                                                            {
                                                                ArrayList ar_up = new ArrayList();
                                                                ArrayList ar_down = new ArrayList();
                                                                for (int k = 0; k < curve2.points.Count; k++)
                                                                {
                                                                    ar_up.Add(curve2.points[((indx + k) % curve2.points.Count)]);
                                                                    ar_down.Add(curve2.points[((curve2.points.Count + indx - k) % curve2.points.Count)]);
                                                                }

                                                                // The two directions use the same rule as the
                                                                // open-curve scan. Either direction finding the
                                                                // other end is enough.
                                                                for (int h = 0; h < 2; h++)
                                                                {
                                                                    ArrayList ar_cp;
                                                                    if (h == 0)
                                                                    {
                                                                        ar_cp = ar_up;
                                                                    }
                                                                    else
                                                                    {
                                                                        ar_cp = ar_down;
                                                                    }

                                                                    Vertex verAA = null;
                                                                    Vertex verBB = null;

                                                                    for (int k = 0; k < ar_cp.Count; k++)
                                                                    {
                                                                        CubicPoint cpA = (CubicPoint)ar_cp[k % ar_cp.Count];
                                                                        if (verAA == null)
                                                                        {
                                                                            if (cpA.obj != null && (cpA.obj == ve || cpA.obj == vOther))
                                                                            {
                                                                                verAA = (Vertex)cpA.obj;
                                                                                verBB = verAA == ve ? vOther : ve;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if (cpA.obj != null && cpA.obj is Vertex)
                                                                            {
                                                                                if (cpA.obj == verBB)
                                                                                {
                                                                                    addGeounEdgeCurve = false;
                                                                                    break;
                                                                                }
                                                                                else if (cpA.obj != verAA)
                                                                                {
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    // Once covered, the remaining direction is not
                                                                    // checked.
                                                                    if (!addGeounEdgeCurve)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // Once covered, no further curves need checking.
                                                        if (!addGeounEdgeCurve)
                                                        {
                                                            break;
                                                        }
                                                    }




                                                    // Not covered: the pair is recorded and a two-point
                                                    // curve from ve to vOther is built, with both ends
                                                    // bound to their vertices.
                                                    if (addGeounEdgeCurve)
                                                    {
                                                        bool add = false;


                                                        Vector3 vPos2 = Vector3.Zero;
                                                        {
                                                            vPos2 = vOther.ComputeWorldPosition();
                                                            add = true;
                                                        }


                                                        if (add)
                                                        {

                                                            ar_processedA.Add(ve);

                                                            ar_processedB.Add(vOther);

                                                            ArrayList ar_ePoints = new ArrayList();
                                                            ar_ePoints.Add(vPos1);
                                                            ar_ePoints.Add(vPos2);

                                                            CharacterHolder retopoJob = CreateACurveObject(false);

                                                            ar_add.Add(retopoJob);
                                                            CurveCharacter cur6 = (CurveCharacter)retopoJob.character;
                                                            Curve curve6 = (Curve)cur6.curves[0];

                                                            // As for the border-walk lines, world positions go
                                                            // into the new curve's space through the inverse
                                                            // holding matrix.
                                                            Matrix invMat = Matrix.Invert(cur6.GetCurveHoldingMatrix());

                                                            CubicPoint cpFirst = new CubicPoint(Vector3.TransformCoordinate(ve.ComputeWorldPosition(), invMat));
                                                            cpFirst.obj = ve;
                                                            curve6.points.Add(cpFirst);
                                                            CubicPoint cp2 = new CubicPoint(Vector3.TransformCoordinate(vOther.ComputeWorldPosition(), invMat));
                                                            cp2.obj = vOther;
                                                            curve6.points.Add(cp2);
                                                            CurveCharacter.SetupCurveSegment(cur6, 0);

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // New lines are appended only after the enumeration of curvesInProcess
                            // ends. They are also reported through extraLines.
                            foreach (CharacterHolder ch in ar_add)
                            {
                                curvesInProcess.Add(ch);
                                extraLines.Add(ch);
                            }



                            //also create independet geoun edge curves
                            if (ar_processedB.Count > 0)
                            {


                                // This pass closes gaps between the far ends just reached. A
                                // border edge whose two vertices are both in ar_processedB gets a
                                // line unless some curve already has those vertices as adjacent
                                // points.
                                ArrayList ar_ii = new ArrayList();
                                // allCurArr starts as a copy of the current working curves and
                                // also receives each line made here. An edge met from both ends is
                                // therefore made only once, and curvesInProcess is left untouched
                                // until the loop ends.
                                ArrayList allCurArr = new ArrayList();
                                foreach (CharacterHolder ch in curvesInProcess)
                                {
                                    allCurArr.Add(ch);
                                }


                                foreach (Vertex vertA in ar_processedB)
                                {
                                    foreach (Edge edd in vertA.GetEdgeArray())
                                    {
                                        if (edd.GetPolyA() == null || edd.GetPolyB() == null)
                                        {

                                            Vertex vertOther = edd.GetVertA() != vertA ? edd.GetVertA() : edd.GetVertB();
                                            if (ar_processedB.Contains(vertOther))
                                            {


                                                bool haveAlready = false;
                                                foreach (CharacterHolder chB in allCurArr)
                                                {
                                                    Curve curveB = (Curve)((CurveCharacter)chB.character).curves[0];
                                                    // Only directly adjacent point pairs count here,
                                                    // unlike the earlier scan. Closed curves also check
                                                    // the closing pair; open curves stop before it.
                                                    // Example: 4 enclosed points check (0,1), (1,2),
                                                    // (2,3) and (3,0); open, only the first three.
                                                    if (curveB.points.Count > 1)
                                                    {
                                                        for (int hh = 0; hh < curveB.points.Count; hh++)
                                                        {
                                                            if (hh == curveB.points.Count - 1)
                                                            {
                                                                if (!curveB.isEnclosed)
                                                                {
                                                                    break;
                                                                }
                                                            }

                                                            CubicPoint cpA1 = (CubicPoint)curveB.points[hh];
                                                            CubicPoint cpB1 = (CubicPoint)curveB.points[(hh + 1) % curveB.points.Count];
                                                            if ((cpA1.obj == vertA && cpB1.obj == vertOther) ||
                                                                (cpA1.obj == vertOther && cpB1.obj == vertA))
                                                            {
                                                                haveAlready = true;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (haveAlready)
                                                    {
                                                        break;
                                                    }

                                                }

                                                // No curve holds the edge as adjacent points, so a
                                                // two-point line from vertA to vertOther is made.
                                                if (!haveAlready)
                                                {
                                                    //add new curve 
                                                    CharacterHolder retopoJob = CreateACurveObject(false);
                                                    ar_ii.Add(retopoJob);
                                                    // Adding the line to allCurArr at once lets the
                                                    // check above find it when the same edge is reached
                                                    // from vertOther.
                                                    allCurArr.Add(retopoJob);
                                                    CurveCharacter cur6 = (CurveCharacter)retopoJob.character;
                                                    Curve curve6 = (Curve)cur6.curves[0];

                                                    Matrix invMat = Matrix.Invert(cur6.GetCurveHoldingMatrix());

                                                    CubicPoint cpA = new CubicPoint(Vector3.TransformCoordinate(vertA.ComputeWorldPosition(), invMat));
                                                    cpA.obj = vertA;
                                                    curve6.points.Add(cpA);
                                                    CubicPoint cpB = new CubicPoint(Vector3.TransformCoordinate(vertOther.ComputeWorldPosition(), invMat));
                                                    cpB.obj = vertOther;
                                                    curve6.points.Add(cpB);
                                                    CurveCharacter.SetupCurveSegment(cur6, 0);

                                                }


                                            }



                                        }
                                    }
                                }


                                // The lines from this pass join the working list and extraLines
                                // only after both loops finish.
                                foreach (CharacterHolder ch in ar_ii)
                                {
                                    curvesInProcess.Add(ch);
                                    extraLines.Add(ch);
                                }
                            }
                        }
                    }
                }


            }





            /// <summary>
            /// create actual mesh object base on selected polygons or selected path lines.
            /// </summary>
            void CreateGeometry(CharacterHolder hintObj, bool isPatchSecondTry, ArrayList intersectTestObjects,
                bool isForNewLineProcessing, bool canCheckIntersectDistance, bool use3DLineIntersectChecking, bool forMeshGenerating)
            {
                // Passes every argument through unchanged.
                CreateGeometryCore(hintObj, isPatchSecondTry, intersectTestObjects, isForNewLineProcessing, 
                    canCheckIntersectDistance, use3DLineIntersectChecking, forMeshGenerating);
            }


            void CreateGeometryCore(CharacterHolder hintObj, bool isPatchSecondTry, ArrayList intersectTestObjects,
                    bool isForNewLineProcessing, bool canCheckIntersectDistance, bool use3DLineIntersectChecking, bool forMeshGenerating)
            {

                // Fills the two extra parameters of the nine-parameter overload with false.
                CreateGeometryCore(hintObj, isPatchSecondTry, intersectTestObjects, isForNewLineProcessing,
                    canCheckIntersectDistance, use3DLineIntersectChecking, forMeshGenerating, false, false);

            }

            void CreatePatchLines(ArrayList edgeLineCurves)
            {

                Patch patchhh = patch;

                // The current cursor is saved so it can be put back after the wait cursor shown
                // during the work.
                Cursor curr = modelDesigner.mainForm.Cursor;
                modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

                ArrayList createdCurves;
                bool doSmoothTransform1 = true;

                // The character under the cursor is the hint and edgeLineCurves is passed in as
                // the edge lines. The other values are fixed, except the smoothing flag held in
                // doSmoothTransform1.
                CreateGeometryCore_Used(underCursorCharacter, true, null, false, true,
                        doSmoothTransform1, false, false, true, null, false, edgeLineCurves, out createdCurves);

                // The cursor saved before the call is restored.
                modelDesigner.mainForm.Cursor = curr;
            }


            void CreateGuideLinesFromExistingMeshPoles()
            {
                // The pole lines are built only if the user answers Yes; any other answer returns
                // without change.
                if (DialogResult.Yes != modelDesigner.graphicWindow.myMessageBox.Show("Are you sure you want to create pole lines base on the reference object mesh?", "",
                 MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    return;
                }

                // The progress form is stored on modelDesigner before it is shown. The side-thread
                // starter it invokes reads that same field, so the order matters.
                modelDesigner.selectRetopoOffsetPolysForm = new ProcessStateForm(modelDesigner.graphicWindow, null, false, new MethodInvoker(CreateGuideLinesFromExistingMeshPoles_SideThread));
                modelDesigner.selectRetopoOffsetPolysForm.Show();
            }

            void CreateGuideLinesFromExistingMeshPoles_SideThread()
            {
                // The core routine is wrapped as a ThreadStart and handed, with the stored
                // progress form and the graphic window, to StartSideProcessThread, together with
                // true and a speed value of 100.
                ThreadStart inProcessThreadStart = new ThreadStart(CreateGuideLinesFromExistingMeshPoles_Core);
                int speed = 100;
                AbstractGraphicWindow.StartSideProcessThread(modelDesigner.selectRetopoOffsetPolysForm, modelDesigner.graphicWindow, inProcessThreadStart, true, speed);
            }



        }
    }
}
