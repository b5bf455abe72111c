/*
 * Dialog for picking a scene scale from seven fixed steps, with further controls for opacity,
 * mapping style and floor tile count. The constructor turns the caller's scale, transparency,
 * mapping flag and tile into control positions. Reading the control positions back gives scale and
 * 0–255 transparency values. Control events go to virtual hooks that do nothing here, so a
 * subclass supplies the effect, while the Reset button and right-clicks route through the same
 * setters the constructor uses.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using SlimDX;
using SlimDX.Direct3D9;


namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Scene-scale dialog. trbScale positions 0 to 6 map to scales 0.001 to 1000, each step ten
    /// times the last. The opacity, tile and mapping handlers do nothing here, so subclasses
    /// override them to apply changes.
    /// </summary>
    public class FloorTextureSelectionForm : FrontOperationForm
    {
        private float maxScale = 10f;

        #region Attributes

        /// <summary>
        /// groupBox1 holds the opacity, mapping, tile and Reset controls but starts hidden, and at
        /// (15, 94) it also lies below the 95-pixel-high client area, so only the scale slider and
        /// the OK and Cancel buttons show.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Label lblScale;
        private System.Windows.Forms.Label lblScaleValue;
        /// <summary>
        /// The protected controls let subclasses read and change the opacity, mapping and tile
        /// values in their hooks.
        /// </summary>
        protected System.Windows.Forms.Label lblOpacityValue;
        private System.Windows.Forms.Label lblOpacity;
        protected System.Windows.Forms.CheckBox cbxMapingStyle;
        protected System.Windows.Forms.TrackBar trbScale;
        protected System.Windows.Forms.TrackBar trbOpacity;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.NumericUpDown nudTile;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        #endregion

        #region Methods
        /// <summary>
        /// Builds only the controls; no graphic window or parent form is passed to the base class.
        /// </summary>
        public FloorTextureSelectionForm()
        {
            // You can use this for Mock object
            InitializeComponent();


        }

        /// <summary>
        /// transparency is on a 0–255 scale, while tile goes to nudTile, whose minimum is 1.
        /// </summary>
        public FloorTextureSelectionForm(
            BaseGraphicWindow graphicWindow, FrontOperationForm parentForm,
            TextureContainerCharacter.TexturePack txPackInUse,
            TextureContainerCharacter textureContainerCharacter,
            float scale,
            int transparency,
            bool normalMaping, int tile)
            : base(graphicWindow, parentForm)
        {
            // Must run before the readings below, because the controls are created here.
            InitializeComponent();

            // for opacity
            SetScaleReading(scale);
            // The opacity slider is set even though it is hidden below, so
            // GetTransparencyValueFromTrackBarValue still returns the value passed in.
            SetOpacityReading(transparency);
            // Assigning Checked here can raise CheckedChanged, which reaches the virtual
            // cbxMapingStyle_CheckedChanged before the dialog is shown.
            cbxMapingStyle.Checked = normalMaping;

            // for tile
            My3DUtil.SetNudControlValue((float)tile, nudTile);

            // show/hide opacity controls
            lblOpacity.Visible = false;
            // The opacity label, value and slider are hidden one by one, so a subclass can turn
            // them back on apart from the rest of the group box.
            lblOpacityValue.Visible = false;
            trbOpacity.Visible = false;
            
        }
        #endregion

      

    #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then hands on to the base
        /// form.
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.nudTile = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxMapingStyle = new System.Windows.Forms.CheckBox();
            this.lblOpacityValue = new System.Windows.Forms.Label();
            this.lblOpacity = new System.Windows.Forms.Label();
            this.trbOpacity = new System.Windows.Forms.TrackBar();
            this.lblScaleValue = new System.Windows.Forms.Label();
            this.lblScale = new System.Windows.Forms.Label();
            this.trbScale = new System.Windows.Forms.TrackBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbOpacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbScale)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnReset);
            this.groupBox1.Controls.Add(this.nudTile);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbxMapingStyle);
            this.groupBox1.Controls.Add(this.lblOpacityValue);
            this.groupBox1.Controls.Add(this.lblOpacity);
            this.groupBox1.Controls.Add(this.trbOpacity);
            this.groupBox1.Location = new System.Drawing.Point(15, 94);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(216, 140);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(70, 87);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.TabIndex = 21;
            this.btnReset.Text = "Reset";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // nudTile
            // 
            this.nudTile.Location = new System.Drawing.Point(150, 12);
            this.nudTile.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTile.Name = "nudTile";
            this.nudTile.ReadOnly = true;
            this.nudTile.Size = new System.Drawing.Size(47, 20);
            this.nudTile.TabIndex = 8;
            this.nudTile.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudTile.ValueChanged += new System.EventHandler(this.nudTile_ValueChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(131, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 16);
            this.label1.TabIndex = 7;
            this.label1.Text = "tile";
            // 
            // cbxMapingStyle
            // 
            this.cbxMapingStyle.Checked = true;
            this.cbxMapingStyle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxMapingStyle.Location = new System.Drawing.Point(12, 12);
            this.cbxMapingStyle.Name = "cbxMapingStyle";
            this.cbxMapingStyle.Size = new System.Drawing.Size(104, 16);
            this.cbxMapingStyle.TabIndex = 6;
            this.cbxMapingStyle.Text = "normal mapping style";
            this.cbxMapingStyle.CheckedChanged += new System.EventHandler(this.cbxMapingStyle_CheckedChanged);
            // 
            // lblOpacityValue
            // 
            this.lblOpacityValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOpacityValue.Location = new System.Drawing.Point(176, 40);
            this.lblOpacityValue.Name = "lblOpacityValue";
            this.lblOpacityValue.Size = new System.Drawing.Size(32, 16);
            this.lblOpacityValue.TabIndex = 5;
            this.lblOpacityValue.Text = "1";
            // 
            // lblOpacity
            // 
            this.lblOpacity.Location = new System.Drawing.Point(8, 40);
            this.lblOpacity.Name = "lblOpacity";
            this.lblOpacity.Size = new System.Drawing.Size(40, 16);
            this.lblOpacity.TabIndex = 4;
            this.lblOpacity.Text = "opacity";
            // 
            // trbOpacity
            // 
            this.trbOpacity.Location = new System.Drawing.Point(48, 36);
            this.trbOpacity.Maximum = 100;
            this.trbOpacity.Minimum = 10;
            this.trbOpacity.Name = "trbOpacity";
            this.trbOpacity.Size = new System.Drawing.Size(128, 45);
            this.trbOpacity.TabIndex = 3;
            this.trbOpacity.TickFrequency = 10;
            this.trbOpacity.Value = 100;
            this.trbOpacity.ValueChanged += new System.EventHandler(this.trbOpacity_ValueChanged);
            this.trbOpacity.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trbOpacity_MouseDown);
            // 
            // lblScaleValue
            // 
            this.lblScaleValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblScaleValue.Location = new System.Drawing.Point(164, 18);
            this.lblScaleValue.Name = "lblScaleValue";
            this.lblScaleValue.Size = new System.Drawing.Size(38, 20);
            this.lblScaleValue.TabIndex = 4;
            this.lblScaleValue.Text = "1";
            // 
            // lblScale
            // 
            this.lblScale.Location = new System.Drawing.Point(12, 21);
            this.lblScale.Name = "lblScale";
            this.lblScale.Size = new System.Drawing.Size(40, 16);
            this.lblScale.TabIndex = 2;
            this.lblScale.Text = "Scale";
            // 
            // trbScale
            // 
            this.trbScale.LargeChange = 1;
            this.trbScale.Location = new System.Drawing.Point(52, 6);
            this.trbScale.Maximum = 6;
            this.trbScale.Name = "trbScale";
            this.trbScale.Size = new System.Drawing.Size(108, 45);
            this.trbScale.TabIndex = 3;
            this.trbScale.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trbScale.ValueChanged += new System.EventHandler(this.trbScale_ValueChanged);
            this.trbScale.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trbScale_MouseDown);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(48, 65);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(163, 65);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FloorTextureSelectionForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(285, 95);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblScale);
            this.Controls.Add(this.trbScale);
            this.Controls.Add(this.lblScaleValue);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
            this.Name = "FloorTextureSelectionForm";
            this.Text = "Scene Scale";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbOpacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trbScale)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        #region Scale

        /// <summary>
        /// Protected so subclasses can refresh the label, usually with
        /// GetScaleValueFromTrackBarValue, after the slider moves.
        /// </summary>
        protected void DisplaySceneScale(float scale)
        {
            string strScale = "1";
            float tolerance = 0.00001f;
            // The label shows the scale times 100: 0.001 shows "0.1", 1 shows "100" and 1000 shows
            // "100, 000". A tolerance is used because float scales are not matched exactly. A
            // scale that is not one of the seven steps leaves the label at "1".
            if (Math.Abs(scale - 0.001f) < tolerance)
                strScale = "0.1";
            else if (Math.Abs(scale - 0.01f) < tolerance)
                strScale = "1";
            else if (Math.Abs(scale - 0.1f) < tolerance)
                strScale = "10";
            else if (Math.Abs(scale - 1) < tolerance)
                strScale = "100";
            else if (Math.Abs(scale - 10) < tolerance)
                strScale = "1, 000";
            else if (Math.Abs(scale - 100) < tolerance)
                strScale = "10, 000";
            else if (Math.Abs(scale - 1000) < tolerance)
                strScale = "100, 000";

            lblScaleValue.Text = strScale;
        }
        /// <summary>
        /// Example: scale 5 matches no step, so position 2 is used and the label shows "10" (scale
        /// 0.1), not anything based on 5.
        /// </summary>
        private void SetScaleReading(float scale)
        {
            // A scale that is not one of the seven steps falls back to position 2, which is scale
            // 0.1.
            int scaleTrackvalue = 2;
            float tolerance = 0.00001f;
            if (Math.Abs(scale - 0.001f) < tolerance)
                scaleTrackvalue = 0;
            else if (Math.Abs(scale - 0.01f) < tolerance)
                scaleTrackvalue = 1;
            else if (Math.Abs(scale - 0.1f) < tolerance)
                scaleTrackvalue = 2;
            else if (Math.Abs(scale - 1) < tolerance)
                scaleTrackvalue = 3;
            else if (Math.Abs(scale - 10) < tolerance)
                scaleTrackvalue = 4;
            else if (Math.Abs(scale - 100) < tolerance)
                scaleTrackvalue = 5;
            else if (Math.Abs(scale - 1000) < tolerance)
                scaleTrackvalue = 6;

            // The label is filled from the slider position rather than from the scale argument, so
            // the display always agrees with the slider.
            My3DUtil.SetTrackBarValue(scaleTrackvalue, trbScale);

            // reflect on the display
            DisplaySceneScale(GetScaleValueFromTrackBarValue());
        }
        /// <summary>
        /// With the designer range of 0 to 6, every position maps to one of the seven scales.
        /// </summary>
        protected float GetScaleValueFromTrackBarValue()
        {
            // This reverses SetScaleReading. A position outside 0 to 6 returns 1.
            float scale = 1;
            if (trbScale.Value == 0)
                scale = 0.001f;
            else if (trbScale.Value == 1)
                scale = 0.01f;
            else if (trbScale.Value == 2)
                scale = 0.1f;
            else if (trbScale.Value == 3)
                scale = 1;
            else if (trbScale.Value == 4)
                scale = 10;
            else if (trbScale.Value == 5)
                scale = 100;
            else if (trbScale.Value == 6)
                scale = 1000;

            return scale;
        }
        private void trbScale_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Right-click on the slider snaps it back to scale 1.
            if (e.Button == MouseButtons.Right)
                ResetScale();
        }

        #region Reset

        private void ResetScale()
        {
            // Scale 1 is position 3 and is shown as "100".
            SetScaleReading(1);
        }

        #endregion

        /// <summary>
        /// Does nothing here; a subclass reads the new scale through
        /// GetScaleValueFromTrackBarValue.
        /// </summary>
        protected virtual void trbScale_ValueChanged(object sender, System.EventArgs e)
        {
            
        }

        #endregion

        #region Opacity

        /// <summary>
        /// Example: transparency 128 gives 128/255*100 + 0.5 = 50.7, truncated to 50; 255 gives
        /// 100. The label shows the slider value after it is set, so it matches what the slider
        /// accepted.
        /// </summary>
        protected void SetOpacityReading(int transparency)
        {
            //  convert 255 level value to trackbar value 
            My3DUtil.SetTrackBarValue((int)(transparency / (float)255 * trbOpacity.Maximum + 0.5f), trbOpacity);

            //  display the value on label
            lblOpacityValue.Text = trbOpacity.Value.ToString();
        }
        protected int GetTransparencyValueFromTrackBarValue()
        {

            // This is the inverse of SetOpacityReading. For example, 50 gives 255*50/100+0.5 =
            // 128. Min keeps the result at or below 255.
            return Math.Min(255, (int)((float)(255 * trbOpacity.Value) / trbOpacity.Maximum + 0.5f));
        }
        /// <summary>
        /// Right-click resets opacity the same way the scale slider resets scale, but here
        /// ResetOpacity does nothing.
        /// </summary>
        private void trbOpacity_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                ResetOpacity();
        }
        /// <summary>
        /// Empty here; a subclass decides what opacity a reset restores.
        /// </summary>
        protected virtual void ResetOpacity()
        {
            
        }

        /// <summary>
        /// Empty here; a subclass turns the slider value into 0–255 through
        /// GetTransparencyValueFromTrackBarValue.
        /// </summary>
        protected virtual void trbOpacity_ValueChanged(object sender, System.EventArgs e)
        {
            
        }

        #endregion

        #region Reset button

        /// <summary>
        /// Resets only scale and mapping style; the tile count and opacity keep their values.
        /// </summary>
        protected virtual void btnReset_Click(object sender, System.EventArgs e)
        {
            ResetScale();

            // Raises CheckedChanged only if the box was unchecked.
            cbxMapingStyle.Checked = true;
        }

        #endregion


        /// <summary>
        /// Empty here; a subclass applies the mapping style when the box changes.
        /// </summary>
        protected virtual void cbxMapingStyle_CheckedChanged(object sender, System.EventArgs e)
        {

        }
        #region Floor tile

        /// <summary>
        /// Empty here; receives the tile count only from user edits filtered by
        /// nudTile_ValueChanged.
        /// </summary>
        protected virtual void SetFoorTile(int tile)
        {

        }

        private void nudTile_ValueChanged(object sender, System.EventArgs e)
        {
            // Only user edits made while the control has focus reach SetFoorTile, so the value set
            // in the constructor does not trigger it.
            if (nudTile.ContainsFocus)
                SetFoorTile((int)nudTile.Value);
        }

        #endregion

        /// <summary>
        /// Setting DialogResult closes a form shown with ShowDialog; as the AcceptButton, this also
        /// runs on Enter.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Also runs on Escape, since this button is the form's CancelButton.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    #endregion
    }
}
