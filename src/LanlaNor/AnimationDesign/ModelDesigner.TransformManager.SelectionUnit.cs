using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class TransformManager
        {
            /// <summary>
            /// The part of a transform that falls on one component: the vertices moved
            /// (vertices, the isolated ones in verticesIso, and with symmetry on both sides in
            /// verticesSymmetry and the A side in verticesSymmetryA), the slide record per vertex,
            /// the edge constraints per vertex, and the UV snapshot used to keep UVs in place while
            /// the vertices move.
            /// </summary>
            public class SelectionUnit
            {
                public Component component;
                public ArrayList vertices = new ArrayList();
                public ArrayList verticesIso = new ArrayList();
                public ArrayList verticesSymmetry = new ArrayList();
                public ArrayList verticesSymmetryA = new ArrayList();

                /// <summary>
                /// TransformSlideInfo per vertex, in the order of the vertices moved.
                /// </summary>
                public ArrayList arVertexTransformSlideInfo;

                /// <summary>
                /// One slot per vertex moved; a slot stays null until the vertex's edge is chosen.
                /// </summary>
                public EdgeConstraintInfo[] edgeConstraintInfos;

                public VertexAttachingGroupPolyIndexInfo[] vertexAttachingGroupPolyIndexInfos;
                public PolygonVertexPostionUVInfo[] polygonVertexPostionUVInfos;

                /// <summary>
                /// Starts the edge constraints afresh: numVertices empty slots.
                /// </summary>
                public void BuildEdgeConstraintInfo(int numVertices)
                {
                    this.edgeConstraintInfos = new EdgeConstraintInfo[numVertices];
                }

                /// <summary>
                /// Takes the UV snapshot of the base mesh, the one the UV update after a move
                /// works on.
                /// </summary>
                public void RecordVertexPostionUVInfoRecord()
                {
                    BaseComponent.RecordVertexPostionUVInfoRecord(this.component.baseMeshComponent, out this.vertexAttachingGroupPolyIndexInfos, out this.polygonVertexPostionUVInfos);
                }

                /// <summary>
                /// A vertex held to an edge while it moves: the position it was last placed at
                /// (vPos), and the line it slides on (edgePt, edgeDir). It is valid when an edge
                /// was found, that is when edgeDir is not zero.
                /// </summary>
                public class EdgeConstraintInfo
                {
                    public Vector3 vPos;
                    public Vector3 edgePt;
                    public Vector3 edgeDir;

                    public EdgeConstraintInfo(Vector3 vPos, Vector3 edgePt, Vector3 edgeDir)
                    {
                        this.vPos = vPos;
                        this.edgePt = edgePt;
                        this.edgeDir = edgeDir;
                    }

                    public bool isValid
                    {
                        get { return this.edgeDir != Vector3.Zero; }
                    }
                }
            }
        }
    }
}
