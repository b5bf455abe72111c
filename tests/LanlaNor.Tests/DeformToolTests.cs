using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The Shell panel's Create and the Align panel's surface and lattice deforms, through their buttons.</summary>
    [Collection("GraphicWindow")]
    public class DeformToolTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public DeformToolTests(DesignerFixture f) { this.f = f; }

        /// <summary>Clicks a panel button as shown (its twin).</summary>
        internal static void Press(Control src)
        {
            Control twin = (Control)CheckBoxTwin.tb_cbxSrc_cbxTwin[src] ?? src;
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(twin, new object[] { EventArgs.Empty });
        }

        static Component Mesh(CharacterHolder ch) { return (Component)ch.components[0]; }

        /// <summary>A new plane from the menu, made 60 across and moved up to y = 200, alone selected.</summary>
        CharacterHolder NewPlaneAt200()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.Click("mnuCreatePlane");
            CharacterHolder plane = f.md.CharacterCurrent;
            Component c = Mesh(plane);
            float size = c.ar_Vertexs.Max(v => Math.Abs(Meshes.Pos(v).X));
            foreach (BaseVertex v in c.ar_Vertexs)
                c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Meshes.Pos(v) * (30f / size) + new Vector3(0, 200, 0);
            c.UpdateMesh();
            f.md.ClearSelection(true);
            plane.Selected = true;
            f.md.CharacterCurrent = plane;
            return plane;
        }

        /// <summary>A menu box (top face at y = 50) as the retopo reference, Retopo mode on.</summary>
        void ReferenceBox()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.Click("mnuCreateBox");
            f.md.sceneExplorerControl.AddRetopoRefernceObjects(new ArrayList { f.md.CharacterCurrent });
            f.md.RetopoModeEnabled = true;
        }

        void EndReference()
        {
            f.md.RetopoModeEnabled = false;
            f.md.sceneExplorerControl.retopoReferenceObjects.Clear();
        }

        /// <summary>Shell with thickness 2 closes the plane into a slab: a turned copy 2 below, a wall on each border edge; one undo step.</summary>
        [Fact]
        public void ShellCreateGivesThePlaneItsThicknessAsOneUndoStep()
        {
            CharacterHolder plane = NewPlaneAt200();
            Component c = Mesh(plane);
            int[] before = { c.totalNumVertexs, c.totalNumPolys };
            f.Click("mnuMeshShell");
            ComponentShellCtrl ctrl = DesignerFixture.Field<ComponentModControl>(f.form, "componentModControl").componentShellCtrl;
            try
            {
                ctrl.Thickness = 2;
                Press(DesignerFixture.Field<Button>(ctrl, "btnCreate"));
            }
            finally
            {
                f.Click("mnuMeshShell");
            }
            c = Mesh(plane);
            Assert.Equal(new[] { 2 * before[0], 2 * before[1] + 4 * 3 }, new[] { c.totalNumVertexs, c.totalNumPolys });
            Assert.Equal(0, Meshes.OpenEdges(c));
            Meshes.AssertSound(c);
            Assert.Equal(60f * 60f * 2f, Math.Abs(ModelingTests.Volume(c)), 1);
            Assert.Equal(new[] { 198f, 200f }, c.ar_Vertexs.Select(v => (float)Math.Round(Meshes.Pos(v).Y, 3)).Distinct().OrderBy(y => y));
            f.md.Undo();
            Assert.Equal(before[1], Mesh(f.md.CharacterCurrent).totalNumPolys);
        }

        /// <summary>Object Surface Deform's Apply (curvature conform, XZ) sets a narrower box, 200 up, onto the reference box's top.</summary>
        [Fact]
        public void ObjectSurfaceDeformApplySetsTheBoxOntoTheReferenceSurface()
        {
            ReferenceBox();
            try
            {
                f.Click("mnuCreateBox");
                CharacterHolder box = f.md.CharacterCurrent;
                Component c = Mesh(box);
                foreach (BaseVertex v in c.ar_Vertexs)
                    c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = new Vector3(Meshes.Pos(v).X / 2, Meshes.Pos(v).Y + 200, Meshes.Pos(v).Z / 2);
                c.UpdateMesh();
                f.md.ClearSelection(true);
                box.Selected = true;
                f.Click("mnuVertexAlign");
                f.Click("mnuSelectAll");
                Press(DesignerFixture.Field<VertexModControl>(f.form, "vertexModControl").vertexAlignCtrl.cbxApplyWholeMesh);
                f.Click("mnuVertexAlign");
                Vector3[] p = c.ar_Vertexs.Select(v => BaseVertex.ComputeWorldPosition(v)).ToArray();
                Assert.Equal(new[] { 50f, 150f, 25f }, new[] { p.Min(q => q.Y), p.Max(q => q.Y), p.Max(q => q.X) }.Select(y => (float)Math.Round(y, 2)));
                Assert.NotNull(c.ar_VertexBaryBindingInfos);
            }
            finally { EndReference(); }
        }

        /// <summary>
        /// Lattice Spline-Surface Deform's Apply: the lattice linked to the plane (its middle 10 above
        /// the lattice's bottom) presses its columns onto the reference box, so the plane comes to y = 60.
        /// </summary>
        [Fact]
        public void LatticeSplineSurfaceDeformApplyPressesTheLatticeColumnsOntoTheSurface()
        {
            ReferenceBox();
            try
            {
                CharacterHolder plane = NewPlaneAt200();
                CharacterHolder lattice = f.md.createBoxOp.Create(80, 80, 20, 2, 2, 1, true, true);
                lattice.Position = new Vector3(0, 200, 0);
                lattice.character.UpdateFrameMatrices();
                plane.Selected = lattice.Selected = true;
                f.Click("mnuLinkLattice");
                f.md.ClearSelection(true);
                plane.Selected = true;
                f.md.CharacterCurrent = plane;
                f.Click("mnuVertexAlign");
                f.Click("mnuSelectAll");
                Press(DesignerFixture.Field<VertexModControl>(f.form, "vertexModControl").vertexAlignCtrl.cbxApplyLatticeAlign);
                f.Click("mnuVertexAlign");
                foreach (BaseVertex v in Mesh(plane).ar_Vertexs)
                    Assert.Equal(60f, BaseVertex.ComputeWorldPosition(v).Y, 2);
            }
            finally { EndReference(); }
        }
    }
}
