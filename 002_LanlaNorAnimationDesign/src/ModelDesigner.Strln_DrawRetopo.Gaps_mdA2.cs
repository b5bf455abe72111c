namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo
        {
            /// <summary>A working copy of a line object.</summary>
            CharacterHolder Clone(CharacterHolder ch)
            {
                return ch.Clone();
            }
        }
    }
}
