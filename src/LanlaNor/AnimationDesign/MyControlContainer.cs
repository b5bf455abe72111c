using System;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The client area of a user tool window's dock panel, as the tool window addresses it.
    /// </summary>
    public class MyControlContainer : DevExpress.XtraBars.Docking.ControlContainer
    {
    }
}
