namespace LanlaNor.AnimationDesign
{
    public partial class VertexSplineRigCtrl
    {
        /// <summary>
        /// Back to the idle state when the rig operation exits: the control (and its object length
        /// option) usable again, the mode buttons open and the rig options closed.
        /// </summary>
        public void OnOperationEnd()
        {
            this.Enabled = true;
            this.cbxMaintainObjectLength.Enabled = true;
            this.SetUIEnabled(false);
        }
    }
}
