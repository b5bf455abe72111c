/*
 * Keyboard and mouse shortcut operations that steer the designer's viewports, each a
 * ShortCutViewOp subclass whose constructor sets its name and hotkey flags and whose Execute acts
 * on the owning window through mo and then calls base.Execute. The drag operations only store a
 * navigation mode on the window. View Snap computes a new camera from the current look direction
 * expressed in the directional view frame. The game mode keys and wheel simulators forward one
 * step or one notch to the cursor clerk or to the current modeling tool. The viewport selectors
 * turn a layout's viewport number into a present target index taken from arrays the form supplies.
 */
namespace LanlaNor.AnimationDesign
{
    using System.Windows.Forms;
    using SlimDX;

    // Viewport navigation commands of the designer window: the rotate/spin/pan/zoom drag operations
    // (their hotkey plus mouse button starts the navigation mode the cursor clerk follows), view snap
    // and flip, navigation space, game mode steps, viewport selection in the layouts, and the cancel,
    // wheel simulator and redirect modifier keys.
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Base of the view drag operations. Execute, run when the keys and mouse button match, sets
        /// the navigation mode of the selected viewport, which the cursor clerk applies while the
        /// mouse moves.
        /// </summary>
        public class ShortCutViewNavigateOp : ShortCutViewOp
        {
            /// <summary>
            /// Navigation mode copied into mo.viewNavigateType on Execute; it is fixed per subclass
            /// by the constructor argument, so each subclass differs only in name, mode and default
            /// button.
            /// </summary>
            protected AbstractGraphicWindow.ViewNavigateType navigateType;

            /// <summary>
            /// The given button becomes both mouseButton and mouseButtonOriginal, so the
            /// user-customizable button starts from the subclass's default. These ops also set
            /// usingMouseButton and canActivateWithZeroKey, which the modifier and snap ops below
            /// leave unset, so a mouse button forms part of their trigger.
            /// </summary>
            public ShortCutViewNavigateOp(AnimationDesignGraphicWindow graphicWindow, string name, AbstractGraphicWindow.ViewNavigateType navigateType, MouseButtons button) : base(graphicWindow)
            {
                toolName = name;
                this.navigateType = navigateType;
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                canActivateWithZeroKey = true;
                usingMouseButton = true;
                mouseButtonCanBeCustomized = true;
                mouseButton = button;
                mouseButtonOriginal = button;
                executable = true;
            }

            /// <summary>
            /// With no selected present target the mode is left as it was, but base.Execute still
            /// runs. No view is changed here; only the stored mode changes.
            /// </summary>
            public override void Execute()
            {
                if (mo.selectedPresentTarget != null)
                {
                    mo.viewNavigateType = navigateType;
                }
                base.Execute();
            }
        }

        /// <summary>
        /// The four primary ops have defaults of Left for rotate, Middle for pan and Right for
        /// zoom; spin has MouseButtons.None.
        /// </summary>
        public class ShortCutViewRotateOp : ShortCutViewNavigateOp
        {
            public ShortCutViewRotateOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Rotate", AbstractGraphicWindow.ViewNavigateType.Rotate, MouseButtons.Left) { }
        }

        public class ShortCutViewSpinOp : ShortCutViewNavigateOp
        {
            public ShortCutViewSpinOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Spin", AbstractGraphicWindow.ViewNavigateType.Spin, MouseButtons.None) { }
        }

        public class ShortCutViewPanOp : ShortCutViewNavigateOp
        {
            public ShortCutViewPanOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Pan", AbstractGraphicWindow.ViewNavigateType.Pan, MouseButtons.Middle) { }
        }

        public class ShortCutViewZoomOp : ShortCutViewNavigateOp
        {
            public ShortCutViewZoomOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Zoom", AbstractGraphicWindow.ViewNavigateType.Zoom, MouseButtons.Right) { }
        }

        /// <summary>
        /// The numbered 2 to 4 variants repeat the same four modes with MouseButtons.None, giving
        /// extra independently customizable bindings for each navigation type.
        /// </summary>
        public class ShortCutViewRotateOp2 : ShortCutViewNavigateOp
        {
            public ShortCutViewRotateOp2(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Rotate 2", AbstractGraphicWindow.ViewNavigateType.Rotate, MouseButtons.None) { }
        }

        public class ShortCutViewSpinOp2 : ShortCutViewNavigateOp
        {
            public ShortCutViewSpinOp2(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Spin 2", AbstractGraphicWindow.ViewNavigateType.Spin, MouseButtons.None) { }
        }

