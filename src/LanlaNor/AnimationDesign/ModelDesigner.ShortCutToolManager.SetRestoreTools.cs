/*
 * Builds the set-and-restore family of modeling shortcuts: one method appends the group object
 * shortCutSetRestoreTools to arModelingShortcutTools, then creates 143 operation objects, each
 * from the same modelDesigner. Right after each one is built, InitializeHotKeys(true, false) is
 * called on it. The operations come in regular families: turn-on, turn-off and restore triplets
 * for viewport and workplane settings; numbered set operations with one restore; and hide/show
 * pairs for thirty numbered user windows and fourteen named dock panels. No state is shared
 * between the operations in the shown code except the designer instance handed to every
 * constructor.
 */
using System.Drawing.Drawing2D;
using DevExpress.XtraEditors;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region Shortcuts

        public partial class ShortCutToolManager
        {
            /// <summary>
            /// Runs straight through with no branches, loops or early returns, so every one of the
            /// 143 operations is created and initialized on each call. The only write to a
            /// collection in this method is the single append to arModelingShortcutTools. Calling
            /// the method twice would therefore append shortCutSetRestoreTools to that list a
            /// second time, because nothing here checks whether it is already present.
            /// </summary>
            private void BuildShortCutSetRestoreTools()
            {
                // This append happens before any operation below is constructed. The group
                // therefore takes its place in arModelingShortcutTools after whatever entries the
                // list already holds when this method runs. Moving this line changes only the
                // timing of the append relative to the constructors, not the list position.
                arModelingShortcutTools.Add(shortCutSetRestoreTools);

                // Every operation in this method follows the same two-step pattern: construct with
                // modelDesigner, then call InitializeHotKeys(true, false) before the next object
                // is built. A new operation added here should keep both steps and the same
                // argument pair so it is set up like its neighbours.
                ShortCutOp_RecordAllOptions recordAllOptions = new ShortCutOp_RecordAllOptions(modelDesigner);
                recordAllOptions.InitializeHotKeys(true, false);

                // Pairs with the record operation above. The record-all type is constructed and
                // initialized first, then the restore-all type, both against the same designer
                // passed to every other operation here.
                ShortCutOp_RestoreAllOptions restoreAllOptions = new ShortCutOp_RestoreAllOptions(modelDesigner);
                restoreAllOptions.InitializeHotKeys(true, false);

                // Edge rendering gets two operations, a set for smooth edges and a restore, rather
                // than the on/off/restore triplet used by the visibility settings further down.
                ShortCutOp_SetSmoothEdgeRendering setSmoothEdgeRendering = new ShortCutOp_SetSmoothEdgeRendering(modelDesigner);
                setSmoothEdgeRendering.InitializeHotKeys(true, false);

                ShortCutOp_Restore_EdgeRenderingOption restore_EdgeRenderingOption = new ShortCutOp_Restore_EdgeRenderingOption(modelDesigner);
                restore_EdgeRenderingOption.InitializeHotKeys(true, false);

                // For vertex and edge visibility the restore operation is built before the hide
                // operation, the reverse of the order used for edge rendering just above. Only
                // these two operations are created for this setting.
                ShortCutOp_Restore_VertexEdgeVisibleInViewport restore_VertexEdgeVisibleInViewport = new ShortCutOp_Restore_VertexEdgeVisibleInViewport(modelDesigner);
                restore_VertexEdgeVisibleInViewport.InitializeHotKeys(true, false);

                ShortCutOp_HideVertexEdgeInViewport hideVertexEdgeInViewport = new ShortCutOp_HideVertexEdgeInViewport(modelDesigner);
                hideVertexEdgeInViewport.InitializeHotKeys(true, false);

                // Grid visibility is the first full triplet: turn-on, turn-off, then restore. The
                // workplane, input-space, lock, hierarchy-line and hierarchy-transform settings
                // that follow all use this same three-step order.
                ShortCutOp_TurnOn_GridVisible tuneOnGridVisible = new ShortCutOp_TurnOn_GridVisible(modelDesigner);
                tuneOnGridVisible.InitializeHotKeys(true, false);

                ShortCutOp_TurnOff_GridVisible turnOffGridVisible = new ShortCutOp_TurnOff_GridVisible(modelDesigner);
                turnOffGridVisible.InitializeHotKeys(true, false);

                ShortCutOp_Restore_GridVisible restoreGridVisible = new ShortCutOp_Restore_GridVisible(modelDesigner);
                restoreGridVisible.InitializeHotKeys(true, false);

                // Three triplets in a row cover the workplane: its visibility, its use as input
                // space, and its lock. That is nine operations, each constructed from
                // modelDesigner and initialized with (true, false).
                ShortCutOp_TurnOn_WorkplaneVisible turnOnWorkplaneVisible = new ShortCutOp_TurnOn_WorkplaneVisible(modelDesigner);
                turnOnWorkplaneVisible.InitializeHotKeys(true, false);

                ShortCutOp_TurnOff_WorkplaneVisible turnOffWorkplaneVisible = new ShortCutOp_TurnOff_WorkplaneVisible(modelDesigner);
                turnOffWorkplaneVisible.InitializeHotKeys(true, false);

                ShortCutOp_Restore_WorkplaneVisible restoreWorkplaneVisible = new ShortCutOp_Restore_WorkplaneVisible(modelDesigner);
                restoreWorkplaneVisible.InitializeHotKeys(true, false);

                // Second workplane triplet, again ordered turn-on, turn-off, restore, matching the
                // grid and visibility blocks above.
                ShortCutOp_TurnOn_WorkplaneAsInputSpace turnOnWorkplaneAsInputSpace = new ShortCutOp_TurnOn_WorkplaneAsInputSpace(modelDesigner);
                turnOnWorkplaneAsInputSpace.InitializeHotKeys(true, false);

                ShortCutOp_TurnOff_WorkplaneAsInputSpace turnOffWorkplaneAsInputSpace = new ShortCutOp_TurnOff_WorkplaneAsInputSpace(modelDesigner);
                turnOffWorkplaneAsInputSpace.InitializeHotKeys(true, false);

                ShortCutOp_Restore_WorkplaneAsInputSpace restoreWorkplaneAsInputSpace = new ShortCutOp_Restore_WorkplaneAsInputSpace(modelDesigner);
                restoreWorkplaneAsInputSpace.InitializeHotKeys(true, false);

                // Third workplane triplet, for the lock. With this block, 18 operations have been
                // created since the start of the method: 2 for record and restore-all, 2 for edge
                // rendering, 2 for vertex and edge visibility, and 4 triplets.
                ShortCutOp_TurnOn_WorkplaneLock turnOnWorkplaneLock = new ShortCutOp_TurnOn_WorkplaneLock(modelDesigner);
                turnOnWorkplaneLock.InitializeHotKeys(true, false);

                ShortCutOp_TurnOff_WorkplaneLock turnOffWorkplaneLock = new ShortCutOp_TurnOff_WorkplaneLock(modelDesigner);
                turnOffWorkplaneLock.InitializeHotKeys(true, false);

                ShortCutOp_Restore_WorkplaneLock restoreWorkplaneLock = new ShortCutOp_Restore_WorkplaneLock(modelDesigner);
                restoreWorkplaneLock.InitializeHotKeys(true, false);

                // Hierarchy settings take two more triplets, one for line visibility and one for
                // whether transforms are enabled, keeping the same turn-on, turn-off, restore
                // order.
                ShortCutOp_TurnOn_HierarchyLineVisible turnOnHierarchyLineVisible = new ShortCutOp_TurnOn_HierarchyLineVisible(modelDesigner);
                turnOnHierarchyLineVisible.InitializeHotKeys(true, false);

                ShortCutOp_TurnOff_HierarchyLineVisible turnOffHierarchyLineVisible = new ShortCutOp_TurnOff_HierarchyLineVisible(modelDesigner);
                turnOffHierarchyLineVisible.InitializeHotKeys(true, false);

                ShortCutOp_Restore_HierarchyLineVisible restoreHierarchyLineVisible = new ShortCutOp_Restore_HierarchyLineVisible(modelDesigner);
                restoreHierarchyLineVisible.InitializeHotKeys(true, false);

                // After this triplet the running count reaches 24 operations: the 18 counted at
                // the workplane lock plus two triplets of three.
                ShortCutOp_TurnOn_HierarchyTransformEnabled turnOnHierarchyTransformEnabled = new ShortCutOp_TurnOn_HierarchyTransformEnabled(modelDesigner);
                turnOnHierarchyTransformEnabled.InitializeHotKeys(true, false);

                ShortCutOp_TurnOff_HierarchyTransformEnabled turnOffHierarchyTransformEnabled = new ShortCutOp_TurnOff_HierarchyTransformEnabled(modelDesigner);
                turnOffHierarchyTransformEnabled.InitializeHotKeys(true, false);

                ShortCutOp_Restore_HierarchyTransformEnabled restoreHierarchyTransformEnabled = new ShortCutOp_Restore_HierarchyTransformEnabled(modelDesigner);
                restoreHierarchyTransformEnabled.InitializeHotKeys(true, false);

                // Manipulators use a different shape from the settings above. Four turn-on
                // operations are built for move, rotate, scale and UM, then a single restore, and
                // there is no turn-off for any of them. That gives five operations in this block.
                ShortCutOp_TurnOn_MoveManipulator turnOnMoveManipulator = new ShortCutOp_TurnOn_MoveManipulator(modelDesigner);
                turnOnMoveManipulator.InitializeHotKeys(true, false);

                ShortCutOp_TurnOn_RotateManipulator turnOnRotateManipulator = new ShortCutOp_TurnOn_RotateManipulator(modelDesigner);
                turnOnRotateManipulator.InitializeHotKeys(true, false);

                ShortCutOp_TurnOn_ScaleManipulator turnOnScaleManipulator = new ShortCutOp_TurnOn_ScaleManipulator(modelDesigner);
                turnOnScaleManipulator.InitializeHotKeys(true, false);

                ShortCutOp_TurnOn_UMManipulator turnOnUMManipulator = new ShortCutOp_TurnOn_UMManipulator(modelDesigner);
                turnOnUMManipulator.InitializeHotKeys(true, false);

                // This single restore follows all four manipulator turn-on operations and is the
                // only restore constructed for the manipulator block.
                ShortCutOp_RestoreManipulator restoreManipulator = new ShortCutOp_RestoreManipulator(modelDesigner);
                restoreManipulator.InitializeHotKeys(true, false);

                // Selection mode returns to the triplet pattern. Pivot, multi-selection and
                // snapping follow with the same turn-on, turn-off, restore order, giving 12
                // operations across these four settings.
                ShortCutOp_TurnOn_SelectionMode turnOnSelectionMode = new ShortCutOp_TurnOn_SelectionMode(modelDesigner);
                turnOnSelectionMode.InitializeHotKeys(true, false);

                ShortCutOp_TurnOff_SelectionMode turnOffSelectionMode = new ShortCutOp_TurnOff_SelectionMode(modelDesigner);
                turnOffSelectionMode.InitializeHotKeys(true, false);

                ShortCutOp_Restore_SelectionMode restoreSelectionMode = new ShortCutOp_Restore_SelectionMode(modelDesigner);
                restoreSelectionMode.InitializeHotKeys(true, false);

                // Pivot triplet, same three-step order as selection mode above it.
                ShortCutOp_TurnOn_Pivot turnOnPivot = new ShortCutOp_TurnOn_Pivot(modelDesigner);
                turnOnPivot.InitializeHotKeys(true, false);

                ShortCutOp_TurnOff_Pivot turnOffPivot = new ShortCutOp_TurnOff_Pivot(modelDesigner);
                turnOffPivot.InitializeHotKeys(true, false);

                ShortCutOp_Restore_Pivot restorePivot = new ShortCutOp_Restore_Pivot(modelDesigner);
                restorePivot.InitializeHotKeys(true, false);

                // Multi-selection triplet; after it, 38 operations have been created in total.
                ShortCutOp_TurnOn_MultiSelection turnOnMultiSelection = new ShortCutOp_TurnOn_MultiSelection(modelDesigner);
                turnOnMultiSelection.InitializeHotKeys(true, false);

                ShortCutOp_TurnOff_MultiSelection turnOffMultiSelection = new ShortCutOp_TurnOff_MultiSelection(modelDesigner);
                turnOffMultiSelection.InitializeHotKeys(true, false);

                ShortCutOp_Restore_MultiSelection restoreMultiSelection = new ShortCutOp_Restore_MultiSelection(modelDesigner);
                restoreMultiSelection.InitializeHotKeys(true, false);

                // Snapping is the last of the on/off/restore triplets in this method. All later
                // blocks use set-value or hide/show operations instead.
                ShortCutOp_TurnOn_Snapping turnOnSnapping = new ShortCutOp_TurnOn_Snapping(modelDesigner);
                turnOnSnapping.InitializeHotKeys(true, false);

                ShortCutOp_TurnOff_Snapping turnOffSnapping = new ShortCutOp_TurnOff_Snapping(modelDesigner);
                turnOffSnapping.InitializeHotKeys(true, false);

                ShortCutOp_Restore_Snapping restoreSnapping = new ShortCutOp_Restore_Snapping(modelDesigner);
                restoreSnapping.InitializeHotKeys(true, false);

                // Manipulator position has six turn-on operations, one per reference: world,
                // object, selection, parent, screen and manual. They are followed by one restore
                // whose type name covers both position and orientation. That makes seven
                // operations, with no turn-off among them.
                ShortCutOp_TurnOn_Manipulator_Position_World turnOnManipulatorPositionToWorld = new ShortCutOp_TurnOn_Manipulator_Position_World(modelDesigner);
                turnOnManipulatorPositionToWorld.InitializeHotKeys(true, false);

                // Second of the six manipulator position operations; like the others it differs
                // only in its type, not in the constructor argument or the InitializeHotKeys
                // arguments.
                ShortCutOp_TurnOn_Manipulator_Position_Object turnOnManipulatorPositionToObject = new ShortCutOp_TurnOn_Manipulator_Position_Object(modelDesigner);
                turnOnManipulatorPositionToObject.InitializeHotKeys(true, false);

                ShortCutOp_TurnOn_Manipulator_Position_Selection turnOnManipulatorPositionToSelection = new ShortCutOp_TurnOn_Manipulator_Position_Selection(modelDesigner);
                turnOnManipulatorPositionToSelection.InitializeHotKeys(true, false);

                ShortCutOp_TurnOn_Manipulator_Position_Parent turnOnManipulatorPositionToParent = new ShortCutOp_TurnOn_Manipulator_Position_Parent(modelDesigner);
                turnOnManipulatorPositionToParent.InitializeHotKeys(true, false);

                ShortCutOp_TurnOn_Manipulator_Position_Screen turnOnManipulatorPositionToScreen = new ShortCutOp_TurnOn_Manipulator_Position_Screen(modelDesigner);
                turnOnManipulatorPositionToScreen.InitializeHotKeys(true, false);

                // Manual is the last of the six position choices; the restore for this block comes
                // immediately after.
                ShortCutOp_TurnOn_Manipulator_Position_Manual turnOnManipulatorPositionToManual = new ShortCutOp_TurnOn_Manipulator_Position_Manual(modelDesigner);
                turnOnManipulatorPositionToManual.InitializeHotKeys(true, false);

                // The restore for the manipulator position block; with it the count reaches 48
                // operations.
                ShortCutOp_Restore_Manipulator_PositionOrientation restorePositionOrientation = new ShortCutOp_Restore_Manipulator_PositionOrientation(modelDesigner);
                restorePositionOrientation.InitializeHotKeys(true, false);

                // Subdivision gets one set operation per level, numbered 0 through 4, which is
                // five levels, followed by one restore, for six operations. Each level has its own
                // type, so adding a level here means adding a new type and a new
                // construct-and-initialize pair.
                ShortCutOp_Set_Subdivision0 setSubdivision0 = new ShortCutOp_Set_Subdivision0(modelDesigner);
                setSubdivision0.InitializeHotKeys(true, false);

                ShortCutOp_Set_Subdivision1 setSubdivision1 = new ShortCutOp_Set_Subdivision1(modelDesigner);
                setSubdivision1.InitializeHotKeys(true, false);

                ShortCutOp_Set_Subdivision2 setSubdivision2 = new ShortCutOp_Set_Subdivision2(modelDesigner);
                setSubdivision2.InitializeHotKeys(true, false);

                ShortCutOp_Set_Subdivision3 setSubdivision3 = new ShortCutOp_Set_Subdivision3(modelDesigner);
                setSubdivision3.InitializeHotKeys(true, false);

                // Level 4 is the highest subdivision set operation built; the restore follows
                // directly.
                ShortCutOp_Set_Subdivision4 setSubdivision4 = new ShortCutOp_Set_Subdivision4(modelDesigner);
                setSubdivision4.InitializeHotKeys(true, false);

                // Restores subdivision after the five set-level operations, bringing the total to
                // 54 operations before the user-window block starts.
                ShortCutOp_Restore_Subdivision restoreSubdivision = new ShortCutOp_Restore_Subdivision(modelDesigner);
                restoreSubdivision.InitializeHotKeys(true, false);

                // User windows are numbered 1 to 30. Each window gets a hide operation followed by
                // a show operation, so this block builds 60 operations. One shared restore comes
                // after window 30.
                ShortCutOp_Hide_UserWindow1 hideUserWindow1 = new ShortCutOp_Hide_UserWindow1(modelDesigner);
                hideUserWindow1.InitializeHotKeys(true, false);

                // Show for window 1 comes right after its hide. Every later window keeps this
                // hide-then-show order.
                ShortCutOp_Show_UserWindow1 showUserWindow1 = new ShortCutOp_Show_UserWindow1(modelDesigner);
                showUserWindow1.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow2 hideUserWindow2 = new ShortCutOp_Hide_UserWindow2(modelDesigner);
                hideUserWindow2.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow2 showUserWindow2 = new ShortCutOp_Show_UserWindow2(modelDesigner);
                showUserWindow2.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow3 hideUserWindow3 = new ShortCutOp_Hide_UserWindow3(modelDesigner);
                hideUserWindow3.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow3 showUserWindow3 = new ShortCutOp_Show_UserWindow3(modelDesigner);
                showUserWindow3.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow4 hideUserWindow4 = new ShortCutOp_Hide_UserWindow4(modelDesigner);
                hideUserWindow4.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow4 showUserWindow4 = new ShortCutOp_Show_UserWindow4(modelDesigner);
                showUserWindow4.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow5 hideUserWindow5 = new ShortCutOp_Hide_UserWindow5(modelDesigner);
                hideUserWindow5.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow5 showUserWindow5 = new ShortCutOp_Show_UserWindow5(modelDesigner);
                showUserWindow5.InitializeHotKeys(true, false);

                // Window 6 pair. The pattern stays two operations per window, so after window N
                // the block has built 2 × N operations; here that is 12.
                ShortCutOp_Hide_UserWindow6 hideUserWindow6 = new ShortCutOp_Hide_UserWindow6(modelDesigner);
                hideUserWindow6.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow6 showUserWindow6 = new ShortCutOp_Show_UserWindow6(modelDesigner);
                showUserWindow6.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow7 hideUserWindow7 = new ShortCutOp_Hide_UserWindow7(modelDesigner);
                hideUserWindow7.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow7 showUserWindow7 = new ShortCutOp_Show_UserWindow7(modelDesigner);
                showUserWindow7.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow8 hideUserWindow8 = new ShortCutOp_Hide_UserWindow8(modelDesigner);
                hideUserWindow8.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow8 showUserWindow8 = new ShortCutOp_Show_UserWindow8(modelDesigner);
                showUserWindow8.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow9 hideUserWindow9 = new ShortCutOp_Hide_UserWindow9(modelDesigner);
                hideUserWindow9.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow9 showUserWindow9 = new ShortCutOp_Show_UserWindow9(modelDesigner);
                showUserWindow9.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow10 hideUserWindow10 = new ShortCutOp_Hide_UserWindow10(modelDesigner);
                hideUserWindow10.InitializeHotKeys(true, false);

                // Show for window 10; by this point the window block has created 2 × 10 = 20
                // operations, and 74 operations exist in the method overall (54 + 20).
                ShortCutOp_Show_UserWindow10 showUserWindow10 = new ShortCutOp_Show_UserWindow10(modelDesigner);
                showUserWindow10.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow11 hideUserWindow11 = new ShortCutOp_Hide_UserWindow11(modelDesigner);
                hideUserWindow11.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow11 showUserWindow11 = new ShortCutOp_Show_UserWindow11(modelDesigner);
                showUserWindow11.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow12 hideUserWindow12 = new ShortCutOp_Hide_UserWindow12(modelDesigner);
                hideUserWindow12.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow12 showUserWindow12 = new ShortCutOp_Show_UserWindow12(modelDesigner);
                showUserWindow12.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow13 hideUserWindow13 = new ShortCutOp_Hide_UserWindow13(modelDesigner);
                hideUserWindow13.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow13 showUserWindow13 = new ShortCutOp_Show_UserWindow13(modelDesigner);
                showUserWindow13.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow14 hideUserWindow14 = new ShortCutOp_Hide_UserWindow14(modelDesigner);
                hideUserWindow14.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow14 showUserWindow14 = new ShortCutOp_Show_UserWindow14(modelDesigner);
                showUserWindow14.InitializeHotKeys(true, false);

                // Window 15 pair, the midpoint of the thirty numbered windows; after its show, 30
                // window operations have been built.
                ShortCutOp_Hide_UserWindow15 hideUserWindow15 = new ShortCutOp_Hide_UserWindow15(modelDesigner);
                hideUserWindow15.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow15 showUserWindow15 = new ShortCutOp_Show_UserWindow15(modelDesigner);
                showUserWindow15.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow16 hideUserWindow16 = new ShortCutOp_Hide_UserWindow16(modelDesigner);
                hideUserWindow16.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow16 showUserWindow16 = new ShortCutOp_Show_UserWindow16(modelDesigner);
                showUserWindow16.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow17 hideUserWindow17 = new ShortCutOp_Hide_UserWindow17(modelDesigner);
                hideUserWindow17.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow17 showUserWindow17 = new ShortCutOp_Show_UserWindow17(modelDesigner);
                showUserWindow17.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow18 hideUserWindow18 = new ShortCutOp_Hide_UserWindow18(modelDesigner);
                hideUserWindow18.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow18 showUserWindow18 = new ShortCutOp_Show_UserWindow18(modelDesigner);
                showUserWindow18.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow19 hideUserWindow19 = new ShortCutOp_Hide_UserWindow19(modelDesigner);
                hideUserWindow19.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow19 showUserWindow19 = new ShortCutOp_Show_UserWindow19(modelDesigner);
                showUserWindow19.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow20 hideUserWindow20 = new ShortCutOp_Hide_UserWindow20(modelDesigner);
                hideUserWindow20.InitializeHotKeys(true, false);

                // Show for window 20; the window block now accounts for 40 operations.
                ShortCutOp_Show_UserWindow20 showUserWindow20 = new ShortCutOp_Show_UserWindow20(modelDesigner);
                showUserWindow20.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow21 hideUserWindow21 = new ShortCutOp_Hide_UserWindow21(modelDesigner);
                hideUserWindow21.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow21 showUserWindow21 = new ShortCutOp_Show_UserWindow21(modelDesigner);
                showUserWindow21.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow22 hideUserWindow22 = new ShortCutOp_Hide_UserWindow22(modelDesigner);
                hideUserWindow22.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow22 showUserWindow22 = new ShortCutOp_Show_UserWindow22(modelDesigner);
                showUserWindow22.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow23 hideUserWindow23 = new ShortCutOp_Hide_UserWindow23(modelDesigner);
                hideUserWindow23.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow23 showUserWindow23 = new ShortCutOp_Show_UserWindow23(modelDesigner);
                showUserWindow23.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow24 hideUserWindow24 = new ShortCutOp_Hide_UserWindow24(modelDesigner);
                hideUserWindow24.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow24 showUserWindow24 = new ShortCutOp_Show_UserWindow24(modelDesigner);
                showUserWindow24.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow25 hideUserWindow25 = new ShortCutOp_Hide_UserWindow25(modelDesigner);
                hideUserWindow25.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow25 showUserWindow25 = new ShortCutOp_Show_UserWindow25(modelDesigner);
                showUserWindow25.InitializeHotKeys(true, false);

                // Window 26 pair; numbering continues one step at a time with no gaps, so window
                // N's hide is always built directly after window N-1's show.
                ShortCutOp_Hide_UserWindow26 hideUserWindow26 = new ShortCutOp_Hide_UserWindow26(modelDesigner);
                hideUserWindow26.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow26 showUserWindow26 = new ShortCutOp_Show_UserWindow26(modelDesigner);
                showUserWindow26.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow27 hideUserWindow27 = new ShortCutOp_Hide_UserWindow27(modelDesigner);
                hideUserWindow27.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow27 showUserWindow27 = new ShortCutOp_Show_UserWindow27(modelDesigner);
                showUserWindow27.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow28 hideUserWindow28 = new ShortCutOp_Hide_UserWindow28(modelDesigner);
                hideUserWindow28.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow28 showUserWindow28 = new ShortCutOp_Show_UserWindow28(modelDesigner);
                showUserWindow28.InitializeHotKeys(true, false);

                ShortCutOp_Hide_UserWindow29 hideUserWindow29 = new ShortCutOp_Hide_UserWindow29(modelDesigner);
                hideUserWindow29.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow29 showUserWindow29 = new ShortCutOp_Show_UserWindow29(modelDesigner);
                showUserWindow29.InitializeHotKeys(true, false);

                // Window 30 is the last numbered window. Its hide and show complete the 60 window
                // operations, bringing the method total to 114.
                ShortCutOp_Hide_UserWindow30 hideUserWindow30 = new ShortCutOp_Hide_UserWindow30(modelDesigner);
                hideUserWindow30.InitializeHotKeys(true, false);

                ShortCutOp_Show_UserWindow30 showUserWindow30 = new ShortCutOp_Show_UserWindow30(modelDesigner);
                showUserWindow30.InitializeHotKeys(true, false);

                // One restore covers the window block as a whole rather than one per window. It is
                // built after all sixty hide and show operations, making the total 115.
                ShortCutOp_Restore_Windows restoreWindows = new ShortCutOp_Restore_Windows(modelDesigner);
                restoreWindows.InitializeHotKeys(true, false);

                // Dock panels follow the same hide-then-show pairing as the numbered windows, but
                // each panel is named rather than numbered. Fourteen panels are covered, from
                // tools through manipulation input, giving 28 operations and no restore for this
                // block.
                ShortCutOp_Hide_dockPanelTools hidedockPanelTools = new ShortCutOp_Hide_dockPanelTools(modelDesigner);
                hidedockPanelTools.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelTools showdockPanelTools = new ShortCutOp_Show_dockPanelTools(modelDesigner);
                showdockPanelTools.InitializeHotKeys(true, false);

                // Light settings panel pair; second of the fourteen dock panels.
                ShortCutOp_Hide_dockPanelLightSettings hidedockPanelLightSettings = new ShortCutOp_Hide_dockPanelLightSettings(modelDesigner);
                hidedockPanelLightSettings.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelLightSettings showdockPanelLightSettings = new ShortCutOp_Show_dockPanelLightSettings(modelDesigner);
                showdockPanelLightSettings.InitializeHotKeys(true, false);

                ShortCutOp_Hide_dockPanelSoftSelection hidedockPanelSoftSelection = new ShortCutOp_Hide_dockPanelSoftSelection(modelDesigner);
                hidedockPanelSoftSelection.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelSoftSelection showdockPanelSoftSelection = new ShortCutOp_Show_dockPanelSoftSelection(modelDesigner);
                showdockPanelSoftSelection.InitializeHotKeys(true, false);

                // Manipulation panel pair. A separate manipulation-input panel gets its own pair
                // at the end of the method, so the two are distinct operation types.
                ShortCutOp_Hide_dockPanelManipulation hidedockPanelManipulation = new ShortCutOp_Hide_dockPanelManipulation(modelDesigner);
                hidedockPanelManipulation.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelManipulation showdockPanelManipulation = new ShortCutOp_Show_dockPanelManipulation(modelDesigner);
                showdockPanelManipulation.InitializeHotKeys(true, false);

                ShortCutOp_Hide_dockPanelTransformList hidedockPanelTransformList = new ShortCutOp_Hide_dockPanelTransformList(modelDesigner);
                hidedockPanelTransformList.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelTransformList showdockPanelTransformList = new ShortCutOp_Show_dockPanelTransformList(modelDesigner);
                showdockPanelTransformList.InitializeHotKeys(true, false);

                // Scene explorer pair, followed directly by the scene hierarchy pair; each panel
                // is its own type, so the two do not share operations.
                ShortCutOp_Hide_dockPanelSceneExplorer hidedockPanelSceneExplorer = new ShortCutOp_Hide_dockPanelSceneExplorer(modelDesigner);
                hidedockPanelSceneExplorer.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelSceneExplorer showdockPanelSceneExplorer = new ShortCutOp_Show_dockPanelSceneExplorer(modelDesigner);
                showdockPanelSceneExplorer.InitializeHotKeys(true, false);

                ShortCutOp_Hide_dockPanelSceneHierarchy hidedockPanelSceneHierarchy = new ShortCutOp_Hide_dockPanelSceneHierarchy(modelDesigner);
                hidedockPanelSceneHierarchy.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelSceneHierarchy showdockPanelSceneHierarchy = new ShortCutOp_Show_dockPanelSceneHierarchy(modelDesigner);
                showdockPanelSceneHierarchy.InitializeHotKeys(true, false);

                // Object list panel pair, the eighth of the fourteen panels; 16 dock panel
                // operations have been built after its show.
                ShortCutOp_Hide_dockPanelObjectList hidedockPanelObjectList = new ShortCutOp_Hide_dockPanelObjectList(modelDesigner);
                hidedockPanelObjectList.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelObjectList showdockPanelObjectList = new ShortCutOp_Show_dockPanelObjectList(modelDesigner);
                showdockPanelObjectList.InitializeHotKeys(true, false);

                ShortCutOp_Hide_dockPanelRetopo hidedockPanelRetopo = new ShortCutOp_Hide_dockPanelRetopo(modelDesigner);
                hidedockPanelRetopo.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelRetopo showdockPanelRetopo = new ShortCutOp_Show_dockPanelRetopo(modelDesigner);
                showdockPanelRetopo.InitializeHotKeys(true, false);

                // Scene info panel pair, the tenth panel; the dock block now holds 20 operations.
                ShortCutOp_Hide_dockPanelSceneInfo hidedockPanelSceneInfo = new ShortCutOp_Hide_dockPanelSceneInfo(modelDesigner);
                hidedockPanelSceneInfo.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelSceneInfo showdockPanelSceneInfo = new ShortCutOp_Show_dockPanelSceneInfo(modelDesigner);
                showdockPanelSceneInfo.InitializeHotKeys(true, false);

                ShortCutOp_Hide_dockPanelMathSelection hidedockPanelMathSelection = new ShortCutOp_Hide_dockPanelMathSelection(modelDesigner);
                hidedockPanelMathSelection.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelMathSelection showdockPanelMathSelection = new ShortCutOp_Show_dockPanelMathSelection(modelDesigner);
                showdockPanelMathSelection.InitializeHotKeys(true, false);

                // Material library panel pair, the twelfth panel; two more pairs remain after it.
                ShortCutOp_Hide_dockPanelMaterialLibrary hidedockPanelMaterialLibrary = new ShortCutOp_Hide_dockPanelMaterialLibrary(modelDesigner);
                hidedockPanelMaterialLibrary.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelMaterialLibrary showdockPanelMaterialLibrary = new ShortCutOp_Show_dockPanelMaterialLibrary(modelDesigner);
                showdockPanelMaterialLibrary.InitializeHotKeys(true, false);

                // Tool search panel pair, the thirteenth of the fourteen panels.
                ShortCutOp_Hide_dockPanelToolSearch hidedockPanelToolSearch = new ShortCutOp_Hide_dockPanelToolSearch(modelDesigner);
                hidedockPanelToolSearch.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelToolSearch showdockPanelToolSearch = new ShortCutOp_Show_dockPanelToolSearch(modelDesigner);
                showdockPanelToolSearch.InitializeHotKeys(true, false);

                // Manipulation input panel pair. It is the last pair in the method, and its show
                // completes 28 dock panel operations and 143 operations in total (115 + 28).
                ShortCutOp_Hide_dockPanelManipulationInput hidedockPanelManipulationInput = new ShortCutOp_Hide_dockPanelManipulationInput(modelDesigner);
                hidedockPanelManipulationInput.InitializeHotKeys(true, false);

                ShortCutOp_Show_dockPanelManipulationInput showdockPanelManipulationInput = new ShortCutOp_Show_dockPanelManipulationInput(modelDesigner);
                showdockPanelManipulationInput.InitializeHotKeys(true, false);
            }
        }

        #endregion
    }
}
