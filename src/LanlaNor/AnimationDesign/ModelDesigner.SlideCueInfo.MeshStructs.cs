/*
 * Plain data holders for the model designer's tools: edge-loop slide state, transform slide
 * offsets, scale cues, crease copies, and per-point, per-face and per-edge records for an imported
 * mesh. The mesh records are structs that keep their first few indices in fixed fields and put any
 * extra ones in an ArrayList that is created on first need. Add methods fill the next slot and
 * raise the count. Get methods rebuild a plain array in insertion order. Because the add and get
 * methods take the struct by ref, they change whatever storage the caller passes, such as an array
 * element; passing a local copy leaves the stored record unchanged.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        /// <summary>
        /// A pending edge-loop slide: the screen line it runs along and, per vertex, the curve the
        /// vertex slides on between its two neighbours.
        /// </summary>
        public partial class LoopSlideInfo
        {
            public class LoopSlideVertexInfo
            {
                public Vertex vertex;
                public Curve slideCurve;
                public Vertex vertOut;
                public Vertex vertOppst;

                /// <summary>
                /// Stores the four references exactly as passed, with no checks, so any of them may
                /// be null.
                /// </summary>
                public LoopSlideVertexInfo(Vertex vertex, Curve slideCurve, Vertex vertOut, Vertex vertOppst)
                {
                    this.vertex = vertex;
                    this.slideCurve = slideCurve;
                    this.vertOut = vertOut;
                    this.vertOppst = vertOppst;
                }
            }

            public ModelDesigner modelDesigner;
            public Vector2 startPoint;
            public Vector2 endPoint;
            public Vector2 initialPoint;
            /// <summary>
            /// Only the reference is stored, so the caller and this object share one list, and
            /// later changes to it show up here.
            /// </summary>
            public ArrayList vertexSlideInfos;
            public Component component;
            public ArrayList verts;
            /// <summary>
            /// The constructor does not set this field, so it stays null until a caller assigns a
            /// list.
            /// </summary>
            public ArrayList edgesInLoop;
            /// <summary>
            /// Also untouched by the constructor, so it starts false.
            /// </summary>
            public bool vertexSmoothGroupInfoRecorded;

            public LoopSlideInfo(ModelDesigner modelDesigner, Vector2 startPoint, Vector2 endPoint, Vector2 initialPoint, ArrayList vertexSlideInfos, Component component, ArrayList verts)
            {
                this.modelDesigner = modelDesigner;
                this.startPoint = startPoint;
                this.endPoint = endPoint;
                this.initialPoint = initialPoint;
                this.vertexSlideInfos = vertexSlideInfos;
                this.component = component;
                this.verts = verts;
            }
        }

        /// <summary>
        /// Start position and offset of a vertex being slid by the transform tools.
        /// </summary>
        public class TransformSlideInfo
        {
            /// <summary>
            /// There is no constructor, so a new instance has zero vectors and isValid false until
            /// a caller fills it in.
            /// </summary>
            public Vector3 vPosIni;
            public Vector3 vOffset;
            public bool isValid;
        }

        /// <summary>
        /// The accumulated scale of a vertex scaling step still shown as a cue.
        /// </summary>
        public class ScaleVertexCueInfo
        {
            public Vector3 vScale;
            public CharacterHolder characterHolder;
            public ArrayList selectionUnits;

            /// <summary>
            /// selectionUnits is kept by reference and not copied, so the cue sees later edits to
            /// that list.
            /// </summary>
            public ScaleVertexCueInfo(Vector3 vScale, CharacterHolder characterHolder, ArrayList selectionUnits)
            {
                this.vScale = vScale;
                this.characterHolder = characterHolder;
                this.selectionUnits = selectionUnits;
            }
        }

        /// <summary>
        /// A saved copy of an edge's subdivision crease values.
        /// </summary>
        public class EdgeCreaseInfoCopy
        {
            /// <summary>
            /// The four values are floats copied into the fields, so later changes to the edge do
            /// not alter a saved copy.
            /// </summary>
            public float creaseWeight;
            public float creaseBias;
            public float creaseBiasWeightA;
            public float creaseBiasWeightB;

            public EdgeCreaseInfoCopy(float creaseWeight, float creaseBias, float creaseBiasWeightA, float creaseBiasWeightB)
            {
                this.creaseWeight = creaseWeight;
                this.creaseBias = creaseBias;
                this.creaseBiasWeightA = creaseBiasWeightA;
                this.creaseBiasWeightB = creaseBiasWeightB;
            }
        }

        public partial class ModelFormatConverterTopLayer
        {

            /// <summary>
            /// A point of an imported mesh with its edge list: sixteen edges inline, the rest in
            /// meshEdges.
            /// </summary>
            public struct MeshPoint_New
            {
                public int sourcePointIndex;
                public int vertex;
                public Vector3 vPos;
                public Vector3 vNormal;
                public Vector3 vColor;
                /// <summary>
                /// Counts all edges, both inline and spilled. Inline fields at or above this count
                /// hold no meaningful edge.
                /// </summary>
                public int edgesCount;
                public int edge0, edge1, edge2, edge3, edge4, edge5, edge6, edge7;
                public int edge8, edge9, edge10, edge11, edge12, edge13, edge14, edge15;
                /// <summary>
                /// Stays null until a seventeenth edge arrives. Item k holds edge number 16 + k,
                /// stored boxed as an int.
                /// </summary>
                public ArrayList meshEdges;

                /// <summary>
                /// The count picks the slot. For example, with a count of 15 the edge goes to
                /// edge15 and the count becomes 16. The next call falls to default, creates the
                /// list, adds the edge as item 0, and the count becomes 17.
                /// </summary>
                public static void AddEdge(ref MeshPoint_New p, int edge)
                {
                    switch (p.edgesCount)
                    {
                        case 0: p.edge0 = edge; break;
                        case 1: p.edge1 = edge; break;
                        case 2: p.edge2 = edge; break;
                        case 3: p.edge3 = edge; break;
                        case 4: p.edge4 = edge; break;
                        case 5: p.edge5 = edge; break;
                        case 6: p.edge6 = edge; break;
                        case 7: p.edge7 = edge; break;
                        case 8: p.edge8 = edge; break;
                        case 9: p.edge9 = edge; break;
                        case 10: p.edge10 = edge; break;
                        case 11: p.edge11 = edge; break;
                        case 12: p.edge12 = edge; break;
                        case 13: p.edge13 = edge; break;
                        case 14: p.edge14 = edge; break;
                        case 15: p.edge15 = edge; break;
                        default:
                            if (p.meshEdges == null)
                            {
                                p.meshEdges = new ArrayList();
                            }
                            p.meshEdges.Add(edge);
                            break;
                    }
                    p.edgesCount++;
                }

                /// <summary>
                /// Returns a new array of exactly edgesCount items, or an empty array when the
                /// count is 0. With a count of 18, items 0 to 15 come from edge0 to edge15, and
                /// items 16 and 17 come from meshEdges[0] and meshEdges[1].
                /// </summary>
                public static int[] GetEdges(ref MeshPoint_New p)
                {
                    int[] inline = { p.edge0, p.edge1, p.edge2, p.edge3, p.edge4, p.edge5, p.edge6, p.edge7,
                        p.edge8, p.edge9, p.edge10, p.edge11, p.edge12, p.edge13, p.edge14, p.edge15 };
                    int[] edges = new int[p.edgesCount];
                    for (int i = 0; i < edges.Length; i++)
                    {
                        // The i - 16 offset matches the position AddEdge used. The (int) cast
                        // unboxes values that AddEdge stored as ints.
                        edges[i] = i < 16 ? inline[i] : (int)p.meshEdges[i - 16];
                    }
                    return edges;
                }
            }

            /// <summary>
            /// A face of an imported mesh: four points and edges inline, the rest in the lists;
            /// poly is the created polygon's index.
            /// </summary>
            public struct MeshFace_New
            {
                public int poly;
                /// <summary>
                /// Stored as a short, so counting stops working correctly beyond short.MaxValue
                /// points.
                /// </summary>
                public short pointsCount;
                public int point0, point1, point2, point3;
                public ArrayList meshPoints;
                public short edgesCount;
                public int edge0, edge1, edge2, edge3;
                public ArrayList meshEdges;

                /// <summary>
                /// Same scheme as the point records but with four inline slots. For example, the
                /// fifth point added becomes meshPoints[0] and pointsCount becomes 5.
                /// </summary>
                public static void AddPoint(ref MeshFace_New f, int point)
                {
                    switch (f.pointsCount)
                    {
                        case 0: f.point0 = point; break;
                        case 1: f.point1 = point; break;
                        case 2: f.point2 = point; break;
                        case 3: f.point3 = point; break;
                        default:
                            if (f.meshPoints == null)
                            {
                                f.meshPoints = new ArrayList();
                            }
                            f.meshPoints.Add(point);
                            break;
                    }
                    f.pointsCount++;
                }

                /// <summary>
                /// Kept separately from the points with its own count, so a face may hold different
                /// numbers of points and edges.
                /// </summary>
                public static void AddEdge(ref MeshFace_New f, int edge)
                {
                    switch (f.edgesCount)
                    {
                        case 0: f.edge0 = edge; break;
                        case 1: f.edge1 = edge; break;
                        case 2: f.edge2 = edge; break;
                        case 3: f.edge3 = edge; break;
                        default:
                            if (f.meshEdges == null)
                            {
                                f.meshEdges = new ArrayList();
                            }
                            f.meshEdges.Add(edge);
                            break;
                    }
                    f.edgesCount++;
                }

                /// <summary>
                /// With pointsCount 6 the result is point0 to point3, then meshPoints[0] and
                /// meshPoints[1], in the order AddPoint received them.
                /// </summary>
                public static int[] GetPoints(ref MeshFace_New f)
                {
                    int[] inline = { f.point0, f.point1, f.point2, f.point3 };
                    int[] points = new int[f.pointsCount];
                    for (int i = 0; i < points.Length; i++)
                    {
                        // Reads meshPoints only when pointsCount is above 4, which is the only
                        // case where AddPoint has created that list.
                        points[i] = i < 4 ? inline[i] : (int)f.meshPoints[i - 4];
                    }
                    return points;
                }

                public static int[] GetEdges(ref MeshFace_New f)
                {
                    int[] inline = { f.edge0, f.edge1, f.edge2, f.edge3 };
                    int[] edges = new int[f.edgesCount];
                    for (int i = 0; i < edges.Length; i++)
                    {
                        // The same four-slot offset as AddEdge, so edge number 4 is meshEdges[0].
                        edges[i] = i < 4 ? inline[i] : (int)f.meshEdges[i - 4];
                    }
                    return edges;
                }
            }

            /// <summary>
            /// An edge of an imported mesh: its two points, the faces on each side (-1 for none)
            /// and the created edge's index.
            /// </summary>
            public struct MeshEdge_New
            {
                /// <summary>
                /// This struct has no add or get methods. A default value has 0 in every field, so
                /// a side with no face has to be written explicitly by whoever fills the record.
                /// </summary>
                public int meshPointA;
                public int meshPointB;
                public int meshFaceA;
                public int meshFaceB;
                public int edge;
            }
        }
    }
}
