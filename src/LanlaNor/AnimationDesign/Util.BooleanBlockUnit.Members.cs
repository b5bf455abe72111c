/*
 * Keeps a boolean block's derived data in step with its component: world-space vertex positions
 * and their bounds, the polygon, vertex and edge lists, and a uniform grid over its faces.
 * UpdateVertexWorldPosition sets the bounds that Intersect later compares. AddItems, RemoveItems
 * and RefreshItems all end by rebuilding the vertex and edge lists from the polygons.
 * CreateObjectCubicCellContainer indexes faces and face edges by cell, and HasOverlapFaces reads
 * the face indices back from objectsSecond.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        private partial class BooleanBlockUnit
        {
            /// <summary>World-space bounds of the block's vertices, set by UpdateVertexWorldPosition.</summary>
            public float minX, minY, minZ, maxX, maxY, maxZ;

            public BooleanBlockUnit(Component component, ArrayList vertices, ArrayList edges, ArrayList polys)
            {
                // The lists are kept as given, not copied, so until a rebuild the block and the
                // caller share them.
                this.component = component;
                this.vertices = vertices;
                this.edges = edges;
                this.polys = polys;
            }

            /// <summary>Index ranges over faces, for Parallel.ForEach.</summary>
            public OrderablePartitioner<Tuple<int, int>> facesPartitioner
            {
                // The upper bound is at least 1, so the partitioner always yields a range, [0, 1)
                // even when faces is null or empty; 10 faces give [0, 10).
                get { return Partitioner.Create(0, Math.Max(1, faces == null ? 0 : faces.Count)); }
            }

            /// <summary>Sizes the world position array to the component's vertex array.</summary>
            public void PopulateVertexWorldPositionArray()
            {
                // The array is reallocated only when the lengths differ; otherwise it is reused,
                // and entries for vertices outside this block keep whatever they held.
                if (vertexWorldPositions == null || vertexWorldPositions.Length != component.ar_Vertexs.Length)
                    vertexWorldPositions = new Vector3[component.ar_Vertexs.Length];
            }

            /// <summary>Puts the block's vertices into world space and takes their bounds.</summary>
            public void UpdateVertexWorldPosition()
            {
                PopulateVertexWorldPositionArray();
                Matrix world = component.frame.CombinedTransformationMatrix;
                // Bounds start inverted so the first kept vertex sets them; if no vertex passes
                // the check below, they keep these start values.
                minX = minY = minZ = float.MaxValue;
                maxX = maxY = maxZ = float.MinValue;
                foreach (BaseVertex v in vertices)
                {
                    // vertices the operation removed or moved to the other component are gone
                    if (v.component != component || v.vertexIndexInArray >= component.ar_Vertexs.Length || component.ar_Vertexs[v.vertexIndexInArray] != v) continue;
                    // The world position is stored at the vertex's own array index, the same slot
                    // it has in ar_Vertexs and ar_VertexGeometryInfos.
                    Vector3 w = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, world);
                    vertexWorldPositions[v.vertexIndexInArray] = w;
                    minX = Math.Min(minX, w.X); minY = Math.Min(minY, w.Y); minZ = Math.Min(minZ, w.Z);
                    maxX = Math.Max(maxX, w.X); maxY = Math.Max(maxY, w.Y); maxZ = Math.Max(maxZ, w.Z);
                }
            }

            /// <summary>Drops the faces and cut data of an earlier boolean pass.</summary>
            public void RemoveFaceInfoData()
            {
                // Afterwards faces is null, and CreateObjectCubicCellContainer would build an
                // empty grid until the faces are built again.
                faces = null;
                faceEdges = null;
                faceCutPointHolders = null;
                ar_VertexFaceEdgeInfos = null;
            }

            public void AddItems(ArrayList polysToAdd)
            {
                // Polygons already listed are skipped, so adding the same list twice leaves polys
                // unchanged.
                foreach (object p in polysToAdd)
                    if (!polys.Contains(p))
                        polys.Add(p);
                RebuildVerticesAndEdges();
            }

            public void RemoveItems(ArrayList polysToRemove)
            {
                foreach (object p in polysToRemove)
                    polys.Remove(p);
                RebuildVerticesAndEdges();
            }

            /// <summary>After the component's arrays changed, keeps only polygons still in it and lists their vertices and edges again.</summary>
            public void RefreshItems()
            {
                ArrayList kept = new ArrayList();
                // Null entries and polygons no longer found in the component's ar_Polys are
                // dropped.
                foreach (BasePolygon p in polys)
                    if (p != null && Array.IndexOf(component.ar_Polys, p) >= 0)
                        kept.Add(p);
                // polys becomes a new list here, so it is no longer the one passed to the
                // constructor.
                polys = kept;
                RebuildVerticesAndEdges();
            }

            private void RebuildVerticesAndEdges()
            {
                ArrayList vs = new ArrayList(), es = new ArrayList();
                // One table serves vertices and edges alike; each is listed once, in order of
                // first appearance.
                Hashtable seen = new Hashtable();
                foreach (BasePolygon p in polys)
                {
                    foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                        if (!seen.ContainsKey(v)) { seen[v] = true; vs.Add(v); }
                    foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                        if (!seen.ContainsKey(e)) { seen[e] = true; es.Add(e); }
                }
                vertices = vs;
                edges = es;
            }
            /// <summary>Splits the block's polygons into triangle faces and face edges.</summary>
            public void BuildFaces()
            {
                BuildFaces_OwnMethod();
            }

            /// <summary>
            /// Lays a grid over the block's faces. Each cell lists the indices of the faces whose
            /// boxes reach into it (objectsSecond) and, unless facesOnly, of the face edges whose
            /// bounding spheres do (objects).
            /// </summary>
            public void CreateObjectCubicCellContainer(bool facesOnly)
            {
                Vector3 min = new Vector3(float.MaxValue), max = new Vector3(float.MinValue);
                int count = faces == null ? 0 : faces.Count;
                for (int i = 0; i < count; i++)
                {
                    Face f = (Face)faces[i];
                    Grow(ref min, ref max, f.bxPos);
                    Grow(ref min, ref max, f.bxPos + new Vector3(f.bxWx, f.bxWy, f.bxWz));
                }
                // With no faces the grid is a single unit cell at the origin and holds nothing.
                if (count == 0)
                {
                    cubicCellContainer = new Component.CubicCellContainer(Vector3.Zero, 1f, 1f, 1f, 1, 1, 1);
                    return;
                }
                // Cells per axis are the cube root of the face count, rounded up and kept within 1
                // to 64: 1000 faces give 10, and 300000 give 67, which is cut to 64.
                int segs = Math.Max(1, Math.Min(64, (int)Math.Ceiling(Math.Pow(count, 1.0 / 3.0))));
                Vector3 size = max - min;
                Component.CubicCellContainer ccc = new Component.CubicCellContainer(min,
                    Math.Max(size.X / segs, 1e-6f), Math.Max(size.Y / segs, 1e-6f), Math.Max(size.Z / segs, 1e-6f), segs, segs, segs);
                for (int i = 0; i < count; i++)
                {
                    Face f = (Face)faces[i];
                    // Faces go into objectsSecond, where HasOverlapFaces reads them, and face
                    // edges into objects; both store list indices.
                    AddToCells(ccc, f.bxPos, f.bxPos + new Vector3(f.bxWx, f.bxWy, f.bxWz), i, true);
                }
                if (!facesOnly && faceEdges != null)
                {
                    for (int i = 0; i < faceEdges.Count; i++)
                    {
                        FaceEdge fe = (FaceEdge)faceEdges[i];
                        // An edge's bounding sphere is registered by its enclosing cube, the
                        // centre plus and minus radius on each axis.
                        Vector3 r = new Vector3(fe.radius);
                        AddToCells(ccc, fe.center - r, fe.center + r, i, false);
                    }
                }
                cubicCellContainer = ccc;
            }

            private static void Grow(ref Vector3 min, ref Vector3 max, Vector3 p)
            {
                min = new Vector3(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
                max = new Vector3(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
            }

            private static int CellIndex(float v, float origin, float inc, int segs)
            {
                // Coordinates at or below the origin, and NaN, fall into cell 0, and those past
                // the far end clamp to segs - 1. With origin 0, a cell size of 2 and 4 cells, 5
                // gives cell 2 and 100 gives cell 3.
                float t = (v - origin) / inc;
                if (float.IsNaN(t) || t <= 0f)
                    return 0;
                return Math.Min(segs - 1, (int)t);
            }

            private static void AddToCells(Component.CubicCellContainer ccc, Vector3 lo, Vector3 hi, int index, bool second)
            {
                // Both ends of each range are inclusive, so a box that crosses a cell border is
                // listed in every cell it touches.
                int i0 = CellIndex(lo.X, ccc.vOrigin.X, ccc.incX, ccc.segsX), i1 = CellIndex(hi.X, ccc.vOrigin.X, ccc.incX, ccc.segsX);
                int j0 = CellIndex(lo.Y, ccc.vOrigin.Y, ccc.incY, ccc.segsY), j1 = CellIndex(hi.Y, ccc.vOrigin.Y, ccc.incY, ccc.segsY);
                int k0 = CellIndex(lo.Z, ccc.vOrigin.Z, ccc.incZ, ccc.segsZ), k1 = CellIndex(hi.Z, ccc.vOrigin.Z, ccc.incZ, ccc.segsZ);
                for (int i = i0; i <= i1; i++)
                    for (int j = j0; j <= j1; j++)
                        for (int k = k0; k <= k1; k++)
                            (second ? ccc.cells[i, j, k].objectsSecond : ccc.cells[i, j, k].objects).Add(index);
            }
        }
    }
}
