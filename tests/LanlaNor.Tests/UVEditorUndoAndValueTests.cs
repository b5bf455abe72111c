using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    [Collection("GraphicWindow")]
    public class UVEditorUndoAndValueTests : IClassFixture<UVDesigner>
    {
        readonly UVDesigner d;
        public UVEditorUndoAndValueTests(UVDesigner d) { this.d = d; }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static T Field<T>(object target, string name) { return DesignerFixture.Field<T>(target, name); }

        /// <summary>
        /// A new box whose six face islands overlap (each a 0.6 square, shifted 0.06 from the
        /// last), its faces selected, opened in the UV window.
        /// </summary>
        UVUnwrapForm OpenBox()
        {
            ModelDesigner md = d.md;
            Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            Component box = (Component)md.CharacterCurrent.components[0];
            Vector2[] square = { new Vector2(0, 0), new Vector2(0.6f, 0), new Vector2(0.6f, 0.6f), new Vector2(0, 0.6f) };
            for (int i = 0; i < box.ar_Polys.Length; i++)
            {
                BaseVertex[] corners = BasePolygon.GetVertexArray(box.ar_Polys[i]);
                for (int k = 0; k < corners.Length; k++)
                {
                    VertexAttachingGroupInfo info = box.ar_VertexAttachingGroupInfos[corners[k].vertexIndexInArray];
                    for (int g = 0; g < info.numAttachingGroups; g++)
                    {
                        VertexAttachingGroup group = g == 0 ? info.attachingGroup0 : info.attachingGroupsExtended[g - 1];
                        if (BasePolygon.Contains(box.ar_Polys[i], VertexAttachingGroup.GetPolyArray(box, ref group)))
                            BaseVertex.AssignUVValue(corners[k], g, square[k].X + 0.06f * i, square[k].Y + 0.06f * i);
                    }
                }
            }
            md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            foreach (Polygon p in box.ar_Polys) p.selected = true;
            Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();
            return Field<UVUnwrapForm>(md.uvUnwrapOp, "uvUnwrapForm");
        }

        /// <summary>The UVs of the current object's mesh, vertex by vertex, group by group.</summary>
        string UVs()
        {
            Component c = (Component)d.md.CharacterCurrent.components[0];
            System.Text.StringBuilder s = new System.Text.StringBuilder();
            foreach (BaseVertex v in c.ar_Vertexs)
            {
                if (v == null) continue;
                for (int g = 0; g < c.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; g++)
                    s.Append(BaseVertex.GetUVValue(v, g).ToString()).Append(' ');
                s.Append('\n');
            }
            return s.ToString();
        }

        static ToolStripMenuItem Item(UVUnwrapForm uv, string menu, string text)
        {
            foreach (ToolStripItem top in Field<MenuStrip>(uv, "menuStrip1").Items)
                if (top.Text == menu)
                    foreach (ToolStripItem i in ((ToolStripMenuItem)top).DropDownItems)
                        if (i.Text == text) return (ToolStripMenuItem)i;
            throw new InvalidOperationException(text);
        }

        /// <summary>The UV window's point of the texture point (u, v).</summary>
        static Point At(UVUnwrapForm uv, float u, float v)
        {
            Vector2 p = (Vector2)typeof(UVUnwrapForm).GetMethod("GetUVWindowPoint", Any).Invoke(uv, new object[] { u, v });
            return new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
        }

        /// <summary>A mouse event of the UV window at p (the screen pointer put there first).</summary>
        static void Mouse(UVUnwrapForm uv, string name, MouseButtons button, Point p)
        {
            Cursor.Position = uv.PointToScreen(p);
            typeof(Control).GetMethod(name, Any).Invoke(uv, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });
        }

        static void Drag(UVUnwrapForm uv, MouseButtons button, Point from, Point to)
        {
            Mouse(uv, "OnMouseMove", MouseButtons.None, from);
            Mouse(uv, "OnMouseDown", button, from);
            for (int i = 1; i <= 4; i++)
                Mouse(uv, "OnMouseMove", button, new Point(from.X + (to.X - from.X) * i / 4, from.Y + (to.Y - from.Y) * i / 4));
            Mouse(uv, "OnMouseUp", button, to);
        }

        static void Press(UVUnwrapForm uv, Keys key)
        {
            StartInputTests.Key(uv, "OnKeyDown", Keys.ControlKey | Keys.Control);
            StartInputTests.Key(uv, "OnKeyDown", key | Keys.Control);
            StartInputTests.Key(uv, "OnKeyUp", key | Keys.Control);
            StartInputTests.Key(uv, "OnKeyUp", Keys.ControlKey);
        }

        /// <summary>
        /// In the UV window, Pack and a drag of a point are each one step of the window's Edit >
        /// Undo and of the designer's Edit > Undo: each puts the UVs back, and the window goes on
        /// working on the object the undo put back (a second Pack packs it again, and its seams
        /// still cut it for Unfold); Ctrl+Z and Ctrl+Y over the window undo and redo as its items do.
        /// </summary>
        [Fact]
        public void PackAndAPointDragAreEachOneUndoStep()
        {
            UVUnwrapForm uv = OpenBox();
            try
            {
                string start = UVs();
                Item(uv, "Selection", "Inverse uv vertex selection").PerformClick();
                Field<Button>(uv, "btnPack").PerformClick();
                Assert.NotEqual(start, UVs());
                Item(uv, "Edit", "Undo  Ctr+Z").PerformClick();
                Assert.Equal(start, UVs());

                // the seams still cut the box put back: Unfold takes its six face islands, as one step
                Item(uv, "Selection", "Inverse uv vertex selection").PerformClick();
                using (Modal modal = new Modal(DialogResult.OK))
                {
                    Item(uv, "Extra Tools", "Unfold      J").PerformClick();
                    Assert.Empty(modal.messages);
                }
                Assert.Equal(6, Field<ArrayList>(uv, "uvIslands").Count);
                Item(uv, "Edit", "Undo  Ctr+Z").PerformClick();
                Assert.Equal(start, UVs());

                // a drag of the first point of the mesh, put back by the designer's Edit > Undo
                Component box = (Component)d.md.CharacterCurrent.components[0];
                Vector2 t = BaseVertex.GetUVValue(box.ar_Vertexs[0], 0);
                Point p = At(uv, t.X, t.Y);
                Drag(uv, MouseButtons.Left, p, new Point(p.X + 40, p.Y));
                string moved = UVs();
                Assert.NotEqual(start, moved);
                Field<MenuItem>(d.form, "mnuUndo").PerformClick();
                Assert.Equal(start, UVs());
                Item(uv, "Edit", "Redo  Ctr+Y").PerformClick();
                Assert.Equal(moved, UVs());

                // the keys the items name, pressed over the UV window
                Press(uv, Keys.Z);
                Assert.Equal(start, UVs());
                Press(uv, Keys.Y);
                Assert.Equal(moved, UVs());
            }
            finally
            {
                d.md.CurrentOperation = null;
            }
        }

        /// <summary>
        /// With no UV point selected, a left drag that starts on a point picks it and moves it,
        /// and the point stays selected after the release.
        /// </summary>
        [Fact]
        public void APointDraggedWithNothingSelectedStaysSelected()
        {
            UVUnwrapForm uv = OpenBox();
            try
            {
                MethodInfo hasSelected = typeof(UVUnwrapForm).GetMethod("HasSelectedItem", Any);
                Assert.False((bool)hasSelected.Invoke(uv, null));
                string start = UVs();
                Component box = (Component)d.md.CharacterCurrent.components[0];
                Vector2 t = BaseVertex.GetUVValue(box.ar_Vertexs[0], 0);
                Point p = At(uv, t.X, t.Y);
                Drag(uv, MouseButtons.Left, p, new Point(p.X + 40, p.Y));
                Assert.NotEqual(start, UVs());
                Assert.True((bool)hasSelected.Invoke(uv, null));
            }
            finally
            {
                d.md.CurrentOperation = null;
            }
        }

        /// <summary>
        /// With no object selected (Selection > Clear Selection) the UV window has no contents: a
        /// marquee over the current box's layout selects nothing.
        /// </summary>
        [Fact]
        public void AMarqueeWithNoObjectSelectedSelectsNothing()
        {
            Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            Field<MenuItem>(d.form, "mnuModelingClearSelection").PerformClick();
            Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();
            UVUnwrapForm uv = Field<UVUnwrapForm>(d.md.uvUnwrapOp, "uvUnwrapForm");
            try
            {
                Drag(uv, MouseButtons.Left, At(uv, -0.2f, -0.2f), At(uv, 1.2f, 1.2f));
                Assert.Empty(Field<ArrayList>(uv, "selectedUVVerticesInternal"));
            }
            finally
            {
                d.md.CurrentOperation = null;
            }
        }

        /// <summary>
        /// With View > Show Tile Grid on, a middle button drag from the hot spot at a tile's border
        /// moves the selected islands with the pointer, as one undo step.
        /// </summary>
        [Fact]
        public void MiddleDragFromATileHotSpotMovesTheSelectedIslands()
        {
            UVUnwrapForm uv = OpenBox();
            try
            {
                string start = UVs();
                Item(uv, "View", "Show Tile Grid").PerformClick();
                Item(uv, "Selection", "Inverse uv vertex selection").PerformClick();
                Component box = (Component)d.md.CharacterCurrent.components[0];
                Vector2 t = BaseVertex.GetUVValue(box.ar_Vertexs[0], 0);
                Point p = At(uv, 1, 0.5f);
                p.X -= 5;
                Drag(uv, MouseButtons.Middle, p, new Point(p.X + 100, p.Y));
                Assert.Equal(t.X + 100f / Field<Size>(uv, "textureSize").Width, BaseVertex.GetUVValue(box.ar_Vertexs[0], 0).X, 3);
                Assert.Equal(t.Y, BaseVertex.GetUVValue(box.ar_Vertexs[0], 0).Y, 3);
                Item(uv, "Edit", "Undo  Ctr+Z").PerformClick();
                Assert.Equal(start, UVs());
            }
            finally
            {
                d.md.CurrentOperation = null;
            }
        }

        /// <summary>The lowest and highest island texel density the panel shows.</summary>
        static float[] Densities(UVUnwrapForm uv)
        {
            Application.DoEvents();
            string[] words = Field<Label>(uv, "lblTDRange").Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return new[] { float.Parse(words[2]), float.Parse(words[4]) };
        }

        /// <summary>
        /// The texel density panel's boxes act: Resolution 2048 doubles the densities shown, Target
        /// Texel Density 24 and Apply scale the selected islands to 24, and Pack lays the islands
        /// out otherwise with Padding 200 than with Padding 16.
        /// </summary>
        [Fact]
        public void TexelDensityPanelResolutionTargetAndPaddingAct()
        {
            UVUnwrapForm uv = OpenBox();
            try
            {
                Item(uv, "Selection", "Inverse uv vertex selection").PerformClick();
                float at1024 = Densities(uv)[0];
                Field<TextBox>(uv, "txtRes").Text = "2048";
                Assert.InRange(Densities(uv)[0], 2 * at1024 - 0.02f, 2 * at1024 + 0.02f);

                Field<TextBox>(uv, "txtTargetTD").Text = "24";
                Field<Button>(uv, "btnApplyTargetTD").PerformClick();
                Assert.Equal(new[] { 24f, 24f }, Densities(uv));

                Field<TextBox>(uv, "txtMargin").Text = "16";
                Field<Button>(uv, "btnPack").PerformClick();
                string padded16 = UVs();
                Item(uv, "Edit", "Undo  Ctr+Z").PerformClick();
                Item(uv, "Selection", "Inverse uv vertex selection").PerformClick();
                Field<TextBox>(uv, "txtMargin").Text = "200";
                Field<Button>(uv, "btnPack").PerformClick();
                Assert.NotEqual(padded16, UVs());
            }
            finally
            {
                d.md.CurrentOperation = null;
            }
        }
    }
}
