using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Component
    {
        #region subdivision links
        // Per-element tables of a subdivided component. Parent/TopParent indices point into
        // subdivisionParentComponent / baseMeshComponent, Sub indices into the most subdivided
        // mesh; -1 means none.
        public Vertex.SubdivisionInfo[] vertexSubdivisionInfos;
        public int[] vertexSubdivisionInfosParentVertexIndex;
        public int[] vertexSubdivisionInfosTopParentVertexIndex;
        public int[] vertexSubdivisionInfosChildVertexIndex;
        public int[] vertexSubdivisionInfosSubVertexIndex;
        public bool[] vertexSubdivisionInfosTransformFlag;
        public Vector3[] vertexSubdivisionInfosPosBeforeSmooth;
        public SubdivisionInfosSmoothAdjVertexs[] vertexSubdivisionInfosSmoothAdjVertexs;
        public SubdivisionInfosSourceEdgeVertexIndices[] vertexSubdivisionInfosSourceEdgeVertexIndices;
        public SubdivisionInfosSourceVertexVAGIndices[] vertexSubdivisionInfosSourceVertexVAGIndices;
        public Edge.SubdivisionInfo[] edgeSubdivisionInfos;
        public int[] edgeSubdivisionInfosParentEdgeIndex;
        public int[] edgeSubdivisionInfosTopParentEdgeIndex;
        /// <summary>
        /// Segment number of a sub edge along its top parent edge, counted from the parent's A end.
        /// </summary>
        public int[] edgeSubdivisionInfosSegPosOnTopParentEdge;
        public Polygon.SubdivisionInfo[] polySubdivisionInfos;
        public int[] polySubdivisionInfosParentPolyIndex;
        public int[] polySubdivisionInfosTopParentPolyIndex;
        public int[][] polySubdivisionInfosSubPolyIndices;
        #endregion

        /// <summary>
        /// The screen points of a polygon's corners: four inline, the rest in extraPoints.
        /// </summary>
        public class PolygonScrPointInfo
        {
            public int numPoints;
            public System.Drawing.PointF pt1, pt2, pt3, pt4;
            public ArrayList extraPoints;

            public void Add(float x, float y)
            {
                System.Drawing.PointF pt = new System.Drawing.PointF(x, y);
                switch (numPoints)
                {
                    case 0: pt1 = pt; break;
                    case 1: pt2 = pt; break;
                    case 2: pt3 = pt; break;
                    case 3: pt4 = pt; break;
                    default:
                        if (extraPoints == null)
                        {
                            extraPoints = new ArrayList();
                        }
                        extraPoints.Add(pt);
                        break;
                }
                numPoints++;
            }
        }

        /// <summary>
        /// A neighbour taking part in smoothing a subdivided vertex, with its weight factor.
        /// </summary>
        public struct SubdivisionInfosSmoothAdjVertex
        {
            public int adjVertexIndex;
            public float adjVertexModifier;
        }

        /// <summary>
        /// The smoothing neighbours of one vertex: four inline, the rest in the extended array.
        /// </summary>
        public struct SubdivisionInfosSmoothAdjVertexs
        {
            public int numEffectedEdges;
            public SubdivisionInfosSmoothAdjVertex subdivisionInfosSmoothAdjVertex0;
            public SubdivisionInfosSmoothAdjVertex subdivisionInfosSmoothAdjVertex1;
            public SubdivisionInfosSmoothAdjVertex subdivisionInfosSmoothAdjVertex2;
            public SubdivisionInfosSmoothAdjVertex subdivisionInfosSmoothAdjVertex3;
            public SubdivisionInfosSmoothAdjVertex[] subdivisionInfosSmoothAdjVertexsExtended;
        }

        /// <summary>
        /// The parent-mesh vertices a new subdivided vertex is built from: four inline, the rest
        /// in the extended array.
        /// </summary>
        public struct SubdivisionInfosSourceEdgeVertexIndices
        {
            public int numVerts;
            public int sourceEdgeVertexIndex0;
            public int sourceEdgeVertexIndex1;
            public int sourceEdgeVertexIndex2;
            public int sourceEdgeVertexIndex3;
            public int[] sourceEdgeVertexIndicesExtended;
        }

        /// <summary>
        /// The attaching (UV) groups of the source vertices, parallel to the source indices.
        /// </summary>
        public struct SubdivisionInfosSourceVertexVAGIndices
        {
            public int numVerts;
            public int sourceVertexVAGIndex0;
            public int sourceVertexVAGIndex1;
            public int sourceVertexVAGIndex2;
            public int sourceVertexVAGIndex3;
            public int[] sourceVertexVAGIndicesExtended;
        }

        /// <summary>
        /// One triangle of the mesh for ray and texture baking: corners, corner normals, UVs and
        /// colours, and its face normal.
        /// </summary>
        public class FaceNormalInfo
        {
            public int index;
            public Vector3 vPos1, vPos2, vPos3;
            public Vector3 normal1, normal2, normal3;
            public Vector3 normal;
            public float u1, u2, u3;
            public float v1, v2, v3;
            public Vector3 vertColor1, vertColor2, vertColor3;
            public Vector3 textureTangent1, textureTangent2, textureTangent3;
            public Vector3 textureBitangent1, textureBitangent2, textureBitangent3;
        }

        /// <summary>
        /// A texel of a painted or baked texture: its pixel, its surface position, the position
        /// projected to the screen and the face it lies on.
        /// </summary>
        public class PixelPoint
        {
            public int x;
            public int y;
            public Vector3 position;
            public Vector3 projPosition;
            public int faceIndex = -1;
            public bool visible;
            public float paintWeight;
        }

        /// <summary>
        /// A regular grid of cubic cells. The boolean engine uses cells (from vOrigin, cell sizes
        /// incX/incY/incZ) listing the objects touching each cell; polygon picking uses polyCells
        /// (over the box minX..minX+widthX etc.) listing polygon indices per cell.
        /// </summary>
        public class CubicCellContainer
        {
            public class Cell
            {
                public ArrayList objects = new ArrayList();
                public ArrayList objectsSecond = new ArrayList();
            }

            public class PolyCell
            {
                public int[] polys;
                public Vector3 vCenter;
            }

            public Vector3 vOrigin;
            public float incX, incY, incZ;
            public int segsX, segsY, segsZ;
            public Cell[,,] cells;

            public float minX, minY, minZ;
            public float widthX, widthY, widthZ;
            public PolyCell[,,] polyCells;

            public CubicCellContainer(Vector3 vOrigin, float incX, float incY, float incZ, int segsX, int segsY, int segsZ)
            {
                this.vOrigin = vOrigin;
                this.incX = incX;
                this.incY = incY;
                this.incZ = incZ;
                this.segsX = segsX;
                this.segsY = segsY;
                this.segsZ = segsZ;
                cells = new Cell[segsX, segsY, segsZ];
                for (int i = 0; i < segsX; i++)
                    for (int j = 0; j < segsY; j++)
                        for (int k = 0; k < segsZ; k++)
                            cells[i, j, k] = new Cell();
            }

            /// <summary>
            /// True when no cell holds anything.
            /// </summary>
            public bool isEmpty
            {
                get
                {
                    if (polyCells != null)
                    {
                        foreach (PolyCell pc in polyCells)
                        {
                            if (pc != null && pc.polys != null && pc.polys.Length > 0)
                                return false;
                        }
                    }
                    if (cells != null)
                    {
                        foreach (Cell c in cells)
                        {
                            if (c != null && (c.objects.Count > 0 || c.objectsSecond.Count > 0))
                                return false;
                        }
                    }
                    return true;
                }
            }

            /// <summary>
            /// Slab test of the ray against an axis-aligned box; gives the entry distance.
            /// </summary>
            static bool RayHitsBox(Vector3 start, Vector3 dir, Vector3 min, Vector3 max, out float tEnter)
            {
                float t0 = float.MinValue, t1 = float.MaxValue;
                float[] s = { start.X, start.Y, start.Z }, d = { dir.X, dir.Y, dir.Z };
                float[] lo = { min.X, min.Y, min.Z }, hi = { max.X, max.Y, max.Z };
                for (int a = 0; a < 3; a++)
                {
                    if (Math.Abs(d[a]) < 1e-12f)
                    {
                        if (s[a] < lo[a] || s[a] > hi[a])
                        {
                            tEnter = 0f;
                            return false;
                        }
                    }
                    else
                    {
                        float ta = (lo[a] - s[a]) / d[a], tb = (hi[a] - s[a]) / d[a];
                        t0 = Math.Max(t0, Math.Min(ta, tb));
                        t1 = Math.Min(t1, Math.Max(ta, tb));
                    }
                }
                tEnter = t0;
                return t0 <= t1;
            }

            /// <summary>
            /// The polygon index arrays (int[]) of every polygon cell the line through rayStart
            /// along rayDir passes, nearest cell first.
            /// </summary>
            public ArrayList RetrieveObjects(Vector3 rayStart, Vector3 rayDir)
            {
                ArrayList result = new ArrayList();
                if (polyCells == null)
                {
                    return result;
                }
                int numX = polyCells.GetLength(0), numY = polyCells.GetLength(1), numZ = polyCells.GetLength(2);
                Vector3 min = new Vector3(minX, minY, minZ);
                Vector3 size = new Vector3(widthX / numX, widthY / numY, widthZ / numZ);
                float tBox;
                if (!RayHitsBox(rayStart, rayDir, min, min + new Vector3(widthX, widthY, widthZ), out tBox))
                {
                    return result;
                }
                ArrayList keys = new ArrayList();
                for (int i = 0; i < numX; i++)
                    for (int j = 0; j < numY; j++)
                        for (int k = 0; k < numZ; k++)
                        {
                            PolyCell pc = polyCells[i, j, k];
                            if (pc == null || pc.polys == null || pc.polys.Length == 0)
                                continue;
                            Vector3 cMin = min + new Vector3(i * size.X, j * size.Y, k * size.Z);
                            float t;
                            if (RayHitsBox(rayStart, rayDir, cMin, cMin + size, out t))
                            {
                                keys.Add(t);
                                result.Add(pc.polys);
                            }
                        }
                object[] k2 = keys.ToArray(), items = result.ToArray();
                Array.Sort(k2, items);
                return new ArrayList(items);
            }

            /// <summary>
            /// Same lookup as RetrieveObjects; the flag tells it runs inside a parallel pass, which
            /// this read-only lookup allows as it is.
            /// </summary>
            public ArrayList RetrieveObjects_New(Vector3 rayStart, Vector3 rayDir, bool inMultiThreading)
            {
                return RetrieveObjects(rayStart, rayDir);
            }
        }
    }
}
