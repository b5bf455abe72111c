using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class TweakOp
    {
        /// <summary>
        /// Brush scale of one viewport: the view distance it was set at, the scale and the size.
        /// </summary>
        public class ViewportScaleInfo
        {
            public AbstractGraphicWindow.PresentTarget presentTarget;
            public float eyeLineLength;
            public float scale = 1f;
            public float size = 1f;

            public ViewportScaleInfo(AbstractGraphicWindow.PresentTarget presentTarget)
            {
                this.presentTarget = presentTarget;
            }
        }
    }
}
