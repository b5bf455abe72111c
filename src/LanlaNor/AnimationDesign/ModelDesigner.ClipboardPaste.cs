using System;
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

        /// <summary>Removes the copies the clipboard folder holds (Clear clipboard on shut down).</summary>
        public void ClearClipboard()
        {
            foreach (string file in Directory.GetFiles(AbstractGraphicWindow.ClipboardFolderPath))
            {
                File.Delete(file);
            }
        }

        /// <summary>File > Clipboard > Paste: adds the objects of the clipboard folder's last copy to the scene.</summary>
        private void ClipboardPaste()
        {
            PasteClipboardCopy();
        }

        /// <summary>File > Clipboard > Paste Replace: pastes as ClipboardPaste, then removes the objects that were selected.</summary>
        private void ClipboardPasteReplace()
        {
            ArrayList replaced = new ArrayList(AllSelectedCharacters);
            if (PasteClipboardCopy() && replaced.Count > 0)
            {
                RemoveObject(replaced);
            }
        }

        /// <summary>
        /// Imports the copy written last: the Collada files of Copy_Dae (Clipboard.dae and the
        /// Clipboard_1.dae, ... written with it) when newer than Clipboard.obj, else Clipboard.obj.
        /// </summary>
        private bool PasteClipboardCopy()
        {
            string dae = Path.Combine(AbstractGraphicWindow.ClipboardFolderPath, "Clipboard.dae");
            if (File.Exists(dae) && (!File.Exists(ClipboardObjFileName) || File.GetLastWriteTimeUtc(dae) >= File.GetLastWriteTimeUtc(ClipboardObjFileName)))
            {
                ArrayList fileNames = new ArrayList();
                DateTime copied = File.GetLastWriteTimeUtc(dae);
                for (int n = 1; File.Exists(dae) && File.GetLastWriteTimeUtc(dae) >= copied; n++)
                {
                    fileNames.Add(dae);
                    dae = Path.Combine(AbstractGraphicWindow.ClipboardFolderPath, "Clipboard_" + n + ".dae");
                }
                return sceneIO.ImportDAE((string[])fileNames.ToArray(typeof(string)));
            }
            return File.Exists(ClipboardObjFileName) && sceneIO.ImportOBJ(ClipboardObjFileName);
        }
    }
}
