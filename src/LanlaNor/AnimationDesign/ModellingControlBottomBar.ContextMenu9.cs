/*
 * Builds and shows the modelling viewport's context menu, with every item set to reflect the
 * current selection and the main form's matching settings. ShowObjectSelectionMenus9 runs first.
 * It resets all items and rebuilds the dynamic submenus when menuRefreshNeeded is set. It then
 * takes one of three paths: one selected object, several, or none. Each path sets the
 * object-specific checks and calls ShowContextMenu9, which copies global settings from mainForm's
 * menus. ShowContextMenu9 then either opens contextMenuStrip1 or, when only refreshing, re-syncs
 * the items in tb_miNew_miOriginal. SetCheckToolStripMenuList registers the check-style items in
 * checkToolStripMenuItems and hooks the strip's Closing event.
 */
using System.Windows.Forms;
using System.Collections;
using LanlaNor;
using LanlaNor.AnimationDesign;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModellingControlBottomBar : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Second half of the menu setup, always called at the end of ShowObjectSelectionMenus9
        /// after the object-specific checks are set. With forCheckStateUpdate false it opens the
        /// strip at ctrl or refPt. With true it only refreshes check, visible and enabled states on
        /// the items already built, so an open menu can follow changes without reopening.
        /// </summary>
        private void ShowContextMenu9(Control ctrl, ReferencePoint refPt, bool forCheckStateUpdate)
        {
            // Both render-option entries are disabled every time the menu is prepared, whatever
            // the selection.
            mnuRenderOptions19.Enabled = false;
            mnuRenderOptions29.Enabled = false;

            // The harden and soften entries only appear while the model designer is in edge mode;
            // in any other object mode both are hidden.
            mnuHardenEdges9.Visible = mnuSoftenEdges9.Visible =
                graphicWindow.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge;
            // Copies mnuAutoSmooth9's Enabled value, so this must run after the caller has decided
            // that value. For example, when nothing with a mesh is selected, the caller disables
            // AutoSmooth, and harden and soften become disabled along with it.
            mnuHardenEdges9.Enabled = mnuSoftenEdges9.Enabled = mnuAutoSmooth9.Enabled;

            // Re-enabled explicitly because the zero-selection path in ShowObjectSelectionMenus9
            // disables almost every item before calling here.
            mnuRetopoModeEnabled9.Enabled = true;
            mnuSoftSelectionEnabled9.Enabled = true;
            mnuSymmetryEnabled9.Enabled = true;

            // These duplicates hold no state of their own; each check is copied from the main
            // form's item, so the main form stays the single source of truth.
            mnuRetopoModeEnabled9.Checked = this.mainForm.mnuRetopoModeEnabled.Checked;
            mnuSoftSelectionEnabled9.Checked = this.mainForm.mnuSoftSelectionEnabled.Checked;
            mnuSymmetryEnabled9.Checked = this.mainForm.mnuSymmetryEnabled.Checked;

            // Each snapping mode is mirrored one to one from its main form entry, so the context
            // menu shows exactly the snapping flags currently in force.
            mnuSnappingEnabled9.Checked = this.mainForm.mnuSnappingEnable.Checked;
            mnuGridPointSnapping9.Checked = this.mainForm.mnuSnappingGridPoint.Checked;
            mnuGridLineSnapping9.Checked = this.mainForm.mnuSnappingGridLine.Checked;
            mnuVertexSnapping9.Checked = this.mainForm.mnuSnappingVertex.Checked;
            mnuEdgeSnapping9.Checked = this.mainForm.mnuSnappingEdge.Checked;
            mnuEdgeMidPointSnapping9.Checked = this.mainForm.mnuSnappingEdgeMidPoint.Checked;
            mnuFaceSnapping9.Checked = this.mainForm.mnuSnappingFace.Checked;
            mnuPolygonCenterSnapping9.Checked = this.mainForm.mnuSnappingPolygonCenter.Checked;
            mnuSplineSnapping9.Checked = this.mainForm.mnuSnappingSpline.Checked;
            mnuObjectSnapping9.Checked = this.mainForm.mnuSnappingObject.Checked;
            mnuMeshSnapping9.Checked = this.mainForm.mnuSnappingMesh.Checked;
            mnuPlaneSnapping9.Checked = this.mainForm.mnuSnappingPlane.Checked;

            // The marquee shape and the crossing and window selection modes are mirrored the same
            // way.
            mnuRectangleSelection9.Checked = this.mainForm.mnuSqareMarquee.Checked;
            mnuCircleSelection9.Checked = this.mainForm.mnuCircleMarquee.Checked;
            mnuLassoSelection9.Checked = this.mainForm.mnuLassoMarquee.Checked;
            mnuFenceSelection9.Checked = this.mainForm.mnuFenceMarquee.Checked;
            mnuCrossingSelection9.Checked = this.mainForm.mnuCrossingSelection.Checked;
            mnuWindowSelection9.Checked = this.mainForm.mnuWindowSelection.Checked;

            // Re-enabled for the same reason as the retopo entries above: the zero-selection path
            // has just disabled them.
            mnuAOEnabled9.Enabled = true;
            mnuFogEnabled9.Enabled = true;
            mnuPreviewEnabled9.Enabled = true;
            mnuSilhouetteEnabled9.Enabled = true;

            mnuAOEnabled9.Checked = this.mainForm.mnuAOEnabled.Checked;
            mnuFogEnabled9.Checked = this.mainForm.mnuFogEnabled.Checked;

            mnuPreviewEnabled9.Checked = this.mainForm.mnuPreview.Checked;
            mnuSilhouetteEnabled9.Checked = this.mainForm.mnuSilhouette.Checked;

            mnuWindowList9.Enabled = true;

            mnuMoreOptions9.Enabled = true;

            // All three cull entries are enabled and take their checks from the main form, so
            // whichever culling mode is active there shows as checked here.
            mnuCullBack9.Enabled = true;
            mnuCullFront9.Enabled = true;
            mnuCullNone9.Enabled = true;
            mnuCullBack9.Checked = this.mainForm.mnuModelingCullBackFacing.Checked;
            mnuCullFront9.Checked = this.mainForm.mnuModelingCullFrontFacing.Checked;
            mnuCullNone9.Checked = this.mainForm.mnuModelingCullNone.Checked;

            mnuMarqueeSelections9.Enabled = true;

            // Each ToolStrip entry in the marquee submenu is paired, through
            // tb_miExtra_miOriginal, with a legacy MenuItem that holds the real state.
            // ToolStripMenuItem has no radio mark, so a checked MenuItem with RadioCheck set
            // appears as CheckState.Indeterminate; any other MenuItem has its plain Checked value
            // copied. Entries whose lookup yields null stay enabled but keep their current check.
            foreach (ToolStripItem item in mnuMarqueeSelections9.DropDownItems)
            {
                if (item is ToolStripMenuItem)
                {
                    var tb_mnu = (ToolStripMenuItem)item;
                    tb_mnu.Enabled = true;
                    MenuItem mi = (MenuItem)tb_miExtra_miOriginal[tb_mnu];
                    if (mi != null)
                    {
                        if (mi.Checked && mi.RadioCheck)
                        {
                            tb_mnu.CheckState = CheckState.Indeterminate;
                        }
                        else
                        {
                            tb_mnu.Checked = mi.Checked;
                        }
                    }

                }
            }

            mnuSnappingOptions.Enabled = true;

            // Same pairing and radio-to-Indeterminate mapping as the marquee loop, applied to the
            // snapping options submenu.
            foreach (ToolStripItem item in mnuSnappingOptions9.DropDownItems)
            {
                if (item is ToolStripMenuItem)
                {
                    var tb_mnu = (ToolStripMenuItem)item;
                    tb_mnu.Enabled = true;
                    MenuItem mi = (MenuItem)tb_miExtra_miOriginal[tb_mnu];
                    if (mi != null)
                    {
                        if (mi.Checked && mi.RadioCheck)
                        {
                            tb_mnu.CheckState = CheckState.Indeterminate;
                        }
                        else
                        {
                            tb_mnu.Checked = mi.Checked;
                        }
                    }
                }
            }

            // The show path and the refresh path are exclusive: only the show path opens the strip
            // and sets menuShown, and only the refresh path walks tb_miNew_miOriginal.
            if (!forCheckStateUpdate)
            {
                SetCheckToolStripMenuItemSign();
                // With a control, the menu opens at the mouse position converted to that control's
                // client coordinates. Without one, refPt is used as-is, as coordinates relative to
                // mainForm.
                if (ctrl != null)
                {
                    this.contextMenuStrip1.Show(ctrl, ctrl.PointToClient(Cursor.Position));
                }
                else
                {
                    this.contextMenuStrip1.Show(mainForm, new System.Drawing.Point(refPt.X, refPt.Y));
                }
                // Set after Show, which returns without waiting for the menu to close; menuShown
                // therefore records an open menu rather than a finished interaction.
                menuShown = true;
            }
            else
            {
                // Every item registered in tb_miNew_miOriginal takes its check, Visible and
                // Enabled state from its paired MenuItem. This can override what the caller set;
                // for example, an item the reset loop enabled ends up disabled here if its
                // MenuItem is disabled.
                foreach (ToolStripItem item in tb_miNew_miOriginal.Keys)
                {
                    if (item is ToolStripMenuItem)
                    {
                        var tb_mnu = (ToolStripMenuItem)item;
                        MenuItem mnu = (MenuItem)tb_miNew_miOriginal[tb_mnu];
                        if (mnu != null)
                        {
                            if (mnu.Checked && mnu.RadioCheck)
                            {
                                tb_mnu.CheckState = CheckState.Indeterminate;
                            }
                            else
                            {
                                tb_mnu.Checked = mnu.Checked;
                            }
                            // Visible and Enabled are copied only on this refresh path; when the
                            // menu is being opened, these items keep the states set earlier.
                            tb_mnu.Visible = mnu.Visible;
                            tb_mnu.Enabled = mnu.Enabled;
                        }
                    }
                    else if (item is ToolStripSeparator)
                    {
                        // Separators have no check state, so only Visible and Enabled are copied.
                        var tb_mnu = (ToolStripSeparator)item;
                        MenuItem mnu = (MenuItem)tb_miNew_miOriginal[tb_mnu];
                        if (mnu != null)
                        {
                            tb_mnu.Visible = mnu.Visible;
                            tb_mnu.Enabled = mnu.Enabled;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the whole menu for the current selection and then delegates to
        /// ShowContextMenu9. The selection comes from the model designer, including lattice
        /// objects; the chsIn argument is not read here. One selected object gets exact checks.
        /// Several get the union of their states, with tri-state checks where they disagree. With
        /// none, almost everything is disabled.
        /// </summary>
        public void ShowObjectSelectionMenus9(Control ctrl, ReferencePoint refPt, ArrayList chsIn, bool forCheckStateUpdate)
        {
            // selectedChs and chOneNew are fields, so their values persist after this call and are
            // rewritten on every call.
            selectedChs = graphicWindow.modelDesigner.AllSelectedCharacters_IncludeLatticeObjects;
            chOneNew = null;

            CharacterHolder ch1 = null;
            CharacterHolder ch2 = null;

            // Resets every ToolStripMenuItem down to three levels of nesting to unchecked and
            // enabled. The branches below then only need to turn checks on or disable items.
            // Separators and anything nested deeper than three levels are left as they were.
            foreach (ToolStripItem mnu in contextMenuStrip1.Items)
            {
                if (mnu is ToolStripMenuItem)
                {
                    var mnu1 = ((ToolStripMenuItem)mnu);
                    mnu1.Checked = false;
                    mnu1.Enabled = true;

                    foreach (var mnu2 in mnu1.DropDownItems)
                    {
                        if (mnu2 is ToolStripMenuItem)
                        {
                            var mnu22 = (ToolStripMenuItem)mnu2;
                            mnu22.Checked = false;
                            mnu22.Enabled = true;

                            foreach (var mnu3 in mnu22.DropDownItems)
                            {
                                if (mnu3 is ToolStripMenuItem)
                                {
                                    var mnu32 = ((ToolStripMenuItem)mnu3);
                                    mnu32.Checked = false;
                                    mnu32.Enabled = true;
                                }
                            }
                        }
                    }
                }
            }

            // The dynamic submenus are rebuilt only when the menu is being opened and a refresh
            // was requested. The flag is cleared first, so the next call skips the rebuild unless
            // something sets it again. Clearing tb_miNew_miOriginal means the refresh path in
            // ShowContextMenu9 no longer syncs items registered before this rebuild.
            if (!forCheckStateUpdate && menuRefreshNeeded == true)
            {
                menuRefreshNeeded = false;
                tb_miNew_miOriginal.Clear();

                // When IsNotFullV3DF is true, the main menu submenu is hidden and not populated.
                if (AnimationDesignForm.IsNotFullV3DF)
                {
                    mnuMainMenu9.Visible = false;
                }
                else
                {
                    mnuMainMenu9.Visible = true;
                    PopulateMainMenu9();
                }

                PopulateViewportMenu9();

                SetExtraMenuText();
                SetToolStripItemStayOpenClickEvent();
            }

            // With exactly one object it moves into chOneNew and selectedChs is dropped; any other
            // count leaves chOneNew null and goes on to the multi- or zero-selection code.
            if (selectedChs.Count == 1)
            {
                chOneNew = (CharacterHolder)selectedChs[0];

                selectedChs = null;
            }
            else
            {
                chOneNew = null;
            }

            ch1 = chOneNew;
            // ch2 is the chMesh field. bSingleObject below is true only when it refers to the very
            // same holder as the selection, and the per-object operations depend on that.
            ch2 = chMesh;

            if (ch1 != null)
            {
                bool bSingleObject = ch2 == ch1;

                if (ch2 != null)
                {
                    Character ch2_character = ch2.character;

                    // Three render flags map to four exclusive modes; each is true only when the
                    // flags match exactly. For example, transparent and gray both set matches none
                    // of the four, so no display entry is checked.
                    bool bSolid = !ch2_character.drawInTransparent && !ch2_character.drawInGray && !ch2_character.drawInWireFrame;
                    bool bSolidGray = !ch2_character.drawInTransparent && ch2_character.drawInGray && !ch2_character.drawInWireFrame;
                    bool bTransparent = ch2_character.drawInTransparent && !ch2_character.drawInGray && !ch2_character.drawInWireFrame;
                    bool bWireMesh = !ch2_character.drawInTransparent && !ch2_character.drawInGray && ch2_character.drawInWireFrame;

                    mnuSolid9.Checked = bSolid;
                    mnuSolidGray9.Checked = bSolidGray;
                    mnuTransparent9.Checked = bTransparent;
                    mnuWireMesh9.Checked = bWireMesh;

                    // Hard edges and organic are complementary, so exactly one of the two is
                    // checked.
                    mnuHardEdges9.Checked = !ch2.isOrganicType;
                    mnuOrganic9.Checked = ch2.isOrganicType;

                    mnuEnableMatCap9.Checked = ch2.character.canRenderInMatCap;
                    mnuTextureVisible9.Checked = ch2.ShowTexture;
                    mnuVertexColorRenderEnabled9.Checked = ch2.VertexColorRenderEnabled;

                    // Sharp alone, soft alone, or neither gives one edge entry; with both flags
                    // set, none of the three is checked.
                    mnuNormalEdges9.Checked = !ch2.RenderInSharpEdges && !ch2.RenderInSoftEdges;
                    mnuSharpEdges9.Checked = ch2.RenderInSharpEdges && !ch2.RenderInSoftEdges;
                    mnuSmoothEdges9.Checked = !ch2.RenderInSharpEdges && ch2.RenderInSoftEdges;

                    mnuAutoSubdCrease9.Checked = ch2.autoSubdCrease;

                    // Subdivision, symmetry and retopo/morph operations are only offered when the
                    // selection is itself the mesh holder.
                    mnuSubd9.Enabled = bSingleObject;
                    mnuSymmetryCut9.Enabled = bSingleObject;
                    mnuCalSymm9.Enabled = bSingleObject;
                    mnuAddToRetopoReferenceList9.Enabled = bSingleObject;
                    mnuRemoveFromRetopoReferenceList9.Enabled = bSingleObject;
                    mnuSetAsMorphTarget9.Enabled = bSingleObject;

                    if (bSingleObject)
                    {
                        // Takes the highest subdivision level over all components, since one
                        // object shows a single level. For example, components at levels 1, 3 and
                        // 0 give 3, which checks mnuSubd39. No components gives 0. A level above 8
                        // checks nothing.
                        int subdLvMax = 0;

                        foreach (var comp in ch2.components)
                        {
                            int subdivLv = ((Component)comp).subdivisionLevel;

                            if (subdLvMax < subdivLv)
                            {
                                subdLvMax = subdivLv;
                            }
                        }

                        switch (subdLvMax)
                        {
                            case 0:
                                mnuSubd09.Checked = true;
                                break;
                            case 1:
                                mnuSubd19.Checked = true;
                                break;
                            case 2:
                                mnuSubd29.Checked = true;
                                break;
                            case 3:
                                mnuSubd39.Checked = true;
                                break;
                            case 4:
                                mnuSubd49.Checked = true;
                                break;
                            case 5:
                                mnuSubd59.Checked = true;
                                break;
                            case 6:
                                mnuSubd69.Checked = true;
                                break;
                            case 7:
                                mnuSubd79.Checked = true;
                                break;
                            case 8:
                                mnuSubd89.Checked = true;
                                break;
                        }
                    }
                } else
                {
                    // Without a mesh, every render and mesh-editing entry is disabled; only the
                    // symmetry calculation stays available, and only for lattice objects.
                    mnuSolid9.Enabled = false;
                    mnuSolidGray9.Enabled = false;
                    mnuTransparent9.Enabled = false;
                    mnuWireMesh9.Enabled = false;
                    mnuAutoSmooth9.Enabled = false;

                    mnuHardEdges9.Enabled = false;
                    mnuOrganic9.Enabled = false;
                    mnuEnableMatCap9.Enabled = false;
                    mnuTextureVisible9.Enabled = false;
                    mnuVertexColorRenderEnabled9.Enabled = false;

                    mnuNormalEdges9.Enabled = false;
                    mnuSharpEdges9.Enabled = false;
                    mnuSmoothEdges9.Enabled = false;

                    mnuAutoSubdCrease9.Enabled = false;
                    mnuInstance9.Enabled = false;
                    mnuSubd9.Enabled = false;
                    mnuSymmetryCut9.Enabled = false;

                    mnuCalSymm9.Enabled = ch1.IsLatticeObject;

                    mnuAddToRetopoReferenceList9.Enabled = false;
                    mnuRemoveFromRetopoReferenceList9.Enabled = false;
                    mnuSetAsMorphTarget9.Enabled = false;
                    mnuCopy9.Enabled = false;
                }

                // Split is allowed for any non-mesh object. A mesh object is only split when
                // chMesh is that same object; a null chMesh leaves it disabled.
                bool bSplit = false;

                if (!ch1.isMeshObject)
                {
                    bSplit = true;
                } else
                {
                    if (ch2 != null)
                    {
                        bSplit = bSingleObject;
                    }
                }

                mnuSplit9.Enabled = bSplit;
                // Combining needs at least two objects, so both combine entries are disabled for a
                // single selection.
                mnuCombine9.Enabled = false;
                mnuCombineMergeMeshes9.Enabled = false;

                mnuSelectionInfo9.Text = "##   1 object selected   ##";

                // Isolation, unhide-subset and unfreeze-subset checks mirror scene-wide flags, not
                // anything about the object itself.
                mnuIsolateSelection9.Checked = graphicWindow.modelDesigner.sceneMiscInfo.isIsolationSelectionOn.value;
                mnuUnhideSubset9.Checked = graphicWindow.modelDesigner.sceneMiscInfo.unhideSubsetOn.value;
                mnuUnfreezeSubset9.Checked = graphicWindow.modelDesigner.sceneMiscInfo.unfreezeSubsetOn.value;

                ShowContextMenu9(ctrl, refPt, forCheckStateUpdate);

                // Returns so that the multi- and zero-selection code below never runs for a single
                // object.
                return;
            }

            // selectNonMeshObjCount counts mesh objects that are not instances, cameras, guide
            // lines or lattices; selectNotMeshObjCount counts non-mesh objects.
            int selectNonMeshObjCount = 0;
            int selectNotMeshObjCount = 0;

            if (selectedChs != null && selectedChs.Count > 0)
            {
                foreach (CharacterHolder ch in selectedChs)
                {
                    if (!ch.isMeshObject)
                    {
                        selectNotMeshObjCount += 1;
                    }
                    else if (!ch.isInstance && !ch.IsCameraObject && !ch.isGuidLineObject && !ch.IsLatticeObject)
                    {
                        selectNonMeshObjCount += 1;
                    }
                }

                // Combine stays enabled from the reset if either count reaches 2. For example, two
                // plain meshes plus one non-mesh object keep it enabled, while one of each
                // disables it.
                if (selectNonMeshObjCount < 2 && selectNotMeshObjCount < 2)
                {
                    mnuCombine9.Enabled = false;
                    mnuCombineMergeMeshes9.Enabled = false;
                }

                bool multiCanRenderInMatCap = false;
                bool multiCanNotRenderInMatCap = false;
                bool multiTextureShow = false;
                bool multiTextureHide = false;
                bool multiVertexShow = false;
                bool multiVertexHide = false;

                // Display, edge and hardness checks form a union over all mesh objects, so several
                // can be checked together. For example, one solid and one wireframe object check
                // both Solid and Wire Mesh.
                ArrayList meshChs = GetMeshObjects();

                if (meshChs.Count > 0)
                {
                    bool multiAutoSubdCrease = false;
                    bool multiAutoSubdCreaseNot = false;

                    foreach (CharacterHolder meshCh in meshChs)
                    {
                        Character ch2_character = meshCh.character;

                        bool bSolid = !ch2_character.drawInTransparent && !ch2_character.drawInGray && !ch2_character.drawInWireFrame;
                        bool bSolidGray = !ch2_character.drawInTransparent && ch2_character.drawInGray && !ch2_character.drawInWireFrame;
                        bool bTransparent = ch2_character.drawInTransparent && !ch2_character.drawInGray && !ch2_character.drawInWireFrame;
                        bool bWireMesh = !ch2_character.drawInTransparent && !ch2_character.drawInGray && ch2_character.drawInWireFrame;

                        if (bSolid)
                        {
                            mnuSolid9.Checked = true;
                        }

                        if (bSolidGray)
                        {
                            mnuSolidGray9.Checked = true;
                        }

                        if (bTransparent)
                        {
                            mnuTransparent9.Checked = true;
                        }

                        if (bWireMesh)
                        {
                            mnuWireMesh9.Checked = true;
                        }

                        if (!meshCh.isOrganicType)
                        {
                            mnuHardEdges9.Checked = true;
                        }

                        if (meshCh.isOrganicType)
                        {
                            mnuOrganic9.Checked = true;
                        }

                        if (!meshCh.RenderInSharpEdges && !meshCh.RenderInSoftEdges)
                        {
                            mnuNormalEdges9.Checked = true;
                        }

                        if (meshCh.RenderInSharpEdges && !meshCh.RenderInSoftEdges)
                        {
                            mnuSharpEdges9.Checked = true;
                        }

                        if (!meshCh.RenderInSharpEdges && meshCh.RenderInSoftEdges)
                        {
                            mnuSmoothEdges9.Checked = true;
                        }

                        if (meshCh.character.canRenderInMatCap)
                        {
                            multiCanRenderInMatCap = true;
                        }
                        else
                        {
                            multiCanNotRenderInMatCap = true;
                        }

                        if (meshCh.ShowTexture)
                        {
                            multiTextureShow = true;
                        }
                        else
                        {
                            multiTextureHide = true;
                        }

                        if (meshCh.VertexColorRenderEnabled)
                        {
                            multiVertexShow = true;
                        }
                        else
                        {
                            multiVertexHide = true;
                        }

                        if (meshCh.autoSubdCrease)
                        {
                            multiAutoSubdCrease = true;
                        }
                        else
                        {
                            multiAutoSubdCreaseNot = true;
                        }
                    }

                    // Tri-state rule, repeated for MatCap, texture and vertex colour: mixed values
                    // give Indeterminate, and uniform values give a plain check or none. For
                    // example, two objects with auto crease and one without show Indeterminate.
                    if (multiAutoSubdCrease && multiAutoSubdCreaseNot)
                    {
                        mnuAutoSubdCrease9.CheckState = CheckState.Indeterminate;
                    }
                    else if (multiAutoSubdCrease)
                    {
                        mnuAutoSubdCrease9.Checked = true;
                    }
                    else if (multiAutoSubdCreaseNot)
                    {
                        mnuAutoSubdCrease9.Checked = false;
                    }

                    if (multiCanRenderInMatCap && multiCanNotRenderInMatCap)
                    {
                        mnuEnableMatCap9.CheckState = CheckState.Indeterminate;
                    }
                    else if (multiCanRenderInMatCap)
                    {
                        mnuEnableMatCap9.Checked = true;
                    }
                    else if (multiCanNotRenderInMatCap)
                    {
                        mnuEnableMatCap9.Checked = false;
                    }
                    else
                    {
                        mnuEnableMatCap9.Checked = false;
                        mnuEnableMatCap9.Enabled = false;
                    }

                    if (multiTextureShow && multiTextureHide)
                    {
                        mnuTextureVisible9.CheckState = CheckState.Indeterminate;
                    }
                    else if (multiTextureShow)
                    {
                        mnuTextureVisible9.Checked = true;
                    }
                    else if (multiTextureHide)
                    {
                        mnuTextureVisible9.Checked = false;
                    }
                    else
                    {
                        mnuTextureVisible9.Checked = false;
                        mnuTextureVisible9.Enabled = false;
                    }

                    if (multiVertexShow && multiVertexHide)
                    {
                        mnuVertexColorRenderEnabled9.CheckState = CheckState.Indeterminate;
                    }
                    else if (multiVertexShow)
                    {
                        mnuVertexColorRenderEnabled9.Checked = true;
                    }
                    else if (multiVertexHide)
                    {
                        mnuVertexColorRenderEnabled9.Checked = false;
                    }
                    else
                    {
                        mnuVertexColorRenderEnabled9.Checked = false;
                        mnuVertexColorRenderEnabled9.Enabled = false;
                    }
                }
                else
                {
                    // With no mesh among the selection, every render and mesh-editing entry is
                    // disabled, the same set as the single-object case minus copy.
                    mnuSolid9.Enabled = false;
                    mnuSolidGray9.Enabled = false;
                    mnuTransparent9.Enabled = false;
                    mnuWireMesh9.Enabled = false;
                    mnuAutoSmooth9.Enabled = false;

                    mnuHardEdges9.Enabled = false;
                    mnuOrganic9.Enabled = false;
                    mnuEnableMatCap9.Enabled = false;
                    mnuTextureVisible9.Enabled = false;
                    mnuVertexColorRenderEnabled9.Enabled = false;

                    mnuNormalEdges9.Enabled = false;
                    mnuSharpEdges9.Enabled = false;
                    mnuSmoothEdges9.Enabled = false;

                    mnuAutoSubdCrease9.Enabled = false;
                    mnuInstance9.Enabled = false;
                    mnuSubd9.Enabled = false;
                    mnuSymmetryCut9.Enabled = false;

                    mnuCalSymm9.Enabled = false;
                    mnuAddToRetopoReferenceList9.Enabled = false;
                    mnuRemoveFromRetopoReferenceList9.Enabled = false;
                    mnuSetAsMorphTarget9.Enabled = false;
                }

                // Copy and morph target are never offered with several objects, whatever the
                // meshes allow.
                mnuCopy9.Enabled = false;
                mnuSetAsMorphTarget9.Enabled = false;

                // Keeps only the selected holders that are their own mesh object according to
                // GetMeshObject, matching the bSingleObject test of the single-object path.
                ArrayList meshObjs = new ArrayList();
                foreach (CharacterHolder ch in selectedChs)
                {
                    if (GetMeshObject(ch) == ch)
                    {
                        meshObjs.Add(ch);
                    }
                }

                if (meshObjs.Count > 0)
                {
                    int subdLvMax = 0;

                    foreach (var item in meshObjs)
                    {
                        foreach (var comp in ((CharacterHolder)item).components)
                        {
                            int subdivLv = ((Component)comp).subdivisionLevel;

                            if (subdLvMax < subdivLv)
                            {
                                subdLvMax = subdivLv;
                            }

                            // Unlike the single-object path, every component's own level is
                            // checked, so levels 0 and 2 across the selection check both mnuSubd09
                            // and mnuSubd29. Levels above 8 check nothing.
                            switch (subdivLv)
                            {
                                case 0:
                                    mnuSubd09.Checked = true;
                                    break;
                                case 1:
                                    mnuSubd19.Checked = true;
                                    break;
                                case 2:
                                    mnuSubd29.Checked = true;
                                    break;
                                case 3:
                                    mnuSubd39.Checked = true;
                                    break;
                                case 4:
                                    mnuSubd49.Checked = true;
                                    break;
                                case 5:
                                    mnuSubd59.Checked = true;
                                    break;
                                case 6:
                                    mnuSubd69.Checked = true;
                                    break;
                                case 7:
                                    mnuSubd79.Checked = true;
                                    break;
                                case 8:
                                    mnuSubd89.Checked = true;
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // Without a mesh holder among the selection, subdivision and symmetry entries
                    // are disabled along with the retopo and morph entries.
                    mnuSubd9.Enabled = false;
                    mnuSymmetryCut9.Enabled = false;

                    mnuCalSymm9.Enabled = false;
                    mnuAddToRetopoReferenceList9.Enabled = false;
                    mnuRemoveFromRetopoReferenceList9.Enabled = false;
                    mnuSetAsMorphTarget9.Enabled = false;
                }

                // The count includes lattice objects, since selectedChs came from
                // AllSelectedCharacters_IncludeLatticeObjects.
                mnuSelectionInfo9.Text = "##   " + selectedChs.Count.ToString() + " objects selected   ##";

                mnuIsolateSelection9.Checked = graphicWindow.modelDesigner.sceneMiscInfo.isIsolationSelectionOn.value;
                mnuUnhideSubset9.Checked = graphicWindow.modelDesigner.sceneMiscInfo.unhideSubsetOn.value;
                mnuUnfreezeSubset9.Checked = graphicWindow.modelDesigner.sceneMiscInfo.unfreezeSubsetOn.value;

                ShowContextMenu9(ctrl, refPt, forCheckStateUpdate);

                return;
            }

            // Reached when nothing is selected, including when the selection list is null or
            // empty. The main menu and viewport menu are skipped, so they and their submenus keep
            // the enabled state from the reset; everything else down to three levels is unchecked
            // and disabled.
            foreach (ToolStripItem mnu in contextMenuStrip1.Items)
            {
                if (mnu is ToolStripMenuItem)
                {
                    var mnu1 = ((ToolStripMenuItem)mnu);

                    if(mnu1 == mnuMainMenu9 || mnu1 == mnuViewportMenu9)
                    {
                        continue;
                    }

                    mnu1.Checked = false;
                    mnu1.Enabled = false;
                    foreach (var mnu2 in mnu1.DropDownItems)
                    {
                        if (mnu2 is ToolStripMenuItem)
                        {
                            var mnu22 = ((ToolStripMenuItem)mnu2);
                            mnu22.Checked = false;
                            mnu22.Enabled = false;
                            foreach (var mnu3 in mnu22.DropDownItems)
                            {
                                if (mnu3 is ToolStripMenuItem)
                                {
                                    var mnu32 = ((ToolStripMenuItem)mnu3);
                                    mnu32.Checked = false;
                                    mnu32.Enabled = false;
                                }
                            }
                        }
                    }
                }
            }

            mnuMainMenu9.Enabled = true;
            mnuViewportMenu9.Enabled = true;

            // The selection info line was disabled by the loop above; it is re-enabled so its text
            // reads normally.
            mnuSelectionInfo9.Text = "##   0 object selected   ##";
            mnuSelectionInfo9.Enabled = true;

            // The scene-wide subset toggles stay usable with nothing selected, so their checks are
            // refreshed and they are re-enabled. ShowContextMenu9 then re-enables the global
            // retopo, snapping, render and cull entries.
            mnuIsolateSelection9.Checked = graphicWindow.modelDesigner.sceneMiscInfo.isIsolationSelectionOn.value;
            mnuUnhideSubset9.Checked = graphicWindow.modelDesigner.sceneMiscInfo.unhideSubsetOn.value;
            mnuUnfreezeSubset9.Checked = graphicWindow.modelDesigner.sceneMiscInfo.unfreezeSubsetOn.value;

            mnuIsolateSelection9.Enabled = true;
            mnuUnhideSubset9.Enabled = true;
            mnuUnfreezeSubset9.Enabled = true;

            ShowContextMenu9(ctrl, refPt, forCheckStateUpdate);
        }

        /// <summary>
        /// Adds each check-style entry to checkToolStripMenuItems and subscribes the strip's
        /// Closing handler. A second call would add duplicate entries and subscribe the handler
        /// again, so it would then run twice on each close.
        /// </summary>
        private void SetCheckToolStripMenuList()
        {
            checkToolStripMenuItems.Add(mnuSolid9);
            checkToolStripMenuItems.Add(mnuSolidGray9);
            checkToolStripMenuItems.Add(mnuTransparent9);
            checkToolStripMenuItems.Add(mnuWireMesh9);
            checkToolStripMenuItems.Add(mnuHardEdges9);
            checkToolStripMenuItems.Add(mnuOrganic9);
            checkToolStripMenuItems.Add(mnuEnableMatCap9);
            checkToolStripMenuItems.Add(mnuTextureVisible9);
            checkToolStripMenuItems.Add(mnuVertexColorRenderEnabled9);
            checkToolStripMenuItems.Add(mnuNormalEdges9);
            checkToolStripMenuItems.Add(mnuSharpEdges9);
            checkToolStripMenuItems.Add(mnuSmoothEdges9);
            checkToolStripMenuItems.Add(mnuAutoSubdCrease9);
            checkToolStripMenuItems.Add(mnuIsolateSelection9);
            checkToolStripMenuItems.Add(mnuUnhideSubset9);
            checkToolStripMenuItems.Add(mnuUnfreezeSubset9);
            checkToolStripMenuItems.Add(mnuSubd09);
            checkToolStripMenuItems.Add(mnuSubd19);
            checkToolStripMenuItems.Add(mnuSubd29);
            checkToolStripMenuItems.Add(mnuSubd39);
            checkToolStripMenuItems.Add(mnuSubd49);
            checkToolStripMenuItems.Add(mnuSubd59);
            checkToolStripMenuItems.Add(mnuSubd69);
            checkToolStripMenuItems.Add(mnuSubd79);
            checkToolStripMenuItems.Add(mnuSubd89);
            checkToolStripMenuItems.Add(mnuRetopoModeEnabled9);
            checkToolStripMenuItems.Add(mnuSoftSelectionEnabled9);
            checkToolStripMenuItems.Add(mnuSymmetryEnabled9);
            checkToolStripMenuItems.Add(mnuAOEnabled9);
            checkToolStripMenuItems.Add(mnuFogEnabled9);
            checkToolStripMenuItems.Add(mnuPreviewEnabled9);
            checkToolStripMenuItems.Add(mnuSilhouetteEnabled9);
            checkToolStripMenuItems.Add(mnuCullBack9);
            checkToolStripMenuItems.Add(mnuCullFront9);
            checkToolStripMenuItems.Add(mnuCullNone9);
            checkToolStripMenuItems.Add(mnuRectangleSelection9);
            checkToolStripMenuItems.Add(mnuCircleSelection9);
            checkToolStripMenuItems.Add(mnuLassoSelection9);
            checkToolStripMenuItems.Add(mnuFenceSelection9);
            checkToolStripMenuItems.Add(mnuCrossingSelection9);
            checkToolStripMenuItems.Add(mnuWindowSelection9);
            checkToolStripMenuItems.Add(mnuSnappingEnabled9);
            checkToolStripMenuItems.Add(mnuGridPointSnapping9);
            checkToolStripMenuItems.Add(mnuGridLineSnapping9);
            checkToolStripMenuItems.Add(mnuVertexSnapping9);
            checkToolStripMenuItems.Add(mnuEdgeSnapping9);
            checkToolStripMenuItems.Add(mnuEdgeMidPointSnapping9);
            checkToolStripMenuItems.Add(mnuFaceSnapping9);
            checkToolStripMenuItems.Add(mnuPolygonCenterSnapping9);
            checkToolStripMenuItems.Add(mnuSplineSnapping9);
            checkToolStripMenuItems.Add(mnuObjectSnapping9);
            checkToolStripMenuItems.Add(mnuMeshSnapping9);
            checkToolStripMenuItems.Add(mnuPlaneSnapping9);

            // From here on, contextMenuStrip1_Closing runs every time the context menu closes.
            contextMenuStrip1.Closing += new ToolStripDropDownClosingEventHandler(contextMenuStrip1_Closing);
        }
    }
}
