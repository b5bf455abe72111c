/*
 * Wraps MessageBox.Show so that a standard modal dialog can appear above a graphic window's front
 * operation forms, which otherwise stay topmost and would hide it. Each Show overload runs the
 * same sequence. It raises the owning window's messageBoxShowing flag and clears TopMost on every
 * other front form. It keeps the scene rendering while the dialog blocks, then refreshes the 3D
 * environment, fires the optional closed callback and restores TopMost. The form itself is
 * borderless, topmost and starts minimized.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class FronOperationMessageBoxForm : FrontOperationForm
	{
        public delegate void OnMessageBoxClosed();
        /// <summary>
        /// Optional callback run after each dialog closes, once the scene has been refreshed but
        /// before the other forms return to topmost; when null it is skipped.
        /// </summary>
        public OnMessageBoxClosed onMessageBoxClosed;

		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

        public FronOperationMessageBoxForm()
            : base()
        {
            // Only sets the form's appearance; it does not touch the graphic window or the other
            // forms.
            InitializeComponent();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="graphicWindow"></param>
        public FronOperationMessageBoxForm(BaseGraphicWindow graphicWindow)
            : base(graphicWindow,null)
        {
            //得到所属的图形窗口
            InitializeComponent();
        }
		/// <summary>
        /// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base class is disposed in both cases.
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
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

        /// <summary>
        /// Overrides the base key handler with an empty one, so key presses on this form do
        /// nothing.
        /// </summary>
        protected override void FrontOperationForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {

        }

        /// <summary>
        /// Returns the button the user pressed to close the dialog, as reported by MessageBox.
        /// </summary>
        public DialogResult Show(string text,string caption,MessageBoxButtons buttonStyle,MessageBoxIcon icon)
        {

            // The flag is raised before anything else and stays set for the whole time the dialog
            // is open.
            graphicWindow.messageBoxShowing = true;
            //先把用到的窗口都置为非顶置，不然对话框也会被遮挡
            try
            {
                // Any exception thrown while clearing TopMost is swallowed, so the dialog is still
                // shown.
                foreach (FrontOperationForm form in graphicWindow.frontOperationForms)
                {
                    //除开自身
                    if (form != this)
                    {
                        form.TopMost = false;
                    }
                }
            }
            catch
            {

            }

            //开启一直渲染
            base.CanRenderAllTime = true;

            // Blocks until the user closes the dialog; continuous rendering is enabled just before
            // this so the scene keeps drawing behind it.
            DialogResult dialogResult = MessageBox.Show(text, caption, buttonStyle, icon);

            //关闭一直渲染
            base.CanRenderAllTime = false;
            //场景的变化可能会导致界面失真，强制刷新场景
            graphicWindow.Refresh3DEvironment();
            //执行委托代码

            if (onMessageBoxClosed != null)
            {
                onMessageBoxClosed();
            }
            //重新置回顶部
            foreach (FrontOperationForm form in graphicWindow.frontOperationForms)
            {
                //除开自身
                if (form != this)
                {
                    // Every other form is set back to TopMost = true, even one that was not
                    // topmost before the dialog opened.
                    form.TopMost = true;
                }
            }
            graphicWindow.messageBoxShowing = false;
            return dialogResult;
        }

        /// <summary>
        /// Same sequence as the overload with an icon, without the icon; keep the three overloads
        /// in step when changing one.
        /// </summary>
        public DialogResult Show(string text, string caption, MessageBoxButtons buttonStyle)
        {

            graphicWindow.messageBoxShowing = true;
            //先把用到的窗口都置为非顶置，不然对话框也会被遮挡
            try
            {
                foreach (FrontOperationForm form in graphicWindow.frontOperationForms)
                {
                    //除开自身
                    if (form != this)
                    {
                        form.TopMost = false;
                    }
                }
            }
            catch
            {

            }

            //开启一直渲染
            base.CanRenderAllTime = true;
             DialogResult dialogResult = MessageBox.Show(text, caption, buttonStyle);
            //关闭一直渲染
            base.CanRenderAllTime = false;
            //场景的变化可能会导致界面失真，强制刷新场景
            graphicWindow.Refresh3DEvironment();
            //执行委托代码

            if (onMessageBoxClosed != null)
            {
                onMessageBoxClosed();
            }
            //重新置回顶部
            foreach (FrontOperationForm form in graphicWindow.frontOperationForms)
            {
                //除开自身
                if (form != this)
                {
                    form.TopMost = true;
                }
            }
            graphicWindow.messageBoxShowing = false;
            return dialogResult;
        }

        /// <summary>
        /// Same sequence again, with only the message text and the default caption and button.
        /// </summary>
        public DialogResult Show(string text)
        {




            graphicWindow.messageBoxShowing = true;
            //先把用到的窗口都置为非顶置，不然对话框也会被遮挡
            try
            {
                foreach (FrontOperationForm form in graphicWindow.frontOperationForms)
                {
                    //除开自身
                    if (form != this)
                    {
                        form.TopMost = false;
                    }
                }
            }
            catch
            {

            }

            //开启一直渲染
            base.CanRenderAllTime = true;

            DialogResult dialogResult = MessageBox.Show(text);
            //关闭一直渲染
            base.CanRenderAllTime = false;
            //场景的变化可能会导致界面失真，强制刷新场景
            graphicWindow.Refresh3DEvironment();

            //执行委托代码

            if (onMessageBoxClosed != null)
            {
                onMessageBoxClosed();
            }
            //重新置回顶部
            foreach (FrontOperationForm form in graphicWindow.frontOperationForms)
            {
                //除开自身
                if (form != this)
                {
                    form.TopMost = true;
                }
            }
            graphicWindow.messageBoxShowing = false;
            return dialogResult;
        }


	}
}
