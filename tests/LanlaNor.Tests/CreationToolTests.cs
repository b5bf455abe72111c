using System;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Creation and object tools through the designer's main menu.</summary>
    [Collection("GraphicWindow")]
    public class CreationToolTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public CreationToolTests(DesignerFixture f) { this.f = f; }

        /// <summary>A field of the main form (its menu items and panels are internal).</summary>
        T Form<T>(string name) { return DesignerFixture.Field<T>(f.form, name); }

        void Click(string item) { f.Click(item); }

        Component Create(string item)
        {
            CharacterHolder before = f.md.CharacterCurrent;
            Click(item);
            Assert.NotSame(before, f.md.CharacterCurrent);
            return (Component)f.md.CharacterCurrent.components[0];
        }

        [Fact]
        public void CreateCylinderMenuMakesAClosedCylinderWithAndWithoutQuadCaps()
        {
            CheckBox quadCap = Form<BodyModControl>("bodyModControl").cylinderParamControl.cbxQuadCap;
            foreach (bool quad in new[] { false, true })
            {
                quadCap.Checked = quad;
                Component c = Create("mnuCreateCylinder");
                Assert.True(c.totalNumPolys > 0);
                Assert.Equal(0, Meshes.OpenEdges(c));
                Meshes.AssertSound(c);
            }
        }

        /// <summary>The box tool shows its panel over the viewport; Create Box takes the panel's sizes and segments.</summary>
        [Fact]
        public void BoxToolShowsItsPanelWhoseValuesMakeTheBox()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            BoxParamControl panel = Form<BodyModControl>("bodyModControl").boxParamControl;
            Click("mnuOpenBoxTool");
            Assert.True(f.md.visualToolFloatControl.IsShowing(panel));
            Click("mnuOpenBoxTool");
            panel.SizeL = 200;
            panel.WidthSeg = 2;
            try
            {
                Component c = Create("mnuCreateBox");
                Assert.Equal(12, c.totalNumVertexs);
                Assert.Equal(0, Meshes.OpenEdges(c));
                Assert.Equal(200f, c.boundingBoxWidth, 3);
            }
            finally
            {
                panel.SizeL = 100;
                panel.WidthSeg = 1;
            }
        }

        [Fact]
        public void BooleanGeneralSubtractCutsTheSecondBoxOutOfTheFirst()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            Component a = Create("mnuCreateBox");
            Component b = Create("mnuCreateBox");
            foreach (BaseVertex v in b.ar_Vertexs) b.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX += new Vector3(50, 60, 70);
            b.UpdateMesh();
            f.md.ClearSelection(true);
            ((CharacterHolder)a.characterHolder).Selected = true;
            ((CharacterHolder)b.characterHolder).Selected = true;
            Form<ComponentModControl>("componentModControl").booleanCtrl.rdbSubtractAB.Checked = true;
            Click("mnuBooleanGeneral");
            a.TidyUpSubobjectArrays();
            Assert.Equal(0, Meshes.OpenEdges(a));
            Meshes.AssertSound(a);
            // the corner (50, 50, 50) inside the second box is cut away: 8 - 1 + 7 corners
            Assert.Equal(14, a.totalNumVertexs);
            foreach (BaseVertex v in a.ar_Vertexs)
            {
                Vector3 p = BaseVertex.ComputeWorldPosition(v);
                Assert.False(p.X > 0.01f && p.Y > 10.01f && p.Z > 20.01f, p.ToString());
            }
        }

        /// <summary>
        /// A - B of a pillar passing through a slab, both centred, leaves the slab closed with a
        /// square hole through it (the pillar's corners lie on the slab's face diagonals).
        /// </summary>
        [Fact]
        public void BooleanGeneralSubtractOfAPillarThroughASlabCutsAClosedHole()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            BoxParamControl panel = Form<BodyModControl>("bodyModControl").boxParamControl;
            Component slab, pillar;
            try
            {
                panel.SizeH = 50;
                slab = Create("mnuCreateBox");
                panel.SizeL = panel.SizeW = 30;
                panel.SizeH = 200;
                pillar = Create("mnuCreateBox");
            }
            finally
            {
                panel.SizeL = panel.SizeW = panel.SizeH = 100;
            }
            f.md.ClearSelection(true);
            ((CharacterHolder)slab.characterHolder).Selected = true;
            ((CharacterHolder)pillar.characterHolder).Selected = true;
            Form<ComponentModControl>("componentModControl").booleanCtrl.rdbSubtractAB.Checked = true;
            Click("mnuBooleanGeneral");
            slab.TidyUpSubobjectArrays();
            Assert.Equal(0, Meshes.OpenEdges(slab));
            Meshes.AssertSound(slab);
            // 8 outer and 8 hole corners; 4 sides, 4 hole walls, top and bottom each a ring of two
            Assert.Equal(new[] { 16, 12 }, new[] { slab.totalNumVertexs, slab.totalNumPolys });
            Assert.Equal(100f * 50f * 100f - 30f * 50f * 30f, ModelingTests.Volume(slab), 0);
        }
    }
}

