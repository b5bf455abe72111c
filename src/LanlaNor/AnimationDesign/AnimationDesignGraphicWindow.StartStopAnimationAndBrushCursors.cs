/*
 * Switches the animation design window between playback and editing, and builds the circle-shaped
 * brush cursors drawn with GDI+ and turned into Win32 cursors. StartStopAnimation does the switch:
 * on start it freezes each character's position base matrix, sets up free-running or
 * time-scale-driven playback, and resets timing. On stop it reverses those steps, ends any sound
 * recording and poses characters at the current time scale position. The IsPlayingAnimation setter
 * only raises the startingAnimation or stoppingAnimation flag and redraws. The remaining
 * properties read menu check states, map the design mode to its control list, or pass calls
 * through to the operation manager and model designer.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Media;

using LanlaNor;

namespace LanlaNor.AnimationDesign {
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow {
        /// <summary>
        /// Start and stop steps are interleaved by phase rather than grouped, so each character's
        /// reset runs before its blend positions are zeroed and its play mode flag is set.
        /// </summary>
        private void StartStopAnimation(bool startAnimation) {
            // Returns early when a start request is pending and playback is already on.
            if (startingAnimation && isPlayingAnimation) {
                return;
            }
            // Stopping while nothing plays is a no-op, so repeated stop requests do not end
            // recording or restore matrices twice.
            if (!startAnimation && !isPlayingAnimation) {
                return;
            }

            isPlayingAnimation = startAnimation;
            if (startAnimation) {
                foreach (Character ch in containedCharacters) {
                    ch.ResetBeforeAnimationStart();
                }
            }
            foreach (Character ch in containedCharacters) {
                ch.animationSelfBlendingPos = 0.0f;
                ch.characterAnimationStartMatrixBlendingPos = 0.0f;
                ch.isInAnimationPlayingMode = startAnimation;
            }
            if (startAnimation) {
                // Playback locks the main control panel; stopping unlocks it.
                FileSoundRecordingSettingForm.Reset();
                ((AnimationDesignForm)mainForm).panelMainControl.Enabled = false;
            }
            else {
                FileSoundRecordingSettingForm.Stop();
                ((AnimationDesignForm)mainForm).panelMainControl.Enabled = true;
            }
            if (startAnimation) {
                ((AnimationDesignForm)mainForm).canRenderSwitch = true;
                // Pairs with RestoreStepStaticBaseMatrixFromFixed in the stop branch, which puts
                // back the base matrices fixed here.
                foreach (Character ch in containedCharacters) {
                    ch.boneAction.positionAction.SetStepStaticFixedBaseMatrix();
                }

                ((AnimationDesignForm)mainForm).cbxPlay.ImageIndex = 1;
                timeScaleReadingSaved = 0;
                // Go-free mode is read once from the checkbox at start and then held in
                // isGoFreeAnimation until stop clears it.
                isGoFreeAnimation = ((AnimationDesignForm)mainForm).checkBoxGoFree.Checked;
                candrawGismos = false;

                // Sound recording starts its flash timer only in timeline (non-go-free) playback,
                // with the record box checked and CanRecordSound agreeing.
                if (!isGoFreeAnimation && ((AnimationDesignForm)mainForm).cbxRecordSound.Checked && CanRecordSound()) {
                    recordingFlashTimer.Start();
                }

                // The recording start position is kept so TerminateRecording can place the
                // recorded sound on the timeline when playback stops; -1 marks it unset.
                soundRecodingTimeScalerPosition = timeScaler.currentScaleNum;

                if (isGoFreeAnimation) {
                    try {
                        // Any exception from enabling grabData is swallowed, so the go-free start
                        // continues without it.
                        grabData.Enabled = true;
                    }
                    catch {
                    }

                    // Runs before the capture loop below, so the matrices and pivot heights it
                    // reads belong to characters posed at time scale reading 0.
                    RunCharactersToTimeScaleReading(containedCharacters, 0);

                    foreach (Character ch in containedCharacters) {
                        ch.baseMatrxSave = null;
                        // Stores the first step's combined matrix both in world terms and relative
                        // to the object: multiplying by the inverse of ObjectMatrix removes the
                        // character's own placement.
                        ch.boneAction.positionFrameFirstStepCombineMatrix = ch.defaultPositionFrame.CombinedTransformationMatrix;
                        ch.boneAction.positionFrameFirstStepCombineToBaseMatrix = ch.defaultPositionFrame.CombinedTransformationMatrix * SlimDX.Matrix.Invert(ch.ObjectMatrix);
                        // Height of the position pivot above the ground field sampled at the
                        // pivot's own location; for example a pivot at Y 5 over ground height 2
                        // gives 3.
                        ch.boneAction.positionFrameFirstStepToGroundHeight = ch.boneAction.positionFrame.pivotPos.Y - GroundHeightField(ch.boneAction.positionFrame.pivotPos).height;
                        // Assumed true and cleared by the loop below when any frame action's first
                        // and last steps differ.
                        ch.boneAction.isStartAndEndFramesPositionTheSame = true;

                        foreach (FrameAction fAction in ch.boneAction.frameActionsHashtable.Values) {
                            fAction.isStartAndEndMatrixTheSame = true;
                            FrameActionStep firstStep = (FrameActionStep)fAction.steps[0];
                            FrameActionStep lastStep = (FrameActionStep)fAction.steps[fAction.steps.Count - 1];
                            // A frame action with a single step has the same first and last step,
                            // so it keeps isStartAndEndMatrixTheSame true.
                            if (firstStep != lastStep) {
                                BoneActionSettings settingsBegin = firstStep.boneActionSettings;
                                BoneActionSettings settingsEnd = lastStep.boneActionSettings;
                                // Matrices and scale vectors are compared with the character's
                                // objectRadius as tolerance, so larger characters allow larger
                                // differences to count as identical.
                                if (!My3DUtil.IsTwoMatricesIdentical(settingsBegin.matrix, settingsEnd.matrix, ch.objectRadius) ||
                                    !My3DUtil.IsTwoVectorsIdentical(settingsBegin.vScale, settingsEnd.vScale, ch.objectRadius)) {
                                    // One differing frame action marks the whole character's start
                                    // and end positions as different.
                                    ch.boneAction.isStartAndEndFramesPositionTheSame = false;
                                    fAction.isStartAndEndMatrixTheSame = false;
                                }
                            }
                        }
                    }

                    Character selectedCharacter = SelectedCharacter;
                    // Only the selected character is set to its first position step here, so
                    // SelectedCharacter must not be null in go-free mode.
                    selectedCharacter.boneAction.currentActingStep = (BoneActionStep)selectedCharacter.boneAction.positionAction.steps[0];
                    foreach (Character ch in containedCharacters) {
                        ch.canBlendStartMatrix = false;
                        ch.ClearBindingInfo();
                    }
                }
                else {
                    // In timeline playback each character starts from the position step that holds
                    // the time scaler's current reading, with no reset to reading 0.
                    foreach (Character ch in containedCharacters) {
                        BoneActionStep currentStep;
                        int currentPos;
                        ch.boneAction.positionAction.GetCurrentStep(timeScaler.CurrentScaleNum, out currentStep, out currentPos);
                        ch.boneAction.currentActingStep = currentStep;
                    }
                }

                // The DirectX timer and all playback clocks restart at zero, and the start reading
                // is recorded for timeline playback to count from.
                DXUtil.Timer(DirectXTimer.Reset);
                appTime = 0.0f;
                playAnimationStartTime = 0.0f;
                playAnimationEnableTime = 0.0f;
                playAnimationStartTimeScaleReading = timeScaler.currentScaleNum;
            }
            else {
                // Stop branch: undoes the start settings, ends recording, then poses characters at
                // the current time scale position.
                grabData.Enabled = false;
                ((AnimationDesignForm)mainForm).canRenderSwitch = false;
                foreach (Character ch in containedCharacters) {
                    // Restores the base matrices frozen at start, before ActingTime is cleared and
                    // characters are re-posed.
                    ch.boneAction.positionAction.RestoreStepStaticBaseMatrixFromFixed();
                }
                foreach (Character ch in containedCharacters) {
                    ch.boneAction.ActingTime = 0.0f;
                }

                ((AnimationDesignForm)mainForm).cbxRecordSound.Checked = false;
                // TerminateRecording gets the saved start position and whether source index 1 is
                // selected in the record source list.
                if (recordingSoundBufferCreated) {
                    ((SoundManager)soundManager).TerminateRecording(
                        soundRecodingTimeScalerPosition,
                        ((AnimationDesignForm)mainForm).cmbxSoundRecordSource.SelectedIndex == 1);
                }
                recordingFlashTimer.Stop();

                ((SoundManager)soundManager).StopPlay(containedCharacters);

                // Resets the recording start position to its unset value of -1.
                soundRecodingTimeScalerPosition = -1.0f;
                ((AnimationDesignForm)mainForm).cbxPlay.ImageIndex = 0;
                isGoFreeAnimation = false;
                timeScaleReadingSaved = 0;
                candrawGismos = true;

                // Characters go back to the pose at the scaler's current reading, so the view
                // after stopping matches the timeline and not the last played frame.
                RunCharactersToTimePosition(containedCharacters, timeScaler.currentScaleNum);
                UpdateView();

                // The operation manager is refreshed only in animation design mode.
                if (designMode == DesignMode.animtion) {
                    operationManager.UpdateUnconditional();
                }
            }
        }

        /// <summary>
        /// Setting a new value only raises the matching request flag and redraws, and the getter
        /// keeps returning the old state until isPlayingAnimation itself changes.
        /// </summary>
        public bool IsPlayingAnimation {
            set {
                if (value != isPlayingAnimation) {
                    if (value) {
                        startingAnimation = true;
                    }
                    else {
                        stoppingAnimation = true;
                    }
                    UpdateView();
                }
                // Both help menus are hidden on every set, including when the value does not
                // change.
                smartTipsSystem.HideMenu();
                toolInstantHelpSystem.HideMenu();
            }
            get { return isPlayingAnimation; }
        }

        /// <summary>
        /// An out-of-range circleCursorIndex falls back to entry 3, so circleCursors needs at least
        /// four entries.
        /// </summary>
        public Cursor CircleCursor {
            get {
                if (circleCursorIndex > -1 && circleCursorIndex < circleCursors.Count)
                    return (Cursor)circleCursors[circleCursorIndex];
                return (Cursor)circleCursors[3];
            }
        }
        /// <summary>
        /// Uses the same index and fallback as CircleCursor, so the radius list must stay the same
        /// length as the cursor list.
        /// </summary>
        public int CircleCursorRadius {
            get {
                if (circleCursorIndex > -1 && circleCursorIndex < circleCursorRadiuses.Count)
                    return (int)circleCursorRadiuses[circleCursorIndex];
                return (int)circleCursorRadiuses[3];
            }
        }

        /// <summary>
        /// Older sizing rule: radii start at 5 (4 itself is not added), grow by 10% with at least 1
        /// pixel, stop at 50 sizes or at the cap of 500 or a quarter of the smaller screen side.
        /// </summary>
        private void CreateBrushCursors_Old() {
            Size s = System.Windows.Forms.SystemInformation.PrimaryMonitorSize;
            int viewportMax = Math.Min(s.Width, System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height);
            viewportMax /= 4;
            viewportMax = Math.Min(500, viewportMax);

            foreach (BrushCursor cursor in brushCursors) {
                cursor.Dispose();
            }
            brushCursors.Clear();
            ArrayList radii = new ArrayList();
            {
                int r   = 4;

                for (int i = 0; i < 50; ++i) {
                    // With r = 4, (int)(0.4) is 0, so the step is 1, giving 5; steps stay at 1
                    // pixel until r reaches 20.
                    int next = r + Math.Max(1, (int)(0.1f * r));
                    if (next > viewportMax) { break; }
                    radii.Add(next);
                    r = next;
                }
            }
            for (int i = 0; i < radii.Count; ++i) {
                Color c = Color.FromArgb(150, BrushCursorColor);
                brushCursors.Add(CreateBrushCursor((int)radii[i], c));
            }
        }

        /// <summary>
        /// Disposes old cursors before clearing the list, then rebuilds one cursor per distinct
        /// radius.
        /// </summary>
        private void CreateBrushCursors() {
            // Create a logarithmic sequence of brushes
            Size s = System.Windows.Forms.SystemInformation.PrimaryMonitorSize;
            int viewportMax = Math.Min(s.Width, System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height);
            viewportMax /= 4;
            // The cap is a quarter of the smaller primary screen side, up to 750; on a 1920 by
            // 1080 screen it is 1080 / 4 = 270.
            viewportMax = Math.Min(750, viewportMax);

            foreach (BrushCursor cursor in brushCursors) {
                cursor.Dispose();
            }
            brushCursors.Clear();
            ArrayList radii = new ArrayList();
            {
                float r = 4.0f;
                radii.Add(r);
                for (int i = 0; i < 5000; i++) {
                    // The step is the integer part of 3% of r, at least 1: radii go 4, 5, 6, up to
                    // 67, then grow by 2 from 67 to 69, because 0.03 × 67 = 2.01.
                    float next = r + Math.Max(1, (int)(0.03f * r));
                    if (next > viewportMax) { break; }
                    radii.Add(next);
                    r = next;
                }
            }

            // Round to whole pixels, skipping repeated sizes
            ArrayList roundedRadii = new ArrayList();
            {
                int previous = -1;
                foreach (float radius in radii) {
                    // Adds 0.5 and truncates to round to the nearest pixel; a rounded size equal
                    // to the one before is dropped.
                    int rounded = (int)(radius + 0.5f);
                    if (rounded != previous) {
                        roundedRadii.Add(rounded);
                    }
                    previous = rounded;
                }
            }

            for (int i = 0; i < roundedRadii.Count; ++i) {
                // Every brush uses BrushCursorColor with alpha 150.
                Color c = Color.FromArgb(150, BrushCursorColor);
                brushCursors.Add(CreateBrushCursor((int)roundedRadii[i], c));
            }
        }

        public static BrushCursor CreateBrushCursor(int radius, Color c) { return CreateBrushCursor(radius, c, false); }

        /// <summary>
        /// Once BrushCursorCreationFailed is set, drawing is skipped and every call returns a
        /// BrushCursor with a null cursor and the requested radius.
        /// </summary>
        public static BrushCursor CreateBrushCursor(int radius, Color c, bool noCenterMark) {
            System.Windows.Forms.Cursor result = null;

            float scale = My3DUtil.GUIScale;

            if (!BrushCursorCreationFailed) {
                try {
                    using (Bitmap bmp = new Bitmap(2 * radius, 2 * radius)) {
                        // A new bitmap's pixel (0,0) is its blank fill, so making that color
                        // transparent leaves only the drawn strokes visible.
                        bmp.MakeTransparent(bmp.GetPixel(0, 0));
                        Graphics g = Graphics.FromImage(bmp);
                        float dashPatternIncrement = scale * 1.4f;
                        // Pen width follows the GUI scale: at scale 1, 1.4 rounds to 1; at scale
                        // 2, 2.8 rounds to 3.
                        int penWidth = (int)(dashPatternIncrement + 0.5f);

                        Pen sPen = new Pen(Color.Black, penWidth);
                        Pen wPen = new Pen(Color.White, penWidth);
                        Pen bPen = new Pen(Color.Black, penWidth);
                        bPen.DashPattern = new float[] { 2.0f, 2.0f };

                        // A solid white circle is drawn first and the dashed black circle over it,
                        // so the outline shows on both dark and light backgrounds; the rectangle
                        // is inset by half a pen width to keep the stroke inside the bitmap.
                        g.DrawEllipse(wPen,
                            new RectangleF(penWidth / 2.0f, penWidth / 2.0f,
                                           2 * radius - penWidth,
                                           2 * radius - penWidth));

                        float penRadius = Math.Max(1.0f, radius - penWidth / 2.0f);
                        float circumference = 2.0f * (float)Math.PI * penRadius;

                        // Distance between dash starts is about 16 times pen width,
                        // with at least 8 dashes
                        float nominalStepMetrics = 16.0f * penWidth;
                        // For radius 20 at pen width 1: pen radius 19.5, circumference about
                        // 122.5, 122.5 / 16 rounds to 8 dashes, each step about 15.3 pixels.
                        int dashCount = Math.Max(8, (int)(circumference / nominalStepMetrics + 0.5f));
                        float dashStepMetrics = circumference / dashCount;
                        // GDI+ dash lengths are multiples of pen width, so each half step is
                        // divided by penWidth; the dash and the gap each take half of a step.
                        float[] dashPattern = new float[] { 0.5f * dashStepMetrics / penWidth,
                                                            0.5f * dashStepMetrics / penWidth };
                        sPen.DashPattern = dashPattern;

                        g.DrawEllipse(sPen,
                            new RectangleF(penWidth / 2.0f, penWidth / 2.0f,
                                           2 * radius - penWidth,
                                           2 * radius - penWidth));

                        // Optional center cursor
                        if (!noCenterMark && radius > (int)(scale * 24 + 0.5f)) {
                            // At scale 1 each arm runs from 4 to 12 pixels out from the center,
                            // leaving the center point itself clear.
                            int contactor = (int)(scale * 4 + 0.5f);
                            int d = (int)(scale * 12 + 0.5f);
                            g.DrawLine(wPen, new Point(radius, radius - contactor), new Point(radius, radius - d));
                            g.DrawLine(bPen, new Point(radius, radius - contactor), new Point(radius, radius - d));

                            g.DrawLine(wPen, new Point(radius, radius + contactor), new Point(radius, radius + d));
                            g.DrawLine(bPen, new Point(radius, radius + contactor), new Point(radius, radius + d));

                            g.DrawLine(wPen, new Point(radius - contactor, radius), new Point(radius - d, radius));
                            g.DrawLine(bPen, new Point(radius - contactor, radius), new Point(radius - d, radius));

                            g.DrawLine(wPen, new Point(radius + contactor, radius), new Point(radius + d, radius));
                            g.DrawLine(bPen, new Point(radius + contactor, radius), new Point(radius + d, radius));
                        }

                        g.Dispose();
                        sPen.Dispose();
                        wPen.Dispose();
                        bPen.Dispose();

                        // GetHicon turns the bitmap into an icon handle, whose info is copied and
                        // changed into a cursor with its hotspot at the circle center.
                        IntPtr cursorHandle = bmp.GetHicon();
                        bmp.Dispose();

                        IconInfo tmp = new IconInfo();
                        GetIconInfo(cursorHandle, ref tmp);
                        tmp.xHotspot = radius;
                        tmp.yHotspot = radius;
                        tmp.fIcon = false;
                        // The first icon is destroyed once its info is copied; CreateIconIndirect
                        // makes the handle that the Cursor then wraps.
                        DestroyIcon(cursorHandle);
                        cursorHandle = CreateIconIndirect(ref tmp);

                        result = new Cursor(cursorHandle);
                    }
                } catch (Exception e) {

                    // Any failure shows an error once and sets the static failure flag, so later
                    // calls return at once without retrying.
                    MessageBox.Show("Failed to create brush.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    if (DebugingStatic) {
                        System.Windows.Forms.MessageBox.Show(e.ToString());
                    }
                    result = null;
                    BrushCursorCreationFailed = true;
                }
            } 

            return new BrushCursor(result, radius);
        }
        
        bool ShowLastExecutedCommand {
            get { return ((AnimationDesignForm)mainForm).mnuShowLastExecutedCommand.Checked;  }
            set { ((AnimationDesignForm)mainForm).mnuShowLastExecutedCommand.Checked = value; }
        }
        
        /// <summary>
        /// Values are shown if the menu item, the always-on field or the model designer enables
        /// them.
        /// </summary>
        bool transformationValueDisplayEnabled {
            get {
                return
                    ((AnimationDesignForm)mainForm).mnuTransformValueDisplayEnabled.Checked ||
                    transformationValueDisplayEnabledAllTime ||
                    modelDesigner.TransformationValueDisplayEnabled;
            }
        }
        bool transformationValueDisplayAtCursorPt {
            get { return ((AnimationDesignForm)mainForm).mnuTransformValueDisplayFloatingPos.Checked; }
        }

        public string[] AnimationSpeedIndications {
            get {
                // Each speed is formatted with two decimals, so 1.5 becomes "1.50".
                string[] strings = new string[operationManager.AnimationSpeedIndications.Length];
                for (int i = 0; i < operationManager.AnimationSpeedIndications.Length; i++) {
                    strings[i] = operationManager.AnimationSpeedIndications[i].ToString("F2");
                }
                return strings;
            }
        }
        public float GetSecondsPerTimeScaleFromIndex(int index) {
            return operationManager.GetSecondsPerTimeScaleFromIndex(index);
        }
        public float GetAnimationSpeedIndicationFromSeconsPerScale(float secondsPerScale) {
            return operationManager.GetAnimationSpeedIndicationFromSecondsPerTimeScale(secondsPerScale);
        }
        
        /// <summary>
        /// Curve character creation shares the animation control list.
        /// </summary>
        ArrayList UIControls {
            get {
                switch (designMode) {
                    case DesignMode.animtion:
                        return UIControlsAnimation;
                    case DesignMode.curveCharacterCreation:
                        return UIControlsAnimation;
                    case DesignMode.meshModify:
                        return UIControlsModification;
                    case DesignMode.modelDesign:
                        return UIControlsModeling;
                    default:
                        // An unknown design mode shows a fatal error and asks the application to
                        // exit, then returns an empty list so callers still get a non-null value.
                        myMessageBox.Show(
                            "DesignMode not set properly",
                             "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Application.Exit();
                        return new ArrayList();
                }
            }
        }

        public override bool MayaStyleScaleStepping {
            get { return modelDesigner.MayaStyleScaleStepping; }
        }

        public override bool MayaStyleScaleSteppingAbsolute {
            get { return modelDesigner.MayaStyleScaleSteppingAbsolute; }
        }

        /// <summary>
        /// An operation counts as ongoing while any mouse button is held on the selected target,
        /// even if the model designer reports none.
        /// </summary>
        public bool OperationHanging {
            get {
                if (selectedPresentTarget.cursorClerk.IsAnyButtonDown) {
                    return true;
                }
                return modelDesigner.OperationHanging;
            }
        }
    }
}
