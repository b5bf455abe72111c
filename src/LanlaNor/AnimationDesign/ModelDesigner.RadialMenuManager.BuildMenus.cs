/*
 * Builds and runs the radial menus of the model designer. The menu units are kept in menuUnits
 * (top-level) and allMenuUnits (every unit), and the items are kept in group lists and in
 * menuItems, which are searched by group and name. BuildItems and RefreshShortcutToolItems keep
 * one item per shortcut tool, and the Build*Menu methods place items in the ring's eight slots or
 * in the list below it. A shortcut opens a menu centred on the cursor. Mouse and key handlers then
 * pick an item by the angle from that centre, and Render draws it. The IRadialMenuProvider members
 * let a customize form add, remove and restore user menus.
 */
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class RadialMenuManager : IRadialMenuProvider
        {
            // Group names of the items built here (menu links, rendering options, common tools,
            // edge and vertex selections, views).
            public const string menuUnitGroupName = "Radial Menu";
            public const string renderGroupName = "Radial Menu Rendering";
            public const string commonToolsGroupName = "Radial Menu Common Tools";
            public const string selectionsEdgeGroupName = "Radial Menu Edge Selections";
            public const string selectionsMeshVertexGroupName = "Radial Menu Vertex Selections";
            public const string viewGroupName = "Radial Menu Views";

            /// <summary>
            /// This is the owning designer. Its graphic window, main form, tool manager and stream
            /// line engine are reached through it.
            /// </summary>
            public ModelDesigner modelDesigner;

            // Top-level menu units; a unit added as a child of another leaves this list.
            private ArrayList menuUnits = new ArrayList();
            // Every menu unit created, top-level or not.
            private ArrayList allMenuUnits = new ArrayList();
            // Every item the menus can show, looked up by group and name.
            private ArrayList menuItems = new ArrayList();

            /// <summary>
            /// A null defaultRadialMenu means the menus are not built yet.
            /// BuildRadialMenusFromShortcutTools and ActivateRadialMenu both test it.
            /// </summary>
            private RadialMenuUnit defaultRadialMenu;
            private RadialMenuUnit commandsRadialMenuPolygon;
            private RadialMenuUnit commandsRadialMenuEdge;
            private RadialMenuUnit commandsRadialMenuVertex;
            private RadialMenuUnit commandsRadialMenuSplineVertex;
            private RadialMenuUnit selectionsRadialMenuObject;
            private RadialMenuUnit selectionsRadialMenuComponent;
            private RadialMenuUnit selectionsRadialMenuPolygon;
            private RadialMenuUnit selectionsRadialMenuEdge;
            private RadialMenuUnit selectionsRadialMenuVertex;
            private RadialMenuUnit uvSeamRadialMenu;
            /// <summary>
            /// rmuTools, rmuCommands and rmuSelections are opened by their own shortcuts. The
            /// per-mode units are filled by the Build*Menu methods below.
            /// </summary>
            private RadialMenuUnit rmuTools;
            private RadialMenuUnit toolsRadialMenuObject;
            private RadialMenuUnit toolsRadialMenuComponent;
            private RadialMenuUnit toolsRadialMenuPolygon;
            private RadialMenuUnit toolsRadialMenuEdge;
            private RadialMenuUnit toolsRadialMenuVertex;
            private RadialMenuUnit toolsRadialMenuSplineVertex;
            private RadialMenuUnit rmuCommands;
            private RadialMenuUnit commandsRadialMenuObject;
            private RadialMenuUnit commandsRadialMenuComponent;
            private RadialMenuUnit rmuSelections;
            private RadialMenuUnit objectRenderingRadialMenu;
            private RadialMenuUnit commonToolsRadialMenu;
            private RadialMenuUnit viewsRadialMenu;
            private RadialMenuUnit uvToolsRadialMenu;
            private RadialMenuUnit selectionMethodsRadialMenu;

            /// <summary>
            /// BuildItems reads the name of every window, toolbar, option and selection-method
            /// check, so these must be set before it runs.
            /// </summary>
            private RadialMenuUnit.RadialMenuCheckControl rmcCullBackFacing;
            private RadialMenuUnit.RadialMenuCheckControl rmcHardEdgeRendering;
            private RadialMenuUnit.RadialMenuCheckControl rmcShowTexture;
            private RadialMenuUnit.RadialMenuCheckControl rmcBackFaceInGray;
            private RadialMenuUnit.RadialMenuCheckControl rmcUnselectedObjectEdgeVisibility;
            private RadialMenuUnit.RadialMenuCheckControl rmcSelectionMode;
            private RadialMenuUnit.RadialMenuCheckControl rmcSoftSelection;
            private RadialMenuUnit.RadialMenuCheckControl rmcSnapping;
            private RadialMenuUnit.RadialMenuCheckControl rmcSymmetry;
            private RadialMenuUnit.RadialMenuCheckControl rmcMultiSelection;
            private RadialMenuUnit.RadialMenuCheckControl rmcUsingEdgeShoulderExtrusion;
            private RadialMenuUnit.RadialMenuCheckControl rmcVertexTransformAlongEdges;
            private RadialMenuUnit.RadialMenuCheckControl rmcTweakMultiSelection;
            private RadialMenuUnit.RadialMenuCheckControl rmcTweakPointPick;
            private RadialMenuUnit.RadialMenuCheckControl rmcAutoRestoreLastSubobjectSelection;
            private RadialMenuUnit.RadialMenuCheckControl rmcViewRotatePivotWithSelectionSelectionCenter;
            private RadialMenuUnit.RadialMenuCheckControl rmcVisualToolWindow;
            private RadialMenuUnit.RadialMenuCheckControl rmcLightSettingWindow;
            private RadialMenuUnit.RadialMenuCheckControl rmcSoftSelectionWindow;
            private RadialMenuUnit.RadialMenuCheckControl rmcManipulationWindow;
            private RadialMenuUnit.RadialMenuCheckControl rmcTransformListWindow;
            private RadialMenuUnit.RadialMenuCheckControl rmcSceneExplorerWindow;
            private RadialMenuUnit.RadialMenuCheckControl rmcObjectListWindow;
            private RadialMenuUnit.RadialMenuCheckControl rmcSceneInfoWindow;
            private RadialMenuUnit.RadialMenuCheckControl rmcMathSelectionWindow;
            private RadialMenuUnit.RadialMenuCheckControl rmcMaterialLibraryWindow;
            private RadialMenuUnit.RadialMenuCheckControl rmcBarUndoRedo;
            private RadialMenuUnit.RadialMenuCheckControl rmcBarSelection;
            private RadialMenuUnit.RadialMenuCheckControl rmcBarRendering;
            private RadialMenuUnit.RadialMenuCheckControl rmcBarView;
            private RadialMenuUnit.RadialMenuCheckControl rmcBarMiscCommand;
            private RadialMenuUnit.RadialMenuCheckControl rmcBarSnapping;
            private RadialMenuUnit.RadialMenuCheckControl rmcBarFile;
            private RadialMenuUnit.RadialMenuCheckControl rmcRectangleSelection;
            private RadialMenuUnit.RadialMenuCheckControl rmcCircleSelection;
            private RadialMenuUnit.RadialMenuCheckControl rmcLassoSelection;
            private RadialMenuUnit.RadialMenuCheckControl rmcFenceSelection;
            private RadialMenuUnit.RadialMenuCheckControl rmcSelectionStyle;
            private RadialMenuUnit.RadialMenuCheckControl rmcCurveStyle;

            /// <summary>
            /// BuildItems clears and refills these lists. RetrieveItem searches them before
            /// menuItems.
            /// </summary>
            private ArrayList menuUnitGroupItems = new ArrayList();
            private ArrayList renderGroupItems = new ArrayList();
            private ArrayList commonToolsGroupItmes = new ArrayList();
            private ArrayList selectionsEdgeGroupItems = new ArrayList();
            private ArrayList selectionsMeshVertexGroupItems = new ArrayList();

            public RadialMenuManager(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
            }

            /// <summary>
            /// Creates a menu unit under the given parent (null for none) and keeps it in
            /// menuUnits until it is attached as a child.
            /// </summary>
            private RadialMenuUnit CreateRadialMenuUnit(string idName, string toolName, RadialMenuUnit parent, RadialMenuUnit.ElementType elementType)
            {
                RadialMenuUnit rmu = new RadialMenuUnit(this.modelDesigner.graphicWindow, idName, toolName, elementType);
                rmu.parent = parent;
                // BuildRadialMenus empties menuUnits before creating the units again, so an
                // empty list starts a new set.
                if (this.menuUnits.Count == 0)
                {
                    // Only menuUnits is emptied by the rebuild, so allMenuUnits is cleared here,
                    // when the first unit of a new set is created.
                    this.allMenuUnits.Clear();
                }
                this.menuUnits.Add(rmu);
                this.allMenuUnits.Add(rmu);
                return rmu;
            }

            /// <summary>
            /// The item of the given group and name among items, or null when there is none.
            /// </summary>
            private RadialMenuUnit.RadialMenuItem RetrieveItem(string groupName, string name, ArrayList items)
            {
                // This is a linear search, and the first item with both the group and the name
                // wins.
                foreach (RadialMenuUnit.RadialMenuItem item in items)
                {
                    if (item.groupName == groupName && item.name == name)
                    {
                        return item;
                    }
                }
                return null;
            }

            /// <summary>
            /// Looks the item up in the group lists built here, then among all items.
            /// </summary>
            private RadialMenuUnit.RadialMenuItem RetrieveItem(string groupName, string name)
            {
                // The group lists are searched first, and menuItems last. Link items to menus sit
                // only in menuUnitGroupItems, so this is where they are found.
                foreach (ArrayList items in new ArrayList[] { this.menuUnitGroupItems, this.renderGroupItems, this.commonToolsGroupItmes,
                    this.selectionsEdgeGroupItems, this.selectionsMeshVertexGroupItems, this.menuItems })
                {
                    RadialMenuUnit.RadialMenuItem item = RetrieveItem(groupName, name, items);
                    if (item != null)
                    {
                        return item;
                    }
                }
                return null;
            }

            /// <summary>
            /// Adds the radial menus, which are tools of their own, to list: only the top-level
            /// ones when topLevelOnly is set, otherwise all of them.
            /// </summary>
            public void RetrieveRadialMenus(ArrayList list, bool topLevelOnly)
            {
                // The unit objects themselves are added, not copies.
                list.AddRange(topLevelOnly ? this.menuUnits : this.allMenuUnits);
            }

            #region menu state and building
            // Items of the option and selection-method checks, and the workplane.
            public const string miscGroupName = "Radial Menu Misc";

            /// <summary>
            /// This list is only stored for the provider. SetRadialMenuUnitGroups turns null into
            /// an empty list.
            /// </summary>
            private ArrayList radialMenuUnitGroups = new ArrayList();
            /// <summary>
            /// Maps a method name to an ApplyCommand delegate that is bound to the model designer.
            /// </summary>
            private Hashtable commandTable = new Hashtable();
            private RadialMenuUnit currentRadialMenuUnit;
            private RadialMenuUnit.RadialMenuItem highlightedItem;
            /// <summary>
            /// This is the shortcut that opened the current menu. Its hot keys let OnKeyUp fire the
            /// highlighted item.
            /// </summary>
            private ShortCutOperation activatingTool;
            /// <summary>
            /// When the right button opened the menu, a right click neither cancels it nor is
            /// ignored on release.
            /// </summary>
            private bool activatedByRightButton;
            // Screen position the open menu is centred on; items are picked by the angle to it.
            private System.Drawing.Point menuCenterScr;
            // Viewport position where the menu was opened by its shortcut.
            public ReferencePoint menuShortcutActivatedPt;

            /// <summary>The menu on screen; null when no radial menu is open.</summary>
            public RadialMenuUnit CurrentRadialMenuUnit
            {
                get { return this.currentRadialMenuUnit; }
                set
                {
                    // Each menu change drops the highlight. Closing the menu also forgets the
                    // opening tool, so a late key release cannot fire anything.
                    this.currentRadialMenuUnit = value;
                    this.highlightedItem = null;
                    if (value == null)
                    {
                        this.activatingTool = null;
                    }
                    this.modelDesigner.graphicWindow.UpdateAllViews();
                }
            }

            /// <summary>Builds the menus once, then keeps the shortcut tool items in line with the tools.</summary>
            public void BuildRadialMenusFromShortcutTools()
            {
                // The first call builds everything. Later calls only add and drop tool items, so
                // the menu layout stays as it is.
                if (this.defaultRadialMenu == null)
                    BuildRadialMenus();
                else
                    RefreshShortcutToolItems();
            }

            /// <summary>Every parameterless command of the model designer, by method name.</summary>
            private void BuildCommandTable()
            {
                this.commandTable.Clear();
                // Without DeclaredOnly, the public instance methods that ModelDesigner inherits
                // are also listed. Private methods are not.
                foreach (System.Reflection.MethodInfo mi in typeof(ModelDesigner).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                {
                    // The filter keeps void, parameterless, non-generic methods that are not
                    // property or event accessors. The first method of a name wins. CreateDelegate
                    // binds each one to this.modelDesigner, so calling the delegate runs the
                    // method on that instance.
                    if (mi.ReturnType == typeof(void) && mi.GetParameters().Length == 0 && !mi.IsSpecialName && !mi.ContainsGenericParameters && !this.commandTable.ContainsKey(mi.Name))
                        this.commandTable[mi.Name] = System.Delegate.CreateDelegate(typeof(RadialMenuUnit.ApplyCommand), this.modelDesigner, mi);
                }
            }

            /// <summary>The command of the given name, or null when the model designer has none.</summary>
            private object RetrieveCommand(string name)
            {
                // The Hashtable indexer gives null for a name that is not in the table.
                return this.commandTable[name];
            }

            /// <summary>
            /// Builds the item groups (common tools, rendering, edge and vertex selections, the
            /// window, option and selection-method checks) and one item per shortcut tool.
            /// </summary>
            private void BuildItems()
            {
                // The four group lists are emptied and rebuilt before they are copied into
                // menuItems.
                this.commonToolsGroupItmes.Clear();
                this.renderGroupItems.Clear();
                this.selectionsEdgeGroupItems.Clear();
                this.selectionsMeshVertexGroupItems.Clear();
                BuildCommonToolsMenuItems();
                BuildRenderingMenuItems();
                BuildSelectionsEdgeMenuItems();
                BuildSelectionsVertexMenuItems();

                // menuItems is rebuilt from scratch. No item with a tool remains, so
                // RefreshShortcutToolItems at the end creates one for every tool.
                this.menuItems.Clear();
                this.menuItems.AddRange(this.commonToolsGroupItmes);
                this.menuItems.AddRange(this.renderGroupItems);
                this.menuItems.AddRange(this.selectionsEdgeGroupItems);
                this.menuItems.AddRange(this.selectionsMeshVertexGroupItems);
                foreach (RadialMenuUnit.RadialMenuCheckControl rmc in new RadialMenuUnit.RadialMenuCheckControl[] {
                    rmcVisualToolWindow, rmcLightSettingWindow, rmcSoftSelectionWindow, rmcManipulationWindow, rmcTransformListWindow,
                    rmcSceneExplorerWindow, rmcObjectListWindow, rmcSceneInfoWindow, rmcMathSelectionWindow, rmcMaterialLibraryWindow,
                    rmcBarUndoRedo, rmcBarSelection, rmcBarRendering, rmcBarView, rmcBarMiscCommand, rmcBarSnapping, rmcBarFile })
                {
                    // The window and toolbar checks become items of the views group, named and
                    // labelled with the check's name and given no tool.
                    this.menuItems.Add(new RadialMenuUnit.RadialMenuItem(this.modelDesigner.mainForm, viewGroupName, rmc.name, rmc.name, rmc, true, null, null, null));
                }
                foreach (RadialMenuUnit.RadialMenuCheckControl rmc in new RadialMenuUnit.RadialMenuCheckControl[] {
                    rmcSelectionMode, rmcSoftSelection, rmcSnapping, rmcSymmetry, rmcMultiSelection, rmcUsingEdgeShoulderExtrusion,
                    rmcVertexTransformAlongEdges, rmcTweakMultiSelection, rmcTweakPointPick, rmcViewRotatePivotWithSelectionSelectionCenter,
                    rmcRectangleSelection, rmcCircleSelection, rmcLassoSelection, rmcFenceSelection, rmcSelectionStyle, rmcCurveStyle })
                {
                    // The option and selection-method checks go to the misc group.
                    // BuildSelectionMethodsMenu looks them up there by the check's name.
                    this.menuItems.Add(new RadialMenuUnit.RadialMenuItem(this.modelDesigner.mainForm, miscGroupName, rmc.name, rmc.name, rmc, true, null, null, null));
                }
                RefreshShortcutToolItems();
            }

            /// <summary>All tools that get an item: the window's and manager's tools, stream line and composite tools.</summary>
            private ArrayList CollectShortcutTools()
            {
                ArrayList tools = new ArrayList();
                ArrayList lists = new ArrayList();
                // The window's general operations and the manager's executable tools are spread in
                // entry by entry. Composite tools and stream line tools are each added as one
                // list. Every entry of lists must be an ArrayList for the loop below.
                if (this.modelDesigner.graphicWindow.generalShortcutOps != null)
                    lists.AddRange(this.modelDesigner.graphicWindow.generalShortcutOps);
                lists.AddRange(this.modelDesigner.shortCutToolManager.ArExecutableTools);
                lists.Add(this.modelDesigner.shortCutToolManager.compositeOps);
                if (this.modelDesigner.streamLineEngine != null)
                    lists.Add(this.modelDesigner.streamLineEngine.strlTools);
                foreach (ArrayList list in lists)
                {
                    foreach (object o in list)
                    {
                        ShortCutOperation tool = o as ShortCutOperation;
                        // Entries that are not ShortCutOperation are skipped. So are radial menus,
                        // so that no menu becomes an item of itself. A tool listed twice keeps
                        // only its first place.
                        if (tool != null && !tool.isRadialMenuUnit && !tools.Contains(tool))
                            tools.Add(tool);
                    }
                }
                return tools;
            }

            /// <summary>
            /// Adds an item for each tool that has none and drops the items (and their places in
            /// the menus) of tools that are gone. The workplane tool also gets its misc item.
            /// </summary>
            private void RefreshShortcutToolItems()
            {
                ArrayList tools = CollectShortcutTools();
                Hashtable toolItems = new Hashtable();
                // The loop runs backwards so that RemoveAt does not skip the next item. Items
                // without a tool, which are the checks and views, are never touched.
                for (int i = this.menuItems.Count - 1; i >= 0; i--)
                {
                    RadialMenuUnit.RadialMenuItem item = (RadialMenuUnit.RadialMenuItem)this.menuItems[i];
                    if (item.shortcutTool == null)
                        continue;
                    if (!tools.Contains(item.shortcutTool))
                    {
                        this.menuItems.RemoveAt(i);
                        RemoveItemFromMenus(item);
                    }
                    else if (item.groupName != miscGroupName)
                    {
                        toolItems[item.shortcutTool] = item;
                    }
                }
                foreach (ShortCutOperation tool in tools)
                {
                    if (toolItems.ContainsKey(tool))
                        continue;
                    // The label comes from the tool's display text. The item is a check only when
                    // the tool has a check control.
                    this.menuItems.Add(new RadialMenuUnit.RadialMenuItem(this.modelDesigner.mainForm, tool.groupName, tool.toolName, tool.GetToolDisplayText(), tool.rmc, tool.rmc != null, tool, null, null));
                    // The workplane tool also gets a copy in the misc group, named by its tool
                    // name.
                    if (tool.groupName == this.modelDesigner.shortCutToolManager.workplaneToolGroupName && tool.toolName == "Workplane")
                        this.menuItems.Add(new RadialMenuUnit.RadialMenuItem(this.modelDesigner.mainForm, miscGroupName, tool.toolName, tool.toolName, tool.rmc, tool.rmc != null, tool, null, null));
                }
            }

            private void RemoveItemFromMenus(RadialMenuUnit.RadialMenuItem item)
            {
                // radialMenuItems and radialMenuItemLayouts are parallel lists, so both lose the
                // same index and every slot stays with its item. Only units in allMenuUnits are
                // searched.
                foreach (RadialMenuUnit rmu in this.allMenuUnits)
                {
                    int index = rmu.radialMenuItems.IndexOf(item);
                    if (index > -1)
                    {
                        rmu.radialMenuItems.RemoveAt(index);
                        rmu.radialMenuItemLayouts.RemoveAt(index);
                    }
                    rmu.linearMenuItems.Remove(item);
                }
            }

            #region menu contents

            /// <summary>Puts the items on the ring (slots 0 to 7 in order) and the rest in the list below it.</summary>
            private static void FillMenu(RadialMenuUnit rmu, ArrayList items)
            {
                // Null items are skipped without using a slot. With ten items, the first eight
                // take slots 0 to 7, and the last two get -1, which puts them in the list.
                int slot = 0;
                foreach (RadialMenuUnit.RadialMenuItem item in items)
                {
                    if (item != null)
                        rmu.AddItem(slot < 8 ? slot++ : -1, item);
                }
            }

            private static ArrayList ItemsOfGroup(ArrayList rmuItems, string groupName)
            {
                ArrayList items = new ArrayList();
                foreach (RadialMenuUnit.RadialMenuItem item in rmuItems)
                {
                    if (item.groupName == groupName)
                        items.Add(item);
                }
                return items;
            }

            /// <summary>Tool items of one editing mode: stream line tools (tools) or the other tools (commands).</summary>
            private static ArrayList ToolItemsOfMode(ArrayList rmuItems, RadialMenuUnit.ElementType elementType, bool streamLineTools)
            {
                ArrayList items = new ArrayList();
                foreach (RadialMenuUnit.RadialMenuItem item in rmuItems)
                {
                    ShortCutOperation tool = item.shortcutTool;
                    // The misc copies are left out, so the workplane appears only once. The mode
                    // is matched by name: ElementType.Mesh matches a tool whose element type
                    // string is "Mesh".
                    if (tool != null && tool.isStreamLineTool == streamLineTools && item.groupName != miscGroupName
                        && tool.GetElementTypeString() == elementType.ToString())
                        items.Add(item);
                }
                return items;
            }

            /// <summary>Items whose name holds the given word, from the given items.</summary>
            private static ArrayList ItemsNamed(ArrayList rmuItems, string word)
            {
                ArrayList items = new ArrayList();
                foreach (RadialMenuUnit.RadialMenuItem item in rmuItems)
                {
                    // The match is on a substring, ignoring case, so the word "Select" keeps
                    // "Select all" and "Deselect" alike. Items with no name are skipped.
                    if (item.name != null && item.name.IndexOf(word, System.StringComparison.OrdinalIgnoreCase) > -1)
                        items.Add(item);
                }
                return items;
            }

            private void BuildCommonToolsMenu(ArrayList rmuItems) { FillMenu(commonToolsRadialMenu, commonToolsGroupItmes); }
            private void BuildObjectRenderingMenu(ArrayList rmuItems) { FillMenu(objectRenderingRadialMenu, renderGroupItems); }
            private void BuildViewsMenu(ArrayList rmuItems) { FillMenu(viewsRadialMenu, ItemsOfGroup(rmuItems, viewGroupName)); }
            /// <summary>
            /// The UV tools menu holds the common tool group items whose names contain "UV".
            /// </summary>
            private void BuildUVToolsMenu(ArrayList rmuItems) { FillMenu(uvToolsRadialMenu, ItemsNamed(ItemsOfGroup(rmuItems, this.modelDesigner.shortCutToolManager.commonToolGroupName), "UV")); }
            private void BuildSelectionMethodsMenu(ArrayList rmuItems)
            {
                ArrayList items = new ArrayList();
                // A check without a misc item gives null from RetrieveItem, and FillMenu skips it.
                foreach (RadialMenuUnit.RadialMenuCheckControl rmc in new RadialMenuUnit.RadialMenuCheckControl[] { rmcRectangleSelection, rmcCircleSelection, rmcLassoSelection, rmcFenceSelection, rmcSelectionStyle })
                    items.Add(RetrieveItem(miscGroupName, rmc.name, rmuItems));
                FillMenu(selectionMethodsRadialMenu, items);
            }
            private void BuildObjectToolsMenu(ArrayList rmuItems) { FillMenu(toolsRadialMenuObject, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.Object, true)); }
            private void BuildComponentToolsMenu(ArrayList rmuItems) { FillMenu(toolsRadialMenuComponent, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.Mesh, true)); }
            private void BuildPolygonToolsMenu(ArrayList rmuItems) { FillMenu(toolsRadialMenuPolygon, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.Polygon, true)); }
            private void BuildEdgeToolsMenu(ArrayList rmuItems) { FillMenu(toolsRadialMenuEdge, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.Edge, true)); }
            private void BuildVertexToolsMenu(ArrayList rmuItems) { FillMenu(toolsRadialMenuVertex, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.Vertex, true)); }
            private void BuildSplineVertexToolsMenu(ArrayList rmuItems) { FillMenu(toolsRadialMenuSplineVertex, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.SplineVertex, true)); }
            private void BuildObjectCommandsMenu(ArrayList rmuItems) { FillMenu(commandsRadialMenuObject, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.Object, false)); }
            private void BuildComponentCommandsMenu(ArrayList rmuItems) { FillMenu(commandsRadialMenuComponent, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.Mesh, false)); }
            private void BuildPolygonCommandsMenu(ArrayList rmuItems) { FillMenu(commandsRadialMenuPolygon, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.Polygon, false)); }
            private void BuildEdgeCommandsMenu(ArrayList rmuItems) { FillMenu(commandsRadialMenuEdge, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.Edge, false)); }
            private void BuildVertexCommandsMenu(ArrayList rmuItems) { FillMenu(commandsRadialMenuVertex, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.Vertex, false)); }
            private void BuildSplineVertexCommandsMenu(ArrayList rmuItems) { FillMenu(commandsRadialMenuSplineVertex, ToolItemsOfMode(rmuItems, RadialMenuUnit.ElementType.SplineVertex, false)); }
            // Object and mesh selections are the selection commands of the common tools.
            private void BuildObjectSelectionsMenu(ArrayList rmuItems) { FillMenu(selectionsRadialMenuObject, ItemsNamed(commonToolsGroupItmes, "Select")); }
            private void BuildComponentSelectionsMenu(ArrayList rmuItems) { FillMenu(selectionsRadialMenuComponent, ItemsNamed(commonToolsGroupItmes, "Select")); }
            private void BuildPolygonSelectionsMenu(ArrayList rmuItems) { FillMenu(selectionsRadialMenuPolygon, ItemsNamed(commonToolsGroupItmes, "Select")); }
            private void BuildEdgeSelectionsMenu(ArrayList rmuItems) { FillMenu(selectionsRadialMenuEdge, selectionsEdgeGroupItems); }
            private void BuildVertexSelectionsMenu(ArrayList rmuItems) { FillMenu(selectionsRadialMenuVertex, selectionsMeshVertexGroupItems); }
            /// <summary>The UV seam menu: the seam edge selection and the UV seam commands.</summary>
            private void BuildUVSeamMenu()
            {
                // Seam edge selections come first, then the polygon commands taken from menuItems
                // whose names contain "Seam".
                ArrayList items = ItemsNamed(selectionsEdgeGroupItems, "Seam");
                items.AddRange(ItemsNamed(ToolItemsOfMode(this.menuItems, RadialMenuUnit.ElementType.Polygon, false), "Seam"));
                FillMenu(uvSeamRadialMenu, items);
            }

            #endregion

            #region opening and picking

            private void ActivateRadialMenu(RadialMenuUnit radialMenuUnit, ShortCutOperation tool)
            {
                // Opening does nothing before the menus are built or when the requested unit is
                // null.
                if (this.defaultRadialMenu == null || radialMenuUnit == null)
                    return;
                AbstractGraphicWindow.PresentTarget prt = this.modelDesigner.graphicWindow.selectedPresentTarget;
                // The cursor's viewport position is kept for tools that act where the menu was
                // opened. It is null when no viewport is selected.
                this.menuShortcutActivatedPt = prt != null ? new ReferencePoint(prt.cursorClerk.xCurrent, prt.cursorClerk.yCurrent) : null;
                this.menuCenterScr = System.Windows.Forms.Cursor.Position;
                // Picking is measured from this screen position, so the menu is centred where the
                // cursor is now.
                this.activatedByRightButton = (System.Windows.Forms.Control.MouseButtons & System.Windows.Forms.MouseButtons.Right) != 0;
                // Closing first drops any old highlight and opening tool before GoToMenu shows the
                // new menu.
                this.CurrentRadialMenuUnit = null;
                GoToMenu(radialMenuUnit, false);
                // The opening tool is recorded only if a menu actually opened.
                if (this.currentRadialMenuUnit != null)
                    this.activatingTool = tool;
            }

            /// <summary>
            /// Each shortcut passes its own tool, so releasing its hot key can fire the item chosen
            /// in that menu.
            /// </summary>
            public void ShortcutActivateMainRadialMenu(ShortCutOperation tool) { ActivateRadialMenu(defaultRadialMenu, tool); }
            public void ShortcutActivateCommonToolsRadialMenu(ShortCutOperation tool) { ActivateRadialMenu(commonToolsRadialMenu, tool); }
            public void ShortcutActivateObjectRenderingRadialMenu(ShortCutOperation tool) { ActivateRadialMenu(objectRenderingRadialMenu, tool); }
            public void ShortcutActivateViewsRadialMenu(ShortCutOperation tool) { ActivateRadialMenu(viewsRadialMenu, tool); }
            public void ShortcutActivateSelectionMethodsRadialMenu(ShortCutOperation tool) { ActivateRadialMenu(selectionMethodsRadialMenu, tool); }
            public void ShortcutActivateToolsRadialMenu(ShortCutOperation tool) { ActivateRadialMenu(rmuTools, tool); }
            public void ShortcutActivateCommandsRadialMenu(ShortCutOperation tool) { ActivateRadialMenu(rmuCommands, tool); }
            public void ShortcutActivateSelectionsRadialMenu(ShortCutOperation tool) { ActivateRadialMenu(rmuSelections, tool); }

            /// <summary>
            /// The ring item under the cursor: the ring is split into eight 45 degree slots, slot 0
            /// straight up and counted clockwise; inside the dead zone around the centre nothing is picked.
            /// </summary>
            private RadialMenuUnit.RadialMenuItem PickItem(System.Drawing.Point scr)
            {
                RadialMenuUnit rmu = this.currentRadialMenuUnit;
                if (rmu == null)
                    return null;
                double dx = scr.X - this.menuCenterScr.X, dy = scr.Y - this.menuCenterScr.Y;
                // The dead zone is 20 pixels at scale 1. A release inside it picks nothing, so
                // FireItem closes the menu.
                if (System.Math.Sqrt(dx * dx + dy * dy) < 20 * RadialMenuUnit.RadialMenuScaleSet)
                    return null;
                // Screen y grows downward, so Atan2(dx, -dy) gives 0 degrees straight up and 90
                // degrees to the right. For a cursor 30 pixels right and 30 up, Atan2(30, 30) is
                // 45 degrees, which is slot 1.
                double angle = System.Math.Atan2(dx, -dy) * 180.0 / System.Math.PI;
                if (angle < 0)
                    angle += 360.0;
                // Rounding to the nearest slot plus the modulo wrap the top: 350 degrees rounds to
                // 8, which becomes slot 0. -90 degrees becomes 270, which is slot 6.
                int slot = (int)System.Math.Round(angle / 45.0) % 8;
                // The slot is found in the layouts list, and its index gives the item. List items
                // have slot -1, so they are never picked here.
                int index = rmu.radialMenuItemLayouts.IndexOf(slot);
                return index > -1 ? (RadialMenuUnit.RadialMenuItem)rmu.radialMenuItems[index] : null;
            }

            public void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
            {
                // Cursor.Position is used rather than the event location, because menuCenterScr is
                // in screen coordinates.
                RadialMenuUnit.RadialMenuItem item = PickItem(System.Windows.Forms.Cursor.Position);
                // Views are redrawn only when the highlight moves to another item.
                if (item != this.highlightedItem)
                {
                    this.highlightedItem = item;
                    this.modelDesigner.graphicWindow.UpdateAllViews();
                }
            }

            /// <summary>A right click cancels the menu unless the right button opened it.</summary>
            public void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right && !this.activatedByRightButton)
                    this.CurrentRadialMenuUnit = null;
            }

            /// <summary>Releasing the button runs the item under the cursor (a link opens its menu); over nothing the menu closes.</summary>
            public void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                // A right release is ignored unless the right button opened the menu; the matching
                // press has already closed it. Any other release fires the item under the cursor,
                // or closes the menu over nothing.
                if (e.Button == System.Windows.Forms.MouseButtons.Right && !this.activatedByRightButton)
                    return;
                this.highlightedItem = PickItem(System.Windows.Forms.Cursor.Position);
                FireItem(this.highlightedItem);
            }

            /// <summary>Letting go a key of the shortcut that opened the menu runs the highlighted item; over nothing the menu stays for a click.</summary>
            public void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
            {
                // The key must be one of the opening shortcut's hot keys, and something must be
                // highlighted.
                if (this.activatingTool != null && this.activatingTool.hotKeys.Contains(e.KeyCode) && this.highlightedItem != null)
                    FireItem(this.highlightedItem);
            }

            /// <summary>
            /// Draws the open menu over the selected viewport: each ring item's label at its slot
            /// around the point the menu was opened at, on a box in the item back colour (the
            /// highlighted item in the highlight colours); the rows of boxes and the side boxes
            /// from the centre are spaced by the item gap. A box is filled by a line as thick as
            /// the box is high.
            /// </summary>
            public void Render(SpriteFont font)
            {
                AnimationDesignGraphicWindow gw = this.modelDesigner.graphicWindow;
                RadialMenuUnit rmu = this.currentRadialMenuUnit;
                // Nothing is drawn without an open menu, a font or a selected viewport.
                if (rmu == null || font == null || !gw.IsCurrentPresentTargetSelected)
                    return;
                // The screen centre is converted into the render target's client coordinates.
                System.Drawing.Point c = gw.CurrentPresentTarget.renderTarget.PointToClient(this.menuCenterScr);
                // gap is the item gap at the current scale, rounded. r places the side boxes just
                // outside the dead zone plus one gap.
                int gap = (int)(RadialMenuUnit.RadialMenuItem.ItemGap * RadialMenuUnit.RadialMenuScaleSet + 0.5f);
                int r = (int)(20 * RadialMenuUnit.RadialMenuScaleSet) + gap;
                int alpha = (int)(255 * RadialMenuUnit.RadialMenuItem.Opacity);
                // The line object is shared with other drawing, so its width is saved here and
                // restored after the loop.
                SlimDX.Direct3D9.Line line = gw.line_WDX;
                float lineWidth = line.Width;
                for (int i = 0; i < rmu.radialMenuItems.Count; i++)
                {
                    RadialMenuUnit.RadialMenuItem item = (RadialMenuUnit.RadialMenuItem)rmu.radialMenuItems[i];
                    bool lit = item == this.highlightedItem;
                    // Each slot is 45 degrees, or pi/4. Rounding sin and cos to three places turns
                    // values such as sin(pi), about 1e-16, into 0, so the signs give the
                    // direction: slot 0 is (0,-1), slot 1 is (1,-1) and slot 2 is (1,0).
                    double angle = (int)rmu.radialMenuItemLayouts[i] * System.Math.PI / 4;
                    int sx = System.Math.Sign(System.Math.Round(System.Math.Sin(angle), 3)), sy = -System.Math.Sign(System.Math.Round(System.Math.Cos(angle), 3));
                    System.Drawing.Rectangle box = font.GetDisplayRect(item.lblText);
                    // Right-hand boxes start r pixels right of the centre, left-hand boxes end r
                    // pixels left of it, and top and bottom boxes are centred on it.
                    box.X = sx > 0 ? c.X + r : sx < 0 ? c.X - r - box.Width : c.X - box.Width / 2;
                    // Each box is centred on the menu's height and then moved by rows of box
                    // height plus gap, two rows for top and bottom and one for diagonals. With
                    // height 16 and gap 4, slot 0 sits at c.Y-48, slot 1 at c.Y-28 and slot 2 at
                    // c.Y-8.
                    box.Y = c.Y - box.Height / 2 + sy * (sx == 0 ? 2 : 1) * (box.Height + gap);
                    line.Width = box.Height;
                    // A horizontal line through the middle of the box, as wide as the box is high,
                    // fills the box.
                    line.Draw(new Vector2[] { new Vector2(box.Left, box.Top + box.Height / 2f), new Vector2(box.Right, box.Top + box.Height / 2f) },
                        new Color4(System.Drawing.Color.FromArgb(alpha, lit ? RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor : RadialMenuUnit.RadialMenuItem.fixedBackColor)));
                    font.DrawText(box.X, box.Y, System.Drawing.Color.FromArgb(alpha, lit ? RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor : RadialMenuUnit.RadialMenuItem.fixedForeColor), item.lblText);
                }
                line.Width = lineWidth;
            }

            private void FireItem(RadialMenuUnit.RadialMenuItem item)
            {
                // Firing nothing closes the menu.
                if (item == null)
                {
                    this.CurrentRadialMenuUnit = null;
                    return;
                }
                // A link opens its child menu, and the centre moves to the cursor so that picking
                // in the new menu starts from where the user is.
                if (item.childMenu != null && item.goToMenu != null)
                {
                    item.Fire();
                    this.menuCenterScr = System.Windows.Forms.Cursor.Position;
                    return;
                }
                // The current menu is captured before OnItemCommandFired runs, so a stream line
                // tool gets the menu it was picked from.
                RadialMenuUnit rmu = this.currentRadialMenuUnit;
                OnItemCommandFired();
                if (item.streamLineTool != null)
                    ExecuteStreamLineTool(item.streamLineTool, rmu);
                else
                    item.Fire();
            }

            #endregion

            #region IRadialMenuProvider

            /// <summary>
            /// This returns the live list, so changes the caller makes affect the manager.
            /// </summary>
            public ArrayList GetMenuUnits() { return this.menuUnits; }

            /// <summary>Every item a menu can hold, the links to other menus included.</summary>
            public ArrayList GetMenuItems()
            {
                // This is a new list: the tool and check items first, then the links to menus.
                // Changing it leaves menuItems as it was.
                ArrayList items = new ArrayList(this.menuItems);
                items.AddRange(this.menuUnitGroupItems);
                return items;
            }

            public ArrayList GetMenuUnitGroupItems() { return this.menuUnitGroupItems; }
            public ArrayList GetRadialMenuUnitGroups() { return this.radialMenuUnitGroups; }
            public void SetRadialMenuUnitGroups(ArrayList groups) { this.radialMenuUnitGroups = groups ?? new ArrayList(); }

            /// <summary>A user menu; a top-level one also gets the item that links to it.</summary>
            public RadialMenuUnit CreateUserMenuUnit(string menuID, string menuName, RadialMenuUnit.ElementType elementType, bool isChild)
            {
                RadialMenuUnit rmu = new RadialMenuUnit(this.modelDesigner.graphicWindow, menuID, menuName, elementType);
                rmu.isUserAdded = true;
                // Every user menu can be found by FindMenuUnit.
                this.allMenuUnits.Add(rmu);
                if (!isChild)
                {
                    // Only a top-level user menu is listed with the top-level menus and gets a
                    // link item. For the name "Mine", the link reads "*Mine*" and uses GoToMenu to
                    // open the menu.
                    this.menuUnits.Add(rmu);
                    RadialMenuUnit.RadialMenuItem link = new RadialMenuUnit.RadialMenuItem(this.modelDesigner.mainForm, menuUnitGroupName, menuID, "*" + menuName + "*", null, false, true, null, null, null, GoToMenu, rmu);
                    link.isUserAdded = true;
                    this.menuUnitGroupItems.Add(link);
                }
                return rmu;
            }

            /// <summary>
            /// A new user menu with a unique id. A subobject set holds one menu per subobject mode,
            /// an all-modes set one per editing mode; the set picks the one of the current mode.
            /// </summary>
            public RadialMenuUnit CreateUserMenuUnit(string menuName, RadialMenuUnit.ElementType elementType, bool isSubobjectSet, bool isAllModesSet)
            {
                string id = "User_" + menuName;
                // The id gets a number while it is taken: "User_Mine", then "User_Mine_2",
                // "User_Mine_3" and so on, checked against allMenuUnits.
                for (int n = 2; FindMenuUnit(id) != null; n++)
                    id = "User_" + menuName + "_" + n;
                RadialMenuUnit rmu = CreateUserMenuUnit(id, menuName, elementType, false);
                // A subobject set gets four per-mode menus and an all-modes set gets six; if both
                // flags are set, the subobject set wins. Otherwise there are none.
                RadialMenuUnit.ElementType[] modes = isSubobjectSet
                    ? new RadialMenuUnit.ElementType[] { RadialMenuUnit.ElementType.Polygon, RadialMenuUnit.ElementType.Edge, RadialMenuUnit.ElementType.Vertex, RadialMenuUnit.ElementType.SplineVertex }
                    : isAllModesSet
                    ? new RadialMenuUnit.ElementType[] { RadialMenuUnit.ElementType.Object, RadialMenuUnit.ElementType.Mesh, RadialMenuUnit.ElementType.Polygon, RadialMenuUnit.ElementType.Edge, RadialMenuUnit.ElementType.Vertex, RadialMenuUnit.ElementType.SplineVertex }
                    : new RadialMenuUnit.ElementType[0];
                foreach (RadialMenuUnit.ElementType mode in modes)
                {
                    // Each per-mode menu is a child with the id suffixed by its mode, such as
                    // "User_Mine_Polygon". It has no link item and is registered with the parent,
                    // and it shares the parent's tool name.
                    RadialMenuUnit child = CreateUserMenuUnit(id + "_" + mode, menuName, mode, true);
                    rmu.AddRepresentingOperation(child);
                    child.toolNameInternal = rmu.toolName;
                }
                return rmu;
            }

            private RadialMenuUnit FindMenuUnit(string idName)
            {
                // The first unit with the id wins. Units outside allMenuUnits are not found.
                foreach (RadialMenuUnit rmu in this.allMenuUnits)
                {
                    if (rmu.idName == idName)
                        return rmu;
                }
                return null;
            }

            /// <summary>Removes the menu, its per-mode menus, the item linking to it and that item's places in the menus.</summary>
            public void Remove(RadialMenuUnit radialMenuUnit)
            {
                this.menuUnits.Remove(radialMenuUnit);
                this.allMenuUnits.Remove(radialMenuUnit);
                if (radialMenuUnit.representingOperations != null)
                {
                    // The per-mode menus are only in allMenuUnits, so that is the only list they
                    // are removed from.
                    foreach (RadialMenuUnit child in radialMenuUnit.representingOperations)
                        this.allMenuUnits.Remove(child);
                }
                // The loop runs backwards over the links so that RemoveAt does not skip any. Each
                // link to the removed menu also leaves every menu that holds it.
                for (int i = this.menuUnitGroupItems.Count - 1; i >= 0; i--)
                {
                    RadialMenuUnit.RadialMenuItem link = (RadialMenuUnit.RadialMenuItem)this.menuUnitGroupItems[i];
                    if (link.childMenu == radialMenuUnit)
                    {
                        this.menuUnitGroupItems.RemoveAt(i);
                        RemoveItemFromMenus(link);
                    }
                }
                // A menu left open on the removed unit, or on one of its per-mode menus, is
                // closed.
                if (this.currentRadialMenuUnit == radialMenuUnit || (this.currentRadialMenuUnit != null && this.currentRadialMenuUnit.representingOperation == radialMenuUnit))
                    this.CurrentRadialMenuUnit = null;
            }

            /// <summary>Puts back the menu list and link items saved when the customize form opened.</summary>
            public void Restore(ArrayList menuUnits, ArrayList menuUnitGroupItems)
            {
                // Copies are kept, so later edits do not change the lists that were passed in.
                this.menuUnits = new ArrayList(menuUnits);
                this.menuUnitGroupItems = new ArrayList(menuUnitGroupItems);
                // allMenuUnits is rebuilt from the restored top-level menus and their per-mode
                // menus.
                this.allMenuUnits = new ArrayList();
                foreach (RadialMenuUnit rmu in this.menuUnits)
                {
                    this.allMenuUnits.Add(rmu);
                    if (rmu.representingOperations != null)
                        this.allMenuUnits.AddRange(rmu.representingOperations);
                }
            }

            /// <summary>
            /// Both changes are handled by a refresh: items of tools that are gone are dropped, and
            /// new tools get items.
            /// </summary>
            public void UpdateOnStreamLineToolContentsChanged() { RefreshShortcutToolItems(); }
            public void UpdateOnCompositeToolContentsChanged() { RefreshShortcutToolItems(); }

            /// <summary>The customize form has closed: no menu stays open on its old contents.</summary>
            public void OnSettingFormClosed()
            {
                this.CurrentRadialMenuUnit = null;
            }

            #endregion
            #endregion
        }

        /// <summary>A radial menu is open.</summary>
        public bool RadialMenuActivated
        {
            // This is false when there is no manager.
            get { return this.radialMenuManager != null && this.radialMenuManager.CurrentRadialMenuUnit != null; }
        }

        /// <summary>Where the last radial menu was opened by its shortcut (viewport coordinates), or null.</summary>
        public ReferencePoint RadialMenuManagerMenuShortcutActivatedPt
        {
            // Like the setter below, this tolerates a missing manager.
            get { return this.radialMenuManager != null ? this.radialMenuManager.menuShortcutActivatedPt : null; }
        }

        public void SetRadialMenuManagerMenuShortcutActivatedPt(ReferencePoint pt)
        {
            if (this.radialMenuManager != null)
                this.radialMenuManager.menuShortcutActivatedPt = pt;
        }

        /// <summary>Builds the radial menus and their items from the shortcut tools (again after tools change).</summary>
        public void BuidRMUItemsFromShortcutTools()
        {
            // Unlike the members above, this assumes radialMenuManager is set.
            this.radialMenuManager.BuildRadialMenusFromShortcutTools();
        }

        /// <summary>Brings the stream line tool items of the radial menus in line with the tools.</summary>
        public void UpdateRadialMenuStreamlineMenuItems()
        {
            this.radialMenuManager.UpdateOnStreamLineToolContentsChanged();
        }
    }
}
