/*
 * A Windows Forms panel that forwards texture-painting commands to whatever code assigns its
 * public delegate fields. Each button click calls its delegate only when that delegate is set, so
 * an unassigned one makes its button do nothing. The Set button opens a texture source dialog,
 * loads the chosen texture through ImageFileFetcher, wraps the bytes in a DeviceTextureBundle and
 * hands that bundle to setImage. A NudCtrlPair keeps Opacity in step with nudBrightness, and each
 * change redraws the graphic window. NumStacks only writes a count, supplied from outside, into a
 * label.
 */
#pragma warning disable 649
#pragma warning disable 108
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class TextureImagePaintCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Callbacks that the owner assigns. Each one stays null until set, and every click handler
        /// below checks for null before calling it.
        /// </summary>
        public TextureImagePaintCtrl.SetImage setImage;
        public TextureImagePaintCtrl.ClearImage clearImage;
        public TextureImagePaintCtrl.PaintImage paintImage;
        public TextureImagePaintCtrl.CollapseStack collapseStack;
        public TextureImagePaintCtrl.ResetImageShape resetImageShape;
        public TextureImagePaintCtrl.FlipImage flipImage;
        private float opacity;
        private NudCtrlPair nudCtrlPair;
        /// <summary>
        /// Worked out from the radio buttons on each read: DotProduct when rdbDotProduct is
        /// checked, otherwise AlphaBlend. AlphaBlend is also the starting value, because
        /// rdbAlphaBlend begins checked.
        /// </summary>
        public LanlaNor.SkinMaterial.PixelPaintStack.TextrueOperation
            textrueOperation
        {
            get
            {
                if (this.rdbDotProduct.Checked)
                {
                    return LanlaNor.SkinMaterial.PixelPaintStack.TextrueOperation.DotProduct;
                }
                return LanlaNor.SkinMaterial.PixelPaintStack.TextrueOperation.AlphaBlend;
            }
        }
        /// <summary>
        /// Cached copy of nudBrightness.Value, refreshed in the constructor and in
        /// OnImageBrightnessChanged. With the designer settings it lies between 0 and 1, starts at
        /// 0.5 and steps by 0.1.
        /// </summary>
        public float Opacity
        {
            get
            {
                return this.opacity;
            }
        }
        /// <summary>
        /// Write-only. The value is shown in lblStack as text, and nothing in this class reads it
        /// back.
        /// </summary>
        public int NumStacks
        {
            set
            {
                this.lblStack.Text = value.ToString();
            }
        }

        private AnimationDesignForm mainForm;
        private PaintModControl parent;
        /// <summary>
        /// Casts the main form's graphic window on every access. The cast throws
        /// InvalidCastException if that window is some other type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow;
            }
        }
        /// <summary>
        /// The control starts hidden. All three NudCtrlPair events go to one handler, so typing,
        /// scrolling and stepping all refresh the opacity. The opacity is first taken from
        /// nudBrightness only after the pair is wired, so it matches the designer value before any
        /// event fires.
        /// </summary>
        public TextureImagePaintCtrl(AnimationDesignForm mainForm, PaintModControl parent)
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
            this.nudCtrlPair = new NudCtrlPair(this.nudBrightness, this.panelBrightnessParent, this.panelBrightnessChild, 0);
            this.nudCtrlPair.onValueChanged += new NudCtrlPair.OnValueChanged(this.OnImageBrightnessChanged);
            this.nudCtrlPair.onScrolled += new NudCtrlPair.OnScrolled(this.OnImageBrightnessChanged);
            this.nudCtrlPair.onInputValueChanged += new NudCtrlPair.OnInputValueChanged(this.OnImageBrightnessChanged);
            this.opacity = (float)this.nudBrightness.Value;
            
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TextureImagePaintCtrl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbDotProduct = new System.Windows.Forms.RadioButton();
            this.rdbAlphaBlend = new System.Windows.Forms.RadioButton();
            this.cbxVisibleAllModes = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.nudBrightness = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.panelBrightnessParent = new System.Windows.Forms.Panel();
            this.panelBrightnessChild = new System.Windows.Forms.Panel();
            this.btnResetImage = new System.Windows.Forms.Button();
            this.btnClearImage = new System.Windows.Forms.Button();
            this.btnFlipH = new System.Windows.Forms.Button();
            this.btnFlipV = new System.Windows.Forms.Button();
            this.btnGetImage = new System.Windows.Forms.Button();
            this.btnClearStack = new System.Windows.Forms.Button();
            this.btnPaint = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lblStack = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.gbxMain.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBrightness)).BeginInit();
            this.panelBrightnessParent.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.groupBox2);
            this.gbxMain.Controls.Add(this.cbxVisibleAllModes);
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.btnClearStack);
            this.gbxMain.Controls.Add(this.btnPaint);
            this.gbxMain.Controls.Add(this.label2);
            this.gbxMain.Controls.Add(this.lblStack);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 496);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbDotProduct);
            this.groupBox2.Controls.Add(this.rdbAlphaBlend);
            this.groupBox2.Location = new System.Drawing.Point(4, 252);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(183, 61);
            this.groupBox2.TabIndex = 159;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Color Operation Options";
            // 
            // rdbDotProduct
            // 
            this.rdbDotProduct.Location = new System.Drawing.Point(16, 40);
            this.rdbDotProduct.Name = "rdbDotProduct";
            this.rdbDotProduct.Size = new System.Drawing.Size(109, 16);
            this.rdbDotProduct.TabIndex = 1;
            this.rdbDotProduct.Text = "Dot product";
            // 
            // rdbAlphaBlend
            // 
            this.rdbAlphaBlend.Checked = true;
            this.rdbAlphaBlend.Location = new System.Drawing.Point(16, 21);
            this.rdbAlphaBlend.Name = "rdbAlphaBlend";
            this.rdbAlphaBlend.Size = new System.Drawing.Size(110, 16);
            this.rdbAlphaBlend.TabIndex = 0;
            this.rdbAlphaBlend.TabStop = true;
            this.rdbAlphaBlend.Text = "Alpha blend";
            // 
            // cbxVisibleAllModes
            // 
            this.cbxVisibleAllModes.Location = new System.Drawing.Point(32, 16);
            this.cbxVisibleAllModes.Name = "cbxVisibleAllModes";
            this.cbxVisibleAllModes.Size = new System.Drawing.Size(128, 32);
            this.cbxVisibleAllModes.TabIndex = 157;
            this.cbxVisibleAllModes.Text = "Keep image visible in all modes";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudBrightness);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.panelBrightnessParent);
            this.groupBox1.Controls.Add(this.btnResetImage);
            this.groupBox1.Controls.Add(this.btnClearImage);
            this.groupBox1.Controls.Add(this.btnFlipH);
            this.groupBox1.Controls.Add(this.btnFlipV);
            this.groupBox1.Controls.Add(this.btnGetImage);
            this.groupBox1.Location = new System.Drawing.Point(4, 71);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(183, 149);
            this.groupBox1.TabIndex = 156;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Image Options";
            // 
            // nudBrightness
            // 
            this.nudBrightness.DecimalPlaces = 3;
            this.nudBrightness.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudBrightness.Location = new System.Drawing.Point(85, 109);
            this.nudBrightness.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBrightness.Name = "nudBrightness";
            this.nudBrightness.Size = new System.Drawing.Size(56, 20);
            this.nudBrightness.TabIndex = 151;
            this.nudBrightness.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(37, 111);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 16);
            this.label3.TabIndex = 150;
            this.label3.Text = "Opacity";
            // 
            // panelBrightnessParent
            // 
            this.panelBrightnessParent.BackColor = System.Drawing.Color.Gray;
            this.panelBrightnessParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelBrightnessParent.Controls.Add(this.panelBrightnessChild);
            this.panelBrightnessParent.Location = new System.Drawing.Point(12, 132);
            this.panelBrightnessParent.Name = "panelBrightnessParent";
            this.panelBrightnessParent.Size = new System.Drawing.Size(160, 11);
            this.panelBrightnessParent.TabIndex = 149;
            // 
            // panelBrightnessChild
            // 
            this.panelBrightnessChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelBrightnessChild.Location = new System.Drawing.Point(0, 0);
            this.panelBrightnessChild.Name = "panelBrightnessChild";
            this.panelBrightnessChild.Size = new System.Drawing.Size(96, 9);
            this.panelBrightnessChild.TabIndex = 6;
            // 
            // btnResetImage
            // 
            this.btnResetImage.Location = new System.Drawing.Point(4, 67);
            this.btnResetImage.Name = "btnResetImage";
            this.btnResetImage.Size = new System.Drawing.Size(86, 24);
            this.btnResetImage.TabIndex = 157;
            this.btnResetImage.Text = "Reset Shape";
            this.btnResetImage.Click += new System.EventHandler(this.btnResetImage_Click);
            // 
            // btnClearImage
            // 
            this.btnClearImage.Location = new System.Drawing.Point(4, 43);
            this.btnClearImage.Name = "btnClearImage";
            this.btnClearImage.Size = new System.Drawing.Size(86, 23);
            this.btnClearImage.TabIndex = 158;
            this.btnClearImage.Text = "Clear";
            this.btnClearImage.Click += new System.EventHandler(this.btnClearImage_Click);
            // 
            // btnFlipH
            // 
            this.btnFlipH.Location = new System.Drawing.Point(92, 43);
            this.btnFlipH.Name = "btnFlipH";
            this.btnFlipH.Size = new System.Drawing.Size(86, 23);
            this.btnFlipH.TabIndex = 161;
            this.btnFlipH.Text = "Flip H";
            this.btnFlipH.Click += new System.EventHandler(this.btnFlipH_Click);
            // 
            // btnFlipV
            // 
            this.btnFlipV.Location = new System.Drawing.Point(92, 19);
            this.btnFlipV.Name = "btnFlipV";
            this.btnFlipV.Size = new System.Drawing.Size(86, 23);
            this.btnFlipV.TabIndex = 160;
            this.btnFlipV.Text = "Flip V";
            this.btnFlipV.Click += new System.EventHandler(this.btnFlipV_Click);
            // 
            // btnGetImage
            // 
            this.btnGetImage.Location = new System.Drawing.Point(4, 19);
            this.btnGetImage.Name = "btnGetImage";
            this.btnGetImage.Size = new System.Drawing.Size(86, 23);
            this.btnGetImage.TabIndex = 0;
            this.btnGetImage.Text = "Set";
            this.btnGetImage.Click += new System.EventHandler(this.btnGetImage_Click);
            // 
            // btnClearStack
            // 
            this.btnClearStack.Location = new System.Drawing.Point(48, 398);
            this.btnClearStack.Name = "btnClearStack";
            this.btnClearStack.Size = new System.Drawing.Size(88, 23);
            this.btnClearStack.TabIndex = 155;
            this.btnClearStack.Text = "Collapse Stack";
            this.btnClearStack.Click += new System.EventHandler(this.btnClearStack_Click);
            // 
            // btnPaint
            // 
            this.btnPaint.Location = new System.Drawing.Point(48, 322);
            this.btnPaint.Name = "btnPaint";
            this.btnPaint.Size = new System.Drawing.Size(88, 23);
            this.btnPaint.TabIndex = 154;
            this.btnPaint.Text = "Paint Image";
            this.btnPaint.Click += new System.EventHandler(this.btnPaint_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(24, 373);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.TabIndex = 153;
            this.label2.Text = "Number Paints";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStack
            // 
            this.lblStack.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStack.Location = new System.Drawing.Point(112, 373);
            this.lblStack.Name = "lblStack";
            this.lblStack.Size = new System.Drawing.Size(40, 16);
            this.lblStack.TabIndex = 152;
            this.lblStack.Text = "0";
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(24, 24);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(24, 24);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // TextureImagePaintCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "TextureImagePaintCtrl";
            this.Size = new System.Drawing.Size(192, 496);
            this.gbxMain.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudBrightness)).EndInit();
            this.panelBrightnessParent.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        public System.Windows.Forms.GroupBox gbxMain;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnGetImage;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.Panel panelBrightnessParent;
        public System.Windows.Forms.Panel panelBrightnessChild;
        public System.Windows.Forms.NumericUpDown nudBrightness;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnPaint;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnClearStack;
        private System.Windows.Forms.Label lblStack;
        private System.Windows.Forms.Button btnResetImage;
        public System.Windows.Forms.CheckBox cbxVisibleAllModes;
        private System.Windows.Forms.Button btnClearImage;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbAlphaBlend;
        private System.Windows.Forms.RadioButton rdbDotProduct;
        private System.Windows.Forms.Button btnFlipV;
        private System.Windows.Forms.Button btnFlipH;
        private System.ComponentModel.IContainer components;

        public delegate void SetImage(DeviceTextureBundle txBundle);
        public delegate void ClearImage();
        public delegate void PaintImage();
        public delegate void CollapseStack();
        public delegate void ResetImageShape();
        public delegate void FlipImage(bool vertical);

        /// <summary>
        /// Both outputs stay null when the dialog ends with anything other than OK or Yes, when the
        /// fetch fails, or when no texture bytes come back. Whether the result was OK rather than
        /// Yes is passed to the fetcher as its first argument. The dialog is disposed once either
        /// branch finishes.
        /// </summary>
        private void GetTexture(out DeviceTextureBundle txBundle, out string fileName)
        {
            txBundle = null;
            fileName = null;
            TextureSourceSelectionForm dlg = new TextureSourceSelectionForm(this.graphicWindow, null);
            this.graphicWindow.ShowDialog(dlg);
            if ((System.Windows.Forms.DialogResult.OK != dlg.DialogResult) && (System.Windows.Forms.DialogResult.Yes != dlg.DialogResult))
            {
            }
            else
            {
                bool sourceFlag;
                string sourceText;
                string sourceText2;
                float sourceValue;
                string sourceText3;
                Byte[] textureData = null;
                Bitmap bitmap = null;
                if (ImageFileFetcher.GetTextureFromSource(System.Windows.Forms.DialogResult.OK == dlg.DialogResult, null, false, this.graphicWindow, this.graphicWindow.device, 0x40, 0x40, System.Drawing.Color.Gray, out textureData, out bitmap, out sourceFlag, out sourceText, out sourceText2, out sourceValue, out sourceText3))
                {
                    // The fetched bitmap is disposed at once, because only the raw bytes are used
                    // from here on.
                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                        bitmap = null;
                    }
                    if (textureData != null)
                    {
                        txBundle = DeviceTextureBundle.Create(textureData, this.graphicWindow);
                        // fileName stays null when the bundle cannot be created. It is set, by
                        // writing the bytes to a temporary file, only when a bundle exists.
                        if (null == txBundle)
                        {
                            fileName = null;
                        }
                        else
                        {
                            fileName = AnimationStorer.WriteTemperaryTextureFile(textureData);
                        }
                    }
                }
            }
            dlg.Dispose();
        }



        /// <summary>
        /// The temporary file name is discarded here, and only the bundle goes to setImage. Nothing
        /// is sent when loading failed or when no handler is assigned.
        /// </summary>
        private void btnGetImage_Click(object sender, EventArgs e)
        {
            DeviceTextureBundle txBundle;
            string fileName;
            this.GetTexture(out txBundle, out fileName);
            if ((txBundle != null) && (null != this.setImage))
            {
                this.setImage(txBundle);
            }
        }




        /// <summary>
        /// Shared by the value, scroll and input events. It takes no argument and re-reads the box
        /// value, then calls UpdateView on the graphic window.
        /// </summary>
        private void OnImageBrightnessChanged()
        {
            this.opacity = (float)this.nudBrightness.Value;
            this.graphicWindow.UpdateView();
        }

        private void btnPaint_Click(object sender, EventArgs e)
        {
            if (null != this.paintImage)
            {
                this.paintImage();
            }
        }

        /// <summary>
        /// The button labelled Collapse Stack calls collapseStack. lblStack is not reset here, so
        /// the count it shows changes only when NumStacks is set again.
        /// </summary>
        private void btnClearStack_Click(object sender, EventArgs e)
        {
            if (null != this.collapseStack)
            {
                this.collapseStack();
            }
        }

        private void btnResetImage_Click(object sender, EventArgs e)
        {
            if (null != this.resetImageShape)
            {
                this.resetImageShape();
            }
        }

        private void btnClearImage_Click(object sender, EventArgs e)
        {
            if (null != this.clearImage)
            {
                this.clearImage();
            }
        }

        /// <summary>
        /// Flip V passes true and Flip H passes false as the vertical flag to the same flipImage
        /// delegate.
        /// </summary>
        private void btnFlipV_Click(object sender, EventArgs e)
        {
            if (null != this.flipImage)
            {
                this.flipImage(true);
            }
        }

        private void btnFlipH_Click(object sender, EventArgs e)
        {
            if (null != this.flipImage)
            {
                this.flipImage(false);
            }
        }




    }
}
