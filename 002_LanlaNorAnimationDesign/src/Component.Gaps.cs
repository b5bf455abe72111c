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
            public int vertColor1, vertColor2, vertColor3;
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
        /// A regular grid of cells from vOrigin with cell sizes incX/incY/incZ; each cell lists the
        /// objects (and a second kind of objects) that touch it.
        /// </summary>
        public class CubicCellContainer
        {
            public class Cell
            {
                public ArrayList objects = new ArrayList();
                public ArrayList objectsSecond = new ArrayList();
            }

            public Vector3 vOrigin;
            public float incX, incY, incZ;
            public int segsX, segsY, segsZ;
            public Cell[,,] cells;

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
        }
    }
}
