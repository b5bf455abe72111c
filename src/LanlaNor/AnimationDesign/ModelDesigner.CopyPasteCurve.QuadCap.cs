using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Curves put aside by "Copy Curve": each entry is an object[] of the curve copy and the
        /// curve holding matrix of the spline it came from.
        /// </summary>
        private ArrayList copiedCurves = new ArrayList();

        /// <summary>Copies every curve of the selected splines for "Paste Curve".</summary>
        private void CopyCurve()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList curves = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedEditableSplineCharacters)
            {
                CurveCharacter cc = ch.character as CurveCharacter;
                if (cc == null)
                {
                    continue;
                }
                cc.UpdateFrameMatrices();
                Matrix holding = cc.GetCurveHoldingMatrix();
                for (int ci = 0; ci < cc.curves.Count; ci++)
                {
                    Curve curve = cc.GetCurve(ci);
                    if (curve.points.Count > 1)
                    {
                        curves.Add(new object[] { curve.Clone(cc), holding });
                    }
                }
            }
            if (curves.Count > 0)
            {
                copiedCurves = curves;
            }
        }

        /// <summary>Adds each copied curve as a new spline object at the place it was copied from, as one undo step.</summary>
        private void PasteCurve()
        {
            if (UIProcessBlocked || copiedCurves.Count == 0)
            {
                return;
            }
            ArrayList splines = new ArrayList();
            foreach (object[] entry in copiedCurves)
            {
                // A fresh copy each time, so the clipboard can be pasted again.
                Curve curve = ((Curve)entry[0]).Clone(null);
                Matrix sourceHolding = (Matrix)entry[1];
                CharacterHolder ch = CharacterHolder.CreateCharacter(this, "Spline", null, curve, null, false, false, false);
                ch.character.UpdateFrameMatrices();
                CurveCharacter cc = (CurveCharacter)ch.character;
                Matrix toNew = sourceHolding * Matrix.Invert(cc.GetCurveHoldingMatrix());
                foreach (CubicPoint p in curve.points)
                {
                    p.vPos = Vector3.TransformCoordinate(p.vPos, toNew);
                    p.inTangentInternal = Vector3.TransformNormal(p.inTangentInternal, toNew);
                    p.outTangentInternal = Vector3.TransformNormal(p.outTangentInternal, toNew);
                }
                CurveCharacter.SetupCurveSegment(cc, 0);
                splines.Add(ch);
            }
            NameNewSplines(splines);
            this.OnInfoAddCharacterHolder("Paste curve", splines, null, true);
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Unbinds every selected object from every selected lattice object (the inverse of LinkLattice).</summary>
        private void UnlinkLattice()
        {
            LinkLattice(false);
        }

        /// <summary>
        /// Caps each selected closed border loop of the selected meshes with a grid of quads
        /// (Util.QuadCap), as one undo step. Two selected ring vertices are the grid corners;
        /// otherwise the corners are the first ring vertex and the one a quarter-turn on.
        /// </summary>
        private void QuadCap()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList meshes = SelectedEditableMeshes();
            undoRedoManager.CreateTemperary("Quad cap", null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                bool meshChanged = false;
                foreach (ArrayList loop in CollectAllLoopEdges(mesh, true))
                {
                    bool border = true;
                    foreach (Edge edge in loop)
                    {
                        if (BaseEdge.GetPolyA(edge) != null && BaseEdge.GetPolyB(edge) != null)
                        {
                            border = false;
                            break;
                        }
                    }
                    if (!border || loop.Count < 3)
                    {
                        continue;
                    }
                    ArrayList ring = LoopEdgesToVertices(loop, true);
                    // QuadCap takes its grid corners from the ring vertices with weight 1.
                    float[] weights = new float[ring.Count];
                    int weighted = 0;
                    for (int i = 0; i < ring.Count; i++)
                    {
                        weights[i] = ((Vertex)ring[i]).weight;
                        if (weights[i] == 1f)
                        {
                            weighted++;
                        }
                    }
                    if (weighted != 2)
                    {
                        foreach (Vertex v in ring)
                        {
                            v.weight = 0f;
                        }
                        ((Vertex)ring[0]).weight = 1f;
                        ((Vertex)ring[ring.Count / 4]).weight = 1f;
                    }
                    Util.QuadCap(mesh, ring);
                    for (int i = 0; i < ring.Count; i++)
                    {
                        ((Vertex)ring[i]).weight = weights[i];
                    }
                    meshChanged = true;
                }
                if (meshChanged)
                {
                    changed = true;
                    mesh.UpdateMesh();
                }
            }
            if (changed)
            {
                undoRedoManager.ConfirmTemperaryKey();
            }
            else
            {
                undoRedoManager.UnconfirmTemperaryKey();
            }
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
