/*
 * Hosts a hidden launcher window that owns the application's lifetime. Main reads optional
 * preference settings, fixes the thread culture, shows this form and then drives its own
 * render-and-pump loop, while the form swaps between an animation design window and an animation
 * play window. Each swap is queued with BeginInvoke, so the old window's Closed handler returns
 * before GenerateApp or GenerateSubApp builds the next one. A loading dialog runs on its own
 * thread until the new window raises onFormLoaded. A low-level keyboard hook installed in the
 * constructor forwards captured keys to the design window, and is removed and re-added as that
 * window deactivates and activates.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using LanlaNor.AnimationDesign;
using LanlaNor.AnimationPlay;

namespace LanlaNor
{
    /// <summary>
    /// Kept as a 10 by 10 borderless window placed off screen with no taskbar entry, so the user
    /// only sees the design and play windows it creates and the loop it runs. designFormRef and
    /// playFormRef are shared by the switch methods, the render loops and the keyboard hook
    /// callback.
    /// </summary>
    public class StartForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Calls GenerateApp directly; it sits inside the btnExport group box, which lies outside
        /// the 10 by 10 area StartForm_Load shrinks this form to.
        /// </summary>
        private System.Windows.Forms.Button btnDesign;
        /// <summary>
        /// Its click handler has an empty body.
        /// </summary>
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnPlayAnimation;
        /// <summary>
        /// Set by Main from the first command-line argument when it is non-empty, and handed to
        /// every design window GenerateApp creates; stays null when no argument is given.
        /// </summary>
        private string startupFileName = null;

        /// <summary>
        /// Window state for the next design window; GenerateSubApp copies it, together with
        /// startWidth and startHeight, from a design window it closes, so a later GenerateApp
        /// reopens the design window the same way.
        /// </summary>
        private FormWindowState startWindowState = FormWindowState.Normal;

        /// <summary>
        /// Thread running ShowLoadingForm; a new one is started only when none is alive, so quick
        /// repeated switches share one loading dialog.
        /// </summary>
        private Thread showLoadingThread;
        /// <summary>
        /// Created and shown modally on showLoadingThread, then closed from the UI thread by
        /// HideLoadingForm, the GenerateApp failure path and StartForm_Closed.
        /// </summary>
        private LoadingForm loadingForm = null;

        // following is for handling form modeless type thread,
        private bool usingTimer = false;
        /// <summary>
        /// Ticks every 15 ms on the UI thread; renderTimer_Tick does work only while usingTimer and
        /// usingTimerClickToRender are both true.
        /// </summary>
        private System.Windows.Forms.Timer renderTimer;
        private System.Windows.Forms.Timer renderTimer1;
        private System.Windows.Forms.Timer renderTimer2;
        private System.Windows.Forms.Timer renderTimer3;

        /// <summary>
        /// Group box that holds btnDesign and btnPlayAnimation.
        /// </summary>
        private System.Windows.Forms.GroupBox btnExport;

        /// <summary>
        /// Queued with BeginInvoke so GenerateApp runs after the current handler, for example the
        /// play window's Closed event, has returned.
        /// </summary>
        System.Windows.Forms.MethodInvoker miStartDesignForm;
        /// <summary>
        /// Queued the same way to run GenerateSubApp once the design window's Closed handler has
        /// finished.
        /// </summary>
        System.Windows.Forms.MethodInvoker miPlayDesignForm;
        private System.Windows.Forms.TreeView treeView1;

        /// <summary>
        /// These four values are copied into static fields on AbstractGraphicWindow by the
        /// constructor, before InitializeComponent reads ProdName for this form's title.
        /// </summary>
        public string ProdName = "VoidWorld";
        public string Version = "2.4";
        public string TimeString = "2013-Jan-31";
        public string FormatVersion = "2.3";

        /// <summary>
        /// Default size of the first design window, 600 by 400; both values are overwritten when
        /// GenerateSubApp closes a design window that is still open.
        /// </summary>
        int startWidth = 600;
        int startHeight = 400;


        /// <summary>
        /// The open design window, or null; captureKey, both render loops and designForm_Closed
        /// cast it to AnimationDesignForm.
        /// </summary>
        System.Windows.Forms.Form designFormRef = null;
        /// <summary>
        /// The open play window, or null; cleared before a switch back to the design window.
        /// </summary>
        System.Windows.Forms.Form playFormRef = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set false by GenerateApp and true by GenerateSubApp and its variant.
        /// </summary>
        private bool isInPlayMode = false;

        /// <summary>
        /// Guard raised around each Render call, so a render reached while another one is still
        /// running is skipped for that pass.
        /// </summary>
        bool rendering = false;

        /// <summary>
        /// Aborted in StartForm_Closed when it has been assigned.
        /// </summary>
        public Thread runThread;

        /// <summary>
        /// Both start times begin 100 seconds in the past, so the four-second checks in GenerateApp
        /// and GenerateSubApp do not trigger on the first switch.
        /// </summary>
        private DateTime designAppStartTime = System.DateTime.Now.AddSeconds(-100);
        private DateTime playAppStartTime = System.DateTime.Now.AddSeconds(-100);


        /// <summary>
        /// True hands rendering to renderTimer_Tick; Run_InMainThread sets it false so its own loop
        /// renders instead.
        /// </summary>
        bool usingTimerClickToRender = true;


        #region PrivateVariables
        // Windows Hook API variables
        private IntPtr ptrHook;
        /// <summary>
        /// The delegate given to SetWindowsHookEx is kept in a field so the garbage collector keeps
        /// it alive while native code can still call it.
        /// </summary>
        private LowLevelKeyboardProc objKeyboardProcess;
        #endregion

        /// <summary>
        /// Order matters here: the static product fields are set before InitializeComponent reads
        /// ProdName for the title, and the hook is installed before any window exists, so
        /// captureKey passes every event on until designFormRef is set.
        /// </summary>
        public StartForm()
        {
            AbstractGraphicWindow.ProdName = ProdName;
            AbstractGraphicWindow.Version = Version;
            AbstractGraphicWindow.TimeString = TimeString;
            AbstractGraphicWindow.FormatVersion = FormatVersion;

           
            HookKeyboardEvent();

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Built once and reused for every BeginInvoke switch between the two windows.
            miStartDesignForm = new MethodInvoker(this.GenerateApp);
            miPlayDesignForm = new MethodInvoker(this.GenerateSubApp);

            // The timer runs from construction on, but its tick handler returns at once unless
            // usingTimer is true.
            renderTimer = new System.Windows.Forms.Timer();
            renderTimer.Interval = 15;
            renderTimer.Tick += new EventHandler(renderTimer_Tick);
            renderTimer.Enabled = true;
            renderTimer.Start();
        }

        /// <summary>
        /// Set when captureKey sees a shift key go down and cleared on its release; while it is
        /// set, shift events take the second shift branch in captureKey.
        /// </summary>
        bool shiftKeyDown = false;
        /// <summary>
        /// Set when a keypad navigation key is forwarded as a numpad press, and cleared on its
        /// release or when an extended shift event releases the whole numpad set.
        /// </summary>
        bool shiftModifyNumPadKeyDown = false;

        /// <summary>
        /// Mirrors the native record that lParam points to in a low-level keyboard hook:
        /// virtual-key code, scan code, flags, timestamp and extra info; Marshal.PtrToStructure
        /// relies on this field order.
        /// </summary>
        struct KBDLLHOOKSTRUCT
        {
            public Keys key;
            public int scanCode;
            /// <summary>
            /// Bit 0x01 marks an extended key, 0x20 Alt held and 0x80 a key release; captureKey
            /// compares the whole value, so 160 is a release with Alt held and 129 an extended
            /// release.
            /// </summary>
            public int flags;
            public int time;
            public IntPtr extra;
        }

        //System declaring
        private delegate IntPtr LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);


        //System importing
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr SetWindowsHookEx(int id, LowLevelKeyboardProc callback, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool UnhookWindowsHookEx(IntPtr hook);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr CallNextHookEx(IntPtr hook, int nCode, IntPtr wp, IntPtr lp);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr GetModuleHandle(string name);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern short GetAsyncKeyState(Keys key);



        #region Dispose
        /// <summary>
        /// Removes the keyboard hook whether or not disposing is true, and zeroes ptrHook so a
        /// later call, or UnhookKeyboardEvent, does nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Unhook the low level keyboard hook
            if (ptrHook != IntPtr.Zero)
            {
                // Without this the system would keep calling captureKey on a disposed form.
                UnhookWindowsHookEx(ptrHook);
                ptrHook = IntPtr.Zero;
            }

            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDesign = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.GroupBox();
            this.btnPlayAnimation = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.btnExport.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDesign
            // 
            this.btnDesign.Location = new System.Drawing.Point(40, 48);
            this.btnDesign.Name = "btnDesign";
            this.btnDesign.Size = new System.Drawing.Size(128, 23);
            this.btnDesign.TabIndex = 8;
            this.btnDesign.Text = "Work Station";
            this.btnDesign.Click += new System.EventHandler(this.btnDesign_Click);
            // 
            // btnExport
            // 
            this.btnExport.Controls.Add(this.btnPlayAnimation);
            this.btnExport.Controls.Add(this.btnDesign);
            this.btnExport.Location = new System.Drawing.Point(192, 16);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(200, 160);
            this.btnExport.TabIndex = 10;
            this.btnExport.TabStop = false;
            // 
            // btnPlayAnimation
            // 
            this.btnPlayAnimation.Location = new System.Drawing.Point(40, 96);
            this.btnPlayAnimation.Name = "btnPlayAnimation";
            this.btnPlayAnimation.Size = new System.Drawing.Size(128, 23);
            this.btnPlayAnimation.TabIndex = 13;
            this.btnPlayAnimation.Text = "Animation Player";
            this.btnPlayAnimation.Click += new System.EventHandler(this.btnPlayAnimation_Click);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.LightGray;
            this.button2.Location = new System.Drawing.Point(152, 200);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // treeView1
            // 
            this.treeView1.Location = new System.Drawing.Point(32, 240);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(632, 408);
            this.treeView1.TabIndex = 11;
            // 
            // StartForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(704, 662);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.button2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "StartForm";
            this.ShowInTaskbar = false;
            this.Text = AbstractGraphicWindow.ProdName;
            this.Load += new System.EventHandler(this.StartForm_Load);
            this.Closed += new System.EventHandler(this.StartForm_Closed);
            this.btnExport.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        // run this application here, so we can have a loading form.
        [STAThread]
        static void Main(string[] args)
        {
            // Preferences are optional: a missing file, an absent table or column, an empty table
            // or unreadable XML all end in the empty catch and leave the GraphicForm defaults in
            // place.
            try
            {
                string registryFilePath = AbstractGraphicWindow.ApplicationFolderPathData +
                    @"\User Settings\PreferenceSettings.xml";
                FileInfo fileInfoData = new FileInfo(registryFilePath);
                if (fileInfoData.Exists)
                {
                    DataSet ds = new DataSet();
                    // ReadSchema lets the file's own schema type the columns, which the bool casts
                    // below depend on.
                    using (FileStream fs = File.OpenRead(registryFilePath)) ds.ReadXml(fs, XmlReadMode.ReadSchema);
                    
                    
                    DataTable table = ds.Tables["PreferenceTable"];
                    if (table != null)
                    {
                        // Only the first row is read; a table with no rows throws here and ends in
                        // the catch.
                        DataRow curRow = table.Rows[0];
                        GraphicForm.UseVisualStyle = (bool)curRow["useVisualStyle"];
                        GraphicForm.UseVisualStyleBackColor = (bool)curRow["useVisualStyleBackColor"];

                        table.Clear();
                        table.Dispose();
                    }
                }
            }
            catch
            {

            }

            // Visual styles have to be enabled before any control is created, which is why this
            // runs ahead of new StartForm().
            if (GraphicForm.UseVisualStyle)
            {
                Application.EnableVisualStyles();
            }

            // to ensure application has correct others structure settings
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", false);


           
            // Constructing the form installs the keyboard hook and starts renderTimer.
            StartForm frm = new StartForm();

            // Only args[0] is used; a null or empty value leaves startupFileName null.
            if (args != null && args.Length > 0)
            {
                if (args[0] != null &&
                    args[0] != string.Empty)
                {
                    frm.startupFileName = args[0];
                }
            }

           
            // usingTimer is declared false, so this path is taken: Show raises Load, which queues
            // GenerateApp, DoEvents lets the queued call run, and Run_InMainThread keeps rendering
            // and pumping messages until this form is disposed.
            if(!frm.usingTimer)
            {
                frm.Show();
                Application.DoEvents();
                frm.Run_InMainThread();
            }
            else
            {
                // Under Application.Run the standard message loop runs and rendering would come
                // from renderTimer_Tick instead.
                Application.Run(frm);
            }
           
        }

        private void StartGame()
        {
            StartGameApp(3);
        }

        private void StartGameApp(int option)
        {
        }

        private void button2_Click(object sender, System.EventArgs ex)
        {
           
        }

        /// <summary>
        /// Recursively mirrors a branch of HKEY_CURRENT_USER into tree nodes: each call adds one
        /// node labelled keyName, adds a child per value name, then recurses for each subkey with
        /// path extended by a backslash. Example: path Software\A holding value V and subkey B
        /// gives node A with children V and B, and B's contents under B. A key that cannot be
        /// opened still gets its node, without children; an exception ends that branch silently
        /// with whatever was added.
        /// </summary>
        private void BuiltNode(string path, string keyName, TreeNodeCollection nodes)
        {
            try
            {
                RegistryKey baseRegistryKey =
                     Registry.CurrentUser.OpenSubKey(path);
                TreeNode tn1 = new TreeNode(keyName);
                nodes.Add(tn1);
                if (baseRegistryKey != null)
                {
                    string[] subKeyNames;
                    string[] valueNames;

                    subKeyNames = baseRegistryKey.GetSubKeyNames();
                    valueNames = baseRegistryKey.GetValueNames();
                
                    if(valueNames != null)
                    {
                        foreach (String vname in valueNames)
                        {
                            tn1.Nodes.Add(new TreeNode(vname));
                        }
                    }

                    // loop through the subkeys, adding them to the tree
                    if (subKeyNames != null)
                    {
                        foreach (String sname in subKeyNames)
                        {
                            BuiltNode(path + "\\" + sname, sname, tn1.Nodes);
                        }

                    }
                }

            }
            catch
            {
            }
            finally
            {
            }

        }

        private void btnDesign_Click(object sender, System.EventArgs e)
        {
            GenerateApp();
        }

        private void btnPlayAnimation_Click(object sender, System.EventArgs e)
        {
            GenerateSubApp();
        }

        
        /// <summary>
        /// Runs on showLoadingThread, where ShowDialog gives the loading dialog its own message
        /// loop and blocks until the dialog closes; afterwards the active design or play window is
        /// brought forward. A dialog still referenced from an earlier run is closed first.
        /// </summary>
        void ShowLoadingForm()
        {
            if (loadingForm != null)
            {
                loadingForm.Close();
            }

            loadingForm = new LoadingForm(this);
            loadingForm.ShowDialog();

            if (designFormRef != null)
            {
                designFormRef.BringToFront();
            }

            if (playFormRef != null)
            {
                playFormRef.BringToFront();
            }
        }

        /// <summary>
        /// Called through a window's onFormLoaded event. It polls every 10 ms until the loading
        /// thread has created its dialog, so the close below acts on a dialog that already exists.
        /// </summary>
        void HideLoadingForm()
        {
            while (loadingForm == null || !loadingForm.Created)
            {
                Thread.Sleep(10);
            }

            if (loadingForm != null)
            {
                loadingForm.Close();
            }
        }


        /// <summary>
        /// Builds and shows the design window: starts the loading dialog, closes any play window,
        /// constructs the design form with the saved size and state, wires its load, close and
        /// activation callbacks, then creates the graphics environment and runs the first render.
        /// If the environment cannot be created the user is told and this form closes, which ends
        /// Run_InMainThread and Main. Any exception is shown in a message box and also closes this
        /// form.
        /// </summary>
        private void GenerateApp()
        { 
            try
            {
                isInPlayMode = false;

                // A live loading thread means a dialog is already up from an earlier switch, so no
                // second one is started.
                if (showLoadingThread == null ||
                    !showLoadingThread.IsAlive)
                {
                    showLoadingThread = new Thread(this.ShowLoadingForm);
                    showLoadingThread.Start();
                }


                // Only one of the two windows is kept; the play reference is cleared right after
                // its window closes.
                if (playFormRef != null)
                {
                    playFormRef.Close();
                    playFormRef = null;
                }

                // When a play window started less than four seconds ago, the thread gives up the
                // rest of its time slice before the design window is built.
                if ((System.DateTime.Now - playAppStartTime).TotalSeconds < 4)
                {
                    Thread.Sleep(0);
                }


                AnimationDesign.AnimationDesignForm designForm =
                    new AnimationDesign.AnimationDesignForm(
                    false, this, this.startWidth, this.startHeight, this.startWindowState);

                designFormRef = designForm;

                designFormRef.BringToFront();

                // Passes the command-line file to every design window, not only the first.
                designForm.startupFileName = this.startupFileName;

                // HideLoadingForm closes the loading dialog once the design window reports it has
                // loaded.
                designForm.onFormLoaded += this.HideLoadingForm;

                // designForm_Closed later decides between switching to the player and shutting
                // down.
                designForm.Closed += this.designForm_Closed;
                // These callbacks re-add and remove the keyboard hook, so keys are captured only
                // while the design window is active.
                designForm.onMainFormActivated =
                        designForm.onMainFormActivated +
                        new AnimationDesign.AnimationDesignForm.OnMainFormActivated(this.OnMainFormActivated);

                designForm.onMainFormDeactivated =
                    designForm.onMainFormDeactivated +
                    new AnimationDesign.AnimationDesignForm.OnMainFormDeactivated(this.OnMainFormDeactivated);


                designForm.lineWidth = 7;

                // The OS version string is used as the window's title value; an empty result falls
                // back to a fixed text.
                string titleString = Environment.OSVersion.ToString();
                if (titleString == null || titleString == string.Empty)
                {
                    titleString = "Unkown";
                }
                designForm.title = titleString;

                // On success the sequence is Show, InitializeAfterGraphicEnvironmentCreated,
                // renderReady, a first Render, then user settings; Run_InMainThread renders the
                // window on every later pass.
                if (designForm.CreateGraphicsInvironment())
                {

                    designAppStartTime = System.DateTime.Now;

                    designForm.Show();
                    
                    designForm.InitializeAfterGraphicEnvironmentCreated();
                    designForm.renderReady = true;
                    designForm.Render();
                    designForm.DoUserInitialSettings();
                }
                else
                {
                    // Closing this form disposes it, so Run_InMainThread returns on its next pass
                    // and Main ends.
                    MessageBox.Show("Failed to create 3D environment.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    designForm.Close();
                    this.Close();

                    if (loadingForm != null)
                    {
                        loadingForm.Close();
                    }
                }
            }
            catch (System.BadImageFormatException ex)
            {// the DirectX 9 is not installed correctly.
                // FileName names the assembly that failed to load and is shown ahead of the full
                // exception text.
                MessageBox.Show(ex.FileName + "\r\n" + ex.ToString());
                this.Close();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString());
                this.Close();
            }

        }

        /// <summary>
        /// Play-window counterpart of GenerateApp. It starts the same loading dialog, and when a
        /// design window is still open it saves that window's width, height and state into
        /// startWidth, startHeight and startWindowState before closing it, so the next design
        /// window reopens at them. If the graphics environment cannot be created, this form closes
        /// without a message.
        /// </summary>
        private void GenerateSubApp()
        {
            isInPlayMode = true;

            if (showLoadingThread == null ||
                !showLoadingThread.IsAlive)
            {
                showLoadingThread = new Thread(this.ShowLoadingForm);
                showLoadingThread.Start();
            }

            

            // On the switch from designForm_Closed this reference is already null, so the
            // copy-and-close step is skipped and the earlier saved size stays.
            if (designFormRef != null)
            {
                this.startWidth = designFormRef.Width;
                this.startHeight = designFormRef.Height;
                this.startWindowState = designFormRef.WindowState;
                designFormRef.Close();
                designFormRef = null;
            }



            // Gives up the rest of the time slice when a design window started less than four
            // seconds ago.
            if ((System.DateTime.Now - designAppStartTime).TotalSeconds < 4)
            {
                Thread.Sleep(0);
            }

            AnimationPlayForm playForm =
                new AnimationPlayForm(this);

            playFormRef = playForm;

            playFormRef.BringToFront();

            // HideLoadingForm runs once the play window reports it has loaded.
            playForm.onFormLoaded += this.HideLoadingForm;



            // playForm_Closed decides between switching back to the design window and shutting
            // down.
            playForm.Closed += this.playForm_Closed;
            if (playForm.CreateGraphicsInvironment())
            {
                designAppStartTime = System.DateTime.Now;

                // After Show the play window is marked ready and rendered once; Run_InMainThread
                // renders it on every later pass.
                playForm.Show();

                playForm.renderReady = true;
                playForm.Render();
            }
            else
            {
                playForm.Close();
                this.Close();
            }
           
           
        }


        /// <summary>
        /// Variant that runs the play window's own Run loop inline and, when Run returns, either
        /// queues GenerateApp or closes this form depending on GotoAnimationDesigner. The play
        /// window is disposed in the finally block whichever way the block ends.
        /// </summary>
        private void GenerateSubApp_Obselete()
        {
            isInPlayMode = true;

            if (showLoadingThread == null ||
                    !showLoadingThread.IsAlive)
            {
                showLoadingThread = new Thread(this.ShowLoadingForm);
                showLoadingThread.Start();
            }

            if (designFormRef != null)
            {
                this.startWidth = designFormRef.Width;
                this.startHeight = designFormRef.Height;
                this.startWindowState = designFormRef.WindowState;
                designFormRef.Close();
                designFormRef = null;
            }

            if ((System.DateTime.Now - designAppStartTime).TotalSeconds < 4)
            {
                Thread.Sleep(0);
            }


            AnimationPlayForm playForm =
                new AnimationPlayForm(this);



            try
            {
                playFormRef = playForm;

                playFormRef.BringToFront();

                playForm.onFormLoaded += this.HideLoadingForm;
                if (playForm.CreateGraphicsInvironment())
                {
                    playAppStartTime = DateTime.Now;
                    playForm.Run();
                }

                if (playForm.GotoAnimationDesigner)
                {
                    playFormRef = null;
                    this.BeginInvoke(miStartDesignForm);
                }
                else
                {
                    this.Close();
                }
            }
            finally
            {
                // The cast to IDisposable disposes the play window even when Run or the check
                // above throws.
                if (playForm != null)
                {
                    ((IDisposable)playForm).Dispose();
                }

            }


        }



        /// <summary>
        /// Starts the DirectX timer, shrinks this form to 10 by 10 and moves it past the top-left
        /// corner so it stays out of sight, then queues GenerateApp so the design window opens only
        /// after Load has returned.
        /// </summary>
        private void StartForm_Load(object sender, System.EventArgs e)
        {
            // Starts the timer that Run_InMainThread reads through GetAbsoluteTime.
            DXUtil.Timer(DirectXTimer.Start);

            this.Size = new Size(10, 10);
            
           
            this.Location = new Point(-22, -22);

            this.BeginInvoke(miStartDesignForm);
        }

       /// <summary>
       /// Closes a loading dialog that is still showing, and aborts runThread when one has been
       /// assigned.
       /// </summary>
       private void StartForm_Closed(object sender, System.EventArgs e)
        {
            if (loadingForm != null)
            {
                loadingForm.Close();
            }
            if (runThread != null)
            {
                this.runThread.Abort();
            }
        }


       /// <summary>
       /// GotoAnimationPlayer chooses between queueing GenerateSubApp and closing this form, which
       /// ends the loop and Main. designFormRef is cleared in both branches before either step.
       /// </summary>
       private void designForm_Closed(object sender, System.EventArgs e)
        {
            LanlaNor.AnimationDesign.AnimationDesignForm designform =
                designFormRef as LanlaNor.AnimationDesign.AnimationDesignForm;

            if (designform.GotoAnimationPlayer)
            {
                designFormRef = null;
                this.BeginInvoke(miPlayDesignForm);
            }
            else
            {
                designFormRef = null;
                this.Close();
            }
        }

        /// <summary>
        /// Mirror of designForm_Closed for the play window: GotoAnimationDesigner queues
        /// GenerateApp, otherwise this form closes and the application ends.
        /// </summary>
        private void playForm_Closed(object sender, System.EventArgs e)
        {
            LanlaNor.AnimationPlay.AnimationPlayForm playform =
                playFormRef as LanlaNor.AnimationPlay.AnimationPlayForm;

            if (playform.GotoAnimationDesigner)
            {
                playFormRef = null;
                this.BeginInvoke(miStartDesignForm);
            }
            else
            {
                this.Close();
            }
        }

        // timer approach, 

        private void renderTimer_Tick(object sender, System.EventArgs e)
        {
            // Both flags must be true. On the path Main takes, Run_InMainThread clears
            // usingTimerClickToRender, so each tick returns here without rendering.
            if (usingTimer && this.usingTimerClickToRender)
            {
                if (this.designFormRef != null &&
                    this.designFormRef is
                    LanlaNor.AnimationDesign.AnimationDesignForm)
                {

                    bool display = ((LanlaNor.AnimationDesign.AnimationDesignForm)this.designFormRef).CanPerformRealRendering;



                    if (!rendering)
                    {
                        rendering = true;
                        ((LanlaNor.AnimationDesign.AnimationDesignForm)this.designFormRef).Render();
                        rendering = false;
                    }

                    ((LanlaNor.AnimationDesign.AnimationDesignForm)this.designFormRef).OnRenderTimerClick();


                }
                else if (this.playFormRef != null && this.playFormRef is AnimationPlayForm
                    && !rendering)
                {
                    rendering = true;
                    ((AnimationPlayForm)this.playFormRef).Render();
                    rendering = false;
                }
            }
        }

        /// <summary>
        /// Render loop in the style of a worker thread: while usingTimerClickToRender is false it
        /// renders the design window, or the play window when no design window exists, and it keeps
        /// looping only while designFormRef is set. Exceptions from a pass are swallowed so the
        /// next check still runs.
        /// </summary>
        void Run()
        {
            do
            {
                try
                {
                    if (!usingTimerClickToRender)
                    {
                        if (this.designFormRef != null &&
                            this.designFormRef is
                            LanlaNor.AnimationDesign.AnimationDesignForm)
                        {
                            if (!rendering)
                            {
                                rendering = true;
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)this.designFormRef).Render();
                                rendering = false;
                            }

                            ((LanlaNor.AnimationDesign.AnimationDesignForm)this.designFormRef).OnRenderTimerClick();
                        }
                        else if (this.playFormRef != null && this.playFormRef is AnimationPlayForm
                            && !rendering)
                        {
                            rendering = true;
                            ((AnimationPlayForm)this.playFormRef).Render();
                            rendering = false;
                        }
                    }
                    else
                    {
                        // Thread.Sleep(-1) blocks indefinitely, leaving rendering to the timer.
                        Thread.Sleep(-1);
                    }

                }
                catch
                {
                }
                finally
                {
                }
            } while (this.designFormRef!=null);
        }

        /// <summary>
        /// Custom message loop. Each pass renders the active form and then calls
        /// Application.DoEvents so input and the queued MethodInvoker switches are processed. The
        /// loop returns once this form is disposed.
        /// </summary>
        void Run_InMainThread()
        {

            // Clearing the flag moves rendering from renderTimer_Tick to this loop for the rest of
            // the run.
            this.usingTimerClickToRender = false;
            do
            {
                if (!usingTimerClickToRender)
                {
                    if (this.designFormRef != null &&
                        this.designFormRef is
                        LanlaNor.AnimationDesign.AnimationDesignForm)
                    {
                        if (!rendering)
                        {
                            rendering = true;
                            ((LanlaNor.AnimationDesign.AnimationDesignForm)this.designFormRef).Render();
                            rendering = false;
                        }

                        ((LanlaNor.AnimationDesign.AnimationDesignForm)this.designFormRef).OnRenderTimerClick();

                        // The difference is in the DirectX timer's units: when more than 2 have
                        // passed since the design window last drew a frame, each pass sleeps 10 ms
                        // instead of spinning. Example: last frame at 10.0 and now 12.5 gives 2.5,
                        // which is more than 2, so the loop sleeps.
                        if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - ((LanlaNor.AnimationDesign.AnimationDesignForm)this.designFormRef).lastFrameRenderTime> 2)
                        {
                            Thread.Sleep(10);
                        }

                    }
                    else if (this.playFormRef != null)
                    {
                        // The play window is only rendered; there is no OnRenderTimerClick call
                        // and no idle sleep for it.
                        if (this.playFormRef is AnimationPlayForm)
                        {
                            if (!rendering)
                            {
                                rendering = true;
                                ((AnimationPlayForm)this.playFormRef).Render();
                                rendering = false;
                            }
                        }
                    }

                    // Messages are pumped for either form, and between them while a switch is
                    // queued. Closing without a switch closes this form, which ends the loop and
                    // with it Main.
                    Application.DoEvents();
                    if (this.IsDisposed)
                    {
                        return;
                    }
                }

            }  while (true);
        }

        #region loadForm functions

        #region OnMainFormActivated
        /// <summary>
        /// Re-installs the hook only when none is held, so repeated activations do not stack hooks.
        /// </summary>
        public void OnMainFormActivated()
        {
            if (ptrHook == IntPtr.Zero)
            {
                this.HookKeyboardEvent();
            }
        }
        #endregion

        #region OnMainFormDeactivated
        /// <summary>
        /// With the hook removed, key events pass through untouched while the design window is not
        /// active.
        /// </summary>
        public void OnMainFormDeactivated()
        {
            this.UnhookKeyboardEvent();
        }
        #endregion



        #region keyboard hook functions
        #region HookKeyboardEvent
        /// <summary>
        /// Installs a WH_KEYBOARD_LL hook (id 13) for all threads (thread id 0), with captureKey as
        /// the callback and a module handle taken from the process's main module name. Each call
        /// creates a new delegate and overwrites ptrHook, so callers check ptrHook first.
        /// </summary>
        private void HookKeyboardEvent()
        {
            ProcessModule objCurrentModule = Process.GetCurrentProcess().MainModule;

            objKeyboardProcess = new LowLevelKeyboardProc(captureKey);
            ptrHook = SetWindowsHookEx(13, objKeyboardProcess, GetModuleHandle(objCurrentModule.ModuleName), 0);

        }
        #endregion

        #region UnhookKeyboardEvent
        private void UnhookKeyboardEvent()
        {
            /* Unhook the low level keyboard hook */
            if (ptrHook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(ptrHook);
                ptrHook = IntPtr.Zero;
            }

        }
        #endregion

        #region captureKey
        /// <summary>
        /// Runs for every key event system-wide while the hook is installed. An event passes on
        /// untouched when nCode is negative, when no design window exists, or when that window
        /// reports either intercept switch as disabled; otherwise the key is matched against the
        /// cases below. Returning 1 swallows the event after it has been forwarded to the design
        /// window as a key down or key up.
        /// </summary>
        private IntPtr captureKey(int nCode, IntPtr wp, IntPtr lp)
        {
            if (nCode >= 0)
            {
                if (this.designFormRef != null)
                {
                    bool disableWholeKeys = ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).
                        WholeKeyInterceptDisabled();

                    bool textFieldKeysCanBeInternalHandled = ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).
                        TextEditingKeyInterceptDisabled();

                    if (!disableWholeKeys && !textFieldKeysCanBeInternalHandled)
                    {
                        // lParam points at the native record; wParam carries the message, such as
                        // 0x100 for a key press.
                        KBDLLHOOKSTRUCT objKeyInfo = (KBDLLHOOKSTRUCT)Marshal.PtrToStructure(lp, typeof(KBDLLHOOKSTRUCT));

                        // Tab with Alt held (flags 32) passes on, so Alt+Tab still switches tasks;
                        // any other Tab is swallowed and forwarded, flags 128 or 160 counting as
                        // the release.
                        if (objKeyInfo.key == Keys.Tab)
                        {
                            if (objKeyInfo.flags == 32)
                            {
                                return CallNextHookEx(ptrHook, nCode, wp, lp);
                            }
                            else
                            {
                                if (!textFieldKeysCanBeInternalHandled)
                                {
                                    if (objKeyInfo.flags == 128 || objKeyInfo.flags == 160)
                                    {
                                        ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                            Keys.Tab);
                                    }
                                    else
                                    {
                                        ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedDown(
                                            Keys.Tab);
                                    }

                                    return (IntPtr)1;
                                }
                                else
                                {
                                    return CallNextHookEx(ptrHook, nCode, wp, lp);
                                }
                            }
                        }
                        else if ((objKeyInfo.key == Keys.LShiftKey || objKeyInfo.key == Keys.RShiftKey) && shiftKeyDown)
                        {
                           

                            if (objKeyInfo.flags == 1)
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.Decimal);
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                   Keys.NumPad0);
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.NumPad1);
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.NumPad2);
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.NumPad3);
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.NumPad4);
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.NumPad5);
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.NumPad6);
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.NumPad7);
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.NumPad8);
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.NumPad9);

                                shiftModifyNumPadKeyDown = false;

                                return (IntPtr)1;
                            }
                            else
                            if (objKeyInfo.key == Keys.LShiftKey)
                            {
                                if (objKeyInfo.flags == 128 || objKeyInfo.flags == 160)
                                {
                                    ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                        Keys.ShiftKey);
                                    shiftKeyDown = false;
                                }
                                else
                                {
                                    ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedDown(
                                        Keys.ShiftKey);
                                }

                                return (IntPtr)1;
                            }

                            if (objKeyInfo.key == Keys.RShiftKey)
                            {
                                // 129 and 161 are 128 and 160 with the extended bit added; these
                                // are the release values checked for the right shift key.
                                if (objKeyInfo.flags == 129 || objKeyInfo.flags == 161)
                                {
                                    ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                        Keys.ShiftKey);
                                    shiftKeyDown = false;
                                }
                                else
                                {
                                    ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedDown(
                                        Keys.ShiftKey);
                                }

                                return (IntPtr)1;
                            }
                        }
                        else
                        if (objKeyInfo.key == Keys.LShiftKey)
                        {
                            if (objKeyInfo.flags == 128)
                            {


                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.ShiftKey);
                                shiftKeyDown = false;
                            }
                            else
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedDown(
                                    Keys.ShiftKey);
                                shiftKeyDown = true;
                            }
                            return (IntPtr)1;
                        }
                        else if (objKeyInfo.key == Keys.RShiftKey)
                        {
                            if (objKeyInfo.flags == 129)
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.ShiftKey);
                                shiftKeyDown = false;

                            }
                            else
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedDown(
                                    Keys.ShiftKey);
                                shiftKeyDown = true;
                            }
                            return (IntPtr)1;
                        }
                        else if (objKeyInfo.key == Keys.Home || objKeyInfo.key == Keys.End ||
                        objKeyInfo.key == Keys.PageUp || objKeyInfo.key == Keys.PageDown ||
                        objKeyInfo.key == Keys.Insert || objKeyInfo.key == Keys.Delete ||
                        objKeyInfo.key == Keys.Up || objKeyInfo.key == Keys.Down ||
                        objKeyInfo.key == Keys.Left || objKeyInfo.key == Keys.Right ||
                        objKeyInfo.key == Keys.Clear
                        )
                        {
                            // Keys.Home is only a starting value; the switch reassigns it for
                            // every key this branch admits.
                            Keys tmpKeys = Keys.Home;
                            switch (objKeyInfo.key)
                            {
                                case Keys.Delete:
                                    tmpKeys = Keys.Decimal;
                                    break;
                                case Keys.Insert:
                                    tmpKeys = Keys.NumPad0;
                                    break;
                                case Keys.End:
                                    tmpKeys = Keys.NumPad1;
                                    break;
                                case Keys.Down:
                                    tmpKeys = Keys.NumPad2;
                                    break;
                                case Keys.PageDown:
                                    tmpKeys = Keys.NumPad3;
                                    break;
                                case Keys.Left:
                                    tmpKeys = Keys.NumPad4;
                                    break;
                                case Keys.Clear:
                                    tmpKeys = Keys.NumPad5;
                                    break;
                                case Keys.Right:
                                    tmpKeys = Keys.NumPad6;
                                    break;
                                case Keys.Home:
                                    tmpKeys = Keys.NumPad7;
                                    break;
                                case Keys.Up:
                                    tmpKeys = Keys.NumPad8;
                                    break;
                                case Keys.PageUp:
                                    tmpKeys = Keys.NumPad9;
                                    break;
                                default:
                                    break;
                            }


                            if (objKeyInfo.flags == 0)
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedDown(
                                     Keys.ShiftKey);

                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedDown(
                                    tmpKeys);

                                shiftModifyNumPadKeyDown = true;

                                return (IntPtr)1;
                            }
                            if (objKeyInfo.flags == 128)
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    tmpKeys);

                                shiftModifyNumPadKeyDown = false;

                                return (IntPtr)1;
                            }

                        }
                        else if (objKeyInfo.key == Keys.F1 || objKeyInfo.key == Keys.F2 ||
                            objKeyInfo.key == Keys.F3 || objKeyInfo.key == Keys.F4 ||
                            objKeyInfo.key == Keys.F5 || objKeyInfo.key == Keys.F6 ||
                            objKeyInfo.key == Keys.F7 || objKeyInfo.key == Keys.F8 ||
                            objKeyInfo.key == Keys.F9 || objKeyInfo.key == Keys.F10 ||
                            objKeyInfo.key == Keys.F11 || objKeyInfo.key == Keys.F12)
                        {// F keys will always be intercepted, and pass the event to the base form.
                            // Release is flags 128, or 160 while Alt is held; every other value is
                            // forwarded as a press.
                            if (objKeyInfo.flags == 128 || objKeyInfo.flags == 160)
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    objKeyInfo.key);

                            }
                            else
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedDown(
                                    objKeyInfo.key);
                            }
                            return (IntPtr)1;
                        }
                        else if (objKeyInfo.key == Keys.Escape)
                        {
                            // Escape is swallowed and forwarded in both directions, so it never
                            // reaches the focused window while this branch applies.
                            if (objKeyInfo.flags == 128 || objKeyInfo.flags == 160)
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    Keys.Escape);

                            }
                            else
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedDown(
                                    Keys.Escape);
                            }
                            return (IntPtr)1;
                        }
                        else if ((int)objKeyInfo.key >= 65 && (int)objKeyInfo.key <= 90 &&
                             !textFieldKeysCanBeInternalHandled)
                        {// all alphabatic keys are intercepted, except when the textedit fields perform key assistant.
                            if (objKeyInfo.flags == 128 || objKeyInfo.flags == 160)
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    objKeyInfo.key);
                            }
                            else
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedDown(
                                    objKeyInfo.key);
                            }
                            return (IntPtr)1;
                        }



                        // Only the extended arrow block reaches here with flags 1 or 129, since
                        // keypad arrows with flags 0 or 128 were taken above; 1 is forwarded as a
                        // press and 129 as a release.
                        if (objKeyInfo.key == Keys.Up || objKeyInfo.key == Keys.Down || objKeyInfo.key == Keys.Left || objKeyInfo.key == Keys.Right)
                        {
                            if (objKeyInfo.flags == 1)
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedDown(
                                    objKeyInfo.key);

                                return (IntPtr)1;
                            }
                            else if (objKeyInfo.flags == 129)
                            {
                                ((LanlaNor.AnimationDesign.AnimationDesignForm)designFormRef).OnDisableKeyCapturedUp(
                                    objKeyInfo.key);

                                return (IntPtr)1;
                            }
                        }


                        bool gonnaRedirect = false;

                        switch ((int)wp)
                        {
                            case 0x100://WM_KEYDOWN 
                            case 0x101://WM_KEYUP
                            case 0x104://WM_SYSKEYDOWN
                            case 0x105://WM_SYSKEYUP



                                gonnaRedirect =
                                    (objKeyInfo.key == Keys.Tab && objKeyInfo.flags == 32) |
                                    //Alt+Tab
                                    (objKeyInfo.key == Keys.Escape && objKeyInfo.flags == 32) |
                                    //Alt+Esc
                                    (objKeyInfo.key == Keys.Escape && objKeyInfo.flags == 0) |
                                    //Esc
                                    (objKeyInfo.key == Keys.LWin && objKeyInfo.flags == 1) |
                                    //Left Windows
                                    (objKeyInfo.key == Keys.RWin && objKeyInfo.flags == 1) |
                                    //Right Windows
                                    (objKeyInfo.key == Keys.I && objKeyInfo.flags == 0);
                                break;
                        }

                        // Both Windows keys are swallowed whatever their flags, so the Start menu
                        // does not open from them while this path applies.
                        if (objKeyInfo.key == Keys.RWin || objKeyInfo.key == Keys.LWin)
                        {
                            return (IntPtr)1;
                        }
                    }
                }
            }
            // Every event not swallowed above continues to the next hook and from there to the
            // focused window.
            return CallNextHookEx(ptrHook, nCode, wp, lp);

        }
        #endregion
        #endregion
        #endregion


    }





}
