/*
 * Drives the designer through its menus and panels to check composite tools. A tool made from the
 * current visual tool settings must replay those saved values when run from the customize form. A
 * tool exported to XML, deleted and imported again must come back the same, while importing a file
 * that is not XML only adds a message. Tests take a snapshot of compositeOps before creating a
 * tool, and Added picks out the single new one. RowMenu opens the customize form, selects a tool's
 * row, clicks a menu item found by field name and closes the form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Composite tools made, run, exported and imported through the Composite Tools menu and the tool customize form.</summary>
    [Collection("GraphicWindow")]
    public class CompositeToolTests : IClassFixture<DesignerFixture>
    {
        /// <summary>
        /// The fixture is shared by every test in the class, so characters and composite tools left
        /// by one test remain for the next. The helpers therefore compare against snapshots.
        /// </summary>
        readonly DesignerFixture f;
        public CompositeToolTests(DesignerFixture f) { this.f = f; }

        NudCtrlPair Slices { get { return DesignerFixture.Field<BodyModControl>(f.form, "bodyModControl").cylinderParamControl.nudCtrlPairSlice; } }

        /// <summary>The composite tool added since before.</summary>
        ModelDesigner.ShortCutToolManager.CompositeOperation Added(object[] before)
        {
            // Single also fails the test when no tool, or more than one, was added since the
            // snapshot.
            return f.md.shortCutToolManager.compositeOps.Cast<ModelDesigner.ShortCutToolManager.CompositeOperation>().Single(op => !before.Contains(op));
        }

        /// <summary>Composite Tools > Create From Current Visual Tool Settings with the cylinder tool open (and closed again) at the given slices.</summary>
        ModelDesigner.ShortCutToolManager.CompositeOperation FromCylinderSettings(int slices)
        {
            // The tool is opened first so its panel, with these slices, is the current visual tool
            // setting. Clicking the same menu item again after the composite is made closes the
            // tool.
            f.Click("mnuOpenCylinderTool");
            Slices.SetValue(slices);
            object[] before = f.md.shortCutToolManager.compositeOps.ToArray();
            f.Click("mnuCreateCompositeToolFromCurrentVisualToolSettings");
            f.Click("mnuOpenCylinderTool");
            return Added(before);
        }

        /// <summary>Right-clicks the composite tool's row in Customize > Composite Tools and picks the menu item.</summary>
        void RowMenu(ShortCutOperation tool, string item)
        {
            f.Click("mnuCustomizeCompositeTool2");
            OperationCustomizeFormDerived form = f.md.graphicWindow.customizeFormManager.operationCustomizeForm;
            form.SelectTool(OperationCustomizeFormDerived.combinedToolGroupName, tool.GetToolIDName());
            DesignerFixture.Field<ToolStripMenuItem>(form, item).PerformClick();
            // Closing the form after each pick means every call opens it afresh.
            form.Close();
        }

        int CurrentPolys() { return ((Component)f.md.CharacterCurrent.components[0]).totalNumPolys; }

        [Fact]
        public void ACompositeToolFromTheCylinderToolSettingsCreatesThatCylinder()
        {
            ModelDesigner.ShortCutToolManager.CompositeOperation composite = FromCylinderSettings(7);
            Assert.Equal(new[] { "P_Create Cylinder" }, composite.tools1.Cast<ShortCutOperation>().Select(op => op.toolName));
            // The panel is moved off 7, so the replayed cylinder can only get 7 slices from the
            // composite's saved value.
            Slices.SetValue(9);
            CharacterHolder before = f.md.CharacterCurrent;
            RowMenu(composite, "executeToolStripMenuItem");
            Assert.NotSame(before, f.md.CharacterCurrent);
            int polys = CurrentPolys();
            // A cylinder made straight from the menu with 7 slices gives the polygon count to
            // compare with.
            Slices.SetValue(7);
            f.Click("mnuCreateCylinder");
            Assert.Equal(CurrentPolys(), polys);
        }

        /// <summary>
        /// Inset with its panel's amount 10, Create From Current Visual Tool Settings gives the step P_Inset Polygon; its
        /// Execute on another face, with 25 in the panel, insets that face by the saved 10.
        /// </summary>
        [Fact]
        public void ACompositeToolFromTheInsetSettingsInsetsAnotherFaceByTheSavedAmount()
        {
            f.Click("mnuCreateBox");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            f.md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            Component c = (Component)f.md.CharacterCurrent.components[0];
            // Picks the one box face whose vertices all lie at height y. The box spans -50 to 50
            // in Y, so 50 gives the top and -50 the bottom.
            Func<float, Polygon> face = y => c.ar_Polys.Cast<Polygon>().Single(p => BasePolygon.GetVertexArray(p).All(v => Meshes.Pos(v).Y == y));
            Polygon bottom = face(-50f);
            c.MergePolygonSelection(new System.Collections.ArrayList { face(50f) }, ModelDesigner.SelectionOperator.replace);
            f.Click("mnuPolygonInset");
            NTxtPtxUnitPair amount = DesignerFixture.Field<PolygonModControl>(f.form, "polygonModControl").insetPolygonCtrl.nudPtxPairExtrude;
            amount.Value = 10f;
            object[] before = f.md.shortCutToolManager.compositeOps.ToArray();
            f.Click("mnuCreateCompositeToolFromCurrentVisualToolSettings");
            ModelDesigner.ShortCutToolManager.CompositeOperation composite = Added(before);
            Assert.Equal(new[] { "P_Inset Polygon" }, composite.tools1.Cast<ShortCutOperation>().Select(op => op.toolName));
            // The panel now reads 25, so an inset by 10 shows the composite used its saved amount.
            amount.Value = 25f;
            c.MergePolygonSelection(new System.Collections.ArrayList { bottom }, ModelDesigner.SelectionOperator.replace);
            RowMenu(composite, "executeToolStripMenuItem");
            // The box has 8 vertices and 6 faces, and insetting one face adds a ring of 4 vertices
            // and 4 side faces: 8 + 4 = 12, 6 + 4 = 10. The inner face's corners sit at |x| = 50 -
            // 10 = 40, where an inset of 25 would have put them at 25.
            Assert.Equal(new[] { 12, 10 }, new[] { c.totalNumVertexs, c.totalNumPolys });
            Assert.All(BasePolygon.GetVertexArray(bottom), v => Assert.Equal(40f, Math.Abs(Meshes.Pos(v).X), 3));
        }

        [Fact]
        public void ImportCompositeToolsAddsAnExportedToolAndReportsAFileThatIsNotXml()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lncomposite_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            f.md.graphicWindow.currentUserSettingDirectory = folder;   // the file dialogs open there
            try
            {
                ModelDesigner.ShortCutToolManager.CompositeOperation composite = FromCylinderSettings(5);
                // Within the Modal scope the export's save dialog gets OK and cylinder.xml.
                using (new Modal(DialogResult.OK, Path.Combine(folder, "cylinder.xml"))) RowMenu(composite, "exportCompositeToolToolStripMenuItem");
                // Deleting the tool, with Yes to the confirmation, lets Added find the imported
                // copy as the one new tool.
                using (new Modal(DialogResult.Yes)) RowMenu(composite, "deleteCombinedToolToolStripMenuItem");
                File.WriteAllText(Path.Combine(folder, "text.xml"), "not xml");
                object[] before = f.md.shortCutToolManager.compositeOps.ToArray();
                // The two paths serve the two imports in turn: cylinder.xml first, then text.xml.
                using (Modal modal = new Modal(DialogResult.OK, Path.Combine(folder, "cylinder.xml"), Path.Combine(folder, "text.xml")))
                {
                    f.Click("mnuImportCompositeTools");
                    ModelDesigner.ShortCutToolManager.CompositeOperation imported = Added(before);
                    Assert.Equal(composite.GetToolIDName(), imported.GetToolIDName());
                    Assert.Equal(composite.GetToolName(), imported.GetToolName());
                    Assert.Equal(composite.tools1.ToArray(), imported.tools1.ToArray());
                    Assert.Equal(composite.toolValueInputs1.ToArray(), imported.toolValueInputs1.ToArray());
                    f.Click("mnuImportCompositeTools");
                    // The second import reads text.xml. It reports one message and adds nothing,
                    // so the count stays one above the snapshot.
                    Assert.Single(modal.messages);
                    Assert.Equal(before.Length + 1, f.md.shortCutToolManager.compositeOps.Count);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
