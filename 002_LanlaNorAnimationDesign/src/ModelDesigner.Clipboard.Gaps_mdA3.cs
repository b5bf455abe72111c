using System.Collections;
using System.IO;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>Clipboard.obj in the clipboard folder, the file Copy_Obj writes and other programs fill.</summary>
        private static string ClipboardObjFileName
        {
            get { return Path.Combine(AbstractGraphicWindow.ClipboardFolderPath, "Clipboard.obj"); }
        }

        /// <summary>File > Clipboard > Paste: adds the objects of the clipboard folder's OBJ file to the scene.</summary>
        private void ClipboardPaste()
        {
            if (File.Exists(ClipboardObjFileName))
            {
                sceneIO.ImportOBJ(ClipboardObjFileName);
            }
        }

        /// <summary>File > Clipboard > Paste Replace: pastes as ClipboardPaste, then removes the objects that were selected.</summary>
        private void ClipboardPasteReplace()
        {
            ArrayList replaced = new ArrayList(AllSelectedCharacters);
            if (File.Exists(ClipboardObjFileName) && sceneIO.ImportOBJ(ClipboardObjFileName) && replaced.Count > 0)
            {
                RemoveObject(replaced);
            }
        }
    }
}
