/*
 * A horizontal bar, hidden at first, with a frame-name text box, three button-style check boxes,
 * an image label and a character-name combo box inside one bordered panel. The constructor
 * registers the bar with the owning form through SetShiftFocusControl. Its fields are public so
 * other code can read and drive them, and the width methods keep the panel the same size as the
 * bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LanlaNor;

using LanlaNor.FileManager;


namespace LanlaNor.AnimationDesign
{
    public class ObjectModificationBar : UserControl
    {
        private AnimationDesignForm mainForm = null;
        private System.ComponentModel.IContainer components;

        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

        public ObjectModificationBar(AnimationDesignForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;
        }

        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

            }
            base.Dispose(disposing);

        }
        #endregion
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ObjectModificationBar));
            this.txtFrameNameForBoneReposition = new System.Windows.Forms.TextBox();
            this.cbxSelectBoneForReposition = new System.Windows.Forms.CheckBox();
            this.cbxMaterialEdit = new System.Windows.Forms.CheckBox();
            this.cbxSelectMeshContainer = new System.Windows.Forms.CheckBox();
            this.lblObjectMeshModify = new System.Windows.Forms.Label();
            this.cmbxCharacterNameMeshModify = new System.Windows.Forms.ComboBox();
            this.gbxMain = new System.Windows.Forms.Panel();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtFrameNameForBoneReposition
            // 
            this.txtFrameNameForBoneReposition.Location = new System.Drawing.Point(6, 7);
            this.txtFrameNameForBoneReposition.Name = "txtFrameNameForBoneReposition";
            this.txtFrameNameForBoneReposition.Size = new System.Drawing.Size(199, 20);
            this.txtFrameNameForBoneReposition.TabIndex = 91;
            this.txtFrameNameForBoneReposition.Text = "";
            // 
            // cbxSelectBoneForReposition
            // 
            this.cbxSelectBoneForReposition.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSelectBoneForReposition.AutoCheck = false;
            this.cbxSelectBoneForReposition.Image = ((System.Drawing.Image)(resources.GetObject("cbxSelectBoneForReposition.Image")));
            this.cbxSelectBoneForReposition.Location = new System.Drawing.Point(206, 5);
            this.cbxSelectBoneForReposition.Name = "cbxSelectBoneForReposition";
            this.cbxSelectBoneForReposition.Size = new System.Drawing.Size(24, 24);
            this.cbxSelectBoneForReposition.TabIndex = 90;
            this.cbxSelectBoneForReposition.TabStop = false;
            // 
            // cbxMaterialEdit
            // 
            this.cbxMaterialEdit.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMaterialEdit.AutoCheck = false;
            this.cbxMaterialEdit.Image = ((System.Drawing.Image)(resources.GetObject("cbxMaterialEdit.Image")));
            this.cbxMaterialEdit.Location = new System.Drawing.Point(324, 4);
            this.cbxMaterialEdit.Name = "cbxMaterialEdit";
            this.cbxMaterialEdit.Size = new System.Drawing.Size(24, 24);
            this.cbxMaterialEdit.TabIndex = 88;
            this.cbxMaterialEdit.TabStop = false;
            // 
            // cbxSelectMeshContainer
            // 
            this.cbxSelectMeshContainer.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSelectMeshContainer.AutoCheck = false;
            this.cbxSelectMeshContainer.Image = ((System.Drawing.Image)(resources.GetObject("cbxSelectMeshContainer.Image")));
            this.cbxSelectMeshContainer.Location = new System.Drawing.Point(388, 4);
            this.cbxSelectMeshContainer.Name = "cbxSelectMeshContainer";
            this.cbxSelectMeshContainer.Size = new System.Drawing.Size(24, 24);
            this.cbxSelectMeshContainer.TabIndex = 87;
            this.cbxSelectMeshContainer.TabStop = false;
            // 
            // lblObjectMeshModify
            // 
            this.lblObjectMeshModify.Image = ((System.Drawing.Image)(resources.GetObject("lblObjectMeshModify.Image")));
            this.lblObjectMeshModify.Location = new System.Drawing.Point(724, 5);
            this.lblObjectMeshModify.Name = "lblObjectMeshModify";
            this.lblObjectMeshModify.Size = new System.Drawing.Size(24, 24);
            this.lblObjectMeshModify.TabIndex = 86;
            // 
            // cmbxCharacterNameMeshModify
            // 
            this.cmbxCharacterNameMeshModify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmbxCharacterNameMeshModify.Location = new System.Drawing.Point(500, 7);
            this.cmbxCharacterNameMeshModify.Name = "cmbxCharacterNameMeshModify";
            this.cmbxCharacterNameMeshModify.Size = new System.Drawing.Size(222, 21);
            this.cmbxCharacterNameMeshModify.TabIndex = 51;
            this.cmbxCharacterNameMeshModify.TabStop = false;
            // 
            // gbxMain
            // 
            this.gbxMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gbxMain.Controls.Add(this.txtFrameNameForBoneReposition);
            this.gbxMain.Controls.Add(this.cbxSelectBoneForReposition);
            this.gbxMain.Controls.Add(this.cbxMaterialEdit);
            this.gbxMain.Controls.Add(this.cbxSelectMeshContainer);
            this.gbxMain.Controls.Add(this.lblObjectMeshModify);
            this.gbxMain.Controls.Add(this.cmbxCharacterNameMeshModify);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(757, 34);
            this.gbxMain.TabIndex = 87;
            // 
            // ObjectModificationBar
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ObjectModificationBar";
            this.Size = new System.Drawing.Size(757, 34);
            this.gbxMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        /// <summary>
        /// Grows the bar and its panel by the same amount so the panel keeps filling the bar. A
        /// negative value shrinks both.
        /// </summary>
        public void AddWidth(int widthAdded)
        {
            Width += widthAdded;
            gbxMain.Width += widthAdded;
        }

        /// <summary>
        /// Sets both widths to the same absolute value, whatever their sizes were before.
        /// </summary>
        public void SetWidth(int width)
        {
            Width = width;
            gbxMain.Width = width;
        }

        /// <summary>
        /// The check boxes have AutoCheck off, so a click does not toggle them; their Checked state
        /// changes only when code sets it.
        /// </summary>
        public System.Windows.Forms.TextBox txtFrameNameForBoneReposition;
        public System.Windows.Forms.CheckBox cbxSelectBoneForReposition;
        public System.Windows.Forms.CheckBox cbxMaterialEdit;
        public System.Windows.Forms.CheckBox cbxSelectMeshContainer;
        private System.Windows.Forms.Label lblObjectMeshModify;
        public System.Windows.Forms.ComboBox cmbxCharacterNameMeshModify;
        public System.Windows.Forms.Panel gbxMain;
    }
}
