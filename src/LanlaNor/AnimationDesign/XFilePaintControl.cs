/*
 * Builds a fixed-layout WinForms side panel for body painting: undo/redo and save/remove buttons
 * along the top, a "Paint Setting" group with brush size, pressure and two edge/fill choices, and
 * a "Color selection" group with a grid of 90 swatches plus pick, change, open and save controls.
 * The control holds no paint state and runs no painting logic of its own. Its public event methods
 * pass every call unchanged to the owning AnimationDesignForm. In InitializeComponent, only three
 * controls get a Click handler (the two list buttons beside undo/redo, and save). Most controls
 * are public, so the form can read them and wire further handlers.
 */
#region

using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using SlimDX;

#endregion

namespace LanlaNor.AnimationDesign
{
    public class XFilePaintControl : UserControl
    {
        /// <summary>
        /// Owning form. The constructor stores it, and every event method below forwards to it.
        /// </summary>
        private AnimationDesignForm mainForm;
        /// <summary>
        /// Holds the two image lists and the tooltip, because they are created with this container.
        /// Dispose releases them through it.
        /// </summary>
        private IContainer components;
        public Panel panelMain;
        private ToolTip toolTip1;
        private ImageList imageListTwoshotsG6;
        private ImageList imageListPickColor;
        public CheckBox cbxRemoveCharacterBodyPaint;
        private GroupBox groupBox29;
        public Button btnExportCustColor;
        public Button btnImportCustColor;
        public Label lblCustColorHighlight;
        public Label lblCustPaintColorSelected;
        public Label lblCustColor6;
        public Label lblCustColor5;
        public Label lblCustColor4;
        public Label lblCustColor3;
        public Label lblCustColor2;
        /// <summary>
        /// Swatches sit six per row in 23 px cells, 32 px apart horizontally and 30 px apart
        /// vertically, starting at (9, 57). Swatch n goes in row (n-1)/6 and column (n-1)%6. For
        /// example, lblCustColor90 is in row 14, column 5, at (169, 477), which gives 15 rows in
        /// all.
        /// </summary>
        public Label lblCustColor1;
        public Label lblCustColor90;
        public Label lblCustColor89;
        public Label lblCustColor88;
        public Label lblCustColor87;
        public Label lblCustColor86;
        public Label lblCustColor85;
        public Label lblCustColor84;
        public Label lblCustColor83;
        public Label lblCustColor82;
        public Label lblCustColor81;
        public Label lblCustColor80;
        public Label lblCustColor79;
        public Label lblCustColor78;
        public Label lblCustColor77;
        public Label lblCustColor76;
        public Label lblCustColor75;
        public Label lblCustColor74;
        public Label lblCustColor73;
        public Label lblCustColor72;
        public Label lblCustColor71;
        public Label lblCustColor70;
        public Label lblCustColor69;
        public Label lblCustColor68;
        public Label lblCustColor67;
        public Label lblCustColor66;
        public Label lblCustColor65;
        public Label lblCustColor64;
        public Label lblCustColor63;
        public Label lblCustColor62;
        public Label lblCustColor61;
        public Label lblCustColor60;
        public Label lblCustColor59;
        public Label lblCustColor58;
        public Label lblCustColor57;
        public Label lblCustColor56;
        public Label lblCustColor55;
        public Label lblCustColor54;
        public Label lblCustColor53;
        public Label lblCustColor52;
        public Label lblCustColor51;
        public Label lblCustColor50;
        public Label lblCustColor49;
        public Label lblCustColor48;
        public Label lblCustColor47;
        public Label lblCustColor46;
        public Label lblCustColor45;
        public Label lblCustColor44;
        public Label lblCustColor43;
        public Label lblCustColor42;
        public Label lblCustColor41;
        public Label lblCustColor40;
        public Label lblCustColor39;
        public Label lblCustColor38;
        public Label lblCustColor37;
        public Label lblCustColor36;
        public Label lblCustColor35;
        public Label lblCustColor34;
        public Label lblCustColor33;
        public Label lblCustColor32;
        public Label lblCustColor31;
        public Label lblCustColor30;
        public Label lblCustColor29;
        public Label lblCustColor28;
        public Label lblCustColor27;
        public Label lblCustColor26;
        public Label lblCustColor25;
        public Label lblCustColor24;
        public Label lblCustColor23;
        public Label lblCustColor22;
        public Label lblCustColor21;
        public Label lblCustColor20;
        public Label lblCustColor19;
        public Label lblCustColor18;
        public Label lblCustColor17;
        public Label lblCustColor16;
        public Label lblCustColor15;
        public Label lblCustColor14;
        public Label lblCustColor13;
        public Label lblCustColor12;
        public Label lblCustColor11;
        public Label lblCustColor10;
        public Label lblCustColor9;
        public Label lblCustColor8;
        public Label lblCustColor7;
        public Button btnGetCustPaintColor;
        public CheckBox cbxPickColor;
        public CheckBox cbxRedoListPaint;
        public CheckBox cbxUndoListPaint;
        /// <summary>
        /// The Undo and Redo buttons start disabled. They use AutoCheck = false, so clicking never
        /// toggles Checked, and any change to their state has to come from code.
        /// </summary>
        public CheckBox cbxUndoPaint;
        public CheckBox cbxRedoPaint;
        public CheckBox cbxSaveMeshBodyPaint;
        public GroupBox groupBox27;
        private GroupBox groupBox31;
        public RadioButton rdbBodyPaintSolid;
        public RadioButton rdbBodyPaintAir;
        private GroupBox groupBox30;
        public RadioButton rdbBodyPaintBlurEdge;
        public RadioButton rdbBodyPaintSharpEdge;
        private Label label11;
        /// <summary>
        /// Pressure value, decoded from decimal bit arrays whose fourth element holds the scale in
        /// bits 16–23. The range is 0.001 to 1, the step is 0.01 and the start value is 0.1. Arrow
        /// keys do not change it, because InterceptArrowKeys is false.
        /// </summary>
        public NumericUpDown nudBodyPaintWeight;
        private GroupBox groupBox28;
        public RadioButton rdbBodyPaintBrush0;
        public RadioButton rdbBodyPaintBrush2;
        public RadioButton rdbBodyPaintBrush3;
        public RadioButton rdbBodyPaintBrush4;
        public RadioButton rdbBodyPaintBrush1;

        /// <summary>
        /// Uses an explicit cast, so it throws InvalidCastException if the form's window is of
        /// another type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow) mainForm.graphicWindow; }
        }
  

        /// <summary>
        /// InitializeComponent has to run first, because toolTip1 must exist before it is
        /// registered with AbstractGraphicWindow. The form reference is then stored before this
        /// control is registered with the form.
        /// </summary>
        public XFilePaintControl(AnimationDesignForm mainForm)
        {            
            InitializeComponent();

            this.mainForm = mainForm;

            this.mainForm.SetShiftFocusControl(this);
            AbstractGraphicWindow.AddToolTipControl(toolTip1);
        }

        /// <summary>
        /// Pass-through handlers keep the stop-playback and return logic in one place on the form.
        /// The controls here only need the same handler signatures.
        /// </summary>
        public void animationControl_Click_StopAnimationPlaying_Return(object sender, EventArgs e)
        {
            mainForm.animationControl_Click_StopAnimationPlaying_Return(sender, e);
        }

        public void animationControl_Click_StopAnimationPlaying_NotReturn(object sender, EventArgs e)
        {
            mainForm.animationControl_Click_StopAnimationPlaying_NotReturn(sender, e);
        }

        public void animationControl_Click_NotStopAnimationPlaying_NotReturn(object sender, EventArgs e)
        {
            mainForm.animationControl_Click_NotStopAnimationPlaying_NotReturn(sender, e);
        }

        public void cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn(object sender, MouseEventArgs e)
        {
            mainForm.cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn(sender, e);
        }

        public void cbxAnimationControl_MouseUp_NotStopAnimationPlay_NotReturn(object sender, MouseEventArgs e)
        {
            mainForm.cbxAnimationControl_MouseUp_NotStopAnimationPlay_NotReturn(sender, e);
        }

        public void CheckBox_KeyDown(object sender, KeyEventArgs e)
        {
            mainForm.CheckBox_KeyDown(sender, e);
        }

