/*
 * Holds the vertex-color tools of the animation design form in four modes (paint, symmetry,
 * curvature and AO), each in its own group box stacked at one spot, with the mode radio buttons
 * deciding which box is visible. The control does no mesh work itself: its buttons and labels call
 * public delegate fields that the owner assigns, and each call is skipped when its field is null.
 * A palette of 24 color labels marks its selected swatch with a FixedSingle border, and that
 * border is the shared state that selection, dialog, drag-drop and SetColor code look for. The
 * curvature swatches read and write static colors on AnimationDesignGraphicWindow.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;

using System.Windows.Forms;
using System.Drawing;
using SlimDX;


namespace LanlaNor.AnimationDesign
{
    public class VertexColorCtrl : UserControl
    {
        /// <summary>
        /// The thread-count label and spinner are shown only while
        /// AbstractGraphicWindow.MultiThreadingDisabled is true. UpdateRadioButtonBackColor makes
        /// the same assignment.
        /// </summary>
        public void OnPreferenceCustomized()
        {
            lblNumThread.Visible = nudNumThreads.Visible = (AbstractGraphicWindow.MultiThreadingDisabled);
        }

        /// <summary>
        /// DisplayTime measures from the time stored here, so call this first. Until then startTime
        /// holds DateTime's default value.
        /// </summary>
        public void StartTimeCounting()
        {
            startTime = DateTime.Now;
            label4.Visible = lblTime.Visible = true;
        }

        /// <summary>
        /// Truncates to whole seconds and splits them without zero padding, and hours are not
        /// wrapped. Example: 3725.9 s gives 3725, sec = 3725 % 60 = 5, min = 3725 / 60 = 62, hour =
        /// 62 / 60 = 1, then min = 62 % 60 = 2, so the text is "1h2m5s".
        /// </summary>
        public void DisplayTime()
        {
            TimeSpan diff = DateTime.Now - startTime;
            int sec = (int)(diff.TotalSeconds) % 60;
            int min = (int)(diff.TotalSeconds) / 60;
            int hour = min / 60;
            min %= 60;
            lblTime.Text = (hour.ToString() + "h" + min.ToString() + "m" + sec.ToString() + "s");
        }

        /// <summary>
        /// Only hides the two labels. lblTime keeps its last text until DisplayTime runs again.
        /// </summary>
        public void ExitTimeCounting()
        {
            label4.Visible = lblTime.Visible = false;
        }

        /// <summary>
        /// Locks the mode switches and the select, bake and paste buttons while the paint-selected
        /// form is open. OnPaintSelectedFormClosed re-enables exactly these five controls, so the
        /// two calls must stay paired and must list the same controls.
        /// </summary>
        public void OnPaintSelectedFormLoad()
        {
            rdbPaint.Enabled = false;
            rdbSymmetry.Enabled = false;

            btnSelectByNoise.Enabled = false;
            btnBakeFromTexture.Enabled = false;

            btnPaste.Enabled = false;
        }

        public void OnPaintSelectedFormClosed()
        {
            rdbPaint.Enabled = true;
            rdbSymmetry.Enabled = true;

            btnSelectByNoise.Enabled = true;
            btnBakeFromTexture.Enabled = true;

            btnPaste.Enabled = true;
        }

        /// <summary>
        /// Passed to the angle-range NTxtPtxUnitPair in place of the delegate field. The field is
        /// read at call time, so the owner can assign curvatureModifierChanged after construction
        /// and still receive value changes.
        /// </summary>
        private void OnCurvatureModifierChanged()
        {
            if (curvatureModifierChanged != null)
            {
                curvatureModifierChanged();
            }
        }

        /// <summary>
        /// Like OnCurvatureModifierChanged, but passed as the NTxtPtxUnitPair callback for the end
        /// of a slide.
        /// </summary>
        private void OnCurvatureModifierChangedOnSlideFinished()
        {
            if (curvatureModifierChangedOnSlideFinished != null)
            {
                curvatureModifierChangedOnSlideFinished();
            }
        }

        /// <summary>
        /// AO counterparts of the two curvature raisers, handed to nTxtPairAORange for the same
        /// reason: the field is looked up only when the value changes.
        /// </summary>
        private void OnAOModifierChanged()
        {
            if (aOModifierChanged != null)
            {
                aOModifierChanged();
            }
        }

        private void OnAOModifierChangedOnSlideFinished()
        {
            if (aOModifierChangedOnSlideFinished != null)
            {
                aOModifierChangedOnSlideFinished();
            }
        }

        /// <summary>
        /// The decimal spinner value is truncated to int and floored at 1. Callers therefore always
        /// get at least one thread.
        /// </summary>
        public int NumThreads => Math.Max(1, (int)nudNumThreads.Value);

        /// <summary>
        /// The callee receives the current color and reports through out parameters. Callers use
        /// the returned color only when canceled is false and the color differs from the current
        /// one.
        /// </summary>
        public delegate void SetCustomColor(Color originalColor, out bool canceled, out Color color);
        public delegate void SetCursor();
        public delegate void OnColorChanged();
        public delegate void PaintSelectedVertices();
        public delegate void Copy();
        public delegate void Paste();
        public delegate void SelectByNoise();
        public delegate void BakeFromTexture();
        public delegate void CurvatureModifierChanged();
        public delegate void CurvatureModifierChangedOnSlideFinished();
        public delegate void OnCurvatureColorChanged();
        public delegate void AOModifierChanged();
        public delegate void AOModifierChangedOnSlideFinished();
        public delegate void PriorCurvatureColorChanged();

        /// <summary>
        /// Hooks that the owner fills in. Every call site in this class checks for null, so an
        /// unassigned hook makes its button or label do nothing and never throws.
        /// </summary>
        public SetCustomColor setCustomColor;
        public SetCursor setCursor;
        public OnColorChanged onColorChanged;
        public PaintSelectedVertices paintSelectedVertices;
        public Copy copy;
        public Paste paste;
        public SelectByNoise selectByNoise;
        public BakeFromTexture bakeFromTexture;
        public CurvatureModifierChanged curvatureModifierChanged;
        public CurvatureModifierChangedOnSlideFinished curvatureModifierChangedOnSlideFinished;
        public OnCurvatureColorChanged onCurvatureColorChanged;
        public AOModifierChanged aOModifierChanged;
        public AOModifierChangedOnSlideFinished aOModifierChangedOnSlideFinished;
        public PriorCurvatureColorChanged priorCurvatureColorChanged;

        /// <summary>
        /// The 24 palette labels in order lblCustColor1 to lblCustColor24, filled by the
        /// constructor. This index order is the order of the arrays that GetColors returns and
        /// SetColors reads.
        /// </summary>
        ArrayList custColorLabels = new ArrayList();

        private DateTime startTime;
        public NumericalTextBox nTxtThreshold;
        private NudCtrlPair nudCtrlPairWeight;
        public NTxtPtxUnitPair nTxtPairAngleRange;
        public NTxtPtxUnitPair nTxtPairAORange;

        /// <summary>
        /// The window is cast again on every access. An InvalidCastException results if
        /// mainForm.graphicWindow is not an AnimationDesignGraphicWindow.
        /// </summary>
        private AnimationDesignForm mainForm;
        private AnimationDesignGraphicWindow graphicWindow 
                                => (AnimationDesignGraphicWindow)mainForm.graphicWindow;

        private VertexModControl parent;

        #region Auto Generated Components
        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.RadioButton rdbPaint;
        public System.Windows.Forms.RadioButton rdbSymmetry;
        private System.Windows.Forms.GroupBox gbxPaint;
        private System.Windows.Forms.GroupBox gbxSymmetry;
        public System.Windows.Forms.NumericUpDown nudVertexPaintIncreament;
        public System.Windows.Forms.CheckBox cbxPainthrough;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.Button btnSkinSymmetryRightToLeft;
        public System.Windows.Forms.Button btnSkinSymmetryLeftToRight;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBox26;
        public System.Windows.Forms.TextBox txtSkinSymmetryOffSet;
        private System.Windows.Forms.Label label10;
        public System.Windows.Forms.RadioButton rdbSkinSymmetryZ;
        public System.Windows.Forms.RadioButton rdbSkinSymmetryY;
        public System.Windows.Forms.RadioButton rdbSkinSymmetryX;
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
        public System.Windows.Forms.CheckBox cbxLightingOff;
        private System.Windows.Forms.ImageList imageList1;
        public System.Windows.Forms.CheckBox cbxFindColor;
        #endregion

        public Panel panelWeightParent;
        public Panel panelWeightChild;
        System.ComponentModel.IContainer components;

        public RadioButton rdbPaintBrush4;
        public RadioButton rdbPaintBrush5;
        public RadioButton rdbPaintBrush1;
        public RadioButton rdbPaintBrush3;
        public RadioButton rdbPaintBrush2;
        public RadioButton rdbPaintBrush0;

        public Button btnPaintSelected;
        public Button btnCopy;
        public Button btnPaste;

        private Button btnSelectByNoise;
        private Button btnBakeFromTexture;
        private TextBox txtThreshold;

        public RadioButton rdbCurvature;
        private GroupBox gbxCurvature;
        public Button btnSetColorByCurvature;
        public Button btnComputeVertexCurvature;

        public TextBox txtAngleRange;
        private System.Windows.Forms.Label label20;
        public System.Windows.Forms.PictureBox ptxAngleRange;
        private Label label6;
        public Label lblFlatColor;
        private Label label3;
        public Label lblConcaveColor;
        private Label label2;
        public Label lblConvexColor;
        public CheckBox cbxHideEdges;
        public CheckBox cbxHideVertices;
        public CheckBox cbxContrastEnabled;
        private Panel panel1;
        public NumericUpDown nudDenoiseIteration;
        private Label label1;
        public Panel panelOut_Mesh;
        public Panel panelIn_Mesh;
        public RadioButton rdbCurvAlgorithem2;
        public RadioButton rdbCurvAlgorithem1;
        public RadioButton rdbAO;
        private GroupBox gbxAO;
        public Panel panelOut_AO;
        public Panel panelIn_AO;
        private System.Windows.Forms.Panel panel4;
        public System.Windows.Forms.TextBox txtAORange;
        private System.Windows.Forms.Label label15;
        public System.Windows.Forms.PictureBox ptxAORange;
        public System.Windows.Forms.Button btnSetColorByAO;
        public System.Windows.Forms.Button btnComputeVertexAO;
        public System.Windows.Forms.CheckBox cbxIncludeAO;
        public System.Windows.Forms.CheckBox cbxIncludeCurvatureColor;
        private Label label4;
        private Label lblTime;
        private Label lblNumThread;
        private NumericUpDown nudNumThreads;
        public Button btnUpdateSettings_AO;
        public Button btnUpdateSettings_Curvature;
        public Button btnSetCurrentColorToAO;
        public CheckBox cbxAODarker;
        public Button btnToggleVertexColorRenderOption;
        private Panel panel2;

        /// <summary>
        /// InitializeComponent must run first, because every later step uses the controls it
        /// creates. After it, the size, the palette, the brush styling, the numeric pairs and the
        /// thread limits are set up.
        /// </summary>
        public VertexColorCtrl(AnimationDesignForm mainForm, VertexModControl parent)
        {
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            // Stays hidden until the owner shows it.
            this.Visible = false;
            // The runtime size is smaller than the designer size, just tall enough for a mode group
            // box. The mode group boxes are then stacked on gbxPaint's location so they overlap,
            // and visibility decides which one is seen.
            this.Size = new System.Drawing.Size(192, gbxPaint.Bottom + 4);

            // gbxMain is shrunk to the new control size so the designer-sized group box does not
            // spill past it.
            gbxMain.Size = this.Size;
            gbxSymmetry.Location = gbxPaint.Location;
            gbxCurvature.Location = gbxPaint.Location;
            gbxAO.Location = gbxPaint.Location;

            // Wraps the threshold text box and rejects negative input.
            nTxtThreshold = new NumericalTextBox(txtThreshold, mainForm, 6);
            nTxtThreshold.allowNegative = false;
            // Ties the paint weight spinner to the parent and child panels laid out inside
            // gbxPaint.
            nudCtrlPairWeight = new NudCtrlPair(nudVertexPaintIncreament, panelWeightParent, panelWeightChild, 1);

            // The order of these calls fixes the palette index of each label, 0 to 23, used by
            // GetColors and SetColors.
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
            
            // Every palette label accepts drops and gets the same four handlers. The handlers cast
            // sender to Label, so only labels belong in custColorLabels.
            foreach (Control c in custColorLabels)
            {
                c.AllowDrop = true;
                c.MouseUp += new MouseEventHandler(CustColorLabel_MouseUp);
                c.DragDrop += new DragEventHandler(CustColorLabel_DragDrop);
                c.DragEnter += new DragEventHandler(CustColorLabel_DragEnter);
                c.MouseMove += new MouseEventHandler(CustColorLabel_MouseMove);
            }
            // Selects the first swatch at start-up so exactly one label carries the FixedSingle
            // border. SetColor and SelectColorFromDialog search for that border and do nothing
            // without it.
            SetColorFromLabel(lblCustColor1);

            // Adds the styling handler on top of the designer's rdbPaintBrush4_CheckedChanged
            // hook, so each brush change both styles the buttons and asks for a new cursor.
            rdbPaintBrush0.CheckedChanged += OptionControl_CheckedChanged;
            rdbPaintBrush1.CheckedChanged += OptionControl_CheckedChanged;
            rdbPaintBrush2.CheckedChanged += OptionControl_CheckedChanged;
            rdbPaintBrush3.CheckedChanged += OptionControl_CheckedChanged;
            rdbPaintBrush4.CheckedChanged += OptionControl_CheckedChanged;
            rdbPaintBrush5.CheckedChanged += OptionControl_CheckedChanged;
            // rdbPaintBrush2 was checked in InitializeComponent before any handler was attached,
            // so no event fired for it. This call applies its initial styling by hand.
            OptionControl_CheckedChanged(rdbPaintBrush2, null);

            // Angle-range field for the curvature map. Its value callbacks are the private raisers
            // above, and it is limited to non-negative values from 0.001 to 1000 with a start
            // value of 4.
            nTxtPairAngleRange = new NTxtPtxUnitPair(mainForm, txtAngleRange, ptxAngleRange,
                                new NTxtPtxUnitPair.OnValueChanged(OnCurvatureModifierChanged),
                                new NTxtPtxUnitPair.OnValueChangedOnSlideFinished(OnCurvatureModifierChangedOnSlideFinished),
                                0.01f, 1f);
            nTxtPairAngleRange.pureNumericalOnly = true;
            nTxtPairAngleRange.Value = 4;
            nTxtPairAngleRange.angleOnly = false;
            nTxtPairAngleRange.allowNegative = false;
            nTxtPairAngleRange.maxValue = 1000f;
            nTxtPairAngleRange.minValue = 0.001f;

            lblFlatColor.AllowDrop = true;
            lblFlatColor.DragDrop += new DragEventHandler(lbl_DragDrop);
            lblFlatColor.DragEnter += new DragEventHandler(lbl_DragEnter);
            lblFlatColor.MouseMove += new MouseEventHandler(lbl_MouseMove);

            lblConcaveColor.AllowDrop = true;
            lblConcaveColor.DragDrop += new DragEventHandler(lbl_DragDrop);
            lblConcaveColor.DragEnter += new DragEventHandler(lbl_DragEnter);
            lblConcaveColor.MouseMove += new MouseEventHandler(lbl_MouseMove);

            lblConvexColor.AllowDrop = true;
            lblConvexColor.DragDrop += new DragEventHandler(lbl_DragDrop);
            lblConvexColor.DragEnter += new DragEventHandler(lbl_DragEnter);
            lblConvexColor.MouseMove += new MouseEventHandler(lbl_MouseMove);


            // The designer's LightBlue is replaced with the shared static curvature colors, so
            // these swatches reflect whatever was last stored there. The click and drop handlers
            // write changes back to the same fields.
            lblConvexColor.BackColor = AnimationDesignGraphicWindow.VertexCurvatureConvexColor;
            lblFlatColor.BackColor = AnimationDesignGraphicWindow.VertexCurvatureFlatColor;
            lblConcaveColor.BackColor = AnimationDesignGraphicWindow.VertexCurvatureConcaveColor;

            // AO scale field, allowed from -1 to 1 including negatives. It is shown with two
            // decimals and starts at -0.5.
            nTxtPairAORange = new NTxtPtxUnitPair(mainForm, txtAORange, ptxAORange,
                                new NTxtPtxUnitPair.OnValueChanged(OnAOModifierChanged),
                                new NTxtPtxUnitPair.OnValueChangedOnSlideFinished(OnAOModifierChangedOnSlideFinished),
                                0.01f, -0.5f);
            nTxtPairAORange.pureNumericalOnly = true;
            nTxtPairAORange.Value = -0.5f;
            nTxtPairAORange.angleOnly = false;
            nTxtPairAORange.allowNegative = true;
            nTxtPairAORange.maxValue = 1;
            nTxtPairAORange.minValue = -1;
            nTxtPairAORange.SetPresentDecimalPlaces(2);
            nTxtPairAORange.isPureOnePercentScaleAdd = true;

            // Maximum must be raised before Value is set, because the designer's Maximum is 1 and
            // NumericUpDown throws when Value is outside Minimum..Maximum. Example: 8 processors
            // give a maximum of 8 and a default of 6, while 2 processors give max(1, 0) = 1.
            int maxCores = Math.Max(1, Environment.ProcessorCount);
            nudNumThreads.Maximum = maxCores;
            int defCores = Math.Max(1, maxCores - 2);
            nudNumThreads.Value = defCores;

            // Only in cursor-testing mode do the brush buttons also get MouseDown handlers that
            // swap the view cursors.
            if (AnimationDesignGraphicWindow.CursorSetTestingEnabled == true)
            {
                rdbPaintBrush0.MouseDown += rdbPaintBrush0_MouseDown;
                rdbPaintBrush1.MouseDown += rdbPaintBrush1_MouseDown;
                rdbPaintBrush2.MouseDown += rdbPaintBrush2_MouseDown;
                rdbPaintBrush3.MouseDown += rdbPaintBrush3_MouseDown;
                rdbPaintBrush4.MouseDown += rdbPaintBrush4_MouseDown;
                rdbPaintBrush5.MouseDown += rdbPaintBrush5_MouseDown;
            }
            new CheckBoxTwin(btnToggleVertexColorRenderOption).cbxReplace.txts = new string[]{ "Toggle VertexColor Render", "Enabled" };

            new CheckBoxTwin(rdbPaint);
            new CheckBoxTwin(rdbSymmetry);
            new CheckBoxTwin(rdbCurvature);
            new CheckBoxTwin(rdbAO);
            CheckBoxTwin.Create(
             btnBakeFromTexture,
             btnComputeVertexAO,
             btnComputeVertexCurvature,
             btnCopy,
             btnPaintSelected,
             btnPaste,
             btnSelectByNoise,
             btnSetColorByAO,
             btnSetColorByCurvature,
             btnSetCurrentColorToAO,
             btnSkinSymmetryLeftToRight,
             btnSkinSymmetryRightToLeft);

            new CheckBoxTwin(btnUpdateSettings_AO).cbxReplace.txts = new string[] {
                "Update Settings From Current",
                "Selected Mesh"
            };
            new CheckBoxTwin(btnUpdateSettings_Curvature).cbxReplace.txts = new string[] {
                "Update Settings From Current",
                "Selected Mesh"
            };
        }

        /// <summary>
        /// The mouse button picks which view cursor to replace: middle sets pan, right sets zoom,
        /// and any other button, left included, sets rotate. This handler takes entry 0 of the
        /// matching cursor array and also shows that cursor over this control and the clicked radio
        /// button.
        /// </summary>
        private void rdbPaintBrush0_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                graphicWindow.panViewCursor = graphicWindow.panCursors[0];
                this.Cursor = graphicWindow.panViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.panViewCursor;
            }
            else if (e.Button == MouseButtons.Right)
            {
                graphicWindow.zoomViewCursor = graphicWindow.zoomCursors[0];
                this.Cursor = graphicWindow.zoomViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.zoomViewCursor;
            }
            else
            {
                graphicWindow.rotateViewCursor = graphicWindow.rotateCursors[0];
                this.Cursor = graphicWindow.rotateViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.rotateViewCursor;
            }
        }

        /// <summary>
        /// Same three-way split as rdbPaintBrush0_MouseDown, using entry 1 of each cursor array.
        /// </summary>
        private void rdbPaintBrush1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                graphicWindow.panViewCursor = graphicWindow.panCursors[1];
                this.Cursor = graphicWindow.panViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.panViewCursor;
            }
            else if (e.Button == MouseButtons.Right)
            {
                graphicWindow.zoomViewCursor = graphicWindow.zoomCursors[1];
                this.Cursor = graphicWindow.zoomViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.zoomViewCursor;
            }
            else
            {
                graphicWindow.rotateViewCursor = graphicWindow.rotateCursors[1];
                this.Cursor = graphicWindow.rotateViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.rotateViewCursor;
            }
        }

        /// <summary>
        /// Same split, using entry 2.
        /// </summary>
        private void rdbPaintBrush2_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                graphicWindow.panViewCursor = graphicWindow.panCursors[2];
                this.Cursor = graphicWindow.panViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.panViewCursor;
            }
            else if (e.Button == MouseButtons.Right)
            {
                graphicWindow.zoomViewCursor = graphicWindow.zoomCursors[2];
                this.Cursor = graphicWindow.zoomViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.zoomViewCursor;
            }
            else
            {
                graphicWindow.rotateViewCursor = graphicWindow.rotateCursors[2];
                this.Cursor = graphicWindow.rotateViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.rotateViewCursor;
            }
        }

        /// <summary>
        /// Same split, using entry 3.
        /// </summary>
        private void rdbPaintBrush3_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                graphicWindow.panViewCursor = graphicWindow.panCursors[3];
                this.Cursor = graphicWindow.panViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.panViewCursor;
            }
            else if (e.Button == MouseButtons.Right)
            {
                graphicWindow.zoomViewCursor = graphicWindow.zoomCursors[3];
                this.Cursor = graphicWindow.zoomViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.zoomViewCursor;
            }
            else
            {
                graphicWindow.rotateViewCursor = graphicWindow.rotateCursors[3];
                this.Cursor = graphicWindow.rotateViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.rotateViewCursor;
            }
        }

        /// <summary>
        /// Same split, using entry 4.
        /// </summary>
        private void rdbPaintBrush4_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                graphicWindow.panViewCursor = graphicWindow.panCursors[4];
                this.Cursor = graphicWindow.panViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.panViewCursor;
            }
            else if (e.Button == MouseButtons.Right)
            {
                graphicWindow.zoomViewCursor = graphicWindow.zoomCursors[4];
                this.Cursor = graphicWindow.zoomViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.zoomViewCursor;
            }
            else
            {
                graphicWindow.rotateViewCursor = graphicWindow.rotateCursors[4];
                this.Cursor = graphicWindow.rotateViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.rotateViewCursor;
            }
        }

        private void rdbPaintBrush5_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                graphicWindow.panViewCursor = graphicWindow.panCursors[4];
                this.Cursor = graphicWindow.panViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.panViewCursor;
            }
            else if (e.Button == MouseButtons.Right)
            {
                graphicWindow.zoomViewCursor = graphicWindow.zoomCursors[4];
                this.Cursor = graphicWindow.zoomViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.zoomViewCursor;
            }
            else
            {
                graphicWindow.rotateViewCursor = graphicWindow.rotateCursors[4];
                this.Cursor = graphicWindow.rotateViewCursor;
                ((RadioButton)sender).Cursor = graphicWindow.rotateViewCursor;
            }
        }

        /// <summary>
        /// components owns the two ImageLists, which were created with it as their container, so
        /// disposing it frees their images.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout at a 536x1030 design size, which the constructor then shrinks. Here all
        /// four mode buttons are wired to rdbSymmetry_CheckedChanged, all six brush buttons to
        /// rdbPaintBrush4_CheckedChanged, and Load to VertexColorCtrl_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VertexColorCtrl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cbxHideVertices = new System.Windows.Forms.CheckBox();
            this.btnToggleVertexColorRenderOption = new System.Windows.Forms.Button();
            this.cbxHideEdges = new System.Windows.Forms.CheckBox();
            this.rdbAO = new System.Windows.Forms.RadioButton();
            this.gbxAO = new System.Windows.Forms.GroupBox();
            this.cbxAODarker = new System.Windows.Forms.CheckBox();
            this.btnSetCurrentColorToAO = new System.Windows.Forms.Button();
            this.btnUpdateSettings_AO = new System.Windows.Forms.Button();
            this.lblNumThread = new System.Windows.Forms.Label();
            this.nudNumThreads = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.cbxIncludeCurvatureColor = new System.Windows.Forms.CheckBox();
            this.panelOut_AO = new System.Windows.Forms.Panel();
            this.panelIn_AO = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.txtAORange = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.ptxAORange = new System.Windows.Forms.PictureBox();
            this.btnSetColorByAO = new System.Windows.Forms.Button();
            this.btnComputeVertexAO = new System.Windows.Forms.Button();
            this.rdbCurvature = new System.Windows.Forms.RadioButton();
            this.gbxCurvature = new System.Windows.Forms.GroupBox();
            this.btnUpdateSettings_Curvature = new System.Windows.Forms.Button();
            this.cbxIncludeAO = new System.Windows.Forms.CheckBox();
            this.rdbCurvAlgorithem2 = new System.Windows.Forms.RadioButton();
            this.rdbCurvAlgorithem1 = new System.Windows.Forms.RadioButton();
            this.panelOut_Mesh = new System.Windows.Forms.Panel();
            this.panelIn_Mesh = new System.Windows.Forms.Panel();
            this.nudDenoiseIteration = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxContrastEnabled = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.lblFlatColor = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblConcaveColor = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblConvexColor = new System.Windows.Forms.Label();
            this.txtAngleRange = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.ptxAngleRange = new System.Windows.Forms.PictureBox();
            this.btnSetColorByCurvature = new System.Windows.Forms.Button();
            this.btnComputeVertexCurvature = new System.Windows.Forms.Button();
            this.cbxLightingOff = new System.Windows.Forms.CheckBox();
            this.rdbSymmetry = new System.Windows.Forms.RadioButton();
            this.rdbPaint = new System.Windows.Forms.RadioButton();
            this.gbxPaint = new System.Windows.Forms.GroupBox();
            this.btnBakeFromTexture = new System.Windows.Forms.Button();
            this.btnSelectByNoise = new System.Windows.Forms.Button();
            this.btnPaste = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnPaintSelected = new System.Windows.Forms.Button();
            this.panelWeightParent = new System.Windows.Forms.Panel();
            this.panelWeightChild = new System.Windows.Forms.Panel();
            this.cbxFindColor = new System.Windows.Forms.CheckBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lblCustPaintColorSelected = new System.Windows.Forms.Label();
            this.nudVertexPaintIncreament = new System.Windows.Forms.NumericUpDown();
            this.cbxPainthrough = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.rdbPaintBrush0 = new System.Windows.Forms.RadioButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.rdbPaintBrush4 = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush2 = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush5 = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush1 = new System.Windows.Forms.RadioButton();
            this.rdbPaintBrush3 = new System.Windows.Forms.RadioButton();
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
            this.gbxSymmetry = new System.Windows.Forms.GroupBox();
            this.txtThreshold = new System.Windows.Forms.TextBox();
            this.btnSkinSymmetryRightToLeft = new System.Windows.Forms.Button();
            this.btnSkinSymmetryLeftToRight = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox26 = new System.Windows.Forms.GroupBox();
            this.txtSkinSymmetryOffSet = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.rdbSkinSymmetryZ = new System.Windows.Forms.RadioButton();
            this.rdbSkinSymmetryY = new System.Windows.Forms.RadioButton();
            this.rdbSkinSymmetryX = new System.Windows.Forms.RadioButton();
            this.gbxMain.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbxAO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumThreads)).BeginInit();
            this.panelOut_AO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptxAORange)).BeginInit();
            this.gbxCurvature.SuspendLayout();
            this.panelOut_Mesh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDenoiseIteration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxAngleRange)).BeginInit();
            this.gbxPaint.SuspendLayout();
            this.panelWeightParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVertexPaintIncreament)).BeginInit();
            this.gbxColor.SuspendLayout();
            this.gbxSymmetry.SuspendLayout();
            this.groupBox26.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.panel2);
            this.gbxMain.Controls.Add(this.rdbAO);
            this.gbxMain.Controls.Add(this.gbxAO);
            this.gbxMain.Controls.Add(this.rdbCurvature);
            this.gbxMain.Controls.Add(this.gbxCurvature);
            this.gbxMain.Controls.Add(this.cbxLightingOff);
            this.gbxMain.Controls.Add(this.rdbSymmetry);
            this.gbxMain.Controls.Add(this.rdbPaint);
            this.gbxMain.Controls.Add(this.gbxPaint);
            this.gbxMain.Controls.Add(this.gbxSymmetry);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(518, 1030);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.cbxHideVertices);
            this.panel2.Controls.Add(this.btnToggleVertexColorRenderOption);
            this.panel2.Controls.Add(this.cbxHideEdges);
            this.panel2.Location = new System.Drawing.Point(8, 15);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(176, 112);
            this.panel2.TabIndex = 279;
            // 
            // cbxHideVertices
            // 
            this.cbxHideVertices.Checked = true;
            this.cbxHideVertices.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxHideVertices.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxHideVertices.Location = new System.Drawing.Point(6, 9);
            this.cbxHideVertices.Name = "cbxHideVertices";
            this.cbxHideVertices.Size = new System.Drawing.Size(88, 17);
            this.cbxHideVertices.TabIndex = 274;
            this.cbxHideVertices.Text = "Hide vertices";
            this.cbxHideVertices.CheckedChanged += new System.EventHandler(this.cbxHideVertices_CheckedChanged);
            // 
            // btnToggleVertexColorRenderOption
            // 
            this.btnToggleVertexColorRenderOption.Location = new System.Drawing.Point(5, 58);
            this.btnToggleVertexColorRenderOption.Name = "btnToggleVertexColorRenderOption";
            this.btnToggleVertexColorRenderOption.Size = new System.Drawing.Size(165, 45);
            this.btnToggleVertexColorRenderOption.TabIndex = 278;
            this.btnToggleVertexColorRenderOption.Text = "Toggle VertexColor Render Enabled";
            // 
            // cbxHideEdges
            // 
            this.cbxHideEdges.Checked = true;
            this.cbxHideEdges.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxHideEdges.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxHideEdges.Location = new System.Drawing.Point(7, 32);
            this.cbxHideEdges.Name = "cbxHideEdges";
            this.cbxHideEdges.Size = new System.Drawing.Size(80, 17);
            this.cbxHideEdges.TabIndex = 275;
            this.cbxHideEdges.Text = "Hide edges";
            this.cbxHideEdges.CheckedChanged += new System.EventHandler(this.cbxHideEdges_CheckedChanged);
            // 
            // rdbAO
            // 
            this.rdbAO.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbAO.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbAO.Location = new System.Drawing.Point(26, 179);
            this.rdbAO.Name = "rdbAO";
            this.rdbAO.Size = new System.Drawing.Size(138, 22);
            this.rdbAO.TabIndex = 277;
            this.rdbAO.Text = "Vertex AO Color";
            this.rdbAO.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbAO.CheckedChanged += new System.EventHandler(this.rdbSymmetry_CheckedChanged);
            // 
            // gbxAO
            // 
            this.gbxAO.Controls.Add(this.cbxAODarker);
            this.gbxAO.Controls.Add(this.btnSetCurrentColorToAO);
            this.gbxAO.Controls.Add(this.btnUpdateSettings_AO);
            this.gbxAO.Controls.Add(this.lblNumThread);
            this.gbxAO.Controls.Add(this.nudNumThreads);
            this.gbxAO.Controls.Add(this.label4);
            this.gbxAO.Controls.Add(this.lblTime);
            this.gbxAO.Controls.Add(this.cbxIncludeCurvatureColor);
            this.gbxAO.Controls.Add(this.panelOut_AO);
            this.gbxAO.Controls.Add(this.panel4);
            this.gbxAO.Controls.Add(this.txtAORange);
            this.gbxAO.Controls.Add(this.label15);
            this.gbxAO.Controls.Add(this.ptxAORange);
            this.gbxAO.Controls.Add(this.btnSetColorByAO);
            this.gbxAO.Controls.Add(this.btnComputeVertexAO);
            this.gbxAO.Location = new System.Drawing.Point(238, 128);
            this.gbxAO.Name = "gbxAO";
            this.gbxAO.Size = new System.Drawing.Size(176, 373);
            this.gbxAO.TabIndex = 276;
            this.gbxAO.TabStop = false;
            this.gbxAO.Visible = false;
            // 
            // cbxAODarker
            // 
            this.cbxAODarker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxAODarker.Location = new System.Drawing.Point(8, 282);
            this.cbxAODarker.Name = "cbxAODarker";
            this.cbxAODarker.Size = new System.Drawing.Size(58, 17);
            this.cbxAODarker.TabIndex = 286;
            this.cbxAODarker.Text = "Darker";
            // 
            // btnSetCurrentColorToAO
            // 
            this.btnSetCurrentColorToAO.Location = new System.Drawing.Point(8, 16);
            this.btnSetCurrentColorToAO.Name = "btnSetCurrentColorToAO";
            this.btnSetCurrentColorToAO.Size = new System.Drawing.Size(160, 23);
            this.btnSetCurrentColorToAO.TabIndex = 285;
            this.btnSetCurrentColorToAO.Text = "Set Current Color To AO";
            // 
            // btnUpdateSettings_AO
            // 
            this.btnUpdateSettings_AO.Location = new System.Drawing.Point(9, 324);
            this.btnUpdateSettings_AO.Name = "btnUpdateSettings_AO";
            this.btnUpdateSettings_AO.Size = new System.Drawing.Size(160, 45);
            this.btnUpdateSettings_AO.TabIndex = 284;
            this.btnUpdateSettings_AO.Text = "Update Settings From Current Selected Mesh";
            // 
            // lblNumThread
            // 
            this.lblNumThread.Location = new System.Drawing.Point(9, 49);
            this.lblNumThread.Name = "lblNumThread";
            this.lblNumThread.Size = new System.Drawing.Size(155, 30);
            this.lblNumThread.TabIndex = 283;
            this.lblNumThread.Text = "Number of threads used in computation";
            this.lblNumThread.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudNumThreads
            // 
            this.nudNumThreads.Location = new System.Drawing.Point(12, 82);
            this.nudNumThreads.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNumThreads.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNumThreads.Name = "nudNumThreads";
            this.nudNumThreads.Size = new System.Drawing.Size(56, 20);
            this.nudNumThreads.TabIndex = 159;
            this.nudNumThreads.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(9, 114);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 13);
            this.label4.TabIndex = 282;
            this.label4.Text = "Time elapsed";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTime
            // 
            this.lblTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblTime.Location = new System.Drawing.Point(12, 132);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(96, 16);
            this.lblTime.TabIndex = 281;
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxIncludeCurvatureColor
            // 
            this.cbxIncludeCurvatureColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxIncludeCurvatureColor.Location = new System.Drawing.Point(8, 304);
            this.cbxIncludeCurvatureColor.Name = "cbxIncludeCurvatureColor";
            this.cbxIncludeCurvatureColor.Size = new System.Drawing.Size(138, 17);
            this.cbxIncludeCurvatureColor.TabIndex = 280;
            this.cbxIncludeCurvatureColor.Text = "Mix with curvature color";
            // 
            // panelOut_AO
            // 
            this.panelOut_AO.BackColor = System.Drawing.Color.Gray;
            this.panelOut_AO.Controls.Add(this.panelIn_AO);
            this.panelOut_AO.Location = new System.Drawing.Point(9, 181);
            this.panelOut_AO.Name = "panelOut_AO";
            this.panelOut_AO.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.panelOut_AO.Size = new System.Drawing.Size(158, 8);
            this.panelOut_AO.TabIndex = 276;
            this.panelOut_AO.Visible = false;
            // 
            // panelIn_AO
            // 
            this.panelIn_AO.BackColor = System.Drawing.Color.Cyan;
            this.panelIn_AO.Location = new System.Drawing.Point(0, 0);
            this.panelIn_AO.Name = "panelIn_AO";
            this.panelIn_AO.Size = new System.Drawing.Size(82, 8);
            this.panelIn_AO.TabIndex = 174;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Location = new System.Drawing.Point(4, 192);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(168, 2);
            this.panel4.TabIndex = 116;
            // 
            // txtAORange
            // 
            this.txtAORange.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAORange.Location = new System.Drawing.Point(8, 228);
            this.txtAORange.Name = "txtAORange";
            this.txtAORange.Size = new System.Drawing.Size(143, 20);
            this.txtAORange.TabIndex = 267;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(7, 207);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(161, 18);
            this.label15.TabIndex = 265;
            this.label15.Text = "Color Map Scale";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ptxAORange
            // 
            this.ptxAORange.Image = ((System.Drawing.Image)(resources.GetObject("ptxAORange.Image")));
            this.ptxAORange.Location = new System.Drawing.Point(151, 228);
            this.ptxAORange.Name = "ptxAORange";
            this.ptxAORange.Size = new System.Drawing.Size(16, 20);
            this.ptxAORange.TabIndex = 266;
            this.ptxAORange.TabStop = false;
            // 
            // btnSetColorByAO
            // 
            this.btnSetColorByAO.Location = new System.Drawing.Point(8, 253);
            this.btnSetColorByAO.Name = "btnSetColorByAO";
            this.btnSetColorByAO.Size = new System.Drawing.Size(160, 23);
            this.btnSetColorByAO.TabIndex = 115;
            this.btnSetColorByAO.Text = "Set Color By AO";
            // 
            // btnComputeVertexAO
            // 
            this.btnComputeVertexAO.Location = new System.Drawing.Point(8, 155);
            this.btnComputeVertexAO.Name = "btnComputeVertexAO";
            this.btnComputeVertexAO.Size = new System.Drawing.Size(160, 23);
            this.btnComputeVertexAO.TabIndex = 114;
            this.btnComputeVertexAO.Text = "Compute Vertex AO";
            // 
            // rdbCurvature
            // 
            this.rdbCurvature.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbCurvature.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbCurvature.Location = new System.Drawing.Point(26, 158);
            this.rdbCurvature.Name = "rdbCurvature";
            this.rdbCurvature.Size = new System.Drawing.Size(138, 22);
            this.rdbCurvature.TabIndex = 6;
            this.rdbCurvature.Text = "Vertex Curvature Color";
            this.rdbCurvature.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbCurvature.CheckedChanged += new System.EventHandler(this.rdbSymmetry_CheckedChanged);
            // 
            // gbxCurvature
            // 
            this.gbxCurvature.Controls.Add(this.btnUpdateSettings_Curvature);
            this.gbxCurvature.Controls.Add(this.cbxIncludeAO);
            this.gbxCurvature.Controls.Add(this.rdbCurvAlgorithem2);
            this.gbxCurvature.Controls.Add(this.rdbCurvAlgorithem1);
            this.gbxCurvature.Controls.Add(this.panelOut_Mesh);
            this.gbxCurvature.Controls.Add(this.nudDenoiseIteration);
            this.gbxCurvature.Controls.Add(this.label1);
            this.gbxCurvature.Controls.Add(this.cbxContrastEnabled);
            this.gbxCurvature.Controls.Add(this.panel1);
            this.gbxCurvature.Controls.Add(this.label6);
            this.gbxCurvature.Controls.Add(this.lblFlatColor);
            this.gbxCurvature.Controls.Add(this.label3);
            this.gbxCurvature.Controls.Add(this.lblConcaveColor);
            this.gbxCurvature.Controls.Add(this.label2);
            this.gbxCurvature.Controls.Add(this.lblConvexColor);
            this.gbxCurvature.Controls.Add(this.txtAngleRange);
            this.gbxCurvature.Controls.Add(this.label20);
            this.gbxCurvature.Controls.Add(this.ptxAngleRange);
            this.gbxCurvature.Controls.Add(this.btnSetColorByCurvature);
            this.gbxCurvature.Controls.Add(this.btnComputeVertexCurvature);
            this.gbxCurvature.Location = new System.Drawing.Point(238, 519);
            this.gbxCurvature.Name = "gbxCurvature";
            this.gbxCurvature.Size = new System.Drawing.Size(176, 373);
            this.gbxCurvature.TabIndex = 5;
            this.gbxCurvature.TabStop = false;
            this.gbxCurvature.Visible = false;
            // 
            // btnUpdateSettings_Curvature
            // 
            this.btnUpdateSettings_Curvature.Location = new System.Drawing.Point(9, 322);
            this.btnUpdateSettings_Curvature.Name = "btnUpdateSettings_Curvature";
            this.btnUpdateSettings_Curvature.Size = new System.Drawing.Size(160, 45);
            this.btnUpdateSettings_Curvature.TabIndex = 280;
            this.btnUpdateSettings_Curvature.Text = "Update Settings From Current Selected Mesh";
            // 
            // cbxIncludeAO
            // 
            this.cbxIncludeAO.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxIncludeAO.Location = new System.Drawing.Point(8, 214);
            this.cbxIncludeAO.Name = "cbxIncludeAO";
            this.cbxIncludeAO.Size = new System.Drawing.Size(82, 17);
            this.cbxIncludeAO.TabIndex = 279;
            this.cbxIncludeAO.Text = "Mix with AO";
            // 
            // rdbCurvAlgorithem2
            // 
            this.rdbCurvAlgorithem2.Location = new System.Drawing.Point(90, 37);
            this.rdbCurvAlgorithem2.Name = "rdbCurvAlgorithem2";
            this.rdbCurvAlgorithem2.Size = new System.Drawing.Size(74, 17);
            this.rdbCurvAlgorithem2.TabIndex = 278;
            this.rdbCurvAlgorithem2.Text = "Algorithm2";
            // 
            // rdbCurvAlgorithem1
            // 
            this.rdbCurvAlgorithem1.Checked = true;
            this.rdbCurvAlgorithem1.Location = new System.Drawing.Point(10, 37);
            this.rdbCurvAlgorithem1.Name = "rdbCurvAlgorithem1";
            this.rdbCurvAlgorithem1.Size = new System.Drawing.Size(74, 17);
            this.rdbCurvAlgorithem1.TabIndex = 277;
            this.rdbCurvAlgorithem1.TabStop = true;
            this.rdbCurvAlgorithem1.Text = "Algorithm1";
            // 
            // panelOut_Mesh
            // 
            this.panelOut_Mesh.BackColor = System.Drawing.Color.Gray;
            this.panelOut_Mesh.Controls.Add(this.panelIn_Mesh);
            this.panelOut_Mesh.Location = new System.Drawing.Point(9, 88);
            this.panelOut_Mesh.Name = "panelOut_Mesh";
            this.panelOut_Mesh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.panelOut_Mesh.Size = new System.Drawing.Size(158, 8);
            this.panelOut_Mesh.TabIndex = 276;
            this.panelOut_Mesh.Visible = false;
            // 
            // panelIn_Mesh
            // 
            this.panelIn_Mesh.BackColor = System.Drawing.Color.Cyan;
            this.panelIn_Mesh.Location = new System.Drawing.Point(0, 0);
            this.panelIn_Mesh.Name = "panelIn_Mesh";
            this.panelIn_Mesh.Size = new System.Drawing.Size(82, 8);
            this.panelIn_Mesh.TabIndex = 174;
            // 
            // nudDenoiseIteration
            // 
            this.nudDenoiseIteration.Location = new System.Drawing.Point(110, 13);
            this.nudDenoiseIteration.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudDenoiseIteration.Name = "nudDenoiseIteration";
            this.nudDenoiseIteration.Size = new System.Drawing.Size(57, 20);
            this.nudDenoiseIteration.TabIndex = 275;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 13);
            this.label1.TabIndex = 274;
            this.label1.Text = "Denoise iteration";
            // 
            // cbxContrastEnabled
            // 
            this.cbxContrastEnabled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxContrastEnabled.Location = new System.Drawing.Point(8, 191);
            this.cbxContrastEnabled.Name = "cbxContrastEnabled";
            this.cbxContrastEnabled.Size = new System.Drawing.Size(106, 17);
            this.cbxContrastEnabled.TabIndex = 273;
            this.cbxContrastEnabled.Text = "Contrast enabled";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(4, 98);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(168, 2);
            this.panel1.TabIndex = 116;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(5, 263);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(129, 18);
            this.label6.TabIndex = 271;
            this.label6.Text = "Flat Color";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFlatColor
            // 
            this.lblFlatColor.BackColor = System.Drawing.Color.LightBlue;
            this.lblFlatColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFlatColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFlatColor.Location = new System.Drawing.Point(143, 260);
            this.lblFlatColor.Name = "lblFlatColor";
            this.lblFlatColor.Size = new System.Drawing.Size(24, 24);
            this.lblFlatColor.TabIndex = 270;
            this.lblFlatColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFlatColor.Click += new System.EventHandler(this.lblFlatColor_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 286);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(129, 18);
            this.label3.TabIndex = 271;
            this.label3.Text = "Concave Color";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblConcaveColor
            // 
            this.lblConcaveColor.BackColor = System.Drawing.Color.LightBlue;
            this.lblConcaveColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblConcaveColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConcaveColor.Location = new System.Drawing.Point(143, 283);
            this.lblConcaveColor.Name = "lblConcaveColor";
            this.lblConcaveColor.Size = new System.Drawing.Size(24, 24);
            this.lblConcaveColor.TabIndex = 270;
            this.lblConcaveColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblConcaveColor.Click += new System.EventHandler(this.lblConcaveColor_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(5, 240);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(129, 18);
            this.label2.TabIndex = 269;
            this.label2.Text = "Convex Color";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblConvexColor
            // 
            this.lblConvexColor.BackColor = System.Drawing.Color.LightBlue;
            this.lblConvexColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblConvexColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConvexColor.Location = new System.Drawing.Point(143, 237);
            this.lblConvexColor.Name = "lblConvexColor";
            this.lblConvexColor.Size = new System.Drawing.Size(24, 24);
            this.lblConvexColor.TabIndex = 268;
            this.lblConvexColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblConvexColor.Click += new System.EventHandler(this.lblConvexColor_Click);
            // 
            // txtAngleRange
            // 
            this.txtAngleRange.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAngleRange.Location = new System.Drawing.Point(8, 134);
            this.txtAngleRange.Name = "txtAngleRange";
            this.txtAngleRange.Size = new System.Drawing.Size(143, 20);
            this.txtAngleRange.TabIndex = 267;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(7, 113);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(161, 18);
            this.label20.TabIndex = 265;
            this.label20.Text = "Color Map Scale";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ptxAngleRange
            // 
            this.ptxAngleRange.Image = ((System.Drawing.Image)(resources.GetObject("ptxAngleRange.Image")));
            this.ptxAngleRange.Location = new System.Drawing.Point(151, 134);
            this.ptxAngleRange.Name = "ptxAngleRange";
            this.ptxAngleRange.Size = new System.Drawing.Size(16, 20);
            this.ptxAngleRange.TabIndex = 266;
            this.ptxAngleRange.TabStop = false;
            // 
            // btnSetColorByCurvature
            // 
            this.btnSetColorByCurvature.Location = new System.Drawing.Point(8, 159);
            this.btnSetColorByCurvature.Name = "btnSetColorByCurvature";
            this.btnSetColorByCurvature.Size = new System.Drawing.Size(160, 23);
            this.btnSetColorByCurvature.TabIndex = 115;
            this.btnSetColorByCurvature.Text = "Set Color By Curvature";
            // 
            // btnComputeVertexCurvature
            // 
            this.btnComputeVertexCurvature.Location = new System.Drawing.Point(8, 62);
            this.btnComputeVertexCurvature.Name = "btnComputeVertexCurvature";
            this.btnComputeVertexCurvature.Size = new System.Drawing.Size(160, 23);
            this.btnComputeVertexCurvature.TabIndex = 114;
            this.btnComputeVertexCurvature.Text = "Compute Vertex Curvature";
            // 
            // cbxLightingOff
            // 
            this.cbxLightingOff.Location = new System.Drawing.Point(170, 162);
            this.cbxLightingOff.Name = "cbxLightingOff";
            this.cbxLightingOff.Size = new System.Drawing.Size(88, 16);
            this.cbxLightingOff.TabIndex = 4;
            this.cbxLightingOff.Text = "Lighting Off";
            this.cbxLightingOff.Visible = false;
            // 
            // rdbSymmetry
            // 
            this.rdbSymmetry.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbSymmetry.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSymmetry.Location = new System.Drawing.Point(95, 137);
            this.rdbSymmetry.Name = "rdbSymmetry";
            this.rdbSymmetry.Size = new System.Drawing.Size(69, 22);
            this.rdbSymmetry.TabIndex = 1;
            this.rdbSymmetry.Text = "Symmetry";
            this.rdbSymmetry.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbSymmetry.CheckedChanged += new System.EventHandler(this.rdbSymmetry_CheckedChanged);
            // 
            // rdbPaint
            // 
            this.rdbPaint.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaint.Checked = true;
            this.rdbPaint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaint.Location = new System.Drawing.Point(26, 137);
            this.rdbPaint.Name = "rdbPaint";
            this.rdbPaint.Size = new System.Drawing.Size(70, 22);
            this.rdbPaint.TabIndex = 0;
            this.rdbPaint.TabStop = true;
            this.rdbPaint.Text = "Paint";
            this.rdbPaint.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbPaint.CheckedChanged += new System.EventHandler(this.rdbSymmetry_CheckedChanged);
            // 
            // gbxPaint
            // 
            this.gbxPaint.Controls.Add(this.btnBakeFromTexture);
            this.gbxPaint.Controls.Add(this.btnSelectByNoise);
            this.gbxPaint.Controls.Add(this.btnPaste);
            this.gbxPaint.Controls.Add(this.btnCopy);
            this.gbxPaint.Controls.Add(this.btnPaintSelected);
            this.gbxPaint.Controls.Add(this.panelWeightParent);
            this.gbxPaint.Controls.Add(this.cbxFindColor);
            this.gbxPaint.Controls.Add(this.lblCustPaintColorSelected);
            this.gbxPaint.Controls.Add(this.nudVertexPaintIncreament);
            this.gbxPaint.Controls.Add(this.cbxPainthrough);
            this.gbxPaint.Controls.Add(this.label5);
            this.gbxPaint.Controls.Add(this.rdbPaintBrush0);
            this.gbxPaint.Controls.Add(this.rdbPaintBrush4);
            this.gbxPaint.Controls.Add(this.rdbPaintBrush2);
            this.gbxPaint.Controls.Add(this.rdbPaintBrush5);
            this.gbxPaint.Controls.Add(this.rdbPaintBrush1);
            this.gbxPaint.Controls.Add(this.rdbPaintBrush3);
            this.gbxPaint.Controls.Add(this.gbxColor);
            this.gbxPaint.Location = new System.Drawing.Point(8, 206);
            this.gbxPaint.Name = "gbxPaint";
            this.gbxPaint.Size = new System.Drawing.Size(176, 373);
            this.gbxPaint.TabIndex = 2;
            this.gbxPaint.TabStop = false;
            // 
            // btnBakeFromTexture
            // 
            this.btnBakeFromTexture.Location = new System.Drawing.Point(6, 264);
            this.btnBakeFromTexture.Name = "btnBakeFromTexture";
            this.btnBakeFromTexture.Size = new System.Drawing.Size(115, 20);
            this.btnBakeFromTexture.TabIndex = 170;
            this.btnBakeFromTexture.Text = "Bake From Texture";
            this.btnBakeFromTexture.Click += new System.EventHandler(this.btnBakeFromTexture_Click);
            // 
            // btnSelectByNoise
            // 
            this.btnSelectByNoise.Location = new System.Drawing.Point(6, 244);
            this.btnSelectByNoise.Name = "btnSelectByNoise";
            this.btnSelectByNoise.Size = new System.Drawing.Size(115, 20);
            this.btnSelectByNoise.TabIndex = 169;
            this.btnSelectByNoise.Text = "Select By Noise";
            this.btnSelectByNoise.Click += new System.EventHandler(this.btnSelectByNoise_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.Location = new System.Drawing.Point(124, 264);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(47, 20);
            this.btnPaste.TabIndex = 168;
            this.btnPaste.Text = "Paste";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(124, 244);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(47, 20);
            this.btnCopy.TabIndex = 167;
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaintSelected
            // 
            this.btnPaintSelected.Location = new System.Drawing.Point(11, 224);
            this.btnPaintSelected.Name = "btnPaintSelected";
            this.btnPaintSelected.Size = new System.Drawing.Size(156, 20);
            this.btnPaintSelected.TabIndex = 166;
            this.btnPaintSelected.Text = "Paint Selected Vertices";
            this.btnPaintSelected.Click += new System.EventHandler(this.btnPaintSelected_Click);
            // 
            // panelWeightParent
            // 
            this.panelWeightParent.BackColor = System.Drawing.Color.Gray;
            this.panelWeightParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWeightParent.Controls.Add(this.panelWeightChild);
            this.panelWeightParent.Location = new System.Drawing.Point(9, 194);
            this.panelWeightParent.Name = "panelWeightParent";
            this.panelWeightParent.Size = new System.Drawing.Size(160, 16);
            this.panelWeightParent.TabIndex = 164;
            // 
            // panelWeightChild
            // 
            this.panelWeightChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelWeightChild.Location = new System.Drawing.Point(0, 0);
            this.panelWeightChild.Name = "panelWeightChild";
            this.panelWeightChild.Size = new System.Drawing.Size(96, 14);
            this.panelWeightChild.TabIndex = 6;
            // 
            // cbxFindColor
            // 
            this.cbxFindColor.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFindColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxFindColor.ImageIndex = 0;
            this.cbxFindColor.ImageList = this.imageList1;
            this.cbxFindColor.Location = new System.Drawing.Point(38, 136);
            this.cbxFindColor.Name = "cbxFindColor";
            this.cbxFindColor.Size = new System.Drawing.Size(24, 24);
            this.cbxFindColor.TabIndex = 163;
            this.cbxFindColor.TabStop = false;
            this.cbxFindColor.CheckedChanged += new System.EventHandler(this.cbxFindColor_CheckedChanged);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            // 
            // lblCustPaintColorSelected
            // 
            this.lblCustPaintColorSelected.BackColor = System.Drawing.Color.RoyalBlue;
            this.lblCustPaintColorSelected.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustPaintColorSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustPaintColorSelected.Location = new System.Drawing.Point(10, 136);
            this.lblCustPaintColorSelected.Name = "lblCustPaintColorSelected";
            this.lblCustPaintColorSelected.Size = new System.Drawing.Size(24, 24);
            this.lblCustPaintColorSelected.TabIndex = 162;
            this.lblCustPaintColorSelected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            this.nudVertexPaintIncreament.Location = new System.Drawing.Point(90, 173);
            this.nudVertexPaintIncreament.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudVertexPaintIncreament.Name = "nudVertexPaintIncreament";
            this.nudVertexPaintIncreament.Size = new System.Drawing.Size(52, 20);
            this.nudVertexPaintIncreament.TabIndex = 140;
            this.nudVertexPaintIncreament.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // cbxPainthrough
            // 
            this.cbxPainthrough.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxPainthrough.Location = new System.Drawing.Point(72, 138);
            this.cbxPainthrough.Name = "cbxPainthrough";
            this.cbxPainthrough.Size = new System.Drawing.Size(92, 20);
            this.cbxPainthrough.TabIndex = 139;
            this.cbxPainthrough.Text = "Paint through";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(22, 172);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(68, 19);
            this.label5.TabIndex = 138;
            this.label5.Text = "Paint weight";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rdbPaintBrush0
            // 
            this.rdbPaintBrush0.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush0.ImageIndex = 0;
            this.rdbPaintBrush0.ImageList = this.imageList;
            this.rdbPaintBrush0.Location = new System.Drawing.Point(18, 15);
            this.rdbPaintBrush0.Name = "rdbPaintBrush0";
            this.rdbPaintBrush0.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush0.TabIndex = 165;
            this.rdbPaintBrush0.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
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
            // rdbPaintBrush4
            // 
            this.rdbPaintBrush4.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush4.ImageIndex = 4;
            this.rdbPaintBrush4.ImageList = this.imageList;
            this.rdbPaintBrush4.Location = new System.Drawing.Point(110, 15);
            this.rdbPaintBrush4.Name = "rdbPaintBrush4";
            this.rdbPaintBrush4.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush4.TabIndex = 67;
            this.rdbPaintBrush4.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
            // 
            // rdbPaintBrush2
            // 
            this.rdbPaintBrush2.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush2.Checked = true;
            this.rdbPaintBrush2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush2.ImageIndex = 2;
            this.rdbPaintBrush2.ImageList = this.imageList;
            this.rdbPaintBrush2.Location = new System.Drawing.Point(64, 15);
            this.rdbPaintBrush2.Name = "rdbPaintBrush2";
            this.rdbPaintBrush2.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush2.TabIndex = 65;
            this.rdbPaintBrush2.TabStop = true;
            this.rdbPaintBrush2.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
            // 
            // rdbPaintBrush5
            // 
            this.rdbPaintBrush5.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush5.ImageIndex = 5;
            this.rdbPaintBrush5.ImageList = this.imageList;
            this.rdbPaintBrush5.Location = new System.Drawing.Point(133, 15);
            this.rdbPaintBrush5.Name = "rdbPaintBrush5";
            this.rdbPaintBrush5.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush5.TabIndex = 66;
            this.rdbPaintBrush5.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
            // 
            // rdbPaintBrush1
            // 
            this.rdbPaintBrush1.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush1.ImageIndex = 1;
            this.rdbPaintBrush1.ImageList = this.imageList;
            this.rdbPaintBrush1.Location = new System.Drawing.Point(41, 15);
            this.rdbPaintBrush1.Name = "rdbPaintBrush1";
            this.rdbPaintBrush1.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush1.TabIndex = 69;
            this.rdbPaintBrush1.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
            // 
            // rdbPaintBrush3
            // 
            this.rdbPaintBrush3.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbPaintBrush3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbPaintBrush3.ImageIndex = 3;
            this.rdbPaintBrush3.ImageList = this.imageList;
            this.rdbPaintBrush3.Location = new System.Drawing.Point(87, 15);
            this.rdbPaintBrush3.Name = "rdbPaintBrush3";
            this.rdbPaintBrush3.Size = new System.Drawing.Size(24, 24);
            this.rdbPaintBrush3.TabIndex = 68;
            this.rdbPaintBrush3.CheckedChanged += new System.EventHandler(this.rdbPaintBrush4_CheckedChanged);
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
            this.gbxColor.Location = new System.Drawing.Point(8, 39);
            this.gbxColor.Name = "gbxColor";
            this.gbxColor.Size = new System.Drawing.Size(160, 95);
            this.gbxColor.TabIndex = 145;
            this.gbxColor.TabStop = false;
            // 
            // lblCustColor24
            // 
            this.lblCustColor24.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor24.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor24.Location = new System.Drawing.Point(128, 72);
            this.lblCustColor24.Name = "lblCustColor24";
            this.lblCustColor24.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor24.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor24.TabIndex = 180;
            this.lblCustColor24.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor23
            // 
            this.lblCustColor23.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor23.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor23.Location = new System.Drawing.Point(104, 72);
            this.lblCustColor23.Name = "lblCustColor23";
            this.lblCustColor23.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor23.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor23.TabIndex = 179;
            this.lblCustColor23.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor22
            // 
            this.lblCustColor22.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor22.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor22.Location = new System.Drawing.Point(80, 72);
            this.lblCustColor22.Name = "lblCustColor22";
            this.lblCustColor22.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor22.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor22.TabIndex = 178;
            this.lblCustColor22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor21
            // 
            this.lblCustColor21.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor21.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor21.Location = new System.Drawing.Point(56, 72);
            this.lblCustColor21.Name = "lblCustColor21";
            this.lblCustColor21.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor21.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor21.TabIndex = 177;
            this.lblCustColor21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor20
            // 
            this.lblCustColor20.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor20.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor20.Location = new System.Drawing.Point(32, 72);
            this.lblCustColor20.Name = "lblCustColor20";
            this.lblCustColor20.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor20.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor20.TabIndex = 176;
            this.lblCustColor20.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor19
            // 
            this.lblCustColor19.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor19.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor19.Location = new System.Drawing.Point(8, 72);
            this.lblCustColor19.Name = "lblCustColor19";
            this.lblCustColor19.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor19.Size = new System.Drawing.Size(22, 18);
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
            this.lblCustColorHighlight.Size = new System.Drawing.Size(26, 22);
            this.lblCustColorHighlight.TabIndex = 174;
            this.lblCustColorHighlight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor18
            // 
            this.lblCustColor18.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor18.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor18.Location = new System.Drawing.Point(128, 52);
            this.lblCustColor18.Name = "lblCustColor18";
            this.lblCustColor18.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor18.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor18.TabIndex = 173;
            this.lblCustColor18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor17
            // 
            this.lblCustColor17.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor17.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor17.Location = new System.Drawing.Point(104, 52);
            this.lblCustColor17.Name = "lblCustColor17";
            this.lblCustColor17.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor17.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor17.TabIndex = 172;
            this.lblCustColor17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor16
            // 
            this.lblCustColor16.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor16.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor16.Location = new System.Drawing.Point(80, 52);
            this.lblCustColor16.Name = "lblCustColor16";
            this.lblCustColor16.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor16.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor16.TabIndex = 171;
            this.lblCustColor16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor15
            // 
            this.lblCustColor15.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor15.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor15.Location = new System.Drawing.Point(56, 52);
            this.lblCustColor15.Name = "lblCustColor15";
            this.lblCustColor15.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor15.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor15.TabIndex = 170;
            this.lblCustColor15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor14
            // 
            this.lblCustColor14.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor14.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor14.Location = new System.Drawing.Point(32, 52);
            this.lblCustColor14.Name = "lblCustColor14";
            this.lblCustColor14.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor14.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor14.TabIndex = 169;
            this.lblCustColor14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor13
            // 
            this.lblCustColor13.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor13.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor13.Location = new System.Drawing.Point(8, 52);
            this.lblCustColor13.Name = "lblCustColor13";
            this.lblCustColor13.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor13.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor13.TabIndex = 168;
            this.lblCustColor13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor12
            // 
            this.lblCustColor12.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor12.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor12.Location = new System.Drawing.Point(128, 32);
            this.lblCustColor12.Name = "lblCustColor12";
            this.lblCustColor12.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor12.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor12.TabIndex = 167;
            this.lblCustColor12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor11
            // 
            this.lblCustColor11.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor11.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor11.Location = new System.Drawing.Point(104, 32);
            this.lblCustColor11.Name = "lblCustColor11";
            this.lblCustColor11.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor11.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor11.TabIndex = 166;
            this.lblCustColor11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor10
            // 
            this.lblCustColor10.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor10.Location = new System.Drawing.Point(80, 32);
            this.lblCustColor10.Name = "lblCustColor10";
            this.lblCustColor10.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor10.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor10.TabIndex = 165;
            this.lblCustColor10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor9
            // 
            this.lblCustColor9.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor9.Location = new System.Drawing.Point(56, 32);
            this.lblCustColor9.Name = "lblCustColor9";
            this.lblCustColor9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor9.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor9.TabIndex = 164;
            this.lblCustColor9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor8
            // 
            this.lblCustColor8.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor8.Location = new System.Drawing.Point(32, 32);
            this.lblCustColor8.Name = "lblCustColor8";
            this.lblCustColor8.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor8.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor8.TabIndex = 163;
            this.lblCustColor8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor7
            // 
            this.lblCustColor7.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor7.Location = new System.Drawing.Point(8, 32);
            this.lblCustColor7.Name = "lblCustColor7";
            this.lblCustColor7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor7.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor7.TabIndex = 162;
            this.lblCustColor7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor6
            // 
            this.lblCustColor6.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor6.Location = new System.Drawing.Point(128, 12);
            this.lblCustColor6.Name = "lblCustColor6";
            this.lblCustColor6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor6.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor6.TabIndex = 161;
            this.lblCustColor6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor5
            // 
            this.lblCustColor5.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor5.Location = new System.Drawing.Point(104, 12);
            this.lblCustColor5.Name = "lblCustColor5";
            this.lblCustColor5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor5.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor5.TabIndex = 160;
            this.lblCustColor5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor4
            // 
            this.lblCustColor4.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor4.Location = new System.Drawing.Point(80, 12);
            this.lblCustColor4.Name = "lblCustColor4";
            this.lblCustColor4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor4.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor4.TabIndex = 159;
            this.lblCustColor4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor3
            // 
            this.lblCustColor3.BackColor = System.Drawing.Color.Green;
            this.lblCustColor3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor3.Location = new System.Drawing.Point(56, 12);
            this.lblCustColor3.Name = "lblCustColor3";
            this.lblCustColor3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor3.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor3.TabIndex = 158;
            this.lblCustColor3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor2
            // 
            this.lblCustColor2.BackColor = System.Drawing.Color.Yellow;
            this.lblCustColor2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor2.Location = new System.Drawing.Point(32, 12);
            this.lblCustColor2.Name = "lblCustColor2";
            this.lblCustColor2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor2.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor2.TabIndex = 157;
            this.lblCustColor2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor1
            // 
            this.lblCustColor1.BackColor = System.Drawing.Color.Red;
            this.lblCustColor1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor1.Location = new System.Drawing.Point(8, 12);
            this.lblCustColor1.Name = "lblCustColor1";
            this.lblCustColor1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblCustColor1.Size = new System.Drawing.Size(22, 18);
            this.lblCustColor1.TabIndex = 156;
            this.lblCustColor1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbxSymmetry
            // 
            this.gbxSymmetry.Controls.Add(this.txtThreshold);
            this.gbxSymmetry.Controls.Add(this.btnSkinSymmetryRightToLeft);
            this.gbxSymmetry.Controls.Add(this.btnSkinSymmetryLeftToRight);
            this.gbxSymmetry.Controls.Add(this.label9);
            this.gbxSymmetry.Controls.Add(this.groupBox26);
            this.gbxSymmetry.Location = new System.Drawing.Point(8, 589);
            this.gbxSymmetry.Name = "gbxSymmetry";
            this.gbxSymmetry.Size = new System.Drawing.Size(176, 373);
            this.gbxSymmetry.TabIndex = 3;
            this.gbxSymmetry.TabStop = false;
            this.gbxSymmetry.Visible = false;
            // 
            // txtThreshold
            // 
            this.txtThreshold.Location = new System.Drawing.Point(33, 162);
            this.txtThreshold.Name = "txtThreshold";
            this.txtThreshold.Size = new System.Drawing.Size(109, 20);
            this.txtThreshold.TabIndex = 5;
            this.txtThreshold.Visible = false;
            // 
            // btnSkinSymmetryRightToLeft
            // 
            this.btnSkinSymmetryRightToLeft.Location = new System.Drawing.Point(8, 52);
            this.btnSkinSymmetryRightToLeft.Name = "btnSkinSymmetryRightToLeft";
            this.btnSkinSymmetryRightToLeft.Size = new System.Drawing.Size(160, 23);
            this.btnSkinSymmetryRightToLeft.TabIndex = 115;
            this.btnSkinSymmetryRightToLeft.Text = "copy Pink area to Blue area";
            // 
            // btnSkinSymmetryLeftToRight
            // 
            this.btnSkinSymmetryLeftToRight.Location = new System.Drawing.Point(8, 20);
            this.btnSkinSymmetryLeftToRight.Name = "btnSkinSymmetryLeftToRight";
            this.btnSkinSymmetryLeftToRight.Size = new System.Drawing.Size(160, 23);
            this.btnSkinSymmetryLeftToRight.TabIndex = 114;
            this.btnSkinSymmetryLeftToRight.Text = "copy Blue area to Pink area";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(30, 143);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(87, 16);
            this.label9.TabIndex = 112;
            this.label9.Text = "Threshold";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label9.Visible = false;
            // 
            // groupBox26
            // 
            this.groupBox26.Controls.Add(this.txtSkinSymmetryOffSet);
            this.groupBox26.Controls.Add(this.label10);
            this.groupBox26.Controls.Add(this.rdbSkinSymmetryZ);
            this.groupBox26.Controls.Add(this.rdbSkinSymmetryY);
            this.groupBox26.Controls.Add(this.rdbSkinSymmetryX);
            this.groupBox26.Location = new System.Drawing.Point(8, 82);
            this.groupBox26.Name = "groupBox26";
            this.groupBox26.Size = new System.Drawing.Size(160, 49);
            this.groupBox26.TabIndex = 111;
            this.groupBox26.TabStop = false;
            this.groupBox26.Text = "Axis";
            this.groupBox26.Visible = false;
            // 
            // txtSkinSymmetryOffSet
            // 
            this.txtSkinSymmetryOffSet.Location = new System.Drawing.Point(73, 41);
            this.txtSkinSymmetryOffSet.Name = "txtSkinSymmetryOffSet";
            this.txtSkinSymmetryOffSet.Size = new System.Drawing.Size(65, 20);
            this.txtSkinSymmetryOffSet.TabIndex = 102;
            this.txtSkinSymmetryOffSet.Text = "0.0";
            this.txtSkinSymmetryOffSet.Visible = false;
            this.txtSkinSymmetryOffSet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSkinSymmetryOffSet_KeyPress);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(23, 42);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(40, 16);
            this.label10.TabIndex = 101;
            this.label10.Text = "Offset";
            this.label10.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.label10.Visible = false;
            // 
            // rdbSkinSymmetryZ
            // 
            this.rdbSkinSymmetryZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSkinSymmetryZ.Location = new System.Drawing.Point(112, 16);
            this.rdbSkinSymmetryZ.Name = "rdbSkinSymmetryZ";
            this.rdbSkinSymmetryZ.Size = new System.Drawing.Size(36, 19);
            this.rdbSkinSymmetryZ.TabIndex = 2;
            this.rdbSkinSymmetryZ.Text = "Z";
            // 
            // rdbSkinSymmetryY
            // 
            this.rdbSkinSymmetryY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSkinSymmetryY.Location = new System.Drawing.Point(62, 16);
            this.rdbSkinSymmetryY.Name = "rdbSkinSymmetryY";
            this.rdbSkinSymmetryY.Size = new System.Drawing.Size(36, 19);
            this.rdbSkinSymmetryY.TabIndex = 1;
            this.rdbSkinSymmetryY.Text = "Y";
            // 
            // rdbSkinSymmetryX
            // 
            this.rdbSkinSymmetryX.Checked = true;
            this.rdbSkinSymmetryX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSkinSymmetryX.Location = new System.Drawing.Point(12, 16);
            this.rdbSkinSymmetryX.Name = "rdbSkinSymmetryX";
            this.rdbSkinSymmetryX.Size = new System.Drawing.Size(36, 19);
            this.rdbSkinSymmetryX.TabIndex = 0;
            this.rdbSkinSymmetryX.TabStop = true;
            this.rdbSkinSymmetryX.Text = "X";
            // 
            // VertexColorCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "VertexColorCtrl";
            this.Size = new System.Drawing.Size(536, 1030);
            this.Load += new System.EventHandler(VertexColorCtrl_Load);
            this.gbxMain.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.gbxAO.ResumeLayout(false);
            this.gbxAO.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumThreads)).EndInit();
            this.panelOut_AO.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ptxAORange)).EndInit();
            this.gbxCurvature.ResumeLayout(false);
            this.gbxCurvature.PerformLayout();
            this.panelOut_Mesh.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudDenoiseIteration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxAngleRange)).EndInit();
            this.gbxPaint.ResumeLayout(false);
            this.panelWeightParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudVertexPaintIncreament)).EndInit();
            this.gbxColor.ResumeLayout(false);
            this.gbxSymmetry.ResumeLayout(false);
            this.gbxSymmetry.PerformLayout();
            this.groupBox26.ResumeLayout(false);
            this.groupBox26.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Acts only if the button is released inside the label's own bounds, so a drag that ends
        /// elsewhere does not select. Any button selects the swatch. A right click then opens the
        /// color dialog, which finds the label just marked by SetColorFromLabel.
        /// </summary>
        private void CustColorLabel_MouseUp(object sender, MouseEventArgs e)
        {
            Label lbl = (Label)sender;
            Rectangle rect = new Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(lbl.Width, lbl.Height));

            if (rect.Contains(e.X, e.Y) == true)
            {
                SetColorFromLabel(lbl);

                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    SelectColorFromDialog();
                }
            }
        }

        /// <summary>
        /// Accepts any dragged Label, so the curvature swatches can be dropped here as well as
        /// palette swatches.
        /// </summary>
        private void CustColorLabel_DragEnter(object sender, DragEventArgs e)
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
        /// Copies the source color only, and nothing is moved. Colors are compared by RGB alone, so
        /// a source that differs only in alpha is ignored. A drop back onto the same label just
        /// selects it, and a drop onto the selected swatch also refreshes the paint color preview.
        /// </summary>
        private void CustColorLabel_DragDrop(object sender, DragEventArgs e)
        {
            Label srcLbl = (Label)e.Data.GetData(typeof(Label));
            Label dstLbl = (Label)sender;

            if (dstLbl != srcLbl)
            {
                System.Drawing.Color srcColor = srcLbl.BackColor;
                if (dstLbl.BackColor.R != srcColor.R
                    || dstLbl.BackColor.G != srcColor.G
                    || dstLbl.BackColor.B != srcColor.B)
                {
                    dstLbl.BackColor = srcColor;
                    if (onColorChanged != null)
                    {
                        onColorChanged();
                    }

                    if (dstLbl.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                    {
                        SetColorFromLabel(dstLbl);
                    }
                }
            }
            else
            {
                SetColorFromLabel(dstLbl);
            }
        }

        /// <summary>
        /// A drag starts only when the pointer leaves the label with the left button held. Movement
        /// inside the label stays a click for CustColorLabel_MouseUp.
        /// </summary>
        private void CustColorLabel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Rectangle rect = new Rectangle(new System.Drawing.Point(0, 0),
                                                ((Label)sender).Size);
                if (rect.Contains(e.X, e.Y) == false)
                {
                    ((Control)sender).DoDragDrop((Control)sender, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Writes to the swatch marked by the FixedSingle border and fires onColorChanged only if
        /// the color differs. Color's != also treats a named color and the same ARGB value as
        /// different, so such a call still reassigns the color and fires the hook.
        /// </summary>
        public void SetColor(Color color)
        {
            Label selectedLbl = null;
            foreach (Label lbl in custColorLabels)
            {
                if (lbl.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                {
                    selectedLbl = lbl;
                    break;
                }
            }

            if (selectedLbl != null && selectedLbl.BackColor != color)
            {
                selectedLbl.BackColor = color;
                SetColorFromLabel(selectedLbl);

                if (onColorChanged != null)
                {
                    onColorChanged();
                }
            }
        }

        /// <summary>
        /// Without a selected swatch or a setCustomColor hook nothing happens. A canceled or
        /// unchanged pick leaves the label, the preview and the hook untouched.
        /// </summary>
        private void SelectColorFromDialog()
        {
            Label selectedLbl = null;
            foreach (Label lbl in custColorLabels)
            {
                if (lbl.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                {
                    selectedLbl = lbl;
                    break;
                }
            }

            if (selectedLbl != null && setCustomColor != null)
            {
                bool canceled;
                Color color;
                setCustomColor(selectedLbl.BackColor, out canceled, out color);
                if (canceled == false && selectedLbl.BackColor != color)
                {
                    selectedLbl.BackColor = color;
                    SetColorFromLabel(selectedLbl);

                    if (onColorChanged != null)
                    {
                        onColorChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Accepts any Label, so palette swatches can be dropped onto the curvature colors too.
        /// </summary>
        private void lbl_DragEnter(object sender, DragEventArgs e)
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
        /// priorCurvatureColorChanged fires before the label changes, so its handler still sees the
        /// old colors. The new color is then stored in the static field that matches the target
        /// label. Unlike the palette handler, a drop onto the same label does nothing.
        /// </summary>
        private void lbl_DragDrop(object sender, DragEventArgs e)
        {
            Label srcLbl = (Label)e.Data.GetData(typeof(Label));
            Label dstLbl = (Label)sender;

            if (dstLbl != srcLbl)
            {
                System.Drawing.Color srcColor = srcLbl.BackColor;
                if (dstLbl.BackColor.R != srcColor.R
                    || dstLbl.BackColor.G != srcColor.G
                    || dstLbl.BackColor.B != srcColor.B)
                {
                    if (priorCurvatureColorChanged != null)
                    {
                        priorCurvatureColorChanged();
                    }
                    dstLbl.BackColor = srcColor;
                    if (dstLbl == lblFlatColor)
                    {
                        AnimationDesignGraphicWindow.VertexCurvatureFlatColor = ((Label)sender).BackColor;
                    }
                    else if (dstLbl == lblConcaveColor)
                    {
                        AnimationDesignGraphicWindow.VertexCurvatureConcaveColor = ((Label)sender).BackColor;
                    }
                    else if (dstLbl == lblConvexColor)
                    {
                        AnimationDesignGraphicWindow.VertexCurvatureConvexColor = ((Label)sender).BackColor;
                    }

                    if (onCurvatureColorChanged != null)
                    {
                        onCurvatureColorChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Same drag start rule as the palette: the drag begins only once the pointer leaves the
        /// label with the left button held.
        /// </summary>
        private void lbl_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                Rectangle rect = new Rectangle(new System.Drawing.Point(0, 0),
                                                ((Label)sender).Size);
                if (rect.Contains(e.X, e.Y) == false)
                {
                    ((Control)sender).DoDragDrop((Control)sender, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Resetting every border first keeps exactly one palette label marked. The highlight is
        /// placed 2 px up and left, and its 26x22 size against a 22x18 swatch (22 + 4, 18 + 4)
        /// leaves a 2 px frame on each side. BringToFront keeps the swatch drawn above that frame.
        /// </summary>
        private void SetColorFromLabel(Label lbl)
        {
            foreach (Label l in custColorLabels)
            {
                l.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            }
            lbl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            lblCustColorHighlight.Location = new System.Drawing.Point(lbl.Location.X - 2, lbl.Location.Y - 2);
            lbl.BringToFront();
            lblCustPaintColorSelected.BackColor = lbl.BackColor;
        }

        /// <summary>
        /// Re-enables the controls that UpdateUI_ComputeVertexCurvature turned off.
        /// </summary>
        public void UpdateUI()
        {
            rdbPaint.Enabled = true;
            rdbSymmetry.Enabled = true;

            rdbCurvature.Enabled = true;
            rdbAO.Enabled = true;
            btnSetColorByCurvature.Enabled = true;
            ptxAngleRange.Enabled = true;
            txtAngleRange.Enabled = true;
            btnSetColorByAO.Enabled = true;
            ptxAORange.Enabled = true;
            txtAORange.Enabled = true;
        }

        /// <summary>
        /// Locks the mode switches and the color-setting inputs while a computation runs. Only the
        /// compute button of the visible mode becomes "Cancel": AO when gbxAO is shown, otherwise
        /// curvature.
        /// </summary>
        public void UpdateUI_ComputeVertexCurvature()
        {
            rdbPaint.Enabled = false;
            rdbSymmetry.Enabled = false;

            rdbCurvature.Enabled = false;
            rdbAO.Enabled = false;
            if (gbxAO.Visible)
            {
                btnComputeVertexAO.Text = "Cancel";
            }
            else
            {
                btnComputeVertexCurvature.Text = "Cancel";
            }
            btnSetColorByCurvature.Enabled = false;
            ptxAngleRange.Enabled = false;
            txtAngleRange.Enabled = false;
            btnSetColorByAO.Enabled = false;
            ptxAORange.Enabled = false;
            txtAORange.Enabled = false;
        }

        /// <summary>
        /// Returns one ARGB int per palette label in palette order, so the array has 24 entries.
        /// </summary>
        public int[] GetColors()
        {
            int[] colors = new int[custColorLabels.Count];
            for (int i = 0; i < custColorLabels.Count; ++i)
            {
                Label lbl = (Label)custColorLabels[i];
                colors[i] = lbl.BackColor.ToArgb();
            }

            return colors;
        }

        /// <summary>
        /// Reads colors[0] through colors[23], so a shorter array throws IndexOutOfRangeException
        /// and extra entries are ignored. A null array resets every swatch to Gray. The selection
        /// is kept, only the preview is refreshed, and onColorChanged is not fired.
        /// </summary>
        public void SetColors(int[] colors)
        {
            if (colors != null)
            {
                for (int i = 0; i < custColorLabels.Count; ++i)
                {
                    Label lbl = (Label)custColorLabels[i];
                    lbl.BackColor = Color.FromArgb(colors[i]);
                    if (lbl.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                    {
                        lblCustPaintColorSelected.BackColor = lbl.BackColor;
                    }
                }
            }
            else
            {
                for (int i = 0; i < custColorLabels.Count; ++i)
                {
                    Label lbl = (Label)custColorLabels[i];
                    lbl.BackColor = Color.Gray;
                    if (lbl.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                    {
                        lblCustPaintColorSelected.BackColor = lbl.BackColor;
                    }
                }
            }
        }

        /// <summary>
        /// Passes null EventArgs to the form's static styling helper once for each of the four mode
        /// buttons, after reapplying the thread-control visibility.
        /// </summary>
        public void UpdateRadioButtonBackColor()
        {
            lblNumThread.Visible = nudNumThreads.Visible = (AbstractGraphicWindow.MultiThreadingDisabled);

            System.EventArgs e = null;

            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbSymmetry, e);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbPaint, e);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbCurvature, e);
            AnimationDesignForm.cbxSubOperation_CheckedChanged(rdbAO, e);
        }

        /// <summary>
        /// Shared by all four mode buttons. Visibility is rebuilt from every button's state, so it
        /// comes out the same whichever button raised the event, including the unchecking event
        /// that comes with each switch. Color picking is turned off on every mode change.
        /// </summary>
        private void rdbSymmetry_CheckedChanged(object sender, EventArgs e)
        {
            gbxPaint.Visible = rdbPaint.Checked;
            gbxSymmetry.Visible = rdbSymmetry.Checked;
            gbxCurvature.Visible = rdbCurvature.Checked;
            gbxAO.Visible = rdbAO.Checked;
            cbxFindColor.Checked = false;

            UpdateRadioButtonBackColor();
        }

        /// <summary>
        /// Each brush change raises this for both the unchecked and the checked button. Only the
        /// checked one calls setCursor, so the hook runs once per change.
        /// </summary>
        private void rdbPaintBrush4_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked == true)
            {
                if (setCursor != null)
                {
                    setCursor();
                }
            }
        }

        private void txtSkinSymmetryOffSet_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            LanlaNor.My3DUtil.HandleKeyInputForSingledotDigitTextBox(txtSkinSymmetryOffSet, e, 6, 6, true);
        }

        /// <summary>
        /// imageList1 holds two images: index 1 while picking is on, 0 while it is off.
        /// </summary>
        private void cbxFindColor_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxFindColor.Checked == true)
            {
                cbxFindColor.ImageIndex = 1;
            }
            else
            {
                cbxFindColor.ImageIndex = 0;
            }
        }

        /// <summary>
        /// Applies the mode visibility and styling once the control loads. The handler does not use
        /// sender or e, so null is passed for both.
        /// </summary>
        private void VertexColorCtrl_Load(object sender, EventArgs e)
        {
            rdbSymmetry_CheckedChanged(null, null);
        }

        /// <summary>
        /// Styles the brush buttons with GreenYellow through the form's shared helper.
        /// </summary>
        private void OptionControl_CheckedChanged(object sender, System.EventArgs e)
        {
            AnimationDesignForm.cbxSubOperation_CheckedChanged(sender, e, Color.GreenYellow);
        }

        /// <summary>
        /// Click handlers that only forward to the matching hook.
        /// </summary>
        private void btnPaintSelected_Click(object sender, EventArgs e)
        {
            if (paintSelectedVertices != null)
            {
                paintSelectedVertices();
            }
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (copy != null)
            {
                copy();
            }
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            if (paste != null)
            {
                paste();
            }
        }

        private void btnSelectByNoise_Click(object sender, EventArgs e)
        {
            if (selectByNoise != null)
            {
                selectByNoise();
            }
        }

        private void btnBakeFromTexture_Click(object sender, EventArgs e)
        {
            if (bakeFromTexture != null)
            {
                bakeFromTexture();
            }
        }

        /// <summary>
        /// A new color is stored in the static concave color and onCurvatureColorChanged is
        /// notified. priorCurvatureColorChanged has already fired inside SetCurvatureColor.
        /// </summary>
        private void lblConcaveColor_Click(object sender, EventArgs e)
        {
            if (SetCurvatureColor((Label)sender) == true)
            {
                AnimationDesignGraphicWindow.VertexCurvatureConcaveColor = ((Label)sender).BackColor;
                if (onCurvatureColorChanged != null)
                {
                    onCurvatureColorChanged();
                }
            }
        }

        private void lblFlatColor_Click(object sender, EventArgs e)
        {
            if (SetCurvatureColor((Label)sender) == true)
            {
                AnimationDesignGraphicWindow.VertexCurvatureFlatColor = ((Label)sender).BackColor;
                if (onCurvatureColorChanged != null)
                {
                    onCurvatureColorChanged();
                }
            }
        }

        private void lblConvexColor_Click(object sender, EventArgs e)
        {
            if (SetCurvatureColor((Label)sender) == true)
            {
                AnimationDesignGraphicWindow.VertexCurvatureConvexColor = ((Label)sender).BackColor;
                if (onCurvatureColorChanged != null)
                {
                    onCurvatureColorChanged();
                }
            }
        }

        /// <summary>
        /// Returns true only when the hook exists, the pick was not canceled and the color differs.
        /// On that path priorCurvatureColorChanged fires before the label is recolored.
        /// </summary>
        private bool SetCurvatureColor(Label selectedLbl)
        {
            if (setCustomColor != null)
            {
                bool canceled;
                Color color;
                setCustomColor(selectedLbl.BackColor, out canceled, out color);
                if (canceled == false && selectedLbl.BackColor != color)
                {
                    if (priorCurvatureColorChanged != null)
                    {
                        priorCurvatureColorChanged();
                    }
                    selectedLbl.BackColor = color;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only asks every view to redraw.
        /// </summary>
        private void cbxHideEdges_CheckedChanged(object sender, EventArgs e)
        {
            (mainForm.graphicWindow).UpdateAllViews();
        }

        private void cbxHideVertices_CheckedChanged(object sender, EventArgs e)
        {
            (mainForm.graphicWindow).UpdateAllViews();
        }
    }
}
