using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Shows the mod control of the mode (the tool buttons and option panels of vertex, edge,
        /// polygon, border, component, body, skin or bone mode) in the model design main control;
        /// the others, which lie in the same place, are hidden.
        /// </summary>
        private void ShowModControl(ObjectMode mode)
        {
            Control[] controls = { mainForm.vertexModControl, mainForm.edgeModControl, mainForm.polygonModControl, mainForm.borderModControl,
                mainForm.componentModControl, mainForm.bodyModControl, mainForm.skinModControl, mainForm.boneModControl };
            ObjectMode[] modes = { ObjectMode.vertex, ObjectMode.edge, ObjectMode.polygon, ObjectMode.border,
                ObjectMode.component, ObjectMode.body, ObjectMode.skin, ObjectMode.bone };
            for (int i = 0; i < controls.Length; i++)
            {
                controls[i].Visible = modes[i] == mode;
                if (modes[i] == mode)
                {
                    controls[i].BringToFront();
                }
            }
        }

        /// <summary>
        /// Hands the panels' command buttons (the delegates the vertex, mesh, polygon and edge
        /// panels call) the commands of the menu items that run the same jobs.
        /// </summary>
        private void HandModControlCommandsOn()
        {
            AnimationDesignForm f = this.mainForm;
            MenuItem[] grow = { f.mnuGrowSelection, f.mnuFullGrowSelection, f.mnuGrowSelectionWithinSymmetrySide };

            VertexModControl v = f.vertexModControl;
            v.remove = delegate { f.mnuModelingDelete.PerformClick(); };
            v.removeIsolatedVertices = delegate { f.mnuRemoveIsolatedVertices.PerformClick(); };
            v.selectSingleLineVertices = delegate(bool closedVertexOnly) { (closedVertexOnly ? f.mnuClosed2EdgeVertices : f.mnuAll2EdgeVertices).PerformClick(); };
            v.selectSymmetryCenterVertices = delegate { f.mnuGrowAlongSymmetryCenter.PerformClick(); };
            v.selectEdgesInSelectedVertices = delegate { f.mnuEdgesInSelectedVertices.PerformClick(); };
            v.selectEdgesBySelectedVertices = delegate { f.mnuEdgesBySelectedVertices.PerformClick(); };
            v.selectPolygonsInSelectedVertices = delegate { f.mnuPolygonInSelectedVertices.PerformClick(); };
            v.selectPolygonsBySelectedVertices = delegate { f.mnuPolygonBySelectedVertices.PerformClick(); };
            v.hide = delegate { f.mnuModelingHideSelection.PerformClick(); };
            v.unHide = delegate { f.mnuModelingUnhideSelection.PerformClick(); };
            v.inverseSelection = delegate { f.mnuInverseSelection.PerformClick(); };
            v.growSelection = delegate(int index) { grow[index].PerformClick(); };
            v.shrinkSelection = delegate { f.mnuShrinkSelection.PerformClick(); };
            v.breakVertex = delegate { f.mnuModelingSplit.PerformClick(); };
            v.smoothNormal = delegate { f.mnuSmoothVertexNormal.PerformClick(); };
            v.copyCurve = delegate { f.mnuModelingCopyCurve.PerformClick(); };
            v.pasteCurve = delegate { f.mnuModelingPasteCurve.PerformClick(); };

            ComponentModControl m = f.componentModControl;
            m.remove = delegate { f.mnuModelingDelete.PerformClick(); };
            m.hide = delegate { f.mnuModelingHideSelection.PerformClick(); };
            m.unHide = delegate { f.mnuModelingUnhideSelection.PerformClick(); };
            m.unHideAll = delegate { f.mnuUnhideAllMeshes.PerformClick(); };
            m.inverseSelection = delegate { f.mnuInverseSelection.PerformClick(); };
            m.freeze = delegate { f.mnuFreezeMeshes.PerformClick(); };
            m.unfreeze = delegate { f.mnuUnfreezeMeshes.PerformClick(); };
            m.replace = delegate { f.mnuMeshReplace.PerformClick(); };
            m.combine = delegate { f.mnuCombineMeshes.PerformClick(); };
            m.duplicate = delegate { f.mnuModelingDuplicate.PerformClick(); };
            m.flipXYZ = delegate { f.mnuFlipXYZ.PerformClick(); };

            PolygonModControl p = f.polygonModControl;
            p.triangulate = delegate { f.mnuTriangulatePolygon.PerformClick(); };
            p.hide = delegate { f.mnuModelingHideSelection.PerformClick(); };
            p.unHide = delegate { f.mnuModelingUnhideSelection.PerformClick(); };
            p.inverseSelection = delegate { f.mnuInverseSelection.PerformClick(); };
            p.growSelection = delegate(int index) { grow[index].PerformClick(); };
            p.shrinkSelection = delegate { f.mnuShrinkSelection.PerformClick(); };

            // Connect, Cap Hole, Loop Tidy and Loop Relax: the plain entry and the one with options.
            EdgeModControl e = f.edgeModControl;
            e.ringConnectDefault = delegate { f.mnuLoopInsert.PerformClick(); };
            e.ringConnect = delegate { f.mnuLoopInsertWithOptions.PerformClick(); };
            e.capHoleDefault = delegate { f.mnuCapHoleSimple.PerformClick(); };
            e.capHole = delegate { f.mnuCapHoleOptions.PerformClick(); };
            e.loopTidy = delegate(bool snapToMiddle, bool customOption) { (customOption ? f.mnuLoopTidyAdvanced : snapToMiddle ? f.mnuLoopTidyMidPosition : f.mnuLoopTidyStandard).PerformClick(); };
            e.loopRelax_General = delegate(bool snapToMiddle, bool customOption) { (customOption ? f.mnuEdgeLoopRelaxAdvanced : snapToMiddle ? f.mnuEdgeLoopRelaxMidPos : f.mnuEdgeLoopRelax).PerformClick(); };
        }
    }
}
