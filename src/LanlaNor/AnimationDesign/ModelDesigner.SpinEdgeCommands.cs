namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        // The spin edge menu commands: clockwise or counter-clockwise, with or without relaxing,
        // on the selected edges.
        public void SpinEdgeCW() { SpinEdge(true, false, false); }
        public void SpinEdgeCWRelax() { SpinEdge(true, true, false); }
        public void SpinEdgeCCW() { SpinEdge(false, false, false); }
        public void SpinEdgeCCWRelax() { SpinEdge(false, true, false); }
    }
}
