using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        #region viewport overlays

        /// <summary>Scale of the viewport texts: the user's viewport font scale times the GUI scale.</summary>
        public float viewPortFontScale
        {
            get { return My3DUtil.GUIScale * viewPortFontScaleSet; }
        }

        // Name of the active tool (and of the second tool line) drawn in the HUD this frame.
        private string strActiveTool;
        private string strActiveTool2;
        private bool isViewportStreamLineTool;
        private bool isViewportStreamLineTool2;

        /// <summary>
        /// Error shown at the bottom of the viewport; setting a non-blank message records when it
        /// was set, so the HUD drops it after a while.
        /// </summary>
        public string strOperationError_Bottom
        {
            get { return this.strOperationErrorInternal_Bottom; }
            set
            {
                this.strOperationErrorInternal_Bottom = value;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    this.strOperationErrorSetTime_Bottom = DateTime.Now;
                }
            }
        }
        private string strOperationErrorInternal_Bottom;
        private DateTime strOperationErrorSetTime_Bottom = DateTime.Now;

        // Set each frame while the hide selected / hide unselected hotkeys are held.
        private bool selectedObjectRenderBlockedLocal;
        private bool unselectedObjectRenderBlockedLocal;

        /// <summary>The gradient background of the present target being drawn, made on first use.</summary>
        private GradientBG gradientBG
        {
            get
            {
                GradientBG bg = (GradientBG)gradientBGs[CurrentPresentTarget];
                if (bg == null)
                {
                    bg = new GradientBG(CurrentPresentTarget);
                    gradientBGs[CurrentPresentTarget] = bg;
                }
                return bg;
            }
        }

        /// <summary>The label header sprite of the present target being drawn, made on first use.</summary>
        private HeaderSprite headerSprite
        {
            get
            {
                HeaderSprite sprite = (HeaderSprite)headerSprites[CurrentPresentTarget];
                if (sprite == null)
                {
                    sprite = new HeaderSprite(CurrentPresentTarget);
                    headerSprites[CurrentPresentTarget] = sprite;
                }
                return sprite;
            }
        }

        #endregion

        #region hot tools menus and hallo forms

        // The hot tools list menu last opened; CloseLeftOverHotToolsMenu closes it when left.
        private HotToolsUnit hotToolsUnit_Shown;
        private float idleLoopCheckStartTimeA;
        // When the bottom bar and the material panels last ran their DoLoopCheck (OnLoopTimerClick).
        private float panelsLoopCheckStartTime;
        // The halo forms kept above the window.
        private Form _hallo;
        private Form _hallo_String;

        #endregion

        #region hotkey settings

        /// <summary>Writes every tool's hotkeys, mouse button and enabled state to the user hotkey file.</summary>
        public void SaveHotKeySettings()
        {
            SaveHotKeySettings(GetHotKeyFileName());
        }

        /// <summary>Writes every tool's hotkeys, mouse button and enabled state to fileName (DataSet XML).</summary>
        void SaveHotKeySettings(string fileName)
        {
            try
            {
                DataSet settingDataSet = new DataSet();
                DataTable dt = new DataTable("HotKey");
                settingDataSet.Tables.Add(dt);
                dt.Columns.Add(new DataColumn("idName", typeof(string)));
                dt.Columns.Add(new DataColumn("keys", typeof(string)));
                dt.Columns.Add(new DataColumn("mouseButton", typeof(int)));
                dt.Columns.Add(new DataColumn("enabled", typeof(bool)));

                Hashtable written = new Hashtable();
                foreach (ShortCutOperation tool in GetAllShortCutOperations())
                {
                    string idName = tool.GetToolIDName();
                    if (idName == null || written.ContainsKey(idName))
                    {
                        continue;
                    }
                    written[idName] = tool;
                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                    dr["idName"] = idName;
                    string keys = string.Empty;
                    foreach (Keys key in tool.GetHotKeys())
                    {
                        keys += (keys.Length > 0 ? "," : string.Empty) + ((int)key).ToString();
                    }
                    dr["keys"] = keys;
                    dr["mouseButton"] = (int)tool.GetMouseButton();
                    dr["enabled"] = tool.IsEnabled();
                }
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                settingDataSet.WriteXml(fileName, XmlWriteMode.WriteSchema);
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>Applies the hotkeys, mouse buttons and enabled states saved in fileName to the tools of the same id.</summary>
        public void ApplyHotKeySettings(string fileName)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    return;
                }
                DataSet settingDataSet = new DataSet();
                // read from a stream: given a path, the reader takes it as a URI (the folder's
                // backslashes became separators and the file was not found under Mono)
                using (FileStream fs = File.OpenRead(fileName)) settingDataSet.ReadXml(fs, XmlReadMode.ReadSchema);
                DataTable dt = settingDataSet.Tables["HotKey"];
                if (dt == null)
                {
                    return;
                }
                Hashtable rows = new Hashtable();
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["idName"] != DBNull.Value)
                    {
                        rows[(string)dr["idName"]] = dr;
                    }
                }
                foreach (ShortCutOperation tool in GetAllShortCutOperations())
                {
                    string idName = tool.GetToolIDName();
                    DataRow dr = idName != null ? (DataRow)rows[idName] : null;
                    if (dr == null)
                    {
                        continue;
                    }
                    if (tool.CanHotKeyBeCustomized() && dr["keys"] != DBNull.Value)
                    {
                        ArrayList keys = new ArrayList();
                        foreach (string s in ((string)dr["keys"]).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            keys.Add((Keys)int.Parse(s));
                        }
                        tool.SetHotKeys(keys);
                    }
                    if (tool.CanMouseButtonBeCustomized() && dr["mouseButton"] != DBNull.Value)
                    {
                        tool.SetMouseButtons((MouseButtons)(int)dr["mouseButton"]);
                    }
                    if (tool.EnableStatusCanBeCustomized() && dr["enabled"] != DBNull.Value)
                    {
                        tool.SetEnabledStatus((bool)dr["enabled"]);
                    }
                }
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>Every shortcut operation of the window, the modeler and the radial menus.</summary>
        internal ArrayList GetAllShortCutOperations()
        {
            ArrayList allTools = new ArrayList();
            RetrieveAllTools(allTools);
            ArrayList operations = new ArrayList();
            foreach (ArrayList tools in allTools)
            {
                foreach (object o in tools)
                {
                    if (o is ShortCutOperation)
                    {
                        operations.Add(o);
                    }
                }
            }
            return operations;
        }

        #endregion

        #region view helpers of the shortcut commands

        /// <summary>
        /// Shifts the view of ptv so that its focus (look-at) point is focus, keeping the view
        /// direction and distance, and flashes the focus plane.
        /// </summary>
        public void MoveViewFocusTo(AbstractGraphicWindow.PresentTarget ptv, SlimDX.Vector3 focus)
        {
            SlimDX.Vector3 shift = focus - ptv.vEyeLookAtPt;
            this.viewControlManager.RecordViewParemeters(this.SelectedPresentTargetIndex);
            ptv.CalculateViewMatrix(ptv.vEyePt + shift, focus, ptv.vEyeUp);
            ptv.SetAutoViewPlanePosition();
            this.viewFocusSetTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
            this.OnViewChanged();
            this.UpdateAllViews();
        }

        /// <summary>
        /// Turns the selected view to look from the other side of its focus point: an axis view
        /// becomes the opposite axis view, a free view moves its eye through the focus point.
        /// </summary>
        public void FlipSelectedViewDirection()
        {
            AbstractGraphicWindow.PresentTarget ptv = this.selectedPresentTarget;
            if (ptv == null || ptv.Is2DPanZoom)
            {
                return;
            }
            if (ptv.viewType != AbstractGraphicWindow.ViewType.Custom && ptv.viewType != AbstractGraphicWindow.ViewType.Camera)
            {
                this.viewControlManager.FlipDirectionalOrthographicView();
            }
            else if (ptv.viewType == AbstractGraphicWindow.ViewType.Custom)
            {
                this.viewControlManager.RecordViewParemeters(this.SelectedPresentTargetIndex);
                ptv.CalculateViewMatrix(2.0f * ptv.vEyeLookAtPt - ptv.vEyePt, ptv.vEyeLookAtPt, ptv.vEyeUp);
                ptv.SetAutoViewPlanePosition();
                this.OnViewChanged();
                this.UpdateAllViews();
            }
        }

        /// <summary>
        /// The surface point under the cursor of ptv and the world normal of the polygon hit, on
        /// the retopology reference objects only or on every mesh object.
        /// </summary>
        public bool FindSurfacePointUnderCursor(AbstractGraphicWindow.PresentTarget ptv, bool retopoReferenceOnly, out SlimDX.Vector3 point, out SlimDX.Vector3 normal)
        {
            SlimDX.Vector3 origin, dir;
            ptv.cursorClerk.GetCursorPtAndDirInWorldSpace(ptv.cursorClerk.XCurrent, ptv.cursorClerk.YCurrent, out origin, out dir);
            SceneExplorerControl sceneExplorer = this.modelDesigner.sceneExplorerControl;
            ArrayList characters = retopoReferenceOnly ? sceneExplorer.retopoReferenceObjects : this.modelDesigner.AllModelCharacters;
            Polygon poly;
            sceneExplorer.GetNonScreenIntersectPoint(characters, null, null, origin, dir, out poly, out point);
            normal = SlimDX.Vector3.Zero;
            if (poly == null)
            {
                return false;
            }
            normal = SlimDX.Vector3.TransformNormal(poly.GetPolygonNormalBaseOnArea(), ((Component)poly.component).frame.CombinedTransformationMatrix);
            normal.Normalize();
            return true;
        }

        #endregion

        #region customize

        /// <summary>
        /// Opens the tool customize form (one at a time) on every tool, showing the given tool; the
        /// form saves, exports and imports hotkeys through SaveHotKeySettings.
        /// </summary>
        public void LaunchCustomize(string groupName, string idName)
        {
            if (this.customizeFormManager.operationCustomizeForm != null)
            {
                this.customizeFormManager.operationCustomizeForm.SelectTool(groupName, idName);
                this.customizeFormManager.operationCustomizeForm.Activate();
                return;
            }
            ArrayList allTools = new ArrayList();
            RetrieveAllTools(allTools);
            if (this.modelDesigner != null && !allTools.Contains(this.modelDesigner.shortCutToolManager.compositeOps))
            {
                allTools.Add(this.modelDesigner.shortCutToolManager.compositeOps);
            }
            OperationCustomizeFormDerived form = new OperationCustomizeFormDerived(allTools, false, groupName, idName, (Form)this.mainForm, this, null);
            form.saveHotkeySettings = SaveHotKeySettings;
            form.Closed += delegate { this.customizeFormManager.operationCustomizeForm = null; };
            this.customizeFormManager.operationCustomizeForm = form;
            form.Show();
        }

        /// <summary>
        /// The customize form's save callback: exporting writes fileName only; importing applies
        /// fileName and keeps it as the user settings; otherwise the user settings are saved.
        /// </summary>
        void SaveHotKeySettings(string fileName, bool exporting, bool importing)
        {
            if (exporting && fileName != null)
            {
                SaveHotKeySettings(fileName);
                return;
            }
            if (importing && fileName != null)
            {
                ApplyHotKeySettings(fileName);
                this.customizeFormManager.OnHotkeyChanged();
            }
            SaveHotKeySettings();
        }

        /// <summary>Stops the thread running a composite tool, if one runs.</summary>
        public static void InterruptCompositeToolThread()
        {
            System.Threading.Thread thread = CompositeToolThread;
            if (thread != null && thread.IsAlive)
            {
                thread.Interrupt();
            }
            CompositeToolThread = null;
        }

        #endregion

        #region native

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo pIconInfo);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr CreateIconIndirect(ref IconInfo icon);

        #endregion

        #region design mode and help

        /// <summary>True while the modeler blocks user commands (a tool is busy).</summary>
        public bool UIProcessBlocked
        {
            get { return this.modelDesigner.UIProcessBlocked; }
        }

        // The help file (in the Help folder of the application), set at construction.
        private string helpFileName;

        /// <summary>
        /// Switches the window to mode: stops a playing animation, records the mode (also as the
        /// index saved with the settings), sets up the main form for it, checks the matching
        /// animation mode button and tells the front forms that the mode changed.
        /// </summary>
        public void SetDesignMode(DesignMode mode)
        {
            if (this.IsPlayingAnimation)
            {
                this.IsPlayingAnimation = false;
            }
            this.designMode = mode;
            this.designModeIndex = (int)mode;
            SetMainFormInterFaceMode();
            AnimationDesignForm form = (AnimationDesignForm)this.mainForm;
            if (mode == DesignMode.curveCharacterCreation)
            {
                form.rdbAnimationMode_Spline.Checked = true;
            }
            else if (mode == DesignMode.animtion)
            {
                form.rdbAnimationMode_Ani.Checked = true;
                // Model objects come without a bone action, which the animation's dry runs and
                // key times read of every object: each gets one in place, as nailing gives it.
                foreach (Character character in this.containedCharacters)
                {
                    if (character.boneAction == null)
                    {
                        this.InitializeCharacterBoneAction(character, false);
                    }
                }
            }
            this.OnModeChanged();
            this.UpdateAllViews();
        }

        /// <summary>Opens the help file on its contents.</summary>
        void ShowHelp(bool tutorials, bool currentOperation, bool contents)
        {
            ShowHelp(tutorials, currentOperation, contents, false, false);
        }

        void ShowHelp(bool tutorials, bool currentOperation, bool contents, bool hotKeys)
        {
            ShowHelp(tutorials, currentOperation, contents, hotKeys, false);
        }

        /// <summary>
        /// Opens the help file: at the tutorials, the active tool, the hot keys or the StreamLine
        /// tools through the help index, or at its contents.
        /// </summary>
        void ShowHelp(bool tutorials, bool currentOperation, bool contents, bool hotKeys, bool streamLineTools)
        {
            string helpFileFullName = ApplicationFolderPath + @"\Help\" + this.helpFileName;
            string keyword = null;
            if (tutorials) keyword = "Tutorials";
            else if (hotKeys) keyword = "Hot Keys";
            else if (streamLineTools) keyword = "StreamLine Tools";
            else if (currentOperation && !string.IsNullOrEmpty(this.strActiveTool)) keyword = this.strActiveTool;
            if (contents || keyword == null)
            {
                Help.ShowHelp((Control)this.mainForm, helpFileFullName, HelpNavigator.TableOfContents);
            }
            else
            {
                Help.ShowHelp((Control)this.mainForm, helpFileFullName, HelpNavigator.KeywordIndex, keyword);
            }
        }

        #endregion

        #region keys from the main form

        /// <summary>
        /// The operation that takes keys: the modeler's current tool in model design, the live
        /// operation otherwise.
        /// </summary>
        private Operation KeyReceivingOperation
        {
            get
            {
                if (this.designMode == DesignMode.modelDesign)
                {
                    return this.modelDesigner.CurrentOperation;
                }
                return this.operationManager == null ? null : this.operationManager.liveOnOperationCurrent;
            }
        }

        /// <summary>
        /// A key went down in the main form: the held keys set the selection operator, the current
        /// operation gets the key, then full screen or the command whose hotkeys are exactly the held
        /// keys (a keyboard-only command or a StreamLine tool) runs; the Redirect Modifier's keys
        /// held set IsRedirectModifierActivated.
        /// </summary>
        public void OnAppFormKeyDown(object sender, KeyEventArgs e)
        {
            this.modelDesigner.UpdateSelectionOperator(((AnimationDesignForm)this.mainForm).keyboardControler);
            this.IsRedirectModifierActivated = this.shortCutRedirectModifierOp.IsEnabled() && this.shortCutRedirectModifierOp.KeyDowned();
            // the temporary snapping keys note their press, so that their release can tell a tap from a hold
            foreach (ModelDesigner.ShortCutToolManager.ShortCutOpBaseEnableSnappingTemporary op in this.modelDesigner.shortCutToolManager.SnappingTemporaryOps)
            {
                op.OnKeyDown();
            }
            // the draw-mesh tool takes its keys while it runs, as it takes the viewport's mouse
            if (this.modelDesigner.streamLineEngine.IsDrawMeshToolActivated && this.modelDesigner.streamLineEngine.strln_DrawRetopo.OnKeyDown(e))
            {
                return;
            }
            Operation operation = this.KeyReceivingOperation;
            if (operation != null)
            {
                operation.OnAppFormKeyDown(sender, e);
            }
            // Full screen is no view command (BuildShortCutOperations takes it out of them); its
            // key works in every mode.
            if (this.toggleFullScreenOp.KeyMatched())
            {
                this.toggleFullScreenOp.Execute();
                return;
            }
            // Edit > Preference's Key+NMB pan: the View Pan keys held with no mouse button pan the view as the cursor moves.
            if (AbstractGraphicWindow.KeyNMBPanView && this.viewPanOp.KeyMatched() && this.selectedPresentTarget.cursorClerk.TheOnlyDownButton == MouseButtons.None)
            {
                this.viewPanOp.Execute();
                this.selectedPresentTarget.cursorClerk.canAdjustView = true;
                return;
            }
            // a StreamLine tool's keys with the Redirect Modifier's held run its Redirect event action instead
            if (this.IsRedirectModifierActivated && this.designMode == DesignMode.modelDesign && this.modelDesigner.streamLineEngine.OnRedirectKeyDown())
            {
                return;
            }
            ShortCutOperation tool = FindHotKeyTool(false);
            if (tool != null)
            {
                ExecuteTool(tool, false);
            }
            // a command's keys with the Redirect Modifier's held run its redirect ('#' in Edit > Customize)
            else if (this.IsRedirectModifierActivated && (tool = FindHotKeyTool(true)) != null)
            {
                ExecuteTool(tool, true);
            }
        }

        /// <summary>A held key repeats: the current operation gets it again as a key down.</summary>
        public void OnFormKeyPressed(object sender, KeyEventArgs e)
        {
            Operation operation = this.KeyReceivingOperation;
            if (operation != null)
            {
                operation.OnAppFormKeyDown(sender, e);
            }
        }

        /// <summary>Called before a key release is recorded; nothing in this window depends on the keys held then.</summary>
        public void BeforeAppFormKeyUp()
        {
        }

        /// <summary>A key went up in the main form: the held keys set the selection operator, a temporary snapping key tapped toggles its snapping, the current operation gets the key.</summary>
        public void OnAppFormKeyUp(object sender, KeyEventArgs e)
        {
            this.modelDesigner.UpdateSelectionOperator(((AnimationDesignForm)this.mainForm).keyboardControler);
            this.IsRedirectModifierActivated = this.shortCutRedirectModifierOp.IsEnabled() && this.shortCutRedirectModifierOp.KeyDowned();
            foreach (ModelDesigner.ShortCutToolManager.ShortCutOpBaseEnableSnappingTemporary op in this.modelDesigner.shortCutToolManager.SnappingTemporaryOps)
            {
                op.OnKeyUp();
            }
            if (AbstractGraphicWindow.KeyNMBPanView && this.viewNavigateType == ViewNavigateType.Pan && !this.viewPanOp.KeyDowned())
            {
                this.viewNavigateType = ViewNavigateType.None;
            }
            Operation operation = this.KeyReceivingOperation;
            if (operation != null)
            {
                operation.OnAppFormKeyUp(sender, e);
            }
            this.modelDesigner.streamLineEngine.OnAppFormKeyUp(e);
            // the key that opened a radial menu runs its highlighted item when let go
            if (this.modelDesigner.RadialMenuActivated)
                this.modelDesigner.radialMenuManager.OnKeyUp(e);
        }

        /// <summary>A key that went down while key capture was off is handled like any key down.</summary>
        public void OnDisableKeyCapturedDown(Keys key)
        {
            OnAppFormKeyDown(this.mainForm, new KeyEventArgs(key));
        }

        /// <summary>A key that went up while key capture was off is handled like any key up.</summary>
        public void OnDisableKeyCapturedUp(Keys key)
        {
            OnAppFormKeyUp(this.mainForm, new KeyEventArgs(key));
        }

        /// <summary>
        /// The first executable command of the current mode whose hotkeys are exactly the held keys:
        /// a keyboard-only command, or a StreamLine tool (its key fires it; the mouse buttons then
        /// run the basic tools it maps them to). With redirect, a command with a redirect function
        /// whose hotkeys and the Redirect Modifier's are exactly the held keys.
        /// </summary>
        private ShortCutOperation FindHotKeyTool(bool redirect)
        {
            foreach (ShortCutOperation tool in GetAllShortCutOperations())
            {
                if ((!tool.UsingMouseButton() || tool.isStreamLineTool) && tool.Executable() && tool.ModeMatched() && (redirect ? tool.HasRedirectFunction() && tool.RedirectKeyMatched() : tool.KeyMatched()))
                {
                    return tool;
                }
            }
            return null;
        }

        /// <summary>A mouse-up on an animation control acts as its click.</summary>
        public void OnCbx_MouseUp(object sender, MouseEventArgs e, bool stopAnimationPlaying, bool returnIfAnimationIsPlaying)
        {
            if (e.Button == MouseButtons.Left)
            {
                OnAnimationControlClick(sender, e, stopAnimationPlaying, returnIfAnimationIsPlaying);
            }
        }

        #endregion

        #region sound recording

        // The time scale reading playback started at.
        private float playAnimationStartTimeScaleReading;

        private System.Windows.Forms.Timer recordingFlashTimerInternal;

        /// <summary>Flashes the record sound box red while recording.</summary>
        private System.Windows.Forms.Timer recordingFlashTimer
        {
            get
            {
                if (this.recordingFlashTimerInternal == null)
                {
                    this.recordingFlashTimerInternal = new System.Windows.Forms.Timer();
                    this.recordingFlashTimerInternal.Interval = 500;
                    this.recordingFlashTimerInternal.Tick += delegate
                    {
                        CheckBox cbx = ((AnimationDesignForm)this.mainForm).cbxRecordSound;
                        cbx.BackColor = cbx.BackColor == System.Drawing.Color.Red ? System.Drawing.SystemColors.Control : System.Drawing.Color.Red;
                    };
                }
                return this.recordingFlashTimerInternal;
            }
        }

        /// <summary>Sound is recorded for the selected character, outside go-free playback.</summary>
        private bool CanRecordSound()
        {
            return this.soundManager is SoundManager && this.SelectedCharacter != null && !this.isGoFreeAnimation;
        }

        /// <summary>Starts recording (push to talk) at the current time, unless already recording.</summary>
        public void RecordSound()
        {
            SoundManager manager = this.soundManager as SoundManager;
            if (CanRecordSound() && manager.recordingStartTimeScaleReading < 0)
            {
                manager.recordingStartTimeScaleReading = this.timeScaler.currentScaleNum;
                this.recordingSoundBufferCreated = true;
                this.recordingFlashTimer.Start();
            }
        }

        /// <summary>Ends a recording started by RecordSound and stops the flashing.</summary>
        public void SuspendSoundRecording()
        {
            SoundManager manager = this.soundManager as SoundManager;
            if (manager != null && manager.recordingStartTimeScaleReading >= 0)
            {
                manager.TerminateRecording(manager.recordingStartTimeScaleReading, false);
            }
            this.recordingFlashTimer.Stop();
            ((AnimationDesignForm)this.mainForm).cbxRecordSound.BackColor = System.Drawing.SystemColors.Control;
        }

        /// <summary>Unchecking record sound ends a recording in progress.</summary>
        private void cbxRecordSound_CheckedChanged(object sender, EventArgs e)
        {
            if (!((AnimationDesignForm)this.mainForm).cbxRecordSound.Checked)
            {
                SuspendSoundRecording();
            }
        }

        /// <summary>Changing the record source ends a recording in progress.</summary>
        private void cmbxSoundRecordSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            SuspendSoundRecording();
        }

        #endregion

        #region lighting, ghosting, settings state

        /// <summary>The light setting bar box turns the light tool on or off.</summary>
        public override void SetLighting()
        {
            if (((AnimationDesignForm)this.mainForm).barCbxLightSetting.Checked)
            {
                this.lightManager.Initialize();
            }
            else
            {
                this.lightManager.Clear();
            }
            this.UpdateView();
        }

        /// <summary>Opens the light settings window.</summary>
        private void SetLightSetting()
        {
            ((AnimationDesignForm)this.mainForm).HotOpenLightSettingWindow();
        }

        /// <summary>Removes the ghost copies of the selected character.</summary>
        public void ClearGhosting()
        {
            this.ghostCharacters.Clear();
            this.UpdateAllViews();
        }

        /// <summary>Shows the ghosting settings window (one instance, made on first use).</summary>
        private void SetGhostOptions()
        {
            if (this.ghostSettingForm == null || this.ghostSettingForm.IsDisposed)
            {
                this.ghostSettingForm = new GhostSettingForm(this, null);
            }
            this.ghostSettingForm.Show();
            this.ghostSettingForm.BringToFront();
        }

        // Set when saving the settings failed; read through onSettingSavingErrorOccured.
        private bool onSettingSavingErrorOccured2;

        #endregion

        #region construction: cursors, timers, form handlers

        // Where and how large the typed input text was last drawn.
        private System.Drawing.Point locationScrTxt;
        private System.Drawing.Rectangle rectScrTxt;

        // Number of cursor styles of each view navigation (chosen on the paint brush controls).
        private const int numViewCursorStyles = 5;

        /// <summary>The zoom cursor styles (zoomViewCursor.cur, zoomViewCursor1.cur ...); zoomViewCursor is the first.</summary>
        private void CreateZoomCursors()
        {
            this.zoomCursors = CreateViewCursors("zoomViewCursor", new ReferenceVector2(0.33f, 0.33f));
            this.zoomViewCursor = this.zoomCursors[0];
        }

        /// <summary>The pan cursor styles; panViewCursor is the first.</summary>
        private void CreatePanCursors()
        {
            this.panCursors = CreateViewCursors("panViewCursor", null);
            this.panViewCursor = this.panCursors[0];
        }

        /// <summary>The rotate cursor styles; rotateViewCursor is the first.</summary>
        private void CreateRotateCursors()
        {
            this.rotateCursors = CreateViewCursors("rotationViewCursor", null);
            this.rotateViewCursor = this.rotateCursors[0];
        }

        /// <summary>Loads baseName.cur and its numbered variants; a missing file gives the arrow.</summary>
        private Cursor[] CreateViewCursors(string baseName, ReferenceVector2 hotSpot)
        {
            Cursor[] cursors = new Cursor[numViewCursorStyles];
            for (int i = 0; i < cursors.Length; i++)
            {
                string fileName = baseName + (i == 0 ? string.Empty : i.ToString()) + ".cur";
                cursors[i] = hotSpot != null ? CreateCursor(fileName, Cursors.Arrow, hotSpot) : CreateCursor(fileName, Cursors.Arrow);
            }
            return cursors;
        }

        /// <summary>Shows the current operation's instruction in the instruction box when it changes.</summary>
        private void OnHelpTimer_Tick(object sender, EventArgs e)
        {
            Operation operation = this.KeyReceivingOperation;
            if (operation == null)
            {
                return;
            }
            int newIndex;
            string instruction;
            operation.GetHelpString(this.instructionIndex, out newIndex, out instruction);
            if (newIndex != this.instructionIndex)
            {
                this.instructionIndex = newIndex;
                ((AnimationDesignForm)this.mainForm).txtInstruction.Text = instruction ?? string.Empty;
            }
        }

        /// <summary>Keys held while the message box was up are forgotten, and the views redrawn.</summary>
        private void OnMyMessageBoxClosed()
        {
            this.ClearKeysStatus();
            this.UpdateAllViews();
        }

        /// <summary>Go-free playback input; this window reads none (as the player's window).</summary>
        private void GrabData_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>Enter in the character name box selects the character of that name (hidden ones are listed with "* ").</summary>
        private void CharacterNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != (char)Keys.Return)
            {
                return;
            }
            e.Handled = true;
            string name = ((ComboBox)sender).Text.Trim();
            if (name.StartsWith("* "))
            {
                name = name.Substring(2);
            }
            foreach (Character character in this.containedCharacters)
            {
                if (character.characterName == name)
                {
                    this.SelectedCharacter = character;
                    this.UpdateAllViews();
                    break;
                }
            }
        }

        /// <summary>Leaving the name box shows the selected character's name again.</summary>
        private void CharacterNameTextBox_LostFocus(object sender, EventArgs e)
        {
            Character character = this.SelectedCharacter;
            ((ComboBox)sender).Text = character != null ? character.characterName : string.Empty;
        }

        /// <summary>The volume bar (-5000 to 0, in hundredths of a decibel) sets the selected character's sound volume.</summary>
        private void OnTrackBarVolumeChanged(object sender, EventArgs e)
        {
            Character character = this.SelectedCharacter;
            if (character == null || character.boneAction == null)
            {
                return;
            }
            int volume = ((AnimationDesignForm)this.mainForm).trackBarVolume.Value;
            character.boneAction.normalVolume = volume;
            if (character.boneAction.secondaryBuffer != null)
            {
                character.boneAction.secondaryBuffer.Volume = volume;
            }
        }

        #endregion

        #region setting file names (all in the user's custom settings folder)

        /// <summary>The preferences file.</summary>
        public static string GetPreferenceFileName()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\PreferenceSettings.xml";
        }

        /// <summary>The colour preferences of the current colour scheme (one file per scheme).</summary>
        public static string GetPreferenceFileName_Colors()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\PreferenceSettings_Colors" + preferenceColorScheme + ".xml";
        }

        /// <summary>The user's default preferences (Save/Load Default Settings).</summary>
        public static string GetPreferenceFileName_Default()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\PreferenceSettings_Default.xml";
        }

        /// <summary>The user's default colour preferences of the current colour scheme.</summary>
        public static string GetPreferenceFileName_Colors_Default()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\PreferenceSettings_Colors" + preferenceColorScheme + "_Default.xml";
        }

        /// <summary>The special preferences (window layout values kept apart from the preferences).</summary>
        public static string GetSpecialPreferenceFileName()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\SpecialPreferenceSettings.xml";
        }

        /// <summary>The recent files and tool search histories.</summary>
        public static string GetRecentFilesAndSearchingsFileName()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\RecentFilesAndSearchings.xml";
        }

        /// <summary>The user tool windows and their buttons.</summary>
        public static string GetUserButtonToolSettingsFileName()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\UserButtonToolSettings.xml";
        }

        /// <summary>The user's composite tools.</summary>
        public static string GetCompositeToolSettingsFileName()
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\CompositeToolSettings.xml";
        }

        #endregion

        #region applying and saving the user settings

        /// <summary>Applies the preferences file.</summary>
        private void ApplyPreferenceSettings()
        {
            ApplyPreferenceSettings(GetPreferenceFileName(), false, false, false);
        }

        /// <summary>Loads the user's default preferences and docking (saved by Save Default Settings), keeping the history.</summary>
        public void ApplyPreferenceSettings_Default()
        {
            ApplyPreferenceSettings(GetPreferenceFileName_Default(), true, false, false);
            RestoreDefaultDocking();
            this.UpdateAllViews();
        }

        /// <summary>The docking Save Default Settings wrote with the defaults comes back with them.</summary>
        void RestoreDefaultDocking()
        {
            string dockingFile = AnimationDesignForm.GetDockingFileName(true);
            if (File.Exists(dockingFile))
                using (FileStream stream = File.OpenRead(dockingFile)) RestoreDockingFromStream(stream);
        }

        /// <summary>Saves every user setting file: preferences, hotkeys, radial menus, composite tools, user tool windows, the custom settings, tool texts, hot tools lists, the material library and the MatCap library.</summary>
        public void SaveSettings()
        {
            SavePreferenceSettings();
            SaveUserButtonToolSettings();
            SaveHotKeySettings();
            SaveRadialMenuSettings();
            modelDesigner.SaveCompositeToolSettings();
            SaveCustomSettingsXml();
            SaveCustomToolText();
            SaveHotToolsListSettings();
            SaveMaterialLibrary();
            SaveMatCapLibrary();
        }

        /// <summary>Set once the setting files were replaced on disk, so closing does not write over them.</summary>
        bool settingFilesReplaced = false;

        /// <summary>At closing (BaseGraphicWindow.OnClosing) the user setting files are saved with the registry settings.</summary>
        protected override void SaveCustomSettings()
        {
            base.SaveCustomSettings();
            if (!settingFilesReplaced)
            {
                SaveSettings();
            }
        }

        /// <summary>The Save User Settings command.</summary>
        public void SaveCustomSettings_Manually()
        {
            SaveSettings();
            myMessageBox.Show("User settings have been saved.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The setting files were replaced on disk: the user is told and the program ends, so the
        /// settings in memory are not written over them.
        /// </summary>
        public void CloseOnSettingsRestoration()
        {
            myMessageBox.Show("The user settings have been replaced. The program will now close; start it again to use them.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            settingFilesReplaced = true;
            Application.Exit();
        }

        /// <summary>Copies the user setting files into a folder the user picks.</summary>
        public void BackupUserSettingsCore()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Folder to back up the user settings to";
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                SaveSettings();
                CopySettingFiles(AnimationDesignForm.GetCustomSettinsFolderPath(), dialog.SelectedPath);
            }
        }

        /// <summary>Copies the setting files of a backup folder over the user settings and closes the program.</summary>
        public void RestoreUserSettingsCore()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Folder of the user settings backup";
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                if (Directory.GetFiles(dialog.SelectedPath, "*.xml").Length == 0)
                {
                    myMessageBox.Show("The folder holds no user settings.");
                    return;
                }
                CopySettingFiles(dialog.SelectedPath, AnimationDesignForm.GetCustomSettinsFolderPath());
                CloseOnSettingsRestoration();
            }
        }

        /// <summary>After confirmation, deletes the user setting files and closes, so the next start uses the built-in settings.</summary>
        public void ResetUserSettingsCore()
        {
            if (DialogResult.Yes != myMessageBox.Show("All user settings (dockings, options, colors, hotkeys) will be reset. Are you sure you want to go ahead?",
                "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {
                return;
            }
            string folder = AnimationDesignForm.GetCustomSettinsFolderPath();
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                {
                    File.Delete(file);
                }
            }
            CloseOnSettingsRestoration();
        }

        /// <summary>
        /// Copies the XML setting files of one folder into another, overwriting. The settings are
        /// written as the folder path, a backslash and the file name; where a backslash is no
        /// separator (Mono) and no folder has that path, the files stand in the folder holding it,
        /// their names starting with the path and a backslash, and are copied that way.
        /// </summary>
        private static void CopySettingFiles(string sourceFolder, string targetFolder)
        {
            string source = Directory.Exists(sourceFolder) ? sourceFolder + Path.DirectorySeparatorChar : sourceFolder + @"\";
            string target = Directory.Exists(targetFolder) ? targetFolder + Path.DirectorySeparatorChar : targetFolder + @"\";
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            if (!Directory.Exists(Path.GetDirectoryName(source)))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(source), "*.xml"))
            {
                if (file.StartsWith(source))
                {
                    File.Copy(file, target + file.Substring(source.Length), true);
                }
            }
        }

        /// <summary>
        /// Puts a layout read from the preferences into effect: the panes of each layout style, the
        /// style, the single or multi view display and the selected viewport.
        /// </summary>
        private void ApplyViewportLayout(ViewportLayout layout)
        {
            AnimationDesignForm form = (AnimationDesignForm)this.mainForm;
            layout.viewPortLayout_Four.CopyTo(form.viewPortLayout_Four, 0);
            layout.viewPortLayout_ThreeTop.CopyTo(form.viewPortLayout_ThreeTop, 0);
            layout.viewPortLayout_ThreeBottom.CopyTo(form.viewPortLayout_ThreeBottom, 0);
            layout.viewPortLayout_ThreeLeft.CopyTo(form.viewPortLayout_ThreeLeft, 0);
            layout.viewPortLayout_ThreeRight.CopyTo(form.viewPortLayout_ThreeRight, 0);
            layout.viewPortLayout_TwoHorizontal.CopyTo(form.viewPortLayout_TwoHorizontal, 0);
            layout.viewPortLayout_TwoVertical.CopyTo(form.viewPortLayout_TwoVertical, 0);
            layout.viewPortLayout_One.CopyTo(form.viewPortLayout_One, 0);
            switch (layout.layoutIndex)
            {
                case 1: form.SetLayout_ThreeTop(); break;
                case 2: form.SetLayout_ThreeBottom(); break;
                case 3: form.SetLayout_ThreeLeft(); break;
                case 4: form.SetLayout_ThreeRight(); break;
                case 5: form.SetLayout_TwoVertical(); break;
                case 6: form.SetLayout_TwoHorizontal(); break;
                case 7: form.SetLayout_One(); break;
                default: form.SetLayout_Four(); break;
            }
            if (layout.selectedViewport >= 0 && layout.selectedViewport < this.presentTargets.Count)
            {
                this.SelectedPresentTarget = this.presentTargets[layout.selectedViewport];
            }
            if (this.isInMultyWindowDisplay != layout.multyViewPort)
            {
                this.viewControlManager.SwitchSingleMultyWindow();
            }
        }

        #endregion

        #region bone (frame) keys

        /// <summary>Keys the frames' current local matrices at the time scaler's reading, with an undo record and a step position rerun.</summary>
        public void CreateFramesActionKey(ArrayList frames)
        {
            CreateFramesActionKey(frames, true, true);
        }

        public void CreateFramesActionKey(ArrayList frames, bool recordKeyNeeded)
        {
            CreateFramesActionKey(frames, recordKeyNeeded, false);
        }

        /// <summary>
        /// Keys each frame's current local matrix and scale at the time scaler's reading: the step
        /// at that reading is updated, otherwise a copy of the step in effect (or a fresh one) is
        /// added there. With maintainFrameLocalPosOnCreateFrameKey set, a step keeps its local
        /// position. recordKeyNeeded records an undo entry first; isDummyRunNeeded reruns the step
        /// positions of the characters afterwards.
        /// </summary>
        public void CreateFramesActionKey(ArrayList frames, bool recordKeyNeeded, bool isDummyRunNeeded)
        {
            if (this.IsPlayingAnimation || frames == null || frames.Count == 0)
            {
                return;
            }
            ArrayList characters = new ArrayList();
            foreach (FrameDerived frame in frames)
            {
                if (frame != null && frame.character != null && frame.character.boneAction != null && !characters.Contains(frame.character))
                {
                    characters.Add(frame.character);
                }
            }
            if (recordKeyNeeded)
            {
                foreach (Character character in characters)
                {
                    CreateKeyRecordForUndo(character, "Set bone key");
                }
            }
            foreach (FrameDerived frame in frames)
            {
                if (frame != null && frame.character != null && frame.character.boneAction != null)
                {
                    GetOrCreateFrameKeyStep(frame);
                }
            }
            foreach (Character character in characters)
            {
                if (isDummyRunNeeded)
                {
                    DummyRunToSetStepPositions(character, true);
                }
            }
            this.timeScaler.SetKeys();
            this.UpdateView();
        }

        /// <summary>Keys one frame (see CreateFramesActionKey), recording description as the undo entry when asked.</summary>
        public void CreateFrameActionKey(string description, FrameDerived frame, bool isDummyRunNeeded, bool recordKeyNeeded)
        {
            if (frame == null || this.IsPlayingAnimation)
            {
                return;
            }
            if (recordKeyNeeded)
            {
                CreateKeyRecordForUndo(frame.character, description);
            }
            CreateFramesActionKey(new ArrayList(new object[] { frame }), false, isDummyRunNeeded);
        }

        /// <summary>
        /// Nails the frame at the current reading: its key is made (with the keys of all its parents
        /// when createParentsKey is set, so they hold too) and marked as nailed.
        /// </summary>
        public void CreateNailFrameActionKey(FrameDerived frame, bool createParentsKey)
        {
            if (frame == null || this.IsPlayingAnimation)
            {
                return;
            }
            ArrayList frames = new ArrayList();
            frames.Add(frame);
            if (createParentsKey)
            {
                for (FrameDerived parent = frame.parentFrame; parent != null; parent = parent.parentFrame)
                {
                    frames.Add(parent);
                }
            }
            CreateKeyRecordForUndo(frame.character, "Nail bone");
            CreateFramesActionKey(frames, false, false);
            GetOrCreateFrameKeyStep(frame).isNailed = true;
            DummyRunToSetStepPositions(frame.character, true);
            this.UpdateView();
        }

        /// <summary>Keeps the frame's key at the current reading up to date while it is being turned (no undo entry).</summary>
        public void CreateUpdateFrameKey(FrameDerived frame)
        {
            if (frame != null && frame.character != null && frame.character.boneAction != null && !this.IsPlayingAnimation)
            {
                GetOrCreateFrameKeyStep(frame);
            }
        }

        /// <summary>The frame's step at the current reading, made or updated from the frame's local matrix and scale.</summary>
        private FrameActionStep GetOrCreateFrameKeyStep(FrameDerived frame)
        {
            int reading = this.timeScaler.currentScaleNum;
            BoneAction boneAction = frame.character.boneAction;
            FrameAction frameAction = (FrameAction)boneAction.frameActionsHashtable[frame];
            if (frameAction == null)
            {
                frameAction = new FrameAction(boneAction, frame);
                boneAction.frameActionsHashtable[frame] = frameAction;
            }
            FrameActionStep prevStep, currentStep, nextStep;
            int prevIndex, currentIndex, nextIndex;
            frameAction.GetPrevAndCurrentAndNextSteps(reading, out prevStep, out prevIndex, out currentStep, out currentIndex, out nextStep, out nextIndex);
            FrameActionStep step = currentStep;
            if (step == null || step.timeScaleReading != reading)
            {
                step = currentStep != null ? (FrameActionStep)currentStep.Clone() : new FrameActionStep();
                step.timeScaleReading = reading;
                step.parent = frameAction;
                frameAction.steps.Add(step);
                frameAction.SortStepsByTime();
            }
            Matrix matrix = frame.TransformMatrixPrev;
            if (this.maintainFrameLocalPosOnCreateFrameKey)
            {
                matrix.M41 = step.boneActionSettings.matrix.M41;
                matrix.M42 = step.boneActionSettings.matrix.M42;
                matrix.M43 = step.boneActionSettings.matrix.M43;
            }
            step.boneActionSettings.matrix = matrix;
            step.boneActionSettings.vScale = frame.vScale;
            return step;
        }

        #endregion

        #region small window members

        // Written with the preferences; a file without it (-1) gets its interface scales reset.
        private const int SettingFileVersion = 1;

        /// <summary>Ends the program with the error message shown.</summary>
        public void CloseApplication(string message)
        {
            CloseApplication(message, false);
        }

        /// <summary>The operation in use: the modeler's tool in model design, the live operation otherwise.</summary>
        public Operation CurrentOperation
        {
            get { return this.KeyReceivingOperation; }
        }

        /// <summary>Seconds per time scale of the time line.</summary>
        public float CurrentSecondsPerScale
        {
            get { return this.timeScaler.secondsPerScale; }
        }

        /// <summary>The hand cursor while the cursor is over a clickable viewport label or the world axis point.</summary>
        public void SetViewCursor()
        {
            if (this.mouseUpCursor != Cursors.Hand)
            {
                this.mouseUpCursor = Cursors.Hand;
                SetRenderTargetCursor(this.mouseUpCursor);
            }
        }

        /// <summary>Back to the normal cursor once no viewport label is under the cursor.</summary>
        public void DisableViewCursor()
        {
            if (this.mouseUpCursor == Cursors.Hand)
            {
                RestoreCursor();
            }
        }

        /// <summary>
        /// Idle tick: the bottom bar refreshes, a hot tools menu the cursor has left is closed, and
        /// every idleLoopCheckTimeThresholdA the bottom bar and the shown MatCap and Material
        /// Library panels check their state (DoLoopCheck) and the tips follow the current tool, in
        /// the Smart Tips window in view or else over the viewport once the cursor rests there
        /// (ShowSmartTips).
        /// </summary>
        public void OnLoopTimerClick()
        {
            AnimationDesignForm form = (AnimationDesignForm)this.mainForm;
            form.modellingControlBottomBar.OnLoopTimerClick();
            CloseLeftOverHotToolsMenu();
            if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - this.panelsLoopCheckStartTime > this.idleLoopCheckTimeThresholdA)
            {
                this.panelsLoopCheckStartTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                form.modellingControlBottomBar.DoLoopCheck();
                if (form.dockPanelMatCap.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden) form.matCapControl.DoLoopCheck();
                if (form.dockPanelMaterialLibrary2.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden) form.materialLibraryControl2.DoLoopCheck();
                ShowSmartTips(false, false);
            }
        }

        /// <summary>Render tick of the main form (key hook and the running tool's timer).</summary>
        public void OnRenderTimerClick()
        {
            ((AnimationDesignForm)this.mainForm).OnRenderTimerClick();
        }

        #endregion

        #region grid snapping

        /// <summary>
        /// Looks for the grid point (snapToPoint) or else the nearer grid line (snapToLine) near
        /// screen point (x, y) of the selected view, and records it in screenSnapInfo.gridSnapInfo
        /// (in world space).
        /// </summary>
        private void FindGridSnapping(int x, int y, bool snapToPoint, bool snapToLine)
        {
            ScreenSnapInfo.GridSnapInfo info = this.screenSnapInfo.gridSnapInfo;
            info.pointSnapped = false;
            info.lineSnappedH = false;
            info.lineSnappedV = false;
            SlimDX.Vector3 projPt, projDir;
            this.SelectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out projPt, out projDir);
            bool hasSnapping = false;
            SlimDX.Vector3 snappedGridPt, linePtH, linePtV;
            float disH, disV;
            bool snappedH, snappedV;
            calculateGridSnappingX(x, y, projPt, projDir, ref hasSnapping, out snappedGridPt, out linePtH, out disH, out snappedH, out linePtV, out disV, out snappedV);
            if (snapToPoint && snappedH && snappedV)
            {
                info.pointSnapped = true;
                info.snappedPoint = snappedGridPt;
            }
            else if (snapToLine && snappedH && (!snappedV || disH <= disV))
            {
                info.lineSnappedH = true;
                info.snappedPoint = linePtH;
            }
            else if (snapToLine && snappedV)
            {
                info.lineSnappedV = true;
                info.snappedPoint = linePtV;
            }
        }

        #endregion

        #region library and viewport menu helpers

        /// <summary>Opens a file with the program Windows associates with it.</summary>
        public static void OpenInWin(string fileName)
        {
            try
            {
                System.Diagnostics.Process.Start(fileName);
            }
            catch (Exception e)
            {
                MessageBox.Show("Failed to open " + fileName + ".\r\n" + e.Message);
            }
        }

        /// <summary>True when a character of the scene was made from the given library character and mesh.</summary>
        public bool UsingCharacterInfo(int characterID, int meshID)
        {
            foreach (Character character in this.containedCharacters)
            {
                if (character.characterID == characterID && character.meshID == meshID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the view type items of the viewport menu that match the selected view, and lists
        /// the scene's cameras under Cameras, the one the view looks through ticked.
        /// </summary>
        public void UpdateViewportMenu()
        {
            AnimationDesignForm form = (AnimationDesignForm)this.mainForm;
            PresentTarget ptv = this.SelectedPresentTarget;
            ViewType viewType = ptv != null ? ptv.viewType : ViewType.Custom;
            form.mnuCustomPerspective.Checked = viewType == ViewType.Custom;
            form.mnuFrontView.Checked = viewType == ViewType.Front;
            form.mnuBackView.Checked = viewType == ViewType.Back;
            form.mnuLeftView.Checked = viewType == ViewType.Left;
            form.mnuRightView.Checked = viewType == ViewType.Right;
            form.mnuTopView.Checked = viewType == ViewType.Top;
            form.mnuBottomView.Checked = viewType == ViewType.Bottom;
            form.mnuCamera.Checked = viewType == ViewType.Camera;
            form.mnuCamera.MenuItems.Clear();
            foreach (CharacterHolder ch in this.modelDesigner.cameraCharacters)
            {
                MenuItem mi = new MenuItem(ch.name, new EventHandler(form.OnViewportMenuItem_Click));
                mi.Checked = ptv != null && ch.character != null && this.cameraTable[ptv.index] == ch.character;
                form.mnuCamera.MenuItems.Add(mi);
            }
        }

        #endregion

        #region recent files and searches

        /// <summary>
        /// Reads the file SaveRecentFilesAndSearchings writes: the recent files that still exist
        /// and the three tool search histories. A missing file or table leaves that list as it is.
        /// </summary>
        private void ApplyRecentFilesAndSearchings()
        {
            try
            {
                string file = GetRecentFilesAndSearchingsFileName();
                if (!File.Exists(file))
                {
                    return;
                }
                DataSet dataSet = new DataSet();
                using (FileStream fs = File.OpenRead(file)) dataSet.ReadXml(fs, XmlReadMode.ReadSchema);

                DataTable tableRecentFiles = dataSet.Tables["RecentFiles"];
                if (tableRecentFiles != null)
                {
                    ArrayList fileNames = new ArrayList();
                    foreach (DataRow row in tableRecentFiles.Rows)
                    {
                        string fileName = row["FileName"] as string;
                        if (fileName != null && File.Exists(fileName))
                        {
                            fileNames.Add(fileName);
                        }
                    }
                    ((AnimationDesignForm)this.mainForm).RestoreRecentFiles(fileNames);
                }
                ArrayList strings = ReadSearchStrings(dataSet, "RecentToolSearchStrings");
                if (strings != null)
                {
                    ToolSearchControl.SetRecentToolSearchStrings(strings);
                }
                strings = ReadSearchStrings(dataSet, "RecentToolSearchStringsRadialMenu");
                if (strings != null)
                {
                    RadialMenuCustomizeFormDerived.SetRecentToolSearchStrings(strings);
                }
                strings = ReadSearchStrings(dataSet, "RecentToolSearchStringsHotkeyEditor");
                if (strings != null)
                {
                    OperationCustomizeFormDerived.SetRecentToolSearchStrings(strings);
                }
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>The "String" column of the named table, or null when the table is absent.</summary>
        private static ArrayList ReadSearchStrings(DataSet dataSet, string tableName)
        {
            DataTable table = dataSet.Tables[tableName];
            if (table == null || table.Columns["String"] == null)
            {
                return null;
            }
            ArrayList strings = new ArrayList();
            foreach (DataRow row in table.Rows)
            {
                strings.Add(row["String"]);
            }
            return strings;
        }

        #endregion

        #region keys of the special characters (first keys when a character is added)

        /// <summary>Puts step into the character's additional action at its reading, replacing a step already there.</summary>
        private static void PutAdditionalActionStep(Character character, BaseStep step)
        {
            AdditionalAction action = character.boneAction.additionalAction;
            for (int i = action.steps.Count - 1; i >= 0; i--)
            {
                if (((BasicStep)action.steps[i]).timeScaleReading == step.timeScaleReading)
                {
                    action.steps.RemoveAt(i);
                }
            }
            step.parent = action;
            action.steps.Add(step);
            action.SortStepsByTime();
        }

        /// <summary>A tweening key at the reading, at tweening position 0.</summary>
        private void CreateTweenKey(Character character, int timeScaleReading)
        {
            BaseTweeningCharacter.TweenActionStep step = new BaseTweeningCharacter.TweenActionStep();
            step.timeScaleReading = timeScaleReading;
            PutAdditionalActionStep(character, step);
        }

        /// <summary>A blade key at the reading with the default blade shape.</summary>
        private void CreateBladeKey(Character character, int timeScaleReading)
        {
            BladeCharacter.BladeActionStep step = new BladeCharacter.BladeActionStep();
            step.timeScaleReading = timeScaleReading;
            PutAdditionalActionStep(character, step);
        }

        /// <summary>A camera key at the reading holding the camera's view angle, aspect and clip planes.</summary>
        private void CreateCameraKey(Character character, int timeScaleReading)
        {
            CameraCharacter camera = (CameraCharacter)character;
            CameraCharacter.CameraActionStep step = new CameraCharacter.CameraActionStep();
            step.timeScaleReading = timeScaleReading;
            step.eyeViewAngle = camera.EyeViewAngle;
            step.fAspect = camera.FAspect;
            step.nearViewPlanePos = camera.nearViewPlanePos;
            step.farViewPlanePos = camera.farViewPlanePos;
            PutAdditionalActionStep(character, step);
        }

        /// <summary>A light key at the reading holding the light's colours, attenuation, cone and range.</summary>
        private void CreateLightKey(Character character, int timeScaleReading, bool recordKeyNeeded)
        {
            if (recordKeyNeeded)
            {
                CreateKeyRecordForUndo(character, "Set light");
            }
            LightCharacter light = (LightCharacter)character;
            LightCharacter.LightActionStep step = new LightCharacter.LightActionStep();
            step.timeScaleReading = timeScaleReading;
            step.diffuse = light.diffuse;
            step.ambient = light.ambient;
            step.specular = light.specular;
            step.attenuation0 = light.attenuation0;
            step.falloff = light.falloff;
            step.innerConeAngle = light.innerConeAngle;
            step.outerConeAngle = light.outerConeAngle;
            step.range = light.range;
            PutAdditionalActionStep(character, step);
        }

        #endregion

        #region scene commands of the animation design menu

        /// <summary>Removes the selected character from the scene (asking to save when it is the last one with unsaved keys).</summary>
        private void RemoveSelectedCharacter()
        {
            this.operationManager.OnCharacterRemoved(this.operationManager.SelectedCharacter, true, true);
            this.UpdateAllViews();
        }

        /// <summary>Hides the selected character (selectedOnly) or else every other character from the design view.</summary>
        private void HideCharacter(bool selectedOnly)
        {
            if (!selectedOnly)
            {
                HideUnselectedCharacters();
                return;
            }
            Character selected = this.SelectedCharacter;
            if (selected != null)
            {
                selected.isDesignVisible = false;
                ResetCharacterNameComboBox();
                UpdateAllViews();
            }
        }

        /// <summary>The play box starts playback, or stops it while playing.</summary>
        private void PlayAnimation_Click()
        {
            this.IsPlayingAnimation = !this.IsPlayingAnimation;
        }

        // The scale copied with savedBoneMatrix by "Copy bone matrix".
        private Vector3 savedBoneScale = new Vector3(1, 1, 1);

        /// <summary>Pastes the copied bone matrix and scale into the bone key selected on the time line.</summary>
        private void PasteBoneMatrix()
        {
            FrameActionStep step = this.timeScaler.selectedStep as FrameActionStep;
            if (this.savedBoneMatrix == null || step == null)
            {
                return;
            }
            Character character = step.FrameAction.action.character;
            CreateKeyRecordForUndo(character, "Paste bone matrix");
            step.boneActionSettings.matrix = this.savedBoneMatrix.matrix;
            step.boneActionSettings.vScale = this.savedBoneScale;
            DummyRunToSetStepPositions(character, true);
            RunCharactersToTimeScaleReading(this.containedCharacters, this.timeScaler.currentScaleNum);
            this.UpdateView();
        }

        /// <summary>Lets the user pick the scene background colour (both ends of the gradient).</summary>
        private void SetSceneWindowBackColor()
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = this.sceneWindowBackColor;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.BackColor1 = dialog.Color;
                    this.BackColor2 = dialog.Color;
                    this.UpdateAllViews();
                }
            }
        }

        /// <summary>Clears the undo and redo history of the current mode: the modeling history while modeling, the animation history otherwise.</summary>
        private void ClearHistry()
        {
            if (designMode == DesignMode.modelDesign)
                modelDesigner.undoRedoManager.Clear();
            else
                this.undoRedoManager.Clear();
            this.UpdateView();
        }

        #endregion

        #region user tool windows

        /// <summary>
        /// Rebuilds every user tool window from the user button tool settings file (window i from
        /// the rows of window i). When the colour scheme's colours and fonts file exists, the
        /// colours and fonts are taken from there and not from this file.
        /// </summary>
        private void ApplyUserButtonToolSettings()
        {
            try
            {
                string file = GetUserButtonToolSettingsFileName();
                if (!File.Exists(file))
                {
                    return;
                }
                DataSet ds = new DataSet();
                using (FileStream fs = File.OpenRead(file)) ds.ReadXml(fs, XmlReadMode.ReadSchema);
                bool colorSettingsMovedToDifferentFile = File.Exists(GetUserButtonToolSettingsFileName_ColorsFonts());
                ArrayList windows = ((AnimationDesignForm)this.mainForm).userToolWindowControls;
                for (int i = 0; i < windows.Count; i++)
                {
                    ((UserToolWindowControl)windows[i]).ApplyUserButtonToolSettings(i, ds, colorSettingsMovedToDifferentFile);
                }
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>
        /// Writes every user tool window (window i as the rows of window i) to the user button tool
        /// settings file that ApplyUserButtonToolSettings reads, when a button setting changed
        /// since the last load or save.
        /// </summary>
        private void SaveUserButtonToolSettings()
        {
            if (!UserToolWindowControl.ButtonSettingChanged)
            {
                return;
            }
            try
            {
                DataSet ds = new DataSet();
                ArrayList windows = ((AnimationDesignForm)this.mainForm).userToolWindowControls;
                for (int i = 0; i < windows.Count; i++)
                {
                    ((UserToolWindowControl)windows[i]).SaveUserButtonToolSettings(i, ds);
                }
                using (FileStream fs = File.Create(GetUserButtonToolSettingsFileName())) ds.WriteXml(fs, XmlWriteMode.WriteSchema);
                UserToolWindowControl.ButtonSettingChanged = false;
            }
            catch (Exception e)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        #endregion
    }
}
