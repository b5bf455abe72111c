/*
 * Nested shortcut operations that change how the graphic window's views behave: eight set the
 * rotate pivot style, six snap to a fixed view direction, three switch to custom or flipped
 * orthographic views, one sets clip planes, and six select and maximize a viewport. Each
 * constructor only fills inherited configuration fields, and most also build a radial menu check
 * control. Each Execute makes one call through mo and then calls base.Execute. Fifteen of the ops
 * also override OnHotKeyChanged. Each of these rewrites its menu item's text to show the current
 * hotkey and rebuilds relatedMenus before it calls the base handler.
 */
using System;
using System.Collections;
using System.Linq;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        #region ViewRotateToolOp
        /// <summary>
        /// Pivot style for the with-selection case set to the camera focus point. The setter it
        /// calls is reached two ways: from Execute, and as the OnControlCheckChanged delegate
        /// handed to the radial check control.
        /// </summary>
        class ViewRotatePivotWithSelectionCameraFocusPointOp : ShortCutViewOp
        {
            /// <summary>
            /// mo is dereferenced here, after the base constructor has run, so it must already be
            /// non-null or construction throws a NullReferenceException.
            /// </summary>
            public ViewRotatePivotWithSelectionCameraFocusPointOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "ViewRotatePivot CameraFocusPoint(WithSelection)";
                description = "";
                canbeUserDisable = true;
                // Up to four hotkeys can bind this op. Every op here uses the same cap.
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // The arguments are this op, an empty string, the main form's menu item, an
                // initial check of false and the setter wrapped as a delegate. The other
                // with-selection and no-selection pivot ops repeat this argument order with their
                // own menu item and setter.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.mainForm.mnuViewRotatePivotWithSelectionCameraFocusPoint, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(mo.SetViewRotatePivotStyleWithSelectionCameraFocusPoint)); 
            }

            /// <summary>
            /// The setter runs before base.Execute, so anything the base does already sees the new
            /// pivot style.
            /// </summary>
            public override void Execute()
            {
                mo.SetViewRotatePivotStyleWithSelectionCameraFocusPoint();
                base.Execute();
            }

            /// <summary>
            /// Order matters here. The menu text is rewritten first, then relatedMenus is rebuilt,
            /// then the radial menu string is pushed, and the base handler runs last.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                // The hotkey string is appended after four spaces. For example, if
                // GetHotKeyString() returns "F5", the item reads "Camera Focus Point
                // (WithSelection)    F5".
                mo.mainForm.mnuViewRotatePivotWithSelectionCameraFocusPoint.Text = "Camera Focus Point (WithSelection)    " + GetHotKeyString();
                // A fresh list is made on every call, so repeated hotkey changes never pile up
                // duplicate menu entries.
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuViewRotatePivotWithSelectionCameraFocusPoint);
                // The radial menu gets GetHotKeyString(true) while the menu text above uses the
                // no-argument form, so the two places may show different formats. The item name is
                // empty, whereas the view direction ops pass their tool name.
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "", GetHotKeyString(true));
                // Called last, so relatedMenus already holds exactly the one rebuilt item when the
                // base handler runs.
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// Same shape as the camera focus op above. Only the tool name, the menu item and the bound
        /// setter differ, and here they point at the workplane origin for the with-selection case.
        /// </summary>
        class ViewRotatePivotWithSelectionWorkplaneOriginOp : ShortCutViewOp
        {
            public ViewRotatePivotWithSelectionWorkplaneOriginOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "ViewRotatePivot WorkplaneOrigin(WithSelection)";
                description = "";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.mainForm.mnuViewRotatePivotWithSelectionWorkplaneOrigin, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(mo.SetViewRotatePivotStyleWithSelectionWorkplaneOrigin));
            }

            public override void Execute()
            {
                // Same setter as the one given to the radial control in the constructor, so the
                // hotkey and the menu check reach the same state.
                mo.SetViewRotatePivotStyleWithSelectionWorkplaneOrigin();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                // The label keeps the "(WithSelection)" suffix so it can be told apart from the
                // no-selection workplane item further down.
                mo.mainForm.mnuViewRotatePivotWithSelectionWorkplaneOrigin.Text = "Workplane Origin (WithSelection)    " + GetHotKeyString();
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuViewRotatePivotWithSelectionWorkplaneOrigin);
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "", GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// This is the third and last with-selection pivot op, bound to the world origin setter and
        /// menu item.
        /// </summary>
        class ViewRotatePivotWithSelectionWorldOriginOp : ShortCutViewOp
        {
            public ViewRotatePivotWithSelectionWorldOriginOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "ViewRotatePivot WorldOrigin(WithSelection)";
                description = "";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.mainForm.mnuViewRotatePivotWithSelectionWorldOrigin, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(mo.SetViewRotatePivotStyleWithSelectionWorldOrigin));
            }

            public override void Execute()
            {
                // Runs before base.Execute, in the same order as the other pivot ops.
                mo.SetViewRotatePivotStyleWithSelectionWorldOrigin();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                // If the hotkey string is empty, the label is left with its four trailing spaces.
                mo.mainForm.mnuViewRotatePivotWithSelectionWorldOrigin.Text = "World Origin (WithSelection)    " + GetHotKeyString();
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuViewRotatePivotWithSelectionWorldOrigin);
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "", GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// The no-selection group starts here. These five ops bind the pivot used when nothing is
        /// selected, beginning with the last selection center.
        /// </summary>
        class ViewRotatePivotNoSelectionLastSelectionCenterOp : ShortCutViewOp
        {
            public ViewRotatePivotNoSelectionLastSelectionCenterOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "ViewRotatePivot LastSelectionCenter(NoSelection)";
                description = "";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // Passes the same empty string and false initial check as the with-selection
                // group. Only the menu item and setter differ.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.mainForm.mnuViewRotatePivotNoSelectionLastSelectionCenter, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(mo.SetViewRotatePivotStyleNoSelectionLastSelectionCenter));
            }

            public override void Execute()
            {
                // Calls only the no-selection setter, so the with-selection pivot style is not
                // touched by this call.
                mo.SetViewRotatePivotStyleNoSelectionLastSelectionCenter();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                // Unlike the other labels, this text names a remembered centre rather than a fixed
                // point, but it follows the same format with four spaces and the hotkey.
                mo.mainForm.mnuViewRotatePivotNoSelectionLastSelectionCenter.Text = "Last Selection Center (NoSelection)    " + GetHotKeyString();
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuViewRotatePivotNoSelectionLastSelectionCenter);
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "", GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// No-selection op bound to the object pivot setter and its menu item.
        /// </summary>
        class ViewRotatePivotNoSelectionObjectPivotOp : ShortCutViewOp
        {
            public ViewRotatePivotNoSelectionObjectPivotOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "ViewRotatePivot ObjectPivot(NoSelection)";
                description = "";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.mainForm.mnuViewRotatePivotNoSelectionObjectPivot, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(mo.SetViewRotatePivotStyleNoSelectionObjectPivot)); 
            }

            public override void Execute()
            {
                // Same setter as the radial control's delegate, called before base.Execute.
                mo.SetViewRotatePivotStyleNoSelectionObjectPivot();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                // Example: with hotkey string "Ctrl+P" the item reads "Object Pivot (NoSelection)
                // Ctrl+P".
                mo.mainForm.mnuViewRotatePivotNoSelectionObjectPivot.Text = "Object Pivot (NoSelection)    " + GetHotKeyString();
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuViewRotatePivotNoSelectionObjectPivot);
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "", GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// No-selection camera focus op. Its tool name differs from the with-selection one only in
        /// the suffix, so the suffix is what keeps the two apart.
        /// </summary>
        class ViewRotatePivotNoSelectionCameraFocusPointOp : ShortCutViewOp
        {
            public ViewRotatePivotNoSelectionCameraFocusPointOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "ViewRotatePivot CameraFocusPoint(NoSelection)";
                description = "";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.mainForm.mnuViewRotatePivotNoSelectionCameraFocusPoint, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(mo.SetViewRotatePivotStyleNoSelectionCameraFocusPoint));
            }

            public override void Execute()
            {
                // Calls the no-selection camera focus setter, not the with-selection one bound at
                // the top of this region.
                mo.SetViewRotatePivotStyleNoSelectionCameraFocusPoint();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                // Rewritten on every hotkey change, so any text set elsewhere on this menu item is
                // overwritten here.
                mo.mainForm.mnuViewRotatePivotNoSelectionCameraFocusPoint.Text = "Camera Focus Point (NoSelection)    " + GetHotKeyString();
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuViewRotatePivotNoSelectionCameraFocusPoint);
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "", GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// No-selection op bound to the workplane origin setter and menu item.
        /// </summary>
        class ViewRotatePivotNoSelectionWorkplaneOriginOp : ShortCutViewOp
        {
            public ViewRotatePivotNoSelectionWorkplaneOriginOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "ViewRotatePivot WorkplaneOrigin(NoSelection)";
                description = "";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.mainForm.mnuViewRotatePivotNoSelectionWorkplaneOrigin, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(mo.SetViewRotatePivotStyleNoSelectionWorkplaneOrigin));
            }

            public override void Execute()
            {
                // Setter first, base.Execute second.
                mo.SetViewRotatePivotStyleNoSelectionWorkplaneOrigin();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                // The suffix "(NoSelection)" is part of the fixed prefix, so only the hotkey part
                // of the label changes.
                mo.mainForm.mnuViewRotatePivotNoSelectionWorkplaneOrigin.Text = "Workplane Origin (NoSelection)    " + GetHotKeyString();
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuViewRotatePivotNoSelectionWorkplaneOrigin);
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "", GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// This is the last of the eight pivot ops, bound to the world origin setter for the
        /// no-selection case.
        /// </summary>
        class ViewRotatePivotNoSelectionWorldOriginOp : ShortCutViewOp
        {
            public ViewRotatePivotNoSelectionWorldOriginOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "ViewRotatePivot WorldOrigin(NoSelection)";
                description = "";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.mainForm.mnuViewRotatePivotNoSelectionWorldOrigin, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(mo.SetViewRotatePivotStyleNoSelectionWorldOrigin));
            }

            public override void Execute()
            {
                // Same setter as the constructor's radial delegate.
                mo.SetViewRotatePivotStyleNoSelectionWorldOrigin();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                mo.mainForm.mnuViewRotatePivotNoSelectionWorldOrigin.Text = "World Origin (NoSelection)    " + GetHotKeyString();
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuViewRotatePivotNoSelectionWorldOrigin);
                // Uses the same empty item name as the other seven pivot ops.
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "", GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }
        #endregion

        #region Set View Ops
        /// <summary>
        /// First of the six direction views. Instead of a pivot setter, Execute goes through
        /// mo.viewControlManager, and the radial control gets no callback.
        /// </summary>
        class SetFrontViewOp : ShortCutViewOp
        {
            public SetFrontViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Front View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // This is the four-argument form. mo.isFrontView sits where the pivot ops pass a
                // menu item, and no OnControlCheckChanged delegate is given, so toggling this
                // control calls nothing defined in this class.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isFrontView, false);
            }

            public override void Execute()
            {
                // The view manager does the camera change, and base.Execute follows.
                mo.viewControlManager.SetToFrontView();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                // The radial menu is updated before the menu text here, which is the reverse of
                // the pivot ops. The item name "Front View" matches the tool name, and both places
                // get the GetHotKeyString(true) form.
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "Front View", GetHotKeyString(true));
                // Example: if GetHotKeyString(true) returns "F1", the menu reads "Front    F1".
                mo.mainForm.mnuFrontView.Text = "Front    " + GetHotKeyString(true);
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuFrontView);
                // Base still runs last, after relatedMenus holds the one rebuilt item.
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// Back view counterpart of the front op, bound to mo.isBackView and mnuBackView.
        /// </summary>
        class SetBackViewOp : ShortCutViewOp
        {
            public SetBackViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Back View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isBackView, false);
            }

            public override void Execute()
            {
                // Snaps to the back direction through the view manager.
                mo.viewControlManager.SetToBackView();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                // The radial item name "Back View" again equals the tool name.
                mo.modelDesigner.SetRadialMenuHotKeyString("Views","Back View", GetHotKeyString(true));
                mo.mainForm.mnuBackView.Text = "Back    " + GetHotKeyString(true);
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuBackView);
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// Left view op, bound to mo.isLeftView.
        /// </summary>
        class SetLeftViewOp : ShortCutViewOp
        {
            public SetLeftViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Left View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isLeftView, false);
            }

            public override void Execute()
            {
                // Snaps to the left direction through the view manager, then base.Execute runs.
                mo.viewControlManager.SetToLeftView();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                // The radial item is named "Left View" under the "Views" menu.
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "Left View", GetHotKeyString(true));
                mo.mainForm.mnuLeftView.Text = "Left    " + GetHotKeyString(true);
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuLeftView);
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// Right view op, bound to mo.isRightView.
        /// </summary>
        class SetRightViewOp : ShortCutViewOp
        {
            public SetRightViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Right View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isRightView, false);
            }

            public override void Execute()
            {
                // Snaps to the right direction through the view manager.
                mo.viewControlManager.SetToRightView();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                // Updates the "Right View" radial item with the true-argument hotkey string.
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "Right View", GetHotKeyString(true));
                mo.mainForm.mnuRightView.Text = "Right    " + GetHotKeyString(true);
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuRightView);
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// Top view op, bound to mo.isTopView.
        /// </summary>
        class SetTopViewOp : ShortCutViewOp
        {
            public SetTopViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Top View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isTopView, false);
            }

            public override void Execute()
            {
                // Snaps to the top direction through the view manager.
                mo.viewControlManager.SetToTopView();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "Top View", GetHotKeyString(true));
                // Short label "Top" plus four spaces and the hotkey string.
                mo.mainForm.mnuTopView.Text = "Top    " + GetHotKeyString(true);
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuTopView);
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// The sixth direction op, bound to mo.isBottomView.
        /// </summary>
        class SetBottomViewOp : ShortCutViewOp
        {
            public SetBottomViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Bottom View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isBottomView, false);
            }

            public override void Execute()
            {
                // Snaps to the bottom direction through the view manager.
                mo.viewControlManager.SetToBottomView();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                // The radial item name matches the tool name "Bottom View".
                mo.modelDesigner.SetRadialMenuHotKeyString("Views", "Bottom View", GetHotKeyString(true));
                mo.mainForm.mnuBottomView.Text = "Bottom    " + GetHotKeyString(true);
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuBottomView);
                base.OnHotKeyChanged();
            }
        }
        /// <summary>
        /// Switches to a custom perspective view. The radial control is bound to mo.isCustomView,
        /// again with no callback.
        /// </summary>
        class SetCustomPerspectiveViewOp : ShortCutViewOp
        {
            public SetCustomPerspectiveViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Custom View (Perspective)";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isCustomView, false);
            }

            public override void Execute()
            {
                // This is a perspective switch, unlike the five pure direction ops above.
                mo.viewControlManager.SetToCustomPerspectiveView();
                base.Execute();
            }

            /// <summary>
            /// This override updates only the main menu. There is no SetRadialMenuHotKeyString
            /// call, so the radial menu's hotkey text is not refreshed from here.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                mo.mainForm.mnuCustomPerspective.Text = "Custom (Perspective)    " + GetHotKeyString(true);
                relatedMenus = new ArrayList();
                relatedMenus.Add(mo.mainForm.mnuCustomPerspective);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Has no OnHotKeyChanged override, so a hotkey change updates no menu text in this class
        /// and only the inherited handler runs.
        /// </summary>
        class SetCustomOrthographicViewOp : ShortCutViewOp
        {
            public SetCustomOrthographicViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Custom View (Orthographic)";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // Bound to mo.isCustomViewOrthographic, a different member from the perspective
                // op's mo.isCustomView.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isCustomViewOrthographic, false);
            }

            public override void Execute()
            {
                // Calls the view manager's orthographic switch and then base.Execute.
                mo.viewControlManager.SetToCustomOrthographicView();
                base.Execute();
            }
        }
        /// <summary>
        /// Mirrors the current directional orthographic view. As its description says, front
        /// becomes back, left becomes right, and so on.
        /// </summary>
        class FlipDirectionalOrthographicViewOp : ShortCutViewOp
        {
            public FlipDirectionalOrthographicViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Flip Directional Orthographic View";
                description = "Switch from Front view to Back view, Left view to Right view, etc.";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // Bound to mo.isDirectionOrthographicView with no callback, like the other view
                // ops.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this,"", mo.isDirectionOrthographicView, false);
            }

            public override void Execute()
            {
                // All of the flip logic is in the view manager. This method only forwards the call
                // and then runs base.Execute.
                mo.viewControlManager.FlipDirectionalOrthographicView();
                base.Execute();
            }
        }

        /// <summary>
        /// Sets the clip planes of the selected viewport. It builds no radial control and describes
        /// its input with a parameter format string instead.
        /// </summary>
        class SetClipPlanesOp : ShortCutViewOp
        {
            public SetClipPlanesOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                // The only tool name here with a "P_" prefix, and the only op here with parameter
                // format fields.
                toolName = "P_SetClipPlanes";
                // By this description, a zero for any numeric parameter leaves that value
                // unchanged.
                description = "Set clip planes for selected viewport. If the input value is 0, it will be ignored.";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // Six semicolon-separated fields: two booleans for automatic setting, then the
                // near and far planes and their two scale factors as floats.
                strInputParamFormat="AppAutoSet(bool); AppAutoSetFarPlane(bool); NearPlane(float); FarPlane(float); NearPlaneScale(float); FarPlaneScale(float)";
                // The sample is padded to line up under the format. Read with the zero rule from
                // the description, it turns on both automatic flags and leaves all four numeric
                // values as they are.
                strInputParamSample = "true;                        true;                                    0;                        0;                      0;                                 0";
            }

            public override void Execute()
            {
                // Called with no arguments, so this class reads none of the parameter text itself.
                mo.modelDesigner.ViewportClipPlanes_Params();
                base.Execute();
            }
        }
        #endregion

        #region Viewport Selection and Maximization Ops
        /// <summary>
        /// None of the six maximize ops assigns rmc, sets a description or overrides
        /// OnHotKeyChanged, so their hotkeys update no menu text in this class.
        /// </summary>
        class SelectMaximizePerspectiveViewport : ShortCutViewOp
        {
            public SelectMaximizePerspectiveViewport(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Select Maximize Perspective Viewport";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // A single view manager call both selects the perspective viewport and maximizes
                // it, and base.Execute follows.
                mo.viewControlManager.SelectAndMaximizePerspectiveView();
                base.Execute();
            }
        }
        /// <summary>
        /// Same pattern as the perspective op, for the top viewport.
        /// </summary>
        class SelectMaximizeTopViewport : ShortCutViewOp
        {
            public SelectMaximizeTopViewport(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Select Maximize Top Viewport";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Selects and maximizes the top viewport in one call.
                mo.viewControlManager.SelectAndMaximizeTopView();
                base.Execute();
            }
        }
        /// <summary>
        /// Bottom viewport variant.
        /// </summary>
        class SelectMaximizeBottomViewport : ShortCutViewOp
        {
            public SelectMaximizeBottomViewport(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Select Maximize Bottom Viewport";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Selects and maximizes the bottom viewport before base.Execute.
                mo.viewControlManager.SelectAndMaximizeBottomView();
                base.Execute();
            }
        }
        /// <summary>
        /// Left viewport variant.
        /// </summary>
        class SelectMaximizeLeftViewport : ShortCutViewOp
        {
            public SelectMaximizeLeftViewport(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Select Maximize Left Viewport";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Selects and maximizes the left viewport.
                mo.viewControlManager.SelectAndMaximizeLeftView();
                base.Execute();
            }
        }
        /// <summary>
        /// Right viewport variant.
        /// </summary>
        class SelectMaximizeRightViewport : ShortCutViewOp
        {
            public SelectMaximizeRightViewport(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Select Maximize Right Viewport";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Selects and maximizes the right viewport.
                mo.viewControlManager.SelectAndMaximizeRightView();
                base.Execute();
            }
        }
        /// <summary>
        /// Front viewport variant, the last op in the class.
        /// </summary>
        class SelectMaximizeFrontViewport : ShortCutViewOp
        {
            public SelectMaximizeFrontViewport(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Select Maximize Front Viewport";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Selects and maximizes the front viewport, then base.Execute runs, matching every
                // other op here.
                mo.viewControlManager.SelectAndMaximizeFrontView();
                base.Execute();
            }
        }
        #endregion
    }
}