        /// <summary>
        /// No radio button in InitializeComponent is wired to this method.
        /// </summary>
        public void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            mainForm.RadioButton_CheckedChanged(sender, e);
        }

        /// <summary>
        /// Disposing components releases the image lists and tooltip. The base call disposes the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each radio group sits in its own GroupBox because WinForms makes radio buttons mutually
        /// exclusive only within one container. With separate boxes, brush size, edge type and
        /// solid/air can each keep a selection. The defaults are Brush3, BlurEdge and Solid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XFilePaintControl));
            this.panelMain = new System.Windows.Forms.Panel();
            this.cbxRemoveCharacterBodyPaint = new System.Windows.Forms.CheckBox();
            this.groupBox29 = new System.Windows.Forms.GroupBox();
            this.btnExportCustColor = new System.Windows.Forms.Button();
            this.btnImportCustColor = new System.Windows.Forms.Button();
            this.lblCustColorHighlight = new System.Windows.Forms.Label();
            this.lblCustPaintColorSelected = new System.Windows.Forms.Label();
            this.lblCustColor6 = new System.Windows.Forms.Label();
            this.lblCustColor5 = new System.Windows.Forms.Label();
            this.lblCustColor4 = new System.Windows.Forms.Label();
            this.lblCustColor3 = new System.Windows.Forms.Label();
            this.lblCustColor2 = new System.Windows.Forms.Label();
            this.lblCustColor1 = new System.Windows.Forms.Label();
            this.lblCustColor90 = new System.Windows.Forms.Label();
            this.lblCustColor89 = new System.Windows.Forms.Label();
            this.lblCustColor88 = new System.Windows.Forms.Label();
            this.lblCustColor87 = new System.Windows.Forms.Label();
            this.lblCustColor86 = new System.Windows.Forms.Label();
            this.lblCustColor85 = new System.Windows.Forms.Label();
            this.lblCustColor84 = new System.Windows.Forms.Label();
            this.lblCustColor83 = new System.Windows.Forms.Label();
            this.lblCustColor82 = new System.Windows.Forms.Label();
            this.lblCustColor81 = new System.Windows.Forms.Label();
            this.lblCustColor80 = new System.Windows.Forms.Label();
            this.lblCustColor79 = new System.Windows.Forms.Label();
            this.lblCustColor78 = new System.Windows.Forms.Label();
            this.lblCustColor77 = new System.Windows.Forms.Label();
            this.lblCustColor76 = new System.Windows.Forms.Label();
            this.lblCustColor75 = new System.Windows.Forms.Label();
            this.lblCustColor74 = new System.Windows.Forms.Label();
            this.lblCustColor73 = new System.Windows.Forms.Label();
            this.lblCustColor72 = new System.Windows.Forms.Label();
            this.lblCustColor71 = new System.Windows.Forms.Label();
            this.lblCustColor70 = new System.Windows.Forms.Label();
            this.lblCustColor69 = new System.Windows.Forms.Label();
            this.lblCustColor68 = new System.Windows.Forms.Label();
            this.lblCustColor67 = new System.Windows.Forms.Label();
            this.lblCustColor66 = new System.Windows.Forms.Label();
            this.lblCustColor65 = new System.Windows.Forms.Label();
            this.lblCustColor64 = new System.Windows.Forms.Label();
            this.lblCustColor63 = new System.Windows.Forms.Label();
            this.lblCustColor62 = new System.Windows.Forms.Label();
            this.lblCustColor61 = new System.Windows.Forms.Label();
            this.lblCustColor60 = new System.Windows.Forms.Label();
            this.lblCustColor59 = new System.Windows.Forms.Label();
            this.lblCustColor58 = new System.Windows.Forms.Label();
            this.lblCustColor57 = new System.Windows.Forms.Label();
            this.lblCustColor56 = new System.Windows.Forms.Label();
            this.lblCustColor55 = new System.Windows.Forms.Label();
            this.lblCustColor54 = new System.Windows.Forms.Label();
            this.lblCustColor53 = new System.Windows.Forms.Label();
            this.lblCustColor52 = new System.Windows.Forms.Label();
            this.lblCustColor51 = new System.Windows.Forms.Label();
            this.lblCustColor50 = new System.Windows.Forms.Label();
            this.lblCustColor49 = new System.Windows.Forms.Label();
            this.lblCustColor48 = new System.Windows.Forms.Label();
            this.lblCustColor47 = new System.Windows.Forms.Label();
            this.lblCustColor46 = new System.Windows.Forms.Label();
            this.lblCustColor45 = new System.Windows.Forms.Label();
            this.lblCustColor44 = new System.Windows.Forms.Label();
            this.lblCustColor43 = new System.Windows.Forms.Label();
            this.lblCustColor42 = new System.Windows.Forms.Label();
            this.lblCustColor41 = new System.Windows.Forms.Label();
            this.lblCustColor40 = new System.Windows.Forms.Label();
            this.lblCustColor39 = new System.Windows.Forms.Label();
            this.lblCustColor38 = new System.Windows.Forms.Label();
            this.lblCustColor37 = new System.Windows.Forms.Label();
            this.lblCustColor36 = new System.Windows.Forms.Label();
            this.lblCustColor35 = new System.Windows.Forms.Label();
            this.lblCustColor34 = new System.Windows.Forms.Label();
            this.lblCustColor33 = new System.Windows.Forms.Label();
            this.lblCustColor32 = new System.Windows.Forms.Label();
            this.lblCustColor31 = new System.Windows.Forms.Label();
            this.lblCustColor30 = new System.Windows.Forms.Label();
            this.lblCustColor29 = new System.Windows.Forms.Label();
            this.lblCustColor28 = new System.Windows.Forms.Label();
            this.lblCustColor27 = new System.Windows.Forms.Label();
            this.lblCustColor26 = new System.Windows.Forms.Label();
            this.lblCustColor25 = new System.Windows.Forms.Label();
            this.lblCustColor24 = new System.Windows.Forms.Label();
            this.lblCustColor23 = new System.Windows.Forms.Label();
            this.lblCustColor22 = new System.Windows.Forms.Label();
            this.lblCustColor21 = new System.Windows.Forms.Label();
            this.lblCustColor20 = new System.Windows.Forms.Label();
            this.lblCustColor19 = new System.Windows.Forms.Label();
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
            this.btnGetCustPaintColor = new System.Windows.Forms.Button();
            this.cbxPickColor = new System.Windows.Forms.CheckBox();
            this.imageListPickColor = new System.Windows.Forms.ImageList(this.components);
            this.cbxRedoListPaint = new System.Windows.Forms.CheckBox();
            this.cbxUndoListPaint = new System.Windows.Forms.CheckBox();
            this.cbxUndoPaint = new System.Windows.Forms.CheckBox();
            this.cbxRedoPaint = new System.Windows.Forms.CheckBox();
            this.cbxSaveMeshBodyPaint = new System.Windows.Forms.CheckBox();
            this.groupBox27 = new System.Windows.Forms.GroupBox();
            this.groupBox31 = new System.Windows.Forms.GroupBox();
            this.rdbBodyPaintSolid = new System.Windows.Forms.RadioButton();
            this.rdbBodyPaintAir = new System.Windows.Forms.RadioButton();
            this.groupBox30 = new System.Windows.Forms.GroupBox();
            this.rdbBodyPaintBlurEdge = new System.Windows.Forms.RadioButton();
            this.rdbBodyPaintSharpEdge = new System.Windows.Forms.RadioButton();
            this.label11 = new System.Windows.Forms.Label();
            this.nudBodyPaintWeight = new System.Windows.Forms.NumericUpDown();
            this.groupBox28 = new System.Windows.Forms.GroupBox();
            this.rdbBodyPaintBrush0 = new System.Windows.Forms.RadioButton();
            this.imageListTwoshotsG6 = new System.Windows.Forms.ImageList(this.components);
            this.rdbBodyPaintBrush2 = new System.Windows.Forms.RadioButton();
            this.rdbBodyPaintBrush3 = new System.Windows.Forms.RadioButton();
            this.rdbBodyPaintBrush4 = new System.Windows.Forms.RadioButton();
            this.rdbBodyPaintBrush1 = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelMain.SuspendLayout();
            this.groupBox29.SuspendLayout();
            this.groupBox27.SuspendLayout();
            this.groupBox31.SuspendLayout();
            this.groupBox30.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBodyPaintWeight)).BeginInit();
            this.groupBox28.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.cbxRemoveCharacterBodyPaint);
            this.panelMain.Controls.Add(this.groupBox29);
            this.panelMain.Controls.Add(this.cbxRedoListPaint);
            this.panelMain.Controls.Add(this.cbxUndoListPaint);
            this.panelMain.Controls.Add(this.cbxUndoPaint);
            this.panelMain.Controls.Add(this.cbxRedoPaint);
            this.panelMain.Controls.Add(this.cbxSaveMeshBodyPaint);
            this.panelMain.Controls.Add(this.groupBox27);
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(210, 672);
            this.panelMain.TabIndex = 78;
            // 
            // cbxRemoveCharacterBodyPaint
            // 
            this.cbxRemoveCharacterBodyPaint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRemoveCharacterBodyPaint.AutoCheck = false;
            this.cbxRemoveCharacterBodyPaint.Image = ((System.Drawing.Image)(resources.GetObject("cbxRemoveCharacterBodyPaint.Image")));
            this.cbxRemoveCharacterBodyPaint.Location = new System.Drawing.Point(153, 4);
            this.cbxRemoveCharacterBodyPaint.Name = "cbxRemoveCharacterBodyPaint";
            this.cbxRemoveCharacterBodyPaint.Size = new System.Drawing.Size(24, 24);
            this.cbxRemoveCharacterBodyPaint.TabIndex = 104;
            this.cbxRemoveCharacterBodyPaint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRemoveCharacterBodyPaint, "Remove object from scene");
            // 
            // groupBox29
            // 
            this.groupBox29.Controls.Add(this.btnExportCustColor);
            this.groupBox29.Controls.Add(this.btnImportCustColor);
            this.groupBox29.Controls.Add(this.lblCustColorHighlight);
            this.groupBox29.Controls.Add(this.lblCustPaintColorSelected);
            this.groupBox29.Controls.Add(this.lblCustColor6);
            this.groupBox29.Controls.Add(this.lblCustColor5);
            this.groupBox29.Controls.Add(this.lblCustColor4);
            this.groupBox29.Controls.Add(this.lblCustColor3);
            this.groupBox29.Controls.Add(this.lblCustColor2);
            this.groupBox29.Controls.Add(this.lblCustColor1);
            this.groupBox29.Controls.Add(this.lblCustColor90);
            this.groupBox29.Controls.Add(this.lblCustColor89);
            this.groupBox29.Controls.Add(this.lblCustColor88);
            this.groupBox29.Controls.Add(this.lblCustColor87);
            this.groupBox29.Controls.Add(this.lblCustColor86);
            this.groupBox29.Controls.Add(this.lblCustColor85);
            this.groupBox29.Controls.Add(this.lblCustColor84);
            this.groupBox29.Controls.Add(this.lblCustColor83);
            this.groupBox29.Controls.Add(this.lblCustColor82);
            this.groupBox29.Controls.Add(this.lblCustColor81);
            this.groupBox29.Controls.Add(this.lblCustColor80);
            this.groupBox29.Controls.Add(this.lblCustColor79);
            this.groupBox29.Controls.Add(this.lblCustColor78);
            this.groupBox29.Controls.Add(this.lblCustColor77);
            this.groupBox29.Controls.Add(this.lblCustColor76);
            this.groupBox29.Controls.Add(this.lblCustColor75);
            this.groupBox29.Controls.Add(this.lblCustColor74);
            this.groupBox29.Controls.Add(this.lblCustColor73);
            this.groupBox29.Controls.Add(this.lblCustColor72);
            this.groupBox29.Controls.Add(this.lblCustColor71);
            this.groupBox29.Controls.Add(this.lblCustColor70);
            this.groupBox29.Controls.Add(this.lblCustColor69);
            this.groupBox29.Controls.Add(this.lblCustColor68);
            this.groupBox29.Controls.Add(this.lblCustColor67);
            this.groupBox29.Controls.Add(this.lblCustColor66);
            this.groupBox29.Controls.Add(this.lblCustColor65);
            this.groupBox29.Controls.Add(this.lblCustColor64);
            this.groupBox29.Controls.Add(this.lblCustColor63);
            this.groupBox29.Controls.Add(this.lblCustColor62);
            this.groupBox29.Controls.Add(this.lblCustColor61);
            this.groupBox29.Controls.Add(this.lblCustColor60);
            this.groupBox29.Controls.Add(this.lblCustColor59);
            this.groupBox29.Controls.Add(this.lblCustColor58);
            this.groupBox29.Controls.Add(this.lblCustColor57);
            this.groupBox29.Controls.Add(this.lblCustColor56);
            this.groupBox29.Controls.Add(this.lblCustColor55);
            this.groupBox29.Controls.Add(this.lblCustColor54);
            this.groupBox29.Controls.Add(this.lblCustColor53);
            this.groupBox29.Controls.Add(this.lblCustColor52);
            this.groupBox29.Controls.Add(this.lblCustColor51);
            this.groupBox29.Controls.Add(this.lblCustColor50);
            this.groupBox29.Controls.Add(this.lblCustColor49);
            this.groupBox29.Controls.Add(this.lblCustColor48);
            this.groupBox29.Controls.Add(this.lblCustColor47);
            this.groupBox29.Controls.Add(this.lblCustColor46);
            this.groupBox29.Controls.Add(this.lblCustColor45);
            this.groupBox29.Controls.Add(this.lblCustColor44);
            this.groupBox29.Controls.Add(this.lblCustColor43);
            this.groupBox29.Controls.Add(this.lblCustColor42);
            this.groupBox29.Controls.Add(this.lblCustColor41);
            this.groupBox29.Controls.Add(this.lblCustColor40);
            this.groupBox29.Controls.Add(this.lblCustColor39);
            this.groupBox29.Controls.Add(this.lblCustColor38);
            this.groupBox29.Controls.Add(this.lblCustColor37);
            this.groupBox29.Controls.Add(this.lblCustColor36);
            this.groupBox29.Controls.Add(this.lblCustColor35);
            this.groupBox29.Controls.Add(this.lblCustColor34);
            this.groupBox29.Controls.Add(this.lblCustColor33);
            this.groupBox29.Controls.Add(this.lblCustColor32);
            this.groupBox29.Controls.Add(this.lblCustColor31);
            this.groupBox29.Controls.Add(this.lblCustColor30);
            this.groupBox29.Controls.Add(this.lblCustColor29);
            this.groupBox29.Controls.Add(this.lblCustColor28);
            this.groupBox29.Controls.Add(this.lblCustColor27);
            this.groupBox29.Controls.Add(this.lblCustColor26);
            this.groupBox29.Controls.Add(this.lblCustColor25);
            this.groupBox29.Controls.Add(this.lblCustColor24);
            this.groupBox29.Controls.Add(this.lblCustColor23);
            this.groupBox29.Controls.Add(this.lblCustColor22);
            this.groupBox29.Controls.Add(this.lblCustColor21);
            this.groupBox29.Controls.Add(this.lblCustColor20);
            this.groupBox29.Controls.Add(this.lblCustColor19);
            this.groupBox29.Controls.Add(this.lblCustColor18);
            this.groupBox29.Controls.Add(this.lblCustColor17);
            this.groupBox29.Controls.Add(this.lblCustColor16);
            this.groupBox29.Controls.Add(this.lblCustColor15);
            this.groupBox29.Controls.Add(this.lblCustColor14);
            this.groupBox29.Controls.Add(this.lblCustColor13);
            this.groupBox29.Controls.Add(this.lblCustColor12);
            this.groupBox29.Controls.Add(this.lblCustColor11);
            this.groupBox29.Controls.Add(this.lblCustColor10);
            this.groupBox29.Controls.Add(this.lblCustColor9);
            this.groupBox29.Controls.Add(this.lblCustColor8);
            this.groupBox29.Controls.Add(this.lblCustColor7);
            this.groupBox29.Controls.Add(this.btnGetCustPaintColor);
            this.groupBox29.Controls.Add(this.cbxPickColor);
            this.groupBox29.Location = new System.Drawing.Point(5, 156);
            this.groupBox29.Name = "groupBox29";
            this.groupBox29.Size = new System.Drawing.Size(200, 512);
            this.groupBox29.TabIndex = 103;
            this.groupBox29.TabStop = false;
            this.groupBox29.Text = "Color selection";
            // 
            // btnExportCustColor
            // 
            this.btnExportCustColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExportCustColor.Location = new System.Drawing.Point(147, 21);
            this.btnExportCustColor.Name = "btnExportCustColor";
            this.btnExportCustColor.Size = new System.Drawing.Size(45, 24);
            this.btnExportCustColor.TabIndex = 163;
            this.btnExportCustColor.Text = "Save";
            this.toolTip1.SetToolTip(this.btnExportCustColor, "Export color pallet");
            // 
            // btnImportCustColor
            // 
            this.btnImportCustColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImportCustColor.Location = new System.Drawing.Point(104, 21);
            this.btnImportCustColor.Name = "btnImportCustColor";
            this.btnImportCustColor.Size = new System.Drawing.Size(44, 24);
            this.btnImportCustColor.TabIndex = 162;
            this.btnImportCustColor.Text = "Open";
            this.toolTip1.SetToolTip(this.btnImportCustColor, "Import color pallet");
            // 
            // lblCustColorHighlight
            // 
            this.lblCustColorHighlight.BackColor = System.Drawing.Color.DimGray;
            this.lblCustColorHighlight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCustColorHighlight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColorHighlight.Location = new System.Drawing.Point(-11, 33);
            this.lblCustColorHighlight.Name = "lblCustColorHighlight";
            this.lblCustColorHighlight.Size = new System.Drawing.Size(29, 29);
            this.lblCustColorHighlight.TabIndex = 161;
            this.lblCustColorHighlight.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustPaintColorSelected
            // 
            this.lblCustPaintColorSelected.BackColor = System.Drawing.Color.Gray;
            this.lblCustPaintColorSelected.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCustPaintColorSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustPaintColorSelected.Location = new System.Drawing.Point(8, 21);
            this.lblCustPaintColorSelected.Name = "lblCustPaintColorSelected";
            this.lblCustPaintColorSelected.Size = new System.Drawing.Size(17, 24);
            this.lblCustPaintColorSelected.TabIndex = 160;
            this.lblCustPaintColorSelected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor6
            // 
            this.lblCustColor6.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor6.Location = new System.Drawing.Point(169, 57);
            this.lblCustColor6.Name = "lblCustColor6";
            this.lblCustColor6.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor6.TabIndex = 159;
            this.lblCustColor6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor5
            // 
            this.lblCustColor5.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor5.Location = new System.Drawing.Point(137, 57);
            this.lblCustColor5.Name = "lblCustColor5";
            this.lblCustColor5.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor5.TabIndex = 158;
            this.lblCustColor5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor4
            // 
            this.lblCustColor4.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor4.Location = new System.Drawing.Point(105, 57);
            this.lblCustColor4.Name = "lblCustColor4";
            this.lblCustColor4.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor4.TabIndex = 157;
            this.lblCustColor4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor3
            // 
            this.lblCustColor3.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor3.Location = new System.Drawing.Point(73, 57);
            this.lblCustColor3.Name = "lblCustColor3";
            this.lblCustColor3.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor3.TabIndex = 156;
            this.lblCustColor3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor2
            // 
            this.lblCustColor2.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor2.Location = new System.Drawing.Point(41, 57);
            this.lblCustColor2.Name = "lblCustColor2";
            this.lblCustColor2.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor2.TabIndex = 155;
            this.lblCustColor2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor1
            // 
            this.lblCustColor1.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor1.Location = new System.Drawing.Point(9, 57);
            this.lblCustColor1.Name = "lblCustColor1";
            this.lblCustColor1.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor1.TabIndex = 154;
            this.lblCustColor1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor90
            // 
            this.lblCustColor90.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor90.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor90.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor90.Location = new System.Drawing.Point(169, 477);
            this.lblCustColor90.Name = "lblCustColor90";
            this.lblCustColor90.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor90.TabIndex = 153;
            this.lblCustColor90.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor89
            // 
            this.lblCustColor89.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor89.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor89.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor89.Location = new System.Drawing.Point(137, 477);
            this.lblCustColor89.Name = "lblCustColor89";
            this.lblCustColor89.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor89.TabIndex = 152;
            this.lblCustColor89.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor88
            // 
            this.lblCustColor88.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor88.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor88.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor88.Location = new System.Drawing.Point(105, 477);
            this.lblCustColor88.Name = "lblCustColor88";
            this.lblCustColor88.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor88.TabIndex = 151;
            this.lblCustColor88.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor87
            // 
            this.lblCustColor87.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor87.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor87.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor87.Location = new System.Drawing.Point(73, 477);
            this.lblCustColor87.Name = "lblCustColor87";
            this.lblCustColor87.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor87.TabIndex = 150;
            this.lblCustColor87.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor86
            // 
            this.lblCustColor86.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor86.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor86.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor86.Location = new System.Drawing.Point(41, 477);
            this.lblCustColor86.Name = "lblCustColor86";
            this.lblCustColor86.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor86.TabIndex = 149;
            this.lblCustColor86.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor85
            // 
            this.lblCustColor85.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor85.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor85.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor85.Location = new System.Drawing.Point(9, 477);
            this.lblCustColor85.Name = "lblCustColor85";
            this.lblCustColor85.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor85.TabIndex = 148;
            this.lblCustColor85.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor84
            // 
            this.lblCustColor84.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor84.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor84.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor84.Location = new System.Drawing.Point(169, 447);
            this.lblCustColor84.Name = "lblCustColor84";
            this.lblCustColor84.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor84.TabIndex = 147;
            this.lblCustColor84.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor83
            // 
            this.lblCustColor83.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor83.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor83.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor83.Location = new System.Drawing.Point(137, 447);
            this.lblCustColor83.Name = "lblCustColor83";
            this.lblCustColor83.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor83.TabIndex = 146;
            this.lblCustColor83.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor82
            // 
            this.lblCustColor82.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor82.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor82.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor82.Location = new System.Drawing.Point(105, 447);
            this.lblCustColor82.Name = "lblCustColor82";
            this.lblCustColor82.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor82.TabIndex = 145;
            this.lblCustColor82.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor81
            // 
            this.lblCustColor81.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor81.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor81.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor81.Location = new System.Drawing.Point(73, 447);
            this.lblCustColor81.Name = "lblCustColor81";
            this.lblCustColor81.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor81.TabIndex = 144;
            this.lblCustColor81.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor80
            // 
            this.lblCustColor80.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor80.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor80.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor80.Location = new System.Drawing.Point(41, 447);
            this.lblCustColor80.Name = "lblCustColor80";
            this.lblCustColor80.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor80.TabIndex = 143;
            this.lblCustColor80.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor79
            // 
            this.lblCustColor79.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor79.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor79.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor79.Location = new System.Drawing.Point(9, 447);
            this.lblCustColor79.Name = "lblCustColor79";
            this.lblCustColor79.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor79.TabIndex = 142;
            this.lblCustColor79.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor78
            // 
            this.lblCustColor78.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor78.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor78.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor78.Location = new System.Drawing.Point(169, 417);
            this.lblCustColor78.Name = "lblCustColor78";
            this.lblCustColor78.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor78.TabIndex = 141;
            this.lblCustColor78.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor77
            // 
            this.lblCustColor77.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor77.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor77.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor77.Location = new System.Drawing.Point(137, 417);
            this.lblCustColor77.Name = "lblCustColor77";
            this.lblCustColor77.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor77.TabIndex = 140;
            this.lblCustColor77.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor76
            // 
            this.lblCustColor76.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor76.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor76.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor76.Location = new System.Drawing.Point(105, 417);
            this.lblCustColor76.Name = "lblCustColor76";
            this.lblCustColor76.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor76.TabIndex = 139;
            this.lblCustColor76.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor75
            // 
            this.lblCustColor75.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor75.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor75.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor75.Location = new System.Drawing.Point(73, 417);
            this.lblCustColor75.Name = "lblCustColor75";
            this.lblCustColor75.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor75.TabIndex = 138;
            this.lblCustColor75.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor74
            // 
            this.lblCustColor74.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor74.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor74.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor74.Location = new System.Drawing.Point(41, 417);
            this.lblCustColor74.Name = "lblCustColor74";
            this.lblCustColor74.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor74.TabIndex = 137;
            this.lblCustColor74.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor73
            // 
            this.lblCustColor73.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor73.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor73.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor73.Location = new System.Drawing.Point(9, 417);
            this.lblCustColor73.Name = "lblCustColor73";
            this.lblCustColor73.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor73.TabIndex = 136;
            this.lblCustColor73.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor72
            // 
            this.lblCustColor72.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor72.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor72.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor72.Location = new System.Drawing.Point(169, 387);
            this.lblCustColor72.Name = "lblCustColor72";
            this.lblCustColor72.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor72.TabIndex = 135;
            this.lblCustColor72.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor71
            // 
            this.lblCustColor71.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor71.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor71.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor71.Location = new System.Drawing.Point(137, 387);
            this.lblCustColor71.Name = "lblCustColor71";
            this.lblCustColor71.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor71.TabIndex = 134;
            this.lblCustColor71.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor70
            // 
            this.lblCustColor70.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor70.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor70.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor70.Location = new System.Drawing.Point(105, 387);
            this.lblCustColor70.Name = "lblCustColor70";
            this.lblCustColor70.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor70.TabIndex = 133;
            this.lblCustColor70.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor69
            // 
            this.lblCustColor69.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor69.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor69.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor69.Location = new System.Drawing.Point(73, 387);
            this.lblCustColor69.Name = "lblCustColor69";
            this.lblCustColor69.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor69.TabIndex = 132;
            this.lblCustColor69.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor68
            // 
            this.lblCustColor68.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor68.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor68.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor68.Location = new System.Drawing.Point(41, 387);
            this.lblCustColor68.Name = "lblCustColor68";
            this.lblCustColor68.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor68.TabIndex = 131;
            this.lblCustColor68.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor67
            // 
            this.lblCustColor67.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor67.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor67.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor67.Location = new System.Drawing.Point(9, 387);
            this.lblCustColor67.Name = "lblCustColor67";
            this.lblCustColor67.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor67.TabIndex = 130;
            this.lblCustColor67.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor66
            // 
            this.lblCustColor66.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor66.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor66.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor66.Location = new System.Drawing.Point(169, 357);
            this.lblCustColor66.Name = "lblCustColor66";
            this.lblCustColor66.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor66.TabIndex = 129;
            this.lblCustColor66.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor65
            // 
            this.lblCustColor65.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor65.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor65.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor65.Location = new System.Drawing.Point(137, 357);
            this.lblCustColor65.Name = "lblCustColor65";
            this.lblCustColor65.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor65.TabIndex = 128;
            this.lblCustColor65.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor64
            // 
            this.lblCustColor64.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor64.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor64.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor64.Location = new System.Drawing.Point(105, 357);
            this.lblCustColor64.Name = "lblCustColor64";
            this.lblCustColor64.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor64.TabIndex = 127;
            this.lblCustColor64.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor63
            // 
            this.lblCustColor63.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor63.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor63.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor63.Location = new System.Drawing.Point(73, 357);
            this.lblCustColor63.Name = "lblCustColor63";
            this.lblCustColor63.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor63.TabIndex = 126;
            this.lblCustColor63.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor62
            // 
            this.lblCustColor62.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor62.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor62.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor62.Location = new System.Drawing.Point(41, 357);
            this.lblCustColor62.Name = "lblCustColor62";
            this.lblCustColor62.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor62.TabIndex = 125;
            this.lblCustColor62.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor61
            // 
            this.lblCustColor61.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor61.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor61.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor61.Location = new System.Drawing.Point(9, 357);
            this.lblCustColor61.Name = "lblCustColor61";
            this.lblCustColor61.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor61.TabIndex = 124;
            this.lblCustColor61.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor60
            // 
            this.lblCustColor60.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor60.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor60.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor60.Location = new System.Drawing.Point(169, 327);
            this.lblCustColor60.Name = "lblCustColor60";
            this.lblCustColor60.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor60.TabIndex = 123;
            this.lblCustColor60.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor59
            // 
            this.lblCustColor59.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor59.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor59.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor59.Location = new System.Drawing.Point(137, 327);
            this.lblCustColor59.Name = "lblCustColor59";
            this.lblCustColor59.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor59.TabIndex = 122;
            this.lblCustColor59.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor58
            // 
            this.lblCustColor58.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor58.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor58.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor58.Location = new System.Drawing.Point(105, 327);
            this.lblCustColor58.Name = "lblCustColor58";
            this.lblCustColor58.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor58.TabIndex = 121;
            this.lblCustColor58.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor57
            // 
            this.lblCustColor57.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor57.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor57.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor57.Location = new System.Drawing.Point(73, 327);
            this.lblCustColor57.Name = "lblCustColor57";
            this.lblCustColor57.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor57.TabIndex = 120;
            this.lblCustColor57.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor56
            // 
            this.lblCustColor56.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor56.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor56.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor56.Location = new System.Drawing.Point(41, 327);
            this.lblCustColor56.Name = "lblCustColor56";
            this.lblCustColor56.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor56.TabIndex = 119;
            this.lblCustColor56.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor55
            // 
            this.lblCustColor55.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor55.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor55.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor55.Location = new System.Drawing.Point(9, 327);
            this.lblCustColor55.Name = "lblCustColor55";
            this.lblCustColor55.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor55.TabIndex = 118;
            this.lblCustColor55.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor54
            // 
            this.lblCustColor54.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor54.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor54.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor54.Location = new System.Drawing.Point(169, 297);
            this.lblCustColor54.Name = "lblCustColor54";
            this.lblCustColor54.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor54.TabIndex = 117;
            this.lblCustColor54.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor53
            // 
            this.lblCustColor53.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor53.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor53.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor53.Location = new System.Drawing.Point(137, 297);
            this.lblCustColor53.Name = "lblCustColor53";
            this.lblCustColor53.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor53.TabIndex = 116;
            this.lblCustColor53.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor52
            // 
            this.lblCustColor52.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor52.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor52.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor52.Location = new System.Drawing.Point(105, 297);
            this.lblCustColor52.Name = "lblCustColor52";
            this.lblCustColor52.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor52.TabIndex = 115;
            this.lblCustColor52.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor51
            // 
            this.lblCustColor51.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor51.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor51.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor51.Location = new System.Drawing.Point(73, 297);
            this.lblCustColor51.Name = "lblCustColor51";
            this.lblCustColor51.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor51.TabIndex = 114;
            this.lblCustColor51.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor50
            // 
            this.lblCustColor50.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor50.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor50.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor50.Location = new System.Drawing.Point(41, 297);
            this.lblCustColor50.Name = "lblCustColor50";
            this.lblCustColor50.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor50.TabIndex = 113;
            this.lblCustColor50.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor49
            // 
            this.lblCustColor49.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor49.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor49.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor49.Location = new System.Drawing.Point(9, 297);
            this.lblCustColor49.Name = "lblCustColor49";
            this.lblCustColor49.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor49.TabIndex = 112;
            this.lblCustColor49.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor48
            // 
            this.lblCustColor48.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor48.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor48.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor48.Location = new System.Drawing.Point(169, 267);
            this.lblCustColor48.Name = "lblCustColor48";
            this.lblCustColor48.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor48.TabIndex = 111;
            this.lblCustColor48.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor47
            // 
            this.lblCustColor47.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor47.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor47.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor47.Location = new System.Drawing.Point(137, 267);
            this.lblCustColor47.Name = "lblCustColor47";
            this.lblCustColor47.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor47.TabIndex = 110;
            this.lblCustColor47.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor46
            // 
            this.lblCustColor46.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor46.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor46.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor46.Location = new System.Drawing.Point(105, 267);
            this.lblCustColor46.Name = "lblCustColor46";
            this.lblCustColor46.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor46.TabIndex = 109;
            this.lblCustColor46.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor45
            // 
            this.lblCustColor45.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor45.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor45.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor45.Location = new System.Drawing.Point(73, 267);
            this.lblCustColor45.Name = "lblCustColor45";
            this.lblCustColor45.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor45.TabIndex = 108;
            this.lblCustColor45.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor44
            // 
            this.lblCustColor44.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor44.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor44.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor44.Location = new System.Drawing.Point(41, 267);
            this.lblCustColor44.Name = "lblCustColor44";
            this.lblCustColor44.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor44.TabIndex = 107;
            this.lblCustColor44.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor43
            // 
            this.lblCustColor43.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor43.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor43.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor43.Location = new System.Drawing.Point(9, 267);
            this.lblCustColor43.Name = "lblCustColor43";
            this.lblCustColor43.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor43.TabIndex = 106;
            this.lblCustColor43.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor42
            // 
            this.lblCustColor42.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor42.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor42.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor42.Location = new System.Drawing.Point(169, 237);
            this.lblCustColor42.Name = "lblCustColor42";
            this.lblCustColor42.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor42.TabIndex = 105;
            this.lblCustColor42.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor41
            // 
            this.lblCustColor41.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor41.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor41.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor41.Location = new System.Drawing.Point(137, 237);
            this.lblCustColor41.Name = "lblCustColor41";
            this.lblCustColor41.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor41.TabIndex = 104;
            this.lblCustColor41.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor40
            // 
            this.lblCustColor40.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor40.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor40.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor40.Location = new System.Drawing.Point(105, 237);
            this.lblCustColor40.Name = "lblCustColor40";
            this.lblCustColor40.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor40.TabIndex = 103;
            this.lblCustColor40.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor39
            // 
            this.lblCustColor39.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor39.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor39.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor39.Location = new System.Drawing.Point(73, 237);
            this.lblCustColor39.Name = "lblCustColor39";
            this.lblCustColor39.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor39.TabIndex = 102;
            this.lblCustColor39.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor38
            // 
            this.lblCustColor38.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor38.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor38.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor38.Location = new System.Drawing.Point(41, 237);
            this.lblCustColor38.Name = "lblCustColor38";
            this.lblCustColor38.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor38.TabIndex = 101;
            this.lblCustColor38.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor37
            // 
            this.lblCustColor37.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor37.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor37.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor37.Location = new System.Drawing.Point(9, 237);
            this.lblCustColor37.Name = "lblCustColor37";
            this.lblCustColor37.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor37.TabIndex = 100;
            this.lblCustColor37.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor36
            // 
            this.lblCustColor36.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor36.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor36.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor36.Location = new System.Drawing.Point(170, 207);
            this.lblCustColor36.Name = "lblCustColor36";
            this.lblCustColor36.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor36.TabIndex = 99;
            this.lblCustColor36.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor35
            // 
            this.lblCustColor35.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor35.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor35.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor35.Location = new System.Drawing.Point(138, 207);
            this.lblCustColor35.Name = "lblCustColor35";
            this.lblCustColor35.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor35.TabIndex = 98;
            this.lblCustColor35.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor34
            // 
            this.lblCustColor34.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor34.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor34.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor34.Location = new System.Drawing.Point(106, 207);
            this.lblCustColor34.Name = "lblCustColor34";
            this.lblCustColor34.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor34.TabIndex = 97;
            this.lblCustColor34.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor33
            // 
            this.lblCustColor33.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor33.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor33.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor33.Location = new System.Drawing.Point(74, 207);
            this.lblCustColor33.Name = "lblCustColor33";
            this.lblCustColor33.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor33.TabIndex = 96;
            this.lblCustColor33.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor32
            // 
            this.lblCustColor32.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor32.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor32.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor32.Location = new System.Drawing.Point(42, 207);
            this.lblCustColor32.Name = "lblCustColor32";
            this.lblCustColor32.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor32.TabIndex = 95;
            this.lblCustColor32.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor31
            // 
            this.lblCustColor31.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor31.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor31.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor31.Location = new System.Drawing.Point(10, 207);
            this.lblCustColor31.Name = "lblCustColor31";
            this.lblCustColor31.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor31.TabIndex = 94;
            this.lblCustColor31.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor30
            // 
            this.lblCustColor30.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor30.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor30.Location = new System.Drawing.Point(170, 177);
            this.lblCustColor30.Name = "lblCustColor30";
            this.lblCustColor30.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor30.TabIndex = 93;
            this.lblCustColor30.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor29
            // 
            this.lblCustColor29.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor29.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor29.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor29.Location = new System.Drawing.Point(138, 177);
            this.lblCustColor29.Name = "lblCustColor29";
            this.lblCustColor29.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor29.TabIndex = 92;
            this.lblCustColor29.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor28
            // 
            this.lblCustColor28.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor28.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor28.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor28.Location = new System.Drawing.Point(106, 177);
            this.lblCustColor28.Name = "lblCustColor28";
            this.lblCustColor28.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor28.TabIndex = 91;
            this.lblCustColor28.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor27
            // 
            this.lblCustColor27.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor27.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor27.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor27.Location = new System.Drawing.Point(74, 177);
            this.lblCustColor27.Name = "lblCustColor27";
            this.lblCustColor27.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor27.TabIndex = 90;
            this.lblCustColor27.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor26
            // 
            this.lblCustColor26.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor26.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor26.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor26.Location = new System.Drawing.Point(42, 177);
            this.lblCustColor26.Name = "lblCustColor26";
            this.lblCustColor26.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor26.TabIndex = 89;
            this.lblCustColor26.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor25
            // 
            this.lblCustColor25.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor25.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor25.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor25.Location = new System.Drawing.Point(10, 177);
            this.lblCustColor25.Name = "lblCustColor25";
            this.lblCustColor25.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor25.TabIndex = 88;
            this.lblCustColor25.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor24
            // 
            this.lblCustColor24.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor24.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor24.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor24.Location = new System.Drawing.Point(170, 147);
            this.lblCustColor24.Name = "lblCustColor24";
            this.lblCustColor24.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor24.TabIndex = 87;
            this.lblCustColor24.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor23
            // 
            this.lblCustColor23.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor23.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor23.Location = new System.Drawing.Point(138, 147);
            this.lblCustColor23.Name = "lblCustColor23";
            this.lblCustColor23.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor23.TabIndex = 86;
            this.lblCustColor23.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor22
            // 
            this.lblCustColor22.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor22.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor22.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor22.Location = new System.Drawing.Point(106, 147);
            this.lblCustColor22.Name = "lblCustColor22";
            this.lblCustColor22.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor22.TabIndex = 85;
            this.lblCustColor22.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor21
            // 
            this.lblCustColor21.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor21.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor21.Location = new System.Drawing.Point(74, 147);
            this.lblCustColor21.Name = "lblCustColor21";
            this.lblCustColor21.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor21.TabIndex = 84;
            this.lblCustColor21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor20
            // 
            this.lblCustColor20.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor20.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor20.Location = new System.Drawing.Point(42, 147);
            this.lblCustColor20.Name = "lblCustColor20";
            this.lblCustColor20.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor20.TabIndex = 83;
            this.lblCustColor20.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor19
            // 
            this.lblCustColor19.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor19.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor19.Location = new System.Drawing.Point(10, 147);
            this.lblCustColor19.Name = "lblCustColor19";
            this.lblCustColor19.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor19.TabIndex = 82;
            this.lblCustColor19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor18
            // 
            this.lblCustColor18.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor18.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor18.Location = new System.Drawing.Point(170, 117);
            this.lblCustColor18.Name = "lblCustColor18";
            this.lblCustColor18.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor18.TabIndex = 81;
            this.lblCustColor18.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor17
            // 
            this.lblCustColor17.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor17.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor17.Location = new System.Drawing.Point(138, 117);
            this.lblCustColor17.Name = "lblCustColor17";
            this.lblCustColor17.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor17.TabIndex = 80;
            this.lblCustColor17.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor16
            // 
            this.lblCustColor16.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor16.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor16.Location = new System.Drawing.Point(106, 117);
            this.lblCustColor16.Name = "lblCustColor16";
            this.lblCustColor16.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor16.TabIndex = 79;
            this.lblCustColor16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor15
            // 
            this.lblCustColor15.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor15.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor15.Location = new System.Drawing.Point(74, 117);
            this.lblCustColor15.Name = "lblCustColor15";
            this.lblCustColor15.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor15.TabIndex = 78;
            this.lblCustColor15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor14
            // 
            this.lblCustColor14.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor14.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor14.Location = new System.Drawing.Point(42, 117);
            this.lblCustColor14.Name = "lblCustColor14";
            this.lblCustColor14.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor14.TabIndex = 77;
            this.lblCustColor14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor13
            // 
            this.lblCustColor13.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor13.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor13.Location = new System.Drawing.Point(10, 117);
            this.lblCustColor13.Name = "lblCustColor13";
            this.lblCustColor13.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor13.TabIndex = 76;
            this.lblCustColor13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor12
            // 
            this.lblCustColor12.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor12.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor12.Location = new System.Drawing.Point(169, 87);
            this.lblCustColor12.Name = "lblCustColor12";
            this.lblCustColor12.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor12.TabIndex = 75;
            this.lblCustColor12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor11
            // 
            this.lblCustColor11.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor11.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor11.Location = new System.Drawing.Point(137, 87);
            this.lblCustColor11.Name = "lblCustColor11";
            this.lblCustColor11.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor11.TabIndex = 74;
            this.lblCustColor11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor10
            // 
            this.lblCustColor10.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor10.Location = new System.Drawing.Point(105, 87);
            this.lblCustColor10.Name = "lblCustColor10";
            this.lblCustColor10.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor10.TabIndex = 73;
            this.lblCustColor10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor9
            // 
            this.lblCustColor9.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor9.Location = new System.Drawing.Point(73, 87);
            this.lblCustColor9.Name = "lblCustColor9";
            this.lblCustColor9.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor9.TabIndex = 72;
            this.lblCustColor9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor8
            // 
            this.lblCustColor8.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor8.Location = new System.Drawing.Point(41, 87);
            this.lblCustColor8.Name = "lblCustColor8";
            this.lblCustColor8.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor8.TabIndex = 71;
            this.lblCustColor8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustColor7
            // 
            this.lblCustColor7.BackColor = System.Drawing.Color.Gray;
            this.lblCustColor7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCustColor7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustColor7.Location = new System.Drawing.Point(9, 87);
            this.lblCustColor7.Name = "lblCustColor7";
            this.lblCustColor7.Size = new System.Drawing.Size(23, 23);
            this.lblCustColor7.TabIndex = 70;
            this.lblCustColor7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGetCustPaintColor
            // 
            this.btnGetCustPaintColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetCustPaintColor.Location = new System.Drawing.Point(52, 21);
            this.btnGetCustPaintColor.Name = "btnGetCustPaintColor";
            this.btnGetCustPaintColor.Size = new System.Drawing.Size(53, 24);
            this.btnGetCustPaintColor.TabIndex = 69;
            this.btnGetCustPaintColor.Text = "Change";
            this.toolTip1.SetToolTip(this.btnGetCustPaintColor, "Change color");
            // 
            // cbxPickColor
            // 
            this.cbxPickColor.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPickColor.ImageIndex = 0;
            this.cbxPickColor.ImageList = this.imageListPickColor;
            this.cbxPickColor.Location = new System.Drawing.Point(29, 21);
            this.cbxPickColor.Name = "cbxPickColor";
            this.cbxPickColor.Size = new System.Drawing.Size(24, 24);
            this.cbxPickColor.TabIndex = 68;
            this.cbxPickColor.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxPickColor, "Pick color");
            // 
            // imageListPickColor
            // 
            this.imageListPickColor.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListPickColor.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPickColor.ImageStream")));
            this.imageListPickColor.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cbxRedoListPaint
            // 
            this.cbxRedoListPaint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedoListPaint.AutoCheck = false;
            this.cbxRedoListPaint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRedoListPaint.Image = ((System.Drawing.Image)(resources.GetObject("cbxRedoListPaint.Image")));
            this.cbxRedoListPaint.Location = new System.Drawing.Point(61, 4);
            this.cbxRedoListPaint.Name = "cbxRedoListPaint";
            this.cbxRedoListPaint.Size = new System.Drawing.Size(11, 24);
            this.cbxRedoListPaint.TabIndex = 102;
            this.cbxRedoListPaint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRedoListPaint, "Redo");
            this.cbxRedoListPaint.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxUndoListPaint
            // 
            this.cbxUndoListPaint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndoListPaint.AutoCheck = false;
            this.cbxUndoListPaint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUndoListPaint.Image = ((System.Drawing.Image)(resources.GetObject("cbxUndoListPaint.Image")));
            this.cbxUndoListPaint.Location = new System.Drawing.Point(29, 4);
            this.cbxUndoListPaint.Name = "cbxUndoListPaint";
            this.cbxUndoListPaint.Size = new System.Drawing.Size(11, 24);
            this.cbxUndoListPaint.TabIndex = 101;
            this.cbxUndoListPaint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxUndoListPaint, "Undo");
            this.cbxUndoListPaint.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxUndoPaint
            // 
            this.cbxUndoPaint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndoPaint.AutoCheck = false;
            this.cbxUndoPaint.Enabled = false;
            this.cbxUndoPaint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUndoPaint.Image = ((System.Drawing.Image)(resources.GetObject("cbxUndoPaint.Image")));
            this.cbxUndoPaint.Location = new System.Drawing.Point(5, 4);
            this.cbxUndoPaint.Name = "cbxUndoPaint";
            this.cbxUndoPaint.Size = new System.Drawing.Size(24, 24);
            this.cbxUndoPaint.TabIndex = 99;
            this.cbxUndoPaint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxUndoPaint, "Undo");
            // 
            // cbxRedoPaint
            // 
            this.cbxRedoPaint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedoPaint.AutoCheck = false;
            this.cbxRedoPaint.Enabled = false;
            this.cbxRedoPaint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRedoPaint.Image = ((System.Drawing.Image)(resources.GetObject("cbxRedoPaint.Image")));
            this.cbxRedoPaint.Location = new System.Drawing.Point(37, 4);
            this.cbxRedoPaint.Name = "cbxRedoPaint";
            this.cbxRedoPaint.Size = new System.Drawing.Size(24, 24);
            this.cbxRedoPaint.TabIndex = 100;
            this.cbxRedoPaint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRedoPaint, "Redo");
            // 
            // cbxSaveMeshBodyPaint
            // 
            this.cbxSaveMeshBodyPaint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSaveMeshBodyPaint.AutoCheck = false;
            this.cbxSaveMeshBodyPaint.Image = ((System.Drawing.Image)(resources.GetObject("cbxSaveMeshBodyPaint.Image")));
            this.cbxSaveMeshBodyPaint.Location = new System.Drawing.Point(181, 4);
            this.cbxSaveMeshBodyPaint.Name = "cbxSaveMeshBodyPaint";
            this.cbxSaveMeshBodyPaint.Size = new System.Drawing.Size(24, 24);
            this.cbxSaveMeshBodyPaint.TabIndex = 98;
            this.cbxSaveMeshBodyPaint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxSaveMeshBodyPaint, "Save selected object");
            this.cbxSaveMeshBodyPaint.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // groupBox27
            // 
            this.groupBox27.Controls.Add(this.groupBox31);
            this.groupBox27.Controls.Add(this.groupBox30);
            this.groupBox27.Controls.Add(this.label11);
            this.groupBox27.Controls.Add(this.nudBodyPaintWeight);
            this.groupBox27.Controls.Add(this.groupBox28);
            this.groupBox27.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox27.Location = new System.Drawing.Point(5, 36);
            this.groupBox27.Name = "groupBox27";
            this.groupBox27.Size = new System.Drawing.Size(200, 112);
            this.groupBox27.TabIndex = 97;
            this.groupBox27.TabStop = false;
            this.groupBox27.Text = "Paint Setting";
            // 
            // groupBox31
            // 
            this.groupBox31.Controls.Add(this.rdbBodyPaintSolid);
            this.groupBox31.Controls.Add(this.rdbBodyPaintAir);
            this.groupBox31.Location = new System.Drawing.Point(101, 63);
            this.groupBox31.Name = "groupBox31";
            this.groupBox31.Size = new System.Drawing.Size(93, 42);
            this.groupBox31.TabIndex = 90;
            this.groupBox31.TabStop = false;
            // 
            // rdbBodyPaintSolid
            // 
            this.rdbBodyPaintSolid.Checked = true;
            this.rdbBodyPaintSolid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbBodyPaintSolid.Image = ((System.Drawing.Image)(resources.GetObject("rdbBodyPaintSolid.Image")));
            this.rdbBodyPaintSolid.Location = new System.Drawing.Point(5, 11);
            this.rdbBodyPaintSolid.Name = "rdbBodyPaintSolid";
            this.rdbBodyPaintSolid.Size = new System.Drawing.Size(40, 24);
            this.rdbBodyPaintSolid.TabIndex = 87;
            this.rdbBodyPaintSolid.TabStop = true;
            // 
            // rdbBodyPaintAir
            // 
            this.rdbBodyPaintAir.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbBodyPaintAir.Image = ((System.Drawing.Image)(resources.GetObject("rdbBodyPaintAir.Image")));
            this.rdbBodyPaintAir.Location = new System.Drawing.Point(48, 11);
            this.rdbBodyPaintAir.Name = "rdbBodyPaintAir";
            this.rdbBodyPaintAir.Size = new System.Drawing.Size(40, 24);
            this.rdbBodyPaintAir.TabIndex = 88;
            // 
            // groupBox30
            // 
            this.groupBox30.Controls.Add(this.rdbBodyPaintBlurEdge);
            this.groupBox30.Controls.Add(this.rdbBodyPaintSharpEdge);
            this.groupBox30.Location = new System.Drawing.Point(6, 63);
            this.groupBox30.Name = "groupBox30";
            this.groupBox30.Size = new System.Drawing.Size(93, 42);
            this.groupBox30.TabIndex = 89;
            this.groupBox30.TabStop = false;
            // 
            // rdbBodyPaintBlurEdge
            // 
            this.rdbBodyPaintBlurEdge.Checked = true;
            this.rdbBodyPaintBlurEdge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbBodyPaintBlurEdge.Image = ((System.Drawing.Image)(resources.GetObject("rdbBodyPaintBlurEdge.Image")));
            this.rdbBodyPaintBlurEdge.Location = new System.Drawing.Point(5, 11);
            this.rdbBodyPaintBlurEdge.Name = "rdbBodyPaintBlurEdge";
            this.rdbBodyPaintBlurEdge.Size = new System.Drawing.Size(40, 24);
            this.rdbBodyPaintBlurEdge.TabIndex = 87;
            this.rdbBodyPaintBlurEdge.TabStop = true;
            // 
            // rdbBodyPaintSharpEdge
            // 
            this.rdbBodyPaintSharpEdge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbBodyPaintSharpEdge.Image = ((System.Drawing.Image)(resources.GetObject("rdbBodyPaintSharpEdge.Image")));
            this.rdbBodyPaintSharpEdge.Location = new System.Drawing.Point(48, 11);
            this.rdbBodyPaintSharpEdge.Name = "rdbBodyPaintSharpEdge";
            this.rdbBodyPaintSharpEdge.Size = new System.Drawing.Size(40, 24);
            this.rdbBodyPaintSharpEdge.TabIndex = 88;
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(138, 18);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 13);
            this.label11.TabIndex = 86;
            this.label11.Text = "pressure";
            // 
            // nudBodyPaintWeight
            // 
            this.nudBodyPaintWeight.DecimalPlaces = 3;
            this.nudBodyPaintWeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudBodyPaintWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudBodyPaintWeight.InterceptArrowKeys = false;
            this.nudBodyPaintWeight.Location = new System.Drawing.Point(141, 34);
            this.nudBodyPaintWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBodyPaintWeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudBodyPaintWeight.Name = "nudBodyPaintWeight";
            this.nudBodyPaintWeight.Size = new System.Drawing.Size(52, 20);
            this.nudBodyPaintWeight.TabIndex = 85;
            this.nudBodyPaintWeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            // 
            // groupBox28
            // 
            this.groupBox28.Controls.Add(this.rdbBodyPaintBrush0);
            this.groupBox28.Controls.Add(this.rdbBodyPaintBrush2);
            this.groupBox28.Controls.Add(this.rdbBodyPaintBrush3);
            this.groupBox28.Controls.Add(this.rdbBodyPaintBrush4);
            this.groupBox28.Controls.Add(this.rdbBodyPaintBrush1);
            this.groupBox28.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox28.Location = new System.Drawing.Point(6, 18);
            this.groupBox28.Name = "groupBox28";
            this.groupBox28.Size = new System.Drawing.Size(130, 46);
            this.groupBox28.TabIndex = 84;
            this.groupBox28.TabStop = false;
            this.groupBox28.Text = "brush size";
            // 
            // rdbBodyPaintBrush0
            // 
            this.rdbBodyPaintBrush0.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBodyPaintBrush0.ImageIndex = 28;
            this.rdbBodyPaintBrush0.ImageList = this.imageListTwoshotsG6;
            this.rdbBodyPaintBrush0.Location = new System.Drawing.Point(5, 15);
            this.rdbBodyPaintBrush0.Name = "rdbBodyPaintBrush0";
            this.rdbBodyPaintBrush0.Size = new System.Drawing.Size(24, 24);
            this.rdbBodyPaintBrush0.TabIndex = 69;
            // 
            // imageListTwoshotsG6
            // 
            this.imageListTwoshotsG6.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG6.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG6.ImageStream")));
            this.imageListTwoshotsG6.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // rdbBodyPaintBrush2
            // 
            this.rdbBodyPaintBrush2.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBodyPaintBrush2.ImageIndex = 8;
            this.rdbBodyPaintBrush2.ImageList = this.imageListTwoshotsG6;
            this.rdbBodyPaintBrush2.Location = new System.Drawing.Point(53, 15);
            this.rdbBodyPaintBrush2.Name = "rdbBodyPaintBrush2";
            this.rdbBodyPaintBrush2.Size = new System.Drawing.Size(24, 24);
            this.rdbBodyPaintBrush2.TabIndex = 68;
            // 
            // rdbBodyPaintBrush3
            // 
            this.rdbBodyPaintBrush3.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBodyPaintBrush3.Checked = true;
            this.rdbBodyPaintBrush3.ImageIndex = 11;
            this.rdbBodyPaintBrush3.ImageList = this.imageListTwoshotsG6;
            this.rdbBodyPaintBrush3.Location = new System.Drawing.Point(77, 15);
            this.rdbBodyPaintBrush3.Name = "rdbBodyPaintBrush3";
            this.rdbBodyPaintBrush3.Size = new System.Drawing.Size(24, 24);
            this.rdbBodyPaintBrush3.TabIndex = 67;
            this.rdbBodyPaintBrush3.TabStop = true;
            // 
            // rdbBodyPaintBrush4
            // 
            this.rdbBodyPaintBrush4.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBodyPaintBrush4.ImageIndex = 12;
            this.rdbBodyPaintBrush4.ImageList = this.imageListTwoshotsG6;
            this.rdbBodyPaintBrush4.Location = new System.Drawing.Point(101, 15);
            this.rdbBodyPaintBrush4.Name = "rdbBodyPaintBrush4";
            this.rdbBodyPaintBrush4.Size = new System.Drawing.Size(24, 24);
            this.rdbBodyPaintBrush4.TabIndex = 66;
            // 
            // rdbBodyPaintBrush1
            // 
            this.rdbBodyPaintBrush1.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbBodyPaintBrush1.ImageIndex = 6;
            this.rdbBodyPaintBrush1.ImageList = this.imageListTwoshotsG6;
            this.rdbBodyPaintBrush1.Location = new System.Drawing.Point(29, 15);
            this.rdbBodyPaintBrush1.Name = "rdbBodyPaintBrush1";
            this.rdbBodyPaintBrush1.Size = new System.Drawing.Size(24, 24);
            this.rdbBodyPaintBrush1.TabIndex = 65;
            // 
            // XFilePaintControl
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "XFilePaintControl";
            this.Size = new System.Drawing.Size(210, 672);
            this.panelMain.ResumeLayout(false);
            this.groupBox29.ResumeLayout(false);
            this.groupBox27.ResumeLayout(false);
            this.groupBox31.ResumeLayout(false);
            this.groupBox30.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudBodyPaintWeight)).EndInit();
            this.groupBox28.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
