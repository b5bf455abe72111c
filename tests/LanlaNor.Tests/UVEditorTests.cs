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
    public sealed class UVDesigner : IDisposable
    {
        public readonly AnimationDesignForm form = Designer.Start();
        public ModelDesigner md { get { return ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner; } }
        public void Dispose() { Designer.Close(form); }
    }

    [Collection("GraphicWindow")]
    public class UVEditorTests : IClassFixture<UVDesigner>
    {
        readonly UVDesigner d;
        public UVEditorTests(UVDesigner d) { this.d = d; }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static object Field(object target, string name) { return DesignerFixture.Field<object>(target, name); }

        /// <summary>
        /// The form is the UV window: showing it renders the layout (the Direct2D target on the form
        /// and its brushes are built), and a wheel notch over it zooms the texture square in.
        /// </summary>
        [Fact]
        public void ShownFormRendersAndWheelZoomsTheLayout()
        {
            UVUnwrapForm form = new UVUnwrapForm();
            typeof(FrontOperationForm).GetField("graphicWindow", Any).SetValue(form, AnimationTests.NewWindow());
            try
            {
                form.Show();
                Application.DoEvents();
                Assert.Same(form, Field(form, "ctrlUVWindow"));
                Assert.NotNull(Field(form, "renderTarget"));
                Assert.NotNull(Field(form, "edgeBrush"));
                Size before = (Size)Field(form, "textureSize");
                Assert.True(before.Width > 0);

                MethodInfo onWheel = typeof(Control).GetMethod("OnMouseWheel", Any);
                onWheel.Invoke(form, new object[] { new MouseEventArgs(MouseButtons.None, 0, form.ClientSize.Width / 2, form.ClientSize.Height / 2, 120) });

                Size after = (Size)Field(form, "textureSize");
                Assert.True(after.Width > before.Width, before + " -> " + after);
            }
            finally
            {
                form.Close();
            }
        }

        static void Invoke(object target, string name, params object[] args)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Any | BindingFlags.DeclaredOnly);
                if (m != null) { m.Invoke(target, args); return; }
            }
            throw new MissingMethodException(name);
        }

        static ToolStripMenuItem Item(ToolStripItemCollection items, string text)
        {
            foreach (ToolStripItem i in items)
                if (i.Text == text) return (ToolStripMenuItem)i;
            throw new InvalidOperationException(text);
        }

        /// <summary>
        /// Polygon > UV Map on a new box with its faces selected opens the UV window on the box's UVs.
        /// Over a box pick of the whole window, the window's own Extra Tools menu runs its commands:
        /// U +1 / V -1 shift every UV of the mesh by that amount, Rotate +90 turns them about the
        /// selection's centre. Leaving the tool closes the window.
        /// </summary>
        [Fact]
        public void UVMapMenuOpensTheMeshAndItsMenuCommandsChangeItsUVs()
        {
            ModelDesigner md = d.md;
            DesignerFixture.Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            Component box = (Component)md.CharacterCurrent.components[0];
            md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            foreach (Polygon p in box.ar_Polys) p.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();

            UVUnwrapForm uv = (UVUnwrapForm)Field(md.uvUnwrapOp, "uvUnwrapForm");
            Assert.Same(md.uvUnwrapOp, md.currentOperation);
            Assert.True(uv.Visible);
            Assert.Equal(new object[] { box }, ((ArrayList)Field(uv, "components")).ToArray());

            VertexAttachingGroupInfo info = box.ar_VertexAttachingGroupInfos[0];
            float u0 = info.attachingGroup0.u, v0 = info.attachingGroup0.v;
            Invoke(uv, "SelectVertex", new Rectangle(-10000, -10000, 20000, 20000), false, false, false, false, false);
            ToolStripMenuItem tools = Item(((MenuStrip)Field(uv, "menuStrip1")).Items, "Extra Tools");
            tools.PerformClick();
            Item(tools.DropDownItems, "U +1").PerformClick();
            Item(tools.DropDownItems, "V -1").PerformClick();
            info = box.ar_VertexAttachingGroupInfos[0];
            Assert.Equal(u0 + 1, info.attachingGroup0.u, 4);
            Assert.Equal(v0 - 1, info.attachingGroup0.v, 4);

            float[] before = Array.ConvertAll(box.ar_VertexAttachingGroupInfos, i => i.attachingGroup0.u);
            Item(tools.DropDownItems, "Rotate +90").PerformClick();
            Assert.NotEqual(before, Array.ConvertAll(box.ar_VertexAttachingGroupInfos, i => i.attachingGroup0.u));

            md.CurrentOperation = null;
            Assert.Null(Field(md.uvUnwrapOp, "uvUnwrapForm"));
            Assert.True(uv.IsDisposed || !uv.Visible);
        }

        /// <summary>U, the UV Map menu item's key, opens the UV window with no tool open as well.</summary>
        [Fact]
        public void UKeyOpensTheUVMapWithNoToolOpen()
        {
            ModelDesigner md = d.md;
            md.CurrentOperation = null;
            DesignerFixture.Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            foreach (Polygon p in ((Component)md.CharacterCurrent.components[0]).ar_Polys) p.selected = true;
            try
            {
                StartInputTests.Key(d.form, "OnKeyDown", Keys.U);
                StartInputTests.Key(d.form, "OnKeyUp", Keys.U);
                Application.DoEvents();
                Assert.Same(md.uvUnwrapOp, md.currentOperation);
            }
            finally
            {
                md.CurrentOperation = null;
            }
        }

        /// <summary>The UV of each corner of each polygon of c (from the corner's attaching group holding the polygon).</summary>
        static Vector2[][] PolygonUVs(Component c)
        {
            ArrayList result = new ArrayList();
            foreach (Polygon p in c.ar_Polys)
            {
                BaseVertex[] corners = BasePolygon.GetVertexArray(p);
                Vector2[] uvs = new Vector2[corners.Length];
                for (int k = 0; k < corners.Length; k++)
                {
                    VertexAttachingGroupInfo info = c.ar_VertexAttachingGroupInfos[corners[k].vertexIndexInArray];
                    for (int g = 0; g < info.numAttachingGroups; g++)
                    {
                        VertexAttachingGroup group = g == 0 ? info.attachingGroup0 : info.attachingGroupsExtended[g - 1];
                        if (BasePolygon.Contains(p, VertexAttachingGroup.GetPolyArray(c, ref group)))
                            uvs[k] = BaseVertex.GetUVValue(corners[k], g);
                    }
                }
                result.Add(uvs);
            }
            return (Vector2[][])result.ToArray(typeof(Vector2[]));
        }

        /// <summary>All UVs lie in the unit square and no point of it is covered by two polygons' UVs.</summary>
        static void AssertLaidOutWithoutOverlap(Component c)
        {
            Vector2[][] polys = PolygonUVs(c);
            foreach (Vector2[] uvs in polys)
                foreach (Vector2 t in uvs)
                    Assert.True(t.X >= -1e-4f && t.X <= 1.0001f && t.Y >= -1e-4f && t.Y <= 1.0001f, t.ToString());
            for (float x = 0.0025f; x < 1f; x += 0.005f)
                for (float y = 0.0025f; y < 1f; y += 0.005f)
                {
                    int covering = 0;
                    foreach (Vector2[] uvs in polys)
                    {
                        bool inside = false;
                        for (int i = 0, j = uvs.Length - 1; i < uvs.Length; j = i++)
                            if ((uvs[i].Y > y) != (uvs[j].Y > y) && x < uvs[j].X + (y - uvs[j].Y) * (uvs[i].X - uvs[j].X) / (uvs[i].Y - uvs[j].Y))
                                inside = !inside;
                        if (inside) covering++;
                    }
                    Assert.True(covering <= 1, "(" + x + ", " + y + ") is under " + covering + " faces");
                }
        }

        /// <summary>
        /// In the UV window of a box whose six face islands overlap (each a 0.6 square, shifted
        /// 0.06 from the last), the Pack button packs them into the unit square apart.
        /// </summary>
        [Fact]
        public void PackButtonPacksOverlappingIslandsApartIntoTheSquare()
        {
            ModelDesigner md = d.md;
            DesignerFixture.Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            Component box = (Component)md.CharacterCurrent.components[0];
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
                            BaseVertex.AssignUVValue(corners[k], g, square[k].X + 0.06f * i, square[k].Y + 0.06f * i);
                    }
                }
            }
            md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            foreach (Polygon p in box.ar_Polys) p.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();
            UVUnwrapForm uv = (UVUnwrapForm)Field(md.uvUnwrapOp, "uvUnwrapForm");
            try
            {
                Invoke(uv, "SelectVertex", new Rectangle(-10000, -10000, 20000, 20000), false, false, false, false, false);
                ((Button)Field(uv, "btnPack")).PerformClick();
                AssertLaidOutWithoutOverlap(box);
            }
            finally
            {
                md.CurrentOperation = null;
            }
        }

        /// <summary>Presses a button of the UV Map panel as shown (its twin) by the space key.</summary>
        void Press(string button)
        {
            UVUnwrapCtrl ctrl = DesignerFixture.Field<PolygonModControl>(d.form, "polygonModControl").uvUnwrapCtrl;
            Control twin = (Control)CheckBoxTwin.tb_cbxSrc_cbxTwin[DesignerFixture.Field<CheckBox>(ctrl, button)];
            StartInputTests.Key(twin, "OnKeyDown", Keys.Space);
            StartInputTests.Key(twin, "OnKeyUp", Keys.Space);
        }

        /// <summary>The area the UVs of a polygon enclose.</summary>
        static float Area(Vector2[] uvs)
        {
            float twice = 0f;
            for (int i = 0, j = uvs.Length - 1; i < uvs.Length; j = i++)
                twice += uvs[j].X * uvs[i].Y - uvs[i].X * uvs[j].Y;
            return Math.Abs(twice) / 2f;
        }

        /// <summary>
        /// UV Map panel, a box with all faces selected: Planar Map's Apply (Ave Normal, whose
        /// facings cancel out on a closed box) projects along Z, so the front and back faces cover
        /// the square and the four others lie edge on; Box Map's Apply then maps each corner from
        /// the box-shaped mapping object, so every face spans an area again.
        /// </summary>
        [Fact]
        public void PlanarAndBoxMapApplyGiveTheSelectedFacesUVsAcrossTheFace()
        {
            ModelDesigner md = d.md;
            DesignerFixture.Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            Component box = (Component)md.CharacterCurrent.components[0];
            md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            foreach (Polygon p in box.ar_Polys) p.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();
            try
            {
                Press("cbxPlanar");
                Press("cbxPlanarMap");
                float[] areas = Array.ConvertAll(PolygonUVs(box), Area);
                Assert.Equal(2, Array.FindAll(areas, a => Math.Abs(a - 1f) < 1e-3f).Length);
                Assert.Equal(4, Array.FindAll(areas, a => a < 1e-3f).Length);

                Press("cbxBox");
                Press("cbxApplyBox");
                foreach (Vector2[] uvs in PolygonUVs(box))
                    Assert.True(Area(uvs) > 0.25f, string.Join(" ", uvs));
            }
            finally
            {
                md.CurrentOperation = null;
            }
        }
        /// <summary>
        /// Planar Options Individual with Tile U 2: Planar Map's Apply maps each face of a box
        /// along its own facing, over the square twice in U, instead of the whole box along Z.
        /// </summary>
        [Fact]
        public void PlanarMapIndividualTiledMapsEachFaceOnItsOwn()
        {
            ModelDesigner md = d.md;
            DesignerFixture.Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            Component box = (Component)md.CharacterCurrent.components[0];
            md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            foreach (Polygon p in box.ar_Polys) p.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();
            UVUnwrapCtrl ctrl = DesignerFixture.Field<PolygonModControl>(d.form, "polygonModControl").uvUnwrapCtrl;
            try
            {
                Press("cbxPlanar");
                DesignerFixture.Field<RadioButton>(ctrl, "rdbIndividual").Checked = true;
                ctrl.nudTileU.Value = 2;
                Press("cbxPlanarMap");
                foreach (Vector2[] uvs in PolygonUVs(box))
                    Assert.True(Math.Abs(Area(uvs) - 2f) < 1e-3f, string.Join(" ", uvs));
            }
            finally
            {
                ctrl.nudTileU.Value = 1;
                DesignerFixture.Field<RadioButton>(ctrl, "rdbIndividual").Checked = false;
                DesignerFixture.Field<RadioButton>(ctrl, "rdbAveNormals").Checked = true;
                DesignerFixture.Field<CheckBox>(ctrl, "cbxPlanar").Checked = false;
                md.CurrentOperation = null;
            }
        }

        /// <summary>
        /// Planar Map's Apply and Box Map's Apply on a box's selected faces give the main form its
        /// cursor back when they are done, not the wait cursor.
        /// </summary>
        [Fact]
        public void PlanarAndBoxMapApplyGiveTheCursorBack()
        {
            ModelDesigner md = d.md;
            DesignerFixture.Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            Component box = (Component)md.CharacterCurrent.components[0];
            md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            foreach (Polygon p in box.ar_Polys) p.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();
            try
            {
                Press("cbxPlanar");
                Press("cbxPlanarMap");
                Assert.Equal(Cursors.Default, d.form.Cursor);

                Press("cbxBox");
                Press("cbxApplyBox");
                Assert.Equal(Cursors.Default, d.form.Cursor);
            }
            finally
            {
                d.form.Cursor = Cursors.Default;
                md.CurrentOperation = null;
            }
        }

        /// <summary>
        /// In the UV window of a new box (six face islands, all UV vertices selected), Extra Tools >
        /// Unfold unfolds each face island (through xatlas) and lays them out apart in the square,
        /// with no message.
        /// </summary>
        [Fact]
        public void UnfoldMenuUnfoldsTheBoxFaceIslandsApartIntoTheSquare()
        {
            ModelDesigner md = d.md;
            DesignerFixture.Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            Component box = (Component)md.CharacterCurrent.components[0];
            md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            foreach (Polygon p in box.ar_Polys) p.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();
            UVUnwrapForm uv = (UVUnwrapForm)Field(md.uvUnwrapOp, "uvUnwrapForm");
            try
            {
                Invoke(uv, "SelectVertex", new Rectangle(-10000, -10000, 20000, 20000), false, false, false, false, false);
                ToolStripMenuItem tools = Item(((MenuStrip)Field(uv, "menuStrip1")).Items, "Extra Tools");
                tools.PerformClick();
                using (Modal modal = new Modal(DialogResult.OK))
                {
                    Item(tools.DropDownItems, "Unfold      J").PerformClick();
                    Assert.Empty(modal.messages);
                }
                AssertLaidOutWithoutOverlap(box);
            }
            finally
            {
                md.CurrentOperation = null;
            }
        }
    }
}
