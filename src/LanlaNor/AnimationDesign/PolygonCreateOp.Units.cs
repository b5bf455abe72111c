using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class PolygonCreateOp
    {
        /// <summary>
        /// One edge being extruded: the edge it started from, the edge now moving, the source edge,
        /// and the normal and direction it moves along.
        /// </summary>
        public class EdgeExtrusionUnit
        {
            public PolygonCreateOp operation;
            public Edge initialEdge;
            public Edge extrusionEdge;
            public Edge sourceEdge;
            public Vector3 normal;
            public Vector3 direction;

            public EdgeExtrusionUnit(PolygonCreateOp operation, Edge initialEdge, Edge extrusionEdge, Edge sourceEdge, Vector3 normal, Vector3 direction)
            {
                this.operation = operation;
                this.initialEdge = initialEdge;
                this.extrusionEdge = extrusionEdge;
                this.sourceEdge = sourceEdge;
                this.normal = normal;
                this.direction = direction;
            }
        }

        /// <summary>
        /// A vertex at an end of the extruded edges, with its start position.
        /// </summary>
        public class VertexExtrusionUnit
        {
            public PolygonCreateOp operation;
            public Vertex vertex;
            public Vector3 vPosIni;

            public VertexExtrusionUnit(PolygonCreateOp operation, Vertex vertex)
            {
                this.operation = operation;
                this.vertex = vertex;
                this.vPosIni = BaseVertex.GetVertexPosition_General(vertex);
            }
        }

        /// <summary>
        /// A cross edge of a bridge between an old and a new border edge, with the cross edges (and
        /// their units) next to it on either side.
        /// </summary>
        public partial class BridgeEdgeUnit
        {
            public Edge edge;
            public Edge edgeOld;
            public Edge edgeNew;
            public Edge adjEdgeA;
            public Edge adjEdgeB;
            public BridgeEdgeUnit adjBridgeEdgeUnitA;
            public BridgeEdgeUnit adjBridgeEdgeUnitB;
            public ArrayList divisionVertices;

            public BridgeEdgeUnit(Edge edge, Edge edgeOld, Edge edgeNew)
            {
                this.edge = edge;
                this.edgeOld = edgeOld;
                this.edgeNew = edgeNew;
            }

            /// <summary>
            /// Records a neighbouring cross edge, first on side A, then on side B.
            /// </summary>
            public void SetAdjacentEdge(Edge adjEdge)
            {
                if (adjEdge == null || adjEdge == this.edge || adjEdge == adjEdgeA || adjEdge == adjEdgeB)
                {
                    return;
                }
                if (adjEdgeA == null)
                {
                    adjEdgeA = adjEdge;
                }
                else if (adjEdgeB == null)
                {
                    adjEdgeB = adjEdge;
                }
            }
        }
    }
}
