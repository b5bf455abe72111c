/*
 * Wires the viewport's right-click context menu items to the main form's own menu commands, and
 * manages the ToolStrip copies of the main menu that this control displays. Almost every click
 * handler forwards to a main-form menu item through PerformClick, so the command logic lives in
 * one place. Four handlers (add to retopo list, remove from retopo list, set as morph target,
 * copy) act on chOneNew or selectedChs instead, or bind the clicked item to a shortcut tool while
 * the main form's customization linking is on. BuiltMainMenuStrip creates mainMenuStripUnit, and
 * the close and toggle helpers use it without a null check, so it must run before them. Custom
 * MenuStripUnit instances are cached per sender in tb_MenuItem_StripUnit, OnMenuItemsChanged marks
 * them stale so that ShowMenuStrip rebuilds them, and OnLoopTimerClick refreshes check marks at a
 * throttled rate.
 */
using DevExpress.XtraBars;
using static LanlaNor.AnimationDesign.MenusUtil;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModellingControlBottomBar : UserControl
    {

      

        #region context menus

    
        // Set all ToolStripMenuItem.Click event handlers for the context menu
        private void SetToolStripMenuClickEvents()
        {
            // indirect callings
            SetCheckToolStripMenuList();

            // Attach the event handlers
            mnuSolid9.Click += new EventHandler(this.mnuSolid_Click);
            // Each += adds another subscription, so this method must run only once per control; a
            // second call would make every item run its main-form command twice per click.
            mnuSolidGray9.Click += new EventHandler(this.mnuSolidGray_Click);
            mnuTransparent9.Click += new EventHandler(this.mnuTransparent_Click);
            mnuWireMesh9.Click += new EventHandler(this.mnuWireMesh_Click);

            // The smoothing and organic items below forward to main-form items whose names do not
            // match their own; the handlers themselves show the exact targets.
            mnuAutoSmooth9.Click += new EventHandler(this.mnuAutoSmooth_Click);
            mnuHardenEdges9.Click += new EventHandler(this.mnuHardenEdges_Click);
            mnuSoftenEdges9.Click += new EventHandler(this.mnuSoftenEdges_Click);

            mnuHardEdges9.Click += new EventHandler(this.mnuHardEdges_Click);
            mnuOrganic9.Click += new EventHandler(this.mnuOrganic_Click);
            mnuEnableMatCap9.Click += new EventHandler(this.mnuEnableMatCap_Click);
        

            mnuTextureVisible9.Click += new EventHandler(this.mnuTextureVisible_Click);
            mnuVertexColorRenderEnabled9.Click += new EventHandler(this.mnuVertexColorRenderEnabled_Click);

            mnuNormalEdges9.Click += new EventHandler(this.mnuNormalEdges_Click);
            mnuSharpEdges9.Click += new EventHandler(this.mnuSharpEdges_Click);
            mnuSmoothEdges9.Click += new EventHandler(this.mnuSmoothEdges_Click);

            mnuAutoSubdCrease9.Click += new System.EventHandler(this.mnuAutoSubdCrease_Click);

            mnuIsolateSelection9.Click += new EventHandler(this.mnuIsolateSelection_Click);
            // The Unhide item is wired to mnuUndeSubset_Click, spelled as written, which forwards
            // to the main form's mnuUnhideSubset.
            mnuUnhideSubset9.Click += new EventHandler(this.mnuUndeSubset_Click);
            mnuUnfreezeSubset9.Click += new EventHandler(this.mnuUnfreezeSubset_Click);
            mnuHide9.Click += new EventHandler(this.mnuHide_Click);
            mnuFreeze9.Click += new EventHandler(this.mnuFreeze_Click);

            mnuDuplicate9.Click += new EventHandler(this.mnuDuplicate_Click);
            mnuSplit9.Click += new EventHandler(this.mnuSplit_Click);

            mnuCombine9.Click += new EventHandler(this.mnuCombine_Click);
            mnuCombineMergeMeshes9.Click += new EventHandler(this.mnuCombineMergeMeshes_Click);


            // These four items are the only ones in this method bound to handlers that act on the
            // clicked object directly instead of forwarding to a main-form item.
            mnuAddToRetopoReferenceList9.Click += new System.EventHandler(mnuAddToRetopoReferenceList_Click);
            mnuRemoveFromRetopoReferenceList9.Click += new System.EventHandler(mnuRemoveFromRetopoReferenceList_Click);
            mnuSetAsMorphTarget9.Click += new System.EventHandler(mnuSetAsMorphTarget_Click);
            mnuCopy9.Click += new System.EventHandler(mnuCopy_Click);

            mnuInstantInstance9.Click += new EventHandler(this.mnuInstantInstance_Click);
            mnuMirrorInstanceX9.Click += new EventHandler(this.mnuMirrorInstanceX_Click);
            mnuMirrorInstanceY9.Click += new EventHandler(this.mnuMirrorInstanceY_Click);
            mnuMirrorInstanceZ9.Click += new EventHandler(this.mnuMirrorInstanceZ_Click);
            mnuUpdateMirrorInstance9.Click += new EventHandler(this.mnuUpdateMirrorInstance_Click);
            mnuDeinstance9.Click += new EventHandler(this.mnuDeinstance_Click);

           mnuCalSymmX9.Click += new EventHandler(this.mnuCalSymmX_Click);
            mnuCalSymmY9.Click += new EventHandler(this.mnuCalSymmY_Click);
            mnuCalSymmZ9.Click += new EventHandler(this.mnuCalSymmZ_Click);

            mnuToggleSubd9.Click += new EventHandler(this.mnuToggleSubd_Click);
            mnuCollapseSubd9.Click += new EventHandler(this.mnuCollapseSubd_Click);
            mnuIncreaseSubd9.Click += new EventHandler(this.mnuIncreaseSubd_Click);
            mnuDecreaseSubd9.Click += new EventHandler(this.mnuDecreaseSubd_Click);
            // The fixed-level items for levels 0 through 8 each have their own handler and their
            // own main-form target; no shared handler takes the level as a parameter.
            mnuSubd09.Click += new EventHandler(this.mnuSubd0_Click);
            mnuSubd19.Click += new EventHandler(this.mnuSubd1_Click);
            mnuSubd29.Click += new EventHandler(this.mnuSubd2_Click);
            mnuSubd39.Click += new EventHandler(this.mnuSubd3_Click);
            mnuSubd49.Click += new EventHandler(this.mnuSubd4_Click);
            mnuSubd59.Click += new EventHandler(this.mnuSubd5_Click);
            mnuSubd69.Click += new EventHandler(this.mnuSubd6_Click);
            mnuSubd79.Click += new EventHandler(this.mnuSubd7_Click);
            mnuSubd89.Click += new EventHandler(this.mnuSubd8_Click);

            mnuSymmetryCut9.Click += new EventHandler(this.mnuSymmetryCut_Click);

            mnuRetopoModeEnabled9.Click += new EventHandler(this.mnuRetopoModeEnabled_Click);
            mnuSoftSelectionEnabled9.Click += new EventHandler(this.mnuSoftSelectionEnabled_Click);
            mnuSymmetryEnabled9.Click += new EventHandler(this.mnuSymmetryEnabled_Click);
            mnuAOEnabled9.Click += new EventHandler(this.mnuAOEnabled_Click);
            mnuFogEnabled9.Click += new EventHandler(this.mnuFogEnabled_Click);
            mnuPreviewEnabled9.Click += new EventHandler(this.mnuPreviewEnabled_Click);
            mnuSilhouetteEnabled9.Click += new EventHandler(this.mnuSilhouetteEnabled_Click);

            // These handlers only forward the click; no check mark on any context item is set or
            // cleared in this method.
            mnuCullBack9.Click += new EventHandler(this.mnuCullBack_Click);
            mnuCullFront9.Click += new EventHandler(this.mnuCullFront_Click);
            mnuCullNone9.Click += new EventHandler(this.mnuCullNone_Click);

            mnuWindowList9.Click += new EventHandler(mnuWindowList_Click);

            // The selection-shape items map one to one onto the main form's marquee and selection
            // items.
            mnuRectangleSelection9.Click += new EventHandler(this.mnuRectangleSelection_Click);
            mnuCircleSelection9.Click += new EventHandler(this.mnuCircleSelection_Click);
            mnuLassoSelection9.Click += new EventHandler(this.mnuLassoSelection_Click);
            mnuFenceSelection9.Click += new EventHandler(this.mnuFenceSelection_Click);
            mnuCrossingSelection9.Click += new EventHandler(this.mnuCrossingSelection_Click);
            mnuWindowSelection9.Click += new EventHandler(this.mnuWindowSelection_Click);


            mnuSnappingEnabled9.Click += new EventHandler(this.mnuSnappingEnabled_Click);
            mnuGridPointSnapping9.Click += new EventHandler(this.mnuGridPointSnapping_Click);
            mnuGridLineSnapping9.Click += new EventHandler(this.mnuGridLineSnapping_Click);
            mnuVertexSnapping9.Click += new EventHandler(this.mnuVertexSnapping_Click);
            mnuEdgeSnapping9.Click += new EventHandler(this.mnuEdgeSnapping_Click);
            mnuEdgeMidPointSnapping9.Click += new EventHandler(this.mnuEdgeMidPointSnapping_Click);
            mnuFaceSnapping9.Click += new EventHandler(this.mnuFaceSnapping_Click);
            mnuPolygonCenterSnapping9.Click += new EventHandler(this.mnuPolygonCenterSnapping_Click);
            mnuSplineSnapping9.Click += new EventHandler(this.mnuSplineSnapping_Click);
            mnuObjectSnapping9.Click += new EventHandler(this.mnuObjectSnapping_Click);
            mnuMeshSnapping9.Click += new EventHandler(this.mnuMeshSnapping_Click);
            mnuPlaneSnapping9.Click += new EventHandler(this.mnuPlaneSnapping_Click);

            mnuToggleEdgeColor9.Click += new EventHandler(this.mnuToggleEdgeColor_Click);

            // Closed clears menuShown, which gates UpdateMenuItemCheckedState; the Closing handler
            // is empty and leaves Cancel at false, so closing always proceeds.
            contextMenuStrip1.Closing += new ToolStripDropDownClosingEventHandler(contextMenuStrip1_Closing);
            contextMenuStrip1.Closed += new ToolStripDropDownClosedEventHandler(contextMenuStrip1_Closed);
        }


        private void contextMenuStrip1_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {

            // Once this is false, UpdateMenuItemCheckedState does nothing until something sets
            // menuShown true again.
            menuShown = false;
         
        }

        private void contextMenuStrip1_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {

        }

        /// <summary>
        /// Refreshes the object selection menus only while the context menu is open, calling
        /// ShowObjectSelectionMenus9 with no source control and a last argument of true, unlike
        /// btnObjectOpt_Click, which passes the button and false.
        /// </summary>
        private void UpdateMenuItemCheckedState()
        {
            if (menuShown)
            {
                this.ShowObjectSelectionMenus9(null, null, null, true);
            }
        }

        #region handle menu item click physical operations

        // The actual methods that handle the click events
        private void mnuSolid_Click(object sender, System.EventArgs e)
        {
            // Each forwarding handler below raises the matching main-form item through
            // PerformClick, so the command and its side effects stay in the main form's own Click
            // handler; sender and e are ignored.
            mainForm.mnuModelingSolid.PerformClick();
        }

        private void mnuSolidGray_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuModelingSolidGray.PerformClick();
        }

        private void mnuTransparent_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuModelingTransparent.PerformClick();
        }

        private void mnuWireMesh_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuModelingWireMesh.PerformClick();
        }

        private void mnuAutoSmooth_Click(object sender, System.EventArgs e)
        {
            // The auto-smooth item runs mnuClearObjectOrganicFlag, a target whose name differs
            // from this item's.
            mainForm.mnuClearObjectOrganicFlag.PerformClick();
        }
        private void mnuHardenEdges_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuHardenEdge.PerformClick();
        }
        private void mnuSoftenEdges_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSoftenEdges.PerformClick();
        }

        private void mnuHardEdges_Click(object sender, System.EventArgs e)
        {
            // Forwards to mnuClearObjectOrganicFlag2, a different item from the one
            // mnuAutoSmooth_Click uses; mnuOrganic_Click below uses mnuSetObjectOrganicFlag
            // instead.
            mainForm.mnuClearObjectOrganicFlag2.PerformClick();
        }
        private void mnuOrganic_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSetObjectOrganicFlag.PerformClick();
        }
        private void mnuEnableMatCap_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuEnableMatCap.PerformClick();
        }
        private void mnuAutoSubdCrease_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuAutoSubdCrease.PerformClick();
        }
      
        private void mnuTextureVisible_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuModelingToggleTextureVisible.PerformClick();
        }
        private void mnuVertexColorRenderEnabled_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuEnableVertexColorRender.PerformClick();
        }


        private void mnuNormalEdges_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuNormalEdges.PerformClick();
        }
        private void mnuSharpEdges_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSharpEdges.PerformClick();
        }
        private void mnuSmoothEdges_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSmoothEdges.PerformClick();
        }

        private void mnuIsolateSelection_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuIsolateSelection.PerformClick();
        }
        private void mnuUndeSubset_Click(object sender, System.EventArgs e)
        {
            // Reached from mnuUnhideSubset9 through the handler name as written.
            mainForm.mnuUnhideSubset.PerformClick();
        }
        private void mnuUnfreezeSubset_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuUnfreezeSubset.PerformClick();
        }
        private void mnuHide_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuModelingHideSelection.PerformClick();
        }
        private void mnuFreeze_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuFreezeMeshes.PerformClick();
        }

        private void mnuDuplicate_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuModelingDuplicate.PerformClick();
        }
        private void mnuSplit_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuModelingSplit.PerformClick();
        }

        private void mnuCombine_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuCombineObjects.PerformClick();
        }
        private void mnuCombineMergeMeshes_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuCombineFlattenObjects.PerformClick();
        }


        private void mnuAddToRetopoReferenceList_Click(object sender, System.EventArgs e)
        {
            // When the main form's customization linking is on, LinkMenuItemToShortcutTool
            // receives the clicked item as sender, and the retopo list is left unchanged.
            if (this.mainForm.LinkToCustomizationOnMenuItemClick)
            {
                this.graphicWindow.LinkMenuItemToShortcutTool(sender);
            }
            else
            {
                // A single object in chOneNew takes precedence over the selection: if both are
                // set, only chOneNew is added, and if both are null, the click does nothing.
                if (chOneNew != null)
                {
                    this.graphicWindow.modelDesigner.sceneExplorerControl.AddToRetopoReferenceList(this.chOneNew);
                }
                else if (selectedChs != null)
                {
                    // The whole selectedChs collection goes to the scene explorer in one call.
                    this.graphicWindow.modelDesigner.sceneExplorerControl.AddRetopoRefernceObjects(this.selectedChs);
                }
            }
        }
        private void mnuRemoveFromRetopoReferenceList_Click(object sender, System.EventArgs e)
        {
            if (this.mainForm.LinkToCustomizationOnMenuItemClick)
            {
                this.graphicWindow.LinkMenuItemToShortcutTool(sender);
            }
            else
            {
                // Same precedence as the add handler: chOneNew first, then selectedChs, and
                // nothing when both are null.
                if (chOneNew != null)
                {
                    this.graphicWindow.modelDesigner.sceneExplorerControl.RemoveFromRetopoReferenceList(this.chOneNew);
                }
                else if (this.selectedChs != null)
                {
                    this.graphicWindow.modelDesigner.sceneExplorerControl.RemoveRetopoRefernceObjects(this.selectedChs);
                }
            }
        }
        private void mnuSetAsMorphTarget_Click(object sender, System.EventArgs e)
        {
            if (this.mainForm.LinkToCustomizationOnMenuItemClick)
            {
                this.graphicWindow.LinkMenuItemToShortcutTool(sender);
            }
            else
            {
                // Unlike the retopo handlers, this one has no fallback to selectedChs, so the
                // click is ignored when chOneNew is null.
                if (chOneNew != null)
                {
                    this.graphicWindow.modelDesigner.sceneExplorerControl.SetAsMorphTarget(this.chOneNew);
                }
            }
        }
        private void mnuCopy_Click(object sender, System.EventArgs e)
        {
            if (this.mainForm.LinkToCustomizationOnMenuItemClick)
            {
                this.graphicWindow.LinkMenuItemToShortcutTool(sender);
            }
            else
            {
                // Copy also acts only on chOneNew and ignores any selection list.
                if (chOneNew != null)
                {
                    this.graphicWindow.modelDesigner.sceneExplorerControl.Copy(this.chOneNew);
                }
            }
        }

        private void mnuInstantInstance_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuCreateInstantInstance.PerformClick();
        }
        private void mnuMirrorInstanceX_Click(object sender, System.EventArgs e)
        {
            // The X mirror item forwards to mnuCreateMirrorInstance, which has no axis suffix,
            // while Y and Z use suffixed items.
            mainForm.mnuCreateMirrorInstance.PerformClick();
        }
        private void mnuMirrorInstanceY_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuCreateMirrorInstanceY.PerformClick();
        }
        private void mnuMirrorInstanceZ_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuCreateMirrorInstanceZ.PerformClick();
        }
        private void mnuUpdateMirrorInstance_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuUpdateMirrorInstance.PerformClick();
        }
        private void mnuDeinstance_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuDeinstance.PerformClick();
        }


        private void mnuCalSymmX_Click(object sender, System.EventArgs e)
        {
            // The X item forwards to mnuCalculateSymmetryFromTwoVertices, while Y and Z use
            // mnuCalSymmY and mnuCalSymmZ.
            mainForm.mnuCalculateSymmetryFromTwoVertices.PerformClick();
        }
        private void mnuCalSymmY_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuCalSymmY.PerformClick();
        }
        private void mnuCalSymmZ_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuCalSymmZ.PerformClick();
        }

        private void mnuToggleSubd_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuToggleSubdivision.PerformClick();
        }
        private void mnuCollapseSubd_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuCollapseSubdivision.PerformClick();
        }
        private void mnuIncreaseSubd_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuIncreaseSubd.PerformClick();
        }
        private void mnuDecreaseSubd_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuDecreaseSubd.PerformClick();
        }
        private void mnuSubd0_Click(object sender, System.EventArgs e)
        {
            // Each level item forwards to the main-form item with the same number, from
            // mnuSubdivision0 to mnuSubdivision8.
            mainForm.mnuSubdivision0.PerformClick();
        }
        private void mnuSubd1_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSubdivision1.PerformClick();
        }
        private void mnuSubd2_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSubdivision2.PerformClick();
        }
        private void mnuSubd3_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSubdivision3.PerformClick();
        }
        private void mnuSubd4_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSubdivision4.PerformClick();
        }
        private void mnuSubd5_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSubdivision5.PerformClick();
        }
        private void mnuSubd6_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSubdivision6.PerformClick();
        }
        private void mnuSubd7_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSubdivision7.PerformClick();
        }
        private void mnuSubd8_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuSubdivision8.PerformClick();
        }

        private void mnuSymmetryCut_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSymmetryCutList.PerformClick();
        }


        private void mnuRetopoModeEnabled_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuRetopoModeEnabled.PerformClick();
        }
        private void mnuSoftSelectionEnabled_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSoftSelectionEnabled.PerformClick();
        }
        private void mnuSymmetryEnabled_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSymmetryEnabled.PerformClick();
        }
        private void mnuAOEnabled_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuAOEnabled.PerformClick();
        }
        private void mnuFogEnabled_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuFogEnabled.PerformClick();
        }
        private void mnuPreviewEnabled_Click(object sender, System.EventArgs e)
        {
            // Preview and silhouette forward to mnuPreview and mnuSilhouette, which lack the
            // Enabled suffix of the targets beside them.
            this.mainForm.mnuPreview.PerformClick();
        }
        private void mnuSilhouetteEnabled_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSilhouette.PerformClick();
        }


        private void mnuCullBack_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuModelingCullBackFacing.PerformClick();
        }
        private void mnuCullFront_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuModelingCullFrontFacing.PerformClick();
        }
        private void mnuCullNone_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuModelingCullNone.PerformClick();
        }

        private void mnuWindowList_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuWindowList.PerformClick();
        }

        private void mnuRectangleSelection_Click(object sender, System.EventArgs e)
        {
            // Rectangle selection forwards to mnuSqareMarquee, spelled as on the main form.
            mainForm.mnuSqareMarquee.PerformClick();
        }
        private void mnuCircleSelection_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuCircleMarquee.PerformClick();
        }


        private void mnuLassoSelection_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuLassoMarquee.PerformClick();
        }
        private void mnuFenceSelection_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuFenceMarquee.PerformClick();
        }
        private void mnuCrossingSelection_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuCrossingSelection.PerformClick();
        }
        private void mnuWindowSelection_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuWindowSelection.PerformClick();
        }

        private void mnuSnappingEnabled_Click(object sender, System.EventArgs e)
        {
            // The snapping items map one to one onto mnuSnapping items; the enable item targets
            // mnuSnappingEnable.
            this.mainForm.mnuSnappingEnable.PerformClick();
        }
        private void mnuGridPointSnapping_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSnappingGridPoint.PerformClick();
        }
        private void mnuGridLineSnapping_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSnappingGridLine.PerformClick();
        }
        private void mnuVertexSnapping_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSnappingVertex.PerformClick();
        }
        private void mnuEdgeSnapping_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSnappingEdge.PerformClick();
        }
        private void mnuEdgeMidPointSnapping_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSnappingEdgeMidPoint.PerformClick();
        }
        private void mnuFaceSnapping_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSnappingFace.PerformClick();
        }
        private void mnuPolygonCenterSnapping_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSnappingPolygonCenter.PerformClick();
        }
        private void mnuSplineSnapping_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSnappingSpline.PerformClick();
        }
        private void mnuObjectSnapping_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSnappingObject.PerformClick();
        }
        private void mnuMeshSnapping_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSnappingMesh.PerformClick();
        }
        private void mnuPlaneSnapping_Click(object sender, System.EventArgs e)
        {
            this.mainForm.mnuSnappingPlane.PerformClick();
        }


        private void mnuToggleEdgeColor_Click(object sender, System.EventArgs e)
        {
            mainForm.mnuModelingToggleEdgeColor.PerformClick();
        }

        #endregion


        internal void BuiltMainMenuStrip()
        {
            // The wrapper takes menuStrip1 as the strip to fill and mainMenu1 as its source; its
            // constructor builds the strip at once by calling Construct.
            mainMenuStripUnit = new MenuStripUnit_Main(this.mainForm, this.mainForm.menuStrip1, this.mainForm.mainMenu1);
            // This adds a subscription on each call, so calling this method twice would make
            // OnContextMenuStripOpened run twice per opening.
            this.contextMenuStrip1.Opened += new EventHandler(this.graphicWindow.OnContextMenuStripOpened);
        }


        // Update Scene Exploerer and Viewport toolstrip menus
        public void UpdateCheckState_mainMenuStripUnit()
        {
            // Both null checks make this a no-op before BuiltMainMenuStrip has run or when the
            // form has no MainMenuStrip; the shown flag limits the work to a strip that is
            // displayed.
            if (this.mainForm.MainMenuStrip != null && this.mainMenuStripUnit != null)
            {
                if (this.mainMenuStripUnit.shown)
                {
                    mainMenuStripUnit.UpdateCheckState();
                }
            }
        }
        // Update Scene Exploerer and Viewport toolstrip menus
        public void Update_mainMenuStripUnit()
        {
            // Unlike the check-state update, this rebuild runs whether or not the strip is shown,
            // so the recent-file and composite-tool lists are current at the next display.
            if (this.mainForm.MainMenuStrip != null && this.mainMenuStripUnit != null)
            {
                mainMenuStripUnit.Update();
            }
        }

        // Update GUI base on ModelingDesigner current ObjectMode
        public void SetGUIBaseOnObjectMode()
        {
            if (this.mainForm.MainMenuStrip != null && this.mainMenuStripUnit != null)
            {
                mainMenuStripUnit.SetGUIBaseOnObjectMode();
            }
        }

        /// <summary>
        /// Precondition: BuiltMainMenuStrip must have run, because mainMenuStripUnit is used here,
        /// and in ToggleTest, without a null check.
        /// </summary>
        public void CloseMainMenuStrip()
        {
            mainMenuStripUnit.Close();
        }


        public void ToggleTest()
        {
            mainMenuStripUnit.ToggleTest();
        }

        public void OnMenuItemsChanged()
        {
            // The main strip is rebuilt at once, but custom strips are only flagged; each one is
            // reconstructed the next time ShowMenuStrip shows it.
            Update_mainMenuStripUnit();
            this.menuRefreshNeeded = true;

            foreach (object obj in tb_MenuItem_StripUnit.Values)
            {
                // Every value in tb_MenuItem_StripUnit must be a MenuStripUnit, or this cast
                // throws InvalidCastException.
                MenuStripUnit bb = (MenuStripUnit)obj;
                bb.refreshNeeded = true;
            }
        }

        // Show custom menu strips
        public void ShowMenuStrip(object sender)
        {
            // A Hashtable returns null for a missing key, so the first show for a given sender
            // takes the creation branch; the sender object itself is the cache key.
            MenuStripUnit menuStripUnit = (MenuStripUnit)tb_MenuItem_StripUnit[sender];

            if (menuStripUnit == null)
            {
                menuStripUnit = new MenuStripUnit(this.mainForm, sender);
                tb_MenuItem_StripUnit[sender] = menuStripUnit;
            }
            else
            {
                // A stale unit is rebuilt and its flag cleared, while an up-to-date one only
                // refreshes its check marks. For example, after OnMenuItemsChanged the next show
                // calls Construct, and the show after that only calls UpdateCheckState.
                if (menuStripUnit.refreshNeeded)
                {
                    menuStripUnit.Construct();
                    menuStripUnit.refreshNeeded = false;
                }
                else
                {
                    menuStripUnit.UpdateCheckState();
                }
            }

            // Show runs on all three paths: new, rebuilt or refreshed.
            menuStripUnit.Show();
          
        }


        /* Handle idle events of the graphic form. */
        internal void OnLoopTimerClick()
        {
            try
            {
                // The work is throttled and runs only after more than idleTimeThreshold has passed
                // since idleStartTime. With a start of 10.0 and a threshold of 0.5, a tick at 10.3
                // does nothing, and a tick at 10.6 runs and moves the start to 10.6.
                if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime)
                    - idleStartTime > idleTimeThreshold)
                {
                    // The start is reset before the refreshes run, so if one of them throws, the
                    // next attempt still waits a full threshold.
                    idleStartTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

                    // context menu
                    if (tb_miExtra_miOriginal != null)
                    {
                        // The context menu refresh runs only when tb_miExtra_miOriginal exists,
                        // and it passes null sources with a final argument of true.
                        ShowContextMenu9(null, null, true);
                    }

                    // tookbar menu
                    UpdateCheckState_mainMenuStripUnit();
                    // The static check-state refresh of MenuStripUnit runs after the instance
                    // refresh of the main strip; any exception from either call is caught below
                    // and discarded.
                    MenuStripUnit.UpdateCheckState_Static();
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Reads a static member of MenuStripUnit, so the answer is class-wide and not tied to this
        /// control.
        /// </summary>
        public bool IsAnyContextMenuShown
        {
            get
            {
                return MenuStripUnit.IsAnyContextMenuShown;
            }
        }
        #endregion


        private void cbxSelectionMode_Click(object sender, EventArgs e)
        {
            // The event field is null when nobody has subscribed, which is why it is checked;
            // sender and e are passed through unchanged.
            if (this.oncbxSelectionMode_Click != null) 
            { this.oncbxSelectionMode_Click(sender, e); }
        }

        /// <summary>
        /// Opens the object options (the object context menu of the selection) at the cursor.
        /// </summary>
        private void btnObjectOpt_Click(object sender, EventArgs e)
        {
            this.ShowObjectSelectionMenus9(btnObjectOpt, null, null, false);
        }


        /// <summary>
        /// Holds an orientation index and a position index together and has no behavior of its own.
        /// </summary>
        private class TransformContraintStyle
        {
            public int orientationIndex;
            public int positionIndex;
        }

      




        private partial class MenuStripUnit_Main
        {
            /// <summary>
            /// Shared by all instances; UpdateCheckState_Static refreshes it only when it is set
            /// and currently shown.
            /// </summary>
            static MenuStripUnit activeMenuStripUnit;
            public static void UpdateCheckState_Static()
            {
                if (activeMenuStripUnit != null && activeMenuStripUnit.shown)
                {
                    activeMenuStripUnit.UpdateCheckState();
                }
            }

            // Construct() is always invoked when a new main menu is shown
            public bool refreshNeeded = true;
            /// <summary>
            /// Read by UpdateCheckState_mainMenuStripUnit and UpdateCheckState_Static to skip the
            /// check-state work on strips that are not displayed.
            /// </summary>
            public bool shown;
            AnimationDesignForm mainForm;
            /// <summary>
            /// Source object of the menu structure; BuiltMainMenuStrip passes mainMenu1 here.
            /// </summary>
            public object objSrc;

            System.Windows.Forms.MenuStrip menuStrip;
           
            // mainMenu1 -> (copy) ContextMenuStrip
            Hashtable tb_miNew_miOriginal = new Hashtable();
            Hashtable tb_tmi_visible = new Hashtable();
            /// <summary>
            /// Maps each ObjectMode to an ArrayList of top-level ToolStripMenuItems that
            /// SetGUIBaseOnObjectMode shows only in that mode.
            /// </summary>
            Hashtable tb_objMode_tmi = new Hashtable();
            /// <summary>
            /// Maps a top-level ToolStripMenuItem to the MenuItem whose children fill its drop-down
            /// the first time it becomes visible.
            /// </summary>
            Hashtable tb_tmiTop_mi = new Hashtable();

            ToolStripMenuItem compositeToolTopMenuItem9;
            ArrayList compositeToolMenuItems9 = new ArrayList();

            ToolStripMenuItem recentFilesTopMenuItem9;
            ArrayList recentFilesMenuItems9 = new ArrayList();

            ToolStripMenuItem camerasTopMenuItem9;
            ArrayList camerasMenuItems9 = new ArrayList();

            // tg is for ToggleTest()
            bool tg = false;


            /// <summary>
            /// Set to true by the strip's Leave event and cleared by its Enter event.
            /// </summary>
            bool cursorLeft = false;
            /// <summary>
            /// Close resets both flags, but only the second one decides whether Close also shuts
            /// open drop-downs.
            /// </summary>
            bool isDockWindowMenuMouseDown = false;
            bool isDockWindowMenuMouseDown2 = false;

            /// <summary>
            /// The strip is built once here, so a new instance is ready without a separate
            /// Construct call; menuStrip must not be null, because its BackColor is set first.
            /// </summary>
            public MenuStripUnit_Main(AnimationDesignForm mainForm,
                 System.Windows.Forms.MenuStrip menuStrip,
                object objSrc)
            {
                // added for added new requirements
                menuStrip.BackColor = GraphicWindow.MnuStripBackColor;

                this.mainForm = mainForm;
                this.objSrc = objSrc;
                this.menuStrip = menuStrip;

                // Set our custom renderer.
                this.menuStrip.Renderer = new NewColourRenderer();

                // Construct the menu strip
                Construct();

                this.menuStrip.MouseClick += new MouseEventHandler(
                 menuStrip_MouseClick);

                menuStrip.Leave += new EventHandler(menuStrip_Leave);
                menuStrip.Enter += new EventHandler(menuStrip_Enter);
            }

            public void Close()
            {
                isDockWindowMenuMouseDown = false;
                if (isDockWindowMenuMouseDown2)
                {
                    isDockWindowMenuMouseDown2 = false;
                    // Walks every top-level item and recurses through its drop-down tree.
                    foreach (ToolStripItem tmi in menuStrip.Items)
                    {
                        CloseDropDown(tmi);
                    }
                }
            }

            /// <summary>
            /// Closes an item's drop-down and then recurses into each child, so nested submenus at
            /// any depth are closed parent first; separators and other items that are not menu
            /// items fail the type test and are skipped.
            /// </summary>
            void CloseDropDown(ToolStripItem tsi)
            {
                if (tsi is ToolStripMenuItem)
                {
                    ToolStripMenuItem tmiTop = (ToolStripMenuItem)tsi;
                    if (tmiTop.DropDown != null)
                    {
                        tmiTop.DropDown.Close();
                        foreach (ToolStripItem tmi in tmiTop.DropDownItems)
                        {
                            CloseDropDown(tmi);
                        }
                    }
                }
            }

            public void ToggleTest()
            {
                // Each call flips tg. Geometry and selections are visible while tg is true, and
                // action and sound while it is false, so starting from false, the first call shows
                // geometry and selections and hides action and sound.
                tg = !tg;
               
                foreach (ToolStripItem tsi in tb_miNew_miOriginal.Keys)
                {
                    // Every value of tb_miNew_miOriginal must be a MenuItem for this cast; items
                    // mapped to any other menu keep their visibility.
                    MenuItem mi = (MenuItem)tb_miNew_miOriginal[tsi];
                    if (mi == mainForm.mnuGeometry)
                    {
                        tsi.Visible = tg;
                    }
                    else if (mi == mainForm.mnuModelingSelections)
                    {
                        tsi.Visible = tg;
                    }
                    else if (mi == mainForm.mnuAction)
                    {
                        tsi.Visible = !tg;
                    }
                    else if (mi == mainForm.mnuSound)
                    {
                        tsi.Visible = !tg;
                    }
                }
            }
          

            private void menuStrip_Enter(object sender, EventArgs e)
            {
                cursorLeft = false;
            }

            private void menuStrip_Leave(object sender, EventArgs e)
            {
                cursorLeft = true;
            }
         
            private void menuStrip_MouseClick(object sender, MouseEventArgs e)
            {

            }
        
            public void SetGUIBaseOnObjectMode()
            {
                // Assumes graphicWindow is an AnimationDesignGraphicWindow, otherwise this cast
                // throws InvalidCastException.
                ModelDesigner.ObjectMode curObjectMode =
                    ((AnimationDesignGraphicWindow)this.mainForm.graphicWindow).modelDesigner.CurrentObjectMode;

                foreach (ModelDesigner.ObjectMode objMode in tb_objMode_tmi.Keys)
                {
                    ArrayList arrTmiTop = (ArrayList)tb_objMode_tmi[objMode];

                    foreach (ToolStripMenuItem tmiTop in arrTmiTop)
                    {
                        // A top-level item is made visible only while the current mode equals the
                        // mode it is listed under.
                        tmiTop.Visible = objMode == curObjectMode;

                        // Drop-downs are filled lazily, only when an item is visible, still has no
                        // children and has a mapped source MenuItem. For example, a top item
                        // mapped to a MenuItem with three children gets three AddMenuItem9 calls
                        // on its first display, and is skipped later once its drop-down holds
                        // items.
                        if (tmiTop.Visible && tmiTop.DropDownItems.Count == 0)
                        {
                            if (tb_tmiTop_mi[tmiTop] != null)
                            {
                                MenuItem mi = (MenuItem)tb_tmiTop_mi[tmiTop];
                                foreach (MenuItem menuItem in mi.MenuItems)
                                {
                                    AddMenuItem9(tmiTop, menuItem, null, false, true);
                                }
                                // Stay-open click handling and check signs are applied once per
                                // fill, after the loop over the children.
                                SetToolStripItemStayOpenClickEvent(tmiTop);
                                SetCheckToolStripMenuItemSign(tmiTop);
                            }
                        }
                    }

                }
            }

            public void Update()
            {

                // Collects the top-level items mapped to mnuRecentFiles or mnuCompositeTools in
                // two parallel lists, where index i of one matches index i of the other; the
                // Hashtable is not changed while its keys are enumerated.
                ArrayList arrTmiTop_recentFiles = new ArrayList();
                ArrayList arrMiTop_recentFiles = new ArrayList();

                foreach (ToolStripItem tmiTop in tb_miNew_miOriginal.Keys)
                {

                    if (tmiTop is ToolStripMenuItem)
                    {
                        ToolStripMenuItem tmiTopSub = (ToolStripMenuItem)tmiTop;

                        MenuItem item = (MenuItem)tb_miNew_miOriginal[tmiTop];

                        if (item == mainForm.mnuRecentFiles || item == mainForm.mnuCompositeTools)
                        {
                            arrTmiTop_recentFiles.Add(tmiTop);
                            arrMiTop_recentFiles.Add(item);
                        }
                    }
                }

                ArrayList itemsToBeRemoved = new ArrayList();
                for (int i = 0; i < arrTmiTop_recentFiles.Count; i++)
                {
                    ToolStripMenuItem tmiTop_file = (ToolStripMenuItem)arrTmiTop_recentFiles[i];
                    MenuItem item = (MenuItem)arrMiTop_recentFiles[i];

                    // The items are copied into dds before disposal, because disposing can change
                    // DropDownItems, and changing a collection during its foreach throws.
                    ArrayList dds = new ArrayList();
                    foreach (ToolStripItem dd in tmiTop_file.DropDownItems)
                    {
                        dds.Add(dd);
                        // The old items are also collected so they can be removed from
                        // tb_miNew_miOriginal, which is done only after all the rebuilding.
                        itemsToBeRemoved.Add(dd);
                    }

                    foreach (ToolStripItem removeItem in dds)
                    {
                        removeItem.Dispose();
                    }

                    // Rebuilds from the source MenuItem's current children, so a changed
                    // recent-file or composite-tool list appears at the next display.
                    foreach (MenuItem menuItem in item.MenuItems)
                    {
                        AddMenuItem9(tmiTop_file, menuItem, null, false, false);
                    }
                }


                // Removing the stale keys keeps ToggleTest and later Update calls from reaching
                // disposed items.
                foreach (ToolStripItem removeItem in itemsToBeRemoved)
                {
                    tb_miNew_miOriginal.Remove(removeItem);
                }


                // Camera entries are repopulated on every Update, after the recent-file and
                // composite-tool lists.
                PopulateCamerasMenu9();
            }

           
        }
    }

}
