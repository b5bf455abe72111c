using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    [Collection("GraphicWindow")]
    public class UVEditorCommandTests : IClassFixture<UVDesigner>
    {
        readonly UVDesigner d;
        public UVEditorCommandTests(UVDesigner d) { this.d = d; }

        static object Field(object target, string name) { return DesignerFixture.Field<object>(target, name); }

        /// <summary>A new box with all its faces selected, opened in the UV editor.</summary>
        UVUnwrapForm OpenBox(out Component box)
        {
            ModelDesigner md = d.md;
            DesignerFixture.Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            box = (Component)md.CharacterCurrent.components[0];
            md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            foreach (Polygon p in box.ar_Polys) p.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();
            return (UVUnwrapForm)Field(md.uvUnwrapOp, "uvUnwrapForm");
        }

        /// <summary>Clicks the UV editor's menu item menu > text.</summary>
        static void Click(UVUnwrapForm uv, string menu, string text)
        {
            foreach (ToolStripItem m in ((MenuStrip)Field(uv, "menuStrip1")).Items)
                if (m.Text == menu)
                {
                    m.PerformClick();
                    foreach (ToolStripItem i in ((ToolStripMenuItem)m).DropDownItems)
                        if (i.Text == text) { i.PerformClick(); return; }
                }
            throw new InvalidOperationException(menu + " > " + text);
        }

        static ArrayList Selected(UVUnwrapForm uv) { return (ArrayList)Field(uv, "selectedUVVerticesInternal"); }

        /// <summary>Presses a button of the UV Map panel as shown (its twin) by the space key.</summary>
        void Press(string button)
        {
            UVUnwrapCtrl ctrl = DesignerFixture.Field<PolygonModControl>(d.form, "polygonModControl").uvUnwrapCtrl;
            Control twin = (Control)CheckBoxTwin.tb_cbxSrc_cbxTwin[DesignerFixture.Field<CheckBox>(ctrl, button)];
            StartInputTests.Key(twin, "OnKeyDown", Keys.Space);
            StartInputTests.Key(twin, "OnKeyUp", Keys.Space);
        }

        /// <summary>
        /// A box whose UV seams were removed (Remove UV Seam From Selected Edges on all its edges:
        /// one island of 8 points), opened in the UV editor; Planar Map Individual's Apply gives it
        /// six face islands (24 points) and leaves the editor as opening it does: Selection >
        /// Inverse selects all 24 points and Unfold unfolds the six faces with no message.
        /// </summary>
        [Fact]
        public void AfterPlanarMapApplyPointsSelectAndUnfoldWorks()
        {
            ModelDesigner md = d.md;
            DesignerFixture.Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            Component box = (Component)md.CharacterCurrent.components[0];
            md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            ModelDesigner.ObjectMode mode = md.currentObjectMode;
            md.SetObjectMode(ModelDesigner.ObjectMode.edge);
            foreach (Edge e in box.ar_Edges) e.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuRemoveUVSeamFromSelectedEdges").PerformClick();
            md.SetObjectMode(mode);
            foreach (Polygon p in box.ar_Polys) p.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();
            UVUnwrapForm uv = (UVUnwrapForm)Field(md.uvUnwrapOp, "uvUnwrapForm");
            UVUnwrapCtrl ctrl = DesignerFixture.Field<PolygonModControl>(d.form, "polygonModControl").uvUnwrapCtrl;
            try
            {
                Assert.Single((ArrayList)Field(uv, "uvIslands"));
                Press("cbxPlanar");
                DesignerFixture.Field<RadioButton>(ctrl, "rdbIndividual").Checked = true;
                Press("cbxPlanarMap");
                Assert.Equal(6, ((ArrayList)Field(uv, "uvIslands")).Count);
                Click(uv, "Selection", "Inverse uv vertex selection");
                Assert.Equal(24, Selected(uv).Count);
                using (Modal modal = new Modal(DialogResult.OK))
                {
                    Click(uv, "Extra Tools", "Unfold      J");
                    Assert.Empty(modal.messages);
                }
                Assert.Equal(6, ((ArrayList)Field(uv, "uvIslands")).Count);
                Assert.Equal(24, ((ArrayList)Field(uv, "uvVerticesInternal")).Count);
            }
            finally
            {
                DesignerFixture.Field<RadioButton>(ctrl, "rdbIndividual").Checked = false;
                DesignerFixture.Field<RadioButton>(ctrl, "rdbAveNormals").Checked = true;
                DesignerFixture.Field<CheckBox>(ctrl, "cbxPlanar").Checked = false;
                md.CurrentOperation = null;
            }
        }
    }
}