        public class ShortCutViewPanOp2 : ShortCutViewNavigateOp
        {
            public ShortCutViewPanOp2(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Pan 2", AbstractGraphicWindow.ViewNavigateType.Pan, MouseButtons.None) { }
        }

        public class ShortCutViewZoomOp2 : ShortCutViewNavigateOp
        {
            public ShortCutViewZoomOp2(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Zoom 2", AbstractGraphicWindow.ViewNavigateType.Zoom, MouseButtons.None) { }
        }

        public class ShortCutViewRotateOp3 : ShortCutViewNavigateOp
        {
            public ShortCutViewRotateOp3(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Rotate 3", AbstractGraphicWindow.ViewNavigateType.Rotate, MouseButtons.None) { }
        }

        public class ShortCutViewSpinOp3 : ShortCutViewNavigateOp
        {
            public ShortCutViewSpinOp3(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Spin 3", AbstractGraphicWindow.ViewNavigateType.Spin, MouseButtons.None) { }
        }

        public class ShortCutViewPanOp3 : ShortCutViewNavigateOp
        {
            public ShortCutViewPanOp3(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Pan 3", AbstractGraphicWindow.ViewNavigateType.Pan, MouseButtons.None) { }
        }

        public class ShortCutViewZoomOp3 : ShortCutViewNavigateOp
        {
            public ShortCutViewZoomOp3(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Zoom 3", AbstractGraphicWindow.ViewNavigateType.Zoom, MouseButtons.None) { }
        }

        public class ShortCutViewRotateOp4 : ShortCutViewNavigateOp
        {
            public ShortCutViewRotateOp4(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Rotate 4", AbstractGraphicWindow.ViewNavigateType.Rotate, MouseButtons.None) { }
        }

        public class ShortCutViewSpinOp4 : ShortCutViewNavigateOp
        {
            public ShortCutViewSpinOp4(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Spin 4", AbstractGraphicWindow.ViewNavigateType.Spin, MouseButtons.None) { }
        }

        public class ShortCutViewPanOp4 : ShortCutViewNavigateOp
        {
            public ShortCutViewPanOp4(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Pan 4", AbstractGraphicWindow.ViewNavigateType.Pan, MouseButtons.None) { }
        }

        public class ShortCutViewZoomOp4 : ShortCutViewNavigateOp
        {
            public ShortCutViewZoomOp4(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Zoom 4", AbstractGraphicWindow.ViewNavigateType.Zoom, MouseButtons.None) { }
        }

        // The auxiliary keys (comma, period, question mark) are held with the left button.
        public class ShortCutAuxiliaryViewRotateOp : ShortCutViewNavigateOp
        {
            public ShortCutAuxiliaryViewRotateOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "Auxiliary View Rotate", AbstractGraphicWindow.ViewNavigateType.Rotate, MouseButtons.Left) { }
        }

        public class ShortCutAuxiliaryViewPanOp : ShortCutViewNavigateOp
        {
            public ShortCutAuxiliaryViewPanOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "Auxiliary View Pan", AbstractGraphicWindow.ViewNavigateType.Pan, MouseButtons.Left) { }
        }

        public class ShortCutAuxiliaryViewZoomOp : ShortCutViewNavigateOp
        {
            public ShortCutAuxiliaryViewZoomOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "Auxiliary View Zoom", AbstractGraphicWindow.ViewNavigateType.Zoom, MouseButtons.Left) { }
        }

        /// <summary>
        /// Base of the keys that only modify another action while held (snap on rotating, redirect):
        /// the code that runs that action reads their enabled state and hotkey.
        /// </summary>
        public class ShortCutViewModifierOp : ShortCutViewOp
        {
            /// <summary>
            /// Unlike the navigate ops, executable is false and no mouse button fields are set, so
            /// pressing the key runs nothing here. Each subclass passes only a name, and the
            /// behaviour lies wholly with the code that reads its state.
            /// </summary>
            public ShortCutViewModifierOp(AnimationDesignGraphicWindow graphicWindow, string name) : base(graphicWindow)
            {
                toolName = name;
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = false;
            }
        }

        public class ShortCutViewSnapOnRotatingOp : ShortCutViewModifierOp
        {
            public ShortCutViewSnapOnRotatingOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Snap On Rotating") { }
        }

