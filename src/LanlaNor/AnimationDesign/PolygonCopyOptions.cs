/*
 * Floating options window for pasting copied polygons; it holds no paste logic itself, and each
 * button, check box or numeric control either adjusts its own layout or calls a public delegate
 * field that the owning code assigns. The action buttons set exactly one of the public mode flags
 * (outwards, inwards, noMerge, separateObjects, finalizeStacks, resumSelected) and then call onOK,
 * so the owner reads those flags to learn which action was chosen. Paste settings are exposed as
 * properties that read and write the controls directly. The owner refreshes the form through
 * UpdateUI after each change in selection or stacks, and drives OnSideTrheadStart,
 * OnSideProcessStage and OnSideTrheadFinished while a background process runs, during which the
 * main panel is disabled and a progress bar is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanlaNor;
using System.Drawing.Printing;

namespace LanlaNor.AnimationDesign
{
    public class PolygonCopyOptions : FrontOperationForm
    {
        private Size frmSize;

        /// <summary>
        /// Callbacks to the owner: each delegate type has a matching public field below, and every
        /// call site tests that field for null first, so a callback left unassigned is simply
        /// skipped.
        /// </summary>
        public delegate void RemoveLastStack();
        public delegate void ResumePrevStacks();
        public delegate void ClearStacks();
        public delegate void OnSelectedIndexChanged(int index);
        public delegate void OnCancel();
        public delegate void OnOK(Object sender);
        public delegate void AddFromSelection(int index);
        public delegate void RemoveBySelection(int index);
        public delegate void OnFormVisibleChanged();
        public delegate void OnStackOptionChanged(Object sender);
        public delegate void OnStackSettingValuesChanged(Object sender, bool ignoreFocus);
        public delegate void OnTransitionBiasValueChanged(Object sender, bool ignoreFocus);
        public delegate void ReverseTransitionOrder();

        public RemoveLastStack removeLastStack;
        public ResumePrevStacks resumePrevStacks;
        public ClearStacks clearStacks;
        public OnSelectedIndexChanged onSelectedIndexChanged;
        public OnCancel onCancel;
        public OnOK onOK;
        public AddFromSelection addFromSelection;
        public RemoveBySelection removeBySelection;
        public OnFormVisibleChanged onFormVisibleChanged;
        public OnStackOptionChanged onStackOptionChanged;
        public OnStackSettingValuesChanged onStackSettingValuesChanged;
        public OnTransitionBiasValueChanged onTransitionBiasValueChanged;
        public ReverseTransitionOrder reverseTransitionOrder;

        /// <summary>
        /// Mode flags for the onOK handler; each action button clears all of them and sets only the
        /// one for its own action before raising onOK.
        /// </summary>
        public bool inwards = false;
        public bool outwards = false;
        public bool noMerge = false;
        public bool separateObjects = false;
        public bool clearStack = false;
        public bool finalizeStacks = false;
        public bool resumSelected = false;
        /// <summary>
        /// Backing store for selectedStackIndex, where -1 means no stack is selected. Because it is
        /// public, writing it directly does not raise the onSelectedIndexChanged notification that
        /// the property setter raises.
        /// </summary>
        public int selectedStackIndexInternal = -1;
        /// <summary>
        /// Stack count from the last UpdateUI call; the selection buttons use it as the modulus
        /// when cycling the selected index. The initial 5 matches the designer text of
        /// lblStackCount.
        /// </summary>
        private int stackCount = 5;

        public PolygonCopyOptions(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();

            // LostFocus has no designer hookup, so it is wired here; these handlers report the
            // numeric values again, with ignoreFocus true, once the user leaves the field.
            this.nudPrjWeight.LostFocus += nudPrjWeight_LostFocus;
            this.nudResolution.LostFocus += nudResolution_LostFocus;
            // Every show or hide of the form clears the stack selection before the owner hears of
            // the visibility change.
            this.VisibleChanged += PolygonCopyOptions_VisibleChanged;
            frmSize = this.Size;

            CheckBoxTwin.Create(new Control[]{btnCancel ,
btnAddFromSelection ,
btnClearStacks ,
btnFinalizeStacks ,
btnInwards ,
btnNoBorderMerge ,
btnOutwards ,
btnRemoveBySelection ,
btnRemoveStack ,
btnResumeSelected ,
btnResumeStack ,
btnReverseTransition ,
btnSelectBackward ,
btnSelectForward ,
btnSeparateObjects ,
panelMergeIndicator });

            // Each NudResetter receives its control and that control's designer value, 4 for
            // resolution and 1 for weight.
            NudResetter nr = new NudResetter(nudResolution, (float)this.nudResolution.Value, null, true);
            NudResetter nr2 = new NudResetter(nudPrjWeight, (float)this.nudPrjWeight.Value, null, true);
            ScaleUI_Core();
        }

        private void nudResolution_LostFocus(object sender, EventArgs e)
        {
            // The control's current value is read back and stored again, and then the owner is
            // notified with ignoreFocus true, unlike the false sent from ValueChanged.
            this.nudResolution.Value = nudResolution.Value;
            if (this.onStackSettingValuesChanged != null) onStackSettingValuesChanged(sender, true);
        }

        private void nudPrjWeight_LostFocus(object sender, EventArgs e)
        {
            this.nudPrjWeight.Value = nudPrjWeight.Value;
            if (this.onStackSettingValuesChanged != null) onStackSettingValuesChanged(sender, true);
        }

        private void PolygonCopyOptions_VisibleChanged(object sender, EventArgs e)
        {
            // Assigning through the property raises onSelectedIndexChanged with -1 before
            // onFormVisibleChanged runs.
            this.selectedStackIndex = -1;
            if (this.onFormVisibleChanged != null) this.onFormVisibleChanged();
        }

        protected override void ScaleUI()
        {           
        }

        /// <summary>
        /// Moves the silver indicator panel beside the chosen merge button and keeps its X
        /// position. nMerge takes priority over inwards, and with both false the panel sits beside
        /// the Outwards button; the panel is made visible in every case.
        /// </summary>
        public void SetMergeIndicatorLocation(bool nMerge, bool inwards) {
            if (nMerge) {
                this.panelMergeIndicator.Visible = true;
                this.panelMergeIndicator.Location = new Point(this.panelMergeIndicator.Location.X, btnNoBorderMerge.Location.Y);
                return; }

             if (inwards) {
                this.panelMergeIndicator.Visible = true;
                this.panelMergeIndicator.Location = new Point(this.panelMergeIndicator.Location.X, btnInwards.Location.Y);
                return; }

            this.panelMergeIndicator.Visible = true;
            this.panelMergeIndicator.Location = new Point(this.panelMergeIndicator.Location.X, btnOutwards.Location.Y);
        }

        private void PolygonCopyOptions_Load(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. Notable defaults are Final mode checked, weld mode
        /// None, transition bias 50 on a 1 to 99 track bar, resolution 4 within 1 to 24, and weight
        /// 1 within -1 to 1 in steps of 0.1. The projection and weld panels start disabled until
        /// their check boxes enable them.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOutwards = new System.Windows.Forms.Button();
            this.btnInwards = new System.Windows.Forms.Button();
            this.btnNoBorderMerge = new System.Windows.Forms.Button();
            this.btnSeparateObjects = new System.Windows.Forms.Button();
            this.rdbAddToList = new System.Windows.Forms.RadioButton();
            this.rdbFinal = new System.Windows.Forms.RadioButton();
            this.panelOperation = new System.Windows.Forms.Panel();
            this.panelMergeIndicator = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblTransitionBias = new System.Windows.Forms.Label();
            this.trbTransitionBias = new System.Windows.Forms.TrackBar();
            this.btnReverseTransition = new System.Windows.Forms.Button();
            this.panelProj = new System.Windows.Forms.Panel();
            this.nudPrjWeight = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.nudResolution = new System.Windows.Forms.NumericUpDown();
            this.lblResolution = new System.Windows.Forms.Label();
            this.panelWeld = new System.Windows.Forms.Panel();
            this.cbxFillHoles = new System.Windows.Forms.CheckBox();
            this.rdbNone = new System.Windows.Forms.RadioButton();
            this.rdbAlign = new System.Windows.Forms.RadioButton();
            this.rdbWeld = new System.Windows.Forms.RadioButton();
            this.cbxProject = new System.Windows.Forms.CheckBox();
            this.cbxPasteAsSeparatePatch = new System.Windows.Forms.CheckBox();
            this.cbxDeform = new System.Windows.Forms.CheckBox();
            this.cbxRhombus = new System.Windows.Forms.CheckBox();
            this.cbxAutWeld = new System.Windows.Forms.CheckBox();
            this.panelHasSelection = new System.Windows.Forms.Panel();
            this.btnRemoveBySelection = new System.Windows.Forms.Button();
            this.btnAddFromSelection = new System.Windows.Forms.Button();
            this.btnResumeSelected = new System.Windows.Forms.Button();
            this.btnSelectForward = new System.Windows.Forms.Button();
            this.btnSelectBackward = new System.Windows.Forms.Button();
            this.lblSelectedStack = new System.Windows.Forms.Label();
            this.btnResumeStack = new System.Windows.Forms.Button();
            this.btnFinalizeStacks = new System.Windows.Forms.Button();
            this.btnRemoveStack = new System.Windows.Forms.Button();
            this.btnClearStacks = new System.Windows.Forms.Button();
            this.lblStackCount = new System.Windows.Forms.Label();
            this.panelOut_Mesh = new System.Windows.Forms.Panel();
            this.panelIn_Mesh = new System.Windows.Forms.Panel();
            this.panleMain = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelOperation.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbTransitionBias)).BeginInit();
            this.panelProj.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrjWeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudResolution)).BeginInit();
            this.panelWeld.SuspendLayout();
            this.panelHasSelection.SuspendLayout();
            this.panelOut_Mesh.SuspendLayout();
            this.panleMain.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(91, 767);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(71, 26);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOutwards
            // 
            this.btnOutwards.Location = new System.Drawing.Point(19, 323);
            this.btnOutwards.Name = "btnOutwards";
            this.btnOutwards.Size = new System.Drawing.Size(208, 26);
            this.btnOutwards.TabIndex = 2;
            this.btnOutwards.Text = "Merge Border Outwards";
            this.btnOutwards.UseVisualStyleBackColor = true;
            this.btnOutwards.Click += new System.EventHandler(this.btnOutwards_Click);
            // 
            // btnInwards
            // 
            this.btnInwards.Location = new System.Drawing.Point(19, 349);
            this.btnInwards.Name = "btnInwards";
            this.btnInwards.Size = new System.Drawing.Size(208, 26);
            this.btnInwards.TabIndex = 3;
            this.btnInwards.Text = "Merge Border Inwards";
            this.btnInwards.UseVisualStyleBackColor = true;
            this.btnInwards.Click += new System.EventHandler(this.btnInwards_Click);
            // 
            // btnNoBorderMerge
            // 
            this.btnNoBorderMerge.Location = new System.Drawing.Point(19, 385);
            this.btnNoBorderMerge.Name = "btnNoBorderMerge";
            this.btnNoBorderMerge.Size = new System.Drawing.Size(208, 26);
            this.btnNoBorderMerge.TabIndex = 4;
            this.btnNoBorderMerge.Text = "Do Not Merge Border";
            this.btnNoBorderMerge.UseVisualStyleBackColor = true;
            this.btnNoBorderMerge.Click += new System.EventHandler(this.btnNoBorderMerge_Click);
            // 
            // btnSeparateObjects
            // 
            this.btnSeparateObjects.Location = new System.Drawing.Point(19, 421);
            this.btnSeparateObjects.Name = "btnSeparateObjects";
            this.btnSeparateObjects.Size = new System.Drawing.Size(208, 26);
            this.btnSeparateObjects.TabIndex = 6;
            this.btnSeparateObjects.Text = "Paste As Separate Objects";
            this.btnSeparateObjects.UseVisualStyleBackColor = true;
            this.btnSeparateObjects.Click += new System.EventHandler(this.btnSeparateObjects_Click);
            // 
            // rdbAddToList
            // 
            this.rdbAddToList.Location = new System.Drawing.Point(123, 15);
            this.rdbAddToList.Name = "rdbAddToList";
            this.rdbAddToList.Size = new System.Drawing.Size(90, 17);
            this.rdbAddToList.TabIndex = 7;
            this.rdbAddToList.Text = "Add to stacks";
            this.rdbAddToList.UseVisualStyleBackColor = true;
            this.rdbAddToList.CheckedChanged += new System.EventHandler(this.rdbFinal_CheckedChanged_1);
            // 
            // rdbFinal
            // 
            this.rdbFinal.Checked = true;
            this.rdbFinal.Location = new System.Drawing.Point(26, 15);
            this.rdbFinal.Name = "rdbFinal";
            this.rdbFinal.Size = new System.Drawing.Size(47, 17);
            this.rdbFinal.TabIndex = 8;
            this.rdbFinal.TabStop = true;
            this.rdbFinal.Text = "Final";
            this.rdbFinal.UseVisualStyleBackColor = true;
            this.rdbFinal.CheckedChanged += new System.EventHandler(this.rdbFinal_CheckedChanged_1);
            // 
            // panelOperation
            // 
            this.panelOperation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelOperation.Controls.Add(this.panelMergeIndicator);
            this.panelOperation.Controls.Add(this.rdbFinal);
            this.panelOperation.Controls.Add(this.panel1);
            this.panelOperation.Controls.Add(this.btnOutwards);
            this.panelOperation.Controls.Add(this.btnInwards);
            this.panelOperation.Controls.Add(this.rdbAddToList);
            this.panelOperation.Controls.Add(this.btnNoBorderMerge);
            this.panelOperation.Controls.Add(this.btnSeparateObjects);
            this.panelOperation.Location = new System.Drawing.Point(3, 269);
            this.panelOperation.Name = "panelOperation";
            this.panelOperation.Size = new System.Drawing.Size(250, 457);
            this.panelOperation.TabIndex = 9;
            // 
            // panelMergeIndicator
            // 
            this.panelMergeIndicator.BackColor = System.Drawing.Color.Silver;
            this.panelMergeIndicator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMergeIndicator.Enabled = false;
            this.panelMergeIndicator.Location = new System.Drawing.Point(7, 323);
            this.panelMergeIndicator.Name = "panelMergeIndicator";
            this.panelMergeIndicator.Size = new System.Drawing.Size(10, 26);
            this.panelMergeIndicator.TabIndex = 178;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.panelProj);
            this.panel1.Controls.Add(this.panelWeld);
            this.panel1.Controls.Add(this.cbxProject);
            this.panel1.Controls.Add(this.cbxPasteAsSeparatePatch);
            this.panel1.Controls.Add(this.cbxDeform);
            this.panel1.Location = new System.Drawing.Point(7, 44);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(234, 273);
            this.panel1.TabIndex = 12;
            // 
            // lblTransitionBias
            // 
            this.lblTransitionBias.Enabled = false;
            this.lblTransitionBias.Location = new System.Drawing.Point(53, 62);
            this.lblTransitionBias.Name = "lblTransitionBias";
            this.lblTransitionBias.Size = new System.Drawing.Size(121, 13);
            this.lblTransitionBias.TabIndex = 221;
            this.lblTransitionBias.Text = "Transition Bias  0.50";
            // 
            // trbTransitionBias
            // 
            this.trbTransitionBias.Enabled = false;
            this.trbTransitionBias.Location = new System.Drawing.Point(10, 36);
            this.trbTransitionBias.Maximum = 99;
            this.trbTransitionBias.Minimum = 1;
            this.trbTransitionBias.Name = "trbTransitionBias";
            this.trbTransitionBias.Size = new System.Drawing.Size(208, 45);
            this.trbTransitionBias.TabIndex = 220;
            this.trbTransitionBias.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbTransitionBias.Value = 50;
            this.trbTransitionBias.ValueChanged += new System.EventHandler(this.trbTransitionBias_ValueChanged);
            this.trbTransitionBias.EnabledChanged += new System.EventHandler(this.trbTransitionBias_EnabledChanged);
            // 
            // btnReverseTransition
            // 
            this.btnReverseTransition.Enabled = false;
            this.btnReverseTransition.Location = new System.Drawing.Point(10, 4);
            this.btnReverseTransition.Name = "btnReverseTransition";
            this.btnReverseTransition.Size = new System.Drawing.Size(208, 26);
            this.btnReverseTransition.TabIndex = 17;
            this.btnReverseTransition.Text = "Reverse Transition Order";
            this.btnReverseTransition.UseVisualStyleBackColor = true;
            this.btnReverseTransition.Click += new System.EventHandler(this.btnReverseTransition_Click);
            // 
            // panelProj
            // 
            this.panelProj.Controls.Add(this.nudPrjWeight);
            this.panelProj.Controls.Add(this.label1);
            this.panelProj.Controls.Add(this.nudResolution);
            this.panelProj.Controls.Add(this.lblResolution);
            this.panelProj.Enabled = false;
            this.panelProj.Location = new System.Drawing.Point(29, 138);
            this.panelProj.Name = "panelProj";
            this.panelProj.Size = new System.Drawing.Size(200, 57);
            this.panelProj.TabIndex = 16;
            // 
            // nudPrjWeight
            // 
            this.nudPrjWeight.DecimalPlaces = 1;
            this.nudPrjWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudPrjWeight.Location = new System.Drawing.Point(92, 30);
            this.nudPrjWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPrjWeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.nudPrjWeight.Name = "nudPrjWeight";
            this.nudPrjWeight.Size = new System.Drawing.Size(98, 20);
            this.nudPrjWeight.TabIndex = 15;
            this.nudPrjWeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPrjWeight.ValueChanged += new System.EventHandler(this.nudPrjWeight_ValueChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(1, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "Weight";
            // 
            // nudResolution
            // 
            this.nudResolution.Location = new System.Drawing.Point(92, 7);
            this.nudResolution.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.nudResolution.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudResolution.Name = "nudResolution";
            this.nudResolution.Size = new System.Drawing.Size(98, 20);
            this.nudResolution.TabIndex = 4;
            this.nudResolution.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudResolution.ValueChanged += new System.EventHandler(this.nudResolution_ValueChanged);
            // 
            // lblResolution
            // 
            this.lblResolution.Location = new System.Drawing.Point(1, 9);
            this.lblResolution.Name = "lblResolution";
            this.lblResolution.Size = new System.Drawing.Size(57, 13);
            this.lblResolution.TabIndex = 14;
            this.lblResolution.Text = "Resolution";
            // 
            // panelWeld
            // 
            this.panelWeld.Controls.Add(this.cbxFillHoles);
            this.panelWeld.Controls.Add(this.rdbNone);
            this.panelWeld.Controls.Add(this.rdbAlign);
            this.panelWeld.Controls.Add(this.rdbWeld);
            this.panelWeld.Enabled = false;
            this.panelWeld.Location = new System.Drawing.Point(29, 215);
            this.panelWeld.Name = "panelWeld";
            this.panelWeld.Size = new System.Drawing.Size(200, 50);
            this.panelWeld.TabIndex = 12;
            // 
            // cbxFillHoles
            // 
            this.cbxFillHoles.Enabled = false;
            this.cbxFillHoles.Location = new System.Drawing.Point(4, 28);
            this.cbxFillHoles.Name = "cbxFillHoles";
            this.cbxFillHoles.Size = new System.Drawing.Size(66, 17);
            this.cbxFillHoles.TabIndex = 15;
            this.cbxFillHoles.Text = "Fill holes";
            this.cbxFillHoles.UseVisualStyleBackColor = true;
            this.cbxFillHoles.CheckedChanged += new System.EventHandler(this.cbxFillHoles_CheckedChanged);
            // 
            // rdbNone
            // 
            this.rdbNone.Checked = true;
            this.rdbNone.Location = new System.Drawing.Point(138, 5);
            this.rdbNone.Name = "rdbNone";
            this.rdbNone.Size = new System.Drawing.Size(51, 17);
            this.rdbNone.TabIndex = 11;
            this.rdbNone.TabStop = true;
            this.rdbNone.Text = "None";
            this.rdbNone.UseVisualStyleBackColor = true;
            this.rdbNone.CheckedChanged += new System.EventHandler(this.rdbNone_CheckedChanged);
            // 
            // rdbAlign
            // 
            this.rdbAlign.Location = new System.Drawing.Point(69, 5);
            this.rdbAlign.Name = "rdbAlign";
            this.rdbAlign.Size = new System.Drawing.Size(48, 17);
            this.rdbAlign.TabIndex = 10;
            this.rdbAlign.Text = "Align";
            this.rdbAlign.UseVisualStyleBackColor = true;
            this.rdbAlign.CheckedChanged += new System.EventHandler(this.rdbAlign_CheckedChanged);
            // 
            // rdbWeld
            // 
            this.rdbWeld.Location = new System.Drawing.Point(4, 5);
            this.rdbWeld.Name = "rdbWeld";
            this.rdbWeld.Size = new System.Drawing.Size(50, 17);
            this.rdbWeld.TabIndex = 9;
            this.rdbWeld.Text = "Weld";
            this.rdbWeld.UseVisualStyleBackColor = true;
            this.rdbWeld.CheckedChanged += new System.EventHandler(this.rdbWeld_CheckedChanged);
            // 
            // cbxProject
            // 
            this.cbxProject.Location = new System.Drawing.Point(11, 119);
            this.cbxProject.Name = "cbxProject";
            this.cbxProject.Size = new System.Drawing.Size(96, 17);
            this.cbxProject.TabIndex = 3;
            this.cbxProject.Text = "Project Deform";
            this.cbxProject.UseVisualStyleBackColor = true;
            this.cbxProject.CheckedChanged += new System.EventHandler(this.cbxProject_CheckedChanged);
            // 
            // cbxPasteAsSeparatePatch
            // 
            this.cbxPasteAsSeparatePatch.Location = new System.Drawing.Point(11, 96);
            this.cbxPasteAsSeparatePatch.Name = "cbxPasteAsSeparatePatch";
            this.cbxPasteAsSeparatePatch.Size = new System.Drawing.Size(156, 17);
            this.cbxPasteAsSeparatePatch.TabIndex = 2;
            this.cbxPasteAsSeparatePatch.Text = "Paste As Separate Patches";
            this.cbxPasteAsSeparatePatch.UseVisualStyleBackColor = true;
            this.cbxPasteAsSeparatePatch.CheckedChanged += new System.EventHandler(this.cbxPasteAsSeparatePatch_CheckedChanged);
            // 
            // cbxDeform
            // 
            this.cbxDeform.Location = new System.Drawing.Point(11, 195);
            this.cbxDeform.Name = "cbxDeform";
            this.cbxDeform.Size = new System.Drawing.Size(203, 17);
            this.cbxDeform.TabIndex = 0;
            this.cbxDeform.Text = "Deform to match polygon quad shape";
            this.cbxDeform.UseVisualStyleBackColor = true;
            this.cbxDeform.CheckedChanged += new System.EventHandler(this.cbxDeform_CheckedChanged);
            // 
            // cbxRhombus
            // 
            this.cbxRhombus.Location = new System.Drawing.Point(184, 771);
            this.cbxRhombus.Name = "cbxRhombus";
            this.cbxRhombus.Size = new System.Drawing.Size(103, 17);
            this.cbxRhombus.TabIndex = 12;
            this.cbxRhombus.Text = "Rhombus shape";
            this.cbxRhombus.UseVisualStyleBackColor = true;
            this.cbxRhombus.Visible = false;
            this.cbxRhombus.CheckedChanged += new System.EventHandler(this.cbxRhombus_CheckedChanged);
            // 
            // cbxAutWeld
            // 
            this.cbxAutWeld.Enabled = false;
            this.cbxAutWeld.Location = new System.Drawing.Point(184, 794);
            this.cbxAutWeld.Name = "cbxAutWeld";
            this.cbxAutWeld.Size = new System.Drawing.Size(73, 17);
            this.cbxAutWeld.TabIndex = 1;
            this.cbxAutWeld.Text = "Auto weld";
            this.cbxAutWeld.UseVisualStyleBackColor = true;
            this.cbxAutWeld.Visible = false;
            this.cbxAutWeld.CheckedChanged += new System.EventHandler(this.cbxAutWeld_CheckedChanged);
            // 
            // panelHasSelection
            // 
            this.panelHasSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelHasSelection.Controls.Add(this.btnRemoveBySelection);
            this.panelHasSelection.Controls.Add(this.btnAddFromSelection);
            this.panelHasSelection.Controls.Add(this.btnResumeSelected);
            this.panelHasSelection.Controls.Add(this.btnSelectForward);
            this.panelHasSelection.Controls.Add(this.btnSelectBackward);
            this.panelHasSelection.Controls.Add(this.lblSelectedStack);
            this.panelHasSelection.Controls.Add(this.btnResumeStack);
            this.panelHasSelection.Controls.Add(this.btnFinalizeStacks);
            this.panelHasSelection.Controls.Add(this.btnRemoveStack);
            this.panelHasSelection.Controls.Add(this.btnClearStacks);
            this.panelHasSelection.Controls.Add(this.lblStackCount);
            this.panelHasSelection.Location = new System.Drawing.Point(3, 8);
            this.panelHasSelection.Name = "panelHasSelection";
            this.panelHasSelection.Size = new System.Drawing.Size(250, 253);
            this.panelHasSelection.TabIndex = 10;
            // 
            // btnRemoveBySelection
            // 
            this.btnRemoveBySelection.Location = new System.Drawing.Point(19, 151);
            this.btnRemoveBySelection.Name = "btnRemoveBySelection";
            this.btnRemoveBySelection.Size = new System.Drawing.Size(208, 26);
            this.btnRemoveBySelection.TabIndex = 11;
            this.btnRemoveBySelection.Text = "Remove By Polygon Selection";
            this.btnRemoveBySelection.UseVisualStyleBackColor = true;
            this.btnRemoveBySelection.Click += new System.EventHandler(this.btnRemoveBySelection_Click);
            // 
            // btnAddFromSelection
            // 
            this.btnAddFromSelection.Location = new System.Drawing.Point(19, 124);
            this.btnAddFromSelection.Name = "btnAddFromSelection";
            this.btnAddFromSelection.Size = new System.Drawing.Size(208, 26);
            this.btnAddFromSelection.TabIndex = 10;
            this.btnAddFromSelection.Text = "Add From Polygon Selection";
            this.btnAddFromSelection.UseVisualStyleBackColor = true;
            this.btnAddFromSelection.Click += new System.EventHandler(this.btnAddFromSelection_Click);
            // 
            // btnResumeSelected
            // 
            this.btnResumeSelected.Location = new System.Drawing.Point(19, 187);
            this.btnResumeSelected.Name = "btnResumeSelected";
            this.btnResumeSelected.Size = new System.Drawing.Size(208, 26);
            this.btnResumeSelected.TabIndex = 9;
            this.btnResumeSelected.Text = "Resume Selected";
            this.btnResumeSelected.UseVisualStyleBackColor = true;
            this.btnResumeSelected.Click += new System.EventHandler(this.btnResumeSelected_Click);
            // 
            // btnSelectForward
            // 
            this.btnSelectForward.Location = new System.Drawing.Point(190, 30);
            this.btnSelectForward.Name = "btnSelectForward";
            this.btnSelectForward.Size = new System.Drawing.Size(37, 23);
            this.btnSelectForward.TabIndex = 8;
            this.btnSelectForward.Text = "<<";
            this.btnSelectForward.UseVisualStyleBackColor = true;
            this.btnSelectForward.Click += new System.EventHandler(this.btnSelectForward_Click);
            // 
            // btnSelectBackward
            // 
            this.btnSelectBackward.Location = new System.Drawing.Point(190, 4);
            this.btnSelectBackward.Name = "btnSelectBackward";
            this.btnSelectBackward.Size = new System.Drawing.Size(37, 23);
            this.btnSelectBackward.TabIndex = 7;
            this.btnSelectBackward.Text = ">>";
            this.btnSelectBackward.UseVisualStyleBackColor = true;
            this.btnSelectBackward.Click += new System.EventHandler(this.btnSelectBackward_Click);
            // 
            // lblSelectedStack
            // 
            this.lblSelectedStack.Location = new System.Drawing.Point(23, 35);
            this.lblSelectedStack.Name = "lblSelectedStack";
            this.lblSelectedStack.Size = new System.Drawing.Size(160, 13);
            this.lblSelectedStack.TabIndex = 6;
            this.lblSelectedStack.Text = "Selected Stack Index";
            // 
            // btnResumeStack
            // 
            this.btnResumeStack.Location = new System.Drawing.Point(19, 214);
            this.btnResumeStack.Name = "btnResumeStack";
            this.btnResumeStack.Size = new System.Drawing.Size(208, 26);
            this.btnResumeStack.TabIndex = 5;
            this.btnResumeStack.Text = "Resume Previous Stacks";
            this.btnResumeStack.UseVisualStyleBackColor = true;
            this.btnResumeStack.Click += new System.EventHandler(this.btnResumeStack_Click);
            // 
            // btnFinalizeStacks
            // 
            this.btnFinalizeStacks.Location = new System.Drawing.Point(19, 88);
            this.btnFinalizeStacks.Name = "btnFinalizeStacks";
            this.btnFinalizeStacks.Size = new System.Drawing.Size(95, 26);
            this.btnFinalizeStacks.TabIndex = 4;
            this.btnFinalizeStacks.Text = "Finalize";
            this.btnFinalizeStacks.UseVisualStyleBackColor = true;
            this.btnFinalizeStacks.Click += new System.EventHandler(this.btnFinalizeStacks_Click);
            // 
            // btnRemoveStack
            // 
            this.btnRemoveStack.Location = new System.Drawing.Point(19, 61);
            this.btnRemoveStack.Name = "btnRemoveStack";
            this.btnRemoveStack.Size = new System.Drawing.Size(208, 26);
            this.btnRemoveStack.TabIndex = 3;
            this.btnRemoveStack.Text = "Remove Selected";
            this.btnRemoveStack.UseVisualStyleBackColor = true;
            this.btnRemoveStack.Click += new System.EventHandler(this.btnRemoveStack_Click);
            // 
            // btnClearStacks
            // 
            this.btnClearStacks.Location = new System.Drawing.Point(132, 88);
            this.btnClearStacks.Name = "btnClearStacks";
            this.btnClearStacks.Size = new System.Drawing.Size(95, 26);
            this.btnClearStacks.TabIndex = 3;
            this.btnClearStacks.Text = "Clear";
            this.btnClearStacks.UseVisualStyleBackColor = true;
            this.btnClearStacks.Click += new System.EventHandler(this.btnClearStacks_Click);
            // 
            // lblStackCount
            // 
            this.lblStackCount.Location = new System.Drawing.Point(23, 14);
            this.lblStackCount.Name = "lblStackCount";
            this.lblStackCount.Size = new System.Drawing.Size(160, 13);
            this.lblStackCount.TabIndex = 0;
            this.lblStackCount.Text = "Stacks Count   5";
            // 
            // panelOut_Mesh
            // 
            this.panelOut_Mesh.BackColor = System.Drawing.Color.Gray;
            this.panelOut_Mesh.Controls.Add(this.panelIn_Mesh);
            this.panelOut_Mesh.Location = new System.Drawing.Point(7, 2);
            this.panelOut_Mesh.Name = "panelOut_Mesh";
            this.panelOut_Mesh.Size = new System.Drawing.Size(250, 12);
            this.panelOut_Mesh.TabIndex = 176;
            // 
            // panelIn_Mesh
            // 
            this.panelIn_Mesh.BackColor = System.Drawing.Color.Cyan;
            this.panelIn_Mesh.Location = new System.Drawing.Point(0, 0);
            this.panelIn_Mesh.Name = "panelIn_Mesh";
            this.panelIn_Mesh.Size = new System.Drawing.Size(98, 16);
            this.panelIn_Mesh.TabIndex = 174;
            // 
            // panleMain
            // 
            this.panleMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panleMain.Controls.Add(this.panelHasSelection);
            this.panleMain.Controls.Add(this.panelOperation);
            this.panleMain.Location = new System.Drawing.Point(3, 15);
            this.panleMain.Name = "panleMain";
            this.panleMain.Size = new System.Drawing.Size(259, 736);
            this.panleMain.TabIndex = 177;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.btnReverseTransition);
            this.panel2.Controls.Add(this.lblTransitionBias);
            this.panel2.Controls.Add(this.trbTransitionBias);
            this.panel2.Location = new System.Drawing.Point(2, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(228, 83);
            this.panel2.TabIndex = 178;
            // 
            // PolygonCopyOptions
            // 
            this.ClientSize = new System.Drawing.Size(265, 804);
            this.ControlBox = false;
            this.Controls.Add(this.panleMain);
            this.Controls.Add(this.panelOut_Mesh);
            this.Controls.Add(this.cbxRhombus);
            this.Controls.Add(this.cbxAutWeld);
            this.Controls.Add(this.btnCancel);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "PolygonCopyOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Polygon Paste Options";
            this.Load += new System.EventHandler(this.PolygonCopyOptions_Load);
            this.panelOperation.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trbTransitionBias)).EndInit();
            this.panelProj.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudPrjWeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudResolution)).EndInit();
            this.panelWeld.ResumeLayout(false);
            this.panelHasSelection.ResumeLayout(false);
            this.panelOut_Mesh.ResumeLayout(false);
            this.panleMain.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        public void OnSideProcessStage()
        {
            // The fill ratio is the processed count divided by the total.
            GraphicForm.OnSideProcessStage(this.panelIn_Mesh, this.panelOut_Mesh);
            float x = AbstractGraphicWindow.RefProcessCount.f;
            // Example: with 3 of 12 processed, a is 0.25, so a 250-pixel outer panel gets a
            // 62-pixel inner bar, because the int cast truncates 62.5.
            float a = x / ((float)AbstractGraphicWindow.ProcessTotalCount);

            // A total of zero produces NaN (0/0) or infinity, and both reset the bar to empty;
            // Math.Min caps the bar at full width if the count runs past the total.
            if (float.IsNaN(a) || float.IsInfinity(a)) a = 0;
            a = Math.Min(1, a);
            panelIn_Mesh.Width = (int)((float)a * panelOut_Mesh.Width);
        }

        public void OnSideTrheadStart()
        {
            // Empties the bar, shows it and disables the whole main panel so that no option can
            // change while the side thread runs; OnSideTrheadFinished reverses all three steps.
            this.panelIn_Mesh.Width = 0;
            this.panelOut_Mesh.Visible = true;
            this.panleMain.Enabled = false;
        }

        public void OnSideTrheadFinished()
        {
            this.panelIn_Mesh.Width = 0;
            this.panelOut_Mesh.Visible = false;
            this.panleMain.Enabled = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // If a side process is running, it is asked to cancel, and this handler then blocks
            // the UI thread, polling every 10 ms, until the flag clears. This means onCancel runs
            // only after that process has stopped.
            if (AbstractGraphicWindow.IsSideProcessThreadOn)
            {
                AbstractGraphicWindow.CancelSideProcessThread((AbstractGraphicWindow)graphicWindow);
                while (AbstractGraphicWindow.IsSideProcessThreadOn) { System.Threading.Thread.Sleep(10); }
            }
            if (this.onCancel != null) onCancel();
            this.Hide();
        }

        private void btnResumeStack_Click(object sender, EventArgs e)
        {
            if (this.resumePrevStacks != null) this.resumePrevStacks();
        }

        private void btnClearStacks_Click(object sender, EventArgs e)
        {
            if (this.clearStacks != null) this.clearStacks();
        }

        private void btnFinalizeStacks_Click(object sender, EventArgs e)
        {
            // Sets only finalizeStacks and restores the Cancel caption. UpdateUI enables this
            // button only when hasSelection is false, so PerformOKClick normally leaves the form
            // open after this action.
            this.outwards = false;
            this.inwards = false;
            this.noMerge = false;
            this.separateObjects = false;
            this.clearStack = false;
            this.finalizeStacks = true;
            resumSelected = false;
            btnCancel.Text = "Cancel";
            this.PerformOKClick(sender, true);
        }

        private void btnOutwards_Click(object sender, EventArgs e)
        {
            // Places the indicator, sets only the outwards flag and raises onOK; the form hides
            // afterwards only when a selection exists.
            SetMergeIndicatorLocation(false, false);
            this.panelMergeIndicator.Location = new Point(this.panelMergeIndicator.Location.X, btnOutwards.Location.Y);
            this.outwards = true;
            this.inwards = false;
            this.noMerge = false;
            this.separateObjects = false;
            this.clearStack = false;
            this.finalizeStacks = false;
            resumSelected = false;
            this.PerformOKClick(sender, true);
        }

        private void btnInwards_Click(object sender, EventArgs e)
        {
            // Same pattern as the Outwards button, with inwards as the single flag set.
            SetMergeIndicatorLocation(false, true);
            this.panelMergeIndicator.Location = new Point(this.panelMergeIndicator.Location.X, btnInwards.Location.Y);
            this.outwards = false;
            this.inwards = true;
            this.noMerge = false;
            this.separateObjects = false;
            this.clearStack = false;
            this.finalizeStacks = false;
            resumSelected = false;
            this.PerformOKClick(sender, true);
        }

        private void btnNoBorderMerge_Click(object sender, EventArgs e)
        {
            // Same pattern again, with noMerge as the single flag set and the indicator beside the
            // Do Not Merge button.
            SetMergeIndicatorLocation(true, false);
            this.panelMergeIndicator.Location = new Point(this.panelMergeIndicator.Location.X, btnNoBorderMerge.Location.Y);
            this.outwards = false;
            this.inwards = false;
            this.noMerge = true;
            this.separateObjects = false;
            this.clearStack = false;
            this.finalizeStacks = false;
            resumSelected = false;
            this.PerformOKClick(sender, true);
        }

        private void btnSeparateObjects_Click(object sender, EventArgs e)
        {
            // Unlike the merge buttons, this action leaves the indicator panel where it is.
            this.outwards = false;
            this.inwards = false;
            this.noMerge = false;
            this.separateObjects = true;
            this.clearStack = false;
            this.finalizeStacks = false;
            resumSelected = false;
            this.PerformOKClick(sender, true);
        }

        private void PerformOKClick(Object sender, bool hideFrm)
        {
            // Raises onOK with the clicked button as sender, then hides the form only if hideFrm
            // is true and the last UpdateUI reported a selection. With no selection the form stays
            // open for further stack actions.
            if (this.onOK != null) onOK(sender);
            if (hideFrm && hasSelection) this.Hide();
        }

        private void btnResumeSelected_Click(object sender, EventArgs e)
        {
            this.outwards = false;
            this.inwards = false;
            this.noMerge = false;
            this.separateObjects = false;
            this.clearStack = false;
            this.finalizeStacks = false;
            resumSelected = true;
            this.PerformOKClick(sender, true);
            // Unlike the other actions, this one hides the form after onOK regardless of
            // hasSelection.
            this.Hide();
        }

        private void btnAddFromSelection_Click(object sender, EventArgs e)
        {
            // Passes the current index, which may be -1, although UpdateSelectionUI disables this
            // button while nothing is selected.
            if (this.addFromSelection != null) this.addFromSelection(this.selectedStackIndex);
        }

        private void btnRemoveBySelection_Click(object sender, EventArgs e)
        {
            if (this.removeBySelection != null) this.removeBySelection(this.selectedStackIndex);
        }

        private void rdbFinal_CheckedChanged_1(object sender, EventArgs e)
        {
            // Both mode radio buttons share this handler, so Paste As Separate Objects is enabled
            // only in Final mode and not while adding to stacks.
            this.btnSeparateObjects.Enabled = this.rdbFinal.Checked;
        }

        private void btnRemoveStack_Click(object sender, EventArgs e)
        {
            // This button is labelled Remove Selected and is enabled only while a stack index is
            // selected; no index is passed to the callback.
            if (this.removeLastStack != null) this.removeLastStack();
        }

        public void UpdateTransitionUI( bool enabled)
        {
            btnReverseTransition.Enabled = enabled;
            trbTransitionBias.Enabled = enabled;
        }

        internal void  UpdateUI( bool hasSelection, int stackCount, int stackCountPrev, bool isPrevStacksValid, bool transitionEnabled)
        {
            // Ends any progress display first, which re-enables the main panel before the
            // individual panels are set below.
            OnSideTrheadFinished();
            UpdateTransitionUI(transitionEnabled);
            this.hasSelection = hasSelection;
            btnCancel.Text = hasSelection ? "Cancel" : "Exit";

            this.stackCount = stackCount;
            this.selectedStackIndex = -1;
            // The selection defaults to the last stack, but only while the form is visible; for
            // example, 3 stacks give index 2, displayed as 3. Each assignment raises
            // onSelectedIndexChanged, so the owner sees -1 and then the new index.
            if (stackCount>0 && Visible)
            {
                this.selectedStackIndex = stackCount - 1;
            }
            // The stack panel stays usable when only previous stacks exist, so those stacks can
            // still be resumed.
            panelHasSelection.Enabled = stackCount > 0 || stackCountPrev>0;
            panelOperation.Enabled = true;
            btnClearStacks.Enabled = stackCount > 0;
            // Finalize and Resume Selected are offered only when nothing is selected, and
            // canDoResumeSelected carries that rule into UpdateSelectionUI.
            btnFinalizeStacks.Enabled = !hasSelection;
            canDoResumeSelected = !hasSelection;
            btnResumeStack.Enabled = stackCountPrev > 0;
            // The mode radio buttons follow hasSelection; separate objects also needs Final mode.
            rdbFinal.Enabled = rdbAddToList.Enabled = hasSelection;
            btnSeparateObjects.Enabled = hasSelection && rdbFinal.Checked;

            lblStackCount.Text = "Stacks Count:    " + stackCount.ToString();

            UpdateSelectionUI();
        }

        private bool canDoResumeSelected = false;

        private void UpdateSelectionUI()
        {
            // The three selection-based buttons need both the no-selection condition held in
            // canDoResumeSelected and a chosen stack index.
            btnResumeSelected.Enabled = btnAddFromSelection.Enabled = btnRemoveBySelection.Enabled = this.canDoResumeSelected && selectedStackIndex > -1;
            btnRemoveStack.Enabled = selectedStackIndex > -1;
            if (selectedStackIndex < 0)
            {
                lblSelectedStack.Text = "Selected Stack Index:  None";
                return;
            }

            // The label is 1-based, so index 0 is displayed as 1.
            lblSelectedStack.Text = "Selected Stack Index:    " + (selectedStackIndex + 1).ToString();
        }
       
        private bool hasSelection = false;

        public bool AddToList
        {
            set { this.rdbAddToList.Checked = value; }
            get { return this.rdbAddToList.Checked; }
        }

        public bool Deform
        {
            set { this.cbxDeform.Checked = value; }
            get { return this.cbxDeform.Checked; }
        }
        public bool Rhombus
        {
            set { this.cbxRhombus.Checked = value; }
            get { return this.cbxRhombus.Checked; }
        }

        public bool AutoWeld_XXX
        {
            // Setting true checks Weld and the radio group clears the others; setting false
            // selects None. The getter reports true for either Weld or Align.
            set { this.rdbWeld.Checked =  value;
                if (!value) rdbNone.Checked = true;
            }
            get { return this.rdbWeld.Checked || this.rdbAlign.Checked; }
        }

        public bool NoRealWeld
        {
            set { this.rdbAlign.Checked = value ; }
            get { return this.rdbAlign.Checked ; }
        }

        public bool FillHoles
        {
            set { this.cbxFillHoles.Checked =  value; }
            get { return this.cbxFillHoles.Checked; }
        }

        public bool PasteAsSeparatePatch
        {
            set { this.cbxPasteAsSeparatePatch.Checked = value; }
            get { return this.cbxPasteAsSeparatePatch.Checked; }
        }

        public bool Project
        {
            set { this.cbxProject.Checked = value; }
            get { return this.cbxProject.Checked; }
        }

        public int ProjectResolution
        {
            set { My3DUtil.SetNudControlValue((float)value, this.nudResolution); }
            // The getter casts the decimal value to int, which drops any fraction.
            get { return (int)nudResolution.Value; }
        }

        public float ProjWeight
        {
            set { My3DUtil.SetNudControlValue((float)value, this.nudPrjWeight); }
            get { return (float)((float)this.nudPrjWeight.Value); }
        }

        public int TransitionBias
        {
            // Clamps the value to the track bar's range of 1 to 99, because TrackBar throws for
            // values outside Minimum and Maximum; 150 becomes 99 and 0 becomes 1.
            set { this.trbTransitionBias.Value = Math.Max(1, Math.Min(99, value)); }
            get { return this.trbTransitionBias.Value ; }
        }

        private Button btnCancel;
        public Button btnOutwards;
        public Button btnInwards;
        public Button btnNoBorderMerge;
        public Button btnSeparateObjects;
        public RadioButton rdbAddToList;
        private RadioButton rdbFinal;
        private Panel panelOperation;
        private Panel panelHasSelection;
        private Button btnRemoveStack;
        private Label lblStackCount;
        public Button btnFinalizeStacks;
        private Button btnClearStacks;
        private Panel panel1;
        private CheckBox cbxAutWeld;
        private CheckBox cbxDeform;
        private CheckBox cbxPasteAsSeparatePatch;
        private Panel panelWeld;
        private RadioButton rdbNone;
        private RadioButton rdbAlign;
        private RadioButton rdbWeld;
        private CheckBox cbxRhombus;
        private Button btnResumeStack;
        private Button btnSelectForward;
        private Button btnSelectBackward;
        private Label lblSelectedStack;
        public Button btnResumeSelected;
        private Label lblResolution;
        private NumericUpDown nudResolution;
        private CheckBox cbxProject;
        private Button btnAddFromSelection;
        private Button btnRemoveBySelection;
        private CheckBox cbxFillHoles;
        public Panel panelOut_Mesh;
        public Panel panelIn_Mesh;
        private Panel panleMain;
        private Panel panelProj;
        private NumericUpDown nudPrjWeight;
        private Label label1;
        public Panel panelMergeIndicator;
        public Button btnReverseTransition;
        private TrackBar trbTransitionBias;
        private Label lblTransitionBias;
        private Panel panel2;
        private System.ComponentModel.Container components = null;

        private void cbxDeform_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUIOnWeldEnabled();
            OnStackOptionChangedLocal(sender);
        }

        private void cbxAutWeld_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUIOnWeldEnabled();
        }

        private void cbxRhombus_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUIOnWeldEnabled();
        }

        private void UpdateUIOnWeldEnabled()
        {
            // The chained assignment enables both the weld panel and the hidden Auto weld box
            // exactly when Deform is checked.
            this.panelWeld.Enabled = this.cbxAutWeld.Enabled = this.cbxDeform.Checked;
            // A checked Rhombus box disables the three weld radio buttons even when their panel is
            // enabled.
            rdbWeld.Enabled = rdbAlign.Enabled = rdbNone.Enabled = !cbxRhombus.Checked;
            bool autoWeld = panelWeld.Enabled ? rdbWeld.Checked : false;
        }

        private void btnSelectBackward_Click(object sender, EventArgs e)
        {
            // This button is labelled ">>" and steps the index up with wraparound: with 5 stacks,
            // index 4 becomes (5+4+1)%5 = 0, and no selection starts at 0. With no stacks the
            // index is left unchanged; any assignment is reported by the property setter.
            if (stackCount > 0)
            {
                if (selectedStackIndex < 0)
                {
                    selectedStackIndex = 0;
                }
                else
                {
                    selectedStackIndex = (stackCount + selectedStackIndex + 1) % stackCount;
                }
            }
            UpdateSelectionUI();
        }

        private void btnSelectForward_Click(object sender, EventArgs e)
        {
            {
                // This button is labelled "<<" and steps the index down with wraparound: with 5
                // stacks, index 0 becomes (5+0-1)%5 = 4, and no selection starts at the last
                // stack. Adding stackCount before the modulus keeps the result non-negative, since
                // C# % keeps the sign of the left operand.
                if (stackCount > 0)
                {
                    if (selectedStackIndex < 0)
                    {
                        selectedStackIndex = stackCount - 1;
                    }
                    else
                    {
                        selectedStackIndex = (stackCount + selectedStackIndex - 1) % stackCount;
                    }
                }
                UpdateSelectionUI();
                // The setter has already reported the change, and the owner is notified once more
                // here after the label update.
                if (this.onSelectedIndexChanged != null) onSelectedIndexChanged(selectedStackIndex);
            }
        }

        /// <summary>
        /// Selected Stack Index
        /// </summary>
        public int selectedStackIndex
        {
            // Every assignment raises onSelectedIndexChanged with the stored value, even when the
            // value has not changed.
            set { selectedStackIndexInternal = value; if (this.onSelectedIndexChanged != null) onSelectedIndexChanged(selectedStackIndex); }
            get { return selectedStackIndexInternal; }
        }

        private void cbxProject_CheckedChanged(object sender, EventArgs e)
        {
            // The resolution and weight inputs are usable only while Project Deform is checked.
            panelProj.Enabled = this.cbxProject.Checked;
            OnStackOptionChangedLocal(sender);
        }

        private void rdbNone_CheckedChanged(object sender, EventArgs e)
        {
            // Fill holes is offered only for Weld or Align, not for None.
            this.cbxFillHoles.Enabled = !this.rdbNone.Checked;
            OnStackOptionChangedLocal(sender);
        }

        private void rdbAlign_CheckedChanged(object sender, EventArgs e)
        {
            OnStackOptionChangedLocal(sender);
        }

        private void rdbWeld_CheckedChanged(object sender, EventArgs e)
        {
            OnStackOptionChangedLocal(sender);
        }

        private void cbxFillHoles_CheckedChanged(object sender, EventArgs e)
        {
            OnStackOptionChangedLocal(sender);
        }

        private void cbxPasteAsSeparatePatch_CheckedChanged(object sender, EventArgs e)
        {
            OnStackOptionChangedLocal(sender);
        }

        private void OnStackOptionChangedLocal(Object sender)
        {
            // Only changes made while the control has focus, typically by the user, reach
            // onStackOptionChanged; changes made through the properties above stay silent unless
            // that control happens to be focused.
            if (((Control)sender).Focused)
            if (this.onStackOptionChanged != null) onStackOptionChanged(sender);
        }

        private void nudResolution_ValueChanged(object sender, EventArgs e)
        {
            OnStackSettingValuesChangedLocal(sender);
        }

        private void nudPrjWeight_ValueChanged(object sender, EventArgs e)
        {
            OnStackSettingValuesChangedLocal(sender);
        }

        private void OnStackSettingValuesChangedLocal(Object sender)
        {
            // ValueChanged reports with ignoreFocus false, whereas the LostFocus handlers send
            // true.
            if (this.onStackSettingValuesChanged != null) onStackSettingValuesChanged(sender, false);
        }




        private void btnReverseTransition_Click(object sender, EventArgs e)
        {
            if (this.reverseTransitionOrder != null) reverseTransitionOrder();
        }

        private void trbTransitionBias_ValueChanged(object sender, EventArgs e)
        {
            // The owner is notified before the label changes. The label shows the value divided by
            // 100 with two decimals, so 37 reads 0.37.
            if (this.onTransitionBiasValueChanged != null) onTransitionBiasValueChanged(sender,false);
            lblTransitionBias.Text = "Transition Bias  " + ((float)(trbTransitionBias.Value / 100.0f)).ToString("f2");
        }

        private void trbTransitionBias_EnabledChanged(object sender, EventArgs e)
        {
            // Keeps the caption greyed in step with the track bar, whose Enabled state
            // UpdateTransitionUI sets.
            lblTransitionBias.Enabled = trbTransitionBias.Enabled;
        }
    }
}
