using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class PreferenceFormDerived : PreferenceForm
        {
            // Crease subdivision tables the dialog hands to the subdivision refresh.
            Hashtable tb_component_lockCreaseSubdivision = new Hashtable();
            Hashtable tb_component_pinCreaseSubdivision = new Hashtable();
            Hashtable tb_component_softenCreaseSubdivision = new Hashtable();

            // The dialog's copies of the modeler's cycle filter flags (true = left out of the cycle),
            // sized like ModelDesigner's arrays.
            bool[] CycleManipulatorOrientationStyleFilterFlags = new bool[6];
            bool[] CycleManipulatorPositionStyleFilterFlags = new bool[6];
            bool[] CycleObjectIndividualShadingFilterFlags = new bool[4];
            bool[] CycleShadingFilterFlags = new bool[3];
            bool[] CycleObjectModeFilterFlags = new bool[6];

            /// <summary>
            /// The value with at most decimals decimals in the current culture, trailing zeros and a
            /// bare decimal mark dropped (1.2500 gives "1.25"), as float.Parse reads it back.
            /// </summary>
            static string GetTrimedFloatString(float value, int decimals)
            {
                string text = value.ToString("F" + decimals);
                string mark = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                if (text.Contains(mark))
                {
                    text = text.TrimEnd('0');
                    if (text.EndsWith(mark))
                    {
                        text = text.Substring(0, text.Length - mark.Length);
                    }
                }
                return text;
            }
        }
    }
}
