/*
 * Declares the private Mode enumeration nested in the partial TweakOp class, twelve modes from
 * tweak to relaxUV numbered 0 to 11 in order.
 */
namespace LanlaNor.AnimationDesign
{
    using LanlaNor;
    using System.Windows.Forms;

    public partial class TweakOp : BaseModelingOperation
    {
        private enum Mode
        {
            tweak,
            pull,
            push,
            inflate,
            cave,
            relax,
            move,
            flatten,
            pinch,
            extend,
            morph,
            relaxUV
        }
    }
}
