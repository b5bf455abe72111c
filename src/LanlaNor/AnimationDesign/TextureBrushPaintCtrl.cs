/*
 * A WinForms panel that holds the texture-brush settings and exposes them as read-only properties
 * that the host reads from its checkboxes, radio buttons, combo boxes and numeric fields. Four
 * mode buttons (Color, Alpha, Blur, Brite) act as one exclusive choice when clicked, and each one
 * shows its own group box; Load stacks all four boxes at the same spot. A palette of 24 swatch
 * labels marks its selected entry by a FixedSingle border, and SetColor, SelectColorFromDialog and
 * drag-and-drop all find the target swatch that way. Changes go back to the host through three
 * delegates: colors changed, brush cursor, and a custom-color picker.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using LanlaNor;
using System.Collections.Generic;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary for body brush paint.
	/// </summary>
	public class TextureBrushPaintCtrl : System.Windows.Forms.UserControl
	{
		#region Members


        /// <summary>
        /// Each pair links a numeric field to a parent/child panel pair; all three are built in the
        /// constructor.
        /// </summary>
        private NudCtrlPair nudCtrlPairWeight;
        private NudCtrlPair nudCtrlPairAlpha;
        private NudCtrlPair nudCtrlPairBrite;
		private AnimationDesignForm mainForm;
        private PaintModControl parent;//store the refer to texture control panel
        private System.Windows.Forms.GroupBox gbxPaint;
		public System.Windows.Forms.NumericUpDown nudVertexPaintIncreament;
		public System.Windows.Forms.CheckBox cbxPainthrough;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox gbxColor;
		public System.Windows.Forms.Label lblCustColorHighlight;
		public System.Windows.Forms.Label lblCustPaintColorSelected;
        public System.Windows.Forms.Label lblCustColor18;
        public System.Windows.Forms.Label lblCustColor17;
        public System.Windows.Forms.Label lblCustColor16;
        public System.Windows.Forms.Label lblCustColor15;
        public System.Windows.Forms.Label lblCustColor14;
        public System.Windows.Forms.Label lblCustColor13;
        public System.Windows.Forms.Label lblCustColor12;
        public System.Windows.Forms.Label lblCustColor11;
        public System.Windows.Forms.Label lblCustColor10;
		public System.Windows.Forms.Label lblCustColor9;
		public System.Windows.Forms.Label lblCustColor8;
		public System.Windows.Forms.Label lblCustColor7;
        public System.Windows.Forms.Label lblCustColor6;
		public System.Windows.Forms.Label lblCustColor5;
		public System.Windows.Forms.Label lblCustColor4;
		public System.Windows.Forms.Label lblCustColor3;
		public System.Windows.Forms.Label lblCustColor2;
        public System.Windows.Forms.Label lblCustColor1;
        public System.Windows.Forms.Label lblCustColor24;
        public System.Windows.Forms.Label lblCustColor23;
        public System.Windows.Forms.Label lblCustColor22;
        public System.Windows.Forms.Label lblCustColor21;
        public System.Windows.Forms.Label lblCustColor20;
        public System.Windows.Forms.Label lblCustColor19;

        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ImageList imageList1;

        public System.Windows.Forms.CheckBox cbxFindColor;
        private System.Windows.Forms.GroupBox groupBox31;
        public System.Windows.Forms.RadioButton rdbBodyPaintSolid;
        public System.Windows.Forms.RadioButton rdbBodyPaintAir;
        public System.Windows.Forms.Panel panelBrightnessParent;
        public System.Windows.Forms.Panel panelBrightnessChild;
        private System.Windows.Forms.CheckBox cbxColor;
        private System.Windows.Forms.CheckBox cbxAlpha;
        private System.Windows.Forms.GroupBox gbxAlpha;
        public System.Windows.Forms.Panel panelAlphaParent;
        public System.Windows.Forms.Panel panelAlphaChild;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.NumericUpDown nudAlpha;
        public System.Windows.Forms.Label lblAlpha1;
        public System.Windows.Forms.Label lblAlpha2;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label lblAlpha5;
        public System.Windows.Forms.Label lblAlpha4;
        public System.Windows.Forms.Label lblAlpha8;
        public System.Windows.Forms.Label lblAlpha7;
        public System.Windows.Forms.Label lblAlpha9;
        public System.Windows.Forms.Label lblAlpha6;
        public System.Windows.Forms.Label lblAlpha3;
        public System.Windows.Forms.RadioButton rdbPaintBrush2;
        public System.Windows.Forms.RadioButton rdbPaintBrush1;
        public System.Windows.Forms.RadioButton rdbPaintBrush5;
        public System.Windows.Forms.RadioButton rdbPaintBrush3;
        public System.Windows.Forms.RadioButton rdbPaintBrush4;
        public System.Windows.Forms.RadioButton rdbPaintBrush0;
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.CheckBox cbxBlurColors;
        private System.Windows.Forms.CheckBox cbxBlurAlpha;
        private System.Windows.Forms.GroupBox gbxBlur;
        private System.Windows.Forms.CheckBox cbxBlur;
        private System.Windows.Forms.CheckBox cbxBrite;
        private System.Windows.Forms.GroupBox gbxBrite;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.Panel panelBriteParent;
        public System.Windows.Forms.Panel panelBriteChild;
        public System.Windows.Forms.NumericUpDown nudBrite;
        private System.Windows.Forms.Label lblBrite;
        public Button btnFlipTemperateH;
        public CheckBox cbxFindBrite;
        private CheckBox cbxNoBriteDecreasing;
        private CheckBox cbxNoBriteIncreasing;
        private ComboBox cmbxBlurLevel;
        private ComboBox cmbxBlurPattern;
        private Label label3;
        private CheckBox cbxTiled;
        public CheckBox cbxMaintainBrightness;
        private Label label4;
        private PictureBox ptxStamp;
        public Button btnFlipTemperateV;
        public RadioButton rdbPaintBrushs;
        public Button btnRecoverTemplet;
        private ToolTip toolTip1;
        public CheckBox cbxCreateStamp;
        public CheckBox cbxPaintStamp;
        private GroupBox groupBox2;
        private RadioButton rdbWeightStyle_Smooth;
        private RadioButton rdbWeightStyle_Sharp;
        private RadioButton rdbWeightStyle_Linear;
        private RadioButton rdbWeightStyle_Flat;
        private GroupBox groupBox1;
        public Button btnPaintBorder;
        public Button btnPaintRegion;
        public Button btnRemove;
        public Button btnSave;
        public Button btnCache;
        private GroupBox gbxBlurInTexture;
        private RadioButton rdbUsePixelsInsideBrushForBlur;
        private RadioButton rdbUseAdjPixelsForBlur;
        private CheckBox cbxNoBriteIncreasingBlur;
        private CheckBox cbxNoBriteDecreasingBlur;

        #endregion

        #region properties

        /// <summary>
        /// True only while Color mode is on and Create Stamp is pressed. The setter does nothing
        /// unless Color mode is on.
        /// </summary>
        public bool CreatingStamp
        {
            get
            {
                return cbxColor.Checked && cbxCreateStamp.Checked;
            }
            set
            {
                if (cbxColor.Checked)
                {
                    cbxCreateStamp.Checked = value;
                }
            }
        }

        /// <summary>
        /// Works like CreatingStamp but for the Paint Stamp button. Setting it to true unchecks
        /// Find Color and Create Stamp through their shared handler.
        /// </summary>
        public bool PaintingStamp
        {
            get
            {
                return cbxColor.Checked && cbxPaintStamp.Checked;
            }
            set
            {
                if (cbxColor.Checked)
                {
                    cbxPaintStamp.Checked = value;                
                }
            }
        }

        /// <summary>
        /// Maps the weight-style radios to 0 Smooth, 1 Sharp, 2 Linear and 3 Flat. Smooth is also
        /// the fallback when none of the other three is checked.
        /// </summary>
        public int BrushWeightStyle
        {
            get
            {
                if (rdbWeightStyle_Sharp.Checked)
                {
                    return 1;
                }
                if (rdbWeightStyle_Linear.Checked)
                {
                    return 2;
                }
                if (rdbWeightStyle_Flat.Checked)
                {
                    return 3;
                }
                return 0;
            }
        }

        public bool UseAdjPixelsForBlur
        {
            get
            {
                return rdbUseAdjPixelsForBlur.Checked;
            }
        }


        /// <summary>
        /// Index into the Linear/Differential1/Differential2 list, or 0 when nothing is selected.
        /// </summary>
        public int BlurPattern
        {
            get
            {
                if (cmbxBlurPattern.SelectedIndex > -1)
                {
                    return cmbxBlurPattern.SelectedIndex;
                }
                return 0;
            }
        }

        public bool Tiled
        {
            get
            {
                return cbxTiled.Checked;
            }
        }

        /// <summary>
        /// Turns the combo index into 2 to the power of that index. Index 0, or no selection, gives
        /// 1. For index 3, result starts at 2 and the loop doubles it for i=1 and i=2, giving 8,
        /// which matches the item text "8"; index 7 gives 128.
        /// </summary>
        public int BlurLevel
        {
            get
            {
                if (cmbxBlurLevel.SelectedIndex > 0)
                {
                    int result = 2;
                    for (int i = 1; i < cmbxBlurLevel.SelectedIndex; i++)
                    {
                        result = result * 2;
                    }
                    return result;
                }
                return 1;
            }
        }

        public bool BlurColors
        {
            get
            {
                return cbxBlurColors.Checked;
            }
        }

        public bool BlurAlpha
        {
            get
            {
                return cbxBlurAlpha.Checked;
            }
        }

        public bool Brightening
        {
            get
            {
                return cbxBrite.Checked;
            }
        }

        /// <summary>
        /// The numeric field's Maximum is already 1; the Min keeps the result at or below 1 anyway.
        /// </summary>
        public float TargetBrightness
        {
            get
            {
                return Math.Min(1f, (float)nudBrite.Value);
            }
        }

        public bool NoBriteDecreasing
        {
            get
            {
                return cbxNoBriteDecreasing.Checked;
            }
        }


        public bool NoBriteIncreasing
        {
            get
            {
                return cbxNoBriteIncreasing.Checked;
            }
        }

        public bool NoBriteDecreasingBlur
        {
            get
            {
                return cbxNoBriteDecreasingBlur.Checked;
            }
        }


        public bool NoBriteIncreasingBlur
        {
            get
            {
                return cbxNoBriteIncreasingBlur.Checked;
            }
        }

        /// <summary>
        /// Target alpha from nudAlpha, capped at 1 the same way as TargetBrightness.
        /// OnAlphaValueChanged also reads it to tint the preview.
        /// </summary>
        public float Opacity
        {
            get
            {
                return Math.Min(1f, (float)nudAlpha.Value);
            }
        }
  
        public bool AlphaOptionChosen
        {
            get
            {
                return cbxAlpha.Checked;
            }
        }

        public bool BlurOptionChosen
        {
            get
            {
                return cbxBlur.Checked;
            }
        }

        public bool InNormalColorPaintMode
        {
            get
            {
                return cbxColor.Checked;
            }
        }
        #endregion


        /// <summary>
        /// Casts the main form's window to the design-specific type; the cast throws if the window
        /// is of another type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
            }
        }
        private System.ComponentModel.IContainer components;

        #region Delegates
        /// <summary>
        /// Raised after a palette swatch gets a new color by drag-drop, SetColor or the picker.
        /// SetColors does not raise it.
        /// </summary>
        public delegate void OnColorChanged();
        public OnColorChanged onColorChanged;

        /// <summary>
        /// Raised when any brush-shape radio becomes checked.
        /// </summary>
        public delegate void SetCursor();
        public SetCursor setCursor;

        /// <summary>
        /// The host receives the swatch's current color and returns the chosen color through out
        /// parameters. When canceled is true, the returned color is ignored.
        /// </summary>
        public delegate void SetCustomColor(Color originalColor, out bool canceled, out Color color);
        public SetCustomColor setCustomColor;
        #endregion
        /// <summary>
        /// Holds the swatches in order 1 to 24. GetColors and SetColors use this order as the array
        /// index.
        /// </summary>
        private ArrayList custColorLabels = new ArrayList();
        /// <summary>
        /// InitializeComponent must run first, because every step after it uses the
        /// designer-created controls. The control starts hidden.
        /// </summary>
        public TextureBrushPaintCtrl(AnimationDesignForm mainForm, PaintModControl parent)
		{
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;



            AbstractGraphicWindow.AddToolTipControl(toolTip1);

            // The mode buttons sit 4 pixels inside the top of gbxPaint's area, so they are brought
            // to the front to keep them drawn over that group box.
            cbxColor.BringToFront();
            cbxAlpha.BringToFront();
            cbxBlur.BringToFront();
            cbxBrite.BringToFront();

            nudCtrlPairWeight = new NudCtrlPair(nudVertexPaintIncreament, panelBrightnessParent, panelBrightnessChild, 1);
            nudCtrlPairAlpha = new NudCtrlPair(nudAlpha, panelAlphaParent, panelAlphaChild, 0);
            // Typing, scrolling and value changes all refresh the alpha checkerboard preview.
            nudCtrlPairAlpha.onInputValueChanged += new NudCtrlPair.OnInputValueChanged(OnAlphaValueChanged);
            nudCtrlPairAlpha.onScrolled += new NudCtrlPair.OnScrolled(OnAlphaValueChanged);
            nudCtrlPairAlpha.onValueChanged += new NudCtrlPair.OnValueChanged(OnAlphaValueChanged);

            nudCtrlPairBrite = new NudCtrlPair(nudBrite, panelBriteParent, panelBriteChild, 0);


            custColorLabels.Add(lblCustColor1);
            custColorLabels.Add(lblCustColor2);
            custColorLabels.Add(lblCustColor3);
            custColorLabels.Add(lblCustColor4);
            custColorLabels.Add(lblCustColor5);
            custColorLabels.Add(lblCustColor6);
            custColorLabels.Add(lblCustColor7);
            custColorLabels.Add(lblCustColor8);
            custColorLabels.Add(lblCustColor9);
            custColorLabels.Add(lblCustColor10);
            custColorLabels.Add(lblCustColor11);
            custColorLabels.Add(lblCustColor12);
            custColorLabels.Add(lblCustColor13);
            custColorLabels.Add(lblCustColor14);
            custColorLabels.Add(lblCustColor15);
            custColorLabels.Add(lblCustColor16);
            custColorLabels.Add(lblCustColor17);
            custColorLabels.Add(lblCustColor18);
            custColorLabels.Add(lblCustColor19);
            custColorLabels.Add(lblCustColor20);
            custColorLabels.Add(lblCustColor21);
            custColorLabels.Add(lblCustColor22);
            custColorLabels.Add(lblCustColor23);
            custColorLabels.Add(lblCustColor24);

            // Every swatch accepts drops and handles click, drag start and drop. This is what lets
            // colors be moved between swatches.
            foreach (Label lbl in custColorLabels)
            {
                lbl.AllowDrop = true;
                lbl.MouseUp += new MouseEventHandler(CustColorLabel_MouseUp);
                lbl.DragDrop += new DragEventHandler(CustColorLabel_DragDrop);
                lbl.DragEnter += new DragEventHandler(CustColorLabel_DragEnter);
                lbl.MouseMove += new MouseEventHandler(CustColorLabel_MouseMove);
            }
            // Selects swatch 1, which places the highlight frame and copies its color into the
            // selected-color label.
            SetColorFromLabel(lblCustColor1);



            // Index 0 makes BlurLevel return 1 and BlurPattern return 0 (Linear) until the user
            // changes them.
            cmbxBlurLevel.SelectedIndex = 0;
            cmbxBlurPattern.SelectedIndex = 0;

            this.rdbPaintBrushs.CheckedChanged += this.OptionControl_CheckedChanged;
            this.rdbPaintBrush0.CheckedChanged += OptionControl_CheckedChanged;
            this.rdbPaintBrush1.CheckedChanged += OptionControl_CheckedChanged;
            this.rdbPaintBrush2.CheckedChanged += OptionControl_CheckedChanged;
            this.rdbPaintBrush3.CheckedChanged += OptionControl_CheckedChanged;
            this.rdbPaintBrush4.CheckedChanged += OptionControl_CheckedChanged;
            this.rdbPaintBrush5.CheckedChanged += OptionControl_CheckedChanged;

            // The designer sets these three as checked before any styling handler is attached, so
            // no event fired for them. Calling the handler directly gives the default choices
            // their checked look.
            OptionControl_CheckedChanged(rdbPaintBrush2, null);
            OptionControl_CheckedChanged(rdbWeightStyle_Smooth, null);
            OptionControl_CheckedChanged(rdbBodyPaintSolid, null);

        }



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Component Designer generated code

        /// <summary>
        /// Builds the full-size designer layout. TextureBrushPaintCtrl_Load later shrinks the
        /// control to one column and moves the option groups.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextureBrushPaintCtrl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnCache = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnPaintBorder = new System.Windows.Forms.Button();
            this.btnPaintRegion = new System.Windows.Forms.Button();
            this.btnRecoverTemplet = new System.Windows.Forms.Button();
            this.btnFlipTemperateV = new System.Windows.Forms.Button();
            this.btnFlipTemperateH = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbWeightStyle_Flat = new System.Windows.Forms.RadioButton();
            this.rdbWeightStyle_Linear = new System.Windows.Forms.RadioButton();
            this.rdbWeightStyle_Sharp = new System.Windows.Forms.RadioButton();
            this.rdbWeightStyle_Smooth = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrushs = new System.Windows.Forms.RadioButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.gbxBrite = new System.Windows.Forms.GroupBox();
            this.cbxNoBriteIncreasing = new System.Windows.Forms.CheckBox();
            this.cbxNoBriteDecreasing = new System.Windows.Forms.CheckBox();
            this.cbxFindBrite = new System.Windows.Forms.CheckBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lblBrite = new System.Windows.Forms.Label();
            this.panelBriteParent = new System.Windows.Forms.Panel();
            this.panelBriteChild = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.nudBrite = new System.Windows.Forms.NumericUpDown();
            this.cbxBrite = new System.Windows.Forms.CheckBox();
            this.cbxBlur = new System.Windows.Forms.CheckBox();
            this.gbxBlur = new System.Windows.Forms.GroupBox();
            this.cbxNoBriteIncreasingBlur = new System.Windows.Forms.CheckBox();
            this.cbxNoBriteDecreasingBlur = new System.Windows.Forms.CheckBox();
            this.rdbUseAdjPixelsForBlur = new System.Windows.Forms.RadioButton();
            this.rdbUsePixelsInsideBrushForBlur = new System.Windows.Forms.RadioButton();
            this.gbxBlurInTexture = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbxBlurLevel = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbxBlurPattern = new System.Windows.Forms.ComboBox();
            this.cbxTiled = new System.Windows.Forms.CheckBox();
            this.cbxBlurAlpha = new System.Windows.Forms.CheckBox();
            this.cbxBlurColors = new System.Windows.Forms.CheckBox();
            this.rdbPaintBrush0 = new System.Windows.Forms.RadioButton();
            this.gbxAlpha = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblAlpha9 = new System.Windows.Forms.Label();
            this.lblAlpha6 = new System.Windows.Forms.Label();
            this.lblAlpha3 = new System.Windows.Forms.Label();
            this.lblAlpha8 = new System.Windows.Forms.Label();
            this.lblAlpha7 = new System.Windows.Forms.Label();
            this.lblAlpha1 = new System.Windows.Forms.Label();
            this.lblAlpha5 = new System.Windows.Forms.Label();
            this.lblAlpha4 = new System.Windows.Forms.Label();
            this.lblAlpha2 = new System.Windows.Forms.Label();
            this.panelAlphaParent = new System.Windows.Forms.Panel();
            this.panelAlphaChild = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.nudAlpha = new System.Windows.Forms.NumericUpDown();
            this.cbxAlpha = new System.Windows.Forms.CheckBox();
            this.cbxColor = new System.Windows.Forms.CheckBox();
            this.panelBrightnessParent = new System.Windows.Forms.Panel();
            this.panelBrightnessChild = new System.Windows.Forms.Panel();
            this.groupBox31 = new System.Windows.Forms.GroupBox();
            this.rdbBodyPaintSolid = new System.Windows.Forms.RadioButton();
            this.rdbBodyPaintAir = new System.Windows.Forms.RadioButton();
            this.gbxPaint = new System.Windows.Forms.GroupBox();
            this.cbxMaintainBrightness = new System.Windows.Forms.CheckBox();
            this.ptxStamp = new System.Windows.Forms.PictureBox();
            this.cbxPaintStamp = new System.Windows.Forms.CheckBox();
            this.cbxCreateStamp = new System.Windows.Forms.CheckBox();
            this.lblCustPaintColorSelected = new System.Windows.Forms.Label();
            this.gbxColor = new System.Windows.Forms.GroupBox();
            this.lblCustColor24 = new System.Windows.Forms.Label();
            this.lblCustColor23 = new System.Windows.Forms.Label();
            this.lblCustColor22 = new System.Windows.Forms.Label();
            this.lblCustColor21 = new System.Windows.Forms.Label();
            this.lblCustColor20 = new System.Windows.Forms.Label();
            this.lblCustColor19 = new System.Windows.Forms.Label();
            this.lblCustColorHighlight = new System.Windows.Forms.Label();
            this.lblCustColor18 = new System.Windows.Forms.Label();
            this.lblCustColor17 = new System.Windows.Forms.Label();
            this.lblCustColor16 = new System.Windows.Forms.Label();
            this.lblCustColor15 = new System.Windows.Forms.Label();
            this.lblCustColor14 = new System.Windows.Forms.Label();
            this.lblCustColor13 = new System.Windows.Forms.Label();
            this.lblCustColor12 = new System.Windows.Forms.Label();
            this.lblCustColor11 = new System.Windows.Forms.Label();
            this.lblCustColor10 = new System.Windows.Forms.Label();
            this.lblCustColor9 = new System.Windows.Forms.Label();
            this.lblCustColor8 = new System.Windows.Forms.Label();
            this.lblCustColor7 = new System.Windows.Forms.Label();
            this.lblCustColor6 = new System.Windows.Forms.Label();
            this.lblCustColor5 = new System.Windows.Forms.Label();
            this.lblCustColor4 = new System.Windows.Forms.Label();
            this.lblCustColor3 = new System.Windows.Forms.Label();
            this.lblCustColor2 = new System.Windows.Forms.Label();
            this.lblCustColor1 = new System.Windows.Forms.Label();
            this.cbxFindColor = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbxPainthrough = new System.Windows.Forms.CheckBox();
            this.nudVertexPaintIncreament = new System.Windows.Forms.NumericUpDown();
            this.rdbPaintBrush2 = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush1 = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush5 = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush3 = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush4 = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbxBrite.SuspendLayout();
            this.panelBriteParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBrite)).BeginInit();
            this.gbxBlur.SuspendLayout();
            this.gbxBlurInTexture.SuspendLayout();
            this.gbxAlpha.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelAlphaParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAlpha)).BeginInit();
            this.panelBrightnessParent.SuspendLayout();
            this.groupBox31.SuspendLayout();
            this.gbxPaint.SuspendLayout();
            this.gbxColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVertexPaintIncreament)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.groupBox2);
            this.gbxMain.Controls.Add(this.rdbPaintBrushs);
            this.gbxMain.Controls.Add(this.gbxBrite);
            this.gbxMain.Controls.Add(this.cbxBrite);
            this.gbxMain.Controls.Add(this.cbxBlur);
            this.gbxMain.Controls.Add(this.gbxBlur);
            this.gbxMain.Controls.Add(this.rdbPaintBrush0);
            this.gbxMain.Controls.Add(this.gbxAlpha);
            this.gbxMain.Controls.Add(this.cbxAlpha);
            this.gbxMain.Controls.Add(this.cbxColor);
            this.gbxMain.Controls.Add(this.panelBrightnessParent);
            this.gbxMain.Controls.Add(this.groupBox31);
            this.gbxMain.Controls.Add(this.gbxPaint);
            this.gbxMain.Controls.Add(this.label5);
            this.gbxMain.Controls.Add(this.cbxPainthrough);
            this.gbxMain.Controls.Add(this.nudVertexPaintIncreament);
            this.gbxMain.Controls.Add(this.rdbPaintBrush2);
            this.gbxMain.Controls.Add(this.rdbPaintBrush1);
            this.gbxMain.Controls.Add(this.rdbPaintBrush5);
            this.gbxMain.Controls.Add(this.rdbPaintBrush3);
            this.gbxMain.Controls.Add(this.rdbPaintBrush4);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(720, 496);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnCache);
            this.groupBox1.Controls.Add(this.btnSave);
            this.groupBox1.Controls.Add(this.btnRemove);
            this.groupBox1.Controls.Add(this.btnPaintBorder);
            this.groupBox1.Controls.Add(this.btnPaintRegion);
            this.groupBox1.Controls.Add(this.btnRecoverTemplet);
            this.groupBox1.Controls.Add(this.btnFlipTemperateV);
            this.groupBox1.Controls.Add(this.btnFlipTemperateH);
            this.groupBox1.Location = new System.Drawing.Point(4, 126);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(184, 106);
            this.groupBox1.TabIndex = 168;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Templet";
            // 
            // btnCache
            // 
            this.btnCache.Location = new System.Drawing.Point(77, 55);
            this.btnCache.Name = "btnCache";
            this.btnCache.Size = new System.Drawing.Size(96, 20);
            this.btnCache.TabIndex = 173;
            this.btnCache.Text = "Open Cache";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(77, 35);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 20);
            this.btnSave.TabIndex = 172;
            this.btnSave.Text = "Save To Cache";
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(10, 15);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(63, 20);
            this.btnRemove.TabIndex = 171;
            this.btnRemove.Text = "Remove";
            // 
            // btnPaintBorder
            // 
            this.btnPaintBorder.Location = new System.Drawing.Point(5, 81);
            this.btnPaintBorder.Name = "btnPaintBorder";
            this.btnPaintBorder.Size = new System.Drawing.Size(87, 20);
            this.btnPaintBorder.TabIndex = 170;
            this.btnPaintBorder.Text = "Paint Border";
            // 
            // btnPaintRegion
            // 
            this.btnPaintRegion.Location = new System.Drawing.Point(92, 81);
            this.btnPaintRegion.Name = "btnPaintRegion";
            this.btnPaintRegion.Size = new System.Drawing.Size(87, 20);
            this.btnPaintRegion.TabIndex = 169;
            this.btnPaintRegion.Text = "Paint Region";
            // 
            // btnRecoverTemplet
            // 
            this.btnRecoverTemplet.Location = new System.Drawing.Point(98, 15);
            this.btnRecoverTemplet.Name = "btnRecoverTemplet";
            this.btnRecoverTemplet.Size = new System.Drawing.Size(76, 20);
            this.btnRecoverTemplet.TabIndex = 167;
            this.btnRecoverTemplet.Text = "Recover";
            this.btnRecoverTemplet.Visible = false;
            // 
            // btnFlipTemperateV
            // 
            this.btnFlipTemperateV.Location = new System.Drawing.Point(10, 35);
            this.btnFlipTemperateV.Name = "btnFlipTemperateV";
            this.btnFlipTemperateV.Size = new System.Drawing.Size(63, 20);
            this.btnFlipTemperateV.TabIndex = 165;
            this.btnFlipTemperateV.Text = "Flip V";
            // 
            // btnFlipTemperateH
            // 
            this.btnFlipTemperateH.Location = new System.Drawing.Point(10, 55);
            this.btnFlipTemperateH.Name = "btnFlipTemperateH";
            this.btnFlipTemperateH.Size = new System.Drawing.Size(63, 20);
            this.btnFlipTemperateH.TabIndex = 164;
            this.btnFlipTemperateH.Text = "Flip H";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbWeightStyle_Flat);
            this.groupBox2.Controls.Add(this.rdbWeightStyle_Linear);
            this.groupBox2.Controls.Add(this.rdbWeightStyle_Sharp);
            this.groupBox2.Controls.Add(this.rdbWeightStyle_Smooth);
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(108, 36);
            this.groupBox2.TabIndex = 166;
            this.groupBox2.TabStop = false;
            // 
            // rdbWeightStyle_Flat
            // 
            this.rdbWeightStyle_Flat.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbWeightStyle_Flat.Image = ((System.Drawing.Image)(resources.GetObject("rdbWeightStyle_Flat.Image")));
            this.rdbWeightStyle_Flat.Location = new System.Drawing.Point(77, 8);
            this.rdbWeightStyle_Flat.Name = "rdbWeightStyle_Flat";
            this.rdbWeightStyle_Flat.Size = new System.Drawing.Size(24, 24);
            this.rdbWeightStyle_Flat.TabIndex = 3;
            this.rdbWeightStyle_Flat.CheckedChanged += new System.EventHandler(this.OptionControl_CheckedChanged);
            // 
            // rdbWeightStyle_Linear
            // 
            this.rdbWeightStyle_Linear.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbWeightStyle_Linear.Image = ((System.Drawing.Image)(resources.GetObject("rdbWeightStyle_Linear.Image")));
            this.rdbWeightStyle_Linear.Location = new System.Drawing.Point(53, 8);
            this.rdbWeightStyle_Linear.Name = "rdbWeightStyle_Linear";
            this.rdbWeightStyle_Linear.Size = new System.Drawing.Size(24, 24);
            this.rdbWeightStyle_Linear.TabIndex = 2;
            this.rdbWeightStyle_Linear.CheckedChanged += new System.EventHandler(this.OptionControl_CheckedChanged);
            // 
            // rdbWeightStyle_Sharp
            // 
            this.rdbWeightStyle_Sharp.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbWeightStyle_Sharp.Image = ((System.Drawing.Image)(resources.GetObject("rdbWeightStyle_Sharp.Image")));
            this.rdbWeightStyle_Sharp.Location = new System.Drawing.Point(29, 8);
            this.rdbWeightStyle_Sharp.Name = "rdbWeightStyle_Sharp";
            this.rdbWeightStyle_Sharp.Size = new System.Drawing.Size(24, 24);
            this.rdbWeightStyle_Sharp.TabIndex = 1;
            this.rdbWeightStyle_Sharp.CheckedChanged += new System.EventHandler(this.OptionControl_CheckedChanged);
            // 
            // rdbWeightStyle_Smooth
            // 
            this.rdbWeightStyle_Smooth.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbWeightStyle_Smooth.Checked = true;
            this.rdbWeightStyle_Smooth.Image = ((System.Drawing.Image)(resources.GetObject("rdbWeightStyle_Smooth.Image")));
            this.rdbWeightStyle_Smooth.Location = new System.Drawing.Point(5, 8);
            this.rdbWeightStyle_Smooth.Name = "rdbWeightStyle_Smooth";
            this.rdbWeightStyle_Smooth.Size = new System.Drawing.Size(24, 24);
            this.rdbWeightStyle_Smooth.TabIndex = 0;
            this.rdbWeightStyle_Smooth.TabStop = true;
            this.rdbWeightStyle_Smooth.CheckedChanged += new System.EventHandler(this.OptionControl_CheckedChanged);
            // 
            // rdbPaintBrushs
            // 
            this.rdbPaintBrushs.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrushs.ImageIndex = 6;
            this.rdbPaintBrushs.ImageList = this.imageList;
            this.rdbPaintBrushs.Location = new System.Drawing.Point(12, 238);
            this.rdbPaintBrushs.Name = "rdbPaintBrushs";
            this.rdbPaintBrushs.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrushs.TabIndex = 161;
            this.rdbPaintBrushs.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(24, 24);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // gbxBrite
            // 
            this.gbxBrite.Controls.Add(this.cbxNoBriteIncreasing);
            this.gbxBrite.Controls.Add(this.cbxNoBriteDecreasing);
            this.gbxBrite.Controls.Add(this.cbxFindBrite);
            this.gbxBrite.Controls.Add(this.lblBrite);
            this.gbxBrite.Controls.Add(this.panelBriteParent);
            this.gbxBrite.Controls.Add(this.label2);
            this.gbxBrite.Controls.Add(this.nudBrite);
            this.gbxBrite.Location = new System.Drawing.Point(402, 231);
            this.gbxBrite.Name = "gbxBrite";
            this.gbxBrite.Size = new System.Drawing.Size(176, 204);
            this.gbxBrite.TabIndex = 160;
            this.gbxBrite.TabStop = false;
            this.gbxBrite.Visible = false;
            // 
            // cbxNoBriteIncreasing
            // 
            this.cbxNoBriteIncreasing.Location = new System.Drawing.Point(8, 160);
            this.cbxNoBriteIncreasing.Name = "cbxNoBriteIncreasing";
            this.cbxNoBriteIncreasing.Size = new System.Drawing.Size(152, 16);
            this.cbxNoBriteIncreasing.TabIndex = 166;
            this.cbxNoBriteIncreasing.Text = "No brightness increasing";
            this.cbxNoBriteIncreasing.CheckedChanged += new System.EventHandler(this.cbxNoBriteIncreasing_CheckedChanged);
            // 
            // cbxNoBriteDecreasing
            // 
            this.cbxNoBriteDecreasing.Location = new System.Drawing.Point(8, 136);
            this.cbxNoBriteDecreasing.Name = "cbxNoBriteDecreasing";
            this.cbxNoBriteDecreasing.Size = new System.Drawing.Size(152, 16);
            this.cbxNoBriteDecreasing.TabIndex = 165;
            this.cbxNoBriteDecreasing.Text = "No brightness decreasing";
            this.cbxNoBriteDecreasing.CheckedChanged += new System.EventHandler(this.cbxNoBriteIncreasing_CheckedChanged);
            // 
            // cbxFindBrite
            // 
            this.cbxFindBrite.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFindBrite.ImageIndex = 0;
            this.cbxFindBrite.ImageList = this.imageList1;
            this.cbxFindBrite.Location = new System.Drawing.Point(72, 32);
            this.cbxFindBrite.Name = "cbxFindBrite";
            this.cbxFindBrite.Size = new System.Drawing.Size(24, 24);
            this.cbxFindBrite.TabIndex = 164;
            this.cbxFindBrite.TabStop = false;
            this.cbxFindBrite.CheckedChanged += new System.EventHandler(this.cbxFindBrite_CheckedChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(24, 24);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lblBrite
            // 
            this.lblBrite.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBrite.Location = new System.Drawing.Point(24, 32);
            this.lblBrite.Name = "lblBrite";
            this.lblBrite.Size = new System.Drawing.Size(40, 24);
            this.lblBrite.TabIndex = 157;
            this.lblBrite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelBriteParent
            // 
            this.panelBriteParent.BackColor = System.Drawing.Color.Gray;
            this.panelBriteParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBriteParent.Controls.Add(this.panelBriteChild);
            this.panelBriteParent.Location = new System.Drawing.Point(8, 96);
            this.panelBriteParent.Name = "panelBriteParent";
            this.panelBriteParent.Size = new System.Drawing.Size(160, 11);
            this.panelBriteParent.TabIndex = 156;
            // 
            // panelBriteChild
            // 
            this.panelBriteChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelBriteChild.Location = new System.Drawing.Point(0, 0);
            this.panelBriteChild.Name = "panelBriteChild";
            this.panelBriteChild.Size = new System.Drawing.Size(96, 9);
            this.panelBriteChild.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(8, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 16);
            this.label2.TabIndex = 154;
            this.label2.Text = "Target brightness";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudBrite
            // 
            this.nudBrite.DecimalPlaces = 2;
            this.nudBrite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudBrite.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudBrite.InterceptArrowKeys = false;
            this.nudBrite.Location = new System.Drawing.Point(112, 72);
            this.nudBrite.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBrite.Name = "nudBrite";
            this.nudBrite.Size = new System.Drawing.Size(52, 20);
            this.nudBrite.TabIndex = 155;
            this.nudBrite.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbxBrite
            // 
            this.cbxBrite.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBrite.Location = new System.Drawing.Point(140, 272);
            this.cbxBrite.Name = "cbxBrite";
            this.cbxBrite.Size = new System.Drawing.Size(44, 20);
            this.cbxBrite.TabIndex = 159;
            this.cbxBrite.Text = "Brite";
            this.cbxBrite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxBrite.CheckedChanged += new System.EventHandler(this.cbxAlpha_CheckedChanged);
            // 
            // cbxBlur
            // 
            this.cbxBlur.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBlur.Location = new System.Drawing.Point(96, 272);
            this.cbxBlur.Name = "cbxBlur";
            this.cbxBlur.Size = new System.Drawing.Size(44, 20);
            this.cbxBlur.TabIndex = 158;
            this.cbxBlur.Text = "Blur";
            this.cbxBlur.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxBlur.CheckedChanged += new System.EventHandler(this.cbxAlpha_CheckedChanged);
            // 
            // gbxBlur
            // 
            this.gbxBlur.Controls.Add(this.cbxNoBriteIncreasingBlur);
            this.gbxBlur.Controls.Add(this.cbxNoBriteDecreasingBlur);
            this.gbxBlur.Controls.Add(this.rdbUseAdjPixelsForBlur);
            this.gbxBlur.Controls.Add(this.rdbUsePixelsInsideBrushForBlur);
            this.gbxBlur.Controls.Add(this.gbxBlurInTexture);
            this.gbxBlur.Controls.Add(this.cbxBlurAlpha);
            this.gbxBlur.Controls.Add(this.cbxBlurColors);
            this.gbxBlur.Location = new System.Drawing.Point(398, 13);
            this.gbxBlur.Name = "gbxBlur";
            this.gbxBlur.Size = new System.Drawing.Size(176, 204);
            this.gbxBlur.TabIndex = 157;
            this.gbxBlur.TabStop = false;
            this.gbxBlur.Visible = false;
            // 
            // cbxNoBriteIncreasingBlur
            // 
            this.cbxNoBriteIncreasingBlur.Location = new System.Drawing.Point(12, 183);
            this.cbxNoBriteIncreasingBlur.Name = "cbxNoBriteIncreasingBlur";
            this.cbxNoBriteIncreasingBlur.Size = new System.Drawing.Size(152, 16);
            this.cbxNoBriteIncreasingBlur.TabIndex = 168;
            this.cbxNoBriteIncreasingBlur.Text = "No brightness increasing";
            this.cbxNoBriteIncreasingBlur.CheckedChanged += new System.EventHandler(this.cbxNoBriteIncreasingBlur_CheckedChanged);
            // 
            // cbxNoBriteDecreasingBlur
            // 
            this.cbxNoBriteDecreasingBlur.Location = new System.Drawing.Point(12, 163);
            this.cbxNoBriteDecreasingBlur.Name = "cbxNoBriteDecreasingBlur";
            this.cbxNoBriteDecreasingBlur.Size = new System.Drawing.Size(152, 16);
            this.cbxNoBriteDecreasingBlur.TabIndex = 167;
            this.cbxNoBriteDecreasingBlur.Text = "No brightness decreasing";
            this.cbxNoBriteDecreasingBlur.CheckedChanged += new System.EventHandler(this.cbxNoBriteIncreasingBlur_CheckedChanged);
            // 
            // rdbUseAdjPixelsForBlur
            // 
            this.rdbUseAdjPixelsForBlur.Checked = true;
            this.rdbUseAdjPixelsForBlur.Location = new System.Drawing.Point(7, 58);
            this.rdbUseAdjPixelsForBlur.Name = "rdbUseAdjPixelsForBlur";
            this.rdbUseAdjPixelsForBlur.Size = new System.Drawing.Size(161, 20);
            this.rdbUseAdjPixelsForBlur.TabIndex = 9;
            this.rdbUseAdjPixelsForBlur.TabStop = true;
            this.rdbUseAdjPixelsForBlur.Text = "Use Adjacent texture pixels";
            this.rdbUseAdjPixelsForBlur.CheckedChanged += new System.EventHandler(this.rdbUsePixelsInsideBrushForBlur_CheckedChanged);
            // 
            // rdbUsePixelsInsideBrushForBlur
            // 
            this.rdbUsePixelsInsideBrushForBlur.Location = new System.Drawing.Point(7, 38);
            this.rdbUsePixelsInsideBrushForBlur.Name = "rdbUsePixelsInsideBrushForBlur";
            this.rdbUsePixelsInsideBrushForBlur.Size = new System.Drawing.Size(156, 20);
            this.rdbUsePixelsInsideBrushForBlur.TabIndex = 8;
            this.rdbUsePixelsInsideBrushForBlur.Text = "Use pixels inside brush";
            this.rdbUsePixelsInsideBrushForBlur.CheckedChanged += new System.EventHandler(this.rdbUsePixelsInsideBrushForBlur_CheckedChanged);
            // 
            // gbxBlurInTexture
            // 
            this.gbxBlurInTexture.Controls.Add(this.label3);
            this.gbxBlurInTexture.Controls.Add(this.cmbxBlurLevel);
            this.gbxBlurInTexture.Controls.Add(this.label4);
            this.gbxBlurInTexture.Controls.Add(this.cmbxBlurPattern);
            this.gbxBlurInTexture.Controls.Add(this.cbxTiled);
            this.gbxBlurInTexture.Location = new System.Drawing.Point(18, 73);
            this.gbxBlurInTexture.Name = "gbxBlurInTexture";
            this.gbxBlurInTexture.Size = new System.Drawing.Size(154, 83);
            this.gbxBlurInTexture.TabIndex = 7;
            this.gbxBlurInTexture.TabStop = false;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "Sampling level";
            // 
            // cmbxBlurLevel
            // 
            this.cmbxBlurLevel.Items.AddRange(new object[] {
            "1",
            "2",
            "4",
            "8",
            "16",
            "32",
            "64",
            "128"});
            this.cmbxBlurLevel.Location = new System.Drawing.Point(85, 10);
            this.cmbxBlurLevel.Name = "cmbxBlurLevel";
            this.cmbxBlurLevel.Size = new System.Drawing.Size(64, 21);
            this.cmbxBlurLevel.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(5, 36);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 16);
            this.label4.TabIndex = 6;
            this.label4.Text = "Pattern";
            // 
            // cmbxBlurPattern
            // 
            this.cmbxBlurPattern.Items.AddRange(new object[] {
            "Linear",
            "Differential1",
            "Differential2"});
            this.cmbxBlurPattern.Location = new System.Drawing.Point(53, 34);
            this.cmbxBlurPattern.Name = "cmbxBlurPattern";
            this.cmbxBlurPattern.Size = new System.Drawing.Size(96, 21);
            this.cmbxBlurPattern.TabIndex = 5;
            // 
            // cbxTiled
            // 
            this.cbxTiled.Location = new System.Drawing.Point(9, 62);
            this.cbxTiled.Name = "cbxTiled";
            this.cbxTiled.Size = new System.Drawing.Size(63, 14);
            this.cbxTiled.TabIndex = 4;
            this.cbxTiled.Text = "Tiled";
            // 
            // cbxBlurAlpha
            // 
            this.cbxBlurAlpha.Location = new System.Drawing.Point(90, 14);
            this.cbxBlurAlpha.Name = "cbxBlurAlpha";
            this.cbxBlurAlpha.Size = new System.Drawing.Size(58, 16);
            this.cbxBlurAlpha.TabIndex = 1;
            this.cbxBlurAlpha.Text = "Alpha";
            this.cbxBlurAlpha.CheckedChanged += new System.EventHandler(this.cbxBlurAlpha_CheckedChanged);
            // 
            // cbxBlurColors
            // 
            this.cbxBlurColors.Checked = true;
            this.cbxBlurColors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxBlurColors.Location = new System.Drawing.Point(25, 14);
            this.cbxBlurColors.Name = "cbxBlurColors";
            this.cbxBlurColors.Size = new System.Drawing.Size(58, 16);
            this.cbxBlurColors.TabIndex = 0;
            this.cbxBlurColors.Text = "Colors";
            this.cbxBlurColors.CheckedChanged += new System.EventHandler(this.cbxBlurAlpha_CheckedChanged);
            // 
            // rdbPaintBrush0
            // 
            this.rdbPaintBrush0.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush0.ImageIndex = 0;
            this.rdbPaintBrush0.ImageList = this.imageList;
            this.rdbPaintBrush0.Location = new System.Drawing.Point(36, 238);
            this.rdbPaintBrush0.Name = "rdbPaintBrush0";
            this.rdbPaintBrush0.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush0.TabIndex = 156;
            this.rdbPaintBrush0.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
            // 
            // gbxAlpha
            // 
            this.gbxAlpha.Controls.Add(this.panel1);
            this.gbxAlpha.Controls.Add(this.panelAlphaParent);
            this.gbxAlpha.Controls.Add(this.label1);
            this.gbxAlpha.Controls.Add(this.nudAlpha);
            this.gbxAlpha.Location = new System.Drawing.Point(201, 229);
            this.gbxAlpha.Name = "gbxAlpha";
            this.gbxAlpha.Size = new System.Drawing.Size(176, 204);
            this.gbxAlpha.TabIndex = 155;
            this.gbxAlpha.TabStop = false;
            this.gbxAlpha.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblAlpha9);
            this.panel1.Controls.Add(this.lblAlpha6);
            this.panel1.Controls.Add(this.lblAlpha3);
            this.panel1.Controls.Add(this.lblAlpha8);
            this.panel1.Controls.Add(this.lblAlpha7);
            this.panel1.Controls.Add(this.lblAlpha1);
            this.panel1.Controls.Add(this.lblAlpha5);
            this.panel1.Controls.Add(this.lblAlpha4);
            this.panel1.Controls.Add(this.lblAlpha2);
            this.panel1.Location = new System.Drawing.Point(64, 104);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(50, 50);
            this.panel1.TabIndex = 167;
            // 
            // lblAlpha9
            // 
            this.lblAlpha9.BackColor = System.Drawing.Color.Black;
            this.lblAlpha9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlpha9.Location = new System.Drawing.Point(32, 32);
            this.lblAlpha9.Name = "lblAlpha9";
            this.lblAlpha9.Size = new System.Drawing.Size(16, 16);
            this.lblAlpha9.TabIndex = 171;
            this.lblAlpha9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAlpha6
            // 
            this.lblAlpha6.BackColor = System.Drawing.Color.White;
            this.lblAlpha6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlpha6.Location = new System.Drawing.Point(32, 16);
            this.lblAlpha6.Name = "lblAlpha6";
            this.lblAlpha6.Size = new System.Drawing.Size(16, 16);
            this.lblAlpha6.TabIndex = 169;
            this.lblAlpha6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAlpha3
            // 
            this.lblAlpha3.BackColor = System.Drawing.Color.Black;
            this.lblAlpha3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlpha3.Location = new System.Drawing.Point(32, 0);
            this.lblAlpha3.Name = "lblAlpha3";
            this.lblAlpha3.Size = new System.Drawing.Size(16, 16);
            this.lblAlpha3.TabIndex = 170;
            this.lblAlpha3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAlpha8
            // 
            this.lblAlpha8.BackColor = System.Drawing.Color.White;
            this.lblAlpha8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlpha8.Location = new System.Drawing.Point(16, 32);
            this.lblAlpha8.Name = "lblAlpha8";
            this.lblAlpha8.Size = new System.Drawing.Size(16, 16);
            this.lblAlpha8.TabIndex = 167;
            this.lblAlpha8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAlpha7
            // 
            this.lblAlpha7.BackColor = System.Drawing.Color.Black;
            this.lblAlpha7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlpha7.Location = new System.Drawing.Point(0, 32);
            this.lblAlpha7.Name = "lblAlpha7";
            this.lblAlpha7.Size = new System.Drawing.Size(16, 16);
            this.lblAlpha7.TabIndex = 168;
            this.lblAlpha7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAlpha1
            // 
            this.lblAlpha1.BackColor = System.Drawing.Color.Black;
            this.lblAlpha1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlpha1.Location = new System.Drawing.Point(0, 0);
            this.lblAlpha1.Name = "lblAlpha1";
            this.lblAlpha1.Size = new System.Drawing.Size(16, 16);
            this.lblAlpha1.TabIndex = 163;
            this.lblAlpha1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAlpha5
            // 
            this.lblAlpha5.BackColor = System.Drawing.Color.Black;
            this.lblAlpha5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlpha5.Location = new System.Drawing.Point(16, 16);
            this.lblAlpha5.Name = "lblAlpha5";
            this.lblAlpha5.Size = new System.Drawing.Size(16, 16);
            this.lblAlpha5.TabIndex = 164;
            this.lblAlpha5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAlpha4
            // 
            this.lblAlpha4.BackColor = System.Drawing.Color.White;
            this.lblAlpha4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlpha4.Location = new System.Drawing.Point(0, 16);
            this.lblAlpha4.Name = "lblAlpha4";
            this.lblAlpha4.Size = new System.Drawing.Size(16, 16);
            this.lblAlpha4.TabIndex = 166;
            this.lblAlpha4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAlpha2
            // 
            this.lblAlpha2.BackColor = System.Drawing.Color.White;
            this.lblAlpha2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAlpha2.Location = new System.Drawing.Point(16, 0);
            this.lblAlpha2.Name = "lblAlpha2";
            this.lblAlpha2.Size = new System.Drawing.Size(16, 16);
            this.lblAlpha2.TabIndex = 165;
            this.lblAlpha2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelAlphaParent
            // 
            this.panelAlphaParent.BackColor = System.Drawing.Color.Gray;
            this.panelAlphaParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelAlphaParent.Controls.Add(this.panelAlphaChild);
            this.panelAlphaParent.Location = new System.Drawing.Point(8, 72);
            this.panelAlphaParent.Name = "panelAlphaParent";
            this.panelAlphaParent.Size = new System.Drawing.Size(160, 11);
            this.panelAlphaParent.TabIndex = 153;
            // 
            // panelAlphaChild
            // 
            this.panelAlphaChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelAlphaChild.Location = new System.Drawing.Point(0, 0);
            this.panelAlphaChild.Name = "panelAlphaChild";
            this.panelAlphaChild.Size = new System.Drawing.Size(96, 9);
            this.panelAlphaChild.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(24, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 16);
            this.label1.TabIndex = 151;
            this.label1.Text = "Target alpha";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudAlpha
            // 
            this.nudAlpha.DecimalPlaces = 2;
            this.nudAlpha.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudAlpha.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudAlpha.InterceptArrowKeys = false;
            this.nudAlpha.Location = new System.Drawing.Point(104, 48);
            this.nudAlpha.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAlpha.Name = "nudAlpha";
            this.nudAlpha.Size = new System.Drawing.Size(52, 20);
            this.nudAlpha.TabIndex = 152;
            // 
            // cbxAlpha
            // 
            this.cbxAlpha.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxAlpha.Location = new System.Drawing.Point(52, 272);
            this.cbxAlpha.Name = "cbxAlpha";
            this.cbxAlpha.Size = new System.Drawing.Size(44, 20);
            this.cbxAlpha.TabIndex = 154;
            this.cbxAlpha.Text = "Alpha";
            this.cbxAlpha.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxAlpha.CheckedChanged += new System.EventHandler(this.cbxAlpha_CheckedChanged);
            // 
            // cbxColor
            // 
            this.cbxColor.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxColor.Checked = true;
            this.cbxColor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxColor.Location = new System.Drawing.Point(8, 272);
            this.cbxColor.Name = "cbxColor";
            this.cbxColor.Size = new System.Drawing.Size(44, 20);
            this.cbxColor.TabIndex = 153;
            this.cbxColor.Text = "Color";
            this.cbxColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxColor.CheckedChanged += new System.EventHandler(this.cbxAlpha_CheckedChanged);
            // 
            // panelBrightnessParent
            // 
            this.panelBrightnessParent.BackColor = System.Drawing.Color.Gray;
            this.panelBrightnessParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBrightnessParent.Controls.Add(this.panelBrightnessChild);
            this.panelBrightnessParent.Location = new System.Drawing.Point(16, 80);
            this.panelBrightnessParent.Name = "panelBrightnessParent";
            this.panelBrightnessParent.Size = new System.Drawing.Size(160, 11);
            this.panelBrightnessParent.TabIndex = 150;
            // 
            // panelBrightnessChild
            // 
            this.panelBrightnessChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelBrightnessChild.Location = new System.Drawing.Point(0, 0);
            this.panelBrightnessChild.Name = "panelBrightnessChild";
            this.panelBrightnessChild.Size = new System.Drawing.Size(96, 9);
            this.panelBrightnessChild.TabIndex = 6;
            // 
            // groupBox31
            // 
            this.groupBox31.Controls.Add(this.rdbBodyPaintSolid);
            this.groupBox31.Controls.Add(this.rdbBodyPaintAir);
            this.groupBox31.Location = new System.Drawing.Point(121, 8);
            this.groupBox31.Name = "groupBox31";
            this.groupBox31.Size = new System.Drawing.Size(61, 36);
            this.groupBox31.TabIndex = 92;
            this.groupBox31.TabStop = false;
            // 
            // rdbBodyPaintSolid
            // 
            this.rdbBodyPaintSolid.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBodyPaintSolid.Checked = true;
            this.rdbBodyPaintSolid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbBodyPaintSolid.Image = ((System.Drawing.Image)(resources.GetObject("rdbBodyPaintSolid.Image")));
            this.rdbBodyPaintSolid.Location = new System.Drawing.Point(5, 8);
            this.rdbBodyPaintSolid.Name = "rdbBodyPaintSolid";
            this.rdbBodyPaintSolid.Size = new System.Drawing.Size(24, 24);
            this.rdbBodyPaintSolid.TabIndex = 87;
            this.rdbBodyPaintSolid.TabStop = true;
            this.toolTip1.SetToolTip(this.rdbBodyPaintSolid, "Solid");
            this.rdbBodyPaintSolid.CheckedChanged += new System.EventHandler(this.OptionControl_CheckedChanged);
            // 
            // rdbBodyPaintAir
            // 
            this.rdbBodyPaintAir.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBodyPaintAir.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbBodyPaintAir.Image = ((System.Drawing.Image)(resources.GetObject("rdbBodyPaintAir.Image")));
            this.rdbBodyPaintAir.Location = new System.Drawing.Point(31, 8);
            this.rdbBodyPaintAir.Name = "rdbBodyPaintAir";
            this.rdbBodyPaintAir.Size = new System.Drawing.Size(24, 24);
            this.rdbBodyPaintAir.TabIndex = 88;
            this.toolTip1.SetToolTip(this.rdbBodyPaintAir, "Air");
            this.rdbBodyPaintAir.CheckedChanged += new System.EventHandler(this.OptionControl_CheckedChanged);
            // 
            // gbxPaint
            // 
            this.gbxPaint.Controls.Add(this.cbxMaintainBrightness);
            this.gbxPaint.Controls.Add(this.ptxStamp);
            this.gbxPaint.Controls.Add(this.cbxPaintStamp);
            this.gbxPaint.Controls.Add(this.cbxCreateStamp);
            this.gbxPaint.Controls.Add(this.lblCustPaintColorSelected);
            this.gbxPaint.Controls.Add(this.gbxColor);
            this.gbxPaint.Controls.Add(this.cbxFindColor);
            this.gbxPaint.Location = new System.Drawing.Point(8, 288);
            this.gbxPaint.Name = "gbxPaint";
            this.gbxPaint.Size = new System.Drawing.Size(176, 204);
            this.gbxPaint.TabIndex = 2;
            this.gbxPaint.TabStop = false;
            // 
            // cbxMaintainBrightness
            // 
            this.cbxMaintainBrightness.Location = new System.Drawing.Point(20, 16);
            this.cbxMaintainBrightness.Name = "cbxMaintainBrightness";
            this.cbxMaintainBrightness.Size = new System.Drawing.Size(137, 16);
            this.cbxMaintainBrightness.TabIndex = 167;
            this.cbxMaintainBrightness.Text = "Maintain brightness";
            // 
            // ptxStamp
            // 
            this.ptxStamp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ptxStamp.Location = new System.Drawing.Point(112, 40);
            this.ptxStamp.Name = "ptxStamp";
            this.ptxStamp.Size = new System.Drawing.Size(44, 44);
            this.ptxStamp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ptxStamp.TabIndex = 166;
            this.ptxStamp.TabStop = false;
            // 
            // cbxPaintStamp
            // 
            this.cbxPaintStamp.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPaintStamp.Location = new System.Drawing.Point(16, 64);
            this.cbxPaintStamp.Name = "cbxPaintStamp";
            this.cbxPaintStamp.Size = new System.Drawing.Size(87, 20);
            this.cbxPaintStamp.TabIndex = 165;
            this.cbxPaintStamp.TabStop = false;
            this.cbxPaintStamp.Text = "Paint Stamp";
            this.cbxPaintStamp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxPaintStamp.CheckedChanged += new System.EventHandler(this.cbxFindColor_CheckedChanged);
            // 
            // cbxCreateStamp
            // 
            this.cbxCreateStamp.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreateStamp.Location = new System.Drawing.Point(16, 40);
            this.cbxCreateStamp.Name = "cbxCreateStamp";
            this.cbxCreateStamp.Size = new System.Drawing.Size(87, 20);
            this.cbxCreateStamp.TabIndex = 164;
            this.cbxCreateStamp.TabStop = false;
            this.cbxCreateStamp.Text = "Create Stamp";
            this.cbxCreateStamp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxCreateStamp, "Shift + X");
            this.cbxCreateStamp.CheckedChanged += new System.EventHandler(this.cbxFindColor_CheckedChanged);
            // 
            // lblCustPaintColorSelected
            // 
            this.lblCustPaintColorSelected.BackColor = System.Drawing.Color.RoyalBlue;
            this.lblCustPaintColorSelected.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustPaintColorSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustPaintColorSelected.Location = new System.Drawing.Point(8, 100);
            this.lblCustPaintColorSelected.Name = "lblCustPaintColorSelected";
            this.lblCustPaintColorSelected.Size = new System.Drawing.Size(24, 16);
            this.lblCustPaintColorSelected.TabIndex = 162;
            this.lblCustPaintColorSelected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbxColor
            // 
            this.gbxColor.Controls.Add(this.lblCustColor24);
            this.gbxColor.Controls.Add(this.lblCustColor23);
            this.gbxColor.Controls.Add(this.lblCustColor22);
            this.gbxColor.Controls.Add(this.lblCustColor21);
            this.gbxColor.Controls.Add(this.lblCustColor20);
            this.gbxColor.Controls.Add(this.lblCustColor19);
            this.gbxColor.Controls.Add(this.lblCustColorHighlight);
            this.gbxColor.Controls.Add(this.lblCustColor18);
            this.gbxColor.Controls.Add(this.lblCustColor17);
            this.gbxColor.Controls.Add(this.lblCustColor16);
            this.gbxColor.Controls.Add(this.lblCustColor15);
            this.gbxColor.Controls.Add(this.lblCustColor14);
            this.gbxColor.Controls.Add(this.lblCustColor13);
            this.gbxColor.Controls.Add(this.lblCustColor12);
            this.gbxColor.Controls.Add(this.lblCustColor11);
            this.gbxColor.Controls.Add(this.lblCustColor10);
            this.gbxColor.Controls.Add(this.lblCustColor9);
            this.gbxColor.Controls.Add(this.lblCustColor8);
            this.gbxColor.Controls.Add(this.lblCustColor7);
            this.gbxColor.Controls.Add(this.lblCustColor6);
            this.gbxColor.Controls.Add(this.lblCustColor5);
            this.gbxColor.Controls.Add(this.lblCustColor4);
            this.gbxColor.Controls.Add(this.lblCustColor3);
            this.gbxColor.Controls.Add(this.lblCustColor2);
            this.gbxColor.Controls.Add(this.lblCustColor1);
            this.gbxColor.Location = new System.Drawing.Point(8, 116);
            this.gbxColor.Name = "gbxColor";
            this.gbxColor.Size = new System.Drawing.Size(160, 85);
            this.gbxColor.TabIndex = 145;
            this.gbxColor.TabStop = false;
            // 
            // lblCustColor24
            // 
            this.lblCustColor24.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor24.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor24.Location = new System.Drawing.Point(129, 64);
            this.lblCustColor24.Name = "lblCustColor24";
            this.lblCustColor24.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor24.TabIndex = 180;
            this.lblCustColor24.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor23
            // 
            this.lblCustColor23.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor23.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor23.Location = new System.Drawing.Point(105, 64);
            this.lblCustColor23.Name = "lblCustColor23";
            this.lblCustColor23.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor23.TabIndex = 179;
            this.lblCustColor23.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor22
            // 
            this.lblCustColor22.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor22.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor22.Location = new System.Drawing.Point(81, 64);
            this.lblCustColor22.Name = "lblCustColor22";
            this.lblCustColor22.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor22.TabIndex = 178;
            this.lblCustColor22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor21
            // 
            this.lblCustColor21.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor21.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor21.Location = new System.Drawing.Point(57, 64);
            this.lblCustColor21.Name = "lblCustColor21";
            this.lblCustColor21.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor21.TabIndex = 177;
            this.lblCustColor21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor20
            // 
            this.lblCustColor20.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor20.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor20.Location = new System.Drawing.Point(33, 64);
            this.lblCustColor20.Name = "lblCustColor20";
            this.lblCustColor20.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor20.TabIndex = 176;
            this.lblCustColor20.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor19
            // 
            this.lblCustColor19.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor19.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor19.Location = new System.Drawing.Point(9, 64);
            this.lblCustColor19.Name = "lblCustColor19";
            this.lblCustColor19.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor19.TabIndex = 175;
            this.lblCustColor19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColorHighlight
            // 
            this.lblCustColorHighlight.BackColor = System.Drawing.Color.DimGray;
            this.lblCustColorHighlight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCustColorHighlight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColorHighlight.Location = new System.Drawing.Point(-8, -4);
            this.lblCustColorHighlight.Name = "lblCustColorHighlight";
            this.lblCustColorHighlight.Size = new System.Drawing.Size(26, 20);
            this.lblCustColorHighlight.TabIndex = 174;
            this.lblCustColorHighlight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor18
            // 
            this.lblCustColor18.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor18.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor18.Location = new System.Drawing.Point(129, 46);
            this.lblCustColor18.Name = "lblCustColor18";
            this.lblCustColor18.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor18.TabIndex = 173;
            this.lblCustColor18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor17
            // 
            this.lblCustColor17.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor17.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor17.Location = new System.Drawing.Point(105, 46);
            this.lblCustColor17.Name = "lblCustColor17";
            this.lblCustColor17.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor17.TabIndex = 172;
            this.lblCustColor17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor16
            // 
            this.lblCustColor16.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor16.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor16.Location = new System.Drawing.Point(81, 46);
            this.lblCustColor16.Name = "lblCustColor16";
            this.lblCustColor16.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor16.TabIndex = 171;
            this.lblCustColor16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor15
            // 
            this.lblCustColor15.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor15.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor15.Location = new System.Drawing.Point(57, 46);
            this.lblCustColor15.Name = "lblCustColor15";
            this.lblCustColor15.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor15.TabIndex = 170;
            this.lblCustColor15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor14
            // 
            this.lblCustColor14.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor14.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor14.Location = new System.Drawing.Point(33, 46);
            this.lblCustColor14.Name = "lblCustColor14";
            this.lblCustColor14.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor14.TabIndex = 169;
            this.lblCustColor14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor13
            // 
            this.lblCustColor13.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor13.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor13.Location = new System.Drawing.Point(9, 46);
            this.lblCustColor13.Name = "lblCustColor13";
            this.lblCustColor13.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor13.TabIndex = 168;
            this.lblCustColor13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor12
            // 
            this.lblCustColor12.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor12.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor12.Location = new System.Drawing.Point(129, 28);
            this.lblCustColor12.Name = "lblCustColor12";
            this.lblCustColor12.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor12.TabIndex = 167;
            this.lblCustColor12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor11
            // 
            this.lblCustColor11.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor11.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor11.Location = new System.Drawing.Point(105, 28);
            this.lblCustColor11.Name = "lblCustColor11";
            this.lblCustColor11.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor11.TabIndex = 166;
            this.lblCustColor11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor10
            // 
            this.lblCustColor10.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor10.Location = new System.Drawing.Point(81, 28);
            this.lblCustColor10.Name = "lblCustColor10";
            this.lblCustColor10.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor10.TabIndex = 165;
            this.lblCustColor10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor9
            // 
            this.lblCustColor9.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor9.Location = new System.Drawing.Point(57, 28);
            this.lblCustColor9.Name = "lblCustColor9";
            this.lblCustColor9.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor9.TabIndex = 164;
            this.lblCustColor9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor8
            // 
            this.lblCustColor8.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor8.Location = new System.Drawing.Point(33, 28);
            this.lblCustColor8.Name = "lblCustColor8";
            this.lblCustColor8.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor8.TabIndex = 163;
            this.lblCustColor8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor7
            // 
            this.lblCustColor7.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor7.Location = new System.Drawing.Point(9, 28);
            this.lblCustColor7.Name = "lblCustColor7";
            this.lblCustColor7.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor7.TabIndex = 162;
            this.lblCustColor7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor6
            // 
            this.lblCustColor6.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor6.Location = new System.Drawing.Point(129, 10);
            this.lblCustColor6.Name = "lblCustColor6";
            this.lblCustColor6.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor6.TabIndex = 161;
            this.lblCustColor6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor5
            // 
            this.lblCustColor5.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor5.Location = new System.Drawing.Point(105, 10);
            this.lblCustColor5.Name = "lblCustColor5";
            this.lblCustColor5.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor5.TabIndex = 160;
            this.lblCustColor5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor4
            // 
            this.lblCustColor4.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor4.Location = new System.Drawing.Point(81, 10);
            this.lblCustColor4.Name = "lblCustColor4";
            this.lblCustColor4.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor4.TabIndex = 159;
            this.lblCustColor4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor3
            // 
            this.lblCustColor3.BackColor = System.Drawing.Color.Green;
            this.lblCustColor3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor3.Location = new System.Drawing.Point(57, 10);
            this.lblCustColor3.Name = "lblCustColor3";
            this.lblCustColor3.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor3.TabIndex = 158;
            this.lblCustColor3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor2
            // 
            this.lblCustColor2.BackColor = System.Drawing.Color.Yellow;
            this.lblCustColor2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor2.Location = new System.Drawing.Point(33, 10);
            this.lblCustColor2.Name = "lblCustColor2";
            this.lblCustColor2.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor2.TabIndex = 157;
            this.lblCustColor2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor1
            // 
            this.lblCustColor1.BackColor = System.Drawing.Color.Red;
            this.lblCustColor1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor1.Location = new System.Drawing.Point(9, 10);
            this.lblCustColor1.Name = "lblCustColor1";
            this.lblCustColor1.Size = new System.Drawing.Size(22, 16);
            this.lblCustColor1.TabIndex = 156;
            this.lblCustColor1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxFindColor
            // 
            this.cbxFindColor.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFindColor.ImageIndex = 0;
            this.cbxFindColor.ImageList = this.imageList1;
            this.cbxFindColor.Location = new System.Drawing.Point(40, 92);
            this.cbxFindColor.Name = "cbxFindColor";
            this.cbxFindColor.Size = new System.Drawing.Size(24, 24);
            this.cbxFindColor.TabIndex = 163;
            this.cbxFindColor.TabStop = false;
            this.cbxFindColor.CheckedChanged += new System.EventHandler(this.cbxFindColor_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(33, 56);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(68, 16);
            this.label5.TabIndex = 138;
            this.label5.Text = "Paint weight";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxPainthrough
            // 
            this.cbxPainthrough.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxPainthrough.Location = new System.Drawing.Point(43, 102);
            this.cbxPainthrough.Name = "cbxPainthrough";
            this.cbxPainthrough.Size = new System.Drawing.Size(95, 16);
            this.cbxPainthrough.TabIndex = 139;
            this.cbxPainthrough.Text = "Paint through";
            // 
            // nudVertexPaintIncreament
            // 
            this.nudVertexPaintIncreament.DecimalPlaces = 3;
            this.nudVertexPaintIncreament.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudVertexPaintIncreament.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudVertexPaintIncreament.InterceptArrowKeys = false;
            this.nudVertexPaintIncreament.Location = new System.Drawing.Point(105, 56);
            this.nudVertexPaintIncreament.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudVertexPaintIncreament.Name = "nudVertexPaintIncreament";
            this.nudVertexPaintIncreament.Size = new System.Drawing.Size(52, 20);
            this.nudVertexPaintIncreament.TabIndex = 140;
            this.nudVertexPaintIncreament.Value = new decimal(new int[] {
            10,
            0,
            0,
            131072});
            // 
            // rdbPaintBrush2
            // 
            this.rdbPaintBrush2.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush2.Checked = true;
            this.rdbPaintBrush2.ImageIndex = 2;
            this.rdbPaintBrush2.ImageList = this.imageList;
            this.rdbPaintBrush2.Location = new System.Drawing.Point(84, 238);
            this.rdbPaintBrush2.Name = "rdbPaintBrush2";
            this.rdbPaintBrush2.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush2.TabIndex = 65;
            this.rdbPaintBrush2.TabStop = true;
            this.rdbPaintBrush2.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
            // 
            // rdbPaintBrush1
            // 
            this.rdbPaintBrush1.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush1.ImageIndex = 1;
            this.rdbPaintBrush1.ImageList = this.imageList;
            this.rdbPaintBrush1.Location = new System.Drawing.Point(60, 238);
            this.rdbPaintBrush1.Name = "rdbPaintBrush1";
            this.rdbPaintBrush1.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush1.TabIndex = 69;
            this.rdbPaintBrush1.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
            // 
            // rdbPaintBrush5
            // 
            this.rdbPaintBrush5.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush5.ImageIndex = 5;
            this.rdbPaintBrush5.ImageList = this.imageList;
            this.rdbPaintBrush5.Location = new System.Drawing.Point(156, 238);
            this.rdbPaintBrush5.Name = "rdbPaintBrush5";
            this.rdbPaintBrush5.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush5.TabIndex = 66;
            this.rdbPaintBrush5.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
            // 
            // rdbPaintBrush3
            // 
            this.rdbPaintBrush3.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush3.ImageIndex = 3;
            this.rdbPaintBrush3.ImageList = this.imageList;
            this.rdbPaintBrush3.Location = new System.Drawing.Point(108, 238);
            this.rdbPaintBrush3.Name = "rdbPaintBrush3";
            this.rdbPaintBrush3.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush3.TabIndex = 68;
            this.rdbPaintBrush3.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
            // 
            // rdbPaintBrush4
            // 
            this.rdbPaintBrush4.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush4.ImageIndex = 4;
            this.rdbPaintBrush4.ImageList = this.imageList;
            this.rdbPaintBrush4.Location = new System.Drawing.Point(132, 238);
            this.rdbPaintBrush4.Name = "rdbPaintBrush4";
            this.rdbPaintBrush4.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush4.TabIndex = 67;
            this.rdbPaintBrush4.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
            // 
            // TextureBrushPaintCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "TextureBrushPaintCtrl";
            this.Size = new System.Drawing.Size(752, 510);
            this.Load += new System.EventHandler(this.TextureBrushPaintCtrl_Load);
            this.gbxMain.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.gbxBrite.ResumeLayout(false);
            this.panelBriteParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudBrite)).EndInit();
            this.gbxBlur.ResumeLayout(false);
            this.gbxBlurInTexture.ResumeLayout(false);
            this.gbxAlpha.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelAlphaParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudAlpha)).EndInit();
            this.panelBrightnessParent.ResumeLayout(false);
            this.groupBox31.ResumeLayout(false);
            this.gbxPaint.ResumeLayout(false);
            this.gbxColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudVertexPaintIncreament)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Events

         /// <summary>
         /// Acts only if the button is released inside the label, so a drag that ends elsewhere
         /// does not open the picker. It selects the swatch first, so the picker edits that swatch.
         /// </summary>
         private void CustColorLabel_MouseUp(Object sender, MouseEventArgs e)
         {
             Label lbl = (Label)sender;
             Rectangle rect = new Rectangle(new Point(0, 0), new Size(lbl.Width, lbl.Height));
             if (rect.Contains(e.X, e.Y))
             {
                 SetColorFromLabel(lbl);
                 SelectColorFromDialog();
             }
         }

         /// <summary>
         /// Accepts only a dragged Label, which is what CustColorLabel_MouseMove starts. Any other
         /// data is refused.
         /// </summary>
         private void CustColorLabel_DragEnter(Object sender, DragEventArgs e)
         {
             if (e.Data.GetDataPresent(typeof(Label)))
             {
                 e.Effect = DragDropEffects.Move;
             }
             else
             {
                 e.Effect = DragDropEffects.None;
             }
         }

         /// <summary>
         /// Dropping a swatch on another copies its color only when R, G or B differ; alpha is not
         /// compared, so a drop that changes only alpha does nothing. If the target is the selected
         /// swatch, the selected-color label is refreshed. Dropping a swatch on itself just selects
         /// it.
         /// </summary>
         private void CustColorLabel_DragDrop(Object sender, DragEventArgs e)
         {
             Label sourceLbl = (Label)e.Data.GetData(typeof(Label));
             Label destinationLbl = (Label)sender;
             if (destinationLbl != sourceLbl)
             {
                 Color newColor = sourceLbl.BackColor;
                 if (destinationLbl.BackColor.R != newColor.R ||
                     destinationLbl.BackColor.G != newColor.G ||
                     destinationLbl.BackColor.B != newColor.B)
                 {
                     destinationLbl.BackColor = newColor;
                     if (onColorChanged != null)
                     {
                         onColorChanged();
                     }
                     if (destinationLbl.BorderStyle == BorderStyle.FixedSingle)
                     {
                         SetColorFromLabel(destinationLbl);
                     }
                 }
             }
             else
             {
                 SetColorFromLabel(destinationLbl);
             }
         }

         /// <summary>
         /// A drag starts only once the pointer leaves the label with the left button held. Small
         /// moves inside it still count as a click for CustColorLabel_MouseUp.
         /// </summary>
         private void CustColorLabel_MouseMove(Object sender, MouseEventArgs e)
         {
             if (e.Button == MouseButtons.Left)
             {
                 Rectangle rect = new Rectangle(new Point(0, 0), ((Control)sender).Size);
                 if (!rect.Contains(e.X, e.Y))
                 {
                     ((Control)sender).DoDragDrop((Control)sender, DragDropEffects.Move);
                 }
             }
         }

         /// <summary>
         /// Takes ownership of the bitmap: it is rescaled to the picture box, and the original is
         /// disposed. Pixels outside the inscribed circle are set to black. With the 44×44 box,
         /// w=h=r=22, so pixel (0,0) has d≈31.1 &gt; 22 and turns black, while (22,0) has d=22 and
         /// is kept. Both loops and h use the width, which matches this square box. A null bitmap
         /// clears the image. The previous image is disposed before the new one is assigned.
         /// </summary>
         public void SetStampImage(Bitmap bitmap)
         {
             if (bitmap != null)
             {
                 Bitmap newBitmap = new Bitmap(bitmap, ptxStamp.Size);
                 bitmap.Dispose();
                 bitmap = newBitmap; //now bitmap size match the stamp obj size.
                 //Color Trans -Start
                 float w, h, r;
                 w = ptxStamp.Size.Width / 2f;
                 h = ptxStamp.Size.Width / 2f;
                 r = ptxStamp.Size.Width / 2f;
                 for (int i = 0; i < ptxStamp.Size.Width; i++)
                 {
                     for (int j = 0; j < ptxStamp.Size.Width; j++)
                     {
                         float dx = i - w;
                         float dy = j - h;
                         float d = (float)Math.Sqrt(dx * dx + dy * dy);
                         if (d > r)
                         {
                             bitmap.SetPixel(i, j, Color.Black);
                         }
                     }
                 }
                 //Color Trans -End
             }
             if (ptxStamp.Image != null)
             {
                 ptxStamp.Image.Dispose();
             }
             ptxStamp.Image = bitmap;
         }

         /// <summary>
         /// In Color mode, the new color replaces the selected swatch, and onColorChanged fires
         /// only when the color differs. In Brite mode, it shows the color's brightness with two
         /// decimals, for example 0.50. In Alpha or Blur mode it does nothing.
         /// </summary>
         public void SetColor(Color color)
         {
             if (cbxColor.Checked)
             {
                 Label lbl = null;
                 foreach (Label label in custColorLabels)
                 {
                     if (label.BorderStyle == BorderStyle.FixedSingle)
                     {
                         lbl = label;
                         break;
                     }
                 }
                 if (lbl != null && lbl.BackColor != color)
                 {
                     lbl.BackColor = color;
                     SetColorFromLabel(lbl);
                     if (onColorChanged != null)
                     {
                         onColorChanged();
                     }
                 }
             }
             else if (cbxBrite.Checked)
             {
                 float brite = color.GetBrightness();
                 lblBrite.Text = brite.ToString("f2");
             }
         }

         /// <summary>
         /// Needs both a selected swatch and a setCustomColor handler, otherwise it does nothing. A
         /// canceled or unchanged result leaves the swatch and listeners untouched.
         /// </summary>
         private void SelectColorFromDialog()
         {           
             Label lbl = null;
             foreach (Label label in custColorLabels)
             {
                 if (label.BorderStyle == BorderStyle.FixedSingle)
                 {
                     lbl = label;
                     break;
                 }
             }
             if (lbl != null && setCustomColor != null)
             {
                 bool canceled;
                 Color color;
                 setCustomColor(lbl.BackColor, out canceled, out color);
                 if (!canceled && lbl.BackColor != color)
                 {
                     lbl.BackColor = color;
                     SetColorFromLabel(lbl);
                     if (onColorChanged != null)
                     {
                         onColorChanged();
                     }
                 }
             }
         }

         /// <summary>
         /// Resets every swatch border, so afterwards exactly one swatch has the FixedSingle marker
         /// that the other methods search for. The highlight label is 26×20 against a 22×16 swatch,
         /// so placing it 2 pixels up and left and bringing the swatch to the front leaves a
         /// 2-pixel frame on each side.
         /// </summary>
         private void SetColorFromLabel(Label lbl)
         {
             foreach (Object obj in custColorLabels)
             {
                 ((Label)obj).BorderStyle = BorderStyle.Fixed3D; 
             }
             lbl.BorderStyle = BorderStyle.FixedSingle;
             lblCustColorHighlight.Location = new Point(lbl.Location.X - 2, lbl.Location.Y - 2);
             lbl.BringToFront();
             lblCustPaintColorSelected.BackColor = lbl.BackColor;
         }

         /// <summary>
         /// Returns the 24 swatch colors as ARGB ints in palette order; SetColors accepts the same
         /// layout.
         /// </summary>
         public int[] GetColors()
         {
             int[] colors = new int[custColorLabels.Count];
             for (int i = 0; i < custColorLabels.Count; i++)
             {
                 Label lbl = (Label)custColorLabels[i];
                 colors[i] = lbl.BackColor.ToArgb();
             }

             return colors;
         }

         /// <summary>
         /// A non-null array needs at least 24 entries, or indexing throws. A null array resets
         /// every swatch to gray. The selection marker stays on the same swatch; only the
         /// selected-color label is updated.
         /// </summary>
         public void SetColors(int[] colors)
         {
             if (colors != null)
             {
                 for (int i = 0; i < custColorLabels.Count; i++)
                 {
                     Label lbl = (Label)custColorLabels[i];
                     lbl.BackColor = Color.FromArgb(colors[i]);
                     if (lbl.BorderStyle == BorderStyle.FixedSingle)
                     {
                         lblCustPaintColorSelected.BackColor = lbl.BackColor;
                     }
                 }
             }
             else
             {
                 for (int i = 0; i < custColorLabels.Count; i++)
                 {
                     Label lbl = (Label)custColorLabels[i];
                     lbl.BackColor = Color.Gray;
                     if (lbl.BorderStyle == BorderStyle.FixedSingle)
                     {
                         lblCustPaintColorSelected.BackColor = lbl.BackColor;
                     }
                 }
             }
         }


        /// <summary>
        /// Reacts only to the radio that becomes checked, so the one being unchecked in the same
        /// switch does not call setCursor a second time.
        /// </summary>
        private void rdbPaintBrush4_CheckedChanged(object sender, System.EventArgs e)
        {
            if (((RadioButton)sender).Checked && setCursor != null)
            {
                setCursor();
            }
        }

        /// <summary>
        /// Find Color, Create Stamp and Paint Stamp are mutually exclusive, but all three may be
        /// off. Unchecking the others re-enters this handler on the unchecked path, which only
        /// refreshes the visuals below. The find button shows image 1 when on and image 0 when off.
        /// The stamp buttons turn yellow when on and take their parent's color when off.
        /// </summary>
        private void cbxFindColor_CheckedChanged(object sender, System.EventArgs e)
        {
 
            if (((CheckBox)sender).Checked)
            {
                if (sender == cbxFindColor)
                {
                    cbxCreateStamp.Checked = false;
                    cbxPaintStamp.Checked = false;
                }
                else if (sender == cbxCreateStamp)
                {
                    cbxFindColor.Checked = false;
                    cbxPaintStamp.Checked = false;
                }
                else if (sender == cbxPaintStamp)
                {
                    cbxFindColor.Checked = false;
                    cbxCreateStamp.Checked = false;
                }
            }
            if (cbxFindColor.Checked)
            {
                cbxFindColor.ImageIndex = 1;
            }
            else
            {
                cbxFindColor.ImageIndex = 0;
            }

            if (cbxCreateStamp.Checked)
            {
                cbxCreateStamp.BackColor = Color.Yellow;
            }
            else
            {
                cbxCreateStamp.BackColor = cbxCreateStamp.Parent.BackColor;
            }

            if (cbxPaintStamp.Checked)
            {
                cbxPaintStamp.BackColor = Color.Yellow;
            }
            else
            {
                cbxPaintStamp.BackColor = cbxPaintStamp.Parent.BackColor;
            }
 
        }

        /// <summary>
        /// Shows image 1 of imageList1 when on and image 0 when off, the same toggle used for Find
        /// Color.
        /// </summary>
        private void cbxFindBrite_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxFindBrite.Checked)
            {
                cbxFindBrite.ImageIndex = 1;
            }
            else
            {
                cbxFindBrite.ImageIndex = 0;
            }
        }

        /// <summary>
        /// Shrinks the control to a single 192-pixel column and stacks the Alpha, Blur and Brite
        /// groups on gbxPaint's position. Calling the mode handler with a null sender only syncs
        /// which group is visible, without changing any mode.
        /// </summary>
        private void TextureBrushPaintCtrl_Load(object sender, EventArgs e)
        {
            this.Size = new System.Drawing.Size(192, 496);
            gbxMain.Size = this.Size;
            gbxAlpha.Location = gbxPaint.Location;
            gbxBlur.Location = gbxPaint.Location;
            gbxBrite.Location = gbxPaint.Location;
            cbxAlpha_CheckedChanged(null, null);
        }

        /// <summary>
        /// The 3×3 preview is a checkerboard: the odd-numbered labels are a mix of black and blue,
        /// and the even-numbered ones a mix of white and blue. Both mixes are weighted by the
        /// current opacity through ColorOperator.Lerp.
        /// </summary>
        private void OnAlphaValueChanged()
        {
            float alpha = Opacity;
            Color blue = Color.Blue;
            Color c1 = ColorOperator.Lerp(Color.Black, blue, alpha);
            Color c2 = ColorOperator.Lerp(Color.White, blue, alpha);
            lblAlpha1.BackColor = c1;
            lblAlpha3.BackColor = c1;
            lblAlpha5.BackColor = c1;
            lblAlpha7.BackColor = c1;
            lblAlpha9.BackColor = c1;
            lblAlpha2.BackColor = c2;
            lblAlpha4.BackColor = c2;
            lblAlpha6.BackColor = c2;
            lblAlpha8.BackColor = c2;
        }

        /// <summary>
        /// Each mode button is restyled first. After that, only a focused sender, meaning a user
        /// click, forces itself checked and the other three off. Programmatic unchecks re-enter
        /// here without focus and so do not cascade. A click on the active mode briefly unchecks it
        /// and then forces it back on, so a click can never leave no mode selected. Each click also
        /// turns off Find Color and Find Brite. Group visibility then follows the mode buttons.
        /// </summary>
        private void cbxAlpha_CheckedChanged(object sender, System.EventArgs e)
        {
            AnimationDesignForm.cbxSubOperation_CheckedChanged(cbxColor, e);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(cbxAlpha, e);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(cbxBlur, e);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(cbxBrite, e);
                if (sender == cbxColor && cbxColor.Focused)
                {
                    cbxColor.Checked = true;
                    cbxAlpha.Checked = false;
                    cbxBlur.Checked = false;
                    cbxBrite.Checked = false;

                    cbxFindColor.Checked = false;
                    cbxFindBrite.Checked = false;
                }
                else if (sender == cbxAlpha && cbxAlpha.Focused)
                {
                    cbxColor.Checked = false;
                    cbxAlpha.Checked = true;
                    cbxBlur.Checked = false;
                    cbxBrite.Checked = false;

                    cbxFindColor.Checked = false;
                    cbxFindBrite.Checked = false;
                }
                else if (sender == cbxBlur && cbxBlur.Focused)
                {
                    cbxColor.Checked = false;
                    cbxAlpha.Checked = false;
                    cbxBlur.Checked = true;
                    cbxBrite.Checked = false;
              
                    cbxFindColor.Checked = false;
                    cbxFindBrite.Checked = false;
                }
                else if (sender == cbxBrite && cbxBrite.Focused)
                {
                    cbxColor.Checked = false;
                    cbxAlpha.Checked = false;
                    cbxBlur.Checked = false;
                    cbxBrite.Checked = true;

                    cbxFindColor.Checked = false;
                    cbxFindBrite.Checked = false;
                }
            gbxPaint.Visible = cbxColor.Checked;
            gbxAlpha.Visible = cbxAlpha.Checked;
            gbxBlur.Visible = cbxBlur.Checked;
            gbxBrite.Visible = cbxBrite.Checked;
        }



        /// <summary>
        /// Keeps at least one blur channel on: clearing the last one re-checks Colors.
        /// </summary>
        private void cbxBlurAlpha_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!cbxBlurAlpha.Checked && !cbxBlurColors.Checked)
            {
                cbxBlurColors.Checked = true;
            }
        }

        /// <summary>
        /// Checking one of the two brightness limits clears the other, so they are never both on;
        /// both may be off.
        /// </summary>
        private void cbxNoBriteIncreasing_CheckedChanged(object sender, System.EventArgs e)
        {
            if (sender == cbxNoBriteDecreasing && cbxNoBriteDecreasing.Checked)
            {
                cbxNoBriteIncreasing.Checked = false;
            }
            if (sender == cbxNoBriteIncreasing && cbxNoBriteIncreasing.Checked)
            {
                cbxNoBriteDecreasing.Checked = false;
            }
        }


        /// <summary>
        /// Applies the main form's shared checked/unchecked styling, using GreenYellow.
        /// </summary>
        private void OptionControl_CheckedChanged(object sender, System.EventArgs e)
        {
            AnimationDesignForm.cbxSubOperation_CheckedChanged(sender, e, Color.GreenYellow);
        }

        /// <summary>
        /// Both source radios route here. The sampling settings are enabled only when adjacent
        /// texture pixels are chosen.
        /// </summary>
        private void rdbUsePixelsInsideBrushForBlur_CheckedChanged(object sender, System.EventArgs e)
        {
            gbxBlurInTexture.Enabled = rdbUseAdjPixelsForBlur.Checked;
        }

        /// <summary>
        /// The same exclusivity rule as cbxNoBriteIncreasing_CheckedChanged, applied to the two
        /// blur brightness limits.
        /// </summary>
        private void cbxNoBriteIncreasingBlur_CheckedChanged(object sender, System.EventArgs e)
        {
            if (sender == cbxNoBriteDecreasingBlur && cbxNoBriteDecreasingBlur.Checked)
            {
                cbxNoBriteIncreasingBlur.Checked = false;
            }
            if (sender == cbxNoBriteIncreasingBlur && cbxNoBriteIncreasingBlur.Checked)
            {
                cbxNoBriteDecreasingBlur.Checked = false;
            }
        }
        #endregion


    }
}
