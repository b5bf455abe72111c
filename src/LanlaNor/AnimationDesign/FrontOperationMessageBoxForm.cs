/*
 * Shows standard Windows message boxes on behalf of the 3D graphic window while keeping that
 * window drawn, through a borderless, minimized, topmost form with zero client height. Each Show
 * overload runs the same sequence: it marks the graphic window as showing a message box and turns
 * on continuous rendering. It then blocks in MessageBox.Show, turns rendering off, refreshes the
 * 3D environment and calls the optional closed callback. Last, it clears the flag and resets the
 * main form's key state. The graphic window comes from the base form, so the Show overloads rely
 * on the constructor that takes a BaseGraphicWindow.
 */
using System.Windows.Forms;
using System.Drawing;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public class FrontOperationMessageBoxForm : FrontOperationForm
    {
        public delegate void OnMessageBoxClosed();
        /// <summary>
        /// Optional callback invoked after every Show overload once the box has closed and the 3D
        /// environment has been refreshed, while messageBoxShowing is still true.
        /// </summary>
        public OnMessageBoxClosed onMessageBoxClosed;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Methods

        public FrontOperationMessageBoxForm()
        {
            // You can use this for Mock object
            InitializeComponent();
        }

        /// <summary>
        /// Passes null as the parent form to the base; the graphic window given here is the one
        /// every Show overload flags and refreshes.
        /// </summary>
        public FrontOperationMessageBoxForm(BaseGraphicWindow graphicWindow)
            : base(graphicWindow, null)
        {
            // You can use this for Mock object
            InitializeComponent();
        }

        #endregion


        #region Windows Form Designer generated code

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(250, 0);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FronOperationMessageBoxForm";
            this.Text = "";
            this.TopMost = true;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;

        }
        #endregion
        #endregion

        #region Key Event Process

        /// <summary>
        /// Empty override: a key pressed while this form has focus gets no handling from it.
        /// </summary>
        protected override void FrontOperationForm_KeyDown(object sender, KeyEventArgs e)
        {

        }
        #endregion

        public DialogResult Show(string text, string caption, MessageBoxButtons buttonStyle, MessageBoxIcon icon)
        {
            // Forwards to the five-argument overload with the first button as the default.
            return Show(text, caption, buttonStyle, icon, MessageBoxDefaultButton.Button1);
        }
        public DialogResult Show(string text, string caption, MessageBoxButtons buttonStyle, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            // Set before the box opens and left set until after the closed callback has run, so
            // the callback still sees a message box as showing.
            graphicWindow.messageBoxShowing = true;
            // activate continous rendering
            CanRenderAllTime = true;
            // MessageBox.Show is modal and blocks here until the user dismisses the box, so
            // continuous rendering stays on for exactly that time.
            DialogResult _result =  MessageBox.Show(text, caption, buttonStyle, icon, defaultButton);
            // deactivate continous rendering
            CanRenderAllTime = false;

            // Redraws the scene once the box is gone and continuous rendering is off again.
            graphicWindow.Refresh3DEvironment();

            if (onMessageBoxClosed != null)
                onMessageBoxClosed();

            // Cleared only after the callback has returned.
            graphicWindow.messageBoxShowing = false;

            // ClearKeysStatus is called only when the main form exists and is a BaseGraphicsForm,
            // so any key state it recorded is reset once the box has closed.
            if (graphicWindow != null && graphicWindow.mainForm != null
                && graphicWindow.mainForm is BaseGraphicsForm)
                graphicWindow.mainForm.ClearKeysStatus();

            return _result;
        }
        /// <summary>
        /// Same sequence as the five-argument overload, with no icon and no default-button choice.
        /// </summary>
        public DialogResult Show(string text, string caption, MessageBoxButtons buttonStyle)
        {
            graphicWindow.messageBoxShowing = true;

            // activate continous rendering
            CanRenderAllTime = true;
            DialogResult _result =  MessageBox.Show(text, caption, buttonStyle);
            // deactivate continous rendering
            CanRenderAllTime = false;

            graphicWindow.Refresh3DEvironment();

            if (onMessageBoxClosed != null)
                onMessageBoxClosed();

            graphicWindow.messageBoxShowing = false;

            if (graphicWindow != null && graphicWindow.mainForm != null
                && graphicWindow.mainForm is BaseGraphicsForm)
                graphicWindow.mainForm.ClearKeysStatus();

            return _result;
        }
         /// <summary>
         /// Same sequence again; the box gets only the message text, with no caption, button choice
         /// or icon.
         /// </summary>
         public DialogResult Show(string text)
         {
             graphicWindow.messageBoxShowing = true;

            // activate continous rendering
            CanRenderAllTime = true;
            DialogResult _result =      MessageBox.Show(text);
            // deactivate continous rendering
            CanRenderAllTime = false;

            graphicWindow.Refresh3DEvironment();

            if (onMessageBoxClosed != null)
                onMessageBoxClosed();

            graphicWindow.messageBoxShowing = false;

            if (graphicWindow != null && graphicWindow.mainForm != null
                && graphicWindow.mainForm is BaseGraphicsForm)
                graphicWindow.mainForm.ClearKeysStatus();

            return _result;
         }
    }
}
