/*
 * Wraps a WinForms OpenFileDialog so that the folder it opens in comes from one of two directories
 * stored on the graphic window, and a confirmed choice updates that same stored directory. The
 * constructors only configure the dialog. ShowMyDialog shows it through the graphic window and
 * writes the chosen file's folder back, unless restoreDirectory was requested. The static
 * MySaveFileDialog.UseOldDialog flag is shared with the save dialog: a failure while showing
 * either dialog sets it, and every dialog built afterwards turns off the upgraded dialog style.
 */
using System;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign {
    public class MyOpenFileDialog {

        private OpenFileDialog openFileDialog;
        private AbstractGraphicWindow graphicWindow;
        private Form activateForm;
        /// <summary>
        /// Selects which stored directory this dialog reads and writes: true uses the window's
        /// currentUserSettingDirectory, false its currentDirectory.
        /// </summary>
        private bool userSettingStyle;
        /// <summary>
        /// Kept so ShowMyDialog can skip writing back the chosen folder when the dialog was asked
        /// to restore the previous directory.
        /// </summary>
        private bool restoreDirectory;
        public string FileName
        {
            get { return openFileDialog.FileName; }
        }
        public string[] FileNames
        {
            get { return openFileDialog.FileNames; }
        }
        public int FilterIndex { get { return openFileDialog.FilterIndex; } }
        /// <summary>
        /// Chains to the full constructor with no title and the ordinary directory, not the
        /// user-setting one.
        /// </summary>
        public MyOpenFileDialog(AbstractGraphicWindow graphicWindow, Form activateForm, bool usingStoredDirectory,
            string initialDirectory, string filter, int filterIndex, bool multiselect, bool restoreDirectory)
             : this(null, false, graphicWindow, activateForm, usingStoredDirectory, initialDirectory, filter, filterIndex, multiselect, restoreDirectory)
        {
          
            
        }
        public MyOpenFileDialog(bool userSettingStyle, AbstractGraphicWindow graphicWindow, Form activateForm, bool usingStoredDirectory,
            string initialDirectory, string filter, int filterIndex, bool multiselect, bool restoreDirectory)
            : this(null, userSettingStyle, graphicWindow, activateForm, usingStoredDirectory, initialDirectory, filter, filterIndex, multiselect, restoreDirectory)
        {


        }
        public MyOpenFileDialog(string strTittle, bool userSettingStyle, AbstractGraphicWindow graphicWindow, Form activateForm, bool usingStoredDirectory,
            string initialDirectory, string filter, int filterIndex, bool multiselect, bool restoreDirectory)
        {
            this.graphicWindow = graphicWindow;
            this.activateForm = activateForm;
            this.userSettingStyle = userSettingStyle;
            openFileDialog = new System.Windows.Forms.OpenFileDialog();
            // Read only at construction, so once any dialog has failed to show, dialogs built
            // later use the classic style through AutoUpgradeEnabled.
            if (MySaveFileDialog.UseOldDialog) openFileDialog.AutoUpgradeEnabled = false;
            if (userSettingStyle)
            {
                // A stored directory wins only when the caller asks for it and one has been
                // recorded; on first use, with currentUserSettingDirectory still null, the dialog
                // opens in initialDirectory.
                if (usingStoredDirectory && graphicWindow.currentUserSettingDirectory != null)
                {
                    openFileDialog.InitialDirectory = graphicWindow.currentUserSettingDirectory;
                }
                else
                {
                    openFileDialog.InitialDirectory = initialDirectory;
                }
            }
            else if (usingStoredDirectory && graphicWindow.currentDirectory != null)
            {
                openFileDialog.InitialDirectory = graphicWindow.currentDirectory;
            }
            else
            {
                openFileDialog.InitialDirectory = initialDirectory;
            }
            openFileDialog.Filter = filter;
            openFileDialog.FilterIndex = filterIndex;
            openFileDialog.Multiselect = multiselect;
            openFileDialog.RestoreDirectory = restoreDirectory;
            this.restoreDirectory = restoreDirectory;
            // Blank or whitespace titles are ignored, so the dialog keeps its default title.
            if (strTittle != null && !string.IsNullOrWhiteSpace(strTittle))  openFileDialog.Title = strTittle;
            
        }
        public DialogResult ShowMyDialog()
        {
            try {
                DialogResult result = graphicWindow.ShowDialog(openFileDialog);
                // Cancel, or a dialog built with RestoreDirectory set, leaves the stored directory
                // unchanged.
                if (result == DialogResult.OK && !this.restoreDirectory)
                {
                    // to not overwrite other directory selections
                    string reducedDirectory;
                    string fileName;
                    AnimationStorer.GetFilePathAndFileNameFromFullPath(openFileDialog.FileName, out reducedDirectory, out fileName);
                    // Drops the last character of the directory part, so the stored value is one
                    // character shorter than what GetFilePathAndFileNameFromFullPath returned. An
                    // empty directory part would make Substring throw, which lands in the catch
                    // below.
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
                // Any exception while showing, including one from the write-back above, switches
                // all later open and save dialogs to the classic style, and the caller receives
                // Cancel.
                MySaveFileDialog.UseOldDialog = true;
                // The exception text is shown only when the window's static debug flag is on;
                // otherwise it is swallowed.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            return DialogResult.Cancel;
        }
    }
}
