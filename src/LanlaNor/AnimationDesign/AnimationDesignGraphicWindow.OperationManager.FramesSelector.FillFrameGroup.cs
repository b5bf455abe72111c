using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            private partial class FramesSelector : LiveOnOperation
            {
                /// <summary>
                /// Adds frame and its selected descendants that hang together below it, parents
                /// before children. withSiblings also walks the frame's later siblings, which the
                /// recursion uses for children; the starting frame is called without it.
                /// </summary>
                protected void FillFrameGroup(FrameDerived frame, ArrayList frames, bool withSiblings)
                {
                    if (selectedFrames.Contains(frame))
                    {
                        frames.Add(frame);
                        if (frame.FirstChild != null)
                        {
                            FillFrameGroup((FrameDerived)frame.FirstChild, frames, true);
                        }
                    }
                    if (withSiblings && frame.Sibling != null)
                    {
                        FillFrameGroup((FrameDerived)frame.Sibling, frames, true);
                    }
                }
            }
        }
    }
}
