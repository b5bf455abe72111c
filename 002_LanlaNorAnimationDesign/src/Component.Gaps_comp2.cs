namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using SlimDX;

    public partial class Component : BaseComponent
    {
        /// <summary>
        /// Unselects every vertex, edge and polygon. updateMesh rebuilds the mesh afterwards;
        /// flagSelectionChanged marks the sub-object selection as changed, otherwise only the
        /// selected-vertices state is refreshed.
        /// </summary>
        public void ClearItemSelection(bool updateMesh, bool flagSelectionChanged)
        {
            if (flagSelectionChanged)
            {
                this.ClearItemSelection();
            }
            else
            {
                foreach (BaseVertex v in this.ar_Vertexs) if (v != null) SetVertexSelected(v, false);
                foreach (BaseEdge e in this.ar_Edges) if (e != null) e.selected = false;
                foreach (BasePolygon p in this.ar_Polys) if (p != null) p.selected = false;
                this.hasSelectedVertices = false;
            }
            if (updateMesh)
            {
                UpdateMesh();
            }
        }

        /// <summary>
        /// Projects only the given vertices into each present target; a null list projects all.
        /// </summary>
        public void UpdateVertexScreenPositionInfo(ArrayList vertices)
        {
            if (vertices == null)
            {
                UpdateVertexScreenPositionInfo();
                return;
            }
            AbstractGraphicWindow gw = OwnGraphicWindow;
            if (gw == null) return;
            FitVertexArrays();
            Matrix world = this.frame != null ? this.frame.CombinedTransformationMatrix : Matrix.Identity;
            int numTargets = Math.Min(4, gw.presentTargets.Count);
            for (int t = 0; t < numTargets; t++)
            {
                AbstractGraphicWindow.PresentTarget target = gw.presentTargets[t] as AbstractGraphicWindow.PresentTarget;
                if (target == null || target.cursorClerk == null) continue;
                float[] x = t == 0 ? ar_VertexScrPresentInfosScrX0 : t == 1 ? ar_VertexScrPresentInfosScrX1 : t == 2 ? ar_VertexScrPresentInfosScrX2 : ar_VertexScrPresentInfosScrX3;
                float[] y = t == 0 ? ar_VertexScrPresentInfosScrY0 : t == 1 ? ar_VertexScrPresentInfosScrY1 : t == 2 ? ar_VertexScrPresentInfosScrY2 : ar_VertexScrPresentInfosScrY3;
                float[] z = t == 0 ? ar_VertexScrPresentInfosScrZ0 : t == 1 ? ar_VertexScrPresentInfosScrZ1 : t == 2 ? ar_VertexScrPresentInfosScrZ2 : ar_VertexScrPresentInfosScrZ3;
                foreach (BaseVertex v in vertices)
                {
                    if (v == null || v.component != this) continue;
                    int i = v.vertexIndexInArray;
                    Vector3 s = target.cursorClerk.GetScreenPtWithZFromWorldSpacePt(Vector3.TransformCoordinate(this.ar_VertexGeometryInfos[i].vPos_XXX, world));
                    x[i] = s.X; y[i] = s.Y; z[i] = s.Z;
                }
            }
        }

        /// <summary>
        /// Adds the edges under (x, y) to objects with the default mouse allowance; allowSubdEdges
        /// lets edges hidden by subdivision through.
        /// </summary>
        public void SelectEdgeAtPoint(float x, float y, ArrayList objects, bool ignoreCulling, bool allowSubdEdges)
        {
            this.SelectEdgeAtPoint(x, y, objects, ignoreCulling, allowSubdEdges, false, ModelDesigner.mouseSelectionAllowance);
        }
    }
}
