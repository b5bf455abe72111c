using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>A StreamLine tool's Mouse Function Tools and Mouse Remap (its settings form's groups): the viewport's buttons pick the basic tool.</summary>
    [Collection("GraphicWindow")]
    public class StreamLineMouseToolTests
    {
        /// <summary>
        /// Draw Mesh (key L) with Move as its LMB Tool and Rotate as its RMB Tool: each press runs its button's tool, a button
        /// with none leaves the running one; remapped (LMB and RMB swapped), the right button runs Move.
        /// </summary>
        [Fact]
        public void ButtonPressRunsTheBasicToolOfItsRemappedSlot()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner.StreamLineEngine engine = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner.streamLineEngine;
                ModelDesigner.StreamLineTool tool = engine.strln_DrawRetopo;
                ModelDesigner.StreamLineBasicTool[] all = engine.strlBasicTools.Cast<System.Collections.ArrayList>().SelectMany(g => g.Cast<ModelDesigner.StreamLineBasicTool>()).ToArray();
                ModelDesigner.StreamLineBasicTool move = all.First(t => t.idName == "Move"), rotate = all.First(t => t.idName == "Rotate");
                tool.SetHotKeys(new System.Collections.ArrayList { Keys.L });
                tool.basicTools[1] = move;
                tool.basicTools[3] = rotate;
                Control c = ((AnimationDesignGraphicWindow)form.graphicWindow).selectedPresentTarget.renderTarget;
                StartInputTests.Key(form, "OnKeyDown", Keys.L);
                StartInputTests.Key(form, "OnKeyUp", Keys.L);
                Assert.True(engine.IsDrawMeshToolActivated);
                foreach (var press in new[] { (MouseButtons.Left, move), (MouseButtons.Right, rotate), (MouseButtons.XButton1, rotate) })
                {
                    ModelingCommandTests.Mouse(c, "OnMouseDown", press.Item1, 40, 40);
                    Assert.Same(press.Item2, engine.activatedStrlTool);
                    ModelingCommandTests.Mouse(c, "OnMouseUp", press.Item1, 40, 40);
                }
                tool.mouseMappings = new[] { 2, 1, 0, 3, 4 };
                ModelingCommandTests.Mouse(c, "OnMouseDown", MouseButtons.Right, 40, 40);
                Assert.Same(move, engine.activatedStrlTool);
                ModelingCommandTests.Mouse(c, "OnMouseUp", MouseButtons.Right, 40, 40);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>The vertex panel's StreamLine Move: a drag in a perspective view keeps the selected vertex under the cursor.</summary>
        [Fact]
        public void MoveDragInPerspectiveKeepsTheVertexUnderTheCursor()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                AnimationDesignGraphicWindow w = (AnimationDesignGraphicWindow)form.graphicWindow;
                DesignerFixture.Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                ModelDesigner md = w.modelDesigner;
                md.CharacterCurrent.Selected = true;
                w.viewControlManager.SetToCustomPerspectiveView();
                w.SetBestFitView(false);
                form.Render();
                md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
                Component mesh = (Component)md.CharacterCurrent.components[0];
                Vertex corner = (Vertex)mesh.ar_Vertexs.First(v => Meshes.Pos(v) == new Vector3(50, 50, 50));
                mesh.MergeVertexSelection(new System.Collections.ArrayList { corner }, ModelDesigner.SelectionOperator.replace);
                AbstractGraphicWindow.PresentTarget ptv = w.selectedPresentTarget;
                Assert.False(ptv.orthographicView);
                Vector2 p = ptv.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(50, 50, 50));
                SelectionViewTests.Press(DesignerFixture.Field<Control>(DesignerFixture.Field<object>(form, "vertexModControl"), "cbxMove"));
                ModelingCommandTests.Mouse(ptv.renderTarget, "OnMouseDown", MouseButtons.Left, p.X, p.Y);
                for (int i = 1; i <= 4; i++) ModelingCommandTests.Mouse(ptv.renderTarget, "OnMouseMove", MouseButtons.Left, p.X + 10 * i, p.Y + 5 * i);
                ModelingCommandTests.Mouse(ptv.renderTarget, "OnMouseUp", MouseButtons.Left, p.X + 40, p.Y + 20);
                Assert.True((ptv.cursorClerk.GetScreenPtFromWorldSpacePt(Meshes.Pos(corner)) - (p + new Vector2(40, 20))).Length() < 1f);
            }
            finally
            {
                Designer.Close(form);
            }
        }
    }

    /// <summary>The Spline Tools panel's StreamLine spline buttons that run a first-commit command or tool, through the panel's own buttons.</summary>
    [Collection("GraphicWindow")]
    public class SplineToolsStreamLineButtonTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public SplineToolsStreamLineButtonTests(DesignerFixture f) { this.f = f; }

        CharacterHolder NewSelectedSpline(bool closed, params Vector3[] points)
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            CharacterHolder spline = CreateCurveOp.CreateCurveObject(f.md, new System.Collections.ArrayList(points), closed, true);
            CharacterHolder.AddCharactersIntoDesigner(f.md, new System.Collections.ArrayList { spline }, false);
            CurveTubeOp.SelectObjects(f.md, new System.Collections.ArrayList { spline });
            return spline;
        }

        void Press(string button)
        {
            SelectionViewTests.Press(DesignerFixture.Field<Control>(DesignerFixture.Field<object>(f.form, "splineToolsControl"), button));
        }

        /// <summary>Spline Polygon (Geometry > Create > Spline_2DMesh): a closed square spline gets one face on its four corners.</summary>
        [Fact]
        public void SplinePolygonFacesTheClosedSelectedSpline()
        {
            NewSelectedSpline(true, new Vector3(0, 0, 0), new Vector3(20, 0, 0), new Vector3(20, 0, 20), new Vector3(0, 0, 20));
            int before = f.md.AllCharacters.Count;
            Press("cbxSplinePolygon");
            Assert.Equal(before + 1, f.md.AllCharacters.Count);
            Component c = (Component)f.md.CharacterCurrent.components[0];
            Assert.Equal(new[] { 4, 1 }, new[] { c.totalNumVertexs, c.totalNumPolys });
        }

        /// <summary>Mesh Cut (Cut Edges By Spline): a closed spline round the selected box through its four X edges cuts a loop (6 faces become 10).</summary>
        [Fact]
        public void MeshCutCutsTheSelectedBoxAlongTheSpline()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.Click("mnuCreateBox");
            CharacterHolder box = f.md.CharacterCurrent;
            f.form.Render();
            NewSelectedSpline(true, new Vector3(0, 50, -50), new Vector3(0, 50, 50), new Vector3(0, -50, 50), new Vector3(0, -50, -50));
            box.Selected = true;
            Press("cbxSplineMeshCut");
            for (int i = 0; i < 50 && AbstractGraphicWindow.ProcessStateForm != null; i++) Application.DoEvents();   // the cut runs from its progress form's Shown
            Component c = (Component)box.components[0];
            Assert.Equal(10, c.totalNumPolys);
            Meshes.AssertSound(c);
        }

        /// <summary>Refine Spline (the Insert tool): a click on the selected spline between its points adds a point there.</summary>
        [Fact]
        public void RefineSplineClickAddsAPointOnTheSpline()
        {
            CharacterHolder spline = NewSelectedSpline(false, new Vector3(-40, 0, 0), new Vector3(40, 0, 0));
            f.form.Render();
            Press("cbxRefineSpline");
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(10, 0, 0));
            Cursor.Position = view.PointToScreen(new System.Drawing.Point((int)p.X, (int)p.Y));   // the real pointer's moves, handled while the press is, stay on the spline
            Application.DoEvents();
            StartInputTests.Click(view, p);
            Assert.Equal(3, ((Curve)((CurveCharacter)spline.character).curves[0]).points.Count);
        }
    }
}
