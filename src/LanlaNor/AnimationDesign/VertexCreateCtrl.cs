/*
 * A Windows Forms user control showing a group box with a labelled combo box, created hidden and
 * registered with the main form through SetShiftFocusControl. Loading the control calls
 * rdbInsert_CheckedChanged.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign {
    public class VertexCreateCtrl : UserControl {
        private AnimationDesignForm mainForm;
        /// <summary>
        /// Re-read and cast on every access, so it follows mainForm's current graphicWindow; the
        /// cast throws if that window is another type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow => (AnimationDesignGraphicWindow)mainForm.graphicWindow;
        private VertexModControl parent;
        public GroupBox gbxMain;
        public ComboBox cmbxComponent;
        private Label lblComponent;
        private System.ComponentModel.Container components;

        public VertexCreateCtrl(AnimationDesignForm mainForm, VertexModControl parent) {
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            // Stays hidden until Visible is set true.
            this.Visible = false;
        }

        protected override void Dispose(bool disposing) {
            // InitializeComponent never assigns components, so it stays null and is skipped here.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent() {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblComponent = new System.Windows.Forms.Label();
            this.cmbxComponent = new System.Windows.Forms.ComboBox();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblComponent);
            this.gbxMain.Controls.Add(this.cmbxComponent);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 396);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // lblComponent
            // 
            this.lblComponent.Location = new System.Drawing.Point(24, 16);
            this.lblComponent.Name = "lblComponent";
            this.lblComponent.Size = new System.Drawing.Size(100, 16);
            this.lblComponent.TabIndex = 12;
            this.lblComponent.Text = "Component";
            // 
            // cmbxComponent
            // 
            this.cmbxComponent.Location = new System.Drawing.Point(8, 32);
            this.cmbxComponent.Name = "cmbxComponent";
            this.cmbxComponent.Size = new System.Drawing.Size(176, 21);
            this.cmbxComponent.TabIndex = 11;
            // 
            // VertexCreateCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "VertexCreateCtrl";
            this.Size = new System.Drawing.Size(192, 396);
            this.Load += new System.EventHandler(this.VertexCreateCtrl_Load);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private void rdbInsert_CheckedChanged(object sender, EventArgs e) {

        }

        private void VertexCreateCtrl_Load(object sender, EventArgs e) {
            // Both arguments are null.
            rdbInsert_CheckedChanged(null, null);
        }
    }
}
