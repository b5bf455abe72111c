/*
 * Dialog for texture baking settings that keeps the last accepted choices in static fields, so a
 * later instance opens with them. The constructor fills the size list and restores the saved state
 * into the controls. OK writes the controls back to the statics and closes with OK, while Cancel
 * closes without touching them. Callers read the public properties once the dialog returns.
 */
using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Options of the texture baking of the selected polygons: the texture size, the lighting
    /// (full, scene, or off), specular off, top view only, and the background colour. The
    /// choices are remembered for the next time the dialog opens.
    /// </summary>
    public class TextureBakingOptions : FrontOperationForm
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private GroupBox groupBox1;
        private RadioButton rdbFullLighting;
        private RadioButton rdbSceneLighting;
        private RadioButton rdbLightingOff;
        private CheckBox cbxSpecularOff;
        private CheckBox cbxTopViewOnly;
        private Label lblTextureSize;
        private Label lblBackGroundColor;

        private ComboBox cmbxTextureSize;
        private Button btnBackGroundColor;

        /// <summary>
        /// Sizes offered in the combo box. A saved size outside this list makes the constructor
        /// fall back to index 2, which is 1024.
        /// </summary>
        private static readonly int[] textureSizes = { 256, 512, 1024, 2048, 4096 };
        /// <summary>
        /// Lighting is stored as 0 for full, 1 for scene and 2 for off. These statics are shared by
        /// every instance and last for the life of the process.
        /// </summary>
        private static int lightingSaved = 0;
        private static bool specularOffSaved = false;
        private static bool topViewOnlySaved = false;
        private static int textureSizeSaved = 1024;
        private static System.Drawing.Color backGroundColorSaved = System.Drawing.Color.Black;

        public bool FullLighting { get { return rdbFullLighting.Checked; } }
        public bool SceneLighting { get { return rdbSceneLighting.Checked; } }
        public bool LightingOff { get { return rdbLightingOff.Checked; } }
        public bool SpecularOff { get { return cbxSpecularOff.Checked; } }
        public bool TopViewOnly { get { return cbxTopViewOnly.Checked; } }

        /// <summary>
        /// Width and height in pixels of the baked texture, one of the sizes in the list.
        /// </summary>
        public int TextureSize { get { return (int)cmbxTextureSize.SelectedItem; } }

        /// <summary>
        /// The colour the texture is cleared to outside the baked polygons; the colour button
        /// shows it and opens a colour dialog to change it.
        /// </summary>
        public System.Drawing.Color BackGroundColor { get { return btnBackGroundColor.BackColor; } }

        public TextureBakingOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            foreach (int size in textureSizes)
            {
                cmbxTextureSize.Items.Add(size);
            }
            // The boxed ints are matched by value, so a saved size that is not in the list leaves
            // SelectedIndex at -1.
            cmbxTextureSize.SelectedItem = textureSizeSaved;
            if (cmbxTextureSize.SelectedIndex < 0)
            {
                // The unboxing cast in TextureSize needs a selected item, so this picks 1024
                // rather than leaving the box empty.
                cmbxTextureSize.SelectedIndex = 2;
            }
            // For a saved value of 0, 1 or 2, exactly one radio button ends up checked.
            rdbFullLighting.Checked = lightingSaved == 0;
            rdbSceneLighting.Checked = lightingSaved == 1;
            rdbLightingOff.Checked = lightingSaved == 2;
            cbxSpecularOff.Checked = specularOffSaved;
            cbxTopViewOnly.Checked = topViewOnlySaved;
            btnBackGroundColor.BackColor = backGroundColorSaved;
            CheckBoxTwin.Create(new Control[] { btnCancel, btnOK });
        }

        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.cmbxTextureSize = new System.Windows.Forms.ComboBox();
            this.btnBackGroundColor = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbFullLighting = new System.Windows.Forms.RadioButton();
            this.rdbSceneLighting = new System.Windows.Forms.RadioButton();
            this.rdbLightingOff = new System.Windows.Forms.RadioButton();
            this.cbxSpecularOff = new System.Windows.Forms.CheckBox();
            this.cbxTopViewOnly = new System.Windows.Forms.CheckBox();
            this.lblTextureSize = new System.Windows.Forms.Label();
            this.lblBackGroundColor = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(144, 212);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(29, 212);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbFullLighting);
            this.groupBox1.Controls.Add(this.rdbSceneLighting);
            this.groupBox1.Controls.Add(this.rdbLightingOff);
            this.groupBox1.Controls.Add(this.cbxSpecularOff);
            this.groupBox1.Controls.Add(this.cbxTopViewOnly);
            this.groupBox1.Controls.Add(this.lblTextureSize);
            this.groupBox1.Controls.Add(this.lblBackGroundColor);
            this.groupBox1.Controls.Add(this.cmbxTextureSize);
            this.groupBox1.Controls.Add(this.btnBackGroundColor);
            this.groupBox1.Location = new System.Drawing.Point(10, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(220, 198);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // rdbFullLighting
            // 
            this.rdbFullLighting.Location = new System.Drawing.Point(12, 22);
            this.rdbFullLighting.Name = "rdbFullLighting";
            this.rdbFullLighting.Size = new System.Drawing.Size(196, 17);
            this.rdbFullLighting.TabIndex = 0;
            this.rdbFullLighting.Text = "Full lighting";
            this.rdbFullLighting.UseVisualStyleBackColor = true;
            // 
            // rdbSceneLighting
            // 
            this.rdbSceneLighting.Location = new System.Drawing.Point(12, 46);
            this.rdbSceneLighting.Name = "rdbSceneLighting";
            this.rdbSceneLighting.Size = new System.Drawing.Size(196, 17);
            this.rdbSceneLighting.TabIndex = 1;
            this.rdbSceneLighting.Text = "Scene lighting";
            this.rdbSceneLighting.UseVisualStyleBackColor = true;
            // 
            // rdbLightingOff
            // 
            this.rdbLightingOff.Location = new System.Drawing.Point(12, 70);
            this.rdbLightingOff.Name = "rdbLightingOff";
            this.rdbLightingOff.Size = new System.Drawing.Size(196, 17);
            this.rdbLightingOff.TabIndex = 2;
            this.rdbLightingOff.Text = "Lighting off";
            this.rdbLightingOff.UseVisualStyleBackColor = true;
            // 
            // cbxSpecularOff
            // 
            this.cbxSpecularOff.Location = new System.Drawing.Point(12, 94);
            this.cbxSpecularOff.Name = "cbxSpecularOff";
            this.cbxSpecularOff.Size = new System.Drawing.Size(196, 17);
            this.cbxSpecularOff.TabIndex = 3;
            this.cbxSpecularOff.Text = "Specular off";
            this.cbxSpecularOff.UseVisualStyleBackColor = true;
            // 
            // cbxTopViewOnly
            // 
            this.cbxTopViewOnly.Location = new System.Drawing.Point(12, 118);
            this.cbxTopViewOnly.Name = "cbxTopViewOnly";
            this.cbxTopViewOnly.Size = new System.Drawing.Size(196, 17);
            this.cbxTopViewOnly.TabIndex = 4;
            this.cbxTopViewOnly.Text = "Top view only";
            this.cbxTopViewOnly.UseVisualStyleBackColor = true;
            // 
            // lblTextureSize
            // 
            this.lblTextureSize.Location = new System.Drawing.Point(12, 142);
            this.lblTextureSize.Name = "lblTextureSize";
            this.lblTextureSize.TabIndex = 5;
            this.lblTextureSize.Text = "Texture size";
            // 
            // lblBackGroundColor
            // 
            this.lblBackGroundColor.Location = new System.Drawing.Point(12, 166);
            this.lblBackGroundColor.Name = "lblBackGroundColor";
            this.lblBackGroundColor.TabIndex = 6;
            this.lblBackGroundColor.Text = "Background color";
            this.lblTextureSize.Size = new System.Drawing.Size(100, 17);
            this.lblBackGroundColor.Size = new System.Drawing.Size(100, 17);
            // 
            // cmbxTextureSize
            // 
            this.cmbxTextureSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxTextureSize.Location = new System.Drawing.Point(124, 140);
            this.cmbxTextureSize.Name = "cmbxTextureSize";
            this.cmbxTextureSize.Size = new System.Drawing.Size(79, 21);
            this.cmbxTextureSize.TabIndex = 7;
            // 
            // btnBackGroundColor
            // 
            this.btnBackGroundColor.Location = new System.Drawing.Point(124, 164);
            this.btnBackGroundColor.Name = "btnBackGroundColor";
            this.btnBackGroundColor.Size = new System.Drawing.Size(79, 20);
            this.btnBackGroundColor.TabIndex = 8;
            this.btnBackGroundColor.Click += new System.EventHandler(this.btnBackGroundColor_Click);
            // 
            // TextureBakingOptions
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(242, 251);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "TextureBakingOptions";
            this.Text = "  Texture Baking Options";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void btnBackGroundColor_Click(object sender, EventArgs e)
        {
            using (ColorDialog colorDialog = new ColorDialog())
            {
                // The dialog starts on the current colour, and cancelling it leaves the button
                // colour, and so BackGroundColor, unchanged.
                colorDialog.Color = btnBackGroundColor.BackColor;
                if (colorDialog.ShowDialog(this) == DialogResult.OK)
                {
                    btnBackGroundColor.BackColor = colorDialog.Color;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Encodes the lighting in the same 0/1/2 scheme the constructor reads. If neither
            // scene nor off is checked, it is saved as full lighting.
            lightingSaved = rdbSceneLighting.Checked ? 1 : (rdbLightingOff.Checked ? 2 : 0);
            specularOffSaved = cbxSpecularOff.Checked;
            topViewOnlySaved = cbxTopViewOnly.Checked;
            textureSizeSaved = this.TextureSize;
            backGroundColorSaved = this.BackGroundColor;
            // Setting DialogResult closes the modal dialog. The statics are written only on this
            // path, so Cancel discards any edits.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
