/*
 * A settings panel for baking a map from a low-poly mesh and a high-poly mesh. The map type,
 * texture size, maximum ray length, bleed flag and background color are read through properties
 * computed from the child controls on every access. The owner learns of changes through three
 * delegate fields, each called only when it is non-null. The "same as low-poly mesh" checkbox
 * drives the others: checking it disables the high-poly fields and the ray box, and a disabled ray
 * box makes the MaxRay setter do nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DevExpress;
using LanlaNor.FileManager;

namespace LanlaNor.AnimationDesign
{
    public class ComponentNormalMapCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Single-cast callback fields that the owner assigns directly; the handlers below skip the
        /// call when a field is null.
        /// </summary>
        public delegate void OnSameComponentFlagChanged();
        public OnSameComponentFlagChanged onSameComponentFlagChanged;
        public delegate void OnMaxRayValueAltered();
        public OnMaxRayValueAltered onMaxRayValueAltered;

        public delegate void LoadViewer();
        public LoadViewer loadViewer;

        private AnimationDesignForm mainForm;
        private ComponentModControl parent;

        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.ComboBox cmbxComponentA;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.CheckBox cbxPickB;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox txtComponentBName;
        public System.Windows.Forms.TextBox txtCharacterBName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbxMapSize;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtMaxRay;
        private System.Windows.Forms.ComboBox cmbxMapTypes;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox cbmxSameComponent;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label7;
        protected System.Windows.Forms.Label lblBackGroundColor;
        private System.Windows.Forms.CheckBox cbxBleed;
        private System.Windows.Forms.ComboBox cmbxWidth;
        private System.Windows.Forms.ComboBox cmbxHeight;
        private System.Windows.Forms.Label label8;
        public System.Windows.Forms.CheckBox cbxLoadViewer;
        public System.Windows.Forms.Button btnBake;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;


        /// <summary>
        /// Returns panel1, which stays hidden until ShowRenderWindow is called.
        /// </summary>
        public Control AORenderControl { get { return this.panel1; } }
        public bool LowHighComponentTheSame { get { return cbmxSameComponent.Checked; } }
        public bool Bleed { get { return cbxBleed.Checked; } }
        public Color MapBackColor { get { return this.lblBackGroundColor.BackColor; } }
        /// <summary>
        /// The getter returns the absolute value of the parsed text, so "-2.5" gives 2.5. It
        /// returns 0 for empty or unparsable text. float.Parse uses the current culture's decimal
        /// separator.
        /// </summary>
        public float MaxRay
        {
            get
            {
                if (txtMaxRay.Text != String.Empty)
                {
                    try
                    {
                        return Math.Abs(float.Parse(this.txtMaxRay.Text));
                    }
                    catch
                    {
                    }
                }
                return 0f;
            }
            set
            {
                // Writes happen only while the box is enabled, so a checked "same as low-poly
                // mesh" box keeps the text unchanged.
                if (this.txtMaxRay.Enabled)
                {
                    // Infinity and NaN clear the field instead of showing a value, so the getter
                    // then returns 0.
                    if (float.IsInfinity(value) || float.IsNaN(value))
                    {
                        this.txtMaxRay.Text = String.Empty;
                    }
                    else
                    {
                        this.txtMaxRay.Text = My3DUtil.GetFloatString2(value);
                    }
                }
            }
        }

        /// <summary>
        /// The indexes follow the order of the items in cmbxMapTypes. NormalMap is true for index 0
        /// and index 1, and ObjectSpace tells those two apart.
        /// </summary>
        public bool VertexColorMap { get { return this.cmbxMapTypes.SelectedIndex == 6; } }
        public bool ShadowMap { get { return this.cmbxMapTypes.SelectedIndex == 5; } }
        public bool AOMap { get { return this.cmbxMapTypes.SelectedIndex == 4; } }
        public bool DiffuseMap { get { return this.cmbxMapTypes.SelectedIndex == 3; } }
        public bool DisplacementMap { get { return this.cmbxMapTypes.SelectedIndex == 2; } }
        public bool ObjectSpace { get { return (this.cmbxMapTypes.SelectedIndex == 1); } }
        public bool NormalMap { get { return (this.cmbxMapTypes.SelectedIndex == 0 || this.cmbxMapTypes.SelectedIndex == 1); } }

        /// <summary>
        /// Maps a combo index of 0 to 6 to 64 × 2^index, so index 4 gives 1024. With no selection
        /// the index is -1, and width and height each fall back to 256.
        /// </summary>
        public System.Drawing.Size TextureMapSize
        {
            get
            {
                int width = 256;
                switch (this.cmbxWidth.SelectedIndex)
                    {
                        case 0:
                            width = 64;
                            break;
                        case 1:
                            width = 128;
                            break;
                        case 2:
                            width = 256;
                            break;
                        case 3:
                            width = 512;
                            break;
                        case 4:
                            width = 1024;
                            break;
                        case 5:
                            width = 2048;
                            break;
                        case 6:
                            width = 4096;
                            break;
                    }

                int height = 256;
                switch (this.cmbxHeight.SelectedIndex)
                    {
                        case 0:
                            height = 64;
                            break;
                        case 1:
                            height = 128;
                            break;
                        case 2:
                            height = 256;
                            break;
                        case 3:
                            height = 512;
                            break;
                        case 4:
                            height = 1024;
                            break;
                        case 5:
                            height = 2048;
                            break;
                        case 6:
                            height = 4096;
                            break;
                    }

                return (new System.Drawing.Size(width, height));
            }
        }

        /// <summary>
        /// Reads only cmbxWidth, with the same mapping as TextureMapSize, and returns 256 when
        /// nothing is selected. The "N x N" entries in cmbxMapSize are not read here.
        /// </summary>
        public int MapSize
        {
            get
            {
                switch (this.cmbxWidth.SelectedIndex)
                {
                    case 0:
                        return 64;
                    case 1:
                        return 128;
                    case 2:
                        return 256;
                    case 3:
                        return 512;
                    case 4:
                        return 1024;
                    case 5:
                        return 2048;
                    case 6:
                        return 4096;
                }
                return 256;
            }
        }

        /// <summary>
        /// A direct cast, so it throws InvalidCastException if mainForm.graphicWindow is another
        /// type. It is used only to own the color dialog.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

        public ComponentNormalMapCtrl(AnimationDesignForm mainForm, ComponentModControl parent)
        {
            InitializeComponent();

            this.mainForm = mainForm;
            // Registers this control with the main form through SetShiftFocusControl.
            this.mainForm.SetShiftFocusControl(this);

            this.parent = parent;

            this.Visible = false;
            // Index 2 is "256" in both size combos, which matches the fallback values in the size
            // properties. Setting the map type index raises cmbxMapTypes_SelectedIndexChanged,
            // which has an empty body.
            this.cmbxMapTypes.SelectedIndex = 0;
            this.cmbxMapSize.SelectedIndex = 2;
            this.cmbxWidth.SelectedIndex = 2;
            this.cmbxHeight.SelectedIndex = 2;
            // The numeric key filter is attached here rather than in InitializeComponent.
            this.txtMaxRay.KeyPress += new KeyPressEventHandler(this.txtFloat_KeyPress);

            // Replaces the panel's designer position and size with the origin of gbxMain and
            // 128×128, covering the upper part of the group.
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Size = new Size(128,128);

            // Links btnBake and cbxPickB through CheckBoxTwin.
            CheckBoxTwin.Create(new Control[] { this.btnBake, this.cbxPickB });
      
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.btnBake = new System.Windows.Forms.Button();
            this.cbxLoadViewer = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbxHeight = new System.Windows.Forms.ComboBox();
            this.cmbxWidth = new System.Windows.Forms.ComboBox();
            this.cbxBleed = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lblBackGroundColor = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbxMapTypes = new System.Windows.Forms.ComboBox();
            this.txtMaxRay = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbxMapSize = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbmxSameComponent = new System.Windows.Forms.CheckBox();
            this.txtComponentBName = new System.Windows.Forms.TextBox();
            this.txtCharacterBName = new System.Windows.Forms.TextBox();
            this.cbxPickB = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbxComponentA = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gbxMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.btnBake);
            this.gbxMain.Controls.Add(this.cbxLoadViewer);
            this.gbxMain.Controls.Add(this.label8);
            this.gbxMain.Controls.Add(this.cmbxHeight);
            this.gbxMain.Controls.Add(this.cmbxWidth);
            this.gbxMain.Controls.Add(this.cbxBleed);
            this.gbxMain.Controls.Add(this.label7);
            this.gbxMain.Controls.Add(this.lblBackGroundColor);
            this.gbxMain.Controls.Add(this.panel1);
            this.gbxMain.Controls.Add(this.label6);
            this.gbxMain.Controls.Add(this.cmbxMapTypes);
            this.gbxMain.Controls.Add(this.txtMaxRay);
            this.gbxMain.Controls.Add(this.label5);
            this.gbxMain.Controls.Add(this.label4);
            this.gbxMain.Controls.Add(this.cmbxMapSize);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.cmbxComponentA);
            this.gbxMain.Controls.Add(this.label2);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 347);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // btnBake
            // 
            this.btnBake.Location = new System.Drawing.Point(61, 314);
            this.btnBake.Name = "btnBake";
            this.btnBake.Size = new System.Drawing.Size(62, 20);
            this.btnBake.TabIndex = 189;
            this.btnBake.Text = "Bake";
            // 
            // cbxLoadViewer
            // 
            this.cbxLoadViewer.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxLoadViewer.AutoCheck = false;
            this.cbxLoadViewer.Enabled = false;
            this.cbxLoadViewer.Location = new System.Drawing.Point(111, 57);
            this.cbxLoadViewer.Name = "cbxLoadViewer";
            this.cbxLoadViewer.Size = new System.Drawing.Size(78, 18);
            this.cbxLoadViewer.TabIndex = 188;
            this.cbxLoadViewer.Text = "Open Viewer";
            this.cbxLoadViewer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxLoadViewer.Visible = false;
            this.cbxLoadViewer.Click += new System.EventHandler(this.cbxLoadViewer_Click);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(95, 262);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(38, 16);
            this.label8.TabIndex = 187;
            this.label8.Text = "Height";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbxHeight
            // 
            this.cmbxHeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxHeight.Items.AddRange(new object[] {
            "64",
            "128",
            "256",
            "512",
            "1024",
            "2048",
            "4096"});
            this.cmbxHeight.Location = new System.Drawing.Point(134, 260);
            this.cmbxHeight.Name = "cmbxHeight";
            this.cmbxHeight.Size = new System.Drawing.Size(54, 21);
            this.cmbxHeight.TabIndex = 186;
            // 
            // cmbxWidth
            // 
            this.cmbxWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxWidth.Items.AddRange(new object[] {
            "64",
            "128",
            "256",
            "512",
            "1024",
            "2048",
            "4096"});
            this.cmbxWidth.Location = new System.Drawing.Point(42, 260);
            this.cmbxWidth.Name = "cmbxWidth";
            this.cmbxWidth.Size = new System.Drawing.Size(54, 21);
            this.cmbxWidth.TabIndex = 185;
            // 
            // cbxBleed
            // 
            this.cbxBleed.Location = new System.Drawing.Point(13, 286);
            this.cbxBleed.Name = "cbxBleed";
            this.cbxBleed.Size = new System.Drawing.Size(67, 16);
            this.cbxBleed.TabIndex = 184;
            this.cbxBleed.Text = "Bleed";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(86, 286);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 16);
            this.label7.TabIndex = 183;
            this.label7.Text = "Back color";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBackGroundColor
            // 
            this.lblBackGroundColor.AllowDrop = true;
            this.lblBackGroundColor.BackColor = System.Drawing.Color.Black;
            this.lblBackGroundColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBackGroundColor.Location = new System.Drawing.Point(147, 286);
            this.lblBackGroundColor.Name = "lblBackGroundColor";
            this.lblBackGroundColor.Size = new System.Drawing.Size(26, 16);
            this.lblBackGroundColor.TabIndex = 182;
            this.lblBackGroundColor.Click += new System.EventHandler(this.lblBackGroundColor_Click);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(165, 237);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(36, 16);
            this.panel1.TabIndex = 181;
            this.panel1.Visible = false;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(23, 11);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 14);
            this.label6.TabIndex = 180;
            this.label6.Text = "Map Type";
            // 
            // cmbxMapTypes
            // 
            this.cmbxMapTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMapTypes.Items.AddRange(new object[] {
            "Texture_Space Normal_Map",
            "Object_Space Normal_Map",
            "Displacement_Map",
            "Diffuse_Map",
            "Ambient_Occlusion_Map",
            "Shadow_Map",
            "Vertex_Color_Map"});
            this.cmbxMapTypes.Location = new System.Drawing.Point(7, 28);
            this.cmbxMapTypes.Name = "cmbxMapTypes";
            this.cmbxMapTypes.Size = new System.Drawing.Size(181, 21);
            this.cmbxMapTypes.TabIndex = 179;
            this.cmbxMapTypes.SelectedIndexChanged += new System.EventHandler(this.cmbxMapTypes_SelectedIndexChanged);
            // 
            // txtMaxRay
            // 
            this.txtMaxRay.Location = new System.Drawing.Point(110, 236);
            this.txtMaxRay.Name = "txtMaxRay";
            this.txtMaxRay.Size = new System.Drawing.Size(78, 20);
            this.txtMaxRay.TabIndex = 175;
            this.txtMaxRay.TextChanged += new System.EventHandler(this.txtMaxRay_TextChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(5, 238);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(97, 16);
            this.label5.TabIndex = 174;
            this.label5.Text = "Max Ray Length";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(2, 262);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 16);
            this.label4.TabIndex = 171;
            this.label4.Text = "Width";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbxMapSize
            // 
            this.cmbxMapSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxMapSize.Items.AddRange(new object[] {
            "64 x 64",
            "128 x 128",
            "256 x 256",
            "512 x 512",
            "1024 x 1024",
            "2048 x 2048",
            "4096 x4096"});
            this.cmbxMapSize.Location = new System.Drawing.Point(103, 315);
            this.cmbxMapSize.Name = "cmbxMapSize";
            this.cmbxMapSize.Size = new System.Drawing.Size(101, 21);
            this.cmbxMapSize.TabIndex = 170;
            this.cmbxMapSize.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbmxSameComponent);
            this.groupBox1.Controls.Add(this.txtComponentBName);
            this.groupBox1.Controls.Add(this.txtCharacterBName);
            this.groupBox1.Controls.Add(this.cbxPickB);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(4, 101);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(184, 129);
            this.groupBox1.TabIndex = 168;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "High-poly mesh";
            // 
            // cbmxSameComponent
            // 
            this.cbmxSameComponent.Location = new System.Drawing.Point(8, 17);
            this.cbmxSameComponent.Name = "cbmxSameComponent";
            this.cbmxSameComponent.Size = new System.Drawing.Size(170, 17);
            this.cbmxSameComponent.TabIndex = 168;
            this.cbmxSameComponent.Text = "same as low-poly mesh";
            this.cbmxSameComponent.CheckedChanged += new System.EventHandler(this.cbmxSameComponent_CheckedChanged);
            // 
            // txtComponentBName
            // 
            this.txtComponentBName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtComponentBName.Location = new System.Drawing.Point(3, 100);
            this.txtComponentBName.Name = "txtComponentBName";
            this.txtComponentBName.ReadOnly = true;
            this.txtComponentBName.Size = new System.Drawing.Size(182, 20);
            this.txtComponentBName.TabIndex = 2;
            // 
            // txtCharacterBName
            // 
            this.txtCharacterBName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCharacterBName.Location = new System.Drawing.Point(3, 57);
            this.txtCharacterBName.Name = "txtCharacterBName";
            this.txtCharacterBName.ReadOnly = true;
            this.txtCharacterBName.Size = new System.Drawing.Size(182, 20);
            this.txtCharacterBName.TabIndex = 0;
            // 
            // cbxPickB
            // 
            this.cbxPickB.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPickB.Location = new System.Drawing.Point(138, 36);
            this.cbxPickB.Name = "cbxPickB";
            this.cbxPickB.Size = new System.Drawing.Size(40, 18);
            this.cbxPickB.TabIndex = 167;
            this.cbxPickB.Text = "Pick";
            this.cbxPickB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxPickB.CheckedChanged += new System.EventHandler(this.cbxPickB_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(15, 81);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "Mesh  Name";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Object Name";
            // 
            // cmbxComponentA
            // 
            this.cmbxComponentA.Location = new System.Drawing.Point(6, 76);
            this.cmbxComponentA.Name = "cmbxComponentA";
            this.cmbxComponentA.Size = new System.Drawing.Size(182, 21);
            this.cmbxComponentA.TabIndex = 166;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 16);
            this.label2.TabIndex = 165;
            this.label2.Text = "Low-poly mesh";
            // 
            // ComponentNormalMapCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ComponentNormalMapCtrl";
            this.Size = new System.Drawing.Size(192, 364);
            this.gbxMain.ResumeLayout(false);
            this.gbxMain.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public void ShowRenderWindow()
        {
            // BringToFront is needed because the panel shares gbxMain with other controls and
            // would otherwise be drawn behind them.
            this.panel1.Visible = true;
            this.panel1.BringToFront();
        }

        /// <summary>
        /// While Pick is pressed the low-poly combo is disabled. Releasing Pick turns it back on.
        /// </summary>
        private void cbxPickB_CheckedChanged(object sender, System.EventArgs e)
        {
            if (((CheckBox)sender).Checked)
            {
                this.cmbxComponentA.Enabled = false;
            }
            else
            {
                this.cmbxComponentA.Enabled = true;
            }
        }

        private void txtFloat_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Passes the key to a shared filter for single-dot numeric text boxes.
            My3DUtil.HandleKeyInputForSingledotDigitTextBox((TextBox)sender, e, 8, 6, false);
        }


        private void cbmxSameComponent_CheckedChanged(object sender, EventArgs e)
        {
            // Every high-poly input, plus the ray length box, is enabled only when the meshes
            // differ.
            txtCharacterBName.Enabled = !cbmxSameComponent.Checked;
            txtComponentBName.Enabled = !cbmxSameComponent.Checked;
            label1.Enabled = !cbmxSameComponent.Checked;
            label3.Enabled = !cbmxSameComponent.Checked;
            txtMaxRay.Enabled = !cbmxSameComponent.Checked;
            label5.Enabled = !cbmxSameComponent.Checked;
            // Pick is released before it is disabled. If it was pressed, its CheckedChanged
            // handler runs and re-enables cmbxComponentA, so no control is left disabled.
            cbxPickB.Checked = false;     
            cbxPickB.Enabled = !cbmxSameComponent.Checked;

            // The owner is notified after the controls have been updated, so it sees the new
            // enabled states.
            if (this.onSameComponentFlagChanged != null)
            {
                this.onSameComponentFlagChanged();
            }
        }

        private void cmbxMapTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void txtMaxRay_TextChanged(object sender, EventArgs e)
        {
            // The focus check lets only user typing raise the callback. Text written by the MaxRay
            // setter, or set while another control has focus, raises no callback.
            if (this.txtMaxRay.Focused && this.onMaxRayValueAltered != null)
            {
                this.onMaxRayValueAltered();
            }
        }

        /// <summary>
        /// The label's BackColor is where MapBackColor is stored. The dialog opens with the current
        /// color, and cancelling leaves it unchanged.
        /// </summary>
        private void lblBackGroundColor_Click(object sender, EventArgs e)
        {
            MyColorDialog dlg = new MyColorDialog(this.graphicWindow);
            dlg.Color = this.lblBackGroundColor.BackColor;
            dlg.FullOpen = true;

            if (dlg.ShowMyDialog() == DialogResult.OK)
            {
                this.lblBackGroundColor.BackColor = dlg.Color;
            }
        }


        /// <summary>
        /// AutoCheck is off for this checkbox, so a click does not toggle it. The click is only
        /// forwarded to loadViewer, if one is set.
        /// </summary>
        private void cbxLoadViewer_Click(object sender, EventArgs e)
        {
            if (loadViewer != null)
                this.loadViewer();
        }
    }
}
