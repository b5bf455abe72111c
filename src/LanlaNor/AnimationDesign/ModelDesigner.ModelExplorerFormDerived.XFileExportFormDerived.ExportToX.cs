/*
 * Picks a DirectX .x file format from the export form's radio buttons, then writes the character's
 * frame hierarchy, starting at its root frame, to the given file through AnimationStorer.
 */
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        internal partial class ModelExplorerFormDerived
        {
            private partial class XFileExportFormDerived
            {
                /// <summary>Writes the model's frame hierarchy with its meshes to fileName in the chosen .x format.</summary>
                private void ExportToX(string fileName)
                {
                    // Text is the default when neither the binary nor the compressed button is
                    // checked.
                    SlimDX.Direct3D9.XFileFormat format = SlimDX.Direct3D9.XFileFormat.Text;
                    // Binary is tested first, so it wins if both buttons were somehow checked.
                    if (this.rdbBinary.Checked)
                    {
                        format = SlimDX.Direct3D9.XFileFormat.Binary;
                    }
                    else if (this.rdbCompressed.Checked)
                    {
                        format = SlimDX.Direct3D9.XFileFormat.Compressed;
                    }
                    // The cast gives access to the window's Direct3D device, which the save call
                    // needs.
                    AbstractGraphicWindow window = (AbstractGraphicWindow)this.graphicWindow;
                    AnimationStorer.SaveHierarchyToXFile(window.device, fileName, this.characterHolder.CharacterObject.frameRoot, format, null);
                }
            }
        }
    }
}
