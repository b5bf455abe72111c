using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Base of the option panels that an object operation takes as its control (the pivot
    /// panel); the operation's base class only needs it as a control to show and hide.
    /// </summary>
    public class BaseOperationControl : UserControl
    {
    }
}
