using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Boolean between the two selected objects (the first selected is the host), or the one
        /// selected object and the object under the cursor, in the mode set on the boolean panel.
        /// </summary>
        public void BooleanGeneral()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            BooleanCtrl c = mainForm.componentModControl.booleanCtrl;
            this.booleanOp.DoBoolean(c.cbxCopyB.Checked, c.cbxHideB.Checked, c.rdbAdd.Checked, c.rdbUnion.Checked, c.rdbIntersect.Checked,
                c.rdbSubtractAB.Checked, c.rdbSubtractBA.Checked, c.rdbChop.Checked, c.rdbCut.Checked, c.rdbRefine.Checked, c.rdbSplit.Checked,
                c.rdbRemoveInside.Checked, c.rdbRemoveOutside.Checked, c.cbxAdaptAMaterial.Checked, false);
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Makes a spline from each run of selected edges of the selected meshes with the run's
        /// vertices attached to it, so editing the spline moves them (as the draw tool's transform spline).
        /// </summary>
        public void CreateTransformSplinesFromEdges()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList splines = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                foreach (ArrayList run in CollectAllLoopEdges(mesh, false))
                {
                    bool closed;
                    RunWorldPoints(run, out closed);
                    ArrayList verts = LoopEdgesToVertices(run, closed);
                    if (verts.Count < 2)
                    {
                        continue;
                    }
                    Curve curve = new Curve();
                    CharacterHolder ch = CharacterHolder.CreateCharacter(this, "Spline", null, curve, null, false, false, false);
                    CurveCharacter cc = (CurveCharacter)ch.character;
                    // The spline lies in the mesh's space, so its points are the vertices' own positions.
                    cc.baseMatrix = mesh.frame.CombinedTransformationMatrix;
                    cc.UpdateFrameMatrices();
                    foreach (Vertex v in verts)
                    {
                        curve.points.Add(new CubicPoint(mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX));
                    }
                    curve.isEnclosed = closed && verts.Count > 2;
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                    CurveCharacter.SetupCurveSegment(cc, 0);
                    cc.attachedCharacterHolder = mesh.characterHolder;
                    cc.attachedComponent = mesh;
                    cc.attachedVertices = (BaseVertex[])verts.ToArray(typeof(BaseVertex));
                    cc.attachedVertexPositionsInCurve = new float[verts.Count];
                    for (int j = 0; j < verts.Count; j++)
                    {
                        cc.attachedVertexPositionsInCurve[j] = Curve.GetPointInCurvePosition(curve, j);
                    }
                    splines.Add(ch);
                }
            }
            if (splines.Count > 0)
            {
                NameNewSplines(splines);
                this.OnInfoAddCharacterHolder("Create transform splines from edges", splines, null, true);
            }
        }

        /// <summary>
        /// Faces the closed curves of the selected splines as one flat mesh in their plane; curves
        /// inside others become holes (the text tool's outline builder sorts out the nesting).
        /// </summary>
        public void CreateMeshFromNestingSplines()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList outlines = new ArrayList();
            Vector3 center = Vector3.Zero;
            int count = 0;
            foreach (CharacterHolder ch in AllSelectedEditableSplineCharacters)
            {
                foreach (Curve curve in ((CurveCharacter)ch.character).curves)
                {
                    if (!curve.isEnclosed)
                    {
                        continue;
                    }
                    ArrayList pts = curve.RetrieveCurvePts();
                    // A closed curve's last segment ends on its first point.
                    if (pts.Count > 1 && Curve.IsDxfPointOverlap((Vector3)pts[0], (Vector3)pts[pts.Count - 1]))
                    {
                        pts.RemoveAt(pts.Count - 1);
                    }
                    if (pts.Count > 2)
                    {
                        outlines.Add(pts);
                        foreach (Vector3 p in pts)
                        {
                            center += p;
                        }
                        count += pts.Count;
                    }
                }
            }
            if (outlines.Count == 0)
            {
                return;
            }
            // The outlines are laid into the XZ plane of a frame whose Y axis is the curves' normal.
            Matrix matWorld = My3DUtil.BuildMatrixFromYAxis(BasePolygon.GetAverageNormalOfPoints((ArrayList)outlines[0])) * Matrix.Translation(center * (1f / count));
            Matrix toPlane = Matrix.Invert(matWorld);
            foreach (ArrayList pts in outlines)
            {
                for (int i = 0; i < pts.Count; i++)
                {
                    pts[i] = Vector3.TransformCoordinate((Vector3)pts[i], toPlane);
                }
            }
            Hashtable tb_Vertex_VertexPtIndexInfo;
            createTextOp.CreateObjectFromPts(null, outlines, matWorld, new ArrayList(), false, out tb_Vertex_VertexPtIndexInfo);
            graphicWindow.UpdateAllViews();
        }
    }
}
