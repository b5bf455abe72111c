using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StrlBasicTool_PasteObject : StrlBasicTool_GenericTool
        {
            /// <summary>
            /// Puts the pasted items into the scene (lattice deform and rhombus shape as set in the
            /// polygon copy options). The work runs on this thread, so useSideThread is false.
            /// </summary>
            void Insert(bool addSelectedPolysToPreviousVersions, bool moveAddedPolysForward, bool avoidStreamLineAddition,
                bool addToCurrentInfo, bool update, bool exactCount, bool cloneArmaturesInExtendedUpdate,
                bool usePrecisePolyClone, bool usePrecisePolyCloneUpdate, float rDModifier, int maxLevelsToUpdate, out bool useSideThread)
            {
                useSideThread = false;
                bool deform = polyCopyFrmIni != null && polyCopyFrmIni.Deform;
                bool rhombus = polyCopyFrmIni != null && polyCopyFrmIni.Rhombus;
                AddInstancesToScene(deform, rhombus);
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// The object a group's unit lattice deforms (the kernel ch) and the lattice extents:
            /// the size and bounding centre of the lattice's base mesh, or of the kernel's base mesh
            /// when no lattice is given.
            /// </summary>
            void CreateDeformUnitLattice(SelectionUnit selectionUnit, SelectionGroup group, CharacterHolder lattice, CharacterHolder ch,
                out CharacterHolder chAfterKernel, out float deltaX, out float deltaY, out float deltaZ, out Vector3 vCenter)
            {
                chAfterKernel = ch;
                CharacterHolder measured = lattice != null ? lattice : ch;
                Component cn = (Component)measured.components[0];
                if (cn.Subdivided)
                {
                    cn = cn.baseMeshComponent;
                }
                Vector3[] a = new Vector3[cn.ar_Vertexs.Length];
                for (int j = 0; j < a.Length; j++)
                {
                    a[j] = cn.ar_VertexGeometryInfos[j].vPos_XXX;
                }
                deltaX = 0; deltaY = 0; deltaZ = 0;
                float boundingValue = 0;
                vCenter = Vector3.Zero;
                My3DUtil.GetBoundingInfo(a, ref deltaX, ref deltaY, ref deltaZ, ref boundingValue, ref vCenter);
            }
        }
    }
}
