/*
 * Switches which mode panel is visible and connects the panels' command delegates to menu items of
 * the main form. ShowModControl walks two parallel arrays of eight controls and eight modes,
 * showing and raising the one that matches and hiding the rest. HandModControlCommandsOn assigns
 * delegates on the vertex, spline tools, component, polygon and edge panels; each one calls
 * PerformClick on a menu item, so a panel button raises the same Click event as choosing that item
 * in the menu. Several panels share one menu item, such as delete, hide, inverse selection and
 * split.
 */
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
            // The two arrays are parallel, so index i of controls belongs to index i of modes; a
            // new mode needs an entry at the same position in both, and a modes array shorter than
            // controls makes the loop throw IndexOutOfRangeException.
            Control[] controls = { mainForm.vertexModControl, mainForm.edgeModControl, mainForm.polygonModControl, mainForm.borderModControl,
                mainForm.componentModControl, mainForm.bodyModControl, mainForm.skinModControl, mainForm.boneModControl };
            ObjectMode[] modes = { ObjectMode.vertex, ObjectMode.edge, ObjectMode.polygon, ObjectMode.border,
                ObjectMode.component, ObjectMode.body, ObjectMode.skin, ObjectMode.bone };
            for (int i = 0; i < controls.Length; i++)
            {
                // Every control gets a Visible value on each call, so a mode missing from the
                // array leaves all eight hidden. For example, ObjectMode.edge matches index 1,
                // which becomes visible while the other seven become hidden.
                controls[i].Visible = modes[i] == mode;
                if (modes[i] == mode)
                {
                    // BringToFront moves the shown control to the top of its parent's z-order,
                    // above any sibling that overlaps it.
                    controls[i].BringToFront();
                }
            }
        }

        /// <summary>
        /// Hands the panels' command buttons (the delegates the vertex, spline tools, mesh, polygon
        /// and edge panels call) the commands of the menu items that run the same jobs.
        /// </summary>
        private void HandModControlCommandsOn()
        {
            // Every delegate below captures f, and each f.mnu field written inside a delegate body
            // is read when the delegate runs, not when this method runs.
            AnimationDesignForm f = this.mainForm;
            // The array is filled now, so its three items are fixed at this point. Index 0 is
            // plain grow, 1 full grow and 2 grow within the symmetry side; the vertex, polygon and
            // edge panels share it, and an index outside 0 to 2 throws.
            MenuItem[] grow = { f.mnuGrowSelection, f.mnuFullGrowSelection, f.mnuGrowSelectionWithinSymmetrySide };

            VertexModControl v = f.vertexModControl;
            v.remove = delegate { f.mnuModelingDelete.PerformClick(); };
            v.removeIsolatedVertices = delegate { f.mnuRemoveIsolatedVertices.PerformClick(); };
            // true clicks the closed two-edge vertices item and false the item for all two-edge
            // vertices.
            v.selectSingleLineVertices = delegate(bool closedVertexOnly) { (closedVertexOnly ? f.mnuClosed2EdgeVertices : f.mnuAll2EdgeVertices).PerformClick(); };
            // The same symmetry centre item is clicked by the edge panel's
            // selecteSymmetryCenterEdges and by index 5 of the polygon panel's misc list.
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
            // breakVertex runs the same split item as the polygon and edge panels' split.
            v.breakVertex = delegate { f.mnuModelingSplit.PerformClick(); };
            v.smoothNormal = delegate { f.mnuSmoothVertexNormal.PerformClick(); };
            v.copyCurve = delegate { f.mnuModelingCopyCurve.PerformClick(); };
            v.pasteCurve = delegate { f.mnuModelingPasteCurve.PerformClick(); };
            SplineToolsControl s = f.splineToolsControl;
            // The spline tools panel copies and pastes curves through the same two menu items as
            // the vertex panel.
            s.copyCurve = delegate { f.mnuModelingCopyCurve.PerformClick(); };
            s.pasteCurve = delegate { f.mnuModelingPasteCurve.PerformClick(); };

            ComponentModControl m = f.componentModControl;
            m.remove = delegate { f.mnuModelingDelete.PerformClick(); };
            m.hide = delegate { f.mnuModelingHideSelection.PerformClick(); };
            m.unHide = delegate { f.mnuModelingUnhideSelection.PerformClick(); };
            // unHideAll has its own menu item, while unHide uses the shared unhide selection item.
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
            p.remove = delegate { f.mnuModelingDelete.PerformClick(); };
            p.split = delegate { f.mnuModelingSplit.PerformClick(); };
            p.duplicate = delegate { f.mnuModelingDuplicate.PerformClick(); };
            p.flip = delegate { f.mnuFlipPolygonFacing.PerformClick(); };
            p.optimize = delegate { f.mnuOptimizePolygon.PerformClick(); };
            p.rewind = delegate { f.mnuRewindPolygon.PerformClick(); };
            p.bridge = delegate { f.mnuBridgePolygons.PerformClick(); };
            // The no-relax and relax turns are two separate menu items.
            p.turnPolygonNoRelaxFlow = delegate { f.mnuTurnQuadFlow.PerformClick(); };
            p.turnPolygonRelaxFlow = delegate { f.mnuTurnQuadFlowRelax.PerformClick(); };
            // The polygon panel's edgeSelect clicks the loop select item, as the edge panel's
            // loopSelect does.
            p.edgeSelect = delegate { f.mnuLoopSelectSubobjects.PerformClick(); };
            p.ringSelect = delegate { f.mnuSelectRingEdges.PerformClick(); };
            // In the order of the panel's "Select..." list. (The slice panel's buttons are handed on by SliceOperation.)
            MenuItem[] polygonSelect = { f.mnuPolygonInSelectedVertices, f.mnuPolygonBySelectedVertices, f.mnuSelectPolygonInSelectedEdges,
                f.mnuSelectPolygonBySelectedEdges, f.mnuPolygonVanillaSelect, f.mnuGrowAlongSymmetryCenter, f.mnuEdgesInsidePolygonSelection,
                f.mnuVerticesInsidePolygonSelection };
            // The index follows the panel list order given above, 0 to 7; for example, index 2
            // clicks the select polygon in selected edges item.
            p.miscSelect = delegate(int index) { polygonSelect[index].PerformClick(); };

            // Connect, Cap Hole, Loop Tidy and Loop Relax: the plain entry and the one with options.
            EdgeModControl e = f.edgeModControl;
            // Each default delegate clicks the plain item, and the matching delegate without that
            // suffix clicks the item with options.
            e.ringConnectDefault = delegate { f.mnuLoopInsert.PerformClick(); };
            e.ringConnect = delegate { f.mnuLoopInsertWithOptions.PerformClick(); };
            e.capHoleDefault = delegate { f.mnuCapHoleSimple.PerformClick(); };
            e.capHole = delegate { f.mnuCapHoleOptions.PerformClick(); };
            // customOption is tested first, so (true, true) and (false, true) both click the
            // advanced item, (true, false) clicks the mid position item and (false, false) the
            // standard one.
            e.loopTidy = delegate(bool snapToMiddle, bool customOption) { (customOption ? f.mnuLoopTidyAdvanced : snapToMiddle ? f.mnuLoopTidyMidPosition : f.mnuLoopTidyStandard).PerformClick(); };
            // The same priority holds here: customOption picks the advanced relax, otherwise
            // snapToMiddle picks the mid position relax, otherwise the plain relax runs.
            e.loopRelax_General = delegate(bool snapToMiddle, bool customOption) { (customOption ? f.mnuEdgeLoopRelaxAdvanced : snapToMiddle ? f.mnuEdgeLoopRelaxMidPos : f.mnuEdgeLoopRelax).PerformClick(); };
            e.remove = delegate { f.mnuModelingDelete.PerformClick(); };
            e.inverseSelection = delegate { f.mnuInverseSelection.PerformClick(); };
            e.growSelection = delegate(int index) { grow[index].PerformClick(); };
            e.shrinkSelection = delegate { f.mnuShrinkSelection.PerformClick(); };
            e.loopSelect = delegate { f.mnuLoopSelectSubobjects.PerformClick(); };
            e.ringSelect = delegate { f.mnuSelectRingEdges.PerformClick(); };
            // ringGrow and ringGrowFull are parallel ten-entry arrays in which index 0 is stride
            // 1, so the index is the stride minus one.
            MenuItem[] ringGrow = { f.mnuRingGrowStride1, f.mnuRingGrowStride2, f.mnuRingGrowStride3, f.mnuRingGrowStride4, f.mnuRingGrowStride5,
                f.mnuRingGrowStride6, f.mnuRingGrowStride7, f.mnuRingGrowStride8, f.mnuRingGrowStride9, f.mnuRingGrowStride10 };
            MenuItem[] ringGrowFull = { f.mnuRingGrowFullStride1, f.mnuRingGrowFullStride2, f.mnuRingGrowFullStride3, f.mnuRingGrowFullStride4, f.mnuRingGrowFullStride5,
                f.mnuRingGrowFullStride6, f.mnuRingGrowFullStride7, f.mnuRingGrowFullStride8, f.mnuRingGrowFullStride9, f.mnuRingGrowFullStride10 };
            // growAll picks the full array; for example, (2, true) clicks full stride 3, and an
            // index outside 0 to 9 throws.
            e.growSiblingLoopEdges = delegate(int index, bool growAll) { (growAll ? ringGrowFull : ringGrow)[index].PerformClick(); };
            e.inVertexSelect = delegate { f.mnuEdgesInSelectedVertices.PerformClick(); };
            e.byVertexSelect = delegate { f.mnuEdgesBySelectedVertices.PerformClick(); };
            e.openSelect = delegate { f.mnuSelectOpenEdges.PerformClick(); };
            e.voidSelect = delegate { f.mnuSelectEdgesInEmptyFaces.PerformClick(); };
            e.slashSelect = delegate { f.mnuSelectSlashEdges.PerformClick(); };
            e.creaseSelect = delegate { f.mnuSelectCreaseEdges.PerformClick(); };
            e.subdCreaseSelect = delegate { f.mnuSelectSubdCreaseEdges.PerformClick(); };
            e.hardEdgesSelect = delegate { f.mnuSelectHardEdges.PerformClick(); };
            e.uvSeamEdgesSelect = delegate { f.mnuSelectUVSeamEdges.PerformClick(); };
            // The delegate name is spelled as the panel declares it.
            e.selecteSymmetryCenterEdges = delegate { f.mnuGrowAlongSymmetryCenter.PerformClick(); };
            e.selectPolygonsInSelectedEdges = delegate { f.mnuSelectPolygonInSelectedEdges.PerformClick(); };
            e.selectPolygonsBySelectedEdges = delegate { f.mnuSelectPolygonBySelectedEdges.PerformClick(); };
            e.selectPolygonsInsideEdgeSelection = delegate { f.mnuPolygonsInsideEdgeSelection.PerformClick(); };
            e.selectVerticesInsideEdgeSelection = delegate { f.mnuVerticesInsideEdgeSelection.PerformClick(); };
            e.subEdgeSelect = delegate { f.mnuEdgeSubDSelect.PerformClick(); };
            e.hardenSelectedEdges = delegate { f.mnuHardenEdge.PerformClick(); };
            e.softenSelectedEdges = delegate { f.mnuSoftenEdges.PerformClick(); };
            e.breakEdge = delegate { f.mnuBreakEdge.PerformClick(); };
            e.flipEdge = delegate { f.mnuFlipEdgeVertexOrder.PerformClick(); };
            e.spinEdgeCW = delegate { f.mnuSpinEdgeCW.PerformClick(); };
            e.spinEdgeCWRelax = delegate { f.mnuSpinEdgeCWRelax.PerformClick(); };
            e.spinEdgeCCW = delegate { f.mnuSpinEdgeCCW.PerformClick(); };
            e.spinEdgeCCWRelax = delegate { f.mnuSpinEdgeCCWRelax.PerformClick(); };
            // Welding a loop or a ring runs the collapse loop or collapse ring edges item.
            e.weldLoop = delegate { f.mnuCollapseLoopEdges.PerformClick(); };
            e.weldRing = delegate { f.mnuCollapseRingEdges.PerformClick(); };
            e.bridge = delegate { f.mnuBridgeEdges.PerformClick(); };
            // Split is shared with the vertex panel's breakVertex and the polygon panel's split.
            e.split = delegate { f.mnuModelingSplit.PerformClick(); };
        }
    }
}