        public class ShortCutViewSnapOnRotatingViewTypeMaintainedOp : ShortCutViewModifierOp
        {
            public ShortCutViewSnapOnRotatingViewTypeMaintainedOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "View Snap On Rotating (View Type Maintained)") { }
        }

        public class ShortCutRedirectModifierOp : ShortCutViewModifierOp
        {
            public ShortCutRedirectModifierOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "Redirect Modifier") { }
        }

        /// <summary>
        /// Snaps the selected view to the nearest axis direction of the directional view frame: as
        /// that axis view, or, with the view type maintained, keeping its type and projection.
        /// </summary>
        public class ShortCutViewSnapOp : ShortCutViewOp
        {
            /// <summary>
            /// False in this class and set true only by ShortCutViewSnapViewTypeMaintainedOp. It
            /// chooses between the SetTo...View calls and recomputing the camera in place.
            /// </summary>
            protected bool viewTypeMaintained;

            public ShortCutViewSnapOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "View Snap";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                AbstractGraphicWindow.PresentTarget ptv = mo.selectedPresentTarget;
                // With no selected target, or a 2D pan-zoom target, nothing is snapped and only
                // base.Execute runs.
                if (ptv != null && !ptv.Is2DPanZoom)
                {
                    // Edit > Preference: the navigation space follows the workplane's visibility.
                    if (AnimationDesignGraphicWindow.AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible)
                    {
                        // The frame must be set before GetDirectionalViewDefinitionMatrix2 reads
                        // it below, otherwise the snap would use the previous navigation space.
                        // This overrides any earlier Set View Navigation Space choice whenever the
                        // preference is on.
                        if (mo.workPlane.visible) mo.viewControlManager.SetWorkplaneSpaceDirectionalViewDefinitionMatrix();
                        else mo.viewControlManager.SetWorldSpaceDirectionalViewDefinitionMatrix();
                    }
                    Matrix definition = AbstractGraphicWindow.PresentTarget.GetDirectionalViewDefinitionMatrix2(ptv);
                    // The frame's rows are its axes, so the look direction in the frame is its dot with each row.
                    Vector3 lookWorld = ptv.vEyeLookAtPt - ptv.vEyePt;
                    Vector3 look = new Vector3(
                        Vector3.Dot(lookWorld, new Vector3(definition.M11, definition.M12, definition.M13)),
                        Vector3.Dot(lookWorld, new Vector3(definition.M21, definition.M22, definition.M23)),
                        Vector3.Dot(lookWorld, new Vector3(definition.M31, definition.M32, definition.M33)));
                    // The component with the largest magnitude picks the snap axis. Because the
                    // tests use >=, ties go to X before Y and Y before Z, so a look of (1, 1, 0.5)
                    // snaps to X.
                    float ax = System.Math.Abs(look.X), ay = System.Math.Abs(look.Y), az = System.Math.Abs(look.Z);
                    AbstractGraphicWindow.ViewType viewType;
                    // Up defaults to frame Y. It is replaced only in the Y branch, where an up
                    // parallel to the look direction would leave the view orientation undefined.
                    Vector3 axis, up = new Vector3(0.0f, 1.0f, 0.0f);
                    if (ax >= ay && ax >= az)
                    {
                        // The sign decides the view: a positive X look gives Left and a negative
                        // one Right. The other branches follow the same pattern, giving Bottom or
                        // Top for Y and Front or Back for Z.
                        viewType = look.X > 0 ? AbstractGraphicWindow.ViewType.Left : AbstractGraphicWindow.ViewType.Right;
                        axis = new Vector3(System.Math.Sign(look.X), 0, 0);
                    }
                    else if (ay >= az)
                    {
                        // Worked case: a look of (0.2, -0.9, 0.3) has ay = 0.9 as the largest, so
                        // viewType is Top, axis is (0, -1, 0) and up is (0, 0, 1).
                        viewType = look.Y > 0 ? AbstractGraphicWindow.ViewType.Bottom : AbstractGraphicWindow.ViewType.Top;
                        axis = new Vector3(0, System.Math.Sign(look.Y), 0);
                        up = new Vector3(0.0f, 0.0f, -System.Math.Sign(look.Y));
                    }
                    else
                    {
                        viewType = look.Z > 0 ? AbstractGraphicWindow.ViewType.Front : AbstractGraphicWindow.ViewType.Back;
                        axis = new Vector3(0, 0, System.Math.Sign(look.Z));
                    }

                    // Without view type maintained, the view manager's preset axis view replaces
                    // the camera. The switch default covers Back, the only value left.
                    if (!viewTypeMaintained)
                    {
                        switch (viewType)
                        {
                            case AbstractGraphicWindow.ViewType.Left: mo.viewControlManager.SetToLeftView(); break;
                            case AbstractGraphicWindow.ViewType.Right: mo.viewControlManager.SetToRightView(); break;
                            case AbstractGraphicWindow.ViewType.Top: mo.viewControlManager.SetToTopView(); break;
                            case AbstractGraphicWindow.ViewType.Bottom: mo.viewControlManager.SetToBottomView(); break;
                            case AbstractGraphicWindow.ViewType.Front: mo.viewControlManager.SetToFrontView(); break;
                            default: mo.viewControlManager.SetToBackView(); break;
                        }
                    }
                    else
                    {
                        // The current view parameters of the selected index are recorded before
                        // the camera is overwritten below.
                        mo.viewControlManager.RecordViewParemeters(mo.SelectedPresentTargetIndex);
                        // Keeps the eye-to-focus distance but never lets it reach zero. If the eye
                        // sat on the focus point, the new eye would coincide with the look-at
                        // point and give no look direction.
                        float distance = System.Math.Max(1e-5f, (ptv.vEyePt - ptv.vEyeLookAtPt).Length());
                        // TransformNormal sums the vector's components times the definition's
                        // rows, mirroring the dot products above. A frame-space axis such as (0,
                        // -1, 0) therefore becomes the negated second row in world space.
                        axis = Vector3.TransformNormal(axis, definition);
                        up = Vector3.TransformNormal(up, definition);
                        // The eye moves to distance units behind the focus point along the snapped
                        // axis. The look-at point and distance stay put and only the direction
                        // snaps, since lookAt minus eye equals distance times axis.
                        ptv.CalculateViewMatrix(ptv.vEyeLookAtPt - distance * axis, ptv.vEyeLookAtPt, up);
                        ptv.SetAutoViewPlanePosition();
                        mo.OnViewChanged();
                        mo.UpdateAllViews();
                    }
                    // Set in both branches, after the view has changed, so the cursor clerk can
                    // tell that the current view came from a snap.
                    ptv.cursorClerk.viewSetBySnapView = true;
                }
                base.Execute();
            }
        }

