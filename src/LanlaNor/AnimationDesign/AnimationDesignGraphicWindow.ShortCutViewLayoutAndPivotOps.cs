/*
 * Defines the shortcut operations the AnimationDesignGraphicWindow offers for viewport layouts,
 * stepping between viewports, resetting the layout, choosing the view-rotate pivot style,
 * switching to standard or custom views, setting clip planes, and selecting and maximizing one
 * viewport. Each is a private nested ShortCutViewOp whose constructor fills the settings the base
 * class reads: tool name, user-disable flag, a limit of four hot keys, customizable hot keys and
 * the executable flag. Execute forwards to a main-form method, a view control manager or a
 * pivot-style setter, then calls base.Execute. Ops that own a menu item override OnHotKeyChanged,
 * which writes the hot-key string into that item's text, rebuilds relatedMenus and then hands on
 * to the base.
 */
namespace LanlaNor.AnimationDesign
{
    using LanlaNor;
    using LanlaNor.AnimationDesign;
    using System;
    using System.Collections;
    using System.Drawing;

    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Switches the main form to its three-view right layout. It is one of four layout ops
        /// here, each built the same way around a different SetLayout_ method and menu item.
        /// </summary>
        private class SetThreeViewsRightOp : ShortCutViewOp
        {
            /// <summary>
            /// Fills the base-class settings before anything reads them. Every op in this file sets
            /// maxHotKeys to 4 and turns on canbeUserDisable, hotKeyCanBeCustomized and executable,
            /// so this op differs from the others only in its name, radial control, action and menu
            /// item.
            /// </summary>
            public SetThreeViewsRightOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "Layout Three Views (Right)";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // The radial check control is bound to the form's isLayout_ThreeRight. It has no
                // change callback (null), so a check change runs nothing of its own, and the final
                // argument is true, as in the other layout ops.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).isLayout_ThreeRight, false, null, true);
            }

            /// <summary>
            /// Changes the layout through the form first and only then runs the base Execute. Every
            /// op in this file uses this order, so the shared base step always follows the op's own
            /// action.
            /// </summary>
            public override void Execute()
            {
                ((AnimationDesignForm)oz.mainForm).SetLayout_ThreeRight();
                base.Execute();
            }

