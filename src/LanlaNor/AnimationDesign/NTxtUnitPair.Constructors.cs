using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class NTxtUnitPair
    {
        /// <summary>A pair for a length that cannot go negative, with no change callback.</summary>
        public NTxtUnitPair(AnimationDesignForm mainForm, TextBox txt, PictureBox ptx, int integerPlaces, int decimalPlaces)
            : this(mainForm, txt, ptx, integerPlaces, decimalPlaces, false, (OnValueChanged)null)
        {
        }
    }

    public partial class NTxtPtxUnitPair
    {
        /// <summary>A pair with both change callbacks and no initializer.</summary>
        public NTxtPtxUnitPair(AnimationDesignForm mainForm, TextBox txt, PictureBox ptx, OnValueChanged onValueChanged, OnValueChangedOnSlideFinished onValueChangedOnSlideFinished, float percent, float defualtValue)
            : this(mainForm, txt, ptx, onValueChanged, onValueChangedOnSlideFinished, percent, defualtValue, null)
        {
        }
    }
}
