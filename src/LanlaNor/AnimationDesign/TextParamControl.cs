/*
 * Provides a Windows Forms panel of settings for creating 3D text: the string, font, extrusion
 * depth, deviation, scale, where in the scene to place the text and which way it faces. The host
 * reads these values through public properties and fields, and it assigns the create and
 * onFacingOptionChanged delegates to learn about button presses and facing changes. The
 * constructor must run InitializeComponent before anything else, because the later steps write
 * into the controls it builds. The extrusion value is held in an NTxtUnitPair built on
 * txtExtrusion, and that pair only receives its graphic window once the control has loaded.
 */
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class TextParamControl : UserControl
    {
        /// <summary>
        /// Called by cbxCreate_Click when the Create button is pressed; when it is null, a press
        /// does nothing.
        /// </summary>
        public Create create;
        /// <summary>
        /// Receives the facing code worked out in rdbX_CheckedChanged: 0 for Y2, 1 for Y, 2 for Z,
        /// 3 for Z2.
        /// </summary>
        public OnFacingOptionChanged onFacingOptionChanged;
        /// <summary>
        /// The font chosen for the text; it is always replaced through the TextFont setter so the
        /// preview labels stay in step with it.
        /// </summary>
        public Font textFont;
        public NTxtUnitPair nTxtPairExtrusion;
        private AnimationDesignForm mainForm;
        private BodyModControl parent;
        public GroupBox gbxParams;
        public CheckBox cbxCreate;
        public CheckBox cbxSnapToGridLine;
        public CheckBox cbxSnapToGridPoint;
        private GroupBox groupBox1;
        public TextBox txtText;
        private Label label11;
        public TextBox txtExtrusion;
        private Label label12;
        private TextBox txtDeviation;
        private Label lblFontName;
        private Label lblFontSample;
        public Button btnFont;
        private ToolTip toolTip1;
        public NumericUpDown nudScale;
        private Label label1;
        public CheckBox cbxUsingSnapNormal;
        private PictureBox ctrlExtrusion;
        public NumericUpDown nudDeviation;
        private GroupBox gbxFacingOptions;
        private RadioButton rdbZ;
        private RadioButton rdbY2;
        private RadioButton rdbY;
        private RadioButton rdbZ2;
        private GroupBox groupBox2;
        private RadioButton rdbSelection;
        private RadioButton rdbSubobjectSelection;
        private RadioButton rdbSelectionWorld;
        private RadioButton rdbOrigin;
        private IContainer components;

        public float scale
        {
            get
            {
                return (float)this.nudScale.Value;
            }
            set
            {
                My3DUtil.SetNudControlValue(value, this.nudScale);
            }
        }

        /// <summary>
        /// Reads the parsed value of the extrusion text box and returns 0 when parsing gives null
        /// or throws, so callers never see an exception from a half-typed entry.
        /// </summary>
        public float Extrusion
        {
            get
            {
                try
                {
                    ReferenceFloat floatW = this.nTxtPairExtrusion.ValueFromText;
                    if (floatW != null)
                    {
                        return floatW.f;
                    }
                }
                catch
                {
                }
                return 0f;
            }
            set
            {
                this.nTxtPairExtrusion.Value = value;
            }
        }

        public float Deviation
        {
            get
            {
                this.nudDeviation.Value = this.nudDeviation.Value;
                return (float)this.nudDeviation.Value;
            }
            set
            {
                this.nudDeviation.Value = (decimal)value;
            }
        }

        public bool UsingSnapNormal
        {
            get
            {
                return this.cbxUsingSnapNormal.Checked;
            }
        }

        /// <summary>
        /// Besides storing the font, shows its family name and renders a fixed sample string in it,
        /// which gives the user a live preview.
        /// </summary>
        private Font TextFont
        {
            set
            {
                this.textFont = value;
                this.lblFontName.Text = this.textFont.FontFamily.Name;
                this.lblFontSample.Font = this.textFont;
                this.lblFontSample.Text = "abcdefghABCDEFGH";
            }
        }

        public bool createInOrigin
        {
            get
            {
                return this.rdbOrigin.Checked;
            }
            set
            {
                this.rdbOrigin.Checked = value;
            }
        }

        public bool createInSelectedObjectsWorldBoundingBox
        {
            get
            {
                return this.rdbSelectionWorld.Checked;
            }
            set
            {
                this.rdbSelectionWorld.Checked = value;
            }
        }

        public bool createInSelectedObjectsBoundingBox
        {
            get
            {
                return this.rdbSelection.Checked;
            }
            set
            {
                this.rdbSelection.Checked = value;
            }
        }

        public bool createInSelectedSubobjctsBoundingBox
        {
            get
            {
                return this.rdbSubobjectSelection.Checked;
            }
            set
            {
                this.rdbSubobjectSelection.Checked = value;
            }
        }

        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow;
            }
        }

        /// <summary>
        /// Order matters here: the controls must exist before TextFont and NTxtUnitPair touch
        /// lblFontName, lblFontSample and txtExtrusion.
        /// </summary>
        public TextParamControl(AnimationDesignForm mainForm, BodyModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
            AbstractGraphicWindow.AddToolTipControl(this.toolTip1);
            // cbxCreate has AutoCheck set to false, so a click never toggles it; the click only
            // fires the create callback.
            this.cbxCreate.Click += new EventHandler(this.cbxCreate_Click);
            // Starts with the application's default family at 10 points, the same size
            // btnFont_Click uses for every font picked later.
            this.TextFont = new Font(AnimationDesignForm.defaultFontFamilyName, 10f, FontStyle.Regular);
            this.nTxtPairExtrusion = new NTxtUnitPair(mainForm, this.txtExtrusion, this.ctrlExtrusion, 8, 4, false, null, null, null);
            this.nTxtPairExtrusion.steppingDisabled = true;
            new NudResetter(this.nudDeviation, (float)this.nudDeviation.Value, null);
            new NudResetter(this.nudScale, (float)this.nudScale.Value, null);
            ArrayList twins = new ArrayList();
            twins.Add(new CheckBoxTwin(this.btnFont, new EventHandler(this.btnFont_Click)));
            twins.Add(new CheckBoxTwin(this.cbxCreate, new EventHandler(this.cbxCreate_Click)));
            base.Load += new EventHandler(this.TextParamControl_Load);
        }

        /// <summary>
        /// The graphic window is read through mainForm, and the extrusion pair receives it here at
        /// Load rather than in the constructor.
        /// </summary>
        private void TextParamControl_Load(object sender, EventArgs e)
        {
            this.nTxtPairExtrusion.graphicWindow = this.graphicWindow;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(TextParamControl));
            this.gbxParams = new GroupBox();
            this.groupBox2 = new GroupBox();
            this.rdbSelection = new RadioButton();
            this.rdbSubobjectSelection = new RadioButton();
            this.rdbSelectionWorld = new RadioButton();
            this.rdbOrigin = new RadioButton();
            this.gbxFacingOptions = new GroupBox();
            this.rdbZ2 = new RadioButton();
            this.rdbZ = new RadioButton();
            this.rdbY2 = new RadioButton();
            this.rdbY = new RadioButton();
            this.cbxUsingSnapNormal = new CheckBox();
            this.label1 = new Label();
            this.nudScale = new NumericUpDown();
            this.groupBox1 = new GroupBox();
            this.nudDeviation = new NumericUpDown();
            this.ctrlExtrusion = new PictureBox();
            this.lblFontName = new Label();
            this.lblFontSample = new Label();
            this.btnFont = new Button();
            this.label11 = new Label();
            this.txtExtrusion = new TextBox();
            this.label12 = new Label();
            this.txtText = new TextBox();
            this.cbxSnapToGridLine = new CheckBox();
            this.cbxSnapToGridPoint = new CheckBox();
            this.cbxCreate = new CheckBox();
            this.txtDeviation = new TextBox();
            this.toolTip1 = new ToolTip(this.components);
            this.gbxParams.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbxFacingOptions.SuspendLayout();
            this.nudScale.BeginInit();
            this.groupBox1.SuspendLayout();
            this.nudDeviation.BeginInit();
            ((ISupportInitialize)this.ctrlExtrusion).BeginInit();
            base.SuspendLayout();
            this.gbxParams.Controls.Add(this.groupBox2);
            this.gbxParams.Controls.Add(this.gbxFacingOptions);
            this.gbxParams.Controls.Add(this.cbxUsingSnapNormal);
            this.gbxParams.Controls.Add(this.label1);
            this.gbxParams.Controls.Add(this.nudScale);
            this.gbxParams.Controls.Add(this.groupBox1);
            this.gbxParams.Controls.Add(this.cbxSnapToGridLine);
            this.gbxParams.Controls.Add(this.cbxSnapToGridPoint);
            this.gbxParams.Controls.Add(this.cbxCreate);
            this.gbxParams.Controls.Add(this.txtDeviation);
            this.gbxParams.Location = new System.Drawing.Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(0xc8, 0x2c6);
            this.gbxParams.TabIndex = 10;
            this.gbxParams.TabStop = false;
            this.groupBox2.Controls.Add(this.rdbSelection);
            this.groupBox2.Controls.Add(this.rdbSubobjectSelection);
            this.groupBox2.Controls.Add(this.rdbSelectionWorld);
            this.groupBox2.Controls.Add(this.rdbOrigin);
            this.groupBox2.Location = new System.Drawing.Point(8, 0x128);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(0xb8, 0x68);
            this.groupBox2.TabIndex = 0x24;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Create In Scene Options";
            this.rdbSelection.FlatStyle = FlatStyle.Flat;
            this.rdbSelection.Location = new System.Drawing.Point(0x13, 60);
            this.rdbSelection.Name = "rdbSelection";
            this.rdbSelection.Size = new System.Drawing.Size(0x44, 0x11);
            this.rdbSelection.TabIndex = 0x18;
            this.rdbSelection.Text = "Selection";
            this.rdbSubobjectSelection.FlatStyle = FlatStyle.Flat;
            this.rdbSubobjectSelection.Location = new System.Drawing.Point(0x13, 0x4f);
            this.rdbSubobjectSelection.Name = "rdbSubobjectSelection";
            this.rdbSubobjectSelection.Size = new System.Drawing.Size(0x75, 0x11);
            this.rdbSubobjectSelection.TabIndex = 0x19;
            this.rdbSubobjectSelection.Text = "Subobject selection";
            this.rdbSelectionWorld.Checked = true;
            this.rdbSelectionWorld.FlatStyle = FlatStyle.Flat;
            this.rdbSelectionWorld.Location = new System.Drawing.Point(0x13, 40);
            this.rdbSelectionWorld.Name = "rdbSelectionWorld";
            this.rdbSelectionWorld.Size = new System.Drawing.Size(0x60, 0x11);
            this.rdbSelectionWorld.TabIndex = 0x17;
            this.rdbSelectionWorld.TabStop = true;
            this.rdbSelectionWorld.Text = "Selection world";
            this.rdbOrigin.FlatStyle = FlatStyle.Flat;
            this.rdbOrigin.Location = new System.Drawing.Point(0x13, 20);
            this.rdbOrigin.Name = "rdbOrigin";
            this.rdbOrigin.Size = new System.Drawing.Size(0x33, 0x11);
            this.rdbOrigin.TabIndex = 0x16;
            this.rdbOrigin.Text = "Origin";
            this.gbxFacingOptions.Controls.Add(this.rdbZ2);
            this.gbxFacingOptions.Controls.Add(this.rdbZ);
            this.gbxFacingOptions.Controls.Add(this.rdbY2);
            this.gbxFacingOptions.Controls.Add(this.rdbY);
            this.gbxFacingOptions.Location = new System.Drawing.Point(8, 0x19b);
            this.gbxFacingOptions.Name = "gbxFacingOptions";
            this.gbxFacingOptions.Size = new System.Drawing.Size(0xb8, 0x2b);
            this.gbxFacingOptions.TabIndex = 0x1f;
            this.gbxFacingOptions.TabStop = false;
            this.gbxFacingOptions.Text = "Facings";
            this.rdbZ2.FlatStyle = FlatStyle.Flat;
            this.rdbZ2.Location = new System.Drawing.Point(0x8f, 0x13);
            this.rdbZ2.Name = "rdbZ2";
            this.rdbZ2.Size = new System.Drawing.Size(0x25, 0x11);
            this.rdbZ2.TabIndex = 0x19;
            this.rdbZ2.Text = "Z2";
            this.rdbZ.FlatStyle = FlatStyle.Flat;
            this.rdbZ.Location = new System.Drawing.Point(0x67, 0x13);
            this.rdbZ.Name = "rdbZ";
            this.rdbZ.Size = new System.Drawing.Size(0x1f, 0x11);
            this.rdbZ.TabIndex = 0x18;
            this.rdbZ.Text = "Z";
            this.rdbZ.CheckedChanged += new EventHandler(this.rdbX_CheckedChanged);
            this.rdbY2.Checked = true;
            this.rdbY2.FlatStyle = FlatStyle.Flat;
            this.rdbY2.Location = new System.Drawing.Point(0x37, 0x13);
            this.rdbY2.Name = "rdbY2";
            this.rdbY2.Size = new System.Drawing.Size(0x25, 0x11);
            this.rdbY2.TabIndex = 0x17;
            this.rdbY2.TabStop = true;
            this.rdbY2.Text = "Y2";
            this.rdbY2.CheckedChanged += new EventHandler(this.rdbX_CheckedChanged);
            this.rdbY.FlatStyle = FlatStyle.Flat;
            this.rdbY.Location = new System.Drawing.Point(15, 0x13);
            this.rdbY.Name = "rdbY";
            this.rdbY.Size = new System.Drawing.Size(0x1f, 0x11);
            this.rdbY.TabIndex = 0x16;
            this.rdbY.Text = "Y";
            this.rdbY.CheckedChanged += new EventHandler(this.rdbX_CheckedChanged);
            this.cbxUsingSnapNormal.Checked = true;
            this.cbxUsingSnapNormal.CheckState = CheckState.Checked;
            this.cbxUsingSnapNormal.FlatStyle = FlatStyle.Flat;
            this.cbxUsingSnapNormal.Location = new System.Drawing.Point(0x30, 0xe2);
            this.cbxUsingSnapNormal.Name = "cbxUsingSnapNormal";
            this.cbxUsingSnapNormal.Size = new System.Drawing.Size(0x72, 0x18);
            this.cbxUsingSnapNormal.TabIndex = 30;
            this.cbxUsingSnapNormal.Text = "Use snap normal";
            this.label1.Location = new System.Drawing.Point(0x10, 0xc2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0x40, 0x10);
            this.label1.TabIndex = 20;
            this.label1.Text = "Scale";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            this.nudScale.BorderStyle = BorderStyle.FixedSingle;
            this.nudScale.DecimalPlaces = 2;
            this.nudScale.Location = new System.Drawing.Point(0x58, 0xc2);
            this.nudScale.Minimum = new decimal(new int[] { 1, 0, 0, 0x20000 });
            this.nudScale.Name = "nudScale";
            this.nudScale.Size = new System.Drawing.Size(0x40, 0x14);
            this.nudScale.TabIndex = 0x13;
            this.nudScale.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.groupBox1.Controls.Add(this.nudDeviation);
            this.groupBox1.Controls.Add(this.ctrlExtrusion);
            this.groupBox1.Controls.Add(this.lblFontName);
            this.groupBox1.Controls.Add(this.lblFontSample);
            this.groupBox1.Controls.Add(this.btnFont);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.txtExtrusion);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.txtText);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(0xb8, 0xb0);
            this.groupBox1.TabIndex = 0x12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Text";
            this.nudDeviation.BorderStyle = BorderStyle.FixedSingle;
            this.nudDeviation.DecimalPlaces = 3;
            this.nudDeviation.Increment = new decimal(new int[] { 1, 0, 0, 0x10000 });
            this.nudDeviation.Location = new System.Drawing.Point(0x48, 0x47);
            this.nudDeviation.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDeviation.Minimum = new decimal(new int[] { 1, 0, 0, 0x30000 });
            this.nudDeviation.Name = "nudDeviation";
            this.nudDeviation.Size = new System.Drawing.Size(0x68, 0x14);
            this.nudDeviation.TabIndex = 0x9c;
            this.nudDeviation.Value = new decimal(new int[] { 0x19, 0, 0, 0x30000 });
            this.ctrlExtrusion.Image = (Image) resourceManager.GetObject("ctrlExtrusion.Image");
            this.ctrlExtrusion.Location = new System.Drawing.Point(160, 0x31);
            this.ctrlExtrusion.Name = "ctrlExtrusion";
            this.ctrlExtrusion.Size = new System.Drawing.Size(0x10, 20);
            this.ctrlExtrusion.TabIndex = 0x9b;
            this.ctrlExtrusion.TabStop = false;
            this.lblFontName.BorderStyle = BorderStyle.FixedSingle;
            this.lblFontName.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblFontName.Location = new System.Drawing.Point(0x38, 0x60);
            this.lblFontName.Name = "lblFontName";
            this.lblFontName.Size = new System.Drawing.Size(120, 0x17);
            this.lblFontName.TabIndex = 13;
            this.lblFontName.Text = "font name";
            this.lblFontName.TextAlign = ContentAlignment.MiddleLeft;
            this.lblFontSample.BorderStyle = BorderStyle.FixedSingle;
            this.lblFontSample.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblFontSample.Location = new System.Drawing.Point(8, 0x80);
            this.lblFontSample.Name = "lblFontSample";
            this.lblFontSample.Size = new System.Drawing.Size(0xa8, 40);
            this.lblFontSample.TabIndex = 12;
            this.lblFontSample.Text = "sample text";
            this.lblFontSample.TextAlign = ContentAlignment.MiddleCenter;
            this.btnFont.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnFont.Location = new System.Drawing.Point(8, 0x60);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new System.Drawing.Size(40, 0x17);
            this.btnFont.TabIndex = 11;
            this.btnFont.Text = "Font";
            this.btnFont.Click += new EventHandler(this.btnFont_Click);
            this.label11.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label11.Location = new System.Drawing.Point(0x10, 50);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(0x38, 0x10);
            this.label11.TabIndex = 9;
            this.label11.Text = "Extrusion";
            this.txtExtrusion.BorderStyle = BorderStyle.FixedSingle;
            this.txtExtrusion.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtExtrusion.Location = new System.Drawing.Point(0x48, 0x31);
            this.txtExtrusion.Name = "txtExtrusion";
            this.txtExtrusion.Size = new System.Drawing.Size(0x58, 20);
            this.txtExtrusion.TabIndex = 8;
            this.txtExtrusion.Text = "0.3";
            this.txtExtrusion.KeyPress += new KeyPressEventHandler(this.txtExtrusion_KeyPress);
            this.label12.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label12.Location = new System.Drawing.Point(0x10, 0x49);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(0x38, 0x10);
            this.label12.TabIndex = 10;
            this.label12.Text = "Deviation";
            this.txtText.BorderStyle = BorderStyle.FixedSingle;
            this.txtText.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtText.Location = new System.Drawing.Point(8, 0x18);
            this.txtText.MaxLength = 100;
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(0xa8, 20);
            this.txtText.TabIndex = 2;
            this.txtText.Text = "TexT";
            this.cbxSnapToGridLine.Location = new System.Drawing.Point(0xa8, 0x11c);
            this.cbxSnapToGridLine.Name = "cbxSnapToGridLine";
            this.cbxSnapToGridLine.Size = new System.Drawing.Size(120, 0x10);
            this.cbxSnapToGridLine.TabIndex = 0x11;
            this.cbxSnapToGridLine.Text = "Snap to grid line";
            this.cbxSnapToGridLine.Visible = false;
            this.cbxSnapToGridPoint.Location = new System.Drawing.Point(0x98, 0x106);
            this.cbxSnapToGridPoint.Name = "cbxSnapToGridPoint";
            this.cbxSnapToGridPoint.Size = new System.Drawing.Size(120, 0x10);
            this.cbxSnapToGridPoint.TabIndex = 0x10;
            this.cbxSnapToGridPoint.Text = "Snap to grid point";
            this.cbxSnapToGridPoint.Visible = false;
            this.cbxCreate.Appearance = Appearance.Button;
            this.cbxCreate.AutoCheck = false;
            this.cbxCreate.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cbxCreate.Location = new System.Drawing.Point(0x30, 0x102);
            this.cbxCreate.Name = "cbxCreate";
            this.cbxCreate.Size = new System.Drawing.Size(0x60, 0x17);
            this.cbxCreate.TabIndex = 15;
            this.cbxCreate.Text = "Create";
            this.cbxCreate.TextAlign = ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxCreate, "Press Enter/Q/MMB to create at snapping point");
            this.txtDeviation.BorderStyle = BorderStyle.FixedSingle;
            this.txtDeviation.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtDeviation.Location = new System.Drawing.Point(0x98, 0xe2);
            this.txtDeviation.Name = "txtDeviation";
            this.txtDeviation.Size = new System.Drawing.Size(0x68, 20);
            this.txtDeviation.TabIndex = 7;
            this.txtDeviation.Text = "0.005";
            this.txtDeviation.Visible = false;
            this.txtDeviation.KeyPress += new KeyPressEventHandler(this.txtDeviation_KeyPress);
            base.Controls.Add(this.gbxParams);
            base.Name = "TextParamControl";
            base.Size = new System.Drawing.Size(200, 0x2d8);
            this.gbxParams.ResumeLayout(false);
            this.gbxParams.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.gbxFacingOptions.ResumeLayout(false);
            this.nudScale.EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.nudDeviation.EndInit();
            ((ISupportInitialize)this.ctrlExtrusion).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Keeps the extrusion in proportion when the volume scale changes. For example, with a
        /// previous scale of 1, a current scale of 2 and an extrusion of 0.3, the new extrusion is
        /// 0.3 × 2 / 1 = 0.6.
        /// </summary>
        public void OnVolumeScaleChanged(float volumeScalePrev, float volumeScaleCurrent)
        {
            ArrayList nTxts = new ArrayList();
            nTxts.Add(this.nTxtPairExtrusion);
            foreach (NTxtUnitPair nTxt in nTxts)
            {
                try
                {
                    // Float division by a zero previous scale does not throw; it gives infinity or
                    // NaN. Any exception thrown while assigning the value is swallowed, and the
                    // old value is kept.
                    float floatW = (nTxt.Value * volumeScaleCurrent) / volumeScalePrev;
                    nTxt.Value = floatW;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Applies the reverse of the codes built in rdbX_CheckedChanged, and any value outside 0–3
        /// leaves the buttons as they are. Checking a wired radio button raises
        /// rdbX_CheckedChanged, so the facing callback can fire from this call too.
        /// </summary>
        public void SetFacingOptionsCheckState(int axis)
        {
            switch (axis)
            {
                case 0:
                    this.rdbY2.Checked = true;
                    break;

                case 1:
                    this.rdbY.Checked = true;
                    break;

                case 2:
                    this.rdbZ.Checked = true;
                    break;

                case 3:
                    this.rdbZ2.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// The button caption changes to Done after a character is created, and OnToolBegin sets it
        /// back to Create.
        /// </summary>
        public void OnCharacterCreated()
        {
            this.cbxCreate.Text = "Done";
        }

        public void OnToolBegin()
        {
            this.cbxCreate.Text = "Create";
        }

        private void cbxCreate_Click(object sender, EventArgs e)
        {
            if (this.create != null)
            {
                this.create();
            }
        }

        private void txtFloat_KeyPress(object sender, KeyPressEventArgs e)
        {
            My3DUtil.HandleKeyInputForSingledotDigitTextBox((TextBox) sender, e, 3, 2, false);
        }

        private void cbxDrop_CheckedChanged(object sender, EventArgs e)
        {
            AnimationDesignForm.cbxSubOperation_CheckedChanged(sender, e);
        }

        /// <summary>
        /// Opens the dialog on the current font. On OK, it keeps the chosen family and style but
        /// resets the size to 10 points. On cancel, the font stays unchanged, and the dialog is
        /// disposed in both cases.
        /// </summary>
        private void btnFont_Click(object sender, EventArgs e)
        {
            FontDialog fontDialog = new FontDialog();
            if (this.textFont != null)
            {
                fontDialog.Font = this.textFont;
            }
            // Called before the modal dialog opens.
            this.graphicWindow.HideOuterKeyStroke();
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                this.TextFont = new Font(fontDialog.Font.Name, 10f, fontDialog.Font.Style);
            }
            fontDialog.Dispose();
        }

        private void txtExtrusion_KeyPress(object sender, KeyPressEventArgs e)
        {
            My3DUtil.HandleKeyInputForSingledotDigitTextBox((TextBox) sender, e, 8, 6, false);
        }

        private void txtDeviation_KeyPress(object sender, KeyPressEventArgs e)
        {
            My3DUtil.HandleKeyInputForSingledotDigitTextBox((TextBox) sender, e, 1, 6, false);
        }

        /// <summary>
        /// Starts from 1 and lets each checked button overwrite it, so the last check that matches
        /// wins. For example, if only rdbZ is checked, the axis becomes 2 and that value is passed
        /// to the callback.
        /// </summary>
        private void rdbX_CheckedChanged(object sender, EventArgs e)
        {
            if (this.onFacingOptionChanged != null)
            {
                int axis = 1;
                if (this.rdbY.Checked)
                {
                    axis = 1;
                }
                if (this.rdbY2.Checked)
                {
                    axis = 0;
                }
                if (this.rdbZ.Checked)
                {
                    axis = 2;
                }
                if (this.rdbZ2.Checked)
                {
                    axis = 3;
                }
                this.onFacingOptionChanged(axis);
            }
        }

        /// <summary>
        /// The signature for the callback fired by the Create button; it has no arguments and no
        /// result.
        /// </summary>
        public delegate void Create();

        /// <summary>
        /// The signature for the callback that receives the facing code from rdbX_CheckedChanged.
        /// </summary>
        public delegate void OnFacingOptionChanged(int axis);
    }
}
