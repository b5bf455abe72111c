using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Visual Tools > Vertex Color: its panel's buttons and its brush in the viewport.</summary>
    [Collection("GraphicWindow")]
    public class VertexColorTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public VertexColorTests(DesignerFixture f) { this.f = f; }

        VertexModControl Panel { get { return DesignerFixture.Field<VertexModControl>(f.form, "vertexModControl"); } }
        VertexColorCtrl Ctrl { get { return Panel.vertexColorCtrl; } }

        /// <summary>Clicks a control as shown: its twin where it has one.</summary>
        static void Press(Control src)
        {
            Control twin = (Control)CheckBoxTwin.tb_cbxSrc_cbxTwin[src] ?? src;
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(twin, new object[] { EventArgs.Empty });
        }

        /// <summary>A new box, the only object selected, in vertex mode, with the tool open in the given mode.</summary>
        Component BoxWithTool(RadioButton mode)
        {
            f.Click("mnuCreateBox");
            Component c = (Component)f.md.CharacterCurrent.components[0];
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            f.md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            Press(Panel.cbxVertexColor);
            Assert.Same(f.md.vertexColorOp, f.md.currentOperation);
            mode.Checked = true;
            return c;
        }

        void CloseTool()
        {
            if (f.md.currentOperation == f.md.vertexColorOp) Press(Panel.cbxVertexColor);
        }

        static int[] Colors(Component c) { return c.ar_VertexGeometryInfos.Take(c.ar_Vertexs.Length).Select(g => g.vertexColor).ToArray(); }

        /// <summary>The panel's Paint Selected button can be reached (scrolled to in the float panel) and paints the selection in one undo step.</summary>
        [Fact]
        public void PaintSelectedIsReachableAndPaintsTheSelectedVertices()
        {
            Component c = BoxWithTool(Ctrl.rdbPaint);
            try
            {
                Button button = Ctrl.btnPaintSelected;
                ScrollableControl floatPanel = (ScrollableControl)Ctrl.Parent;
                floatPanel.ScrollControlIntoView(button);
                Rectangle shown = button.RectangleToScreen(button.ClientRectangle);
                Assert.True(Ctrl.RectangleToScreen(Ctrl.ClientRectangle).Contains(shown) && floatPanel.RectangleToScreen(floatPanel.ClientRectangle).Contains(shown));

                int[] before = Colors(c);
                Vertex.SetVertexWeight((Vertex)c.ar_Vertexs[0], 1);
                Press(Ctrl.btnPaintSelected);
                Assert.Equal(Ctrl.lblCustPaintColorSelected.BackColor.ToArgb(), c.ar_VertexGeometryInfos[0].vertexColor);
                Assert.Equal(before.Skip(1), Colors(c).Skip(1));
                f.md.Undo();
                Assert.Equal(before, Colors((Component)f.md.CharacterCurrent.components[0]));
            }
            finally { CloseTool(); }
        }

        /// <summary>A drag in Paint mode with the biggest brush and Paint through colours the box's vertices under it towards the current colour.</summary>
        [Fact]
        public void PaintDragColoursTheVerticesUnderTheBrush()
        {
            Component c = BoxWithTool(Ctrl.rdbPaint);
            try
            {
                Ctrl.rdbPaintBrush5.Checked = true;
                Ctrl.cbxPainthrough.Checked = true;
                int[] before = Colors(c);
                f.form.Render();
                AbstractGraphicWindow.PresentTarget target = f.form.graphicWindow.selectedPresentTarget;
                BaseVertex near = c.ar_Vertexs.OrderBy(v => (BaseVertex.ComputeWorldPosition(v) - target.vEyePt).Length()).First();
                SlimDX.Vector2 p = target.cursorClerk.GetScreenPtFromWorldSpacePt(BaseVertex.ComputeWorldPosition(near));
                ModelingCommandTests.Mouse(target.renderTarget, "OnMouseDown", MouseButtons.Left, p.X - 10, p.Y);
                for (int i = 0; i <= 4; i++) ModelingCommandTests.Mouse(target.renderTarget, "OnMouseMove", MouseButtons.Left, p.X - 10 + 5 * i, p.Y);
                ModelingCommandTests.Mouse(target.renderTarget, "OnMouseUp", MouseButtons.Left, p.X + 10, p.Y);
                Color painted = Color.FromArgb(c.ar_VertexGeometryInfos[near.vertexIndexInArray].vertexColor), paint = Ctrl.lblCustPaintColorSelected.BackColor;
                Color was = Color.FromArgb(before[near.vertexIndexInArray]);
                Assert.True(Math.Abs(painted.R - paint.R) < Math.Abs(was.R - paint.R) || Math.Abs(painted.B - paint.B) < Math.Abs(was.B - paint.B));
                f.md.Undo();
                Assert.Equal(before, Colors((Component)f.md.CharacterCurrent.components[0]));
            }
            finally { CloseTool(); }
        }

        /// <summary>Symmetry: copy Blue area to Pink area gives each +X vertex the colour of its -X mirror vertex.</summary>
        [Fact]
        public void SymmetryCopiesTheBlueSideColoursToThePinkSide()
        {
            Component c = BoxWithTool(Ctrl.rdbSymmetry);
            try
            {
                foreach (BaseVertex v in c.ar_Vertexs)
                    c.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor = Meshes.Pos(v).X < 0 ? Color.FromArgb(10 + (int)Meshes.Pos(v).Y + 50, 0, (int)Meshes.Pos(v).Z + 50).ToArgb() : Color.Black.ToArgb();
                Press(Ctrl.btnSkinSymmetryLeftToRight);
                foreach (BaseVertex v in c.ar_Vertexs.Where(v => Meshes.Pos(v).X > 0))
                {
                    BaseVertex mirror = c.ar_Vertexs.Single(m => Meshes.Pos(m) == new SlimDX.Vector3(-Meshes.Pos(v).X, Meshes.Pos(v).Y, Meshes.Pos(v).Z));
                    Assert.Equal(c.ar_VertexGeometryInfos[mirror.vertexIndexInArray].vertexColor, c.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor);
                }
            }
            finally { CloseTool(); }
        }

        /// <summary>Curvature: every box corner is convex, so Set Color By Curvature gives it the convex colour; the settings come back from the mesh.</summary>
        [Fact]
        public void BoxCornersTakeTheConvexColourByCurvature()
        {
            Component c = BoxWithTool(Ctrl.rdbCurvature);
            try
            {
                Press(Ctrl.btnComputeVertexCurvature);
                Assert.All(c.vertexCurvatures, k => Assert.True(k > 0.5f));
                Press(Ctrl.btnSetColorByCurvature);
                Assert.All(Colors(c), k => Assert.Equal(Ctrl.lblConvexColor.BackColor.ToArgb(), k));
                float scale = Ctrl.nTxtPairAngleRange.Value;
                Ctrl.nTxtPairAngleRange.Value = 1;
                Press(Ctrl.btnUpdateSettings_Curvature);
                Assert.Equal(scale, Ctrl.nTxtPairAngleRange.Value);
            }
            finally { CloseTool(); }
        }

        /// <summary>
        /// AO: with a plane through a box, the plane's vertices inside the box are covered and its
        /// corners open, as Set Color By AO shows (black inside, lighter outside).
        /// </summary>
        [Fact]
        public void PlaneVertexInsideTheBoxIsDarkestByAO()
        {
            f.Click("mnuCreatePlane");
            Component plane = (Component)f.md.CharacterCurrent.components[0];
            for (int i = 0; i < plane.ar_Vertexs.Length; i++) plane.ar_VertexGeometryInfos[i].vPos_XXX *= 200;   // 3x3 quads over 200 x 200
            BoxWithTool(Ctrl.rdbAO);
            try
            {
                f.md.CharacterCurrent.Selected = false;
                plane.characterHolder.Selected = true;
                Press(Ctrl.btnComputeVertexAO);
                Press(Ctrl.btnSetColorByAO);
                BaseVertex inside = plane.ar_Vertexs.OrderBy(v => Meshes.Pos(v).Length()).First();
                BaseVertex corner = plane.ar_Vertexs.OrderBy(v => Meshes.Pos(v).Length()).Last();
                Assert.Equal(0f, plane.vertexAOs[inside.vertexIndexInArray]);
                Assert.True(plane.vertexAOs[corner.vertexIndexInArray] > 0.5f);
                Assert.Equal(Color.Black.ToArgb(), plane.ar_VertexGeometryInfos[inside.vertexIndexInArray].vertexColor);
                Assert.True(Color.FromArgb(plane.ar_VertexGeometryInfos[corner.vertexIndexInArray].vertexColor).R > 0);
            }
            finally { CloseTool(); }
        }

        /// <summary>Select By Noise selects the one vertex whose colour none of its neighbours has.</summary>
        [Fact]
        public void SelectByNoiseSelectsTheOddColouredVertex()
        {
            Component c = BoxWithTool(Ctrl.rdbPaint);
            try
            {
                for (int i = 0; i < c.ar_Vertexs.Length; i++) c.ar_VertexGeometryInfos[i].vertexColor = (i == 3 ? Color.Red : Color.Blue).ToArgb();
                Press(Ctrl.Controls.Find("btnSelectByNoise", true)[0]);
                Assert.Equal(new[] { 3 }, c.ar_Vertexs.Where(v => ((Vertex)v).weight == 1).Select(v => v.vertexIndexInArray));
            }
            finally { CloseTool(); }
        }

        /// <summary>Bake From Texture gives each vertex its texture's colour (here a plain green texture).</summary>
        [Fact]
        public void BakeFromTextureTakesTheTextureColours()
        {
            Component c = BoxWithTool(Ctrl.rdbPaint);
            string file = Path.Combine(Path.GetTempPath(), "lanlanor_vertexcolor_bake.png");
            try
            {
                using (Bitmap bitmap = new Bitmap(4, 4))
                {
                    using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.Lime);
                    bitmap.Save(file);
                }
                SkinMaterial material = new SkinMaterial("Baked");
                material.fileNameOnMachine = file;
                foreach (BasePolygon p in c.ar_Polys) p.skinMaterial = material;
                Press(Ctrl.Controls.Find("btnBakeFromTexture", true)[0]);
                Assert.All(Colors(c), k => Assert.Equal(Color.Lime.ToArgb(), k));
            }
            finally { CloseTool(); File.Delete(file); }
        }
    }
}