        public class ShortCutViewSnapViewTypeMaintainedOp : ShortCutViewSnapOp
        {
            public ShortCutViewSnapViewTypeMaintainedOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "View Snap (View Type Maintained)";
                // Only the name and the flag differ, so Execute takes the in-place branch that
                // keeps the view type.
                viewTypeMaintained = true;
            }
        }

        /// <summary>
        /// Turns the selected view round to look from the other side of its focus point: an axis
        /// view becomes its opposite axis view, a free view moves its eye through the focus point.
        /// </summary>
        public class ShortCutViewFlipViewDirection : ShortCutViewOp
        {
            public ShortCutViewFlipViewDirection(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Flip View Direction";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // No null check here: all the work, including the handling of a missing selected
                // view, is left to FlipSelectedViewDirection on the window.
                mo.FlipSelectedViewDirection();
                base.Execute();
            }
        }

        /// <summary>
        /// Runs the same Execute as ShortCutViewFlipViewDirection under a second name, so both can
        /// carry their own hotkeys.
        /// </summary>
        public class ShortCutViewFlipDirectionOp : ShortCutViewFlipViewDirection
        {
            public ShortCutViewFlipDirectionOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "View Flip Direction";
            }
        }

        public class ShortCutViewToggleVewRotateSpinOnOff : ShortCutViewCheckMenuOp
        {
            /// <summary>
            /// Binds to the form's rotate/spin menu item through ShortCutViewCheckMenuOp. The
            /// window's mainForm must be an AnimationDesignForm, or the cast throws while the op is
            /// being built.
            /// </summary>
            public ShortCutViewToggleVewRotateSpinOnOff(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuRotatSpinViewOn) { }
        }

        public class ShortCutViewSetNavigationSpaceWorkplane : ShortCutViewOp
        {
            public ShortCutViewSetNavigationSpaceWorkplane(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Set View Navigation Space To Workplane";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Only the frame changes, not the current view. It takes effect in later snaps and
                // navigation, unless the workplane-visibility preference in View Snap replaces it.
                mo.viewControlManager.SetWorkplaneSpaceDirectionalViewDefinitionMatrix();
                base.Execute();
            }
        }

