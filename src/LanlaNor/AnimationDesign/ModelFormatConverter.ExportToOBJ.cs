using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelFormatConverter
    {
        /// <summary>A converter of the object library, working in the given window.</summary>
        public ModelFormatConverter(BaseGraphicWindow graphicWindow)
            : base(graphicWindow)
        {
        }

        /// <summary>
        /// Exports a stored mesh model to an OBJ file the user picks (Y up, unscaled), with its
        /// material library and, when asked, its textures beside it.
        /// </summary>
        public void ExportToOBJ(Form activatingForm, int characterID, string characterName, bool exportTexture, bool keepCurrentTexturesPath,
            bool exportNormal, bool exportVertexColor, bool isCC3Style)
        {
            this.ExportLibraryModel(activatingForm, characterID, characterName, ".obj", exportTexture, (characterHolder, fileName) =>
            {
                StreamWriter writer = new StreamWriter(fileName, false, Encoding.Default);
                bool writerClosed;
                try
                {
                    this.ExportToOBJ(new ArrayList { characterHolder }, fileName, writer, exportTexture, keepCurrentTexturesPath, exportNormal, exportVertexColor,
                        1f, false, false, (int)UpAxisType.Y_UP, isCC3Style, out writerClosed);
                }
                finally
                {
                    writer.Dispose();
                }
            });
        }
    }
}
