using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// Edit > Preference options of Options 1 (File, Application, GUI, Scene Auto Save) and
    /// Options 2 (Selection), the 3D-Coat AppLink settings and File Format Options: set in their
    /// form, then the command they act on, as a user runs it.
    /// </summary>
    [Collection("GraphicWindow")]
    public class PreferenceFileOptionTests : IDisposable
    {
        const BindingFlags Static = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
        readonly string folder = Path.Combine(Path.GetTempPath(), "lnpref_" + Guid.NewGuid().ToString("N"));
        // the static settings the tests change, with their values before
        readonly Dictionary<FieldInfo, object> kept = new Dictionary<FieldInfo, object>();

        public PreferenceFileOptionTests()
        {
            Directory.CreateDirectory(folder);
            Keep(typeof(ModelDesigner), "AutoSaveEnabled", "AutoSaveTimeInterval", "MaxNumAutoSaveFiles", "ShowFormatOptionsOnImportExport", "LoadSceneWarningMsgDisabled", "AutoSelectUnhiddenObjects");
            Keep(typeof(AnimationDesignGraphicWindow), "SaveFileSnapShotFileEnabled", "FileSnapShotSize", "SaveBGImageWithFile", "LoadDefaultSettingsOnStart", "OrthgraphicGridMinScrnInterval");
            Keep(typeof(GraphicForm), "ReplaceMainMenuWithMenuStrip");
            Keep(Linker, "exchangeFolder", "exportFolder", "autoDetectRunning3DC", "resolution", "diffuseTextureType");
        }

        public void Dispose()
        {
            foreach (KeyValuePair<FieldInfo, object> field in kept) field.Key.SetValue(null, field.Value);
            Directory.Delete(folder, true);
        }

        static Type Linker { get { return typeof(ModelDesigner).GetNestedType("ThreeDCoatLinker", BindingFlags.NonPublic); } }

        void Keep(Type type, params string[] names)
        {
            foreach (string name in names)
            {
                FieldInfo field = type.GetField(name, Static);
                kept[field] = field.GetValue(null);
            }
        }

        static T Field<T>(object o, string name) { return DesignerFixture.Field<T>(o, name); }

        static ModelDesigner Md(AnimationDesignForm form) { return ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner; }

        static void Menu(AnimationDesignForm form, string item) { Field<MenuItem>(form, item).PerformClick(); }

        // a click on the menu item while its dialogs are answered (see Modal); the message boxes' texts
        static List<string> Menu(AnimationDesignForm form, string item, DialogResult answer, params string[] files)
        {
            if (files.Length > 0) Md(form).graphicWindow.currentDirectory = Path.GetDirectoryName(files[0]);
            using (Modal modal = new Modal(answer, files))
            {
                Menu(form, item);
                return modal.messages;
            }
        }

        /// <summary>Edit > Preference: the given boxes and spinners set, then Apply, and the dialog closed.</summary>
        internal static void Preference(AnimationDesignForm form, params object[] controlsAndValues)
        {
            Menu(form, "mnuitemPreference");
            Application.DoEvents();
            PreferenceForm preference = Application.OpenForms.OfType<PreferenceForm>().Single();
            try
            {
                for (int i = 0; i < controlsAndValues.Length; i += 2)
                {
                    object control = Field<object>(preference, (string)controlsAndValues[i]);
                    if (control is CheckBox) ((CheckBox)control).Checked = (bool)controlsAndValues[i + 1];
                    else
                    {
                        // a value under the spinner's minimum (a short auto save interval) lowers it
                        NumericUpDown nud = (NumericUpDown)control;
                        nud.Minimum = Math.Min(nud.Minimum, (decimal)controlsAndValues[i + 1]);
                        nud.Value = (decimal)controlsAndValues[i + 1];
                    }
                }
                Field<Button>(preference, "btnApply").PerformClick();
            }
            finally
            {
                preference.Close();
            }
        }

        /// <summary>A box made by Geometry > Create > Box, then every object selected in object mode.</summary>
        static CharacterHolder Box(AnimationDesignForm form)
        {
            Menu(form, "mnuCreateBox");
            Menu(form, "mnuSetObjectMode");
            Menu(form, "mnuSelectAll");
            return Md(form).CharacterCurrent;
        }

        /// <summary>
        /// Options 1: without the menu strip only the main menu shows. File: Save Scene As writes
        /// the view's snapshot (Save file snap shot size) and the viewport background images
        /// beside the scene; Open Scene clears a changed scene unasked and brings back the file's
        /// lights and viewport layout. Application: New Scene resets the viewport layout. Import
        /// Scene opens File Format Options first.
        /// </summary>
        [Fact]
        public void FileAndApplicationOptionsActOnTheSceneCommands()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                Preference(form, "cbxReplaceMainMenuWithMenuStrip", false, "cbxSaveFileSnapShotFileEnabled", true, "nudFileSnapShotSize", 100m,
                    "cbxSaveBGImageWithFile", true, "cbxLoadSceneWarningMsgDisabled", true, "cbxLoadLightSettingsFromFile", true,
                    "cbxLoadViewportLayoutFromFile", true, "cbxClearViewportLayoutOnNewScene", true, "cbxShowFormatOptionsOnImportExport", true);
                Assert.Same(Field<MainMenu>(form, "mainMenu1"), form.Menu);
                Assert.False(Field<MenuStrip>(form, "menuStrip1").Visible);

                ModelDesigner md = Md(form);
                AnimationDesignGraphicWindow window = md.graphicWindow;
                Box(form);
                window.lights[0].Diffuse = Color.Red;
                Menu(form, "mnuThreeViewsTop");
                form.viewPortLayout_Four = new[] { 3, 2, 1, 0 };
                string picture = Path.Combine(folder, "front.png");
                using (Bitmap bitmap = new Bitmap(4, 4)) bitmap.Save(picture);
                ViewPortBackgroundImage image = new ViewPortBackgroundImage { opacity = 0.25f };
                image.imgContents.Add(new BaseCharacterHolder.ViewBackgroundImage(DeviceTextureBundle.Create(picture, window), picture, picture, null));
                md.backGroundImageManager.viewPortBackgroundImageSet.backgroundImage_Front = image;
                string scene = Path.Combine(folder, "s.lnscene");
                Menu(form, "mnuSaveModelSceneAs", DialogResult.OK, scene);
                using (Image snapshot = Image.FromFile(scene + ".png")) Assert.Equal(new Size(100, 100), snapshot.Size);

                Box(form);   // a change not saved
                window.lights[0].Diffuse = Color.Blue;
                Menu(form, "mnuFourViews");
                form.viewPortLayout_Four = new[] { 0, 1, 2, 3 };
                md.backGroundImageManager.RemoveAllImages();
                Assert.Empty(Menu(form, "mnuLoadModelScene", DialogResult.No, scene));
                Assert.Single(md.AllCharacters);
                Assert.Equal(Color.Red.ToArgb(), window.lights[0].Diffuse.ToArgb());
                Assert.Equal(1, form.viewPortLayoutIndex);   // Three Views (Top)
                Assert.Equal(new[] { 3, 2, 1, 0 }, form.viewPortLayout_Four);
                ViewPortBackgroundImage opened = md.backGroundImageManager.viewPortBackgroundImageSet.backgroundImage_Front;
                Assert.NotNull(opened);
                Assert.Equal(0.25f, opened.opacity);
                Assert.Single(opened.imgContents);

                Menu(form, "mnuClearScene", DialogResult.OK);
                Assert.Equal(new[] { 0, 1, 2, 3 }, form.viewPortLayout_Four);

                // the first dialog of Import Scene is File Format Options; its Cancel cancels the import
                List<string> asked = new List<string>();
                using (Timer cancel = new Timer { Interval = 50 })
                {
                    cancel.Tick += delegate
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                        {
                            asked.Add(f.GetType().Name);
                            f.DialogResult = DialogResult.Cancel;
                        }
                    };
                    cancel.Start();
                    Menu(form, "mnuImportScene");
                }
                Assert.Equal(new[] { "FileFormatOptionSettingFormDerived" }, asked);
                Assert.Empty(md.AllCharacters);
                File.WriteAllText(Path.Combine(folder, "t.obj"), "o T\nv 0 0 0\nv 100 0 0\nv 0 0 -100\nf 1 2 3\n");
                Menu(form, "mnuImportScene", DialogResult.OK, Path.Combine(folder, "t.obj"));
                Assert.Single(md.AllCharacters);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>
        /// File > Save Scene As with an object that has two background image sets, each with a
        /// front/back image of its own: each set's image bytes are written to a file of their own.
        /// </summary>
        [Fact]
        public void SaveSceneKeepsEachBackgroundImageSetsOwnFile()
        {
            AnimationDesignForm form = Designer.Start();
            // the files go beside the scene under the names the save gives them
            string[] written = { folder + "\\" + "BGFrontBack", folder + "\\" + "BGFrontBack1" };
            try
            {
                CharacterHolder box = Box(form);
                AnimationDesignGraphicWindow window = Md(form).graphicWindow;
                byte[][] bytes = new byte[2][];
                for (int i = 0; i < 2; i++)
                {
                    string picture = Path.Combine(folder, "set" + i + ".png");
                    using (Bitmap bitmap = new Bitmap(4 + i, 4)) bitmap.Save(picture);
                    bytes[i] = File.ReadAllBytes(picture);
                    BaseCharacterHolder.ViewBackgroundImageSet set = new BaseCharacterHolder.ViewBackgroundImageSet("set" + i);
                    set.backgroundImageFrontBack = new BaseCharacterHolder.ViewBackgroundImage(DeviceTextureBundle.Create(picture, window), picture, null, null);
                    box.backGroundImageSets.Add(set);
                }

                Menu(form, "mnuSaveModelSceneAs", DialogResult.OK, Path.Combine(folder, "s.lnscene"));

                Assert.Equal(bytes[0], File.ReadAllBytes(written[0]));
                Assert.True(File.Exists(written[1]));
                Assert.Equal(bytes[1], File.ReadAllBytes(written[1]));
            }
            finally
            {
                Designer.Close(form);
                foreach (string file in written) File.Delete(file);
            }
        }

        /// <summary>
        /// Options 1, Application: with Clear clipboard on shut down closing empties the clipboard
        /// folder; with Load default settings on startup the next start takes the saved defaults.
        /// </summary>
        [Fact]
        public void StartAndShutDownOptionsActOnTheNextStart()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                Preference(form, "nudOrthgraphicGridMinScrnInterval", 9m);
                Menu(form, "mnuSaveDefaultSettings", DialogResult.Yes);
                Preference(form, "nudOrthgraphicGridMinScrnInterval", 5m, "cbxLoadDefaultSettingsOnStart", true, "cbxClearClipboardOnShutDown", true);
                Box(form);
                Menu(form, "mnuClipboardCopyObj");
                Assert.NotEmpty(Directory.GetFiles(AbstractGraphicWindow.ClipboardFolderPath));
                Designer.Close(form);
                Assert.Empty(Directory.GetFiles(AbstractGraphicWindow.ClipboardFolderPath));
                AnimationDesignGraphicWindow.LoadDefaultSettingsOnStart = false;   // as a new run of the program has them
                AnimationDesignGraphicWindow.OrthgraphicGridMinScrnInterval = 5;

                form = Designer.Start(keepUserSettings: true);
                Assert.Equal(9, AnimationDesignGraphicWindow.OrthgraphicGridMinScrnInterval);
                Assert.True(AnimationDesignGraphicWindow.LoadDefaultSettingsOnStart);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>
        /// Options 1: "User Settings" folder in application folder, with a settings file there
        /// that another program holds open, says the backup failed and leaves the option off.
        /// </summary>
        [Fact]
        public void SettingsFolderStaysWhenItsBackupFails()
        {
            DirectoryInfo existing = new DirectoryInfo(Application.StartupPath + "\\User Settings");
            existing.Create();
            AnimationDesignForm form = Designer.Start();
            try
            {
                Menu(form, "mnuitemPreference");
                Application.DoEvents();
                PreferenceForm preference = Application.OpenForms.OfType<PreferenceForm>().Single();
                MenuItem inAppFolder = Field<MenuItem>(preference, "mnuIsUserSettingFolderInAppStartupFolder");
                List<string> messages;
                using (new FileStream(Path.Combine(existing.FullName, "Hotkeys.xml"), FileMode.Create, FileAccess.Write, FileShare.None))
                using (Modal modal = new Modal(DialogResult.Yes))
                {
                    inAppFolder.PerformClick();
                    messages = modal.messages;
                }
                preference.Close();
                Assert.StartsWith("The existing setting files could not be backed up", messages.Last());
                Assert.False(inAppFolder.Checked);
            }
            finally
            {
                Designer.Close(form);
                if (Directory.Exists(existing.FullName)) existing.Delete(true);
            }
        }

        /// <summary>Edit > Options > File Format Options opened; act runs on the dialog, then Apply, or a close.</summary>
        static void FileFormatOptions(AnimationDesignForm form, Action<Form> act, bool apply)
        {
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    Form options = Application.OpenForms.OfType<FileFormatOptionSettingForm>().FirstOrDefault();
                    if (options == null) return;
                    timer.Stop();
                    act(options);
                    if (apply) Field<Button>(options, "btnApply").PerformClick();
                    else options.Close();
                };
                timer.Start();
                Menu(form, "mnuFileFormatOptions");
            }
        }

        /// <summary>File Format Options applied are saved as the designer closes and are in the dialog again at the next start.</summary>
        [Fact]
        public void FileFormatOptionsComeBackAfterARestart()
        {
            FieldInfo specific = typeof(ModelDesigner).GetNestedType("SceneIO", Static).GetNestedType("FileFormatOptionSettingFormDerived", Static).GetField("customSettings_Specific", Static);
            Keep(specific.DeclaringType, specific.Name);
            string[] boxes = { "cbxSaveToObjToo", "cbxExportVertexColorObj", "cbxDaeExportFlipTxV", "cbxFbxImportReplaceByName" };
            AnimationDesignForm form = Designer.Start();
            try
            {
                FileFormatOptions(form, options =>
                {
                    foreach (string box in boxes) Field<CheckBox>(options, box).Checked = true;
                    Field<NumericUpDown>(options, "nudDaeExportScale").Value = 2.5m;
                    Field<TextBox>(options, "txtDaeExportAuthor").Text = "Ann";
                }, true);
                Designer.Close(form);
                specific.SetValue(null, Activator.CreateInstance(specific.FieldType));   // as a new run of the program has them

                form = Designer.Start(keepUserSettings: true);
                object[] shown = null;
                FileFormatOptions(form, options => shown = boxes.Select(box => (object)Field<CheckBox>(options, box).Checked)
                    .Concat(new object[] { Field<NumericUpDown>(options, "nudDaeExportScale").Value, Field<TextBox>(options, "txtDaeExportAuthor").Text }).ToArray(), false);
                Assert.Equal(new object[] { true, true, true, true, 2.5m, "Ann" }, shown);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>
        /// Options 1, Scene Auto Save (the interval lowered to 0 minutes in its spinner): the scene
        /// goes to AutoSave_1, AutoSave_2, then AutoSave_1 again in the user settings folder.
        /// </summary>
        [Fact]
        public void SceneAutoSaveWritesACycleOfFiles()
        {
            AnimationDesignForm form = Designer.Start();
            string[] files = Enumerable.Range(1, 3).Select(i => AnimationDesignForm.GetCustomSettinsFolderPath() + @"\AutoSave_" + i + ".lnscene").ToArray();
            try
            {
                Box(form);
                Preference(form, "cbxAutoSaveEnabled", true, "nudAutoSaveTimeInterval", 0m, "nudMaxNumAutoSaveFiles", 2m);
                DateTime second = DateTime.MinValue;
                for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end; System.Threading.Thread.Sleep(20))
                {
                    Application.DoEvents();
                    if (second == DateTime.MinValue && File.Exists(files[1])) second = File.GetLastWriteTimeUtc(files[1]);
                    if (second != DateTime.MinValue && File.GetLastWriteTimeUtc(files[0]) > second) break;
                }
                Assert.True(File.GetLastWriteTimeUtc(files[0]) > second && second != DateTime.MinValue);
                Assert.False(File.Exists(files[2]));
                Menu(form, "mnuLoadModelScene", DialogResult.OK, files[0]);
                Assert.Single(Md(form).AllCharacters);
            }
            finally
            {
                ModelDesigner.AutoSaveEnabled = false;
                Designer.Close(form);
                foreach (string file in files) File.Delete(file);
            }
        }

        /// <summary>Options 2, Selection: with Auto select unhidden objects, View > Unhide selects the object it shows.</summary>
        [Fact]
        public void UnhideSelectsTheObjectsItShows()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                Preference(form, "cbxAutoSelectUnhiddenObjects", true);
                CharacterHolder box = Box(form);
                Menu(form, "mnuModelingHideSelection");
                Assert.True(box.hidden_XXX);
                Assert.False(box.Selected);
                Menu(form, "mnuModelingUnhideSelection");
                Assert.False(box.hidden_XXX);
                Assert.True(box.Selected);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>
        /// File > 3D-Coat AppLink > Settings: Auto-detect, Resolution and Diffuse Texture Type go
        /// into the instruction file its Paint button writes, as the other entries do.
        /// </summary>
        [Fact]
        public void ThreeDCoatSettingsGoIntoTheInstructionFile()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                Box(form);
                Menu(form, "mnu3DCoatApplinkEnabled");
                using (Timer settings = new Timer { Interval = 50 })
                {
                    settings.Tick += delegate
                    {
                        ThreeDCoatSettings dialog = Application.OpenForms.OfType<ThreeDCoatSettings>().FirstOrDefault();
                        if (dialog == null || !dialog.Visible) return;
                        settings.Stop();
                        Field<TextBox>(dialog, "txtExchangeFolderPath").Text = folder;
                        Field<TextBox>(dialog, "txtExportPath").Text = folder;
                        Field<CheckBox>(dialog, "cbxAutoDectectRuning3DC").Checked = true;
                        Field<ComboBox>(dialog, "cmbxResolution").SelectedIndex = 1;
                        Field<ComboBox>(dialog, "cmbxDiffuseTextureType").SelectedIndex = 2;
                        Field<Button>(dialog, "btn_ppp").PerformClick();
                    };
                    settings.Start();
                    Menu(form, "mnu3DCoatSettings");
                }
                string[] lines = File.ReadAllLines(Path.Combine(folder, "import.txt"));
                Assert.Contains("[ppp]", lines);
                Assert.Contains("[AutoDetect]", lines);
                Assert.Contains("[Resolution:MID-POLY]", lines);
                Assert.Contains("[DiffuseTextureType:PNG]", lines);
            }
            finally
            {
                Designer.Close(form);
            }
        }
    }
}
