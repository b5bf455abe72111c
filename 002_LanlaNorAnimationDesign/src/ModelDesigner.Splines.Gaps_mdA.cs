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
                if (!curve.isEnclosed) return false;
                for (int i = 0; i < curve.points.Count; i++)
                {
                    if (((CubicPoint)curve.points[i]).selected)
                    {
                        return CurveCharacter.OpenCurveAt(cc, ci, i);
                    }
                }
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
            ch.character.UpdateFrameMatrices();
            CurveCharacter cc = (CurveCharacter)ch.character;
            Matrix toLocal = Matrix.Invert(cc.GetCurveHoldingMatrix());
            foreach (Vector3 p in worldPoints)
            {
                curve.points.Add(new CubicPoint(Vector3.TransformCoordinate(p, toLocal)));
            }
            curve.isEnclosed = closed && worldPoints.Count > 2;
            CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
            CurveCharacter.SetupCurveSegment(cc, 0);
            return ch;
        }

        /// <summary>The world positions of the vertices along an ordered run of edges; closed tells whether the run comes round.</summary>
        private static ArrayList RunWorldPoints(ArrayList run, out bool closed)
        {
            closed = false;
            if (run.Count > 2)
            {
                Edge first = (Edge)run[0], last = (Edge)run[run.Count - 1];
                closed = BaseEdge.GetVertA(first) == BaseEdge.GetVertA(last) || BaseEdge.GetVertA(first) == BaseEdge.GetVertB(last)
                    || BaseEdge.GetVertB(first) == BaseEdge.GetVertA(last) || BaseEdge.GetVertB(first) == BaseEdge.GetVertB(last);
            }
            ArrayList points = new ArrayList();
            foreach (BaseVertex v in LoopEdgesToVertices(run, closed))
            {
                points.Add(BaseVertex.ComputeWorldPosition(v));
            }
            return points;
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
                foreach (ArrayList run in CollectAllLoopEdges(mesh, false))
                {
                    bool closed;
                    ArrayList pts = RunWorldPoints(run, out closed);
                    if (pts.Count > 1)
                    {
                        splines.Add(CreateSplineThroughPoints(pts, forceClosed.HasValue ? forceClosed.Value : closed));
                    }
                }
            }
            if (splines.Count > 0)
            {
                this.OnInfoAddCharacterHolder(description, splines, null, true);
            }
        }

        public void CreateOpenedSplineFromEdges() { CreateSplinesFromSelectedEdges(false, false, "Create open spline from edges"); }
        public void CreateClosedSplineFromEdges() { CreateSplinesFromSelectedEdges(true, false, "Create closed spline from edges"); }
        public void CreateSplinesFromEdges() { CreateSplinesFromSelectedEdges(null, false, "Create splines from edges"); }
        public void CreateSplinesFromEdges_Individual() { CreateSplinesFromSelectedEdges(false, true, "Create splines from edges"); }

        #endregion
    }
}
