/*
 * Declares the state that frame-selecting operations share: the list of picked frames and the
 * highlighted frame. FillFrameGroup tests membership in that list to gather connected selected
 * frames. SwapMirrorFramePositions inherits this state and adds its mirror start frame, two gizmos
 * and a saved symmetric method.
 */
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            private partial class FramesSelector : LiveOnOperation
            {
                // Frames picked by this operation; the constructor creates the list.
                protected ArrayList selectedFrames;
                // Frame under the cursor, drawn highlighted.
                protected FrameDerived highlightedFrame;
            }

            private partial class SwapMirrorFramePositions : FramesSelector
            {
                private FrameDerived mirrorStartingFrame;
                // Parallel lists filled by MirrorStartingFrame.
                private ArrayList siblingMirrorFrames = new ArrayList();
                private ArrayList siblingMirrorFrameParents = new ArrayList();
                /// <summary>
                /// Identity until it is assigned, which puts the center plane at the origin with
                /// world axes.
                /// </summary>
                private Matrix centerPlaneMatrix = Matrix.Identity;
                private RotationGismo rotationGismo;
                private MotionGismo motionGismo;
                private SymmetricMethod symmetricMethodSave;
            }
        }
    }
}
