/*
 * Extends a texture-fetch form with shadow controls: a scale slider, an opacity slider, a brighten
 * checkbox and a Clear button. The constructor pushes the incoming scale, transparency (0–255) and
 * brighten values into these controls after InitializeComponent has built them. The Get methods
 * convert slider positions back into scale and transparency values. The change handlers and the
 * Clear handler are empty virtual hooks left for derived forms to fill.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public class ObjectShadowTextureSelectionForm : TextureFetchForm
	{
        private GroupBox groupBox1;
        protected Label lblScaleValue;
        private Label lblScale;
        protected TrackBar trbScale;
        protected Label lblOpacityValue;
        private Label lblOpacity;
        protected TrackBar trbOpacity;
        protected CheckBox cbxBrighten;
        private Button btnClear;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Upper end of the scale range; the right half of trbScale spans 1 up to this value.
        /// </summary>
        float maxScale = 10.0f;

		public ObjectShadowTextureSelectionForm()
		{
			InitializeComponent();
		}

        public ObjectShadowTextureSelectionForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm,
            TextureContainerCharacter.TexturePack txPackInUse, TextureContainerCharacter textureContainerCharacter,
            float scale, int transparency, bool isBrighten)
            : base (graphicWindow, parentForm, txPackInUse, textureContainerCharacter)
        {
			InitializeComponent();

            // Must follow InitializeComponent, which is what creates trbScale and trbOpacity.
            SetScaleReading(scale);
            
            SetOpacityReading(transparency);

            cbxBrighten.Checked = isBrighten;
        }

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxBrighten = new System.Windows.Forms.CheckBox();
            this.lblOpacityValue = new System.Windows.Forms.Label();
            this.lblOpacity = new System.Windows.Forms.Label();
            this.trbOpacity = new System.Windows.Forms.TrackBar();
            this.lblScaleValue = new System.Windows.Forms.Label();
            this.lblScale = new System.Windows.Forms.Label();
            this.trbScale = new System.Windows.Forms.TrackBar();
            this.btnClear = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbOpacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbScale)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(6, 8);
            this.pictureBox1.Size = new System.Drawing.Size(154, 148);
            // 
            // treeViewCharacter
            // 
            this.treeViewCharacter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(159)))), ((int)(((byte)(164)))), ((int)(((byte)(170)))));
            this.treeViewCharacter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
            this.treeViewCharacter.LineColor = System.Drawing.Color.Black;
            this.treeViewCharacter.Location = new System.Drawing.Point(6, 163);
            this.treeViewCharacter.Size = new System.Drawing.Size(259, 304);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(270, 8);
            this.panel1.Size = new System.Drawing.Size(164, 561);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxBrighten);
            this.groupBox1.Controls.Add(this.lblOpacityValue);
            this.groupBox1.Controls.Add(this.lblOpacity);
            this.groupBox1.Controls.Add(this.trbOpacity);
            this.groupBox1.Controls.Add(this.lblScaleValue);
            this.groupBox1.Controls.Add(this.lblScale);
            this.groupBox1.Controls.Add(this.trbScale);
            this.groupBox1.Location = new System.Drawing.Point(6, 468);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(259, 147);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            // 
            // cbxBrighten
            // 
            this.cbxBrighten.Location = new System.Drawing.Point(13, 115);
            this.cbxBrighten.Name = "cbxBrighten";
            this.cbxBrighten.Size = new System.Drawing.Size(125, 19);
            this.cbxBrighten.TabIndex = 10;
            this.cbxBrighten.Text = "brighten";
            this.cbxBrighten.CheckedChanged += new System.EventHandler(this.cbxBrighten_CheckedChanged);
            // 
            // lblOpacityValue
            // 
            this.lblOpacityValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOpacityValue.Location = new System.Drawing.Point(211, 73);
            this.lblOpacityValue.Name = "lblOpacityValue";
            this.lblOpacityValue.Size = new System.Drawing.Size(39, 18);
            this.lblOpacityValue.TabIndex = 9;
            this.lblOpacityValue.Text = "1";
            // 
            // lblOpacity
            // 
            this.lblOpacity.Location = new System.Drawing.Point(10, 73);
            this.lblOpacity.Name = "lblOpacity";
            this.lblOpacity.Size = new System.Drawing.Size(48, 18);
            this.lblOpacity.TabIndex = 8;
            this.lblOpacity.Text = "opacity";
            // 
            // trbOpacity
            // 
            this.trbOpacity.Location = new System.Drawing.Point(58, 68);
            this.trbOpacity.Maximum = 100;
            this.trbOpacity.Name = "trbOpacity";
            this.trbOpacity.Size = new System.Drawing.Size(153, 56);
            this.trbOpacity.TabIndex = 7;
            this.trbOpacity.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbOpacity.Value = 100;
            this.trbOpacity.ValueChanged += new System.EventHandler(this.trbOpacity_ValueChanged);
            // 
            // lblScaleValue
            // 
            this.lblScaleValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblScaleValue.Location = new System.Drawing.Point(211, 24);
            this.lblScaleValue.Name = "lblScaleValue";
            this.lblScaleValue.Size = new System.Drawing.Size(39, 19);
            this.lblScaleValue.TabIndex = 5;
            this.lblScaleValue.Text = "1";
            // 
            // lblScale
            // 
            this.lblScale.Location = new System.Drawing.Point(10, 24);
            this.lblScale.Name = "lblScale";
            this.lblScale.Size = new System.Drawing.Size(48, 19);
            this.lblScale.TabIndex = 4;
            this.lblScale.Text = "scale";
            // 
            // trbScale
            // 
            this.trbScale.Location = new System.Drawing.Point(58, 20);
            this.trbScale.Maximum = 100;
            this.trbScale.Name = "trbScale";
            this.trbScale.Size = new System.Drawing.Size(153, 56);
            this.trbScale.TabIndex = 3;
            this.trbScale.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trbScale.ValueChanged += new System.EventHandler(this.trbScale_ValueChanged);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(307, 583);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(90, 26);
            this.btnClear.TabIndex = 21;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // ObjectShadowTextureSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(442, 622);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.groupBox1);
            this.Name = "ObjectShadowTextureSelectionForm";
            this.Text = "Object Shadow Texture Selection Form";
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.btnClear, 0);
            this.Controls.SetChildIndex(this.treeViewCharacter, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbOpacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbScale)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

        #region Scale Methods

        /// <summary>
        /// Maps scale piecewise onto the slider, rounding by adding 0.5: scale 0–1 fills the left
        /// half and 1–maxScale fills the right half. With Maximum 100, scale 0.5 gives 25, and 5.5
        /// gives 50+25=75. The label shows the given scale, not the rounded slider value.
        /// </summary>
        private void SetScaleReading(float scale)
        {
            int tmpVal;
            if (scale < 1.0f)
            {
                tmpVal = (int)(1.0f * 0 + scale * trbScale.Maximum / 2 + 0.5f);
            }
            else
            {
                tmpVal = (int)(trbScale.Maximum / 2f + (scale - 1) / (maxScale - 1) * trbScale.Maximum / 2 + 0.5f);
            }

            My3DUtil.SetTrackBarValue(tmpVal, this.trbScale);

            lblScaleValue.Text = scale.ToString("f2");
        }
        
        /// <summary>
        /// Inverse of SetScaleReading: slider value 25 gives 25*2/100=0.5, and value 75 gives
        /// (150-100)*9/100+1=5.5.
        /// </summary>
        protected float GetScaleValueFromTrackBarValue()
        {
            if (trbScale.Value < trbScale.Maximum / 2f)
            {
                return trbScale.Value * 2 * 1.0f / trbScale.Maximum;
            }
            else
            {
                return (trbScale.Value * 2 - trbScale.Maximum) * (maxScale - 1) / (trbScale.Maximum) + 1.0f;
            }
        }

        protected virtual void trbScale_ValueChanged(Object sender, System.EventArgs e)
        {
         }
        #endregion

        #region Transparency Methods

        /// <summary>
        /// Rescales a 0–255 transparency to the 0–100 slider, so 128 gives 50. The label shows the
        /// slider value, not the 0–255 input.
        /// </summary>
        protected void SetOpacityReading(int transparency)
        {
            My3DUtil.SetTrackBarValue((int) ((float) transparency / 255 * trbOpacity.Maximum + 0.5f), trbOpacity);
            lblOpacityValue.Text = trbOpacity.Value.ToString();
        }

        protected int GetTransparencyValueFromTrackBarValue()
        {
            // Slider value 50 gives 127.5+0.5, which truncates to 128; Math.Min keeps the result
            // at most 255.
            return Math.Min(255, (int) ((float)(255 * trbOpacity.Value) / trbOpacity.Maximum + 0.5f));
        }
        protected virtual void trbOpacity_ValueChanged(Object sender, System.EventArgs e)
        {
        }

        #endregion

        #region IsBrighten Methods
        protected virtual void cbxBrighten_CheckedChanged(object sender, EventArgs e)
        {
        }
        #endregion

        #region Clear Method
        protected virtual void btnClear_Click(object sender, System.EventArgs e)
        {
        }
        #endregion
    }
}
