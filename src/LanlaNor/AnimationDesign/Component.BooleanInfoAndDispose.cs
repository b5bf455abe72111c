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

        /// <summary>
        /// The face structure of a boolean source recorded for a copy: the source's face edges
        /// (their faceA and faceB give the faces to relink by index) and, polygon by polygon, the
        /// index in faceEdges of each internal edge.
        /// </summary>
        public class BooleanInfo
        {
            public ArrayList faceEdges;
            public int[] internalFaceEdges;
        }

        /// <summary>Recorded face structure of the component this one was copied from for a boolean.</summary>
        public BooleanInfo booleanInfo;

        /// <summary>
        /// Records this component's face edges and polygon internal edges into target.booleanInfo,
        /// so the copy can rebuild the same face links.
        /// </summary>
        public void CopyBooleanArray(Component target)
        {
            BooleanInfo info = new BooleanInfo();
            info.faceEdges = this.faceEdges == null ? new ArrayList() : new ArrayList(this.faceEdges);
            Hashtable edgeIndex = new Hashtable();
            for (int i = 0; i < info.faceEdges.Count; i++)
            {
                if (info.faceEdges[i] != null && !edgeIndex.ContainsKey(info.faceEdges[i]))
                {
                    edgeIndex[info.faceEdges[i]] = i;
                }
            }
            ArrayList internals = new ArrayList();
            for (int i = 0; i < this.ar_Polys.Length && i < this.ar_PolygonFaceInfos.Length; i++)
            {
                if (this.ar_Polys[i] == null || this.ar_PolygonFaceInfos[i].internalEdges == null)
                {
                    continue;
                }
                foreach (FaceEdge fe in this.ar_PolygonFaceInfos[i].internalEdges)
                {
                    internals.Add(fe != null && edgeIndex.ContainsKey(fe) ? (int)edgeIndex[fe] : -1);
                }
            }
            info.internalFaceEdges = (int[])internals.ToArray(typeof(int));
            target.booleanInfo = info;
        }

        /// <summary>
        /// Drops the per-element face infos built for boolean operations and the recorded boolean
        /// structure; the arrays keep their lengths.
        /// </summary>
        public void ClearBooleanArrays()
        {
            ClearVertexFaceInfoFields();
            ClearEdgeFaceInfoFields();
            ClearPolygonFaceInfoFields();
            this.booleanInfo = null;
        }

        /// <summary>
        /// Frees what the component holds: boolean and face data, paint data and cell containers,
        /// and the frame's mesh container when it was built for this component.
        /// </summary>
        public void Dispose()
        {
            ClearBooleanArrays();
            this.faces = null;
            this.faceEdges = null;
            this.pixelPointContainers = null;
            this.pixelPointContainer_insidePaintCirclePixelVerts_table = null;
            ClearPolygonCubicCellContainer();
            if (this.frame != null)
            {
                MeshContainerDerived mc = this.frame.MeshContainer as MeshContainerDerived;
                if (mc != null && mc.component == this)
                {
                    mc.Dispose();
                }
            }
        }

        /// <summary>
        /// True when the vertices, in the given order, form a closed loop of the component's
        /// edges: each one shares an edge with the next, the last with the first.
        /// </summary>
        public static bool IsPolyWindingCorrect(BaseComponent component, ArrayList vertices)
        {
            if (vertices == null || vertices.Count < 3)
            {
                return false;
            }
            for (int i = 0; i < vertices.Count; i++)
            {
                BaseVertex a = (BaseVertex)vertices[i], b = (BaseVertex)vertices[(i + 1) % vertices.Count];
                if (a == null || b == null || a.component != component || BaseVertex.GetCommonEdge(a, b) == null)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
