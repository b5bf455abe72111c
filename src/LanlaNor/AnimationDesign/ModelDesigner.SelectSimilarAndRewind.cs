using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// More selection rules (similar, symmetrized, overlapping, retopo-rewindable) and polygon rewinding.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>Adds the symmetry partners of the selected vertices, edges or polygons to the selection.</summary>
        private void SymmetrizeSubobjectSelection()
        {
            SelectSubobjectsWhere(
                v => IsHardSelected(v) || IsHardSelected((Vertex)BaseVertex.GetSymmetricalVertex(v)),
                delegate (Edge e)
                {
                    BaseEdge s = BaseEdge.GetSymmetricalEdge(e);
                    return e.selected || (s != null && s.selected);
                },
                delegate (Polygon p)
                {
                    BasePolygon s = BasePolygon.GetSymmetricalPolygon(p);
                    return p.selected || (s != null && s.selected);
                },
                "Symmetrize Selection");
        }

        /// <summary>True when a and b differ by no more than SelectSimilarThreshold (as a share of the larger).</summary>
        private static bool IsSimilarMeasure(float a, float b)
        {
            float max = Math.Max(Math.Abs(a), Math.Abs(b));
            if (max < 1e-12f) return true;
            return Math.Abs(a - b) / max <= SelectSimilarThreshold;
        }

        private static float EdgeLength(Edge e)
        {
            return (BaseVertex.ComputeWorldPosition(e.GetVertA()) - BaseVertex.ComputeWorldPosition(e.GetVertB())).Length();
        }

        /// <summary>
        /// Selects the elements like the selected ones: vertices with as many edges, edges of
        /// similar length, polygons with as many sides and similar area; similar means within
        /// SelectSimilarThreshold.
        /// </summary>
        private void SelectSimilar()
        {
            ArrayList valences = new ArrayList(), lengths = new ArrayList(), shapes = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                foreach (Vertex v in mesh.ar_Vertexs) if (v != null && IsHardSelected(v)) valences.Add(v.GetEdgeArray().Length);
                foreach (Edge e in mesh.ar_Edges) if (e != null && e.selected) lengths.Add(EdgeLength(e));
                foreach (Polygon p in mesh.ar_Polys) if (p != null && p.selected) shapes.Add(new Vector2(p.GetVertexArray().Length, BasePolygon.GetPolygonNormalBaseOnArea(p).Length()));
            }
            SelectSubobjectsWhere(
                v => valences.Contains(v.GetEdgeArray().Length),
                delegate (Edge e)
                {
                    float len = EdgeLength(e);
                    foreach (float l in lengths) if (IsSimilarMeasure(len, l)) return true;
                    return false;
                },
                delegate (Polygon p)
                {
                    int sides = p.GetVertexArray().Length;
                    float area = BasePolygon.GetPolygonNormalBaseOnArea(p).Length();
                    foreach (Vector2 s in shapes) if ((int)s.X == sides && IsSimilarMeasure(area, s.Y)) return true;
                    return false;
                },
                "Select Similar");
        }

        /// <summary>Selects the retopology polygons whose start vertex would fit the reference surface better elsewhere.</summary>
        private void SelectPolysRetopoRewindable()
        {
            SelectPolygonsWhere(p => Util.RewindRetopoPolygon(p, true, false, true), "Select Retopo Rewindable Polygons");
        }

        /// <summary>
        /// Moves the start vertex of each selected polygon with four or more sides one place on,
        /// which changes how it is split into triangles; the symmetry partner follows.
        /// </summary>
        private void RewindPolygons()
        {
            EditSelectedPolygons("Rewind polygons", false, delegate (Component mesh, ArrayList polys)
            {
                bool changed = false;
                foreach (Polygon p in polys)
                {
                    BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                    BaseEdge[] edges = BasePolygon.GetEdgeArray(p);
                    if (verts.Length < 4) continue;
                    ArrayList newVerts = new ArrayList(), newEdges = new ArrayList();
                    for (int i = 0; i < verts.Length; i++)
                    {
                        newVerts.Add(verts[(i + 1) % verts.Length]);
                        newEdges.Add(edges[(i + 1) % edges.Length]);
                    }
                    BasePolygon.AssignVertexs(p, newVerts);
                    BasePolygon.AssignEdges(p, newEdges);
                    if (IsSymmetryFlagOn && mesh.symmetryAxis > -1)
                    {
                        BasePolygon pSymm = BasePolygon.GetSymmetricalPolygon(p);
                        if (pSymm != null && !polys.Contains(pSymm)) Util.RewindPolygonOnResymmetry(p, pSymm);
                    }
                    changed = true;
                }
                return changed;
            });
        }

        /// <summary>
        /// Selects the polygons that lie on another polygon of the same mesh: as many corners,
        /// each within 1% of the shortest edge of a corner of the other.
        /// </summary>
        private void SelectPolysWithOverlapFaces()
        {
            Hashtable overlapping = new Hashtable();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList polys = new ArrayList();
                foreach (Polygon p in mesh.ar_Polys) if (p != null && !p.hidden) polys.Add(p);
                if (polys.Count < 2) continue;
                float tolerance = 0.01f * Util.GetShortestNoneZeroEdgeSize(polys);
                // Sorted by the x of their centres, so only near neighbours in x are compared.
                Vector3[] centers = new Vector3[polys.Count];
                for (int i = 0; i < polys.Count; i++)
                {
                    BaseVertex[] verts = ((Polygon)polys[i]).GetVertexArray();
                    foreach (BaseVertex v in verts) centers[i] += mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                    centers[i] *= 1f / verts.Length;
                }
                int[] order = new int[polys.Count];
                for (int i = 0; i < order.Length; i++) order[i] = i;
                Array.Sort(order, (a, b) => centers[a].X.CompareTo(centers[b].X));
                for (int i = 0; i < order.Length; i++)
                {
                    for (int j = i + 1; j < order.Length && centers[order[j]].X - centers[order[i]].X <= tolerance; j++)
                    {
                        Polygon pa = (Polygon)polys[order[i]], pb = (Polygon)polys[order[j]];
                        if ((centers[order[i]] - centers[order[j]]).Length() <= tolerance && CornersCoincide(mesh, pa, pb, tolerance))
                        {
                            overlapping[pa] = true;
                            overlapping[pb] = true;
                        }
                    }
                }
            }
            SelectPolygonsWhere(p => overlapping.ContainsKey(p), "Select Polygons With Overlap Faces");
        }

        private static bool CornersCoincide(Component mesh, Polygon pa, Polygon pb, float tolerance)
        {
            BaseVertex[] va = pa.GetVertexArray(), vb = pb.GetVertexArray();
            if (va.Length != vb.Length) return false;
            foreach (BaseVertex a in va)
            {
                Vector3 pos = mesh.ar_VertexGeometryInfos[a.vertexIndexInArray].vPos_XXX;
                bool found = false;
                foreach (BaseVertex b in vb)
                {
                    if ((mesh.ar_VertexGeometryInfos[b.vertexIndexInArray].vPos_XXX - pos).Length() <= tolerance)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found) return false;
            }
            return true;
        }
    }
}
