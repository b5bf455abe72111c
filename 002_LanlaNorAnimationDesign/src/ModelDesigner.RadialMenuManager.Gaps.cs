using System.Collections;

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

            public ModelDesigner modelDesigner;

            // Top-level menu units; a unit added as a child of another leaves this list.
            private ArrayList menuUnits = new ArrayList();
            // Every menu unit created, top-level or not.
            private ArrayList allMenuUnits = new ArrayList();
            // Every item the menus can show, looked up by group and name.
            private ArrayList menuItems = new ArrayList();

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
                list.AddRange(topLevelOnly ? this.menuUnits : this.allMenuUnits);
            }
        }
    }
}
