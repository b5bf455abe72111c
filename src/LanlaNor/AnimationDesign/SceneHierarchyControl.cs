/*
 * Hosts a fill-docked panel whose TreeView is stretched to its parent's width and to the height
 * left below the tree's top edge. After construction registers the control with the main form,
 * SetSizeEventControl docks it, subscribes Parent_SizeChanged to the parent's resize event and
 * runs it once.
 */
using System;
using System.Windows.Forms;
using System.Drawing;




namespace LanlaNor.AnimationDesign
{



    public class SceneHierarchyControl : UserControl
    {

        AnimationDesignForm mainForm;

        AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        private System.Windows.Forms.Panel gbxMain;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public SceneHierarchyControl(AnimationDesignForm mainForm)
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
            this.Name = "SceneHierarchyControl";
            this.Size = new System.Drawing.Size(267, 503);
            this.ResumeLayout(false);
        }

   
        public void SetSizeEventControl()
        {
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            // Parent is used unchecked here, so the control must already be placed in a parent.
            Parent.SizeChanged += Parent_SizeChanged;
            Parent_SizeChanged(null, null);
        }

        public  void Parent_SizeChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                // Only the first TreeView among the panel's direct children is resized; with none,
                // only the parent's layout is refreshed.
                foreach (Control ctl in gbxMain.Controls)
                    if (ctl is TreeView)
                    {
                        // Uses the parent's outer Size, not ClientSize, so a 267 by 600 parent
                        // with the tree at Y 40 gives the tree 267 by 560.
                        ctl.Size = new Size(Parent.Size.Width, Parent.Size.Height - ctl.Location.Y);
                        break;
                    }

                Parent.PerformLayout();
            }         
        }
        #endregion Component Designer generated code
    }
}
