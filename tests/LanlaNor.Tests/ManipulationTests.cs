using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Soft selection and the manipulators through the designer's menu, windows and viewport.</summary>
    [Collection("GraphicWindow")]
    public class ManipulationTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public ManipulationTests(DesignerFixture f) { this.f = f; }

        /// <summary>A fresh box from Geometry > Create > Box, the only object selected.</summary>
        CharacterHolder NewBox()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.Click("mnuCreateBox");
            f.md.CharacterCurrent.Selected = true;
            return f.md.CharacterCurrent;
        }

        /// <summary>
        /// With one corner selected, the Soft Selection window's check box and a typed fall-off
        /// weight the vertices nearer than the fall-off; Selection > Increase Soft Selection
        /// doubles it and Decrease halves it again.
        /// </summary>
        [Fact]
        public void SoftSelectionWindowAndIncreaseDecreaseSetTheFallOffTheSelectionUses()
        {
            Component c = (Component)NewBox().components[0];
            f.md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            Vertex corner = (Vertex)c.ar_Vertexs.First(v => Meshes.Pos(v) == new Vector3(50, 50, 50));
            c.MergeVertexSelection(new ArrayList { corner }, ModelDesigner.SelectionOperator.replace);
            Vertex[] next = c.ar_Vertexs.Cast<Vertex>().Where(v => Math.Abs((Meshes.Pos(v) - Meshes.Pos(corner)).Length() - 100) < 0.01f).ToArray();
            SoftSelectionControl window = DesignerFixture.Field<SoftSelectionControl>(f.form, "modellingSoftSelectionControl");
            try
            {
                window.cbxVertexSoftSelectionEnable.Checked = true;
                window.nudFallOut.Value = 90;
                Assert.True(f.md.SoftSelectionEnabled);
                Assert.Equal(3, next.Length);
                Assert.All(next, v => Assert.Equal(0f, v.weight));

                f.Click("mnuIncSoftSelection");
                Assert.Equal(180m, window.nudFallOut.Value);
                Assert.All(next, v => Assert.InRange(v.weight, 0.01f, 0.99f));
                // all but the opposite corner, 173 away, where the curve has fallen to 0
                Assert.Equal(7, c.ar_Vertexs.Cast<Vertex>().Count(v => v.weight > 0));

                f.Click("mnuDecSoftSelection");
                Assert.Equal(90m, window.nudFallOut.Value);
                Assert.All(next, v => Assert.Equal(0f, v.weight));
            }
            finally
            {
                window.cbxVertexSoftSelectionEnable.Checked = false;
                window.nudFallOut.Value = 1;
                f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            }
        }

        /// <summary>Edit > WorkPlane > Align to Selection on a box away from the origin; Edit > Undo puts the workplane back, Redo on the box again.</summary>
        [Fact]
        public void UndoAndRedoOfAlignWorkPlaneToSelectionMoveTheWorkplaneBackAndForth()
        {
            NewBox().CharacterObject.BaseMatrix = Matrix.Translation(300, 0, 0);
            WorkPlane plane = ((AnimationDesignGraphicWindow)f.form.graphicWindow).workPlane;
            Matrix before = plane.matrix;
            f.Click("mnuAlignWorkPlaneToSelection");
            Matrix after = plane.matrix;
            Assert.Equal(300f, after.M41, 3);
            f.Click("mnuUndo");
            Assert.Equal(before, plane.matrix);
            f.Click("mnuRedo");
            Assert.Equal(after, plane.matrix);
            f.Click("mnuAlignWorkPlaneToWorldZX");
        }

        /// <summary>
        /// In the Top view a press exactly on the scale manipulator's X handle and a drag right
        /// scale the box along X only (the XY plane, seen edge-on there, holds no point).
        /// </summary>
        [Fact]
        public void ScaleManipulatorInTheTopViewScalesThePressedAxisOnly()
        {
            CharacterHolder box = NewBox();
            f.Click("mnuTopView");
            f.Click("mnuScaleManipulator");
            f.form.Render();
            ScaleGismo gismo = f.md.transformManager.scaleGismo;
            Vector2 centre = DesignerFixture.Field<Vector2>(gismo, "screenCenterPos");
            Vector3[] x = (Vector3[])DesignerFixture.Field<ArrayList>(gismo, "arXYZDirectionPts")[0];
            // the middle of the X handle's head (its points run Y up, from the centre)
            Vector2 p = centre + new Vector2(x[2].X + x[3].X, -x[2].Y - x[3].Y) * 0.5f;
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            try
            {
                ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.None, p.X, p.Y);
                ModelingCommandTests.Mouse(view, "OnMouseDown", MouseButtons.Left, p.X, p.Y);
                for (int k = 1; k <= 4; k++) ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.Left, p.X + 10 * k, p.Y);
                ModelingCommandTests.Mouse(view, "OnMouseUp", MouseButtons.Left, p.X + 40, p.Y);
                Component c = (Component)box.components[0];
                Vector3[] w = c.ar_Vertexs.Where(v => v != null).Select(v => BaseVertex.ComputeWorldPosition(v)).ToArray();
                Assert.True(w.Max(v => v.X) - w.Min(v => v.X) > 101f);
                Assert.Equal(100f, w.Max(v => v.Y) - w.Min(v => v.Y), 2);
                Assert.Equal(100f, w.Max(v => v.Z) - w.Min(v => v.Z), 2);
            }
            finally
            {
                f.Click("menuUndoView");
                f.Click("mnuMoveManipulator");
            }
        }

        /// <summary>
        /// A right drag to the left in the viewport, released and pressed again at once, is a
        /// second press after a drag, not a right double-click (which ends or clears what a view
        /// job is doing).
        /// </summary>
        [Fact]
        public void ARightPressAfterARightDragToTheLeftIsNoDoubleClick()
        {
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            try
            {
                ModelingCommandTests.Mouse(view, "OnMouseDown", MouseButtons.Right, 300, 300);
                for (int k = 1; k <= 4; k++) ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.Right, 300 - 10 * k, 300);
                ModelingCommandTests.Mouse(view, "OnMouseUp", MouseButtons.Right, 260, 300);
                ModelingCommandTests.Mouse(view, "OnMouseDown", MouseButtons.Right, 260, 300);
                Assert.False(f.form.graphicWindow.cursorClerk.mouseRightBtnDoubleClicked);
            }
            finally
            {
                ModelingCommandTests.Mouse(view, "OnMouseUp", MouseButtons.Right, 260, 300);
                f.Click("menuUndoView");
            }
        }
    }
}
