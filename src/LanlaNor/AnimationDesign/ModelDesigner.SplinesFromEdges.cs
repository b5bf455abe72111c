/*
 * Spline tools of the model designer: panel buttons that edit curve points, commands that turn
 * selected mesh edges into new spline objects, splitting curves at selected points, and joining
 * two selected open ends. Edge-made splines pass from ChainSelectedEdges through RunWorldPoints to
 * CreateSplineThroughPoints, then NameNewSplines gives them unique names before
 * OnInfoAddCharacterHolder adds them all in one call. Curve edits in cbxDiscloseCurve_Click and
 * BreakCurve go through EditSplineCurves with a delegate that returns true only when it changed
 * the curve. JoinSplines takes a temporary undo key for both splines before touching points and
 * confirms it afterwards.
 */
using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region spline vertex buttons

        /// <summary>Opens each closed curve at its first selected point.</summary>
        public void cbxDiscloseCurve_Click(object sender, EventArgs e)
        {
            EditSplineCurves("Disclose spline", delegate (CurveCharacter cc, int ci, Curve curve)
            {
                // An open curve is left as it is and reports no change.
                if (!curve.isEnclosed) return false;
                for (int i = 0; i < curve.points.Count; i++)
                {
                    if (((CubicPoint)curve.points[i]).selected)
                    {
                        // Returns at the first selected point, so each curve is opened at most
                        // once per click, and OpenCurveAt's result becomes the delegate's result.
                        return CurveCharacter.OpenCurveAt(cc, ci, i);
                    }
                }
                // A closed curve with no selected point is reported unchanged.
                return false;
            });
        }

        // The spline vertex panel's buttons.
        public void cbxNaturalize_Click(object sender, EventArgs e) { NaturalizeSplineSelectedPoints(); }
        public void cbxNaturalizeAll_Click(object sender, EventArgs e) { NaturalizeSplineWhole(); }
        public void cbxZeroInTagent_Click(object sender, EventArgs e) { ZeroInTagent(); }
        public void cbxZeroOutTagent_Click(object sender, EventArgs e) { ZeroOutTagent(); }
        public void cbxReverseOrder_Click(object sender, EventArgs e) { ReverseCurveOrder(); }
        public void cbxDeleteCurvePoints_Click(object sender, EventArgs e) { RemoveCurvePointInternal(false); }

        #endregion
        #region splines from edges

        /// <summary>A new spline object (not yet in the scene) through world points, with natural tangents.</summary>
        private CharacterHolder CreateSplineThroughPoints(ArrayList worldPoints, bool closed)
        {
            Curve curve = new Curve();
            CharacterHolder ch = CharacterHolder.CreateCharacter(this, "Spline", null, curve, null, false, false, false);
            // Frame matrices are updated first so the holding matrix read next belongs to the
            // freshly created character.
            ch.character.UpdateFrameMatrices();
            CurveCharacter cc = (CurveCharacter)ch.character;
            // Inverting the holding matrix maps world points into the curve's own space, so the
            // spline passes through the given world positions.
            Matrix toLocal = Matrix.Invert(cc.GetCurveHoldingMatrix());
            foreach (Vector3 p in worldPoints)
            {
                curve.points.Add(new CubicPoint(Vector3.TransformCoordinate(p, toLocal)));
            }
            // Two points cannot enclose anything, so a closed request with two points still gives
            // an open segment.
            curve.isEnclosed = closed && worldPoints.Count > 2;
            CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
            // Index 0 is the single curve just created.
            CurveCharacter.SetupCurveSegment(cc, 0);
            return ch;
        }

        /// <summary>The world positions of the vertices along an ordered run of edges; closed tells whether the run comes round.</summary>
        private static ArrayList RunWorldPoints(ArrayList run, out bool closed)
        {
            closed = false;
            // Two consecutive edges of a run always share a vertex, so the end test would wrongly
            // report closure; it is only tried from three edges on.
            if (run.Count > 2)
            {
                Edge first = (Edge)run[0], last = (Edge)run[run.Count - 1];
                // The run closes when its first and last edges share any endpoint; for example AB,
                // BC, CA share A between AB and CA.
                closed = BaseEdge.GetVertA(first) == BaseEdge.GetVertA(last) || BaseEdge.GetVertA(first) == BaseEdge.GetVertB(last)
                    || BaseEdge.GetVertB(first) == BaseEdge.GetVertA(last) || BaseEdge.GetVertB(first) == BaseEdge.GetVertB(last);
            }
            ArrayList points = new ArrayList();
            // The vertices come in run order, and the closed flag is passed on so the walk knows
            // whether the run comes round.
            foreach (BaseVertex v in LoopEdgesToVertices(run, closed))
            {
                points.Add(BaseVertex.ComputeWorldPosition(v));
            }
            return points;
        }

        /// <summary>
        /// The selected edges of mesh joined end to end into runs, each in walking order; a run
        /// goes on through any vertex where a further selected edge meets it.
        /// </summary>
        private static ArrayList ChainSelectedEdges(Component mesh)
        {
            ArrayList runs = new ArrayList();
            // Every edge placed in a run is marked here, so each selected edge lands in one run
            // only and a loop is not walked twice.
            Hashtable used = new Hashtable();
            foreach (BaseEdge be in mesh.ar_Edges)
            {
                Edge e = be as Edge;
                if (e == null || e.IsHidden() || used.ContainsKey(e) || !IsEdgeInSelection(e))
                {
                    continue;
                }
                used[e] = true;
                ArrayList run = new ArrayList { e };
                // Side 0 walks forward from the seed's B vertex appending edges; side 1 walks back
                // from A inserting at the front, so the run stays in walking order. On a closed
                // loop side 0 goes all the way round and side 1 finds nothing left.
                for (int side = 0; side < 2; side++)
                {
                    BaseVertex v = side == 0 ? BaseEdge.GetVertB(e) : BaseEdge.GetVertA(e);
                    Edge next = e;
                    while (next != null)
                    {
                        next = null;
                        // The first eligible edge at v wins; where three or more selected edges
                        // meet, the others are left for later runs.
                        foreach (BaseEdge ce in BaseVertex.GetEdgeArray(v))
                        {
                            Edge c = ce as Edge;
                            if (c != null && !c.IsHidden() && !used.ContainsKey(c) && IsEdgeInSelection(c))
                            {
                                next = c;
                                break;
                            }
                        }
                        if (next != null)
                        {
                            used[next] = true;
                            run.Insert(side == 0 ? run.Count : 0, next);
                            // Steps to the far vertex of the added edge; at v = B, adding edge BC
                            // moves v to C.
                            v = BaseEdge.GetVertA(next) == v ? BaseEdge.GetVertB(next) : BaseEdge.GetVertA(next);
                        }
                    }
                }
                runs.Add(run);
            }
            return runs;
        }

        /// <summary>
        /// Makes spline objects from the runs of selected edges of the selected meshes: each run
        /// open, closed, or as it is (forceClosed null); with individual one spline per edge.
        /// </summary>
        private void CreateSplinesFromSelectedEdges(bool? forceClosed, bool individual, string description)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList splines = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                // Individual mode skips chaining: each visible selected edge becomes its own open
                // two-point spline.
                if (individual)
                {
                    foreach (Edge e in mesh.ar_Edges)
                    {
                        if (e != null && e.selected && !e.IsHidden())
                        {
                            ArrayList pts = new ArrayList { BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(e)), BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(e)) };
                            splines.Add(CreateSplineThroughPoints(pts, false));
                        }
                    }
                    continue;
                }
                foreach (ArrayList run in ChainSelectedEdges(mesh))
                {
                    bool closed;
                    ArrayList pts = RunWorldPoints(run, out closed);
                    // Fewer than two points cannot make a segment, so such a run is skipped.
                    if (pts.Count > 1)
                    {
                        // forceClosed overrides the detected closure and null keeps it;
                        // CreateSplineThroughPoints still leaves fewer than three points open.
                        splines.Add(CreateSplineThroughPoints(pts, forceClosed.HasValue ? forceClosed.Value : closed));
                    }
                }
            }
            // Nothing is added when no run produced a spline.
            if (splines.Count > 0)
            {
                NameNewSplines(splines);
                this.OnInfoAddCharacterHolder(description, splines, null, true);
            }
        }

        /// <summary>Gives each new spline, before it enters the scene, a name no object in the scene and no spline before it in the list has.</summary>
        private void NameNewSplines(ArrayList splines)
        {
            // Each new name is added to the list, so later splines in the same batch avoid it too;
            // two new splines both named Spline come out with different names.
            ArrayList names = AllExitingCharacterNames;
            foreach (CharacterHolder ch in splines)
            {
                ch.name = My3DUtil.GetUniqueName(names, ch.name);
                names.Add(ch.name);
            }
        }

        public void CreateOpenedSplineFromEdges() { CreateSplinesFromSelectedEdges(false, false, "Create open spline from edges"); }
        public void CreateClosedSplineFromEdges() { CreateSplinesFromSelectedEdges(true, false, "Create closed spline from edges"); }
        public void CreateSplinesFromEdges() { CreateSplinesFromSelectedEdges(null, false, "Create splines from edges"); }
        /// <summary>
        /// forceClosed is not read in individual mode, where every spline is open anyway.
        /// </summary>
        public void CreateSplinesFromEdges_Individual() { CreateSplinesFromSelectedEdges(false, true, "Create splines from edges"); }

        #endregion
        #region split spline

        /// <summary>
        /// Splits the curves at their selected points: a closed curve opens there, an open one
        /// becomes two curves of the same spline meeting at the point.
        /// </summary>
        public void BreakCurve()
        {
            EditSplineCurves("Split spline", delegate (CurveCharacter cc, int ci, Curve curve)
            {
                for (int i = 0; i < curve.points.Count; i++)
                {
                    CubicPoint p = (CubicPoint)curve.points[i];
                    if (!p.selected)
                    {
                        continue;
                    }
                    // A closed curve only needs opening at the point; no second curve is made.
                    if (curve.isEnclosed)
                    {
                        return CurveCharacter.OpenCurveAt(cc, ci, i);
                    }
                    // An end point of an open curve would leave an empty part, so the search moves
                    // on to the next selected point.
                    if (i == 0 || i == curve.points.Count - 1)
                    {
                        continue;
                    }
                    Curve tail = new Curve();
                    ArrayList tailPoints = new ArrayList();
                    // The split point is cloned so both curves meet at the same position while
                    // each owns its own point object.
                    tailPoints.Add(p.Clone());
                    for (int j = i + 1; j < curve.points.Count; j++)
                    {
                        tailPoints.Add(curve.points[j]);
                    }
                    tail.points = tailPoints;
                    // The original keeps points 0 to i; for six points split at i = 2 it keeps 0,
                    // 1, 2, and the tail gets a clone of 2 followed by 3, 4, 5.
                    curve.points.RemoveRange(i + 1, curve.points.Count - i - 1);
                    cc.curves.Add(tail);
                    // The tail was just appended, so its index is Count - 1.
                    CurveCharacter.SetupCurveSegment(cc, cc.curves.Count - 1);
                    // Only the first inner selected point splits a given curve per call.
                    return true;
                }
                return false;
            });
        }

        #endregion
        #region join splines

        /// <summary>
        /// Joins the two open curve ends that are selected: the ends of one curve close it; the
        /// ends of two curves make one curve of them (the second curve's points are appended to
        /// the first, and a spline left without curves leaves the scene).
        /// </summary>
        public void JoinSplines()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList ends = new ArrayList();
            // Each entry is holder, curve index, and whether the end is the start; closed curves
            // and curves under two points have no ends to join.
            foreach (CharacterHolder ch in this.AllVisibleEditableSplineCharacters)
            {
                CurveCharacter cc = ch.character as CurveCharacter;
                if (cc == null) continue;
                for (int ci = 0; ci < cc.curves.Count; ci++)
                {
                    Curve curve = cc.GetCurve(ci);
                    if (curve.isEnclosed || curve.points.Count < 2) continue;
                    if (((CubicPoint)curve.points[0]).selected) ends.Add(new object[] { ch, ci, true });
                    if (((CubicPoint)curve.points[curve.points.Count - 1]).selected) ends.Add(new object[] { ch, ci, false });
                }
            }
            // Exactly two selected ends are needed; any other count does nothing.
            if (ends.Count != 2)
            {
                return;
            }
            CharacterHolder chA = (CharacterHolder)((object[])ends[0])[0], chB = (CharacterHolder)((object[])ends[1])[0];
            int ciA = (int)((object[])ends[0])[1], ciB = (int)((object[])ends[1])[1];
            bool aAtStart = (bool)((object[])ends[0])[2], bAtStart = (bool)((object[])ends[1])[2];
            CurveCharacter ccA = (CurveCharacter)chA.character, ccB = (CurveCharacter)chB.character;
            // The key is taken before any reversing or closing so both splines' prior state is
            // recorded.
            this.undoRedoManager.CreateTemperarySplineKey("Join splines", new ArrayList { chA, chB }, true);
            // Both ends belong to the same curve, so joining them closes it.
            if (chA == chB && ciA == ciB)
            {
                ArrayList modified;
                CurveCharacter.CloseSpline(ccA, ciA, out modified);
                this.undoRedoManager.ConfirmTemperaryKey();
                this.OnCurveModified(chA);
                graphicWindow.UpdateAllViews();
                return;
            }
            Curve curveA = ccA.GetCurve(ciA), curveB = ccB.GetCurve(ciB);
            // A's joined end goes last and B's joined end first, so the points run on through the join.
            if (aAtStart) Curve.ReverseOrder(curveA);
            if (!bAtStart) Curve.ReverseOrder(curveB);
            // Maps B's curve space into A's: B's holding matrix takes its points to world, the
            // inverse of A's brings them into A's space. Positions go through TransformCoordinate
            // and tangents through TransformNormal, so translation does not shift the tangents.
            Matrix relation = ccB.GetCurveHoldingMatrix() * Matrix.Invert(ccA.GetCurveHoldingMatrix());
            foreach (CubicPoint p in curveB.points)
            {
                CubicPoint q = p.Clone();
                q.vPos = Vector3.TransformCoordinate(p.vPos, relation);
                q.inTangent = Vector3.TransformNormal(p.inTangent, relation);
                q.outTangent = Vector3.TransformNormal(p.outTangent, relation);
                curveA.points.Add(q);
            }
            // B's curve goes only after its points have been copied into A.
            ccB.curves.Remove(curveB);
            // Removing B from the same spline may shift A's index.
            CurveCharacter.SetupCurveSegment(ccA, ccA.curves.IndexOf(curveA));
            this.undoRedoManager.ConfirmTemperaryKey();
            this.OnCurveModified(chA);
            // A separate spline B is dropped from the scene if it lost its last curve, otherwise
            // refreshed; when A and B are one spline, OnCurveModified has already covered it.
            if (chB != chA)
            {
                if (ccB.curves.Count == 0)
                {
                    this.OnInfoAddRemoveCharacterHolder("Join splines", null, new ArrayList { chB }, null, null, null, null, null, null, false, false, false, null);
                }
                else
                {
                    this.OnCurveModified(chB);
                }
            }
            graphicWindow.UpdateAllViews();
        }

        #endregion
    }
}
