/*
 * Builds the modelling radial menus: check controls that mirror the main form's menu entries and
 * check boxes, a set of submenu units sorted by selection mode, and the items placed in each of
 * them. BuildRadialMenus runs in a fixed order. It creates the check controls, builds the command
 * table and item list, then creates the units and nests the per-mode tools, commands and
 * selections units under three grouping units. Next it adds navigation items that open those units
 * through GoToMenu, fills every unit from the shared menuItems list, and finally saves each filled
 * unit's original state. AddChildRadialMenu nests a unit under a parent, and BuildDefaultMenu lays
 * out the top-level Main menu.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Contains the underlying functionality for the ModelDesigner classes, which
	/// handle manipulating 3D models.
	/// </summary>
	public partial class ModelDesigner : IVertexSelector
	{
		public partial class RadialMenuManager : IRadialMenuProvider
		{
			/// <summary>
			/// Order matters throughout this method: check controls and the item list come before
			/// any lookup, units exist before the navigation items that name their idName, and a
			/// unit's original state is saved only after its items are added.
			/// </summary>
			private void BuildRadialMenus()
			{
				// Each check control pairs a display label with a main-form menu entry or check
				// box. Its last argument is a toggle method for some controls and null for the
				// rest. The third argument is false for this one, the view-rotate pivot option and
				// the four marquee shapes, and true for every other control.
				rmcCullBackFacing = new RadialMenuUnit.RadialMenuCheckControl("Cull Back Facing", modelDesigner.mainForm.mnuModelingCullBackFacing, false, null);
				rmcHardEdgeRendering = new RadialMenuUnit.RadialMenuCheckControl("Hard Edges", modelDesigner.mainForm.barCbxToggleSmthHardEdges, true, null);
				rmcShowTexture = new RadialMenuUnit.RadialMenuCheckControl("Show Texture", modelDesigner.mainForm.barCbxShowHideTexture, true, null);
				rmcBackFaceInGray = new RadialMenuUnit.RadialMenuCheckControl("Back Face In Gray", modelDesigner.mainForm.barCbxBackFaceInGray, true, null);
				rmcUnselectedObjectEdgeVisibility = new RadialMenuUnit.RadialMenuCheckControl("Show Edge On Unselected", modelDesigner.mainForm.mnuShowEdgesOnUnselected, true, null);
				rmcSelectionMode = new RadialMenuUnit.RadialMenuCheckControl("Selection Mode", modelDesigner.mainForm.modellingControlBottomBar.cbxSelectionMode, true, null);
				// Soft selection is bound to the soft selection clerk's own check box rather than
				// a main-form control, and it passes ModelDesigner.ToggleSoftSelection as its
				// method.
				rmcSoftSelection = new RadialMenuUnit.RadialMenuCheckControl("Soft Selection", modelDesigner.softSelectionClerk.cbxEnable, true, modelDesigner.ToggleSoftSelection);
				rmcSnapping = new RadialMenuUnit.RadialMenuCheckControl("Snapping Enabled", modelDesigner.mainForm.modellingControlBottomBar.cbxPosSnapEnabled, true, null);
				rmcSymmetry = new RadialMenuUnit.RadialMenuCheckControl("Symmetry Enabled", modelDesigner.mainForm.modellingControlBottomBar.cbxSymmetry, true, null);
				rmcMultiSelection = new RadialMenuUnit.RadialMenuCheckControl("Multi-Selection", modelDesigner.mainForm.modelDesignMainControl.cbxMultiSelection, true, null);
				rmcUsingEdgeShoulderExtrusion = new RadialMenuUnit.RadialMenuCheckControl("Edge Shoulder Extrusion", modelDesigner.mainForm.mnuUsingShoulderStyleEdgeExtrusion, true, modelDesigner.ToggleEdgeExtrusionStyle);
				rmcVertexTransformAlongEdges = new RadialMenuUnit.RadialMenuCheckControl("Vertex Transform Along Edges", modelDesigner.mainForm.mnuVertexTransformAlongEdges, true, modelDesigner.ToggleVertexTransformEdgeConstraintOption);
				rmcTweakMultiSelection = new RadialMenuUnit.RadialMenuCheckControl("Tweak Multi-Selection", modelDesigner.mainForm.mnuTweakMultiSelection, true, null);
				rmcTweakPointPick = new RadialMenuUnit.RadialMenuCheckControl("Tweak Point-Pick", modelDesigner.mainForm.mnuTweakPointPick, true, null);
				rmcAutoRestoreLastSubobjectSelection = new RadialMenuUnit.RadialMenuCheckControl("Auto Restore Last Select", modelDesigner.mainForm.mnuAutoRestoreLastSubobjectSelection, true, null);
				// This control takes its method from the graphic window rather than from
				// ModelDesigner or the main form.
				rmcViewRotatePivotWithSelectionSelectionCenter = new RadialMenuUnit.RadialMenuCheckControl("RotatePivotWithSelectionSelectionCenter", modelDesigner.mainForm.mnuViewRotatePivotWithSelectionSelectionCenter, false, modelDesigner.graphicWindow.SetViewRotatePivotStyleWithSelectionSelectionCenter);
				// From here through the File Bar control, each tool window or toolbar control
				// passes a main-form Toggle...Visible method that matches its menu entry.
				rmcVisualToolWindow = new RadialMenuUnit.RadialMenuCheckControl("Visual Tool Window", modelDesigner.mainForm.mnuVisualToolWindow, true, modelDesigner.mainForm.ToggleVisualToolWindowVisible);
				rmcLightSettingWindow = new RadialMenuUnit.RadialMenuCheckControl("Light Setting Window", modelDesigner.mainForm.mnuLightSettingWindow, true, modelDesigner.mainForm.ToggleLightSettingWindowVisible);
				rmcSoftSelectionWindow = new RadialMenuUnit.RadialMenuCheckControl("Soft Selection Window", modelDesigner.mainForm.mnuSoftSelectionWindow, true, modelDesigner.mainForm.ToggleSoftSelectionWindowVisible);
				rmcManipulationWindow = new RadialMenuUnit.RadialMenuCheckControl("Manipulation Window", modelDesigner.mainForm.mnuManipulationWindow, true, modelDesigner.mainForm.ToggleManipulationWindowVisible);
				rmcTransformListWindow = new RadialMenuUnit.RadialMenuCheckControl("Transform List Window", modelDesigner.mainForm.mnuTransformListWindow, true, modelDesigner.mainForm.ToggleTransformListWindowVisible);
				rmcSceneExplorerWindow = new RadialMenuUnit.RadialMenuCheckControl("Scene Explorer Window", modelDesigner.mainForm.mnuSceneExplorerWindow, true, modelDesigner.mainForm.ToggleSceneExplorerWindowVisible);
				rmcObjectListWindow = new RadialMenuUnit.RadialMenuCheckControl("Object List Window", modelDesigner.mainForm.mnuObjectListWindow, true, modelDesigner.mainForm.ToggleObjectListWindowVisible);
				rmcSceneInfoWindow = new RadialMenuUnit.RadialMenuCheckControl("Scene Info Window", modelDesigner.mainForm.mnuSceneInfoWindow, true, modelDesigner.mainForm.ToggleSceneInfoWindowVisible);
				rmcMathSelectionWindow = new RadialMenuUnit.RadialMenuCheckControl("Math Selection Window", modelDesigner.mainForm.mnuMathSelectionWindow, true, modelDesigner.mainForm.ToggleMathSelectionWindowVisible);
				rmcMaterialLibraryWindow = new RadialMenuUnit.RadialMenuCheckControl("Materials Window", modelDesigner.mainForm.mnuMaterialLibraryWindow, true, modelDesigner.mainForm.ToggleMaterialLibraryWindowVisible);
				rmcMaterialLibraryWindow = new RadialMenuUnit.RadialMenuCheckControl("Tool Search Window", modelDesigner.mainForm.mnuToolSearchWindow, true, modelDesigner.mainForm.ToggleToolSearchWindowVisible);
				rmcBarUndoRedo = new RadialMenuUnit.RadialMenuCheckControl("UndoRedo Bar", modelDesigner.mainForm.mnuBarUndoRedo, true, modelDesigner.mainForm.ToggleBarUndoRedoVisible);
				rmcBarSelection = new RadialMenuUnit.RadialMenuCheckControl("Selection Bar", modelDesigner.mainForm.mnuBarSelection, true, modelDesigner.mainForm.ToggleBarSelectionVisible);
				rmcBarRendering = new RadialMenuUnit.RadialMenuCheckControl("Rendering Bar", modelDesigner.mainForm.mnuBarRendering, true, modelDesigner.mainForm.ToggleBarRenderingVisible);
				rmcBarView = new RadialMenuUnit.RadialMenuCheckControl("View Bar", modelDesigner.mainForm.mnuBarView, true, modelDesigner.mainForm.ToggleBarViewVisible);
				rmcBarMiscCommand = new RadialMenuUnit.RadialMenuCheckControl("Misc Command Bar", modelDesigner.mainForm.mnuBarMiscCommand, true, modelDesigner.mainForm.ToggleBarMiscCommandVisible);
				rmcBarSnapping = new RadialMenuUnit.RadialMenuCheckControl("Snapping Bar", modelDesigner.mainForm.mnuBarSnapping, true, modelDesigner.mainForm.ToggleBarSnappingVisible);
				rmcBarFile = new RadialMenuUnit.RadialMenuCheckControl("File Bar", modelDesigner.mainForm.mnuBarFile, true, modelDesigner.mainForm.ToggleBarFileVisible);
				// The four marquee shapes (rectangle, circle, lasso and fence) are bound to
				// separate menu entries.
				rmcRectangleSelection = new RadialMenuUnit.RadialMenuCheckControl("Rectangle", modelDesigner.mainForm.mnuSqareMarquee, false, null);
				rmcCircleSelection = new RadialMenuUnit.RadialMenuCheckControl("Circle", modelDesigner.mainForm.mnuCircleMarquee, false, null);
				rmcLassoSelection = new RadialMenuUnit.RadialMenuCheckControl("Lasso", modelDesigner.mainForm.mnuLassoMarquee, false, null);
				rmcFenceSelection = new RadialMenuUnit.RadialMenuCheckControl("Fence", modelDesigner.mainForm.mnuFenceMarquee, false, null);
				// The selection border style and curve style controls are bound to check boxes;
				// their labels name the choice the box switches.
				rmcSelectionStyle = new RadialMenuUnit.RadialMenuCheckControl("Crossing/Window", modelDesigner.mainForm.barcbxSelectionBorderStyle, true, null);
				rmcCurveStyle = new RadialMenuUnit.RadialMenuCheckControl("Line List", modelDesigner.mainForm.vertexModControl.cbxSwitchCurveStyle, true, null);

				// The command table and item list are built before any unit exists, because the
				// Build...Menu calls below look items up in menuItems by group and name.
				BuildCommandTable();
				BuildItems();

				// Both collections are emptied before the units and group items are recreated, so
				// running this method again does not append a second set to them.
				menuUnits.Clear();
				menuUnitGroupItems.Clear();
				// Main is created with a null parent and AllModes. Most units below pass Main as
				// their parent; the UV seam unit and the three grouping units pass null.
				defaultRadialMenu = CreateRadialMenuUnit("Main", "Main", null, RadialMenuUnit.ElementType.AllModes);             
				commonToolsRadialMenu = CreateRadialMenuUnit("Modeling_Common_Tools", "Common Tools", defaultRadialMenu, RadialMenuUnit.ElementType.AllModes);   
				objectRenderingRadialMenu = CreateRadialMenuUnit("Modeling_Object_Rendering", "Object Rendering", defaultRadialMenu, RadialMenuUnit.ElementType.AllModes);   
				viewsRadialMenu = CreateRadialMenuUnit("Modeling_Views", "Views", defaultRadialMenu, RadialMenuUnit.ElementType.AllModes);   
				uvToolsRadialMenu = CreateRadialMenuUnit("Modeling_UV_Tools", "UV Tools", defaultRadialMenu, RadialMenuUnit.ElementType.AllModes);   
				selectionMethodsRadialMenu = CreateRadialMenuUnit("Modeling_Selection_Methods", "Selection Methods", defaultRadialMenu, RadialMenuUnit.ElementType.AllModes);   
				// Tools, commands and selections each get one unit per selection mode, tagged
				// Object, Mesh, Polygon, Edge, Vertex or SplineVertex. The selections family has
				// no SplineVertex unit.
				toolsRadialMenuObject = CreateRadialMenuUnit("Modeling_Object_Tools", "Object Tools", defaultRadialMenu, RadialMenuUnit.ElementType.Object);
				toolsRadialMenuComponent = CreateRadialMenuUnit("Modeling_Mesh_Tools", "Mesh Tools", defaultRadialMenu, RadialMenuUnit.ElementType.Mesh);
				toolsRadialMenuPolygon = CreateRadialMenuUnit("Modeling_Polygon_Tools", "Polygon Tools", defaultRadialMenu, RadialMenuUnit.ElementType.Polygon);
				toolsRadialMenuEdge = CreateRadialMenuUnit("Modeling_Edge_Tools", "Edge Tools", defaultRadialMenu, RadialMenuUnit.ElementType.Edge);
				toolsRadialMenuVertex = CreateRadialMenuUnit("Modeling_Vertex_Tools", "Vertex Tools", defaultRadialMenu, RadialMenuUnit.ElementType.Vertex);
				toolsRadialMenuSplineVertex = CreateRadialMenuUnit("Modeling_Spline_Tools", "Spline Tools", defaultRadialMenu, RadialMenuUnit.ElementType.SplineVertex);
				commandsRadialMenuObject = CreateRadialMenuUnit("Modeling_Object_Commands", "Object Commands", defaultRadialMenu, RadialMenuUnit.ElementType.Object);
				commandsRadialMenuComponent = CreateRadialMenuUnit("Modeling_Mesh_Commands", "Mesh Commands", defaultRadialMenu, RadialMenuUnit.ElementType.Mesh);
				commandsRadialMenuPolygon = CreateRadialMenuUnit("Modeling_Polygon_Commands", "Polygon Commands", defaultRadialMenu, RadialMenuUnit.ElementType.Polygon);
				commandsRadialMenuEdge = CreateRadialMenuUnit("Modeling_Edge_Commands", "Edge Commands", defaultRadialMenu, RadialMenuUnit.ElementType.Edge);
				commandsRadialMenuVertex = CreateRadialMenuUnit("Modeling_Vertex_Commands", "Vertex Commands", defaultRadialMenu, RadialMenuUnit.ElementType.Vertex);
				commandsRadialMenuSplineVertex = CreateRadialMenuUnit("Modeling_Spline_Commands", "Spline Commands", defaultRadialMenu, RadialMenuUnit.ElementType.SplineVertex);
				selectionsRadialMenuObject = CreateRadialMenuUnit("Modeling_Object_Selections", "Object Selections", defaultRadialMenu, RadialMenuUnit.ElementType.Object);
				selectionsRadialMenuComponent = CreateRadialMenuUnit("Modeling_Mesh_Selections", "Mesh Selections", defaultRadialMenu, RadialMenuUnit.ElementType.Mesh);
				selectionsRadialMenuPolygon = CreateRadialMenuUnit("Modeling_Polygon_Selections", "Polygon Selections", defaultRadialMenu, RadialMenuUnit.ElementType.Polygon);
				selectionsRadialMenuEdge = CreateRadialMenuUnit("Modeling_Edge_Selections", "Edge Selections", defaultRadialMenu, RadialMenuUnit.ElementType.Edge);
				selectionsRadialMenuVertex = CreateRadialMenuUnit("Modeling_Vertex_Selections", "Vertex Selections", defaultRadialMenu, RadialMenuUnit.ElementType.Vertex);
				// The UV seam unit has a null parent and the Polygon type, and it is filled by
				// BuildUVSeamMenu, which takes no item list.
				uvSeamRadialMenu = CreateRadialMenuUnit("Modeling_UV_Seam_Commands", "UV Seam Commands", null, RadialMenuUnit.ElementType.Polygon);

				// Tools groups the six per-mode tools units. Each AddChildRadialMenu call nests
				// one child and takes it out of menuUnits.
				rmuTools = CreateRadialMenuUnit("Tools", "Tools", null, RadialMenuUnit.ElementType.AllModes);
				AddChildRadialMenu(rmuTools, toolsRadialMenuObject);
				AddChildRadialMenu(rmuTools, toolsRadialMenuComponent);
				AddChildRadialMenu(rmuTools, toolsRadialMenuPolygon);
				AddChildRadialMenu(rmuTools, toolsRadialMenuEdge);
				AddChildRadialMenu(rmuTools, toolsRadialMenuVertex);
				AddChildRadialMenu(rmuTools, toolsRadialMenuSplineVertex);

				// Commands groups the six per-mode command units in the same way as Tools.
				rmuCommands = CreateRadialMenuUnit("Commands", "Commands", null, RadialMenuUnit.ElementType.AllModes);
				AddChildRadialMenu(rmuCommands, commandsRadialMenuObject);
				AddChildRadialMenu(rmuCommands, commandsRadialMenuComponent);
				AddChildRadialMenu(rmuCommands, commandsRadialMenuPolygon);
				AddChildRadialMenu(rmuCommands, commandsRadialMenuEdge);
				AddChildRadialMenu(rmuCommands, commandsRadialMenuVertex);
				AddChildRadialMenu(rmuCommands, commandsRadialMenuSplineVertex);

				// Selections groups five per-mode selection units, Object through Vertex.
				rmuSelections = CreateRadialMenuUnit("Selections", "Selections", null, RadialMenuUnit.ElementType.AllModes);
				AddChildRadialMenu(rmuSelections, selectionsRadialMenuObject);
				AddChildRadialMenu(rmuSelections, selectionsRadialMenuComponent);
				AddChildRadialMenu(rmuSelections, selectionsRadialMenuPolygon);
				AddChildRadialMenu(rmuSelections, selectionsRadialMenuEdge);
				AddChildRadialMenu(rmuSelections, selectionsRadialMenuVertex);

				// Each group item is filed under menuUnitGroupName with its target unit's idName
				// as key, passes GoToMenu as its method and the target unit as its final argument.
				// The grouping units are targeted directly, not their per-mode children.
				menuUnitGroupItems.Add(new RadialMenuUnit.RadialMenuItem(modelDesigner.mainForm, menuUnitGroupName, defaultRadialMenu.idName, "*Main*", null, false, true, null, null, null, GoToMenu, defaultRadialMenu));
				menuUnitGroupItems.Add(new RadialMenuUnit.RadialMenuItem(modelDesigner.mainForm, menuUnitGroupName, objectRenderingRadialMenu.idName, "*Object Renderings*", null, false, true, null, null, null, GoToMenu, objectRenderingRadialMenu));
				menuUnitGroupItems.Add(new RadialMenuUnit.RadialMenuItem(modelDesigner.mainForm, menuUnitGroupName, commonToolsRadialMenu.idName, "*Common Tools*", null, false, true, null, null, null, GoToMenu, commonToolsRadialMenu));
				menuUnitGroupItems.Add(new RadialMenuUnit.RadialMenuItem(modelDesigner.mainForm, menuUnitGroupName, rmuSelections.idName, "*Selections*", null, false, true, null, null, null, GoToMenu, rmuSelections));
				menuUnitGroupItems.Add(new RadialMenuUnit.RadialMenuItem(modelDesigner.mainForm, menuUnitGroupName, rmuCommands.idName, "*Commands*", null, false, true, null, null, null, GoToMenu, rmuCommands));
				menuUnitGroupItems.Add(new RadialMenuUnit.RadialMenuItem(modelDesigner.mainForm, menuUnitGroupName, rmuTools.idName, "*Tools*", null, false, true, null, null, null, GoToMenu, rmuTools));
				menuUnitGroupItems.Add(new RadialMenuUnit.RadialMenuItem(modelDesigner.mainForm, menuUnitGroupName, viewsRadialMenu.idName, "*Views*", null, false, true, null, null, null, GoToMenu, viewsRadialMenu));
				menuUnitGroupItems.Add(new RadialMenuUnit.RadialMenuItem(modelDesigner.mainForm, menuUnitGroupName, uvToolsRadialMenu.idName, "*UV Tools*", null, false, true, null, null, null, GoToMenu, uvToolsRadialMenu));
				menuUnitGroupItems.Add(new RadialMenuUnit.RadialMenuItem(modelDesigner.mainForm, menuUnitGroupName, selectionMethodsRadialMenu.idName, "*Selection Methods*", null, false, true, null, null, null, GoToMenu, selectionMethodsRadialMenu));

				// rmuItems refers to the same ArrayList object as menuItems, so every Build...Menu
				// call below reads from the list that BuildItems filled.
				ArrayList rmuItems = menuItems;

				// The top-level units are filled first. BuildDefaultMenu looks up the group items
				// added just above by idName, so it cannot move ahead of them.
				BuildDefaultMenu(rmuItems);
				BuildCommonToolsMenu(rmuItems);
				BuildObjectRenderingMenu(rmuItems);
				BuildViewsMenu(rmuItems);
				BuildUVToolsMenu(rmuItems);
				BuildSelectionMethodsMenu(rmuItems);

				// The per-mode tools units are filled in the same Object, Mesh, Polygon, Edge,
				// Vertex, SplineVertex order used when nesting them.
				BuildObjectToolsMenu(rmuItems);
				BuildComponentToolsMenu(rmuItems);
				BuildPolygonToolsMenu(rmuItems);
				BuildEdgeToolsMenu(rmuItems);
				BuildVertexToolsMenu(rmuItems);
				BuildSplineVertexToolsMenu(rmuItems);

				// The per-mode command units follow, in the same order.
				BuildObjectCommandsMenu(rmuItems);
				BuildComponentCommandsMenu(rmuItems);
				BuildPolygonCommandsMenu(rmuItems);
				BuildEdgeCommandsMenu(rmuItems);
				BuildVertexCommandsMenu(rmuItems);
				BuildSplineVertexCommandsMenu(rmuItems);

				// The per-mode selection units follow, in the same order.
				BuildObjectSelectionsMenu(rmuItems);
				BuildComponentSelectionsMenu(rmuItems);
				BuildPolygonSelectionsMenu(rmuItems);
				BuildEdgeSelectionsMenu(rmuItems);
				BuildVertexSelectionsMenu(rmuItems);

				// The UV seam unit is filled without the shared item list.
				BuildUVSeamMenu();

				// Original state is saved only once every unit has its items. The three grouping
				// units and the UV seam unit are not in this sequence.
				defaultRadialMenu.SaveOriginalRadialMenuStates();
				commonToolsRadialMenu.SaveOriginalRadialMenuStates();
				objectRenderingRadialMenu.SaveOriginalRadialMenuStates();
				viewsRadialMenu.SaveOriginalRadialMenuStates();
				uvToolsRadialMenu.SaveOriginalRadialMenuStates();
				selectionMethodsRadialMenu.SaveOriginalRadialMenuStates();
				toolsRadialMenuObject.SaveOriginalRadialMenuStates();
				toolsRadialMenuComponent.SaveOriginalRadialMenuStates();
				toolsRadialMenuPolygon.SaveOriginalRadialMenuStates();
				toolsRadialMenuEdge.SaveOriginalRadialMenuStates();
				toolsRadialMenuVertex.SaveOriginalRadialMenuStates();
				toolsRadialMenuSplineVertex.SaveOriginalRadialMenuStates();
				commandsRadialMenuObject.SaveOriginalRadialMenuStates();
				commandsRadialMenuComponent.SaveOriginalRadialMenuStates();
				commandsRadialMenuPolygon.SaveOriginalRadialMenuStates();
				commandsRadialMenuEdge.SaveOriginalRadialMenuStates();
				commandsRadialMenuVertex.SaveOriginalRadialMenuStates();
				commandsRadialMenuSplineVertex.SaveOriginalRadialMenuStates();
				selectionsRadialMenuObject.SaveOriginalRadialMenuStates();
				selectionsRadialMenuComponent.SaveOriginalRadialMenuStates();
				selectionsRadialMenuPolygon.SaveOriginalRadialMenuStates();
				selectionsRadialMenuEdge.SaveOriginalRadialMenuStates();
				selectionsRadialMenuVertex.SaveOriginalRadialMenuStates();
			}       

			/// <summary>
			/// Nests rmuChild under rmuParent, so the child is reached through the parent instead
			/// of on its own, and gives the child the parent's tool name.
			/// </summary>
			private void AddChildRadialMenu(RadialMenuUnit rmuParent, RadialMenuUnit rmuChild)
			{
				// The child is registered on the parent as one of the parent's operations.
				rmuParent.AddRepresentingOperation(rmuChild);
				// Removing the child from menuUnits means that, if it was listed there, it no
				// longer appears as a separate entry; it stays reachable through the parent.
				menuUnits.Remove(rmuChild);
				// The child's internal tool name is set to the parent's tool name, so every
				// per-mode child of Tools shares the name of Tools.
				rmuChild.toolNameInternal = rmuParent.toolName;
			}

			/// <summary>
			/// Fills Main with slotted entries 0 to 7, then a run of entries with index -1: history
			/// commands, preferences and option toggles, the workplane, and the last streamline
			/// tool.
			/// </summary>
			private void BuildDefaultMenu(ArrayList rmuItems)
			{
				// Three-argument lookups search the rmuItems list by tool group and exact name.
				// These name strings must match how BuildItems and the command table name the
				// items.
				defaultRadialMenu.AddItem(0, RetrieveItem(modelDesigner.graphicWindow.commonToolGroupName, "Action Cancel Command", rmuItems));
				// Two-argument lookups use menuUnitGroupName and a unit's idName, the same key
				// each navigation item was created with in BuildRadialMenus. Slots 1 to 3 open
				// Selections, Commands and Tools.
				defaultRadialMenu.AddItem(1, RetrieveItem(menuUnitGroupName, rmuSelections.idName));
				defaultRadialMenu.AddItem(2, RetrieveItem(menuUnitGroupName, rmuCommands.idName));
				defaultRadialMenu.AddItem(3, RetrieveItem(menuUnitGroupName, rmuTools.idName));
				// Slot 4 is a save entry from the shortcut tool manager's common group, not the
				// graphic window's group used by slot 0.
				defaultRadialMenu.AddItem(4, RetrieveItem(modelDesigner.shortCutToolManager.commonToolGroupName, "Save Scene Incremental", rmuItems));
				// Common Tools is added with index 6 before Views with index 5, and Object
				// Rendering takes 7. The index argument, not call order, is what tells these slots
				// apart.
				defaultRadialMenu.AddItem(6, RetrieveItem(menuUnitGroupName, commonToolsRadialMenu.idName));
				defaultRadialMenu.AddItem(5, RetrieveItem(menuUnitGroupName, viewsRadialMenu.idName));
				defaultRadialMenu.AddItem(7, RetrieveItem(menuUnitGroupName, objectRenderingRadialMenu.idName));

				// The entries with index -1 begin here, starting with repeat, undo and redo from
				// the graphic window's common group, covering both command and view history.
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.graphicWindow.commonToolGroupName, "Repeat Last Command", rmuItems));
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.graphicWindow.commonToolGroupName, "Undo", rmuItems));
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.graphicWindow.commonToolGroupName, "Redo", rmuItems));
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.graphicWindow.commonToolGroupName, "Undo View", rmuItems));
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.graphicWindow.commonToolGroupName, "Redo View", rmuItems));

				// Preference comes from the graphic window's group. The option entries after it
				// come from the shortcut tool manager's option group and use that group's own
				// names, such as "Multi Selection", which differ from the check control labels.
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.graphicWindow.commonToolGroupName, "Preference", rmuItems));
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.shortCutToolManager.optionToolGroupName, "Snapping Enabled", rmuItems));
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.shortCutToolManager.optionToolGroupName, "Soft Selection Enabled", rmuItems));
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.shortCutToolManager.optionToolGroupName, "Symmetry Enabled", rmuItems));
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.shortCutToolManager.optionToolGroupName, "Multi Selection", rmuItems));
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.shortCutToolManager.optionToolGroupName, "Using Shoulder Style Edge Extrusion", rmuItems));
				// Workplane is looked up in the shortcut tool manager's workplane group.
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.shortCutToolManager.workplaneToolGroupName, "Workplane", rmuItems));

				// The last index -1 entry is taken from the shortcut tool manager's common group.
				defaultRadialMenu.AddItem(-1, RetrieveItem(modelDesigner.shortCutToolManager.commonToolGroupName, "Activate Last StreamLine Tool", rmuItems));
			}
		}
	}
}
