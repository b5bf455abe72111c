/*
 * Wraps a WinForms SaveFileDialog with the same directory handling as the open dialog. The
 * starting folder comes from one of two directories stored on the graphic window, and an OK result
 * writes the chosen file's folder back to that directory. The four constructors chain down to the
 * last one, filling in no title, no suggested file name or the ordinary directory as needed. It
 * owns the static UseOldDialog flag, which both dialog wrappers read when they are built and set
 * when showing fails.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class MySaveFileDialog
    {
        /// <summary>
        /// Static and mutable, so it is process-wide. No code here sets it back to false, so once
        /// true it stays true, and every later dialog is built with AutoUpgradeEnabled off.
        /// </summary>
        public static bool UseOldDialog = false;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private AbstractGraphicWindow graphicWindow;
        private Form activateForm;
        /// <summary>
        /// True reads and writes the window's currentUserSettingDirectory, false its
        /// currentDirectory.
        /// </summary>
        private bool userSettingStyle;

        public string FileName
        {
            get { return saveFileDialog.FileName; }
        }


        /// <summary>
        /// The filter index the user ended on, one-based as in WinForms, which lets callers tell
        /// which format was picked.
        /// </summary>
        public int FormatIndex { get { return saveFileDialog.FilterIndex; } }



        /// <summary>
        /// Chains with no suggested file name, then on to no title and the ordinary directory.
        /// </summary>
        public MySaveFileDialog(AbstractGraphicWindow graphicWindow, Form activateForm, bool usingStoredDirectory,
   string initialDirectory, string filter, int filterIndex, bool restoreDirectory) : this(null, graphicWindow, activateForm,
       usingStoredDirectory, initialDirectory, filter, filterIndex, restoreDirectory)
        {
        }
        public MySaveFileDialog(string fileNameIn, AbstractGraphicWindow graphicWindow, Form activateForm, bool usingStoredDirectory,
            string initialDirectory, string filter, int filterIndex, bool restoreDirectory):this(
                false, fileNameIn, graphicWindow,
                activateForm, usingStoredDirectory, initialDirectory, filter, filterIndex, restoreDirectory)
        {
        }
        public MySaveFileDialog(bool userSettingStyle, string fileNameIn, AbstractGraphicWindow graphicWindow, Form activateForm, bool usingStoredDirectory, 
            string initialDirectory, string filter, int filterIndex, bool restoreDirectory) : this(
                null, userSettingStyle, fileNameIn, graphicWindow,
                activateForm, usingStoredDirectory, initialDirectory, filter, filterIndex, restoreDirectory)
        {
        }
        public MySaveFileDialog(string title, bool userSettingStyle, string fileNameIn, AbstractGraphicWindow graphicWindow, 
            Form activateForm, bool usingStoredDirectory, 
            string initialDirectory, string filter, int filterIndex, bool restoreDirectory)
        {
            this.graphicWindow = graphicWindow;
            this.activateForm = activateForm;
            this.userSettingStyle = userSettingStyle;
            saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            if (UseOldDialog) saveFileDialog.AutoUpgradeEnabled = false;
            // The suggested name is passed to the dialog as given, including null from the shorter
            // constructors.
            saveFileDialog.FileName = fileNameIn;
            // Unlike the open dialog, only null is skipped, so an empty or whitespace title is set
            // as given.
            if (title != null) {
                saveFileDialog.Title = title;
            }
            if (userSettingStyle) {
                // Same rule as the open dialog: the stored directory is used only when requested
                // and already recorded, otherwise initialDirectory.
                if (usingStoredDirectory && this.graphicWindow.currentUserSettingDirectory != null) {
                    saveFileDialog.InitialDirectory = this.graphicWindow.currentUserSettingDirectory;
                }
                else {
                    saveFileDialog.InitialDirectory = initialDirectory;
                }
            }
            else if (usingStoredDirectory && this.graphicWindow.currentDirectory != null)
            {
                saveFileDialog.InitialDirectory = this.graphicWindow.currentDirectory;
            }
            else
            {
                saveFileDialog.InitialDirectory = initialDirectory;
            }
            saveFileDialog.Filter = filter;
            saveFileDialog.FilterIndex = filterIndex;
            // RestoreDirectory is passed to the dialog but, unlike in the open dialog, not kept,
            // so ShowMyDialog writes back the folder on every OK.
            saveFileDialog.RestoreDirectory = restoreDirectory;
        }

        public DialogResult ShowMyDialog()
        {
            try
            {
                DialogResult result = graphicWindow.ShowDialog(saveFileDialog);
                // For example, saving under the ordinary style sets currentDirectory to the
                // directory part of the chosen path minus its last character, so the next dialog
                // built with usingStoredDirectory opens there.
                if (result == DialogResult.OK) { 

                    // to not overwrite other directory selections
                    string reducedDirectory;
                    string fileName;
                    AnimationStorer.GetFilePathAndFileNameFromFullPath(saveFileDialog.FileName, out reducedDirectory, out fileName);
                    // Same trimming as the open dialog; an empty directory part throws here and is
                    // handled by the catch.
                    string reducedDirectory2 = reducedDirectory.Substring(0, reducedDirectory.Length - 1);
                    if (userSettingStyle)
                    {
                        graphicWindow.currentUserSettingDirectory = reducedDirectory2;
                    }
                    else
                    {
                        graphicWindow.currentDirectory = reducedDirectory2;
                    }
                }
                            return result;
            }
            catch (Exception e)
            {
                // Any failure, including one during write-back, sets the shared flag and returns
                // Cancel even if the user had confirmed.
                UseOldDialog = true;
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            return DialogResult.Cancel;
        }
    }
}
