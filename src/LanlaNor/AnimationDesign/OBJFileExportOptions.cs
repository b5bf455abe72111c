/*
 * Dialog that asks whether vertex normals and texture coordinates are exported. Callers read the
 * two properties after it closes. The static fields carry the last confirmed choice from one
 * instance to the next: the constructor loads them into the check boxes, and only OK writes them
 * back, so Cancel leaves them unchanged.
 */
using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Options of the OBJ export: whether vertex normals and texture coordinates are written.
    /// The choice is remembered for the next time the dialog opens.
    /// </summary>
    public class OBJFileExportOptions : FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        private CheckBox cbxExportVertexNormals;
        private CheckBox cbxExportTextureCoords;

        /// <summary>
        /// These are static, so every instance shares them; both start true, so the first dialog
        /// opens with both boxes checked.
        /// </summary>
        private static bool cbxExportVertexNormalsSaved = true;
        private static bool cbxExportTextureCoordsSaved = true;

        public bool ExportVertexNormals { get { return cbxExportVertexNormals.Checked; } }
        public bool ExportTextureCoords { get { return cbxExportTextureCoords.Checked; } }

        public OBJFileExportOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            // This must run after InitializeComponent, because the check boxes exist only once it
            // has run.
            cbxExportVertexNormals.Checked = cbxExportVertexNormalsSaved;
            cbxExportTextureCoords.Checked = cbxExportTextureCoordsSaved;
            CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxExportVertexNormals = new System.Windows.Forms.CheckBox();
            this.cbxExportTextureCoords = new System.Windows.Forms.CheckBox();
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
            this.groupBox1.Controls.Add(this.cbxExportVertexNormals);
            this.groupBox1.Controls.Add(this.cbxExportTextureCoords);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 78);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // cbxExportVertexNormals
            // 
            this.cbxExportVertexNormals.Location = new System.Drawing.Point(12, 22);
            this.cbxExportVertexNormals.Name = "cbxExportVertexNormals";
            this.cbxExportVertexNormals.Size = new System.Drawing.Size(196, 17);
            this.cbxExportVertexNormals.TabIndex = 0;
            this.cbxExportVertexNormals.Text = "Export vertex normals";
            this.cbxExportVertexNormals.UseVisualStyleBackColor = true;
            // 
            // cbxExportTextureCoords
            // 
            this.cbxExportTextureCoords.Location = new System.Drawing.Point(12, 46);
            this.cbxExportTextureCoords.Name = "cbxExportTextureCoords";
            this.cbxExportTextureCoords.Size = new System.Drawing.Size(196, 17);
            this.cbxExportTextureCoords.TabIndex = 1;
            this.cbxExportTextureCoords.Text = "Export texture coordinates";
            this.cbxExportTextureCoords.UseVisualStyleBackColor = true;
            // 
            // OBJFileExportOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(242, 131);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "OBJFileExportOptions";
            this.Text = "  OBJ Export Options";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// btnOK has no DialogResult of its own, so this handler saves the choice first and then
        /// sets the form's result, which closes the modal dialog.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            cbxExportVertexNormalsSaved = cbxExportVertexNormals.Checked;
            cbxExportTextureCoordsSaved = cbxExportTextureCoords.Checked;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
