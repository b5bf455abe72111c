namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>File > Clipboard > Copy_Obj: the selection goes to the clipboard folder as OBJ.</summary>
        private void ClipboardCopy_Obj()
        {
            sceneIO.ClipboardCopyObj();
        }
    }
}
