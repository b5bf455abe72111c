using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        /// <summary>
        /// A candidate copy of UV layout from a source island onto a matching patch: the element
        /// maps both ways and how well the two match.
        /// </summary>
        private partial class TopoCopyUnit
        {
            public Component component;
            public UVIsland islandSrc;
            public Hashtable tb_pA_pB, tb_pB_pA;
            public Hashtable tb_vA_vB, tb_vB_vA;
            public Hashtable tb_eA_eB, tb_eB_eA;
            public bool symmetrical;
            public float similarWeight;
            /// <summary>
            /// Sum of the distances between matched vertices; smaller is a better match.
            /// </summary>
            public float distSum;
            public float borderEdgeAngleDif;
            public bool generalFlag;
        }

        /// <summary>
        /// Polygons projected together from one direction when UVs are generated automatically.
        /// </summary>
        public partial class AutoGenUnit
        {
            public Vector3 vDir;
            public ArrayList polys;
            public Component component;
            public ArrayList txBakingPolyGroups = new ArrayList();

            public AutoGenUnit(Vector3 vDir, ArrayList polys, Component component)
            {
                this.vDir = vDir;
                this.polys = polys;
                this.component = component;
            }
        }

        /// <summary>
        /// The polygons around a vertex that share one UV.
        /// </summary>
        public class UVPolyGroup
        {
            public Vector2 uv;
            public ArrayList polys;

            public UVPolyGroup(Vector2 uv, ArrayList polys)
            {
                this.uv = uv;
                this.polys = polys;
            }

            public float Area
            {
                get
                {
                    float area = 0f;
                    foreach (BasePolygon p in polys)
                    {
                        area += BasePolygon.GetPolygonArea(p);
                    }
                    return area;
                }
            }
        }

        /// <summary>
        /// Larger polygon area first.
        /// </summary>
        public class UVPolyGroupSortClass : IComparer
        {
            public int Compare(object left, object right)
            {
                return ((UVPolyGroup)right).Area.CompareTo(((UVPolyGroup)left).Area);
            }
        }
    }
}
