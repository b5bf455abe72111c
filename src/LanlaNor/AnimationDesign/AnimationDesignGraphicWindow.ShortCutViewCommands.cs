/*
 * Each nested class is one shortcut command. Its constructor sets the tool name and flags. Execute
 * does the job and then calls base.Execute, except in ShortCutViewCheckMenuOp. OnHotKeyChanged
 * rewrites a menu caption as a fixed label plus the hotkey string, rebuilds relatedMenus, and then
 * calls the base. ExecuteMenuItemTool searches relatedMenus to run a command from its menu item.
 * ShortCutViewportMenuOp takes its menu item as a constructor argument, and
 * ShortCutViewCheckMenuOp flips that item's check state. The manipulator X, Y and Z alignments and
 * ToggleTopMenuVisible bind no menu item here.
 */
namespace LanlaNor.AnimationDesign
{
    using System.Collections;

    // Viewport, layout, undo and settings commands of the designer window. Each runs the window,
    // view control manager or form method that does the job, and shows its hotkey on its menu item.
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Switches the form to the four-viewport layout. This command and the three three-view
        /// commands are the only ones that give the radial check control a form layout member
        /// instead of a menu item.
        /// </summary>
        class SetFourViewsOp : ShortCutViewOp
        {
            /// <summary>
            /// The constructor reads mo.mainForm and casts it. The window's main form must
            /// therefore be an AnimationDesignForm and already set when the command is built, or
            /// the cast or the member access throws.
            /// </summary>
            public SetFourViewsOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Layout Four Views";
                canbeUserDisable = true;
                // Up to four hotkeys, user-changeable, and the command can be disabled by the
                // user. Every constructor in this file sets these same four values, either
                // directly or through ShortCutViewportMenuOp.
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // The check control gets the form's isLayout_Four member where the toggle commands
                // further down pass a menu item. The three three-view commands build theirs the
                // same way, each with its own layout member.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)mo.mainForm).isLayout_Four, false, null, true);
            }

            public override void Execute()
            {
                ((AnimationDesignForm)mo.mainForm).SetLayout_Four();
                // base.Execute runs after the layout has changed. Every Execute in this file keeps
                // that order except ShortCutViewCheckMenuOp's, which never calls the base.
                base.Execute();
            }

