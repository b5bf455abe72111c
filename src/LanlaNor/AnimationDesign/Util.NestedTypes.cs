using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// A cut line between two face cut point holders on the unfolded plane (X and Z axes),
        /// with its bounding box for overlap tests.
        /// </summary>
        public class PolyCutLineUnit
        {
            public ModelDesigner.FaceCutPointHolder fcphA;
            public ModelDesigner.FaceCutPointHolder fcphB;
            public Vector3 center;
            public Vector3 vDir;
            /// <summary>
            /// In-plane normal of the line.
            /// </summary>
            public Vector3 checkDir;
            public float minX, maxX, minZ, maxZ;
            /// <summary>
            /// Both ends fall within tolerance, so the line is only a point.
            /// </summary>
            public bool isPt;

            public PolyCutLineUnit(ModelDesigner.FaceCutPointHolder fcphA, ModelDesigner.FaceCutPointHolder fcphB, Vector3 posA, Vector3 posB, float tolerance, bool padBox)
            {
                this.fcphA = fcphA;
                this.fcphB = fcphB;
                this.center = 0.5f * (posA + posB);
                Vector3 d = posB - posA;
                this.isPt = d.Length() < tolerance;
                this.vDir = this.isPt ? Vector3.Zero : Vector3.Normalize(d);
                this.checkDir = new Vector3(-this.vDir.Z, 0f, this.vDir.X);
                float pad = padBox ? tolerance : 0f;
                this.minX = Math.Min(posA.X, posB.X) - pad;
                this.maxX = Math.Max(posA.X, posB.X) + pad;
                this.minZ = Math.Min(posA.Z, posB.Z) - pad;
                this.maxZ = Math.Max(posA.Z, posB.Z) + pad;
            }
        }

        /// <summary>
        /// A chain of face cut point holders along which the boolean splits the meshes. edgesA and
        /// edgesB hold, segment by segment, the edge made between the holders' result vertices on
        /// the first object and on the boolean object (null where none was made).
        /// </summary>
        public class BooleanCutRoute
        {
            public ArrayList route;
            public ArrayList edgesA = new ArrayList();
            public ArrayList edgesB = new ArrayList();

            public BooleanCutRoute(ArrayList route)
            {
                this.route = route;
                int n = route.Count;
                // A chain whose ends are linked is closed and gets the closing segment too.
                bool closed = n > 2 && ((ModelDesigner.FaceCutPointHolder)route[0]).adjCutPointHolders.Contains(route[n - 1]);
                for (int i = 0; i < (closed ? n : n - 1); i++)
                {
                    ModelDesigner.FaceCutPointHolder h0 = (ModelDesigner.FaceCutPointHolder)route[i];
                    ModelDesigner.FaceCutPointHolder h1 = (ModelDesigner.FaceCutPointHolder)route[(i + 1) % n];
                    if (h0.resultVertex == null || h1.resultVertex == null || h0.cutPtHolderOnBooleanObject == null || h1.cutPtHolderOnBooleanObject == null)
                    {
                        throw new InvalidOperationException("Boolean cut route holder has no result vertex.");
                    }
                    edgesA.Add(BaseVertex.GetCommonEdge(h0.resultVertex, h1.resultVertex));
                    edgesB.Add(BaseVertex.GetCommonEdge(h0.cutPtHolderOnBooleanObject.resultVertex, h1.cutPtHolderOnBooleanObject.resultVertex));
                }
            }

            /// <summary>
            /// Two holders on the same original mesh edge cannot be split apart.
            /// </summary>
            public static bool IsUnsplitableConnection(ModelDesigner.FaceCutPointHolder a, ModelDesigner.FaceCutPointHolder b)
            {
                return a.edge != null && b.edge != null && a.edge.edge != null && a.edge.edge == b.edge.edge;
            }

            static Matrix WorldMatrix(BaseComponent c)
            {
                return c.frame != null ? c.frame.CombinedTransformationMatrix : Matrix.Identity;
            }

            /// <summary>
            /// The world direction from edge into polygon p, in p's plane (a centre point can lie
            /// on the other side of the edge when p is not convex).
            /// </summary>
            static Vector3 InwardWorld(BasePolygon p, BaseEdge edge)
            {
                BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                Vector3 n = Vector3.Zero;
                for (int i = 0; i < verts.Length; i++)
                {
                    n += Vector3.Cross(BaseVertex.GetVertexPosition_General(verts[i]), BaseVertex.GetVertexPosition_General(verts[(i + 1) % verts.Length]));
                }
                BaseVertex a = BaseEdge.GetVertA(edge), b = BaseEdge.GetVertB(edge);
                Vector3 dir = BaseVertex.GetVertexPosition_General(b) - BaseVertex.GetVertexPosition_General(a);
                if (verts[(Array.IndexOf(verts, a) + 1) % verts.Length] != b)
                {
                    dir = -dir;
                }
                return Vector3.TransformNormal(Vector3.Cross(n, dir), WorldMatrix(p.component));
            }

            /// <summary>
            /// Marks the polygons on both sides of edge as inside or outside of the surface the
            /// other edge lies on: a polygon lying behind that surface (seen from the edge) is inner.
            /// </summary>
            static void Classify(Edge edge, Edge otherEdge)
            {
                Component c = (Component)edge.component;
                c.ar_EdgeFaceInfos[edge.edgeIndexInArray].isBooleanBorderEdge = true;
                Vector3 normal = Vector3.Zero;
                foreach (BasePolygon op in new BasePolygon[] { BaseEdge.GetPolyA(otherEdge), BaseEdge.GetPolyB(otherEdge) })
                {
                    if (op != null)
                    {
                        normal += Vector3.TransformNormal(BasePolygon.GetAverageNormal(op), WorldMatrix(op.component));
                    }
                }
                if (normal == Vector3.Zero)
                {
                    return;
                }
                foreach (BasePolygon p in new BasePolygon[] { BaseEdge.GetPolyA(edge), BaseEdge.GetPolyB(edge) })
                {
                    if (p != null)
                    {
                        bool inner = Vector3.Dot(InwardWorld(p, edge), normal) < 0f;
                        c.ar_PolygonModelingAidInfos[p.polyIndexInArray].isInner = inner;
                        c.ar_PolygonModelingAidInfos[p.polyIndexInArray].isOuter = !inner;
                    }
                }
            }

            /// <summary>
            /// Marks the route's edges as boolean borders and the polygons along them as inner or
            /// outer on both objects.
            /// </summary>
            public void SetPolygonBooleanNature()
            {
                for (int k = 0; k < edgesA.Count; k++)
                {
                    Edge edgeA = (Edge)edgesA[k];
                    Edge edgeB = (Edge)edgesB[k];
                    if (edgeA != null && edgeB != null)
                    {
                        Classify(edgeA, edgeB);
                        Classify(edgeB, edgeA);
                    }
                }
            }

            /// <summary>
            /// Grows a polygon group from every classified polygon along the route that has none
            /// yet, across edges that are not boolean borders. A group meeting a polygon of the
            /// other side is invalid.
            /// </summary>
            public void BuildBooleanPolygonGroup(ArrayList polygonGroups)
            {
                ArrayList seeds = new ArrayList();
                foreach (ArrayList edges in new ArrayList[] { edgesA, edgesB })
                {
                    foreach (Edge e in edges)
                    {
                        if (e != null)
                        {
                            if (BaseEdge.GetPolyA(e) != null) seeds.Add(BaseEdge.GetPolyA(e));
                            if (BaseEdge.GetPolyB(e) != null) seeds.Add(BaseEdge.GetPolyB(e));
                        }
                    }
                }
                foreach (BasePolygon seed in seeds)
                {
                    Component c = (Component)seed.component;
                    bool seedOuter = c.ar_PolygonModelingAidInfos[seed.polyIndexInArray].isOuter;
                    bool seedInner = c.ar_PolygonModelingAidInfos[seed.polyIndexInArray].isInner;
                    if (c.ar_PolygonFaceInfos[seed.polyIndexInArray].booleanPolyGroup != null || (!seedOuter && !seedInner))
                    {
                        continue;
                    }
                    ModelDesigner.BooleanPolygonGroup group = new ModelDesigner.BooleanPolygonGroup();
                    group.isOuter = seedOuter;
                    group.isValid = true;
                    polygonGroups.Add(group);
                    ArrayList front = new ArrayList { seed };
                    c.ar_PolygonFaceInfos[seed.polyIndexInArray].booleanPolyGroup = group;
                    while (front.Count > 0)
                    {
                        BasePolygon p = (BasePolygon)front[front.Count - 1];
                        front.RemoveAt(front.Count - 1);
                        group.polys.Add(p);
                        if ((seedOuter && c.ar_PolygonModelingAidInfos[p.polyIndexInArray].isInner) ||
                            (seedInner && c.ar_PolygonModelingAidInfos[p.polyIndexInArray].isOuter))
                        {
                            group.isValid = false;
                        }
                        foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                        {
                            if (c.ar_EdgeFaceInfos[e.edgeIndexInArray].isBooleanBorderEdge)
                            {
                                continue;
                            }
                            BasePolygon q = BaseEdge.GetPolyA(e) == p ? BaseEdge.GetPolyB(e) : BaseEdge.GetPolyA(e);
                            if (q != null && c.ar_PolygonFaceInfos[q.polyIndexInArray].booleanPolyGroup == null)
                            {
                                c.ar_PolygonFaceInfos[q.polyIndexInArray].booleanPolyGroup = group;
                                front.Add(q);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A pair of face cut point holders proposed for joining, with the distance between them.
        /// </summary>
        public class FaceCutPointPairDistanceClass
        {
            public ModelDesigner.FaceCutPointHolder cpA;
            public ModelDesigner.FaceCutPointHolder cpB;
            public float distance;

            public FaceCutPointPairDistanceClass(ModelDesigner.FaceCutPointHolder cpA, ModelDesigner.FaceCutPointHolder cpB)
            {
                this.cpA = cpA;
                this.cpB = cpB;
                this.distance = (cpA.PositionWorld - cpB.PositionWorld).Length();
            }
        }

        /// <summary>
        /// Closest pair first.
        /// </summary>
        public class FaceCutPointPairDistanceSortClass : IComparer
        {
            public int Compare(object left, object right)
            {
                return ((FaceCutPointPairDistanceClass)left).distance.CompareTo(((FaceCutPointPairDistanceClass)right).distance);
            }
        }

        /// <summary>
        /// A connected group of selected polygons with its boundary edge chains.
        /// </summary>
        public class PolygonSelectionGroup
        {
            public ArrayList polys = new ArrayList();
            public ArrayList edgeBoundarys = new ArrayList();
            public ArrayList borderVerts = new ArrayList();
            public Vector3 normal;
        }

        /// <summary>
        /// The selected subobjects of one component, split into connected groups.
        /// </summary>
        public partial class SubobjectSelectionUnit
        {
            public enum SpaceStyle { Local, World }

            public Component component;
            public ArrayList selectionGroups = new ArrayList();
        }

        /// <summary>
        /// One connected group of selected subobjects: its vertices and polygons, its local space
        /// and the state of copying or instancing it.
        /// </summary>
        public partial class SubobjectSelectionGroup
        {
            /// <summary>
            /// The vertices on the open border of the group's polygons.
            /// </summary>
            public class PolyBorder
            {
                public ArrayList vertices = new ArrayList();
                public ArrayList edges = new ArrayList();
            }

            public ArrayList vertices = new ArrayList();
            public ArrayList polys_Ini = new ArrayList();
            public ArrayList polysAffected = new ArrayList();
            public PolyBorder polyBorder;
            /// <summary>
            /// Local space of the group in its component.
            /// </summary>
            public Matrix matrix_XXX = Matrix.Identity;
            public SkinMaterial mtrl;
            public CharacterHolder chInstance;
            public CharacterHolder chInstance_Morph;
            public bool polyCopy_Reversed;
            public int polyCopy_Offset;
            public bool polyCopy_CanWeld;

            public Matrix GetSpaceMatrix(SubobjectSelectionUnit.SpaceStyle spaceStyle)
            {
                return spaceStyle == SubobjectSelectionUnit.SpaceStyle.Local ? matrix_XXX : Matrix.Identity;
            }

            /// <summary>
            /// Finds the edges of polys_Ini with a face on one side only (within the group) and
            /// their vertices.
            /// </summary>
            public void ComputePolyBorder()
            {
                polyBorder = new PolyBorder();
                Hashtable inGroup = new Hashtable();
                foreach (BasePolygon p in polys_Ini)
                {
                    inGroup[p] = true;
                }
                foreach (BasePolygon p in polys_Ini)
                {
                    foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                    {
                        BasePolygon pA = BaseEdge.GetPolyA(e), pB = BaseEdge.GetPolyB(e);
                        bool inA = pA != null && inGroup.Contains(pA), inB = pB != null && inGroup.Contains(pB);
                        if (inA != inB && !polyBorder.edges.Contains(e))
                        {
                            polyBorder.edges.Add(e);
                            foreach (BaseVertex v in new BaseVertex[] { BaseEdge.GetVertA(e), BaseEdge.GetVertB(e) })
                            {
                                if (!polyBorder.vertices.Contains(v))
                                {
                                    polyBorder.vertices.Add(v);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
