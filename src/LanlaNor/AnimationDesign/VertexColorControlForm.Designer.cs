namespace LanlaNor.AnimationDesign
{
    partial class VertexColorControlForm
    {
        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VertexColorControlForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxIncludeConnerFactor = new System.Windows.Forms.CheckBox();
            this.gbxNoise = new System.Windows.Forms.GroupBox();
            this.cbxPaintUponPreviousNoise = new System.Windows.Forms.CheckBox();
            this.cbxUseOriginalVertexColor = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbBriteDarken = new System.Windows.Forms.RadioButton();
            this.rdbBriteBrighten = new System.Windows.Forms.RadioButton();
            this.rdbBriteNone = new System.Windows.Forms.RadioButton();
            this.nudIteration = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.gbxThreshold = new System.Windows.Forms.GroupBox();
            this.nudThreshold = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.rdbHardEdge = new System.Windows.Forms.RadioButton();
            this.rdbThickEdge = new System.Windows.Forms.RadioButton();
            this.rdbThinEdge = new System.Windows.Forms.RadioButton();
            this.rdbNormalEdge = new System.Windows.Forms.RadioButton();
            this.nudFrequency = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.rdbNoisePaint = new System.Windows.Forms.RadioButton();
            this.rdbFullPaint = new System.Windows.Forms.RadioButton();
            this.btnApplyNewSeed = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAccept = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.gbxNoise.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIteration)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.gbxThreshold.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrequency)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxIncludeConnerFactor);
            this.groupBox1.Controls.Add(this.gbxNoise);
            this.groupBox1.Controls.Add(this.rdbNoisePaint);
            this.groupBox1.Controls.Add(this.rdbFullPaint);
            this.groupBox1.Controls.Add(this.btnApplyNewSeed);
            this.groupBox1.Controls.Add(this.btnApply);
            this.groupBox1.Location = new System.Drawing.Point(5, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(269, 526);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // cbxIncludeConnerFactor
            // 
            this.cbxIncludeConnerFactor.Location = new System.Drawing.Point(154, 28);
            this.cbxIncludeConnerFactor.Name = "cbxIncludeConnerFactor";
            this.cbxIncludeConnerFactor.Size = new System.Drawing.Size(124, 27);
            this.cbxIncludeConnerFactor.TabIndex = 5;
            this.cbxIncludeConnerFactor.Text = "Include Conner Factor";
            this.cbxIncludeConnerFactor.Visible = false;
            // 
            // gbxNoise
            // 
            this.gbxNoise.Controls.Add(this.cbxPaintUponPreviousNoise);
            this.gbxNoise.Controls.Add(this.cbxUseOriginalVertexColor);
            this.gbxNoise.Controls.Add(this.groupBox2);
            this.gbxNoise.Controls.Add(this.nudIteration);
            this.gbxNoise.Controls.Add(this.label3);
            this.gbxNoise.Controls.Add(this.groupBox3);
            this.gbxNoise.Controls.Add(this.nudFrequency);
            this.gbxNoise.Controls.Add(this.label1);
            this.gbxNoise.Location = new System.Drawing.Point(29, 65);
            this.gbxNoise.Name = "gbxNoise";
            this.gbxNoise.Size = new System.Drawing.Size(230, 415);
            this.gbxNoise.TabIndex = 4;
            this.gbxNoise.TabStop = false;
            // 
            // cbxPaintUponPreviousNoise
            // 
            this.cbxPaintUponPreviousNoise.Location = new System.Drawing.Point(14, 346);
            this.cbxPaintUponPreviousNoise.Name = "cbxPaintUponPreviousNoise";
            this.cbxPaintUponPreviousNoise.Size = new System.Drawing.Size(202, 19);
            this.cbxPaintUponPreviousNoise.TabIndex = 7;
            this.cbxPaintUponPreviousNoise.Text = "Paint upon previous noise";
            // 
            // cbxUseOriginalVertexColor
            // 
            this.cbxUseOriginalVertexColor.Location = new System.Drawing.Point(14, 305);
            this.cbxUseOriginalVertexColor.Name = "cbxUseOriginalVertexColor";
            this.cbxUseOriginalVertexColor.Size = new System.Drawing.Size(183, 37);
            this.cbxUseOriginalVertexColor.TabIndex = 6;
            this.cbxUseOriginalVertexColor.Text = "Use vertex original color as paint color";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbBriteDarken);
            this.groupBox2.Controls.Add(this.rdbBriteBrighten);
            this.groupBox2.Controls.Add(this.rdbBriteNone);
            this.groupBox2.Location = new System.Drawing.Point(14, 208);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(207, 92);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Brightness Control";
            // 
            // rdbBriteDarken
            // 
            this.rdbBriteDarken.Location = new System.Drawing.Point(19, 69);
            this.rdbBriteDarken.Name = "rdbBriteDarken";
            this.rdbBriteDarken.Size = new System.Drawing.Size(125, 19);
            this.rdbBriteDarken.TabIndex = 6;
            this.rdbBriteDarken.Text = "Darkened";
            // 
            // rdbBriteBrighten
            // 
            this.rdbBriteBrighten.Location = new System.Drawing.Point(19, 46);
            this.rdbBriteBrighten.Name = "rdbBriteBrighten";
            this.rdbBriteBrighten.Size = new System.Drawing.Size(125, 19);
            this.rdbBriteBrighten.TabIndex = 5;
            this.rdbBriteBrighten.Text = "Brightened";
            // 
            // rdbBriteNone
            // 
            this.rdbBriteNone.Checked = true;
            this.rdbBriteNone.Location = new System.Drawing.Point(19, 23);
            this.rdbBriteNone.Name = "rdbBriteNone";
            this.rdbBriteNone.Size = new System.Drawing.Size(125, 19);
            this.rdbBriteNone.TabIndex = 4;
            this.rdbBriteNone.TabStop = true;
            this.rdbBriteNone.Text = "None";
            // 
            // nudIteration
            // 
            this.nudIteration.Location = new System.Drawing.Point(101, 383);
            this.nudIteration.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.nudIteration.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudIteration.Name = "nudIteration";
            this.nudIteration.Size = new System.Drawing.Size(67, 22);
            this.nudIteration.TabIndex = 4;
            this.nudIteration.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(14, 383);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 19);
            this.label3.TabIndex = 3;
            this.label3.Text = "Iteration";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.gbxThreshold);
            this.groupBox3.Controls.Add(this.rdbHardEdge);
            this.groupBox3.Controls.Add(this.rdbThickEdge);
            this.groupBox3.Controls.Add(this.rdbThinEdge);
            this.groupBox3.Controls.Add(this.rdbNormalEdge);
            this.groupBox3.Location = new System.Drawing.Point(10, 46);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(211, 157);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Edge Style";
            // 
            // gbxThreshold
            // 
            this.gbxThreshold.Controls.Add(this.nudThreshold);
            this.gbxThreshold.Controls.Add(this.label2);
            this.gbxThreshold.Location = new System.Drawing.Point(38, 111);
            this.gbxThreshold.Name = "gbxThreshold";
            this.gbxThreshold.Size = new System.Drawing.Size(144, 37);
            this.gbxThreshold.TabIndex = 4;
            this.gbxThreshold.TabStop = false;
            // 
            // nudThreshold
            // 
            this.nudThreshold.DecimalPlaces = 1;
            this.nudThreshold.Location = new System.Drawing.Point(77, 9);
            this.nudThreshold.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudThreshold.Name = "nudThreshold";
            this.nudThreshold.Size = new System.Drawing.Size(57, 22);
            this.nudThreshold.TabIndex = 3;
            this.nudThreshold.Value = new decimal(new int[] { 3, 0, 0, 65536 });
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 18);
            this.label2.TabIndex = 2;
            this.label2.Text = "threshold";
            // 
            // rdbHardEdge
            // 
            this.rdbHardEdge.Location = new System.Drawing.Point(19, 97);
            this.rdbHardEdge.Name = "rdbHardEdge";
            this.rdbHardEdge.Size = new System.Drawing.Size(125, 18);
            this.rdbHardEdge.TabIndex = 3;
            this.rdbHardEdge.Text = "Hard Edge";
            this.rdbHardEdge.CheckedChanged += new System.EventHandler(this.rdbHardEdge_CheckedChanged);
            // 
            // rdbThickEdge
            // 
            this.rdbThickEdge.Location = new System.Drawing.Point(19, 74);
            this.rdbThickEdge.Name = "rdbThickEdge";
            this.rdbThickEdge.Size = new System.Drawing.Size(125, 18);
            this.rdbThickEdge.TabIndex = 2;
            this.rdbThickEdge.Text = "Thick Edge";
            this.rdbThickEdge.CheckedChanged += new System.EventHandler(this.rdbHardEdge_CheckedChanged);
            // 
            // rdbThinEdge
            // 
            this.rdbThinEdge.Location = new System.Drawing.Point(19, 51);
            this.rdbThinEdge.Name = "rdbThinEdge";
            this.rdbThinEdge.Size = new System.Drawing.Size(125, 18);
            this.rdbThinEdge.TabIndex = 1;
            this.rdbThinEdge.Text = "Thin Edge";
            this.rdbThinEdge.CheckedChanged += new System.EventHandler(this.rdbHardEdge_CheckedChanged);
            // 
            // rdbNormalEdge
            // 
            this.rdbNormalEdge.Checked = true;
            this.rdbNormalEdge.Location = new System.Drawing.Point(19, 28);
            this.rdbNormalEdge.Name = "rdbNormalEdge";
            this.rdbNormalEdge.Size = new System.Drawing.Size(125, 18);
            this.rdbNormalEdge.TabIndex = 0;
            this.rdbNormalEdge.TabStop = true;
            this.rdbNormalEdge.Text = "Normal";
            this.rdbNormalEdge.CheckedChanged += new System.EventHandler(this.rdbHardEdge_CheckedChanged);
            // 
            // nudFrequency
            // 
            this.nudFrequency.DecimalPlaces = 5;
            this.nudFrequency.Location = new System.Drawing.Point(96, 18);
            this.nudFrequency.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudFrequency.Minimum = new decimal(new int[] { 1, 0, 0, 327680 });
            this.nudFrequency.Name = "nudFrequency";
            this.nudFrequency.Size = new System.Drawing.Size(115, 22);
            this.nudFrequency.TabIndex = 1;
            this.nudFrequency.Value = new decimal(new int[] { 3, 0, 0, 131072 });
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 19);
            this.label1.TabIndex = 0;
            this.label1.Text = "Frequency";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbNoisePaint
            // 
            this.rdbNoisePaint.Checked = true;
            this.rdbNoisePaint.Location = new System.Drawing.Point(10, 46);
            this.rdbNoisePaint.Name = "rdbNoisePaint";
            this.rdbNoisePaint.Size = new System.Drawing.Size(124, 19);
            this.rdbNoisePaint.TabIndex = 3;
            this.rdbNoisePaint.TabStop = true;
            this.rdbNoisePaint.Text = "Noise paint";
            this.rdbNoisePaint.CheckedChanged += new System.EventHandler(this.rdbFullPaint_CheckedChanged);
            // 
            // rdbFullPaint
            // 
            this.rdbFullPaint.Location = new System.Drawing.Point(10, 18);
            this.rdbFullPaint.Name = "rdbFullPaint";
            this.rdbFullPaint.Size = new System.Drawing.Size(124, 19);
            this.rdbFullPaint.TabIndex = 2;
            this.rdbFullPaint.Text = "Full paint";
            this.rdbFullPaint.CheckedChanged += new System.EventHandler(this.rdbFullPaint_CheckedChanged);
            // 
            // btnApplyNewSeed
            // 
            this.btnApplyNewSeed.Location = new System.Drawing.Point(10, 489);
            this.btnApplyNewSeed.Name = "btnApplyNewSeed";
            this.btnApplyNewSeed.Size = new System.Drawing.Size(153, 27);
            this.btnApplyNewSeed.TabIndex = 1;
            this.btnApplyNewSeed.Text = "Apply With New Seed";
            this.btnApplyNewSeed.Click += new System.EventHandler(this.btnApplyNewSeed_Click);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(173, 489);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(90, 27);
            this.btnApply.TabIndex = 0;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(29, 545);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 26);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAccept
            // 
            this.btnAccept.Enabled = false;
            this.btnAccept.Location = new System.Drawing.Point(163, 545);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(90, 26);
            this.btnAccept.TabIndex = 2;
            this.btnAccept.Text = "Accept";
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // VertexColorControlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(281, 579);
            this.ControlBox = false;
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "VertexColorControlForm";
            this.Text = "Selected Vertex Color Paint Control";
            this.groupBox1.ResumeLayout(false);
            this.gbxNoise.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudIteration)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.gbxThreshold.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrequency)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.Button btnAccept;
        private System.Windows.Forms.Button btnApplyNewSeed;
        private System.Windows.Forms.RadioButton rdbFullPaint;
        private System.Windows.Forms.RadioButton rdbNoisePaint;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rdbNormalEdge;
        private System.Windows.Forms.RadioButton rdbThinEdge;
        private System.Windows.Forms.RadioButton rdbThickEdge;
        private System.Windows.Forms.RadioButton rdbHardEdge;
        private System.Windows.Forms.GroupBox gbxThreshold;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudFrequency;
        private System.Windows.Forms.NumericUpDown nudThreshold;
        private System.Windows.Forms.GroupBox gbxNoise;
        private System.Windows.Forms.NumericUpDown nudIteration;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cbxIncludeConnerFactor;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbBriteDarken;
        private System.Windows.Forms.RadioButton rdbBriteBrighten;
        private System.Windows.Forms.RadioButton rdbBriteNone;
        private System.Windows.Forms.CheckBox cbxUseOriginalVertexColor;
        private System.Windows.Forms.CheckBox cbxPaintUponPreviousNoise;
    }
}
