/*
 * Builds a panel of four slider-and-textbox pairs for tweak speed, brush size, brush weight and
 * brush style, and routes their change callbacks into shared state: the static
 * AbstractGraphicWindow.tweakSpeed, the tweak control's weight and brush style, and the brush
 * cursor chosen through tweakOp. Every lookup of that state goes through mainForm, so the
 * constructor's mainForm argument must already hold the graphic window, modelDesigner and
 * vertexModControl it reaches. Mouse-up on any slider closes an enclosing hot box dock panel and
 * redraws all views. The brush style preview is drawn into panelBrushCurve on Paint, scaled
 * against that panel's size right after InitializeComponent. SetSizeEventControl must be called
 * once the control has a parent, so that it then tracks the parent's client area.
 */
using LanlaNor;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using static LanlaNor.AnimationDesign.AnimationDesignGraphicWindow;

namespace LanlaNor.AnimationDesign
{
    public partial class MiscModControl : UserControl
    {
        #region Member Variables
        /// <summary>
        /// Set by each constructor call, so it holds the most recently built instance.
        /// </summary>
        public static MiscModControl miscModControl;
        private AnimationDesignForm mainForm;
        /// <summary>
        /// Read through mainForm on every access rather than cached, so it follows whatever window
        /// the form holds now; the cast throws if that window is not an
        /// AnimationDesignGraphicWindow.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
            }
        }

        public TxtCtrlPair txtCtrlPair_TweakSpeed;
        public TxtCtrlPair txtCtrlPair_BrushSize;
        public TxtCtrlPair txtCtrlPair_BrushWeight;
        public TxtCtrlPair txtCtrlPair_BrushStyle;
        #endregion

        #region Initialization
        public MiscModControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            MiscModControl.miscModControl = this;

            AbstractGraphicWindow.AddToolTipControl(toolTip1);

            // Tweak speed gets tweakSpeed_Min and tweakSpeed_Max, the same bounds
            // OnTweakSpeedValueChanged clamps to.
            this.txtCtrlPair_TweakSpeed = new TxtCtrlPair(this.mainForm, this.txt_TweakSpeed, 1, 2, false, this.panelWeightParent_TweakSpeed, this.panelWeightChild_TweakSpeed, 0, AbstractGraphicWindow.tweakSpeed_Min, AbstractGraphicWindow.tweakSpeed_Max, 1f);
            this.txtCtrlPair_BrushSize = new TxtCtrlPair(this.mainForm, this.txt_BrushSize, 1, 4, false, this.panelWeightParent_BrushSize, this.panelWeightChild_BrushSize, 0, 0f, 1f, float.NaN);
            this.txtCtrlPair_BrushWeight = new TxtCtrlPair(this.mainForm, this.txt_BrushWeight, 1, 3, false, this.panelWeightParent_BrushWeight, this.panelWeightChild_BrushWeight, 0, 0f, 1f, float.NaN);
            this.txtCtrlPair_BrushStyle = new TxtCtrlPair(this.mainForm, this.txt_BrushStyle, 1, 0, false, this.panelWeightParent_BrushStyle, this.panelWeightChild_BrushStyle, 0, 0f, 100f, 50f);

            // Runs before onValueChanged is assigned, so seeding the slider from tweakSpeed cannot
            // write a value back through OnTweakSpeedValueChanged.
            this.UpdateTweakSpeedPresentation();

            // Brush size and brush style react to both typed changes and scrolling; tweak speed
            // and weight are hooked to onValueChanged only.
            this.txtCtrlPair_BrushSize.onValueChanged = OnBrushSizeValueChanged;
            this.txtCtrlPair_BrushSize.onScrolled = OnBrushSizeValueChanged;

            this.txtCtrlPair_TweakSpeed.onValueChanged = OnTweakSpeedValueChanged;

            this.txtCtrlPair_BrushWeight.onValueChanged = OnBrushWeightChanged;

            this.txtCtrlPair_BrushStyle.onValueChanged = OnBrushStyleChanged;
            this.txtCtrlPair_BrushStyle.onScrolled = OnBrushStyleChanged;

            // Captured after InitializeComponent, so it is the designed size; DrawBrushCurveCore
            // divides the current width by this width to scale its drawing.
            this.curvePanelOriginalSize = this.panelBrushCurve.Size;
            this.panelBrushCurve.Paint += panelBrushCurve_Paint;

            // Each bar fill gets the same two steps: blended 25% toward black, then set to
            // brightness 0.65.
            Color c = this.panelWeightChild_TweakSpeed.BackColor;
            c = ColorOperator.Lerp(c, Color.Black, 0.25f);
            c = My3DUtil.GetLinearColorByBrightness(c, 0.65f);
            this.panelWeightChild_TweakSpeed.BackColor = c;

            c = this.panelWeightChild_BrushSize.BackColor;
            c = ColorOperator.Lerp(c, Color.Black, 0.25f);
            c = My3DUtil.GetLinearColorByBrightness(c, 0.65f);
            this.panelWeightChild_BrushSize.BackColor = c;

            c = this.panelWeightChild_BrushWeight.BackColor;
            c = ColorOperator.Lerp(c, Color.Black, 0.25f);
            c = My3DUtil.GetLinearColorByBrightness(c, 0.65f);
            this.panelWeightChild_BrushWeight.BackColor = c;

            c = this.panelWeightChild_BrushStyle.BackColor;
            c = ColorOperator.Lerp(c, Color.Black, 0.25f);
            c = My3DUtil.GetLinearColorByBrightness(c, 0.65f);
            this.panelWeightChild_BrushStyle.BackColor = c;

            // Both the tweak speed and brush style tracks use this handler, which shades the right
            // half of the track.
            this.panelWeightParent_TweakSpeed.Paint += panelWeightParent_TweakSpeed_Paint;
            this.panelWeightParent_BrushStyle.Paint += panelWeightParent_TweakSpeed_Paint;

            // Only these eight panels get the mouse-up handler; labels and textboxes are left out.
            ArrayList sublings = new ArrayList();
            sublings.Add(this.panelWeightParent_TweakSpeed);
            sublings.Add(this.panelWeightChild_TweakSpeed);
            sublings.Add(this.panelWeightParent_BrushSize);
            sublings.Add(this.panelWeightChild_BrushSize);
            sublings.Add(this.panelWeightParent_BrushWeight);
            sublings.Add(this.panelWeightChild_BrushWeight);
            sublings.Add(this.panelWeightParent_BrushStyle);
            sublings.Add(this.panelWeightChild_BrushStyle);

            SetMouseUpCloseHotWindowEvent(this, sublings);   
        }

        /// <summary>
        /// Walks the control tree depth-first from ctrl and subscribes ctrl_MouseUp on each control
        /// found in ctrls; controls added after this call are not covered, and calling it again
        /// subscribes a second time.
        /// </summary>
        private void SetMouseUpCloseHotWindowEvent(Control ctrl, ArrayList ctrls)
        {
            if (ctrls.Contains(ctrl))
            {
                ctrl.MouseUp += ctrl_MouseUp;
            }
            foreach (Control subCtrl in ctrl.Controls)
            {
                SetMouseUpCloseHotWindowEvent(subCtrl, ctrls);
            }
        }

        /// <summary>
        /// Left button acts on every slider; right button only on the tweak speed and brush style
        /// panels. The parent chain is searched for the hot box dock panel, which is closed only if
        /// it is an ancestor, but UpdateAllViews runs either way.
        /// </summary>
        private void ctrl_MouseUp(object sender, MouseEventArgs e)
        {
            bool map = false;
            if(e.Button == MouseButtons.Left)
            {
                map = true;
            }
            else if (e.Button == MouseButtons.Right)
            {
                map = (sender == this.panelWeightParent_TweakSpeed || sender == this.panelWeightChild_TweakSpeed
                    || sender == this.panelWeightParent_BrushStyle || sender == this.panelWeightChild_BrushStyle);
            }
            if(map)
            {
                Control ctrl = this.Parent;
                while (ctrl != null)
                {
                    if (ctrl == this.graphicWindow.modelDesigner.mainForm.hotBoxDockPanel)
                    {
                        this.graphicWindow.modelDesigner.mainForm.CloseHotBoxDockPanel();
                        break;
                    }
                    ctrl = ctrl.Parent;
                }
                this.graphicWindow.UpdateAllViews();
            }
        }


        /// <summary>
        /// Moves the track's brightness 0.075 toward the middle: dark tracks get lighter, light
        /// ones darker. If that lands within 0.0375 of the parent's brightness, it is pushed to
        /// exactly 0.075 from the parent so the half stays visible. Example: track 0.30, parent
        /// 0.38 gives 0.375, which is 0.005 off, so it becomes 0.455.
        /// </summary>
        private void panelWeightParent_TweakSpeed_Paint(object sender, PaintEventArgs e)
        {
            Control senderCtrl = (Control)sender;
            Color parentBgColor = senderCtrl.Parent.BackColor;
            float parentL = parentBgColor.GetBrightness();

            Color bgColor = senderCtrl.BackColor;
            float l = bgColor.GetBrightness();

            float diff = 0.075f;

            if (l < 0.5f)
            {
                l += diff;
                if (Math.Abs(l - parentL) < 0.5f * diff)
                {
                    l = parentL + diff;
                }
            }
            else
            {
                l -= 0.075f;
                if (Math.Abs(l - parentL) < 0.5f * diff)
                {
                    l = parentL - diff;
                }
            }
            bgColor = My3DUtil.GetLinearColorByBrightness(bgColor, l);
            // Integer halving: a 178-wide track is shaded from x 89 with width 89.
            Rectangle rect = new Rectangle(senderCtrl.Width / 2, 0, senderCtrl.Width / 2, senderCtrl.Height);
            using (SolidBrush brush = new SolidBrush(bgColor))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
        }

        #endregion

        #region Event Handlers

        private void panelBrushCurve_Paint(object sender, PaintEventArgs e)
        {
            DrawBrushCurveCore();
        }

        public void UpdateBrushWeightPresentation(float weight)
        {
            this.txtCtrlPair_BrushWeight.Value = weight;
        }

        private void OnBrushWeightChanged()
        {
            this.graphicWindow.modelDesigner.mainForm.vertexModControl.tweakCtrl.SetWeight(txtCtrlPair_BrushWeight.Value);
        }

        public void UpdateTweakSpeedPresentation()
        {
            this.txtCtrlPair_TweakSpeed.Value = AbstractGraphicWindow.tweakSpeed;
        }

        /// <summary>
        /// The stored speed is clamped to the min/max bounds even if the pair hands back a value
        /// outside them.
        /// </summary>
        private void OnTweakSpeedValueChanged()
        {
            AbstractGraphicWindow.tweakSpeed = Math.Max(AbstractGraphicWindow.tweakSpeed_Min, Math.Min(AbstractGraphicWindow.tweakSpeed_Max, this.txtCtrlPair_TweakSpeed.Value));
        }

        /// <summary>
        /// Out-of-range indices are ignored. The slider is rewritten only when its current value
        /// rounds to a different index, so an already matching slider keeps its exact position.
        /// Example: 5 cursors and value 0.6 give 0.6*4+0.5=2.9, index 2; asking for index 3 sets
        /// 0.75. With one cursor the rounded index is always 0, so the division by Count-1 is never
        /// reached.
        /// </summary>
        public void SetBrushCursro(int brushIndex)
        {
            if (brushIndex > -1 && brushIndex < this.graphicWindow.brushCursors.Count)
            {
                BrushCursor bCursor = (BrushCursor)this.graphicWindow.brushCursors[brushIndex];
                this.panelWeightParent_BrushSize.Cursor = bCursor.cursor;
                this.panelWeightChild_BrushSize.Cursor = bCursor.cursor;
                int curActionIndex = Math.Max(0, Math.Min(this.graphicWindow.brushCursors.Count - 1, 
                    ((int)(this.txtCtrlPair_BrushSize.Value * (this.graphicWindow.brushCursors.Count - 1) + 0.5f))));
                if (curActionIndex != brushIndex)
                {
                    this.txtCtrlPair_BrushSize.Value = ((float)brushIndex) / (float)(this.graphicWindow.brushCursors.Count - 1);
                }
            }
        }

        /// <summary>
        /// Same rounding as SetBrushCursro, clamped to the cursor range; with no cursors at all
        /// Math.Max still yields 0, which is passed on.
        /// </summary>
        private void OnBrushSizeValueChanged()
        {
            int brushIndex = Math.Max(0, Math.Min(this.graphicWindow.brushCursors.Count - 1,
                    ((int)(this.txtCtrlPair_BrushSize.Value * (this.graphicWindow.brushCursors.Count - 1) + 0.5f))));
            this.graphicWindow.modelDesigner.tweakOp.SetBrushCursor_FromUI(brushIndex);
        }

        /// <summary>
        /// Copies the tweak control's brush style into the slider and queues a redraw of the
        /// preview.
        /// </summary>
        public void UpdateBrushStylePresentation()
        {
            this.txtCtrlPair_BrushStyle.Value = this.graphicWindow.modelDesigner.mainForm.vertexModControl.tweakCtrl.BrushStyle;
            this.DrawBrushCurve();
        }

        /// <summary>
        /// The slider value is truncated, so 49.7 becomes style 49; the tweak control's own curve
        /// and this preview are both redrawn.
        /// </summary>
        private void OnBrushStyleChanged()
        {
            this.graphicWindow.modelDesigner.mainForm.vertexModControl.tweakCtrl.BrushStyle = (int)this.txtCtrlPair_BrushStyle.Value;
            this.graphicWindow.modelDesigner.mainForm.vertexModControl.tweakCtrl.DrawBrushCurve();
            this.DrawBrushCurve();
        }

        #endregion

        #region Tools

        /// <summary>
        /// Design-time size of panelBrushCurve.
        /// </summary>
        Size curvePanelOriginalSize;
        /// <summary>
        /// Kept between draws and disposed before each new one is created.
        /// </summary>
        Graphics bitmapGraphics;
        /// <summary>
        /// Only invalidates; the actual drawing happens in the Paint handler via
        /// DrawBrushCurveCore.
        /// </summary>
        public void DrawBrushCurve()
        {
            this.panelBrushCurve.Invalidate();
        }

        /// <summary>
        /// Draws through a Graphics from CreateGraphics rather than the Paint event's, and any
        /// exception is swallowed so painting never throws. At the designed width, ratio is 1: the
        /// curve spans x 2 to 22 and y 10 (weight 1) to 30 (weight 0). GetBrushWeight is sampled
        /// from input 1 at the left edge down to 0 at the centre, downLine mirrors it from x 43
        /// back to 23, and a base line is drawn at y 31 from x 2 to 43.
        /// </summary>
        public void DrawBrushCurveCore()
        {
            try
            {
                if (this.bitmapGraphics != null)
                {
                    this.bitmapGraphics.Dispose();
                }
                this.bitmapGraphics = this.panelBrushCurve.CreateGraphics();
                this.bitmapGraphics.Clear(this.panelBrushCurve.BackColor);
                Color curveColor = Color.Black;
                if (this.panelBrushCurve.BackColor.GetBrightness() < 0.4f)
                {
                    curveColor = Color.White;
                }
                curveColor = this.ForeColor;

                float ratio = (float)this.panelBrushCurve.Width / (float)this.curvePanelOriginalSize.Width;

                int startX = (int)(ratio * 2f + 0.5f);
                int startY = (int)(ratio * 10f + 0.5f);
                int height = (int)(ratio * 20f + 0.5f);
                int width = (int)(ratio * 20f + 0.5f);

                Point[] upLine = new Point[width + 1];
                Point[] downLine = new Point[width + 1];
                for (int i = 0; i < width + 1; i++)
                {
                    float weight = SoftSelectionClerk.GetBrushWeight((float)(width - i) / (float)width, this.graphicWindow.modelDesigner.mainForm.vertexModControl.tweakCtrl.BrushStyle);
                    upLine[i] = new Point(startX + i, startY + height - (int)((float)height * weight + 0.5f));
                    downLine[i] = new Point(startX + (int)width - i + width + 1, upLine[i].Y);
                }
                using (Pen curvePen = new Pen(curveColor, 1f))
                {
                    this.bitmapGraphics.DrawLines(curvePen, upLine);
                    this.bitmapGraphics.DrawLines(curvePen, downLine);

                    Point[] bottomLine = new Point[2];
                    bottomLine[0] = new Point(startX, startY + height + 1);
                    bottomLine[1] = new Point(startX + 2 * width + 1, bottomLine[0].Y);
                    this.bitmapGraphics.DrawLines(curvePen, bottomLine);
                }
            }
            catch
            {

            }
        }

        internal Size GetVisualSize()
        {
            return this.Size;
        }
        #endregion

        /// <summary>
        /// Parent must be set, or subscribing throws; the direct call sizes the control at once
        /// instead of waiting for the first resize, and each call adds another subscription.
        /// </summary>
        public void SetSizeEventControl()
        {
            this.Parent.SizeChanged += Parent_SizeChanged;
            this.Parent_SizeChanged(null, null);
        }

        /// <summary>
        /// Fills the parent's client area with a floor of 120 on each side; a 100x300 client gives
        /// 120x300, and gbxMain is matched to that.
        /// </summary>
        private void Parent_SizeChanged(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                this.Size = new Size(Math.Max(120, this.Parent.ClientSize.Width), Math.Max(120, this.Parent.ClientSize.Height));
                this.gbxMain.Size = this.Size;
                this.Parent.PerformLayout();
            }
        }

    }
}
