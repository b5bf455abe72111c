using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Base of the light operation's settings form; the derived form adds the value track bars
    /// of the light's settings.
    /// </summary>
    public class LightSettingForm : FrontOperationForm
    {
        public LightSettingForm()
        {
        }

        public LightSettingForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
        }
    }
}
