namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>Turns the tool tips of the modeling tool controls on or off, as the window's own tool tips.</summary>
            public static void SetToolTipControlActive(ModelDesigner modelDesigner, bool active)
            {
                AbstractGraphicWindow.SetToolTipControlActive(active);
            }
        }
    }
}