        public class ShortCutViewSetNavigationSpaceWorld : ShortCutViewOp
        {
            public ShortCutViewSetNavigationSpaceWorld(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Set View Navigation Space To World";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // The world-space counterpart of the workplane op above, with the same timing and
                // the same possible override by View Snap.
                mo.viewControlManager.SetWorldSpaceDirectionalViewDefinitionMatrix();
                base.Execute();
            }
        }

        /// <summary>
        /// Base of the game mode keys: while game mode navigation is checked, each press moves the
        /// selected view one step (scaled by the cursor clerk's game mode speed).
        /// </summary>
        public class ShortCutGameModeNavigationOp : ShortCutViewOp
        {
            public ShortCutGameModeNavigationOp(AnimationDesignGraphicWindow graphicWindow, string name) : base(graphicWindow)
            {
                toolName = name;
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            /// <summary>
            /// Matching depends on the game mode menu item being checked. Execute tests it again
            /// itself, so a direct call outside game mode moves nothing.
            /// </summary>
            public override bool ModeMatched()
            {
                return ((AnimationDesignForm)mo.mainForm).mnuGameModeNavigationEnabled.Checked;
            }

            public override void Execute()
            {
                // Both game mode and a selected target are required. Otherwise no move and no
                // redraw happen, though base.Execute still runs.
                if (ModeMatched() && mo.selectedPresentTarget != null)
                {
                    Move(mo.selectedPresentTarget.cursorClerk);
                    mo.UpdateAllViews();
                }
                base.Execute();
            }

            /// <summary>
            /// The base does nothing. Each subclass calls one cursor clerk move with a step of
            /// 1.0f.
            /// </summary>
            protected virtual void Move(AbstractGraphicWindow.CursorClerk cursorClerk)
            {
            }
        }

        /// <summary>
        /// Tool names describe the motion rather than the key: the arrows map to forward, backward,
        /// left and right, and Page Up and Page Down to up and down.
        /// </summary>
        public class ShortCutGameModeNavigationUpArrow : ShortCutGameModeNavigationOp
        {
            public ShortCutGameModeNavigationUpArrow(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "Game Mode Navigation Forward") { }
            protected override void Move(AbstractGraphicWindow.CursorClerk cursorClerk) { cursorClerk.MoveViewForward(1.0f); }
        }

        public class ShortCutGameModeNavigationDownArrow : ShortCutGameModeNavigationOp
        {
            public ShortCutGameModeNavigationDownArrow(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "Game Mode Navigation Backward") { }
            protected override void Move(AbstractGraphicWindow.CursorClerk cursorClerk) { cursorClerk.MoveViewBackward(1.0f); }
        }

        public class ShortCutGameModeNavigationLeftArrow : ShortCutGameModeNavigationOp
        {
            public ShortCutGameModeNavigationLeftArrow(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "Game Mode Navigation Left") { }
            protected override void Move(AbstractGraphicWindow.CursorClerk cursorClerk) { cursorClerk.MoveViewLeft(1.0f); }
        }

        public class ShortCutGameModeNavigationRightArrow : ShortCutGameModeNavigationOp
        {
            public ShortCutGameModeNavigationRightArrow(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "Game Mode Navigation Right") { }
            protected override void Move(AbstractGraphicWindow.CursorClerk cursorClerk) { cursorClerk.MoveViewRight(1.0f); }
        }

        public class ShortCutGameModeNavigationPageUp : ShortCutGameModeNavigationOp
        {
            public ShortCutGameModeNavigationPageUp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "Game Mode Navigation Up") { }
            protected override void Move(AbstractGraphicWindow.CursorClerk cursorClerk) { cursorClerk.MoveViewUp(1.0f); }
        }

        public class ShortCutGameModeNavigationPageDown : ShortCutGameModeNavigationOp
        {
            public ShortCutGameModeNavigationPageDown(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, "Game Mode Navigation Down") { }
            protected override void Move(AbstractGraphicWindow.CursorClerk cursorClerk) { cursorClerk.MoveViewDown(1.0f); }
        }

