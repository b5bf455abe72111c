/*
 * A CheckBox shown as a button that paints itself from two embedded images, a button shape and a
 * triangle, recoloured for each visual state. Bitmaps are cached statically in tb_General, keyed
 * first by control height and then by width, so all buttons of the same size share them. The first
 * paint at a new size builds six bitmaps; later paints pick one from the lmbDown, Checked and
 * mouseHover flags that the mouse and focus handlers keep up to date. The static colour properties
 * recolour cached bitmaps in place. SetAsDarkScheme writes the backing fields directly, so it only
 * affects bitmaps built after it runs. On top of the background the button can draw the image of
 * ctrlSrc and either several text lines from txts or its own Text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.IO;
using LanlaNor;
using DevExpress.XtraBars;
namespace LanlaNor.AnimationDesign
{
    public class MyCheckButton : CheckBox
    {
        /// <summary>
        /// Set on mouse enter, and on mouse move with no button held. Cleared on leave and lost
        /// focus. Selects the hover bitmap when the button is neither pressed nor checked.
        /// </summary>
        bool mouseHover = false;
        /// <summary>
        /// True from a left-button press until its release or lost focus. In OnPaint it outranks
        /// both Checked and hover.
        /// </summary>
        bool lmbDown = false;      
        /// <summary>
        /// Fixed by the constructor. When true, a triangle overlay is drawn over the background,
        /// dark or light depending on normalClrBrightness.
        /// </summary>
        bool canDrawTri;
        /// <summary>
        /// When true the background is drawn 1.5 times the control height, so the bottom third of
        /// the stretched image falls outside the control.
        /// </summary>
        public bool isRadioCheckStyle;
        /// <summary>
        /// Optional control whose Image, or BackgroundImage when Image is null, is drawn centred on
        /// this button. ConformLoacation also copies its Location.
        /// </summary>
        public Control ctrlSrc;
        /// <summary>
        /// When true and the button is idle (not checked, hovered or pressed), the background and
        /// triangle are skipped and the ctrlSrc image is drawn with no margin.
        /// </summary>
        public bool mergeBackground;
        /// <summary>
        /// Only takes effect while GraphicForm.IsDarkScheme is true, because both flags are ANDed
        /// when the image is built.
        /// </summary>
        public bool isInverseImage = false;
        /// <summary>
        /// When true, the copied image is 3 pixels narrower and shorter, trimming its right and
        /// bottom edges.
        /// </summary>
        public bool isInverseImageOffset = true;
        /// <summary>
        /// Set after CreateInverseBitmap returns null, so a failing image is not retried on every
        /// paint.
        /// </summary>
        bool inverseBmpFailed = false;
        /// <summary>
        /// Built once per instance from the first non-null ctrlSrc image and reused afterwards,
        /// even if that image changes later. Disposed in Dispose.
        /// </summary>
        Bitmap inversedBmp;
        /// <summary>
        /// Copies bmp pixel by pixel, optionally mirroring each pixel's brightness around 0.5 while
        /// keeping its alpha. Returns null if anything throws, for example when useOffset leaves a
        /// width or height of zero or less, which the Bitmap constructor rejects.
        /// </summary>
        public static Bitmap CreateInverseBitmap(Bitmap bmp,  bool inverseColor, bool useOffset)
        {
            try
            {
                
                // With useOffset and a 32x32 source, the copy is 29x29 and reads only source
                // columns and rows 0..28.
                int offset = useOffset ? 3 : 0;

                Bitmap bmpNew = new Bitmap(bmp.Width - offset, bmp.Height - offset);

                for (int i = 0; i < bmpNew.Width; i++)
                {
                    for (int j = 0; j < bmpNew.Height; j++)
                    {
                        Color clr = bmp.GetPixel(i, j);

                        if (inverseColor)
                        {

                            byte alpha = clr.A;
                            float bgt = clr.GetBrightness();

                            // Mirrors brightness around the midpoint: 0.3 becomes 0.7 and 0.9
                            // becomes 0.1.
                            bgt = 0.5f + (0.5f - bgt);

                            // Clamps to 0.15..0.85, so 0.1 from the example above ends up 0.15 and
                            // no pixel turns pure black or white.
                            bgt = Math.Max(0.15f, Math.Min(0.85f, bgt));

                            clr = My3DUtil.GetLinearColorByBrightness(clr, bgt);

                            // Restores the source alpha on the recoloured pixel so transparent
                            // areas stay transparent.
                            clr = Color.FromArgb(alpha, clr.R, clr.G, clr.B);
                        }

                        bmpNew.SetPixel(i, j, clr);
                    }
                }
                return bmpNew;
            }
            catch (Exception exp)
            {
                // The exception is only shown while the static debugging flag is on; otherwise it
                // is swallowed and null is returned.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(exp.ToString());
                }
            }
            return null;
        }
        /// <summary>
        /// Static and shared by every button. Set when the embedded images fail to load or when
        /// building bitmaps throws. Afterwards OnPaint falls back to base.OnPaint and GetImage
        /// returns null.
        /// </summary>
        public static bool bmpFailed = false;
        /// <summary>
        /// Brightness of the normal colour, checked against 0.5 to choose the dark or light
        /// triangle. Computed on first paint or when MyCbx_Clr_Normal changes; SetAsDarkScheme does
        /// not refresh it.
        /// </summary>
        public static float normalClrBrightness;
        /// <summary>
        /// Set once normalClrBrightness holds a value, so OnPaint computes it lazily only once.
        /// </summary>
        public static bool normalClrBrightnessChecked = false;
 
        /// <summary>
        ///  Things work better between Type MyCheckButton and Standard Controls if they use the same color
        /// </summary>
        public static System.Drawing.Color BarBtnCheckedColor = System.Drawing.Color.Orange;
 
       
        /// <summary>
        /// Text colour used for enabled buttons. The disabled colour is derived from it in OnPaint.
        /// </summary>
        public static System.Drawing.Color MyCbx_Clr_Fore = Color.FromArgb(0, 0, 0);
        /// <summary>
        /// Backing fields for the public colour properties. Writing them directly, as
        /// SetAsDarkScheme does, skips the recolouring of cached bitmaps.
        /// </summary>
        static System.Drawing.Color MyCbx_Clr_Normal2 = Color.FromArgb(217, 219, 221);
        static System.Drawing.Color MyCbx_Clr_Hover2 = Color.PowderBlue;
        static System.Drawing.Color MyCbx_Clr_LmbDown2 = Color.DeepSkyBlue;
        static System.Drawing.Color MyCbx_Clr_Checked2 = Color.FromArgb(250, 207, 143);

        //Dark Color Scheme
        public static System.Drawing.Color MyCbx_Clr_Fore_Dark = Color.FromArgb(230, 230, 230);
        /// <summary>
        /// Dark scheme values, copied into the active fields by SetAsDarkScheme.
        /// </summary>
        public static System.Drawing.Color MyCbx_Clr_Normal_Dark = Color.FromArgb(75, 75, 75);
        public static System.Drawing.Color MyCbx_Clr_Hover_Dark = Color.FromArgb(127, 127, 127);
        public static System.Drawing.Color MyCbx_Clr_LmbDown_Dark = Color.FromArgb(119, 152, 202);
        public static System.Drawing.Color MyCbx_Clr_Checked_Dark = Color.FromArgb(75, 119, 184);

        /// <summary>
        /// Triangle colour for light backgrounds (normal brightness above 0.5). The light variant
        /// is used otherwise.
        /// </summary>
        public static System.Drawing.Color clr_Arrow_Dark = Color.FromArgb(50, 50, 50);
        public static System.Drawing.Color clr_Arrow_Light = Color.FromArgb(200, 200, 200);

        /// <summary>
        /// Maps an int control height to a BMPSet. Entries are added on first paint at a height and
        /// never removed.
        /// </summary>
        public static Hashtable tb_General = new Hashtable();

        /// <summary>
        /// Six caches for one control height, each mapping an int control width to a Bitmap already
        /// scaled to that exact size.
        /// </summary>
        public class BMPSet
        {
            public Hashtable tb_btnBmp_Normal = new Hashtable();
            public Hashtable tb_btnBmp_Hover = new Hashtable();            
            public Hashtable tb_btnBmp_LMBDown = new Hashtable();
            public Hashtable tb_btnBmp_Checked = new Hashtable();
            public Hashtable tb_arrowBmp_Dark = new Hashtable();
            public Hashtable tb_arrowBmp_Light = new Hashtable();

            /// <summary>
            /// Disposes every cached bitmap but leaves the entries in the tables, so it fits only
            /// when no button will paint again.
            /// </summary>
            internal void Dispose()
            {
                foreach (Bitmap bmp in tb_btnBmp_Normal.Values)
                {
                    bmp.Dispose();
                }

                foreach (Bitmap bmp in tb_btnBmp_Hover.Values)
                {
                    bmp.Dispose();
                }
  

                foreach (Bitmap bmp in tb_btnBmp_LMBDown.Values)
                {
                    bmp.Dispose();
                }

                foreach (Bitmap bmp in tb_btnBmp_Checked.Values)
                {
                    bmp.Dispose();
                }

                foreach (Bitmap bmp in tb_arrowBmp_Dark.Values)
                {
                    bmp.Dispose();
                }

                foreach (Bitmap bmp in tb_arrowBmp_Light.Values)
                {
                    bmp.Dispose();
                }
            }
        }

        /// <summary>
        /// canDrawTri cannot be changed later. The handlers wired here drive the hover and pressed
        /// flags that OnPaint reads.
        /// </summary>
        public MyCheckButton(bool canDrawTri)
        {
      
            this.Text = "My Button";
            this.Size = new System.Drawing.Size(100, 23);
            this.Location = new System.Drawing.Point(103, 81);
            this.Appearance = Appearance.Button;
            this.TextAlign = ContentAlignment.MiddleCenter;
            this.canDrawTri = canDrawTri;
            this.MouseMove += new MouseEventHandler(MyCheckButton_MouseMove);
            this.MouseDown += new MouseEventHandler( MyCheckButton_MouseDown );
            this.MouseUp += new MouseEventHandler(MyCheckButton_MouseUp);
            this.MouseEnter += new EventHandler(MyCheckButton_MouseEnter);
            this.MouseLeave += new EventHandler(MyCheckButton_MouseLeave);
            this.LostFocus += new EventHandler(MyCheckButton_LostFocus);
            // Turned off so the button is not reached by the Tab key.
            this.TabStop = false;
        }
        /// <summary>
        /// Only the per-instance inverted image is released here. The shared size caches stay alive
        /// for other buttons and are released by DisposeImage.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (inversedBmp != null)
            {
                inversedBmp.Dispose();
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Clears both flags and repaints, so a press or hover look cannot stick when focus moves
        /// away while the mouse is held or outside the button.
        /// </summary>
        void MyCheckButton_LostFocus(object sender, EventArgs e)
        {
            mouseHover = false;
            lmbDown = false;
            this.Invalidate();
        }

        /// <summary>
        /// Only updates the flags when no button is held, so a move during a drag does not cancel
        /// lmbDown. It does not call Invalidate itself.
        /// </summary>
        void MyCheckButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None)
            {
                mouseHover = true;
                lmbDown = false;
            }
        }
        /// <summary>
        /// Only the left button counts as a press. Other buttons leave the flag unchanged.
        /// </summary>
        void MyCheckButton_MouseDown(object sender, MouseEventArgs e)
        {
            if ( e.Button == System.Windows.Forms.MouseButtons.Left )
            {
                lmbDown = true;
            }
        }
        /// <summary>
        /// Repaints on the release of any button, but only a left release clears lmbDown.
        /// </summary>
        void MyCheckButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                lmbDown = false;
            }
            this.Invalidate();
        }

        /// <summary>
        /// Only clears hover; a held lmbDown stays set until release or lost focus.
        /// </summary>
        void MyCheckButton_MouseLeave(object sender, EventArgs e)
        {
            mouseHover = false;
        }

        /// <summary>
        /// Entering also clears lmbDown, so a press started elsewhere is not shown as pressed here.
        /// </summary>
        void MyCheckButton_MouseEnter(object sender, EventArgs e)
        {
            mouseHover = true;
            lmbDown = false;
        }

        /// <summary>
        /// Aligns this button with ctrlSrc; does nothing when no source control is set.
        /// </summary>
        public void ConformLoacation()
        {
            if ( ctrlSrc != null )
            {
                this.Location = ctrlSrc.Location;
            }
        }

        /// <summary>
        /// Must run before the first paint to take full effect: it neither recolours cached bitmaps
        /// nor updates normalClrBrightness.
        /// </summary>
        public static void SetAsDarkScheme()
        {
            MyCbx_Clr_Fore = MyCbx_Clr_Fore_Dark;
            MyCbx_Clr_Normal2 = MyCbx_Clr_Normal_Dark;
            MyCbx_Clr_Hover2 = MyCbx_Clr_Hover_Dark;
            MyCbx_Clr_LmbDown2 = MyCbx_Clr_LmbDown_Dark;
            MyCbx_Clr_Checked2 = MyCbx_Clr_Checked_Dark;
        }

        /// <summary>
        /// The setter recolours the cached normal bitmaps of every BMPSet and refreshes the
        /// triangle brightness, but only when the value really changes. Buttons already shown are
        /// not invalidated here.
        /// </summary>
        public static System.Drawing.Color MyCbx_Clr_Normal
        {
            get { return MyCbx_Clr_Normal2; }
            set
            {
                

                if (MyCbx_Clr_Normal2 != value)
                {
                    normalClrBrightnessChecked = true;
                    normalClrBrightness = value.GetBrightness();

                    foreach (BMPSet bmpSet in tb_General.Values)
                    {
                        UpdateColor(value, bmpSet.tb_btnBmp_Normal);
                    }
                }
                MyCbx_Clr_Normal2 = value;
                

            }
        }

        /// <summary>
        /// Recolours only the hover bitmaps, and only on a real change.
        /// </summary>
        public static System.Drawing.Color MyCbx_Clr_Hover
        {
            get { return MyCbx_Clr_Hover2; }
            set
            {
                if (MyCbx_Clr_Hover2 != value)
                {
                    foreach (BMPSet bmpSet in tb_General.Values)
                    {
                        UpdateColor(value, bmpSet.tb_btnBmp_Hover);
                    }
                }
                MyCbx_Clr_Hover2 = value;
            }
        }
        /// <summary>
        /// Recolours only the pressed bitmaps, and only on a real change.
        /// </summary>
        public static System.Drawing.Color MyCbx_Clr_LmbDown
        {
            get { return MyCbx_Clr_LmbDown2; }
            set
            {
                if (MyCbx_Clr_LmbDown2 != value)
                {
                    foreach (BMPSet bmpSet in tb_General.Values)
                    {
                        UpdateColor(value, bmpSet.tb_btnBmp_LMBDown);
                    }
                }
                MyCbx_Clr_LmbDown2 = value;
            }
        }
        /// <summary>
        /// Recolours only the checked bitmaps, and only on a real change.
        /// </summary>
        public static System.Drawing.Color MyCbx_Clr_Checked
        {
            get { return MyCbx_Clr_Checked2; }
            set
            {
                if (MyCbx_Clr_Checked2 != value)
                {
                    foreach (BMPSet bmpSet in tb_General.Values)
                    {
                        UpdateColor(value, bmpSet.tb_btnBmp_Checked);
                    }
                }

                MyCbx_Clr_Checked2 = value;
            }
        }

        /// <summary>
        /// Keeps each pixel's alpha and replaces its RGB with clr, so button shapes survive
        /// recolouring. The keys walked here are control widths, despite the loop variable's name.
        /// </summary>
        private static void UpdateColor(System.Drawing.Color clr, Hashtable tb)
        {
            ArrayList height = new ArrayList();
            ArrayList newBmp = new ArrayList();

            // Replacements are gathered in two parallel lists and written back after the loop,
            // because assigning into a Hashtable while enumerating its Keys throws
            // InvalidOperationException.
            foreach (int Height in tb.Keys)
            {
                Bitmap bmp = (Bitmap)tb[Height];

                Bitmap bmpNew = new Bitmap(bmp.Width, bmp.Height);

                for ( int i = 0; i < bmpNew.Width; i++ )
                {
                    for ( int j = 0; j < bmpNew.Height; j++ )
                    {
                        System.Drawing.Color clrx = bmp.GetPixel(i, j);

                        bmpNew.SetPixel(i, j, Color.FromArgb(clrx.A, clr));
                    }
                }

                // The old bitmap is disposed before its replacement is stored, so the table
                // briefly holds a disposed bitmap until the write-back loop below.
                bmp.Dispose();

                height.Add(Height);

                newBmp.Add(bmpNew);
            }

            for ( int i = 0; i < height.Count; i++ )
            {
                tb[(int)height[i]] = (Bitmap)newBmp[i];
            }
        }

        /// <summary>
        /// Releases all shared bitmaps and both text brushes. The brushes are nulled so OnPaint
        /// would recreate them; the bitmap tables are not cleared.
        /// </summary>
        public static void DisposeImage()
        {
            foreach (BMPSet set in tb_General.Values)
            {
                set.Dispose();
            }

            if (textBrush != null)
            {
                textBrush.Dispose();
            }

            if (textBrush_Disabled != null)
            {
                textBrush_Disabled.Dispose();
            }

            textBrush = null;
            textBrush_Disabled = null;
        }

        /// <summary>
        /// Button shape loaded from the embedded resource; only its alpha channel is used.
        /// </summary>
        public static Bitmap bmp_Base;
        /// <summary>
        /// Triangle overlay loaded from the embedded resource and stretched the same way as the
        /// button shape.
        /// </summary>
        public static Bitmap bmp_Arrow_Base;
        /// <summary>
        /// Shared brushes reused while the text colour stays the same. Any colour change disposes
        /// and replaces them.
        /// </summary>
        public static Brush textBrush = null;
        public static Brush textBrush_Disabled = null;

        /// <summary>
        /// Colours the cached brushes were made with, compared on each paint to decide whether to
        /// rebuild them.
        /// </summary>
        public static System.Drawing.Color textBrush_Color;
        public static System.Drawing.Color textBrush_Disabled_Color;

        /// <summary>
        /// Runs once before any use of the class, so a failed resource load disables custom
        /// painting for every instance.
        /// </summary>
        static MyCheckButton()
        {
            CreateBaseImage();
        }

        /// <summary>
        /// A missing resource gives a null stream, which makes the Bitmap constructor throw. That
        /// exception is caught and sets bmpFailed, like any other load error.
        /// </summary>
        private static void CreateBaseImage()
        {
            try
            {
                System.Reflection.Assembly assemb = System.Reflection.Assembly.GetExecutingAssembly();

                string resourceName = "WorkShop.Images.Button-HighRes.png";

                using (Stream stream = assemb.GetManifestResourceStream(resourceName))
                {

                    bmp_Base = new Bitmap(stream);
                }

                resourceName = "WorkShop.Images.Triangle-HighRes.png";

                using (Stream stream = assemb.GetManifestResourceStream(resourceName))
                {
                    bmp_Arrow_Base = new Bitmap(stream);
                }
            }
            catch (Exception excp)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(excp.ToString());
                }
                bmpFailed = true;
            }
        }

        /// <summary>
        /// Uses the button shape as the source.
        /// </summary>
        public static Bitmap GetImage(Size size, System.Drawing.Color clr)
        {
            return GetImage(size, bmp_Base,clr);
        }

        

        /// <summary>
        /// Produces an image with the target aspect ratio at the source height by stretching or
        /// cutting the middle, so the edges keep their proportions when the result is later scaled.
        /// Only source alpha is kept; every pixel takes clr.
        /// </summary>
        public static Bitmap GetImage(Size size, Bitmap bmpSrc, System.Drawing.Color clr)
        {

            if ( bmpFailed)
            {
                return null;
            }
            // Width is the target aspect ratio times the source height, rounded. A 200x50 request
            // on a 100x50 source gives 200.
            int newWidth = (int)(((float)(size.Width) / (float)size.Height) * bmpSrc.Height + 0.5f);

            Bitmap newBmp = new Bitmap(newWidth, bmpSrc.Height);

            for (int i = 0; i < newWidth; i++)
            {
                for (int j = 0; j < bmpSrc.Height; j++)
                {
                    int k = i;

                    // Wider case, with source 100 and target 200: columns 0..50 copy directly,
                    // 51..150 repeat source column 50, and 151..199 map to 51..99.
                    if ( newWidth > bmpSrc.Width )
                    {
                        if ( i > bmpSrc.Width / 2 )
                        {
                            k = bmpSrc.Width / 2;

                            if ( (i - bmpSrc.Width / 2) > (newWidth - bmpSrc.Width ) )
                            {
                                k = i - (newWidth - bmpSrc.Width);
                            }
                        }
                    }
                    else
                    {
                        // Narrower case, with source 100 and target 60: columns 0..30 copy
                        // directly, then column 31 jumps to source column 71, ending at 99, so the
                        // middle is cut out.
                        if ( newWidth < bmpSrc.Width)
                        {
                            if ( i > newWidth / 2 )
                            {
                                k = i + bmpSrc.Width - newWidth;
                            }
                        }
                    }


                    Color clrSrc = bmpSrc.GetPixel(k, j);

                    Color clrNew = Color.FromArgb(clrSrc.A, clr);

                    newBmp.SetPixel(i, j, clrNew);

                }
            }


            return newBmp;
        }


        /// <summary>
        /// Builds the size cache on demand, then draws the state background, the triangle, the
        /// ctrlSrc image and the text, in that order.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            if (bmpFailed)
            {
                base.OnPaint(pevent);
                return;
            }


            // Done lazily so the brightness reflects the normal colour in effect at the first
            // paint rather than at class load.
            if (!normalClrBrightnessChecked)
            {
                normalClrBrightnessChecked = true;

                Color clrNormal = MyCbx_Clr_Normal;

                normalClrBrightness = clrNormal.GetBrightness();
            }

            if (!bmpFailed)
            {
                // Creates the BMPSet for this height on first use. The lookup is repeated on the
                // next line to get the stored instance.
                BMPSet set = (BMPSet)tb_General[this.Height];

                if (set == null)
                {
                    tb_General[this.Height] = new BMPSet();
                }


                set = (BMPSet)tb_General[this.Height];

                Bitmap bmpNormal = (Bitmap)set.tb_btnBmp_Normal[this.Width];
                Bitmap bmpHover = (Bitmap)set.tb_btnBmp_Hover[this.Width];
                Bitmap bmpLMBDown = (Bitmap)set.tb_btnBmp_LMBDown[this.Width];
                Bitmap bmpChecked = (Bitmap)set.tb_btnBmp_Checked[this.Width];
                Bitmap bmpTriDark = (Bitmap)set.tb_arrowBmp_Dark[this.Width];
                Bitmap bmpTriLight = (Bitmap)set.tb_arrowBmp_Light[this.Width];





                // A missing normal bitmap marks the whole width entry as unbuilt. All six bitmaps
                // are built together and stored only if every step succeeds.
                if (bmpNormal == null)
                {

                    try
                    {
                        Bitmap bmpNormal_New = null;
                        Bitmap bmpTriDarkNew = null;
                        for (int t = 0; t < 2; t++)
                        {
                            // Pass 0 makes the button shape in the normal colour; pass 1 makes the
                            // triangle in the dark arrow colour.
                            System.Drawing.Color clrx = t == 0 ? MyCbx_Clr_Normal : clr_Arrow_Dark;

                            Bitmap bmpx = t == 0 ? bmp_Base : bmp_Arrow_Base;


                            Bitmap bmpResult = GetImage(this.Size, bmpx, clrx);

                            if (t == 0)
                            {
                                bmpNormal_New = bmpResult;

                            }
                            else
                            {
                                bmpTriDarkNew = bmpResult;

                            }

                        }

                        
                        // Scales the aspect-correct image to the exact control size. The stretched
                        // middle keeps the edges from distorting.
                        bmpNormal =
                       new Bitmap(bmpNormal_New, new Size(this.Width, this.Height));
                        bmpNormal_New.Dispose();

                        // The hover, pressed and checked bitmaps copy the scaled normal bitmap's
                        // alpha, so all states share one outline and differ only in colour.
                        bmpHover = new Bitmap(bmpNormal.Width, bmpNormal.Height);
                        bmpLMBDown = new Bitmap(bmpNormal.Width, bmpNormal.Height);

                        bmpChecked = new Bitmap(bmpNormal.Width, bmpNormal.Height);

                        for (int k = 0; k < 3; k++)
                        {
                            System.Drawing.Color clr;

                            if (k == 0)
                            {
                                clr = MyCbx_Clr_Hover;
                            }
                            else if (k == 1)
                            {
                                clr = MyCbx_Clr_LmbDown;
                            }
                            else // k == 2
                            {
                                clr = MyCbx_Clr_Checked;
                            }


                            Bitmap bmpNewToChange;

                            if (k == 0)
                            {
                                bmpNewToChange = bmpHover;
                            }
                            else if (k == 1)
                            {
                                bmpNewToChange = bmpLMBDown;
                            }
                            else // k == 2
                            {
                                bmpNewToChange = bmpChecked;
                            }



                            for (int i = 0; i < bmpNormal.Width; i++)
                            {

                                for (int j = 0; j < bmpNormal.Height; j++)
                                {

                                    Color clrSrc = bmpNormal.GetPixel(i, j);

                                    Color clrNew = Color.FromArgb(clrSrc.A, clr);

                                    bmpNewToChange.SetPixel(i, j, clrNew);

                                }
                            }
                        }


                        // The triangle is scaled to the full control size like the background, and
                        // the light variant copies its alpha.
                        bmpTriDark =
                        new Bitmap(bmpTriDarkNew, new Size(this.Width, this.Height));
                        bmpTriDarkNew.Dispose();


                        bmpTriLight = new Bitmap(bmpTriDark.Width, bmpTriDark.Height);

                        for (int i = 0; i < bmpTriDark.Width; i++)
                        {
                            for (int j = 0; j < bmpTriDark.Height; j++)
                            {
                                Color clrSrc = bmpTriDark.GetPixel(i, j);

                                Color clrNew = Color.FromArgb(clrSrc.A, clr_Arrow_Light);

                                bmpTriLight.SetPixel(i, j, clrNew);

                            }
                        }


                        // Stored under the current width within this height's set. Later buttons
                        // of the same size reuse these without rebuilding.
                        set.tb_btnBmp_Normal[this.Width] = bmpNormal;
                        set.tb_btnBmp_Hover[this.Width] = bmpHover;
                        set.tb_btnBmp_LMBDown[this.Width] = bmpLMBDown;
                        set.tb_btnBmp_Checked[this.Width] = bmpChecked;
                        set.tb_arrowBmp_Dark[this.Width] = bmpTriDark;
                        set.tb_arrowBmp_Light[this.Width] = bmpTriLight;


                    }
                    catch (Exception excp)
                    {
                        // Any failure during building sets the shared failure flag. This paint
                        // then draws nothing further, and every later paint falls back to the
                        // standard CheckBox look.
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(excp.ToString());
                        }
                        bmpFailed = true;

                    }
                }

                if (!bmpFailed)
                {
                    bmpNormal = ((Bitmap)set.tb_btnBmp_Normal[this.Width]);
                    bmpHover = ((Bitmap)set.tb_btnBmp_Hover[this.Width]);
                    bmpLMBDown = ((Bitmap)set.tb_btnBmp_LMBDown[this.Width]);
                    bmpChecked = ((Bitmap)set.tb_btnBmp_Checked[this.Width]);
                    bmpTriDark = ((Bitmap)set.tb_arrowBmp_Dark[this.Width]);
                    bmpTriLight = ((Bitmap)set.tb_arrowBmp_Light[this.Width]);

                    Graphics g = pevent.Graphics;

                    // Clears to BackColor first, so transparent parts of the images show the
                    // control's own background.
                    g.Clear(this.BackColor);

                    // The background is skipped only when mergeBackground is set and the button is
                    // idle.
                    if ( !mergeBackground || Checked || mouseHover || lmbDown )
                    {

                        RectangleF rect = new RectangleF(0, 0, this.Width, this.Height);

                        if ( isRadioCheckStyle )
                        {
                            rect = new RectangleF(0, 0, this.Width, 1.5f * this.Height);
                        }

                        // Priority is pressed, then checked, then hover, then normal. A checked
                        // button that is pressed shows the pressed colour.
                        if (lmbDown == true)
                        {
                            g.DrawImage(bmpLMBDown, rect);
                        }
                        else
                        {
                            if (Checked == true)
                            {
                                g.DrawImage(bmpChecked, rect);
                            }
                            else
                            {
                                if (mouseHover == true)
                                {
                                    g.DrawImage(bmpHover, rect);
                                }
                                else
                                {
                                    g.DrawImage(bmpNormal, rect);
                                }
                            }
                        }


                        if (canDrawTri)
                        {
                            // A light normal background (brightness above 0.5) gets the dark
                            // triangle, and a dark one gets the light triangle, for contrast.
                            if (normalClrBrightness > 0.5f)
                            {
                                g.DrawImage(bmpTriDark, rect);
                            }
                            else
                            {
                                g.DrawImage(bmpTriLight, rect);
                            }

                        }
                    }

                    if (ctrlSrc != null)
                    {
                        // Only Button, CheckBox and RadioButton sources are read for an image; any
                        // other control type draws nothing here.
                        if (ctrlSrc is Button || ctrlSrc is CheckBox  || ctrlSrc is RadioButton )
                        {
                            Bitmap bmpSrc = null;

                            Image img = null;
                            
                            if ( ctrlSrc is Button )
                            {
                                img = ((Button)ctrlSrc).Image != null ? ((Button)ctrlSrc).Image : ((Button)ctrlSrc).BackgroundImage;
                            }
                            else if ( ctrlSrc is CheckBox )
                            {
                                img = ((CheckBox)ctrlSrc).Image != null ? ((CheckBox)ctrlSrc).Image : ((CheckBox)ctrlSrc).BackgroundImage;
                            }
                            else if (ctrlSrc is RadioButton )
                            {
                                img = ((RadioButton)ctrlSrc).Image != null ? ((RadioButton)ctrlSrc).Image : ((RadioButton)ctrlSrc).BackgroundImage;
                            }

                            if ( img != null )
                            {
                                bmpSrc = (Bitmap)img;

                                if ( inversedBmp == null && !inverseBmpFailed )
                                {
                                    // The inverted copy is made only once. Colour inversion
                                    // applies only when both isInverseImage and the dark scheme
                                    // are on; otherwise it is a plain copy, trimmed by the offset
                                    // if that is set.
                                    inversedBmp = MyCheckButton.CreateInverseBitmap((Bitmap)img, isInverseImage && GraphicForm.IsDarkScheme, isInverseImageOffset);

                                    if ( inversedBmp == null )
                                    {
                                        inverseBmpFailed = true;
                                    }
                                }

                                // Falls back to the original image when the copy failed.
                                if ( inversedBmp != null )
                                {
                                    bmpSrc = inversedBmp;
                                }
                                
                            }

                            if (bmpSrc != null)
                            {
                                float offsetY;

                                // A margin of one eighth of the height is kept when a background
                                // is drawn. With height 24, offsetY is 3 and the image is 18 high.
                                if (  !mergeBackground || Checked || mouseHover || lmbDown )
                                {
                                    offsetY = this.Height / 8f;
                                }
                                else 
                                {
                                    offsetY = 0;
                                }

                                // Keeps the image's aspect ratio: a 32x32 image in an 18-pixel
                                // height gets width 18, and in a control 100 wide offsetX = 3 +
                                // 0.5*(100-6-18) = 41, which centres it.
                                float width = (this.Height - 2 * offsetY) * bmpSrc.Width / bmpSrc.Height;

                                float offsetX = offsetY + 0.5f * (this.Width - 2 * offsetY - width);
                                RectangleF rect = new RectangleF(offsetX, offsetY, width, this.Height - 2 * offsetY);

                                g.DrawImage(bmpSrc, rect);
                            }
                        }
                    }

                     // Text is drawn unless HideText turned it off.
                     if (!hideText)
                     {

                         Brush brush_Temp;
                         System.Drawing.Color clrx = MyCbx_Clr_Fore;

                         // Disabled text uses the midpoint of the fore and normal brightnesses.
                         // Black text on the default normal colour gives about (0 + 0.86)/2 =
                         // 0.43.
                         if (!this.Enabled)
                         {
                             float f2 = clrx.GetBrightness();

                             System.Drawing.Color clrNormal = MyCbx_Clr_Normal;

                             float f1 = clrNormal.GetBrightness();

                             clrx = My3DUtil.GetLinearColorByBrightness(clrx, 0.5f * (f1 + f2));

                             // The static brush is rebuilt only when the wanted colour differs
                             // from the one it was made with, or after DisposeImage nulled it.
                             if (textBrush_Disabled_Color != clrx || textBrush_Disabled == null)
                             {
                                 textBrush_Disabled_Color = clrx;

                                 if (textBrush_Disabled != null)
                                 {
                                     textBrush_Disabled.Dispose();
                                 }

                                 textBrush_Disabled = new SolidBrush(clrx);
                             }
                             brush_Temp = textBrush_Disabled;

                         }
                         else
                         {

                             if (textBrush_Color != clrx || textBrush == null)
                             {
                                 textBrush_Color = clrx;

                                 if (textBrush != null)
                                 {
                                     textBrush.Dispose();
                                 }

                                 textBrush = new SolidBrush(clrx);
                             }
                             brush_Temp = textBrush;

                         }


                        

                        
                         if ( brush_Temp != null )
                         {
                             // A non-blank first entry in txts replaces Text entirely. Later
                             // entries may be blank and still take up a line.
                             if (txts != null && txts.Length > 0 && !String.IsNullOrWhiteSpace(txts[0]))
                             {
                                 SizeF sz = g.MeasureString(txts[0], this.Font);


                                 float heiV = sz.Height;
                                 float space = sz.Height / 16;
 
                                 float offsetV = space * (txts.Length - 1) + heiV * txts.Length;

                                 float offsetV2 =   0.5f * (this.Height - offsetV);


                                 for (int i = 0; i < txts.Length; i++)
                                 {
                                     // Each line is measured again so it can be centred
                                     // horizontally on its own width.
                                     sz = g.MeasureString(txts[i], this.Font);

              
                                     g.DrawString(txts[i], this.Font, brush_Temp, new PointF(0.5f * (this.Width - sz.Width), offsetV2));
     
                                     offsetV2 += heiV + space;


                                 }

                             }
                             else if (!String.IsNullOrWhiteSpace(this.Text))
                             {

           


                                     // Single-line fallback, centred both ways from the measured
                                     // size of Text.
                                     SizeF sz = g.MeasureString(this.Text, this.Font);


                                         g.DrawString(this.Text, this.Font, brush_Temp, new PointF(0.5f * (this.Width - sz.Width), 0.5f * (this.Height - sz.Height)));


                             }
                         }
                     }
                    

                   
                }
            }
        }

       

        /// <summary>
        /// Optional multi-line caption drawn top to bottom and centred. It is used instead of Text
        /// when the first entry is not blank.
        /// </summary>
        public string[] txts;

        private bool hideText = false;
        /// <summary>
        /// Write-only. Repaints only when the value actually changes.
        /// </summary>
        public bool HideText
        {
            set
            {
                bool shouldInvalidate = (value != hideText);
                hideText = value;

                if (shouldInvalidate)
                {
                    this.Invalidate();
                }
            }
        }
    }
}
