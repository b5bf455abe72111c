/*
 * Base dialog for the extrude-polygon-along-spline tool. The constructor restores the last-used
 * settings from a static holder into the checkboxes and numeric fields, and routes every numeric
 * change to the virtual OnNudValueChanged hook. SaveCustSettings writes the values back into that
 * holder. Accept and Cancel both call the virtual CloseForm with a cancel flag, so subclasses
 * supply the real behaviour. A 10 ms timer reads two focus flags, set by activation events on this
 * form and on the graphic window's main form, and switches TopMost to match.
 */
using LanlaNor;
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public class ExtrudePolygonAlongSplineForm : FrontOperationForm
    {
        public delegate void OnExtrudStyleChanged();

        // Define static instance of the settings
        private static CustSetting custSetting;
        // Store the settings in a suitable container
        private class CustSetting
        {
            /// <summary>
            /// These defaults apply only before SaveCustSettings has ever run.
            /// </summary>
            public bool autoOffset = true;
            public bool alignToSplineTangent = true;
            public decimal segTaper = System.Decimal.Zero;
            public decimal numSegs = new decimal(8);
            public decimal globalScals = System.Decimal.One;
            public decimal globalTwsit = System.Decimal.Zero;
            public decimal localScale = System.Decimal.One;
            public decimal localTwist = System.Decimal.Zero;
        }

        public OnExtrudStyleChanged onExtrudStyleChanged;
        
        protected Timer timer;

        private NudCtrlPair nudCtrlPairSegs;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.CheckBox cbxAutoSplineOffset;
        protected System.Windows.Forms.CheckBox cbxAlignToSplineTangent;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.NumericUpDown nudNumSegs;
        private System.Windows.Forms.Label label2;
        protected System.Windows.Forms.NumericUpDown nudGlobalScale;
        private System.Windows.Forms.Label label3;
        protected System.Windows.Forms.NumericUpDown nudGlobalTwist;
        private System.Windows.Forms.Label label4;
        protected System.Windows.Forms.NumericUpDown nudLocalTwist;
        private System.Windows.Forms.Label label5;
        protected System.Windows.Forms.NumericUpDown nudLocalScale;
        protected System.Windows.Forms.NumericUpDown nudSegTaper;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panelSegsParent;
        private System.Windows.Forms.Panel panelSegsChild;
        private System.Windows.Forms.PictureBox ptxST;
        private System.Windows.Forms.PictureBox ptxGS;
        private System.Windows.Forms.PictureBox ptxIS;
        private System.Windows.Forms.PictureBox ptxGT;
        private System.Windows.Forms.PictureBox ptxIT;
        protected System.Windows.Forms.CheckBox cbxAutoOrient;
        protected System.Windows.Forms.CheckBox cbxUsePathCurveTangentSpaces;
        protected System.Windows.Forms.CheckBox cbxScaleAtLineListPathCorners;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Holds the five NudPtxPair helpers created in the constructor.
        /// </summary>
        ArrayList nudPtxPairs = new ArrayList();
        /// <summary>
        /// Both flags are read together in timer_Tick. The form drops TopMost only when this flag
        /// and focusLost are true at the same time.
        /// </summary>
        private bool mainFormFocusLost = false;
        private bool focusLost = false;

        public ExtrudePolygonAlongSplineForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();

            // The settings object is created lazily, so the first form opened gets the defaults
            // from CustSetting.
            if (custSetting == null)
            {
                custSetting = new CustSetting();
            }                         

            cbxAutoSplineOffset.Checked = custSetting.autoOffset;
            cbxAlignToSplineTangent.Checked = custSetting.alignToSplineTangent;            
            // The restored segment count is capped at 20, even though nudNumSegs allows up to
            // 10000. For example, a saved value of 50 gives Math.Min(20, 50) = 20.
            My3DUtil.SetNudControlValue((float)Math.Min(20, custSetting.numSegs), nudNumSegs);
            My3DUtil.SetNudControlValue((float)custSetting.segTaper, nudSegTaper);
            My3DUtil.SetNudControlValue((float)custSetting.globalScals, nudGlobalScale);
            My3DUtil.SetNudControlValue((float)custSetting.localScale, nudLocalScale);
            My3DUtil.SetNudControlValue((float)custSetting.globalTwsit, nudGlobalTwist);
            My3DUtil.SetNudControlValue((float)custSetting.localTwist, nudLocalTwist);
            
            // All three NudCtrlPair callbacks go to the same hook, so a step, a typed value or a
            // scroll each trigger OnNudValueChanged.
            nudCtrlPairSegs = new NudCtrlPair(nudNumSegs, panelSegsParent, panelSegsChild, 1);
            nudCtrlPairSegs.onValueChanged = new NudCtrlPair.OnValueChanged(OnNudValueChanged);
            nudCtrlPairSegs.onInputValueChanged = new NudCtrlPair.OnInputValueChanged(OnNudValueChanged);
            nudCtrlPairSegs.onValueChangeOnScrolling = new NudCtrlPair.OnValueChangeOnScrolling(OnNudValueChanged);

            NudPtxPair nudPtxPair;
            // The last argument of each pair matches that field's default in CustSetting: 0 for
            // taper and twist, 1 for the two scales.
            nudPtxPair = new NudPtxPair(nudSegTaper, ptxST, new NudPtxPair.OnValueChanged(OnNudValueChanged), 
                false, true, 2.0f, 0.0f);
            nudPtxPairs.Add(nudPtxPair);

            nudPtxPair = new NudPtxPair(nudGlobalScale, ptxGS, new NudPtxPair.OnValueChanged(OnNudValueChanged), 
                false, true, 2.0f, 1.0f);
            nudPtxPairs.Add(nudPtxPair);

            nudPtxPair = new NudPtxPair(nudLocalScale, ptxIS, new NudPtxPair.OnValueChanged(OnNudValueChanged), 
                false,true, 2.0f, 1.0f);
            nudPtxPairs.Add(nudPtxPair);

            nudPtxPair = new NudPtxPair(nudLocalTwist, ptxIT, new NudPtxPair.OnValueChanged(OnNudValueChanged), 
                false,true, 2.0f, 0.0f);
            nudPtxPairs.Add(nudPtxPair);

            nudPtxPair = new NudPtxPair(nudGlobalTwist, ptxGT, new NudPtxPair.OnValueChanged(OnNudValueChanged), 
                false,true, 2.0f, 0.0f);
            nudPtxPairs.Add(nudPtxPair);


            this.Deactivate += new EventHandler(this.Form_Deactivate);
            this.Activated += new EventHandler(this.Form_Activated);
            // The main form outlives this dialog, so these two handlers are removed again in
            // Dispose.
            this.graphicWindow.mainForm.Deactivate += new EventHandler(mainForm_Deactivate);
            this.graphicWindow.mainForm.Activated += new EventHandler(mainForm_Activated);

            CheckBoxTwin.Create(new Control[]{btnOK, btnCancel});

            // Polls focus every 10 ms, because TopMost depends on two windows together and no
            // single event covers that.
            timer = new Timer();
            timer.Interval = 10;
            timer.Tick += new EventHandler(this.timer_Tick);
            timer.Enabled = true;
            timer.Start();

            ScaleUI_Core();            
        }

        protected override void ScaleUI()
        {
          
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                }
                // Removing a new delegate works because delegates compare equal when the target
                // and method match.
                this.graphicWindow.mainForm.Deactivate -= new EventHandler(mainForm_Deactivate);
                this.graphicWindow.mainForm.Activated -= new EventHandler(mainForm_Activated);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtrudePolygonAlongSplineForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxScaleAtLineListPathCorners = new System.Windows.Forms.CheckBox();
            this.cbxAutoOrient = new System.Windows.Forms.CheckBox();
            this.cbxUsePathCurveTangentSpaces = new System.Windows.Forms.CheckBox();
            this.ptxIT = new System.Windows.Forms.PictureBox();
            this.ptxGT = new System.Windows.Forms.PictureBox();
            this.ptxIS = new System.Windows.Forms.PictureBox();
            this.ptxGS = new System.Windows.Forms.PictureBox();
            this.ptxST = new System.Windows.Forms.PictureBox();
            this.panelSegsParent = new System.Windows.Forms.Panel();
            this.panelSegsChild = new System.Windows.Forms.Panel();
            this.nudSegTaper = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.nudLocalTwist = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nudGlobalTwist = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.nudLocalScale = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.nudGlobalScale = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.nudNumSegs = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxAlignToSplineTangent = new System.Windows.Forms.CheckBox();
            this.cbxAutoSplineOffset = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptxIT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxGT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxIS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxGS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxST)).BeginInit();
            this.panelSegsParent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSegTaper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLocalTwist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGlobalTwist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLocalScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGlobalScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumSegs)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Location = new System.Drawing.Point(144, 357);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(67, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "Accept";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(29, 357);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(67, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxScaleAtLineListPathCorners);
            this.groupBox1.Controls.Add(this.cbxAutoOrient);
            this.groupBox1.Controls.Add(this.cbxUsePathCurveTangentSpaces);
            this.groupBox1.Controls.Add(this.ptxIT);
            this.groupBox1.Controls.Add(this.ptxGT);
            this.groupBox1.Controls.Add(this.ptxIS);
            this.groupBox1.Controls.Add(this.ptxGS);
            this.groupBox1.Controls.Add(this.ptxST);
            this.groupBox1.Controls.Add(this.panelSegsParent);
            this.groupBox1.Controls.Add(this.nudSegTaper);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.nudLocalTwist);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.nudGlobalTwist);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.nudLocalScale);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.nudGlobalScale);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.nudNumSegs);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbxAlignToSplineTangent);
            this.groupBox1.Controls.Add(this.cbxAutoSplineOffset);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(240, 350);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            // 
            // cbxScaleAtLineListPathCorners
            // 
            this.cbxScaleAtLineListPathCorners.Checked = true;
            this.cbxScaleAtLineListPathCorners.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxScaleAtLineListPathCorners.Location = new System.Drawing.Point(17, 60);
            this.cbxScaleAtLineListPathCorners.Name = "cbxScaleAtLineListPathCorners";
            this.cbxScaleAtLineListPathCorners.Size = new System.Drawing.Size(213, 21);
            this.cbxScaleAtLineListPathCorners.TabIndex = 214;
            this.cbxScaleAtLineListPathCorners.Text = "Scale at  path sharp corners";
            // 
            // cbxAutoOrient
            // 
            this.cbxAutoOrient.Checked = true;
            this.cbxAutoOrient.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxAutoOrient.Location = new System.Drawing.Point(17, 106);
            this.cbxAutoOrient.Name = "cbxAutoOrient";
            this.cbxAutoOrient.Size = new System.Drawing.Size(216, 21);
            this.cbxAutoOrient.TabIndex = 213;
            this.cbxAutoOrient.Text = "Auto orient";
            // 
            // cbxUsePathCurveTangentSpaces
            // 
            this.cbxUsePathCurveTangentSpaces.Checked = true;
            this.cbxUsePathCurveTangentSpaces.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxUsePathCurveTangentSpaces.Location = new System.Drawing.Point(17, 83);
            this.cbxUsePathCurveTangentSpaces.Name = "cbxUsePathCurveTangentSpaces";
            this.cbxUsePathCurveTangentSpaces.Size = new System.Drawing.Size(216, 21);
            this.cbxUsePathCurveTangentSpaces.TabIndex = 212;
            this.cbxUsePathCurveTangentSpaces.Text = "Use path curve tangent spaces";
            // 
            // ptxIT
            // 
            this.ptxIT.Image = ((System.Drawing.Image)(resources.GetObject("ptxIT.Image")));
            this.ptxIT.Location = new System.Drawing.Point(216, 298);
            this.ptxIT.Name = "ptxIT";
            this.ptxIT.Size = new System.Drawing.Size(19, 23);
            this.ptxIT.TabIndex = 158;
            this.ptxIT.TabStop = false;
            // 
            // ptxGT
            // 
            this.ptxGT.Image = ((System.Drawing.Image)(resources.GetObject("ptxGT.Image")));
            this.ptxGT.Location = new System.Drawing.Point(216, 270);
            this.ptxGT.Name = "ptxGT";
            this.ptxGT.Size = new System.Drawing.Size(19, 23);
            this.ptxGT.TabIndex = 157;
            this.ptxGT.TabStop = false;
            // 
            // ptxIS
            // 
            this.ptxIS.Image = ((System.Drawing.Image)(resources.GetObject("ptxIS.Image")));
            this.ptxIS.Location = new System.Drawing.Point(216, 238);
            this.ptxIS.Name = "ptxIS";
            this.ptxIS.Size = new System.Drawing.Size(19, 23);
            this.ptxIS.TabIndex = 156;
            this.ptxIS.TabStop = false;
            // 
            // ptxGS
            // 
            this.ptxGS.Image = ((System.Drawing.Image)(resources.GetObject("ptxGS.Image")));
            this.ptxGS.Location = new System.Drawing.Point(216, 210);
            this.ptxGS.Name = "ptxGS";
            this.ptxGS.Size = new System.Drawing.Size(19, 23);
            this.ptxGS.TabIndex = 155;
            this.ptxGS.TabStop = false;
            // 
            // ptxST
            // 
            this.ptxST.Image = ((System.Drawing.Image)(resources.GetObject("ptxST.Image")));
            this.ptxST.Location = new System.Drawing.Point(216, 178);
            this.ptxST.Name = "ptxST";
            this.ptxST.Size = new System.Drawing.Size(19, 23);
            this.ptxST.TabIndex = 154;
            this.ptxST.TabStop = false;
            // 
            // panelSegsParent
            // 
            this.panelSegsParent.BackColor = System.Drawing.Color.Gray;
            this.panelSegsParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSegsParent.Controls.Add(this.panelSegsChild);
            this.panelSegsParent.Location = new System.Drawing.Point(130, 141);
            this.panelSegsParent.Name = "panelSegsParent";
            this.panelSegsParent.Size = new System.Drawing.Size(93, 23);
            this.panelSegsParent.TabIndex = 150;
            // 
            // panelSegsChild
            // 
            this.panelSegsChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelSegsChild.Location = new System.Drawing.Point(0, 0);
            this.panelSegsChild.Name = "panelSegsChild";
            this.panelSegsChild.Size = new System.Drawing.Size(29, 23);
            this.panelSegsChild.TabIndex = 6;
            // 
            // nudSegTaper
            // 
            this.nudSegTaper.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSegTaper.DecimalPlaces = 3;
            this.nudSegTaper.Increment = new decimal(new int[] { 5, 0, 0, 196608 });
            this.nudSegTaper.Location = new System.Drawing.Point(134, 178);
            this.nudSegTaper.Maximum = new decimal(new int[] { 9, 0, 0, 65536 });
            this.nudSegTaper.Minimum = new decimal(new int[] { 9, 0, 0, -2147418112 });
            this.nudSegTaper.Name = "nudSegTaper";
            this.nudSegTaper.Size = new System.Drawing.Size(77, 22);
            this.nudSegTaper.TabIndex = 13;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(5, 182);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 19);
            this.label6.TabIndex = 12;
            this.label6.Text = "Segment Taper";
            // 
            // nudLocalTwist
            // 
            this.nudLocalTwist.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudLocalTwist.DecimalPlaces = 3;
            this.nudLocalTwist.Increment = new decimal(new int[] { 5, 0, 0, 196608 });
            this.nudLocalTwist.Location = new System.Drawing.Point(134, 298);
            this.nudLocalTwist.Minimum = new decimal(new int[] { 100, 0, 0, -2147483648 });
            this.nudLocalTwist.Name = "nudLocalTwist";
            this.nudLocalTwist.Size = new System.Drawing.Size(77, 22);
            this.nudLocalTwist.TabIndex = 11;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(5, 302);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 19);
            this.label5.TabIndex = 10;
            this.label5.Text = "Individual Twist";
            // 
            // nudGlobalTwist
            // 
            this.nudGlobalTwist.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudGlobalTwist.DecimalPlaces = 3;
            this.nudGlobalTwist.Increment = new decimal(new int[] { 5, 0, 0, 196608 });
            this.nudGlobalTwist.Location = new System.Drawing.Point(134, 270);
            this.nudGlobalTwist.Minimum = new decimal(new int[] { 100, 0, 0, -2147483648 });
            this.nudGlobalTwist.Name = "nudGlobalTwist";
            this.nudGlobalTwist.Size = new System.Drawing.Size(77, 22);
            this.nudGlobalTwist.TabIndex = 9;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(5, 275);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 18);
            this.label4.TabIndex = 8;
            this.label4.Text = "Global Twist";
            // 
            // nudLocalScale
            // 
            this.nudLocalScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudLocalScale.DecimalPlaces = 3;
            this.nudLocalScale.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudLocalScale.Location = new System.Drawing.Point(134, 238);
            this.nudLocalScale.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudLocalScale.Name = "nudLocalScale";
            this.nudLocalScale.Size = new System.Drawing.Size(77, 22);
            this.nudLocalScale.TabIndex = 7;
            this.nudLocalScale.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 242);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 19);
            this.label3.TabIndex = 6;
            this.label3.Text = "Individiual Scale";
            // 
            // nudGlobalScale
            // 
            this.nudGlobalScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudGlobalScale.DecimalPlaces = 3;
            this.nudGlobalScale.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudGlobalScale.Location = new System.Drawing.Point(134, 210);
            this.nudGlobalScale.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.nudGlobalScale.Name = "nudGlobalScale";
            this.nudGlobalScale.Size = new System.Drawing.Size(77, 22);
            this.nudGlobalScale.TabIndex = 5;
            this.nudGlobalScale.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(5, 215);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 18);
            this.label2.TabIndex = 4;
            this.label2.Text = "Global Scale";
            // 
            // nudNumSegs
            // 
            this.nudNumSegs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudNumSegs.Location = new System.Drawing.Point(82, 141);
            this.nudNumSegs.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudNumSegs.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudNumSegs.Name = "nudNumSegs";
            this.nudNumSegs.Size = new System.Drawing.Size(48, 22);
            this.nudNumSegs.TabIndex = 3;
            this.nudNumSegs.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 145);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 19);
            this.label1.TabIndex = 2;
            this.label1.Text = "Segments";
            // 
            // cbxAlignToSplineTangent
            // 
            this.cbxAlignToSplineTangent.Checked = true;
            this.cbxAlignToSplineTangent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxAlignToSplineTangent.Location = new System.Drawing.Point(17, 37);
            this.cbxAlignToSplineTangent.Name = "cbxAlignToSplineTangent";
            this.cbxAlignToSplineTangent.Size = new System.Drawing.Size(182, 21);
            this.cbxAlignToSplineTangent.TabIndex = 1;
            this.cbxAlignToSplineTangent.Text = "Align to spline tangent";
            // 
            // cbxAutoSplineOffset
            // 
            this.cbxAutoSplineOffset.Location = new System.Drawing.Point(17, 14);
            this.cbxAutoSplineOffset.Name = "cbxAutoSplineOffset";
            this.cbxAutoSplineOffset.Size = new System.Drawing.Size(180, 21);
            this.cbxAutoSplineOffset.TabIndex = 0;
            this.cbxAutoSplineOffset.Text = "Auto spline align";
            // 
            // ExtrudePolygonAlongSplineForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(248, 394);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ExtrudePolygonAlongSplineForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "  Extrude Polygon Along Spline";
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ptxIT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxGT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxIS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxGS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ptxST)).EndInit();
            this.panelSegsParent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSegTaper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLocalTwist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGlobalTwist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLocalScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGlobalScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumSegs)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Both buttons have DialogResult Cancel. The cancel flag passed to CloseForm is the only
        /// thing that tells Accept and Cancel apart.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            CloseForm(false);
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            CloseForm(true);
        }

        /// <summary>
        /// Does nothing here; subclasses decide what accepting or cancelling does.
        /// </summary>
        public virtual void CloseForm(bool cancel)
        {           
        }
        /// <summary>
        /// Replaces the shared instance with a fresh snapshot of the controls. Only forms opened
        /// after this call see the new values.
        /// </summary>
        protected void SaveCustSettings()
        {
            custSetting = new CustSetting();
            custSetting.autoOffset = cbxAutoSplineOffset.Checked;
            custSetting.alignToSplineTangent = cbxAlignToSplineTangent.Checked;
            // The segment count is saved without the cap of 20; the cap is applied only when the
            // value is restored in the constructor.
            custSetting.numSegs = this.nudNumSegs.Value;
            custSetting.segTaper = this.nudSegTaper.Value;
            custSetting.globalScals = this.nudGlobalScale.Value;
            custSetting.localScale = this.nudLocalScale.Value;
            custSetting.globalTwsit = this.nudGlobalTwist.Value;
            custSetting.localTwist = this.nudLocalTwist.Value;
        }

        /// <summary>
        /// Does nothing here. Subclasses override it to react to any numeric field change.
        /// </summary>
        protected virtual void OnNudValueChanged()
        {                       
        }

        private void Form_Deactivate(object sender, EventArgs e)
        {
            focusLost = true;
        }

        private void Form_Activated(object sender, EventArgs e)
        {
            focusLost = false;
        }

        private void mainForm_Deactivate(object sender, EventArgs e)
        {
            mainFormFocusLost = true;
        }

        /// <summary>
        /// When the main form comes back, the dialog floats above it again right away, without
        /// waiting for the next timer tick.
        /// </summary>
        private void mainForm_Activated(object sender, EventArgs e)
        {
            mainFormFocusLost = false;
            if (!TopMost)
            {               
                TopMost = true;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Both windows lose activation when another application becomes active. In that case
            // the dialog stops floating above other programs.
            if (mainFormFocusLost && focusLost && TopMost)
            {
                TopMost = false;
            }

            // ContainsFocus also covers focus held by a child control of the main form, which
            // Focused alone would miss.
            if (graphicWindow.mainForm.Focused || graphicWindow.mainForm.ContainsFocus)
            {
                if (!TopMost)
                {                    
                    TopMost = true;
                }
            }          

            return;
        }
    }
}