            /// <summary>
            /// The caption is rebuilt from a fixed label, four spaces and GetHotKeyString(true). If
            /// that string were "F4", the item would read "Four Views    F4". Because the label is
            /// a literal, any text set on the item elsewhere is replaced on the next hotkey change.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuFourViews.Text = "Four Views    " + base.GetHotKeyString(true);
                // A new list replaces relatedMenus on every change. Afterwards it holds exactly
                // this one item, so ExecuteMenuItemTool finds this command when that item is
                // passed in.
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuFourViews);
                // Called last, so the base step sees the caption and relatedMenus already updated.
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Same shape as SetFourViewsOp, for the top three-view layout. It uses its own
        /// isLayout_ThreeTop member, its own form method and the mnuThreeViewsTop item.
        /// </summary>
        class SetThreeViewsTopOp : ShortCutViewOp
        {
            public SetThreeViewsTopOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Layout Three Views (Top)";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // Like the four-view command, the radial check is tied to a form layout member,
                // here isLayout_ThreeTop, not to the menu item whose caption OnHotKeyChanged
                // rewrites.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)mo.mainForm).isLayout_ThreeTop, false, null, true);
            }

            public override void Execute()
            {
                ((AnimationDesignForm)mo.mainForm).SetLayout_ThreeTop();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuThreeViewsTop.Text = "Three Views (Top)    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuThreeViewsTop);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Bottom three-view layout. Apart from the form member, method and menu item, it matches
        /// SetThreeViewsTopOp line for line, so a change to the pattern has to be made in each of
        /// the four layout commands.
        /// </summary>
        class SetThreeViewsBottomOp : ShortCutViewOp
        {
            public SetThreeViewsBottomOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Layout Three Views (Bottom)";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)mo.mainForm).isLayout_ThreeBottom, false, null, true);
            }

            public override void Execute()
            {
                ((AnimationDesignForm)mo.mainForm).SetLayout_ThreeBottom();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuThreeViewsBottom.Text = "Three Views (Bottom)    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuThreeViewsBottom);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Left three-view layout, through SetLayout_ThreeLeft and the mnuThreeViewsLeft item. The
        /// radial check uses isLayout_ThreeLeft.
        /// </summary>
        class SetThreeViewsLeftOp : ShortCutViewOp
        {
            public SetThreeViewsLeftOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Layout Three Views (Left)";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)mo.mainForm).isLayout_ThreeLeft, false, null, true);
            }

            public override void Execute()
            {
                ((AnimationDesignForm)mo.mainForm).SetLayout_ThreeLeft();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuThreeViewsLeft.Text = "Three Views (Left)    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuThreeViewsLeft);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// There are four best-fit commands. Between them they cover two window methods,
        /// SetBestFitView and SetBestFitAllView, each called once with false and once with true.
        /// </summary>
        class BestFitViewOp : ShortCutViewOp
        {
            public BestFitViewOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Best Fit";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Passing false here and true in BestFitViewOpAllViewPorts is the only difference
                // between the two commands. The tool name of the true case says it covers all
                // viewports.
                mo.SetBestFitView(false);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuBestFit.Text = "Best Fit    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuBestFit);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Same as BestFitViewOp but through SetBestFitAllView. Its false call pairs with
        /// BestFitAllViewOpAllViewPorts, which passes true.
        /// </summary>
        class BestFitAllViewOp : ShortCutViewOp
        {
            public BestFitAllViewOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Best Fit All";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.SetBestFitAllView(false);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuBestFitAll.Text = "Best Fit All    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuBestFitAll);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Calls SetBestFitView(true). Its item, mnuBestFitAllViews, is separate from
        /// mnuBestFitAll, which belongs to BestFitAllViewOp despite the similar name.
        /// </summary>
        class BestFitViewOpAllViewPorts : ShortCutViewOp
        {
            public BestFitViewOpAllViewPorts(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Best Fit (All Viewports)";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.SetBestFitView(true);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuBestFitAllViews.Text = "Best Fit (All Viewports)    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuBestFitAllViews);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Calls SetBestFitAllView(true) and owns the mnuBestFitAllAllViews item.
        /// </summary>
        class BestFitAllViewOpAllViewPorts : ShortCutViewOp
        {
            public BestFitAllViewOpAllViewPorts(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Best Fit All (All Viewports)";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.SetBestFitAllView(true);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuBestFitAllAllViews.Text = "Best Fit All (All Viewports)    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuBestFitAllAllViews);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// One command covers both directions named in its tool name. SwitchSingleMultyWindow is
        /// called the same way every time, so that method, not this one, decides whether the
        /// viewport is minimized or maximized.
        /// </summary>
        class Minimize_Maximize_WindowOp : ShortCutViewOp
        {
            public Minimize_Maximize_WindowOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Minimize/Maximize Viewport";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.SwitchSingleMultyWindow();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuMinMaxViewport.Text = "Minimize/Maximize Viewport    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuMinMaxViewport);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Goes through the view control manager, not the window. The same call serves both styles
        /// in the tool name, so the manager decides which way to switch.
        /// </summary>
        class PerspectiveOrthographicViewOp : ShortCutViewOp
        {
            public PerspectiveOrthographicViewOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Perspective/Orthographic View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // The reset, view undo/redo and viewport copy/paste commands below also go through
                // this manager.
                mo.viewControlManager.SwithViewStyle();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuPerspectiveOrthographicView.Text = "Perspective/Orthographic View    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuPerspectiveOrthographicView);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Calls ToggleFullscreen with no argument every time, so entering and leaving full screen
        /// are decided inside that window method.
        /// </summary>
        class ToggleFullScreenOp : ShortCutViewOp
        {
            public ToggleFullScreenOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Toggle Full Screen";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.ToggleFullscreen();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuToggleFullScreen.Text = "Toggle Full Screen    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuToggleFullScreen);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Paired with CycleCameraOpDown. Each calls its own window method and owns its own menu
        /// item and hotkeys.
        /// </summary>
        class CycleCameraOpUp : ShortCutViewOp
        {
            public CycleCameraOpUp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Cycle Camera Up";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.CycleCameraUp();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuCycleCameraUp.Text = "Cycle Camera Up    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuCycleCameraUp);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Counterpart of CycleCameraOpUp, through CycleCameraDown and mnuCycleCameraDown.
        /// </summary>
        class CycleCameraOpDown : ShortCutViewOp
        {
            public CycleCameraOpDown(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Cycle Camera Down";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.CycleCameraDown();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuCycleCameraDown.Text = "Cycle Camera Down    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuCycleCameraDown);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Scene undo through the window's OnKeyUndo handler. View changes have their own undo in
        /// ShortCutUndoViewOp, which goes to the view control manager instead.
        /// </summary>
        class ShortCutUndoOp : ShortCutViewOp
        {
            public ShortCutUndoOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Undo";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.OnKeyUndo();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuUndo.Text = "Undo    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuUndo);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Counterpart of ShortCutUndoOp, through the window's OnKeyRedo handler.
        /// </summary>
        class ShortCutRedoOp : ShortCutViewOp
        {
            public ShortCutRedoOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Redo";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.OnKeyRedo();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuRedo.Text = "Redo    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuRedo);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Calls ShowUndoStack rather than OnKeyUndo. The redo side has its own command,
        /// ShortCutRedoStackOp.
        /// </summary>
        class ShortCutUndoStackOp : ShortCutViewOp
        {
            public ShortCutUndoStackOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Undo Stack";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.ShowUndoStack();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuUndoStack.Text = "Undo Stack    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuUndoStack);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Counterpart of ShortCutUndoStackOp, through ShowRedoStack and the mnuRedoStack item.
        /// </summary>
        class ShortCutRedoStackOp : ShortCutViewOp
        {
            public ShortCutRedoStackOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Redo Stack";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.ShowRedoStack();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuRedoStack.Text = "Redo Stack    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuRedoStack);
                base.OnHotKeyChanged();
            }
        }

        class ShortCutUndoViewOp : ShortCutViewOp
        {
            public ShortCutUndoViewOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Undo View Change";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // This undo step belongs to the view control manager and is separate from the
                // scene undo of ShortCutUndoOp.
                mo.viewControlManager.UndoViewChange();
                base.Execute();
            }

            /// <summary>
            /// The caption says "Undo View" while the tool name in the hotkey lists is "Undo View
            /// Change". The item is menuUndoView, which has no mnu prefix.
            /// </summary>
            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).menuUndoView.Text = "Undo View    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).menuUndoView);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Counterpart of ShortCutUndoViewOp, through RedoViewChange, with the menuRedoView item
        /// and the caption "Redo View".
        /// </summary>
        class ShortCutRedoViewOp : ShortCutViewOp
        {
            public ShortCutRedoViewOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Redo View Change";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.viewControlManager.RedoViewChange();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).menuRedoView.Text = "Redo View    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).menuRedoView);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Tool name and caption are both "Refresh", while the window call is RefreshAnimation and
        /// the item is mnuRefreshAnimation.
        /// </summary>
        class ShortCutRefresh : ShortCutViewOp
        {
            public ShortCutRefresh(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Refresh";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.RefreshAnimation();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuRefreshAnimation.Text = "Refresh    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuRefreshAnimation);
                base.OnHotKeyChanged();
            }
        }

        class ShortCutRepeatLastCommand : ShortCutViewOp
        {
            public ShortCutRepeatLastCommand(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Repeat Last Command";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Nothing in this command records or chooses the command to repeat. That choice
                // lies entirely with RepeatLastCommandExecution.
                mo.RepeatLastCommandExecution();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuRepeatLastCommand.Text = "Repeat Last Command    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuRepeatLastCommand);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Taking and saving a snapshot are separate window calls, TakeScreenSnapShot and
        /// SaveScreenSnapShot, each with its own item. The captions drop the word "Screen" from the
        /// tool names.
        /// </summary>
        class ScreenSnapShotOp : ShortCutViewOp
        {
            public ScreenSnapShotOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Take Screen Snapshot";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.TakeScreenSnapShot();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuTakeSnapShot.Text = "Take Snapshot    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuTakeSnapShot);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Counterpart of ScreenSnapShotOp, through SaveScreenSnapShot and the mnuSaveSnapshot
        /// item.
        /// </summary>
        class ScreenSaveSnapShotOp : ShortCutViewOp
        {
            public ScreenSaveSnapShotOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Save Screen Snapshot";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.SaveScreenSnapShot();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuSaveSnapshot.Text = "Save Snapshot    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuSaveSnapshot);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Paired with LoadDefaultSettings. This one calls SavePreferenceSettings_Default, the
        /// other ApplyPreferenceSettings_Default.
        /// </summary>
        class SaveDefaultSettings : ShortCutViewOp
        {
            public SaveDefaultSettings(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Save Default Settings";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.SavePreferenceSettings_Default();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuSaveDefaultSettings.Text = "Save Default Settings    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuSaveDefaultSettings);
                base.OnHotKeyChanged();
            }
        }

        class LoadDefaultSettings : ShortCutViewOp
        {
            public LoadDefaultSettings(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Load Default Settings";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.ApplyPreferenceSettings_Default();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuLoadDefaultSettings.Text = "Load Default Settings    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuLoadDefaultSettings);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Calls ResetUserSettingsCore, the same method as the Rocket3D Restore Pre-Settings
        /// command. Only this one owns a menu caption, mnuResetUISettings.
        /// </summary>
        class ResetUISettings : ShortCutViewOp
        {
            public ResetUISettings(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Reset UI Settings";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.ResetUserSettingsCore();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuResetUISettings.Text = "Reset UI Settings    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuResetUISettings);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Backup and restore go through BackupUserSettingsCore and RestoreUserSettingsCore, beside
        /// the ResetUserSettingsCore used by ResetUISettings.
        /// </summary>
        class BackupUserSettings : ShortCutViewOp
        {
            public BackupUserSettings(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Backup User Settings";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.BackupUserSettingsCore();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuBackupUserSettings.Text = "Backup User Settings    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuBackupUserSettings);
                base.OnHotKeyChanged();
            }
        }

        class RestoreUserSettings : ShortCutViewOp
        {
            public RestoreUserSettings(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Restore User Settings";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.RestoreUserSettingsCore();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuRestoreUserSettings.Text = "Restore User Settings    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuRestoreUserSettings);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Opens preferences through LaunchPreference. Its item is mnuitemPreference, and
        /// OnHotKeyChanged must name that exact field.
        /// </summary>
        class PreferenceOp : ShortCutViewOp
        {
            public PreferenceOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Preference";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.LaunchPreference();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuitemPreference.Text = "Preference    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuitemPreference);
                base.OnHotKeyChanged();
            }
        }

        class ShortCutCustomizeRadialMenus : ShortCutViewOp
        {
            public ShortCutCustomizeRadialMenus(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Customize Radial Menus";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Calls the window method CutomizeRadialMenus under that exact name. The caption
                // reads "Radial Menus" plus the hotkey, without the "Customize" of the tool name.
                mo.CutomizeRadialMenus();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuCustomizeRadialMenus.Text = "Radial Menus    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuCustomizeRadialMenus);
                base.OnHotKeyChanged();
            }
        }

        class ShortCutCustomizeKeyChartLayout : ShortCutViewOp
        {
            public ShortCutCustomizeKeyChartLayout(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Customize Key Chart Layout";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // The caption shortens the tool name to "Key Chart Layout" plus the hotkey.
                mo.CustomizeKeyChartLayout();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuCustomizeKeyChartLayout.Text = "Key Chart Layout    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuCustomizeKeyChartLayout);
                base.OnHotKeyChanged();
            }
        }

        class ShortCutCustomizeStreamLineTools : ShortCutViewOp
        {
            public ShortCutCustomizeStreamLineTools(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Customize StreamLine Tools";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Passes null as the argument. What CustomizeStreamLineTool does with null is
                // decided inside that method.
                mo.CustomizeStreamLineTool(null);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuCustomizeModelingStreamLineTools.Text = "StreamLine Tools    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuCustomizeModelingStreamLineTools);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// The four reset commands each go to their own view control manager method: ResetView,
        /// ResetAllViews, ResetFOV and ResetFixedEyeup.
        /// </summary>
        class ShortCutViewResetView : ShortCutViewOp
        {
            public ShortCutViewResetView(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Reset View";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.viewControlManager.ResetView();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuResetView.Text = "Reset View    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuResetView);
                base.OnHotKeyChanged();
            }
        }

        class ShortCutAllViewsResetAllViews : ShortCutViewOp
        {
            public ShortCutAllViewsResetAllViews(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Reset All Views";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.viewControlManager.ResetAllViews();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuResetAllViews.Text = "Reset All Views    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuResetAllViews);
                base.OnHotKeyChanged();
            }
        }

        class ShortCutViewResetFOV : ShortCutViewOp
        {
            public ShortCutViewResetFOV(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Reset FOV";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.viewControlManager.ResetFOV();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuResetFOV.Text = "Reset FOV    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuResetFOV);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// The manager method is ResetFixedEyeup, although the tool name and caption speak of the
        /// camera up vector.
        /// </summary>
        class ShortCutViewResetCameraUpVector : ShortCutViewOp
        {
            public ShortCutViewResetCameraUpVector(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Reset Camera Up Vector";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.viewControlManager.ResetFixedEyeup();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuResetCameraUpVector.Text = "Reset Camera Up Vector    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuResetCameraUpVector);
                // Both items go into relatedMenus, so ExecuteMenuItemTool runs this command from
                // either one. Only the first item's caption is rewritten above.
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuResetCameraUpVector2);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Copy and paste of viewport settings are two separate commands, and both go to the view
        /// control manager.
        /// </summary>
        class ShortCutCopyViewportSettings : ShortCutViewOp
        {
            public ShortCutCopyViewportSettings(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Copy Viewport Settings";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.viewControlManager.CopyViewportSettings();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuCopyViewportSettings.Text = "Copy Viewport Settings    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuCopyViewportSettings);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Counterpart of ShortCutCopyViewportSettings, through PasteViewportSettings and the
        /// mnuPasteViewportSettings item.
        /// </summary>
        class ShortCutPasteViewportSettings : ShortCutViewOp
        {
            public ShortCutPasteViewportSettings(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Paste Viewport Settings";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.viewControlManager.PasteViewportSettings();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuPasteViewportSettings.Text = "Paste Viewport Settings    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuPasteViewportSettings);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// The tool names say "Along" while the captions say "To". The work is done by the window
        /// methods AlignViewToAlongEdge and AlignViewToAlongGuideLine.
        /// </summary>
        class ShortCutViewAlignAlongEdge : ShortCutViewOp
        {
            public ShortCutViewAlignAlongEdge(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Align View Along Edge";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.AlignViewToAlongEdge();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuAlignViewToEdge.Text = "Align View To Edge    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuAlignViewToEdge);
                base.OnHotKeyChanged();
            }
        }

        class ShortCutViewAlignAlongGuideLine : ShortCutViewOp
        {
            public ShortCutViewAlignAlongGuideLine(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Align View Along Guide Line";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.AlignViewToAlongGuideLine();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuAlignViewToGuideLine.Text = "Align View To Guide Line    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuAlignViewToGuideLine);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// There is no OnHotKeyChanged override. No menu caption shows this command's hotkey, and
        /// relatedMenus stays as the base leaves it, so ExecuteMenuItemTool reaches the command
        /// only if the base fills that list.
        /// </summary>
        class ShortCutViewAlignAlongManipulatorX : ShortCutViewOp
        {
            public ShortCutViewAlignAlongManipulatorX(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Align View Along Manipulator X";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.AlignViewToAlongManipulatorX();
                base.Execute();
            }
        }

        /// <summary>
        /// Same as the X command, through AlignViewToAlongManipulatorY, and likewise with no menu
        /// caption.
        /// </summary>
        class ShortCutViewAlignAlongManipulatorY : ShortCutViewOp
        {
            public ShortCutViewAlignAlongManipulatorY(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Align View Along Manipulator Y";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.AlignViewToAlongManipulatorY();
                base.Execute();
            }
        }

        class ShortCutViewAlignAlongManipulatorZ : ShortCutViewOp
        {
            public ShortCutViewAlignAlongManipulatorZ(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Align View Along Manipulator Z";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Unlike X and Y, this calls the model designer's AlignViewToAlongManipulator
                // directly with 2, not a window method.
                mo.modelDesigner.AlignViewToAlongManipulator(2);
                base.Execute();
            }
        }

        /// <summary>
        /// Aligns the view through the window's AlignViewToAlongSubobjectNormal and keeps the full
        /// tool name as its caption.
        /// </summary>
        class ShortCutViewAlignAlongSubobjectSelectionNormal : ShortCutViewOp
        {
            public ShortCutViewAlignAlongSubobjectSelectionNormal(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Align View Along Subobject Selection Normal";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.AlignViewToAlongSubobjectNormal();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuAlignViewAlongSubobjectSelectionNormal.Text = "Align View Along Subobject Selection Normal    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuAlignViewAlongSubobjectSelectionNormal);
                base.OnHotKeyChanged();
            }
        }

        class ShortCutUseWorldUpAxisInViewportRotation : ShortCutViewOp
        {
            public ShortCutUseWorldUpAxisInViewportRotation(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Use World Up Axis In Viewport Rotation";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // The check control gets the menu item itself and false. The keyless, window-zoom
                // and game-mode toggles pass true and flip Checked themselves, whereas this
                // command never touches Checked.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)mo.mainForm).mnuUseWorldUpAxisInViewportRotation, false);
            }

            public override void Execute()
            {
                // Runs the model designer's menu click handler with the form's item, so the hotkey
                // does whatever clicking that item does.
                mo.modelDesigner.OnMenuItem_Click(((AnimationDesignForm)mo.mainForm).mnuUseWorldUpAxisInViewportRotation);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuUseWorldUpAxisInViewportRotation.Text = "Use World Up Axis In Viewport Rotation    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuUseWorldUpAxisInViewportRotation);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Same pattern as the world-up-axis command, for mnuUseWorldSpceNavigation. The caption
        /// shortens the tool name to "Use World Space Navigation".
        /// </summary>
        class ShortCutUseWorldSpaceInViewportNavigation : ShortCutViewOp
        {
            public ShortCutUseWorldSpaceInViewportNavigation(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Use World Space In Viewport Navigation";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)mo.mainForm).mnuUseWorldSpceNavigation, false);
            }

            public override void Execute()
            {
                mo.modelDesigner.OnMenuItem_Click(((AnimationDesignForm)mo.mainForm).mnuUseWorldSpceNavigation);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuUseWorldSpceNavigation.Text = "Use World Space Navigation    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuUseWorldSpceNavigation);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Uses the click path like the two world-space commands but builds no radial check
        /// control. The caption reads "Visual Tool Suspended".
        /// </summary>
        class ShortCutToggleVisualToolSyspendedOp : ShortCutViewOp
        {
            public ShortCutToggleVisualToolSyspendedOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Toggle Visual Tool Suspended";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                mo.modelDesigner.OnMenuItem_Click(((AnimationDesignForm)mo.mainForm).mnuToggleVisualToolSuspended);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuToggleVisualToolSuspended.Text = "Visual Tool Suspended    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuToggleVisualToolSuspended);
                base.OnHotKeyChanged();
            }
        }

        class ShortCutKeylessViewNavigationEnabled : ShortCutViewOp
        {
            public ShortCutKeylessViewNavigationEnabled(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Keyless View Navigation Enabled";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                // Passing true, with Execute flipping Checked itself, is the same combination
                // ShortCutViewCheckMenuOp uses.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)mo.mainForm).mnuKeylessViewNavigationEnabled, true);
            }

            /// <summary>
            /// Only the check state flips. No click handler and no UpdateAllViews follow as they do
            /// in ShortCutViewCheckMenuOp, so anything using this option must read the item's
            /// Checked.
            /// </summary>
            public override void Execute()
            {
                ((AnimationDesignForm)mo.mainForm).mnuKeylessViewNavigationEnabled.Checked = !((AnimationDesignForm)mo.mainForm).mnuKeylessViewNavigationEnabled.Checked;
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuKeylessViewNavigationEnabled.Text = "Keyless View Navigation Enabled    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuKeylessViewNavigationEnabled);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Same as the keyless-navigation toggle, for mnuWindowZoomViewEnabled.
        /// </summary>
        class ShortCutWindowZoomViewEnabled : ShortCutViewOp
        {
            public ShortCutWindowZoomViewEnabled(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Window Zoom View Enabled";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)mo.mainForm).mnuWindowZoomViewEnabled, true);
            }

            public override void Execute()
            {
                ((AnimationDesignForm)mo.mainForm).mnuWindowZoomViewEnabled.Checked = !((AnimationDesignForm)mo.mainForm).mnuWindowZoomViewEnabled.Checked;
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuWindowZoomViewEnabled.Text = "Window Zoom View Enabled    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuWindowZoomViewEnabled);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Same as the keyless-navigation toggle, for mnuGameModeNavigationEnabled.
        /// </summary>
        class ShortCutGameModeNavigationEnabled : ShortCutViewOp
        {
            public ShortCutGameModeNavigationEnabled(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Game Mode Navigation Enabled";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", ((AnimationDesignForm)mo.mainForm).mnuGameModeNavigationEnabled, true);
            }

            public override void Execute()
            {
                ((AnimationDesignForm)mo.mainForm).mnuGameModeNavigationEnabled.Checked = !((AnimationDesignForm)mo.mainForm).mnuGameModeNavigationEnabled.Checked;
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuGameModeNavigationEnabled.Text = "Game Mode Navigation Enabled    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuGameModeNavigationEnabled);
                base.OnHotKeyChanged();
            }
        }

        class ShortCutCloseApp : ShortCutViewOp
        {
            public ShortCutCloseApp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Close Application";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // base.Execute still runs after Close returns, including when a FormClosing
                // handler cancels the close.
                mo.mainForm.Close();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuCloseApp.Text = "Close    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuCloseApp);
                base.OnHotKeyChanged();
            }
        }

        class HideSelectedCharacterOp : ShortCutViewOp
        {
            public HideSelectedCharacterOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Hide Selection";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Hides the selection through the click handler of mnuModelingHideSelection.
                mo.modelDesigner.OnMenuItem_Click(((AnimationDesignForm)mo.mainForm).mnuModelingHideSelection);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuModelingHideSelection.Text = "Hide Selection    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuModelingHideSelection);
                base.OnHotKeyChanged();
            }
        }

        class HideUnselectedCharacterOp : ShortCutViewOp
        {
            public HideUnselectedCharacterOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Hide Unselected Objects";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Hides unselected objects through the window's HideUnselectedCharacters, not
                // through a click handler as the hide-selection command does.
                mo.HideUnselectedCharacters();
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                ((AnimationDesignForm)mo.mainForm).mnuModelingHideUnselectedCharacters.Text = "Hide Unselected Objects    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(((AnimationDesignForm)mo.mainForm).mnuModelingHideUnselectedCharacters);
                base.OnHotKeyChanged();
            }
        }

        /// <summary>
        /// Base of the view commands that do what one item of the viewport menu does: Execute
        /// sends the item through the window's viewport menu handler; the item's caption is the
        /// tool name and shows the hotkey.
        /// </summary>
        public class ShortCutViewportMenuOp : ShortCutViewOp
        {
            /// <summary>
            /// Protected so that ShortCutViewCheckMenuOp can flip its Checked. The same item is
            /// passed to OnViewportMenuItem_Click and is the only entry put into relatedMenus.
            /// </summary>
            protected System.Windows.Forms.MenuItem menuItem;
            /// <summary>
            /// The item's text as it was at construction. It is readonly, so every caption rebuild
            /// starts from it.
            /// </summary>
            readonly string caption;

            public ShortCutViewportMenuOp(AnimationDesignGraphicWindow graphicWindow, System.Windows.Forms.MenuItem menuItem) : base(graphicWindow)
            {
                this.menuItem = menuItem;
                // Saved before any hotkey change rewrites menuItem.Text, so a new hotkey replaces
                // the old suffix. For example, a caption "Grid" given hotkey strings "G" and then
                // "H" reads "Grid    G" and then "Grid    H", not "Grid    G    H". A null item
                // throws here.
                this.caption = menuItem.Text;
                // Every '&' mnemonic marker is dropped for the listed tool name, so "Show &Edges"
                // becomes "Show Edges". The saved caption keeps the marker, so the menu keeps its
                // access key.
                toolName = menuItem.Text.Replace("&", "");
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // The item goes to the window's viewport menu handler, so the hotkey and the menu
                // item share one handling path.
                mo.OnViewportMenuItem_Click(menuItem);
                base.Execute();
            }

            protected override void OnHotKeyChanged()
            {
                menuItem.Text = caption + "    " + base.GetHotKeyString(true);
                this.relatedMenus = new ArrayList();
                this.relatedMenus.Add(menuItem);
                base.OnHotKeyChanged();
            }
        }

        class ShowVertexOp : ShortCutViewportMenuOp
        {
            /// <summary>
            /// The item comes from the parameter's mainForm because instance members such as mo
            /// cannot be used in a base-constructor argument. Each subclass below only chooses its
            /// item.
            /// </summary>
            public ShowVertexOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuShowVertices) { }
        }

        class ShowEdgeOp : ShortCutViewportMenuOp
        {
            public ShowEdgeOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuShowEdges) { }
        }

        class ShowPolygonOp : ShortCutViewportMenuOp
        {
            public ShowPolygonOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuShowPolygons) { }
        }

        class ShowBoundingBoxOp : ShortCutViewportMenuOp
        {
            public ShowBoundingBoxOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuShowBoundingBox) { }
        }

        class ShowMeshOnSelectedOp : ShortCutViewportMenuOp
        {
            public ShowMeshOnSelectedOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).MnuShowMesh) { }
        }

        class ShowMeshOnUnselectedOp : ShortCutViewportMenuOp
        {
            public ShowMeshOnUnselectedOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).MnuShowMeshUnselected) { }
        }

        /// <summary>
        /// Despite its name, it does not flip Checked itself. It runs the viewport menu handler
        /// like the Show commands above.
        /// </summary>
        class ToggleGridVisibleOp : ShortCutViewportMenuOp
        {
            public ToggleGridVisibleOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuToggleGridVisible) { }
        }

        /// <summary>
        /// Paired with CycleViewsDownOp. Both only name their menu item and leave the cycling to
        /// the viewport menu handler.
        /// </summary>
        class CycleViewsUpOp : ShortCutViewportMenuOp
        {
            public CycleViewsUpOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuCycleViewsUp) { }
        }

        class CycleViewsDownOp : ShortCutViewportMenuOp
        {
            public CycleViewsDownOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuCycleViewsDown) { }
        }

        class ShortCutViewAlignToCamera : ShortCutViewportMenuOp
        {
            public ShortCutViewAlignToCamera(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuAlignToCamera) { }
        }

        class ShortCutViewPerpendicularWorkplane : ShortCutViewportMenuOp
        {
            public ShortCutViewPerpendicularWorkplane(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuAlignViewAgainstWorkplane) { }
        }

        class Toggle2DPanZoomOp : ShortCutViewportMenuOp
        {
            public Toggle2DPanZoomOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnu2DPanZoomEnabled) { }
        }

        /// <summary>
        /// Base of the view commands that switch one check item of the menus (a view option read
        /// from the item's check state); the radial item shows the same state.
        /// </summary>
        public class ShortCutViewCheckMenuOp : ShortCutViewportMenuOp
        {
            /// <summary>
            /// Derives from ShortCutViewportMenuOp for the item, the caption and the hotkey text.
            /// ExecuteMenuItemTool makes an explicit exception so that these commands, unlike their
            /// base, run from a menu item.
            /// </summary>
            public ShortCutViewCheckMenuOp(AnimationDesignGraphicWindow graphicWindow, System.Windows.Forms.MenuItem menuItem) : base(graphicWindow, menuItem)
            {
                // The item and true go to the radial check control, the same arguments as the
                // keyless, window-zoom and game-mode toggles.
                rmc = new RadialMenuUnit.RadialMenuCheckControl(this, "", menuItem, true);
            }

            public override void Execute()
            {
                // Flips the check and then redraws every view. Neither the viewport menu handler
                // nor base.Execute is called, so whatever base.Execute does for the other commands
                // does not happen for these.
                menuItem.Checked = !menuItem.Checked;
                mo.UpdateAllViews();
            }
        }

        class ToggleTopMenuVisible : ShortCutViewOp
        {
            public ToggleTopMenuVisible(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Toggle Top Menu Visible";
                canbeUserDisable = true;
                maxHotKeys = 4;
                hotKeyCanBeCustomized = true;
                executable = true;
            }

            public override void Execute()
            {
                // Reads IsTopMenuVisible and sets the opposite. There is no OnHotKeyChanged
                // override and no radial check, so no menu caption shows this command's hotkey.
                AnimationDesignForm form = (AnimationDesignForm)mo.mainForm;
                form.SetTopMenuVisible(!form.IsTopMenuVisible);
                base.Execute();
            }
        }

        /// <summary>
        /// This and the next three subclasses only choose their menu item. Checking and redrawing
        /// come from ShortCutViewCheckMenuOp.
        /// </summary>
        class ToggleSychronizeViewPortsOp : ShortCutViewCheckMenuOp
        {
            public ToggleSychronizeViewPortsOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuSynchronizeViewports) { }
        }

        class ToggleSychronizeViewZoomingOp : ShortCutViewCheckMenuOp
        {
            public ToggleSychronizeViewZoomingOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuSynchronizeViewZooming) { }
        }

        /// <summary>
        /// The menu item's name speaks of the look-at point in orthographic zooming while the class
        /// name speaks of the focus point. The item alone decides which option flips, and its text
        /// becomes the tool name.
        /// </summary>
        class ToggleAdvanceFocusPointOnViewZoomingOp : ShortCutViewCheckMenuOp
        {
            public ToggleAdvanceFocusPointOnViewZoomingOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuAdvanceLookAtPointOnZoomingInOrthographicView) { }
        }

        /// <summary>
        /// Flips mnuCameraFocusPointBothFixedOnOrthoViewZooming. Its tool name is that item's text
        /// without '&amp;'.
        /// </summary>
        class MaintainFocusOnOrthoViewZoomingOp : ShortCutViewCheckMenuOp
        {
            public MaintainFocusOnOrthoViewZoomingOp(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).mnuCameraFocusPointBothFixedOnOrthoViewZooming) { }
        }
    }
}
