/*
 * Defines a fixed-size settings panel for swapping meshes with 3D-Coat. The panel holds folder
 * paths, export and import scale, texture and resolution choices, an import mode, and a column of
 * action buttons. The constructor builds every control through InitializeComponent, then scales
 * the UI, then hands the buttons to CheckBoxTwin.Create.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management;
using System.Resources;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor.FileManager;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// a panel class to interact with 3D-coat
    /// </summary>
    public class ThreeDCoatSettings : FrontOperationForm
    {
   
        public ThreeDCoatSettings(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base( graphicWindow, parentForm)
        {

            InitializeComponent();

            ScaleUI_Core();

            // This must run after InitializeComponent, since the button fields are null until that
            // method creates them. The list holds the eleven action buttons plus the two path
            // buttons.
            CheckBoxTwin.Create(new Control[] {btn_alpha, btn_autopo, btn_curv, btn_mv, btn_ppp, btn_prim, btn_ptex, btn_ref, btn_retopo, btn_uv, btn_vox, btnEditExchangeFolderPath, btnInformPath });
          

            return;
           
        }
        /// <summary>
        /// The empty body means that any call to ScaleUI made through this override resizes nothing
        /// on this panel.
        /// </summary>
        protected override void ScaleUI()
        {
          // DO NOT SCALE THIS BECAUSE THE 3D-COAT MAY PHYSICALLY LARGER ON ANOTHER MONITOR THAN PLATFORMA
        }

        protected TextBox txtExportPath;
        protected TextBox txtImportPath;
        protected Button btn_ppp;
        protected Button btn_mv;
        protected Button btn_retopo;
        protected Button btn_ref;
        protected Button btn_uv;
        protected Button btn_prim;
        protected Button btn_alpha;
        protected Button btn_vox;
        protected Button btn_curv;
        protected Button btn_autopo;
        protected Button btn_ptex;
        protected Label lblExport;
        protected Label lblImport;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        protected CheckBox cbxSkipImport;
        private Label label1;
        /// <summary>
        /// The minimum is built from decimal bits {1,0,0,262144}. The flags value 262144 equals 4
        /// &lt;&lt; 16, so the scale is 4 and the value is 1/10^4 = 0.0001. That matches
        /// DecimalPlaces 4, and the range runs to 1000 with a default of 1. nudScaleImport uses the
        /// same bounds.
        /// </summary>
        protected NumericUpDown nudScaleExport;
        protected NumericUpDown nudScaleImport;
        private Label label2;
        protected CheckBox cbxSkipExport;
        protected ComboBox cmbxDiffuseTextureType;
        private Label label3;
        private Label label4;
        /// <summary>
        /// This is a DropDownList whose SelectedIndex is never set here, so it stays -1 until code
        /// or the user picks "LOW-POLY" or "MID-POLY".
        /// </summary>
        protected ComboBox cmbxResolution;
        protected Label label5;
        protected TextBox txtTexturePath;
        private GroupBox groupBox3;
        /// <summary>
        /// The three radio buttons share groupBox3, so WinForms keeps at most one of them checked.
        /// None starts checked.
        /// </summary>
        protected RadioButton rdbMergeIntoScene;
        protected RadioButton rdbReplaceByName;
        protected RadioButton rdbShowImportDialog;
        protected CheckBox cbxAutoDectectRuning3DC;
        /// <summary>
        /// This button is hidden at design time.
        /// </summary>
        protected Button btnInformPath;
        protected Button btnEditExchangeFolderPath;
        /// <summary>
        /// This box is read-only, so its value changes only in code, next to
        /// btnEditExchangeFolderPath.
        /// </summary>
        protected TextBox txtExchangeFolderPath;
        private Label label6;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The disposing flag is false on the finalizer path, so the container is disposed only
            // on an explicit Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            txtExportPath = new TextBox();
            lblExport = new Label();
            lblImport = new Label();
            txtImportPath = new TextBox();
            btn_ppp = new Button();
            btn_mv = new Button();
            btn_ptex = new Button();
            btn_retopo = new Button();
            btn_ref = new Button();
            btn_uv = new Button();
            btn_prim = new Button();
            btn_alpha = new Button();
            btn_vox = new Button();
            btn_curv = new Button();
            btn_autopo = new Button();
            groupBox1 = new GroupBox();
            cbxAutoDectectRuning3DC = new CheckBox();
            cbxSkipImport = new CheckBox();
            nudScaleExport = new NumericUpDown();
            label1 = new Label();
            groupBox2 = new GroupBox();
            groupBox3 = new GroupBox();
            rdbShowImportDialog = new RadioButton();
            rdbReplaceByName = new RadioButton();
            rdbMergeIntoScene = new RadioButton();
            nudScaleImport = new NumericUpDown();
            label2 = new Label();
            label4 = new Label();
            cmbxResolution = new ComboBox();
            label3 = new Label();
            cmbxDiffuseTextureType = new ComboBox();
            cbxSkipExport = new CheckBox();
            label5 = new Label();
            txtTexturePath = new TextBox();
            btnInformPath = new Button();
            btnEditExchangeFolderPath = new Button();
            txtExchangeFolderPath = new TextBox();
            label6 = new Label();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudScaleExport).BeginInit();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudScaleImport).BeginInit();
            SuspendLayout();
            // 
            // txtExportPath
            // 
            txtExportPath.BorderStyle = BorderStyle.FixedSingle;
            txtExportPath.Location = new System.Drawing.Point(115, 9);
            txtExportPath.Name = "txtExportPath";
            txtExportPath.Size = new Size(307, 22);
            txtExportPath.TabIndex = 13;
            // 
            // lblExport
            // 
            lblExport.Location = new System.Drawing.Point(10, 9);
            lblExport.Name = "lblExport";
            lblExport.Size = new Size(105, 28);
            lblExport.TabIndex = 0;
            lblExport.Text = "Export Folder";
            lblExport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblImport
            // 
            lblImport.Location = new System.Drawing.Point(10, 46);
            lblImport.Name = "lblImport";
            lblImport.Size = new Size(105, 28);
            lblImport.TabIndex = 1;
            lblImport.Text = "Import Folder";
            lblImport.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtImportPath
            // 
            txtImportPath.BorderStyle = BorderStyle.FixedSingle;
            txtImportPath.Location = new System.Drawing.Point(115, 46);
            txtImportPath.Name = "txtImportPath";
            txtImportPath.Size = new Size(307, 22);
            txtImportPath.TabIndex = 14;
            // 
            // btn_ppp
            // 
            btn_ppp.Location = new System.Drawing.Point(10, 378);
            btn_ppp.Name = "btn_ppp";
            btn_ppp.Size = new Size(412, 27);
            btn_ppp.TabIndex = 2;
            btn_ppp.Text = "Paint mesh in 3D-Coat using per-pixel painting";
            btn_ppp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_mv
            // 
            btn_mv.Location = new System.Drawing.Point(10, 406);
            btn_mv.Name = "btn_mv";
            btn_mv.Size = new Size(412, 27);
            btn_mv.TabIndex = 3;
            btn_mv.Text = "Paint mesh in 3D-Coat using microvertex painting";
            btn_mv.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_ptex
            // 
            btn_ptex.Location = new System.Drawing.Point(10, 434);
            btn_ptex.Name = "btn_ptex";
            btn_ptex.Size = new Size(412, 26);
            btn_ptex.TabIndex = 4;
            btn_ptex.Text = "Paint mesh in 3D-Coat using Ptex";
            btn_ptex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_retopo
            // 
            btn_retopo.Location = new System.Drawing.Point(10, 517);
            btn_retopo.Name = "btn_retopo";
            btn_retopo.Size = new Size(412, 26);
            btn_retopo.TabIndex = 7;
            btn_retopo.Text = "Drop retopo mesh as new layer in 3D-Coat";
            btn_retopo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_ref
            // 
            btn_ref.Location = new System.Drawing.Point(10, 489);
            btn_ref.Name = "btn_ref";
            btn_ref.Size = new Size(412, 27);
            btn_ref.TabIndex = 6;
            btn_ref.Text = "Drop reference mesh to 3D-Coat";
            btn_ref.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_uv
            // 
            btn_uv.Location = new System.Drawing.Point(10, 462);
            btn_uv.Name = "btn_uv";
            btn_uv.Size = new Size(412, 26);
            btn_uv.TabIndex = 5;
            btn_uv.Text = "Perform UV-mapping in 3D-Coat";
            btn_uv.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_prim
            // 
            btn_prim.Location = new System.Drawing.Point(10, 600);
            btn_prim.Name = "btn_prim";
            btn_prim.Size = new Size(412, 27);
            btn_prim.TabIndex = 10;
            btn_prim.Text = "Drop mesh in 3D-Coat as new merging primitive for voxels";
            btn_prim.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_alpha
            // 
            btn_alpha.Location = new System.Drawing.Point(10, 572);
            btn_alpha.Name = "btn_alpha";
            btn_alpha.Size = new Size(412, 27);
            btn_alpha.TabIndex = 9;
            btn_alpha.Text = "Drop mesh in 3D-Coat as new pen alpha";
            btn_alpha.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_vox
            // 
            btn_vox.Location = new System.Drawing.Point(10, 545);
            btn_vox.Name = "btn_vox";
            btn_vox.Size = new Size(412, 26);
            btn_vox.TabIndex = 8;
            btn_vox.Text = "Drop mesh in 3D-Coat as voxel object";
            btn_vox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_curv
            // 
            btn_curv.Location = new System.Drawing.Point(10, 628);
            btn_curv.Name = "btn_curv";
            btn_curv.Size = new Size(412, 26);
            btn_curv.TabIndex = 11;
            btn_curv.Text = "Drop mesh in 3D-Coat as a curve profile";
            btn_curv.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btn_autopo
            // 
            btn_autopo.Location = new System.Drawing.Point(10, 655);
            btn_autopo.Name = "btn_autopo";
            btn_autopo.Size = new Size(412, 27);
            btn_autopo.TabIndex = 12;
            btn_autopo.Text = "Drop mesh in 3D-Coat for Auto-retopology";
            btn_autopo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(cbxAutoDectectRuning3DC);
            groupBox1.Controls.Add(cbxSkipImport);
            groupBox1.Controls.Add(nudScaleExport);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new System.Drawing.Point(10, 111);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(412, 64);
            groupBox1.TabIndex = 15;
            groupBox1.TabStop = false;
            groupBox1.Text = "Export to 3D-Coat Options";
            // 
            // cbxAutoDectectRuning3DC
            // 
            cbxAutoDectectRuning3DC.FlatStyle = FlatStyle.Flat;
            cbxAutoDectectRuning3DC.Location = new System.Drawing.Point(19, 42);
            cbxAutoDectectRuning3DC.Name = "cbxAutoDectectRuning3DC";
            cbxAutoDectectRuning3DC.Size = new Size(279, 18);
            cbxAutoDectectRuning3DC.TabIndex = 3;
            cbxAutoDectectRuning3DC.Text = "Auto-detect if 3D-Coat is  in memory";
            // 
            // cbxSkipImport
            // 
            cbxSkipImport.FlatStyle = FlatStyle.Flat;
            cbxSkipImport.Location = new System.Drawing.Point(19, 21);
            cbxSkipImport.Name = "cbxSkipImport";
            cbxSkipImport.Size = new Size(125, 18);
            cbxSkipImport.TabIndex = 0;
            cbxSkipImport.Text = "SkipImport";
            // 
            // nudScaleExport
            // 
            nudScaleExport.BorderStyle = BorderStyle.FixedSingle;
            nudScaleExport.DecimalPlaces = 4;
            nudScaleExport.Location = new System.Drawing.Point(298, 21);
            nudScaleExport.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            nudScaleExport.Minimum = new decimal(new int[] { 1, 0, 0, 262144 });
            nudScaleExport.Name = "nudScaleExport";
            nudScaleExport.Size = new Size(96, 22);
            nudScaleExport.TabIndex = 2;
            nudScaleExport.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(202, 21);
            label1.Name = "label1";
            label1.Size = new Size(86, 18);
            label1.TabIndex = 1;
            label1.Text = "Export Scale";
            label1.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(groupBox3);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(cmbxResolution);
            groupBox2.Controls.Add(label3);
            groupBox2.Controls.Add(cmbxDiffuseTextureType);
            groupBox2.Controls.Add(cbxSkipExport);
            groupBox2.Location = new System.Drawing.Point(10, 185);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(412, 175);
            groupBox2.TabIndex = 16;
            groupBox2.TabStop = false;
            groupBox2.Text = "3D-Coat Export Options";
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(rdbShowImportDialog);
            groupBox3.Controls.Add(rdbReplaceByName);
            groupBox3.Controls.Add(rdbMergeIntoScene);
            groupBox3.Controls.Add(nudScaleImport);
            groupBox3.Controls.Add(label2);
            groupBox3.Location = new System.Drawing.Point(10, 83);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(393, 83);
            groupBox3.TabIndex = 10;
            groupBox3.TabStop = false;
            // 
            // rdbShowImportDialog
            // 
            rdbShowImportDialog.FlatStyle = FlatStyle.Flat;
            rdbShowImportDialog.Location = new System.Drawing.Point(10, 55);
            rdbShowImportDialog.Name = "rdbShowImportDialog";
            rdbShowImportDialog.Size = new Size(172, 19);
            rdbShowImportDialog.TabIndex = 2;
            rdbShowImportDialog.Text = "Show Import Dialog";
            // 
            // rdbReplaceByName
            // 
            rdbReplaceByName.FlatStyle = FlatStyle.Flat;
            rdbReplaceByName.Location = new System.Drawing.Point(10, 37);
            rdbReplaceByName.Name = "rdbReplaceByName";
            rdbReplaceByName.Size = new Size(172, 18);
            rdbReplaceByName.TabIndex = 1;
            rdbReplaceByName.Text = "Replace By Name";
            // 
            // rdbMergeIntoScene
            // 
            rdbMergeIntoScene.FlatStyle = FlatStyle.Flat;
            rdbMergeIntoScene.Location = new System.Drawing.Point(10, 18);
            rdbMergeIntoScene.Name = "rdbMergeIntoScene";
            rdbMergeIntoScene.Size = new Size(172, 19);
            rdbMergeIntoScene.TabIndex = 0;
            rdbMergeIntoScene.Text = "Merge Into Scene";
            // 
            // nudScaleImport
            // 
            nudScaleImport.BorderStyle = BorderStyle.FixedSingle;
            nudScaleImport.DecimalPlaces = 4;
            nudScaleImport.Location = new System.Drawing.Point(288, 18);
            nudScaleImport.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            nudScaleImport.Minimum = new decimal(new int[] { 1, 0, 0, 262144 });
            nudScaleImport.Name = "nudScaleImport";
            nudScaleImport.Size = new Size(96, 22);
            nudScaleImport.TabIndex = 4;
            nudScaleImport.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(192, 18);
            label2.Name = "label2";
            label2.Size = new Size(86, 19);
            label2.TabIndex = 3;
            label2.Text = "Import Scale";
            label2.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(144, 55);
            label4.Name = "label4";
            label4.Size = new Size(144, 19);
            label4.TabIndex = 9;
            label4.Text = "Resolution";
            label4.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // cmbxResolution
            // 
            cmbxResolution.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbxResolution.Items.AddRange(new object[] { "LOW-POLY", "MID-POLY" });
            cmbxResolution.Location = new System.Drawing.Point(298, 55);
            cmbxResolution.Name = "cmbxResolution";
            cmbxResolution.Size = new Size(96, 24);
            cmbxResolution.TabIndex = 8;
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(144, 28);
            label3.Name = "label3";
            label3.Size = new Size(144, 18);
            label3.TabIndex = 7;
            label3.Text = "Diffuse Texture Type";
            label3.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // cmbxDiffuseTextureType
            // 
            cmbxDiffuseTextureType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbxDiffuseTextureType.Items.AddRange(new object[] { "TGA", "BMP", "PNG", "JPG" });
            cmbxDiffuseTextureType.Location = new System.Drawing.Point(298, 28);
            cmbxDiffuseTextureType.Name = "cmbxDiffuseTextureType";
            cmbxDiffuseTextureType.Size = new Size(96, 24);
            cmbxDiffuseTextureType.TabIndex = 6;
            // 
            // cbxSkipExport
            // 
            cbxSkipExport.FlatStyle = FlatStyle.Flat;
            cbxSkipExport.Location = new System.Drawing.Point(19, 28);
            cbxSkipExport.Name = "cbxSkipExport";
            cbxSkipExport.Size = new Size(125, 18);
            cbxSkipExport.TabIndex = 5;
            cbxSkipExport.Text = "SkipExport";
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(10, 74);
            label5.Name = "label5";
            label5.Size = new Size(105, 28);
            label5.TabIndex = 17;
            label5.Text = "Texture Folder";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTexturePath
            // 
            txtTexturePath.BorderStyle = BorderStyle.FixedSingle;
            txtTexturePath.Location = new System.Drawing.Point(115, 74);
            txtTexturePath.Name = "txtTexturePath";
            txtTexturePath.Size = new Size(307, 22);
            txtTexturePath.TabIndex = 18;
            // 
            // btnInformPath
            // 
            btnInformPath.Location = new System.Drawing.Point(140, 681);
            btnInformPath.Name = "btnInformPath";
            btnInformPath.Size = new Size(413, 26);
            btnInformPath.TabIndex = 19;
            btnInformPath.Text = "Inform 3D-Coat  this program's  executable path";
            btnInformPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnInformPath.Visible = false;
            // 
            // btnEditExchangeFolderPath
            // 
            btnEditExchangeFolderPath.Location = new System.Drawing.Point(355, 729);
            btnEditExchangeFolderPath.Name = "btnEditExchangeFolderPath";
            btnEditExchangeFolderPath.Size = new Size(67, 27);
            btnEditExchangeFolderPath.TabIndex = 20;
            btnEditExchangeFolderPath.Text = "Edit";
            // 
            // txtExchangeFolderPath
            // 
            txtExchangeFolderPath.BackColor = Color.Silver;
            txtExchangeFolderPath.BorderStyle = BorderStyle.FixedSingle;
            txtExchangeFolderPath.Location = new System.Drawing.Point(10, 729);
            txtExchangeFolderPath.Name = "txtExchangeFolderPath";
            txtExchangeFolderPath.ReadOnly = true;
            txtExchangeFolderPath.Size = new Size(336, 22);
            txtExchangeFolderPath.TabIndex = 21;
            // 
            // label6
            // 
            label6.Location = new System.Drawing.Point(19, 711);
            label6.Name = "label6";
            label6.Size = new Size(355, 18);
            label6.TabIndex = 22;
            label6.Text = "Exchange folder path in user document folder";
            // 
            // ThreeDCoatSettings
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            ClientSize = new System.Drawing.Size(432, 764);
            Controls.Add(label6);
            Controls.Add(txtExchangeFolderPath);
            Controls.Add(txtTexturePath);
            Controls.Add(txtImportPath);
            Controls.Add(txtExportPath);
            Controls.Add(btnEditExchangeFolderPath);
            Controls.Add(btnInformPath);
            Controls.Add(label5);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btn_curv);
            Controls.Add(btn_autopo);
            Controls.Add(btn_prim);
            Controls.Add(btn_alpha);
            Controls.Add(btn_vox);
            Controls.Add(btn_retopo);
            Controls.Add(btn_ref);
            Controls.Add(btn_uv);
            Controls.Add(btn_ptex);
            Controls.Add(btn_mv);
            Controls.Add(btn_ppp);
            Controls.Add(lblImport);
            Controls.Add(lblExport);
            ForeColor = System.Drawing.Color.Black;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "ThreeDCoatSettings";
            StartPosition = FormStartPosition.CenterParent;
            Text = "3D-Coat AppLink Settings";
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)nudScaleExport).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)nudScaleImport).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

    }
}
