/*
 * Defines keyboard shortcuts that show or hide the designer's dockable windows. Each nested class
 * derives from ShortCutWindows and ties one window to a toolName, a menu item on the main form,
 * and a radial-menu check control. The check control and Execute call the same form Toggle…Visible
 * method. When a hot key is reassigned, OnHotKeyChanged sets the menu item's text to the label,
 * four spaces and the hot key string, and replaces relatedMenus with a list holding that one item.
 * Some classes also push the hot key text into the radial menu's view group. Every override calls
 * base last.
 */
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;

    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>
            /// Toggles the object list window. The same string, "Object List Window", is used as
            /// the radial label, the menu text prefix and the SetHotKeyString key, so the radial
            /// entry and the menu show the same name.
            /// </summary>
            private class ShortCutToggleObjectListWindowVisibility : ShortCutWindows
            {
                /// <summary>
                /// Only field assignments happen here. The window is not touched until Execute runs
                /// or the check control invokes its delegate.
                /// </summary>
                public ShortCutToggleObjectListWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Object List Window";
                    // Marks this shortcut as one the user may disable. Every class in this group
                    // sets the same flag.
                    canbeUserDisable = true;
                    // The last argument is a method group, so the check control holds a delegate
                    // to the same toggle that Execute calls. Selecting the radial entry and
                    // pressing the hot key therefore reach one code path on the form.
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Object List Window", modelDesigner.mainForm.mnuObjectListWindow, true, modelDesigner.mainForm.ToggleObjectListWindowVisible);
                }

                /// <summary>
                /// Flips visibility first and then runs the base Execute, so base logic sees the
                /// window in its new state.
                /// </summary>
                public override void Execute()
                {
                    modelDesigner.mainForm.ToggleObjectListWindowVisible();
                    base.Execute();
                }

                /// <summary>
                /// Rebuilds the visible hot key hints for this window whenever the key binding
                /// changes.
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    // The four spaces separate the label from the key text. If
                    // GetHotKeyString(true) returned "Ctrl+1", the menu would read "Object List
                    // Window    Ctrl+1".
                    modelDesigner.mainForm.mnuObjectListWindow.Text = "Object List Window    " + GetHotKeyString(true);
                    // A fresh ArrayList is built on each call instead of adding to the old one, so
                    // repeated hot key changes leave exactly one entry and no duplicates.
                    relatedMenus = new ArrayList();
                    // The menu item is reached through oz.mainForm cast to AnimationDesignForm.
                    // The cast throws InvalidCastException if that form is of any other type.
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuObjectListWindow);

                    // Sends the hot key text to the radial menu's view group under "Object List
                    // Window", the same label given to the check control in the constructor.
                    modelDesigner.radialMenuManager.SetHotKeyString(ModelDesigner.RadialMenuManager.viewGroupName, "Object List Window", GetHotKeyString(true));

                    // Runs only after the menu text and relatedMenus are both updated, so the base
                    // call works with the new values.
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the scene hierarchy window. Unlike the object list shortcut, its hot key
            /// handler updates only the menu item and relatedMenus, and makes no SetHotKeyString
            /// call.
            /// </summary>
            private class ShortCutToggleSceneHierarchyWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleSceneHierarchyWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Scene Hierarchy Window";
                    canbeUserDisable = true;
                    // The label, menu item and toggle delegate all refer to the scene hierarchy
                    // window, so the radial entry and the shortcut stay in step.
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Scene Hierarchy Window", modelDesigner.mainForm.mnuSceneHierarchyWindow, true, modelDesigner.mainForm.ToggleSceneHierarchyWindowVisible);
                }

                /// <summary>
                /// Toggles through the form, then defers to the base Execute.
                /// </summary>
                public override void Execute()
                {
                    modelDesigner.mainForm.ToggleSceneHierarchyWindowVisible();
                    base.Execute();
                }

                /// <summary>
                /// Refreshes the menu caption and relatedMenus only. The radial view group gets no
                /// hot key text from this class.
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuSceneHierarchyWindow.Text = "Scene Hierarchy Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuSceneHierarchyWindow);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the steppings window. Its check control is built with an empty label, and
            /// its hot key handler never calls SetHotKeyString.
            /// </summary>
            private class ShortCutToggleSteppingsWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleSteppingsWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Steppings Window";
                    canbeUserDisable = true;
                    // Same binding as the other classes except for the empty label argument. The
                    // menu item and the toggle delegate still point at the steppings window.
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", modelDesigner.mainForm.mnuSteppingsWindow, true, modelDesigner.mainForm.ToggleSteppingsWindowVisible);
                }

                public override void Execute()
                {
                    // Both this call and the check control's delegate use
                    // ToggleSteppingsWindowVisible.
                    modelDesigner.mainForm.ToggleSteppingsWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Example: with a hot key string of "F3", the menu reads "Steppings Window
                    // F3".
                    modelDesigner.mainForm.mnuSteppingsWindow.Text = "Steppings Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuSteppingsWindow);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the MatCap window. Like the steppings shortcut, its check control gets an
            /// empty label and it makes no SetHotKeyString call.
            /// </summary>
            private class ShortCutToggleMatCapWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleMatCapWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "MatCap Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", modelDesigner.mainForm.mnuMatCapWindow, true, modelDesigner.mainForm.ToggleMatCapWindowVisible);
                }

                public override void Execute()
                {
                    // Toggle first, base second, as in every class here.
                    modelDesigner.mainForm.ToggleMatCapWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The menu caption is rebuilt from the fixed "MatCap Window" prefix on each
                    // hot key change.
                    modelDesigner.mainForm.mnuMatCapWindow.Text = "MatCap Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMatCapWindow);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the retopo reference list window. The toolName, radial label and menu prefix
            /// all use "Retopo Reference List Window", even though the menu item and toggle method
            /// use the shorter Retopo names.
            /// </summary>
            private class ShortCutToggleRetopoWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleRetopoWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Retopo Reference List Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Retopo Reference List Window", modelDesigner.mainForm.mnuRetopoWindow, true, modelDesigner.mainForm.ToggleRetopoWindowVisible);
                }

                public override void Execute()
                {
                    // Uses the same ToggleRetopoWindowVisible that the constructor hands to the
                    // check control.
                    modelDesigner.mainForm.ToggleRetopoWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // This handler has no SetHotKeyString call, so only the menu text and
                    // relatedMenus reflect the new key.
                    modelDesigner.mainForm.mnuRetopoWindow.Text = "Retopo Reference List Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuRetopoWindow);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the scene info window. Its hot key handler also updates the radial view
            /// group under the same "Scene Info Window" label.
            /// </summary>
            private class ShortCutToggleSceneInfoWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleSceneInfoWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Scene Info Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Scene Info Window", modelDesigner.mainForm.mnuSceneInfoWindow, true, modelDesigner.mainForm.ToggleSceneInfoWindowVisible);
                }

                public override void Execute()
                {
                    // Flips the scene info window's visibility, then lets the base class finish.
                    modelDesigner.mainForm.ToggleSceneInfoWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuSceneInfoWindow.Text = "Scene Info Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuSceneInfoWindow);

                    // The label passed here matches the check control's label from the
                    // constructor.
                    modelDesigner.radialMenuManager.SetHotKeyString(ModelDesigner.RadialMenuManager.viewGroupName, "Scene Info Window", GetHotKeyString(true));

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the math selection window. It follows the object list pattern: the label is
            /// shared by the radial control, the menu and the SetHotKeyString key.
            /// </summary>
            private class ShortCutToggleMathSelectionWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleMathSelectionWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Math Selection Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Math Selection Window", modelDesigner.mainForm.mnuMathSelectionWindow, true, modelDesigner.mainForm.ToggleMathSelectionWindowVisible);
                }

                public override void Execute()
                {
                    // Goes through ToggleMathSelectionWindowVisible, the same delegate the check
                    // control holds.
                    modelDesigner.mainForm.ToggleMathSelectionWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuMathSelectionWindow.Text = "Math Selection Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMathSelectionWindow);

                    // Keeps the radial view group's hint for "Math Selection Window" in step with
                    // the menu text set two lines up.
                    modelDesigner.radialMenuManager.SetHotKeyString(ModelDesigner.RadialMenuManager.viewGroupName, "Math Selection Window", GetHotKeyString(true));

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the subd edge crease group window. Both the check control and Execute use
            /// ToggleSubdEdgeCreaseGroupsWindowVisible, while the menu item is
            /// mnuSubdEdgeCreaseGroupWindow.
            /// </summary>
            private class ShortCutToggleSubdEdgeCreaseGroupWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleSubdEdgeCreaseGroupWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Subd Edge Crease Group Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Subd Edge Crease Group Window", modelDesigner.mainForm.mnuSubdEdgeCreaseGroupWindow, true, modelDesigner.mainForm.ToggleSubdEdgeCreaseGroupsWindowVisible);
                }

                public override void Execute()
                {
                    // Toggle call shared with the check control's delegate.
                    modelDesigner.mainForm.ToggleSubdEdgeCreaseGroupsWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Updates the menu text and relatedMenus only. This class makes no
                    // SetHotKeyString call.
                    modelDesigner.mainForm.mnuSubdEdgeCreaseGroupWindow.Text = "Subd Edge Crease Group Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuSubdEdgeCreaseGroupWindow);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the window bound to mnuMaterialLibraryWindow under the name "Materials
            /// Window". It is separate from the next class, which uses "Material Library Window",
            /// mnuMaterialLibrary2Window and its own toggle, so the two share no menu item or
            /// delegate.
            /// </summary>
            private class ShortCutToggleMaterialLibraryWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleMaterialLibraryWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Materials Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Materials Window", modelDesigner.mainForm.mnuMaterialLibraryWindow, true, modelDesigner.mainForm.ToggleMaterialLibraryWindowVisible);
                }

                public override void Execute()
                {
                    // Calls ToggleMaterialLibraryWindowVisible, not the Library2 variant used by
                    // the following class.
                    modelDesigner.mainForm.ToggleMaterialLibraryWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuMaterialLibraryWindow.Text = "Materials Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMaterialLibraryWindow);

                    // Pushes the hot key hint under "Materials Window", the label this class gave
                    // its check control.
                    modelDesigner.radialMenuManager.SetHotKeyString(ModelDesigner.RadialMenuManager.viewGroupName, "Materials Window", GetHotKeyString(true));

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the material library window. Its toolName "Material Library Window" is
            /// also its radial label.
            /// </summary>
            private class ShortCutToggleMaterialLibrary2WindowVisibility : ShortCutWindows
            {
                public ShortCutToggleMaterialLibrary2WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Material Library Window";
                    canbeUserDisable = true;
                    // This check control uses the label "Material Library Window" and is bound to
                    // mnuMaterialLibrary2Window and its own toggle method.
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Material Library Window", modelDesigner.mainForm.mnuMaterialLibrary2Window, true, modelDesigner.mainForm.ToggleMaterialLibrary2WindowVisible);
                }

                /// <summary>
                /// Toggles through the Library2 method, then calls the base Execute.
                /// </summary>
                public override void Execute()
                {
                    modelDesigner.mainForm.ToggleMaterialLibrary2WindowVisible();
                    base.Execute();
                }

                /// <summary>
                /// Refreshes only the Library2 menu item's caption and relatedMenus. There is no
                /// SetHotKeyString call for "Material Library Window".
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuMaterialLibrary2Window.Text = "Material Library Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuMaterialLibrary2Window);

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the simple material window. It sets both a toolName and a toolNameInternal
            /// that differ, and the menu text is built from the internal form.
            /// </summary>
            private class ShortCutToggleSimpleMaterialWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleSimpleMaterialWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Simple Material Window";
                    // The menu caption in OnHotKeyChanged uses this string, not "Simple Material
                    // Window".
                    toolNameInternal = "Material(Simple) Window";
                    canbeUserDisable = true;
                    // Check control with an empty label, like the steppings and MatCap shortcuts.
                    // This class also makes no SetHotKeyString call.
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", modelDesigner.mainForm.mnuSimpleMaterialWindow, true, modelDesigner.mainForm.ToggleSimpleMaterialWindowVisible);
                }

                public override void Execute()
                {
                    // Toggles through the form's ToggleSimpleMaterialWindowVisible.
                    modelDesigner.mainForm.ToggleSimpleMaterialWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Example: with "Ctrl+M" as the hot key string, the menu reads
                    // "Material(Simple) Window    Ctrl+M".
                    modelDesigner.mainForm.mnuSimpleMaterialWindow.Text = "Material(Simple) Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuSimpleMaterialWindow);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the window on mnuToolSearchWindow. The toolName and menu text say "Tool
            /// Search Window", but the radial control and its hot key hint use "Visual Tool
            /// Window".
            /// </summary>
            private class ShortCutToggleToolSearchWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleToolSearchWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Tool Search Window";
                    canbeUserDisable = true;
                    // The radial label deliberately differs from toolName. The SetHotKeyString
                    // call below repeats this exact string, so the two literals must be edited
                    // together.
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Visual Tool Window", modelDesigner.mainForm.mnuToolSearchWindow, true, modelDesigner.mainForm.ToggleToolSearchWindowVisible);
                }

                public override void Execute()
                {
                    // Same toggle method as the check control's delegate.
                    modelDesigner.mainForm.ToggleToolSearchWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuToolSearchWindow.Text = "Tool Search Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuToolSearchWindow);
                    // The key is "Visual Tool Window", matching the radial label and not the menu
                    // caption written above.
                    modelDesigner.radialMenuManager.SetHotKeyString(ModelDesigner.RadialMenuManager.viewGroupName, "Visual Tool Window", GetHotKeyString(true));
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the manipulation input window. It updates both the menu and the radial view
            /// group under "Manipulation Input Window".
            /// </summary>
            private class ShortCutToggleManipulationInputWindowVisibility : ShortCutWindows
            {
                public ShortCutToggleManipulationInputWindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "Manipulation Input Window";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "Manipulation Input Window", modelDesigner.mainForm.mnuManipulationInputWindow, true, modelDesigner.mainForm.ToggleManipulationInputWindowVisible);
                }

                public override void Execute()
                {
                    // Flips the window's visibility, then calls the base Execute.
                    modelDesigner.mainForm.ToggleManipulationInputWindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    modelDesigner.mainForm.mnuManipulationInputWindow.Text = "Manipulation Input Window    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuManipulationInputWindow);

                    // Hot key hint for the radial entry, keyed by the label given to the check
                    // control.
                    modelDesigner.radialMenuManager.SetHotKeyString(ModelDesigner.RadialMenuManager.viewGroupName, "Manipulation Input Window", GetHotKeyString(true));

                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Toggles the first user tools window. The fixed toolName is "User Tools 1", but the
            /// menu caption and toolNameInternalSet follow the dock panel's current Text.
            /// </summary>
            private class ShortCutToggleUserTools1WindowVisibility : ShortCutWindows
            {
                public ShortCutToggleUserTools1WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "User Tools 1";
                    canbeUserDisable = true;
                    // The radial label stays fixed at "User Tools 1", whatever caption the dock
                    // panel later shows.
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "User Tools 1", modelDesigner.mainForm.mnuUserTools1, true, modelDesigner.mainForm.ToggleUserTools1WindowVisible);
                }

                public override void Execute()
                {
                    // Toggles the first user tools window through the form, then runs the base
                    // Execute.
                    modelDesigner.mainForm.ToggleUserTools1WindowVisible();
                    base.Execute();
                }

                /// <summary>
                /// The dock panel caption is read only when this handler runs, so the menu picks up
                /// a renamed panel only on the next hot key change.
                /// </summary>
                protected override void OnHotKeyChanged()
                {
                    // Set before the base call, so the base sees the panel's current caption
                    // rather than a stale one.
                    toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools1.Text;
                    // Example: if dockPanelUserTools1.Text is "Cleanup" and the hot key string is
                    // "F5", the menu reads "Cleanup    F5".
                    modelDesigner.mainForm.mnuUserTools1.Text = modelDesigner.mainForm.dockPanelUserTools1.Text + "    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuUserTools1);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Second user tools toggle. Same pattern as the first, with the dockPanelUserTools2
            /// caption driving the menu text.
            /// </summary>
            private class ShortCutToggleUserTools2WindowVisibility : ShortCutWindows
            {
                public ShortCutToggleUserTools2WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "User Tools 2";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "User Tools 2", modelDesigner.mainForm.mnuUserTools2, true, modelDesigner.mainForm.ToggleUserTools2WindowVisible);
                }

                public override void Execute()
                {
                    // Uses the UserTools2 toggle, the same one held by the check control.
                    modelDesigner.mainForm.ToggleUserTools2WindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The internal name tracks this panel's caption each time the hot key changes.
                    toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools2.Text;
                    modelDesigner.mainForm.mnuUserTools2.Text = modelDesigner.mainForm.dockPanelUserTools2.Text + "    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuUserTools2);
                    base.OnHotKeyChanged();
                }
            }


            /// <summary>
            /// Third user tools toggle, bound to mnuUserTools3 and dockPanelUserTools3.
            /// </summary>
            private class ShortCutToggleUserTools3WindowVisibility : ShortCutWindows
            {
                public ShortCutToggleUserTools3WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "User Tools 3";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "User Tools 3", modelDesigner.mainForm.mnuUserTools3, true, modelDesigner.mainForm.ToggleUserTools3WindowVisible);
                }

                public override void Execute()
                {
                    // Toggles the third user tools window, then defers to the base class.
                    modelDesigner.mainForm.ToggleUserTools3WindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The caption is copied into toolNameInternalSet before the menu text is built
                    // from it.
                    toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools3.Text;
                    modelDesigner.mainForm.mnuUserTools3.Text = modelDesigner.mainForm.dockPanelUserTools3.Text + "    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuUserTools3);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Fourth user tools toggle. The index in toolName, the menu item, the dock panel and
            /// the toggle method must all agree.
            /// </summary>
            private class ShortCutToggleUserTools4WindowVisibility : ShortCutWindows
            {
                public ShortCutToggleUserTools4WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "User Tools 4";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "User Tools 4", modelDesigner.mainForm.mnuUserTools4, true, modelDesigner.mainForm.ToggleUserTools4WindowVisible);
                }

                public override void Execute()
                {
                    // Calls the UserTools4 toggle.
                    modelDesigner.mainForm.ToggleUserTools4WindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Reads dockPanelUserTools4.Text, so the menu shows whatever caption that
                    // panel has at this moment.
                    toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools4.Text;
                    modelDesigner.mainForm.mnuUserTools4.Text = modelDesigner.mainForm.dockPanelUserTools4.Text + "    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuUserTools4);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Fifth user tools toggle, following the same caption-driven menu pattern.
            /// </summary>
            private class ShortCutToggleUserTools5WindowVisibility : ShortCutWindows
            {
                public ShortCutToggleUserTools5WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "User Tools 5";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "User Tools 5", modelDesigner.mainForm.mnuUserTools5, true, modelDesigner.mainForm.ToggleUserTools5WindowVisible);
                }

                public override void Execute()
                {
                    // Toggles the fifth user tools window.
                    modelDesigner.mainForm.ToggleUserTools5WindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Copies the panel caption into the internal name first, then reuses the same
                    // caption in the menu text.
                    toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools5.Text;
                    modelDesigner.mainForm.mnuUserTools5.Text = modelDesigner.mainForm.dockPanelUserTools5.Text + "    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuUserTools5);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Sixth user tools toggle, bound to mnuUserTools6 and dockPanelUserTools6.
            /// </summary>
            private class ShortCutToggleUserTools6WindowVisibility : ShortCutWindows
            {
                public ShortCutToggleUserTools6WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "User Tools 6";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "User Tools 6", modelDesigner.mainForm.mnuUserTools6, true, modelDesigner.mainForm.ToggleUserTools6WindowVisible);
                }

                public override void Execute()
                {
                    // Toggle first, base second.
                    modelDesigner.mainForm.ToggleUserTools6WindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // As in the other user tools classes, there is no SetHotKeyString call, so the
                    // radial view group gets no hint from here.
                    toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools6.Text;
                    modelDesigner.mainForm.mnuUserTools6.Text = modelDesigner.mainForm.dockPanelUserTools6.Text + "    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuUserTools6);
                    base.OnHotKeyChanged();
                }
            }


            /// <summary>
            /// Seventh user tools toggle.
            /// </summary>
            private class ShortCutToggleUserTools7WindowVisibility : ShortCutWindows
            {
                public ShortCutToggleUserTools7WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "User Tools 7";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "User Tools 7", modelDesigner.mainForm.mnuUserTools7, true, modelDesigner.mainForm.ToggleUserTools7WindowVisible);
                }

                public override void Execute()
                {
                    // Calls the UserTools7 toggle, shared with the check control.
                    modelDesigner.mainForm.ToggleUserTools7WindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The caption read here also forms the menu text on the next line.
                    toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools7.Text;
                    modelDesigner.mainForm.mnuUserTools7.Text = modelDesigner.mainForm.dockPanelUserTools7.Text + "    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuUserTools7);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Eighth user tools toggle, bound to mnuUserTools8 and dockPanelUserTools8.
            /// </summary>
            private class ShortCutToggleUserTools8WindowVisibility : ShortCutWindows
            {
                public ShortCutToggleUserTools8WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "User Tools 8";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "User Tools 8", modelDesigner.mainForm.mnuUserTools8, true, modelDesigner.mainForm.ToggleUserTools8WindowVisible);
                }

                public override void Execute()
                {
                    // Toggles the eighth user tools window, then runs the base Execute.
                    modelDesigner.mainForm.ToggleUserTools8WindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // The internal name follows the eighth panel's caption.
                    toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools8.Text;
                    modelDesigner.mainForm.mnuUserTools8.Text = modelDesigner.mainForm.dockPanelUserTools8.Text + "    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuUserTools8);
                    base.OnHotKeyChanged();
                }
            }


            /// <summary>
            /// Ninth user tools toggle.
            /// </summary>
            private class ShortCutToggleUserTools9WindowVisibility : ShortCutWindows
            {
                public ShortCutToggleUserTools9WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "User Tools 9";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "User Tools 9", modelDesigner.mainForm.mnuUserTools9, true, modelDesigner.mainForm.ToggleUserTools9WindowVisible);
                }

                public override void Execute()
                {
                    // Uses the UserTools9 toggle method.
                    modelDesigner.mainForm.ToggleUserTools9WindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Copies the ninth panel's caption before building the menu text from it.
                    toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools9.Text;
                    modelDesigner.mainForm.mnuUserTools9.Text = modelDesigner.mainForm.dockPanelUserTools9.Text + "    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuUserTools9);
                    base.OnHotKeyChanged();
                }
            }

            /// <summary>
            /// Tenth user tools toggle. The same pattern applies, with the index 10 repeated across
            /// every binding.
            /// </summary>
            private class ShortCutToggleUserTools10WindowVisibility : ShortCutWindows
            {
                public ShortCutToggleUserTools10WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "User Tools 10";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "User Tools 10", modelDesigner.mainForm.mnuUserTools10, true, modelDesigner.mainForm.ToggleUserTools10WindowVisible);
                }

                public override void Execute()
                {
                    // Toggles the tenth user tools window through the form.
                    modelDesigner.mainForm.ToggleUserTools10WindowVisible();
                    base.Execute();
                }

                protected override void OnHotKeyChanged()
                {
                    // Example: if the caption is "Rigging" and the hot key string is "Ctrl+0", the
                    // menu reads "Rigging    Ctrl+0".
                    toolNameInternalSet = modelDesigner.mainForm.dockPanelUserTools10.Text;
                    modelDesigner.mainForm.mnuUserTools10.Text = modelDesigner.mainForm.dockPanelUserTools10.Text + "    " + GetHotKeyString(true);
                    relatedMenus = new ArrayList();
                    relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuUserTools10);
                    base.OnHotKeyChanged();
                }
            }

            private partial class ShortCutToggleUserTools11WindowVisibility : ShortCutWindows
            {
                /// <summary>
                /// Eleventh user tools toggle. It sets the fixed toolName and the check control in
                /// the same way as the earlier user tools classes.
                /// </summary>
                public ShortCutToggleUserTools11WindowVisibility(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    toolName = "User Tools 11";
                    canbeUserDisable = true;
                    rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "User Tools 11", modelDesigner.mainForm.mnuUserTools11, true, modelDesigner.mainForm.ToggleUserTools11WindowVisible);
                }

                /// <summary>
                /// Toggles the eleventh user tools window with the same method the check control
                /// holds, then calls the base Execute.
                /// </summary>
                public override void Execute()
                {
                    modelDesigner.mainForm.ToggleUserTools11WindowVisible();
                    base.Execute();
                }
            }
        }
    }
}
