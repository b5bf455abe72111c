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
    public sealed class DesignerFixture : IDisposable
    {
        public readonly AnimationDesignForm form = Designer.Start();
        public ModelDesigner md { get { return ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner; } }
        public void Dispose() { Designer.Close(form); }

        /// <summary>Clicks a main-form menu item (the items are internal).</summary>
        public void Click(string item) { Field<MenuItem>(form, item).PerformClick(); }

        /// <summary>A field of o, declared in its type or a base type, however visible.</summary>
        public static T Field<T>(object o, string name)
        {
            const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, Any) != null) return (T)t.GetField(name, Any).GetValue(o);
            throw new MissingFieldException(name);
        }
    }

    /// <summary>Creation tools and polygon/edge/vertex commands through the designer's own menu and shortcut entries.</summary>
    [Collection("GraphicWindow")]
    public class ModelingCommandTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public ModelingCommandTests(DesignerFixture f) { this.f = f; }

        void Click(string item) { f.Click(item); }

        Component CreateBox()
        {
            Click("mnuCreateBox");
            CharacterHolder ch = f.md.CharacterCurrent;
            Assert.NotNull(ch);
            return (Component)ch.components[0];
        }

        /// <summary>Only this box selected as an object, then the given element mode.</summary>
        Component NewBoxIn(ModelDesigner.ObjectMode mode)
        {
            Component c = CreateBox();
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            f.md.SetObjectMode(mode);
            return c;
        }

        /// <summary>The top face (y = 50) selected the way a click does.</summary>
        Polygon SelectTop(Component c)
        {
            foreach (Polygon p in c.ar_Polys)
                if (Array.TrueForAll(BasePolygon.GetVertexArray(p), v => Meshes.Pos(v).Y == 50f))
                {
                    c.MergePolygonSelection(new ArrayList { p }, ModelDesigner.SelectionOperator.replace);
                    return p;
                }
            throw new InvalidOperationException("no top face");
        }

        /// <summary>Runs a P_ shortcut tool with its value input, as a composite tool step does.</summary>
        void RunParams(string toolName, string input)
        {
            foreach (ShortCutOperation op in f.md.shortCutToolManager.shortCutPolygonTools)
                if (op.toolName == toolName)
                {
                    f.md.paramsInputString = input;
                    op.Execute();
                    f.md.paramsInputString = null;
                    return;
                }
            throw new InvalidOperationException(toolName);
        }

        /// <summary>A mouse event as Windows Forms raises it on the control.</summary>
        internal static void Mouse(Control c, string name, MouseButtons button, float x, float y)
        {
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(c, new object[] { new MouseEventArgs(button, name == "OnMouseMove" ? 0 : 1, (int)x, (int)y, 0) });
        }

        static int[] Counts(Component c) { return new[] { c.totalNumVertexs, c.totalNumEdges, c.totalNumPolys }; }

        [Fact]
        public void CreateBoxMenuMakesAClosedCubeAtTheOrigin()
        {
            Component c = CreateBox();
            Assert.Equal(new[] { 8, 12, 6 }, Counts(c));
            Assert.Equal(0, Meshes.OpenEdges(c));
            foreach (BaseVertex v in c.ar_Vertexs)
                Assert.Equal(50f, Math.Abs(Meshes.Pos(v).X));
        }

        [Fact]
        public void ExtrudeShortcutRaisesTheTopFaceOnFourNewVertices()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            Polygon top = SelectTop(c);
            RunParams("P_Extrude/Bevel Polygon", "20; 0; 1");
            Assert.Equal(new[] { 12, 20, 10 }, Counts(c));
            Assert.Equal(0, Meshes.OpenEdges(c));
            foreach (BaseVertex v in BasePolygon.GetVertexArray(top))
            {
                Assert.Equal(70f, Meshes.Pos(v).Y, 3);
                Assert.True(v.vertexIndexInArray >= 8);
            }
        }

        /// <summary>
        /// Visual Tools > Extrude on two joined quads at the border of a new plane: they go up as one group, the walls
        /// only around the pair, the border between them and the rest of the plane included.
        /// </summary>
        [Fact]
        public void ExtrudePanelRaisesTwoJoinedBorderQuadsOfAPlaneAsOneGroup()
        {
            Click("mnuCreatePlane");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            f.md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            Component c = (Component)f.md.CharacterCurrent.components[0];
            float max = c.ar_Vertexs.Max(v => Meshes.Pos(v).X), third = max / 3;
            int[] counts = Counts(c);
            int open = Meshes.OpenEdges(c);
            ArrayList pair = new ArrayList();
            foreach (Polygon p in c.ar_Polys)
                if (Array.TrueForAll(BasePolygon.GetVertexArray(p), v => Meshes.Pos(v).X >= -third - 0.01f && Math.Abs(Meshes.Pos(v).Z) <= third + 0.01f)) pair.Add(p);
            Assert.Equal(2, pair.Count);
            c.MergePolygonSelection(pair, ModelDesigner.SelectionOperator.replace);
            Click("mnuPolygonExtrude");
            ExtrudePolygonCtrl ctrl = DesignerFixture.Field<PolygonModControl>(f.form, "polygonModControl").extrudePolygonCtrl;
            ctrl.nudPtxPairExtrude.Value = 10f;
            ctrl.btnExtrude.PerformClick();
            f.md.CloseCurrentOperation();
            c = (Component)f.md.CharacterCurrent.components[0];
            // six new vertices, a wall on each of the six edges of the pair's outline, the border one too
            Assert.Equal(new[] { counts[0] + 6, counts[1] + 12, counts[2] + 6 }, Counts(c));
            Assert.Equal(open, Meshes.OpenEdges(c));
            Meshes.AssertSound(c);
            foreach (Polygon p in pair)
                Assert.All(BasePolygon.GetVertexArray(p), v => Assert.Equal(10f, Meshes.Pos(v).Y, 3));
        }

        /// <summary>
        /// The Extrude tool in one direction, random weight 0.5 and per-vertex random on: a drag raises each vertex of the
        /// faces by its own factor (0.5 to 1) of the group's height, so none ends below half of the highest.
        /// </summary>
        [Fact]
        public void ExtrudeDragWithVertexRandomKeepsEveryVertexWithinTheWeight()
        {
            Click("mnuCreatePlane");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            f.md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            Component c = (Component)f.md.CharacterCurrent.components[0];
            c.MergePolygonSelection(new ArrayList(c.ar_Polys), ModelDesigner.SelectionOperator.replace);
            Click("mnuPolygonExtrude");
            ExtrudePolygonCtrl ctrl = DesignerFixture.Field<PolygonModControl>(f.form, "polygonModControl").extrudePolygonCtrl;
            decimal weight = ctrl.nudRandomWeight.Value;
            bool vertexNormal = ctrl.rdbInVertexNormal.Checked;
            try
            {
                ctrl.nudRandomWeight.Value = 0.5m;
                ctrl.cbxAllowIndividualVertexRandom.Checked = true;
                ctrl.rdbInOneDirection.Checked = true;
                Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
                Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
                Mouse(view, "OnMouseMove", MouseButtons.None, p.X, p.Y);
                Mouse(view, "OnMouseDown", MouseButtons.Left, p.X, p.Y);
                for (int k = 1; k <= 8; k++) { Mouse(view, "OnMouseMove", MouseButtons.Left, p.X, p.Y - 8 * k); f.form.Render(); }
                Mouse(view, "OnMouseUp", MouseButtons.Left, p.X, p.Y - 64);
            }
            finally
            {
                ctrl.rdbInVertexNormal.Checked = vertexNormal;
                ctrl.cbxAllowIndividualVertexRandom.Checked = false;
                ctrl.nudRandomWeight.Value = weight;
                f.md.CloseCurrentOperation();
            }
            float[] ys = c.ar_Vertexs.Select(v => Meshes.Pos(v).Y).Where(y => y > 0.001f).ToArray();
            Assert.Equal(16, ys.Length);
            Assert.True(ys.Min() >= 0.5f * ys.Max(), string.Join(" ", ys));
        }

        [Fact]
        public void EditClearHistoryEmptiesTheModelingUndoHistory()
        {
            CreateBox();
            Assert.True(f.md.undoRedoManager.CanUndo);
            Click("mnuClearHistry");
            Assert.False(f.md.undoRedoManager.CanUndo);
        }

        /// <summary>The undo record swaps cloned holders into the scene, so the clone must carry the mesh.</summary>
        [Fact]
        public void UndoAndRedoOfAnExtrudeSwapTheWholeMeshBack()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectTop(c);
            RunParams("P_Extrude/Bevel Polygon", "20; 0; 1");
            f.md.Undo();
            Component u = (Component)f.md.CharacterCurrent.components[0];
            Assert.Equal(new[] { 8, 6 }, new[] { u.ar_Vertexs.Length, u.ar_Polys.Length });
            f.md.Redo();
            u = (Component)f.md.CharacterCurrent.components[0];
            Assert.Equal(new[] { 12, 10 }, new[] { u.ar_Vertexs.Length, u.ar_Polys.Length });
        }

        [Fact]
        public void InsetShortcutPutsASmallerFaceInsideTheTop()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            Polygon top = SelectTop(c);
            RunParams("P_Inset Polygon", "10; 1; True; False; False");
            Assert.Equal(new[] { 12, 20, 10 }, Counts(c));
            foreach (BaseVertex v in BasePolygon.GetVertexArray(top))
            {
                Assert.Equal(50f, Meshes.Pos(v).Y, 3);
                Assert.Equal(40f, Math.Abs(Meshes.Pos(v).X), 3);
            }
        }

        [Fact]
        public void DeletePolygonsShortcutOpensTheBox()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectTop(c);
            RunParams("P_Delete Selected Polygons", "true");
            Assert.Equal(new[] { 8, 12, 5 }, Counts(c));
            Assert.Equal(4, Meshes.OpenEdges(c));
        }

        /// <summary>
        /// Draw Mesh: three strokes each way over the viewport 60 pixels apart around p, dx pixels
        /// right of the origin's screen point (a grid drawn over an earlier one would snap to it),
        /// then what is given to do with the lines and to build the mesh from them.
        /// </summary>
        void DrawMeshGrid(int dx, Action<Control, Vector2> withLines, int[] counts)
        {
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero) + new Vector2(dx, 0);
            Action<string, MouseButtons, Vector2> mouse = (name, b, q) => Mouse(view, name, b, q.X, q.Y);
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);   // with one mesh selected, the new polygons would join it
            int before = f.md.AllCharacters.Count;
            Click("mnuDrawMesh");
            try
            {
                foreach (Vector2 dir in new[] { new Vector2(1, 0), new Vector2(0, 1) })
                    for (int i = -1; i <= 1; i++)
                    {
                        Vector2 s = p + new Vector2(dir.Y, dir.X) * (60 * i) - dir * 100;
                        mouse("OnMouseDown", MouseButtons.Left, s);
                        for (int k = 1; k <= 20; k++) mouse("OnMouseMove", MouseButtons.Left, s + dir * (10 * k));
                        mouse("OnMouseUp", MouseButtons.Left, s + dir * 200);
                    }
                withLines(view, p);
                Assert.Equal(before + 1, f.md.AllCharacters.Count);
                Component c = (Component)f.md.CharacterCurrent.components[0];
                Assert.Equal(counts, Counts(c));
            }
            finally
            {
                f.md.streamLineEngine.drawMeshControl.mnuDeleteAll.PerformClick();   // lines a test left unconverted
                f.md.streamLineEngine.ExitBasicStreamLineTool();
            }
        }

        [Fact]
        public void DrawMeshStrokesGridBecomesFourQuads()
        {
            DrawMeshGrid(0, (view, p) => f.md.streamLineEngine.drawMeshControl.btnConvertLinesToMesh.PerformClick(), new[] { 9, 12, 4 });
        }

        /// <summary>Draw Mesh's Help shows the hotkey box, still empty before an option is pointed at; its Copy ALL copies nothing and throws nothing.</summary>
        [Fact]
        public void DrawMeshCopyAllOfTheEmptyHotkeyBoxDoesNotThrow()
        {
            DrawMeshControl c = f.md.streamLineEngine.drawMeshControl;
            Click("mnuDrawMesh");
            try
            {
                c.btnHelp.PerformClick();
                Assert.Equal(0, c.txtHotKey.TextLength);   // no option pointed at yet
                c.mnuCopyAll.PerformClick();
            }
            finally
            {
                f.md.streamLineEngine.ExitBasicStreamLineTool();
            }
        }

        /// <summary>Delete over a drawn line removes it, as the line menu's Remove Highlighted Lines (Shift+RMB or Delete) says.</summary>
        [Fact]
        public void DrawMeshDeleteRemovesTheLineUnderTheCursor()
        {
            DrawMeshGrid(300, (view, p) =>
            {
                Mouse(view, "OnMouseMove", MouseButtons.None, p.X + 30, p.Y - 60);   // over the top stroke, between two others
                StartInputTests.Key(f.form, "OnKeyDown", Keys.Delete);
                StartInputTests.Key(f.form, "OnKeyUp", Keys.Delete);
                Mouse(view, "OnMouseDown", MouseButtons.Middle, p.X, p.Y);   // a middle click builds the mesh
                Mouse(view, "OnMouseUp", MouseButtons.Middle, p.X, p.Y);
            }, new[] { 6, 7, 2 });
        }

        /// <summary>
        /// Starts the tool by its menu item on a new sphere, the only one selected, and drags in the
        /// viewport from (dx0, dy0) to (dx1, dy1) pixels off the sphere's centre; the number of
        /// vertices moved.
        /// </summary>
        int StrokeOnSphere(string tool, int dx0, int dy0, int dx1, int dy1)
        {
            Click("mnuCreateSphere");
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            Component c = (Component)f.md.CharacterCurrent.components[0];
            SlimDX.Vector3[] before = Array.ConvertAll(c.ar_Vertexs, v => Meshes.Pos(v));
            f.form.Render();
            SlimDX.Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(SlimDX.Vector3.Zero);
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Click(tool);
            Mouse(view, "OnMouseDown", MouseButtons.Left, p.X + dx0, p.Y + dy0);
            for (int i = 0; i <= 8; i++)
            {
                Mouse(view, "OnMouseMove", MouseButtons.Left, p.X + dx0 + (dx1 - dx0) * i / 8, p.Y + dy0 + (dy1 - dy0) * i / 8);
                f.form.Render();   // a frame: the current tool's Update
            }
            Mouse(view, "OnMouseUp", MouseButtons.Left, p.X + dx1, p.Y + dy1);
            f.md.streamLineEngine.ExitBasicStreamLineTool();
            int moved = 0;
            for (int i = 0; i < before.Length; i++) if (SlimDX.Vector3.Distance(before[i], Meshes.Pos(c.ar_Vertexs[i])) > 0.01f) moved++;
            return moved;
        }

        /// <summary>
        /// Create Sphere tool: a drag on the ground makes the sphere, then each step of a vertical drag
        /// adds a stack; the tool queues the step for its Update, which runs in the frame the moving
        /// mouse asks for.
        /// </summary>
        [Fact]
        public void SphereToolUpwardDragAddsAStackPerStep()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            SlimDX.Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(SlimDX.Vector3.Zero);
            SphereParamControl panel = DesignerFixture.Field<BodyModControl>(f.form, "bodyModControl").sphereParamControl;
            int stacks = panel.GetSegments(1);
            Click("mnuOpenSphereTool");
            Mouse(view, "OnMouseDown", MouseButtons.Left, p.X, p.Y);
            for (int k = 1; k <= 4; k++) Mouse(view, "OnMouseMove", MouseButtons.Left, p.X + 15 * k, p.Y);
            Mouse(view, "OnMouseUp", MouseButtons.Left, p.X + 60, p.Y);
            Mouse(view, "OnMouseDown", MouseButtons.Left, p.X, p.Y - 80);
            for (int k = 1; k <= 5; k++)
            {
                // the tool puts the cursor back where the drag began, so each move is one step up
                Mouse(view, "OnMouseMove", MouseButtons.Left, p.X, p.Y - 100 - k % 2);
                f.form.Render();   // the main loop's frame, drawn only when one is due
            }
            Mouse(view, "OnMouseUp", MouseButtons.Left, p.X, p.Y - 100);
            Click("mnuOpenSphereTool");
            int after = panel.GetSegments(1);
            panel.SetSegments(stacks, 1);
            Assert.Equal(stacks + 4, after);
        }

        [Fact]
        public void BrushesStrokeAcrossTheSpherePullsItsVertices()
        {
            Assert.True(StrokeOnSphere("mnuBrushes", -20, 0, 20, 0) > 0);
        }

        /// <summary>Local Tweak is the brush's move mode: the vertices caught at the first step follow the drag.</summary>
        [Fact]
        public void LocalTweakDragCarriesTheVerticesUnderIt()
        {
            Assert.True(StrokeOnSphere("mnuLocalTweak", 0, 5, 0, -35) > 0);
        }

        /// <summary>Vertex > Sculpt: the tweak tool paints the waiting stroke point in each frame's Update.</summary>
        [Fact]
        public void SculptDragAcrossTheSphereMovesItsVertices()
        {
            Assert.True(StrokeOnSphere("mnuVertexTweak", -20, 0, 20, 0) > 0);
        }

        /// <summary>
        /// Visual Tools > Normal: a click on a top corner of the box, just inside the top face, captures
        /// the corner. Reverse (Selected) turns its normal of the top face alone with Single normal, and
        /// all its normals with Normals of captured vertex; Compute Normals (Selected) with Unify makes
        /// them one, the mean of its three faces' normals.
        /// </summary>
        [Fact]
        public void NormalPanelButtonsActOnTheTargetThePanelNames()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.body);
            Vertex corner = (Vertex)Array.Find(c.ar_Vertexs, v => Meshes.Pos(v) == new Vector3(50, 50, 50));
            Func<Vector3[]> normals = () => new[] { 0, 1, 2 }.Select(i => BaseVertex.GetNormal(corner, i)).ToArray();
            f.form.Render();
            VertexNormalCtrl ctrl = DesignerFixture.Field<VertexModControl>(f.form, "vertexModControl").vertexNormalCtrl;
            Click("mnuVertexNormal");
            try
            {
                Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
                Func<Vector3, Vector2> screen = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt;
                Vector2 at = screen(new Vector3(50, 50, 50)), inward = screen(new Vector3(0, 50, 0)) - at;
                at += inward * (3f / inward.Length());
                Cursor.Position = view.PointToScreen(new System.Drawing.Point((int)at.X, (int)at.Y));
                Application.DoEvents();
                Mouse(view, "OnMouseMove", MouseButtons.None, at.X, at.Y);
                Mouse(view, "OnMouseDown", MouseButtons.Left, at.X, at.Y);
                Mouse(view, "OnMouseUp", MouseButtons.Left, at.X, at.Y);
                Vector3[] before = normals();
                DockBarTests.Press(ctrl.cbxReverse);
                Assert.Equal(before.Select(n => n.Y > 0.5f ? -n : n), normals());
                ctrl.rdbAllNormalOfCapturedVertex.Checked = true;
                DockBarTests.Press(ctrl.cbxReverse);
                Assert.Equal(before.Select(n => n.Y > 0.5f ? n : -n), normals());
                ctrl.cbxUnify.Checked = true;
                DockBarTests.Press(ctrl.cbxComputeNormals);
                Assert.All(normals(), n => GeometryTests.AssertNear(Vector3.Normalize(new Vector3(1, 1, 1)), n));
            }
            finally
            {
                ctrl.cbxUnify.Checked = false;
                ctrl.rdbSingleNormal.Checked = true;
                Click("mnuVertexNormal");
                f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            }
        }
    }
}
