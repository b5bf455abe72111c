using System;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapForm
    {
        /// <summary>
        /// Makes the form the UV window: the render target is built on the form's handle at its client
        /// size, and the form's mouse events reach the view handlers (scaled by monitorScale), so the
        /// designer's pictureBox1 stays hidden. Colours come from the UV preference settings; the
        /// Direct2D objects and brushes are made by UpdateRenderTarget on the first render.
        /// </summary>
        private void CreateUVWindow()
        {
            this.ctrlUVWindow = this;
            this.useSlimdx = true;
            this.monitorScale = new Vector2(1, 1);
            this.gridColor = BaseCharacterHolder.UVWrapingGridColorStatic;
            this.lineColor = BaseCharacterHolder.UVWrapingLineColorStatic;
            this.seamColor = BaseCharacterHolder.UVWrapingSeamColorStatic;
            this.lineColor_Selected = BaseCharacterHolder.UVWrapingSelectionColorStatic;
            this.overlappingColor = System.Drawing.Color.Magenta;
            this.polyColor = BaseCharacterHolder.UVWrapingPolyColorStatic;
            this.polyColorOpacity = BaseCharacterHolder.UVWrapingPolyColorOpacityStatic;
            this.MouseDown += new MouseEventHandler(UVUnwrapForm_MouseDown);
            this.MouseMove += new MouseEventHandler(UVUnwrapForm_MouseMove);
            this.MouseUp += new MouseEventHandler(UVUnwrapForm_MouseUp);
            this.MouseWheel += new MouseEventHandler(UVUnwrapForm_MouseWheel);
            this.MouseEnter += new EventHandler(UVUnwrapForm_MouseEnter);
            this.Load += new EventHandler(OnForm_Load);
            this.Closed += new EventHandler(OnForm_Closed);
            this.Shown += delegate { FullRender(); };
        }
    }
}
