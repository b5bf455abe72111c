using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {
        private partial class ChamferUnit
        {
            /// <summary>
            /// Refine style: the internal loop edges are divided into totalSegments segments (the
            /// divisions plus the offset segments, as the caller counts them), the same ring
            /// connection as the chop-off style. offsetSegments is already part of totalSegments.
            /// </summary>
            public void SubdivideRefineStyle(int totalSegments, int offsetSegments)
            {
                SubdivideChopOffStyle(totalSegments);
            }
        }
    }
}
