/*
 * Pairs a numeric input control (a TextBox or a NumericUpDown) with a PictureBox that acts as a
 * drag handle, so that a vertical mouse drag or the wheel changes the number and change callbacks
 * fire. NTxtPair scales raw TextBox text by a compounding factor. NTxtUnitPair wraps a
 * NumericalTextBox: with a graphic window it turns pixel movement into additive world-space
 * increments, optionally snapped to a step, and without one it scales linearly. NudPtxPair drives
 * a NumericUpDown by a percentage or by its Increment and sends every change through Apply. Each
 * drag handler captures the mouse and puts the cursor back at the press point after each change,
 * so every move event measures only the new movement.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Edits a float held as TextBox text. Key filtering limits the digits, the picture box and
    /// wheel scale the value, and onValueChanged fires when the text differs from the value read
    /// when focus was gained.
    /// </summary>
    public class NTxtPair
    {
        public delegate void OnValueChanged();
        public OnValueChanged onValueChanged;

        TextBox txt;
        PictureBox ptx;

        /// <summary>
        /// integerPlaces and decimalPlaces both limit typing and set maxValue. The picture image is
        /// set before any handler is attached.
        /// </summary>
        public NTxtPair(TextBox txt, PictureBox ptx, int integerPlaces, int decimalPlaces, bool allowNegative, OnValueChanged onValueChanged)
        {
            NTxtPtxUnitPair.SetPictureImage(ptx);

            this.txt = txt;
            this.txt.BorderStyle = BorderStyle.FixedSingle;
            this.ptx = ptx;
            this.ptx.SizeMode = PictureBoxSizeMode.StretchImage;

            this.integerPlaces = integerPlaces;
            this.decimalPlaces = decimalPlaces;
            this.allowNegative = allowNegative;

            this.onValueChanged = onValueChanged;

            // Builds the largest typeable literal from the digit counts. For example, 3 and 2 give
            // "999.99", so maxValue becomes 999.99.
            string max = string.Empty;
            if (integerPlaces > 0)
            {
                for (int i = 0; i < integerPlaces; i++)
                {
                    max = max + "9";
                }
            }
            if (decimalPlaces > 0)
            {
                max = max + ".";
                for (int i = 0; i < decimalPlaces; i++)
                {
                    max = max + "9";
                }
            }
            // The string stays empty when both counts are zero or less, and maxValue then keeps
            // float.MaxValue.
            if (max != string.Empty)
            {
                try
                {
                    maxValue = float.Parse(max);
                }
                catch (Exception ex)
                {
                    // A parse failure leaves maxValue at float.MaxValue, and the exception is
                    // shown only when the static debugging flag is on.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    
                }

            }
           
           
            this.txt.KeyPress += new KeyPressEventHandler(txt_KeyPress);
            this.txt.GotFocus += new EventHandler(txt_GotFocus);
            this.txt.LostFocus += new EventHandler(txt_LostFocus);

            this.txt.MouseWheel += new MouseEventHandler(ctrl_MouseWheel);

            this.ptx.MouseWheel += new MouseEventHandler(ctrl_MouseWheel);
            this.ptx.MouseDown += new MouseEventHandler(ptx_MouseDown);
            this.ptx.MouseMove += new MouseEventHandler(ptx_MouseMove);
        }

        int integerPlaces;
        int decimalPlaces;
        bool allowNegative;
        /// <summary>
        /// Exclusive bound on magnitude. Scale drops any result whose absolute value is not below
        /// it instead of clamping it.
        /// </summary>
        float maxValue = float.MaxValue;

        /// <summary>
        /// Baseline read on focus. CheckValueChange compares against it, and Scale does not update
        /// it, so every wheel or drag step whose result differs from the focus-time value fires the
        /// callback again.
        /// </summary>
        float txtValue;

        void txt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keystrokes are accepted or rejected by the shared helper, using this pair's digit
            // limits and sign rule.
            My3DUtil.HandleKeyInputForSingledotDigitTextBox((TextBox)sender, e, integerPlaces, decimalPlaces, allowNegative);

           
        }

        void txt_GotFocus(object sender, EventArgs e)
        {
            // Text that can't be parsed leaves the previous baseline in place.
            try
            {
                txtValue = float.Parse(txt.Text);
            }
            catch
            {
            }
        }

        void txt_LostFocus(object sender, EventArgs e)
        {
            // LostFocus can arrive while a child of the box still holds focus, so the comparison
            // runs only once focus has fully left.
            if (txt.ContainsFocus == false)
            {
                CheckValueChange();
            }
        }

        void CheckValueChange()
        {
            // Text that can't be parsed compares as 0, so clearing the box fires the callback
            // whenever the baseline was non-zero.
            float val=0;
            try
            {
                val = float.Parse(txt.Text);
            }
            catch { }
            // Exact float comparison. Re-typing the same number fires nothing.
            if (val != txtValue)
            {
                if (onValueChanged != null)
                {
                    onValueChanged();
                }
            }
        }

        void ctrl_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel up (positive Delta) maps to -10, which Scale treats as growth. Wheel down
            // shrinks by ten steps.
            Scale(e.Delta > 0 ? -10 : 10);
        }

        Point ptxMouseDownPt;

        /// <summary>
        /// Only a left press sets the anchor that later moves measure from.
        /// </summary>
        void ptx_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ptxMouseDownPt = new Point(e.X, e.Y);
            }
        }

        void ptx_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (sender is Control)
                {
                    // Capture is taken only while the left button is still physically down, so
                    // moves keep arriving after the pointer leaves the small picture box.
                    if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                    {
                        ((Control)sender).Capture = true;
                    }
                }

                // Moving down gives a positive difference, which shrinks the value. Moving up
                // grows it.
                int yDif = e.Y - ptxMouseDownPt.Y;
                if(yDif!=0)
                {
                   
                    Scale(yDif);
                    // Puts the cursor back on the anchor, so the next event reports only fresh
                    // movement.
                    Cursor.Position = ((Control)sender).PointToScreen(ptxMouseDownPt);
                }
            }
            
        }

        
        /// <summary>
        /// Multiplies the text value by a factor compounded once per unit of yDif. In normal mode,
        /// yDif 10 gives 0.99^10 ≈ 0.904, so 100 becomes about 90.44, and yDif -10 gives 1.01^10 ≈
        /// 1.105. A value of 0 stays 0.
        /// </summary>
        void Scale(int yDif)
        {
            if (yDif != 0)
            {
                float scale = 1;

                if (yDif > 0)
                {
                    float percent = 0.99f;
                    // In fine mode the per-step shrink depends on the navigate speed. For example,
                    // a speed of 0.5 gives 0.995 per step.
                    if (AbstractGraphicWindow.IsFineTransformingFlagOn)
                    {
                        percent = 1 - 0.01f * AbstractGraphicWindow.fineTransformNavigateSpeed;
                    }
                    for (int i = 0; i < yDif; i++)
                    {
                        scale *= percent;
                    }
                }
                else
                {
                    // In fine mode growth depends on the navigate speed. In normal mode a fixed
                    // 1.01 per step is used instead.
                    float percent = 1.01f;
                    if (AbstractGraphicWindow.IsFineTransformingFlagOn)
                    {
                        percent = 1 + 0.01f * AbstractGraphicWindow.fineTransformNavigateSpeed;
                    }
                    for (int i = 0; i < -yDif; i++)
                    {
                        scale *= percent;
                    }
                }

                try
                {
                    // If the text can't be parsed, the catch below swallows the exception and
                    // nothing changes.
                    float val = scale * float.Parse(txt.Text);
                    if (Math.Abs(val) < maxValue)
                    {
                        // Formats with a fixed number of decimals, e.g. "f2", then reports through
                        // the same baseline check that focus loss uses.
                        txt.Text = val.ToString("f" + decimalPlaces.ToString());
                        CheckValueChange();
                    }
                }
                catch
                {
                }

            }
        }

    }


    public partial class NTxtUnitPair
    {
        /// <summary>
        /// Holds the real value. Value, ValueFromText and RefreshDisplay all forward here.
        /// </summary>
        public NumericalTextBox ntxt;

        /// <summary>
        /// Called in the fallback drag mode when the value is exactly 0, because multiplicative
        /// scaling can't move away from zero. The int is the upward drag distance.
        /// </summary>
        public delegate void InitializeValue(NTxtUnitPair sender,int drag);
        public delegate void OnValueChanged();
        public delegate void OnValueChanged2(object sender);

        public delegate void OnValueChanged3(object sender,float valOld,float valNew);

        public OnValueChanged onValueChanged;
        public OnValueChanged2 onValueChanged2;
        public OnValueChanged2 onValueChanged3;

        /// <summary>
        /// Optional seeding hook. The constructor stores it, and the picture box drag reads it.
        /// </summary>
        public InitializeValue initializeValue;
        /// <summary>
        /// When set, it supplies the graphic window, turns mouse movement into amounts, and
        /// receives action start, change and finish notices.
        /// </summary>
        public PrimitiveCreator primitiveCreator;


        TextBox txt;
        PictureBox ptx;

        /// <summary>
        /// Turns off step snapping even when the window has a non-zero step.
        /// </summary>
        public bool steppingDisabled;

        BaseGraphicWindow graphicWindowInternal;

        /// <summary>
        /// The primitive creator's window wins whenever a creator is set, and the setter only
        /// stores the fallback. A null result selects the wheel and the linear-scale drag path.
        /// </summary>
        public BaseGraphicWindow graphicWindow
        {
            get
            {
                if (primitiveCreator != null)
                {
                   return primitiveCreator.GetGraphicWindow();
                }
                else
                {
                    return graphicWindowInternal;
                }
            }
            set
            {
                graphicWindowInternal = value;

               
            }
        }

        /// <summary>
        /// Flips the sign of drag movement in the window path only. Scale and the wheel ignore it.
        /// </summary>
        public bool valueDirReversed;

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

        public ReferenceFloat ValueFromText
        {
            get
            {
                return ntxt.ValueFromText;
            }
        }

        /// <summary>
        /// Does nothing when the value is unchanged. Otherwise it sets the value first, then fires
        /// onValueChanged, onValueChanged2 and the creator notice with the old value, in that
        /// order.
        /// </summary>
        public void SetValue(float val)
        {
            if (Value != val)
            {
                float valPrev = Value;
                Value = val;

                if (onValueChanged != null)
                {
                    onValueChanged();
                }
                if (this.onValueChanged2 != null)
                {
                    onValueChanged2(this);
                }

                if (primitiveCreator != null)//because values can be created by code other than through enabling primitive creator
                {
                    primitiveCreator.OnValueChanged(this, valPrev, val);
                }

            }
        }

        /// <summary>
        /// Dereferences graphicWindow, so it is read only on the drag path that has already checked
        /// the window for null.
        /// </summary>
        bool steppingEnabled
        {
            get
            {
                return !steppingDisabled && graphicWindow.moveStepValue != 0;
            }
        }

        float stepValue
        {
            get
            {
                return graphicWindow.moveStepValue;
            }
        }


        bool allowNegative;

        float maxValue = float.MaxValue;

        /// <summary>
        /// Shorter constructors chain to the full one and pass null for each callback they omit.
        /// </summary>
        public NTxtUnitPair(AnimationDesignForm mainForm, TextBox txt, PictureBox ptx, int integerPlaces, int decimalPlaces, bool allowNegative, OnValueChanged onValueChanged)
            : this(mainForm, txt, ptx, integerPlaces, decimalPlaces, allowNegative, onValueChanged, (InitializeValue)null)
        {
        }

        public NTxtUnitPair(AnimationDesignForm mainForm, TextBox txt, PictureBox ptx, int integerPlaces, int decimalPlaces, bool allowNegative, OnValueChanged onValueChanged, InitializeValue initializeValue)
            : this(mainForm, txt, ptx, integerPlaces, decimalPlaces, allowNegative, onValueChanged, null, initializeValue)
        {
        }

        public NTxtUnitPair(AnimationDesignForm mainForm, TextBox txt, PictureBox ptx, int integerPlaces, int decimalPlaces, bool allowNegative, OnValueChanged onValueChanged, OnValueChanged2 onValueChanged2, InitializeValue initializeValue)
            : this(mainForm, txt, ptx, integerPlaces, decimalPlaces, allowNegative, onValueChanged, onValueChanged2, null, initializeValue)
        {
        }

       

        public NTxtUnitPair(AnimationDesignForm mainForm, TextBox txt, PictureBox ptx, int integerPlaces, int decimalPlaces, bool allowNegative, OnValueChanged onValueChanged, OnValueChanged2 onValueChanged2, OnValueChanged3 onValueChanged3, InitializeValue initializeValue)
        {
            NTxtPtxUnitPair.SetPictureImage(ptx);


            // Wraps the given TextBox and starts it at 0 before any handler is attached, so the
            // initial set triggers none of them.
            this.ntxt = new NumericalTextBox(txt, mainForm, decimalPlaces);
            ntxt.Value = 0;

            ntxt.allowNegative = allowNegative;
            // A typed value goes to the primitive creator before it is committed. The plain
            // callbacks fire only when editing is left with a changed value.
            ntxt.beforeValueChanged += new NumericalTextBox.BeforeValueChanged(BeforeValueChanged);
            ntxt.onExitWithValueChanged2 += new NumericalTextBox.OnExitWithValueChanged2(OnExitWithValueChanged);

            this.txt = txt;
            this.allowNegative = allowNegative;
            this.txt.BorderStyle = BorderStyle.FixedSingle;
            this.ptx = ptx;
            this.ptx.SizeMode = PictureBoxSizeMode.StretchImage;

            this.onValueChanged = onValueChanged;
            this.onValueChanged2 = onValueChanged2;
            this.initializeValue = initializeValue;

            // Same max construction as NTxtPair. For example, 2 and 3 give "99.999".
            string max = string.Empty;
            if (integerPlaces > 0)
            {
                for (int i = 0; i < integerPlaces; i++)
                {
                    max = max + "9";
                }
            }
            if (decimalPlaces > 0)
            {
                max = max + ".";
                for (int i = 0; i < decimalPlaces; i++)
                {
                    max = max + "9";
                }
            }
            if (max != string.Empty)
            {
                try
                {
                    maxValue = float.Parse(max);
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }

                }

            }

            // The wheel is hooked on the text box only, and it has an effect only when there is no
            // graphic window.
            this.txt.MouseWheel += new MouseEventHandler(ctrl_MouseWheel);

            this.ptx.MouseDown += new MouseEventHandler(ptx_MouseDown);
            this.ptx.MouseMove += new MouseEventHandler(ptx_MouseMove);
            this.ptx.MouseUp += new MouseEventHandler(ptx_MouseUp);

            this.txt.KeyDown += new KeyEventHandler(txt_KeyDown);
        }

        /// <summary>
        /// End and Return are marked handled and their key presses suppressed, so the text box
        /// never receives them.
        /// </summary>
        void txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.End)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        public void RefreshDisplay()
        {
            this.ntxt.RefreshDisplay();
        }

        /// <summary>
        /// Only typed edits that have a previous value are reported. Each one opens an action
        /// (false marks it as not from a drag) and passes old and new values to the creator.
        /// </summary>
        void BeforeValueChanged(NumericalTextBox ntxt, float val, ReferenceFloat valPrev)
        {
            if (this.primitiveCreator != null)
            {
                if (valPrev != null)
                {
                    this.primitiveCreator.OnActionStart(false);
                    this.primitiveCreator.OnValueChanged(this, valPrev.f, val);
                }
            }
        }

        /// <summary>
        /// Fires the two plain callbacks in order. The value and previous-value arguments are not
        /// used here.
        /// </summary>
        void OnExitWithValueChanged(NumericalTextBox ntxt,float val,bool valIsNull,ReferenceFloat valPrev)
        {
            if (onValueChanged != null)
            {
                onValueChanged();
            }
            if (onValueChanged2 != null)
            {
                onValueChanged2(this);
            }
        }

   

        /// <summary>
        /// With a window present, the wheel does nothing.
        /// </summary>
        void ctrl_MouseWheel(object sender, MouseEventArgs e)
        {
            if (graphicWindow == null)
            {
                Scale(e.Delta > 0 ? -10 : 10);
            }
        }

        Point ptxMouseDownPt;
        Point ptxMouseDownPtScr;

        /// <summary>
        /// Tells a plain click from a drag when the action is finished on mouse up.
        /// </summary>
        bool mouseDragged;

        /// <summary>
        /// A left press resets the per-drag accumulators that ComputeIncreaseValue_Move carries by
        /// ref, records the anchor, and opens a drag action on the creator.
        /// </summary>
        void ptx_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                accumulatedMove = 0;
                performedMove = 0;
                lastScaleReading = 0;
                totalMove = 0;
                ptxMouseDownPt = new Point(e.X, e.Y);
                ptxMouseDownPtScr = ((Control)sender).PointToScreen(new Point(e.X, e.Y));
                mousePt = new Point(e.X, e.Y);

                mouseDragged = false;

                    if (primitiveCreator != null)
                    {
                        primitiveCreator.OnActionStart(true);
                    }
            }
        }

        Point mousePt;
        /// <summary>
        /// accumulatedMove, performedMove and lastScaleReading persist across move events of one
        /// drag and are reset on each left press.
        /// </summary>
        float accumulatedMove;
        float performedMove;

        int lastScaleReading;
        
        /// <summary>
        /// Sum of the increments applied during the current drag.
        /// </summary>
        float totalMove;

        void ptx_MouseMove(object sender, MouseEventArgs e)
        {
           
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                mouseDragged = true;
                if (sender is Control)
                {
                    if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                    {
                        ((Control)sender).Capture = true;
                    }
                }


                if (graphicWindow != null)
                {
                    // Negated so that moving up is positive and raises the value. In fine mode it
                    // is multiplied by the speed, so 4 pixels up at speed 0.5 gives 2.
                    float yDif = -(e.Y - mousePt.Y);
                    if (AbstractGraphicWindow.IsFineTransformingFlagOn)
                    {
                        yDif = yDif * AbstractGraphicWindow.fineTransformNavigateSpeed;
                    }
                    if (yDif != 0)
                    {
                        if (valueDirReversed)
                        {
                            yDif = -yDif;
                        }


                        float increase = 0;
                        if (primitiveCreator != null)
                        {
                            // The creator converts the pixel amount into its own unit.
                            increase = primitiveCreator.ComputeExtrudeAmountFromMouseMove(yDif);
                        }
                        else
                        {
                            AbstractGraphicWindow.PresentTarget target = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget;

                            SlimDX.Vector3 v3EyePt = target.vEyePt;
                            SlimDX.Vector3 v3LookAtPt = target.vEyeLookAtPt;

                            // The dot product of the unit view direction with the eye-to-look-at
                            // vector is the distance to the look-at point.
                            SlimDX.Vector3 eyeDir = (target.vEyeLookAtPt - target.vEyePt);
                            eyeDir.Normalize();

                            SlimDX.Vector3 v3EyeLookAtPt_PiePos = target.vEyeLookAtPt - target.vEyePt;

                            // Treats 22.5 degrees as the vertical half-angle, so this is half the
                            // visible height at the look-at distance.
                            float distPlane2Eye = (float)(Math.Abs(SlimDX.Vector3.Dot(eyeDir, v3EyeLookAtPt_PiePos)) * Math.Tan(Geometry.DegreeToRadian(22.5f)));

                            // World units per pixel times pixels. For example, a distance of 10
                            // gives a half height of about 4.142 and a full height of about 8.284.
                            // With a 600-pixel back buffer that is about 0.0138 per pixel, so a
                            // 5-pixel move adds about 0.069.
                            increase = (2 * distPlane2Eye * yDif) / ((AbstractGraphicWindow)(graphicWindow)).selectedPresentTarget.backBufferHeight;
                        }

                        // A step of 0 means unsnapped movement, used when stepping is disabled or
                        // the window's step is 0.
                        float stepValue_Temp = steppingEnabled ? stepValue : 0;

                        // The helper turns the raw increase into the amount to apply now, using
                        // the step and the by-ref state kept across move events.
                        increase = My3DUtil.ComputeIncreaseValue_Move(increase, stepValue_Temp, ref accumulatedMove, ref performedMove, ref lastScaleReading);
                        totalMove += increase;

                        try
                        {
                            float val = this.Value + increase;

                            // Negative results are clamped to 0 here, while the magnitude limit
                            // below rejects the change instead.
                            if (allowNegative == false)
                            {
                                val=Math.Max(0, val);
                            }

                            if (Math.Abs(val) < maxValue)
                            {
                                float valPrev = Value;

                                ntxt.Value = val;//set value first then call onValueChanged

                                if (onValueChanged != null)
                                {
                                    onValueChanged();
                                }
                                if (this.onValueChanged2 != null)
                                {
                                    onValueChanged2(this);
                                }

                                if (primitiveCreator != null)//because values can be created by code other than through enabling primitive creator
                                {
                                    primitiveCreator.OnValueChanged(this, valPrev, val);
                                }



                            }
                        }
                        catch
                        {

                        }




                        // mousePt is set only on press, so the cursor always returns to the press
                        // point and each move is a fresh delta from it.
                        Cursor.Position = ((Control)sender).PointToScreen(mousePt);

                    }
                }
                else
                {
                    // Fallback without a window. Down is positive, and after the sign flip in
                    // Scale it always lowers the signed value.
                    int yDif = e.Y - ptxMouseDownPt.Y;
                    if (yDif != 0)
                    {
                        // Zero can't be scaled, so the hook gets the upward distance to seed a
                        // starting value before Scale runs.
                        if (this.ntxt.Value == 0)
                        {
                            if (this.initializeValue != null)
                            {
                                initializeValue(this, -yDif);
                            }
                        }
                        Scale(yDif);
                        Cursor.Position = ((Control)sender).PointToScreen(ptxMouseDownPt);
                    }
                }
            }
           
        }


        void ptx_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (primitiveCreator != null)
                {
                    // Passes true when the button was released without any move, i.e. a click.
                    primitiveCreator.OnActionFinish(!mouseDragged);
                    
                }
            }
        }

        /// <summary>
        /// Linear, not compounded: scale = 1 ± 0.001 per pixel. For example, yDif 10 gives 0.99, so
        /// 50 becomes 49.5. Flipping yDif for negative values makes a downward drag always lower
        /// the signed value.
        /// </summary>
        public void Scale(int yDif)
        {


            if (yDif != 0)
            {
                if (ntxt.Value < 0)
                {
                    yDif = -yDif;
                }

                float scale = 1;


                if (yDif > 0)
                {
                    float percent = 0.999f;



                    if (AbstractGraphicWindow.IsFineTransformingFlagOn)
                    {
                        percent = 1 - 0.001f * AbstractGraphicWindow.fineTransformNavigateSpeed;
                    }

                    // Flooring at 0 keeps the sign from changing. A 1000-pixel downward drag on a
                    // positive value gives scale 0, and the value becomes 0.
                    scale = Math.Max(0, scale + (percent - 1) * Math.Abs(yDif));
                }
                else
                {
                    float percent = 1.001f;
                    if (AbstractGraphicWindow.IsFineTransformingFlagOn)
                    {
                        percent = 1 + 0.001f * AbstractGraphicWindow.fineTransformNavigateSpeed;
                    }

                    // Growth per event is capped at 100 times the current value.
                    scale = Math.Min(100, scale + (percent - 1) * Math.Abs(yDif));
                }

                try
                {
                    // The catch also swallows exceptions thrown by the callbacks and the creator.
                    float val = scale * ntxt.Value;
                    if (Math.Abs(val) < maxValue)
                    {
                        float valOld = Value;

                        ntxt.Value = val;
                        if (onValueChanged != null)
                        {
                            onValueChanged();
                        }
                        if (this.onValueChanged2 != null)
                        {
                            onValueChanged2(this);
                        }

                        if (primitiveCreator != null)//because values can be created by code other than through enabling primitive creator
                        {
                            primitiveCreator.OnValueChanged(this, valOld, val);
                        }
                    }
                }
                catch
                {

                }
               
            }
        }


       

    }


    /// <summary>
    /// Drives a NumericUpDown from a picture box drag, right-click reset, typing or a NudTwin, and
    /// sends every accepted value through Apply.
    /// </summary>
    public class NudPtxPair
    {
        public delegate void OnValueChanged();
        public OnValueChanged onValueChanged;

        /// <summary>
        /// Exists only when adding the twin is allowed and it reports itself valid. Otherwise it
        /// stays null.
        /// </summary>
        private NudTwin nudTwin;


        System.Windows.Forms.NumericUpDown nud;
        /// <summary>
        /// Baseline for the focus-loss comparison. Apply and resets refresh it.
        /// </summary>
        decimal nudValue;
        /// <summary>
        /// Set when a typed change was deferred, so focus loss applies the value even if it matches
        /// the baseline.
        /// </summary>
        bool nudValueModified;


        /// <summary>
        /// Built with the control's initial value and invokes ONNudReset when it resets.
        /// </summary>
        NudResetter nudResetter;

        PictureBox ptx;

        /// <summary>
        /// Fine mode multiplies the stored percent by the navigate speed. For example, 0.01 at
        /// speed 0.5 gives 0.005.
        /// </summary>
        float percent
        {
            get
            {
                if (AbstractGraphicWindow.IsFineTransformingFlagOn)
                {
                    return AbstractGraphicWindow.fineTransformNavigateSpeed * percentInternal;
                }
                else
                {
                    return percentInternal;
                }
            }
            set
            {
                percentInternal = value;
            }
        }

        bool increaseByTotalPercent;
        bool increaseByIcePercent;

        public bool ptxMouseDisabled;

        float percentInternal;

        /// <summary>
        /// The value a right-click applies, provided it lies within Minimum and Maximum.
        /// </summary>
        decimal defualtValue;

        /// <summary>
        /// Assigning a decimal outside Minimum/Maximum makes the NumericUpDown throw, and assigning
        /// raises ValueChanged.
        /// </summary>
        public float Value
        {
            get
            {
                return (float)nud.Value;
            }
            set
            {
                nud.Value = (decimal)value;
            }
        }

        /// <summary>
        /// While true, typed changes apply at once. While false, they are only flagged until focus
        /// is lost.
        /// </summary>
        bool doActionOnNudValueInput = true;

        LanlaNor.ReferenceDecimal nudValuePrev;

        public NudPtxPair(System.Windows.Forms.NumericUpDown nud, PictureBox ptx, OnValueChanged onValueChanged, bool increaseByTotalPercent, bool increaseByIcePercent, float percent, float defualtValue)
        {
            NTxtPtxUnitPair.SetPictureImage(ptx);

            this.nud = nud;

            if (My3DUtil.CanAddMyNudControl)
            {
                var myNudControl = new NudTwin(nud);
                if (myNudControl.IsValid)
                {
                    nudTwin = myNudControl;
                    nudTwin.valueChanged += new NudTwin.ValueChanged(OnNudTwinValueChaged);
                    nudTwin.reset += new NudTwin.Reset(ResetValue);
                }
            }

            this.ptx = ptx;
            this.ptx.SizeMode = PictureBoxSizeMode.StretchImage;

            this.onValueChanged = onValueChanged;

            nudResetter = new NudResetter(this.nud, (float)this.nud.Value, new NudResetter.OnNudReset(ONNudReset), false);

            this.increaseByTotalPercent = increaseByTotalPercent;
            this.increaseByIcePercent = increaseByIcePercent;
            // Goes through the setter, so the raw percent is stored and fine-mode scaling happens
            // on each read.
            this.percent = percent;
            this.defualtValue = (decimal)defualtValue;

            this.nud.GotFocus += new EventHandler(nud_GotFocus);
            this.nud.LostFocus += new EventHandler(nud_LostFocus);

            this.nud.ValueChanged += new EventHandler(nud_ValueChanged);

            this.nud.KeyDown += new KeyEventHandler(nud_KeyDown);

            this.ptx.MouseDown += new MouseEventHandler(ptx_MouseDown);
            this.ptx.MouseMove += new MouseEventHandler(ptx_MouseMove);

        }

        /// <summary>
        /// Return is marked handled and its key press suppressed, so the NumericUpDown doesn't
        /// receive it.
        /// </summary>
        void nud_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        void nud_GotFocus(object sender, EventArgs e)
        {
            nudValue = nud.Value;
        }

        void nud_LostFocus(object sender, EventArgs e)
        {
            if (nud.ContainsFocus == false)
            {
                // Applies when the value differs from the baseline or a deferred change is
                // pending.
                if (nud.Value != nudValue || nudValueModified)
                {
                    this.Apply(nud.Value);
                }
            }
        }

        /// <summary>
        /// Refreshes the baseline before applying, so the next focus loss sees no change.
        /// </summary>
        void ONNudReset(System.Windows.Forms.NumericUpDown nud)
        {
            nudValue = this.nud.Value;
            Apply(this.nud.Value);
        }

        void nud_ValueChanged(object sender, EventArgs e)
        {
            // Only changes that occur while the control holds focus are treated as input here.
            // Twin changes arrive through OnNudTwinValueChaged when it does not.
            if (nud.ContainsFocus)
            {
                OnNudValueChanged();
            }
        }

        void OnNudValueChanged()
        {
            if (doActionOnNudValueInput)
            {
                Apply(nud.Value);
            }
            else
            {
                nudValueModified = true;
            }
        }

        /// <summary>
        /// Left press sets the drag anchor. Right press applies the default if it is in range and
        /// differs from the current value.
        /// </summary>
        void ptx_MouseDown(object sender, MouseEventArgs e)
        {
            if (ptxMouseDisabled)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                ptxMouseDownPt = new Point(e.X, e.Y);
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (defualtValue >= nud.Minimum && defualtValue <= nud.Maximum)
                {
                    if (nud.Value != defualtValue)
                    {
                        this.Apply(defualtValue);
                    }
                }
            }

        }

        Point ptxMouseDownPt;

        void ptx_MouseMove(object sender, MouseEventArgs e)
        {
            if (ptxMouseDisabled)
            {
                return;
            }

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {

                if (sender is Control)
                {
                    if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
                    {
                        ((Control)sender).Capture = true;
                    }
                }


                // Down is positive and lowers the value. Returning the cursor to the anchor makes
                // each event a fresh delta.
                int yDif = e.Y - ptxMouseDownPt.Y;
                if (yDif != 0)
                {

                    Scale(yDif);
                    Cursor.Position = ((Control)sender).PointToScreen(ptxMouseDownPt);
                }
            }
            
        }


        /// <summary>
        /// Out-of-range results are rejected, not clamped. In total-percent mode the factor
        /// compounds per pixel: percent 0.01 with yDif 5 gives 0.99^5 ≈ 0.951, so 200 becomes about
        /// 190.2. Otherwise each move event shifts by percent × Increment whatever the pixel count,
        /// e.g. 2 × 0.5 = 1.
        /// </summary>
        void Scale(int yDif)
        {


            if (yDif != 0)
            {
                if (increaseByTotalPercent)
                {
                    float scale = 1;

                    if (yDif > 0)
                    {

                        float percent = 1 - this.percent;

                        for (int i = 0; i < yDif; i++)
                        {
                            scale *= percent;
                        }
                    }
                    else
                    {
                        float percent = 1 + this.percent;
                        for (int i = 0; i < -yDif; i++)
                        {
                            scale *= percent;
                        }
                    }

                    try
                    {
                        decimal val = nud.Value;

                        // Despite the name, this is the new value, not a difference.
                        decimal dif = (decimal)scale * val;
                        if (dif >= nud.Minimum && dif <= nud.Maximum)
                        {
                            this.Apply(dif);
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    try
                    {


                        decimal val = nud.Value;
                        decimal dif;

                        if (yDif > 0)
                        {
                            dif = val - (decimal)this.percent * nud.Increment;

                        }
                        else
                        {
                            dif = val + (decimal)this.percent * nud.Increment;
                        }

                        if (dif >= nud.Minimum && dif <= nud.Maximum)
                        {
                            this.Apply(dif);
                        }
                    }
                    catch
                    {

                    }
                }

            }
        }

        /// <summary>
        /// Stores the baseline and clears the deferred flag first, writes the control only when the
        /// value differs, and always fires onValueChanged, even for an unchanged value.
        /// </summary>
        private void Apply(decimal val)
        {
            nudValue = val;
            nudValueModified = false;
            if (nud.Value != val)
            {
                nud.Value = val;
               
            }
            if (onValueChanged != null)
            {
                onValueChanged();
            }
        }

        /// <summary>
        /// Changes from the twin are handled only while the control lacks focus. Focused changes
        /// come through nud_ValueChanged.
        /// </summary>
        private void OnNudTwinValueChaged()
        {
            if (!nud.ContainsFocus)
            {
                OnNudValueChanged();
            }
        }

        private void ResetValue()
        {
            // Uses the resetter, whose callback reapplies the reset value through Apply.
            if (nudResetter != null)
            {
                nudResetter.Reset();
            }
        }
    }
}
