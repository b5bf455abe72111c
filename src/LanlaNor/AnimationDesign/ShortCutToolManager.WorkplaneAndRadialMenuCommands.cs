/*
 * Defines shortcut commands for placing and aligning the workplane, opening radial menus and
 * showing or hiding tool windows, each as a small class nested in ShortCutToolManager. Every
 * Execute override here first calls one ModelDesigner, transform manager, radial menu manager or
 * main form method and then calls base.Execute. Where OnHotKeyChanged is overridden, it writes a
 * label, four spaces and the hotkey text onto one main-form menu item, resets relatedMenus to hold
 * only that item, in some classes also sends the hotkey text to the radial menu manager or bottom
 * bar, and ends with base.OnHotKeyChanged. The two bases defined here, ShortCutModelingRadialMenu
 * and ShortCutWindows, add each new instance to a list on modelDesigner.shortCutToolManager and
 * answer ModeMatched with true. Several constructors also build an rmc check control tied to a
 * scene flag, a checkbox or a menu item.
 */
using System.Collections.Generic;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {    
        public partial class ShortCutToolManager
        {          

            #region Mesh
            /// <summary>
            /// Workplane command that aligns the workplane to the ZX plane of the current
            /// transform. Unlike the three world-plane commands further down, its constructor sets
            /// no rmc.
            /// </summary>
            class ShortCutAlignWorkplaneToCurrentTransformZX : ShortCutModelingWorkplane
            {
                /// <summary>
                /// Inside this constructor the name modelDesigner means the parameter, not a field,
                /// because the parameter hides any member of that name; the base constructor has
                /// already run with the same object.
                /// </summary>
                public ShortCutAlignWorkplaneToCurrentTransformZX(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Align Workplane to Current Transform ZX";
                    canbeUserDisable = true;
                }

                /// <summary>
                /// The alignment is done before base.Execute, so any work the base does once a
                /// command has run finds the workplane already moved.
                /// </summary>
                public override void Execute()
                {                    
                    modelDesigner.AlignWorkPlaneToCurrentTransformZX();
                    base.Execute();
                }

                /// <summary>
                /// Called when the hotkey binding changes. The caption and relatedMenus are updated
                /// before base.OnHotKeyChanged runs, so the base sees the new list and not the one
                /// from the previous binding.
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    // The caption is the label, four spaces, then the hotkey text. If
                    // GetHotKeyString(true) returned "Ctrl+Q", the menu would read "Align to
                    // Current Transform ZX    Ctrl+Q".
                    modelDesigner.mainForm.mnuAlignWorkPlaneToCurrentTransformZX.Text = "Align to Current Transform ZX" +
                        "    " + GetHotKeyString(true);
                    // A new list is made on each call, so after any number of binding changes it
                    // holds exactly one entry and never a growing pile of copies of the same menu
                    // item.
                    relatedMenus = new System.Collections.ArrayList();
                    // This menu item is reached through oz.mainForm cast to AnimationDesignForm,
                    // whereas the caption above goes through modelDesigner.mainForm. The cast
                    // throws InvalidCastException if that object is not an AnimationDesignForm.
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuAlignWorkPlaneToCurrentTransformZX);
                    base.OnHotKeyChanged();
                }


            }
            /// <summary>
            /// Aligns the workplane to the XY plane of the saved transform. Its menu item is
            /// mnuAlignWorkPlaneToTransformXY, whose name has no "Saved", although the caption
            /// written to it does.
            /// </summary>
            class ShortCutAlignWorkplaneToSavedTransformXY : ShortCutModelingWorkplane
            {
                public ShortCutAlignWorkplaneToSavedTransformXY(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    // toolName contains the word "Workplane", but the menu caption set in
                    // OnHotKeyChanged leaves it out, so the two strings differ for this command.
                    toolName = "Align Workplane to Saved Transform XY";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    // The saved-transform call is made before base.Execute, the same order used by
                    // every command in this file.
                    modelDesigner.AlignWorkPlaneToSavedTransformXY();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The caption example works the same way here: with hotkey text "Alt+1" the
                    // menu reads "Align to Saved Transform XY    Alt+1".
                    modelDesigner.mainForm.mnuAlignWorkPlaneToTransformXY.Text = "Align to Saved Transform XY" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuAlignWorkPlaneToTransformXY);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Same as the saved XY command, but for the YZ plane: it calls
            /// AlignWorkPlaneToSavedTransformYZ and labels mnuAlignWorkPlaneToTransformYZ.
            /// </summary>
            class ShortCutAlignWorkplaneToSavedTransformYZ : ShortCutModelingWorkplane
            {
                public ShortCutAlignWorkplaneToSavedTransformYZ(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Align Workplane to Saved Transform YZ";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.AlignWorkPlaneToSavedTransformYZ();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Only this single menu item gets the hotkey caption. The command gives
                    // nothing to the radial menu manager.
                    modelDesigner.mainForm.mnuAlignWorkPlaneToTransformYZ.Text = "Align to Saved Transform YZ" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuAlignWorkPlaneToTransformYZ);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Saved-transform ZX variant. It calls AlignWorkPlaneToSavedTransformZX and keeps
            /// mnuAlignWorkPlaneToTransformZX labelled with its binding.
            /// </summary>
            class ShortCutAlignWorkplaneToSavedTransformZX : ShortCutModelingWorkplane
            {
                public ShortCutAlignWorkplaneToSavedTransformZX(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Align Workplane to Saved Transform ZX";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    modelDesigner.AlignWorkPlaneToSavedTransformZX();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuAlignWorkPlaneToTransformZX.Text = "Align to Saved Transform ZX" +
                        "    " + GetHotKeyString(true);
                    // relatedMenus is rebuilt rather than cleared, so any earlier list object is
                    // simply dropped and replaced by the new one.
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuAlignWorkPlaneToTransformZX);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Aligns the workplane to world XY. Its constructor also builds an rmc check control
            /// tied to a sceneMiscInfo flag for that plane.
            /// </summary>
            class ShortCutAlignWorkplaneToWorldXY : ShortCutModelingWorkplane
            {
                public ShortCutAlignWorkplaneToWorldXY(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Align Workplane to World XY";
                    canbeUserDisable = true;
                    // modelDesigner.sceneMiscInfo must already be set when this command is
                    // constructed; if it is null, the member access throws NullReferenceException
                    // here, before the command is fully built.
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldXY);
                }

                public override void Execute()
                {
                    // AlignWorkPlaneToWorldXY runs before base.Execute, matching the other
                    // alignment commands.
                    modelDesigner.AlignWorkPlaneToWorldXY();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The caption "Align to World XY" is shorter than toolName, which adds the
                    // word "Workplane".
                    modelDesigner.mainForm.mnuAlignWorkPlaneToWorldXY.Text = "Align to World XY" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuAlignWorkPlaneToWorldXY);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// World YZ variant. It has the same structure as the XY command, with its rmc built on
            /// isWorkplaneAlingedToWorldYZ.
            /// </summary>
            class ShortCutAlignWorkplaneToWorldYZ : ShortCutModelingWorkplane
            {
                public ShortCutAlignWorkplaneToWorldYZ(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Align Workplane to World YZ";
                    canbeUserDisable = true;
                    // The flag name is used exactly as spelled on sceneMiscInfo. Renaming it there
                    // means changing this line and its XY and ZX counterparts too.
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldYZ);
                }

                public override void Execute()
                {
                    modelDesigner.AlignWorkPlaneToWorldYZ();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Keeps mnuAlignWorkPlaneToWorldYZ labelled with the current binding after a
                    // change.
                    modelDesigner.mainForm.mnuAlignWorkPlaneToWorldYZ.Text = "Align to World YZ" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuAlignWorkPlaneToWorldYZ);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// World ZX variant, with its rmc built on isWorkplaneAlingedToWorldZX.
            /// </summary>
            class ShortCutAlignWorkplaneToWorldZX : ShortCutModelingWorkplane
            {
                public ShortCutAlignWorkplaneToWorldZX(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Align Workplane to World ZX";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldZX);
                }

                public override void Execute()
                {
                    modelDesigner.AlignWorkPlaneToWorldZX();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The caption for mnuAlignWorkPlaneToWorldZX follows the same
                    // label-plus-four-spaces-plus-hotkey format as the others.
                    modelDesigner.mainForm.mnuAlignWorkPlaneToWorldZX.Text = "Align to World ZX" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuAlignWorkPlaneToWorldZX);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Switches whether the workplane is used as the input space. Execute acts through
            /// transformManager rather than a ModelDesigner method, and the rmc is tied to a
            /// checkbox on the transform list control.
            /// </summary>
            class ShortCutToggleWorkplaneAsInputSpace : ShortCutModelingWorkplane
            {
                public ShortCutToggleWorkplaneAsInputSpace(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Toggle Workplane As Input Space";
                    // description is the only text here that names the other features this setting
                    // changes, so it must be kept in step if those features move.
                    description = "It affects these: Geometry > Common Commands n Tools > Reset Selection Position/Orientation, View > Windows > Manipulation Input Window.";
                    canbeUserDisable = true;
                    // modelDesigner.mainForm and its transformListControl must both exist when
                    // this command is constructed, because the checkbox reference is read here,
                    // once.
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Toggle Workplane As Input Space", modelDesigner.mainForm.transformListControl.cbxUseWorkplaneAsInputSpace);
                }

                public override void Execute()
                {
                    // The switch goes through transformManager.ToggleUseWorkplaneAsInputSpace,
                    // while the rmc is bound to cbxUseWorkplaneAsInputSpace, so these two are the
                    // points to keep in agreement.
                    modelDesigner.transformManager.ToggleUseWorkplaneAsInputSpace();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The menu caption is "Workplane As Input Space" without the word "Toggle",
                    // even though toolName and the rmc label include it.
                    modelDesigner.mainForm.mnuWorkplaneAsInputSpace.Text = "Workplane As Input Space" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuWorkplaneAsInputSpace);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Opens the interactive workplane tool rather than running a one-shot change. Its
            /// constructor links the command to the tool object and flags it as a tool-opening
            /// operation.
            /// </summary>
            class ShortCutWorkplane : ShortCutModelingWorkplane
            {
                public ShortCutWorkplane(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Workplane";
                    canbeUserDisable = true;
                    // visualTool stores the object referenced by transformWorkplaneOp at
                    // construction time. If that field is later given another object, this command
                    // still points at the first one.
                    visualTool = modelDesigner.transformWorkplaneOp;
                    // Setting isToolOpenOp marks this as the only command in this file that opens
                    // a tool; the others run a one-shot action.
                    isToolOpenOp = true;
                }

                public override void Execute()
                {
                    // TurnOnWorkplaneTool runs before base.Execute, like the other commands, so
                    // the base acts after the tool has been switched on.
                    modelDesigner.TurnOnWorkplaneTool();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Besides this menu caption, this hotkey change also updates the radial menu
                    // and the bottom bar, more than any other command in this file.
                    modelDesigner.mainForm.mnuWorkplane.Text = "Workplane" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuWorkplane);
                    // Sends the hotkey text to the "Workplane" entry in the radial menu's misc
                    // group, so that entry shows the same binding as the main menu.
                    modelDesigner.radialMenuManager.SetHotKeyString(RadialMenuManager.miscGroupName, "Workplane",
                        GetHotKeyString(true));
                    // The bottom bar gets both the hotkey text and this command object.
                    // GetHotKeyString(true) is called anew for each of the three uses in this
                    // method.
                    modelDesigner.mainForm.modellingControlBottomBar.SetWorkplaneToolTips(GetHotKeyString(true),this);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Calls AssignWorkplaneOffsetMatrix. The two classes that follow call only the
            /// orientation-only or the position-only form of the same assignment.
            /// </summary>
            class ShortCutAssignWorkplaneFreeSpaceToManipulatorSpace : ShortCutModelingWorkplane
            {
                public ShortCutAssignWorkplaneFreeSpaceToManipulatorSpace(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Assign Workplane Free Space To Manipulator Space";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    // This command applies the full offset matrix. Use the Orientation or Position
                    // command below when only one part should change.
                    modelDesigner.AssignWorkplaneOffsetMatrix();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The caption uses "Free Space" without "Workplane", so it is shorter than
                    // toolName.
                    modelDesigner.mainForm.mnuAssignWorkplaneFreeSpaceToManipulatorSpace.Text = "Assign Free Space To Manipulator Space" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuAssignWorkplaneFreeSpaceToManipulatorSpace);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Orientation-only variant. It calls AssignWorkplaneOffsetMatrixOrientationOnly and
            /// labels its own menu item.
            /// </summary>
            class ShortCutAssignWorkplaneFreeSpaceToManipulatorSpaceOrientation : ShortCutModelingWorkplane
            {
                public ShortCutAssignWorkplaneFreeSpaceToManipulatorSpaceOrientation(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Assign Workplane Free Space To Manipulator Space (Orientation)";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    // Only the orientation is assigned; the full and position-only forms are
                    // separate classes, each with its own menu item and binding.
                    modelDesigner.AssignWorkplaneOffsetMatrixOrientationOnly();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The suffix "(Orientation)" appears in both the caption and toolName, so the
                    // three assignment commands stay apart in menus and in the tool list.
                    modelDesigner.mainForm.mnuAssignWorkplaneFreeSpaceToManipulatorSpaceOrientation.Text = "Assign Free Space To Manipulator Space (Orientation)" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuAssignWorkplaneFreeSpaceToManipulatorSpaceOrientation);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Position-only variant. It calls AssignWorkplaneOffsetMatrixPositionOnly.
            /// </summary>
            class ShortCutAssignWorkplaneFreeSpaceToManipulatorSpacePosition : ShortCutModelingWorkplane
            {
                public ShortCutAssignWorkplaneFreeSpaceToManipulatorSpacePosition(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Assign Workplane Free Space To Manipulator Space (Position)";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    // Only the position is assigned, so the orientation part of the full
                    // assignment is handled by the class above.
                    modelDesigner.AssignWorkplaneOffsetMatrixPositionOnly();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuAssignWorkplaneFreeSpaceToManipulatorSpacePosition.Text = "Assign Free Space To Manipulator Space (Position)" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuAssignWorkplaneFreeSpaceToManipulatorSpacePosition);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Resets the free space that the assignment commands above set, by calling
            /// ResetWorkplaneOffsetMatrix.
            /// </summary>
            class ShortCutResetWorkplaneFreeSpace : ShortCutModelingWorkplane
            {
                public ShortCutResetWorkplaneFreeSpace(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Reset Workplane Free Space";
                    description = "Reset workplane free space to world space. When workplane is not locked, it will be placed at its free space which by default is world space but can be set to any space by 'Assign Workplane Free Space To Manipulator Space' command tool.";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    // The reset runs before base.Execute, the same order used by the assignment
                    // commands.
                    modelDesigner.ResetWorkplaneOffsetMatrix();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Labels mnuResetWorkplaneFreeSpace. Like the assignment captions, it leaves
                    // out the word "Workplane".
                    modelDesigner.mainForm.mnuResetWorkplaneFreeSpace.Text = "Reset Free Space" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuResetWorkplaneFreeSpace);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Public base for the commands that open radial menus. It sets their group, colour and
            /// flags in one place and adds each new instance to shortCutRadialMenuTools.
            /// </summary>
            public class ShortCutModelingRadialMenu : ShortCutModelingOperation
            {
                public ShortCutModelingRadialMenu(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    groupName = "Radial Menu";
                    // All radial menu commands share this group name and colour, so they are set
                    // once here and not in each subclass.
                    groupColor = ShortCutOperation.CommonModelingPolygonColor;
                    // The add happens in the base constructor, so each subclass instance joins the
                    // list as soon as it is built. modelDesigner.shortCutToolManager and its list
                    // must be non-null by then, and building the same command twice adds it twice.
                    modelDesigner.shortCutToolManager.shortCutRadialMenuTools.Add(this);                  
                    // Both flags are set for the whole group, so subclasses get them without
                    // setting them again.
                    canExecuteUnconditionally = true;
                    excludedToStreamLineToolCommandMapping = true;
                }

                /// <summary>
                /// Returning true means this check never holds a radial menu command back, whatever
                /// mode the designer is in.
                /// </summary>
                public override bool ModeMatched()
                {
                    return true;
                }
            }
            /// <summary>
            /// Opens the main radial menu. The class name is used as it stands.
            /// </summary>
            class ShowMainRadilaMenu : ShortCutModelingRadialMenu
            {
                public ShowMainRadilaMenu(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Show Main Radila Menu";
                    // The radial menu commands in this file all use this same description text.
                    description = "Release key or mouse click to execute. Right click to cancel if not activated by RMB.";
                    canbeUserDisable = true;
                    // maxHotKeys is set to 4 here and in each of the radial menu commands below.
                    maxHotKeys = 4;

                }

                public override void Execute()
                {
                    // The command passes itself to the radial menu manager. This class has no
                    // OnHotKeyChanged override, so a change of binding updates no menu caption
                    // here.
                    modelDesigner.radialMenuManager.ShortcutActivateMainRadialMenu(this);                    
                    base.Execute();                    
                }             
            }

            /// <summary>
            /// Opens the common-tools radial menu through ShortcutActivateCommonToolsRadialMenu,
            /// passing itself.
            /// </summary>
            class ShowCommonToolsRadialMenu : ShortCutModelingRadialMenu
            {
                public ShowCommonToolsRadialMenu(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Show CommonTools Radial Menu";
                    description = "Release key or mouse click to execute. Right click to cancel if not activated by RMB.";
                    canbeUserDisable = true;
                    maxHotKeys = 4;

                }

                public override void Execute()
                {
                    // The call comes before base.Execute, as in every Execute override in this
                    // file.
                    modelDesigner.radialMenuManager.ShortcutActivateCommonToolsRadialMenu(this);
                    base.Execute();
                }
            }

            /// <summary>
            /// Opens the rendering radial menu. Its toolName says "Rendering", while the manager
            /// method it calls is ShortcutActivateObjectRenderingRadialMenu.
            /// </summary>
            class ShowRenderingRadialMenu : ShortCutModelingRadialMenu
            {
                public ShowRenderingRadialMenu(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Show Rendering Radial Menu";
                    description = "Release key or mouse click to execute. Right click to cancel if not activated by RMB.";
                    canbeUserDisable = true;
                    maxHotKeys = 4;

                }

                public override void Execute()
                {
                    // This command object is passed to the manager, in the same way as in the
                    // other radial menu commands.
                    modelDesigner.radialMenuManager.ShortcutActivateObjectRenderingRadialMenu(this);
                    base.Execute();
                }
            }

            /// <summary>
            /// Opens the views radial menu through ShortcutActivateViewsRadialMenu.
            /// </summary>
            class ShowViewsRadialMenu : ShortCutModelingRadialMenu
            {
                public ShowViewsRadialMenu(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Show Views Radial Menu";
                    description = "Release key or mouse click to execute. Right click to cancel if not activated by RMB.";
                    canbeUserDisable = true;
                    maxHotKeys = 4;

                }

                public override void Execute()
                {
                    // The manager call comes before base.Execute, as in the other radial menu
                    // commands.
                    modelDesigner.radialMenuManager.ShortcutActivateViewsRadialMenu(this);
                    base.Execute();
                }
            }

            /// <summary>
            /// Opens the selection-methods radial menu. It is a separate command from
            /// ShowSelectionsRadialMenu further down, with its own manager method.
            /// </summary>
            class ShowSelectionMethodsRadialMenu : ShortCutModelingRadialMenu
            {
                public ShowSelectionMethodsRadialMenu(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Show Selection Methods Radial Menu";
                    description = "Release key or mouse click to execute. Right click to cancel if not activated by RMB.";
                    canbeUserDisable = true;
                    maxHotKeys = 4;

                }

                public override void Execute()
                {
                    // Calls ShortcutActivateSelectionMethodsRadialMenu, not the selections
                    // variant, so the two commands open different menus.
                    modelDesigner.radialMenuManager.ShortcutActivateSelectionMethodsRadialMenu(this);
                    base.Execute();
                }
            }

            /// <summary>
            /// Opens the tools radial menu, which is separate from the common-tools menu above.
            /// </summary>
            class ShowToolsRadialMenu : ShortCutModelingRadialMenu
            {
                public ShowToolsRadialMenu(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Show Tools Radial Menu";
                    description = "Release key or mouse click to execute. Right click to cancel if not activated by RMB.";
                    canbeUserDisable = true;
                    maxHotKeys = 4;

                }

                public override void Execute()
                {
                    // Calls ShortcutActivateToolsRadialMenu, passing this command object.
                    modelDesigner.radialMenuManager.ShortcutActivateToolsRadialMenu(this);
                    base.Execute();
                }
            }

            /// <summary>
            /// Opens the commands radial menu through ShortcutActivateCommandsRadialMenu.
            /// </summary>
            class ShowCommandsRadialMenu : ShortCutModelingRadialMenu
            {
                public ShowCommandsRadialMenu(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Show Commands Radial Menu";
                    description = "Release key or mouse click to execute. Right click to cancel if not activated by RMB.";
                    canbeUserDisable = true;
                    maxHotKeys = 4;

                }

                public override void Execute()
                {
                    // The manager call comes first, then the base, as in the other radial menu
                    // commands.
                    modelDesigner.radialMenuManager.ShortcutActivateCommandsRadialMenu(this);
                    base.Execute();
                }
            }
            /// <summary>
            /// Opens the selections radial menu, which is separate from the selection-methods menu
            /// above.
            /// </summary>
            class ShowSelectionsRadialMenu : ShortCutModelingRadialMenu
            {
                public ShowSelectionsRadialMenu(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Show Selections Radial Menu";
                    description = "Release key or mouse click to execute. Right click to cancel if not activated by RMB.";
                    canbeUserDisable = true;
                    maxHotKeys = 4;

                }

                public override void Execute()
                {
                    // Calls ShortcutActivateSelectionsRadialMenu with this command, then
                    // base.Execute.
                    modelDesigner.radialMenuManager.ShortcutActivateSelectionsRadialMenu(this);
                    base.Execute();
                }
            }
            #endregion         

            #region Windows
            /// <summary>
            /// Public base for the window-visibility commands. It reads the group name from the
            /// manager, uses the common group colour and adds each instance to shortCutWindows.
            /// </summary>
            public class ShortCutWindows : ShortCutModelingOperation
            {
                public ShortCutWindows(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    // The group name is read once, at construction. A later change to
                    // windowsToolGroupName does not rename commands that already exist.
                    groupName = modelDesigner.shortCutToolManager.windowsToolGroupName;
                    groupColor = ShortCutOperation.CommonGroupColor;
                    // The add happens in the base constructor, so
                    // modelDesigner.shortCutToolManager and shortCutWindows must be non-null
                    // before any window command is built, and building a command twice adds it
                    // twice.
                    modelDesigner.shortCutToolManager.shortCutWindows.Add(this);
                }

                public override bool ModeMatched()
                {
                    //as we will just open things as needed without canceling some things back, don't disable windows tools even no 3d operations are open.
                    return true;
                }
            }
            /// <summary>
            /// Opens the popup that lists windows. It has no rmc, since it only shows a list and
            /// does not switch anything on or off.
            /// </summary>
            class ShortCutWindowList : ShortCutWindows
            {
                public ShortCutWindowList(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Window List";
                    description = "Show the list of non-user windows in a control. Can be used to inspect/hide/unhide windows.";
                    canbeUserDisable = true;
                }

                public override void Execute()
                {
                    // ShowWindowListPopup is called on modelDesigner.mainForm before base.Execute.
                    modelDesigner.mainForm.ShowWindowListPopup();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Caption and toolName are both "Window List", so here the menu text matches
                    // the tool name.
                    modelDesigner.mainForm.mnuWindowList.Text = "Window List" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuWindowList);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Shows or hides the visual tool window. Its rmc is tied to the menu item and holds a
            /// delegate to the same toggle method that Execute calls.
            /// </summary>
            class ShortCutToggleVisualToolWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleVisualToolWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Visual Tool Window";
                    // toolNameInternal differs from toolName by an "s", and it matches the menu
                    // caption set in OnHotKeyChanged, not the rmc label.
                    toolNameInternal = "Visual Tools Window";
                    canbeUserDisable = true;
                    // The rmc gets the label, the menu item, true and a delegate to
                    // ToggleVisualToolWindowVisible. Both this control and Execute lead to the
                    // same method.
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Visual Tool Window",
                        modelDesigner.mainForm.mnuVisualToolWindow, true,
                        new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(
                            modelDesigner.mainForm.ToggleVisualToolWindowVisible));

                }

                public override void Execute()
                {
                    modelDesigner.mainForm.ToggleVisualToolWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The caption uses "Visual Tools Window", while the radial entry updated below
                    // is named "Visual Tool Window", the same text as the rmc label.
                    modelDesigner.mainForm.mnuVisualToolWindow.Text = "Visual Tools Window" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuVisualToolWindow);
                    // Sends the hotkey text to the "Visual Tool Window" entry of the radial menu's
                    // view group. The name passed matches the rmc label in the constructor.
                    modelDesigner.radialMenuManager.SetHotKeyString(RadialMenuManager.viewGroupName, "Visual Tool Window",
                        GetHotKeyString(true));
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Shows or hides the spline tools window. Unlike the visual, light, soft selection,
            /// manipulation, transform list and scene explorer commands, it does not call
            /// SetHotKeyString.
            /// </summary>
            class ShortCutToggleSplineToolWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleSplineToolWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Spline Tools Window";
                    canbeUserDisable = true;
                    // The rmc label "Spline Tool Window" differs from toolName and the caption,
                    // which both use "Tools".
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Spline Tool Window",
                        modelDesigner.mainForm.mnuSplineToolsWindow, true,
                        new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(
                            modelDesigner.mainForm.ToggleSplineToolsWindowVisible));
                }

                public override void Execute()
                {
                    // Uses the same toggle method that the rmc delegate above targets.
                    modelDesigner.mainForm.ToggleSplineToolsWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Only the menu item is updated on a binding change; no radial view-group
                    // entry receives the hotkey text.
                    modelDesigner.mainForm.mnuSplineToolsWindow.Text = "Spline Tools Window" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuSplineToolsWindow);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Shows or hides the tweak settings window. Like the spline command, its
            /// OnHotKeyChanged updates only the menu item.
            /// </summary>
            class ShortCutToggleTweakSettingsWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleTweakSettingsWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Tweak Settings Window";
                    canbeUserDisable = true;
                    // The rmc label, toolName and menu caption all read "Tweak Settings Window".
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Tweak Settings Window",
                        modelDesigner.mainForm.mnuTweakSettingsWindow, true,
                        new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(
                            modelDesigner.mainForm.ToggleTweakSettingsWindowVisible));
                }

                public override void Execute()
                {
                    // Execute and the rmc delegate both lead to ToggleTweakSettingsWindowVisible.
                    modelDesigner.mainForm.ToggleTweakSettingsWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // No SetHotKeyString call follows, so any radial entry for this window is not
                    // given the new binding here.
                    modelDesigner.mainForm.mnuTweakSettingsWindow.Text = "Tweak Settings Window" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuTweakSettingsWindow);
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Shows or hides the light setting window, and also keeps its radial view-group entry
            /// labelled with the binding.
            /// </summary>
            class ShortCutToggleLightSettingWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleLightSettingWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Light Setting Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Light Setting Window",
                        modelDesigner.mainForm.mnuLightSettingWindow, true,
                        new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(
                            modelDesigner.mainForm.ToggleLightSettingWindowVisible));
                }

                public override void Execute()
                {
                    // ToggleLightSettingWindowVisible is also the target of the rmc delegate set
                    // in the constructor.
                    modelDesigner.mainForm.ToggleLightSettingWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuLightSettingWindow.Text = "Light Setting Window" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuLightSettingWindow);
                    // The entry name "Light Setting Window" matches the rmc label, and the hotkey
                    // text is fetched again for this call.
                    modelDesigner.radialMenuManager.SetHotKeyString(RadialMenuManager.viewGroupName, "Light Setting Window",
                        GetHotKeyString(true));
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Shows or hides the soft selection window. It follows the same pattern as the light
            /// setting command, including the radial update.
            /// </summary>
            class ShortCutToggleSoftSelectionWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleSoftSelectionWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Soft Selection Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Soft Selection Window",
                        modelDesigner.mainForm.mnuSoftSelectionWindow, true,
                        new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(
                            modelDesigner.mainForm.ToggleSoftSelectionWindowVisible));
                }

                public override void Execute()
                {
                    // Both this method and the rmc delegate run ToggleSoftSelectionWindowVisible.
                    modelDesigner.mainForm.ToggleSoftSelectionWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuSoftSelectionWindow.Text = "Soft Selection Window" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuSoftSelectionWindow);
                    // The radial view-group entry is named "Soft Selection Window", the same text
                    // as the rmc label.
                    modelDesigner.radialMenuManager.SetHotKeyString(RadialMenuManager.viewGroupName, "Soft Selection Window",
                        GetHotKeyString(true));
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Shows or hides the manipulation window, with its menu caption and radial view-group
            /// entry kept in step.
            /// </summary>
            class ShortCutToggleManipulationWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleManipulationWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Manipulation Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Manipulation Window",
                        modelDesigner.mainForm.mnuManipulationWindow, true,
                        new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(
                            modelDesigner.mainForm.ToggleManipulationWindowVisible));
                }

                public override void Execute()
                {
                    // ToggleManipulationWindowVisible is reached both from here and through the
                    // rmc delegate.
                    modelDesigner.mainForm.ToggleManipulationWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuManipulationWindow.Text = "Manipulation Window" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuManipulationWindow);
                    // The hotkey text goes to the "Manipulation Window" view-group entry, whose
                    // name matches the rmc label.
                    modelDesigner.radialMenuManager.SetHotKeyString(RadialMenuManager.viewGroupName, "Manipulation Window",
                        GetHotKeyString(true));
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Shows or hides the transform list window. This is the window whose control holds the
            /// checkbox used by ShortCutToggleWorkplaneAsInputSpace above.
            /// </summary>
            class ShortCutToggleTransformListWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleTransformListWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Transform List Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Transform List Window",
                        modelDesigner.mainForm.mnuTransformListWindow, true,
                        new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(
                            modelDesigner.mainForm.ToggleTransformListWindowVisible));
                }

                public override void Execute()
                {
                    // Execute and the rmc delegate both call ToggleTransformListWindowVisible.
                    modelDesigner.mainForm.ToggleTransformListWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuTransformListWindow.Text = "Transform List Window" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuTransformListWindow);
                    // Sends the binding to the "Transform List Window" view-group entry, named
                    // like the rmc label.
                    modelDesigner.radialMenuManager.SetHotKeyString(RadialMenuManager.viewGroupName, "Transform List Window",
                        GetHotKeyString(true));
                    base.OnHotKeyChanged();
                }
            }
            /// <summary>
            /// Shows or hides the scene explorer window, keeping the menu caption and the radial
            /// view-group entry up to date.
            /// </summary>
            class ShortCutToggleSceneExplorerWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleSceneExplorerWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Scene Explorer Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Scene Explorer Window",
                        modelDesigner.mainForm.mnuSceneExplorerWindow, true,
                        new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(
                            modelDesigner.mainForm.ToggleSceneExplorerWindowVisible));
                }

                public override void Execute()
                {
                    // ToggleSceneExplorerWindowVisible is shared with the rmc delegate built in
                    // the constructor.
                    modelDesigner.mainForm.ToggleSceneExplorerWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuSceneExplorerWindow.Text = "Scene Explorer Window" +
                        "    " + GetHotKeyString(true);
                    relatedMenus = new System.Collections.ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuSceneExplorerWindow);
                    // The radial view-group entry "Scene Explorer Window" gets the same hotkey
                    // text as the menu item, and base.OnHotKeyChanged follows last.
                    modelDesigner.radialMenuManager.SetHotKeyString(RadialMenuManager.viewGroupName, "Scene Explorer Window",
                        GetHotKeyString(true));
                    base.OnHotKeyChanged();
                }
            }
            #endregion
        }
    }
}