        /// <summary>Escape: a running StreamLine tool ends, else the current modeling tool cancels its running action.</summary>
        public class ShortCutActionCancelOp : ShortCutViewOp
        {
            public ShortCutActionCancelOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Action Cancel";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // DropTool is called first on every press, even when there is no current
                // operation. Only when it returns false is the current operation cancelled and the
                // views redrawn, so a press does one or the other, never both.
                if (!mo.modelDesigner.streamLineEngine.DropTool() && mo.modelDesigner.CurrentOperation != null)
                {
                    mo.modelDesigner.CurrentOperation.OnActionCancelPerformed();
                    mo.UpdateAllViews();
                }
                base.Execute();
            }
        }

        /// <summary>
        /// Sends one wheel notch (up or down) at the cursor to the current modeling tool, for the
        /// tools' wheel events without a wheel.
        /// </summary>
        public class ShortCutWMBUpSimulatorOp : ShortCutViewOp
        {
            /// <summary>
            /// 120 is the standard Windows wheel delta for one notch. The down simulator sets -120,
            /// so each press equals exactly one notch.
            /// </summary>
            protected int delta = 120;

            public ShortCutWMBUpSimulatorOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "WMB Up Simulator";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                AbstractGraphicWindow.PresentTarget ptv = mo.selectedPresentTarget;
                // Needs a selected target, a model designer and a current operation. Otherwise the
                // press sends no event.
                if (ptv != null && mo.modelDesigner != null && mo.modelDesigner.CurrentOperation != null)
                {
                    // No buttons and zero clicks, placed at the cursor clerk's current position,
                    // so the tool sees the wheel at the last known cursor point.
                    MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, ptv.cursorClerk.XCurrent, ptv.cursorClerk.YCurrent, delta);
                    // The selected target's render target is passed as the sender, as a real wheel
                    // event over that viewport would be.
                    mo.modelDesigner.CurrentOperation.OnMouseWheel(ptv.renderTarget, e);
                    mo.UpdateAllViews();
                }
                base.Execute();
            }
        }

        public class ShortCutWMBDownSimulatorOp : ShortCutWMBUpSimulatorOp
        {
            public ShortCutWMBDownSimulatorOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "WMB Down Simulator";
                delta = -120;
            }
        }

        /// <summary>
        /// Base of the commands that select viewport N (from 1) of a layout: when that layout is
        /// shown, its N-th viewport becomes the selected one.
        /// </summary>
        public class SelectViewportInLayoutOp : ShortCutViewOp
        {
            /// <summary>
            /// One-based viewport number within the layout, 1 to 4 in the concrete subclasses
            /// below. Execute subtracts 1 to index the layout array.
            /// </summary>
            protected int viewportNo;

            public SelectViewportInLayoutOp(AnimationDesignGraphicWindow graphicWindow, string layoutName, int viewportNo) : base(graphicWindow)
            {
                this.viewportNo = viewportNo;
                // For example, the Four View layout with viewportNo 2 is named "Select Viewport 2
                // In Four View Layout".
                toolName = "Select Viewport " + viewportNo + " In " + layoutName + " Layout";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            /// <summary>Present target indices of the layout's viewports, or null when the layout is not shown.</summary>
            protected virtual int[] GetLayoutViewports(AnimationDesignForm form)
            {
                // The base has no layout, so Execute selects nothing unless a subclass overrides
                // this.
                return null;
            }

            public override void Execute()
            {
                int[] viewports = GetLayoutViewports((AnimationDesignForm)mo.mainForm);
                // A null array, meaning the layout is not shown, or a viewport number past the
                // array's end leaves the selection as it is.
                if (viewports != null && viewportNo - 1 < viewports.Length)
                {
                    int index = viewports[viewportNo - 1];
                    // Entries outside the present target list, including -1, are skipped. This
                    // covers layout slots that hold no target.
                    if (index > -1 && index < mo.presentTargets.Count)
                    {
                        // Goes through the SelectedPresentTarget property rather than a field,
                        // then redraws all views.
                        mo.SelectedPresentTarget = mo.presentTargets[index];
                        mo.UpdateAllViews();
                    }
                }
                base.Execute();
            }
        }

        /// <summary>In the one-view layout, viewport N is shown alone and selected.</summary>
        public class SelectViewportInOneViewLayoutOp : SelectViewportInLayoutOp
        {
            public SelectViewportInOneViewLayoutOp(AnimationDesignGraphicWindow graphicWindow, int viewportNo) : base(graphicWindow, "One View", viewportNo) { }

