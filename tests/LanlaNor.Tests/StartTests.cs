using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// Starts the designer in StartForm.GenerateApp's order: the form, its 3D environment, the
    /// window shown (its Load runs the graphic window's start-up), the set-up that needs the
    /// devices, a first frame and the user's initial settings; a file from the command line is
    /// handed over as StartForm hands it. The user setting files that an earlier close saved are
    /// removed first unless keepUserSettings, so every test starts from the same settings. The
    /// settings and the library live under a temporary ApplicationData folder, not the user's.
    /// </summary>
    public static class Designer
    {
        static readonly string config = Path.Combine(Path.GetTempPath(), "lanlanor_tests_" + Guid.NewGuid().ToString("N"));

        public static AnimationDesignForm Start(string startupFileName = null, bool keepUserSettings = false)
        {
            // a test's own temporary store (XDG_CONFIG_HOME) is kept; else this run's folder
            if (Environment.GetEnvironmentVariable("XDG_CONFIG_HOME") == null) Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            string settings = AnimationDesignForm.GetCustomSettinsFolderPath() + "\\";
            if (!keepUserSettings && Directory.Exists(Path.GetDirectoryName(settings)))
            {
                foreach (string file in Directory.GetFiles(Path.GetDirectoryName(settings)).Where(f => f.StartsWith(settings))) File.Delete(file);
            }
            AnimationDesignForm designForm = new AnimationDesignForm(false, new Form(), 800, 600, FormWindowState.Normal);
            designForm.startupFileName = startupFileName;
            Assert.True(designForm.CreateGraphicsInvironment());
            designForm.Show();
            designForm.InitializeAfterGraphicEnvironmentCreated();
            designForm.renderReady = true;
            designForm.Render();
            designForm.DoUserInitialSettings();
            return designForm;
        }

        /// <summary>Closes the designer, answering OK when it asks about unsaved scene changes.</summary>
        public static void Close(AnimationDesignForm designForm)
        {
            using (new Modal(DialogResult.OK)) designForm.Close();
        }
    }

    [Collection("GraphicWindow")]
    public class StartTests
    {
        [Fact]
        public void DesignerStartsWithFourDrawingViewports()
        {
            AnimationDesignForm designForm = Designer.Start();
            AnimationDesignGraphicWindow window = (AnimationDesignGraphicWindow)designForm.graphicWindow;
            Assert.Equal(4, window.presentTargets.Count);
            foreach (AbstractGraphicWindow.PresentTarget target in window.presentTargets)
            {
                Assert.NotNull(target.device);
            }
            Assert.NotNull(window.modelDesigner.softSelectionClerk);
            Designer.Close(designForm);
        }
    }
}
