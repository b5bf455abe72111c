/*
 * Shows a two-choice dialog for deleting guide splines. A static flag carries the last confirmed
 * choice between instances: the constructor checks the matching radio button, and only the OK
 * handler writes it back.
 */
using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Asks which guide splines of the polygon-create tool to delete: only the selected ones, or
    /// all of them. The choice is remembered for the next time the dialog opens.
    /// </summary>
    public class PolyCreateSplineOptions : FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        private RadioButton rdbDeleteSelected;
        private RadioButton rdbDeleteAll;

        /// <summary>
        /// Shared by all instances for the life of the process; true selects the selected-only
        /// option on first use.
        /// </summary>
        private static bool deleteSelectedSaved = true;

        public bool DeleteSelected { get { return rdbDeleteSelected.Checked; } }

        public PolyCreateSplineOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            rdbDeleteSelected.Checked = deleteSelectedSaved;
            rdbDeleteAll.Checked = !deleteSelectedSaved;
            CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbDeleteSelected = new System.Windows.Forms.RadioButton();
            this.rdbDeleteAll = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(144, 92);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(29, 92);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbDeleteSelected);
            this.groupBox1.Controls.Add(this.rdbDeleteAll);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 78);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // rdbDeleteSelected
            // 
            this.rdbDeleteSelected.Location = new System.Drawing.Point(12, 22);
            this.rdbDeleteSelected.Name = "rdbDeleteSelected";
            this.rdbDeleteSelected.Size = new System.Drawing.Size(196, 17);
            this.rdbDeleteSelected.TabIndex = 0;
            this.rdbDeleteSelected.Text = "Delete selected splines";
            this.rdbDeleteSelected.UseVisualStyleBackColor = true;
            // 
            // rdbDeleteAll
            // 
            this.rdbDeleteAll.Location = new System.Drawing.Point(12, 46);
            this.rdbDeleteAll.Name = "rdbDeleteAll";
            this.rdbDeleteAll.Size = new System.Drawing.Size(196, 17);
            this.rdbDeleteAll.TabIndex = 1;
            this.rdbDeleteAll.Text = "Delete all splines";
            this.rdbDeleteAll.UseVisualStyleBackColor = true;
            // 
            // PolyCreateSplineOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(242, 131);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "PolyCreateSplineOptions";
            this.Text = "  Delete Splines";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Saved before closing, so a cancelled dialog keeps the earlier choice.
            deleteSelectedSaved = rdbDeleteSelected.Checked;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
