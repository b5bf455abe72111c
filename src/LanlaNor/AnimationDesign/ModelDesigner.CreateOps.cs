namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        /// <summary>Box creation; also builds lattice boxes for other tools and the environment sky box.</summary>
        public CreateBoxOp createBoxOp;
    }
}
