using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            public partial class MoveFrame : LiveOnOperation
            {
                /// <summary>Character position captured when a bone drag starts.</summary>
                Vector3 positionSaved;
            }
        }
    }
}
