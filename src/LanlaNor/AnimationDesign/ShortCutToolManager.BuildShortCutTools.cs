using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Holds the modeling commands in tool groups (one list per group, all listed in
        /// arModelingShortcutTools) and the group names shown in the customize list.
        /// </summary>
        public partial class ShortCutToolManager
        {
            ModelDesigner modelDesigner;

            public string objectToolGroupName = "Object";
            public string polygonToolGroupName = "Polygon Shortcut Tools";
            public string edgeToolGroupName = "Edge Shortcut Tools";
            public string vertexToolGroupName = "Vertex Shortcut Tools";
            public string commonToolGroupName = "Common Modeling Shortcut Tools";
            public string subobjectToolGroupName = "Subobject Shortcut Tools";
            public string optionToolGroupName = "Options";
            public string workplaneToolGroupName = "Workplane";
            public string windowsToolGroupName = "Windows";
            public string manipulatorToolGroupName = "Manipulator";

            /// <summary>The tool group lists, in the order the customize list shows them.</summary>
            public ArrayList arModelingShortcutTools = new ArrayList();
            public ArrayList shortCutWindows = new ArrayList();
            public ArrayList shortCutHotWindows = new ArrayList();
            public ArrayList shortCutSetRestoreTools = new ArrayList();
            public ArrayList shortCutRenderTools = new ArrayList();
            public ArrayList shortCutPolygonTools = new ArrayList();
            public ArrayList shortCutEdgeTools = new ArrayList();
            public ArrayList shortCutVertexTools = new ArrayList();
            public ArrayList shortCutCommonTools = new ArrayList();
            public ArrayList shortCutSubobjectTools = new ArrayList();
            public ArrayList shortCutRadialMenuTools = new ArrayList();
            public ArrayList shortCutManipulatorTools = new ArrayList();
            public ArrayList shortCutWorkplaneTools = new ArrayList();
            /// <summary>Tools checked before all others (the snapping setting operators).</summary>
            public ArrayList topPriorityTools = new ArrayList();
            public ArrayList SnappingTemporaryOps = new ArrayList();
            public ArrayList userToolsWindowShortcuts = new ArrayList();
            public ArrayList compositeOps = new ArrayList();

            public ShortCutToolManager(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
            }

            /// <summary>
            /// All tool group lists whose tools can be executed, as copies: a tool picker drops from
            /// the lists it is handed the tools it does not offer.
            /// </summary>
            public ArrayList ArExecutableTools
            {
                get { return CopyToolLists(arModelingShortcutTools); }
            }

            /// <summary>A new list holding a copy of each tool list.</summary>
            public static ArrayList CopyToolLists(ArrayList toolLists)
            {
                ArrayList lists = new ArrayList();
                foreach (ArrayList tools in toolLists)
                {
                    lists.Add(new ArrayList(tools));
                }
                return lists;
            }

            /// <summary>
            /// Builds the commands of every group. The commands read the manager through
            /// modelDesigner.shortCutToolManager, so this runs once that field holds this manager.
            /// </summary>
            public void BuildShortCutTools()
            {
                BuildWindowsTools();
                BuildShortCutSetRestoreTools();
                BuildShortCutRenderTools();
                BuildShortCutPolygonOperations();
                BuildShortCutObjectParamsTools();
                BuildShortCutGroupMenuOperations();
                BuildModifierTools();
                BuildShortCutChamferParamsTools();
                BuildShortCutSnappingSettingTools();
                BuildShortCutRadialMenuTools();
                BuildShortCutWorkplaneTools();
                BuildShortCutSnappingTools();
                BuildShortCutManipulatorTools();
            }

            /// <summary>
            /// Builds the temporary snapping commands, with no default keys; each puts itself in
            /// topPriorityTools, the Snapping group of the customize list, and in SnappingTemporaryOps.
            /// </summary>
            private void BuildShortCutSnappingSettingTools()
            {
                arModelingShortcutTools.Add(topPriorityTools);
                new ShortCutOpEnableSnappingToEdgeTemporary(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpEnableSnappingToEdgeMidPointTemporary(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpEnableSnappingToFaceTemporary(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpEnableSnappingToPolygonCenterTemporary(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpEnableSnappingToSplineTemporary(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpEnableSnappingToObjectTemporary(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpEnableSnappingToMeshTemporary(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpEnableSnappingToPlaneTemporary(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpEnableSnappingToGridPointTemporary(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpEnableSnappingToGridLineTemporary(modelDesigner).InitializeHotKeys(true, false);
            }

            /// <summary>The shortcuts that open the radial menus; none has a default key.</summary>
            private void BuildShortCutRadialMenuTools()
            {
                arModelingShortcutTools.Add(shortCutRadialMenuTools);
                new ShowMainRadilaMenu(modelDesigner).InitializeHotKeys(true, false);
                new ShowCommonToolsRadialMenu(modelDesigner).InitializeHotKeys(true, false);
                new ShowRenderingRadialMenu(modelDesigner).InitializeHotKeys(true, false);
                new ShowViewsRadialMenu(modelDesigner).InitializeHotKeys(true, false);
                new ShowSelectionMethodsRadialMenu(modelDesigner).InitializeHotKeys(true, false);
                new ShowToolsRadialMenu(modelDesigner).InitializeHotKeys(true, false);
                new ShowCommandsRadialMenu(modelDesigner).InitializeHotKeys(true, false);
                new ShowSelectionsRadialMenu(modelDesigner).InitializeHotKeys(true, false);
            }

            /// <summary>The workplane commands; none has a default key.</summary>
            private void BuildShortCutWorkplaneTools()
            {
                arModelingShortcutTools.Add(shortCutWorkplaneTools);
                new ShortCutAlignWorkplaneToCurrentTransformZX(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutAlignWorkplaneToSavedTransformXY(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutAlignWorkplaneToSavedTransformYZ(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutAlignWorkplaneToSavedTransformZX(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutAlignWorkplaneToWorldXY(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutAlignWorkplaneToWorldYZ(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutAlignWorkplaneToWorldZX(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutToggleWorkplaneAsInputSpace(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutWorkplane(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutAssignWorkplaneFreeSpaceToManipulatorSpace(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutAssignWorkplaneFreeSpaceToManipulatorSpaceOrientation(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutAssignWorkplaneFreeSpaceToManipulatorSpacePosition(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutResetWorkplaneFreeSpace(modelDesigner).InitializeHotKeys(true, false);
            }

            /// <summary>
            /// The align to under cursor object/mesh and move by last measurement commands, in the
            /// Snapping group's list (topPriorityTools) beside the temporary snapping commands; none
            /// has a default key.
            /// </summary>
            private void BuildShortCutSnappingTools()
            {
                foreach (ShortCutSnappingTools tool in new ShortCutSnappingTools[] {
                    new ShortCutOpSnapToObject(modelDesigner), new ShortCutOpSnapToObjectPositionOnly(modelDesigner),
                    new ShortCutOpSnapToObjectOrientationOnly(modelDesigner), new ShortCutOpSnapToMesh(modelDesigner),
                    new ShortCutOpSnapToMeshPositionOnly(modelDesigner), new ShortCutOpSnapToMeshOrientationOnly(modelDesigner),
                    new ShortCutOpMoveByLastMeasurement(modelDesigner), new ShortCutOpMoveByLastMeasurementX(modelDesigner),
                    new ShortCutOpMoveByLastMeasurementY(modelDesigner), new ShortCutOpMoveByLastMeasurementZ(modelDesigner),
                    new ShortCutOpMoveByLastMeasurementXY(modelDesigner), new ShortCutOpMoveByLastMeasurementYZ(modelDesigner),
                    new ShortCutOpMoveByLastMeasurementZX(modelDesigner) })
                {
                    topPriorityTools.Add(tool);
                    tool.InitializeHotKeys(true, false);
                }
            }

            /// <summary>The manipulator and pivot commands; none has a default key.</summary>
            private void BuildShortCutManipulatorTools()
            {
                arModelingShortcutTools.Add(shortCutManipulatorTools);
                new ShortCutTurnOnMoveManipulator(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutTurnOnRotateManipulator(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutTurnOnScaleManipulator(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutTurnOnUniversalManipulator(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutPivotWorld(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutPivotObject(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutPivotSelection(modelDesigner).InitializeHotKeys(true, false);
            }
        }
    }
}
