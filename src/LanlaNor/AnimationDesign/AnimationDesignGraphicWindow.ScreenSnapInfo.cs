using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>
        /// What the cursor snaps to on screen; for now the grid: whether point and line snapping
        /// are on, what was snapped (a grid point, or a horizontal or vertical grid line), the
        /// snapped world point, and which grid plane (0, 1, 2) it lies on.
        /// </summary>
        public partial class ScreenSnapInfo
        {
            public class GridSnapInfo
            {
                public bool snapToPoint;
                public bool snapToLine;
                public bool pointSnapped;
                public bool lineSnappedH;
                public bool lineSnappedV;
                public Vector3 snappedPoint;
                public int gridPlaneNormalIndex;
            }

            public AnimationDesignGraphicWindow graphicWindow;
            public GridSnapInfo gridSnapInfo = new GridSnapInfo();

            public ScreenSnapInfo(AnimationDesignGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
            }
        }
    }
}
