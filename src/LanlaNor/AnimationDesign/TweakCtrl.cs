/*
 * Builds the option panel for the vertex brush tools. A column of button-style radio buttons picks
 * one brush mode, and one weight spinner and slider pair, a brush-style pair and a curve preview
 * adjust that mode. Every per-mode weight property reads and writes the single SmoothWeight field,
 * so switching modes never changes the weight, and the weight controls, the MiscModControl display
 * and the saved settings all see the same number. Mode changes pass through
 * rdbMode_CheckedChanged, which recolors the buttons, shows the matching group box, notifies
 * onModeChanged and pushes the weight outward. The dialog-transfer overrides hide the
 * apply-related controls and keep the mode callback quiet while they switch modes, and the
 * settings overrides store the weights and brush style in a one-row DataTable.
 */
using DevExpress.XtraBars;
using LanlaNor;
using LanlaNor.AnimationDesign;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Tool option panel derived from ToolOptionControl. The host reads its state through the
    /// read-only mode properties and receives actions through the onModeChanged, increaseBrushSize
    /// and decreaseBrushSize delegates.
    /// </summary>
    public class TweakCtrl : ToolOptionControl
    {
        /// <summary>
        /// Each pair links a NumericUpDown with a TrackBar. Only NudTrbPairPushWeight and
        /// NudTrbPairBrushStyle get onValueChanged callbacks in the constructor, so the size pairs
        /// and the expand and smooth weight pairs report nothing to this class.
        /// </summary>
        private NudTrbPair NudTrbPairPushSize;
        private NudTrbPair NudTrbPairPushWeight;

        private NudTrbPair NudTrbPairExplodeSize;
        private NudTrbPair NudTrbPairExplodeWeight;

        private NudTrbPair NudTrbPairSmoothSize;
        private NudTrbPair NudTrbPairSmoothWeight;


        private NudTrbPair NudTrbPairBrushStyle;
        /// <summary>
        /// Reference size for scaling the curve drawing, captured right after InitializeComponent;
        /// at the design width of 52 the scale factor is 1.
        /// </summary>
        private Size curvePanelOriginalSize;

        AnimationDesignForm mainForm;


        VertexModControl parent;      

        public GroupBox gbxMain;
        public RadioButton rdbTweak;
        /// <summary>
        /// The one stored brush weight, starting at 0.5; every mode-specific weight property below
        /// reads and writes this field.
        /// </summary>
        public float SmoothWeight = 0.5F;
        public RadioButton rdbSmooth;
        private GroupBox gbxPull;
        private CheckBox cbxShowCircle;

        public delegate void OnModeChanged();
        /// <summary>
        /// Invoked after a mode radio button changes, unless openingDlg is set; while it is null,
        /// no one is notified.
        /// </summary>
        public OnModeChanged onModeChanged = null;

        private Label label2;
        private Label label3;
        private GroupBox gbxBlow;
        private NumericUpDown nudWeightBlow;
        private TrackBar trbWeightBlow;
        private Label label5;
        private NumericUpDown nudSizeBlow;
        private TrackBar trbSizeBlow;
        private GroupBox gbxSmth;
        private Label label6;
        private NumericUpDown nudWeightSmth;
        private TrackBar trbWeightSmth;
        private Label label7;
        private NumericUpDown nudSizeSmth;
        private TrackBar trbSizeSmth;


        public RadioButton rdbInflate;
        public RadioButton rdbPush;
        private GroupBox gbxExpand;
        private NumericUpDown nudWeightExpand;
        private TrackBar trbWeightExpand;
        private NumericUpDown nudSizeExpand;
        private TrackBar trbSizeExpand;
        private ImageList imageList;
        public RadioButton rdbPaintBrush32Expand;
        public RadioButton rdbPaintBrush48Expand;
        public RadioButton rdbPaintBrush8Expand;
        public RadioButton rdbPaintBrush24Expand;
        public RadioButton rdbPaintBrush16Expand;

        public RadioButton rdbPaintBrush32Smooth;
        public RadioButton rdbPaintBrush48Smooth;
        public RadioButton rdbPaintBrush8Smooth;
        public RadioButton rdbPaintBrush24Smooth;
        public RadioButton rdbPaintBrush16Smooth;
        public Button btnApply;
        public RadioButton rdbPaintBrush5Blow;
        public RadioButton rdbPaintBrush6Blow;
        public RadioButton rdbPaintBrush2Blow;
        public RadioButton rdbPaintBrush4Blow;
        public RadioButton rdbPaintBrush3Blow;
        public RadioButton rdbPaintBrush1Blow;
        private CheckBox cbxCursorControl;
        private Label lblWeight;
        private Label lblIteration;
        private NumericUpDown nudInteration;
        private RadioButton rdbWorldSpace;
        private RadioButton rdbScreenSpace;
        private GroupBox gbxSpace;
        private GroupBox gbxConstraint;
        private RadioButton rdbAxisPlane;
        private RadioButton rdbSingAxis;
        private RadioButton rdbComponentSpace;
        private RadioButton rdbObjectSpace;
        private CheckBox cbxPureVertexNormal;
        private CheckBox cbxReverseEffect;
        private GroupBox groupBox1;
        private RadioButton rdbSubObjectPick;
        private RadioButton rdbPointPick;
        private GroupBox groupBox2;
        private RadioButton rdbSubObjectPickShortcut;
        private RadioButton rdbPointPickShortcut;
        private GroupBox groupBox3;
        private CheckBox cbxSubobjectPickModeDependent;
        public RadioButton rdbMove;
        public RadioButton rdbFlatten;
        public RadioButton rdbCave;
        public RadioButton rdbPull;
        private Button btnDecreaseBrushSize;
        private Button btnIncreaseBrushSize;
        public RadioButton rdbExtend;
        public RadioButton rdbPinch;
        public RadioButton rdbMorph;
        private Label lblBrushStyle;
        private NumericUpDown nudBrushStyle;
        private TrackBar trbBrushStyle;
        private Panel panelBrushCurve;
        private IContainer components;

        public bool Tweak
        {
            get { return rdbTweak.Checked; }
        }

        public bool Pull
        {
            get { return rdbPull.Checked; }
        }

        public bool Push
        {
            get { return rdbPush.Checked; }
        }

        public bool MoveMode
        {
            get { return rdbMove.Checked; }
        }

        public bool Inflate
        {
            get { return rdbInflate.Checked; }
        }

        public bool Cave
        {
            get { return rdbCave.Checked; }
        }

        public bool Smooth
        {
            get { return rdbSmooth.Checked; }
        }

        public bool SmoothUV
        {
            get { return rdbSmoothUV.Checked; }
        }

        /// <summary>
        /// Reports the same button as MoveMode.
        /// </summary>
        public bool TweakMove
        {
            get { return rdbMove.Checked; }
        }

        public bool Flatten
        {
            get { return rdbFlatten.Checked; }
        }

        public bool Pinch
        {
            get { return rdbPinch.Checked; }
        }

        public bool Extend
        {
            get { return rdbExtend.Checked; }
        }

        public bool Morph
        {
            get { return rdbMorph.Checked; }
        }

        public bool PureVertexNormal
        {
            get { return cbxPureVertexNormal.Checked; }
        }

        public bool ReverseEffect
        {
            get { return cbxReverseEffect.Checked; }
        }

        public bool ScrSpace
        {
            get { return rdbScreenSpace.Checked; }
        }

        public bool WorldSpace
        {
            get { return rdbWorldSpace.Checked; }
        }

        public bool ObjectSpace
        {
            get { return rdbObjectSpace.Checked; }
        }

        public bool ComponentSpace
        {
            get { return rdbComponentSpace.Checked; }
        }

        public bool PointPick
        {
            get { return rdbPointPick.Checked; }
        }

        public bool PointPickShortcut
        {
            get { return rdbPointPickShortcut.Checked; }
            // Setting a radio button to false does not check its sibling, so the setter writes
            // both; passing false checks the subobject option.
            set { rdbPointPickShortcut.Checked = value; rdbSubObjectPickShortcut.Checked = !value; }
        }

        public bool SubobjectPickModeDependent
        {
            get { return cbxSubobjectPickModeDependent.Checked; }
            set { cbxSubobjectPickModeDependent.Checked = value; }
        }

        public bool SingleAxisConstraint
        {
            get { return rdbSingAxis.Checked; }
        }

        public int ActionIteration
        {
            // Cast of the spinner's decimal value, which the designer limits to the range 1 to
            // 10000.
            get { return (int)nudInteration.Value; }
        }

        public bool UseCursorControl
        {
            get { return cbxCursorControl.Checked; }
        }

        public bool ShowFallOutCircle
        {
            get { return cbxShowCircle.Checked; }
        }

        public int BlowSize
        {
            get
            {
                // Maps the six blow buttons to 8, 16, 32, 48, 80 and 120, and the first checked
                // one wins. The designer checks none of them, so with none checked the result
                // falls back to 32.
                if (rdbPaintBrush1Blow.Checked) return 8;
                if (rdbPaintBrush2Blow.Checked) return 16;
                if (rdbPaintBrush3Blow.Checked) return 32;
                if (rdbPaintBrush4Blow.Checked) return 48;
                if (rdbPaintBrush5Blow.Checked) return 80;
                if (rdbPaintBrush6Blow.Checked) return 120;

                return 32;
            }

        }

        public int ExpandSize
        {
            get
            {
                // Four explicit sizes; anything else, including no checked button, gives 48. The
                // designer checks the 24 button, so the initial result is 24.
                if (rdbPaintBrush8Expand.Checked) return 8;
                else if (rdbPaintBrush16Expand.Checked) return 16;
                else if (rdbPaintBrush24Expand.Checked) return 24;
                else if (rdbPaintBrush32Expand.Checked) return 32;
                else return 48;
            }
        }

        public int SmthSize
        {
            get
            {
                // Same mapping as ExpandSize over the smooth buttons; the designer also checks the
                // 24 button here.
                if (rdbPaintBrush8Smooth.Checked) return 8;
                else if (rdbPaintBrush16Smooth.Checked) return 16;
                else if (rdbPaintBrush24Smooth.Checked) return 24;
                else if (rdbPaintBrush32Smooth.Checked) return 32;
                else return 48;
            }
        }

        public RadioButton rdbSmoothUV;

        /// <summary>
        /// Each mode weight from here on is an alias of SmoothWeight: setting PullWeight to 0.3
        /// makes MoveWeight, MorphWeight and every other weight read 0.3.
        /// </summary>
        public float MoveWeight
        {
            get
            {
                return SmoothWeight;
            }
            set
            {
                SmoothWeight = value;
            }
        }

        public float InflateWeight
        {
            get
            {
                return SmoothWeight;
            }
            set
            {
                SmoothWeight = value;
            }
        }

        public float CaveWeight
        {
            get
            {
                return SmoothWeight;
            }
            set
            {
                SmoothWeight = value;
            }
        }

        public float PullWeight
        {
            get
            {
                return SmoothWeight;
            }
            set
            {
                SmoothWeight = value;
            }
        }

        public float PushWeight
        {
            get
            {
                return SmoothWeight;
            }
            set
            {
                SmoothWeight = value;
            }
        }


        public float SmoothUVWeight
        {
            get
            {
                return SmoothWeight;
            }
            set
            {
                SmoothWeight = value;
            }
        }

        public float FlattenWeight
        {
            get
            {
                return SmoothWeight;
            }
            set
            {
                SmoothWeight = value;
            }
        }

        public float PinchWeight
        {
            get
            {
                return SmoothWeight;
            }
            set
            {
                SmoothWeight = value;
            }
        }

        public float ExtendWeight
        {
            get
            {
                return SmoothWeight;
            }
            set
            {
                SmoothWeight = value;
            }
        }

        public float MorphWeight
        {
            get
            {
                return SmoothWeight;
            }
            set
            {
                SmoothWeight = value;
            }
        }

        /// <summary>
        /// Truncates the pair's value to int; the designer starts the style at 50 with a maximum of
        /// 100. It works only after the constructor has created NudTrbPairBrushStyle.
        /// </summary>
        public int BrushStyle
        {
            get
            {
                return (int)NudTrbPairBrushStyle.Value;

            }
            set
            {
                NudTrbPairBrushStyle.Value = value;
            }
        }

        AnimationDesignGraphicWindow graphicWindow
        {
            // Casts the form's window to the animation-design type; a window of another type
            // throws InvalidCastException.
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }

        public TweakCtrl(AnimationDesignForm mainForm, VertexModControl parent)
        {
            // Must run first, because every later statement touches the controls it creates.
            InitializeComponent();
            this.mainForm = mainForm;
            mainForm.SetShiftFocusControl(this);

            this.parent = parent;
            this.Visible = false;
            // Shrinks the control from its designer width of 1022 to a single 192-wide column, and
            // makes the main group box match.
            this.Size = new Size(192, 396);
            gbxMain.Size = this.Size;

            // The blow, expand and smooth group boxes start at different designer positions.
            // Moving them onto gbxPull's spot stacks them, so changing Visible swaps one panel for
            // another in place.
            gbxBlow.Location = gbxPull.Location;
            gbxExpand.Location = gbxPull.Location;
            gbxSmth.Location = gbxPull.Location;
            // Only the push weight pair, which RefreshWeightControl keeps visible in every mode,
            // gets a change callback; OnWeightControlValueChanged copies its value into the shared
            // weight.
            NudTrbPairPushSize = new NudTrbPair(nudSizeBlow, trbSizeBlow, 1);
            NudTrbPairPushWeight = new NudTrbPair(nudWeightBlow, trbWeightBlow, 0);
            NudTrbPairPushWeight.onValueChanged = OnWeightControlValueChanged;

            NudTrbPairExplodeSize = new NudTrbPair(nudSizeExpand, trbSizeExpand, 1);
            NudTrbPairExplodeWeight = new NudTrbPair(nudWeightExpand, trbWeightExpand, 1);

            NudTrbPairSmoothSize = new NudTrbPair(nudSizeSmth, trbSizeSmth, 1);
            NudTrbPairSmoothWeight = new NudTrbPair(nudWeightSmth, trbWeightSmth, 1);

            // Changing the style redraws the curve preview and updates MiscModControl through
            // OnBrushStyleValueChanged.
            NudTrbPairBrushStyle = new NudTrbPair(nudBrushStyle, trbBrushStyle, 0);
            NudTrbPairBrushStyle.onValueChanged = OnBrushStyleValueChanged;


            // Each blow-size button recolors through the form's shared helper whenever its check
            // state changes.
            rdbPaintBrush1Blow.CheckedChanged += OptionControl_CheckedChanged;
            rdbPaintBrush2Blow.CheckedChanged += OptionControl_CheckedChanged;
            rdbPaintBrush3Blow.CheckedChanged += OptionControl_CheckedChanged;
            rdbPaintBrush4Blow.CheckedChanged += OptionControl_CheckedChanged;
            rdbPaintBrush5Blow.CheckedChanged += OptionControl_CheckedChanged;
            rdbPaintBrush6Blow.CheckedChanged += OptionControl_CheckedChanged;

            // Runs the coloring helper once for the 48 button at startup; this call only runs the
            // coloring routine and does not set Checked.
            OptionControl_CheckedChanged(rdbPaintBrush4Blow, null);

            // The designer already checked rdbSmooth, so assigning true alone would raise no
            // event. Toggling it off and on raises CheckedChanged, which runs
            // rdbMode_CheckedChanged to build the initial layout.
            rdbSmooth.Checked = false;
            rdbSmooth.Checked = true;

            // Captured after InitializeComponent and before any resize, so DrawBrushCurveCore's
            // scale factor is 1 at the design size.
            this.curvePanelOriginalSize = this.panelBrushCurve.Size;
            panelBrushCurve.Paint += new System.Windows.Forms.PaintEventHandler(panelBrushCurve_Paint);

            CheckBoxTwin.Create(
                     new Control[] {
                        rdbSmooth,
                        rdbPull,
                        rdbInflate,
                        rdbPinch,
                        rdbMorph,
                        rdbSmoothUV,
                        rdbMove,
                        rdbFlatten,rdbPush,
                       rdbCave,rdbExtend,rdbTweak});

                    CheckBoxTwin.Create(new Control[] { btnApply, btnIncreaseBrushSize, btnDecreaseBrushSize });


                    NudResetter.CreateWithNudTwin(new NumericUpDown[] { nudInteration });

        }

        /// <summary>
        /// Every repaint redraws the curve from the current BrushStyle; DrawBrushCurve triggers
        /// this by invalidating the panel.
        /// </summary>
        void panelBrushCurve_Paint(object sender, PaintEventArgs e)
        {
            DrawBrushCurveCore();
        }

        /// <summary>
        /// Graphics obtained from the panel's CreateGraphics, kept until the next draw or Dispose
        /// releases it.
        /// </summary>
        Graphics bitmapGraphics = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The stored Graphics is released only on explicit disposal, and set to null so a
            // later draw does not dispose it a second time.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (bitmapGraphics != null)
                {
                    bitmapGraphics.Dispose();
                    bitmapGraphics = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TweakCtrl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.rdbSmoothUV = new System.Windows.Forms.RadioButton();
            this.rdbMorph = new System.Windows.Forms.RadioButton();
            this.rdbExtend = new System.Windows.Forms.RadioButton();
            this.rdbPinch = new System.Windows.Forms.RadioButton();
            this.rdbCave = new System.Windows.Forms.RadioButton();
            this.rdbPull = new System.Windows.Forms.RadioButton();
            this.cbxReverseEffect = new System.Windows.Forms.CheckBox();
            this.rdbFlatten = new System.Windows.Forms.RadioButton();
            this.rdbMove = new System.Windows.Forms.RadioButton();
            this.gbxSmth = new System.Windows.Forms.GroupBox();
            this.rdbPaintBrush32Smooth = new System.Windows.Forms.RadioButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.cbxPureVertexNormal = new System.Windows.Forms.CheckBox();
            this.rdbPaintBrush48Smooth = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush8Smooth = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush24Smooth = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush16Smooth = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.nudWeightSmth = new System.Windows.Forms.NumericUpDown();
            this.trbWeightSmth = new System.Windows.Forms.TrackBar();
            this.label7 = new System.Windows.Forms.Label();
            this.nudSizeSmth = new System.Windows.Forms.NumericUpDown();
            this.trbSizeSmth = new System.Windows.Forms.TrackBar();
            this.gbxBlow = new System.Windows.Forms.GroupBox();
            this.panelBrushCurve = new System.Windows.Forms.Panel();
            this.lblBrushStyle = new System.Windows.Forms.Label();
            this.nudBrushStyle = new System.Windows.Forms.NumericUpDown();
            this.trbBrushStyle = new System.Windows.Forms.TrackBar();
            this.btnDecreaseBrushSize = new System.Windows.Forms.Button();
            this.btnIncreaseBrushSize = new System.Windows.Forms.Button();
            this.nudInteration = new System.Windows.Forms.NumericUpDown();
            this.lblIteration = new System.Windows.Forms.Label();
            this.cbxCursorControl = new System.Windows.Forms.CheckBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.lblWeight = new System.Windows.Forms.Label();
            this.nudWeightBlow = new System.Windows.Forms.NumericUpDown();
            this.trbWeightBlow = new System.Windows.Forms.TrackBar();
            this.label5 = new System.Windows.Forms.Label();
            this.rdbPaintBrush1Blow = new System.Windows.Forms.RadioButton();
            this.gbxExpand = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudWeightExpand = new System.Windows.Forms.NumericUpDown();
            this.trbWeightExpand = new System.Windows.Forms.TrackBar();
            this.label2 = new System.Windows.Forms.Label();
            this.nudSizeExpand = new System.Windows.Forms.NumericUpDown();
            this.trbSizeExpand = new System.Windows.Forms.TrackBar();
            this.rdbPaintBrush24Expand = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush16Expand = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush32Expand = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush48Expand = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush8Expand = new System.Windows.Forms.RadioButton();
            this.trbSizeBlow = new System.Windows.Forms.TrackBar();
            this.nudSizeBlow = new System.Windows.Forms.NumericUpDown();
            this.gbxPull = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbxSubobjectPickModeDependent = new System.Windows.Forms.CheckBox();
            this.rdbSubObjectPickShortcut = new System.Windows.Forms.RadioButton();
            this.rdbPointPickShortcut = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbSubObjectPick = new System.Windows.Forms.RadioButton();
            this.rdbPointPick = new System.Windows.Forms.RadioButton();
            this.gbxConstraint = new System.Windows.Forms.GroupBox();
            this.rdbAxisPlane = new System.Windows.Forms.RadioButton();
            this.rdbSingAxis = new System.Windows.Forms.RadioButton();
            this.gbxSpace = new System.Windows.Forms.GroupBox();
            this.rdbObjectSpace = new System.Windows.Forms.RadioButton();
            this.rdbComponentSpace = new System.Windows.Forms.RadioButton();
            this.rdbScreenSpace = new System.Windows.Forms.RadioButton();
            this.rdbWorldSpace = new System.Windows.Forms.RadioButton();
            this.cbxShowCircle = new System.Windows.Forms.CheckBox();
            this.rdbSmooth = new System.Windows.Forms.RadioButton();
            this.rdbInflate = new System.Windows.Forms.RadioButton();
            this.rdbPush = new System.Windows.Forms.RadioButton();
            this.rdbTweak = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush5Blow = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush3Blow = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush6Blow = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush4Blow = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush2Blow = new System.Windows.Forms.RadioButton();
            this.gbxMain.SuspendLayout();
            this.gbxSmth.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeightSmth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbWeightSmth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSizeSmth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbSizeSmth)).BeginInit();
            this.gbxBlow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBrushStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbBrushStyle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudInteration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeightBlow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbWeightBlow)).BeginInit();
            this.gbxExpand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeightExpand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbWeightExpand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSizeExpand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbSizeExpand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbSizeBlow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSizeBlow)).BeginInit();
            this.gbxPull.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbxConstraint.SuspendLayout();
            this.gbxSpace.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.rdbSmoothUV);
            this.gbxMain.Controls.Add(this.rdbMorph);
            this.gbxMain.Controls.Add(this.rdbExtend);
            this.gbxMain.Controls.Add(this.rdbPinch);
            this.gbxMain.Controls.Add(this.rdbCave);
            this.gbxMain.Controls.Add(this.rdbPull);
            this.gbxMain.Controls.Add(this.cbxReverseEffect);
            this.gbxMain.Controls.Add(this.rdbFlatten);
            this.gbxMain.Controls.Add(this.rdbMove);
            this.gbxMain.Controls.Add(this.gbxSmth);
            this.gbxMain.Controls.Add(this.gbxBlow);
            this.gbxMain.Controls.Add(this.rdbPaintBrush1Blow);
            this.gbxMain.Controls.Add(this.gbxExpand);
            this.gbxMain.Controls.Add(this.gbxPull);
            this.gbxMain.Controls.Add(this.rdbSmooth);
            this.gbxMain.Controls.Add(this.rdbInflate);
            this.gbxMain.Controls.Add(this.rdbPush);
            this.gbxMain.Controls.Add(this.rdbTweak);
            this.gbxMain.Controls.Add(this.rdbPaintBrush5Blow);
            this.gbxMain.Controls.Add(this.rdbPaintBrush3Blow);
            this.gbxMain.Controls.Add(this.rdbPaintBrush6Blow);
            this.gbxMain.Controls.Add(this.rdbPaintBrush4Blow);
            this.gbxMain.Controls.Add(this.rdbPaintBrush2Blow);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(817, 396);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // rdbSmoothUV
            // 
            this.rdbSmoothUV.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbSmoothUV.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSmoothUV.Location = new System.Drawing.Point(17, 122);
            this.rdbSmoothUV.Name = "rdbSmoothUV";
            this.rdbSmoothUV.Size = new System.Drawing.Size(80, 23);
            this.rdbSmoothUV.TabIndex = 87;
            this.rdbSmoothUV.Text = "RelaxUV";
            this.rdbSmoothUV.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbSmoothUV.CheckedChanged += new System.EventHandler(this.rdbMode_CheckedChanged);
            // 
            // rdbMorph
            // 
            this.rdbMorph.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbMorph.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbMorph.Location = new System.Drawing.Point(17, 100);
            this.rdbMorph.Name = "rdbMorph";
            this.rdbMorph.Size = new System.Drawing.Size(80, 23);
            this.rdbMorph.TabIndex = 86;
            this.rdbMorph.Text = "Morph";
            this.rdbMorph.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbMorph.CheckedChanged += new System.EventHandler(this.rdbMode_CheckedChanged);
            // 
            // rdbExtend
            // 
            this.rdbExtend.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbExtend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbExtend.Location = new System.Drawing.Point(96, 100);
            this.rdbExtend.Name = "rdbExtend";
            this.rdbExtend.Size = new System.Drawing.Size(80, 23);
            this.rdbExtend.TabIndex = 85;
            this.rdbExtend.Text = "Extend";
            this.rdbExtend.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbExtend.CheckedChanged += new System.EventHandler(this.rdbMode_CheckedChanged);
            // 
            // rdbPinch
            // 
            this.rdbPinch.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPinch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPinch.Location = new System.Drawing.Point(17, 78);
            this.rdbPinch.Name = "rdbPinch";
            this.rdbPinch.Size = new System.Drawing.Size(80, 23);
            this.rdbPinch.TabIndex = 84;
            this.rdbPinch.Text = "Pinch";
            this.rdbPinch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbPinch.CheckedChanged += new System.EventHandler(this.rdbMode_CheckedChanged);
            // 
            // rdbCave
            // 
            this.rdbCave.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbCave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbCave.Location = new System.Drawing.Point(96, 78);
            this.rdbCave.Name = "rdbCave";
            this.rdbCave.Size = new System.Drawing.Size(80, 23);
            this.rdbCave.TabIndex = 83;
            this.rdbCave.Text = "Cave";
            this.rdbCave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbCave.CheckedChanged += new System.EventHandler(this.rdbMode_CheckedChanged);
            // 
            // rdbPull
            // 
            this.rdbPull.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPull.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPull.Location = new System.Drawing.Point(17, 34);
            this.rdbPull.Name = "rdbPull";
            this.rdbPull.Size = new System.Drawing.Size(80, 23);
            this.rdbPull.TabIndex = 82;
            this.rdbPull.Text = "Pull";
            this.rdbPull.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbPull.CheckedChanged += new System.EventHandler(this.rdbMode_CheckedChanged);
            // 
            // cbxReverseEffect
            // 
            this.cbxReverseEffect.Location = new System.Drawing.Point(336, 20);
            this.cbxReverseEffect.Name = "cbxReverseEffect";
            this.cbxReverseEffect.Size = new System.Drawing.Size(136, 22);
            this.cbxReverseEffect.TabIndex = 81;
            this.cbxReverseEffect.Text = "Reverse effect";
            this.cbxReverseEffect.Visible = false;
            // 
            // rdbFlatten
            // 
            this.rdbFlatten.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbFlatten.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbFlatten.Location = new System.Drawing.Point(96, 34);
            this.rdbFlatten.Name = "rdbFlatten";
            this.rdbFlatten.Size = new System.Drawing.Size(80, 23);
            this.rdbFlatten.TabIndex = 11;
            this.rdbFlatten.Text = "Flatten";
            this.rdbFlatten.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rdbMove
            // 
            this.rdbMove.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbMove.Location = new System.Drawing.Point(96, 12);
            this.rdbMove.Name = "rdbMove";
            this.rdbMove.Size = new System.Drawing.Size(80, 23);
            this.rdbMove.TabIndex = 10;
            this.rdbMove.Text = "Move";
            this.rdbMove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbMove.CheckedChanged += new System.EventHandler(this.rdbMode_CheckedChanged);
            // 
            // gbxSmth
            // 
            this.gbxSmth.Controls.Add(this.rdbPaintBrush32Smooth);
            this.gbxSmth.Controls.Add(this.cbxPureVertexNormal);
            this.gbxSmth.Controls.Add(this.rdbPaintBrush48Smooth);
            this.gbxSmth.Controls.Add(this.rdbPaintBrush8Smooth);
            this.gbxSmth.Controls.Add(this.rdbPaintBrush24Smooth);
            this.gbxSmth.Controls.Add(this.rdbPaintBrush16Smooth);
            this.gbxSmth.Controls.Add(this.label6);
            this.gbxSmth.Controls.Add(this.nudWeightSmth);
            this.gbxSmth.Controls.Add(this.trbWeightSmth);
            this.gbxSmth.Controls.Add(this.label7);
            this.gbxSmth.Controls.Add(this.nudSizeSmth);
            this.gbxSmth.Controls.Add(this.trbSizeSmth);
            this.gbxSmth.Location = new System.Drawing.Point(566, 48);
            this.gbxSmth.Name = "gbxSmth";
            this.gbxSmth.Size = new System.Drawing.Size(176, 244);
            this.gbxSmth.TabIndex = 9;
            this.gbxSmth.TabStop = false;
            this.gbxSmth.Visible = false;
            // 
            // rdbPaintBrush32Smooth
            // 
            this.rdbPaintBrush32Smooth.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush32Smooth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush32Smooth.ImageIndex = 3;
            this.rdbPaintBrush32Smooth.ImageList = this.imageList;
            this.rdbPaintBrush32Smooth.Location = new System.Drawing.Point(95, 48);
            this.rdbPaintBrush32Smooth.Name = "rdbPaintBrush32Smooth";
            this.rdbPaintBrush32Smooth.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush32Smooth.TabIndex = 72;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            // 
            // cbxPureVertexNormal
            // 
            this.cbxPureVertexNormal.Location = new System.Drawing.Point(20, 172);
            this.cbxPureVertexNormal.Name = "cbxPureVertexNormal";
            this.cbxPureVertexNormal.Size = new System.Drawing.Size(122, 24);
            this.cbxPureVertexNormal.TabIndex = 80;
            this.cbxPureVertexNormal.Text = "Use pure vertex normal";
            this.cbxPureVertexNormal.Visible = false;
            // 
            // rdbPaintBrush48Smooth
            // 
            this.rdbPaintBrush48Smooth.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush48Smooth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush48Smooth.ImageIndex = 4;
            this.rdbPaintBrush48Smooth.ImageList = this.imageList;
            this.rdbPaintBrush48Smooth.Location = new System.Drawing.Point(118, 48);
            this.rdbPaintBrush48Smooth.Name = "rdbPaintBrush48Smooth";
            this.rdbPaintBrush48Smooth.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush48Smooth.TabIndex = 71;
            // 
            // rdbPaintBrush8Smooth
            // 
            this.rdbPaintBrush8Smooth.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush8Smooth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush8Smooth.ImageIndex = 0;
            this.rdbPaintBrush8Smooth.ImageList = this.imageList;
            this.rdbPaintBrush8Smooth.Location = new System.Drawing.Point(26, 48);
            this.rdbPaintBrush8Smooth.Name = "rdbPaintBrush8Smooth";
            this.rdbPaintBrush8Smooth.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush8Smooth.TabIndex = 74;
            // 
            // rdbPaintBrush24Smooth
            // 
            this.rdbPaintBrush24Smooth.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush24Smooth.Checked = true;
            this.rdbPaintBrush24Smooth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush24Smooth.ImageIndex = 2;
            this.rdbPaintBrush24Smooth.ImageList = this.imageList;
            this.rdbPaintBrush24Smooth.Location = new System.Drawing.Point(72, 48);
            this.rdbPaintBrush24Smooth.Name = "rdbPaintBrush24Smooth";
            this.rdbPaintBrush24Smooth.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush24Smooth.TabIndex = 73;
            this.rdbPaintBrush24Smooth.TabStop = true;
            // 
            // rdbPaintBrush16Smooth
            // 
            this.rdbPaintBrush16Smooth.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush16Smooth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush16Smooth.ImageIndex = 1;
            this.rdbPaintBrush16Smooth.ImageList = this.imageList;
            this.rdbPaintBrush16Smooth.Location = new System.Drawing.Point(49, 48);
            this.rdbPaintBrush16Smooth.Name = "rdbPaintBrush16Smooth";
            this.rdbPaintBrush16Smooth.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush16Smooth.TabIndex = 70;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(16, 120);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(40, 16);
            this.label6.TabIndex = 5;
            this.label6.Text = "Weight";
            // 
            // nudWeightSmth
            // 
            this.nudWeightSmth.DecimalPlaces = 3;
            this.nudWeightSmth.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudWeightSmth.Location = new System.Drawing.Point(64, 120);
            this.nudWeightSmth.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudWeightSmth.Name = "nudWeightSmth";
            this.nudWeightSmth.Size = new System.Drawing.Size(65, 20);
            this.nudWeightSmth.TabIndex = 4;
            this.nudWeightSmth.Value = new decimal(new int[] {
            7,
            0,
            0,
            131072});
            // 
            // trbWeightSmth
            // 
            this.trbWeightSmth.Location = new System.Drawing.Point(8, 144);
            this.trbWeightSmth.Maximum = 100;
            this.trbWeightSmth.Name = "trbWeightSmth";
            this.trbWeightSmth.Size = new System.Drawing.Size(160, 45);
            this.trbWeightSmth.TabIndex = 3;
            this.trbWeightSmth.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(16, 8);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(40, 16);
            this.label7.TabIndex = 2;
            this.label7.Text = "Size";
            this.label7.Visible = false;
            // 
            // nudSizeSmth
            // 
            this.nudSizeSmth.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudSizeSmth.Location = new System.Drawing.Point(64, 8);
            this.nudSizeSmth.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudSizeSmth.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudSizeSmth.Name = "nudSizeSmth";
            this.nudSizeSmth.Size = new System.Drawing.Size(65, 20);
            this.nudSizeSmth.TabIndex = 1;
            this.nudSizeSmth.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nudSizeSmth.Visible = false;
            // 
            // trbSizeSmth
            // 
            this.trbSizeSmth.Location = new System.Drawing.Point(160, 64);
            this.trbSizeSmth.Maximum = 100;
            this.trbSizeSmth.Name = "trbSizeSmth";
            this.trbSizeSmth.Size = new System.Drawing.Size(160, 45);
            this.trbSizeSmth.TabIndex = 0;
            this.trbSizeSmth.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbSizeSmth.Visible = false;
            // 
            // gbxBlow
            // 
            this.gbxBlow.Controls.Add(this.panelBrushCurve);
            this.gbxBlow.Controls.Add(this.lblBrushStyle);
            this.gbxBlow.Controls.Add(this.nudBrushStyle);
            this.gbxBlow.Controls.Add(this.trbBrushStyle);
            this.gbxBlow.Controls.Add(this.btnDecreaseBrushSize);
            this.gbxBlow.Controls.Add(this.btnIncreaseBrushSize);
            this.gbxBlow.Controls.Add(this.nudInteration);
            this.gbxBlow.Controls.Add(this.lblIteration);
            this.gbxBlow.Controls.Add(this.cbxCursorControl);
            this.gbxBlow.Controls.Add(this.btnApply);
            this.gbxBlow.Controls.Add(this.lblWeight);
            this.gbxBlow.Controls.Add(this.nudWeightBlow);
            this.gbxBlow.Controls.Add(this.trbWeightBlow);
            this.gbxBlow.Controls.Add(this.label5);
            this.gbxBlow.Location = new System.Drawing.Point(192, 54);
            this.gbxBlow.Name = "gbxBlow";
            this.gbxBlow.Size = new System.Drawing.Size(176, 244);
            this.gbxBlow.TabIndex = 8;
            this.gbxBlow.TabStop = false;
            this.gbxBlow.Visible = false;
            // 
            // panelBrushCurve
            // 
            this.panelBrushCurve.Location = new System.Drawing.Point(118, 90);
            this.panelBrushCurve.Name = "panelBrushCurve";
            this.panelBrushCurve.Size = new System.Drawing.Size(52, 42);
            this.panelBrushCurve.TabIndex = 85;
            // 
            // lblBrushStyle
            // 
            this.lblBrushStyle.Location = new System.Drawing.Point(16, 69);
            this.lblBrushStyle.Name = "lblBrushStyle";
            this.lblBrushStyle.Size = new System.Drawing.Size(52, 17);
            this.lblBrushStyle.TabIndex = 84;
            this.lblBrushStyle.Text = "Style";
            // 
            // nudBrushStyle
            // 
            this.nudBrushStyle.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudBrushStyle.Location = new System.Drawing.Point(87, 68);
            this.nudBrushStyle.Name = "nudBrushStyle";
            this.nudBrushStyle.Size = new System.Drawing.Size(65, 20);
            this.nudBrushStyle.TabIndex = 83;
            this.nudBrushStyle.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // trbBrushStyle
            // 
            this.trbBrushStyle.Location = new System.Drawing.Point(4, 92);
            this.trbBrushStyle.Maximum = 100;
            this.trbBrushStyle.Name = "trbBrushStyle";
            this.trbBrushStyle.Size = new System.Drawing.Size(112, 45);
            this.trbBrushStyle.TabIndex = 82;
            this.trbBrushStyle.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbBrushStyle.Value = 50;
            // 
            // btnDecreaseBrushSize
            // 
            this.btnDecreaseBrushSize.Location = new System.Drawing.Point(18, 217);
            this.btnDecreaseBrushSize.Name = "btnDecreaseBrushSize";
            this.btnDecreaseBrushSize.Size = new System.Drawing.Size(139, 23);
            this.btnDecreaseBrushSize.TabIndex = 81;
            this.btnDecreaseBrushSize.Text = "- Brush Size [<- RMB]";
            this.btnDecreaseBrushSize.UseVisualStyleBackColor = true;
            this.btnDecreaseBrushSize.Click += new System.EventHandler(this.btnDecreaseBrushSize_Click);
            // 
            // btnIncreaseBrushSize
            // 
            this.btnIncreaseBrushSize.Location = new System.Drawing.Point(18, 195);
            this.btnIncreaseBrushSize.Name = "btnIncreaseBrushSize";
            this.btnIncreaseBrushSize.Size = new System.Drawing.Size(139, 23);
            this.btnIncreaseBrushSize.TabIndex = 80;
            this.btnIncreaseBrushSize.Text = "+ Brush Size [RMB ->]";
            this.btnIncreaseBrushSize.UseVisualStyleBackColor = true;
            this.btnIncreaseBrushSize.Click += new System.EventHandler(this.btnIncreaseBrushSize_Click);
            // 
            // nudInteration
            // 
            this.nudInteration.Location = new System.Drawing.Point(112, 141);
            this.nudInteration.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudInteration.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudInteration.Name = "nudInteration";
            this.nudInteration.Size = new System.Drawing.Size(56, 20);
            this.nudInteration.TabIndex = 79;
            this.nudInteration.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblIteration
            // 
            this.lblIteration.Location = new System.Drawing.Point(64, 143);
            this.lblIteration.Name = "lblIteration";
            this.lblIteration.Size = new System.Drawing.Size(48, 16);
            this.lblIteration.TabIndex = 78;
            this.lblIteration.Text = "iteration";
            this.lblIteration.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxCursorControl
            // 
            this.cbxCursorControl.Location = new System.Drawing.Point(8, 168);
            this.cbxCursorControl.Name = "cbxCursorControl";
            this.cbxCursorControl.Size = new System.Drawing.Size(136, 22);
            this.cbxCursorControl.TabIndex = 77;
            this.cbxCursorControl.Text = "Use cursor to apply";
            this.cbxCursorControl.CheckedChanged += new System.EventHandler(this.cbxUserControl_CheckedChanged);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(8, 139);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(56, 23);
            this.btnApply.TabIndex = 75;
            this.btnApply.Text = "Apply";
            // 
            // lblWeight
            // 
            this.lblWeight.Location = new System.Drawing.Point(16, 14);
            this.lblWeight.Name = "lblWeight";
            this.lblWeight.Size = new System.Drawing.Size(52, 17);
            this.lblWeight.TabIndex = 5;
            this.lblWeight.Text = "Weight";
            // 
            // nudWeightBlow
            // 
            this.nudWeightBlow.DecimalPlaces = 3;
            this.nudWeightBlow.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudWeightBlow.Location = new System.Drawing.Point(87, 13);
            this.nudWeightBlow.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudWeightBlow.Name = "nudWeightBlow";
            this.nudWeightBlow.Size = new System.Drawing.Size(65, 20);
            this.nudWeightBlow.TabIndex = 4;
            this.nudWeightBlow.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // trbWeightBlow
            // 
            this.trbWeightBlow.Location = new System.Drawing.Point(4, 37);
            this.trbWeightBlow.Maximum = 100;
            this.trbWeightBlow.Name = "trbWeightBlow";
            this.trbWeightBlow.Size = new System.Drawing.Size(160, 45);
            this.trbWeightBlow.TabIndex = 3;
            this.trbWeightBlow.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(152, 31);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(40, 16);
            this.label5.TabIndex = 2;
            this.label5.Text = "Size";
            this.label5.Visible = false;
            // 
            // rdbPaintBrush1Blow
            // 
            this.rdbPaintBrush1Blow.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush1Blow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush1Blow.ImageIndex = 0;
            this.rdbPaintBrush1Blow.ImageList = this.imageList;
            this.rdbPaintBrush1Blow.Location = new System.Drawing.Point(488, 13);
            this.rdbPaintBrush1Blow.Name = "rdbPaintBrush1Blow";
            this.rdbPaintBrush1Blow.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush1Blow.TabIndex = 76;
            this.rdbPaintBrush1Blow.Visible = false;
            // 
            // gbxExpand
            // 
            this.gbxExpand.Controls.Add(this.label3);
            this.gbxExpand.Controls.Add(this.nudWeightExpand);
            this.gbxExpand.Controls.Add(this.trbWeightExpand);
            this.gbxExpand.Controls.Add(this.label2);
            this.gbxExpand.Controls.Add(this.nudSizeExpand);
            this.gbxExpand.Controls.Add(this.trbSizeExpand);
            this.gbxExpand.Controls.Add(this.rdbPaintBrush24Expand);
            this.gbxExpand.Controls.Add(this.rdbPaintBrush16Expand);
            this.gbxExpand.Controls.Add(this.rdbPaintBrush32Expand);
            this.gbxExpand.Controls.Add(this.rdbPaintBrush48Expand);
            this.gbxExpand.Controls.Add(this.rdbPaintBrush8Expand);
            this.gbxExpand.Controls.Add(this.trbSizeBlow);
            this.gbxExpand.Controls.Add(this.nudSizeBlow);
            this.gbxExpand.Location = new System.Drawing.Point(376, 48);
            this.gbxExpand.Name = "gbxExpand";
            this.gbxExpand.Size = new System.Drawing.Size(176, 244);
            this.gbxExpand.TabIndex = 7;
            this.gbxExpand.TabStop = false;
            this.gbxExpand.Visible = false;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(16, 93);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 16);
            this.label3.TabIndex = 5;
            this.label3.Text = "Weight";
            // 
            // nudWeightExpand
            // 
            this.nudWeightExpand.DecimalPlaces = 3;
            this.nudWeightExpand.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudWeightExpand.Location = new System.Drawing.Point(64, 93);
            this.nudWeightExpand.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudWeightExpand.Name = "nudWeightExpand";
            this.nudWeightExpand.Size = new System.Drawing.Size(65, 20);
            this.nudWeightExpand.TabIndex = 4;
            this.nudWeightExpand.Value = new decimal(new int[] {
            7,
            0,
            0,
            131072});
            // 
            // trbWeightExpand
            // 
            this.trbWeightExpand.Location = new System.Drawing.Point(8, 117);
            this.trbWeightExpand.Maximum = 100;
            this.trbWeightExpand.Name = "trbWeightExpand";
            this.trbWeightExpand.Size = new System.Drawing.Size(160, 45);
            this.trbWeightExpand.TabIndex = 3;
            this.trbWeightExpand.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Size";
            this.label2.Visible = false;
            // 
            // nudSizeExpand
            // 
            this.nudSizeExpand.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudSizeExpand.Location = new System.Drawing.Point(64, 8);
            this.nudSizeExpand.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudSizeExpand.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudSizeExpand.Name = "nudSizeExpand";
            this.nudSizeExpand.Size = new System.Drawing.Size(65, 20);
            this.nudSizeExpand.TabIndex = 1;
            this.nudSizeExpand.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nudSizeExpand.Visible = false;
            // 
            // trbSizeExpand
            // 
            this.trbSizeExpand.Location = new System.Drawing.Point(160, 56);
            this.trbSizeExpand.Maximum = 100;
            this.trbSizeExpand.Name = "trbSizeExpand";
            this.trbSizeExpand.Size = new System.Drawing.Size(160, 45);
            this.trbSizeExpand.TabIndex = 0;
            this.trbSizeExpand.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbSizeExpand.Visible = false;
            // 
            // rdbPaintBrush24Expand
            // 
            this.rdbPaintBrush24Expand.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush24Expand.Checked = true;
            this.rdbPaintBrush24Expand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush24Expand.ImageIndex = 2;
            this.rdbPaintBrush24Expand.ImageList = this.imageList;
            this.rdbPaintBrush24Expand.Location = new System.Drawing.Point(72, 48);
            this.rdbPaintBrush24Expand.Name = "rdbPaintBrush24Expand";
            this.rdbPaintBrush24Expand.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush24Expand.TabIndex = 73;
            this.rdbPaintBrush24Expand.TabStop = true;
            // 
            // rdbPaintBrush16Expand
            // 
            this.rdbPaintBrush16Expand.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush16Expand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush16Expand.ImageIndex = 1;
            this.rdbPaintBrush16Expand.ImageList = this.imageList;
            this.rdbPaintBrush16Expand.Location = new System.Drawing.Point(49, 48);
            this.rdbPaintBrush16Expand.Name = "rdbPaintBrush16Expand";
            this.rdbPaintBrush16Expand.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush16Expand.TabIndex = 70;
            // 
            // rdbPaintBrush32Expand
            // 
            this.rdbPaintBrush32Expand.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush32Expand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush32Expand.ImageIndex = 3;
            this.rdbPaintBrush32Expand.ImageList = this.imageList;
            this.rdbPaintBrush32Expand.Location = new System.Drawing.Point(95, 48);
            this.rdbPaintBrush32Expand.Name = "rdbPaintBrush32Expand";
            this.rdbPaintBrush32Expand.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush32Expand.TabIndex = 72;
            // 
            // rdbPaintBrush48Expand
            // 
            this.rdbPaintBrush48Expand.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush48Expand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush48Expand.ImageIndex = 4;
            this.rdbPaintBrush48Expand.ImageList = this.imageList;
            this.rdbPaintBrush48Expand.Location = new System.Drawing.Point(118, 48);
            this.rdbPaintBrush48Expand.Name = "rdbPaintBrush48Expand";
            this.rdbPaintBrush48Expand.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush48Expand.TabIndex = 71;
            // 
            // rdbPaintBrush8Expand
            // 
            this.rdbPaintBrush8Expand.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush8Expand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush8Expand.ImageIndex = 0;
            this.rdbPaintBrush8Expand.ImageList = this.imageList;
            this.rdbPaintBrush8Expand.Location = new System.Drawing.Point(26, 48);
            this.rdbPaintBrush8Expand.Name = "rdbPaintBrush8Expand";
            this.rdbPaintBrush8Expand.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush8Expand.TabIndex = 74;
            // 
            // trbSizeBlow
            // 
            this.trbSizeBlow.Location = new System.Drawing.Point(24, 195);
            this.trbSizeBlow.Maximum = 100;
            this.trbSizeBlow.Name = "trbSizeBlow";
            this.trbSizeBlow.Size = new System.Drawing.Size(160, 45);
            this.trbSizeBlow.TabIndex = 0;
            this.trbSizeBlow.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbSizeBlow.Visible = false;
            // 
            // nudSizeBlow
            // 
            this.nudSizeBlow.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudSizeBlow.Location = new System.Drawing.Point(49, 172);
            this.nudSizeBlow.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudSizeBlow.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudSizeBlow.Name = "nudSizeBlow";
            this.nudSizeBlow.Size = new System.Drawing.Size(65, 20);
            this.nudSizeBlow.TabIndex = 1;
            this.nudSizeBlow.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.nudSizeBlow.Visible = false;
            // 
            // gbxPull
            // 
            this.gbxPull.Controls.Add(this.groupBox3);
            this.gbxPull.Controls.Add(this.groupBox2);
            this.gbxPull.Controls.Add(this.groupBox1);
            this.gbxPull.Controls.Add(this.gbxConstraint);
            this.gbxPull.Controls.Add(this.gbxSpace);
            this.gbxPull.Controls.Add(this.cbxShowCircle);
            this.gbxPull.Location = new System.Drawing.Point(10, 145);
            this.gbxPull.Name = "gbxPull";
            this.gbxPull.Size = new System.Drawing.Size(176, 244);
            this.gbxPull.TabIndex = 6;
            this.gbxPull.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(145, 18);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(41, 3);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbxSubobjectPickModeDependent);
            this.groupBox2.Controls.Add(this.rdbSubObjectPickShortcut);
            this.groupBox2.Controls.Add(this.rdbPointPickShortcut);
            this.groupBox2.Location = new System.Drawing.Point(149, 30);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(23, 19);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Shortcut tool uses";
            this.groupBox2.Visible = false;
            // 
            // cbxSubobjectPickModeDependent
            // 
            this.cbxSubobjectPickModeDependent.Location = new System.Drawing.Point(24, 56);
            this.cbxSubobjectPickModeDependent.Name = "cbxSubobjectPickModeDependent";
            this.cbxSubobjectPickModeDependent.Size = new System.Drawing.Size(128, 16);
            this.cbxSubobjectPickModeDependent.TabIndex = 2;
            this.cbxSubobjectPickModeDependent.Text = "Mode dependent";
            // 
            // rdbSubObjectPickShortcut
            // 
            this.rdbSubObjectPickShortcut.Checked = true;
            this.rdbSubObjectPickShortcut.Location = new System.Drawing.Point(8, 36);
            this.rdbSubObjectPickShortcut.Name = "rdbSubObjectPickShortcut";
            this.rdbSubObjectPickShortcut.Size = new System.Drawing.Size(104, 16);
            this.rdbSubObjectPickShortcut.TabIndex = 1;
            this.rdbSubObjectPickShortcut.TabStop = true;
            this.rdbSubObjectPickShortcut.Text = "Subobject Pick";
            this.rdbSubObjectPickShortcut.CheckedChanged += new System.EventHandler(this.rdbSubObjectPickShortcut_CheckedChanged);
            // 
            // rdbPointPickShortcut
            // 
            this.rdbPointPickShortcut.Location = new System.Drawing.Point(8, 16);
            this.rdbPointPickShortcut.Name = "rdbPointPickShortcut";
            this.rdbPointPickShortcut.Size = new System.Drawing.Size(104, 16);
            this.rdbPointPickShortcut.TabIndex = 0;
            this.rdbPointPickShortcut.Text = "Point Pick";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbSubObjectPick);
            this.groupBox1.Controls.Add(this.rdbPointPick);
            this.groupBox1.Location = new System.Drawing.Point(16, 60);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(144, 60);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Pick Methods";
            // 
            // rdbSubObjectPick
            // 
            this.rdbSubObjectPick.Checked = true;
            this.rdbSubObjectPick.Location = new System.Drawing.Point(8, 20);
            this.rdbSubObjectPick.Name = "rdbSubObjectPick";
            this.rdbSubObjectPick.Size = new System.Drawing.Size(104, 16);
            this.rdbSubObjectPick.TabIndex = 1;
            this.rdbSubObjectPick.TabStop = true;
            this.rdbSubObjectPick.Text = "Subobject Pick";
            // 
            // rdbPointPick
            // 
            this.rdbPointPick.Location = new System.Drawing.Point(8, 40);
            this.rdbPointPick.Name = "rdbPointPick";
            this.rdbPointPick.Size = new System.Drawing.Size(104, 16);
            this.rdbPointPick.TabIndex = 0;
            this.rdbPointPick.Text = "Point Pick";
            // 
            // gbxConstraint
            // 
            this.gbxConstraint.Controls.Add(this.rdbAxisPlane);
            this.gbxConstraint.Controls.Add(this.rdbSingAxis);
            this.gbxConstraint.Location = new System.Drawing.Point(16, 132);
            this.gbxConstraint.Name = "gbxConstraint";
            this.gbxConstraint.Size = new System.Drawing.Size(144, 60);
            this.gbxConstraint.TabIndex = 5;
            this.gbxConstraint.TabStop = false;
            this.gbxConstraint.Text = "Transform Constraint";
            // 
            // rdbAxisPlane
            // 
            this.rdbAxisPlane.Checked = true;
            this.rdbAxisPlane.Location = new System.Drawing.Point(8, 20);
            this.rdbAxisPlane.Name = "rdbAxisPlane";
            this.rdbAxisPlane.Size = new System.Drawing.Size(104, 16);
            this.rdbAxisPlane.TabIndex = 1;
            this.rdbAxisPlane.TabStop = true;
            this.rdbAxisPlane.Text = "Axis plane";
            // 
            // rdbSingAxis
            // 
            this.rdbSingAxis.Location = new System.Drawing.Point(8, 40);
            this.rdbSingAxis.Name = "rdbSingAxis";
            this.rdbSingAxis.Size = new System.Drawing.Size(104, 16);
            this.rdbSingAxis.TabIndex = 0;
            this.rdbSingAxis.Text = "Single axis";
            // 
            // gbxSpace
            // 
            this.gbxSpace.Controls.Add(this.rdbObjectSpace);
            this.gbxSpace.Controls.Add(this.rdbComponentSpace);
            this.gbxSpace.Controls.Add(this.rdbScreenSpace);
            this.gbxSpace.Controls.Add(this.rdbWorldSpace);
            this.gbxSpace.Location = new System.Drawing.Point(148, 52);
            this.gbxSpace.Name = "gbxSpace";
            this.gbxSpace.Size = new System.Drawing.Size(43, 21);
            this.gbxSpace.TabIndex = 4;
            this.gbxSpace.TabStop = false;
            this.gbxSpace.Text = "Transform Space";
            this.gbxSpace.Visible = false;
            // 
            // rdbObjectSpace
            // 
            this.rdbObjectSpace.Location = new System.Drawing.Point(8, 52);
            this.rdbObjectSpace.Name = "rdbObjectSpace";
            this.rdbObjectSpace.Size = new System.Drawing.Size(104, 16);
            this.rdbObjectSpace.TabIndex = 3;
            this.rdbObjectSpace.Text = "Object";
            // 
            // rdbComponentSpace
            // 
            this.rdbComponentSpace.Location = new System.Drawing.Point(8, 68);
            this.rdbComponentSpace.Name = "rdbComponentSpace";
            this.rdbComponentSpace.Size = new System.Drawing.Size(104, 16);
            this.rdbComponentSpace.TabIndex = 2;
            this.rdbComponentSpace.Text = "Component";
            // 
            // rdbScreenSpace
            // 
            this.rdbScreenSpace.Checked = true;
            this.rdbScreenSpace.Location = new System.Drawing.Point(8, 20);
            this.rdbScreenSpace.Name = "rdbScreenSpace";
            this.rdbScreenSpace.Size = new System.Drawing.Size(104, 16);
            this.rdbScreenSpace.TabIndex = 1;
            this.rdbScreenSpace.TabStop = true;
            this.rdbScreenSpace.Text = "Screen";
            // 
            // rdbWorldSpace
            // 
            this.rdbWorldSpace.Location = new System.Drawing.Point(8, 36);
            this.rdbWorldSpace.Name = "rdbWorldSpace";
            this.rdbWorldSpace.Size = new System.Drawing.Size(104, 16);
            this.rdbWorldSpace.TabIndex = 0;
            this.rdbWorldSpace.Text = "World";
            // 
            // cbxShowCircle
            // 
            this.cbxShowCircle.Checked = true;
            this.cbxShowCircle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxShowCircle.Location = new System.Drawing.Point(23, 28);
            this.cbxShowCircle.Name = "cbxShowCircle";
            this.cbxShowCircle.Size = new System.Drawing.Size(128, 16);
            this.cbxShowCircle.TabIndex = 3;
            this.cbxShowCircle.Text = "Show falloff cage";
            // 
            // rdbSmooth
            // 
            this.rdbSmooth.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbSmooth.Checked = true;
            this.rdbSmooth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSmooth.Location = new System.Drawing.Point(17, 12);
            this.rdbSmooth.Name = "rdbSmooth";
            this.rdbSmooth.Size = new System.Drawing.Size(80, 23);
            this.rdbSmooth.TabIndex = 5;
            this.rdbSmooth.TabStop = true;
            this.rdbSmooth.Text = "Relax";
            this.rdbSmooth.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbSmooth.CheckedChanged += new System.EventHandler(this.rdbMode_CheckedChanged);
            // 
            // rdbInflate
            // 
            this.rdbInflate.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbInflate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbInflate.Location = new System.Drawing.Point(17, 56);
            this.rdbInflate.Name = "rdbInflate";
            this.rdbInflate.Size = new System.Drawing.Size(80, 23);
            this.rdbInflate.TabIndex = 4;
            this.rdbInflate.Text = "Inflate";
            this.rdbInflate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbInflate.CheckedChanged += new System.EventHandler(this.rdbMode_CheckedChanged);
            // 
            // rdbPush
            // 
            this.rdbPush.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPush.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPush.Location = new System.Drawing.Point(96, 56);
            this.rdbPush.Name = "rdbPush";
            this.rdbPush.Size = new System.Drawing.Size(80, 23);
            this.rdbPush.TabIndex = 3;
            this.rdbPush.Text = "Push";
            this.rdbPush.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbPush.CheckedChanged += new System.EventHandler(this.rdbMode_CheckedChanged);
            // 
            // rdbTweak
            // 
            this.rdbTweak.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbTweak.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbTweak.Location = new System.Drawing.Point(96, 122);
            this.rdbTweak.Name = "rdbTweak";
            this.rdbTweak.Size = new System.Drawing.Size(80, 23);
            this.rdbTweak.TabIndex = 2;
            this.rdbTweak.Text = "Tweak";
            this.rdbTweak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbTweak.Visible = false;
            this.rdbTweak.CheckedChanged += new System.EventHandler(this.rdbMode_CheckedChanged);
            // 
            // rdbPaintBrush5Blow
            // 
            this.rdbPaintBrush5Blow.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush5Blow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush5Blow.ImageIndex = 4;
            this.rdbPaintBrush5Blow.ImageList = this.imageList;
            this.rdbPaintBrush5Blow.Location = new System.Drawing.Point(580, 13);
            this.rdbPaintBrush5Blow.Name = "rdbPaintBrush5Blow";
            this.rdbPaintBrush5Blow.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush5Blow.TabIndex = 72;
            this.rdbPaintBrush5Blow.Visible = false;
            // 
            // rdbPaintBrush3Blow
            // 
            this.rdbPaintBrush3Blow.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush3Blow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush3Blow.ImageIndex = 2;
            this.rdbPaintBrush3Blow.ImageList = this.imageList;
            this.rdbPaintBrush3Blow.Location = new System.Drawing.Point(534, 13);
            this.rdbPaintBrush3Blow.Name = "rdbPaintBrush3Blow";
            this.rdbPaintBrush3Blow.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush3Blow.TabIndex = 70;
            this.rdbPaintBrush3Blow.Visible = false;
            // 
            // rdbPaintBrush6Blow
            // 
            this.rdbPaintBrush6Blow.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush6Blow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush6Blow.ImageIndex = 5;
            this.rdbPaintBrush6Blow.ImageList = this.imageList;
            this.rdbPaintBrush6Blow.Location = new System.Drawing.Point(603, 13);
            this.rdbPaintBrush6Blow.Name = "rdbPaintBrush6Blow";
            this.rdbPaintBrush6Blow.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush6Blow.TabIndex = 71;
            this.rdbPaintBrush6Blow.Visible = false;
            // 
            // rdbPaintBrush4Blow
            // 
            this.rdbPaintBrush4Blow.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush4Blow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush4Blow.ImageIndex = 3;
            this.rdbPaintBrush4Blow.ImageList = this.imageList;
            this.rdbPaintBrush4Blow.Location = new System.Drawing.Point(557, 13);
            this.rdbPaintBrush4Blow.Name = "rdbPaintBrush4Blow";
            this.rdbPaintBrush4Blow.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush4Blow.TabIndex = 73;
            this.rdbPaintBrush4Blow.Visible = false;
            // 
            // rdbPaintBrush2Blow
            // 
            this.rdbPaintBrush2Blow.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush2Blow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush2Blow.ImageIndex = 1;
            this.rdbPaintBrush2Blow.ImageList = this.imageList;
            this.rdbPaintBrush2Blow.Location = new System.Drawing.Point(511, 13);
            this.rdbPaintBrush2Blow.Name = "rdbPaintBrush2Blow";
            this.rdbPaintBrush2Blow.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush2Blow.TabIndex = 74;
            this.rdbPaintBrush2Blow.Visible = false;
            // 
            // TweakCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "TweakCtrl";
            this.Size = new System.Drawing.Size(1022, 396);
            this.Load += new System.EventHandler(this.ComponentTweakCtrl_Load);
            this.gbxMain.ResumeLayout(false);
            this.gbxSmth.ResumeLayout(false);
            this.gbxSmth.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeightSmth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbWeightSmth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSizeSmth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbSizeSmth)).EndInit();
            this.gbxBlow.ResumeLayout(false);
            this.gbxBlow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBrushStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbBrushStyle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudInteration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeightBlow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbWeightBlow)).EndInit();
            this.gbxExpand.ResumeLayout(false);
            this.gbxExpand.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeightExpand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbWeightExpand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSizeExpand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbSizeExpand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbSizeBlow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSizeBlow)).EndInit();
            this.gbxPull.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.gbxConstraint.ResumeLayout(false);
            this.gbxSpace.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// These change only Enabled; visibility is governed separately by RefreshWeightControl and
        /// the dialog transfer methods.
        /// </summary>
        public void DisableApplyButton()
        {
            btnApply.Enabled = false;
        }

        public void EnableApplyButton()
        {
            btnApply.Enabled = true;
        }

        /// <summary>
        /// Runs the form's coloring routine on all twelve mode buttons, so both the newly checked
        /// and the newly unchecked button get their colors updated.
        /// </summary>
        public void UpdateRadioButtonBackColor()
        {
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbTweak, null);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbInflate, null);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbCave, null);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbPull, null);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbPush, null);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbSmooth, null);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbSmoothUV, null);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbMove, null);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbFlatten, null);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbPinch, null);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbExtend, null);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbMorph, null);
        }

        /// <summary>
        /// A switch between two buttons raises this once for the unchecked button and once for the
        /// checked one, so the body runs twice; Load also calls it with null arguments.
        /// RefreshWeightControl loads the shared weight into the controls before the listener and
        /// MiscModControl hear about the new mode.
        /// </summary>
        private void rdbMode_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRadioButtonBackColor();

            RefreshWeightControl();

            // openingDlg is true only inside BeforeTranferToToolDialog, so the forced switch from
            // Tweak to Move there does not reach the listener.
            if (onModeChanged != null)
                if (openingDlg == false)
                    onModeChanged();

            UpdateMiscModeControlPresentation();

            // Move mode greys out the weight label, spinner and slider instead of hiding them,
            // since RefreshWeightControl has just made them visible.
            lblWeight.Enabled = !rdbMove.Checked;
            nudWeightBlow.Enabled = !rdbMove.Checked;
            trbWeightBlow.Enabled = !rdbMove.Checked;
        }

        public void RefreshWeightControl()
        {
            // Tweak mode shows the gbxPull options and hides gbxBlow; any other mode, or no
            // checked mode, does the reverse.
            gbxPull.Visible = rdbTweak.Checked;

            gbxBlow.Visible = !(rdbTweak.Checked);

            ArrayList ctrlsToHide = new ArrayList();
            ctrlsToHide.Add(btnApply);
            ctrlsToHide.Add(lblIteration);
            ctrlsToHide.Add(nudInteration);
            ctrlsToHide.Add(cbxCursorControl);
            // Outside the dialog, the apply button, iteration spinner and cursor option are hidden
            // in Move and Flatten modes; inside the dialog they are always hidden.
            if (isInDlg == false)
                foreach (Control c in ctrlsToHide)
                {
                    c.Visible = !(rdbMove.Checked || rdbFlatten.Checked);
                }
            else
            {
                foreach (Control c in ctrlsToHide)
                {
                    c.Visible = false;
                }
            }

            ArrayList ctrlsToShow = new ArrayList();
            ctrlsToShow.Add(lblWeight);
            ctrlsToShow.Add(nudWeightBlow);
            ctrlsToShow.Add(trbWeightBlow);

            // Shown again on every refresh, so hiding them elsewhere lasts only until the next
            // mode change.
            foreach (Control c in ctrlsToShow)
            {
                c.Visible = true;
            }

            UpdateWeightControlValueUI();
        }

        /// <summary>
        /// True between BeforeTranferToToolDialog and AfterTranferToToolDialog;
        /// RefreshWeightControl reads it.
        /// </summary>
        bool isInDlg = false;

        /// <summary>
        /// Every assignment lands on SmoothWeight, so the effect is a single store of the value,
        /// after which the controls are synced from it.
        /// </summary>
        public void SetWeight(float weight)
        {
            MoveWeight = weight;
            InflateWeight = weight;
            CaveWeight = weight;
            PullWeight = weight;
            PushWeight = weight;
            SmoothWeight = weight;
            SmoothUVWeight = weight;
            FlattenWeight = weight;
            PinchWeight = weight;
            ExtendWeight = weight;
            MorphWeight = weight;

            UpdateWeightControlValueUI();
        }

        /// <summary>
        /// Checks the modes in a fixed order and sends the first checked mode's weight to the
        /// shared MiscModControl instance. Every branch passes the same SmoothWeight value; with
        /// Tweak or no mode checked, nothing is sent.
        /// </summary>
        void UpdateMiscModeControlPresentation()
        {
            if (rdbMove.Checked)
            {
                MiscModControl.miscModControl.UpdateBrushWeightPresentation(MoveWeight);
                return;
            }
            if (rdbInflate.Checked)
            {

                MiscModControl.miscModControl.UpdateBrushWeightPresentation(InflateWeight);
                return;
            }
            if (rdbCave.Checked)
            {
                MiscModControl.miscModControl.UpdateBrushWeightPresentation(CaveWeight);
                return;
            }
            if (rdbPull.Checked)
            {
                MiscModControl.miscModControl.UpdateBrushWeightPresentation(PullWeight);
                return;
            }
            if (rdbPush.Checked)
            {
                MiscModControl.miscModControl.UpdateBrushWeightPresentation(PushWeight);
                return;
            }
            if (rdbSmooth.Checked)
            {
                MiscModControl.miscModControl.UpdateBrushWeightPresentation(SmoothWeight);
                return;
            }
            if (rdbSmoothUV.Checked)
            {
                MiscModControl.miscModControl.UpdateBrushWeightPresentation(SmoothUVWeight);
                return;
            }
            if (rdbFlatten.Checked)
            {
                MiscModControl.miscModControl.UpdateBrushWeightPresentation(FlattenWeight);
                return;
            }
            if (rdbPinch.Checked)
            {
                MiscModControl.miscModControl.UpdateBrushWeightPresentation(PinchWeight);
                return;
            }
            if (rdbExtend.Checked)
            {
                MiscModControl.miscModControl.UpdateBrushWeightPresentation(ExtendWeight);
                return;
            }
            if (rdbMorph.Checked)
            {
                MiscModControl.miscModControl.UpdateBrushWeightPresentation(MorphWeight);
                return;
            }
        }

        /// <summary>
        /// Uses the same order as above and writes the shared weight into the push weight pair.
        /// With Tweak or no mode checked, the controls keep their current value.
        /// </summary>
        public void UpdateWeightControlValueUI()
        {
            if (rdbMove.Checked)
            {
                NudTrbPairPushWeight.Value = MoveWeight;
                return;
            }
            if (rdbInflate.Checked)
            {
                NudTrbPairPushWeight.Value = InflateWeight;
                return;
            }
            if (rdbCave.Checked)
            {
                NudTrbPairPushWeight.Value = CaveWeight;
                return;
            }
            if (rdbPull.Checked)
            {
               NudTrbPairPushWeight.Value = PullWeight;
                return;
            }
            if (rdbPush.Checked)
            {
                NudTrbPairPushWeight.Value = PushWeight;
                return;
            }
            if (rdbSmooth.Checked)
            {
                NudTrbPairPushWeight.Value = SmoothWeight;
                return;
            }
            if (rdbSmoothUV.Checked)
            {
                NudTrbPairPushWeight.Value = SmoothUVWeight;
                return;
            }
            if (rdbFlatten.Checked)
            {
                NudTrbPairPushWeight.Value = FlattenWeight;
                return;
            }
            if (rdbPinch.Checked)
            {
                NudTrbPairPushWeight.Value = PinchWeight;
                return;
            }
            if (rdbExtend.Checked)
            {
                NudTrbPairPushWeight.Value = ExtendWeight;
                return;
            }
            if (rdbMorph.Checked)
            {
                NudTrbPairPushWeight.Value = MorphWeight;
                return;
            }
        }

        /// <summary>
        /// Callback from NudTrbPairPushWeight. Every branch ends in the same store, SmoothWeight
        /// equals the control value; with only Tweak checked, the value is not stored.
        /// </summary>
        private void OnWeightControlValueChanged()
        {
            if (rdbMove.Checked)
            {
                MoveWeight = NudTrbPairPushWeight.Value;
                return;
            }
            if (rdbInflate.Checked)
            {
                InflateWeight = NudTrbPairPushWeight.Value;
                return;
            }
            if (rdbCave.Checked)
            {
                CaveWeight = NudTrbPairPushWeight.Value;
                return;
            }
            if (rdbPull.Checked)
            {
                PullWeight = NudTrbPairPushWeight.Value;
                return;
            }
            if (rdbPush.Checked)
            {
                PushWeight = NudTrbPairPushWeight.Value;
                return;
            }
            if (rdbSmooth.Checked)
            {
                SmoothWeight = NudTrbPairPushWeight.Value;
                return;
            }
            if (rdbSmoothUV.Checked)
            {
                SmoothUVWeight = NudTrbPairPushWeight.Value;
                return;
            }
            if (rdbFlatten.Checked)
            {
                FlattenWeight = NudTrbPairPushWeight.Value;
                return;
            }
            if (rdbPinch.Checked)
            {
                PinchWeight = NudTrbPairPushWeight.Value;
                return;
            }
            if (rdbExtend.Checked)
            {
                ExtendWeight = NudTrbPairPushWeight.Value;
                return;
            }
            if (rdbMorph.Checked)
            {
                MorphWeight = NudTrbPairPushWeight.Value;
                return;
            }
        }


        /// <summary>
        /// Redraws the preview first, then tells MiscModControl so its brush-style display follows.
        /// </summary>
        private void OnBrushStyleValueChanged()
        {
            DrawBrushCurve();

            MiscModControl.miscModControl.UpdateBrushStylePresentation();
        }

        /// <summary>
        /// Only invalidates; the drawing itself happens in the Paint handler.
        /// </summary>
        public void DrawBrushCurve()
        {
            panelBrushCurve.Invalidate();
        }

        /// <summary>
        /// Draws the falloff profile of BrushStyle as a symmetric bump. The left half runs from the
        /// brush edge to the centre, the right half mirrors it, and a floor line sits under both.
        /// </summary>
        public void DrawBrushCurveCore()
        {
            try
            {
                // The Graphics object is created anew from the panel on every repaint, and the
                // previous one is released.
                if (bitmapGraphics != null)
                {
                    bitmapGraphics.Dispose();
                }
                bitmapGraphics = this.panelBrushCurve.CreateGraphics();

                bitmapGraphics.Clear(panelBrushCurve.BackColor);

                Color penColor = Color.Black;

                if (this.panelBrushCurve.BackColor.GetBrightness() < 0.4f)
                {
                    penColor = Color.White;
                }


                penColor = this.ForeColor;
                // Scale factor against the captured design size: at width 52 it is 1, and at width
                // 104 it is 2, which doubles every offset below.
                float f = (float)this.panelBrushCurve.Width / (float)this.curvePanelOriginalSize.Width;

                // With f equal to 1, xStart is 2, yStart 10, height 20 and halfPanelWidth 20. Each
                // half then has 21 points, and the drawing spans x 2 to 43 and y 10 to 31 within
                // the 52 by 42 panel.
                int xStart =(int)(f * 2.0f + 0.5f);
                int yStart =(int) (f * 10.0f + 0.5f);
                int height =(int)( f * 20.0f + 0.5f);
                int halfPanelWidth = (int)(f * 20.0f + 0.5f);

                Point[] pntCurve = new Point[halfPanelWidth + 1];
                Point[] pntCurveReflect = new Point[halfPanelWidth + 1];

                for (int i = 0; i < halfPanelWidth + 1; i++)
                {
                    // The argument runs from 1 at i = 0 (the brush edge) down to 0 at i =
                    // halfPanelWidth (the centre). A weight of 1 plots at yStart and a weight of 0
                    // at yStart + height.
                    float weight = SoftSelectionClerk.GetBrushWeight((float)(halfPanelWidth - i) / (float)halfPanelWidth, BrushStyle);

                    pntCurve[i].X = xStart + i;
                    pntCurve[i].Y = yStart+ height - (int)(height * weight + 0.5f);


                    // Mirror point: with xStart 2 and halfPanelWidth 20, i = 0 maps to x 43 and i
                    // = 20 to x 23, one pixel right of the left half's centre point at x 22.
                    pntCurveReflect[i].X = xStart +halfPanelWidth - i + halfPanelWidth + 1;
                    pntCurveReflect[i].Y = pntCurve[i].Y;
                }

                using (Pen pen = new Pen(penColor, 1.0f))
                {
                    bitmapGraphics.DrawLines(pen, pntCurve);
                    bitmapGraphics.DrawLines(pen, pntCurveReflect);

                    Point[] pntFloor = new Point[2];

                    // Floor line one pixel below the zero-weight level, spanning both halves from
                    // xStart to the last mirrored x.
                    pntFloor[0] = new Point(xStart, yStart + height + 1);
                    pntFloor[1] = new Point(xStart + halfPanelWidth * 2 + 1, pntFloor[0].Y);

                    bitmapGraphics.DrawLines(pen, pntFloor);
                }

            }
            catch { }
        }

        /// <summary>
        /// Runs the mode handler once on load so visibility, colors and weight match the current
        /// mode; since openingDlg is false, a listener, if set, is notified too.
        /// </summary>
        private void ComponentTweakCtrl_Load(object sender, EventArgs e)
        {
            rdbMode_CheckedChanged(null, null);
        }

        /// <summary>
        /// Colors the sender GreenYellow through the form's shared helper; hooked to the blow-size
        /// buttons.
        /// </summary>
        private void OptionControl_CheckedChanged(object sender, EventArgs e)
        {
            AnimationDesignForm.cbxSubOperation_CheckedChanged(sender, e, Color.GreenYellow);
        }

        /// <summary>
        /// When "Use cursor to apply" is checked, this disables every gbxBlow child except the
        /// checkbox and the weight label, spinner and slider. Apply, iteration, brush style, the
        /// curve panel and the size buttons turn grey; unchecking enables them again.
        /// </summary>
        private void cbxUserControl_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control c in gbxBlow.Controls)
            {
                if (
                    c != cbxCursorControl &&
                    c != trbWeightBlow && 
                    c != nudWeightBlow && 
                    c != lblWeight && 
                    c != cbxPureVertexNormal)
                    c.Enabled = !cbxCursorControl.Checked;
            }
        }

        /// <summary>
        /// The mode-dependent option is enabled only while the subobject shortcut choice is
        /// checked.
        /// </summary>
        private void rdbSubObjectPickShortcut_CheckedChanged(object sender, EventArgs e)
        {
            cbxSubobjectPickModeDependent.Enabled = rdbSubObjectPickShortcut.Checked;
        }


        public delegate void IncreaseBrushSize();
        public delegate void DecreaseBrushSize();

        /// <summary>
        /// Assigned by the host; while they are null, the size buttons do nothing.
        /// </summary>
        public IncreaseBrushSize increaseBrushSize = null;
        public DecreaseBrushSize decreaseBrushSize = null;
  
        private void btnIncreaseBrushSize_Click(object sender, EventArgs e)
        {
            if (increaseBrushSize != null)
            {
                increaseBrushSize();
            }
        }

        private void btnDecreaseBrushSize_Click(object sender, EventArgs e)
        {
            if (decreaseBrushSize != null)
            {
                decreaseBrushSize();
            }
        }

        /// <summary>
        /// Set only while BeforeTranferToToolDialog switches modes, to keep onModeChanged quiet.
        /// </summary>
        bool openingDlg = false;
        /// <summary>
        /// isInDlg is set first, so the RefreshWeightControl run triggered by the mode switch
        /// already hides the apply controls. Tweak is hidden in the dialog, so a checked Tweak is
        /// swapped for Move before its button disappears.
        /// </summary>
        public override void BeforeTranferToToolDialog()
        {
            isInDlg = true;
            openingDlg = true;

            if (rdbTweak.Checked)
            {
                rdbMove.Checked = true;
                
            }
            // These are hidden explicitly too, because the mode switch, and the refresh it
            // triggers, happens only when Tweak was checked.
            rdbTweak.Visible = false;
            btnApply.Visible = false;
            lblIteration.Visible = false;
            nudInteration.Visible = false;
            cbxCursorControl.Visible = false;

            // Cleared before the base call so later mode changes notify the listener again.
            openingDlg = false;

            base.BeforeTranferToToolDialog();
        }

        /// <summary>
        /// Shows every control hidden for the dialog, including rdbTweak, which the designer starts
        /// hidden. RefreshWeightControl then reapplies the Tweak and Move/Flatten rules; running it
        /// after the Visible assignments is what hides those controls again where needed.
        /// </summary>
        public override void AfterTranferToToolDialog()
        {
            isInDlg = false;
            rdbTweak.Visible = true;
            btnApply.Visible = true;
            lblIteration.Visible = true;
            nudInteration.Visible = true;
            cbxCursorControl.Visible = true;
            RefreshWeightControl();
            base.AfterTranferToToolDialog();
        }



        /// <summary>
        /// Adds a new "TweakCtrl" table with one row; DataSet throws DuplicateNameException if a
        /// table with that name is already present. InflateWeight is stored under "ExplodeWeight",
        /// Move's weight has no column, and because the weights share one field, every weight
        /// column holds the same value.
        /// </summary>
        public override void SaveCustomSettings(System.Data.DataSet ds)
        {
            System.Data.DataTable engineTable = new System.Data.DataTable("TweakCtrl");
            ds.Tables.Add(engineTable);

            engineTable.Columns.Add(new System.Data.DataColumn("ExplodeWeight", typeof(Single)));
            engineTable.Columns.Add(new System.Data.DataColumn("CaveWeight", typeof(Single)));
            engineTable.Columns.Add(new System.Data.DataColumn("PullWeight", typeof(Single)));
            engineTable.Columns.Add(new System.Data.DataColumn("PushWeight", typeof(Single)));
            engineTable.Columns.Add(new System.Data.DataColumn("SmoothWeight", typeof(Single)));
            engineTable.Columns.Add(new System.Data.DataColumn("SmoothUVWeight", typeof(Single)));
            engineTable.Columns.Add(new System.Data.DataColumn("FlattenWeight", typeof(Single)));
            engineTable.Columns.Add(new System.Data.DataColumn("PinchWeight", typeof(Single)));
            engineTable.Columns.Add(new System.Data.DataColumn("ExtendWeight", typeof(Single)));
            engineTable.Columns.Add(new System.Data.DataColumn("MorphWeight", typeof(Single)));
            engineTable.Columns.Add(new System.Data.DataColumn("BrushStyle", typeof(int)));

            System.Data.DataRow engineRow;
            engineRow = engineTable.NewRow();
            engineTable.Rows.Add(engineRow);

            engineRow["ExplodeWeight"] = InflateWeight;
            engineRow["CaveWeight"] = CaveWeight;
            engineRow["PullWeight"] = PullWeight;
            engineRow["PushWeight"] = PushWeight;
            engineRow["SmoothWeight"] = SmoothWeight;
            engineRow["SmoothUVWeight"] = SmoothUVWeight;
            engineRow["FlattenWeight"] = FlattenWeight;
            engineRow["PinchWeight"] = PinchWeight;
            engineRow["ExtendWeight"] = ExtendWeight;
            engineRow["MorphWeight"] = MorphWeight;
            engineRow["BrushStyle"] = BrushStyle;

            base.SaveCustomSettings(ds);
        }

        /// <summary>
        /// Reads row 0 of the "TweakCtrl" table if it exists. The first six columns are required;
        /// later columns are read only when present, so tables saved without them still load.
        /// </summary>
        public override void LoadCustomSettings(System.Data.DataSet ds)
        {
            try
            {
                System.Data.DataTable engineTable;
                System.Data.DataRow engineRow;
                engineTable = ds.Tables["TweakCtrl"];
                if (engineTable != null)
                {
                    engineRow = engineTable.Rows[0];

                    // Each cast unboxes the stored Single. A missing required column, a type
                    // mismatch or an empty table throws into the catch below, which also skips
                    // base.LoadCustomSettings.
                    InflateWeight = (float)engineRow["ExplodeWeight"];
                    CaveWeight = (float)engineRow["CaveWeight"];
                    PullWeight = (float)engineRow["PullWeight"];
                    PushWeight = (float)engineRow["PushWeight"];
                    SmoothWeight = (float)engineRow["SmoothWeight"];
                    FlattenWeight = (float)engineRow["FlattenWeight"];

                    // Every assignment writes SmoothWeight, so the last one executed decides the
                    // weight: SmoothUVWeight when that column exists, otherwise MorphWeight, then
                    // ExtendWeight, then FlattenWeight.
                    if (engineTable.Columns["PinchWeight"] != null)
                    {
                        PinchWeight = (float)engineRow["PinchWeight"];
                        ExtendWeight = (float)engineRow["ExtendWeight"];
                    }

                    if (engineTable.Columns["MorphWeight"] != null)
                    {
                        MorphWeight = (float)engineRow["MorphWeight"];
                    }

                    if (engineTable.Columns["BrushStyle"] != null)
                    {
                        BrushStyle = (int)engineRow["BrushStyle"];
                    }

                    if (engineTable.Columns["SmoothUVWeight"] != null)
                    {
                        SmoothUVWeight = (float)engineRow["SmoothUVWeight"];
                    }

                }

                base.LoadCustomSettings(ds);

            }
            catch (Exception ex)
            {
                // The exception text appears only when the debug flag is set. Otherwise it is
                // ignored, and any assignments made before the failure stay in effect.
                if (AbstractGraphicWindow.DebugingStatic)
                    MessageBox.Show(ex.ToString());
            }
        }




    }
}
