using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Tool panel of texture painting: brush painting and image painting, each with a toggle
    /// button and an option panel in gbxParams.
    /// </summary>
    public partial class PaintModControl : System.Windows.Forms.UserControl
    {
        private AnimationDesignForm mainForm;
        public TextureBrushPaintCtrl textureBrushPaintCtrl;
        public TextureImagePaintCtrl textureImagePaintCtrl;

        public PaintModControl(AnimationDesignForm mainForm)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            // The panel registers with the main form before its option panels are built; each
            // option panel registers itself in its own constructor.
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;

            // The option panels all sit at the origin of gbxParams and overlap; the tool whose
            // button is checked shows its own panel.
            this.textureBrushPaintCtrl = new TextureBrushPaintCtrl(this.mainForm, this);
            this.textureBrushPaintCtrl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.textureBrushPaintCtrl);
            this.textureImagePaintCtrl = new TextureImagePaintCtrl(this.mainForm, this);
            this.textureImagePaintCtrl.Location = new Point(0, 0);
            this.gbxParams.Controls.Add(this.textureImagePaintCtrl);
        }
    }
}
