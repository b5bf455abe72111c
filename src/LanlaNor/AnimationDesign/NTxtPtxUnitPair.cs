/*
 * Pairs a text box, wrapped in a NumericalTextBox, with a picture box that acts as a drag handle,
 * so a number can be typed, dragged vertically, or stepped with the mouse wheel over the text box.
 * Typed values are clamped to minValue/maxValue when editing ends, while drags and wheel steps go
 * through Scale. Callers hook in through four delegates: priorValueChanged before a change begins,
 * onValueChanged after each step, onValueChangedOnSlideFinished when a drag or typed edit ends,
 * and initializeValue to seed a zero value mid-drag. Every instance shows the same static bitmap
 * in its picture box.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public partial class NTxtPtxUnitPair
    {
        public bool angleOnly = false;
        public bool ptxMouseDisabled = false;
        private NumericalTextBox ntxt;
        private TextBox txt;
        private PictureBox ptx;
        public delegate void OnValueChanged();
        public delegate void OnValueChangedOnSlideFinished();
        public delegate void InitializeValue(NTxtPtxUnitPair sender, int drag);
        public delegate void PriorValueChanged();
        public OnValueChanged onValueChanged;
        public OnValueChangedOnSlideFinished onValueChangedOnSlideFinished;
        public InitializeValue initializeValue;
        public PriorValueChanged priorValueChanged;

        /// <summary>
        /// Shared by all instances and filled by the first SetPictureImage call that finds an
        /// image, so later picture boxes reuse one bitmap.
        /// </summary>
        static Bitmap bmpPtx;
        /// <summary>
        /// Does nothing when the picture box has no image, so an empty control never receives the
        /// shared bitmap.
        /// </summary>
        public static void SetPictureImage(PictureBox ptx)
        {
            if (ptx.Image != null)
            {
                if (bmpPtx == null)
                {
                    // For a dark colour scheme the first image is inverted once, and every later
                    // control gets that inverted copy.
                    if (GraphicForm.IsDarkScheme)
                    {
                        bmpPtx = MyCheckButton.CreateInverseBitmap((Bitmap)ptx.Image, true, false);
                    }
                    else
                    {
                        bmpPtx = (Bitmap)ptx.Image;
                    }
                }
                else
                {
                    // On later calls the control's own image is released before the shared bitmap
                    // replaces it.
                    ptx.Image.Dispose();
                }
                ptx.Image = bmpPtx;
            }
        }

        public bool pureNumericalOnly
        {
            set
            {
                this.ntxt.pureNumericalOnly = value;
            }
        }

        public bool allowNegative
        {
            set
            {
                this.ntxt.allowNegative = value;
            }
        }

        /// <summary>
        /// Typed values are clamped to both bounds, but the angle branch of Scale applies only
        /// maxValue.
        /// </summary>
        public float maxValue = float.MaxValue;
        public float minValue = float.MinValue;
        public float Value
        {
            get
            {
                return ntxt.Value;
            }
            set
            {
                ntxt.Value = value;
            }
        }

        /// <summary>
        /// Fraction of change per pixel of drag, as used by the ratio branch of Scale.
        /// </summary>
        float percentInternal = 0;
        /// <summary>
        /// パーセントを1.0にすると、1000000倍とか高速で変化する。
        /// </summary>
        private float percent
        {
            get
            {
                // In fine mode the step is scaled down or up, e.g. percentInternal 0.01 with
                // fineTransformNavigateSpeed 0.1 gives 0.001 per pixel.
                if (AbstractGraphicWindow.IsFineTransformingFlagOn)
                {
                    return AbstractGraphicWindow.fineTransformNavigateSpeed * percentInternal;
                }
                return percentInternal;
            }
            set 
            {
                percentInternal = value;
            }
        }
        /// <summary>
        /// When set, each non-zero Scale call adds or subtracts exactly 0.01, whatever the pixel
        /// distance.
        /// </summary>
        public bool isPureOnePercentScaleAdd = false;

        /// <summary>
        /// Passes null for the slide-finished and initialize callbacks, so drags raise only
        /// onValueChanged.
        /// </summary>
        public NTxtPtxUnitPair(AnimationDesignForm mainForm, TextBox txt, PictureBox ptx, OnValueChanged onValueChanged, float percent, float defualtValue)
            : this(mainForm, txt, ptx, onValueChanged, null, percent, defualtValue, null)
        {
        }

        private AnimationDesignForm mainForm;
        public NTxtPtxUnitPair(AnimationDesignForm mainForm, TextBox txt, PictureBox ptx, OnValueChanged onValueChanged, OnValueChangedOnSlideFinished onValueChangedOnSlideFinished, float percent, float defualtValue, InitializeValue initializeValue)
        {
            // Runs before the fields are set, because it only swaps the control's image.
            SetPictureImage(ptx);

            this.mainForm = mainForm;
            this.ntxt = new NumericalTextBox(txt, mainForm);
            // The value starts at 0; this matters because a zero value is what lets
            // initializeValue run during a drag.
            this.ntxt.Value = 0;
            this.ntxt.onExitWithValueChanged += 
                new NumericalTextBox.OnExitWithValueChanged(OnExitWithValueChanged);
            this.ntxt.beforeValueChanged += new NumericalTextBox.BeforeValueChanged(BeforeValueChanged);

            this.txt = txt;
            this.txt.BorderStyle = BorderStyle.FixedSingle;
            this.ptx = ptx;
            this.ptx.SizeMode = PictureBoxSizeMode.StretchImage;
            this.onValueChanged = onValueChanged;
            this.onValueChangedOnSlideFinished = onValueChangedOnSlideFinished;
            this.initializeValue = initializeValue;
            this.percent = percent;
            
            this.txt.MouseWheel += new MouseEventHandler(ctrl_MouseWheel);
            this.ptx.MouseDown += new MouseEventHandler(ptx_MouseDown);
            this.ptx.MouseMove += new MouseEventHandler(ptx_MouseMove);
            this.ptx.MouseUp += new MouseEventHandler(ptx_MouseUp);
            this.txt.KeyDown += new KeyEventHandler(txt_KeyDown);
        }

        void txt_KeyDown(object sender, KeyEventArgs e)
        {
            // End or Return moves focus from the text box to the picture box.
            if (e.KeyCode == Keys.End || e.KeyCode == Keys.Return)
            {
                this.ptx.Focus();
            }
        }

        /// <summary>
        /// 小数点以下をいくつ表示するかを決める。
        /// </summary>
        public void SetPresentDecimalPlaces(int val)
        {
            ntxt.SetPresentDecimalPlaces(val);
        }

        void OnExitWithValueChanged(NumericalTextBox ntxt, float val)
        {
            // Typed input outside the range is clamped here, before both callbacks fire, so
            // listeners always see a value within range.
            if (val > maxValue)
            {
                this.Value = maxValue;
            }
            else if (val < minValue)
            {
                this.Value = minValue;
            }

            if (this.onValueChanged != null)
            {
                this.onValueChanged();
            }
            if (this.onValueChangedOnSlideFinished != null)
            {
                this.onValueChangedOnSlideFinished();
            }
        }

        /// <summary>
        /// Adapter that drops the NumericalTextBox arguments and forwards to the parameterless
        /// overload.
        /// </summary>
        private void BeforeValueChanged(NumericalTextBox ntxt, float val, ReferenceFloat valPrev)
        {
            BeforeValueChanged();
        }

        private void BeforeValueChanged()
        {
            if (priorValueChanged != null)
            {
                priorValueChanged();
            }
        }

        /// <summary>
        /// Set by the first moving step of a drag and cleared on mouse down and mouse up, so the
        /// slide-finished callback fires only if the drag changed something.
        /// </summary>
        bool valueChangedOnSlide = false;

        /// <summary>
        /// マウスホイールのスクロール時の応答
        /// </summary>
        void ctrl_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel up gives -10, which raises the value as if the handle were dragged 10 pixels
            // up.
            Scale(e.Delta > 0 ? -10 : 10);
        }

        /// <summary>
        /// yDif is a pixel distance where negative means upward, and upward always increases the
        /// value. Zero is ignored.
        /// </summary>
        public void Scale(int yDif)
        {
            if (yDif != 0)
            {
                if (angleOnly)
                {
                    // One degree per pixel in radians, e.g. yDif -10 adds 10 degrees, about
                    // 0.1745.
                    float dif = -yDif * 1f * (float)Math.PI / 180f;
                    if (AbstractGraphicWindow.IsFineTransformingFlagOn)
                    {
                        dif = -yDif * AbstractGraphicWindow.fineTransformNavigateSpeed * (float)Math.PI / 180f;
                    }
                    float val = Math.Min(this.maxValue, ntxt.Value + dif);
                    if (!ntxt.allowNegative)
                    {
                        // With negatives disallowed, the angle stops at 0 on the way down.
                        val = Math.Max(0, val);
                    }
                    if (val != ntxt.Value)
                    {
                        ntxt.Value = val;
                        if (this.onValueChanged != null)
                        {
                            this.onValueChanged();
                        }
                    }
                }
                else
                {

                    float val = ntxt.Value;
                    if (isPureOnePercentScaleAdd)
                    {
                        // Only the sign of yDif matters here, and the result is clamped to both
                        // bounds.
                        float newVal = Math.Max(minValue, Math.Min(maxValue, -Math.Sign(yDif) * 0.01f + val));
                        ntxt.Value = newVal;
                        if (this.onValueChanged != null)
                        {
                            this.onValueChanged();
                        }
                    }
                    else
                    {
                        // The value is multiplied by (1±percent) once per pixel. For example, val
                        // 2, percent 0.01 and yDif -10 give a ratio of 1.01^10, about 1.105, so
                        // the new value is about 2.21. A value of 0 stays 0 under any ratio.
                        float ratio = 1;
                        if (val > 0)
                        {
                            if (yDif > 0)
                            {
                                float ratioP = (1 - percent);
                                for (int i = 0; i < yDif; i++)
                                {
                                    ratio *= ratioP;
                                }
                            }
                            else
                            {
                                float ratioP = (1 + percent);
                                for (int i = 0; i < -yDif; i++)
                                {
                                    ratio *= ratioP;
                                }
                            }
                        }
                        else if (yDif < 0)
                        {
                            float ratioP = (1 - percent);
                            for (int i = 0; i < -yDif; i++)
                            {
                                ratio *= ratioP;
                            }
                        }
                        else
                        {
                            float ratioP = (1 + percent);
                            for (int i = 0; i < yDif; i++)
                            {
                                ratio *= ratioP;
                            }
                        }

                        try
                        {
                            // The product is clamped to minValue and maxValue before it is stored.
                            float newVal = ratio * val;
                            if (newVal > maxValue)
                            {
                                newVal = maxValue;
                            }
                            else if (newVal < minValue)
                            {
                                newVal = minValue;
                            }
                            ntxt.Value = newVal;
                            if (this.onValueChanged != null)
                            {
                                this.onValueChanged();
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fixed anchor of the drag. The cursor is warped back here after every move, so e.Y minus
        /// this is the distance since the last event.
        /// </summary>
        Point ptxMouseDownPt;
        /// <summary>
        /// Moves by the same amount as each warp, so e.Y minus this stays the total distance
        /// dragged since mouse down.
        /// </summary>
        Point ptxMouseDownPt2;

        void ptx_MouseDown(object sender, MouseEventArgs e)
        {
            if (ptxMouseDisabled)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                // Callers are notified once when a drag starts, not on every move.
                BeforeValueChanged();
                ptxMouseDownPt = new Point(e.X, e.Y);
                ptxMouseDownPt2 = new Point(e.X, e.Y);
                valueChangedOnSlide = false;
            }
        }

        void ptx_MouseMove(object sender, MouseEventArgs e)
        {
            if (ptxMouseDisabled)
            {
                return;
            }
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Capturing the mouse keeps move events coming when the pointer leaves the picture
                // box.
                if (sender is Control && (Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                {
                    ((Control)sender).Capture = true;
                }
                int yDif = e.Y - ptxMouseDownPt.Y;
                int yDif2 = e.Y - ptxMouseDownPt2.Y;
                if (yDif != 0)
                {
                    // A zero value cannot be scaled by a ratio, so once the total drag passes 4
                    // pixels the caller may seed it. The upward-positive distance is passed.
                    if (this.ntxt.Value == 0 && initializeValue != null && Math.Abs(yDif2) > 4)
                    {
                        initializeValue(this, -yDif);
                    }
                    Scale(yDif);
                    valueChangedOnSlide = true;

                    Point orgPt = Cursor.Position;
                    // Example: press at y 50 and move to 53. This gives yDif 3, the cursor jumps
                    // back to 50, and the second anchor becomes 47, so a next move to 52 yields
                    // yDif 2 and a total of 5.
                    Cursor.Position = ((Control)sender).PointToScreen(ptxMouseDownPt);
                    ptxMouseDownPt2 = new Point(
                        ptxMouseDownPt2.X + Cursor.Position.X - orgPt.X,
                        ptxMouseDownPt2.Y + Cursor.Position.Y - orgPt.Y);
                }
            }
        }

        void ptx_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                //マウスによる変更を終了した時に通知する
                if (valueChangedOnSlide)
                {
                    // Fires once per drag that changed the value, after all the onValueChanged
                    // calls of that drag.
                    if (this.onValueChangedOnSlideFinished != null)
                    {
                        this.onValueChangedOnSlideFinished();
                    }
                    valueChangedOnSlide = false;
                }
            }
        }
    }
}
