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
                this.component = component;
                this.vertices = vertices;
                this.edges = edges;
                this.polys = polys;
            }

            /// <summary>Index ranges over faces, for Parallel.ForEach.</summary>
            public OrderablePartitioner<Tuple<int, int>> facesPartitioner
            {
                get { return Partitioner.Create(0, Math.Max(1, faces == null ? 0 : faces.Count)); }
            }

            /// <summary>Sizes the world position array to the component's vertex array.</summary>
            public void PopulateVertexWorldPositionArray()
            {
                if (vertexWorldPositions == null || vertexWorldPositions.Length != component.ar_Vertexs.Length)
                    vertexWorldPositions = new Vector3[component.ar_Vertexs.Length];
            }

            /// <summary>Puts the block's vertices into world space and takes their bounds.</summary>
            public void UpdateVertexWorldPosition()
            {
                PopulateVertexWorldPositionArray();
                Matrix world = component.frame.CombinedTransformationMatrix;
                minX = minY = minZ = float.MaxValue;
                maxX = maxY = maxZ = float.MinValue;
                foreach (BaseVertex v in vertices)
                {
                    Vector3 w = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, world);
                    vertexWorldPositions[v.vertexIndexInArray] = w;
                    minX = Math.Min(minX, w.X); minY = Math.Min(minY, w.Y); minZ = Math.Min(minZ, w.Z);
                    maxX = Math.Max(maxX, w.X); maxY = Math.Max(maxY, w.Y); maxZ = Math.Max(maxZ, w.Z);
                }
            }

            /// <summary>Drops the faces and cut data of an earlier boolean pass.</summary>
            public void RemoveFaceInfoData()
            {
                faces = null;
                faceEdges = null;
                faceCutPointHolders = null;
                ar_VertexFaceEdgeInfos = null;
            }

            public void AddItems(ArrayList polysToAdd)
            {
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
                foreach (BasePolygon p in polys)
                    if (p != null && Array.IndexOf(component.ar_Polys, p) >= 0)
                        kept.Add(p);
                polys = kept;
                RebuildVerticesAndEdges();
            }

            private void RebuildVerticesAndEdges()
            {
                ArrayList vs = new ArrayList(), es = new ArrayList();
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
        }
    }
}
