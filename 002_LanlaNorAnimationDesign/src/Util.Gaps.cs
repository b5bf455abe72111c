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
        /// A chain of face cut point holders along which the boolean splits the meshes, with the
        /// edges made on each side.
        /// </summary>
        public class BooleanCutRoute
        {
            public ArrayList route;
            public ArrayList edgesA = new ArrayList();
            public ArrayList edgesB = new ArrayList();

            public BooleanCutRoute(ArrayList route)
            {
                this.route = route;
            }

            /// <summary>
            /// Two holders on the same original mesh edge cannot be split apart.
            /// </summary>
            public static bool IsUnsplitableConnection(ModelDesigner.FaceCutPointHolder a, ModelDesigner.FaceCutPointHolder b)
            {
                return a.edge != null && b.edge != null && a.edge.edge != null && a.edge.edge == b.edge.edge;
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
        public class SubobjectSelectionUnit
        {
            public enum SpaceStyle { Local, World }

            public Component component;
            public ArrayList selectionGroups = new ArrayList();
        }

        /// <summary>
        /// One connected group of selected subobjects: its vertices and polygons, its local space
        /// and the state of copying or instancing it.
        /// </summary>
        public class SubobjectSelectionGroup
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
