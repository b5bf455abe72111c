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
}
