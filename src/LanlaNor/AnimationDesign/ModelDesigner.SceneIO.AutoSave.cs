using System;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        partial class SceneIO
        {
            // Scene Auto Save (Options 1): checked each second against the preferences.
            Timer autoSaveTimer = new Timer();
            DateTime lastAutoSaveTime = DateTime.Now;

            private void StartAutoSaveTimer()
            {
                this.autoSaveTimer.Interval = 1000;
                this.autoSaveTimer.Tick += new EventHandler(OnAutoSaveTimerTick);
                this.autoSaveTimer.Start();
                modelDesigner.mainForm.FormClosed += delegate { this.autoSaveTimer.Dispose(); };
            }

            /// <summary>
            /// While auto save is enabled, every AutoSaveTimeInterval minutes the scene (when it has
            /// objects) is saved to the next file of the cycle; the interval counts from the last
            /// save or from when auto save was turned on. The timer ends as the designer closes.
            /// </summary>
            private void OnAutoSaveTimerTick(object sender, EventArgs e)
            {
                if (modelDesigner.mainForm.IsDisposed)
                {
                    this.autoSaveTimer.Dispose();
                    return;
                }
                if (!ModelDesigner.AutoSaveEnabled)
                {
                    this.lastAutoSaveTime = DateTime.Now;
                    return;
                }
                if (DateTime.Now - this.lastAutoSaveTime < TimeSpan.FromMinutes(ModelDesigner.AutoSaveTimeInterval) || modelDesigner.AllCharacters.Count == 0)
                {
                    return;
                }
                this.lastAutoSaveTime = DateTime.Now;
                string fileName = NextAutoSaveFileName();
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                new SceneManager(modelDesigner).SaveScene(fileName, modelDesigner.AllCharacters, false);
            }

            /// <summary>
            /// The cycle's files are AutoSave_1 ... AutoSave_n (n: Num files in cycle, at least one)
            /// in the user settings folder: the first one missing, else the oldest.
            /// </summary>
            private static string NextAutoSaveFileName()
            {
                string next = null;
                for (int i = 1; i <= Math.Max(1, ModelDesigner.MaxNumAutoSaveFiles); i++)
                {
                    string fileName = AnimationDesignForm.GetCustomSettinsFolderPath() + @"\AutoSave_" + i + SceneFileExtension;
                    if (!File.Exists(fileName))
                    {
                        return fileName;
                    }
                    if (next == null || File.GetLastWriteTimeUtc(fileName) < File.GetLastWriteTimeUtc(next))
                    {
                        next = fileName;
                    }
                }
                return next;
            }
        }
    }
}
