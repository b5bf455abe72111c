/*
 * User control offering five mutually exclusive vertex selection shapes as image buttons, plus a
 * selection style toggle. Each shape button shows one of an image pair, the even index when
 * unchecked and the odd one when checked. A shared handler redraws all five when the focused
 * button changes, then calls setMethodUsed. The style toggle keeps its state only in its image
 * index, flipping between 10 and 11.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
    public class VertexSelectionMethodControl : System.Windows.Forms.UserControl
    {
        public delegate void SetMethodUsed();

        /// <summary>
        /// Raised after a user-driven change of shape; when null, nobody is notified.
        /// </summary>
        public SetMethodUsed setMethodUsed;

        private AnimationDesignForm mainForm;
        public System.Windows.Forms.GroupBox gbxSplineVertexSelection;
        public System.Windows.Forms.RadioButton rdbSplineVertexFence;
        public System.Windows.Forms.RadioButton rdbSplineVertexLasso;
        public System.Windows.Forms.RadioButton rdbSplineVertexCircle;
        public System.Windows.Forms.RadioButton rdbSplineVertexSquare;
        public System.Windows.Forms.RadioButton rdbSplineVertexSingle;
        private System.Windows.Forms.ImageList imageListTwoshotsG5;
        public System.Windows.Forms.CheckBox cbxSelectionStyle;
        private System.ComponentModel.IContainer components;

        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
            }
        }

        /// <summary>
        /// True while the style button shows image 10, its starting image; AutoCheck is off, so the
        /// image index is the only state the button keeps.
        /// </summary>
        public bool CrossStyle
        {
            get
            {
                return cbxSelectionStyle.ImageIndex == 10;
            }
        }
        /// <summary>
        /// The five buttons share one group box, so at most one of these properties is true; Square
        /// starts checked.
        /// </summary>
        public bool SingleSelection
        {
            get
            {
                return rdbSplineVertexSingle.Checked;
            }
        }
        public bool SquareSelection
        {
            get
            {
                return rdbSplineVertexSquare.Checked;
            }
        }
        public bool CircleSelection
        {
            get
            {
                return rdbSplineVertexCircle.Checked;
            }
        }
        public bool LassoSelection
        {
            get
            {
                return rdbSplineVertexLasso.Checked;
            }
        }
        public bool FenceSelection
        {
            get
            {
                return rdbSplineVertexFence.Checked;
            }
        }

        /// <summary>
        /// Handlers are attached after InitializeComponent, so the designer setting Square to
        /// checked raises no event.
        /// </summary>
        public VertexSelectionMethodControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);

            this.Visible = false;

            rdbSplineVertexFence.CheckedChanged += rdbSplineVertexSelection_CheckedChanged;
            rdbSplineVertexLasso.CheckedChanged += rdbSplineVertexSelection_CheckedChanged;
            rdbSplineVertexCircle.CheckedChanged += rdbSplineVertexSelection_CheckedChanged;
            rdbSplineVertexSquare.CheckedChanged += rdbSplineVertexSelection_CheckedChanged;
            rdbSplineVertexSingle.CheckedChanged += rdbSplineVertexSelection_CheckedChanged;
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VertexSelectionMethodControl));
            this.gbxSplineVertexSelection = new System.Windows.Forms.GroupBox();
            this.cbxSelectionStyle = new System.Windows.Forms.CheckBox();
            this.imageListTwoshotsG5 = new System.Windows.Forms.ImageList(this.components);
            this.rdbSplineVertexFence = new System.Windows.Forms.RadioButton();
            this.rdbSplineVertexLasso = new System.Windows.Forms.RadioButton();
            this.rdbSplineVertexCircle = new System.Windows.Forms.RadioButton();
            this.rdbSplineVertexSquare = new System.Windows.Forms.RadioButton();
            this.rdbSplineVertexSingle = new System.Windows.Forms.RadioButton();
            this.gbxSplineVertexSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxSplineVertexSelection
            // 
            this.gbxSplineVertexSelection.Controls.Add(this.cbxSelectionStyle);
            this.gbxSplineVertexSelection.Controls.Add(this.rdbSplineVertexFence);
            this.gbxSplineVertexSelection.Controls.Add(this.rdbSplineVertexLasso);
            this.gbxSplineVertexSelection.Controls.Add(this.rdbSplineVertexCircle);
            this.gbxSplineVertexSelection.Controls.Add(this.rdbSplineVertexSquare);
            this.gbxSplineVertexSelection.Controls.Add(this.rdbSplineVertexSingle);
            this.gbxSplineVertexSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxSplineVertexSelection.Location = new System.Drawing.Point(0, 0);
            this.gbxSplineVertexSelection.Name = "gbxSplineVertexSelection";
            this.gbxSplineVertexSelection.Size = new System.Drawing.Size(204, 50);
            this.gbxSplineVertexSelection.TabIndex = 94;
            this.gbxSplineVertexSelection.TabStop = false;
            // 
            // cbxSelectionStyle
            // 
            this.cbxSelectionStyle.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSelectionStyle.AutoCheck = false;
            this.cbxSelectionStyle.ImageIndex = 10;
            this.cbxSelectionStyle.ImageList = this.imageListTwoshotsG5;
            this.cbxSelectionStyle.Location = new System.Drawing.Point(167, 16);
            this.cbxSelectionStyle.Name = "cbxSelectionStyle";
            this.cbxSelectionStyle.Size = new System.Drawing.Size(24, 24);
            this.cbxSelectionStyle.TabIndex = 65;
            this.cbxSelectionStyle.Click += new System.EventHandler(this.cbxSelectionStyle_Click);
            // 
            // imageListTwoshotsG5
            // 
            this.imageListTwoshotsG5.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG5.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG5.ImageStream")));
            this.imageListTwoshotsG5.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // rdbSplineVertexFence
            // 
            this.rdbSplineVertexFence.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbSplineVertexFence.ImageIndex = 8;
            this.rdbSplineVertexFence.ImageList = this.imageListTwoshotsG5;
            this.rdbSplineVertexFence.Location = new System.Drawing.Point(121, 16);
            this.rdbSplineVertexFence.Name = "rdbSplineVertexFence";
            this.rdbSplineVertexFence.Size = new System.Drawing.Size(24, 24);
            this.rdbSplineVertexFence.TabIndex = 64;
            // 
            // rdbSplineVertexLasso
            // 
            this.rdbSplineVertexLasso.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbSplineVertexLasso.ImageIndex = 6;
            this.rdbSplineVertexLasso.ImageList = this.imageListTwoshotsG5;
            this.rdbSplineVertexLasso.Location = new System.Drawing.Point(94, 16);
            this.rdbSplineVertexLasso.Name = "rdbSplineVertexLasso";
            this.rdbSplineVertexLasso.Size = new System.Drawing.Size(24, 24);
            this.rdbSplineVertexLasso.TabIndex = 63;
            // 
            // rdbSplineVertexCircle
            // 
            this.rdbSplineVertexCircle.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbSplineVertexCircle.ImageIndex = 4;
            this.rdbSplineVertexCircle.ImageList = this.imageListTwoshotsG5;
            this.rdbSplineVertexCircle.Location = new System.Drawing.Point(67, 16);
            this.rdbSplineVertexCircle.Name = "rdbSplineVertexCircle";
            this.rdbSplineVertexCircle.Size = new System.Drawing.Size(24, 24);
            this.rdbSplineVertexCircle.TabIndex = 62;
            // 
            // rdbSplineVertexSquare
            // 
            this.rdbSplineVertexSquare.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbSplineVertexSquare.Checked = true;
            this.rdbSplineVertexSquare.ImageIndex = 3;
            this.rdbSplineVertexSquare.ImageList = this.imageListTwoshotsG5;
            this.rdbSplineVertexSquare.Location = new System.Drawing.Point(40, 16);
            this.rdbSplineVertexSquare.Name = "rdbSplineVertexSquare";
            this.rdbSplineVertexSquare.Size = new System.Drawing.Size(24, 24);
            this.rdbSplineVertexSquare.TabIndex = 61;
            this.rdbSplineVertexSquare.TabStop = true;
            // 
            // rdbSplineVertexSingle
            // 
            this.rdbSplineVertexSingle.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbSplineVertexSingle.ImageIndex = 0;
            this.rdbSplineVertexSingle.ImageList = this.imageListTwoshotsG5;
            this.rdbSplineVertexSingle.Location = new System.Drawing.Point(13, 16);
            this.rdbSplineVertexSingle.Name = "rdbSplineVertexSingle";
            this.rdbSplineVertexSingle.Size = new System.Drawing.Size(24, 24);
            this.rdbSplineVertexSingle.TabIndex = 60;
            // 
            // VertexSelectionMethodControl
            // 
            this.Controls.Add(this.gbxSplineVertexSelection);
            this.Name = "VertexSelectionMethodControl";
            this.Size = new System.Drawing.Size(204, 50);
            this.gbxSplineVertexSelection.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Only the focused sender is acted on, so a Checked change made from code, or on a button
        /// that the group is unchecking, changes no images and does not call setMethodUsed.
        /// </summary>
        private void rdbSplineVertexSelection_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Focused)
            {
                // All five images are recomputed, so one passing event fixes both the old and the
                // new choice, e.g. clicking Circle while Square is checked sets Circle to 5 and
                // Square to 2.
                if (rdbSplineVertexSingle.Checked)
                {
                    rdbSplineVertexSingle.ImageIndex = 1;
                }
                else
                {
                    rdbSplineVertexSingle.ImageIndex = 0;
                }
                if (rdbSplineVertexSquare.Checked)
                {
                    rdbSplineVertexSquare.ImageIndex = 3;
                }
                else
                {
                    rdbSplineVertexSquare.ImageIndex = 2;
                }
                if (rdbSplineVertexCircle.Checked)
                {
                    rdbSplineVertexCircle.ImageIndex = 5;
                }
                else
                {
                    rdbSplineVertexCircle.ImageIndex = 4;
                }
                if (rdbSplineVertexLasso.Checked)
                {
                    rdbSplineVertexLasso.ImageIndex = 7;
                }
                else
                {
                    rdbSplineVertexLasso.ImageIndex = 6;
                }
                if (rdbSplineVertexFence.Checked)
                {
                    rdbSplineVertexFence.ImageIndex = 9;
                }
                else
                {
                    rdbSplineVertexFence.ImageIndex = 8;
                }

                if (setMethodUsed != null)
                {
                    setMethodUsed();
                }
            }
        }

        /// <summary>
        /// AutoCheck is off, so the click swaps the image by hand: from 10 one click gives 11 and
        /// CrossStyle turns false, and a second click gives 10 again.
        /// </summary>
        private void cbxSelectionStyle_Click(object sender, EventArgs e)
        {
            if (cbxSelectionStyle.ImageIndex == 10)
            {
                cbxSelectionStyle.ImageIndex = 11;
            }
            else
            {
                cbxSelectionStyle.ImageIndex = 10;
            }
        }
    }
}
