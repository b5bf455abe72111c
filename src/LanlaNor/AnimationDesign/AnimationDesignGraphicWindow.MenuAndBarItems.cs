/*
 * Routes menu, toolbar and tool commands from the main AnimationDesignForm into this graphic
 * window and its model designer, and decides when the Smart Tips menu appears. Most click handlers
 * do window-level work for the matching sender and then pass the same sender to the view control
 * manager and, in model design mode, to the model designer. They finish by redrawing all views and
 * setting the static AbstractGraphicWindow.toolSearchRequired flag. In model design mode the
 * rendering, shading and camera helpers forward to the model designer; otherwise the rendering
 * helpers edit the draw flags of the selected or contained characters directly. Many members cast
 * mainForm to AnimationDesignForm, so the main form must be of that type.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using SlimDX.Direct3D9;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Returns early when mainForm or modelDesigner is null, so it is safe to call during
        /// setup. ignoreCursorPosition skips the focus, idle-time, mouse-position and pressed-key
        /// checks, and refresh is only passed on to ShowMenu. The back panel colour is updated on
        /// every call that gets past the null checks, even when no tips end up shown. Once the
        /// outer gates pass, idleStartTime is reset whether or not tips were displayed, so the next
        /// automatic show waits a full idleTimeThreshold again.
        /// </summary>
        public void ShowSmartTips(bool ignoreCursorPosition, bool refresh)
        {
            if (mainForm == null)
            {
                return;
            }
            if (modelDesigner == null)
            {
                return;
            }

            // Tips that are always visible or docked must follow the current state without waiting
            // for idle time, so the cursor, focus and key checks are switched off for them.
            if (((AnimationDesignForm)mainForm).mnuSmartTipsVisibleAllTime.Checked || ((AnimationDesignForm)mainForm).SmartTipsDocked())
            {
                ignoreCursorPosition = true;
            }
            smartTipsSystem.UpdateBackPanelBackColor(((AnimationDesignForm)mainForm).SmartTipsDocked());

            // Without the override, tips only show while the main form or one of its children has
            // focus.
            if (mainForm.ContainsFocus || ignoreCursorPosition)
            {
                // Idle gate: with an idleTimeThreshold of 1.5, idleStartTime 8.0 and a current
                // absolute time of 10.2, the difference of 2.2 passes. At 9.0 the difference of
                // 1.0 does not, and idleStartTime is left unchanged.
                if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - idleStartTime > idleTimeThreshold || ignoreCursorPosition)
                {

                    // Starts false and can only become true at the bottom of the nested checks
                    // below. Any failing check leaves the tips unchanged instead of hiding them.
                    bool displaySmartTips = false;

                    // The mouse must be over the selected present target unless the cursor
                    // position is being ignored.
                    if (!selectedPresentTarget.cursorClerk.mouseOutsideControl || ignoreCursorPosition)
                    {
                        // A held mouse button always blocks the tips, even when
                        // ignoreCursorPosition is true, so they never pop up in the middle of a
                        // drag.
                        if (!selectedPresentTarget.cursorClerk.mouseLeftBtnDown_XXX && !selectedPresentTarget.cursorClerk.mouseMiddleBtnDown && !selectedPresentTarget.cursorClerk.mouseRightBtnDown)
                        {
                            // The "never show" menu option suppresses tips, but docked tips are
                            // still shown.
                            if (!((AnimationDesignForm)mainForm).mnuSmartTipsNeverShow.Checked || ((AnimationDesignForm)mainForm).SmartTipsDocked())
                            {

                                // Animation playback and an open radial menu block the tips in
                                // every case, including forced refreshes.
                                if (!IsPlayingAnimation && !modelDesigner.RadialMenuActivated)
                                {
                                    // Any key still recorded as held down blocks automatic tips. A
                                    // forced show skips this check.
                                    if (((AnimationDesignForm)mainForm).keyboardControler.pressedDownKeys.Count == 0 || ignoreCursorPosition)
                                    {
                                        displaySmartTips = true;
                                    }
                                }
                            }
                        }
                    }

                    // In model design mode the designer can veto tips after all the other checks
                    // have passed. Other modes keep the decision made above.
                    switch (designMode)
                    {
                        case DesignMode.modelDesign:
                            {
                                if (modelDesigner.SmartTipsSystemShowSuppressed)
                                {
                                    displaySmartTips = false;
                                }
                                break;
                            }

                        default:
                            break;
                    }

                    if (displaySmartTips)
                    {
                        // The contents are rebuilt from the model designer on every show, so the
                        // menu reflects the current selection and tool.
                        smartTipsSystem.SetContents(modelDesigner.GetSmartTips(), -1);
                        smartTipsSystem.ShowMenu(refresh);
                    }

                    // Restarting the idle clock here means repeated calls from an idle loop show
                    // or refresh tips at most once per threshold period.
                    idleStartTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                }
            }

        }

        /// <summary>
        /// Hides the menu without any checks. HideTemperaryPopupControls is the variant that leaves
        /// docked tips alone.
        /// </summary>
        public void HideSmartTips()
        {
            smartTipsSystem.HideMenu();
        }

        /// <summary>
        /// Passed straight to the smart tips system, which owns the label layout.
        /// </summary>
        public void RefreshSmartTipsOnLabelHeightChanged()
        {
            smartTipsSystem.RefreshSmartTipsOnLabelHeightChanged();
        }

        /// <summary>
        /// HideOuterKeyStroke runs before the base class shows the common dialog.
        /// </summary>
        public override DialogResult ShowDialog(CommonDialog dlg)
        {
            HideOuterKeyStroke();
            return base.ShowDialog(dlg);
        }

        /// <summary>
        /// A FrontOperationForm has its timer activated before it is handed to the base class.
        /// Popup controls on the main form are hidden first so they do not remain over the dialog.
        /// </summary>
        public override DialogResult ShowDialog(Form form)
        {

            if (form is FrontOperationForm)
            {
                ((FrontOperationForm)form).ActivateTimer();
            }

            ((AnimationDesignForm)mainForm).HideTemperaryPopupControls();

            return base.ShowDialog(form);
        }

        /// <summary>
        /// Called for the main form's temporary popups. Only the Smart Tips menu is affected here.
        /// </summary>
        public void HideTemperaryPopupControls()
        {
            // The tips standing in the docked Smart Tips window are no popup; they stay.
            if (!((AnimationDesignForm)mainForm).SmartTipsInView) HideSmartTips();
        }

        /// <summary>
        /// Thin pass-through to the model designer. No mode or blocking check is made, unlike
        /// ExecuteTool.
        /// </summary>
        public void SetViewportMenu(RadialMenuUnit rmu)
        {
            modelDesigner.SetViewportMenu(rmu);
        }

        public void TurnOnManipulatorMoveTool()
        {
            modelDesigner.TurnOnManipulatorMoveTool();
        }

        public void TurnOnManipulatorRotateTool()
        {
            modelDesigner.TurnOnManipulatorRotateTool();
        }

        /// <summary>
        /// Convenience overload that reports no mouse button.
        /// </summary>
        public void ExecuteTool(object tool, bool redirect)
        {
            ExecuteTool(tool, redirect, MouseButtons.None);
        }

        /// <summary>
        /// The light on/off tool is matched by reference and runs before the blocking check. It
        /// therefore still works while modelDesigner.UIProcessBlockedExcludingLighManagerState is
        /// true. Every other tool reaches the model designer only in model design mode; in other
        /// modes the call does nothing.
        /// </summary>
        public void ExecuteTool(object tool, bool redirect, MouseButtons mouseBtn)
        {
            if (tool == toggleLightToolOnOff)
            {
                toggleLightToolOnOff.Execute();
                return;
            }

            // Stops tool execution while the designer reports the UI as blocked. The light manager
            // state is not counted in this flag.
            if (modelDesigner.UIProcessBlockedExcludingLighManagerState == true)
            {
                return;
            }

            switch (designMode)
            {
                case DesignMode.modelDesign:

                    modelDesigner.ExecuteTool(tool, redirect, mouseBtn);
                    break;

            }
        }

        /// <summary>
        /// Returns false without asking the designer while UIProcessBlocked is true; otherwise
        /// returns the designer's own result. No design-mode check is made here.
        /// </summary>
        public bool DeactivateStreamLineTool()
        {
            if (UIProcessBlocked == true)
            {
                return false;
            }

            return modelDesigner.DeactivateStreamLineTool();
        }

        /// <summary>
        /// Ignored while the UI is blocked, and only model design mode has a designer tool to
        /// repeat.
        /// </summary>
        public void RepeatLastStreamLineTool()
        {
            if (UIProcessBlocked == true)
            {
                return;
            }

            switch (designMode)
            {
                case DesignMode.modelDesign:

                    modelDesigner.RepeatLastStreamLineTool();
                    break;

            }

        }

        /// <summary>
        /// Forces a redisplay that ignores cursor position and refreshes the menu, so changed
        /// contents appear at once. Held mouse buttons, animation playback, the radial menu and a
        /// designer veto can still block it.
        /// </summary>
        public void OnSmartTipsContentsChanged()
        {
            ShowSmartTips(true, true);
        }

        /// <summary>
        /// Opens or focuses the customize form on the shortcut tool linked to sender, which may be
        /// a ShortCutOperation or a menu item. A menu item is resolved by scanning every tool's
        /// relatedMenus, and the first tool that contains it wins. Does nothing while the UI is
        /// blocked.
        /// </summary>
        public void LinkMenuItemToShortcutTool(object sender)
        {
            if (UIProcessBlocked == true)
            {
                return;
            }
            ShortCutOperation shortCutOperation = null;
            if (sender is ShortCutOperation)
            {
                shortCutOperation = (ShortCutOperation)sender;
            }
            else
            {
                // RetrieveAllTools fills a list of lists. The foreach casts each element to
                // ArrayList and each inner element to ShortCutOperation, so any other element type
                // throws InvalidCastException.
                ArrayList allTools = new ArrayList();
                RetrieveAllTools(allTools);

                foreach (ArrayList arrayList in allTools)
                {
                    foreach (ShortCutOperation tool in arrayList)
                    {
                        if (tool.relatedMenus != null)
                        {
                            if (tool.relatedMenus.Contains(sender))
                            {
                                shortCutOperation = tool;
                                // This break only leaves the inner loop. The check after the inner
                                // loop stops the outer one.
                                break;
                            }
                        }
                    }

                    if (shortCutOperation != null)
                    {
                        break;
                    }
                }
            }

            // On this path the sender is cast to MenuItem for its text, so a sender that is
            // neither a ShortCutOperation nor a MenuItem throws here. The list of keys recorded
            // before key-state clearing is emptied before returning.
            if (shortCutOperation == null)
            {
                myMessageBox.Show("There is no shortcut tool for this menu item:\r\n" + ((MenuItem)sender).Text);
                ((AnimationDesignForm)mainForm).keyboardControler.pressedDownKeysBeforeKeyStateClearing.Clear();
                return;
            }

            // With no customize form open, a new one is launched on the tool's group and id. An
            // open form is pointed at the tool and restored if minimized.
            if (customizeFormManager.operationCustomizeForm == null)
            {
                if (shortCutOperation != null)
                {
                    LaunchCustomize(shortCutOperation.groupName, shortCutOperation.idName);
                }
            }
            else
            {
                customizeFormManager.operationCustomizeForm.SelectTool(shortCutOperation != null ? shortCutOperation.groupName : null, shortCutOperation != null ? shortCutOperation.idName : null);

                if (customizeFormManager.operationCustomizeForm.WindowState == FormWindowState.Minimized)
                {
                    customizeFormManager.operationCustomizeForm.WindowState = FormWindowState.Normal;
                }
            }

            // Checked again because LaunchCustomize decides whether the form now exists; it is
            // raised only if it does.
            if (customizeFormManager.operationCustomizeForm != null)
            {
                customizeFormManager.operationCustomizeForm.BringToFront();
            }

        }

        /// <summary>
        /// The view control manager handles the viewport item itself. Views are redrawn and a tool
        /// search is requested afterwards, the same as for other menu clicks.
        /// </summary>
        public void OnViewportMenuItem_Click(object sender)
        {
            viewControlManager.OnViewportMenuItem_Click(sender);

            this.UpdateAllViews();

            // Static flag on AbstractGraphicWindow. Setting it after every command lets other code
            // know the available tools may need to be looked up again.
            AbstractGraphicWindow.toolSearchRequired = true;
        }

        /// <summary>
        /// The sender is compared by reference with the menu item fields of the main form, and at
        /// most one branch runs. Afterwards the sender is always passed to the view control manager
        /// and, in model design mode, to the model designer, whether or not a branch matched. Those
        /// components can therefore handle items this chain ignores. All views are redrawn at the
        /// end.
        /// </summary>
        public void OnMenuItem_Click(object sender)
        {
            AnimationDesignForm designForm = (AnimationDesignForm)mainForm;
            if (sender == designForm.mnuResetHotkeyStyle)
            {
                ResetHotKeyStyle();
            }
            else if (sender == designForm.mnuTakeSnapShot)
            {
                TakeScreenSnapShot();
            }
            else if (sender == designForm.mnuSaveSnapshot)
            {
                SaveScreenSnapShot();
            }
            else if (sender == designForm.mnuModelingToggleTransparentSolid)
            {
                ToggleTransparentSolidRendering();
            }
            else if (sender == designForm.mnuModelingSolid)
            {
                SetSolidRendering();
            }
            else if (sender == designForm.mnuModelingSolidAll)
            {
                SetSolidRenderingAll();
            }
            else if (sender == designForm.mnuModelingSolidUnselected)
            {
                SetSolidRenderingUnselected();
            }
            else if (sender == designForm.mnuModelingSolidGeneral)
            {
                // The "General" variants call the model designer directly, without the design-mode
                // check used by the wrappers in this file.
                modelDesigner.SetSolidRenderingGeneral();
            }
            else if (sender == designForm.mnuModelingSolidGray)
            {
                SetSolidGrayRendering();
            }
            else if (sender == designForm.mnuModelingSolidGrayAll)
            {
                SetSolidGrayRenderingAll();
            }
            else if (sender == designForm.mnuModelingSolidGrayUnselected)
            {
                SetSolidGrayRenderingUnselected();
            }
            else if (sender == designForm.mnuModelingSolidGrayGeneral)
            {
                modelDesigner.SetSolidGrayRenderingGeneral();
            }
            else if (sender == designForm.mnuModelingTransparent)
            {
                SetTransparentRendering();
            }
            else if (sender == designForm.mnuModelingTransparentAll)
            {
                SetTransparentRenderingAll();
            }
            else if (sender == designForm.mnuModelingTransparentUnselected)
            {
                SetTransparentRenderingUnselected();
            }
            else if (sender == designForm.mnuModelingTransparentGeneral)
            {
                modelDesigner.SetTransparentRenderingGeneral();
            }
            else if (sender == designForm.mnuModelingWireMesh)
            {
                SetWireMeshRendering();
            }
            else if (sender == designForm.mnuModelingWireMeshAll)
            {
                SetWireMeshRenderingAll();
            }
            else if (sender == designForm.mnuModelingWireMeshUnselected)
            {
                SetWireMeshRenderingUnselected();
            }
            else if (sender == designForm.mnuModelingWireMeshGeneral)
            {
                modelDesigner.SetWireMeshRenderingGeneral();
            }
            else if (sender == designForm.mnuCycleIndividualObjectShading)
            {
                // The cycle helper goes through the same flag setters, so one click moves the
                // selection to the next shading mode.
                CycleObjectIndividualShading();
            }
            else if (sender == designForm.mnuCycleIndividualObjectShadingAll)
            {
                CycleObjectIndividualShadingAll();
            }
            else if (sender == designForm.mnuCycleIndividualObjectShadingUnselected)
            {
                CycleObjectIndividualShadingUnselected();
            }
            else if (sender == designForm.mnuModelingRefresh)
            {
                RefreshAnimation();
            }
            else if (sender == designForm.mnuSolidBone)
            {
                // IsSolidBone is accessed through the Character type rather than an instance, so
                // the bone style is shared by every character.
                Character.IsSolidBone = true;
                this.UpdateAllViews();
            }
            else if (sender == designForm.mnuWireBone)
            {
                Character.IsSolidBone = false;
                this.UpdateAllViews();
            }
            else if (sender == designForm.mnuFloorSettings)
            {
                SetFloor();
            }
            else if (sender == designForm.mnuToggleUnselectedObjectVisibility)
            {
                ToggleUnselectedObjectVisibility();
            }
            else if (sender == designForm.mnuViewRotatePivotWithSelectionSelectionCenter)
            {
                SetViewRotatePivotStyleWithSelectionSelectionCenter();
            }
            else if (sender == designForm.mnuViewRotatePivotWithSelectionPointOfInterest)
            {
                SetViewRotatePivotStyleWithSelectionPointOfInterest();
            }
            else if (sender == designForm.mnuViewRotatePivotWithSelectionObjectPivot)
            {
                SetViewRotatePivotStyleWithSelectionObjectPivot();
            }
            else if (sender == designForm.mnuViewRotatePivotWithSelectionCameraFocusPoint)
            {
                SetViewRotatePivotStyleWithSelectionCameraFocusPoint();
            }
            else if (sender == designForm.mnuViewRotatePivotWithSelectionWorkplaneOrigin)
            {
                SetViewRotatePivotStyleWithSelectionWorkplaneOrigin();
            }
            else if (sender == designForm.mnuViewRotatePivotWithSelectionWorldOrigin)
            {
                SetViewRotatePivotStyleWithSelectionWorldOrigin();
            }
            else if (sender == designForm.mnuViewRotatePivotNoSelectionLastSelectionCenter)
            {
                SetViewRotatePivotStyleNoSelectionLastSelectionCenter();
            }
            else if (sender == designForm.mnuViewRotatePivotNoSelectionObjectPivot)
            {
                SetViewRotatePivotStyleNoSelectionObjectPivot();
            }
            else if (sender == designForm.mnuViewRotatePivotNoSelectionCameraFocusPoint)
            {
                SetViewRotatePivotStyleNoSelectionCameraFocusPoint();
            }
            else if (sender == designForm.mnuViewRotatePivotNoSelectionWorkplaneOrigin)
            {
                SetViewRotatePivotStyleNoSelectionWorkplaneOrigin();
            }
            else if (sender == designForm.mnuViewRotatePivotNoSelectionWorldOrigin)
            {
                SetViewRotatePivotStyleNoSelectionWorldOrigin();
            }
            else if (sender == designForm.mnuRepeatLastCommand)
            {
                RepeatLastCommandExecution();
            }
            else if (sender == designForm.mnuSmartTipDockable)
            {
                // Toggles the dockable Smart Tips window on the form itself, not through this
                // window's smart tips system.
                designForm.ToggleSmartTipsWindowVisible();
            }
            else if (sender == designForm.mnuSaveDefaultSettings)
            {
                SavePreferenceSettings_Default();
            }
            else if (sender == designForm.mnuLoadDefaultSettings)
            {
                ApplyPreferenceSettings_Default();
            }
            else if (sender == designForm.mnuResetUISettings)
            {
                ResetUserSettingsCore();
            }
            else if (sender == designForm.mnuThemes)
            {
                EditThemes();
            }
            else if (sender == designForm.mnuBackupUserSettings)
            {
                BackupUserSettingsCore();
            }
            else if (sender == designForm.mnuRestoreUserSettings)
            {
                RestoreUserSettingsCore();
            }

            // Runs for every sender, including those already handled above. The view manager must
            // ignore items that are not its own.
            viewControlManager.OnMenuItem_Click(sender);

            switch (designMode)
            {
                case DesignMode.modelDesign:

                    // In other design modes no designer-specific menu handling happens.
                    modelDesigner.OnMenuItem_Click(sender);
                    break;

            }

            this.UpdateAllViews();

            AbstractGraphicWindow.toolSearchRequired = true;
        }

        /// <summary>
        /// Works like LinkMenuItemToShortcutTool but matches relatedBarItems. It differs in three
        /// ways. The message when nothing matches does not include item text and does not clear any
        /// recorded keys. An open customize form is not restored from minimized. It is not brought
        /// to the front.
        /// </summary>
        public void LinkBarItemToShortcutTool(object sender)
        {
            if (UIProcessBlocked == true)
            {
                return;
            }

            ShortCutOperation shortCutOperation = null;
            if (sender is ShortCutOperation)
            {
                shortCutOperation = (ShortCutOperation)sender;
            }
            else
            {
                ArrayList allTools = new ArrayList();
                RetrieveAllTools(allTools);

                foreach (ArrayList arrayList in allTools)
                {
                    foreach (ShortCutOperation tool in arrayList)
                    {
                        if (tool.relatedBarItems != null)
                        {
                            if (tool.relatedBarItems.Contains(sender))
                            {
                                shortCutOperation = tool;
                                break;
                            }
                        }
                    }

                    if (shortCutOperation != null)
                    {
                        break;
                    }
                }
            }

            if (shortCutOperation == null)
            {
                myMessageBox.Show("There is no shortcut tool for this bar item\r\n");
                return;
            }

            if (customizeFormManager.operationCustomizeForm == null)
            {
                if (shortCutOperation != null)
                {
                    LaunchCustomize(shortCutOperation.groupName, shortCutOperation.idName);
                }
            }
            else
            {
                customizeFormManager.operationCustomizeForm.SelectTool(shortCutOperation != null ? shortCutOperation.groupName : null, shortCutOperation != null ? shortCutOperation.idName : null);
            }
        }

        /// <summary>
        /// Single-click dispatch for toolbar items, compared by reference with the form's bar
        /// fields. The rendering buttons act on the selection here, while OnBarItem_DoubleClick
        /// applies the "All" variants. The sender is passed on to the model designer in model
        /// design mode whether or not a branch matched.
        /// </summary>
        public void OnBarItem_Click(object sender)
        {
            if (sender == ((AnimationDesignForm)mainForm).barBtnUndo)
            {
                OnKeyUndo();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnRedo)
            {
                OnKeyRedo();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnSolidMesh)
            {
                SetSolidRendering();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnTransparentMesh)
            {
                SetTransparentRendering();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnSolidGrayMesh)
            {
                SetSolidGrayRendering();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnWireMesh)
            {
                SetWireMeshRendering();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barCbxHide)
            {
                // The hide button hides the current selection in model design mode. In every other
                // mode it hides characters through the designer instead.
                switch (designMode)
                {

                    case DesignMode.modelDesign:

                        modelDesigner.HideSelection();
                        break;

                    default:

                        modelDesigner.HideCharacters(true);
                        break;

                }
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnViewBestFit)
            {
                // Single clicks pass false and double clicks pass true to the best-fit calls, so
                // the two gestures can behave differently.
                viewControlManager.SetBestFitView(false);
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnViewBestFitAll)
            {
                viewControlManager.SetBestFitAllView(false);
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnMinimizeMaximizeView)
            {
                viewControlManager.SwitchSingleMultyWindow();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnResetCameraUpVector)
            {
                // A single click resets only the camera up vector; a double click on the same
                // button resets the whole view.
                viewControlManager.ResetFixedEyeup();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnFloorSetting)
            {
                SetFloor();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnRefresh)
            {
                RefreshAnimation();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barCbxRetopoEnabled)
            {
                modelDesigner.ToggleRetopoModeEnabled();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnOpenLibrary)
            {
                Open();
            }

            // View-manager handling is not repeated for bar items; only the model designer
            // receives the sender.
            switch (designMode)
            {

                case DesignMode.modelDesign:

                    modelDesigner.OnBarItem_Click(sender);
                    break;

            }

            this.UpdateAllViews();

            AbstractGraphicWindow.toolSearchRequired = true;
        }

        /// <summary>
        /// Double-click dispatch. Rendering buttons apply to all objects, best-fit passes true, and
        /// the camera button resets the whole view. A double click may also arrive after
        /// single-click handling, depending on how the form raises these events.
        /// </summary>
        public void OnBarItem_DoubleClick(object sender)
        {
            if (sender == ((AnimationDesignForm)mainForm).barBtnSolidMesh)
            {
                SetSolidRenderingAll();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnTransparentMesh)
            {
                SetTransparentRenderingAll();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnSolidGrayMesh)
            {
                SetSolidGrayRenderingAll();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnWireMesh)
            {
                SetWireMeshRenderingAll();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnViewBestFit)
            {
                viewControlManager.SetBestFitView(true);
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnViewBestFitAll)
            {
                viewControlManager.SetBestFitAllView(true);
            }
            else if (sender == ((AnimationDesignForm)mainForm).barCbxLightSetting)
            {
                // A double click opens light settings, while a check change on the same item
                // applies lighting through SetLighting.
                SetLightSetting();
            }
            else if (sender == ((AnimationDesignForm)mainForm).barBtnResetCameraUpVector)
            {
                viewControlManager.ResetView();
            }

            switch (designMode)
            {

                case DesignMode.modelDesign:
                    modelDesigner.OnBarItem_DoubleClick(sender);
                    break;

            }

            this.UpdateAllViews();

            AbstractGraphicWindow.toolSearchRequired = true;
        }

        /// <summary>
        /// Reacts to toggle state changes of bar check boxes. For spin rotate, the view is updated
        /// first, then the matching menu item's check mark is synced to the bar check box so both
        /// stay consistent.
        /// </summary>
        public void OnBarItem_CheckedChanged(object sender)
        {
            if (sender == ((AnimationDesignForm)mainForm).barCbxViewSpinRotate)
            {
                UpdateView();

                ((AnimationDesignForm)mainForm).mnuRotatSpinViewOn.Checked = ((AnimationDesignForm)mainForm).barCbxViewSpinRotate.Checked;
            }
            else if (sender == ((AnimationDesignForm)mainForm).barCbxLightSetting)
            {
                SetLighting();
            }

            switch (designMode)
            {
                case DesignMode.modelDesign:
                    modelDesigner.OnBarItem_CheckedChanged(sender);
                    break;

            }

            this.UpdateAllViews();

            AbstractGraphicWindow.toolSearchRequired = true;
        }

        /// <summary>
        /// The customize form manager is told about key chart changes so any open customize view
        /// can follow them.
        /// </summary>
        public void OnKeyChartChanged()
        {
            customizeFormManager.OnKeyChartChanged();

        }

        /// <summary>
        /// Outside model design the selected character's transparent flag is flipped and the gray
        /// and wireframe flags are cleared. For example, a gray character becomes transparent, a
        /// transparent one becomes solid, and a solid one becomes transparent. It does nothing
        /// without a selected character.
        /// </summary>
        private void ToggleTransparentSolidRendering()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.ToggleTransparentSolidRendering();
                return;
            }

            if (this.SelectedCharacter == null)
            {
                return;
            }

            this.SelectedCharacter.drawInTransparent = !this.SelectedCharacter.drawInTransparent;
            this.SelectedCharacter.drawInGray = false;
            this.SelectedCharacter.drawInWireFrame = false;

            OnRenderOptionChanged();

            this.UpdateAllViews();
        }

        /// <summary>
        /// Solid means all three draw flags are false. Each of the per-character setters leaves at
        /// most one flag set.
        /// </summary>
        private void SetSolidRendering()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetSolidRendering();
                return;
            }

            if (this.SelectedCharacter == null)
            {
                return;
            }

            this.SelectedCharacter.drawInTransparent = false;
            this.SelectedCharacter.drawInGray = false;
            this.SelectedCharacter.drawInWireFrame = false;

            OnRenderOptionChanged();

            this.UpdateAllViews();
        }

        /// <summary>
        /// Applies to every character in containedCharacters regardless of selection. An empty list
        /// changes nothing but still redraws.
        /// </summary>
        private void SetSolidRenderingAll()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetSolidRenderingAll();
                return;
            }

            foreach (Character character in this.containedCharacters)
            {
                character.drawInTransparent = false;
                character.drawInGray = false;
                character.drawInWireFrame = false;
            }

            OnRenderOptionChanged();

            this.UpdateAllViews();
        }

        /// <summary>
        /// Only the model designer implements the unselected variant. In other modes nothing
        /// changes.
        /// </summary>
        private void SetSolidRenderingUnselected()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetSolidRenderingUnselected();
                return;
            }
        }

        /// <summary>
        /// Gray solid is drawInGray alone, with transparency and wireframe cleared.
        /// </summary>
        private void SetSolidGrayRendering()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetSolidGrayRendering();
                return;
            }

            if (this.SelectedCharacter == null)
            {
                return;
            }

            this.SelectedCharacter.drawInTransparent = false;
            this.SelectedCharacter.drawInGray = true;
            this.SelectedCharacter.drawInWireFrame = false;

            OnRenderOptionChanged();

            this.UpdateAllViews();
        }

        /// <summary>
        /// Same pattern as SetSolidRenderingAll with only the gray flag set on every contained
        /// character.
        /// </summary>
        private void SetSolidGrayRenderingAll()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetSolidGrayRenderingAll();
                return;
            }

            foreach (Character character in this.containedCharacters)
            {
                character.drawInTransparent = false;
                character.drawInGray = true;
                character.drawInWireFrame = false;
            }

            OnRenderOptionChanged();

            this.UpdateAllViews();
        }

        /// <summary>
        /// Model design only; otherwise no change.
        /// </summary>
        private void SetSolidGrayRenderingUnselected()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetSolidGrayRenderingUnselected();
                return;
            }
        }

        /// <summary>
        /// Transparent is drawInTransparent alone. It requires a selected character outside model
        /// design mode.
        /// </summary>
        private void SetTransparentRendering()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetTransparentRendering();
                return;
            }

            if (this.SelectedCharacter == null)
            {
                return;
            }

            this.SelectedCharacter.drawInTransparent = true;
            this.SelectedCharacter.drawInGray = false;
            this.SelectedCharacter.drawInWireFrame = false;

            OnRenderOptionChanged();

            this.UpdateAllViews();
        }

        /// <summary>
        /// Sets every contained character to transparent only, whatever its previous combination of
        /// flags.
        /// </summary>
        private void SetTransparentRenderingAll()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetTransparentRenderingAll();
                return;
            }

            foreach (Character character in this.containedCharacters)
            {
                character.drawInTransparent = true;
                character.drawInGray = false;
                character.drawInWireFrame = false;
            }

            OnRenderOptionChanged();

            this.UpdateAllViews();
        }

        /// <summary>
        /// Model design only; otherwise no change.
        /// </summary>
        private void SetTransparentRenderingUnselected()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetTransparentRenderingUnselected();
                return;
            }
        }

        /// <summary>
        /// Wireframe is drawInWireFrame alone. It requires a selected character outside model
        /// design mode.
        /// </summary>
        private void SetWireMeshRendering()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetWireMeshRendering();
                return;
            }

            if (this.SelectedCharacter == null)
            {
                return;
            }

            this.SelectedCharacter.drawInTransparent = false;
            this.SelectedCharacter.drawInGray = false;
            this.SelectedCharacter.drawInWireFrame = true;

            OnRenderOptionChanged();

            this.UpdateAllViews();
        }

        /// <summary>
        /// Sets every contained character to wireframe only.
        /// </summary>
        private void SetWireMeshRenderingAll()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetWireMeshRenderingAll();
                return;
            }

            foreach (Character character in this.containedCharacters)
            {
                character.drawInTransparent = false;
                character.drawInGray = false;
                character.drawInWireFrame = true;
            }

            OnRenderOptionChanged();

            this.UpdateAllViews();
        }

        /// <summary>
        /// Model design only; otherwise no change.
        /// </summary>
        private void SetWireMeshRenderingUnselected()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.SetWireMeshRenderingUnselected();
                return;
            }
        }

        /// <summary>
        /// Outside model design the selected character cycles solid, gray, transparent, wireframe,
        /// then back to solid. Any unexpected flag combination falls to solid. Each setter called
        /// here already redraws, so the final redraw repeats the work. With no selection, only the
        /// closing calls run.
        /// </summary>
        private void CycleObjectIndividualShading()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.CycleObjectIndividualShading();
                return;
            }

            Character character = this.SelectedCharacter;
            if (character != null)
            {
                if (character.drawInTransparent == false && character.drawInGray == false && character.drawInWireFrame == false)
                {
                    SetSolidGrayRendering();
                }
                else if (character.drawInTransparent == false && character.drawInGray == true && character.drawInWireFrame == false)
                {
                    SetTransparentRendering();
                }
                else if (character.drawInTransparent == true && character.drawInGray == false && character.drawInWireFrame == false)
                {
                    SetWireMeshRendering();
                }
                else
                {
                    SetSolidRendering();
                }
            }

            OnRenderOptionChanged();

            this.UpdateAllViews();
        }

        /// <summary>
        /// Only model design mode cycles shading for all objects; other modes leave the characters
        /// unchanged.
        /// </summary>
        private void CycleObjectIndividualShadingAll()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.CycleObjectIndividualShadingAll();
                return;
            }

        }

        /// <summary>
        /// Model design only; otherwise no change.
        /// </summary>
        private void CycleObjectIndividualShadingUnselected()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.CycleObjectIndividualShadingUnselected();
                return;
            }
        }

        /// <summary>
        /// Only the model designer reacts to render option changes. In other modes this call does
        /// nothing.
        /// </summary>
        private void OnRenderOptionChanged()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.OnRenderOptionChanged();
                return;
            }
        }

        /// <summary>
        /// Attaching or detaching a camera is supported only in model design mode. Other modes
        /// ignore the request.
        /// </summary>
        public override void AttachOrDetachCamera(int prt, int cameraHashCode)
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.AttachOrDetachCamera(prt, cameraHashCode);
                return;
            }
        }

        /// <summary>
        /// Returns null outside model design mode, so callers must handle a missing name.
        /// </summary>
        public override string GetCameraName(int cameraHashCode)
        {
            if (designMode == DesignMode.modelDesign)
            {
                return modelDesigner.GetCameraName(cameraHashCode);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns -1 outside model design mode, which callers can treat as "no camera".
        /// </summary>
        public override int GetCameraHashCode(string cameraName)
        {
            if (designMode == DesignMode.modelDesign)
            {
                return modelDesigner.GetCameraHashCode(cameraName);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Parameterless variant; the model designer picks the target.
        /// </summary>
        private void AttachOrDetachCamera()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.AttachOrDetachCamera();
                return;
            }
        }

        /// <summary>
        /// Camera cycling exists only in model design mode; up and down are separate designer
        /// calls.
        /// </summary>
        private void CycleCameraUp()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.CycleCameraUp();
                return;
            }
        }

        private void CycleCameraDown()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.CycleCameraDown();
                return;
            }
        }

        /// <summary>
        /// The align helpers below all share one pattern: they forward to the matching model
        /// designer method in model design mode and do nothing in other modes.
        /// </summary>
        private void AlignViewToAlongSubobjectNormal()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.AlignViewAlongSubobjectNormal();
                return;
            }
        }

        private void AlignViewToAlongVertexNormal()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.AlignViewAlongVertexNormal();
                return;
            }
        }

        private void AlignViewToAlongEdgeNormal()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.AlignViewAlongEdgeNormal();
                return;
            }
        }

        private void AlignViewToAlongPolyNormal()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.AlignViewAlongPolyNormal();
                return;
            }
        }

        private void AlignViewToAlongEdge()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.AlignViewAlongEdge();
                return;
            }
        }

        private void AlignViewToAlongGuideLine()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.AlignViewToAlongGuideLine();
                return;
            }
        }

        /// <summary>
        /// Passes 0 to the model designer's manipulator alignment; the Y variant passes 1.
        /// </summary>
        private void AlignViewToAlongManipulatorX()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.AlignViewToAlongManipulator(0);
                return;
            }
        }

        private void AlignViewToAlongManipulatorY()
        {
            if (designMode == DesignMode.modelDesign)
            {
                modelDesigner.AlignViewToAlongManipulator(1);
                return;
            }
        }

    }
}
