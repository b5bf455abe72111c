using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Polygon, edge and vertex commands through the designer's main menu items.</summary>
    [Collection("GraphicWindow")]
    public class PolygonCommandTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public PolygonCommandTests(DesignerFixture f) { this.f = f; }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        void Click(string item) { ((MenuItem)Field(f.form, item)).PerformClick(); }

        /// <summary>A new box, the only object selected, in the given element mode.</summary>
        Component NewBoxIn(ModelDesigner.ObjectMode mode)
        {
            Click("mnuCreateBox");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            f.md.SetObjectMode(mode);
            return (Component)f.md.CharacterCurrent.components[0];
        }

        /// <summary>Selects the faces whose corners all meet one of the tests.</summary>
        static void SelectFaces(Component c, params Func<Vector3, bool>[] faces)
        {
            ArrayList sel = new ArrayList();
            foreach (Polygon p in c.ar_Polys)
                foreach (Func<Vector3, bool> face in faces)
                    if (Array.TrueForAll(BasePolygon.GetVertexArray(p), v => face(Meshes.Pos(v)))) sel.Add(p);
            c.MergePolygonSelection(sel, ModelDesigner.SelectionOperator.replace);
        }

        static int[] Counts(Component c) { return new[] { c.totalNumVertexs, c.totalNumEdges, c.totalNumPolys }; }

        Component Current { get { return (Component)f.md.CharacterCurrent.components[0]; } }

        /// <summary>Poke fans a face around its centre; Turn 45 Flow makes a quad across the shared edge. Each is one undo step.</summary>
        [Fact]
        public void PokeAndTurn45FlowRebuildTheSelectedFacesAsOneUndoStep()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectFaces(c, v => v.Y == 50f);
            Click("mnuPokePolygon");
            Assert.Equal(new[] { 9, 16, 9 }, Counts(c));
            Assert.Equal(0, Meshes.OpenEdges(c));
            f.md.Undo();
            Assert.Equal(new[] { 8, 12, 6 }, Counts(Current));

            c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectFaces(c, v => v.Y == 50f, v => v.X == 50f);
            Click("mnuTurn45Flow");
            Assert.Equal(new[] { 10, 19, 11 }, Counts(c));
            Assert.Equal(0, Meshes.OpenEdges(c));
            f.md.Undo();
            Assert.Equal(new[] { 8, 12, 6 }, Counts(Current));
        }

        /// <summary>The menu opens the density options; Go divides the box's surface, Accept keeps it as one undo step.</summary>
        [Fact]
        public void IncreaseMeshDensityRunsFromItsOptionsFormAndUndoes()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.body);
            Click("mnuIncreaseMeshDensity");
            Form form = IncMeshDensityForm.frm;
            Assert.True(form.Visible);
            ((Button)Field(form, "btnOK")).PerformClick();
            ((Button)Field(form, "btnAccept")).PerformClick();
            Assert.False(form.Visible);
            Assert.True(c.totalNumVertexs > 8);
            Assert.Equal(0, Meshes.OpenEdges(c));
            foreach (BaseVertex v in c.ar_Vertexs)
            {
                Vector3 p = Meshes.Pos(v);
                Assert.Equal(50f, Math.Max(Math.Abs(p.X), Math.Max(Math.Abs(p.Y), Math.Abs(p.Z))), 2);
            }
            f.md.Undo();
            Assert.Equal(new[] { 8, 12, 6 }, Counts(Current));
        }
    }
}
