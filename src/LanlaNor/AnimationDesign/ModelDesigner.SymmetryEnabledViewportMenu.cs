namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>The symmetry switch changed: the open tool updates its panel and the views are redrawn.</summary>
        public void OnSymmetryEnabledChanged()
        {
            if (this.currentOperation != null)
            {
                this.currentOperation.OnSymmetryEnabledChanged();
            }
            this.changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Makes rmu the radial menu the viewport opens (the customize form's Viewport Menu button).</summary>
        public void SetViewportMenu(RadialMenuUnit rmu)
        {
            RadialMenuUnit.ViewportRadialMenuUnit = rmu;
        }
    }
}
