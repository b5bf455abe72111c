using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Modeless editor of one skin material: name, the four material colours, specular power and
    /// flat shading. Changes are written into the material at once and the views redrawn. The
    /// library panel and the simple material panel keep their own window position.
    /// </summary>
    public partial class SkinMaterialEditForm : FrontOperationForm
    {
        public class FormRecord
        {
            public Point location;

            public FormRecord(Point location)
            {
                this.location = location;
            }
        }
        /// <summary>Position of the editor opened from the simple material panel.</summary>
        public static FormRecord formRecord = new FormRecord(Point.Empty);
        /// <summary>Position of the editor opened from the material library.</summary>
        public static FormRecord formRecord2 = new FormRecord(Point.Empty);

        private bool fromLibrary;
        private SkinMaterial selectedMaterial;
        private bool updating = false;

        public SkinMaterialEditForm(bool fromLibrary, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.fromLibrary = fromLibrary;
            FormRecord record = fromLibrary ? formRecord2 : formRecord;
            if (record != null)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Location = record.location;
            }
            this.FormClosed += new FormClosedEventHandler(SkinMaterialEditForm_FormClosed);
        }

        public SkinMaterial SelectedMaterial
        {
            get { return this.selectedMaterial; }
        }

        public PictureBox Ptx
        {
            get { return this.ptx; }
        }

        /// <summary>
        /// Shows another material in the editor.
        /// </summary>
        public void Update(SkinMaterial mtrl, Image img)
        {
            this.selectedMaterial = mtrl;
            this.UpdateImage(img);
            this.UpdateContents();
        }

        public void UpdateImage(Image img)
        {
            this.ptx.Image = img;
        }

        /// <summary>
        /// Reloads the controls from the material, after it was changed elsewhere.
        /// </summary>
        public void UpdateContents()
        {
            this.updating = true;
            bool has = this.selectedMaterial != null;
            this.txtName.Enabled = this.nudPower.Enabled = this.cbxFlatShading.Enabled = has;
            if (has)
            {
                Material m = this.selectedMaterial.material;
                this.txtName.Text = this.selectedMaterial.name;
                this.lblDiffuse.BackColor = Color.FromArgb(255, m.Diffuse.ToColor());
                this.lblAmbient.BackColor = Color.FromArgb(255, m.Ambient.ToColor());
                this.lblSpecular.BackColor = Color.FromArgb(255, m.Specular.ToColor());
                this.lblEmissive.BackColor = Color.FromArgb(255, m.Emissive.ToColor());
                this.nudPower.Value = (decimal)Math.Max((float)this.nudPower.Minimum, Math.Min((float)this.nudPower.Maximum, m.Power));
                this.cbxFlatShading.Checked = this.selectedMaterial.isFlatShading;
            }
            this.updating = false;
        }

        private void lblColor_Click(object sender, EventArgs e)
        {
            if (this.selectedMaterial == null)
            {
                return;
            }
            Label lbl = (Label)sender;
            MyColorDialog dialog = new MyColorDialog(this.graphicWindow);
            dialog.Color = lbl.BackColor;
            dialog.FullOpen = true;
            if (dialog.ShowMyDialog() == DialogResult.OK)
            {
                lbl.BackColor = dialog.Color;
                this.ApplyToMaterial();
            }
        }

        private void control_ValueChanged(object sender, EventArgs e)
        {
            if (!this.updating)
            {
                this.ApplyToMaterial();
            }
        }

        /// <summary>
        /// The diffuse alpha is kept as it was, so transparency set elsewhere survives a colour
        /// change.
        /// </summary>
        private void ApplyToMaterial()
        {
            if (this.selectedMaterial == null)
            {
                return;
            }
            Material m = this.selectedMaterial.material;
            float alpha = m.Diffuse.Alpha;
            Color4 diffuse = new Color4(this.lblDiffuse.BackColor);
            diffuse.Alpha = alpha;
            m.Diffuse = diffuse;
            m.Ambient = new Color4(this.lblAmbient.BackColor);
            m.Specular = new Color4(this.lblSpecular.BackColor);
            m.Emissive = new Color4(this.lblEmissive.BackColor);
            m.Power = (float)this.nudPower.Value;
            this.selectedMaterial.material = m;
            this.selectedMaterial.isFlatShading = this.cbxFlatShading.Checked;
            if (this.txtName.Text.Trim().Length > 0)
            {
                this.selectedMaterial.name = this.txtName.Text.Trim();
            }
            if (this.graphicWindow != null)
            {
                // the previews and names of the material panels and of this editor follow the change
                ModelDesigner md = ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner;
                md.SceneModified = true;   // Close, New Scene and Open Scene ask before the change is lost
                Image img = md.materialLibraryControl.SetImage(this.selectedMaterial);
                md.mainForm.simpleMaterialControl.UpdateImage(this.selectedMaterial, img);
                md.mainForm.simpleMaterialControl.UpdateMaterialName(this.selectedMaterial);
                md.mainForm.materialLibraryControl2.UpdateImage(this.selectedMaterial);
                md.mainForm.materialLibraryControl2.UpdateMaterialName(this.selectedMaterial);
                this.UpdateImage(img);
                this.graphicWindow.UpdateAllViews();
            }
        }

        private void SkinMaterialEditForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.fromLibrary)
            {
                formRecord2 = new FormRecord(this.Location);
            }
            else
            {
                formRecord = new FormRecord(this.Location);
            }
        }
    }
}
