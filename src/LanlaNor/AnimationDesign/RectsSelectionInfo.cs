using System;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A marquee selection request kept while live selection is still running, to be carried out
    /// once it has finished.
    /// </summary>
    public class RectsSelectionInfo
    {
        public ModelDesigner modelDesigner;
        public RectangleF boundingRectF;
        public RectangleF[] rectsF;
        public Region region;
        public bool raycast;

        public RectsSelectionInfo(ModelDesigner modelDesigner, RectangleF boundingRectF, RectangleF[] rectsF, Region region, bool raycast)
        {
            this.modelDesigner = modelDesigner;
            this.boundingRectF = boundingRectF;
            this.rectsF = rectsF;
            this.region = region;
            this.raycast = raycast;
        }
    }
}
