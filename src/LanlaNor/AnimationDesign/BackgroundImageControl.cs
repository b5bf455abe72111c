using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the background image tool: the image sets of the object, the position
    /// and scale of the image in the current view, its opacity, and the create, cycle, flip,
    /// visibility and delete buttons. SetBackgroundImageOp handles the buttons and supplies the
    /// position and scale through the get/set delegates; the panel refreshes them whenever the
    /// image of the current view (BGImage) changes.
    /// </summary>
    public partial class BackgroundImageControl : UserControl
    {
        public delegate void OnOpacityChanged();
        public delegate void OnImageChanged();
        public delegate void GetPositionValues(out float u, out float v);
        public delegate void SetPositionValues(float u, float v);
        public delegate void GetScaleValues(out float u, out float v);
        public delegate void SetScaleValues(float u, float v);
        public delegate void Reset();
        public OnOpacityChanged onOpacityChanged;
        public OnImageChanged onImageChanged;
        public GetPositionValues getPositionValues;
        public SetPositionValues setPositionValues;
        public GetScaleValues getScaleValues;
        public SetScaleValues setScaleValues;
        public Reset reset;

        private AnimationDesignForm mainForm;
        private BodyModControl parent;
        private LanlaNor.BaseCharacterHolder.ViewBackgroundImage bgImage;
        private bool updating = false;

        public BackgroundImageControl(AnimationDesignForm mainForm, BodyModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
        }

        /// <summary>
        /// The image set chosen in the list, or null.
        /// </summary>
        public LanlaNor.BaseCharacterHolder.ViewBackgroundImageSet SelectedBGImageSet
        {
            get { return this.lbxImageSets.SelectedItem as LanlaNor.BaseCharacterHolder.ViewBackgroundImageSet; }
        }

        /// <summary>
        /// The image of the chosen set for the current view; setting it refreshes the position
        /// and scale boxes.
        /// </summary>
        public LanlaNor.BaseCharacterHolder.ViewBackgroundImage BGImage
        {
            get { return this.bgImage; }
            set
            {
                this.bgImage = value;
                this.RefreshTransformValues();
            }
        }

        /// <summary>
        /// Lists the image sets of an object; null clears the panel.
        /// </summary>
        public void SetContent(ArrayList backGroundImageSets, CharacterHolder character)
        {
            this.updating = true;
            this.lbxImageSets.Items.Clear();
            if (backGroundImageSets != null)
            {
                foreach (LanlaNor.BaseCharacterHolder.ViewBackgroundImageSet set in backGroundImageSets)
                {
                    this.lbxImageSets.Items.Add(set);
                    if (set.selected)
                    {
                        this.lbxImageSets.SelectedItem = set;
                    }
                }
            }
            this.lbxImageSets.DisplayMember = "name";
            this.updating = false;
            if (backGroundImageSets == null)
            {
                this.BGImage = null;
            }
            else if (this.onImageChanged != null)
            {
                this.onImageChanged();
            }
        }

        /// <summary>
        /// Shows the opacity of the image being worked on and how many images it holds; a
        /// negative count means no image is selected and the values are of the fallback image.
        /// </summary>
        public void UpdateOpacityDisplayValue(float opacity, int numImgContents)
        {
            this.updating = true;
            this.nudOpacity.Value = (decimal)Math.Max((float)this.nudOpacity.Minimum, Math.Min((float)this.nudOpacity.Maximum, opacity));
            this.updating = false;
            this.lblImageCount.Text = "Images: " + Math.Abs(numImgContents);
            this.lblImageCount.ForeColor = numImgContents < 0 ? SystemColors.GrayText : SystemColors.ControlText;
        }

        /// <summary>
        /// The image plane mode works on the viewport images, so the opacity box is always
        /// editable and the set list is not used.
        /// </summary>
        public void UpdateOpacityDisplayValue_ImgPlane()
        {
            this.nudOpacity.Enabled = true;
            this.lbxImageSets.Enabled = false;
        }

        private void RefreshTransformValues()
        {
            this.updating = true;
            bool has = this.bgImage != null;
            foreach (Control c in new Control[] { this.nudPosU, this.nudPosV, this.nudScaleU, this.nudScaleV })
            {
                c.Enabled = has;
            }
            if (has)
            {
                float u, v;
                if (this.getPositionValues != null)
                {
                    this.getPositionValues(out u, out v);
                    SetNud(this.nudPosU, u);
                    SetNud(this.nudPosV, v);
                }
                if (this.getScaleValues != null)
                {
                    this.getScaleValues(out u, out v);
                    SetNud(this.nudScaleU, u);
                    SetNud(this.nudScaleV, v);
                }
            }
            this.updating = false;
        }

        private static void SetNud(NumericUpDown nud, float val)
        {
            nud.Value = (decimal)Math.Max((float)nud.Minimum, Math.Min((float)nud.Maximum, val));
        }

        private void nudPosition_ValueChanged(object sender, EventArgs e)
        {
            if (!this.updating && this.setPositionValues != null)
            {
                this.setPositionValues((float)this.nudPosU.Value, (float)this.nudPosV.Value);
            }
        }

        private void nudScale_ValueChanged(object sender, EventArgs e)
        {
            if (!this.updating && this.setScaleValues != null)
            {
                this.setScaleValues((float)this.nudScaleU.Value, (float)this.nudScaleV.Value);
            }
        }

        private void nudOpacity_ValueChanged(object sender, EventArgs e)
        {
            if (!this.updating && this.onOpacityChanged != null)
            {
                this.onOpacityChanged();
            }
        }

        private void lbxImageSets_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.updating)
            {
                return;
            }
            foreach (LanlaNor.BaseCharacterHolder.ViewBackgroundImageSet set in this.lbxImageSets.Items)
            {
                set.selected = set == this.lbxImageSets.SelectedItem;
            }
            if (this.onImageChanged != null)
            {
                this.onImageChanged();
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            if (this.reset != null)
            {
                this.reset();
            }
        }
    }
}
