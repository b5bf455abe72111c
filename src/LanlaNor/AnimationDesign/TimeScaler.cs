/*
 * Draws a time ruler, a sliding read head and four rows of key marks inside the form's bottom
 * control group, and turns mouse presses there into selecting, moving and copying animation steps.
 * Drawing is buffered in three layers: a base bitmap holds the static ruler, it is copied into a
 * working bitmap for full redraws, and a separate lower-part bitmap with the keys and read head is
 * redrawn alone when only those change. The nested BaseKeys subclasses each build Key marks from a
 * different step container (position, frame, effect, tween), while the shared BaseKeys code keeps
 * selection, moving keys and copy outlines from mouse down to mouse up. On release the subclass
 * edits the steps, confirms the undo record, rebuilds its keys and reruns the character to the
 * current scale.
 */
using Font = System.Drawing.Font;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign {
    public partial class TimeScaler {
        /// <summary>
        /// Owning window. It supplies the main form, the selected character and frame, the
        /// animation rerun calls, and the canDrawTimeSlider switch that gates drawing and every
        /// mouse handler in this class.
        /// </summary>
        public AnimationDesignGraphicWindow graphicWindow;
        /// <summary>
        /// Graphics on the bottom control group; every finished bitmap reaches the screen through
        /// it. SetupBasicScaleDrawingData disposes and recreates it.
        /// </summary>
        private Graphics graphics;
        /// <summary>
        /// Background for the ruler bitmap and the lower-part bitmap when they are cleared.
        /// </summary>
        Color backColor = Color.FromArgb(240, 240, 240);
        Cursor keyCursor;
        Cursor keyIncludeCursor;
        /// <summary>
        /// Cursor chosen by the last hover over the scale; BaseKeys puts it back on mouse down so a
        /// press keeps the hover cursor.
        /// </summary>
        Cursor currenCursor;
        private bool canDraw = false;

        /// <summary>
        /// Static ruler (frame, line, ticks, labels). It is rendered once per layout and afterwards
        /// only copied, so frequent redraws do not render the tick labels again.
        /// </summary>
        public Bitmap bitmapBase;
        private Graphics bitmapGraphicsBase;
        /// <summary>
        /// Working image. Each full redraw starts by copying bitmapBase into it, which also wipes a
        /// previous selection rectangle.
        /// </summary>
        private Bitmap bitmap;
        private Graphics bitmapGraphics;
        /// <summary>
        /// Control position where the working bitmap is drawn. It equals the top-left of scaleRect,
        /// so subtracting it turns control coordinates (mouse, key rectangles) into bitmap
        /// coordinates.
        /// </summary>
        public Point bitmapPt;
        /// <summary>
        /// Area in control coordinates covered by ruler, key rows and slide button; key presses and
        /// hovers outside it are ignored.
        /// </summary>
        private Rectangle scaleRect;

        private bool canDrawLowerPart = false;
        /// <summary>
        /// Region below the ruler line holding key rows and read head. Selection, drag and slider
        /// changes redraw only this bitmap, so the ruler above is not copied again.
        /// </summary>
        private Bitmap bitmapLowerPart;
        private Graphics bitmapLowerPartGraphics;
        /// <summary>
        /// Placed one pixel below the ruler line, so drawing the lower part never covers the line
        /// itself.
        /// </summary>
        private Point bitmapLowerPartPt;

        /// <summary>
        /// Drawn read head, not a WinForms control; its mouse handlers are attached to the group
        /// box by the constructor.
        /// </summary>
        public TimeSlideButton slideBtn;
        /// <summary>
        /// Number of scale steps; the ruler runs from reading 0 to reading numScales inclusive.
        /// </summary>
        private int numScales;
        /// <summary>
        /// Setting the count rebuilds the layout, because the pixel width of one step depends on
        /// it, and then forces a full redraw through the paint handler.
        /// </summary>
        public int NumScales {
            get { return numScales; }
            set {
                numScales = value;

                this.SetupBasicScaleDrawingData();
                this.MainForm_Paint(null, null);
            }
        }
        /// <summary>
        /// Whole pixels per scale step. Readings become x positions as lineStartPt.X + reading *
        /// scaleUnitWidth, and mouse x is turned back into a reading by dividing by it.
        /// </summary>
        public int scaleUnitWidth;
        /// <summary>
        /// Left end of the ruler line in control coordinates; its X is the position of reading 0
        /// and the key rows hang below its Y.
        /// </summary>
        private Point lineStartPt;
        /// <summary>
        /// Length of the short vertical gap between the top of the ruler area and the ruler line.
        /// </summary>
        private int scaleVLineLength;
        /// <summary>
        /// Height below the ruler line reserved for the key rows; the slide button sits just under
        /// it.
        /// </summary>
        private int slideButtonReadHeadHeight;
        /// <summary>
        /// Height of one key mark. With the 18-pixel button the reserved height is 22, giving 22 /
        /// 4 - 1 = 4 pixels.
        /// </summary>
        private int keyMarkHeight;
        /// <summary>
        /// Current reading of the read head. The slide button writes this field directly and clamps
        /// it; the property below only adds a redraw.
        /// </summary>
        public int currentScaleNum;
        /// <summary>
        /// Assigning here redraws only the lower part; it does not clamp the value or rerun the
        /// animation.
        /// </summary>
        public int CurrentScaleNum {
            get { return currentScaleNum; }
            set {
                currentScaleNum = value;
                SetDrawingFlags(true);
            }
        }
        /// <summary>
        /// Converts a reading to seconds for the button text. The default 0.1 with 100 steps gives
        /// a 10-second ruler.
        /// </summary>
        public float secondsPerScale;

        /// <summary>
        /// The four key rows. Mouse and keyboard events are forwarded to them in this order, and
        /// FindUnderCursorKey searches them in the same order.
        /// </summary>
        private AnimationKeys keys;
        private FrameKeys frameKeys;
        private EffectKeys effectKeys;
        private TweenKeys tweenKeys;

        /// <summary>
        /// Step under the last right-click on a key. A key set sets it during mouse down and
        /// TimeScaler's own mouse-down handler reads it to show the context menu; each press clears
        /// it first.
        /// </summary>
        public BaseStep selectedStep;

        /// <summary>
        /// When false, a press on the slide button does not start sliding; key handling is
        /// unaffected.
        /// </summary>
        public bool slideBtnEnabled = true;


        /// <summary>
        /// Hooks paint and mouse events of the bottom group box. The slide button's mouse handlers
        /// are attached before this class's own, so on each event the button reacts first and then
        /// every key set. The field numScales is assigned directly rather than through NumScales,
        /// because the setter would lay out and paint before the key sets exist.
        /// SetupBasicScaleDrawingData runs after slideBtn is created, since the layout reads the
        /// button's size.
        /// </summary>
        public TimeScaler(AnimationDesignGraphicWindow graphicWindow) {
            this.graphicWindow = graphicWindow;

            ((AnimationDesignForm)graphicWindow.mainForm).gbxBottomControls.Paint += new PaintEventHandler(MainForm_Paint);

            this.slideBtn = new TimeSlideButton(this);
            // The button size drives the whole layout. Height 18 gives a reserved key height of 22
            // and a key mark height of 4; width 84 is taken off the ruler width so the button can
            // be centred over both end readings.
            this.slideBtn.Size = new Size(84, 18);

            ((AnimationDesignForm)graphicWindow.mainForm).gbxBottomControls.MouseDown += new MouseEventHandler(this.slideBtn.OnMouseDown);
            ((AnimationDesignForm)graphicWindow.mainForm).gbxBottomControls.MouseMove += new MouseEventHandler(this.slideBtn.OnMouseMove);
            ((AnimationDesignForm)graphicWindow.mainForm).gbxBottomControls.MouseUp += new MouseEventHandler(this.slideBtn.OnMouseUp);

            ((AnimationDesignForm)graphicWindow.mainForm).gbxBottomControls.MouseDown += new MouseEventHandler(this.MainForm_MouseDown);
            ((AnimationDesignForm)graphicWindow.mainForm).gbxBottomControls.MouseMove += new MouseEventHandler(this.MainForm_MouseMove);
            ((AnimationDesignForm)graphicWindow.mainForm).gbxBottomControls.MouseUp += new MouseEventHandler(this.MainForm_MouseUp);

            // Keyboard events come from the main form rather than the group box; the key sets
            // currently ignore them.
            graphicWindow.mainForm.KeyDown += new KeyEventHandler(this.MainForm_KeyDown);
            graphicWindow.mainForm.KeyUp += new KeyEventHandler(this.MainForm_KeyUp);

            this.numScales = 100;
            this.secondsPerScale = 0.1f;

            // The key sets are created after the event handlers are attached; the null checks in
            // the forwarding handlers cover events that arrive before this point.
            this.keys = new AnimationKeys(this);
            this.frameKeys = new FrameKeys(this);
            this.effectKeys = new EffectKeys(this);
            this.tweenKeys = new TweenKeys(this);

            this.SetupBasicScaleDrawingData();

            // Loads the key hover cursors from the application's media folder; if a file cannot be
            // loaded, the arrow cursor is used instead.
            try {
                keyCursor = new Cursor(AbstractGraphicWindow.ApplicationFolderPath + "\\Media\\AnimationDesign\\Cursors\\keyCursor.cur");
            } catch { keyCursor = Cursors.Arrow; };

            try {
                keyIncludeCursor = new Cursor(AbstractGraphicWindow.ApplicationFolderPath + "\\Media\\AnimationDesign\\Cursors\\keyIncludeCursor.cur");
            } catch { keyIncludeCursor = Cursors.Arrow; };
        }
        /// <summary>
        /// Recomputes every size and position from the control's current width and numScales, then
        /// recreates all bitmaps and redraws the static ruler. Example with a 1000-pixel-wide
        /// control and 100 steps: 1000 - 8 - 84 = 908 pixels available, unit width 908 / 100 = 9,
        /// ruler length 900. scaleRect is at (4, 2) with size 984 x 55, lineStartPt is (46, 16) and
        /// the button's top is at 39.
        /// </summary>
        public void SetupBasicScaleDrawingData() {
            Control control = ((AnimationDesignForm)graphicWindow.mainForm).gbxBottomControls;

            // A new Graphics is taken from the control on every call; the previous one is disposed
            // first so only one is held.
            if (graphics != null) graphics.Dispose();
            graphics = control.CreateGraphics();
            // Clears the whole control, so pieces of a larger earlier layout do not remain outside
            // the new scaleRect.
            graphics.FillRectangle(new SolidBrush(control.BackColor), 0, 0, control.Width, control.Height);

            scaleVLineLength = 5;
            this.slideButtonReadHeadHeight = this.slideBtn.Height + 4;
            this.keyMarkHeight = this.slideButtonReadHeadHeight / 4 - 1;

            // Eight pixels of margin and one button width are subtracted; half a button width
            // stays free on each side, so the button can centre on reading 0 and on the last
            // reading.
            int scaleWidth = control.Width - 8 - slideBtn.Width;
            // Integer division. The ruler is then trimmed to an exact multiple of the unit width,
            // so the last tick lands exactly on numScales * scaleUnitWidth.
            scaleUnitWidth = scaleWidth / numScales;
            scaleWidth = numScales * scaleUnitWidth;

            Point pt = new Point(4, 2);
            // Height = half a button (room for labels) + tick gap + key rows + 1 + full button.
            // With the defaults: 9 + 5 + 22 + 1 + 18 = 55.
            Size size = new Size(scaleWidth + slideBtn.Width, slideBtn.Height / 2 + scaleVLineLength + slideButtonReadHeadHeight + 1 + slideBtn.Height);
            scaleRect = new Rectangle(pt, size);
            // Line starts half a button width in from scaleRect's left edge, so a button centred
            // on reading 0 stays inside scaleRect.
            this.lineStartPt = new Point(this.scaleRect.X + slideBtn.Width / 2, this.scaleRect.Y + slideBtn.Height / 2 + scaleVLineLength);
            // Only Y is set here; X is recomputed from the current reading by SetPosition on every
            // draw.
            slideBtn.Location = new Point(slideBtn.Location.X, lineStartPt.Y + slideButtonReadHeadHeight + 1);

            // Each Graphics is disposed before the bitmap it draws into, and both are disposed
            // before being replaced, so resizing does not leave GDI objects behind.
            if (bitmapGraphicsBase != null) bitmapGraphicsBase.Dispose();
            if (bitmapBase != null) bitmapBase.Dispose();
            if (bitmapGraphics != null) bitmapGraphics.Dispose();
            if (bitmap != null) bitmap.Dispose();
            if (bitmapLowerPartGraphics != null) bitmapLowerPartGraphics.Dispose();
            if (bitmapLowerPart != null) bitmapLowerPart.Dispose();
            // One extra pixel in each direction, because DrawRectangle with a 1-pixel pen over a w
            // x h rectangle touches w + 1 columns and h + 1 rows.
            bitmapBase = new Bitmap(scaleRect.Size.Width + 1, scaleRect.Size.Height + 1);
            bitmapGraphicsBase = Graphics.FromImage(bitmapBase);

            bitmap = new Bitmap(scaleRect.Size.Width + 1, scaleRect.Size.Height + 1);
            bitmapGraphics = Graphics.FromImage(bitmap);
            // Same origin as scaleRect, so the frame drawn into the bitmap lands at bitmap
            // coordinates (0, 0).
            bitmapPt = new Point(scaleRect.X, scaleRect.Y);

            // Height counts only the rows below the ruler line. With the defaults: 55 - (16 + 1 -
            // 2) + 1 = 41 pixels, placed at (4, 17).
            bitmapLowerPart = new Bitmap(scaleRect.Size.Width + 1, scaleRect.Size.Height - (this.lineStartPt.Y + 1 - this.scaleRect.Location.Y) + 1);
            bitmapLowerPartGraphics = Graphics.FromImage(bitmapLowerPart);
            bitmapLowerPartPt = new Point(scaleRect.X, this.lineStartPt.Y + 1);

            // Must come last, since it draws into the bitmapBase just created.
            this.DrawTimeScaleBitmapBase();
        }
        /// <summary>
        /// Renders the static ruler into bitmapBase: outer frame, horizontal line, one tick per
        /// reading from 0 to numScales inclusive, and a label at every tenth tick.
        /// </summary>
        public void DrawTimeScaleBitmapBase() {
            this.bitmapGraphicsBase.Clear(this.backColor);
            // Works out to (0, 0) because bitmapPt is set equal to scaleRect's location.
            Point scaleRectPtInGraphicsBitmap = new Point(this.scaleRect.Location.X - this.bitmapPt.X, this.scaleRect.Location.Y - this.bitmapPt.Y);
            Pen pen = new Pen(new SolidBrush(Color.Black), 1);

            this.bitmapGraphicsBase.DrawRectangle(pen, new Rectangle(scaleRectPtInGraphicsBitmap, this.scaleRect.Size));

            Point scaleLineStartPt = new Point(this.lineStartPt.X - this.bitmapPt.X, this.lineStartPt.Y - this.bitmapPt.Y);
            // Length is recomputed from numScales and the unit width, so it always matches the
            // trimmed ruler width.
            int scaleLineLength = this.numScales * this.scaleUnitWidth;
            Point scaleLineEndPt = new Point(scaleLineStartPt.X + scaleLineLength, scaleLineStartPt.Y);
            this.bitmapGraphicsBase.DrawLine(pen, scaleLineStartPt, scaleLineEndPt);

            // The extra iteration draws the closing tick at numScales itself.
            for (int i = 0; i < this.numScales + 1; i++) {
                // With lineStartPt.X = 46, bitmapPt.X = 4 and a 9-pixel unit, tick 10 is drawn at
                // bitmap x = 90 + 46 - 4 = 132.
                int x = i * this.scaleUnitWidth + this.lineStartPt.X - this.bitmapPt.X;
                int vLength = 3;
                // Ticks grow upward from the line: 3 pixels normally, 6 on every fifth reading and
                // 10 on every tenth; a reading divisible by 10 takes the 10-pixel case first.
                if (i % 10 == 0) vLength = 10;
                else if (i % 5 == 0) vLength = 6;
                Point pt_1 = new Point(x, this.lineStartPt.Y - this.bitmapPt.Y);
                Point pt_2 = new Point(x, pt_1.Y - vLength);

                this.bitmapGraphicsBase.DrawLine(pen, pt_1, pt_2);
                if (i % 10 == 0) {
                    // The label is the reading number, not seconds, placed just right of the top
                    // of the tick and slightly above it.
                    this.bitmapGraphicsBase.DrawString(i.ToString(),
                        new Font(AnimationDesignForm.defaultFontFamilyName, 8f),
                        new SolidBrush(Color.Black),
                        new Point(pt_2.X + 2, pt_2.Y - 5));
                }
            }
        }
        /// <summary>
        /// Resets the working bitmap to the plain ruler; any overlay drawn earlier, such as a
        /// selection rectangle, is overwritten.
        /// </summary>
        public void DrawTimeScaleBitmap() {
            this.bitmapGraphics.DrawImageUnscaled(this.bitmapBase, 0, 0);
        }
        /// <summary>
        /// With isDrawAll the read head and every key row are drawn into the working bitmap rather
        /// than the lower part, so the selection rectangle can be drawn over them in a single
        /// image.
        /// </summary>
        private void DrawTimeScaleBitmap(bool isDrawAll) {
            this.DrawTimeScaleBitmap();
            
            if (isDrawAll) {
                this.slideBtn.Draw(false);

                this.keys.Draw(false);
                this.frameKeys.Draw(false);
                this.effectKeys.Draw(false);
                this.tweenKeys.Draw(false);
            }
        }
        /// <summary>
        /// Rebuilds the lower-part bitmap from scratch: cleared, then read head, then the four key
        /// rows with their copy outlines, so later rows paint over earlier ones where they touch.
        /// </summary>
        private void DrawTimeScaleBitmapLowerPart() {
            this.bitmapLowerPartGraphics.Clear(this.backColor);

            this.slideBtn.Draw(true);

            this.keys.Draw(true);
            this.frameKeys.Draw(true);
            this.effectKeys.Draw(true);
            this.tweenKeys.Draw(true);
        }
        /// <summary>
        /// Recomputes the seconds text from currentScaleNum and redraws the lower part where the
        /// button shows it.
        /// </summary>
        public void UpdateSlidButtonText() {
            this.slideBtn.UpdateText();
            this.SetDrawingFlags(true);
        }
        /// <summary>
        /// True while the form reports Ctrl held. The frame and tween move and copy overrides use
        /// it to carry the edit to other bones or curve points; BaseKeys uses the same key as its
        /// toggle-selection modifier.
        /// </summary>
        private bool affectBehindKeys {
            get { return ((AnimationDesignForm) this.graphicWindow.mainForm).Key_Ctrl_Down; }
        }
        #region MainForm
        /// <summary>
        /// Repaint of the group box means everything must be redrawn. The NumScales setter also
        /// calls it with null arguments, which this method does not use.
        /// </summary>
        public void MainForm_Paint(Object sender, PaintEventArgs e) {
            SetDrawingFlags(false);
        }
        /// <summary>
        /// Does the drawing directly. With false, the ruler is copied into the working bitmap and
        /// drawn, then the lower part is rebuilt and drawn over it. With true, only the lower part
        /// is rebuilt and drawn. Nothing happens while canDrawTimeSlider is off, and in that case
        /// the sound-recording and ghost setting forms are not told to update either.
        /// </summary>
        public void SetDrawingFlags(bool isOnlyCanDrawLowerPart) {
            if (!graphicWindow.canDrawTimeSlider) return;
            try {
                if (!isOnlyCanDrawLowerPart) {
                    canDraw = true;

                    // Only the ruler part is composed here; keys and read head come from the
                    // lower-part bitmap drawn over it next.
                    this.DrawTimeScaleBitmap(false);
                    this.graphics.DrawImageUnscaled(this.bitmap, this.bitmapPt);

                    this.DrawTimeScaleBitmapLowerPart();
                    this.graphics.DrawImageUnscaled(this.bitmapLowerPart, this.bitmapLowerPartPt);
                }
                else {
                    this.canDraw = false;

                    this.canDrawLowerPart = true;

                    // Used for most interactive changes, because the ruler above the line never
                    // changes between layouts.
                    this.DrawTimeScaleBitmapLowerPart();
                    graphics.DrawImageUnscaled(bitmapLowerPart, bitmapLowerPartPt);
                }
            } catch { }

            // Open setting forms that show their own copy of the time scale are asked to redraw
            // after each change here.
            if (this.graphicWindow.fileSoundRecordingSettingForm != null) {
                this.graphicWindow.fileSoundRecordingSettingForm.UpdateTimeScalerDrawing();
            }
            if (graphicWindow.ghostSettingForm != null) graphicWindow.ghostSettingForm.UpdateTimeScalerDrawing();

        }
        public void DrawTimeControler() {
            canDraw = false;
            canDrawLowerPart = false;
        }

        /// <summary>
        /// Draws a dashed rubber-band rectangle over a freshly composed image of ruler, read head
        /// and keys. The rectangle is given in working-bitmap coordinates; the next lower-part
        /// redraw covers it again.
        /// </summary>
        private void DrawKeySeletctingRectangle(Rectangle rectInBitmap) {
            this.DrawTimeScaleBitmap(true);
            Pen pen = new Pen(Color.Black, 1);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.bitmapGraphics.DrawRectangle(pen, rectInBitmap);
            this.graphics.DrawImageUnscaled(this.bitmap, this.bitmapPt);
        }
        /// <summary>
        /// True when any of the four rows has moving keys or copy outlines, i.e. a drag of keys
        /// started at mouse down. BaseKeys uses it to decide between dragging keys and drawing a
        /// rubber-band selection, so a key drag in one row blocks rubber-banding in all rows.
        /// </summary>
        private bool IsAnyKeySelectedForCopyOrMove() {
            bool isAnyKeySelected = true;
            if (this.keys.dummyKeys.Count == 0 && this.keys.movingKeys.Count == 0 &&
                    this.frameKeys.dummyKeys.Count == 0 && this.frameKeys.movingKeys.Count == 0 &&
                    this.effectKeys.dummyKeys.Count == 0 && this.effectKeys.movingKeys.Count == 0 &&
                    this.tweenKeys.dummyKeys.Count == 0 && this.tweenKeys.movingKeys.Count == 0) {
                isAnyKeySelected = false;
            }
            return isAnyKeySelected;
        }

        #region Keys
        /// <summary>
        /// Rebuilds all four key rows from the selected character; does nothing when there is no
        /// character or it has no bone action. Frame keys fall back to the character's root frame
        /// when no frame is selected. Each row fills its staging list and swaps it in, keeping
        /// selection by reading, and the lower part is redrawn at the end.
        /// </summary>
        public void SetKeys() {
            // Serialises rebuilds on this object, so two callers that lock the same object do not
            // interleave the four row updates.
            lock (this) {
                if (graphicWindow.SelectedCharacter != null && graphicWindow.SelectedCharacter.boneAction != null) {
                    this.keys.SetKeys(graphicWindow.SelectedCharacter);

                    FrameDerived frame = graphicWindow.SelectedFrame;
                    if (frame == null && graphicWindow.SelectedCharacter != null) frame = graphicWindow.SelectedCharacter.frameRoot;
                    this.frameKeys.SetKeys(frame);

                    this.effectKeys.SetKeys(graphicWindow.SelectedCharacter);
                    this.tweenKeys.SetKeys(graphicWindow.SelectedCharacter);

                    this.SetDrawingFlags(true);
                }
            }
        }
        /// <summary>
        /// True if any row has a selected key, whether or not a drag is in progress.
        /// </summary>
        public bool HasSelectedKeys {
            get { return this.keys.IsAnyKeySelected() ||
                         this.frameKeys.IsAnyKeySelected() ||
                         this.tweenKeys.IsAnyKeySelected()||
                         this.effectKeys.IsAnyKeySelected();
            }
        }
        /// <summary>
        /// The selection of the position and frame rows is read before deleting, because deletion
        /// rebuilds those rows and clears their selection. Frame keys are deleted only when
        /// something in that row is selected; the effect and tween rows check their own selection.
        /// affectAll lets frame and tween deletion reach matching readings on other bones or curve
        /// points.
        /// </summary>
        public void DeleteSelectedKeys(bool affectAll) {
            bool isAnyKeyAffected = this.keys.IsAnyKeySelected();
            bool isAnyFrameKeyAffected = this.frameKeys.IsAnyKeySelected();

            this.keys.DeleteSelectedKeys();
            if (isAnyFrameKeyAffected) this.frameKeys.DeleteSelectedKeys(affectAll);
            this.effectKeys.DeleteSelectedKeys();
            this.tweenKeys.DeleteSelectedKeys(affectAll);

            // Only position and frame edits need the frame base matrices readjusted and the
            // animation rerun here; the effect and tween rows update the character themselves.
            if (isAnyKeyAffected || isAnyFrameKeyAffected) {
                Character character = graphicWindow.SelectedCharacter;
                this.graphicWindow.ReadjustFrameStepBaseMatrix(this.graphicWindow.SelectedFrame);
                this.graphicWindow.DummyRunToSetStepPositions(character);
                this.graphicWindow.RunAnimationToTimeScale(character, this.currentScaleNum);
            }
        }
        /// <summary>
        /// Empties every row together with its moving and copy lists; each row redraws the lower
        /// part as it clears.
        /// </summary>
        public void ClearKey() {
            this.keys.ClearAllKeys();
            this.frameKeys.ClearAllKeys();
            this.tweenKeys.ClearAllKeys();
            this.effectKeys.ClearAllKeys();
        }
        public void UpdateScaleReadingPositionAndAnimation(int scaleReading) {
            this.slideBtn.UpdateScaleReadingPositionAndAnimation(scaleReading);
        }
        /// <summary>
        /// Returns the first key found under the point, searching position, frame, effect and tween
        /// rows in that order, or null outside scaleRect. Used to choose the hover cursor.
        /// </summary>
        private BaseKeys.Key FindUnderCursorKey(int cursorX, int cursorY) {
            BaseKeys.Key underCursorKey = null;
            if (this.scaleRect.Contains(cursorX, cursorY)) {
                underCursorKey = this.keys.FindKeyUnderCursor(cursorX, cursorY);
                if (underCursorKey == null) underCursorKey = this.frameKeys.FindKeyUnderCursor(cursorX, cursorY);
                if (underCursorKey == null) underCursorKey = this.effectKeys.FindKeyUnderCursor(cursorX, cursorY);
                if (underCursorKey == null) underCursorKey = this.tweenKeys.FindKeyUnderCursor(cursorX, cursorY);
            }
            return underCursorKey;
        }
        #endregion

        /// <summary>
        /// Clears selectedStep and forwards the press to every row; a right-click over a key makes
        /// that row set selectedStep. If one was set and no animation is playing, the key context
        /// menu opens at the click point.
        /// </summary>
        protected void MainForm_MouseDown(object sender, MouseEventArgs e) {
            if (!graphicWindow.canDrawTimeSlider) return;
            this.selectedStep = null;

            if (this.keys != null) this.keys.MainForm_MouseDown(sender, e);
            if (this.frameKeys != null) this.frameKeys.MainForm_MouseDown(sender, e);
            if (this.effectKeys != null) this.effectKeys.MainForm_MouseDown(sender, e);
            if (this.tweenKeys != null) this.tweenKeys.MainForm_MouseDown(sender, e);

            if (e.Button == MouseButtons.Right && this.selectedStep != null && !graphicWindow.IsPlayingAnimation) {
                AnimationDesignForm form = (AnimationDesignForm)graphicWindow.mainForm;
                Point controlsLocation = form.gbxBottomControls.Location;

                form.menuItemKeyProperty.Enabled = true;

                // Base-matrix copy and paste only apply to bone action steps, bone-matrix copy and
                // paste only to frame action steps; other step types leave both pairs disabled.
                bool isBoneActionStep = this.selectedStep is BoneActionStep;
                form.menuItemCopyBaseMatrix.Enabled = isBoneActionStep;
                form.menuItemPastBaseMatrix.Enabled = isBoneActionStep;

                bool isFrameActionStep = this.selectedStep is FrameActionStep;
                form.menuItemCopyBoneMatrix.Enabled = isFrameActionStep;
                form.menuItemPastBoneMatrix.Enabled = isFrameActionStep;

                // Mouse coordinates are relative to the group box, so its location is added to
                // place the menu in form coordinates.
                form.cmuKey.Show(form, new Point(controlsLocation.X + e.X, controlsLocation.Y + e.Y));
            }
        }
        /// <summary>
        /// Forwards every mouse move to all four rows in the fixed row order; each decides for
        /// itself whether to drag, rubber-band or just set the hover cursor.
        /// </summary>
        protected void MainForm_MouseMove(object sender, MouseEventArgs e) {
            if (!graphicWindow.canDrawTimeSlider) return;

            if (this.keys != null) this.keys.MainForm_MouseMove(sender, e);
            if (this.frameKeys != null) this.frameKeys.MainForm_MouseMove(sender, e);
            if (this.effectKeys != null) this.effectKeys.MainForm_MouseMove(sender, e);
            if (this.tweenKeys != null) this.tweenKeys.MainForm_MouseMove(sender, e);
        }
        /// <summary>
        /// Forwards the release to all four rows; each commits its own move or copy and clears its
        /// drag state.
        /// </summary>
        protected void MainForm_MouseUp(object sender, MouseEventArgs e) {
            if (!graphicWindow.canDrawTimeSlider) return;

            if (this.keys != null) this.keys.MainForm_MouseUp(sender, e);
            if (this.frameKeys != null) this.frameKeys.MainForm_MouseUp(sender, e);
            if (this.effectKeys != null) this.effectKeys.MainForm_MouseUp(sender, e);
            if (this.tweenKeys != null) this.tweenKeys.MainForm_MouseUp(sender, e);
        }
        protected void MainForm_KeyDown(object sender, KeyEventArgs e) {
            if (!graphicWindow.canDrawTimeSlider) return;

            if (this.keys != null) this.keys.MainForm_KeyDown(sender, e);
            if (this.frameKeys != null) this.frameKeys.MainForm_KeyDown(sender, e);
            if (this.effectKeys != null) this.effectKeys.MainForm_KeyDown(sender, e);
            if (this.tweenKeys != null) this.tweenKeys.MainForm_KeyDown(sender, e);
        }
        protected void MainForm_KeyUp(object sender, KeyEventArgs e) {
            if (!graphicWindow.canDrawTimeSlider) return;

            if (this.keys != null) this.keys.MainForm_KeyUp(sender, e);
            if (this.frameKeys != null) this.frameKeys.MainForm_KeyUp(sender, e);
            if (this.effectKeys != null) this.effectKeys.MainForm_KeyUp(sender, e);
            if (this.tweenKeys != null) this.tweenKeys.MainForm_KeyUp(sender, e);
        }
        #endregion

        /// <summary>
        /// Position row: one mark per step of the character's position action, drawn in row 0 with
        /// a 2-pixel offset below the ruler line.
        /// </summary>
        class AnimationKeys : BaseKeys {
            public AnimationKeys(TimeScaler timeScaler) : base(timeScaler) { }

            /// <summary>
            /// Fills the staging list and lets BaseKeys swap it in. A null character gives an empty
            /// row.
            /// </summary>
            public void SetKeys(Character character) {
                this.temperaryKeys.Clear();
                if (character != null) {
                    foreach (BaseStep step in character.boneAction.positionAction.steps) {
                        BaseKeys.Key key = new Key(this, step, 0, 2, AnimationDesignForm.positionKeyColor, AnimationDesignForm.selectedKeyColor);
                        this.temperaryKeys.Add(key);
                    }
                }
                this.SetKeys();
            }
            /// <summary>
            /// Only this row draws the rubber-band rectangle; the other rows inherit the empty base
            /// version, so the rectangle is drawn once per move while every row updates its own
            /// selection.
            /// </summary>
            override protected void DrawKeySeletctingRectangle(Rectangle rectInBitmap) {
                this.timeScaler.DrawKeySeletctingRectangle(rectInBitmap);
            }
            /// <summary>
            /// Deletes the selected position steps by reading. Readings are collected first and
            /// matching steps found in a second pass, so the step list is not changed while it is
            /// being iterated. After deletion the row is rebuilt, pin frame info is recomputed, the
            /// frame-setting step is reset, step positions are recomputed and the character is run
            /// to the current reading.
            /// </summary>
            public void DeleteSelectedKeys() {
                if (this.keys.Count > 0) {
                    Character character = (this.keys[0] as BaseKeys.Key).step.parent.boneAction.character;
                    PositionAction positionAction = (this.keys[0] as BaseKeys.Key).step.parent as PositionAction;
                    // Keeps readings rather than Key objects, because the matching steps are
                    // looked up again in the position action's own step list.
                    ArrayList readingsOfSelectedKeys = new ArrayList();
                    foreach (BaseKeys.Key key in this.keys) {
                        if (key.selected) {
                            readingsOfSelectedKeys.Add(key.step.timeScaleReading);
                        }
                    }
                    ArrayList stepsToBeRemoved = new ArrayList();
                    foreach (int scaleReading in readingsOfSelectedKeys) {
                        foreach (BoneActionStep step in positionAction.steps) {
                            if (step.timeScaleReading == scaleReading && scaleReading != 0) { // The step at 0 is never deleted.
                                stepsToBeRemoved.Add(step);
                                break;
                            }
                        }
                    }
                    // Deleted in a separate loop so positionAction.steps is not modified while it
                    // is enumerated above.
                    foreach (BoneActionStep step in stepsToBeRemoved) {
                        step.Delete();
                    }
                    this.SetKeys(positionAction.boneAction.character);
                    this.timeScaler.graphicWindow.DummyRunToSetPinFrameInfo(character, this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.SelectedCharacter.ResetFrameSettingStep();
                    this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                    this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                }
            }
            /// <summary>
            /// Runs the base copy, then checks for attachments that loop back on themselves; if one
            /// is found the undo step restores the state before the copy. In both cases the row is
            /// rebuilt and pin info, frame-setting step and step positions are recomputed before
            /// the character is run to the current reading.
            /// </summary>
            protected override void CopyKeys() {
                if (this.dummyKeys.Count > 0) {
                    // The character is taken from the first copy outline's source step before the
                    // base copy changes any steps.
                    Character character = (this.dummyKeys[0] as BaseKeys.DummyKey).patternKey.step.parent.boneAction.character;
                    base.CopyKeys();

                    if (this.timeScaler.graphicWindow.CheckCircularAttachingLooping()) {
                        this.timeScaler.graphicWindow.UndoAnimationDesign();
                    }
                    else {
                        this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                        this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                    }
                    this.SetKeys(character);

                    this.timeScaler.graphicWindow.DummyRunToSetPinFrameInfo(character, this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.SelectedCharacter.ResetFrameSettingStep();
                    this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                    this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                }
            }

            protected void CopyKeys_1() {
                Character character = this.timeScaler.graphicWindow.SelectedCharacter;
                if (!this.IsDummyKeysTimeConflictWithExistingKeys(this.dummyKeys)) {
                    foreach (BaseKeys.DummyKey key in this.dummyKeys) {
                        key.patternKey.step.Clone(key.timeScaleReading).Add();
                    }
                    this.SetKeys(this.timeScaler.graphicWindow.SelectedCharacter);
                    this.timeScaler.graphicWindow.ConfirmTemporaryKeyRecordForUndo();

                    this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                    this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                }
            }
            /// <summary>
            /// Same sequence as CopyKeys: base move, a loop check with undo on failure, then row
            /// rebuild and animation rerun at the current reading.
            /// </summary>
            protected override void moveKeys() {
                if (this.movingKeys.Count > 0) {
                    Character character = (this.movingKeys[0] as BaseKeys.Key).step.parent.boneAction.character;
                    base.moveKeys();

                    if (this.timeScaler.graphicWindow.CheckCircularAttachingLooping()) {
                        this.timeScaler.graphicWindow.UndoAnimationDesign();
                    }
                    else {
                        this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                        this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                    }
                    this.SetKeys(character);

                    this.timeScaler.graphicWindow.DummyRunToSetPinFrameInfo(character, this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.SelectedCharacter.ResetFrameSettingStep();
                    this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                    this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                }
            }
            protected void moveKeys_1() {
                Character character;

                if ((this.movingKeys[0] as BaseKeys.Key).step.timeScaleReading != (this.movingKeys[0] as BaseKeys.Key).timeReadingSaved) {
                    if (this.movingKeys.Count == 1 && (this.movingKeys[0] as BaseKeys.Key).step.timeScaleReading == 0) {
                        ((this.movingKeys[0] as BaseKeys.Key).step.parent.steps[0] as BasicStep).Delete();
                        (this.movingKeys[0] as BaseKeys.Key).step.parent.SortStepsByTime();

                        this.timeScaler.graphicWindow.ConfirmTemporaryKeyRecordForUndo();

                        character = this.timeScaler.graphicWindow.SelectedCharacter;
                        this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                        this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                    }

                    else if (!this.IsStepsTimeConflictWithEachother(this.movingKeys)) {
                        (this.movingKeys[0] as BaseKeys.Key).step.parent.SortStepsByTime();

                        this.timeScaler.graphicWindow.ConfirmTemporaryKeyRecordForUndo();

                        character = this.timeScaler.graphicWindow.SelectedCharacter;
                        this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                        this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                    }
                    else {
                        foreach (BaseKeys.Key key in this.movingKeys) {
                            key.step.timeScaleReading = key.timeReadingSaved;
                        }
                    }

                    this.SetKeys(this.timeScaler.graphicWindow.SelectedCharacter);
                }
            }
        }

        /// <summary>
        /// Frame row: marks for the steps of one bone's frame action, drawn in row 1 with a 3-pixel
        /// offset. Move and copy on this row can carry the change to the same readings on other
        /// bones while Ctrl is held, and keep each bone's pinned state consistent.
        /// </summary>
        private class FrameKeys : BaseKeys {
            public FrameKeys(TimeScaler timeScaler) : base(timeScaler) { }

            /// <summary>
            /// The frame's action is found in the character's frameActionsHashtable; a null frame
            /// gives an empty row.
            /// </summary>
            public void SetKeys(FrameDerived frame) {
                this.temperaryKeys.Clear();
                if (frame != null) {
                    foreach (BaseStep step in (frame.character.boneAction.frameActionsHashtable[frame] as FrameAction).steps) {
                        BaseKeys.Key key = new Key(this, step, 1, 3, AnimationDesignForm.boneFrameKeyColor, AnimationDesignForm.selectedKeyColor);
                        this.temperaryKeys.Add(key);
                    }
                }
                this.SetKeys();
            }

            /// <summary>
            /// Deletes the selected frame steps of this bone by reading, skipping reading 0. With
            /// affectAll, steps at the same readings are also deleted from other bones: every other
            /// bone when ActionAffectSelectedBonesOnly is off, otherwise only bones whose frame is
            /// marked isSelectedForScaling. Example: selected keys at 10 and 20 remove the steps at
            /// 10 and 20 from each affected bone.
            /// </summary>
            public void DeleteSelectedKeys(bool affectAll) {
                if (this.keys.Count > 0) {
                    FrameAction frameAction = ((this.keys[0] as BaseKeys.Key).step as FrameActionStep).parent as FrameAction;

                    System.Collections.ArrayList readingsOfSelectedKeys = new System.Collections.ArrayList();
                    foreach (BaseKeys.Key key in this.keys) {
                        if (key.selected) {
                            readingsOfSelectedKeys.Add(key.step.timeScaleReading);
                        }
                    }

                    ArrayList stepsLocal = new System.Collections.ArrayList();
                    foreach (int scaleReading in readingsOfSelectedKeys) {
                        foreach (FrameActionStep step in frameAction.steps) {
                            if (step.timeScaleReading == scaleReading && scaleReading != 0) {
                                stepsLocal.Add(step);
                                break;
                            }
                        }
                    }
                    foreach (FrameActionStep step in stepsLocal) {
                        step.Delete();
                    }

                    if (affectAll) {
                        // True when the window's ActionAffectSelectedBonesOnly setting is off; the
                        // test below then lets every other frame action through, and when false
                        // only frames selected for scaling pass.
                        bool affectOnlySelected = !this.timeScaler.graphicWindow.ActionAffectSelectedBonesOnly; 

                        // Matching steps are gathered per bone and deleted after the loop, so no
                        // step list is modified while it is enumerated.
                        foreach (FrameAction theFrameAction in frameAction.boneAction.frameActionsHashtable.Values) {
                            if (theFrameAction != frameAction) {
                                if (affectOnlySelected || theFrameAction.frame.designPurposeProperties.isSelectedForScaling) {
                                    ArrayList stepsToBeDelete = new ArrayList();
                                    foreach (FrameActionStep step in theFrameAction.steps) {
                                        foreach (int timeScaleReading in readingsOfSelectedKeys) {
                                            if (step.timeScaleReading == timeScaleReading) stepsToBeDelete.Add(step);
                                        }
                                    }
                                    if (stepsToBeDelete.Count > 0) {
                                        foreach (FrameActionStep step in stepsToBeDelete) {
                                            step.Delete();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Rebuilt from the selected frame, which may be null, in which case the row is
                    // emptied; then pin frame info, frame-setting step and step positions are
                    // recomputed before the rerun.
                    this.SetKeys(this.timeScaler.graphicWindow.SelectedFrame);
                    this.timeScaler.graphicWindow.DummyRunToSetPinFrameInfo(this.timeScaler.graphicWindow.SelectedCharacter, this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.SelectedCharacter.ResetFrameSettingStep();
                    this.timeScaler.graphicWindow.DummyRunToSetStepPositions(frameAction.boneAction.character);
                    this.timeScaler.graphicWindow.RunAnimationToTimeScale(frameAction.boneAction.character, this.timeScaler.currentScaleNum);
                }
            }

            protected void CopyKeys_1() {
                if (this.dummyKeys.Count > 0) {
                    Character character = ((this.dummyKeys[0] as DummyKey).patternKey.step as BasicStep).parent.boneAction.character;
                    if (this.leftMouseBtnMoved && this.timeScaler.affectBehindKeys) {
                        bool affectOnlySelected = !this.timeScaler.graphicWindow.ActionAffectSelectedBonesOnly;

                        foreach (FrameAction action in character.boneAction.frameActionsHashtable.Values) {
                            if ((BaseStepContainer) action != (this.dummyKeys[0] as DummyKey).patternKey.step.parent) {
                                if (affectOnlySelected || action.frame.designPurposeProperties.isSelectedForScaling) {

                                    ArrayList frameActionsWithSourceScaleReadingsCopied = new ArrayList();
                                    ArrayList frameActionsWithTargetScaleReadingsCopied = new ArrayList();
                                    ArrayList stepsInTarget = new ArrayList();
                                    foreach (BaseKeys.DummyKey dummyKey in this.dummyKeys) {
                                        foreach (FrameActionStep step in action.steps) {
                                            if (step.timeScaleReading == dummyKey.timeScaleReadingOriginal) {
                                                frameActionsWithSourceScaleReadingsCopied.Add(step);
                                                frameActionsWithTargetScaleReadingsCopied.Add(dummyKey.timeScaleReading);
                                                foreach (FrameActionStep stepTarget in action.steps) {
                                                    if (stepTarget.timeScaleReading == dummyKey.timeScaleReading) {
                                                        stepsInTarget.Add(stepTarget);

                                                        break;
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                    }

                                    ArrayList addedSteps = new ArrayList();
                                    for (int i = 0; i < frameActionsWithSourceScaleReadingsCopied.Count; i++) {
                                        FrameActionStep newStep = (frameActionsWithSourceScaleReadingsCopied[i] as BasicStep).Clone((int)frameActionsWithTargetScaleReadingsCopied[i]) as FrameActionStep;
                                        addedSteps.Add(newStep);
                                    }
                                    foreach (FrameActionStep step in stepsInTarget) {
                                        step.Delete();
                                    }
                                    foreach (FrameActionStep step in addedSteps) {
                                        action.steps.Add(step);
                                    }
                                    action.SortStepsByTime();

                                }
                            }
                        }
                    }

                    base.CopyKeys();

                    FrameDerived theFrame = this.timeScaler.graphicWindow.SelectedFrame;
                    if (theFrame == null && this.timeScaler.graphicWindow.SelectedCharacter != null) theFrame = this.timeScaler.graphicWindow.SelectedCharacter.frameRoot;
                    this.SetKeys(theFrame);

                    this.timeScaler.graphicWindow.DummyRunToSetPinFrameInfo(character, this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.SelectedCharacter.ResetFrameSettingStep();
                    this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                    this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                }
            }
            protected void moveKeys_1() {
                if (this.movingKeys.Count > 0) {
                    Character character = ((this.movingKeys[0] as BaseKeys.Key).step as BasicStep).parent.boneAction.character;
                    if (this.leftMouseBtnMoved && this.timeScaler.affectBehindKeys) {
                        bool affectOnlySelected = !this.timeScaler.graphicWindow.ActionAffectSelectedBonesOnly;

                        foreach (FrameAction action in character.boneAction.frameActionsHashtable.Values) {
                            if ((BaseStepContainer) action != (this.movingKeys[0] as BaseKeys.Key).step.parent) { 
                                if (affectOnlySelected || action.frame.designPurposeProperties.isSelectedForScaling) {
                                    ArrayList stepsToBeDelete = new ArrayList();
                                    foreach(BaseKeys.Key movingKey in this.movingKeys) {
                                        foreach (FrameActionStep step in action.steps) {
                                            if (step.timeScaleReading == movingKey.timeReadingSaved) {
                                                foreach (FrameActionStep step2 in action.steps) {
                                                    if (step2.timeScaleReading == movingKey.step.timeScaleReading) {
                                                        bool breakLoop2 = false;
                                                        foreach (object dummyKey in this.movingKeys) {
                                                            if ((dummyKey as BaseKeys.Key).timeReadingSaved == step2.timeScaleReading) {
                                                                breakLoop2 = true;
                                                                break;
                                                            }
                                                        }
                                                        if (breakLoop2) break;

                                                        stepsToBeDelete.Add(step2);
                                                        break;
                                                    }
                                                }

                                                step.timeScaleReading = movingKey.step.timeScaleReading;
                                                break;
                                            }
                                        }
                                    }
                                    foreach (FrameActionStep step in stepsToBeDelete) {
                                        step.Delete();
                                    }

                                    action.SortStepsByTime();
                                }
                            }
                        }
                    }

                    base.moveKeys();

                    FrameDerived theFrame = this.timeScaler.graphicWindow.SelectedFrame;
                    if (theFrame == null && this.timeScaler.graphicWindow.SelectedCharacter != null) theFrame = this.timeScaler.graphicWindow.SelectedCharacter.frameRoot;
                    this.SetKeys(theFrame);

                    this.timeScaler.graphicWindow.DummyRunToSetPinFrameInfo(character, this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.SelectedCharacter.ResetFrameSettingStep();
                    this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                    this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                }
            }
            /// <summary>
            /// Replaces the base copy entirely. After a drag, every affected frame action gets
            /// clones of its own steps at the copy outlines' original readings, placed at their
            /// target readings and replacing any step already there. Affected means the dragged
            /// bone always, plus, with Ctrl, the bones chosen by the ActionAffectSelectedBonesOnly
            /// setting. The undo record is confirmed and the row rebuilt whether or not anything
            /// was copied.
            /// </summary>
            override protected void CopyKeys() {
                if (this.dummyKeys.Count > 0) {
                    Character character = ((this.dummyKeys[0] as DummyKey).patternKey.step as BasicStep).parent.boneAction.character;
                    // Without a drag the outlines never left their original readings, so no step
                    // is copied.
                    if (this.leftMouseBtnMoved) {
                        bool affectOnlySelected = false;
                        // Ctrl decides whether other bones take part; without it
                        // affectOnlySelected stays false and only the dragged bone is edited.
                        bool affectAllBones = this.timeScaler.affectBehindKeys;
                        if (affectAllBones) {
                            affectOnlySelected = !this.timeScaler.graphicWindow.ActionAffectSelectedBonesOnly;
                        }

                        // Two lookups built before anything changes: target readings where a bone
                        // that is not being edited has a pinned step, and pinned steps already
                        // sitting at a target reading in a bone that is being edited.
                        ArrayList copiedSourceScalereadings = new ArrayList();
                        ArrayList copiedSourceScaleReadingsWithPinned = new ArrayList();
                        // For every outline, every bone is checked at the outline's target
                        // reading.
                        foreach (DummyKey dummyKey in this.dummyKeys) {
                            foreach (FrameAction action in character.boneAction.frameActionsHashtable.Values) {
                                // Bones that will not receive the copy: not the dragged bone, and
                                // either Ctrl is up or the bone is outside the chosen set.
                                if (action != (this.dummyKeys[0] as DummyKey).patternKey.step.parent && (!affectAllBones || !(affectOnlySelected || action.frame.designPurposeProperties.isSelectedForScaling))) {
                                    foreach (FrameActionStep step in action.steps) {
                                        if (step.timeScaleReading == dummyKey.timeScaleReading) {
                                            if (step.isPinned) {
                                                copiedSourceScalereadings.Add(dummyKey.timeScaleReading);
                                            }
                                            break;
                                        }
                                    }
                                }
                                else {
                                    // Bones that receive the copy: only a pinned step already at
                                    // the target reading is recorded.
                                    foreach (FrameActionStep step in action.steps) {
                                        if (step.timeScaleReading == dummyKey.timeScaleReading) {
                                            if (step.isPinned) {
                                                copiedSourceScaleReadingsWithPinned.Add(step);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Second pass over the receiving bones: the dragged bone always, plus the
                        // chosen bones when Ctrl is held.
                        foreach (FrameAction action in character.boneAction.frameActionsHashtable.Values) {
                            if (action == (this.dummyKeys[0] as DummyKey).patternKey.step.parent || (affectAllBones && (affectOnlySelected || action.frame.designPurposeProperties.isSelectedForScaling))) {

                                ArrayList sourceFrameActionsWithThisAction = new ArrayList();
                                ArrayList targetreadingsWithThisAction = new ArrayList();
                                ArrayList stepsWithThreAction = new ArrayList();
                                // For each outline, the first step at its original reading is the
                                // source and the first step at its target reading will be
                                // replaced; a bone with no step at the original reading gets no
                                // copy for that outline.
                                foreach (BaseKeys.DummyKey dummyKey in this.dummyKeys) {
                                    foreach (FrameActionStep step in action.steps) { 
                                         if (step.timeScaleReading == dummyKey.timeScaleReadingOriginal) {
                                            sourceFrameActionsWithThisAction.Add(step);
                                            targetreadingsWithThisAction.Add(dummyKey.timeScaleReading);
                                            break;
                                        }
                                    }
                                    foreach (FrameActionStep step in action.steps) {
                                        if (step.timeScaleReading == dummyKey.timeScaleReading) {
                                            stepsWithThreAction.Add(step);
                                            break;
                                        }
                                    }
                                }
            
                                // All clones are made before any step is deleted, so a target
                                // reading that is also another outline's source still yields the
                                // original data.
                                ArrayList copiedFrameActions = new ArrayList();
                                for (int i = 0; i < sourceFrameActionsWithThisAction.Count; i++) {
                                    FrameActionStep newStep = (sourceFrameActionsWithThisAction[i] as BasicStep).Clone((int)targetreadingsWithThisAction[i]) as FrameActionStep;
                                    copiedFrameActions.Add(newStep);
                                }
                                // Sets each clone's pin state. If a non-receiving bone is pinned
                                // at that reading, the clone is unpinned. Otherwise, if any
                                // receiving bone has a pinned step there, the clone takes the pin
                                // state of the step it replaces in its own bone, or is unpinned if
                                // its bone has none there. With neither, the clone keeps its
                                // source's pin state. Example: copying bone A's key from 10 to 30
                                // without Ctrl while bone B is pinned at 30 gives A an unpinned
                                // step at 30.
                                foreach (FrameActionStep copiedFrameAction in copiedFrameActions) {
                                    bool isPinToBeSettledByInterpolation = false;
                                    foreach(int copiedSourceScaleReading in copiedSourceScalereadings) {
                                        if (copiedSourceScaleReading == copiedFrameAction.timeScaleReading) {
                                            isPinToBeSettledByInterpolation = true;
                                            break;
                                        }
                                    }
                                    // Left unpinned so the value at this reading comes from
                                    // interpolation.
                                    if (isPinToBeSettledByInterpolation) {
                                        copiedFrameAction.isPinned = false;
                                    }
                                    else {
                                        FrameActionStep sourceStep = null;
                                        foreach (FrameActionStep step in copiedSourceScaleReadingsWithPinned) {
                                            if (step.timeScaleReading == copiedFrameAction.timeScaleReading) {
                                                sourceStep = step;
                                                break;
                                            }
                                        }
                                        // A pinned clone without its own combined-to-base matrix
                                        // takes the matrix of the step it replaces.
                                        if (sourceStep != null) {
                                            bool found = false;
                                            foreach(FrameActionStep step in action.steps) {
                                                if (step.timeScaleReading == copiedFrameAction.timeScaleReading) {
                                                    copiedFrameAction.isPinned = step.isPinned;
                                                    if (copiedFrameAction.isPinned && copiedFrameAction.combinedToBaseMatrix == null) {
                                                        copiedFrameAction.combinedToBaseMatrix = step.combinedToBaseMatrix;
                                                    }
                                                    found = true;
                                                    break;
                                                }
                                            }
                                            if (!found)  copiedFrameAction.isPinned = false;
                                        }
                                    }
                                }
                                // Old steps at the target readings are removed, then the clones
                                // added and the list sorted by time.
                                foreach (FrameActionStep step in stepsWithThreAction) {
                                    step.Delete();
                                }
                                foreach (FrameActionStep step in copiedFrameActions) {
                                    action.steps.Add(step);
                                }
                                action.SortStepsByTime();
                   
                            }
                        }
                    }

                    // Confirmed even when nothing was copied, so the record taken at mouse down is
                    // always settled here.
                    this.timeScaler.graphicWindow.ConfirmTemporaryKeyRecordForUndo();

                    FrameDerived theFrame = this.timeScaler.graphicWindow.SelectedFrame;
                    if (theFrame == null && this.timeScaler.graphicWindow.SelectedCharacter != null) theFrame = this.timeScaler.graphicWindow.SelectedCharacter.frameRoot;
                    this.SetKeys(theFrame);

                    this.timeScaler.graphicWindow.DummyRunToSetPinFrameInfo(character, this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.SelectedCharacter.ResetFrameSettingStep();
                    this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                    this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                }
            }
            /// <summary>
            /// Replaces the base move. During the drag the moved steps of the dragged bone already
            /// carry their new readings and timeReadingSaved holds the old ones. On release each
            /// affected bone deletes its non-moving step at each new reading, moves its own step
            /// from the old reading to the new one, and adjusts pin state like CopyKeys does.
            /// Affected bones are the dragged one, plus, with Ctrl, those chosen by the
            /// ActionAffectSelectedBonesOnly setting.
            /// </summary>
            override protected void moveKeys() {
                if (this.movingKeys.Count > 0) {
                    Character character = ((this.movingKeys[0] as BaseKeys.Key).step as BasicStep).parent.boneAction.character;
                    // No drag happened, so no reading changed and only the undo record is
                    // confirmed and the row rebuilt.
                    if (this.leftMouseBtnMoved) {
                        bool affectOnlySelected = false;
                        bool affectAllBones = this.timeScaler.affectBehindKeys;
                        if (affectAllBones) {
                            affectOnlySelected = !this.timeScaler.graphicWindow.ActionAffectSelectedBonesOnly;
                        }

                        // Collected before any step moves: pinned non-moving steps at a new
                        // reading in affected bones, and new readings where an unaffected bone has
                        // a pinned step.
                        ArrayList copiedSourceScalereadings = new ArrayList();
                        ArrayList copiedSourceScaleReadingsWithPinned = new ArrayList();
                        foreach (BaseKeys.Key movingKey in this.movingKeys) {  // Important to use movingKeys rather than dummyKeys.
                            // Every bone is checked at each moving key's new reading.
                            foreach (FrameAction action in character.boneAction.frameActionsHashtable.Values) {
                                if (action == (this.movingKeys[0] as BaseKeys.Key).step.parent || (affectAllBones && (affectOnlySelected || action.frame.designPurposeProperties.isSelectedForScaling))) {
                                    foreach (FrameActionStep step in action.steps) {

                                        if (step.timeScaleReading == (movingKey.step as BasicStep).timeScaleReading && !this.IsStepAMovingOne(step)) {  // Steps that are being moved themselves are not processed.
                                            if (step.isPinned) {
                                                copiedSourceScaleReadingsWithPinned.Add(step);
                                            }
                                            break;
                                        }
                                    }
                                }
                                else {
                                    // Unaffected bones are only checked for a pinned step at the
                                    // new reading.
                                    foreach (FrameActionStep step in action.steps) {

                                        if (step.timeScaleReading == (movingKey.step as BasicStep).timeScaleReading) {
                                            if (step.isPinned) {
                                                copiedSourceScalereadings.Add((movingKey.step as BasicStep).timeScaleReading);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Edits apply only to the dragged bone and, with Ctrl, to the chosen other
                        // bones.
                        foreach (FrameAction action in character.boneAction.frameActionsHashtable.Values) {
                            if (action == (this.movingKeys[0] as BaseKeys.Key).step.parent || (affectAllBones && (affectOnlySelected || action.frame.designPurposeProperties.isSelectedForScaling))) {
                                // Each affected bone collects the non-moving step found first at
                                // each new reading; those steps are overwritten by the move and
                                // deleted after the loop.
                                ArrayList stepsToBeDelete = new ArrayList();
                                foreach (BaseKeys.Key movingKey in this.movingKeys) {
                                    foreach (FrameActionStep step in action.steps) {
                                        if (step.timeScaleReading == (movingKey.step as BasicStep).timeScaleReading && !this.IsStepAMovingOne(step)) {
                                            stepsToBeDelete.Add(step);
                                            break;
                                        }
                                    }
                                    foreach (FrameActionStep step in action.steps) {  // need the loop to change the time scale reading
                                        if (this.IsStepAMovingOne(step)) {
                                            // Selects the step that moves with this key: the key's
                                            // own step in the dragged bone, or in another bone the
                                            // step still at the key's old reading. Example:
                                            // dragging keys from 10 and 20 by +5 moves the other
                                            // bones' steps at 10 and 20 to 15 and 25.
                                            if (step == movingKey.step || step.parent != movingKey.step.parent && step.timeScaleReading == movingKey.timeReadingSaved) {
                                                // Unpinned when an unaffected bone is pinned at the
                                                // new reading, so interpolation supplies that value.
                                                bool isPinToBeSettledByInterpolation = false;
                                                for (int i = 0; i < copiedSourceScalereadings.Count; i++) {
                                                    if ((int) copiedSourceScalereadings[i] == (movingKey as BaseKeys.Key).step.timeScaleReading) {
                                                        isPinToBeSettledByInterpolation = true;
                                                        break;
                                                    }
                                                }
                                                // Unpinned here; otherwise the step copies the pin
                                                // state, and if needed the matrix, of the non-moving
                                                // step it lands on, when any affected bone has a
                                                // pinned step at that reading.
                                                if (isPinToBeSettledByInterpolation) {
                                                    step.isPinned = false;
                                                }
                                                else {
                                                    // The lookup spans all affected bones, but the state
                                                    // copied below comes from this bone's own step at
                                                    // the new reading.
                                                    FrameActionStep sourceStep = null;
                                                    foreach (FrameActionStep step2 in copiedSourceScaleReadingsWithPinned) {
                                                        if (step2.timeScaleReading == (movingKey.step as BasicStep).timeScaleReading) {
                                                            sourceStep = step2;
                                                            break;
                                                        }
                                                    }
                                                    // With no non-moving step at the new reading in this
                                                    // bone, the moved step is unpinned.
                                                    if (sourceStep != null) {
                                                        bool found = false;
                                                        foreach (FrameActionStep step2 in action.steps) {
                                                            if (step2.timeScaleReading == (movingKey.step as BasicStep).timeScaleReading && !this.IsStepAMovingOne(step2)) {
                                                                step.isPinned = step2.isPinned;
                                                                if (step.isPinned && step.combinedToBaseMatrix == null) {
                                                                    step.combinedToBaseMatrix = step2.combinedToBaseMatrix;
                                                                }
                                                                found = true;
                                                                break;
                                                            }
                                                        }
                                                        if (!found) step.isPinned = false;
                                                    }
                                                }

                                                // Only after the pin state is settled does the step
                                                // take the new reading; in the dragged bone this is
                                                // already the current value.
                                                step.timeScaleReading = (movingKey.step as BasicStep).timeScaleReading;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Overwritten steps are deleted before sorting so each bone keeps
                                // one step per reading.
                                foreach (FrameActionStep step in stepsToBeDelete) {
                                    step.Delete();
                                }
                                action.SortStepsByTime();
                            }
                        }
                    }

                    // Confirmed whether or not a drag happened, settling the record taken at mouse
                    // down.
                    this.timeScaler.graphicWindow.ConfirmTemporaryKeyRecordForUndo();

                    FrameDerived theFrame = this.timeScaler.graphicWindow.SelectedFrame;
                    if (theFrame == null && this.timeScaler.graphicWindow.SelectedCharacter != null) theFrame = this.timeScaler.graphicWindow.SelectedCharacter.frameRoot;
                    this.SetKeys(theFrame);

                    this.timeScaler.graphicWindow.DummyRunToSetPinFrameInfo(character, this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.SelectedCharacter.ResetFrameSettingStep();
                    this.timeScaler.graphicWindow.DummyRunToSetStepPositions(character);
                    this.timeScaler.graphicWindow.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                }
            }
            /// <summary>
            /// Tells whether a step counts as moving. In the dragged bone, which owns the first
            /// moving key's step, it is moving only if it is itself one of the moving keys' steps.
            /// In any other bone it is moving if its reading equals a moving key's old reading.
            /// Example: keys moved from 10 to 15 on bone A; on bone B a step at 10 is moving and a
            /// step at 15 is not.
            /// </summary>
            private bool IsStepAMovingOne(FrameActionStep step) {
                // if it's possible it's the only one
                bool isMoveTheOnlyOne = step.parent == (this.movingKeys[0] as BaseKeys.Key).step.parent;

                // In the dragged bone the loop returns true on the first key whose step is this
                // one and skips the reading test; elsewhere it returns on the first matching old
                // reading.
                foreach (BaseKeys.Key dummyKey in this.movingKeys) {
                    if (isMoveTheOnlyOne) {
                        if (dummyKey.step != step) continue;
                        return true;
                    }
                    if (dummyKey.timeReadingSaved == step.timeScaleReading) {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Effect row: marks for glow effect steps, drawn in row 2 with a 4-pixel offset. Other
        /// effect objects are shown in the tween row instead.
        /// </summary>
        private class EffectKeys : BaseKeys {
            public EffectKeys(TimeScaler timeScaler) : base(timeScaler) { }

            /// <summary>
            /// A character without a glow effect gets an empty row at once, and the method returns
            /// without the selection-preserving swap of BaseKeys.SetKeys; a null character gives an
            /// empty row through the normal swap.
            /// </summary>
            public void SetKeys(Character character) {
                this.temperaryKeys.Clear();
                if (character != null) {
                    if (!(character.boneAction.effectObject is GlowEffect)) {
                        this.keys.Clear();
                        return;
                    }
                    // Effect steps come from the character; a null list leaves the row empty.
                    ArrayList list = character.GetEffectSteps();
                    if (list != null) {
                        foreach (BaseStep step in list) {
                            this.temperaryKeys.Add(new Key(this, step, 2, 4, AnimationDesignForm.effectKeyColor, AnimationDesignForm.selectedKeyColor));
                        }
                    }
                }
                this.SetKeys();
            }
            /// <summary>
            /// Deletes every selected effect step, including one at reading 0, then updates the
            /// character at the current reading, refreshes the view and rebuilds the row.
            /// </summary>
            public void DeleteSelectedKeys() {
                if (this.keys.Count > 0) {
                    // The bone action is taken before deleting, because the character is reached
                    // through it when the row is rebuilt afterwards.
                    BoneAction boneAction = (((this.keys[0] as BaseKeys.Key).step as EffectStep).parent as EffectObject).boneAction;
                    ArrayList stepsToBeRemoved = new ArrayList();
                    foreach (BaseKeys.Key key in this.keys) {
                        if (key.selected) {
                            stepsToBeRemoved.Add(key.step);
                        }
                    }
                    // Deletion happens after the selection pass so the key list is not changed
                    // while it is enumerated.
                    foreach (EffectStep step in stepsToBeRemoved) {
                        step.Delete();
                    }
                    this.timeScaler.graphicWindow.SelectedCharacter.UpdateCharacter(this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.UpdateView();
                    this.SetKeys(boneAction.character);
                }
            }
            /// <summary>
            /// Runs the base copy for this row only, rebuilds it, then updates the character and
            /// view; no other row or bone is involved.
            /// </summary>
            protected override void CopyKeys() {
                if (this.dummyKeys.Count > 0) {
                    Character character = ((this.dummyKeys[0] as BaseKeys.DummyKey).patternKey.step as EffectStep).parent.boneAction.character;
                    base.CopyKeys();
                    this.SetKeys(character);

                    // Update the effect so that it is displayed in a correct size.  
                    (this.keys[0] as BaseKeys.Key).step.Delete();
                    (this.keys[0] as BaseKeys.Key).step.Add();

                    // Updating the character at the current reading makes the copied effect
                    // visible without moving the read head.
                    character.UpdateCharacter(this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.UpdateView();
                }
            }
            protected void CopyKeys_1() {
                if (!this.IsDummyKeysTimeConflictWithExistingKeys(this.dummyKeys)) {
                    foreach (BaseKeys.DummyKey key in this.dummyKeys) {
                        key.patternKey.step.Clone(key.timeScaleReading).Add();
                    }
                    this.timeScaler.graphicWindow.SelectedCharacter.UpdateCharacter(this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.UpdateView();
                    this.SetKeys(this.timeScaler.graphicWindow.SelectedCharacter);
                    this.timeScaler.graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                }
            }
            /// <summary>
            /// Base move for this row, rebuild, the same delete-and-add refresh of the first step
            /// as CopyKeys, then character and view update.
            /// </summary>
            override protected void moveKeys() {
                if (this.movingKeys.Count > 0) {
                    Character character = ((this.movingKeys[0] as BaseKeys.Key).step as EffectStep).parent.boneAction.character;
                    base.moveKeys();
                    this.SetKeys(character);

                    // Update the effect so that it is displayed in a correct size.  
                    (this.keys[0] as BaseKeys.Key).step.Delete();
                    (this.keys[0] as BaseKeys.Key).step.Add();

                    character.UpdateCharacter(this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.UpdateView();
                }
            }

            protected void moveKeys_1() {
                if ((this.movingKeys[0] as BaseKeys.Key).step.timeScaleReading != (this.movingKeys[0] as BaseKeys.Key).timeReadingSaved) {
                    if (!this.IsStepsTimeConflictWithEachother(this.movingKeys)) {
                        foreach (BaseKeys.Key key in this.movingKeys) {
                            key.step.Move(key.timeReadingSaved);
                        }

                        // Update the effect so that it is displayed in a correct size.
                        (this.movingKeys[0] as BaseKeys.Key).step.Delete();
                        (this.movingKeys[0] as BaseKeys.Key).step.Add();

                        this.timeScaler.graphicWindow.ConfirmTemporaryKeyRecordForUndo();

                        this.timeScaler.graphicWindow.SelectedCharacter.UpdateCharacter(this.timeScaler.currentScaleNum);
                        this.timeScaler.graphicWindow.UpdateView();
                    }
                    else {
                        foreach (BaseKeys.Key key in this.movingKeys) {
                            key.step.timeScaleReading = key.timeReadingSaved;
                        }
                    }

                    this.SetKeys(this.timeScaler.graphicWindow.SelectedCharacter);
                }
            }
        }

        /// <summary>
        /// Tween row, drawn in row 3 with a 5-pixel offset. For curve characters it shows the
        /// selected point of the selected curve; for other characters it shows the additional
        /// action, or the effect object when that is not a glow effect.
        /// </summary>
        private class TweenKeys : BaseKeys {
            public TweenKeys(TimeScaler timeScaler) : base(timeScaler) { }

            /// <summary>
            /// Gives an empty row when the character or its bone action is null.
            /// </summary>
            public void SetKeys(Character character) {
                this.temperaryKeys.Clear();
                if (character != null && character.boneAction != null) {
                    // Curve characters show the vertex action of the selected point index.
                    // Example: with 4 vertex actions, indices 0 to 3 give keys; -1 or 4 give an
                    // empty row.
                    if (character is CurveCharacter) {
                        if (((character as CurveCharacter).GetCurveAction(this.timeScaler.graphicWindow.SelectedCurveIndex) != null) && (character as CurveCharacter).GetCurveAction(this.timeScaler.graphicWindow.SelectedCurveIndex).curveVertexActions != null && (character as CurveCharacter).GetCurveAction(this.timeScaler.graphicWindow.SelectedCurveIndex).curveVertexActions.Length > 0) {
                            int curvePointIndex = this.timeScaler.graphicWindow.SelectedCurvePointIndex;
                            if (-1 < curvePointIndex && curvePointIndex < (character as CurveCharacter).GetCurveAction(this.timeScaler.graphicWindow.SelectedCurveIndex).curveVertexActions.Length) {
                                BaseStepContainer position = (character as CurveCharacter).GetCurveAction(this.timeScaler.graphicWindow.SelectedCurveIndex).curveVertexActions[curvePointIndex];
                                if (position != null) {
                                    foreach (BaseStep step in position.steps) {
                                        BaseKeys.Key key = new Key(this, step, 3, 5, AnimationDesignForm.specialKeyColor, AnimationDesignForm.selectedKeyColor);
                                        this.temperaryKeys.Add(key);
                                    }
                                }
                            }
                        }
                    }
                    else {
                        BaseStepContainer position = character.boneAction.additionalAction;
                        // A non-glow effect object replaces the additional action, so its steps
                        // appear here rather than in the effect row.
                        if (!(character.boneAction.effectObject is GlowEffect)) position = character.boneAction.effectObject;
                        if (position != null) {
                            foreach (BaseStep step in position.steps) {
                                BaseKeys.Key key = new Key(this, step, 3, 5, AnimationDesignForm.specialKeyColor, AnimationDesignForm.selectedKeyColor); 
                                this.temperaryKeys.Add(key);
                            }
                        }
                    }
                }
                this.SetKeys();
            }
            /// <summary>
            /// Deletes the selected steps of this row, except a step at reading 0 when its
            /// container does not allow moving the first step. With affectAll on a curve vertex
            /// row, steps at the selected readings are also deleted from other points of the
            /// selected curve.
            /// </summary>
            public void DeleteSelectedKeys(bool affectAll) {
                if (this.keys.Count > 0) {
                    ArrayList stepsToBeRemoved = new ArrayList();
                    foreach (BaseKeys.Key key in this.keys) {
                        if (key.selected) {
                            // Kept because its container cannot lose or move its first step.
                            if (key.step.timeScaleReading == 0 && key.step.parent.canMoveFirstStep == false) {
                                continue;
                            }
                            stepsToBeRemoved.Add(key.step);
                        }
                    }
                    foreach (BasicStep step in stepsToBeRemoved) {
                        step.Delete();
                    }

                    // The reach to other points applies only when this row shows a curve vertex
                    // action.
                    if (affectAll && (this.keys[0] as BaseKeys.Key).step.parent is CurveCharacter.CurveVertexAction) {
                        CurveCharacter.CurveVertexAction sourceCurveVertexAction = (this.keys[0] as BaseKeys.Key).step.parent as CurveCharacter.CurveVertexAction;
                        // True when ActionAffectSelectedSplineVerticesOnly is off, in which case
                        // every other point is affected; otherwise only indices in
                        // SelectedCurvePointIndices.
                        bool affectAllSelectedPoints = !this.timeScaler.graphicWindow.ActionAffectSelectedSplineVerticesOnly;
                        ArrayList selectedCurvePoints = this.timeScaler.graphicWindow.SelectedCurvePointIndices;
                        // Readings come from the keys still in this.keys; the row is rebuilt only
                        // at the end, so the old Key objects still point at the deleted steps and
                        // their readings.
                        ArrayList scaleReadingsSelected = new ArrayList();
                        foreach(BaseKeys.Key key in this.keys){
                            if (key.selected) {
                                scaleReadingsSelected.Add(key.step.timeScaleReading);
                            }
                        }
                        // Other points are found through the selected curve, with each point
                        // identified by its index in this array.
                        CurveCharacter.CurveVertexAction[] curveVertexActions = (sourceCurveVertexAction.parent.boneAction.character as CurveCharacter).GetCurveAction(this.timeScaler.graphicWindow.SelectedCurveIndex).curveVertexActions;
                        for (int i = 0; i <curveVertexActions.Length; i++) {
                            BaseStepContainer targetCurveVertexAction = curveVertexActions[i] as BaseStepContainer;
                            if (targetCurveVertexAction != sourceCurveVertexAction) {
                                if (affectAllSelectedPoints || selectedCurvePoints.Contains(i)) {
                                    ArrayList stepsLocal = new ArrayList();
                                    foreach (CurveCharacter.CurveVertexActionStep step in targetCurveVertexAction.steps) {
                                        foreach (int scaleReading in scaleReadingsSelected) {
                                            if (step.timeScaleReading == scaleReading) stepsLocal.Add(step);
                                        }
                                    }
                                    if (stepsLocal.Count > 0) {
                                        foreach (BasicStep step in stepsLocal) {
                                            step.Delete();
                                        }
                                    }
                                }
                            }
                        }
                    }

                    this.timeScaler.graphicWindow.SelectedCharacter.UpdateCharacter(this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.UpdateView();
                    this.SetKeys(timeScaler.graphicWindow.SelectedCharacter);
                }
            }

            /// <summary>
            /// With Ctrl held on a curve character, other points first receive clones of their own
            /// steps from each outline's original reading to its target reading, replacing any step
            /// already there; the base copy then handles this row's point. Afterwards the character
            /// and view are updated and the row rebuilt.
            /// </summary>
            protected override void CopyKeys() {
                if (this.dummyKeys.Count > 0) {
                    Character character = (this.dummyKeys[0] as BaseKeys.DummyKey).patternKey.step.parent.boneAction.character;
                    if (character is CurveCharacter && this.timeScaler.affectBehindKeys) {
                        // True when ActionAffectSelectedSplineVerticesOnly is off; then every
                        // other point is edited, otherwise only points whose index is selected.
                        bool affectOnlySelected = !this.timeScaler.graphicWindow.ActionAffectSelectedSplineVerticesOnly;
                        ArrayList idices = this.timeScaler.graphicWindow.SelectedCurvePointIndices;
                        CurveCharacter.CurveVertexAction[] actions = (character as CurveCharacter).GetCurveAction(this.timeScaler.graphicWindow.SelectedCurveIndex).curveVertexActions;
                        for (int i = 0; i < actions.Length; i++) {
                            CurveCharacter.CurveVertexAction action = actions[i];
                            if (action != (this.dummyKeys[0] as BaseKeys.DummyKey).patternKey.step.parent) {
                                if (affectOnlySelected || idices.Contains(i)) {
                                    ArrayList frameActionsWithSourceScaleReadingsCopied = new ArrayList();
                                    ArrayList frameActionsWithTargetScaleReadingsCopied = new ArrayList();
                                    ArrayList stepsInTarget = new ArrayList();

                                    // For each outline, the first step at the original reading is
                                    // the source and the first step at the target reading will be
                                    // replaced; a point with no step at the original reading gets
                                    // no copy.
                                    foreach (BaseKeys.DummyKey dummyKey in this.dummyKeys) {
                                        foreach (CurveCharacter.CurveVertexActionStep step in action.steps) {
                                            if (step.timeScaleReading == dummyKey.timeScaleReadingOriginal) {
                                                frameActionsWithSourceScaleReadingsCopied.Add(step);
                                                frameActionsWithTargetScaleReadingsCopied.Add(dummyKey.timeScaleReading);
                                                break;
                                            }
                                        }
                                        foreach (CurveCharacter.CurveVertexActionStep step in action.steps) {
                                            if (step.timeScaleReading == dummyKey.timeScaleReading) {
                                                stepsInTarget.Add(step);
                                                break;
                                            }
                                        }
                                    }

                                    // Clones are made before the replaced steps are deleted, so a
                                    // reading that is both a source and a target still yields its
                                    // original data.
                                    ArrayList addedSteps = new ArrayList();
                                    for (int j = 0; j < frameActionsWithSourceScaleReadingsCopied.Count; j++) {
                                        CurveCharacter.CurveVertexActionStep newStep = (frameActionsWithSourceScaleReadingsCopied[j] as BasicStep).Clone((int)frameActionsWithTargetScaleReadingsCopied[j]) as CurveCharacter.CurveVertexActionStep;
                                        addedSteps.Add(newStep);
                                    }
                                    foreach (CurveCharacter.CurveVertexActionStep step in stepsInTarget) {
                                        step.Delete();
                                    }
                                    foreach (CurveCharacter.CurveVertexActionStep step in addedSteps) {
                                        action.steps.Add(step);
                                    }
                                    action.SortStepsByTime();
                                }
                            }
                        }
                    }

                    // Copies this row's own point through the shared base logic, which also
                    // confirms the undo record.
                    base.CopyKeys();

                    character.UpdateCharacter(this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.UpdateView();
                    this.SetKeys(character);
                }
            }

            protected void CopyKeys_1() {
                if (!this.IsDummyKeysTimeConflictWithExistingKeys(this.dummyKeys)) {
                    foreach (BaseKeys.DummyKey key in this.dummyKeys) {
                        key.patternKey.step.Clone(key.timeScaleReading).Add();
                    }
                    this.timeScaler.graphicWindow.SelectedCharacter.UpdateCharacter(this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.UpdateView();
                    this.SetKeys(this.timeScaler.graphicWindow.SelectedCharacter);
                    this.timeScaler.graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                }
            }
            /// <summary>
            /// With Ctrl held on a curve character, every other chosen point shifts its steps from
            /// each moving key's old reading to its new one and drops a step it lands on; the base
            /// move then handles the dragged point. Afterwards the character and view are updated
            /// and the row rebuilt.
            /// </summary>
            protected override void moveKeys() {
                if (this.movingKeys.Count > 0) {
                    Character character = ((this.movingKeys[0] as BaseKeys.Key).step as BasicStep).parent.boneAction.character;
                    // Non-curve characters, or a drag without Ctrl, change only the dragged row.
                    if (character is CurveCharacter && this.timeScaler.affectBehindKeys) {
                        bool affectOnlySelected = !this.timeScaler.graphicWindow.ActionAffectSelectedSplineVerticesOnly;
                        ArrayList idice = this.timeScaler.graphicWindow.SelectedCurvePointIndices;
                        CurveCharacter.CurveVertexAction[] actions = (character as CurveCharacter).GetCurveAction(this.timeScaler.graphicWindow.SelectedCurveIndex).curveVertexActions;
                        for (int i = 0; i < actions.Length; i++) {
                            CurveCharacter.CurveVertexAction action = actions[i];
                            if (action != (this.movingKeys[0] as BaseKeys.Key).step.parent) {
                                if (affectOnlySelected || idice.Contains(i)) {
                                    ArrayList stepsToBeDelete = new ArrayList();
                                    foreach (BaseKeys.Key movingKey in this.movingKeys) {
                                        foreach (CurveCharacter.CurveVertexActionStep step in action.steps) { // (X, Y, Z) are not conflicting with each other.
                                            // A step at the new reading is deleted unless its
                                            // reading equals some moving key's old reading, since
                                            // that step is itself about to move away.
                                            if (step.timeScaleReading == movingKey.step.timeScaleReading) {
                                                bool isAlsoMoving = false;
                                                foreach (BaseKeys.Key dummyKey in this.movingKeys) {
                                                    if (dummyKey.timeReadingSaved == step.timeScaleReading) {
                                                        isAlsoMoving = true;
                                                        break;
                                                    }
                                                }
                                                if (!isAlsoMoving) {
                                                    stepsToBeDelete.Add(step);
                                                    break;
                                                }
                                            }
                                        }
                                        // Moves the first step found at the old reading to the new
                                        // reading.
                                        foreach (CurveCharacter.CurveVertexActionStep step in action.steps) {
                                            if (step.timeScaleReading == movingKey.timeReadingSaved) {
                                                step.timeScaleReading = movingKey.step.timeScaleReading;
                                                break;
                                            }
                                        }
                                    }
                                    foreach (BasicStep step in stepsToBeDelete) {
                                        step.Delete();
                                    }
                                    action.SortStepsByTime();
                                }
                            }
                        }
                    }

                    // Handles the dragged point itself and confirms the undo record.
                    base.moveKeys();

                    character.UpdateCharacter(this.timeScaler.currentScaleNum);
                    this.timeScaler.graphicWindow.UpdateView();
                    this.SetKeys(character);
                }
            }
            protected void moveKeys_1() {
                if ((this.movingKeys[0] as BaseKeys.Key).step.timeScaleReading != (this.movingKeys[0] as BaseKeys.Key).timeReadingSaved) {
                    if (!this.IsStepsTimeConflictWithEachother(this.movingKeys)) {
                        foreach (BaseKeys.Key key in this.movingKeys) {
                            key.step.Move(key.timeReadingSaved);
                        }
                        if ((this.movingKeys[0] as BaseKeys.Key).step is EffectStep) {
                            (this.movingKeys[0] as BaseKeys.Key).step.Delete();
                            (this.movingKeys[0] as BaseKeys.Key).step.Add();
                        }
                        this.timeScaler.graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                        this.timeScaler.graphicWindow.SelectedCharacter.UpdateCharacter(this.timeScaler.currentScaleNum);
                        this.timeScaler.graphicWindow.UpdateView();
                    }
                    else {
                        foreach (BaseKeys.Key key in this.movingKeys) {
                            key.step.timeScaleReading = key.timeReadingSaved;
                        }
                    }
                    this.SetKeys(this.timeScaler.graphicWindow.SelectedCharacter);
                }
            }
        }

        /// <summary>
        /// Mouse handling and editing shared by the four rows. Each row keeps its own Key list, a
        /// staging list for rebuilds, the keys being dragged and the copy outlines. Move and copy
        /// take three steps: mouse down records the selection and starts a drag, mouse move changes
        /// readings live (steps for a move, outlines for a copy), and mouse up calls the
        /// overridable moveKeys or CopyKeys and rebuilds.
        /// </summary>
        private class BaseKeys {
            public TimeScaler timeScaler;
            /// <summary>
            /// Marks currently shown, one per step of the row's container.
            /// </summary>
            public ArrayList keys = new ArrayList();
            /// <summary>
            /// Filled by the subclass SetKeys and swapped into keys by the base SetKeys, which
            /// keeps selection by reading.
            /// </summary>
            protected ArrayList temperaryKeys = new ArrayList();
            /// <summary>
            /// Keys whose steps are dragged; their step readings are changed during the drag, and
            /// each keeps its old reading in timeReadingSaved.
            /// </summary>
            public ArrayList movingKeys = new ArrayList();
            /// <summary>
            /// Copy outlines, one per selected key while Shift is held; they carry target readings
            /// and leave the steps untouched until release.
            /// </summary>
            public ArrayList dummyKeys = new ArrayList();

            /// <summary>
            /// Press point in control coordinates; drag distance and rubber-band corners are
            /// measured from it.
            /// </summary>
            private Point mousePtSaved = new Point();
            /// <summary>
            /// Time of the last press on a key in this row, used to detect a double click.
            /// </summary>
            private DateTime mouseDownTimeSave = DateTime.Now;
            /// <summary>
            /// Set at mouse down when Shift was held over a key; it stays set until release even if
            /// Shift is let go.
            /// </summary>
            private bool copyingKey = false;
            /// <summary>
            /// Live Shift state from the form.
            /// </summary>
            private bool isCopyingKey {
                get { return ((AnimationDesignForm)this.timeScaler.graphicWindow.mainForm).Key_Shift_Down; }
            }
            private bool isMovingKey = false;
            private Key currentUnderCursorKey;
            /// <summary>
            /// Whether the pressed key was already selected, so a Ctrl click on release can toggle
            /// it off.
            /// </summary>
            private bool isCurrentUnderCursorKeySelectedPreviously;
            /// <summary>
            /// Reading under the last press on a key in this row; release compares against it to
            /// decide whether anything moved.
            /// </summary>
            private int initialMouseScalerPos;
            /// <summary>
            /// Live Ctrl state from the form, the same key that affectBehindKeys reads.
            /// </summary>
            private bool isSelecting {
                get { return ((AnimationDesignForm)this.timeScaler.graphicWindow.mainForm).Key_Ctrl_Down; }
            }
            /// <summary>
            /// Selection at mouse down; the rubber band recomputes selection from it on every move,
            /// so shrinking the rectangle deselects keys again.
            /// </summary>
            private ArrayList prevSelectedKeys = new ArrayList();

            /// <summary>
            /// Set by any left-button move and cleared on release; the frame overrides copy or move
            /// other bones only when it is set.
            /// </summary>
            protected bool leftMouseBtnMoved = false;
            /// <summary>
            /// True between a left press inside scaleRect and release; while set, SetKeys does not
            /// replace the Key objects.
            /// </summary>
            private bool mouseDown = false;


            public BaseKeys(TimeScaler timeScaler) {
                this.timeScaler = timeScaler;
            }
            /// <summary>
            /// True if at least one key in this row is selected.
            /// </summary>
            public bool IsAnyKeySelected() {
                foreach (Key key in this.keys) {
                    if (key.selected) return true;
                }
                return false;
            }
            /// <summary>
            /// Empties keys and both drag lists, then redraws the lower part.
            /// </summary>
            public void ClearAllKeys() {
                this.keys.Clear();
                this.movingKeys.Clear();
                this.dummyKeys.Clear();
                this.timeScaler.SetDrawingFlags(true);
            }
            /// <summary>
            /// Marks first, then copy outlines, so outlines stay visible over the keys they
            /// overlap.
            /// </summary>
            public void Draw(bool isInLowerPart) {
                foreach (Key key in this.keys) {
                    key.Draw(isInLowerPart);
                }
                foreach (DummyKey dummyKey in this.dummyKeys) {
                    dummyKey.Draw(isInLowerPart);
                }
            }
            /// <summary>
            /// Ends any drag and deselects every key in this row; the staging list is not touched.
            /// </summary>
            protected void ClearTemperaryKeys() {
                this.movingKeys.Clear();
                this.dummyKeys.Clear();
                foreach (Key key in this.keys) key.selected = false;
                this.timeScaler.SetDrawingFlags(true);
            }
            protected bool IsStepsTimeConflictWithEachother(ArrayList movingKeys) {
                ArrayList nonMovingKeys = new ArrayList();
                foreach (Key key1 in this.keys) {
                    bool isMovingKey = false;
                    foreach (Key key2 in movingKeys) {
                        if (key1 == key2) {
                            isMovingKey = true;
                            break;
                        }
                    }
                    if (!isMovingKey) {
                        nonMovingKeys.Add(key1);
                    }
                }

                foreach (BaseKeys.Key key1 in movingKeys) {
                    foreach (BaseKeys.Key key2 in nonMovingKeys)
                        if (key1.step.timeScaleReading == key2.step.timeScaleReading) return true;
                }
                return false;

            }
            protected bool IsDummyKeysTimeConflictWithExistingKeys(ArrayList dKeys) {
                foreach (BaseKeys.DummyKey dummyKey in dKeys) {
                    foreach (BaseKeys.Key key in this.keys) {
                        if (dummyKey.timeScaleReading == key.step.timeScaleReading) return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Returns the first key whose mark contains the point, so where marks overlap the
            /// earlier key in the list wins.
            /// </summary>
            public BaseKeys.Key FindKeyUnderCursor(int cursorX, int cursorY) {
                Key underCursorKey = null;
                foreach (BaseKeys.Key key in this.keys) {
                    if (key.IsUnderCursor(cursorX, cursorY)) {
                        underCursorKey = key;
                        break;
                    }
                }
                return underCursorKey;
            }
            /// <summary>
            /// Overridden only by the position row, which draws the rubber band for all rows.
            /// </summary>
            virtual protected void DrawKeySeletctingRectangle(Rectangle rectInBitmap) { }

            /// <summary>
            /// Rounds a mouse x to the nearest reading. With lineStartPt.X = 46 and a 9-pixel unit,
            /// x = 100 gives 54 / 9 + 0.5 = 6.5, truncated to 6. The cast truncates toward zero, so
            /// x = 40 gives -0.17, which becomes 0.
            /// </summary>
            private int GetMousePtScalerPos(int mouseX) {
                return (int) ((float) (mouseX - this.timeScaler.lineStartPt.X) / (float) this.timeScaler.scaleUnitWidth + 0.5f);
            }
            #region MainForm
            /// <summary>
            /// Left press on a key: selects it, detects a double click and starts a move or, with
            /// Shift, a copy. Left press on empty space without modifiers clears this row's
            /// selection. Right press selects the key under the cursor for the context menu.
            /// Presses outside scaleRect change nothing except the snapshot of selected keys.
            /// </summary>
            public void MainForm_MouseDown(object sender, MouseEventArgs e) {
                if (!this.timeScaler.graphicWindow.canDrawTimeSlider) return;
                this.prevSelectedKeys = new ArrayList(); // cloning an array does not work.

                foreach (BaseKeys.Key key in this.keys) {
                    if (key.selected) {
                        this.prevSelectedKeys.Add(key);
                    }
                }

                // Only presses inside the ruler area affect keys.
                if (this.timeScaler.scaleRect.Contains(new Point(e.X, e.Y))) {
                    if (this.timeScaler.currenCursor != null) {
                        this.timeScaler.graphicWindow.mainForm.Cursor = this.timeScaler.currenCursor;
                    }

                    // Kept for every button, but only a left drag measures from it.
                    this.mousePtSaved = new Point(e.X, e.Y);
                    if (e.Button == MouseButtons.Left) {
                        this.mouseDown = true;
                        if (this.timeScaler.scaleRect.Contains(new Point(e.X, e.Y))) {
                            BaseKeys.Key underCursorKey = this.FindKeyUnderCursor(e.X, e.Y);
                            this.currentUnderCursorKey = underCursorKey;
                            // initialMouseScalerPos is set only when a key in this row is pressed;
                            // release compares against it to tell a real move from a click.
                            if (underCursorKey != null) {
                                // Check for a double click
                                this.initialMouseScalerPos = GetMousePtScalerPos(e.X);

                                // A second press on a key within the form's double-click interval
                                // moves the read head to that key's reading and asks the window to
                                // update characters. The time is kept per row.
                                if ((DateTime.Now - this.mouseDownTimeSave).TotalMilliseconds < BaseAppForm.MouseBtnDoubleClickInterval) {
                                    this.timeScaler.CurrentScaleNum = underCursorKey.step.timeScaleReading;
                                    this.timeScaler.graphicWindow.isUpdatingCharacters = true;
                                }
                                this.mouseDownTimeSave = DateTime.Now;

                                // A plain click on an unselected key makes it the only selection;
                                // Ctrl, Shift or clicking an already selected key keeps the others
                                // so a group can be dragged.
                                if (!isSelecting && !isCopyingKey && !underCursorKey.selected) {
                                    foreach (Key key in this.keys) {
                                        if (key != underCursorKey) key.selected = false;
                                    }
                                }

                                // Saved before the key is forced selected below, so release can
                                // undo the selection on a Ctrl click.
                                this.isCurrentUnderCursorKeySelectedPreviously = underCursorKey.selected;

                                underCursorKey.selected = true;

                                timeScaler.SetDrawingFlags(true);
                                // With Shift, every selected key gets an outline starting at its
                                // own reading; steps stay where they are until release.
                                if (this.isCopyingKey) {
                                    this.copyingKey = true;
                                    this.dummyKeys.Clear();
                                    foreach (BaseKeys.Key key in this.keys) {
                                        if (key.selected) {
                                            key.timeReadingSaved = key.step.timeScaleReading;
                                            this.dummyKeys.Add(new DummyKey(this, key, key.timeReadingSaved));                                            
                                        }
                                    }
                                }
                                else {
                                    // Otherwise every selected key is dragged, except a step at
                                    // reading 0 whose container forbids moving the first step.
                                    this.movingKeys.Clear();
                                    this.isMovingKey = true;
                                    foreach (BaseKeys.Key key in this.keys) {
                                        if (key.selected) {
                                            if (key.step.parent.canMoveFirstStep || key.step.timeScaleReading != 0) {
                                                key.timeReadingSaved = key.step.timeScaleReading;
                                                this.movingKeys.Add(key);
                                            }
                                        }
                                    }
                                }
                                // An undo record is opened only when something will be moved or
                                // copied; moveKeys and CopyKeys confirm it on release.
                                if (this.dummyKeys.Count > 0 || this.movingKeys.Count > 0) {
                                    this.timeScaler.graphicWindow.RecordTemporaryKeyForUndo(this.timeScaler.graphicWindow.SelectedCharacter, "Edit key");
                                }
                            }
                            else {
                                // Clicking empty ruler space without Ctrl or Shift ends drags and
                                // clears the selection in this row.
                                if (!isSelecting && !isCopyingKey) {
                                    this.ClearTemperaryKeys();
                                }
                            }
                        }
                        else {
                            bool bChanged = false;
                            foreach (Key key in this.keys) {
                                if (key.selected) bChanged = true;
                                key.selected = false;
                            }
                            if (bChanged) {
                                this.timeScaler.SetDrawingFlags(true);
                            }
                        }
                    }
                    else if (e.Button == MouseButtons.Right) {
                        // Every row clears its own selection on a right press, so afterwards only
                        // the key under the cursor is selected in its row.
                        this.ClearTemperaryKeys();
                        BaseKeys.Key underCursorKey = this.FindKeyUnderCursor(e.X, e.Y);
                        if (underCursorKey != null && !this.timeScaler.graphicWindow.IsPlayingAnimation) {
                            underCursorKey.selected = true;
                            this.timeScaler.SetDrawingFlags(true);

                            // TimeScaler's mouse-down handler reads this after all rows have run
                            // to decide whether to show the key menu.
                            this.timeScaler.selectedStep = underCursorKey.step;
                        }
                    }
                }
            }
            /// <summary>
            /// With the left button held it either draws a rubber band or drags keys. With no
            /// button it only picks the hover cursor.
            /// </summary>
            public void MainForm_MouseMove(object sender, MouseEventArgs e) {
                if (!this.timeScaler.graphicWindow.canDrawTimeSlider) return;
                if (e.Button == MouseButtons.Left) {
                    // Read by the frame row overrides to know that a drag happened.
                    this.leftMouseBtnMoved = true;

                    // No row has a drag running, so the movement is treated as a rubber-band
                    // selection.
                    if (!timeScaler.IsAnyKeySelectedForCopyOrMove()) {
                        // The rubber band needs a press inside scaleRect in this row and no slider
                        // drag in progress.
                        if (this.mouseDown && this.timeScaler.scaleRect.Contains(this.mousePtSaved) && !this.timeScaler.slideBtn.isSliding) {
                            Size rectSize = new Size(System.Math.Abs(e.X - this.mousePtSaved.X), System.Math.Abs(e.Y - this.mousePtSaved.Y));
                            Point ptLeftTop = new Point((this.mousePtSaved.X < e.X ? this.mousePtSaved.X : e.X), (this.mousePtSaved.Y < e.Y ? this.mousePtSaved.Y : e.Y));
                            // The same corner in working-bitmap coordinates, for drawing the
                            // rectangle.
                            Point ptLeftTopRelative = new Point(ptLeftTop.X - this.timeScaler.bitmapPt.X, ptLeftTop.Y - this.timeScaler.bitmapPt.Y);
                            Rectangle rect = new Rectangle(ptLeftTop, rectSize);
                            ArrayList keysIncluded = new ArrayList();
                            ArrayList keysExcluded = new ArrayList();
                            foreach (BaseKeys.Key key in this.keys) {
                                if (key.CheckIfIsRectangleIntersecting(rect)) {
                                    keysIncluded.Add(key);
                                }
                                else {
                                    keysExcluded.Add(key);
                                }
                            }

                            // Selection is rebuilt from the mouse-down snapshot each time, so it
                            // follows the rectangle as it grows and shrinks.
                            foreach (BaseKeys.Key key in this.keys) {
                                key.selected = false;
                            }
                            foreach (BaseKeys.Key key in this.prevSelectedKeys) {
                                key.selected = true;
                            }
                            // Without Ctrl, keys touched by the rectangle are added. With Ctrl,
                            // keys touched by the rectangle that were selected at mouse down are
                            // deselected, and untouched keys keep their state.
                            if (!((AnimationDesignForm)this.timeScaler.graphicWindow.mainForm).Key_Ctrl_Down) {
                                foreach (Key key in keysIncluded) {
                                    key.selected = true;
                                }
                            }
                            else {
                                foreach (Key key in keysIncluded) {
                                    if (this.prevSelectedKeys.Contains(key)) key.selected = false;
                                }
                            }

                            Rectangle rectInBitmap = new Rectangle(ptLeftTopRelative, rectSize);
                            // Only the position row draws the rectangle; the other rows' versions
                            // do nothing.
                            this.DrawKeySeletctingRectangle(rectInBitmap);

                            return;
                        }
                    }
                    else { 
                        // Dragging keys stops playback.
                        if (this.timeScaler.graphicWindow.IsPlayingAnimation) {
                            this.timeScaler.graphicWindow.IsPlayingAnimation = false;
                        }

                        // Offset in whole readings since the press. Both ends are rounded the same
                        // way, so the offset changes only when the pointer crosses a rounding
                        // boundary.
                        int ptScalerPos = this.GetMousePtScalerPos(e.X);
                        int mousePtSavedScalerPos = this.GetMousePtScalerPos(this.mousePtSaved.X);
                        int intervalOfKeyMoved = ptScalerPos - mousePtSavedScalerPos;

                        // Copy: outlines move, steps stay in place.
                        if (this.copyingKey) {
                            // Each outline moves from its original reading, not its previous
                            // position, so repeated moves do not accumulate rounding error.
                            foreach (BaseKeys.DummyKey dummyKey in this.dummyKeys) dummyKey.timeScaleReading = dummyKey.timeScaleReadingOriginal + intervalOfKeyMoved;

                            // Scale readings need to be adjusted so that no dummy key goes beyond the scale maximum.
                            // Calculate adjustment number.
                            int maximum = int.MinValue;
                            // The whole group is then pulled back so no outline passes numScales.
                            // Example: with 100 steps, outlines at 90 and 95 dragged +10 land at
                            // 100 and 105; the maximum 105 exceeds 100 by 5, so both shift left to
                            // 95 and 100, keeping their spacing.
                            int movementToTheLeft = 0;
                            foreach (BaseKeys.DummyKey dummyKey in this.dummyKeys) {
                                if (maximum < dummyKey.timeScaleReading) {
                                    maximum = dummyKey.timeScaleReading;
                                    movementToTheLeft = maximum - this.timeScaler.numScales;
                                }
                            }
                            // Adjust scale readings
                            if (movementToTheLeft > 0) {
                                foreach (BaseKeys.DummyKey dummyKey in this.dummyKeys) dummyKey.timeScaleReading = dummyKey.timeScaleReading - movementToTheLeft;

                            }

                            // Do for the rest of keys if moved to the left to much.
                            // Calculate the minimum number to find out whether it has moved to the left too much up to 0.
                            {
                                // The same clamp on the left: if the lowest outline is below 0,
                                // the group shifts right by that amount.
                                int minimum = int.MaxValue;
                                foreach (BaseKeys.DummyKey dummyKey in this.dummyKeys) {
                                    if (minimum > dummyKey.timeScaleReading) minimum = dummyKey.timeScaleReading;
                                }
                                // Adjust scale readings
                                if (minimum < 0) {
                                    foreach (BaseKeys.DummyKey dummyKey in this.dummyKeys) {
                                        dummyKey.timeScaleReading = dummyKey.timeScaleReading - minimum;
                                    }
                                }
                            }
                        }
                        else if (this.isMovingKey) {
                            // Move: the dragged steps' readings change directly, starting from
                            // their saved readings, so the model already shows the new timing
                            // during the drag.
                            foreach (BaseKeys.Key key in this.movingKeys) key.step.timeScaleReading = key.timeReadingSaved + intervalOfKeyMoved;

                            {
                                // Calculate adjustment number.
                                int maximum = int.MinValue;
                                // The group is shifted left so the highest step stays at or below
                                // numScales, then right so the lowest stays at or above 0; the
                                // spacing between moved steps is kept.
                                int movementToTheLeft = 0;
                                foreach (BaseKeys.Key key in this.movingKeys) {
                                    if (maximum < key.step.timeScaleReading) {
                                        maximum = key.step.timeScaleReading;
                                        movementToTheLeft = maximum - this.timeScaler.numScales;
                                    }
                                }

                                // Adjust scale readings
                                if (movementToTheLeft > 0) {
                                    foreach (BaseKeys.Key key in this.movingKeys) key.step.timeScaleReading = key.step.timeScaleReading - movementToTheLeft;
                                }
                            }
                            {
                                // Do for the rest of keys if moved to the left to much
                                // Calculate the minimum number to find out whether it has moved to the left too much up to 0.
                                int minimum = int.MaxValue;
                                foreach (BaseKeys.Key key in this.movingKeys) {
                                    if (minimum > key.step.timeScaleReading) minimum = key.step.timeScaleReading;
                                }
                                // Adjust scale readings
                                if (minimum < 0) {
                                    foreach (BaseKeys.Key key in this.movingKeys) {
                                        key.step.timeScaleReading = key.step.timeScaleReading - minimum;
                                    }
                                }
                            }

                        }
                        // The lower part is redrawn after every drag move, in every row, because
                        // any row may be dragging.
                        this.timeScaler.SetDrawingFlags(true);
                        return;
                    }
                }
                else if (e.Button == MouseButtons.None) {
                    // The search covers all rows, so every row picks the same cursor for the same
                    // point.
                    BaseKeys.Key underCursorKey = this.timeScaler.FindUnderCursorKey(e.X, e.Y);
                    if (underCursorKey != null) {
                        // Frame and curve-point keys show the include cursor while Ctrl is held;
                        // other keys always show the plain key cursor, and empty space the arrow.
                        if (underCursorKey.step is FrameActionStep || underCursorKey.step is CurveCharacter.CurveVertexActionStep) {
                            if (this.isSelecting) {
                                this.timeScaler.graphicWindow.mainForm.Cursor = this.timeScaler.keyIncludeCursor;
                            }
                            else {
                                this.timeScaler.graphicWindow.mainForm.Cursor = this.timeScaler.keyCursor;
                            }
                        }
                        else {
                            this.timeScaler.graphicWindow.mainForm.Cursor = this.timeScaler.keyCursor;
                        }
                    }
                    else {
                        this.timeScaler.graphicWindow.mainForm.Cursor = Cursors.Arrow;
                    }

                    // Remembered so the next press inside the ruler can set it again.
                    this.timeScaler.currenCursor = this.timeScaler.graphicWindow.mainForm.Cursor;
                }
            }
            /// <summary>
            /// Settles a left release. A Ctrl click on a key toggles it in or out of the drag. A
            /// drag that changed the reading is committed through CopyKeys or moveKeys. Then drag
            /// lists are cleared, the scale is redrawn and all rows are rebuilt.
            /// </summary>
            public void MainForm_MouseUp(object sender, MouseEventArgs e) {
                // Even while drawing is off, mouseDown is cleared so later SetKeys calls are not
                // blocked.
                if (!this.timeScaler.graphicWindow.canDrawTimeSlider) { 
                    if (e.Button == MouseButtons.Left) {
                        this.mouseDown = false;
                    }
                    return;
                }
                if (e.Button == MouseButtons.Left) {
                    // Ctrl click toggling applies only when the release is on the same key that
                    // was pressed.
                    if (this.isSelecting) {
                        if (this.currentUnderCursorKey != null) {
                            Key underCursorKey = this.FindKeyUnderCursor(e.X, e.Y);
                            if (underCursorKey != null && underCursorKey == this.currentUnderCursorKey) {
                                // A key already selected at press and still at its saved reading
                                // is deselected and removed from the move and copy lists.
                                if (this.isCurrentUnderCursorKeySelectedPreviously) {
                                    // timeReadingSaved equal to the current reading means this key
                                    // was not dragged.
                                    if (underCursorKey.timeReadingSaved == underCursorKey.step.timeScaleReading) {
                                        underCursorKey.selected = false;
                                        if (this.movingKeys != null) this.movingKeys.Remove(underCursorKey);
                                        if (this.dummyKeys != null) {
                                            foreach (DummyKey dummyKey in this.dummyKeys) {
                                                if (dummyKey.patternKey == underCursorKey) {
                                                    this.dummyKeys.Remove(dummyKey);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else {
                                    // A key newly selected with Ctrl joins the copy outlines, or
                                    // the moving keys, unless one with the same reading is already
                                    // there.
                                    if (this.copyingKey) {
                                        bool isInclude = false;
                                        foreach (DummyKey dKey in this.dummyKeys) {
                                            if (dKey.patternKey.step.timeScaleReading == underCursorKey.step.timeScaleReading) {
                                                isInclude = true;
                                                break;
                                            }
                                        }
                                        if (!isInclude) {
                                            this.dummyKeys.Add(new DummyKey(this, underCursorKey, underCursorKey.step.timeScaleReading));
                                        }
                                    }
                                    else {
                                        bool isInclude = false;
                                        foreach (Key mKey in this.movingKeys) {
                                            if (mKey.step.timeScaleReading == underCursorKey.step.timeScaleReading) {
                                                isInclude = true;
                                                break;
                                            }
                                        }
                                        if (!isInclude) {
                                            underCursorKey.timeReadingSaved = underCursorKey.step.timeScaleReading;
                                            this.movingKeys.Add(underCursorKey);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Redraws the lower part so the toggle shows before anything is committed.
                    this.timeScaler.SetDrawingFlags(true);

                    // Commits only if the release reading differs from the press reading in this
                    // row; a click without real movement changes no step.
                    if (this.initialMouseScalerPos - GetMousePtScalerPos(e.X) != 0) { 
                        if (this.copyingKey) {
                            if (this.dummyKeys.Count > 0) {
                                // CopyKeys rebuilds the row, but mouseDown is still set here, so
                                // the base SetKeys skips the swap and the old Key objects remain.
                                // Marking them below is therefore kept when the later rebuild
                                // restores selection by reading.
                                this.CopyKeys();

                                // Both the copied targets and their sources end up selected.
                                // Example: copying a key from 10 to 30 leaves keys at 10 and 30
                                // selected after the rebuild.
                                ArrayList scaleReadingsToSelect = new ArrayList();
                                foreach (DummyKey dummyKey in this.dummyKeys) {
                                    scaleReadingsToSelect.Add(dummyKey.timeScaleReading);
                                    scaleReadingsToSelect.Add((dummyKey.patternKey.step as BasicStep).timeScaleReading);
                                }
                                foreach (Key key in this.keys) {
                                    foreach (int scaleReadingSelected in scaleReadingsToSelect) {
                                        if (key.step.timeScaleReading == scaleReadingSelected) {
                                            key.selected = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (this.isMovingKey && this.movingKeys.Count > 0) {
                            // Steps already carry their new readings; moveKeys removes overwritten
                            // steps and, in subclasses, updates related data.
                            this.moveKeys();
                        }
                    }
                    // Lists are cleared so the next press starts fresh and no outline is drawn.
                    this.movingKeys.Clear();
                    this.dummyKeys.Clear();
                    // Full redraw, ruler included, to remove any rubber-band rectangle.
                    this.timeScaler.SetDrawingFlags(false);

                  
                    // mouseDown is cleared before the rebuild below, because SetKeys ignores calls
                    // while the button is down in this row.
                    if (e.Button == MouseButtons.Left) {
                        this.mouseDown = false;
                        this.leftMouseBtnMoved = false;
                    }

                    // After a move or copy, all rows are rebuilt from the selected character so
                    // their marks match the edited steps.
                    if (this.copyingKey || this.isMovingKey) {
                        this.timeScaler.SetKeys();
                    }

                    this.copyingKey = false;
                    this.isMovingKey = false;
                }
            }
            public void MainForm_KeyDown(object sender, KeyEventArgs e) { }
            public void MainForm_KeyUp(object sender, KeyEventArgs e) { }
            #endregion
            /// <summary>
            /// Swaps the staged keys in, keeping selection by reading. Skipped while the left
            /// button is down in this row, so the Key objects held by movingKeys and dummyKeys stay
            /// valid during a drag; in that case the staging list keeps its contents until the next
            /// subclass rebuild clears it. Example: keys selected at 10 and 30 before the rebuild
            /// make the new keys at 10 and 30 selected.
            /// </summary>
            protected void SetKeys() {
                if (this.mouseDown) return;

                // Readings, not Key objects, carry the selection across, because the new keys are
                // different objects for possibly different steps.
                ArrayList preScaleReadings = new ArrayList();
                foreach (BaseKeys.Key key in this.keys) {
                    if (key.selected) preScaleReadings.Add(key.step.timeScaleReading);
                }

                // The old list is emptied and refilled; the staging list is emptied so the next
                // rebuild starts from nothing.
                this.keys.Clear();
                foreach (BaseKeys.Key key in this.temperaryKeys) {
                    keys.Add(key);
                }
                this.temperaryKeys.Clear();

                // Redrawn only when some selection was carried over.
                if (preScaleReadings.Count > 0) {
                    foreach (int scaleReading in preScaleReadings) {
                        foreach (BaseKeys.Key key in this.keys) {
                            if (key.step.timeScaleReading == scaleReading) key.selected = true;
                        }
                    }
                    this.timeScaler.SetDrawingFlags(true);
                }

                // Both drag lists refer to old Key objects, so they are emptied.
                this.movingKeys.Clear();
                this.dummyKeys.Clear();
            }
            /// <summary>
            /// Copies the row's own steps. Each outline's source step is cloned at the outline's
            /// reading, existing steps at the target readings are deleted, the clones are added,
            /// the container is sorted and the undo record confirmed. Example: copying 10 to 20
            /// when a step exists at 20 replaces it with a clone of the step at 10.
            /// </summary>
            virtual protected void CopyKeys() {
                if (this.dummyKeys.Count > 0) {
                    BasicStep patternStep;
                    // All clones are made first, so an outline targeting another outline's source
                    // reading still copies the original step.
                    ArrayList addedSteps = new ArrayList();

                    foreach (BaseKeys.DummyKey dummyKey in dummyKeys) {
                        patternStep = dummyKey.patternKey.step;
                        addedSteps.Add(patternStep.Clone(dummyKey.timeScaleReading));
                    }

                    // For each target reading only the first key found there is deleted.
                    ArrayList stepsToBeDelete = new ArrayList();
                    foreach (BaseKeys.DummyKey dummyKey in this.dummyKeys) {
                        foreach (Key key in this.keys) {
                            if (key.step.timeScaleReading == dummyKey.timeScaleReading) {
                                stepsToBeDelete.Add(key);
                                break;
                            }
                        }
                    }

                    foreach (Key key in stepsToBeDelete) {
                        key.step.Delete();
                    }

                    // Clones are added only after the old steps are gone, so each reading holds
                    // one step before sorting.
                    foreach (BasicStep step in addedSteps) {
                        step.Add();
                    }


                    (this.dummyKeys[0] as BaseKeys.DummyKey).patternKey.step.parent.SortStepsByTime();

                    // Settles the undo record opened at mouse down.
                    this.timeScaler.graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                }
            }
            /// <summary>
            /// Commits a move in the row's own container. Moving steps already carry their new
            /// readings, so only non-moving steps at those readings are deleted, then the container
            /// is sorted and the undo record confirmed. Example: a step moved from 10 to 20 where
            /// an unselected step sits at 20 removes the unselected one.
            /// </summary>
            virtual protected void moveKeys() {
                if (this.movingKeys.Count > 0) {
                    ArrayList stepsToBeDelete = new ArrayList();
                    // For each moving key, the first non-moving key at its reading is marked for
                    // deletion; moving steps that share a reading are not deleted.
                    foreach (BaseKeys.Key movingKey in this.movingKeys) {
                        foreach (BaseKeys.Key key in this.keys) {
                            if (key.step.timeScaleReading == movingKey.step.timeScaleReading) {
                                bool isAlsoMoving = false;
                                foreach (BaseKeys.Key movingKey2 in this.movingKeys) {
                                    if (movingKey2.step == key.step) {
                                        isAlsoMoving = true;
                                        break;
                                    }
                                }
                                if (!isAlsoMoving) {
                                    stepsToBeDelete.Add(key);
                                    break;
                                }
                            }
                        }
                    }
                    // Deleted after both loops so this.keys is not changed while it is enumerated.
                    foreach (BaseKeys.Key key in stepsToBeDelete) {
                        key.step.Delete();
                    }
                    (this.movingKeys[0] as BaseKeys.Key).step.parent.SortStepsByTime();
                    // Confirms the record opened at mouse down.
                    this.timeScaler.graphicWindow.ConfirmTemporaryKeyRecordForUndo();
                }
            }
            /// <summary>
            /// One mark for one step. Position and size come from the step's current reading and
            /// the owner's layout, so a mark follows its step during a drag without being
            /// recreated.
            /// </summary>
            public class Key {
                private BaseKeys parent;
                public BaseStep step;
                public bool selected;
                /// <summary>
                /// Reading of the step when a drag began; the drag adds its offset to this, and
                /// release compares against it to tell a click from a move.
                /// </summary>
                public int timeReadingSaved;

                /// <summary>
                /// Row index; multiplied by keyMarkHeight to place the row below the ruler line.
                /// </summary>
                public int numKeyMarkHeight;
                /// <summary>
                /// Extra pixels added below the row start; rows 0 to 3 use 2, 3, 4 and 5, which
                /// leaves a 1-pixel gap between rows of 4-pixel marks.
                /// </summary>
                public int keyPosIncreasement;
                private Color color;
                private Color selectedColor;

                public Key(BaseKeys parent, BaseStep step, int numKeyMarkHeight, int keyPosIncreasement, Color color, Color selectedColor) {
                    this.parent = parent;
                    this.step = step;
                    this.numKeyMarkHeight = numKeyMarkHeight;
                    this.keyPosIncreasement = keyPosIncreasement;
                    this.color = color;
                    this.selectedColor = selectedColor;
                }
                /// <summary>
                /// Draws into the lower-part or working bitmap by subtracting that bitmap's origin
                /// from control coordinates. The fill uses the row colour at alpha 100; a selected
                /// key also gets a black outline.
                /// </summary>
                public void Draw(bool isInLowerPart) {
                    Point basePt;
                    Graphics bitmapGraphics;
                    if (isInLowerPart) {
                        basePt = this.parent.timeScaler.bitmapLowerPartPt;
                        bitmapGraphics = this.parent.timeScaler.bitmapLowerPartGraphics;
                    }
                    else { 
                        basePt = this.parent.timeScaler.bitmapPt;
                        bitmapGraphics = this.parent.timeScaler.bitmapGraphics;
                    }
           
                    if (!this.selected) {
                        Color c = Color.FromArgb(100, this.color);
                        Rectangle rect = this.GetRectInMainFormGraphics();
                        bitmapGraphics.FillRectangle(new SolidBrush(c), new Rectangle(new Point(rect.X - basePt.X, rect.Y - basePt.Y), rect.Size));
                    }
                    else {
                        Color c = Color.FromArgb(100, this.color);
                        Rectangle rect = this.GetRectInMainFormGraphics();
                        Rectangle rectOfScaler = new Rectangle(new Point(rect.X - basePt.X, rect.Y - basePt.Y), rect.Size);
                        bitmapGraphics.FillRectangle(new SolidBrush(c), rectOfScaler);
                        bitmapGraphics.DrawRectangle(new Pen(new SolidBrush(Color.Black), 1), rectOfScaler);
                    }
                }
                public bool IsUnderCursor(int cursorX, int cursorY) {
                    if (this.GetRectInMainFormGraphics().Contains(cursorX, cursorY)) return true;
                    return false;
                }
                /// <summary>
                /// Mark rectangle in control coordinates, centred on the key's tick. The width is
                /// the largest odd number not above the unit width: 9 for a unit of 9 or 10. With
                /// lineStartPt (46, 16), unit 9 and mark height 4, a row 0 key at reading 10 spans
                /// x 132 to 140 and starts at y 16 + 0 + 2 = 18; a row 3 key starts at y 16 + 12 +
                /// 5 = 33.
                /// </summary>
                private Rectangle GetRectInMainFormGraphics() {
                    int keyWidth = (this.parent.timeScaler.scaleUnitWidth - 1) / 2 * 2 + 1;
                    Size size = new Size(keyWidth, this.parent.timeScaler.keyMarkHeight);
                    return new Rectangle(new Point(this.parent.timeScaler.lineStartPt.X + this.step.timeScaleReading *
                                                                    this.parent.timeScaler.scaleUnitWidth - keyWidth / 2,
                                                                    this.parent.timeScaler.lineStartPt.Y +
                                                                    this.numKeyMarkHeight * this.parent.timeScaler.keyMarkHeight + this.keyPosIncreasement),
                                                            size);
                }
                /// <summary>
                /// Used by the rubber band; any overlap with the rectangle counts, not only full
                /// containment.
                /// </summary>
                public bool CheckIfIsRectangleIntersecting(Rectangle rect) {
                    Rectangle keyRect = this.GetRectInMainFormGraphics();
                    if (rect.IntersectsWith(keyRect)) return true;
                    return false;
                }
            }
            /// <summary>
            /// Outline showing where a copy will land. It keeps the source key for its step, row
            /// and offset, and holds its own target reading, which moves during the drag.
            /// </summary>
            protected class DummyKey {
                private BaseKeys parent;
                public BaseKeys.Key patternKey;
                public int timeScaleReading;
                /// <summary>
                /// Reading at mouse down; each drag move adds its offset to this value.
                /// </summary>
                public int timeScaleReadingOriginal;
                public DummyKey(BaseKeys parent, BaseKeys.Key patternKey, int timeScaleReading) {
                    this.parent = parent;
                    this.patternKey = patternKey;
                    this.timeScaleReading = timeScaleReading;
                    this.timeScaleReadingOriginal = timeScaleReading;
                }
                /// <summary>
                /// Draws only a black outline at the target reading, in the source key's row.
                /// </summary>
                public void Draw(bool isInLowerPart) {
                    Point basePt;
                    Graphics bitmapGraphics;
                    if (isInLowerPart) {
                        basePt = this.parent.timeScaler.bitmapLowerPartPt;
                        bitmapGraphics = this.parent.timeScaler.bitmapLowerPartGraphics;
                    }
                    else {
                        basePt = this.parent.timeScaler.bitmapPt;
                        bitmapGraphics = this.parent.timeScaler.bitmapGraphics;
                    }

                    // Width is one less than the key width: 8 for a unit of 9. DrawRectangle
                    // covers width + 1 pixels, so the outline covers the same 9 columns as the
                    // filled mark.
                    int keyWidth = (this.parent.timeScaler.scaleUnitWidth - 1) / 2 * 2;
                    Size size = new Size(keyWidth, this.parent.timeScaler.keyMarkHeight);
                    // The x uses the same centring as Key, so an outline at a key's reading sits
                    // exactly on that key.
                    Point pt = new Point(this.parent.timeScaler.lineStartPt.X + this.timeScaleReading * this.parent.timeScaler.scaleUnitWidth - keyWidth / 2 - basePt.X,
                                            this.parent.timeScaler.lineStartPt.Y - basePt.Y + this.patternKey.numKeyMarkHeight * this.parent.timeScaler.keyMarkHeight + this.patternKey.keyPosIncreasement);
                    bitmapGraphics.DrawRectangle(new Pen(new SolidBrush(Color.Black), 1), new Rectangle(pt, size));
                }
            }
        }
        /// <summary>
        /// Read head on the ruler. It shows the current time in seconds and moves the current
        /// reading when dragged; its horizontal position is recomputed from the current reading on
        /// every draw.
        /// </summary>
        public class TimeSlideButton {
            private TimeScaler timeScaler;

            private Image img;

            /// <summary>
            /// True from a press on the button until the next left release; while set, rubber-band
            /// selection is suppressed.
            /// </summary>
            public bool isSliding = false;

            /// <summary>
            /// Press position; the drag distance is measured from it.
            /// </summary>
            private int xSave, ySave;
            /// <summary>
            /// Reading at the press; new readings are computed from it plus the whole drag
            /// distance, so rounding does not add up over many moves.
            /// </summary>
            private int scaleReadingSave;
            private Point location;
            public Point Location {
                get { return location; }
                set { location = value; }
            }
            private Size size;
            public Size Size {
                get { return size; }
                set { size = value; }
            }
            public int Width {
                get { return size.Width; }
            }
            public int Height {
                get { return size.Height; }
            }

            private string text;
            public string Text {
                get { return this.text; }
                set { this.text = value; }
            }

            /// <summary>
            /// Set when a press stops playback, so release can restart it.
            /// </summary>
            private bool isAnimationPlayInterrupted = false;

            public Rectangle Rectangle {
                get {
                    return new Rectangle(this.location, size);
                }
            }

            /// <summary>
            /// Loads the button image from the media folder; if it cannot be loaded, the image
            /// stays null and only the text and frame are drawn.
            /// </summary>
            public TimeSlideButton(TimeScaler timeScaler) {
                this.timeScaler = timeScaler;

                try {
                    this.img = Image.FromFile(System.IO.Path.Combine(AbstractGraphicWindow.ApplicationFolderPath, "Media", "AnimationDesign", "slidebtn.gif"));
                }
                catch {

                }
            }
            /// <summary>
            /// While sliding, each left-button move sets the reading from the press reading plus
            /// the total pixel offset.
            /// </summary>
            public void OnMouseMove(Object sender, MouseEventArgs e) {
                if (e.Button == MouseButtons.Left) {
                    if (isSliding) {
                        int xMoved = e.X - this.xSave;
                        Move(xMoved, this.scaleReadingSave);
                    }
                }
            }
            /// <summary>
            /// Converts a pixel offset to whole readings with rounding and applies it. With a
            /// 9-pixel unit, +14 pixels gives 1.56 + 0.5, truncated to +2; -14 gives -1.06,
            /// truncated toward zero to -1. The window's water update is suppressed until release.
            /// </summary>
            public void Move(int xMoved, int oldScaleReading) {
                int newScale = oldScaleReading + (int) ((float) xMoved / (float) this.timeScaler.scaleUnitWidth + 0.5f);
                this.timeScaler.graphicWindow.supressWaterUpdate = true;
                UpdateScaleReadingPositionAndAnimation(newScale);
                this.timeScaler.graphicWindow.UpdateView();
            }
            /// <summary>
            /// Sets the current reading, clamped to 0..numScales, redraws the lower part and marks
            /// the characters for update. Example: 105 with 100 steps becomes 100.
            /// </summary>
            public void UpdateScaleReadingPositionAndAnimation(int scaleReading) {
                timeScaler.currentScaleNum = scaleReading;
                if (timeScaler.currentScaleNum < 0) timeScaler.currentScaleNum = 0;
                if (timeScaler.currentScaleNum > timeScaler.numScales) timeScaler.currentScaleNum = timeScaler.numScales;

                // Redraws only the lower part; the read head's position and text are recomputed
                // when it is drawn.
                this.timeScaler.SetDrawingFlags(true);
                this.timeScaler.graphicWindow.isUpdatingCharacters = true;
            }
            
            /// <summary>
            /// Passes focus to the form on every press, whichever button. Sliding starts only with
            /// a left press on the button while slideBtnEnabled is true.
            /// </summary>
            public void OnMouseDown(Object sender, MouseEventArgs e) {
                ((AnimationDesignForm)this.timeScaler.graphicWindow.mainForm).ShiftFocus();

                if (e.Button == MouseButtons.Left) {
                    if (this.IsUnderCursor(e.X, e.Y) && this.timeScaler.slideBtnEnabled) {
                        this.isSliding = true;

                        // Playback is paused during the drag and remembered so release can resume
                        // it.
                        if (this.timeScaler.graphicWindow.IsPlayingAnimation) {
                            this.isAnimationPlayInterrupted = true;
                            this.timeScaler.graphicWindow.IsPlayingAnimation = false;
                        }

                        this.xSave = e.X;
                        this.ySave = e.Y;
                        this.scaleReadingSave = this.timeScaler.currentScaleNum;
                    }
                }

            }
            /// <summary>
            /// Handles every left release, including ones that were not slides: water updates are
            /// allowed again, sliding ends and the view is refreshed.
            /// </summary>
            public void OnMouseUp(Object sender, MouseEventArgs e) {
                if (e.Button == MouseButtons.Left) {
                    this.timeScaler.graphicWindow.supressWaterUpdate = false;
                    this.isSliding = false;

                    this.timeScaler.graphicWindow.UpdateView();

                    // Playback resumes only if this button's press stopped it.
                    if (this.isAnimationPlayInterrupted) {
                        this.isAnimationPlayInterrupted = false;
                        this.timeScaler.graphicWindow.IsPlayingAnimation = true;
                    }
                }
            }
            public bool IsUnderCursor(int cursorX, int cursorY) {
                return Rectangle.Contains(cursorX, cursorY);
            }

            /// <summary>
            /// Centres the button on the tick of the given reading; Y is left as set by the layout.
            /// Example: reading 10, lineStartPt.X 46, unit 9, width 84 gives x = 46 + 90 - 42 = 94.
            /// </summary>
            public void SetPosition(int scaleNumber) {
                this.location = new Point(this.timeScaler.lineStartPt.X + this.timeScaler.scaleUnitWidth * scaleNumber - this.Width / 2, this.Location.Y);
                this.UpdateText();
            }
            /// <summary>
            /// Builds the text from currentScaleNum times secondsPerScale, rounded to two decimals.
            /// </summary>
            public void UpdateText() {
                float seconds = this.timeScaler.currentScaleNum * this.timeScaler.secondsPerScale;
                // Rounds half up to hundredths, e.g. 3.456 becomes 3.46.
                seconds = ((int) (seconds * 100.0f + 0.5f)) / 100.0f;
                string timeReading = seconds.ToString();
                // Keeps at most four characters of the number, e.g. 12.34 is shown as 12.3.
                if (timeReading.Length > 4) timeReading = timeReading.Remove(4, timeReading.Length - 4);
                this.text = timeReading.ToString() + "  Seconds";
            }

            /// <summary>
            /// Draws the read head and the range frame into the lower-part or working bitmap,
            /// translating by that bitmap's origin. Position and text are refreshed from
            /// currentScaleNum first, so any redraw shows the current time.
            /// </summary>
            public void Draw(bool isInLowerPart) {
                Point basePt;
                Graphics bitmapGraphics;
                if (isInLowerPart) {
                    basePt = this.timeScaler.bitmapLowerPartPt;
                    bitmapGraphics = this.timeScaler.bitmapLowerPartGraphics;
                }
                else {
                    basePt = this.timeScaler.bitmapPt;
                    bitmapGraphics = this.timeScaler.bitmapGraphics;
                }

                // Sets X and the text for the current reading on every draw, so the button follows
                // readings changed anywhere.
                SetPosition(timeScaler.currentScaleNum);

                Pen gray = new Pen(new SolidBrush(Color.Gray), 1);
                Pen black = new Pen(new SolidBrush(Color.Black), 1);
                Pen red = new Pen(new SolidBrush(Color.DarkRed));

                // Draw scale range rectangle
                Point p1 = new Point(this.timeScaler.scaleRect.X, this.timeScaler.lineStartPt.Y);
                // Left, bottom and right sides of scaleRect, starting at the ruler line's height;
                // the top part with the ruler comes from the base bitmap.
                p1 = new Point(p1.X - basePt.X, p1.Y - basePt.Y);
                Point p2 = new Point(this.timeScaler.scaleRect.X, this.timeScaler.scaleRect.Y + this.timeScaler.scaleRect.Height);
                p2 = new Point(p2.X - basePt.X, p2.Y - basePt.Y);
                Point p3 = new Point(p2.X + this.timeScaler.scaleRect.Width, p2.Y);
                Point p4 = new Point(p1.X + this.timeScaler.scaleRect.Width, p1.Y);
                bitmapGraphics.DrawLine(black, p1, p2);
                bitmapGraphics.DrawLine(black, p2, p3);
                bitmapGraphics.DrawLine(black, p3, p4);

                Point showPt = new Point(this.location.X - basePt.X, this.location.Y - basePt.Y);
                // The image is drawn twice as tall as the button and starts one button height
                // above it, so its upper half reaches up through the key rows toward the ruler
                // line.
                if (this.img != null) bitmapGraphics.DrawImage(this.img, showPt.X, showPt.Y - this.Height, Width, Height + Height);

                // The seconds text is drawn over the image, 5 pixels in and 2 pixels down from the
                // button's top-left corner.
                bitmapGraphics.DrawString(this.text, new Font(AnimationDesignForm.defaultFontFamilyName, 8),
                    new SolidBrush(Color.Black),
                    new Point(showPt.X + 5, showPt.Y + 2));
            }
        }
    }
}
