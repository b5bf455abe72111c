/*
 * Describes one cut location on a mesh and turns it into a world position: GetPosition reads
 * whichever reference is set, finds the owning component, and maps its local position through that
 * component's frame transform.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseCutOperation
    {
        /// <summary>
        /// One picked cut location: a vertex, an edge at edgePos, or a point inside a polygon.
        /// </summary>
        public class CutPointInfo
        {
            public Vertex vertex;
            public Edge edge;
            public Polygon poly;
            public float edgePos;
            /// <summary>
            /// Position in the polygon's component space. GetPosition maps it to world space
            /// through the frame, so it must not already be in world space.
            /// </summary>
            public Vector3 polyPt;
            public float polyPtTxU;
            public float polyPtTxV;
            public int faceIndex;
            public int faceEdgeIndex;
            public bool generalFlag;

            /// <summary>
            /// World position of the cut location; null when it refers to nothing.
            /// </summary>
            public static ReferenceVector3 GetPosition(CutPointInfo info)
            {
                BaseComponent c;
                Vector3 pos;
                // The checks run in the order vertex, edge, polygon. When more than one is set,
                // the earlier one wins and the rest are ignored.
                if (info.vertex != null)
                {
                    c = info.vertex.component;
                    pos = BaseVertex.GetVertexPosition_General(info.vertex);
                }
                else if (info.edge != null)
                {
                    c = info.edge.component;
                    pos = BaseEdge.ComputePositionInVector(info.edge, info.edgePos);
                }
                else if (info.poly != null)
                {
                    c = info.poly.component;
                    pos = info.polyPt;
                }
                else
                {
                    return null;
                }
                // With no component or no frame, the local position is returned unchanged, without
                // a world transform.
                if (c != null && c.frame != null)
                {
                    pos = Vector3.TransformCoordinate(pos, c.frame.CombinedTransformationMatrix);
                }
                return new ReferenceVector3(pos);
            }
        }
    }
}
