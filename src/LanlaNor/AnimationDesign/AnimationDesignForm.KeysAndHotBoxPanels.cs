/*
 * Shows dock panels as temporary "hot box" pop-ups at the mouse cursor and routes this form's
 * keyboard, toolbar and small control events to the graphic window. Each HotOpen method passes one
 * panel to OpenDockPanelInHotBoxStyle_Core. For a panel already shown in the layout, that method
 * moves the panel's child controls into the shared stand-alone floating panel. It then floats the
 * pop-up and places it centred on the cursor, inside the cursor's screen. The fields
 * hotBoxDockPanel, hotBoxDockPanelMouseDowned and hotBoxDockPanelExitBlocked are shared by the
 * mouse handlers that decide when the pop-up closes. Key handlers act only while this form is
 * active, or in the foreground with no text being edited.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignForm : BaseAppForm
	{
        /// <summary>
        /// Each HotOpen method below differs only in the dock panel it hands to the shared hot-box
        /// routine, so adding a window means adding one panel and one such method.
        /// </summary>
        public void HotOpenSmartTipsWindow()
        { 
            OpenDockPanelInHotBoxStyle(dockPanelSmartTips);
        }
        public void HotOpenManipulationInputWindow()
        {
            OpenDockPanelInHotBoxStyle(dockPanelManipulationInput);
        }

        public void HotOpenUserTools1Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools1);
        }
        public void HotOpenUserTools2Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools2);
        }
        public void HotOpenUserTools3Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools3);
        }
        public void HotOpenUserTools4Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools4);
        }
        public void HotOpenUserTools5Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools5);
        }
        public void HotOpenUserTools6Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools6);
        }
        public void HotOpenUserTools7Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools7);
        }
        public void HotOpenUserTools8Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools8);
        }        
        public void HotOpenUserTools9Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools9);
        }
        public void HotOpenUserTools10Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools10);
        }
        public void HotOpenUserTools11Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools11);
        }
        public void HotOpenUserTools12Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools12);
        }
        public void HotOpenUserTools13Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools13);
        }
        public void HotOpenUserTools14Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools14);
        }
        public void HotOpenUserTools15Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools15);
        }
        public void HotOpenUserTools16Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools16);
        }
        public void HotOpenUserTools17Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools17);
        }
        public void HotOpenUserTools18Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools18);
        }
        public void HotOpenUserTools19Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools19);
        }        
        public void HotOpenUserTools20Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools20);
        }
        public void HotOpenUserTools21Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools21);
        }
        public void HotOpenUserTools22Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools22);
        }
        public void HotOpenUserTools23Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools23);
        }
        public void HotOpenUserTools24Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools24);
        }
        public void HotOpenUserTools25Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools25);
        }        
        public void HotOpenUserTools26Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools26);
        }
        public void HotOpenUserTools27Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools27);
        }
        public void HotOpenUserTools28Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools28);
        }
        public void HotOpenUserTools29Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools29);
        }
        public void HotOpenUserTools30Window()
        {
            OpenDockPanelInHotBoxStyle(dockPanelUserTools30);
        }


        /// <summary>
        /// Exports the per-panel pop-up sizes as two parallel lists: index i of panelIDs (the
        /// lower-cased panel ID text) belongs to index i of sizes. SetHotBoxDockPanelSizeSettings
        /// reads the same format back.
        /// </summary>
        public void RetrieveHotBoxDockPanelSizeSettings(out ArrayList panelIDs , out ArrayList sizes )
        {
            panelIDs = new ArrayList();
            sizes = new ArrayList();
            foreach (DockPanel dp in this.hotBoxDockPanelSizeTable.Keys)
            {
                 // IDs are lower-cased here and compared lower-cased on import, so the stored text
                 // matches regardless of letter case.
                 panelIDs.Add( dp.ID.ToString().ToLower());
                 sizes.Add(hotBoxDockPanelSizeTable[dp]);
            }
        }
        /// <summary>
        /// Restores sizes saved by RetrieveHotBoxDockPanelSizeSettings. Both lists must have the
        /// same length, panelIDs must hold strings and sizes must hold Size values, or the casts
        /// fail. An ID that matches no panel in allDockPanels is skipped silently.
        /// </summary>
        public void SetHotBoxDockPanelSizeSettings(ArrayList panelIDs , ArrayList sizes )
        {
            for (int i = 0 ; i < panelIDs.Count ;i ++)
            {
                string id = ((string)panelIDs[i]);
                Size sz = ((Size)sizes[i]);
                foreach (DockPanel dp in this.allDockPanels)
                {
                    if (dp.ID.ToString().ToLower() == id )
                    {
                        hotBoxDockPanelSizeTable[dp] = sz;
                        // Panel IDs are taken as unique, so the search stops at the first match.
                        break;
                    }
                }           
            
            }        
        }
        private void OpenDockPanelInHotBoxStyle(DockPanel dp)
        {
            OpenDockPanelInHotBoxStyle_Core(dp);
        }

        /// <summary>
        /// Shows dp as the hot box. If dp is already docked or visible in the layout, its controls
        /// are borrowed into standAloneHotBoxDockPanel, which becomes the pop-up; a hidden dp pops
        /// up itself. Only one hot box exists at a time, held in hotBoxDockPanel.
        /// </summary>
        private void OpenDockPanelInHotBoxStyle_Core(DockPanel dp)
        {  
            // Releases any user button capture held by the graphic window so the pop-up can take
            // the mouse.
            this.graphicWindow.isUserButtonCaptured = false;

            // Asking again for the pop-up that is already showing changes nothing.
            if (this.hotBoxDockPanel != null 
                && hotBoxDockPanel.Visibility != DockVisibility.Hidden 
                && this.hotBoxDockPanel == dp )
            {
                return;
            }

            // The old pop-up is hidden with canInterruptCompositeThreadOnHotWindowClosed set to
            // false, so dp_VisibilityChanged does not interrupt the composite tool thread just
            // because one hot box replaces another.
            if (this.hotBoxDockPanel != null)
            {
                this.canInterruptCompositeThreadOnHotWindowClosed = false;
                hotBoxDockPanel.Visibility = DockVisibility.Hidden;
                hotBoxDockPanel = null;
            }
            // Set back to true so that a later close of the new pop-up does interrupt the
            // composite tool thread.
            this.canInterruptCompositeThreadOnHotWindowClosed = true;
            
            //if the requested panel is shown in the layout, let's build one float hotBox per request dynamically
            if (dp.Visibility != DockVisibility.Hidden)
            {
                //this is important : otherwise it might cause disaster .......... !!!
                ((ScrollableControl)dp.ControlContainer).HorizontalScroll.Value = 0;
                ((ScrollableControl)dp.ControlContainer).VerticalScroll.Value = 0;
                
                //the stand-alone hotBox panel starts hidden
                if (this.standAloneHotBoxDockPanel.Visibility != DockVisibility.Hidden)
                {
                    // The stand-alone panel is hidden first so the visibility check further down
                    // always places it as a fresh pop-up.
                    this.standAloneHotBoxDockPanel.Visibility = DockVisibility.Hidden;
                }

                //decide the panel size
                Size sz = dp.Size;
                // A size stored for this panel, from a user resize or imported settings, overrides
                // the panel's current docked size.
                if (hotBoxDockPanelSizeTable[dp] != null)
                {
                    sz = (Size)hotBoxDockPanelSizeTable[dp];
                }

                //start to build the containing float hotwindow panel, take control of the dp related controls
                this.hotBoxSourceDockPanel = dp;
                // From here on dp refers to the shared stand-alone panel, so the positioning block
                // below acts on the pop-up and not on the source panel.
                dp = this.standAloneHotBoxDockPanel;
                dp.Text = this.hotBoxSourceDockPanel.Text;
                dp.FloatSize = sz;
                // Children are copied into a snapshot first, because removing them from the
                // collection being enumerated would disturb the enumeration.
                ArrayList controls = new ArrayList();
                foreach ( Control c in  hotBoxSourceDockPanel.ControlContainer.Controls)
                {
                    controls.Add(c );
                }
                foreach (Control c in controls)
                {
                    // A control has one parent, so each child is removed from the source panel
                    // before it is added to the pop-up. The source panel stays empty until its
                    // controls are moved back.
                    this.hotBoxSourceDockPanel.ControlContainer.Controls.Remove(c);
                    this.standAloneHotBoxDockPanel.ControlContainer.Controls.Add(c);
                }
                // Only a panel whose single child is a UserToolWindowControl gets its layout
                // redone for the new container.
                if (controls.Count == 1)
                {
                    Control came = (Control)controls[0];
                    if (came is UserToolWindowControl)
                    {
                        ((UserToolWindowControl)came).RelocateControls();
                    }
                }

            }

            //only when it is hidden initially, we will setup the hotWindow to pre-determined position
            if (dp.Visibility == DockVisibility.Hidden)
            {
                // hotBoxDockPanels records the panels whose handlers are attached, so reopening
                // the same panel never subscribes the handlers twice.
                if (!this.hotBoxDockPanels.Contains(dp))
                {
                    this.hotBoxDockPanels.Add(dp);
                    dp.MouseLeave += new EventHandler(dockPanel_MouseLeave);
                    dp.SizeChanged += new EventHandler(dp_SizeChanged);
                    dp.MouseDown += new MouseEventHandler(dp_MouseDown);
                    dp.VisibilityChanged += new VisibilityChangedEventHandler(dp_VisibilityChanged);
                }

                // The panel must be floating and visible before its Size is read below, so the
                // measured width and height are those of the pop-up.
                dp.Dock = DockingStyle.Float;
                dp.Visibility = DockVisibility.Visible;
                
                // Worked example: on a 1920x1080 screen at 0,0 with a 400x300 panel and the cursor
                // at 1800,100, p starts at 1600,-60. The right edge test moves X to 1520, and the
                // Max clamp lifts Y to 0, giving 1520,0.
                int cx = dp.Size.Width;
                int cy = dp.Size.Height;

                //limit to one monitor scenario
                Rectangle rcScreen = My3DUtil.GetCursorContainingScreenRectangle();
                Point p = new Point(Cursor.Position.X - dp.Size.Width / 2, Cursor.Position.Y - dp.Size.Height / 2- 10);//10 is a compensation since graphicWindow location is not 0,0

                // If the panel would pass the right edge, it is shifted left by exactly the
                // overflow, so its right edge meets the screen edge.
                if (p.X + cx > rcScreen.X + rcScreen.Width)
                {
                    p.X = p.X  - (p.X + cx - rcScreen.X - rcScreen.Width);
                }
                // The same shift upward for overflow past the bottom edge.
                if (p.Y + cy > rcScreen.Y + rcScreen.Height)
                {
                    p.Y = p.Y  - (p.Y + cy - rcScreen.Y - rcScreen.Height);
                }
                // Keeps the pop-up within the screen's left and top edges, even on a monitor placed
                // left of or above the primary one.
                p.X = Math.Max(rcScreen.X, p.X);
                p.Y = Math.Max(rcScreen.Y, p.Y);

                // The clamped point becomes the floating location only after all four edges are
                // checked.
                dp.FloatLocation = p;

                // A new pop-up starts closable, and no mouse press has happened in it yet.
                this.hotBoxDockPanel = dp;
                this.hotBoxDockPanelExitBlocked = false;
                this.hotBoxDockPanelMouseDowned = false;
            }
        }

        /// <summary>
        /// Closing any hot box (the visibility goes to Hidden) interrupts the composite tool
        /// thread, unless the close is part of switching to another hot box.
        /// </summary>
        private void dp_VisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            DockPanel dp = (DockPanel)sender;
            if (dp.Visibility == DockVisibility.Hidden && this.canInterruptCompositeThreadOnHotWindowClosed)
            {
                AnimationDesignGraphicWindow.InterruptCompositeToolThread();
            }
        }


        /// <summary>
        /// Keeps the panel at least 10 pixels wide and 10 pixels high whenever its visibility
        /// changes.
        /// </summary>
        private void dp_VisibilityChanged2(object sender, VisibilityChangedEventArgs e)
        {
            DockPanel dp = (DockPanel)sender;
            const int width = 10;
            if (dp.Width < width)
            {
                dp.Width = width;
            }
            if (dp.Height < width)
            {
                dp.Height = width;
            }
        }

        /// <summary>
        /// A press inside the pop-up arms the resize detection in dp_SizeChanged and clears any
        /// earlier block on closing.
        /// </summary>
        private void dp_MouseDown(object sender, MouseEventArgs e)
        {
            this.hotBoxDockPanelMouseDowned = true;
            this.hotBoxDockPanelExitBlocked = false;
        }

        /// <summary>
        /// A size change after a mouse press inside the current pop-up counts as a user resize. The
        /// pop-up then stays open when the mouse leaves, until the next press or the next open
        /// clears the block.
        /// </summary>
        private void dp_SizeChanged(object sender, EventArgs e)
        {
            if (this.hotBoxDockPanelMouseDowned
                && this.hotBoxDockPanel != null
                && sender == this.hotBoxDockPanel)
            {
                this.hotBoxDockPanelExitBlocked = true;
            }
        }

        /// <summary>
        /// Closes the pop-up when the mouse leaves it.
        /// </summary>
        private void dockPanel_MouseLeave(object sender, EventArgs e)
        {
            if (this.hotBoxDockPanel != null
                && sender == this.hotBoxDockPanel )

            {
                // MouseLeave is not trusted alone: the pop-up closes only if the cursor is really
                // outside the panel's client area in screen coordinates.
                if (!this.hotBoxDockPanel.RectangleToScreen(this.hotBoxDockPanel.ClientRectangle).Contains(Cursor.Position))
                {
                    CloseHotBoxDockPanel();
                }
            }
        }

        /// <summary>
        /// Hides the current pop-up unless a user resize has blocked closing. The panel reference
        /// is dropped so the next HotOpen call builds a new pop-up.
        /// </summary>
        public void CloseHotBoxDockPanel()
        {
            if (this.hotBoxDockPanel != null 
                && !this.hotBoxDockPanelExitBlocked)
            {
                this.hotBoxDockPanel.Visibility = DockVisibility.Hidden;
                hotBoxDockPanel = null;
            }
        }

        /// <summary>
        /// Attaches the click, double-click and check handlers to every item of barManager1. It
        /// also walks into the drop-down control of each button item, so controls inside those
        /// pop-ups act like toolbar items.
        /// </summary>
        private void BuildBarItemEvent()
        {
            foreach (BarItem barButton in this.barManager1.Items)
            {
                barButton.ItemClick += new ItemClickEventHandler(ToolBarItem_Click);
                barButton.ItemDoubleClick += new ItemClickEventHandler(ToolBarItem_DoubleClick);
                if (barButton is BarCheckItem)
                {
                    ((BarCheckItem)barButton).CheckedChanged += new ItemClickEventHandler(ToolBarItem_CheckedChanged);
                }
                if (barButton is BarButtonItem
                    && ((BarButtonItem)barButton).DropDownControl != null)
                {
                    // The drop-down is handled as a PopupControlContainer, and each of its child
                    // controls is wired recursively.
                    foreach (Control control in ((PopupControlContainer)((BarButtonItem)barButton).DropDownControl).Controls)
                    {
                        this.BuildBarSubItemEvent(control);
                    }
                }
            }
        }

        /// <summary>
        /// Wires Click and MouseUp on the control and on every nested child, down to any depth.
        /// </summary>
        private void BuildBarSubItemEvent(Control control)
        {
            control.Click += new EventHandler(BarSubItem_Click);
            control.MouseUp += new MouseEventHandler(BarSubItem_MouseUp);
            foreach (Control c in control.Controls)
            {
                this.BuildBarSubItemEvent(c);
            }
        }

        private void BarSubItem_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left-button release inside the control's own bounds counts, so pressing and
            // then dragging off the control does nothing.
            if (e.Button == MouseButtons.Left)
            {
                Control c = (Control)sender;
                Rectangle rc = new Rectangle(0, 0, c.Width, c.Height);
                if (rc.Contains(e.X, e.Y))
                {
                     ((AnimationDesignGraphicWindow)this.graphicWindow).OnBarItem_Click(sender);
                     // Set after each toolbar action so the graphic window searches for the active
                     // tool again.
                     AbstractGraphicWindow.toolSearchRequired = true;
                }
            }
        }

        private void BarSubItem_Click(object sender, EventArgs e)
        {
        }
        private void ToolBarItem_Click(object sender, ItemClickEventArgs e)
        {
            // Temporary pop-up controls are hidden before the click is handled.
            this.HideTemperaryPopupControls();
            // Leftover keys are cleared after the check, so each click judges only the key state
            // captured at that moment.

            bool shortcutKeyTarget = false;
            // A click counts as a shortcut assignment when exactly one key is held and it is the
            // end key, or when exactly one key was recorded before the last key-state clearing and
            // that key is an end key.
            if (keyboardControler.pressedDownKeys.Count == 1
                && KeyboardControler.EndKey != null
                && keyboardControler.pressedDownKeys[KeyboardControler.EndKey.key] != null)
            {
                shortcutKeyTarget = true;
            }
            else if (keyboardControler.pressedDownKeysBeforeKeyStateClearing.Count == 1
                && KeyboardControler.IsEndKey((Keys)keyboardControler.pressedDownKeysBeforeKeyStateClearing[0]))
            { 
               shortcutKeyTarget = true;
            }
            keyboardControler.pressedDownKeysBeforeKeyStateClearing.Clear();

            // In shortcut mode the clicked item is bound to a shortcut tool and not run. Otherwise
            // it is run, and the snapping item also toggles snapping on the bottom bar.
            if (shortcutKeyTarget)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).LinkBarItemToShortcutTool(e.Item);
            }
            else
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).OnBarItem_Click(e.Item);

                if (e.Item == this.barCbxSnappingEnabled)
                { 
                    modellingControlBottomBar.ToggleSnapping();
                }
            }
            AbstractGraphicWindow.toolSearchRequired = true;
            
        }

        private void ToolBarItem_DoubleClick(object sender, ItemClickEventArgs e)
        {
            ((AnimationDesignGraphicWindow)this.graphicWindow).OnBarItem_DoubleClick(e.Item);
            AbstractGraphicWindow.toolSearchRequired = true;
        }

        private void ToolBarItem_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            ((AnimationDesignGraphicWindow)this.graphicWindow).OnBarItem_CheckedChanged(e.Item);
             AbstractGraphicWindow.toolSearchRequired = true;
        }

        /// <summary>
        /// Form-level KeyDown: forwards the key to the graphic window through the private
        /// OnKeyDown, unless an active operation in the model designer consumes it first.
        /// </summary>
        private void OnFormKeyDown(object sender, KeyEventArgs e)
        {
            // Keys are ignored unless this form is the active one, so floating tool forms do not
            // drive the 3D view. Where no form is reported active (no window manager activates
            // windows) the key this form's window received goes on as the Windows key hook hands
            // on the keys it takes (StartForm.captureKey).
            if (System.Windows.Forms.Form.ActiveForm != this )
            {
                if (System.Windows.Forms.Form.ActiveForm == null)
                    this.OnDisableKeyCapturedDown(e.KeyCode);
                return;
            }

            if (((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.HotkeyConsumedByActiveOperation(e))
                return;

            this.OnKeyDown(sender, e);

           
        }
        /// <summary>
        /// Records the time of the key release before the graphic window's own pre-key-up handling,
        /// only while this form is active.
        /// </summary>
        private void BeforeFormKeyUp()
        {
            if (System.Windows.Forms.Form.ActiveForm != this)
                return;

            this.lastKeyUpTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
            ((AnimationDesignGraphicWindow)this.graphicWindow).BeforeAppFormKeyUp();
        }
        /// <summary>
        /// Same active-form rule as OnFormKeyDown. After the graphic window handles the release,
        /// all views are redrawn so any state the key changed is shown.
        /// </summary>
        private void OnFormKeyUp(object sender, KeyEventArgs e)
        {
            if (System.Windows.Forms.Form.ActiveForm != this)
            {
                if (System.Windows.Forms.Form.ActiveForm == null)
                    this.OnDisableKeyCapturedUp(e.KeyCode);
                return;
            }

            ((AnimationDesignGraphicWindow)this.graphicWindow).OnAppFormKeyUp(sender, e);
            this.graphicWindow.UpdateAllViews();

        }

        /// <summary>
        /// Passes key presses on to the graphic window only while this form is the active form.
        /// </summary>
        private void OnFormKeyPressed(object sender, KeyEventArgs e)
        {
            if (System.Windows.Forms.Form.ActiveForm != this)
                return;

            ((AnimationDesignGraphicWindow)this.graphicWindow).OnFormKeyPressed(sender, e);
        }


        /// <summary>
        /// Alt (Keys.Menu) and Tab are marked handled before the base call raises KeyDown, so the
        /// key message is not passed on to default processing.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Menu)
            {
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Tab)
            {
               e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if ((byte)e.KeyChar == 18)//Alt
            {
                e.Handled = true;
            }
            else if ((byte)e.KeyChar == 9)//Tab
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }


        /// <summary>
        /// Runs before normal key dispatch. If UserToolWindowControl.OpenURL returns true, the key
        /// is swallowed. Otherwise the key is consumed here whenever this window is in the
        /// foreground and no text is being edited, and is handed to OnDisableKeyCapturedDownTop,
        /// which does nothing in this class.
        /// </summary>
        public bool ProcessCmdKeyCore(ref Message msg, Keys keyData)
        {
            if (UserToolWindowControl.OpenURL())
                return true;

            bool wholeKeyInterceptDisabled = this.WholeKeyInterceptDisabled();
            bool textEditingKeyInterceptDiabled = this.TextEditingKeyInterceptDisabled();

            if (!wholeKeyInterceptDisabled
                && !textEditingKeyInterceptDiabled)
            {
                this.OnDisableKeyCapturedDownTop(keyData);
                return true;
            }

            // While text is being edited, or the window is not in the foreground, keys follow
            // normal WinForms dispatch so text boxes still get them.
            return false;
        }


        /// <summary>
        /// Returning false for every Tab means Tab never moves focus between this form's controls.
        /// </summary>
        protected override bool ProcessTabKey(bool forward)
        {
            return false;
        }

        /// <summary>
        /// The base handling (menu shortcuts and similar) runs only when the core interceptor did
        /// not consume the key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return this.ProcessCmdKeyCore(ref msg, keyData) || base.ProcessCmdKey(ref msg, keyData);   
        }

        protected override bool ProcessKeyPreview(ref Message m)
        {
            return base.ProcessKeyPreview(ref m);
        }

        protected override bool ProcessKeyEventArgs(ref Message m)
        {
            return base.ProcessKeyEventArgs(ref m);
        }
        protected override bool ProcessKeyMessage(ref Message m)
        {
            return base.ProcessKeyMessage(ref m);
        }
        

        /// <summary>
        /// A private window message number triggers the graphic window's import. Every message,
        /// this one included, still goes on to the base window procedure.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            const int WM_Import_NVIL = 41251;

            switch (message.Msg)
            {
                case WM_Import_NVIL:
                    ((AnimationDesignGraphicWindow)graphicWindow).ImportNVilInstructions();
                    break;
            }

            base.WndProc(ref message);
        }

        /// <summary>
        /// Shows the text collected in strDebug, then empties it so the next call shows only new
        /// text.
        /// </summary>
        public void ShowStrDebug()
        {
            MessageBox.Show(strDebug, "Message Infos");
            strDebug = string.Empty;
        }

        /// <summary>
        /// Updates isForeWindow by comparing the current foreground window handle with this form's
        /// handle. It returns at once on a disposed form, so Handle is not read there.
        /// </summary>
        private void GetActiveWindow()
        {
            if (this.IsDisposed)
                return;

            const Int32 MAX_PATH = 256;
                    
            int forewindow = 0;
            StringBuilder name = new StringBuilder(MAX_PATH);
            forewindow = GetForegroundWindow();
            isForeWindow = forewindow == (int)this.Handle;
        }
           
        /// <summary>
        /// Throttles the foreground check: GetActiveWindow runs at most once per
        /// idleTimeThresholdKeyHooking interval of the DirectX timer, however often this is called.
        /// </summary>
        public void OnRenderTimerClickKeyHooking()
        {
            if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - idleStartTimeKeyHooking > idleTimeThresholdKeyHooking)
            {
                this.idleStartTimeKeyHooking = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                GetActiveWindow();
            }
        }

        public bool activated
        {
            get { return this.activatedInternal;}
            set { 
                this.activatedInternal = value;  
            }
        }

        /// <summary>
        /// On the first activation the loading form is closed once. Key state is cleared on each
        /// activation, so keys pressed while another window had focus are not read as still held.
        /// </summary>
        private void AnimationDesignForm_Activated(object sender, EventArgs e)
        {
            if (!loadingFormClosed)
            {
                this.loadingFormClosed = true;
                this.CloseLoadingForm();
            }

            if (!clearKeyboardKeysStatesBlocked)
            {
                this.ClearKeysStatus();
            }
            activated = true;
        }

        /// <summary>
        /// Key state is cleared on deactivation as well. The very first deactivation leaves
        /// activated unchanged; later ones set it to false.
        /// </summary>
        private void AnimationDesignForm_Deactivate(object sender, EventArgs e)
        {
            if (!clearKeyboardKeysStatesBlocked)
            {
                this.ClearKeysStatus();
            }
            if (firstimeDeactivating)
            {
                firstimeDeactivating = false;
                return;
            }
            activated = false;
        }

        /// <summary>
        /// Key interception is off when the flag is set or when this form was not the foreground
        /// window at the last throttled check, so the result can lag by up to one threshold
        /// interval.
        /// </summary>
        public bool WholeKeyInterceptDisabled()
        {
            if(this.wholeKeyInterceptDisabled)
                return true;

            return !isForeWindow; 

        }

        /// <summary>
        /// Returns true when the form does not contain focus, or when any control in the form or in
        /// any panel of dockManager1 is in a text-editing state. Only a focused form with no text
        /// editing allows interception.
        /// </summary>
        public bool TextEditingKeyInterceptDisabled()
        {
            if (this.ContainsFocus)
            {
                if (My3DUtil.IsAnyControlInTextEditingState(this))
                {
                    return true;
                }
        
                foreach (DockPanel dp in this.dockManager1.Panels)
                {
                    if (My3DUtil.IsAnyControlInTextEditingState(dp))
                    {
                        return true;
                    }
                }

                return false;
            }
            
            return true;
        }

        public bool OperationHanging
        {
            get
            { 
                return ((AnimationDesignGraphicWindow)this.graphicWindow).OperationHanging;
            }
        }

        /// <summary>
        /// Raises the double-click flag for the graphic window only when the selected present
        /// target reports the left button down.
        /// </summary>
        protected void OnMouseDBLClicked()
        {
            if (this.graphicWindow != null && this.graphicWindow.selectedPresentTarget.cursorClerk.mouseLeft)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).lmbDoubleClicked_UI = true;
            }
        }

        protected void ONMouseWheeled()
        {
            if (this.graphicWindow != null)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).mouseWheelPerformed_UI = true;
            }
        }

        /// <summary>
        /// Empty hook for keys consumed by ProcessCmdKeyCore; overriding it is the way to receive
        /// them.
        /// </summary>
        protected virtual void OnDisableKeyCapturedDownTop(Keys key)
        { 
            
        }

        /// <summary>
        /// Replays a key press captured outside normal WinForms dispatch. The form's KeyDown logic
        /// runs first, then the keyboard controller records the key, then the graphic window
        /// handles it.
        /// </summary>
        public void OnDisableKeyCapturedDown(Keys key)
        {
            this.AnimationDesignForm_KeyDown(this,  new KeyEventArgs(key));
            this.keyboardControler.OnDisableKeyCapturedDown(key);
            ((AnimationDesignGraphicWindow)this.graphicWindow).OnDisableKeyCapturedDown(key);
        }

        protected virtual void OnDisableKeyCapturedUpTop(Keys key)
        {

        }

        /// <summary>
        /// Release counterpart of OnDisableKeyCapturedDown, in the same order: form KeyUp logic,
        /// then keyboard controller, then graphic window.
        /// </summary>
        public void OnDisableKeyCapturedUp(Keys key)
        {
            this.AnimationDesignForm_KeyUp(this, new KeyEventArgs(key));
            this.keyboardControler.OnDisableKeyCapturedUp(key);
            ((AnimationDesignGraphicWindow)this.graphicWindow).OnDisableKeyCapturedUp(key);

        }

        public void OnMouseMove_Form()
        {
            this.Text = "M" + DateTime.Now.Millisecond.ToString();
        }

        /// <summary>
        /// Runs for keys replayed through OnDisableKeyCapturedDown. An external key listener
        /// (appKeyDownPasser), if set, is told first, and temporary pop-ups are hidden before the
        /// key is acted on.
        /// </summary>
        private void AnimationDesignForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (appKeyDownPasser != null)
            {
                this.appKeyDownPasser((AbstractAppForm)this, e);
            }

            this.HideTemperaryPopupControls();
            switch (e.KeyCode)
            {
                case Keys.Menu:
                    {
                        // Views are redrawn only when Key_Alt_Down is not yet set, not on every
                        // repeat of a held Alt.
                        if (this.Key_Alt_Down == false)
                        {
                            this.graphicWindow.UpdateAllViews();
                        }
                    }
                    break;
                case Keys.Return:
                    {
                        this.ShiftFocus(null, null);
                    }
                    break;
                case Keys.Space:
                    {
                        // Space starts sound recording only when recording is switched on and the
                        // first source entry is selected.
                        if (this.cbxRecordSound.Checked && this.cmbxSoundRecordSource.SelectedIndex == 0)
                        {
                            ((AnimationDesignGraphicWindow)this.graphicWindow).RecordSound();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Enter moves focus away from the current control. Ctrl+Alt+Shift with Home held toggles
        /// the top menu.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.ShiftFocus(null, null);
            }

            if (Key_Ctrl_Down && Key_Alt_Down && Key_Shift_Down)
            {
                if (Key_Shift_Down && this.keyboardControler.Key_Home_Down)
                {
                    ((AnimationDesignGraphicWindow)this.graphicWindow).toggleTopMenuVisible.Execute();
                }
            }

            
            // While a control is editing text, the held-key state is cleared and the key is not
            // forwarded, so typing does not trigger 3D hotkeys.
            if (LanlaNor.My3DUtil.IsAnyControlInTextEditingState(this))
            {
                this.keyboardControler.ClearKeysStatus();
            }
            else
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).OnAppFormKeyDown(sender, e);
            }


            if (e.KeyCode == Keys.Escape )
            {
                modellingControlBottomBar.CloseMainMenuStrip();
            }
          
            this.graphicWindow.UpdateAllViews();

            // The key-down time is stored after the views are redrawn.
            this.lastKeyDownTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
        }

        /// <summary>
        /// Releasing Space suspends recording whenever the first source entry is selected. Unlike
        /// key-down, the recording checkbox is not checked here.
        /// </summary>
        private void AnimationDesignForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space
               && this.cmbxSoundRecordSource.SelectedIndex == 0)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).SuspendSoundRecording();
            }
         
        }

        private void AnimationDesignForm_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void AnimationDesignForm_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Checks the form itself and only those dock panels that are visible and floating. This
        /// differs from TextEditingKeyInterceptDisabled, which checks every panel of dockManager1
        /// and also needs focus.
        /// </summary>
        public bool IsAnyControlInTextEditingState()
        {
            if (My3DUtil.IsAnyControlInTextEditingState(this))
            {
                return true;
            }

            foreach (DockPanel dp in this.allDockPanels)
            {
                if (dp.Visibility != DockVisibility.Hidden
                    && dp.Dock == DockingStyle.Float)
                {
                    if (My3DUtil.IsAnyControlInTextEditingState(dp))
                    {
                        return true;
                    }
                
                }
            }

            return false;
        }


        /// <summary>
        /// Does nothing while keyStateClearBlocked is set. Otherwise it clears held-key state in
        /// the base form, the graphic window and the keyboard controller, in that order.
        /// </summary>
        public override void ClearKeysStatus()
        {
            if (keyStateClearBlocked)
                return;

            base.ClearKeysStatus();
            this.graphicWindow.ClearKeysStatus();
            this.keyboardControler.ClearKeysStatus();

        }

        /// <summary>
        /// The three animation-control handlers differ only in the two flags passed (stop playing,
        /// return). Each then moves focus away from the clicked control.
        /// </summary>
        public void animationControl_Click_StopAnimationPlaying_Return(object sender, EventArgs e)
        {
            ((AnimationDesignGraphicWindow)this.graphicWindow).OnAnimationControlClick(sender, e, true, true);
            this.ShiftFocus(null, null);
        }

        public void animationControl_Click_StopAnimationPlaying_NotReturn(object sender, EventArgs e)
        {
            ((AnimationDesignGraphicWindow)this.graphicWindow).OnAnimationControlClick(sender, e, true, false);
            this.ShiftFocus(null, null);
        }

        public void animationControl_Click_NotStopAnimationPlaying_NotReturn(object sender, EventArgs e)
        {
            ((AnimationDesignGraphicWindow)this.graphicWindow).OnAnimationControlClick(sender, e, false, false);
            this.ShiftFocus(null, null);
        }

        private void viewControlButtons_Click(object sender, EventArgs e)
        {
            ((AnimationDesignGraphicWindow)this.graphicWindow).OnViewControlButtonClick(sender, e);
        }

        private void cbxObjectView_MouseUp(object sender, MouseEventArgs e)
        {
            ((AnimationDesignGraphicWindow)this.graphicWindow).OnObjectViewCbx_MouseUp(sender, e);
        }

        /// <summary>
        /// Forwards the check box mouse-up only while lineWidth equals 7.
        /// </summary>
        public void cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn(object sender, MouseEventArgs e)
        {
            if (this.lineWidth == 7)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).OnCbx_MouseUp(sender, e, true, false);
            }
        }

        public void cbxAnimationControl_MouseUp_NotStopAnimationPlay_NotReturn(object sender, MouseEventArgs e)
        {
            if (this.lineWidth == 7)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).OnCbx_MouseUp(sender, e, false, false);
            }
        }

        //on windows specially, and from my experience checked radioBtn is not marked with a dot in its left or a text solor or whatever a difference. it only means the image of the radio change.
        public void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Each binding-mode button uses a pair of images: the unchecked image has an even
            // index and the checked one the next index, for example 0 and 1 for rdBtnPivotBind.
            RadioButton rb = ( RadioButton)sender;
            switch (rb.Name)
            {
                case "rdBtnPivotBind":
                    if (rb.Checked)
                    {
                        rb.ImageIndex = 1;

                    }
                    else
                    {
                        rb.ImageIndex = 0;
                    }
                    break;
                case "rdBtnSurfaceBind":
                    if (rb.Checked)
                    {
                        rb.ImageIndex = 3;

                    }
                    else
                    {
                        rb.ImageIndex = 2;
                    }
                    break;
                case "rdBtnInAir":
                    if (rb.Checked)
                    {
                        rb.ImageIndex = 5;

                    }
                    else
                    {
                        rb.ImageIndex = 4;
                    }
                    break;
                case "rdBtnConstraintFree":
                    if (rb.Checked)
                    {
                        rb.ImageIndex = 7;

                    }
                    else
                    {
                        rb.ImageIndex = 6;
                    }
                    break;
            }

            // Only a button that became checked while it had focus is forwarded. The sibling that
            // becomes unchecked, or a button changed from code while unfocused, updates its image
            // only.
            if (((System.Windows.Forms.RadioButton)sender).Checked && ((System.Windows.Forms.RadioButton)sender).Focused)
            {

                ((AnimationDesignGraphicWindow)this.graphicWindow).RadioButton_CheckedChanged(sender, e);
            }
        }
	}
}