            /// <summary>
            /// Rewrites the menu caption as fixed text, four spaces and the hot-key string. For
            /// example, a hot-key string of "Ctrl+3" gives "Three Views (Right)    Ctrl+3". The
            /// text is set before the base call, so the base step sees the caption already updated.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuThreeViewsRight.Text = "Three Views (Right)    " + base.GetHotKeyString(true);
                // A new list is made on every hot-key change instead of adding to the old one, so
                // repeated calls never hold the same menu item twice.
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuThreeViewsRight);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Applies the form's two-view horizontal layout. It follows the same pattern as the
        /// three-view op but uses its own form flag, setter and menu item.
        /// </summary>
        private class SetTwoViewsHorizontalOp : ShortCutViewOp
        {
            public SetTwoViewsHorizontalOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "Layout Two Views (Horizontal)";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // The check state comes from the form's isLayout_TwoHorizontal and no callback is
                // passed, so showing the control does not change the layout.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).isLayout_TwoHorizontal, false, null, true);
            }

            /// <summary>
            /// Applies SetLayout_TwoHorizontal, then the base handling.
            /// </summary>
            public override void Execute()
            {
                ((AnimationDesignForm)oz.mainForm).SetLayout_TwoHorizontal();
                base.Execute();
            }

            /// <summary>
            /// Writes "Two Views (Horizontal)", four spaces and the hot-key string into
            /// mnuTwoViewsHorizontal, registers that item as the only related menu and hands on to
            /// the base.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuTwoViewsHorizontal.Text = "Two Views (Horizontal)    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuTwoViewsHorizontal);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Applies the form's two-view vertical layout. It differs from the horizontal op only in
        /// the flag, setter and menu item it uses.
        /// </summary>
        private class SetTwoViewsVerticalOp : ShortCutViewOp
        {
            public SetTwoViewsVerticalOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "Layout Two Views (Vertical)";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // Bound to the form's isLayout_TwoVertical with no callback, like the other layout
                // check controls.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).isLayout_TwoVertical, false, null, true);
            }

            public override void Execute()
            {
                ((AnimationDesignForm)oz.mainForm).SetLayout_TwoVertical();
                base.Execute();
            }

            /// <summary>
            /// If the hot-key string is empty, the caption ends in the four padding spaces after
            /// "Two Views (Vertical)". The list is then rebuilt to hold mnuTwoViewsVertical alone.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuTwoViewsVertical.Text = "Two Views (Vertical)    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuTwoViewsVertical);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Shows a single viewport through the form's SetLayout_One.
        /// </summary>
        private class SetOneViewOp : ShortCutViewOp
        {
            public SetOneViewOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "Layout One View";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // The check control takes its state from the form's isLayout_One.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).isLayout_One, false, null, true);
            }

            public override void Execute()
            {
                ((AnimationDesignForm)oz.mainForm).SetLayout_One();
                base.Execute();
            }

            /// <summary>
            /// This caption uses five spaces before the hot-key string, not the four used by the
            /// other layout captions. A hot-key string of "Ctrl+1" gives "One View     Ctrl+1".
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuOneView.Text = "One View     " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuOneView);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Moves forward to the next viewport through the form's StepViewportForward. No radial
        /// check control is created, unlike the layout ops.
        /// </summary>
        private class SetStepViewForwardOp : ShortCutViewOp
        {
            /// <summary>
            /// Sets only the shared settings. There is no check state to mirror, so rmc is left as
            /// the base class leaves it.
            /// </summary>
            public SetStepViewForwardOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "Step Viewport Forward";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
            }

            /// <summary>
            /// The form method does the step; this op adds no checks of its own on which viewport
            /// is active.
            /// </summary>
            public override void Execute()
            {
                ((AnimationDesignForm)oz.mainForm).StepViewportForward();
                base.Execute();
            }

            /// <summary>
            /// Updates mnuStepViewForward with the name, five spaces and the hot-key string, then
            /// makes that item the only related menu before the base call.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuStepViewForward.Text = "Step Viewport Forward     " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuStepViewForward);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// The reverse of the forward op: steps to the previous viewport through the form's
        /// StepViewportBackward. It also has no radial check control.
        /// </summary>
        private class SetStepViewBackwardOp : ShortCutViewOp
        {
            public SetStepViewBackwardOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "Step Viewport Backward";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
            }

            /// <summary>
            /// Calls the form's backward step, then the base handling.
            /// </summary>
            public override void Execute()
            {
                ((AnimationDesignForm)oz.mainForm).StepViewportBackward();
                base.Execute();
            }

            /// <summary>
            /// Uses the same five-space padding as the forward step op, so both step captions line
            /// up the same way.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuStepViewBackward.Text = "Step Viewport Backward     " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuStepViewBackward);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Resets the viewports through the form's ClearLayoutHistry and shows Four Views with the
        /// views in their panel order, as the description tells the user.
        /// </summary>
        private class ClearLayoutHistryOp : ShortCutViewOp
        {
            /// <summary>
            /// The only op in this file whose constructor sets a non-empty description next to a
            /// layout action, and the only one whose Execute makes two form calls.
            /// </summary>
            public ClearLayoutHistryOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "Reset Layout";
                // This text is what the user sees. It describes the reset as returning to four
                // viewports, so keep it in step with what Execute does.
                this.description = "Reset to 4 viewports layout.";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
            }

            /// <summary>
            /// Runs in a fixed order: ClearLayoutHistry, then SetLayout_Four, then the base step.
            /// The result the description promises comes from the second call, so it must stay
            /// after the clear.
            /// </summary>
            public override void Execute()
            {
                ((AnimationDesignForm)oz.mainForm).ClearLayoutHistry();
                ((AnimationDesignForm)oz.mainForm).SetLayout_Four();
                base.Execute();
            }

            /// <summary>
            /// The caption reads "Reset Layout", five spaces and the hot-key string. It goes on
            /// mnuClearLayoutHistry, which then becomes the only related menu.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuClearLayoutHistry.Text = "Reset Layout     " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuClearLayoutHistry);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Sets the view-rotate pivot style used while something is selected to the selection
        /// center. It is one of six WithSelection pivot ops, each tied to its own setter and form
        /// menu item.
        /// </summary>
        private class ViewRotatePivotWithSelectionSelectionCenterOp : ShortCutViewOp
        {
            public ViewRotatePivotWithSelectionSelectionCenterOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                // The pivot ops give an empty description, so the tool name is the only label the
                // base class gets from them.
                this.toolName = "ViewRotatePivot SelectionCenter(WithSelection)";
                this.description = "";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // The check control is built from the form's menu item, not a bool. The callback
                // is the same setter Execute calls, so choosing the item from the radial menu and
                // pressing the hot key run the same code.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionSelectionCenter, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(oz.SetViewRotatePivotStyleWithSelectionSelectionCenter));
            }

            /// <summary>
            /// Calls the pivot setter directly instead of through the form, then runs the base
            /// handling.
            /// </summary>
            public override void Execute()
            {
                oz.SetViewRotatePivotStyleWithSelectionSelectionCenter();
                base.Execute();
            }

            /// <summary>
            /// The menu caption takes GetHotKeyString(false), while the radial menu below takes
            /// GetHotKeyString(true). The two texts can therefore differ for the same hot key.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionSelectionCenter.Text = "Selection Center (WithSelection)    " + base.GetHotKeyString(false);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionSelectionCenter);
                // Passes "Views" with an empty second argument. Every pivot op here makes this
                // same call, whereas the standard-view ops pass their own view name.
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "", base.GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Makes the point of interest the pivot style used while something is selected.
        /// </summary>
        private class ViewRotatePivotWithSelectionPointOfInterestOp : ShortCutViewOp
        {
            public ViewRotatePivotWithSelectionPointOfInterestOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "ViewRotatePivot PointOfInterest(WithSelection)";
                this.description = "";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // The callback and Execute both point at
                // SetViewRotatePivotStyleWithSelectionPointOfInterest, so the two entry points
                // stay in step.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionPointOfInterest, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(oz.SetViewRotatePivotStyleWithSelectionPointOfInterest));
            }

            /// <summary>
            /// Applies the point-of-interest pivot style, then the base step.
            /// </summary>
            public override void Execute()
            {
                oz.SetViewRotatePivotStyleWithSelectionPointOfInterest();
                base.Execute();
            }

            /// <summary>
            /// Caption, related menu, radial string and base call run in the same order as in the
            /// other pivot ops. Keep that order so that each op sets its menu and radial strings
            /// the same way before the base runs.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionPointOfInterest.Text = "PointOfInterest (WithSelection)    " + base.GetHotKeyString(false);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionPointOfInterest);
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "", base.GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Uses the object pivot while something is selected. Its NoSelection counterpart is a
        /// separate op further down with its own setter and menu item.
        /// </summary>
        private class ViewRotatePivotWithSelectionObjectPivotOp : ShortCutViewOp
        {
            public ViewRotatePivotWithSelectionObjectPivotOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "ViewRotatePivot ObjectPivot(WithSelection)";
                this.description = "";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // Bound to mnuViewRotatePivotWithSelectionObjectPivot, with
                // SetViewRotatePivotStyleWithSelectionObjectPivot as the check-changed handler.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionObjectPivot, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(oz.SetViewRotatePivotStyleWithSelectionObjectPivot));
            }

            public override void Execute()
            {
                // Same setter as the radial callback, followed by the base step.
                oz.SetViewRotatePivotStyleWithSelectionObjectPivot();
                base.Execute();
            }

            /// <summary>
            /// A hot-key string of "Alt+O" from GetHotKeyString(false) gives "ObjectPivot
            /// (WithSelection)    Alt+O" in the menu.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionObjectPivot.Text = "ObjectPivot (WithSelection)    " + base.GetHotKeyString(false);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionObjectPivot);
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "", base.GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Uses the camera focus point as the pivot while something is selected.
        /// </summary>
        private class ViewRotatePivotWithSelectionCameraFocusPointOp : ShortCutViewOp
        {
            public ViewRotatePivotWithSelectionCameraFocusPointOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "ViewRotatePivot CameraFocusPoint(WithSelection)";
                this.description = "";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // The radial control mirrors the form's camera-focus WithSelection menu item and
                // runs the matching setter when it is checked or unchecked.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionCameraFocusPoint, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(oz.SetViewRotatePivotStyleWithSelectionCameraFocusPoint));
            }

            public override void Execute()
            {
                // Sets the camera-focus WithSelection pivot style, then runs the base step.
                oz.SetViewRotatePivotStyleWithSelectionCameraFocusPoint();
                base.Execute();
            }

            /// <summary>
            /// The menu caption spells "Camera Focus Point" with spaces, unlike the tool name
            /// "CameraFocusPoint". The two strings are separate and changing one does not change
            /// the other.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionCameraFocusPoint.Text = "Camera Focus Point (WithSelection)    " + base.GetHotKeyString(false);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionCameraFocusPoint);
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "", base.GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Uses the workplane origin as the pivot while something is selected.
        /// </summary>
        private class ViewRotatePivotWithSelectionWorkplaneOriginOp : ShortCutViewOp
        {
            public ViewRotatePivotWithSelectionWorkplaneOriginOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "ViewRotatePivot WorkplaneOrigin(WithSelection)";
                this.description = "";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // The callback is the workplane-origin WithSelection setter, the same method
                // Execute calls.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionWorkplaneOrigin, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(oz.SetViewRotatePivotStyleWithSelectionWorkplaneOrigin));
            }

            public override void Execute()
            {
                // Sets the workplane-origin WithSelection pivot style, then runs the base step.
                oz.SetViewRotatePivotStyleWithSelectionWorkplaneOrigin();
                base.Execute();
            }

            /// <summary>
            /// Updates mnuViewRotatePivotWithSelectionWorkplaneOrigin and the radial "Views" entry,
            /// then calls the base.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionWorkplaneOrigin.Text = "Workplane Origin (WithSelection)    " + base.GetHotKeyString(false);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionWorkplaneOrigin);
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "", base.GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Uses the world origin as the pivot while something is selected. It is the last of the
        /// six WithSelection pivot ops.
        /// </summary>
        private class ViewRotatePivotWithSelectionWorldOriginOp : ShortCutViewOp
        {
            public ViewRotatePivotWithSelectionWorldOriginOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "ViewRotatePivot WorldOrigin(WithSelection)";
                this.description = "";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // Check state and callback both come from the world-origin WithSelection pair of
                // menu item and setter.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionWorldOrigin, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(oz.SetViewRotatePivotStyleWithSelectionWorldOrigin));
            }

            public override void Execute()
            {
                // Sets the world-origin WithSelection pivot style, then runs the base step.
                oz.SetViewRotatePivotStyleWithSelectionWorldOrigin();
                base.Execute();
            }

            /// <summary>
            /// The menu caption uses the false variant of the hot-key string and the radial menu
            /// the true variant, as in every pivot op.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionWorldOrigin.Text = "World Origin (WithSelection)    " + base.GetHotKeyString(false);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotWithSelectionWorldOrigin);
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "", base.GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Sets the pivot style used when nothing is selected to the last selection center. It is
        /// the first of five NoSelection pivot ops; this family has no point-of-interest op.
        /// </summary>
        private class ViewRotatePivotNoSelectionLastSelectionCenterOp : ShortCutViewOp
        {
            public ViewRotatePivotNoSelectionLastSelectionCenterOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "ViewRotatePivot LastSelectionCenter(NoSelection)";
                this.description = "";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // Pairs mnuViewRotatePivotNoSelectionLastSelectionCenter with its own setter as
                // the check-changed handler.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionLastSelectionCenter, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(oz.SetViewRotatePivotStyleNoSelectionLastSelectionCenter));
            }

            public override void Execute()
            {
                // Sets the last-selection-center NoSelection pivot style, then runs the base step.
                oz.SetViewRotatePivotStyleNoSelectionLastSelectionCenter();
                base.Execute();
            }

            /// <summary>
            /// Caption text starts "Last Selection Center (NoSelection)", followed by four spaces
            /// and the hot-key string.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionLastSelectionCenter.Text = "Last Selection Center (NoSelection)    " + base.GetHotKeyString(false);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionLastSelectionCenter);
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "", base.GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Uses the object pivot when nothing is selected. It is separate from the WithSelection op
        /// of the same pivot kind.
        /// </summary>
        private class ViewRotatePivotNoSelectionObjectPivotOp : ShortCutViewOp
        {
            public ViewRotatePivotNoSelectionObjectPivotOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "ViewRotatePivot ObjectPivot(NoSelection)";
                this.description = "";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // Points at the NoSelection object-pivot menu item and setter, not the
                // WithSelection pair, so the two cases are set apart.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionObjectPivot, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(oz.SetViewRotatePivotStyleNoSelectionObjectPivot));
            }

            public override void Execute()
            {
                // Sets the object-pivot NoSelection pivot style, then runs the base step.
                oz.SetViewRotatePivotStyleNoSelectionObjectPivot();
                base.Execute();
            }

            /// <summary>
            /// Unlike the WithSelection object-pivot caption, this one puts a space in "Object
            /// Pivot".
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionObjectPivot.Text = "Object Pivot (NoSelection)    " + base.GetHotKeyString(false);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionObjectPivot);
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "", base.GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Uses the camera focus point as the pivot when nothing is selected.
        /// </summary>
        private class ViewRotatePivotNoSelectionCameraFocusPointOp : ShortCutViewOp
        {
            public ViewRotatePivotNoSelectionCameraFocusPointOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "ViewRotatePivot CameraFocusPoint(NoSelection)";
                this.description = "";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // Wired to the NoSelection camera-focus item and setter.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionCameraFocusPoint, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(oz.SetViewRotatePivotStyleNoSelectionCameraFocusPoint));
            }

            public override void Execute()
            {
                // Sets the camera-focus NoSelection pivot style, then runs the base step.
                oz.SetViewRotatePivotStyleNoSelectionCameraFocusPoint();
                base.Execute();
            }

            /// <summary>
            /// Rewrites the NoSelection camera-focus caption and the radial "Views" string before
            /// the base call.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionCameraFocusPoint.Text = "Camera Focus Point (NoSelection)    " + base.GetHotKeyString(false);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionCameraFocusPoint);
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "", base.GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Uses the workplane origin as the pivot when nothing is selected.
        /// </summary>
        private class ViewRotatePivotNoSelectionWorkplaneOriginOp : ShortCutViewOp
        {
            public ViewRotatePivotNoSelectionWorkplaneOriginOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "ViewRotatePivot WorkplaneOrigin(NoSelection)";
                this.description = "";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // Wired to the NoSelection workplane-origin item and setter.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionWorkplaneOrigin, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(oz.SetViewRotatePivotStyleNoSelectionWorkplaneOrigin));
            }

            public override void Execute()
            {
                // Sets the workplane-origin NoSelection pivot style, then runs the base step.
                oz.SetViewRotatePivotStyleNoSelectionWorkplaneOrigin();
                base.Execute();
            }

            /// <summary>
            /// Same four-step hot-key update as the other pivot ops, applied to the NoSelection
            /// workplane-origin item.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionWorkplaneOrigin.Text = "Workplane Origin (NoSelection)    " + base.GetHotKeyString(false);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionWorkplaneOrigin);
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "", base.GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Uses the world origin as the pivot when nothing is selected. It is the last of the five
        /// NoSelection pivot ops.
        /// </summary>
        private class ViewRotatePivotNoSelectionWorldOriginOp : ShortCutViewOp
        {
            public ViewRotatePivotNoSelectionWorldOriginOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                this.toolName = "ViewRotatePivot WorldOrigin(NoSelection)";
                this.description = "";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // Wired to the NoSelection world-origin item and setter.
                this.rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionWorldOrigin, false, new RadialMenuUnit.RadialMenuCheckControl.OnControlCheckChanged(oz.SetViewRotatePivotStyleNoSelectionWorldOrigin));
            }

            public override void Execute()
            {
                // Sets the world-origin NoSelection pivot style, then runs the base step.
                oz.SetViewRotatePivotStyleNoSelectionWorldOrigin();
                base.Execute();
            }

            /// <summary>
            /// Captions the NoSelection world-origin item, points relatedMenus at it alone and
            /// refreshes the radial "Views" string.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionWorldOrigin.Text = "World Origin (NoSelection)    " + base.GetHotKeyString(false);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuViewRotatePivotNoSelectionWorldOrigin);
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "", base.GetHotKeyString(true));
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Turns the active view to the front view through the view control manager. It is the
        /// first of six standard-view ops built the same way.
        /// </summary>
        private class SetFrontViewOp : ShortCutViewOp
        {
            public SetFrontViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Front View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // This constructor uses the four-argument check-control overload, with the state
                // from mo.isFrontView and no callback argument.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isFrontView, false);
            }

            public override void Execute()
            {
                // The view change goes to oz.viewControlManager rather than to the form.
                oz.viewControlManager.SetToFrontView();
                base.Execute();
            }

            /// <summary>
            /// The radial menu entry is updated before the form menu, here by its own name "Front
            /// View" rather than the empty string the pivot ops use. Both texts take
            /// GetHotKeyString(true).
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "Front View", base.GetHotKeyString(true));
                ((AnimationDesignForm)oz.mainForm).mnuFrontView.Text = "Front    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuFrontView);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Turns the active view to the back view through the view control manager.
        /// </summary>
        private class SetBackViewOp : ShortCutViewOp
        {
            public SetBackViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Back View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // Check state comes from mo.isBackView.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isBackView, false);
            }

            /// <summary>
            /// Switches to the back view, then runs the base step.
            /// </summary>
            public override void Execute()
            {
                oz.viewControlManager.SetToBackView();
                base.Execute();
            }
            /// <summary>
            /// Names the radial entry "Back View" and captions mnuBackView as "Back", four spaces
            /// and the hot-key string.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "Back View", base.GetHotKeyString(true));
                ((AnimationDesignForm)oz.mainForm).mnuBackView.Text = "Back    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuBackView);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Turns the active view to the left view.
        /// </summary>
        private class SetLeftViewOp : ShortCutViewOp
        {
            public SetLeftViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Left View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // Check state comes from mo.isLeftView.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isLeftView, false);
            }

            /// <summary>
            /// Calls SetToLeftView on oz.viewControlManager, then the base step.
            /// </summary>
            public override void Execute()
            {
                oz.viewControlManager.SetToLeftView();
                base.Execute();
            }

            /// <summary>
            /// For a hot-key string of "L", the radial "Left View" entry gets "L" and the menu
            /// reads "Left    L".
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "Left View", base.GetHotKeyString(true));
                ((AnimationDesignForm)oz.mainForm).mnuLeftView.Text = "Left    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuLeftView);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Turns the active view to the right view.
        /// </summary>
        private class SetRightViewOp : ShortCutViewOp
        {
            public SetRightViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Right View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // Check state comes from mo.isRightView.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isRightView, false);
            }

            /// <summary>
            /// Calls SetToRightView, then the base step.
            /// </summary>
            public override void Execute()
            {
                oz.viewControlManager.SetToRightView();
                base.Execute();
            }
            /// <summary>
            /// The radial entry name "Right View" must match what the radial menu expects for this
            /// entry. The form caption is built separately.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "Right View", base.GetHotKeyString(true));
                ((AnimationDesignForm)oz.mainForm).mnuRightView.Text = "Right    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuRightView);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Turns the active view to the top view.
        /// </summary>
        private class SetTopViewOp : ShortCutViewOp
        {
            public SetTopViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Top View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // Check state comes from mo.isTopView.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isTopView, false);
            }

            /// <summary>
            /// Calls SetToTopView, then the base step.
            /// </summary>
            public override void Execute()
            {
                oz.viewControlManager.SetToTopView();
                base.Execute();
            }
            /// <summary>
            /// Updates the "Top View" radial entry and the mnuTopView caption, then rebuilds
            /// relatedMenus to hold mnuTopView alone.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "Top View", base.GetHotKeyString(true));
                ((AnimationDesignForm)oz.mainForm).mnuTopView.Text = "Top    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuTopView);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Turns the active view to the bottom view. It is the last of the six standard-view ops.
        /// </summary>
        private class SetBottomViewOp : ShortCutViewOp
        {
            public SetBottomViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Bottom View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // Check state comes from mo.isBottomView.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isBottomView, false);
            }

            /// <summary>
            /// Calls SetToBottomView, then the base step.
            /// </summary>
            public override void Execute()
            {
                oz.viewControlManager.SetToBottomView();
                base.Execute();
            }

            /// <summary>
            /// Same pattern as the other standard views, for the "Bottom View" entry and
            /// mnuBottomView.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                oz.modelDesigner.SetRadialMenuHotKeyString("Views", "Bottom View", base.GetHotKeyString(true));
                ((AnimationDesignForm)oz.mainForm).mnuBottomView.Text = "Bottom    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuBottomView);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Switches to a custom perspective view through the view control manager.
        /// </summary>
        private class SetCustomPerspectiveViewOp : ShortCutViewOp
        {
            public SetCustomPerspectiveViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Custom View (Perspective)";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // The check reflects mo.isCustomView.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isCustomView, false);
            }

            /// <summary>
            /// Calls SetToCustomPerspectiveView, then the base step.
            /// </summary>
            public override void Execute()
            {
                oz.viewControlManager.SetToCustomPerspectiveView();
                base.Execute();
            }
            /// <summary>
            /// Unlike the standard-view ops, this override updates only the form menu. It makes no
            /// SetRadialMenuHotKeyString call.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)oz.mainForm).mnuCustomPerspective.Text = "Custom (Perspective)    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)oz.mainForm).mnuCustomPerspective);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Switches to a custom orthographic view. It does not override OnHotKeyChanged, so a
        /// hot-key change reaches only the base handling and no menu caption here is rewritten.
        /// </summary>
        private class SetCustomOrthographicViewOp : ShortCutViewOp
        {
            public SetCustomOrthographicViewOp(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Custom View (Orthographic)";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // The check reflects mo.isCustomViewOrthographic.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", mo.isCustomViewOrthographic, false);
            }

            /// <summary>
            /// Calls SetToCustomOrthographicView, then the base step.
            /// </summary>
            public override void Execute()
            {
                oz.viewControlManager.SetToCustomOrthographicView();
                base.Execute();
            }
        }

        /// <summary>
        /// Flips the current directional orthographic view to the opposite side, as the description
        /// says. It has no menu caption to keep in sync.
        /// </summary>
        private class FlipDirectionalOrthographicViewOp : ShortCutViewOp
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
                // The check reflects mo.isDirectionOrthographicView.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this,"", mo.isDirectionOrthographicView, false);
            }

            /// <summary>
            /// The flip is done entirely by FlipDirectionalOrthographicView; this op passes no
            /// direction of its own.
            /// </summary>
            public override void Execute()
            {
                oz.viewControlManager.FlipDirectionalOrthographicView();
                base.Execute();
            }
        }

        /// <summary>
        /// Sets clip planes for the selected viewport from six semicolon-separated input values.
        /// </summary>
        private class SetClipPlanesOp : ShortCutViewOp
        {
            public SetClipPlanesOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                // Its tool name starts with "P_", unlike every other op here, and it is the only
                // op in this file that sets input-parameter strings.
                this.toolName = "P_SetClipPlanes";
                this.description = "Set clip planes for selected viewport. If the input value is 0, it will be ignored.";
                this.canbeUserDisable = true;
                this.maxHotKeys = 4;
                this.hotKeyCanBeCustomized = true;
                this.executable = true;
                // Six fields in order: two bools, then four floats. Per the description, a float
                // given as 0 is ignored.
                this.strInputParamFormat = "AppAutoSet(bool); AppAutoSetFarPlane(bool); NearPlane(float); FarPlane(float); NearPlaneScale(float); FarPlaneScale(float)";
                // The sample holds six values lined up under the format fields: true, true and
                // four zeros. By the description, all four zero floats are ignored.
                this.strInputParamSample = "true;                        true;                                    0;                        0;                      0;                                 0";
            }

            /// <summary>
            /// Execute passes no values itself; it calls ViewportClipPlanes_Params and then the
            /// base step.
            /// </summary>
            public override void Execute()
            {
                oz.modelDesigner.ViewportClipPlanes_Params();
                base.Execute();
            }
        }
        #region Viewport Selection and Maximization Ops
        /// <summary>
        /// Selects the perspective viewport and maximizes it. The six ops in this region have no
        /// access modifier, so as nested types they are private like the rest.
        /// </summary>
        class SelectMaximizePerspectiveViewport : ShortCutViewOp
        {
            /// <summary>
            /// These constructors set only the shared settings: no radial check control and no menu
            /// caption override.
            /// </summary>
            public SelectMaximizePerspectiveViewport(AnimationDesignGraphicWindow graphicWindow)
                : base(graphicWindow)
            {
                toolName = "Select Maximize Perspective Viewport";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            /// <summary>
            /// Goes through mo.viewControlManager, whereas the view ops above go through
            /// oz.viewControlManager.
            /// </summary>
            public override void Execute()
            {
                mo.viewControlManager.SelectAndMaximizePerspectiveView();
                base.Execute();
            }
        }
        /// <summary>
        /// Selects the top viewport and maximizes it.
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

            /// <summary>
            /// Calls SelectAndMaximizeTopView, then the base step.
            /// </summary>
            public override void Execute()
            {
                mo.viewControlManager.SelectAndMaximizeTopView();
                base.Execute();
            }
        }
        /// <summary>
        /// Selects the bottom viewport and maximizes it.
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

            /// <summary>
            /// Calls SelectAndMaximizeBottomView, then the base step.
            /// </summary>
            public override void Execute()
            {
                mo.viewControlManager.SelectAndMaximizeBottomView();
                base.Execute();
            }
        }
        /// <summary>
        /// Selects the left viewport and maximizes it.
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

            /// <summary>
            /// Calls SelectAndMaximizeLeftView, then the base step.
            /// </summary>
            public override void Execute()
            {
                mo.viewControlManager.SelectAndMaximizeLeftView();
                base.Execute();
            }
        }
        /// <summary>
        /// Selects the right viewport and maximizes it.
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

            /// <summary>
            /// Calls SelectAndMaximizeRightView, then the base step.
            /// </summary>
            public override void Execute()
            {
                mo.viewControlManager.SelectAndMaximizeRightView();
                base.Execute();
            }
        }
        /// <summary>
        /// Selects the front viewport and maximizes it. It is the last op in this region.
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

            /// <summary>
            /// Calls SelectAndMaximizeFrontView, then the base step, the same order as every other
            /// Execute in this file.
            /// </summary>
            public override void Execute()
            {
                mo.viewControlManager.SelectAndMaximizeFrontView();
                base.Execute();
            }
        }
        #endregion
    }
}
