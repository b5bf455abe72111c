using System;
using System.Collections;
using System.Drawing;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool DestroyCursor(IntPtr hCursor);

        /// <summary>The user's snapping distance in pixels, before interface scaling (preference "snappingTolerance").</summary>
        public static int snappingToleranceSet = 8;

        /// <summary>The snapping distance in screen pixels.</summary>
        public static float snappingTolerance
        {
            get { return My3DUtil.GUIScale * snappingToleranceSet; }
        }

        /// <summary>The selection radius around the cursor in screen pixels.</summary>
        public static float mouseSelectionAllowance
        {
            get { return My3DUtil.mouseSelectionAllowance; }
        }

        /// <summary>
        /// A pixel size of the viewport overlay (HUD, gizmo labels, buttons) scaled by the
        /// interface scale, so the overlay keeps its proportions on high-dpi screens.
        /// </summary>
        public int GetViewportScaledSize(int size)
        {
            return (int)(size * My3DUtil.GUIScale + 0.5f);
        }

        /// <summary>Viewport rotation keeps the world up axis when its menu option is checked.</summary>
        public override bool UseWorldUpAxisInViewportRotation
        {
            get
            {
                AnimationDesignForm form = mainForm as AnimationDesignForm;
                return form != null && form.mnuUseWorldUpAxisInViewportRotation.Checked;
            }
        }

        /// <summary>View > Orthographic View Zoom Options: the wheel moves camera and focus point together when checked.</summary>
        protected override bool AdvanceLookAtPointOnZoomingInOrthographicView
        {
            get { return modelDesigner.AdvanceLookAtPointOnZoomingInOrthographicView; }
        }

        /// <summary>View > Orthographic View Zoom Options: the wheel keeps camera and focus point and scales the view when checked.</summary>
        public override bool MaintainBothCameraFocusPositionOnOrhtoViewZooming
        {
            get { return modelDesigner.MaintainBothCameraFocusPositionOnOrhtoViewZooming; }
        }

        /// <summary>View > Synchronize View Zooming: the wheel zooms the other views by the same fraction when checked.</summary>
        protected override bool SynchronizeViewZooming
        {
            get { return ((AnimationDesignForm)mainForm).mnuSynchronizeViewZooming.Checked; }
        }

        /// <summary>Draws one HUD text at a screen position of the current view.</summary>
        private void DrawHUDScreenText(SpriteFont spriteFontUsed, int x, int y, Color color, string text)
        {
            if (spriteFontUsed == null || string.IsNullOrEmpty(text))
                return;
            spriteFontUsed.DrawText(x, y, color, text);
        }
            /// <summary>The animation panels' click entry; see ProcessAnimationControlClick.</summary>
        public void OnAnimationControlClick(object sender, EventArgs e, bool stopAnimationPlaying, bool returnIfAnimationIsPlaying)
        {
            ProcessAnimationControlClick(sender, e, stopAnimationPlaying, returnIfAnimationIsPlaying);
        }

        /// <summary>
        /// Poses the characters at the time: terrain first and the others after it, in the
        /// update order of that time, so characters resting on terrain see it already placed.
        /// </summary>
        public void RunCharactersToTimePosition(ArrayList characters, float timeScaleReading)
        {
            ArrayList terrainCharacters;
            ArrayList charactersInPlay;
            ReorderCharactersBeforeUpdate(characters, timeScaleReading, out terrainCharacters, out charactersInPlay);
            foreach (Character character in terrainCharacters)
            {
                UpdateCharacter(character, timeScaleReading, false, false, false, true);
            }
            foreach (Character character in charactersInPlay)
            {
                UpdateCharacter(character, timeScaleReading, false, false, false, true);
            }
        }

        /// <summary>Rebuilds the cached pin-frame data of the character's action at the time.</summary>
        public void DummyRunToSetPinFrameInfo(Character character, int timeScaleReading)
        {
            if (character != null && character.boneAction != null)
            {
                BoneAction.GeneratePinFrameInfos(character.boneAction, timeScaleReading);
            }
        }

        /// <summary>
        /// After the character's pose changed, re-poses the characters engaged with it (attached
        /// to it or it to them) at the current time, so they follow.
        /// </summary>
        public void UpdateEngagedCharactersMatrices(Character character)
        {
            if (character == null)
                return;
            foreach (Character engaged in Character.FindAllAttachingCharacters(character, this.containedCharacters))
            {
                if (engaged != character)
                {
                    UpdateCharacter(engaged, timeScaler.currentScaleNum, false, false, false, false);
                }
            }
        }

        public void UndoAnimationDesign()
        {
            undoRedoManager.Undo();
        }

        public void RedoAnimationDesign()
        {
            undoRedoManager.Redo();
        }

        /// <summary>Undo of the current mode: the open operation's own steps first, then the modeling history while modeling; the animation history otherwise.</summary>
        public void OnKeyUndo()
        {
            if (designMode != DesignMode.modelDesign)
                UndoAnimationDesign();
            else if (!(modelDesigner.currentOperation is BaseModelingOperation op && op.Undo()))
                modelDesigner.undoRedoManager.Undo();
        }

        public void OnKeyRedo()
        {
            if (designMode != DesignMode.modelDesign)
                RedoAnimationDesign();
            else if (!(modelDesigner.currentOperation is BaseModelingOperation op && op.Redo()))
                modelDesigner.undoRedoManager.Redo();
        }

        /// <summary>Opens the undo list of the current mode's history, as the undo-list buttons do.</summary>
        public void ShowUndoStack()
        {
            ShowUndoRedoStack(true);
        }

        public void ShowRedoStack()
        {
            ShowUndoRedoStack(false);
        }

        private void ShowUndoRedoStack(bool forUndo)
        {
            AnimationDesignForm form = (AnimationDesignForm)mainForm;
            if (designMode == DesignMode.modelDesign)
                form.undoRedoControl.Show(form, forUndo ? form.modelDesignMainControl.cbxUndoMod : form.modelDesignMainControl.cbxRedoMod, forUndo, modelDesigner.UndoRedoer);
            else
                form.undoRedoControl.Show(form, forUndo ? form.animationMainControl.cbxUndo : form.animationMainControl.cbxRedo, forUndo, undoRedoManager);
        }

        /// <summary>Shows the current mode's undo or redo list in a drop-down panel, which takes the list's size.</summary>
        public void ShowUndoRedoStack(bool forUndo, System.Windows.Forms.Control popup)
        {
            ((AnimationDesignForm)mainForm).undoRedoControl.Show(popup, null, forUndo, designMode == DesignMode.modelDesign ? modelDesigner.UndoRedoer : undoRedoManager);
        }

        /// <summary>View rotation pivot choices, with and without a selection; the menus show the choice.</summary>
        public void SetViewRotatePivotStyleWithSelectionSelectionCenter() { viewRotationPivotOptionWithSelection = ViewRotationPivotOptionWithSelection.SelectionCenter; UpdateViewRotatePivotMenus(); }
        public void SetViewRotatePivotStyleWithSelectionPointOfInterest() { viewRotationPivotOptionWithSelection = ViewRotationPivotOptionWithSelection.PointOfInterest; UpdateViewRotatePivotMenus(); }
        public void SetViewRotatePivotStyleWithSelectionObjectPivot() { viewRotationPivotOptionWithSelection = ViewRotationPivotOptionWithSelection.ObjectPivot; UpdateViewRotatePivotMenus(); }
        public void SetViewRotatePivotStyleWithSelectionCameraFocusPoint() { viewRotationPivotOptionWithSelection = ViewRotationPivotOptionWithSelection.CameraFocusPoint; UpdateViewRotatePivotMenus(); }
        public void SetViewRotatePivotStyleWithSelectionWorkplaneOrigin() { viewRotationPivotOptionWithSelection = ViewRotationPivotOptionWithSelection.WorkplaneOrigin; UpdateViewRotatePivotMenus(); }
        public void SetViewRotatePivotStyleWithSelectionWorldOrigin() { viewRotationPivotOptionWithSelection = ViewRotationPivotOptionWithSelection.WorldOrigin; UpdateViewRotatePivotMenus(); }
        public void SetViewRotatePivotStyleNoSelectionLastSelectionCenter() { viewRotationPivotOptionNoSelection = ViewRotationPivotOptionNoSelection.LastSelectionCenter; UpdateViewRotatePivotMenus(); }
        public void SetViewRotatePivotStyleNoSelectionObjectPivot() { viewRotationPivotOptionNoSelection = ViewRotationPivotOptionNoSelection.ObjectPivot; UpdateViewRotatePivotMenus(); }
        public void SetViewRotatePivotStyleNoSelectionCameraFocusPoint() { viewRotationPivotOptionNoSelection = ViewRotationPivotOptionNoSelection.CameraFocusPoint; UpdateViewRotatePivotMenus(); }
        public void SetViewRotatePivotStyleNoSelectionWorkplaneOrigin() { viewRotationPivotOptionNoSelection = ViewRotationPivotOptionNoSelection.WorkplaneOrigin; UpdateViewRotatePivotMenus(); }
        public void SetViewRotatePivotStyleNoSelectionWorldOrigin() { viewRotationPivotOptionNoSelection = ViewRotationPivotOptionNoSelection.WorldOrigin; UpdateViewRotatePivotMenus(); }

        /// <summary>Checks the menu item of each chosen view rotation pivot and unchecks the others.</summary>
        private void UpdateViewRotatePivotMenus()
        {
            AnimationDesignForm form = mainForm as AnimationDesignForm;
            if (form == null)
                return;
            form.mnuViewRotatePivotWithSelectionSelectionCenter.Checked = viewRotationPivotOptionWithSelection == ViewRotationPivotOptionWithSelection.SelectionCenter;
            form.mnuViewRotatePivotWithSelectionPointOfInterest.Checked = viewRotationPivotOptionWithSelection == ViewRotationPivotOptionWithSelection.PointOfInterest;
            form.mnuViewRotatePivotWithSelectionObjectPivot.Checked = viewRotationPivotOptionWithSelection == ViewRotationPivotOptionWithSelection.ObjectPivot;
            form.mnuViewRotatePivotWithSelectionCameraFocusPoint.Checked = viewRotationPivotOptionWithSelection == ViewRotationPivotOptionWithSelection.CameraFocusPoint;
            form.mnuViewRotatePivotWithSelectionWorkplaneOrigin.Checked = viewRotationPivotOptionWithSelection == ViewRotationPivotOptionWithSelection.WorkplaneOrigin;
            form.mnuViewRotatePivotWithSelectionWorldOrigin.Checked = viewRotationPivotOptionWithSelection == ViewRotationPivotOptionWithSelection.WorldOrigin;
            form.mnuViewRotatePivotNoSelectionLastSelectionCenter.Checked = viewRotationPivotOptionNoSelection == ViewRotationPivotOptionNoSelection.LastSelectionCenter;
            form.mnuViewRotatePivotNoSelectionObjectPivot.Checked = viewRotationPivotOptionNoSelection == ViewRotationPivotOptionNoSelection.ObjectPivot;
            form.mnuViewRotatePivotNoSelectionCameraFocusPoint.Checked = viewRotationPivotOptionNoSelection == ViewRotationPivotOptionNoSelection.CameraFocusPoint;
            form.mnuViewRotatePivotNoSelectionWorkplaneOrigin.Checked = viewRotationPivotOptionNoSelection == ViewRotationPivotOptionNoSelection.WorkplaneOrigin;
            form.mnuViewRotatePivotNoSelectionWorldOrigin.Checked = viewRotationPivotOptionNoSelection == ViewRotationPivotOptionNoSelection.WorldOrigin;
        }

        /// <summary>Hides every character that is not selected (the modeling selection while modeling).</summary>
        public void HideUnselectedCharacters()
        {
            ArrayList selected = designMode == DesignMode.modelDesign ? modelDesigner.AllSelectedCharacters : new ArrayList();
            if (designMode != DesignMode.modelDesign && SelectedCharacter != null)
                selected.Add(SelectedCharacter);
            foreach (Character character in containedCharacters)
            {
                if (!selected.Contains(character))
                    character.isDesignVisible = false;
            }
            UpdateAllViews();
        }

        /// <summary>Shows every character again.</summary>
        public void UnHideCharacters()
        {
            foreach (Character character in containedCharacters)
            {
                character.isDesignVisible = true;
            }
            UpdateAllViews();
        }

        /// <summary>Shows all characters when some are hidden, otherwise hides the unselected ones.</summary>
        public void ToggleUnselectedObjectVisibility()
        {
            foreach (Character character in containedCharacters)
            {
                if (!character.isDesignVisible)
                {
                    UnHideCharacters();
                    return;
                }
            }
            HideUnselectedCharacters();
        }

        /// <summary>Keeps the smart tips above the viewports after the viewport layout changed.</summary>
        public void BringSmartTipsToFront()
        {
            if (smartTipsSystem != null && smartTipsSystem.menuShown)
            {
                smartTipsSystem.ShowMenu(false);
            }
        }
    }
}
