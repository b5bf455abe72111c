/*
 * Converts between four camera parameters and four track bars, and passes the user's actions on to
 * callbacks that the owner form assigns. Each bar runs from -50 to 50 and maps piecewise linearly
 * onto one parameter: 0 is its default, the negative end its minimum and the positive end its
 * maximum. SetTrackBarByCameraSettings writes a camera into the bars, and
 * ExtractStepValuesFromControls reads them back out. Focus events bracket each drag for undo:
 * gaining focus saves all four positions and asks the owner to record a temporary key, and losing
 * focus confirms that key only if some position changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// CameratSettingControl の概要の説明です。
    /// </summary>
    public class CameratSettingControl : System.Windows.Forms.UserControl
    {
        // Save a current value of each track bar when the user start moving each slider in the form by mouse left button.
        private int tbrAngleValSave;
        private int tbrAspectValSave;
        private int tbrNPlaneValSave;
        private int tbrFPlaneValSave;

        /// <summary>
        /// The callbacks below are plain fields that the owner assigns; every call site checks for
        /// null, so any left unassigned is skipped.
        /// </summary>
        public delegate void Activate();
        public Activate activate;

        /// <summary>
        /// Paired with recordTemporaryKeyForUndo: the record call comes first, when focus arrives
        /// or a right-click reset begins, and the confirm call follows once a bar has actually
        /// moved.
        /// </summary>
        public delegate void ConfirmTemporaryKeyRecordForUndo();
        public ConfirmTemporaryKeyRecordForUndo confirmTemporaryKeyRecordForUndo;

        public delegate void CreateKey();
        public CreateKey createKey;

        /// <summary>
        /// Called after a bar changes, whether the user dragged it or code here set it, so the
        /// owner can read the new values.
        /// </summary>
        public delegate void OnTrackBarScrll();
        public OnTrackBarScrll onTrackBarScrll;

        public delegate void RecordTemporaryKeyForUndo();
        public RecordTemporaryKeyForUndo recordTemporaryKeyForUndo;

        AnimationDesignForm mainForm;
        private AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }

        public System.Windows.Forms.GroupBox gbxMain;
        public System.Windows.Forms.Label lblCameraFPlane;
        public System.Windows.Forms.Label lblCameraNPlane;
        public System.Windows.Forms.Label lblCameraAspect;
        public System.Windows.Forms.Label lblCameraViewAngle;
        public System.Windows.Forms.Button btnCameraReset;
        public System.Windows.Forms.TrackBar tbrCameraFPlane;
        public System.Windows.Forms.TrackBar tbrCameraNPlane;
        public System.Windows.Forms.TrackBar tbrCameraAspect;
        public System.Windows.Forms.TrackBar tbrCameraViewAngle;
        public System.Windows.Forms.CheckBox cbxCameraCreateKey;
        public System.Windows.Forms.CheckBox cbxControl;
        private System.Windows.Forms.ImageList imageListTwoshotsG4;
        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.CheckBox ControlCheckBox
        {
            get { return this.cbxControl; }
        }

        /// <summary>
        /// Write-only switch for the reset button, key button, labels and track bars, which the
        /// designer leaves disabled at start; cbxControl is left out, so activation stays clickable
        /// while the rest is off.
        /// </summary>
        public bool SettingControlsEnabled
        {
            set
            {
                btnCameraReset.Enabled = value;
                cbxCameraCreateKey.Enabled = value;
                lblCameraViewAngle.Enabled = value;
                lblCameraAspect.Enabled = value;
                lblCameraNPlane.Enabled = value;
                lblCameraFPlane.Enabled = value;
                tbrCameraViewAngle.Enabled = value;
                tbrCameraAspect.Enabled = value;
                tbrCameraNPlane.Enabled = value;
                tbrCameraFPlane.Enabled = value;
            }
        }

        /// <summary>
        /// These defaults and bounds give each bar its centre and ends; the angles are written in
        /// degrees and passed through Geometry.DegreeToRadian, so the angle arguments and results
        /// must use that same unit.
        /// </summary>
        private float eyeViewAngleDefault = LanlaNor.Geometry.DegreeToRadian(45.0f);
        private float eyeViewAngleMin = LanlaNor.Geometry.DegreeToRadian(5.0f);
        private float eyeViewAngleMax = LanlaNor.Geometry.DegreeToRadian(175.0f);

        private float fAspectDefault = 1.0f;
        private float fAspectMin = 0.1f;
        private float fAspectMax = 100.0f;

        private float nearPlaneDefault = 50.0f;
        private float nearPlaneMin = 0.01f;
        private float nearPlaneMax = 1000.0f;

        private float farPlaneDefault = 10000.0f;
        private float farPlaneMin = 100.0f;
        private float farPlaneMax = 100000.0f;

        /// <summary>
        /// The owning form is needed at once because the control registers itself with it; the
        /// control stays hidden until the owner shows it.
        /// </summary>
        public CameratSettingControl(AnimationDesignForm mainForm)
        {
            // この呼び出しはデザイナ用です。
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);

            this.Visible = false;

            //　イベント　ハンドラの登録
            this.cbxControl.Click += new EventHandler(this.Activation_Click);
            this.btnCameraReset.Click += new EventHandler(this.btnCameraReset_Click);

            this.cbxCameraCreateKey.Click += new EventHandler(this.BtnCreateKey_Click);
            // All four bars share each handler, and the focus handlers save and compare all four
            // values rather than only the sender's.
            this.tbrCameraViewAngle.Scroll += new EventHandler(this.TrackBar_Scrolled);
            this.tbrCameraAspect.Scroll += new EventHandler(this.TrackBar_Scrolled);
            this.tbrCameraNPlane.Scroll += new EventHandler(this.TrackBar_Scrolled);
            this.tbrCameraFPlane.Scroll += new EventHandler(this.TrackBar_Scrolled);
            this.tbrCameraViewAngle.GotFocus += new EventHandler(this.TrackBar_GotFocused);
            this.tbrCameraAspect.GotFocus += new EventHandler(this.TrackBar_GotFocused);
            this.tbrCameraNPlane.GotFocus += new EventHandler(this.TrackBar_GotFocused);
            this.tbrCameraFPlane.GotFocus += new EventHandler(this.TrackBar_GotFocused);
            this.tbrCameraViewAngle.LostFocus += new EventHandler(this.TrackBar_LostFocused);
            this.tbrCameraAspect.LostFocus += new EventHandler(this.TrackBar_LostFocused);
            this.tbrCameraNPlane.LostFocus += new EventHandler(this.TrackBar_LostFocused);
            this.tbrCameraFPlane.LostFocus += new EventHandler(this.TrackBar_LostFocused);
            // MouseDown is used because its arguments tell which mouse button was pressed.
            this.tbrCameraViewAngle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ResetTrackBar);
            this.tbrCameraAspect.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ResetTrackBar);
            this.tbrCameraNPlane.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ResetTrackBar);
            this.tbrCameraFPlane.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ResetTrackBar);
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CameratSettingControl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.lblCameraFPlane = new System.Windows.Forms.Label();
            this.lblCameraNPlane = new System.Windows.Forms.Label();
            this.lblCameraAspect = new System.Windows.Forms.Label();
            this.lblCameraViewAngle = new System.Windows.Forms.Label();
            this.btnCameraReset = new System.Windows.Forms.Button();
            this.tbrCameraFPlane = new System.Windows.Forms.TrackBar();
            this.tbrCameraNPlane = new System.Windows.Forms.TrackBar();
            this.tbrCameraAspect = new System.Windows.Forms.TrackBar();
            this.tbrCameraViewAngle = new System.Windows.Forms.TrackBar();
            this.cbxCameraCreateKey = new System.Windows.Forms.CheckBox();
            this.cbxControl = new System.Windows.Forms.CheckBox();
            this.imageListTwoshotsG4 = new System.Windows.Forms.ImageList(this.components);
            this.gbxMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbrCameraFPlane)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbrCameraNPlane)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbrCameraAspect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbrCameraViewAngle)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.lblCameraFPlane);
            this.gbxMain.Controls.Add(this.lblCameraNPlane);
            this.gbxMain.Controls.Add(this.lblCameraAspect);
            this.gbxMain.Controls.Add(this.lblCameraViewAngle);
            this.gbxMain.Controls.Add(this.btnCameraReset);
            this.gbxMain.Controls.Add(this.tbrCameraFPlane);
            this.gbxMain.Controls.Add(this.tbrCameraNPlane);
            this.gbxMain.Controls.Add(this.tbrCameraAspect);
            this.gbxMain.Controls.Add(this.tbrCameraViewAngle);
            this.gbxMain.Controls.Add(this.cbxCameraCreateKey);
            this.gbxMain.Controls.Add(this.cbxControl);
            this.gbxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(200, 176);
            this.gbxMain.TabIndex = 80;
            this.gbxMain.TabStop = false;
            this.gbxMain.Text = "Camera  Setting  Key";
            // 
            // lblCameraFPlane
            // 
            this.lblCameraFPlane.Enabled = false;
            this.lblCameraFPlane.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCameraFPlane.Location = new System.Drawing.Point(16, 128);
            this.lblCameraFPlane.Name = "lblCameraFPlane";
            this.lblCameraFPlane.Size = new System.Drawing.Size(64, 16);
            this.lblCameraFPlane.TabIndex = 107;
            this.lblCameraFPlane.Text = "far plane";
            this.lblCameraFPlane.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCameraNPlane
            // 
            this.lblCameraNPlane.Enabled = false;
            this.lblCameraNPlane.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCameraNPlane.Location = new System.Drawing.Point(16, 104);
            this.lblCameraNPlane.Name = "lblCameraNPlane";
            this.lblCameraNPlane.Size = new System.Drawing.Size(64, 16);
            this.lblCameraNPlane.TabIndex = 106;
            this.lblCameraNPlane.Text = "near plane";
            this.lblCameraNPlane.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCameraAspect
            // 
            this.lblCameraAspect.Enabled = false;
            this.lblCameraAspect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCameraAspect.Location = new System.Drawing.Point(16, 80);
            this.lblCameraAspect.Name = "lblCameraAspect";
            this.lblCameraAspect.Size = new System.Drawing.Size(64, 16);
            this.lblCameraAspect.TabIndex = 105;
            this.lblCameraAspect.Text = "aspect ratio";
            this.lblCameraAspect.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCameraViewAngle
            // 
            this.lblCameraViewAngle.Enabled = false;
            this.lblCameraViewAngle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCameraViewAngle.Location = new System.Drawing.Point(16, 56);
            this.lblCameraViewAngle.Name = "lblCameraViewAngle";
            this.lblCameraViewAngle.Size = new System.Drawing.Size(64, 16);
            this.lblCameraViewAngle.TabIndex = 104;
            this.lblCameraViewAngle.Text = "zoom";
            this.lblCameraViewAngle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCameraReset
            // 
            this.btnCameraReset.Enabled = false;
            this.btnCameraReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCameraReset.Location = new System.Drawing.Point(64, 24);
            this.btnCameraReset.Name = "btnCameraReset";
            this.btnCameraReset.Size = new System.Drawing.Size(57, 23);
            this.btnCameraReset.TabIndex = 103;
            this.btnCameraReset.Text = "Reset";
            // 
            // tbrCameraFPlane
            // 
            this.tbrCameraFPlane.Enabled = false;
            this.tbrCameraFPlane.LargeChange = 1;
            this.tbrCameraFPlane.Location = new System.Drawing.Point(80, 128);
            this.tbrCameraFPlane.Maximum = 50;
            this.tbrCameraFPlane.Minimum = -50;
            this.tbrCameraFPlane.Name = "tbrCameraFPlane";
            this.tbrCameraFPlane.Size = new System.Drawing.Size(117, 45);
            this.tbrCameraFPlane.SmallChange = 10;
            this.tbrCameraFPlane.TabIndex = 102;
            this.tbrCameraFPlane.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // tbrCameraNPlane
            // 
            this.tbrCameraNPlane.Enabled = false;
            this.tbrCameraNPlane.LargeChange = 1;
            this.tbrCameraNPlane.Location = new System.Drawing.Point(80, 104);
            this.tbrCameraNPlane.Maximum = 50;
            this.tbrCameraNPlane.Minimum = -50;
            this.tbrCameraNPlane.Name = "tbrCameraNPlane";
            this.tbrCameraNPlane.Size = new System.Drawing.Size(117, 45);
            this.tbrCameraNPlane.SmallChange = 10;
            this.tbrCameraNPlane.TabIndex = 101;
            this.tbrCameraNPlane.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // tbrCameraAspect
            // 
            this.tbrCameraAspect.Enabled = false;
            this.tbrCameraAspect.LargeChange = 1;
            this.tbrCameraAspect.Location = new System.Drawing.Point(80, 80);
            this.tbrCameraAspect.Maximum = 50;
            this.tbrCameraAspect.Minimum = -50;
            this.tbrCameraAspect.Name = "tbrCameraAspect";
            this.tbrCameraAspect.Size = new System.Drawing.Size(117, 45);
            this.tbrCameraAspect.SmallChange = 10;
            this.tbrCameraAspect.TabIndex = 100;
            this.tbrCameraAspect.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // tbrCameraViewAngle
            // 
            this.tbrCameraViewAngle.Enabled = false;
            this.tbrCameraViewAngle.LargeChange = 1;
            this.tbrCameraViewAngle.Location = new System.Drawing.Point(80, 56);
            this.tbrCameraViewAngle.Maximum = 50;
            this.tbrCameraViewAngle.Minimum = -50;
            this.tbrCameraViewAngle.Name = "tbrCameraViewAngle";
            this.tbrCameraViewAngle.Size = new System.Drawing.Size(117, 45);
            this.tbrCameraViewAngle.SmallChange = 10;
            this.tbrCameraViewAngle.TabIndex = 99;
            this.tbrCameraViewAngle.TickStyle = System.Windows.Forms.TickStyle.None;
            // 
            // cbxCameraCreateKey
            // 
            this.cbxCameraCreateKey.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCameraCreateKey.AutoCheck = false;
            this.cbxCameraCreateKey.Enabled = false;
            this.cbxCameraCreateKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCameraCreateKey.Image = ((System.Drawing.Image)(resources.GetObject("cbxCameraCreateKey.Image")));
            this.cbxCameraCreateKey.Location = new System.Drawing.Point(152, 24);
            this.cbxCameraCreateKey.Name = "cbxCameraCreateKey";
            this.cbxCameraCreateKey.Size = new System.Drawing.Size(28, 24);
            this.cbxCameraCreateKey.TabIndex = 98;
            this.cbxCameraCreateKey.TabStop = false;
            this.cbxCameraCreateKey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxControl
            // 
            this.cbxControl.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxControl.AutoCheck = false;
            this.cbxControl.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxControl.ImageIndex = 0;
            this.cbxControl.ImageList = this.imageListTwoshotsG4;
            this.cbxControl.Location = new System.Drawing.Point(5, 24);
            this.cbxControl.Name = "cbxControl";
            this.cbxControl.Size = new System.Drawing.Size(24, 24);
            this.cbxControl.TabIndex = 8;
            this.cbxControl.TabStop = false;
            // 
            // imageListTwoshotsG4
            // 
            this.imageListTwoshotsG4.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG4.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG4.ImageStream")));
            this.imageListTwoshotsG4.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // CameratSettingControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "CameratSettingControl";
            this.Size = new System.Drawing.Size(200, 176);
            this.gbxMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbrCameraFPlane)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbrCameraNPlane)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbrCameraAspect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbrCameraViewAngle)).EndInit();
            this.ResumeLayout(false);

            }
        #endregion

        private void Activation_Click(object sender, EventArgs e)
        {
            if (activate != null) activate();
        }

        private void btnCameraReset_Click(object sender, System.EventArgs e)
        {
            // Setting Value from code does not raise the TrackBar Scroll event, so the scroll
            // handler is called directly afterwards to pass the reset on to the owner.
            tbrCameraViewAngle.Value = 0;
            tbrCameraAspect.Value = 0;
            tbrCameraNPlane.Value = 0;
            tbrCameraFPlane.Value = 0;

            TrackBar_Scrolled(null, null);
        }

        private void BtnCreateKey_Click(object sender, EventArgs e)
        {
            if (createKey != null) createKey();
        }

        public void TrackBar_Scrolled(object sender, EventArgs e)
        {
            if (onTrackBarScrll != null) onTrackBarScrll();
        }

        private void TrackBar_GotFocused(object sender, EventArgs e)
        {
            // Save a current value of each track bar when the user start moving each slider in the form by mouse left button.
            tbrAngleValSave = tbrCameraViewAngle.Value;
            tbrAspectValSave = tbrCameraAspect.Value;
            tbrNPlaneValSave = tbrCameraNPlane.Value;
            tbrFPlaneValSave = tbrCameraFPlane.Value;

            // The snapshot is taken before the temporary key is recorded, so LostFocus can later
            // tell whether anything changed.
            if (recordTemporaryKeyForUndo != null) recordTemporaryKeyForUndo();
        }

        private void TrackBar_LostFocused(object sender, EventArgs e)
        {
            // Confirm the temporary key for undo when any track bar value differs from the saved one
            if ((tbrAngleValSave != tbrCameraViewAngle.Value) ||
                (tbrAspectValSave != tbrCameraAspect.Value) ||
                (tbrNPlaneValSave != tbrCameraNPlane.Value) ||
                (tbrFPlaneValSave != tbrCameraFPlane.Value))
            {
                // If every bar is back where it was when focus arrived, the temporary key is left
                // unconfirmed.
                if (confirmTemporaryKeyRecordForUndo != null) confirmTemporaryKeyRecordForUndo();
            }
        }

        /// <summary>
        /// Each value is mapped against its own default and bounds, so the bars show how far the
        /// camera is from its defaults.
        /// </summary>
        public void SetTrackBarByCameraSettings(float eyeViewAngleCurrent, float fAspectCurrent, float nearViewPlanePosCurrent, float farViewPlanePosCurrent)
        {
            SetTrackBarValue(eyeViewAngleCurrent, eyeViewAngleDefault, eyeViewAngleMin, eyeViewAngleMax, tbrCameraViewAngle);
            SetTrackBarValue(fAspectCurrent, fAspectDefault, fAspectMin, fAspectMax, tbrCameraAspect);
            SetTrackBarValue(nearViewPlanePosCurrent, nearPlaneDefault, nearPlaneMin, nearPlaneMax, tbrCameraNPlane);
            SetTrackBarValue(farViewPlanePosCurrent, farPlaneDefault, farPlaneMin, farPlaneMax, tbrCameraFPlane);
        }

        private void SetTrackBarValue(float currentVal, float defaultVal, float minVal, float maxVal, TrackBar tbr)
        {
            int tbrVal = 0;

            if (currentVal < defaultVal)
            {
                // Below the default, the distance is scaled onto Minimum (-50), which gives a
                // negative result; subtracting 0.5 before the cast, which truncates toward zero,
                // rounds to the nearest step. For an aspect of 0.55 this gives (1 - 0.55) * -50 /
                // 0.9 = -25, minus 0.5 is -25.5, cast to -25.
                tbrVal = (int)((defaultVal - currentVal) * tbr.Minimum / (defaultVal - minVal) - 0.5f);
            }
            else
            {
                // At or above the default, the distance is scaled onto Maximum (50) and 0.5 is
                // added to round. For an aspect of 50.5 this gives 49.5 * 50 / 99 = 25, plus 0.5
                // is 25.5, cast to 25. A value past minVal or maxVal gives a result outside
                // -50..50, which is handed on as it is.
                tbrVal = (int)((currentVal - defaultVal) * tbr.Maximum / (maxVal - defaultVal) + 0.5f);
            }

            My3DUtil.SetTrackBarValue(tbrVal, tbr);
        }

        /// <summary>
        /// The inverse of SetTrackBarByCameraSettings, exact up to the rounding to whole steps.
        /// </summary>
        public void ExtractStepValuesFromControls(out float eyeViewAngle, out float fAspect, out float nearViewPlanePos, out float farViewPlanePos)
        {
            eyeViewAngle = ExtractValueFromTrackBar(eyeViewAngleDefault, eyeViewAngleMin, eyeViewAngleMax, tbrCameraViewAngle);
            fAspect = ExtractValueFromTrackBar(fAspectDefault, fAspectMin, fAspectMax, tbrCameraAspect);
            nearViewPlanePos = ExtractValueFromTrackBar(nearPlaneDefault, nearPlaneMin, nearPlaneMax, tbrCameraNPlane);
            farViewPlanePos = ExtractValueFromTrackBar(farPlaneDefault, farPlaneMin, farPlaneMax, tbrCameraFPlane);
        }

        private float ExtractValueFromTrackBar(float defaultVal, float minVal, float maxVal, TrackBar tbr)
        {
            float currentVal = 0.0f;

            if (tbr.Value < 0)
            {
                // Value and Minimum are both negative, so their ratio lies between 0 and 1. For an
                // aspect bar at -25 this gives 1 - 0.9 * -25 / -50 = 0.55, and at -50 it gives
                // minVal exactly.
                currentVal = defaultVal - (defaultVal - minVal) * tbr.Value / tbr.Minimum;
            }
            else
            {
                // Value 0 takes this branch and yields defaultVal; Value 50 yields maxVal, for
                // example a far plane of 100000.
                currentVal = defaultVal + (maxVal - defaultVal) * tbr.Value / tbr.Maximum;
            }

            return currentVal;
        }

        #region Reset track bar when it is corresponding to the current position.

        void ResetTrackBar(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only a right press on a bar that is off its centre does anything; it returns that
            // bar to its default.
            if ((e.Button == System.Windows.Forms.MouseButtons.Right) && (((TrackBar)sender).Value != 0))
            {
                ((TrackBar)sender).Value = 0;

                // Runs the same record, notify and confirm sequence as a drag, but in one step, so
                // the reset can be undone; the direct scroll call is needed because setting Value
                // does not raise Scroll.
                if(recordTemporaryKeyForUndo != null) recordTemporaryKeyForUndo();
                TrackBar_Scrolled(null, null);
                if (confirmTemporaryKeyRecordForUndo != null) confirmTemporaryKeyRecordForUndo();
            }
        }

        #endregion
    }
}
