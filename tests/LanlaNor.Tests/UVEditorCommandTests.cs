using System;
using System.Collections;
using System.Linq;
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

        /// <summary>A new box, selected.</summary>
        Component NewBox()
        {
            DesignerFixture.Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            d.md.MergeCharacterSelection(new ArrayList { d.md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            return (Component)d.md.CharacterCurrent.components[0];
        }

        /// <summary>A new box whose UV seams are removed (Remove UV Seam From Selected on all its edges): one island.</summary>
        Component NewBoxWithoutSeams()
        {
            Component box = NewBox();
            ModelDesigner.ObjectMode mode = d.md.currentObjectMode;
            d.md.SetObjectMode(ModelDesigner.ObjectMode.edge);
            foreach (Edge e in box.ar_Edges) e.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuRemoveUVSeamFromSelectedEdges").PerformClick();
            d.md.SetObjectMode(mode);
            return box;
        }

        /// <summary>The UV editor opened (Polygon > UV Map) on the box with all its faces selected.</summary>
        UVUnwrapForm Open(Component box)
        {
            foreach (Polygon p in box.ar_Polys) p.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();
            return (UVUnwrapForm)Field(d.md.uvUnwrapOp, "uvUnwrapForm");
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
        /// A box without UV seams (one island of 8 points), opened in the UV editor; Planar Map
        /// Individual's Apply gives it six face islands (24 points) and leaves the editor as opening
        /// it does: Selection > Inverse selects all 24 points and Unfold unfolds the six faces with
        /// no message.
        /// </summary>
        [Fact]
        public void AfterPlanarMapApplyPointsSelectAndUnfoldWorks()
        {
            ModelDesigner md = d.md;
            Component box = NewBoxWithoutSeams();
            UVUnwrapForm uv = Open(box);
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

        /// <summary>Lays face i of the box out as a 0.6 square at corner[i] (mirrored in U where asked).</summary>
        static void LayOut(Component box, Vector2[] corner, int mirrored)
        {
            Vector2[] square = { new Vector2(0, 0), new Vector2(0.6f, 0), new Vector2(0.6f, 0.6f), new Vector2(0, 0.6f) };
            for (int i = 0; i < box.ar_Polys.Length; i++)
            {
                Polygon p = (Polygon)box.ar_Polys[i];
                BaseVertex[] corners = BasePolygon.GetVertexArray(p);
                for (int k = 0; k < corners.Length; k++)
                {
                    VertexAttachingGroupInfo info = box.ar_VertexAttachingGroupInfos[corners[k].vertexIndexInArray];
                    for (int g = 0; g < info.numAttachingGroups; g++)
                    {
                        VertexAttachingGroup group = g == 0 ? info.attachingGroup0 : info.attachingGroupsExtended[g - 1];
                        if (BasePolygon.Contains(p, VertexAttachingGroup.GetPolyArray(box, ref group)))
                            BaseVertex.AssignUVValue(corners[k], g, corner[i].X + (i == mirrored ? 0.6f - square[k].X : square[k].X), corner[i].Y + square[k].Y);
                    }
                }
            }
        }

        static ArrayList Islands(UVUnwrapForm uv) { return (ArrayList)Field(uv, "uvIslands"); }

        /// <summary>Index of the island (in the editor's list) each selected point lies in, sorted.</summary>
        static int[] SelectedIslands(UVUnwrapForm uv)
        {
            ArrayList islands = Islands(uv), result = new ArrayList();
            foreach (object v in Selected(uv))
                for (int i = 0; i < islands.Count; i++)
                    if (((ArrayList)Field(islands[i], "uvVertices")).Contains(v) && !result.Contains(i)) result.Add(i);
            result.Sort();
            return (int[])result.ToArray(typeof(int));
        }

        /// <summary>
        /// Box faces laid out as 0.6 squares: faces 0 and 1 on the same spot, face 2 half over
        /// them, faces 3 to 5 apart, face 4 mirrored. The Selection menu's Select Stacked Island
        /// Vertices selects the points of faces 0 and 1, Select Overlap Island Vertices those of
        /// faces 0 to 2, Select Flipped Island Vertices those of face 4; Generate soft selection
        /// then weights the points within the falloff of those.
        /// </summary>
        [Fact]
        public void IslandSelectionCommandsSelectStackedOverlappingAndFlippedIslands()
        {
            ModelDesigner md = d.md;
            Component box = NewBox();
            LayOut(box, new[] { new Vector2(0, 0), new Vector2(0, 0), new Vector2(0.3f, 0.3f), new Vector2(2, 0), new Vector2(4, 0), new Vector2(6, 0) }, 4);
            UVUnwrapForm uv = Open(box);
            try
            {
                ArrayList islands = Islands(uv);
                int[] face = new int[6];
                for (int i = 0; i < 6; i++)
                    face[i] = islands.IndexOf(islands.Cast<object>().First(island => ((ArrayList)Field(island, "polys")).Contains(box.ar_Polys[i])));
                Click(uv, "Selection", "Select Stacked Island Vertices");
                Assert.Equal(new[] { face[0], face[1] }.OrderBy(i => i), SelectedIslands(uv));
                Assert.Equal(8, Selected(uv).Count);
                Click(uv, "Selection", "Select Overlap Island Vertices");
                Assert.Equal(new[] { face[0], face[1], face[2] }.OrderBy(i => i), SelectedIslands(uv));
                Assert.Equal(12, Selected(uv).Count);
                Click(uv, "Selection", "Select Flipped Island Vertices");
                Assert.Equal(new[] { face[4] }, SelectedIslands(uv));
                Assert.Equal(4, Selected(uv).Count);

                // Soft selection falloff 2: the nearer corners of faces 3 and 5 (1.4 away) are
                // weighted, the farther ones (2 away) not.
                DesignerFixture.Field<NumericUpDown>(uv, "nudSoftSelectionFalloff").Value = 2;
                Click(uv, "Selection", "Generate soft selection");
                ArrayList soft = (ArrayList)Field(uv, "softSelectedUVVertices");
                Assert.Equal(4, soft.Count);
                foreach (object v in soft)
                {
                    float weight = DesignerFixture.Field<float>(v, "selectionWeight");
                    Assert.True(weight > 0 && weight < 1, weight.ToString());
                    Assert.True(((ArrayList)Field(islands[face[3]], "uvVertices")).Contains(v) || ((ArrayList)Field(islands[face[5]], "uvVertices")).Contains(v));
                }
            }
            finally
            {
                md.CurrentOperation = null;
            }
        }

        /// <summary>
        /// A box without UV seams (one closed island) whose face 0 alone is given its own map by
        /// Planar Map's Apply: Select seam vertices selects the 8 points around the cut, the
        /// 4 points inside the rest of the box stay out.
        /// </summary>
        [Fact]
        public void SelectSeamVerticesSelectsThePointsOnTheCut()
        {
            ModelDesigner md = d.md;
            Component box = NewBoxWithoutSeams();
            UVUnwrapForm uv = Open(box);
            UVUnwrapCtrl ctrl = DesignerFixture.Field<PolygonModControl>(d.form, "polygonModControl").uvUnwrapCtrl;
            try
            {
                foreach (Polygon p in box.ar_Polys) p.selected = p == box.ar_Polys[0];
                Press("cbxPlanar");
                Press("cbxPlanarMap");
                Assert.Equal(12, ((ArrayList)Field(uv, "uvVerticesInternal")).Count);
                Click(uv, "Selection", "Select seam vertices");
                Assert.Equal(8, Selected(uv).Count);
                foreach (object v in Selected(uv))
                    Assert.Contains(Field(v, "vertex"), BasePolygon.GetVertexArray(box.ar_Polys[0]));
            }
            finally
            {
                DesignerFixture.Field<CheckBox>(ctrl, "cbxPlanar").Checked = false;
                md.CurrentOperation = null;
            }
        }

        static float[] Us(Component box) { return Array.ConvertAll(box.ar_VertexAttachingGroupInfos, i => i.attachingGroup0.u); }

        /// <summary>
        /// Extra Tools > Save UVs keeps the box's UVs; after U +1 moved all points, Paste UVs puts
        /// them back.
        /// </summary>
        [Fact]
        public void SaveUVsAndPasteUVsPutTheSavedUVsBack()
        {
            Component box = NewBox();
            UVUnwrapForm uv = Open(box);
            try
            {
                float[] saved = Us(box);
                Click(uv, "Extra Tools", "Save UVs");
                Click(uv, "Selection", "Inverse uv vertex selection");
                Click(uv, "Extra Tools", "U +1");
                Assert.NotEqual(saved, Us(box));
                Click(uv, "Extra Tools", "Paste UVs");
                Assert.Equal(saved, Us(box));
            }
            finally
            {
                d.md.CurrentOperation = null;
            }
        }

        /// <summary>
        /// Planar Map's Apply on a whole box lays the three points of each corner on one spot (and
        /// the front and back corners on the same spots); Extra Tools > Weld selected uv vertices
        /// by threshold over all points makes each corner one UV point (24 points become 8, the
        /// label says so) and keeps the mapping.
        /// </summary>
        [Fact]
        public void WeldByThresholdMakesThePointsOnOneSpotOnePoint()
        {
            Component box = NewBox();
            UVUnwrapForm uv = Open(box);
            UVUnwrapCtrl ctrl = DesignerFixture.Field<PolygonModControl>(d.form, "polygonModControl").uvUnwrapCtrl;
            try
            {
                Press("cbxPlanar");
                Press("cbxPlanarMap");
                Vector2[] before = Array.ConvertAll(box.ar_Vertexs, v => BaseVertex.GetUVValue(v, 0));
                Click(uv, "Selection", "Inverse uv vertex selection");
                Assert.Equal(24, Selected(uv).Count);
                Click(uv, "Extra Tools", "Weld selected uv vertices by threshold");
                Assert.Equal(8, ((ArrayList)Field(uv, "uvVerticesInternal")).Count);
                Assert.Equal("Total Points: 8", DesignerFixture.Field<Label>(uv, "lblTotalPoints").Text);
                foreach (VertexAttachingGroupInfo info in box.ar_VertexAttachingGroupInfos)
                    Assert.Equal(1, info.numAttachingGroups);
                Assert.Equal(before, Array.ConvertAll(box.ar_Vertexs, v => BaseVertex.GetUVValue(v, 0)));
            }
            finally
            {
                DesignerFixture.Field<CheckBox>(ctrl, "cbxPlanar").Checked = false;
                d.md.CurrentOperation = null;
            }
        }
    }
}
