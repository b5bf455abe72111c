using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StrlBasicTool_PasteObject
        {
            /// <summary>
            /// One selected region the paste places an instance on: the subobject group g, its
            /// place in the chain (index, adjGroupA and adjGroupB, adjGroupA filled first), its
            /// frame and the frames fitted along an open or closed chain, the scales the user
            /// applies, and the corners of its border loop (positions in g.vertices).
            /// </summary>
            public class SelectionGroup
            {
                public Util.SubobjectSelectionGroup g;
                public int index;
                public SelectionGroup adjGroupA;
                public SelectionGroup adjGroupB;

                public Vector3 center;
                public Matrix matrix_XXX = Matrix.Identity;
                public Matrix matrixOpenLoop = Matrix.Identity;
                public Matrix matrixCloseLoop = Matrix.Identity;
                public Matrix matIni = Matrix.Identity;
                /// <summary>Frames of the group, in its component's space, one per placement.</summary>
                public ArrayList mats = new ArrayList();

                public Vector3 scale = new Vector3(1f, 1f, 1f);
                public Vector3 scaleOri = new Vector3(1f, 1f, 1f);
                public Vector3 scaleLocal = new Vector3(1f, 1f, 1f);
                public Vector3 scaleLocalOri = new Vector3(1f, 1f, 1f);
                public Vector3 vScaleSave = new Vector3(1f, 1f, 1f);
                /// <summary>The scale applied to the group's lattice box (X and Z are used).</summary>
                public Vector3 vScaleApplied = new Vector3(1f, 1f, 1f);
                /// <summary>The group's size against the pasted object's.</summary>
                public float relatedScale = 1f;
                public float rotationAngleY;
                public bool transformed;
                public bool scaleJumpDone;
                public bool latticeDeformed;

                public CharacterCopyInfo chCopyInfo;
                public Matrix chInstance_instanceBaseMatrix_Ini = Matrix.Identity;
                public Vector3 chInstance_vInstanceScale_Ini = new Vector3(1f, 1f, 1f);

                /// <summary>Border corners of the pasted mesh (A) and of the selected loop (B).</summary>
                public int[] borderVerts_BluntA;
                public int[] borderVerts_BluntB;
                public int[] borderVerts_BluntB_Original;
                /// <summary>Per corner in borderVerts_BluntB, the box side (0 to 3) it falls on.</summary>
                public int[] borderVerts_BluntB_Zone;
                public int maxNumBorderVerts;
                public float maxDif;

                /// <summary>True when the border loop has four corners.</summary>
                public bool isRhombus;

                public SelectionGroup(Util.SubobjectSelectionGroup g)
                {
                    this.g = g;
                    this.matrix_XXX = g.matrix_XXX;
                    this.matIni = g.matrix_XXX;
                    this.center = new Vector3(g.matrix_XXX.M41, g.matrix_XXX.M42, g.matrix_XXX.M43);
                }

                public void SetShapeType()
                {
                    this.isRhombus = this.borderVerts_BluntB != null && this.borderVerts_BluntB.Length == 4;
                }

                /// <summary>
                /// For a loop that is not four-cornered, gives each corner the quarter of the
                /// group's X-Z plane it lies in: 0 for +X +Z, 1 for +X -Z, 2 for -X -Z, 3 for -X +Z,
                /// the order of the box's vertical edges the corners are pulled to.
                /// </summary>
                public static void BuildBorderBluntZone(SelectionGroup group)
                {
                    group.borderVerts_BluntB_Zone = null;
                    if (group.isRhombus || group.borderVerts_BluntB == null || group.g == null) return;

                    Matrix toLocal = Matrix.Invert(group.matrix_XXX);
                    int[] zones = new int[group.borderVerts_BluntB.Length];
                    for (int k = 0; k < zones.Length; k++)
                    {
                        Vertex v = (Vertex)group.g.vertices[group.borderVerts_BluntB[k]];
                        Vector3 p = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, toLocal);
                        if (p.X >= 0f)
                            zones[k] = p.Z >= 0f ? 0 : 1;
                        else
                            zones[k] = p.Z < 0f ? 2 : 3;
                    }
                    group.borderVerts_BluntB_Zone = zones;
                }
            }
        }
    }
}
