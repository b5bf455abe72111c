/*
 * Builds a hidden panel holding a list view with editable labels and a rename button inside a
 * group box. The constructor lays out the controls, keeps the main form and parent panel, and
 * registers the panel with the main form. HideSelection is false, so the selected bone stays
 * marked after focus moves to the button.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the bone list tool: the bones of the current object in a list whose
    /// labels can be edited, and a rename button. BoneListOp fills and handles it.
    /// </summary>
    public class BoneListCtrl : System.Windows.Forms.UserControl
    {
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.ListView boneListView;
        public System.Windows.Forms.Button btnRename;
        private AnimationDesignForm mainForm;
        private BoneModControl parent;
        private System.ComponentModel.IContainer components = null;

        public BoneListCtrl(AnimationDesignForm mainForm, BoneModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.parent = parent;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;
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

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.boneListView = new System.Windows.Forms.ListView();
            this.btnRename = new System.Windows.Forms.Button();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // boneListView
            // 
            this.boneListView.HideSelection = false;
            this.boneListView.LabelEdit = true;
            this.boneListView.Location = new System.Drawing.Point(6, 14);
            this.boneListView.Name = "boneListView";
            this.boneListView.Size = new System.Drawing.Size(180, 380);
            this.boneListView.TabIndex = 0;
            this.boneListView.View = System.Windows.Forms.View.List;
            // 
            // btnRename
            // 
            this.btnRename.Location = new System.Drawing.Point(106, 400);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(80, 22);
            this.btnRename.TabIndex = 1;
            this.btnRename.Text = "Rename";
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.boneListView);
            this.gbxMain.Controls.Add(this.btnRename);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 430);
            this.gbxMain.TabIndex = 0;
            this.gbxMain.TabStop = false;
            // 
            // BoneListCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "BoneListCtrl";
            this.Size = new System.Drawing.Size(192, 430);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
