using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The bar's Orientation "Selection", and options of the Plane, Cylinder, Terrain and Scene Explorer Retopo panels.</summary>
    [Collection("GraphicWindow")]
    public class OrientationAndPanelOptionTests : IClassFixture<DesignerFixture>, IDisposable
    {
        readonly DesignerFixture f;
        readonly string folder = Path.Combine(Path.GetTempPath(), "lnorient_" + Guid.NewGuid().ToString("N"));

        public OrientationAndPanelOptionTests(DesignerFixture f)
        {
            this.f = f;
            Directory.CreateDirectory(folder);
            f.md.graphicWindow.currentDirectory = folder;
            using (new Modal(DialogResult.Yes)) f.Click("mnuClearScene");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        public void Dispose()
        {
            using (new Modal(DialogResult.Yes)) f.Click("mnuClearScene");
            Directory.Delete(folder, true);
        }

        ModellingControlBottomBar Bar { get { return DesignerFixture.Field<ModellingControlBottomBar>(f.form, "modellingControlBottomBar"); } }
        ComboBox Orientation { get { return DesignerFixture.Field<ComboBox>(Bar, "cmbxOrientation"); } }

        static Vector3 Row(Matrix m, int i) { return i == 1 ? new Vector3(m.M21, m.M22, m.M23) : new Vector3(m.M41, m.M42, m.M43); }

        /// <summary>A grey image of the given size in the test's folder.</summary>
        string Image(int width, int height, int grey)
        {
            string file = Path.Combine(folder, "img" + width + "x" + height + ".png");
            using (Bitmap b = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.FromArgb(grey, grey, grey));
                b.Save(file, ImageFormat.Png);
            }
            return file;
        }

        /// <summary>
        /// Orientation "Selection" on the bar with the +x face of a box selected: Edit > WorkPlane > Align to
        /// Selection lays the workplane on the face, and the bar's Move offset along Y moves the face out along its normal.
        /// </summary>
        [Fact]
        public void SelectionOrientationTurnsTheWorkplaneAndTheManipulatorToASideFace()
        {
            f.Click("mnuCreateBox");
            CharacterHolder box = f.md.CharacterCurrent;
            Component c = (Component)box.components[0];
            f.md.ClearSelection(true);
            box.Selected = true;
            f.md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            Polygon side = (Polygon)c.ar_Polys.First(p => Array.TrueForAll(BasePolygon.GetVertexArray(p), v => Meshes.Pos(v).X == 50f));
            c.MergePolygonSelection(new ArrayList { side }, ModelDesigner.SelectionOperator.replace);
            Orientation.SelectedIndex = 2;
            try
            {
                f.Click("mnuAlignWorkPlaneToSelection");
                Matrix plane = ((AnimationDesignGraphicWindow)f.form.graphicWindow).workPlane.matrix;
                GeometryTests.AssertNear(new Vector3(1, 0, 0), Row(plane, 1));
                GeometryTests.AssertNear(new Vector3(50, 0, 0), Row(plane, 3));
                DockBarTests.Press(Bar.cbxMove);
                Bar.ntxtYOffset.txt.Text = My3DUtil.ConvertFloatValueToUnitString(30, -1);
                StartInputTests.Key(Bar.ntxtYOffset.txt, "OnKeyDown", Keys.Return);
                foreach (BaseVertex v in BasePolygon.GetVertexArray(side))
                    Assert.Equal(80f, Meshes.Pos(v).X, 3);
            }
            finally
            {
                Orientation.SelectedIndex = 1;
                f.Click("mnuAlignWorkPlaneToWorldZX");
                f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            }
        }

        /// <summary>
        /// Plane tool, Create Image Plane in the front view: aligned to the viewport the plane is asked to face
        /// the front, without Align to viewport plane to lie on the ground (the plane tool turns it so; its image
        /// file dialog is left out here).
        /// </summary>
        [Fact]
        public void CreateImagePlaneAlignsToTheViewportOnlyWhenAskedTo()
        {
            PlaneParamControl panel = DesignerFixture.Field<BodyModControl>(f.form, "bodyModControl").planeParamControl;
            CheckBox align = DesignerFixture.Field<CheckBox>(panel, "cbxAlignToViewPort");
            PlaneParamControl.CreateWithImage create = panel.createWithImage;
            bool[] asked = null;
            panel.createWithImage = (heightFixed, front, side) => asked = new[] { front, side };
            f.Click("mnuFrontView");
            try
            {
                DockBarTests.Press(panel.cbxCreateWithImg);
                Assert.Equal(new[] { true, false }, asked);
                align.Checked = false;
                DockBarTests.Press(panel.cbxCreateWithImg);
                Assert.Equal(new[] { false, false }, asked);
            }
            finally
            {
                panel.createWithImage = create;
                align.Checked = true;
                f.Click("mnuCustomPerspective");
            }
        }

        /// <summary>Create Terrain, Create New from a grey image: "including outer edges" off keeps the terrain's outer edges at the ground.</summary>
        [Fact]
        public void TerrainIncludingOuterEdgesRaisesTheBorderOrNot()
        {
            string image = Image(8, 8, 255);
            f.Click("mnuCreateTerrain");
            TerrainCtrl panel = (TerrainCtrl)typeof(ModelDesigner).GetField("terrainCtrl", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f.md);
            Func<bool, float[]> borderAndMiddle = including =>
            {
                panel.cbxIncludingOuterEdges.Checked = including;
                using (new Modal(DialogResult.OK, image)) DockBarTests.Press(panel.cbxCreateNew);
                Component c = (Component)f.md.CharacterCurrent.components[0];
                Vector3[] pos = c.ar_Vertexs.Take(c.totalNumVertexs).Select(v => Meshes.Pos(v)).ToArray();
                float edge = pos.Max(p => Math.Abs(p.X));
                return new[] { pos.Where(p => Math.Abs(p.X) == edge || Math.Abs(p.Z) == edge).Max(p => p.Y), pos.Where(p => p.X == 0 && p.Z == 0).Single().Y };
            };
            try
            {
                Assert.Equal(new[] { 20f, 20f }, borderAndMiddle(true));
                Assert.Equal(new[] { 0f, 20f }, borderAndMiddle(false));
            }
            finally
            {
                panel.cbxIncludingOuterEdges.Checked = true;
                f.Click("mnuCreateTerrain");
            }
        }

        /// <summary>The Scene Explorer Retopo page's Using Vertex Normal For Snap On Transform turns on the option the retopo snapping of a transform reads (the menu item of that name).</summary>
        [Fact]
        public void RetopoPageVertexNormalSnapBoxSetsTheDesignerOption()
        {
            CheckBox box = DesignerFixture.Field<CheckBox>(f.md.sceneExplorerControl, "cbxUsingVertexNormalForRetopoSnapOnTransform");
            MenuItem item = DesignerFixture.Field<MenuItem>(f.form, "mnuUsingVertexNormalForRetopoSnapOnTransform");
            try
            {
                box.Checked = true;
                Assert.True(f.md.UseVertexNormalForRetopSnappingOnTransform && item.Checked);
                box.Checked = false;
                Assert.False(f.md.UseVertexNormalForRetopSnappingOnTransform);
            }
            finally
            {
                box.Checked = false;
            }
        }

        /// <summary>
        /// The Cylinder panel's Slices bar at 40 with its maximum lowered to 12: the value drops to 12 and the bar's
        /// listeners hear of it.
        /// </summary>
        [Fact]
        public void LoweringABarsMaximumBelowItsValueTellsItsListenersTheNewValue()
        {
            NudCtrlPair slices = DesignerFixture.Field<BodyModControl>(f.form, "bodyModControl").cylinderParamControl.nudCtrlPairSlice;
            NumericUpDown nud = DesignerFixture.Field<NumericUpDown>(slices, "nud");
            decimal max = nud.Maximum;
            float value = slices.GetValue();
            float heard = -1;
            NudCtrlPair.OnValueChanged2 listener = sender => heard = ((NudCtrlPair)sender).GetValue();
            slices.SetValue(40, false);
            slices.onValueChanged2 += listener;
            try
            {
                slices.OnNudMaxValueChanged(12);
                Assert.Equal(12f, slices.GetValue());
                Assert.Equal(12f, heard);
            }
            finally
            {
                slices.onValueChanged2 -= listener;
                slices.OnNudMaxValueChanged(max);
                slices.SetValue(value, false);
            }
        }

        /// <summary>
        /// View > Windows > Material(Simple) Window with a few materials from the Materials panel's New: widening
        /// the dock panel lays the buttons out again, side by side within the new width.
        /// </summary>
        [Fact]
        public void TheSimpleMaterialPanelLaysItsButtonsOutAgainWhenItIsWidened()
        {
            DockPanel simplePanel = DesignerFixture.Field<DockPanel>(f.form, "dockPanelSimpleMaterial");
            DockVisibility was = simplePanel.Visibility;
            int width = simplePanel.Width;
            SimpleMaterialControl simple = DesignerFixture.Field<SimpleMaterialControl>(f.form, "simpleMaterialControl");
            ToolStripMenuItem newMaterial = DesignerFixture.Field<ToolStripMenuItem>(f.md.materialLibraryControl, "newToolStripMenuItem");
            try
            {
                if (simplePanel.Visibility != DockVisibility.Visible) f.Click("mnuSimpleMaterialWindow");
                for (int i = 0; i < 4; i++) newMaterial.PerformClick();
                simplePanel.Width = 400;
                Rectangle area = simple.Parent.RectangleToScreen(simple.Parent.ClientRectangle);
                Control[] buttons = DesignerFixture.Field<ArrayList>(DesignerFixture.Field<ArrayList>(simple, "toolGroups")[0], "toolBtns").Cast<object>().Select(b => DesignerFixture.Field<Control>(b, "ctrl")).ToArray();
                Assert.True(buttons.Length >= 4);
                Assert.All(buttons, c => Assert.True(area.Contains(c.RectangleToScreen(c.ClientRectangle)), c.Bounds + " in " + area));
                Assert.True(buttons.Select(c => c.Left).Distinct().Count() > 1, "one column: " + string.Join(", ", buttons.Select(c => c.Bounds)));
            }
            finally
            {
                simplePanel.Width = width;
                simplePanel.Visibility = was;
            }
        }
    }
}
