/*
 * Holds the halo effect key settings panel for AnimationDesignForm. The panel keeps no settings of
 * its own: it reports user actions through three delegate fields, activate, createKey and
 * selectColor. The owner writes stored values in through UpdateUI and reads them back through
 * ExtractDataFromControls, which convert between the 0–20 transparency track bar and a 0–255
 * alpha. SettingButtonEnabled turns all setting widgets on or off at once. Two flags make each
 * drag on a track bar produce a single undo/redo record.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class HaloSettingControl : UserControl
    {
        /// <summary>
        /// Exposes the panel checkbox. The designer sets its AutoCheck to false, so a click never
        /// toggles it, and its checked state is left to whoever handles activate.
        /// </summary>
        public CheckBox ControlCheckBox
        {
            get { return cbxControl; }
        }
        public delegate void Activate();
        public Activate activate;
        public delegate void CreateKey(bool setUndoRedoRecord);
        /// <summary>
        /// The createKey argument says whether the new key gets an undo/redo record. Single actions
        /// pass true; follow-up steps of a track-bar drag pass false.
        /// </summary>
        public CreateKey createKey;
        public delegate Color SelectColor(Color color);
        /// <summary>
        /// selectColor receives the label's current colour and returns the chosen one. Returning
        /// Color.Empty means no change.
        /// </summary>
        public SelectColor selectColor;

        /// <summary>
        /// Set by the first focused value change of the transparency bar and cleared on focus or
        /// mouse press, so only the first step of a drag records undo.
        /// </summary>
        private bool transparencyMoved = false;
        private bool blurStrengthMoved = false;

        private AnimationDesignForm mainForm;
        private AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }

        public HaloSettingControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();

            this.mainForm = mainForm;
            // Registers this panel with the owner through SetShiftFocusControl.
            this.mainForm.SetShiftFocusControl(this);

            //初期状態はオフです
            this.Visible = false;

            cbxControl.Click += new System.EventHandler(this.Activation_Click);
            // Index 0 is chosen before SelectedIndexChanged is wired below, so this selection
            // creates no key.
            cmbxHallowEffectRingWidth.SelectedIndex = 0;
            // The colour swatches start empty while the panel is disabled; SettingButtonEnabled
            // gives them colours when it enables the panel.
            lblHallowEffectStartColor.BackColor = Color.Empty;
            lblHallowEffectEndColor.BackColor = Color.Empty;
            lblHallowEffectStartColor.MouseDown += new MouseEventHandler(ColorLabel_MouseDown);
            lblHallowEffectEndColor.MouseDown += new MouseEventHandler(ColorLabel_MouseDown);
            trbrHallowEffectTransParency.ValueChanged += new EventHandler(Transparency_Changed);
            trbrHallowEffectTransParency.GotFocus += new EventHandler(Transparency_GotFocus);
            trbrHallowEffectTransParency.MouseDown += new MouseEventHandler(Transparency_GotFocus);
            trbrHallowEffectBlurStrength.ValueChanged += new EventHandler(BlurStrength_Changed);
            trbrHallowEffectBlurStrength.MouseDown += new MouseEventHandler(BlurStrength_GotFocus);
            cbxHallowEffectCreateKey.Click += new EventHandler(CreateKey_Click);
            cbxHallowEffectSmallCore.Click += new EventHandler(CoreStyle_Click);
            cbxHallowEffectFacingCamera.Click += new EventHandler(FacingStyle_Click);
            // Bright, ball, ring and ring width share one handler, which creates a key only for
            // the control that holds focus.
            cbxHallowEffectBright.CheckedChanged += new EventHandler(BrightStyle_Changed);
            rdbHallowEffectBall.CheckedChanged += new EventHandler(BrightStyle_Changed);
            rdbHallowEffectRing.CheckedChanged += new EventHandler(BrightStyle_Changed);
            cmbxHallowEffectRingWidth.SelectedIndexChanged += new EventHandler(BrightStyle_Changed);
        }

        public bool SettingButtonEnabled
        {
            set
            {
                lblHallowEffectStartColorLetter.Enabled = value;
                lblHallowEffectStartColor.Enabled = value;
                lblHallowEffectEndColorLetter.Enabled = value;
                lblHallowEffectEndColor.Enabled = value;
                lblHallowEffectTransparency.Enabled = value;
                lblHallowEffectBlurStrength.Enabled = value;
                trbrHallowEffectTransParency.Enabled = value;
                trbrHallowEffectBlurStrength.Enabled = value;
                cbxHallowEffectSmallCore.Enabled = value;
                cbxHallowEffectFacingCamera.Enabled = value;
                cbxHallowEffectCreateKey.Enabled = value;
                cbxHallowEffectBright.Enabled = value;
                rdbHallowEffectBall.Enabled = value;
                rdbHallowEffectRing.Enabled = value;
                cmbxHallowEffectRingWidth.Enabled = value;
                lblHallowEffectRingWidth.Enabled = value;
                // Enabling overwrites the swatches with yellow inner and red outer, replacing any
                // earlier colours. Disabling clears both to Color.Empty.
                if (value)
                {
                    lblHallowEffectStartColor.BackColor = Color.Yellow;
                    lblHallowEffectEndColor.BackColor = Color.Red;
                }
                else
                {
                    lblHallowEffectStartColor.BackColor = Color.Empty;
                    lblHallowEffectEndColor.BackColor = Color.Empty;
                }
            }
        }

        /// <summary>
        /// このコンロトールの__パネル上の__チェックボックスがクリックされたときのタスクです
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Activation_Click(Object sender, EventArgs e)
        {
            if (activate != null) activate();
        }

        private void CreateKey_Click(Object sender, EventArgs e)
        {
            if (createKey != null) createKey(true);
        }
        public void ExtractDataFromControls(out int transParency, out Color startColor, out Color endColor, out bool isSmallCore, out float blurStrength, out bool isEyeFacing, out bool isBright, out bool isBallStyle, out int ringWidth)
        {
            // Maps track-bar positions 0..Maximum to 0..255 with rounding. With Maximum 20, value
            // 10 gives floor(127.5 + 0.5) = 128 and value 20 gives 255.
            transParency = (int)Math.Floor((float)(255 * trbrHallowEffectTransParency.Value) / trbrHallowEffectTransParency.Maximum + 0.5f);
            startColor = lblHallowEffectStartColor.BackColor;
            endColor = lblHallowEffectEndColor.BackColor;
            isSmallCore = cbxHallowEffectSmallCore.Checked;
            blurStrength = (float)trbrHallowEffectBlurStrength.Value;
            isEyeFacing = cbxHallowEffectFacingCamera.Checked;
            isBright = cbxHallowEffectBright.Checked;
            isBallStyle = rdbHallowEffectBall.Checked;
            // ringWidth is the zero-based index, so item "1" yields 0 and item "8" yields 7.
            ringWidth = (int)cmbxHallowEffectRingWidth.SelectedIndex;
        }

        /// <summary>
        /// Inverse of ExtractDataFromControls. The assignments here raise change events, but those
        /// create no key unless the changed control holds focus.
        /// </summary>
        public void UpdateUI(Color hallowColorInner, Color hallowColorOuter, bool isSmallCore, bool isEyeFacing, bool isBright, int ringWidth, bool isBallStyle, float blurStrength)
        {
            // The swatches always show alpha 255; the inner colour's original alpha sets the
            // transparency bar below instead.
            lblHallowEffectStartColor.BackColor = Color.FromArgb(255, hallowColorInner);
            lblHallowEffectEndColor.BackColor = Color.FromArgb(255, hallowColorOuter);
            cbxHallowEffectSmallCore.Checked = isSmallCore;
            cbxHallowEffectFacingCamera.Checked = isEyeFacing;
            cbxHallowEffectBright.Checked = isBright;
            cmbxHallowEffectRingWidth.SelectedIndex = ringWidth;
            // Ball style shows facing camera and hides ring width; ring style does the reverse.
            if (isBallStyle)
            {
                rdbHallowEffectBall.Checked = true;
                cbxHallowEffectFacingCamera.Visible = true;

                //ring widthのリストを隠す
                cmbxHallowEffectRingWidth.Visible = false;
                lblHallowEffectRingWidth.Visible = false;

            }
            else
            {
                rdbHallowEffectRing.Checked = true;

                cbxHallowEffectFacingCamera.Visible = false;

                //ring widthのリストを表示
                cmbxHallowEffectRingWidth.Visible = true;
                lblHallowEffectRingWidth.Visible = true;
            }

            // Rounds blur to the nearest integer, so 2.6 becomes floor(3.1) = 3.
            My3DUtil.SetTrackBarValue((int)Math.Floor(blurStrength + 0.5f), this.trbrHallowEffectBlurStrength);
            // Converts alpha back to a bar position. With A = 128 and Maximum 20, floor(10.04 +
            // 0.5) = 10, so the value round-trips 10 → 128 → 10.
            My3DUtil.SetTrackBarValue((int)Math.Floor((float)hallowColorInner.A / 255 * this.trbrHallowEffectTransParency.Maximum + 0.5f), this.trbrHallowEffectTransParency);//透明度のスレッドバーを動かしてる
        }
        private void BrightStyle_Changed(Object sender, EventArgs e)
        {
            // Switching radio buttons raises CheckedChanged on both, and only the focused one
            // passes this test, giving one key per switch.
            if (((Control)sender).Focused) createKey(true);  //キーを生成
            //Eventプロパティへのhandler割り当て時にEventが発生する時がある。
        }
        private void CoreStyle_Click(Object sender, EventArgs e)
        {
            //クリック自体がメソッドの発火条件
            createKey(true);
        }
        private void FacingStyle_Click(Object sender, EventArgs e)
        {
            createKey(true);
        }

        /// <summary>
        /// Both colour labels share this handler; startColorLabelSender is whichever label was
        /// pressed.
        /// </summary>
        private void ColorLabel_MouseDown(Object sender, MouseEventArgs e)
        {
            Label startColorLabelSender = (Label)sender;
            if (selectColor != null)
            {
                Color receivedColor = selectColor(startColorLabelSender.BackColor);
                // An empty colour from selectColor leaves both the label and the keys untouched.
                if (receivedColor != Color.Empty)
                {
                    startColorLabelSender.BackColor = receivedColor;
                    createKey(true);  //キーを生成
                }
            }
        }

        private void Transparency_Changed(Object sender, EventArgs e)
        {
            if (((Control)sender).Focused)
            {//Focusedはイベントのオブジェクトの属性#bool
                if (!transparencyMoved)
                {
                    transparencyMoved = true;
                    createKey(true);  //最初はキーを生成
                }
                else
                {
                    // Later steps of the same drag update the key without adding undo records, so
                    // the whole drag undoes as one step.
                    createKey(false); //Undo/Redo履歴を記録しない
                }
            }
        }
        private void Transparency_GotFocus(Object sender, EventArgs e)
        {
            transparencyMoved = false;
        }

        private void BlurStrength_Changed(Object sender, EventArgs e)
        {
            if (((Control)sender).Focused)
            {
                if (!blurStrengthMoved)
                {
                    blurStrengthMoved = true;
                    createKey(true);  //最初はキーを生成
                }
                else
                {
                    createKey(false); //Undo/Redo履歴を記録しない
                }
            }
        }
        /// <summary>
        /// Only mouse presses clear blurStrengthMoved, since no GotFocus handler is attached to
        /// this bar.
        /// </summary>
        private void BlurStrength_GotFocus(Object sender, MouseEventArgs e)
        {
            blurStrengthMoved = false;
        }
    }
}
