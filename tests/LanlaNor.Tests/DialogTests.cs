using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The dialogs of the Geometry menu's creation items, answered as a user answers them.</summary>
    [Collection("GraphicWindow")]
    public class DialogTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public DialogTests(DesignerFixture f) { this.f = f; }

        /// <summary>Clicks the menu item while act answers the modal dialog it opens.</summary>
        void Answer(string item, Action<Form> act)
        {
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(d => d.Modal);
                    if (form == null) return;
                    timer.Stop();
                    act(form);
                };
                timer.Start();
                f.Click(item);
            }
        }

        /// <summary>Create Terrain's Create New with a file that is no image refuses it as the background image tool does, and the program goes on.</summary>
        [Fact]
        public void CreateTerrainFromAFileThatIsNoImageShowsAMessage()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lnterrain_" + Guid.NewGuid().ToString("N")), file = Path.Combine(folder, "height.gif");
            Directory.CreateDirectory(folder);
            File.WriteAllText(file, "no image");
            f.md.graphicWindow.currentDirectory = folder;   // the file dialog opens there
            int count = f.md.AllCharacters.Count;
            f.Click("mnuCreateTerrain");
            CheckBox createNew = DesignerFixture.Field<TerrainCtrl>(f.md, "terrainCtrl").cbxCreateNew;
            try
            {
                using (Modal modal = new Modal(DialogResult.OK, file))
                {
                    StartInputTests.Key(createNew, "OnKeyDown", Keys.Space);   // the button pressed
                    StartInputTests.Key(createNew, "OnKeyUp", Keys.Space);
                    Assert.Equal("The selected file is invalid.", Assert.Single(modal.messages));
                }
            }
            finally
            {
                f.Click("mnuCreateTerrain");
                Directory.Delete(folder, true);
            }
            Assert.Equal(count, f.md.AllCharacters.Count);
        }

        /// <summary>Geometry > Instance Opt opens with the scale and flips set the last time, and OK keeps them.</summary>
        [Fact]
        public void InstanceOptOpensWithTheValuesInForce()
        {
            Func<Form, string, CheckBox> box = (form, name) => DesignerFixture.Field<CheckBox>(form, name);
            Answer("mnuInstanceOpt", form =>
            {
                box(form, "cbxScale").Checked = box(form, "cbxFlip").Checked = box(form, "cbxFlipX").Checked = true;
                DesignerFixture.Field<NumericUpDown>(form, "nudScale").Value = 2;
                DesignerFixture.Field<Button>(form, "btnOK").PerformClick();
            });
            decimal shown = 0;
            bool flipX = false;
            Answer("mnuInstanceOpt", form =>
            {
                shown = DesignerFixture.Field<NumericUpDown>(form, "nudScale").Value;
                flipX = box(form, "cbxFlipX").Checked;
                DesignerFixture.Field<NumericUpDown>(form, "nudScale").Value = 1;   // back as it was for the other tests
                box(form, "cbxFlip").Checked = box(form, "cbxFlipX").Checked = false;
                DesignerFixture.Field<Button>(form, "btnOK").PerformClick();
            });
            Assert.Equal(2m, shown);
            Assert.True(flipX);
        }
    }
}
