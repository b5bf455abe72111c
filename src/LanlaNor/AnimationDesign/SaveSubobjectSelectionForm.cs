/*
 * Shows a modal tool window that asks how the current subobject selection should combine with the
 * previously saved one: replace it, merge with it, or exclude from it. Replace asks for a Yes/No
 * confirmation and closes with OK right away. Merge and Exclude first call their optional
 * delegate, then set the matching flag, lock the choice panel and enable Confirm, which closes
 * with OK. The caller tells the three modes apart by reading DialogResult together with Merge and
 * Exclude.
 */
using static LanlaNor.AnimationDesign.ModelDesigner;
using System.IO;
using System.Windows.Forms;
using System;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public class SaveSubobjectSelectionForm : FrontOperationForm
    {
        /// <summary>
        /// Optional hooks that Merge and Exclude call before updating the flags; null means no
        /// listener is attached.
        /// </summary>
        public SaveSubobjectSelection SaveSubobjectSelection_Merge;
        public SaveSubobjectSelection SaveSubobjectSelection_Exclude;
        /// <summary>
        /// Handlers receive the dialog itself, so they can read or set its public fields, such as r
        /// and rSavedPrev.
        /// </summary>
        public delegate void SaveSubobjectSelection(SaveSubobjectSelectionForm dlg); 

        public UndoRedoManager.Record r;
        public UndoRedoManager.Record rSavedPrev;
        public bool Merge;
        public bool Exclude;

        private Button btnCancel;
        private Button btnReplace;
        private Button btnMerge;
        private Button btnExclude;
        private Button btnConfirm;
        private Panel panel1;
        private System.ComponentModel.Container components;

        public SaveSubobjectSelectionForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base(graphicWindow, parentForm)
        {
         
            InitializeComponent();

            // Must run after InitializeComponent, because that is where the five buttons passed in
            // are created.
            CheckBoxTwin.Create(btnCancel, btnConfirm, btnExclude, btnMerge, btnReplace);
            ScaleUI_Core();
        }

        protected override void ScaleUI()
        {
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Confirm starts disabled, so it cannot be used until Merge or Exclude has picked a mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.btnReplace = new Button();
            this.btnMerge = new Button();
            this.btnExclude = new Button();
            this.btnConfirm = new Button();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(188, 125);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnReplace
            // 
            this.btnReplace.Location = new Point(12, 8);
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new Size(239, 23);
            this.btnReplace.TabIndex = 7;
            this.btnReplace.Text = "Replace Previous Saved Selection";
            this.btnReplace.UseVisualStyleBackColor = true;
            this.btnReplace.Click += new EventHandler(this.btnReplace_Click);
            // 
            // btnMerge
            // 
            this.btnMerge.Location = new Point(12, 40);
            this.btnMerge.Name = "btnMerge";
            this.btnMerge.Size = new Size(239, 23);
            this.btnMerge.TabIndex = 8;
            this.btnMerge.Text = "Merge With Previous Saved Selection";
            this.btnMerge.UseVisualStyleBackColor = true;
            this.btnMerge.Click += new EventHandler(this.btnMerge_Click);
            // 
            // btnExclude
            // 
            this.btnExclude.Location = new Point(12, 72);
            this.btnExclude.Name = "btnExclude";
            this.btnExclude.Size = new Size(239, 23);
            this.btnExclude.TabIndex = 9;
            this.btnExclude.Text = "Exclude From Previous Saved Selection";
            this.btnExclude.UseVisualStyleBackColor = true;
            this.btnExclude.Click += new EventHandler(this.btnExclude_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Enabled = false;
            this.btnConfirm.Location = new Point(24, 125);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size(75, 23);
            this.btnConfirm.TabIndex = 10;
            this.btnConfirm.Text = "Confirm";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new EventHandler(this.btnConfirm_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnReplace);
            this.panel1.Controls.Add(this.btnMerge);
            this.panel1.Controls.Add(this.btnExclude);
            this.panel1.Location = new Point(12, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(265, 107);
            this.panel1.TabIndex = 11;
            // 
            // SaveSubobjectSelectionForm
            // 
            this.ClientSize = new Size(289, 167);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.btnCancel);
            this.ForeColor = Color.FromArgb(27, 27, 27);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "SaveSubobjectSelectionForm";
            this.Text = "Save Current Subobject Selection";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes a modal form; with the control box hidden, this and the
            // OK paths are the only exits.
            DialogResult = DialogResult.Cancel;
        }

        private void btnReplace_Click(object sender, System.EventArgs e)
        {
            if (DialogResult.Yes == MessageBox.Show("The previous saved selection information will be replaced by the current one. Do you want to continue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                // OK with both flags false is how the caller recognises Replace, which closes at
                // once without the Confirm step.
                Merge = Exclude = false;
                DialogResult = DialogResult.OK;
            }
        }

        private void btnMerge_Click(object sender, System.EventArgs e)
        {
            if(SaveSubobjectSelection_Merge != null)
            {
                // Listeners run before Merge and Exclude are updated, so a handler reading
                // dlg.Merge or dlg.Exclude still sees the previous choice.
                SaveSubobjectSelection_Merge(this);
            }

            Merge = true;
            Exclude = false;
            // Locking the panel keeps the chosen mode fixed once listeners have been notified;
            // only Confirm or Cancel can follow.
            panel1.Enabled = false;
            btnConfirm.Enabled = true;
        }

        /// <summary>
        /// Mirrors Merge with the flags reversed, and also notifies listeners before the flags
        /// change.
        /// </summary>
        private void btnExclude_Click(object sender, System.EventArgs e)
        {
            if(SaveSubobjectSelection_Exclude != null)
            {
                SaveSubobjectSelection_Exclude(this);
            }

            Merge = false;
            Exclude = true;
            panel1.Enabled = false;
            btnConfirm.Enabled = true;
        }

        /// <summary>
        /// Confirm is enabled only after Merge or Exclude, so closing with OK here always has
        /// exactly one of the two flags true.
        /// </summary>
        private void btnConfirm_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
} 
