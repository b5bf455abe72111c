namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        /// <summary>Non-destructive boolean stack tool.</summary>
        public BooleanStackOp booleanStackOp;

        /// <summary>True while the boolean stack tool is current and holds a stack.</summary>
        public bool IsBooleanStackOpOn
        {
            get { return this.currentOperation != null && this.currentOperation == this.booleanStackOp && this.booleanStackOp.StackOn; }
        }
    }
}
