/*
 * Shows two push-style check boxes for vertex undo and redo that do no work of their own. Both
 * clicks go through one handler to the main form method of the same name, with the clicked box as
 * sender.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Mesh edit layer of the animation designer: the undo and redo buttons of the vertex
    /// editing history. Like the bone layer, the buttons pass their clicks to the main form,
    /// which tells them apart by name and opens the history list next to the button.
    /// </summary>
    public class XFileMeshControl : UserControl
    {
        private AnimationDesignForm mainForm;
        public System.Windows.Forms.Panel panelMain;
        public System.Windows.Forms.CheckBox cbxVertexUndo;
        public System.Windows.Forms.CheckBox cbxVertexRedo;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first, because toolTip1 is handed to AbstractGraphicWindow
        /// right after the main form registers this control.
        /// </summary>
        public XFileMeshControl(AnimationDesignForm mainForm)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            AbstractGraphicWindow.AddToolTipControl(this.toolTip1);
        }

        /// <summary>
        /// The handler is shared by both buttons. The main form can tell them apart only by Name,
        /// which is cbxUndoListVertex or cbxRedoListVertex rather than the field name.
        /// </summary>
        private void animationControl_Click_StopAnimationPlaying_NotReturn(object sender, EventArgs e)
        {
            this.mainForm.animationControl_Click_StopAnimationPlaying_NotReturn(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// AutoCheck is off, so a click never toggles either button; any checked look has to be set
        /// by code outside this control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelMain = new System.Windows.Forms.Panel();
            this.cbxVertexUndo = new System.Windows.Forms.CheckBox();
            this.cbxVertexRedo = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxVertexUndo
            // 
            this.cbxVertexUndo.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxVertexUndo.AutoCheck = false;
            this.cbxVertexUndo.Location = new System.Drawing.Point(8, 8);
            this.cbxVertexUndo.Name = "cbxUndoListVertex";
            this.cbxVertexUndo.Size = new System.Drawing.Size(48, 24);
            this.cbxVertexUndo.TabIndex = 0;
            this.cbxVertexUndo.TabStop = false;
            this.cbxVertexUndo.Text = "Undo";
            this.toolTip1.SetToolTip(this.cbxVertexUndo, "Undo");
            this.cbxVertexUndo.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxVertexRedo
            // 
            this.cbxVertexRedo.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxVertexRedo.AutoCheck = false;
            this.cbxVertexRedo.Location = new System.Drawing.Point(60, 8);
            this.cbxVertexRedo.Name = "cbxRedoListVertex";
            this.cbxVertexRedo.Size = new System.Drawing.Size(48, 24);
            this.cbxVertexRedo.TabIndex = 1;
            this.cbxVertexRedo.TabStop = false;
            this.cbxVertexRedo.Text = "Redo";
            this.toolTip1.SetToolTip(this.cbxVertexRedo, "Redo");
            this.cbxVertexRedo.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.cbxVertexUndo);
            this.panelMain.Controls.Add(this.cbxVertexRedo);
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(210, 40);
            this.panelMain.TabIndex = 0;
            // 
            // XFileMeshControl
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "XFileMeshControl";
            this.Size = new System.Drawing.Size(210, 40);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