            protected override int[] GetLayoutViewports(AnimationDesignForm form)
            {
                // Null when the one-view layout is inactive or viewportNo exceeds the number of
                // present targets, so Execute does nothing then.
                if (!form.isLayout_One.value || viewportNo - 1 >= mo.presentTargets.Count)
                    return null;
                // Writes the zero-based target index into the first slot of the form's one-view
                // array, which changes the form's state before Execute reads the array.
                form.viewPortLayout_One[0] = viewportNo - 1;
                return form.viewPortLayout_One;
            }
        }

        public class SelectViewportInFourViewLayoutOp : SelectViewportInLayoutOp
        {
            public SelectViewportInFourViewLayoutOp(AnimationDesignGraphicWindow graphicWindow, int viewportNo) : base(graphicWindow, "Four View", viewportNo) { }

            protected override int[] GetLayoutViewports(AnimationDesignForm form)
            {
                // Uses the form's four-view array only while that layout flag is set; otherwise
                // null stops the selection.
                return form.isLayout_Four.value ? form.FourViewLayoutViewports : null;
            }
        }

        public class SelectViewportInThreeViewLayoutOp : SelectViewportInLayoutOp
        {
            public SelectViewportInThreeViewLayoutOp(AnimationDesignGraphicWindow graphicWindow, int viewportNo) : base(graphicWindow, "Three View", viewportNo) { }

            protected override int[] GetLayoutViewports(AnimationDesignForm form)
            {
                // No layout flag is checked here, unlike the four-view op. Whether anything is
                // selected depends only on what the form's property returns, with null skipping
                // it.
                return form.ThreeViewLayoutViewports;
            }
        }

        public class SelectViewportInTwoViewLayoutOp : SelectViewportInLayoutOp
        {
            public SelectViewportInTwoViewLayoutOp(AnimationDesignGraphicWindow graphicWindow, int viewportNo) : base(graphicWindow, "Two View", viewportNo) { }

            protected override int[] GetLayoutViewports(AnimationDesignForm form)
            {
                // Same as the three-view case: the form's property alone decides, and null means
                // nothing is selected.
                return form.TwoViewLayoutViewports;
            }
        }

        /// <summary>
        /// One concrete class per viewport number: 1 to 4 for the one- and four-view layouts, 1 to
        /// 3 for three-view and 1 to 2 for two-view. Each passes only its number.
        /// </summary>
        public class SelectViewportInOneViewLayout_1 : SelectViewportInOneViewLayoutOp { public SelectViewportInOneViewLayout_1(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 1) { } }
        public class SelectViewportInOneViewLayout_2 : SelectViewportInOneViewLayoutOp { public SelectViewportInOneViewLayout_2(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 2) { } }
        public class SelectViewportInOneViewLayout_3 : SelectViewportInOneViewLayoutOp { public SelectViewportInOneViewLayout_3(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 3) { } }
        public class SelectViewportInOneViewLayout_4 : SelectViewportInOneViewLayoutOp { public SelectViewportInOneViewLayout_4(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 4) { } }
        public class SelectViewportInFourViewLayout_1 : SelectViewportInFourViewLayoutOp { public SelectViewportInFourViewLayout_1(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 1) { } }
        public class SelectViewportInFourViewLayout_2 : SelectViewportInFourViewLayoutOp { public SelectViewportInFourViewLayout_2(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 2) { } }
        public class SelectViewportInFourViewLayout_3 : SelectViewportInFourViewLayoutOp { public SelectViewportInFourViewLayout_3(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 3) { } }
        public class SelectViewportInFourViewLayout_4 : SelectViewportInFourViewLayoutOp { public SelectViewportInFourViewLayout_4(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 4) { } }
        public class SelectViewportInThreeViewLayout_1 : SelectViewportInThreeViewLayoutOp { public SelectViewportInThreeViewLayout_1(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 1) { } }
        public class SelectViewportInThreeViewLayout_2 : SelectViewportInThreeViewLayoutOp { public SelectViewportInThreeViewLayout_2(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 2) { } }
        public class SelectViewportInThreeViewLayout_3 : SelectViewportInThreeViewLayoutOp { public SelectViewportInThreeViewLayout_3(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 3) { } }
        public class SelectViewportInTwoViewLayout_1 : SelectViewportInTwoViewLayoutOp { public SelectViewportInTwoViewLayout_1(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 1) { } }
        public class SelectViewportInTwoViewLayout_2 : SelectViewportInTwoViewLayoutOp { public SelectViewportInTwoViewLayout_2(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, 2) { } }
    }
}
