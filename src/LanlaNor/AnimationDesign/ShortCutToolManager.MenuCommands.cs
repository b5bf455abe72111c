/*
 * Turns items of the main form's menu into shortcut commands, so a hotkey or composite step does
 * exactly what choosing the item does. ShortCutModelingMenuOp keeps the item and takes its tool
 * name from the caption. Its Execute hands the item to the designer's or the graphic window's
 * OnMenuItem_Click, and it rewrites the caption with the hotkey whenever the key changes. Three
 * subclasses file each command into the render list, the polygon list or a named group list as it
 * is constructed, and the many small classes bind one menu item each.
 * BuildShortCutGroupMenuOperations builds the common, edge, vertex and subobject commands from
 * item and name pairs through AddGroupMenuOps.
 */
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>
            /// Base of the modeling commands that do what one item of the main menu does. Execute
            /// sends the item through the menu handler that serves it (the designer's, or with
            /// byGraphicWindow the graphic window's), so the command and the menu can never do
            /// different things; the item's caption is the tool name and shows the hotkey.
            /// </summary>
            public class ShortCutModelingMenuOp : ShortCutModelingOperation
            {
                /// <summary>
                /// The same item object is passed to the handler in Execute and has its text
                /// rewritten in OnHotKeyChanged.
                /// </summary>
                protected MenuItem menuItem;
                /// <summary>
                /// The item's text as it was at construction, before any hotkey was appended.
                /// OnHotKeyChanged rebuilds the text from this value, so repeated key changes
                /// replace the hotkey text instead of adding more of it.
                /// </summary>
                readonly string caption;
                /// <summary>
                /// Chooses the handler in Execute and never changes after construction. Every
                /// ShortCutGroupMenuOp passes false.
                /// </summary>
                readonly bool byGraphicWindow;

                public ShortCutModelingMenuOp(ModelDesigner modelDesigner, MenuItem menuItem, bool byGraphicWindow)
                    : base(modelDesigner)
                {
                    this.menuItem = menuItem;
                    this.byGraphicWindow = byGraphicWindow;
                    // Read when the command is built, so each command must be built before
                    // anything appends a hotkey to its item's text. Otherwise the hotkey would
                    // become part of both the caption and the toolName.
                    this.caption = menuItem.Text;
                    // Ampersands mark the menu's access key and are dropped from the tool name. A
                    // caption of &Delete gives the tool name Delete, while caption keeps the
                    // ampersand for the menu.
                    this.toolName = menuItem.Text.Replace("&", "");
                    this.canbeUserDisable = true;
                }

                /// <summary>A menu command's key does what its menu item does, which is there with no tool open as well.</summary>
                public override bool ModeMatched()
                {
                    // No subclass in this file overrides this, so every render, polygon and group
                    // menu command passes the mode check.
                    return true;
                }

                public override void Execute()
                {
                    // With byGraphicWindow true the item goes to the graphic window's
                    // OnMenuItem_Click, otherwise to the designer's. The flag each subclass passes
                    // must match the handler that serves that item.
                    if (byGraphicWindow)
                        ((AnimationDesignGraphicWindow)oz).OnMenuItem_Click(menuItem);
                    else
                        modelDesigner.OnMenuItem_Click(menuItem);
                    // Runs in both branches, after the menu handler has returned.
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Rebuilt from the stored caption each time. For caption &Delete, the item
                    // reads &Delete, then four spaces, then whatever GetHotKeyString(true)
                    // returns.
                    menuItem.Text = caption + "    " + GetHotKeyString(true);
                    // A new one-item list is made each time, so relatedMenus holds only this
                    // command's menu item however often the key changes.
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(menuItem);
                    // Called last, after the caption and relatedMenus are set, so the base
                    // handling sees the updated values.
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>Rendering option commands; they join shortCutRenderTools and work in every mode.</summary>
            public class ShortCutRenderMenuOp : ShortCutModelingMenuOp
            {
                public ShortCutRenderMenuOp(ModelDesigner modelDesigner, MenuItem menuItem, bool byGraphicWindow)
                    : base(modelDesigner, menuItem, byGraphicWindow)
                {
                    // A fixed literal, not a manager field as the polygon and group commands use.
                    // No groupColor is set here, so render commands keep whatever the base
                    // constructors gave.
                    this.groupName = "Render";
                    // Registers during construction. The list's order is therefore the order these
                    // commands are built, and building one twice lists it twice.
                    modelDesigner.shortCutToolManager.shortCutRenderTools.Add(this);
                }
            }

            /// <summary>Polygon-mode commands; they join shortCutPolygonTools.</summary>
            public class ShortCutPolygonMenuOp : ShortCutModelingMenuOp
            {
                public ShortCutPolygonMenuOp(ModelDesigner modelDesigner, MenuItem menuItem, bool byGraphicWindow)
                    : base(modelDesigner, menuItem, byGraphicWindow)
                {
                    // Polygon commands take both their group name and their colour from the
                    // manager, unlike the render commands.
                    this.groupName = modelDesigner.shortCutToolManager.polygonToolGroupName;
                    this.groupColor = ShortCutOperation.CommonModelingPolygonColor;
                    // As with the render commands, the command joins its list inside the
                    // constructor, so creating the object is all it takes to list it.
                    modelDesigner.shortCutToolManager.shortCutPolygonTools.Add(this);
                }
            }

            /// <summary>
            /// Edge, vertex, common and subobject commands; they join their group's list under the
            /// name their command records for Repeat Last Command (SetLastShortcutOperation).
            /// </summary>
            public class ShortCutGroupMenuOp : ShortCutModelingMenuOp
            {
                /// <summary>
                /// Always builds with byGraphicWindow false, so every group command goes through
                /// the designer's OnMenuItem_Click.
                /// </summary>
                public ShortCutGroupMenuOp(ModelDesigner modelDesigner, MenuItem menuItem, string groupName, ArrayList groupTools, string toolName)
                    : base(modelDesigner, menuItem, false)
                {
                    this.groupName = groupName;
                    // Replaces the name the base constructor took from the menu caption. For
                    // mnuSelectHardEdgesNotSudCreased this gives Select Uncreased Hard Edges,
                    // whatever the item's text says.
                    this.toolName = toolName;
                    // groupTools is the list AddGroupMenuOps was given, so the command lands in
                    // the same list that call put into arModelingShortcutTools.
                    groupTools.Add(this);
                }
            }

            /// <summary>Builds the edge, vertex, common and subobject commands, each as its menu item.</summary>
            private void BuildShortCutGroupMenuOperations()
            {
                // Reads menu items from mainForm, so those items must already exist. A null item
                // would fail at menuItem.Text in the base constructor with a
                // NullReferenceException.
                AnimationDesignForm f = modelDesigner.mainForm;
                // Five common commands. The group lists enter arModelingShortcutTools in call
                // order: common, edge, vertex, subobject.
                AddGroupMenuOps(commonToolGroupName, shortCutCommonTools,
                    f.mnuModelingDelete, "Delete", f.mnuModelingSplit, "Split", f.mnuFlipXYZ, "Flip XYZ",
                    f.mnuFlipPolygonFacing, "Flip Polygon Facing", f.mnuUnifyPolygonFacings, "Unify Polygon Facings");
                // Sixteen edge commands. mnuEdgeRingGrowMainNew is named Grow Ring Selection, the
                // same name the subobject group gives mnuGrowRingSelection, so the two commands
                // differ only by group name.
                AddGroupMenuOps(edgeToolGroupName, shortCutEdgeTools,
                    f.mnuSelectHardEdges, "Select Hard Edges", f.mnuStraightenEdges, "Straighten Edges",
                    f.mnuSelectSubdCreaseEdges, "Select Subd Crease Edges", f.mnuFlipEdgeVertexOrder, "Flip Edge Vertex Order",
                    f.mnuSelectOpenEdges, "Select Open Edges", f.mnuSelectUVSeamEdges, "Select UV Seam Edges",
                    f.mnuEdgesInSelectedVertices, "Select Edges In Selected Vertices", f.mnuEdgesBySelectedVertices, "Select Edges By Selected Vertices",
                    f.mnuSelectRingEdges, "Select Ring Edges", f.mnuEdgeRingGrowMainNew, "Grow Ring Selection",
                    f.mnuShrinkRingSelection, "Shrink Ring Selection", f.mnuShrinkLoopSelection, "Shrink Loop Selection",
                    f.mnuSelectEdgesInEmptyFaces, "Select Edges In Empty Faces", f.mnuSelectSlashEdges, "Select Slash Edges",
                    f.mnuSelectHardEdgesNotSudCreased, "Select Uncreased Hard Edges", f.mnuSelectFlipEdges, "Select Flip Edges");
                // Eight vertex commands. Each tool name is given here, so it need not match the
                // item's caption, as with Select All 2-Edge Vertices for mnuAll2EdgeVertices.
                AddGroupMenuOps(vertexToolGroupName, shortCutVertexTools,
                    f.mnuSetEdgeFirstVertex, "Set Edge First Vertex", f.mnuInverseSelection, "Inverse Selection",
                    f.mnuAll2EdgeVertices, "Select All 2-Edge Vertices", f.mnuClosed2EdgeVertices, "Select Closed 2-Edge Vertices",
                    f.mnuSelectNormalCustomizedVertices, "Select Normal Customized Vertices", f.mnuSelectSameSpaceVertices, "Select Same Space Vertices",
                    f.mnuVerticesBySelectedEdges, "Select Vertices By Selected Edges", f.mnuVerticesInsideEdgeSelection, "Select Vertices Inside Edge Selection");
                // Eighteen subobject commands, the largest group built here. Loop Select is the
                // name given to mnuLoopSelectSubobjects.
                AddGroupMenuOps(subobjectToolGroupName, shortCutSubobjectTools,
                    f.mnuEdgeSpaceLoop, "Space Loop", f.mnuLayOn, "Lay On", f.mnuLayOnPositionOnly, "Lay On(Position Only)",
                    f.mnuEvenVertexSpacing, "Even Vertex Spacing", f.mnuEdgeCurveLoop, "Curve Loop",
                    f.mnuGrowSelection, "Grow Selection", f.mnuFullGrowSelection, "Full Grow Selection", f.mnuAdjacentSelection, "Adjacent Selection",
                    f.mnuGrowSelectionWithinSymmetrySide, "Grow Selection Within Symmetry Side",
                    f.mnuGrowSelectionWithinHardEdgeBoundary, "Grow Selection Within Hard Edge Boundary",
                    f.mnuGrowAlongSymmetryCenter, "Grow Along Symmetry Center", f.mnuGrowLoopSelection, "Grow Loop Selection",
                    f.mnuGrowRingSelection, "Grow Ring Selection", f.mnuLoopSelectSubobjects, "Loop Select",
                    f.mnuLoopSelectHardEdges, "Loop Select Hard Edges", f.mnuCooplanarSelection, "Cooplanar Selection",
                    f.mnuIncSoftSelection, "Increase Soft Selection", f.mnuDecSoftSelection, "Decrease Soft Selection");
            }

            /// <summary>Adds the group's list and builds a command for each menu item and name that follow it.</summary>
            private void AddGroupMenuOps(string groupName, ArrayList groupTools, params object[] menuItemsAndNames)
            {
                // Added before the commands are built and without a Contains check, so each group
                // list is passed to one call only.
                arModelingShortcutTools.Add(groupTools);
                // Arguments come in pairs, with a menu item at each even index and its tool name
                // at the next odd one; five pairs run i through 0, 2, 4, 6 and 8. An odd count
                // makes the last i + 1 fall past the end and throw IndexOutOfRangeException.
                for (int i = 0; i < menuItemsAndNames.Length; i += 2)
                {
                    // The casts throw InvalidCastException if a pair is out of order, for example
                    // a name where an item is expected.
                    new ShortCutGroupMenuOp(modelDesigner, (MenuItem)menuItemsAndNames[i], groupName, groupTools, (string)menuItemsAndNames[i + 1]).InitializeHotKeys(true, false);
                }
            }

            /// <summary>
            /// Sends mnuAOEnabled through the designer's OnMenuItem_Click. Its tool name is that
            /// item's caption without ampersands, not this class name.
            /// </summary>
            class ShortCutOpAOEnabled : ShortCutRenderMenuOp
            {
                public ShortCutOpAOEnabled(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuAOEnabled, false) { }
            }

            /// <summary>
            /// Built on mnuAlignVertexNormalsToPolygonAverageNormal. It joins shortCutPolygonTools
            /// with the polygon group colour because of its base class, not because of anything in
            /// the item.
            /// </summary>
            class ShortCutOpAlignVertexNormalsToPolygonAverageNormal : ShortCutPolygonMenuOp
            {
                public ShortCutOpAlignVertexNormalsToPolygonAverageNormal(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuAlignVertexNormalsToPolygonAverageNormal, false) { }
            }

            /// <summary>
            /// Render command on mnuAntiAliasEnabled. Passing false routes it through the designer
            /// rather than the graphic window.
            /// </summary>
            class ShortCutOpAntiAliasEnabled : ShortCutRenderMenuOp
            {
                public ShortCutOpAntiAliasEnabled(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuAntiAliasEnabled, false) { }
            }

            class ShortCutOpApplyDefaultTexture : ShortCutRenderMenuOp
            {
                public ShortCutOpApplyDefaultTexture(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuApplyDefaultTexture, false) { }
            }

            /// <summary>
            /// The light attach and detach commands come as plain and AllViews pairs. Each has its
            /// own menu item, and every one of them is routed through the designer.
            /// </summary>
            class ShortCutOpAttachLightsToViewportCamera : ShortCutRenderMenuOp
            {
                public ShortCutOpAttachLightsToViewportCamera(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuAttachLightsToViewportCamera, false) { }
            }

            class ShortCutOpAttachLightsToViewportCameraAllViews : ShortCutRenderMenuOp
            {
                public ShortCutOpAttachLightsToViewportCameraAllViews(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuAttachLightsToViewportCameraAllViews, false) { }
            }

            class ShortCutOpAttachMainLightToCamera : ShortCutRenderMenuOp
            {
                public ShortCutOpAttachMainLightToCamera(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuAttachMainLightToCamera, false) { }
            }

            class ShortCutOpCopyPolygonPatch : ShortCutPolygonMenuOp
            {
                public ShortCutOpCopyPolygonPatch(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuCopyPolygonPatch, false) { }
            }

            /// <summary>
            /// The first command here built with byGraphicWindow true. Execute hands
            /// mnuCycleIndividualObjectShading to the graphic window's OnMenuItem_Click instead of
            /// the designer's.
            /// </summary>
            class ShortCutOpCycleIndividualObjectShading : ShortCutRenderMenuOp
            {
                public ShortCutOpCycleIndividualObjectShading(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuCycleIndividualObjectShading, true) { }
            }

            /// <summary>
            /// Also routed through the graphic window. It needs its own item because
            /// OnHotKeyChanged writes the item's text, so two commands sharing one item would
            /// overwrite each other's hotkey caption.
            /// </summary>
            class ShortCutOpCycleIndividualObjectShadingAll : ShortCutRenderMenuOp
            {
                public ShortCutOpCycleIndividualObjectShadingAll(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuCycleIndividualObjectShadingAll, true) { }
            }

            class ShortCutOpCycleIndividualObjectShadingUnselected : ShortCutRenderMenuOp
            {
                public ShortCutOpCycleIndividualObjectShadingUnselected(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuCycleIndividualObjectShadingUnselected, true) { }
            }

            /// <summary>
            /// Built on mnuModelingCycleShading and routed through the designer, unlike the
            /// individual-object shading commands, which pass true.
            /// </summary>
            class ShortCutOpCycleShading : ShortCutRenderMenuOp
            {
                public ShortCutOpCycleShading(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingCycleShading, false) { }
            }

            /// <summary>
            /// The tool name shown to the user comes from mnuDettachLightsOffViewportCamera's
            /// caption, so the class name's spelling never reaches the menu.
            /// </summary>
            class ShortCutOpDettachLightsOffViewportCamera : ShortCutRenderMenuOp
            {
                public ShortCutOpDettachLightsOffViewportCamera(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuDettachLightsOffViewportCamera, false) { }
            }

            class ShortCutOpDettachLightsOffViewportCameraAllViews : ShortCutRenderMenuOp
            {
                public ShortCutOpDettachLightsOffViewportCameraAllViews(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuDettachLightsOffViewportCameraAllViews, false) { }
            }

            class ShortCutOpDettachMainLightOffCamera : ShortCutRenderMenuOp
            {
                public ShortCutOpDettachMainLightOffCamera(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuDettachMainLightOffCamera, false) { }
            }

            /// <summary>
            /// No polygon command in this file passes true, so every one of them, this one
            /// included, reaches the designer's handler.
            /// </summary>
            class ShortCutOpDivideNGon : ShortCutPolygonMenuOp
            {
                public ShortCutOpDivideNGon(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuDivideNGon, false) { }
            }

            /// <summary>
            /// The edge commands on polygon selections join shortCutPolygonTools, not
            /// shortCutEdgeTools. It is the base class, not the item, that picks the list.
            /// </summary>
            class ShortCutOpEdgesInPolygonSelection : ShortCutPolygonMenuOp
            {
                public ShortCutOpEdgesInPolygonSelection(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuEdgesInPolygonSelection, false) { }
            }

            class ShortCutOpEdgesInsidePolygonSelection : ShortCutPolygonMenuOp
            {
                public ShortCutOpEdgesInsidePolygonSelection(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuEdgesInsidePolygonSelection, false) { }
            }

            class ShortCutOpEdgesOnPolygonSelectionBorder : ShortCutPolygonMenuOp
            {
                public ShortCutOpEdgesOnPolygonSelectionBorder(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuEdgesOnPolygonSelectionBorder, false) { }
            }

            /// <summary>
            /// The first of many OnViewportNavigating render commands. Each has its own item, so
            /// each can carry its own hotkey in its caption.
            /// </summary>
            class ShortCutOpExceptHardEdgeHidingOnViewportNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpExceptHardEdgeHidingOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuExceptHardEdgeHidingOnViewportNavigating, false) { }
            }

            class ShortCutOpFogEnabled : ShortCutRenderMenuOp
            {
                public ShortCutOpFogEnabled(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuFogEnabled, false) { }
            }

            class ShortCutOpHideEdgeVertexOnViewportNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpHideEdgeVertexOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideEdgeVertexOnViewportNavigating, false) { }
            }

            class ShortCutOpHideEdgesInObjectMode : ShortCutRenderMenuOp
            {
                public ShortCutOpHideEdgesInObjectMode(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideEdgesInObjectMode, false) { }
            }

            class ShortCutOpHideGridAxisOnViewportNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpHideGridAxisOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideGridAxisOnViewportNavigating, false) { }
            }

            class ShortCutOpHideGridOnViewportNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpHideGridOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideGridOnViewportNavigating, false) { }
            }

            class ShortCutOpHideHUDOnViewportNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpHideHUDOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideHUDOnViewportNavigating, false) { }
            }

            class ShortCutOpHideHierarchyLineOnViewportNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpHideHierarchyLineOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideHierarchyLineOnViewportNavigating, false) { }
            }

            class ShortCutOpHideManipulatorOnViewportNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpHideManipulatorOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideManipulatorOnViewportNavigating, false) { }
            }

            /// <summary>
            /// Render command on mnuHideSplineOnPreview. It is filed under the Render group because
            /// of its base class, like every ShortCutRenderMenuOp.
            /// </summary>
            class ShortCutOpHideSplineOnPreview : ShortCutRenderMenuOp
            {
                public ShortCutOpHideSplineOnPreview(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideSplineOnPreview, false) { }
            }

            /// <summary>
            /// HideSubdivisionCage has plain, All, General and Unselected forms. Each is on its own
            /// item and all pass false, while the solid and wire mesh display commands pass true.
            /// </summary>
            class ShortCutOpHideSubdivisionCage : ShortCutRenderMenuOp
            {
                public ShortCutOpHideSubdivisionCage(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideSubdivisionCage, false) { }
            }

            class ShortCutOpHideSubdivisionCageAll : ShortCutRenderMenuOp
            {
                public ShortCutOpHideSubdivisionCageAll(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideSubdivisionCageAll, false) { }
            }

            class ShortCutOpHideSubdivisionCageGeneral : ShortCutRenderMenuOp
            {
                public ShortCutOpHideSubdivisionCageGeneral(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideSubdivisionCageGeneral, false) { }
            }

            class ShortCutOpHideSubdivisionCageUnselected : ShortCutRenderMenuOp
            {
                public ShortCutOpHideSubdivisionCageUnselected(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideSubdivisionCageUnselected, false) { }
            }

            class ShortCutOpHideViewTypeLabelsOnViewportNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpHideViewTypeLabelsOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideViewTypeLabelsOnViewportNavigating, false) { }
            }

            class ShortCutOpHideWorkplaneOnViewportNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpHideWorkplaneOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideWorkplaneOnViewportNavigating, false) { }
            }

            /// <summary>
            /// Polygon command on mnuIsolateSelectionPolygon. Its base constructor takes the group
            /// name and the CommonModelingPolygonColor from the manager.
            /// </summary>
            class ShortCutOpIsolateSelectionPolygon : ShortCutPolygonMenuOp
            {
                public ShortCutOpIsolateSelectionPolygon(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuIsolateSelectionPolygon, false) { }
            }

            class ShortCutOpMakeNGon : ShortCutPolygonMenuOp
            {
                public ShortCutOpMakeNGon(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuMakeNGon, false) { }
            }

            class ShortCutOpPokePolygon : ShortCutPolygonMenuOp
            {
                public ShortCutOpPokePolygon(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPokePolygon, false) { }
            }

            class ShortCutOpPolygonBevel : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonBevel(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonBevel, false) { }
            }

            /// <summary>
            /// A menu-driven polygon chamfer. It differs from the parameter-driven edge and vertex
            /// chamfer commands, which call modelDesigner methods directly instead of going through
            /// a menu item.
            /// </summary>
            class ShortCutOpPolygonChamfer : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonChamfer(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonChamfer, false) { }
            }

            class ShortCutOpPolygonExtrude : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonExtrude(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonExtrude, false) { }
            }

            class ShortCutOpPolygonGroup : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonGroup(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonGroup, false) { }
            }

            class ShortCutOpPolygonHinge : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonHinge(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonHinge, false) { }
            }

            class ShortCutOpPolygonInset : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonInset(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonInset, false) { }
            }

            /// <summary>
            /// The NGon, Tri and Vanilla select commands each bind a separate polygon menu item, so
            /// each can hold its own hotkey.
            /// </summary>
            class ShortCutOpPolygonNGonSelect : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonNGonSelect(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonNGonSelect, false) { }
            }

            class ShortCutOpPolygonSlice : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonSlice(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonSlice, false) { }
            }

            class ShortCutOpPolygonSmoothGroup : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonSmoothGroup(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonSmoothGroup, false) { }
            }

            class ShortCutOpPolygonSubdivision : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonSubdivision(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonSubdivision, false) { }
            }

            class ShortCutOpPolygonTriSelect : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonTriSelect(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonTriSelect, false) { }
            }

            class ShortCutOpPolygonUVMap : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonUVMap(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonUVMap, false) { }
            }

            class ShortCutOpPolygonVanillaSelect : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonVanillaSelect(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonVanillaSelect, false) { }
            }

            /// <summary>
            /// Back and front projection are two items and two commands. Both pass false, like
            /// every polygon command here.
            /// </summary>
            class ShortCutOpProjectPolygonSelectionBack : ShortCutPolygonMenuOp
            {
                public ShortCutOpProjectPolygonSelectionBack(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuProjectPolygonSelectionBack, false) { }
            }

            class ShortCutOpProjectPolygonSelectionFront : ShortCutPolygonMenuOp
            {
                public ShortCutOpProjectPolygonSelectionFront(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuProjectPolygonSelectionFront, false) { }
            }

            class ShortCutOpRenderBGImgInFront : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderBGImgInFront(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuRenderBGImgInFront, false) { }
            }

            /// <summary>
            /// Built on mnuModelingBackFaceInGray. The class name adds Render, but the tool name
            /// comes from the item text and the list comes from ShortCutRenderMenuOp.
            /// </summary>
            class ShortCutOpRenderBackFaceInGray : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderBackFaceInGray(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingBackFaceInGray, false) { }
            }

            class ShortCutOpRenderEdgesWithSpecifiedColorInObjectMode : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderEdgesWithSpecifiedColorInObjectMode(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuRenderEdgesWithSpecifiedColorInObjectMode, false) { }
            }

            class ShortCutOpRenderGridBehindObjects : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderGridBehindObjects(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuRenderGridBehindObjects, false) { }
            }

            class ShortCutOpRenderImagePlaneInFront : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderImagePlaneInFront(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuRenderImagePlaneInFront, false) { }
            }

            class ShortCutOpRenderImagePlaneWithSpecialOptions : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderImagePlaneWithSpecialOptions(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuRenderImagePlaneWithSpecialOptions, false) { }
            }

            /// <summary>
            /// Uses mnuNormalEdges. Its counterpart ShortCutOpRenderNormalEdges2 uses
            /// mnuNormalEdgesAll, and the 2 suffix never reaches a tool name, which comes from the
            /// caption.
            /// </summary>
            class ShortCutOpRenderNormalEdges : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderNormalEdges(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuNormalEdges, false) { }
            }

            /// <summary>
            /// mnuModelingShaded is passed with false, so shaded mode goes through the designer,
            /// while the solid and transparent modes go through the graphic window.
            /// </summary>
            class ShortCutOpRenderShaded : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderShaded(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingShaded, false) { }
            }

            class ShortCutOpRenderSharpEdges : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSharpEdges(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSharpEdges, false) { }
            }

            class ShortCutOpRenderShowEdgesOnFrozen : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderShowEdgesOnFrozen(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowEdgesOnFrozen, false) { }
            }

            class ShortCutOpRenderShowEdgesOnUnselected : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderShowEdgesOnUnselected(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowEdgesOnUnselected, false) { }
            }

            class ShortCutOpRenderSmoothEdges : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSmoothEdges(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSmoothEdges, false) { }
            }

            /// <summary>
            /// Routes mnuModelingSolid to the graphic window. The solid, gray, transparent and wire
            /// mesh display commands around it pass true, while RenderShaded and RenderWireFrame
            /// pass false.
            /// </summary>
            class ShortCutOpRenderSolid : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSolid(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingSolid, true) { }
            }

            class ShortCutOpRenderSolidGray : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSolidGray(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingSolidGray, true) { }
            }

            class ShortCutOpRenderSolidGrayUnselected : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSolidGrayUnselected(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingSolidGrayUnselected, true) { }
            }

            class ShortCutOpRenderSolidUnselected : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSolidUnselected(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingSolidUnselected, true) { }
            }

            /// <summary>
            /// Render command on mnuModelingToggleEdgeColor, routed through the designer.
            /// </summary>
            class ShortCutOpRenderToggleEdgeColor : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderToggleEdgeColor(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingToggleEdgeColor, false) { }
            }

            class ShortCutOpRenderTransparent : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderTransparent(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingTransparent, true) { }
            }

            class ShortCutOpRenderTransparentUnselected : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderTransparentUnselected(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingTransparentUnselected, true) { }
            }

            /// <summary>
            /// Not the same item as RenderTransparentUnselected. It uses
            /// mnuRenderUnselectedObjectInTransparent and passes false, whereas that one uses
            /// mnuModelingTransparentUnselected and passes true.
            /// </summary>
            class ShortCutOpRenderUnselectedObjectInTransparent : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderUnselectedObjectInTransparent(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuRenderUnselectedObjectInTransparent, false) { }
            }

            /// <summary>
            /// mnuModelingWireFrame goes to the designer, while the wire mesh commands built on
            /// mnuModelingWireMesh and its variants go to the graphic window.
            /// </summary>
            class ShortCutOpRenderWireFrame : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderWireFrame(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingWireFrame, false) { }
            }

            class ShortCutOpRenderWireMesh : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderWireMesh(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingWireMesh, true) { }
            }

            class ShortCutOpRenderWireMeshUnselected : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderWireMeshUnselected(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingWireMeshUnselected, true) { }
            }

            class ShortCutOpSelectPolygonsRetopoRewindable : ShortCutPolygonMenuOp
            {
                public ShortCutOpSelectPolygonsRetopoRewindable(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSelectPolygonsRetopoRewindable, false) { }
            }

            class ShortCutOpSelectPolygonsWithOverlapFaces : ShortCutPolygonMenuOp
            {
                public ShortCutOpSelectPolygonsWithOverlapFaces(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSelectPolygonsWithOverlapFaces, false) { }
            }

            /// <summary>
            /// The base constructor names this command from mnuSelfbooleanSplit's caption, then
            /// this body overwrites toolName with Selfboolean(Split). The menu text still follows
            /// the caption through OnHotKeyChanged.
            /// </summary>
            class ShortCutOpSelfBooleanSplit : ShortCutPolygonMenuOp
            {
                public ShortCutOpSelfBooleanSplit(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSelfbooleanSplit, false) { this.toolName = "Selfboolean(Split)"; }
            }

            /// <summary>
            /// Same pattern as the split command: the name is fixed to Selfboolean(Union) after the
            /// base has set it from the caption.
            /// </summary>
            class ShortCutOpSelfBooleanUnion : ShortCutPolygonMenuOp
            {
                public ShortCutOpSelfBooleanUnion(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSelfbooleanUnion, false) { this.toolName = "Selfboolean(Union)"; }
            }

            class ShortCutOpSharpEdgeStyleRenderingDisabledOnPreview : ShortCutRenderMenuOp
            {
                public ShortCutOpSharpEdgeStyleRenderingDisabledOnPreview(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSharpEdgeStyleRenderingDisabledOnPreview, false) { }
            }

            class ShortCutOpSharpEdgesOnOpenMergeImport : ShortCutRenderMenuOp
            {
                public ShortCutOpSharpEdgesOnOpenMergeImport(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSharpEdgesOnOpenMergeImport, false) { }
            }

            class ShortCutOpShowCreaseEdgeColor : ShortCutRenderMenuOp
            {
                public ShortCutOpShowCreaseEdgeColor(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowCreaseEdgeColor, false) { }
            }

            /// <summary>
            /// Uses mnuShowGuidLines as the field is spelled. The tool name comes from the caption,
            /// not from this name.
            /// </summary>
            class ShortCutOpShowGuidLines : ShortCutRenderMenuOp
            {
                public ShortCutOpShowGuidLines(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowGuidLines, false) { }
            }

            class ShortCutOpShowHardEdgeColor : ShortCutRenderMenuOp
            {
                public ShortCutOpShowHardEdgeColor(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowHardEdgeColor, false) { }
            }

            /// <summary>
            /// A second item, mnuShowHardEdgeColor2, separate from mnuShowHardEdgeColor, so the two
            /// commands can have different hotkeys.
            /// </summary>
            class ShortCutOpShowHardEdgeColor2 : ShortCutRenderMenuOp
            {
                public ShortCutOpShowHardEdgeColor2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowHardEdgeColor2, false) { }
            }

            class ShortCutOpShowMeshOnPreview : ShortCutRenderMenuOp
            {
                public ShortCutOpShowMeshOnPreview(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowMeshOnPreview, false) { }
            }

            /// <summary>
            /// The pivot commands for object mesh mode and subobject mode bind two separate items,
            /// both routed through the designer.
            /// </summary>
            class ShortCutOpShowObjectPivotInObjectMeshMode : ShortCutRenderMenuOp
            {
                public ShortCutOpShowObjectPivotInObjectMeshMode(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowObjectPivotInObjectMeshMode, false) { }
            }

            class ShortCutOpShowObjectPivotInSubobjectMode : ShortCutRenderMenuOp
            {
                public ShortCutOpShowObjectPivotInSubobjectMode(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowObjectPivotInSubobjectMode, false) { }
            }

            class ShortCutOpShowOpenEdgeColor : ShortCutRenderMenuOp
            {
                public ShortCutOpShowOpenEdgeColor(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowOpenEdgeColor, false) { }
            }

            class ShortCutOpShowSplinePointsInVertexModeOnly : ShortCutRenderMenuOp
            {
                public ShortCutOpShowSplinePointsInVertexModeOnly(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowSplinePointsInVertexModeOnly, false) { }
            }

            class ShortCutOpShowSubdEdges : ShortCutRenderMenuOp
            {
                public ShortCutOpShowSubdEdges(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowSubdEdges, false) { }
            }

            /// <summary>
            /// The ShowSubdivisionCage plain, All, General and Unselected forms mirror the hide
            /// forms, each on its own item and each passing false.
            /// </summary>
            class ShortCutOpShowSubdivisionCage : ShortCutRenderMenuOp
            {
                public ShortCutOpShowSubdivisionCage(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowSubdivisionCage, false) { }
            }

            class ShortCutOpShowSubdivisionCageAll : ShortCutRenderMenuOp
            {
                public ShortCutOpShowSubdivisionCageAll(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowSubdivisionCageAll, false) { }
            }

            class ShortCutOpShowSubdivisionCageGeneral : ShortCutRenderMenuOp
            {
                public ShortCutOpShowSubdivisionCageGeneral(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowSubdivisionCageGeneral, false) { }
            }

            class ShortCutOpShowSubdivisionCageUnselected : ShortCutRenderMenuOp
            {
                public ShortCutOpShowSubdivisionCageUnselected(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowSubdivisionCageUnselected, false) { }
            }

            class ShortCutOpShowUVSeam : ShortCutRenderMenuOp
            {
                public ShortCutOpShowUVSeam(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowUVSeam, false) { }
            }

            class ShortCutOpShowUnselectedSplinePoints : ShortCutRenderMenuOp
            {
                public ShortCutOpShowUnselectedSplinePoints(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowUnselectedSplinePoints, false) { }
            }

            class ShortCutOpSortObjectRenderOrderEnabled : ShortCutRenderMenuOp
            {
                public ShortCutOpSortObjectRenderOrderEnabled(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSortObjectRenderOrderEnabled, false) { }
            }

            class ShortCutOpToggleBGImgVisible : ShortCutRenderMenuOp
            {
                public ShortCutOpToggleBGImgVisible(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuToggleBGImgVisible, false) { }
            }

            /// <summary>
            /// Polygon command on mnuTurn45Flow.
            /// </summary>
            class ShortCutOpTurn45Flow : ShortCutPolygonMenuOp
            {
                public ShortCutOpTurn45Flow(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuTurn45Flow, false) { }
            }

            class ShortCutOpUnselectedObjectInTransparentDisabledOnViewNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpUnselectedObjectInTransparentDisabledOnViewNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuUnselectedObjectInTransparentDisabledOnViewNavigating, false) { }
            }

            /// <summary>
            /// Like the edge commands on polygon selections, these vertex commands join
            /// shortCutPolygonTools through their base class.
            /// </summary>
            class ShortCutOpVerticesInPolygonSelection : ShortCutPolygonMenuOp
            {
                public ShortCutOpVerticesInPolygonSelection(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuVerticesInPolygonSelection, false) { }
            }

            class ShortCutOpVerticesInsidePolygonSelection : ShortCutPolygonMenuOp
            {
                public ShortCutOpVerticesInsidePolygonSelection(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuVerticesInsidePolygonSelection, false) { }
            }

            class ShortCutOpVerticesOnPolygonSelectionBorder : ShortCutPolygonMenuOp
            {
                public ShortCutOpVerticesOnPolygonSelectionBorder(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuVerticesOnPolygonSelectionBorder, false) { }
            }

            /// <summary>
            /// Named with Op at the end rather than after ShortCutOp, but like the others it only
            /// binds an item, here mnuShowSymmetryTemporarily as a render command.
            /// </summary>
            class ShortCutShowSymmetryTemporarilyOp : ShortCutRenderMenuOp
            {
                public ShortCutShowSymmetryTemporarilyOp(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowSymmetryTemporarily, false) { }
            }
            /// <summary>
            /// The class says PolygonBridge, but the item is mnuBridgePolygons, and the tool name
            /// is that item's caption.
            /// </summary>
            class ShortCutOpPolygonBridge : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonBridge(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuBridgePolygons, false) { }
            }

            /// <summary>
            /// The concave and convex select commands use mnuSelectConcaveQuads and
            /// mnuSelectConvexQuads. The make commands that follow use the separate items
            /// mnuConcaveQuad and mnuConvexQuad.
            /// </summary>
            class ShortCutOpPolygonConcaveQuadSelect : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonConcaveQuadSelect(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSelectConcaveQuads, false) { }
            }

            class ShortCutOpPolygonConvexQuadSelect : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonConvexQuadSelect(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSelectConvexQuads, false) { }
            }

            class ShortCutOpPolygonMakeConcave : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonMakeConcave(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuConcaveQuad, false) { }
            }

            class ShortCutOpPolygonMakeConvex : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonMakeConvex(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuConvexQuad, false) { }
            }

            class ShortCutOpPolygonOptimize : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonOptimize(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuOptimizePolygon, false) { }
            }

            /// <summary>
            /// Rewind and the Rewind_Retop command use two items, mnuRewindPolygon and
            /// mnuRewindPolygon_Retopo, so they keep separate captions and hotkeys.
            /// </summary>
            class ShortCutOpPolygonRewind : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonRewind(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuRewindPolygon, false) { }
            }

            class ShortCutOpPolygonRewind_Retop : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonRewind_Retop(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuRewindPolygon_Retopo, false) { }
            }

            class ShortCutOpPolygonRidge : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonRidge(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuRidge, false) { }
            }

            class ShortCutOpPolygonTriangulate : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonTriangulate(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuTriangulatePolygon, false) { }
            }

            class ShortCutOpPolygonUnchamfer : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonUnchamfer(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuUnchamferPolygons, false) { }
            }

            /// <summary>
            /// Built on mnuSelectHardEdgesOnPolygonSelection. It is not in the edge group built by
            /// AddGroupMenuOps; it joins shortCutPolygonTools through its base class.
            /// </summary>
            class ShortCutOpHardEdgesOnPolygonSelection : ShortCutPolygonMenuOp
            {
                public ShortCutOpHardEdgesOnPolygonSelection(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSelectHardEdgesOnPolygonSelection, false) { }
            }

            /// <summary>
            /// TurnFlow and TurnFlowRelax bind mnuTurnQuadFlow and mnuTurnQuadFlowRelax.
            /// </summary>
            class ShortCutOpPolygonTurnFlow : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonTurnFlow(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuTurnQuadFlow, false) { }
            }

            class ShortCutOpPolygonTurnFlowRelax : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonTurnFlowRelax(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuTurnQuadFlowRelax, false) { }
            }

            /// <summary>
            /// The class says CutTool, but the item is mnuPolygonCut.
            /// </summary>
            class ShortCutOpPolygonCutTool : ShortCutPolygonMenuOp
            {
                public ShortCutOpPolygonCutTool(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPolygonCut, false) { }
            }

            /// <summary>
            /// Six NormalHardEdges commands follow: plain, HardSurface and Organic, each with a 2
            /// variant built on the matching All item. All six pass false.
            /// </summary>
            class ShortCutOpRenderNormalHardEdges : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderNormalHardEdges(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingToggleNormalHardEdges, false) { }
            }

            class ShortCutOpRenderNormalHardEdges2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderNormalHardEdges2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingToggleNormalHardEdgesAll, false) { }
            }

            class ShortCutOpRenderNormalHardEdges_HardSurface : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderNormalHardEdges_HardSurface(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingToggleNormalHardEdgesHardSurface, false) { }
            }

            class ShortCutOpRenderNormalHardEdges2_HardSurface : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderNormalHardEdges2_HardSurface(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingToggleNormalHardEdgesAllHardSurface, false) { }
            }

            class ShortCutOpRenderNormalHardEdges_Organic : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderNormalHardEdges_Organic(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingToggleNormalHardEdgesOrganic, false) { }
            }

            class ShortCutOpRenderNormalHardEdges2_Organic : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderNormalHardEdges2_Organic(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingToggleNormalHardEdgesAllOrganic, false) { }
            }

            /// <summary>
            /// The 2 variants of the normal, sharp and smooth edge commands use the All items, so
            /// each All item has its own command and hotkey.
            /// </summary>
            class ShortCutOpRenderNormalEdges2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderNormalEdges2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuNormalEdgesAll, false) { }
            }

            class ShortCutOpRenderSharpEdges2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSharpEdges2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSharpEdgesAll, false) { }
            }

            class ShortCutOpRenderSmoothEdges2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSmoothEdges2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSmoothEdgesAll, false) { }
            }

            /// <summary>
            /// Texture visibility has a plain item and an All item, mnuModelingToggleTextureVisible
            /// and mnuModelingToggleTextureVisibleAll.
            /// </summary>
            class ShortCutOpRenderShowHideTexture : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderShowHideTexture(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingToggleTextureVisible, false) { }
            }

            class ShortCutOpRenderShowHideTexture2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderShowHideTexture2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingToggleTextureVisibleAll, false) { }
            }

            /// <summary>
            /// The class name and the item name differ; the item is
            /// mnuRenderInstancesInInstanceMaterial, and its caption gives the tool name.
            /// </summary>
            class ShortCutOpUsingInstanceMaterial : ShortCutRenderMenuOp
            {
                public ShortCutOpUsingInstanceMaterial(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuRenderInstancesInInstanceMaterial, false) { }
            }

            /// <summary>
            /// Set, clear and toggle of the shadow holder flag are three items and three commands,
            /// each routed through the designer.
            /// </summary>
            class ShortCutOpSetShadowHolderFlagOnCharacters : ShortCutRenderMenuOp
            {
                public ShortCutOpSetShadowHolderFlagOnCharacters(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSetShadowHolderFlag, false) { }
            }

            class ShortCutOpClearShadowHolderFlagOnCharacters : ShortCutRenderMenuOp
            {
                public ShortCutOpClearShadowHolderFlagOnCharacters(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuClearShadowHolderFlag, false) { }
            }

            class ShortCutOpToggleShadowHolderFlagOnCharacters : ShortCutRenderMenuOp
            {
                public ShortCutOpToggleShadowHolderFlagOnCharacters(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuToggleShadowHolderFlag, false) { }
            }

            /// <summary>
            /// The class says Toggle, but the item is mnuEnableVertexColorRender. The tool name
            /// comes from that item's caption.
            /// </summary>
            class ShortCutOpToggleVertexColorRenderOptionOnCharacters : ShortCutRenderMenuOp
            {
                public ShortCutOpToggleVertexColorRenderOptionOnCharacters(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuEnableVertexColorRender, false) { }
            }

            /// <summary>
            /// Uses mnuSharpEdgesOnOnNewObject as the field is spelled; the organic command that
            /// follows uses mnuSharpEdgesOnOnNewOrganicObject.
            /// </summary>
            class ShortCutOpSharpEdgesOnNewObject : ShortCutRenderMenuOp
            {
                public ShortCutOpSharpEdgesOnNewObject(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSharpEdgesOnOnNewObject, false) { }
            }

            class ShortCutOpSharpEdgesOnNewOrganicObject : ShortCutRenderMenuOp
            {
                public ShortCutOpSharpEdgesOnNewOrganicObject(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSharpEdgesOnOnNewOrganicObject, false) { }
            }

            /// <summary>
            /// The polygon and triangle hard edge style commands bind mnuHardEdgeStylePolygon and
            /// mnuHardEdgeStyleTriangle.
            /// </summary>
            class ShortCutOpSetPolygonHardEdgeOption : ShortCutRenderMenuOp
            {
                public ShortCutOpSetPolygonHardEdgeOption(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHardEdgeStylePolygon, false) { }
            }

            class ShortCutOpSetTriangleHardEdgeOption : ShortCutRenderMenuOp
            {
                public ShortCutOpSetTriangleHardEdgeOption(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHardEdgeStyleTriangle, false) { }
            }

            /// <summary>
            /// Built on mnuShowHardEdgesOnUnselected, whose name drops the word Color that the
            /// class name carries.
            /// </summary>
            class ShortCutOpShowHardEdgeColorOnUnselected : ShortCutRenderMenuOp
            {
                public ShortCutOpShowHardEdgeColorOnUnselected(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowHardEdgesOnUnselected, false) { }
            }

            /// <summary>
            /// The 2 variant uses mnuShowCreaseEdgeColorOnUnsubdOrganicMesh, not an All item as the
            /// other 2 variants do.
            /// </summary>
            class ShortCutOpShowCreaseEdgeColor2 : ShortCutRenderMenuOp
            {
                public ShortCutOpShowCreaseEdgeColor2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowCreaseEdgeColorOnUnsubdOrganicMesh, false) { }
            }

            /// <summary>
            /// Passes true, so mnuModelingToggleTransparentSolid is served by the graphic window's
            /// OnMenuItem_Click.
            /// </summary>
            class ShortCutOpRenderTransparentSolid : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderTransparentSolid(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingToggleTransparentSolid, true) { }
            }

            /// <summary>
            /// The All display commands pass true like their single counterparts, so the graphic
            /// window serves both forms of solid, solid gray, transparent and wire mesh.
            /// </summary>
            class ShortCutOpRenderSolid2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSolid2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingSolidAll, true) { }
            }

            class ShortCutOpRenderSolidGray2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderSolidGray2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingSolidGrayAll, true) { }
            }

            class ShortCutOpRenderTransparent2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderTransparent2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingTransparentAll, true) { }
            }

            class ShortCutOpRenderWireMesh2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderWireMesh2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingWireMeshAll, true) { }
            }

        }
    }
}
