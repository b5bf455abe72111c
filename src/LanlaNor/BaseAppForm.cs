namespace LanlaNor {
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using SlimDX.Direct3D9;

    /// <summary>
    /// This is the base class note that my games inherit from
    /// </summary>
    public class BaseAppForm : AbstractAppForm {
        /// <summary>
        /// it is often nice to add some GUI elements but remove them when 
        /// you add a render control to the window.  to make this easier I 
        /// save the controls.  they are added back when this window is 
        /// closed
        /// </summary>
        ArrayList savedControls = new ArrayList();
        MainMenu savedMenu;

        /// <summary>
        /// the graphic window that will be the default view for this form.
        /// </summary>
        public BaseGraphicWindow graphicWindow;
        public Form startForm;
        public static int MouseBtnDoubleClickInterval = 500;

        private System.ComponentModel.Container components = null;
        public BaseAppForm() : base(null) {
            InitializeComponent();
        }

        public BaseAppForm(Form startForm) : this() {
            this.startForm = startForm;
            // Lets the form see key presses before its child controls do.
            this.KeyPreview = true;
        }

        public override void ClearControls() {
            // Removes the controls from the form without disposing them; savedControls still holds
            // them for RestoreControls.
            Controls.Clear();
            Menu = null;
        }

        public override void RestoreControls() {
            foreach (Control control in savedControls)
                Controls.Add(control);

            Menu = savedMenu;
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "BaseAppForm";
            this.Text = "BasicAppForm";
            this.Closed += new System.EventHandler(this.BaseAppForm_Closed);
        }

        /// <summary>
        /// this function sets up the direct3d device I use for all my games
        /// </summary>
        /// 
        /// <returns>true if successful and false if not</returns>
        public bool CreateGraphicsInvironment() {
            // Snapshots the current controls and menu before the render view replaces them, so
            // RestoreControls can put the same set back later.
            foreach (Control control in Controls)
                savedControls.Add(control);

            savedMenu = Menu;

            // The form's window comes before the render views' windows that the devices take, so
            // theirs are made inside it (a view window made first stays outside when it is hidden
            // while the form is first shown).
            CreateHandle();

            // Only starts the timer when a graphic window exists and its device setup succeeds;
            // with no graphic window this returns false without touching the timer.
            if (graphicWindow != null && graphicWindow.CreateGraphicsInvironment()) {
                global::DXUtil.Timer(DirectXTimer.Start);
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// you really do not want to change this function
        /// </summary>
        public void Run() {
            // Needs startForm to be set, so the parameterless constructor alone leaves Run
            // throwing here.
            startForm.Visible = false;
            Show();
            // Created turns false once the form is closed, which ends the loop; DoEvents lets
            // input and the close message be handled between frames.
            while (Created) {
                FullRender();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// this function is virtual 
        /// it can be changed if needed.  it's main purpose is to make games easier to 
        /// write from a user point of view
        /// </summary>
        protected virtual void FullRender() {
            graphicWindow.FullRender();
        }

        private void BaseAppForm_Closed(object sender, System.EventArgs e) {
            // Assumes graphicWindow was assigned; a form closed without one would throw here.
            graphicWindow.Dispose();
        }
    }
}
