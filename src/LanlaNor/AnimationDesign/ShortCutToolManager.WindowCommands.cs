/*
 * Builds the shortcut commands that open, show or hide the tool windows of the main form. The
 * hot-open commands call a HotOpen method of modelDesigner.mainForm and are kept in the manager's
 * shortCutHotWindows list. The show and hide commands each bind one DockPanel and one direction
 * when they are built, and are kept in shortCutSetRestoreTools. Both kinds register from their
 * base constructor, so creating an instance is what makes it known to the manager, and each
 * command calls base.Execute after its own work. Every command here matches in any mode, because
 * both base types override ModeMatched to return true.
 */
using DevExpress.XtraBars.Docking;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>
            /// Base of the commands that open a tool window in hot box style (it closes again
            /// when the cursor leaves it). Each joins shortCutHotWindows and works in every mode.
            /// </summary>
            public partial class ShortCutHotWindows : ShortCutModelingOperation
            {
                /// <summary>
                /// The Add below runs before a subclass constructor assigns toolName, so the
                /// instance is already in shortCutHotWindows while its name is still the value left
                /// by ShortCutOperation; read the list only after construction ends.
                /// </summary>
                public ShortCutHotWindows(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    // These two lines replace the "Modeling" group and the polygon color set by
                    // ShortCutModelingOperation, so hot windows join the windows tool group.
                    groupName = modelDesigner.shortCutToolManager.windowsToolGroupName;
                    groupColor = ShortCutOperation.CommonGroupColor;
                    modelDesigner.shortCutToolManager.shortCutHotWindows.Add(this);
                }

                /// <summary>
                /// Matches whether or not modelDesigner.currentOperation is set, unlike the base
                /// rule, which needs an open operation or canExecuteUnconditionally.
                /// </summary>
                public override bool ModeMatched()
                {
                    return true;
                }
            }

            /// <summary>
            /// Base of the set/restore commands that show or hide one dock panel (a tool window or
            /// a user tool window); a panel already in the wanted state is left as it is. Each
            /// joins shortCutSetRestoreTools and works in every mode.
            /// </summary>
            public class ShortCutDockPanelVisibilityOp : ShortCutModelingOperation
            {
                /// <summary>
                /// The panel is read from mainForm when the command is built and kept for the
                /// command's lifetime; if mainForm later points its field at another panel, this
                /// command still acts on the first one, and a null here makes Execute throw.
                /// </summary>
                readonly DockPanel panel;
                /// <summary>
                /// true for the Show commands and false for the Hide commands; each panel below
                /// gets one command of each kind.
                /// </summary>
                readonly bool show;

                /// <summary>
                /// Unlike the hot windows, toolName is set before the Add, so the entry already has
                /// its name when it joins shortCutSetRestoreTools.
                /// </summary>
                public ShortCutDockPanelVisibilityOp(ModelDesigner modelDesigner, DockPanel panel, bool show, string toolName) : base(modelDesigner)
                {
                    this.panel = panel;
                    this.show = show;
                    this.toolName = toolName;
                    canbeUserDisable = true;
                    // Overrides the "Modeling" group from the base constructor; all show and hide
                    // commands share this one group.
                    groupName = "Set/Restore";
                    modelDesigner.shortCutToolManager.shortCutSetRestoreTools.Add(this);
                }

                /// <summary>
                /// Panels can be shown or hidden with or without an open modeling operation.
                /// </summary>
                public override bool ModeMatched()
                {
                    return true;
                }

                public override void Execute()
                {
                    // AutoHide counts as visible. So Show leaves an auto-hidden panel as it is,
                    // and Hide moves it to Hidden.
                    bool visible = panel.Visibility == DockVisibility.Visible || panel.Visibility == DockVisibility.AutoHide;
                    // Worked cases: Hidden with Show becomes Visible; Visible with Show stays;
                    // AutoHide with Hide becomes Hidden; Hidden with Hide stays. Running a command
                    // twice therefore changes nothing the second time.
                    if (show && !visible)
                        panel.Visibility = DockVisibility.Visible;
                    else if (!show && visible)
                        panel.Visibility = DockVisibility.Hidden;
                    // base.Execute runs even when the panel was already in the wanted state and no
                    // visibility was set.
                    base.Execute();
                }
            }

            /// <summary>
            /// Light settings hot-open command; its dock panel, dockPanelLightSettings, is also
            /// shown and hidden by ShortCutOp_Show_dockPanelLightSettings and
            /// ShortCutOp_Hide_dockPanelLightSettings.
            /// </summary>
            class ShortCutHotOpenLightSettingWindow : ShortCutHotWindows
            {
                /// <summary>
                /// The constructor only names the command and allows disabling; the group, color,
                /// mode rule and list registration come from ShortCutHotWindows.
                /// </summary>
                public ShortCutHotOpenLightSettingWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Light Setting Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    // mainForm is reached through modelDesigner at each run, so the call goes to
                    // whichever form is current then, unlike the show and hide commands, which
                    // keep the panel they were given.
                    modelDesigner.mainForm.HotOpenLightSettingWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Manipulation input and manipulation are two commands with two mainForm methods, as
            /// there are two panels, dockPanelManipulationInput and dockPanelManipulation.
            /// </summary>
            class ShortCutHotOpenManipulationInputWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenManipulationInputWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Manipulation Input Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    // The input window is opened through its own method,
                    // HotOpenManipulationInputWindow, not through the manipulation window.
                    modelDesigner.mainForm.HotOpenManipulationInputWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Hot-open command for the manipulation window, kept apart from the input window
            /// command above.
            /// </summary>
            class ShortCutHotOpenManipulationWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenManipulationWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Manipulation Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenManipulationWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Material library hot-open command. The polygon material commands reach the library
            /// through modelDesigner.materialLibraryControl and do not go through this command.
            /// </summary>
            class ShortCutHotOpenMaterialLibraryWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenMaterialLibraryWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Material Library Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenMaterialLibraryWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Math selection hot-open command; like the others it holds no state of its own
            /// between runs.
            /// </summary>
            class ShortCutHotOpenMathSelectionWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenMathSelectionWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Math Selection Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenMathSelectionWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Object list hot-open command; the Show and Hide pair for dockPanelObjectList is
            /// declared further down.
            /// </summary>
            class ShortCutHotOpenObjectListWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenObjectListWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Object List Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenObjectListWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Retopo hot-open command; a Show and Hide pair also exists for dockPanelRetopo.
            /// </summary>
            class ShortCutHotOpenRetopoWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenRetopoWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Retopo Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenRetopoWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Scene explorer hot-open command. Scene explorer, scene hierarchy and scene info each
            /// have their own class, toolName and mainForm method.
            /// </summary>
            class ShortCutHotOpenSceneExplorerWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenSceneExplorerWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Scene Explorer Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenSceneExplorerWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Scene hierarchy hot-open command, separate from the scene explorer command just
            /// above.
            /// </summary>
            class ShortCutHotOpenSceneHierarchyWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenSceneHierarchyWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Scene Hierarchy Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenSceneHierarchyWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Scene info hot-open command; dockPanelSceneInfo also has Show and Hide commands
            /// below.
            /// </summary>
            class ShortCutHotOpenSceneInfoWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenSceneInfoWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Scene Info Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenSceneInfoWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Unlike the light settings or retopo windows, the simple material window has no Show
            /// or Hide pair among the dock panel commands below.
            /// </summary>
            class ShortCutHotOpenSimpleMaterialWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenSimpleMaterialWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Simple Material Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenSimpleMaterialWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Soft selection hot-open command; dockPanelSoftSelection has a Show and Hide pair as
            /// well.
            /// </summary>
            class ShortCutHotOpenSoftSelectionWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenSoftSelectionWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Soft Selection Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenSoftSelectionWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// The class name says SplineTool, while toolName and the mainForm method say
            /// SplineTools; a rename of one does not carry over to the others.
            /// </summary>
            class ShortCutHotOpenSplineToolWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenSplineToolWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Spline Tools Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenSplineToolsWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Steppings hot-open command; no dock panel command below names a steppings panel.
            /// </summary>
            class ShortCutHotOpenSteppingsWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenSteppingsWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Steppings Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenSteppingsWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Tool search hot-open command; dockPanelToolSearch also has Show and Hide commands
            /// below.
            /// </summary>
            class ShortCutHotOpenToolSearchWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenToolSearchWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Tool Search Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenToolSearchWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Transform list hot-open command, with a Show and Hide pair for
            /// dockPanelTransformList below.
            /// </summary>
            class ShortCutHotOpenTransformListWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenTransformListWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Transform List Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenTransformListWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// Tweak settings hot-open command; like steppings and simple material, it has no Show
            /// or Hide pair below.
            /// </summary>
            class ShortCutHotOpenTweakSettingsWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenTweakSettingsWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Tweak Settings Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenTweakSettingsWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// First of thirty user tools hot-open commands, numbered 1 to 30. Declaration follows
            /// text order, so 10 to 19 come before 1. Only the number in the class name, toolName
            /// and mainForm method changes from one command to the next.
            /// </summary>
            class ShortCutHotOpenUserTools10Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools10Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    // toolName writes the number straight after "Tools" with no space, unlike
                    // "Show User Window 10" and "Hide User Window 10".
                    toolName = "Hot Open User Tools10 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    // The number in the method name must match the one in toolName, or the command
                    // would open a different window from the one its name gives.
                    modelDesigner.mainForm.HotOpenUserTools10Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 11; the class, toolName and HotOpenUserTools11Window all carry 11.
            /// </summary>
            class ShortCutHotOpenUserTools11Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools11Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools11 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools11Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 12; same shape as the other numbered commands.
            /// </summary>
            class ShortCutHotOpenUserTools12Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools12Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools12 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools12Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 13; only the number differs from its neighbours.
            /// </summary>
            class ShortCutHotOpenUserTools13Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools13Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools13 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools13Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 14; the constructor sets just the name and the disable flag.
            /// </summary>
            class ShortCutHotOpenUserTools14Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools14Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools14 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools14Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 15; registration in shortCutHotWindows comes from the base constructor.
            /// </summary>
            class ShortCutHotOpenUserTools15Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools15Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools15 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools15Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 16; matches in any mode through ShortCutHotWindows.ModeMatched.
            /// </summary>
            class ShortCutHotOpenUserTools16Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools16Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools16 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools16Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 17; calls HotOpenUserTools17Window and then base.Execute.
            /// </summary>
            class ShortCutHotOpenUserTools17Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools17Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools17 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools17Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 18; the name string keeps the no-space form "Tools18".
            /// </summary>
            class ShortCutHotOpenUserTools18Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools18Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools18 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools18Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 19, the last of the 10 to 19 run before 1 in text order.
            /// </summary>
            class ShortCutHotOpenUserTools19Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools19Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools19 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools19Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 1; placed after 19 because the names sort as text, which has no effect at
            /// run time.
            /// </summary>
            class ShortCutHotOpenUserTools1Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools1Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools1 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools1Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 20 begins the next run of two-digit numbers.
            /// </summary>
            class ShortCutHotOpenUserTools20Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools20Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools20 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools20Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 21; the number 21 appears in the class, toolName and method alike.
            /// </summary>
            class ShortCutHotOpenUserTools21Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools21Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools21 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools21Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 22; same pattern as 21.
            /// </summary>
            class ShortCutHotOpenUserTools22Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools22Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools22 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools22Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 23; the constructor adds nothing beyond name and disable flag.
            /// </summary>
            class ShortCutHotOpenUserTools23Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools23Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools23 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools23Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 24; registered with the hot windows like the others.
            /// </summary>
            class ShortCutHotOpenUserTools24Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools24Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools24 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools24Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 25; opens through HotOpenUserTools25Window.
            /// </summary>
            class ShortCutHotOpenUserTools25Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools25Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools25 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools25Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 26; the name string is "Hot Open User Tools26 Window".
            /// </summary>
            class ShortCutHotOpenUserTools26Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools26Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools26 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools26Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 27; matches in every mode.
            /// </summary>
            class ShortCutHotOpenUserTools27Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools27Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools27 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools27Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 28; calls base.Execute after the open call.
            /// </summary>
            class ShortCutHotOpenUserTools28Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools28Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools28 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools28Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 29, the last of the twenties before 2 in text order.
            /// </summary>
            class ShortCutHotOpenUserTools29Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools29Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools29 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools29Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 2; placed after 29 by text order.
            /// </summary>
            class ShortCutHotOpenUserTools2Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools2Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools2 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools2Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 30, the highest number; it comes before 3 in text order.
            /// </summary>
            class ShortCutHotOpenUserTools30Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools30Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools30 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools30Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 3, followed in order by 4 to 9.
            /// </summary>
            class ShortCutHotOpenUserTools3Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools3Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools3 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools3Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 4; same shape as the rest.
            /// </summary>
            class ShortCutHotOpenUserTools4Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools4Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools4 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools4Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 5; only the number changes.
            /// </summary>
            class ShortCutHotOpenUserTools5Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools5Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools5 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools5Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 6; opens through HotOpenUserTools6Window.
            /// </summary>
            class ShortCutHotOpenUserTools6Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools6Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools6 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools6Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 7; registered by the base constructor.
            /// </summary>
            class ShortCutHotOpenUserTools7Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools7Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools7 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools7Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 8; matches in any mode.
            /// </summary>
            class ShortCutHotOpenUserTools8Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools8Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools8 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools8Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// User tools 9, the last numbered hot-open command.
            /// </summary>
            class ShortCutHotOpenUserTools9Window : ShortCutHotWindows
            {
                public ShortCutHotOpenUserTools9Window(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open User Tools9 Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenUserTools9Window();
                    base.Execute();
                }
            }

            /// <summary>
            /// Visual tool hot-open command; there is no visual tool dock panel among the Show and
            /// Hide commands below.
            /// </summary>
            class ShortCutHotOpenVisualToolWindow : ShortCutHotWindows
            {
                public ShortCutHotOpenVisualToolWindow(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Hot Open Visual Tool Window";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.mainForm.HotOpenVisualToolWindow();
                    base.Execute();
                }
            }

            /// <summary>
            /// From here on each class only passes a panel, a direction and a name to
            /// ShortCutDockPanelVisibilityOp; Execute and ModeMatched are all inherited.
            /// </summary>
            class ShortCutOp_Hide_UserWindow1 : ShortCutDockPanelVisibilityOp
            {
                /// <summary>
                /// dockPanelUserTools1 is read here, at construction, so it must already exist on
                /// mainForm when the manager builds this command.
                /// </summary>
                public ShortCutOp_Hide_UserWindow1(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools1, false, "Hide User Window 1") { }
            }

            /// <summary>
            /// Hides dockPanelUserTools10; the name "Hide User Window 10" has a space before the
            /// number, unlike the hot-open names.
            /// </summary>
            class ShortCutOp_Hide_UserWindow10 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow10(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools10, false, "Hide User Window 10") { }
            }

            /// <summary>
            /// Hides user window 11; leaves it as it is if it is already Hidden.
            /// </summary>
            class ShortCutOp_Hide_UserWindow11 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow11(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools11, false, "Hide User Window 11") { }
            }

            /// <summary>
            /// Hides user window 12; an auto-hidden panel is set to Hidden too.
            /// </summary>
            class ShortCutOp_Hide_UserWindow12 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow12(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools12, false, "Hide User Window 12") { }
            }

            /// <summary>
            /// Hides user window 13; counterpart of ShortCutOp_Show_UserWindow13.
            /// </summary>
            class ShortCutOp_Hide_UserWindow13 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow13(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools13, false, "Hide User Window 13") { }
            }

            /// <summary>
            /// Hides user window 14 with show set to false.
            /// </summary>
            class ShortCutOp_Hide_UserWindow14 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow14(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools14, false, "Hide User Window 14") { }
            }

            /// <summary>
            /// Hides user window 15; registered in shortCutSetRestoreTools.
            /// </summary>
            class ShortCutOp_Hide_UserWindow15 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow15(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools15, false, "Hide User Window 15") { }
            }

            /// <summary>
            /// Hides user window 16; the panel is fixed for the command's lifetime.
            /// </summary>
            class ShortCutOp_Hide_UserWindow16 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow16(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools16, false, "Hide User Window 16") { }
            }

            /// <summary>
            /// Hides user window 17; base.Execute runs even if nothing changed.
            /// </summary>
            class ShortCutOp_Hide_UserWindow17 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow17(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools17, false, "Hide User Window 17") { }
            }

            /// <summary>
            /// Hides user window 18; runs in any mode.
            /// </summary>
            class ShortCutOp_Hide_UserWindow18 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow18(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools18, false, "Hide User Window 18") { }
            }

            /// <summary>
            /// Hides user window 19, the last of the 10 to 19 run in text order.
            /// </summary>
            class ShortCutOp_Hide_UserWindow19 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow19(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools19, false, "Hide User Window 19") { }
            }

            /// <summary>
            /// Hides user window 2, placed after 19 by text order.
            /// </summary>
            class ShortCutOp_Hide_UserWindow2 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools2, false, "Hide User Window 2") { }
            }

            /// <summary>
            /// Hides user window 20.
            /// </summary>
            class ShortCutOp_Hide_UserWindow20 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow20(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools20, false, "Hide User Window 20") { }
            }

            /// <summary>
            /// Hides user window 21; counterpart of ShortCutOp_Show_UserWindow21.
            /// </summary>
            class ShortCutOp_Hide_UserWindow21 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow21(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools21, false, "Hide User Window 21") { }
            }

            /// <summary>
            /// Hides user window 22; no change if it is already Hidden.
            /// </summary>
            class ShortCutOp_Hide_UserWindow22 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow22(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools22, false, "Hide User Window 22") { }
            }

            /// <summary>
            /// Hides user window 23; an auto-hidden panel also goes to Hidden.
            /// </summary>
            class ShortCutOp_Hide_UserWindow23 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow23(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools23, false, "Hide User Window 23") { }
            }

            /// <summary>
            /// Hides user window 24; the panel field is read once when built.
            /// </summary>
            class ShortCutOp_Hide_UserWindow24 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow24(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools24, false, "Hide User Window 24") { }
            }

            /// <summary>
            /// Hides user window 25.
            /// </summary>
            class ShortCutOp_Hide_UserWindow25 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow25(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools25, false, "Hide User Window 25") { }
            }

            /// <summary>
            /// Hides user window 26; joins the Set/Restore group.
            /// </summary>
            class ShortCutOp_Hide_UserWindow26 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow26(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools26, false, "Hide User Window 26") { }
            }

            /// <summary>
            /// Hides user window 27; matches in any mode.
            /// </summary>
            class ShortCutOp_Hide_UserWindow27 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow27(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools27, false, "Hide User Window 27") { }
            }

            /// <summary>
            /// Hides user window 28; runs base.Execute afterwards.
            /// </summary>
            class ShortCutOp_Hide_UserWindow28 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow28(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools28, false, "Hide User Window 28") { }
            }

            /// <summary>
            /// Hides user window 29.
            /// </summary>
            class ShortCutOp_Hide_UserWindow29 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow29(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools29, false, "Hide User Window 29") { }
            }

            /// <summary>
            /// Hides user window 3, placed after 29 by text order.
            /// </summary>
            class ShortCutOp_Hide_UserWindow3 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow3(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools3, false, "Hide User Window 3") { }
            }

            /// <summary>
            /// Hides user window 30, the highest number.
            /// </summary>
            class ShortCutOp_Hide_UserWindow30 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow30(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools30, false, "Hide User Window 30") { }
            }

            /// <summary>
            /// Hides user window 4.
            /// </summary>
            class ShortCutOp_Hide_UserWindow4 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow4(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools4, false, "Hide User Window 4") { }
            }

            /// <summary>
            /// Hides user window 5; counterpart of ShortCutOp_Show_UserWindow5.
            /// </summary>
            class ShortCutOp_Hide_UserWindow5 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow5(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools5, false, "Hide User Window 5") { }
            }

            /// <summary>
            /// Hides user window 6.
            /// </summary>
            class ShortCutOp_Hide_UserWindow6 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow6(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools6, false, "Hide User Window 6") { }
            }

            /// <summary>
            /// Hides user window 7; no change if already Hidden.
            /// </summary>
            class ShortCutOp_Hide_UserWindow7 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow7(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools7, false, "Hide User Window 7") { }
            }

            /// <summary>
            /// Hides user window 8.
            /// </summary>
            class ShortCutOp_Hide_UserWindow8 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow8(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools8, false, "Hide User Window 8") { }
            }

            /// <summary>
            /// Hides user window 9, the last of the user window hide commands.
            /// </summary>
            class ShortCutOp_Hide_UserWindow9 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_UserWindow9(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools9, false, "Hide User Window 9") { }
            }

            /// <summary>
            /// The named tool panels follow; their class names keep the mainForm field name, as in
            /// dockPanelLightSettings, while toolName uses plain words.
            /// </summary>
            class ShortCutOp_Hide_dockPanelLightSettings : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelLightSettings(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelLightSettings, false, "Hide Light Settings") { }
            }

            /// <summary>
            /// Hides dockPanelManipulation, separate from the manipulation input panel below.
            /// </summary>
            class ShortCutOp_Hide_dockPanelManipulation : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelManipulation(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelManipulation, false, "Hide Manipulation") { }
            }

            /// <summary>
            /// Hides dockPanelManipulationInput; the manipulation panel has its own command above.
            /// </summary>
            class ShortCutOp_Hide_dockPanelManipulationInput : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelManipulationInput(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelManipulationInput, false, "Hide Manipulation Input") { }
            }

            /// <summary>
            /// Hides the material library panel; Visible and AutoHide both end up Hidden.
            /// </summary>
            class ShortCutOp_Hide_dockPanelMaterialLibrary : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelMaterialLibrary(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelMaterialLibrary, false, "Hide Material Library") { }
            }

            /// <summary>
            /// Hides the math selection panel.
            /// </summary>
            class ShortCutOp_Hide_dockPanelMathSelection : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelMathSelection(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelMathSelection, false, "Hide Math Selection") { }
            }

            /// <summary>
            /// Hides the object list panel; counterpart of ShortCutOp_Show_dockPanelObjectList.
            /// </summary>
            class ShortCutOp_Hide_dockPanelObjectList : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelObjectList(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelObjectList, false, "Hide Object List") { }
            }

            /// <summary>
            /// Hides the retopo panel.
            /// </summary>
            class ShortCutOp_Hide_dockPanelRetopo : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelRetopo(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelRetopo, false, "Hide Retopo") { }
            }

            /// <summary>
            /// Hides the scene explorer panel.
            /// </summary>
            class ShortCutOp_Hide_dockPanelSceneExplorer : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelSceneExplorer(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelSceneExplorer, false, "Hide Scene Explorer") { }
            }

            /// <summary>
            /// Hides the scene hierarchy panel.
            /// </summary>
            class ShortCutOp_Hide_dockPanelSceneHierarchy : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelSceneHierarchy(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelSceneHierarchy, false, "Hide Scene Hierarchy") { }
            }

            /// <summary>
            /// Hides the scene info panel.
            /// </summary>
            class ShortCutOp_Hide_dockPanelSceneInfo : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelSceneInfo(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelSceneInfo, false, "Hide Scene Info") { }
            }

            /// <summary>
            /// Hides the soft selection panel.
            /// </summary>
            class ShortCutOp_Hide_dockPanelSoftSelection : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelSoftSelection(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelSoftSelection, false, "Hide Soft Selection") { }
            }

            /// <summary>
            /// Hides the tool search panel.
            /// </summary>
            class ShortCutOp_Hide_dockPanelToolSearch : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelToolSearch(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelToolSearch, false, "Hide Tool Search") { }
            }

            /// <summary>
            /// Hides dockPanelTools, a panel with no hot-open command in the list above.
            /// </summary>
            class ShortCutOp_Hide_dockPanelTools : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelTools(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelTools, false, "Hide Tools") { }
            }

            /// <summary>
            /// Hides the transform list panel, the last of the hide commands.
            /// </summary>
            class ShortCutOp_Hide_dockPanelTransformList : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Hide_dockPanelTransformList(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelTransformList, false, "Hide Transform List") { }
            }

            /// <summary>
            /// The Show commands mirror the Hide commands panel for panel, with show set to true; a
            /// Hidden panel becomes Visible, and a Visible or auto-hidden one is left as it is.
            /// </summary>
            class ShortCutOp_Show_UserWindow1 : ShortCutDockPanelVisibilityOp
            {
                /// <summary>
                /// Shows dockPanelUserTools1; the same panel reference as
                /// ShortCutOp_Hide_UserWindow1, read separately at construction.
                /// </summary>
                public ShortCutOp_Show_UserWindow1(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools1, true, "Show User Window 1") { }
            }

            /// <summary>
            /// Shows user window 10; an auto-hidden panel stays auto-hidden.
            /// </summary>
            class ShortCutOp_Show_UserWindow10 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow10(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools10, true, "Show User Window 10") { }
            }

            /// <summary>
            /// Shows user window 11.
            /// </summary>
            class ShortCutOp_Show_UserWindow11 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow11(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools11, true, "Show User Window 11") { }
            }

            /// <summary>
            /// Shows user window 12; counterpart of ShortCutOp_Hide_UserWindow12.
            /// </summary>
            class ShortCutOp_Show_UserWindow12 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow12(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools12, true, "Show User Window 12") { }
            }

            /// <summary>
            /// Shows user window 13.
            /// </summary>
            class ShortCutOp_Show_UserWindow13 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow13(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools13, true, "Show User Window 13") { }
            }

            /// <summary>
            /// Shows user window 14; no change if already visible.
            /// </summary>
            class ShortCutOp_Show_UserWindow14 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow14(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools14, true, "Show User Window 14") { }
            }

            /// <summary>
            /// Shows user window 15.
            /// </summary>
            class ShortCutOp_Show_UserWindow15 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow15(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools15, true, "Show User Window 15") { }
            }

            /// <summary>
            /// Shows user window 16; runs in any mode.
            /// </summary>
            class ShortCutOp_Show_UserWindow16 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow16(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools16, true, "Show User Window 16") { }
            }

            /// <summary>
            /// Shows user window 17.
            /// </summary>
            class ShortCutOp_Show_UserWindow17 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow17(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools17, true, "Show User Window 17") { }
            }

            /// <summary>
            /// Shows user window 18.
            /// </summary>
            class ShortCutOp_Show_UserWindow18 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow18(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools18, true, "Show User Window 18") { }
            }

            /// <summary>
            /// Shows user window 19, the end of the 10 to 19 run.
            /// </summary>
            class ShortCutOp_Show_UserWindow19 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow19(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools19, true, "Show User Window 19") { }
            }

            /// <summary>
            /// Shows user window 2.
            /// </summary>
            class ShortCutOp_Show_UserWindow2 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools2, true, "Show User Window 2") { }
            }

            /// <summary>
            /// Shows user window 20.
            /// </summary>
            class ShortCutOp_Show_UserWindow20 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow20(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools20, true, "Show User Window 20") { }
            }

            /// <summary>
            /// Shows user window 21.
            /// </summary>
            class ShortCutOp_Show_UserWindow21 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow21(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools21, true, "Show User Window 21") { }
            }

            /// <summary>
            /// Shows user window 22; counterpart of ShortCutOp_Hide_UserWindow22.
            /// </summary>
            class ShortCutOp_Show_UserWindow22 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow22(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools22, true, "Show User Window 22") { }
            }

            /// <summary>
            /// Shows user window 23.
            /// </summary>
            class ShortCutOp_Show_UserWindow23 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow23(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools23, true, "Show User Window 23") { }
            }

            /// <summary>
            /// Shows user window 24.
            /// </summary>
            class ShortCutOp_Show_UserWindow24 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow24(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools24, true, "Show User Window 24") { }
            }

            /// <summary>
            /// Shows user window 25; joins the Set/Restore group.
            /// </summary>
            class ShortCutOp_Show_UserWindow25 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow25(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools25, true, "Show User Window 25") { }
            }

            /// <summary>
            /// Shows user window 26.
            /// </summary>
            class ShortCutOp_Show_UserWindow26 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow26(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools26, true, "Show User Window 26") { }
            }

            /// <summary>
            /// Shows user window 27.
            /// </summary>
            class ShortCutOp_Show_UserWindow27 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow27(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools27, true, "Show User Window 27") { }
            }

            /// <summary>
            /// Shows user window 28.
            /// </summary>
            class ShortCutOp_Show_UserWindow28 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow28(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools28, true, "Show User Window 28") { }
            }

            /// <summary>
            /// Shows user window 29.
            /// </summary>
            class ShortCutOp_Show_UserWindow29 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow29(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools29, true, "Show User Window 29") { }
            }

            /// <summary>
            /// Shows user window 3.
            /// </summary>
            class ShortCutOp_Show_UserWindow3 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow3(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools3, true, "Show User Window 3") { }
            }

            /// <summary>
            /// Shows user window 30, the highest number.
            /// </summary>
            class ShortCutOp_Show_UserWindow30 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow30(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools30, true, "Show User Window 30") { }
            }

            /// <summary>
            /// Shows user window 4.
            /// </summary>
            class ShortCutOp_Show_UserWindow4 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow4(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools4, true, "Show User Window 4") { }
            }

            /// <summary>
            /// Shows user window 5.
            /// </summary>
            class ShortCutOp_Show_UserWindow5 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow5(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools5, true, "Show User Window 5") { }
            }

            /// <summary>
            /// Shows user window 6.
            /// </summary>
            class ShortCutOp_Show_UserWindow6 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow6(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools6, true, "Show User Window 6") { }
            }

            /// <summary>
            /// Shows user window 7.
            /// </summary>
            class ShortCutOp_Show_UserWindow7 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow7(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools7, true, "Show User Window 7") { }
            }

            /// <summary>
            /// Shows user window 8.
            /// </summary>
            class ShortCutOp_Show_UserWindow8 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow8(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools8, true, "Show User Window 8") { }
            }

            /// <summary>
            /// Shows user window 9, the last user window show command.
            /// </summary>
            class ShortCutOp_Show_UserWindow9 : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_UserWindow9(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelUserTools9, true, "Show User Window 9") { }
            }

            /// <summary>
            /// Shows the light settings panel; sets Visible only when the panel was Hidden.
            /// </summary>
            class ShortCutOp_Show_dockPanelLightSettings : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelLightSettings(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelLightSettings, true, "Show Light Settings") { }
            }

            /// <summary>
            /// Shows the manipulation panel.
            /// </summary>
            class ShortCutOp_Show_dockPanelManipulation : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelManipulation(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelManipulation, true, "Show Manipulation") { }
            }

            /// <summary>
            /// Shows the manipulation input panel.
            /// </summary>
            class ShortCutOp_Show_dockPanelManipulationInput : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelManipulationInput(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelManipulationInput, true, "Show Manipulation Input") { }
            }

            /// <summary>
            /// Shows the material library panel.
            /// </summary>
            class ShortCutOp_Show_dockPanelMaterialLibrary : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelMaterialLibrary(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelMaterialLibrary, true, "Show Material Library") { }
            }

            /// <summary>
            /// Shows the math selection panel.
            /// </summary>
            class ShortCutOp_Show_dockPanelMathSelection : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelMathSelection(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelMathSelection, true, "Show Math Selection") { }
            }

            /// <summary>
            /// Shows the object list panel.
            /// </summary>
            class ShortCutOp_Show_dockPanelObjectList : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelObjectList(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelObjectList, true, "Show Object List") { }
            }

            /// <summary>
            /// Shows the retopo panel.
            /// </summary>
            class ShortCutOp_Show_dockPanelRetopo : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelRetopo(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelRetopo, true, "Show Retopo") { }
            }

            /// <summary>
            /// Shows the scene explorer panel.
            /// </summary>
            class ShortCutOp_Show_dockPanelSceneExplorer : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelSceneExplorer(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelSceneExplorer, true, "Show Scene Explorer") { }
            }

            /// <summary>
            /// Shows the scene hierarchy panel.
            /// </summary>
            class ShortCutOp_Show_dockPanelSceneHierarchy : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelSceneHierarchy(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelSceneHierarchy, true, "Show Scene Hierarchy") { }
            }

            /// <summary>
            /// Shows the scene info panel.
            /// </summary>
            class ShortCutOp_Show_dockPanelSceneInfo : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelSceneInfo(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelSceneInfo, true, "Show Scene Info") { }
            }

            /// <summary>
            /// Shows the soft selection panel.
            /// </summary>
            class ShortCutOp_Show_dockPanelSoftSelection : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelSoftSelection(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelSoftSelection, true, "Show Soft Selection") { }
            }

            /// <summary>
            /// Shows the tool search panel.
            /// </summary>
            class ShortCutOp_Show_dockPanelToolSearch : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelToolSearch(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelToolSearch, true, "Show Tool Search") { }
            }

            /// <summary>
            /// Shows dockPanelTools, counterpart of ShortCutOp_Hide_dockPanelTools.
            /// </summary>
            class ShortCutOp_Show_dockPanelTools : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelTools(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelTools, true, "Show Tools") { }
            }

            /// <summary>
            /// Shows the transform list panel, the last command here; like the rest it is
            /// registered in shortCutSetRestoreTools only when constructed.
            /// </summary>
            class ShortCutOp_Show_dockPanelTransformList : ShortCutDockPanelVisibilityOp
            {
                public ShortCutOp_Show_dockPanelTransformList(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.dockPanelTransformList, true, "Show Transform List") { }
            }
        }
    }
}
