/*
 * Implements set and restore shortcut commands for viewport, manipulator, workplane, selection and
 * snapping options. Each command registers itself in shortCutSetRestoreTools when it is
 * constructed. A set command changes its option in Apply. A restore command (isRestore) looks up
 * its saved value in the static record table under its own name and passes it to LoadState. Record
 * All Options fills that table by calling SaveState on every registered restore command, so no
 * restore has any effect until a recording has run. The file ends with render toggles built on
 * ShortCutRenderMenuOp, each bound to one main-form menu item.
 */
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>
            /// Base of the set/restore commands. Each joins shortCutSetRestoreTools and works in
            /// every mode. A state is switched through the control the user would use (menu item
            /// or checkbox), so the program's own handlers run.
            /// </summary>
            public class ShortCutOptionOp : ShortCutModelingOperation
            {
                /// <summary>
                /// Construction registers the command, so modelDesigner.shortCutToolManager must
                /// already exist. Constructing the same command twice lists it twice, and Record
                /// All and Restore All would then visit it twice.
                /// </summary>
                public ShortCutOptionOp(ModelDesigner modelDesigner, string toolName) : base(modelDesigner)
                {
                    this.toolName = toolName;
                    canbeUserDisable = true;
                    groupName = "Set/Restore";
                    modelDesigner.shortCutToolManager.shortCutSetRestoreTools.Add(this);
                }

                public override bool ModeMatched()
                {
                    return true;
                }

                /// <summary>
                /// These accessors keep no reference of their own. Each use reads through
                /// modelDesigner.mainForm again, so mainForm must be set by the time a command
                /// runs.
                /// </summary>
                protected AnimationDesignForm Form
                {
                    get { return modelDesigner.mainForm; }
                }

                protected ModellingControlBottomBar Bar
                {
                    // The bottom bar holds the manipulator, selection-mode and snapping controls
                    // used below.
                    get { return modelDesigner.mainForm.modellingControlBottomBar; }
                }

                /// <summary>Clicks a check menu item when it is not in the wanted state.</summary>
                protected static void SetMenu(MenuItem item, bool on)
                {
                    // Checking the state first means an item that is already right gets no click,
                    // so its Click handler does not run. PerformClick raises the item's Click
                    // event, and the program's own handler then makes the change.
                    if (item.Checked != on)
                        item.PerformClick();
                }
            }

            /// <summary>
            /// A command that sets one option, or (isRestore) puts back the state Record All
            /// Options saved for it. The record is shared by every command group and keyed by the
            /// restore command's name.
            /// </summary>
            public abstract class ShortCutOptionStateOp : ShortCutOptionOp
            {
                /// <summary>
                /// The field is static, so a single table serves every instance of every command
                /// class. It stays null until Record All Options first runs. Each recording
                /// replaces it with a new table rather than merging, so an entry missing from the
                /// latest recording is gone.
                /// </summary>
                internal static Hashtable record;
                /// <summary>
                /// This flag is set once in the constructor. Record All Options saves state only
                /// for commands that have it set, and Restore All Options loads state only into
                /// those commands.
                /// </summary>
                internal readonly bool isRestore;

                /// <summary>
                /// Subclasses decide isRestore from their own arguments, most of them by treating a
                /// negative mode or level as the restore variant.
                /// </summary>
                protected ShortCutOptionStateOp(ModelDesigner modelDesigner, string toolName, bool isRestore) : base(modelDesigner, toolName)
                {
                    this.isRestore = isRestore;
                }

                /// <summary>The current state, or null when there is none to keep.</summary>
                public abstract object SaveState();

                /// <summary>
                /// LoadState receives exactly the object this command's SaveState returned at
                /// recording time. Each override therefore casts it back to the type its own
                /// SaveState produces.
                /// </summary>
                public abstract void LoadState(object state);

                /// <summary>Sets the option; a restore-only command has nothing to set.</summary>
                protected virtual void Apply()
                {
                }

                /// <summary>
                /// A set command always applies, whether or not any recording exists. A restore
                /// command does nothing when no recording has run, or when its SaveState returned
                /// null at recording time. base.Execute runs in every case.
                /// </summary>
                public override void Execute()
                {
                    if (!isRestore)
                        Apply();
                    else if (record != null && record.ContainsKey(toolName))
                        LoadState(record[toolName]);
                    base.Execute();
                }
            }

            /// <summary>An on/off option: mode 1 turns it on, 0 off, -1 restores it.</summary>
            public abstract class ShortCutBoolOptionOp : ShortCutOptionStateOp
            {
                /// <summary>
                /// A mode of 1 means on and 0 means off. A negative mode makes the command a
                /// restore, so Apply is never reached. Any other positive value, such as 2, acts as
                /// off because Apply tests for mode == 1.
                /// </summary>
                readonly int mode;

                protected ShortCutBoolOptionOp(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode < 0)
                {
                    this.mode = mode;
                }

                /// <summary>
                /// This property is the only place a subclass ties the command to its control. The
                /// getter feeds SaveState, and the setter serves both Apply and LoadState.
                /// </summary>
                protected abstract bool State { get; set; }

                public override object SaveState()
                {
                    // The bool is boxed, so the result is never null and every bool option is
                    // captured by a recording.
                    return State;
                }

                public override void LoadState(object state)
                {
                    // The unboxing cast matches the boxed bool that SaveState stored under this
                    // command's name.
                    State = (bool)state;
                }

                protected override void Apply()
                {
                    // For example, the Turn On commands pass 1, so State is set true, and the Turn
                    // Off commands pass 0, so it is set false.
                    State = mode == 1;
                }
            }

            class ShortCutOp_RecordAllOptions : ShortCutOptionOp
            {
                /// <summary>
                /// This command is a plain ShortCutOptionOp, not a state command, so the loop below
                /// skips it.
                /// </summary>
                public ShortCutOp_RecordAllOptions(ModelDesigner modelDesigner) : base(modelDesigner, "Record All Options") { }

                public override void Execute()
                {
                    // A new table is built each time and assigned to the shared record only after
                    // the loop ends. If some SaveState throws, the previous recording is left as
                    // it was.
                    Hashtable states = new Hashtable();
                    foreach (object op in modelDesigner.shortCutToolManager.shortCutSetRestoreTools)
                    {
                        ShortCutOptionStateOp s = op as ShortCutOptionStateOp;
                        // Set commands are skipped, as is anything not derived from
                        // ShortCutOptionStateOp, which includes Record All and Restore All
                        // themselves.
                        if (s == null || !s.isRestore) continue;
                        object state = s.SaveState();
                        // Assigning through the indexer instead of Add means two restore commands
                        // with the same name do not throw; the later one in list order wins.
                        if (state != null) states[s.toolName] = state;
                    }
                    // Replacing the reference in one step means individual restore commands and
                    // Restore All both see either the old table or the complete new one.
                    ShortCutOptionStateOp.record = states;
                    base.Execute();
                }
            }

            class ShortCutOp_RestoreAllOptions : ShortCutOptionOp
            {
                public ShortCutOp_RestoreAllOptions(ModelDesigner modelDesigner) : base(modelDesigner, "Restore All Options") { }

                public override void Execute()
                {
                    // With no recording yet, this command does nothing except the base step.
                    Hashtable states = ShortCutOptionStateOp.record;
                    if (states != null)
                    {
                        foreach (object op in modelDesigner.shortCutToolManager.shortCutSetRestoreTools)
                        {
                            ShortCutOptionStateOp s = op as ShortCutOptionStateOp;
                            // Restores run in the order the commands were registered. A command
                            // with no entry is left as it is: its SaveState returned null, or it
                            // was built after the recording.
                            if (s != null && s.isRestore && states.ContainsKey(s.toolName))
                                s.LoadState(states[s.toolName]);
                        }
                    }
                    base.Execute();
                }
            }

            #region Edge rendering, vertex/edge visibility, subdivision

            /// <summary>
            /// Covers the three-way edge rendering choice, held as a group of main-menu items. The
            /// set variant always selects smooth edges.
            /// </summary>
            public class ShortCutEdgeRenderingOption : ShortCutOptionStateOp
            {
                public ShortCutEdgeRenderingOption(ModelDesigner modelDesigner, string toolName, bool isRestore) : base(modelDesigner, toolName, isRestore) { }

                public override object SaveState()
                {
                    // The result is the first checked item in the order normal, sharp, smooth,
                    // returned as the MenuItem object itself. With none checked it returns null,
                    // so the restore finds no entry.
                    foreach (MenuItem item in new MenuItem[] { Form.mnuNormalEdges, Form.mnuSharpEdges, Form.mnuSmoothEdges })
                        if (item.Checked) return item;
                    return null;
                }

                public override void LoadState(object state)
                {
                    // The saved value is a menu item, passed straight to OnMenuItem_Click, the
                    // same entry point Apply uses. For example, a recording made with sharp edges
                    // checked hands mnuSharpEdges back.
                    modelDesigner.OnMenuItem_Click(state);
                }

                protected override void Apply()
                {
                    modelDesigner.OnMenuItem_Click(Form.mnuSmoothEdges);
                }
            }

            class ShortCutOp_SetSmoothEdgeRendering : ShortCutEdgeRenderingOption
            {
                public ShortCutOp_SetSmoothEdgeRendering(ModelDesigner modelDesigner) : base(modelDesigner, "Set Smooth Edge Rendering", false) { }
            }

            /// <summary>
            /// This restore variant and the smooth set command share SaveState and LoadState; only
            /// the name and isRestore differ. The record key is this command's name alone.
            /// </summary>
            class ShortCutOp_Restore_EdgeRenderingOption : ShortCutEdgeRenderingOption
            {
                public ShortCutOp_Restore_EdgeRenderingOption(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Edge Rendering Option", true) { }
            }

            public class ShortCutVertexEdgeVisibleOption : ShortCutOptionStateOp
            {
                public ShortCutVertexEdgeVisibleOption(ModelDesigner modelDesigner, string toolName, bool isRestore) : base(modelDesigner, toolName, isRestore) { }

                public override object SaveState()
                {
                    // The result is always a two-element array, vertices first and edges second,
                    // so this option is always recorded.
                    return new bool[] { Form.mnuShowVertices.Checked, Form.mnuShowEdges.Checked };
                }

                public override void LoadState(object state)
                {
                    // Indices 0 and 1 must follow the order SaveState writes. Each menu item is
                    // clicked only if its current state differs from the saved one.
                    bool[] visible = (bool[])state;
                    SetMenu(Form.mnuShowVertices, visible[0]);
                    SetMenu(Form.mnuShowEdges, visible[1]);
                }

                protected override void Apply()
                {
                    // The two menu items are handled separately. If only one of them was showing,
                    // only that one gets a click.
                    SetMenu(Form.mnuShowVertices, false);
                    SetMenu(Form.mnuShowEdges, false);
                }
            }

            class ShortCutOp_HideVertexEdgeInViewport : ShortCutVertexEdgeVisibleOption
            {
                public ShortCutOp_HideVertexEdgeInViewport(ModelDesigner modelDesigner) : base(modelDesigner, "Hide Vertex Edge In Viewport", false) { }
            }

            class ShortCutOp_Restore_VertexEdgeVisibleInViewport : ShortCutVertexEdgeVisibleOption
            {
                public ShortCutOp_Restore_VertexEdgeVisibleInViewport(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Vertex Edge Visible In Viewport", true) { }
            }

            /// <summary>Subdivision level of the selected object; level -1 is the restore command.</summary>
            public class ShortCutSubdivisionOption : ShortCutOptionStateOp
            {
                /// <summary>
                /// The shown set commands pass 0 to 4, and a negative level makes the restore
                /// command.
                /// </summary>
                readonly int level;

                public ShortCutSubdivisionOption(ModelDesigner modelDesigner, string toolName, int level) : base(modelDesigner, toolName, level < 0)
                {
                    this.level = level;
                }

                MenuItem LevelMenu(int n)
                {
                    MenuItem[] menus = { Form.mnuSubdivision0, Form.mnuSubdivision1, Form.mnuSubdivision2, Form.mnuSubdivision3, Form.mnuSubdivision4,
                                         Form.mnuSubdivision5, Form.mnuSubdivision6, Form.mnuSubdivision7, Form.mnuSubdivision8 };
                    // The array is rebuilt on each call and has nine entries, covering levels 0 to
                    // 8. Any level outside that range gives null.
                    return n >= 0 && n < menus.Length ? menus[n] : null;
                }

                public override object SaveState()
                {
                    int n;
                    // The selected object's level arrives as a string. If it does not parse as an
                    // integer, the state is null and nothing is recorded. For example, the string
                    // "3" is stored as the boxed int 3, which LevelMenu later turns into
                    // mnuSubdivision3.
                    return int.TryParse(modelDesigner.SelectedObjectSubdLevel, out n) ? (object)n : null;
                }

                public override void LoadState(object state)
                {
                    // A recorded level outside 0 to 8 finds no menu item and is ignored, not
                    // passed on.
                    MenuItem item = LevelMenu((int)state);
                    if (item != null) modelDesigner.OnMenuItem_Click(item);
                }

                protected override void Apply()
                {
                    // Only set commands get here, so level is not negative. It must also lie
                    // within 0 to 8 for LevelMenu to find an item; the subclasses pass 0 to 4.
                    modelDesigner.OnMenuItem_Click(LevelMenu(level));
                }
            }

            class ShortCutOp_Set_Subdivision0 : ShortCutSubdivisionOption
            {
                public ShortCutOp_Set_Subdivision0(ModelDesigner modelDesigner) : base(modelDesigner, "Set Subdivision 0", 0) { }
            }

            class ShortCutOp_Set_Subdivision1 : ShortCutSubdivisionOption
            {
                public ShortCutOp_Set_Subdivision1(ModelDesigner modelDesigner) : base(modelDesigner, "Set Subdivision 1", 1) { }
            }

            class ShortCutOp_Set_Subdivision2 : ShortCutSubdivisionOption
            {
                public ShortCutOp_Set_Subdivision2(ModelDesigner modelDesigner) : base(modelDesigner, "Set Subdivision 2", 2) { }
            }

            class ShortCutOp_Set_Subdivision3 : ShortCutSubdivisionOption
            {
                public ShortCutOp_Set_Subdivision3(ModelDesigner modelDesigner) : base(modelDesigner, "Set Subdivision 3", 3) { }
            }

            class ShortCutOp_Set_Subdivision4 : ShortCutSubdivisionOption
            {
                public ShortCutOp_Set_Subdivision4(ModelDesigner modelDesigner) : base(modelDesigner, "Set Subdivision 4", 4) { }
            }

            class ShortCutOp_Restore_Subdivision : ShortCutSubdivisionOption
            {
                /// <summary>
                /// The -1 makes this the restore variant. Its record entry is the parsed level that
                /// the Set Subdivision commands themselves never store.
                /// </summary>
                public ShortCutOp_Restore_Subdivision(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Subdivision", -1) { }
            }

            #endregion

            /// <summary>Puts every docked tool window back to the visibility Record All Options saw.</summary>
            class ShortCutOp_Restore_Windows : ShortCutOptionStateOp
            {
                /// <summary>
                /// This command only restores. isRestore is always true and Apply is not
                /// overridden, so Execute only ever loads the recorded visibilities.
                /// </summary>
                public ShortCutOp_Restore_Windows(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Windows", true) { }

                public override object SaveState()
                {
                    Hashtable visibility = new Hashtable();
                    // The keys are the DockPanel objects themselves, so only panels that exist at
                    // recording time are covered. A panel created afterwards is not touched by the
                    // restore.
                    foreach (DockPanel panel in Form.dockManager1.Panels)
                        visibility[panel] = panel.Visibility;
                    return visibility;
                }

                public override void LoadState(object state)
                {
                    // The cast matches the Hashtable that SaveState built. Each entry pairs one
                    // panel with the DockVisibility it had when recorded.
                    foreach (DictionaryEntry entry in (Hashtable)state)
                    {
                        DockPanel panel = (DockPanel)entry.Key;
                        // Visibility is assigned only when it differs, so panels already in the
                        // recorded state are not touched.
                        if (panel.Visibility != (DockVisibility)entry.Value)
                            panel.Visibility = (DockVisibility)entry.Value;
                    }
                }
            }

            #region Manipulator mode and space

            /// <summary>Manipulator mode, switched through its main menu entry: 0 move, 1 rotate, 2 scale, 3 universal; -1 restores.</summary>
            public class ShortCutManipulatorOption : ShortCutOptionStateOp
            {
                /// <summary>
                /// The mode is an index into the four manipulator menu items, and a negative mode
                /// makes the restore command.
                /// </summary>
                readonly int mode;

                public ShortCutManipulatorOption(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode < 0)
                {
                    this.mode = mode;
                }

                public override object SaveState()
                {
                    // The current mode is read from the bottom bar checkboxes, but SetMode
                    // switches through main menu items. Both arrays must therefore list move,
                    // rotate, scale and universal in the same order. The first checked box wins,
                    // and none checked gives null and no entry.
                    CheckBox[] boxes = { Bar.cbxMove, Bar.cbxRotate, Bar.cbxScale, Bar.cbxUM };
                    for (int i = 0; i < boxes.Length; i++)
                        if (boxes[i].Checked) return i;
                    return null;
                }

                public override void LoadState(object state)
                {
                    // For example, a recording taken with cbxScale checked stores 2, and restoring
                    // then clicks mnuScaleManipulator.
                    SetMode((int)state);
                }

                protected override void Apply()
                {
                    SetMode(mode);
                }

                void SetMode(int m)
                {
                    MenuItem[] menus = { Form.mnuMoveManipulator, Form.mnuRotateManipulator, Form.mnuScaleManipulator, Form.mnuUniversalManipulator };
                    // An index outside 0 to 3 leads to no click at all.
                    if (m >= 0 && m < menus.Length)
                        modelDesigner.OnMenuItem_Click(menus[m]);
                }
            }

            class ShortCutOp_TurnOn_MoveManipulator : ShortCutManipulatorOption
            {
                public ShortCutOp_TurnOn_MoveManipulator(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Move Manipulator", 0) { }
            }

            class ShortCutOp_TurnOn_RotateManipulator : ShortCutManipulatorOption
            {
                public ShortCutOp_TurnOn_RotateManipulator(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Rotate Manipulator", 1) { }
            }

            class ShortCutOp_TurnOn_ScaleManipulator : ShortCutManipulatorOption
            {
                public ShortCutOp_TurnOn_ScaleManipulator(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Scale Manipulator", 2) { }
            }

            class ShortCutOp_TurnOn_UMManipulator : ShortCutManipulatorOption
            {
                public ShortCutOp_TurnOn_UMManipulator(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On UM Manipulator", 3) { }
            }

            class ShortCutOp_RestoreManipulator : ShortCutManipulatorOption
            {
                public ShortCutOp_RestoreManipulator(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Manipulator", -1) { }
            }

            /// <summary>
            /// Manipulator position (bottom bar radio buttons): 0 world, 1 object, 2 selection,
            /// 3 parent, 4 screen, 5 manual; -1 restores position and orientation together.
            /// </summary>
            public class ShortCutManipulatorSpaceOption : ShortCutOptionStateOp
            {
                /// <summary>
                /// The position is an index into Positions, from 0 to 5, and a negative value makes
                /// the restore command.
                /// </summary>
                readonly int position;

                public ShortCutManipulatorSpaceOption(ModelDesigner modelDesigner, string toolName, int position) : base(modelDesigner, toolName, position < 0)
                {
                    this.position = position;
                }

                RadioButton[] Positions
                {
                    // Both properties build a new array from the bottom bar on every access. The
                    // two arrays list the same six spaces in the same order.
                    get { return new RadioButton[] { Bar.rdbWorldPos, Bar.rdbLocalPos, Bar.rdbSelectionPos, Bar.rdbParentPos, Bar.rdbScrPos, Bar.rdbManualPos }; }
                }

                RadioButton[] Orientations
                {
                    get { return new RadioButton[] { Bar.rdbWorldOri, Bar.rdbLocalOri, Bar.rdbSelectionOri, Bar.rdbParentOri, Bar.rdbScrOri, Bar.rdbManualOri }; }
                }

                static RadioButton CheckedOf(RadioButton[] buttons)
                {
                    // The first checked button in the group is returned, or null if none is
                    // checked.
                    foreach (RadioButton b in buttons)
                        if (b.Checked) return b;
                    return null;
                }

                public override object SaveState()
                {
                    // The result is always a two-element array, position first and orientation
                    // second, so it is always recorded even when a group has nothing checked.
                    return new RadioButton[] { CheckedOf(Positions), CheckedOf(Orientations) };
                }

                public override void LoadState(object state)
                {
                    // Setting Checked to true on the saved buttons is the whole restore. A group
                    // whose saved slot is null keeps its current choice.
                    foreach (RadioButton b in (RadioButton[])state)
                        if (b != null) b.Checked = true;
                }

                protected override void Apply()
                {
                    // Set commands change only the position group and leave the orientation alone,
                    // while the restore command puts both back.
                    Positions[position].Checked = true;
                }
            }

            class ShortCutOp_TurnOn_Manipulator_Position_World : ShortCutManipulatorSpaceOption
            {
                /// <summary>
                /// Each Turn On Manipulator Position command passes its index into Positions: 0
                /// world through 5 manual.
                /// </summary>
                public ShortCutOp_TurnOn_Manipulator_Position_World(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Manipulator Position World", 0) { }
            }

            class ShortCutOp_TurnOn_Manipulator_Position_Object : ShortCutManipulatorSpaceOption
            {
                public ShortCutOp_TurnOn_Manipulator_Position_Object(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Manipulator Position Object", 1) { }
            }

            class ShortCutOp_TurnOn_Manipulator_Position_Selection : ShortCutManipulatorSpaceOption
            {
                public ShortCutOp_TurnOn_Manipulator_Position_Selection(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Manipulator Position Selection", 2) { }
            }

            class ShortCutOp_TurnOn_Manipulator_Position_Parent : ShortCutManipulatorSpaceOption
            {
                public ShortCutOp_TurnOn_Manipulator_Position_Parent(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Manipulator Position Parent", 3) { }
            }

            class ShortCutOp_TurnOn_Manipulator_Position_Screen : ShortCutManipulatorSpaceOption
            {
                public ShortCutOp_TurnOn_Manipulator_Position_Screen(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Manipulator Position Screen", 4) { }
            }

            class ShortCutOp_TurnOn_Manipulator_Position_Manual : ShortCutManipulatorSpaceOption
            {
                public ShortCutOp_TurnOn_Manipulator_Position_Manual(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Manipulator Position Manual", 5) { }
            }

            class ShortCutOp_Restore_Manipulator_PositionOrientation : ShortCutManipulatorSpaceOption
            {
                public ShortCutOp_Restore_Manipulator_PositionOrientation(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Manipulator Position Orientation", -1) { }
            }

            #endregion

            #region On/off options

            /// <summary>
            /// Grid visibility is a main-menu check item. Because the change goes through SetMenu,
            /// the menu's own Click handler does the switching.
            /// </summary>
            public class ShortCutGridVisibleOption : ShortCutBoolOptionOp
            {
                public ShortCutGridVisibleOption(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode) { }

                protected override bool State
                {
                    get { return Form.mnuToggleGridVisible.Checked; }
                    // The menu is clicked only when the wanted value differs from its current
                    // check state.
                    set { SetMenu(Form.mnuToggleGridVisible, value); }
                }
            }

            class ShortCutOp_TurnOn_GridVisible : ShortCutGridVisibleOption
            {
                public ShortCutOp_TurnOn_GridVisible(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Grid Visible", 1) { }
            }

            class ShortCutOp_TurnOff_GridVisible : ShortCutGridVisibleOption
            {
                public ShortCutOp_TurnOff_GridVisible(ModelDesigner modelDesigner) : base(modelDesigner, "Turn Off Grid Visible", 0) { }
            }

            class ShortCutOp_Restore_GridVisible : ShortCutGridVisibleOption
            {
                public ShortCutOp_Restore_GridVisible(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Grid Visible", -1) { }
            }

            public class ShortCutWorkplaneVisibleOption : ShortCutBoolOptionOp
            {
                public ShortCutWorkplaneVisibleOption(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode) { }

                protected override bool State
                {
                    get { return Form.mnuWorkPlaneVisible.Checked; }
                    // As with the grid, the workplane is shown or hidden by clicking its menu
                    // item, never by assigning Checked.
                    set { SetMenu(Form.mnuWorkPlaneVisible, value); }
                }
            }

            class ShortCutOp_TurnOn_WorkplaneVisible : ShortCutWorkplaneVisibleOption
            {
                public ShortCutOp_TurnOn_WorkplaneVisible(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Workplane Visible", 1) { }
            }

            class ShortCutOp_TurnOff_WorkplaneVisible : ShortCutWorkplaneVisibleOption
            {
                public ShortCutOp_TurnOff_WorkplaneVisible(ModelDesigner modelDesigner) : base(modelDesigner, "Turn Off Workplane Visible", 0) { }
            }

            class ShortCutOp_Restore_WorkplaneVisible : ShortCutWorkplaneVisibleOption
            {
                public ShortCutOp_Restore_WorkplaneVisible(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Workplane Visible", -1) { }
            }

            public class ShortCutWorkplaneAsInputSpaceOption : ShortCutBoolOptionOp
            {
                public ShortCutWorkplaneAsInputSpaceOption(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode) { }

                protected override bool State
                {
                    get { return Form.transformListControl.cbxUseWorkplaneAsInputSpace.Checked; }
                    // The checkbox is set directly instead of being clicked. Assigning a different
                    // value raises its CheckedChanged event.
                    set { Form.transformListControl.cbxUseWorkplaneAsInputSpace.Checked = value; }
                }
            }

            class ShortCutOp_TurnOn_WorkplaneAsInputSpace : ShortCutWorkplaneAsInputSpaceOption
            {
                public ShortCutOp_TurnOn_WorkplaneAsInputSpace(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Workplane As Input Space", 1) { }
            }

            class ShortCutOp_TurnOff_WorkplaneAsInputSpace : ShortCutWorkplaneAsInputSpaceOption
            {
                public ShortCutOp_TurnOff_WorkplaneAsInputSpace(ModelDesigner modelDesigner) : base(modelDesigner, "Turn Off Workplane As Input Space", 0) { }
            }

            class ShortCutOp_Restore_WorkplaneAsInputSpace : ShortCutWorkplaneAsInputSpaceOption
            {
                public ShortCutOp_Restore_WorkplaneAsInputSpace(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Workplane As Input Space", -1) { }
            }

            /// <summary>The workplane lock; WorkPlane keeps mnuUnlockWorkPlane checked while it is locked.</summary>
            public class ShortCutWorkplaneLockOption : ShortCutBoolOptionOp
            {
                public ShortCutWorkplaneLockOption(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode) { }

                protected override bool State
                {
                    // So State true means locked, and Turn On Workplane Lock (mode 1) ends with
                    // mnuUnlockWorkPlane checked.
                    get { return Form.mnuUnlockWorkPlane.Checked; }
                    set { SetMenu(Form.mnuUnlockWorkPlane, value); }
                }
            }

            class ShortCutOp_TurnOn_WorkplaneLock : ShortCutWorkplaneLockOption
            {
                public ShortCutOp_TurnOn_WorkplaneLock(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Workplane Lock", 1) { }
            }

            class ShortCutOp_TurnOff_WorkplaneLock : ShortCutWorkplaneLockOption
            {
                public ShortCutOp_TurnOff_WorkplaneLock(ModelDesigner modelDesigner) : base(modelDesigner, "Turn Off Workplane Lock", 0) { }
            }

            class ShortCutOp_Restore_WorkplaneLock : ShortCutWorkplaneLockOption
            {
                public ShortCutOp_Restore_WorkplaneLock(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Workplane Lock", -1) { }
            }

            public class ShortCutHierarchyLineVisibleOption : ShortCutBoolOptionOp
            {
                public ShortCutHierarchyLineVisibleOption(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode) { }

                protected override bool State
                {
                    get { return Form.mnuShowHierarchyLine.Checked; }
                    // The hierarchy line follows the same menu-click pattern as grid and workplane
                    // visibility.
                    set { SetMenu(Form.mnuShowHierarchyLine, value); }
                }
            }

            class ShortCutOp_TurnOn_HierarchyLineVisible : ShortCutHierarchyLineVisibleOption
            {
                public ShortCutOp_TurnOn_HierarchyLineVisible(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Hierarchy Line Visible", 1) { }
            }

            class ShortCutOp_TurnOff_HierarchyLineVisible : ShortCutHierarchyLineVisibleOption
            {
                public ShortCutOp_TurnOff_HierarchyLineVisible(ModelDesigner modelDesigner) : base(modelDesigner, "Turn Off Hierarchy Line Visible", 0) { }
            }

            class ShortCutOp_Restore_HierarchyLineVisible : ShortCutHierarchyLineVisibleOption
            {
                public ShortCutOp_Restore_HierarchyLineVisible(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Hierarchy Line Visible", -1) { }
            }

            /// <summary>Hierarchy transform has no control of its own; the preference stores Character.HierarchyTransformEnabled.</summary>
            public class ShortCutHierarchyTransformOption : ShortCutBoolOptionOp
            {
                public ShortCutHierarchyTransformOption(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode) { }

                protected override bool State
                {
                    get { return Character.HierarchyTransformEnabled; }
                    // The value is written directly, with no menu item or checkbox in between, so
                    // no control handler runs when it changes.
                    set { Character.HierarchyTransformEnabled = value; }
                }
            }

            class ShortCutOp_TurnOn_HierarchyTransformEnabled : ShortCutHierarchyTransformOption
            {
                public ShortCutOp_TurnOn_HierarchyTransformEnabled(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Hierarchy Transform", 1) { }
            }

            class ShortCutOp_TurnOff_HierarchyTransformEnabled : ShortCutHierarchyTransformOption
            {
                public ShortCutOp_TurnOff_HierarchyTransformEnabled(ModelDesigner modelDesigner) : base(modelDesigner, "Turn Off Hierarchy Transform", 0) { }
            }

            class ShortCutOp_Restore_HierarchyTransformEnabled : ShortCutHierarchyTransformOption
            {
                public ShortCutOp_Restore_HierarchyTransformEnabled(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Hierarchy Transform", -1) { }
            }

            public class ShortCutSelectionModeOption : ShortCutBoolOptionOp
            {
                public ShortCutSelectionModeOption(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode) { }

                protected override bool State
                {
                    get { return Bar.cbxSelectionMode.Checked; }
                    // The bottom bar checkbox is assigned directly, and a changed value raises its
                    // CheckedChanged event.
                    set { Bar.cbxSelectionMode.Checked = value; }
                }
            }

            class ShortCutOp_TurnOn_SelectionMode : ShortCutSelectionModeOption
            {
                public ShortCutOp_TurnOn_SelectionMode(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Selection Mode", 1) { }
            }

            class ShortCutOp_TurnOff_SelectionMode : ShortCutSelectionModeOption
            {
                public ShortCutOp_TurnOff_SelectionMode(ModelDesigner modelDesigner) : base(modelDesigner, "Turn Off Selection Mode", 0) { }
            }

            class ShortCutOp_Restore_SelectionMode : ShortCutSelectionModeOption
            {
                public ShortCutOp_Restore_SelectionMode(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Selection Mode", -1) { }
            }

            public class ShortCutMultiSelectionOption : ShortCutBoolOptionOp
            {
                public ShortCutMultiSelectionOption(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode) { }

                protected override bool State
                {
                    get { return Form.modelDesignMainControl.cbxMultiSelection.Checked; }
                    // This checkbox belongs to the main design control, not the bottom bar, and is
                    // assigned directly in the same way.
                    set { Form.modelDesignMainControl.cbxMultiSelection.Checked = value; }
                }
            }

            class ShortCutOp_TurnOn_MultiSelection : ShortCutMultiSelectionOption
            {
                public ShortCutOp_TurnOn_MultiSelection(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Multi-Selection", 1) { }
            }

            class ShortCutOp_TurnOff_MultiSelection : ShortCutMultiSelectionOption
            {
                public ShortCutOp_TurnOff_MultiSelection(ModelDesigner modelDesigner) : base(modelDesigner, "Turn Off Multi-Selection", 0) { }
            }

            class ShortCutOp_Restore_MultiSelection : ShortCutMultiSelectionOption
            {
                public ShortCutOp_Restore_MultiSelection(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Multi-Selection", -1) { }
            }

            public class ShortCutSnappingOption : ShortCutBoolOptionOp
            {
                public ShortCutSnappingOption(ModelDesigner modelDesigner, string toolName, int mode) : base(modelDesigner, toolName, mode) { }

                protected override bool State
                {
                    get { return Bar.cbxPosSnapEnabled.Checked; }
                    // Only the bottom bar's position snapping checkbox is covered by these three
                    // commands.
                    set { Bar.cbxPosSnapEnabled.Checked = value; }
                }
            }

            class ShortCutOp_TurnOn_Snapping : ShortCutSnappingOption
            {
                public ShortCutOp_TurnOn_Snapping(ModelDesigner modelDesigner) : base(modelDesigner, "Turn On Snapping", 1) { }
            }

            class ShortCutOp_TurnOff_Snapping : ShortCutSnappingOption
            {
                public ShortCutOp_TurnOff_Snapping(ModelDesigner modelDesigner) : base(modelDesigner, "Turn Off Snapping", 0) { }
            }

            class ShortCutOp_Restore_Snapping : ShortCutSnappingOption
            {
                public ShortCutOp_Restore_Snapping(ModelDesigner modelDesigner) : base(modelDesigner, "Restore Snapping", -1) { }
            }

            #endregion
            #region Render options without a command of their own before

            class ShortCutOpRenderShadedWireFrame : ShortCutRenderMenuOp
            {
                /// <summary>
                /// Each command in this region is a ShortCutRenderMenuOp bound to one main-form
                /// menu item, with false as the last argument. The constructor reads
                /// modelDesigner.mainForm, so the form must exist before these commands are built.
                /// </summary>
                public ShortCutOpRenderShadedWireFrame(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingShadedPlusWireFrame, false) { }
            }

            // The three cull commands follow the order of the cull menu entries and buttons:
            // back facing, none, front facing.
            class ShortCutOpRenderCull : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderCull(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingCullBackFacing, false) { }
            }

            class ShortCutOpRenderCull2 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderCull2(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingCullNone, false) { }
            }

            class ShortCutOpRenderCull3 : ShortCutRenderMenuOp
            {
                public ShortCutOpRenderCull3(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuModelingCullFrontFacing, false) { }
            }

            class ShortCutOpShowSplineTangentFlow : ShortCutRenderMenuOp
            {
                /// <summary>
                /// The tangent flow command is bound to the menu item mnuShowSplineTangents.
                /// </summary>
                public ShortCutOpShowSplineTangentFlow(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuShowSplineTangents, false) { }
            }

            class ShortCutOpHideSilhouetteOnViewportNavigating : ShortCutRenderMenuOp
            {
                /// <summary>
                /// The three on-navigating commands bind to the menu items whose names end in
                /// OnPreview.
                /// </summary>
                public ShortCutOpHideSilhouetteOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideSilhouetteOnPreview, false) { }
            }

            class ShortCutOpHideSymmetryPlaneOnViewportNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpHideSymmetryPlaneOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuHideSymmetryPlaneOnPreview, false) { }
            }

            class ShortCutOpAOEnabledOnViewportNavigating : ShortCutRenderMenuOp
            {
                public ShortCutOpAOEnabledOnViewportNavigating(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuAOEnabledOnPreview, false) { }
            }

            class ShortCutOpPreviewEnableInInactiveViewport : ShortCutRenderMenuOp
            {
                public ShortCutOpPreviewEnableInInactiveViewport(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuPreviewInInactiveViewportEnabled, false) { }
            }

            class ShortCutOpSetHardEdgeOptionOffOnSubd : ShortCutRenderMenuOp
            {
                /// <summary>
                /// The hard-edge command is bound to the menu item mnuSharplEdgesOffOnSubdMesh.
                /// </summary>
                public ShortCutOpSetHardEdgeOptionOffOnSubd(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuSharplEdgesOffOnSubdMesh, false) { }
            }

            class ShortCutOpToggleEnvMapFrozen : ShortCutRenderMenuOp
            {
                /// <summary>
                /// The two environment-map commands use the MatCap menu items: freezing is bound to
                /// mnuFreezeMatCapAngle, and enabling on characters to mnuEnableMatCap.
                /// </summary>
                public ShortCutOpToggleEnvMapFrozen(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuFreezeMatCapAngle, false) { }
            }

            class ShortCutOpToggleEnvMapEnabledOnCharacters : ShortCutRenderMenuOp
            {
                public ShortCutOpToggleEnvMapEnabledOnCharacters(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.mnuEnableMatCap, false) { }
            }

            #endregion
        }
    }
}
