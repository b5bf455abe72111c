/*
 * Keeps an empty fill-docked panel and stretches the control to its parent's client area, never
 * below the 267 by 503 minimum. The constructor builds the layout, stores the main form and
 * registers itself through SetShiftFocusControl. SetSizeEventControl then subscribes
 * Parent_SizeChanged to the parent's resize event.
 */
using System;
using System.Windows.Forms;
using System.Drawing;




namespace LanlaNor.AnimationDesign
{



    public class RetopoControl : UserControl
    {

        AnimationDesignForm mainForm;

        AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel gbxMain;

        public RetopoControl(AnimationDesignForm mainForm)
            : base()
        {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
        }

        /// <summary>
        /// Clean up any resources being used.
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
            base.Dispose(disposing);
        }

        #region "Component Designer generated code"
        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            this.gbxMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(267, 503);
            this.gbxMain.TabIndex = 135;
            this.Controls.Add(this.gbxMain);
            this.MinimumSize = new System.Drawing.Size(267, 503);
            this.Name = "RetopoControl";
            this.Size = new System.Drawing.Size(267, 503);
            this.ResumeLayout(false);
        }

   
        public void SetSizeEventControl()
        {
            // Parent is used without a check, so call this only after the control has been added
            // to a parent.
            Parent.SizeChanged += Parent_SizeChanged;
            // Runs the handler once so the size matches the parent now, not only after its first
            // resize.
            Parent_SizeChanged(null, null);
        }

        public  void Parent_SizeChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                // Each dimension takes the larger of minimum and parent client size, so a 300 by
                // 400 client gives 300 by 503.
                this.Size = new System.Drawing.Size(Math.Max(this.MinimumSize.Width, Parent.ClientSize.Width),
                        Math.Max(this.MinimumSize.Height, Parent.ClientSize.Height));
                Parent.PerformLayout();
            }         
        }
        #endregion Component Designer generated code
    }
}
