/*
 * Shows a small tool-window dialog with one checkbox that asks whether vertices left without
 * polygons are deleted too, and keeps the answer in the static RemoveIsolatedVerticesStatic. The
 * constructor loads the checkbox from that field. OK writes the checkbox back and closes with the
 * OK result. Cancel closes with the Cancel result and leaves the field as it was. Reset sets the
 * field back to true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Asks whether the vertices left without polygons are removed with the deleted polygons.
    /// The choice is kept in RemoveIsolatedVerticesStatic, which the preferences save.
    /// </summary>
    public partial class RemovePolygonOptions : FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private CheckBox cbxRemoveIsolatedVertices;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Being static, the choice carries over to later dialogs until OK changes it or Reset
        /// restores true.
        /// </summary>
        public static bool RemoveIsolatedVerticesStatic = true;

        public RemovePolygonOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            cbxRemoveIsolatedVertices.Checked = RemoveIsolatedVerticesStatic;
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

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbxRemoveIsolatedVertices = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cbxRemoveIsolatedVertices
            // 
            this.cbxRemoveIsolatedVertices.Location = new System.Drawing.Point(16, 14);
            this.cbxRemoveIsolatedVertices.Name = "cbxRemoveIsolatedVertices";
            this.cbxRemoveIsolatedVertices.Size = new System.Drawing.Size(190, 17);
            this.cbxRemoveIsolatedVertices.TabIndex = 0;
            this.cbxRemoveIsolatedVertices.Text = "Remove isolated vertices";
            this.cbxRemoveIsolatedVertices.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(129, 44);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(26, 44);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // RemovePolygonOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(222, 82);
            this.ControlBox = false;
            this.Controls.Add(this.cbxRemoveIsolatedVertices);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "RemovePolygonOptions";
            this.Text = "  Delete Polygon Options";
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only OK stores the choice, because Cancel never reaches this handler.
            RemoveIsolatedVerticesStatic = cbxRemoveIsolatedVertices.Checked;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
