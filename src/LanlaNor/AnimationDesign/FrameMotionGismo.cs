using System;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Move gizmo acting on a frame of a character: the selected frame, the frame a drag acts
    /// on, an optional pinned frame kept in place, and whether the root or a cascade is affected.
    /// Subclasses turn each cursor move into the frame's move.
    /// </summary>
    public class FrameMotionGismo : BaseMotionGismo
    {
        public FrameDerived pinnedFrame;
        public FrameDerived selectedFrame;
        public FrameDerived selectedFramePrev;
        public FrameDerived actingFrame;
        public bool isFrameRootAffected;
        protected bool isCascade;

        public FrameMotionGismo(BaseGraphicWindow graphicWindow)
            : base(graphicWindow)
        {
        }

        public override bool IsActing
        {
            get
            {
                return base.IsActing;
            }
            set
            {
                base.IsActing = value;
                if (isActing)
                {
                    // axes stay fixed for the whole drag
                    moveMatrix = matrix;
                }
            }
        }

        /// <summary>A cursor move while acting: moves the gizmo along the picked axes.</summary>
        public virtual Vector2 NewCursorMovedVector
        {
            set
            {
                if (value.Length() > 0 && selectedFrame != null)
                {
                    OnGismoMove(value);
                }
            }
        }
    }
}
