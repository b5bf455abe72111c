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

        void Click(string item) { f.Click(item); }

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

        /// <summary>Selects the edges whose ends both meet the test.</summary>
        static void SelectEdges(Component c, Func<Vector3, Vector3, bool> edge)
        {
            ArrayList sel = new ArrayList();
            foreach (Edge e in c.ar_Edges)
                if (edge(Meshes.Pos(BaseEdge.GetVertA(e)), Meshes.Pos(BaseEdge.GetVertB(e)))) sel.Add(e);
            c.MergeEdgeSelection(sel, ModelDesigner.SelectionOperator.replace);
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
                }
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

        /// <summary>The menu opens the density options; Go divides the box's surface into triangles, Accept keeps it as one undo step.</summary>
        [Fact]
        public void IncreaseMeshDensityRunsFromItsOptionsFormAndUndoes()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.body);
            Click("mnuIncreaseMeshDensity");
            Form form = IncMeshDensityForm.frm;
            Assert.True(form.Visible);
            DesignerFixture.Field<Button>(form, "btnOK").PerformClick();
            DesignerFixture.Field<Button>(form, "btnAccept").PerformClick();
            Assert.False(form.Visible);
            Assert.True(c.totalNumVertexs > 8);
            Assert.Equal(0, Meshes.OpenEdges(c));
            Assert.True(Array.TrueForAll(c.ar_Polys, p => BasePolygon.GetVertexArray(p).Length == 3));
            foreach (BaseVertex v in c.ar_Vertexs)
            {
                Vector3 p = Meshes.Pos(v);
                Assert.Equal(50f, Math.Max(Math.Abs(p.X), Math.Max(Math.Abs(p.Y), Math.Abs(p.Z))), 2);
            }
            f.md.Undo();
            Assert.Equal(new[] { 8, 12, 6 }, Counts(Current));
        }

        [Fact]
        public void DeleteInPolygonModeRemovesTheSelectedFace()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectFaces(c, v => v.X == -50f);
            Click("mnuModelingDelete");
            Assert.Equal(new[] { 8, 12, 5 }, Counts(Current));
            Assert.Equal(4, Meshes.OpenEdges(Current));
        }

        /// <summary>Cap Hole on two selected planes with their open edges selected closes the border of each.</summary>
        [Fact]
        public void CapHoleClosesTheBorderOfEachSelectedObject()
        {
            Click("mnuCreatePlane");
            CharacterHolder first = f.md.CharacterCurrent;
            Click("mnuCreatePlane");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            first.Selected = true;
            f.md.CharacterCurrent.Selected = true;
            Click("mnuSetEdgeMode");
            Click("mnuSelectOpenEdges");
            Click("mnuCapHoleSimple");
            Assert.Equal(0, Meshes.OpenEdges((Component)first.components[0]));
            Assert.Equal(0, Meshes.OpenEdges(Current));
        }

        /// <summary>The edge panel's Calculate Symmetry from two selected vertices apart along X: X becomes the mesh's symmetry axis.</summary>
        [Fact]
        public void CalculateSymmetryFromTwoVerticesTakesTheAxisTheyLieApartOn()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.vertex);
            c.MergeVertexSelection(new ArrayList(Array.FindAll(c.ar_Vertexs, v => Meshes.Pos(v) == new Vector3(-50, -50, -50) || Meshes.Pos(v) == new Vector3(50, -50, -50))), ModelDesigner.SelectionOperator.replace);
            NumericalTextBox threshold = DesignerFixture.Field<VertexModControl>(f.form, "vertexModControl").calculateSymmetryCtrl.nTxtThreshold;
            threshold.Value = 0.1f;
            try { DeformToolTests.Press(DesignerFixture.Field<EdgeModControl>(f.form, "edgeModControl").cbxCalculateSymmetry); }
            finally { threshold.Value = 0; }
            Assert.Equal(0, Current.symmetryAxis);
        }

        /// <summary>Two inset faces on opposite sides are bridged into a tunnel through the box.</summary>
        [Fact]
        public void BridgeOfTwoFacesMakesATunnel()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectFaces(c, v => v.Y == 50f, v => v.Y == -50f);
            RunParams("P_Inset Polygon", "10; 1; True; False; False");
            Click("mnuBridgePolygons");
            Assert.Equal(new[] { 16, 32, 16 }, Counts(Current));
            Assert.Equal(0, Meshes.OpenEdges(Current));
        }

        /// <summary>Single Insert on one side edge cuts a loop round the box through the edge's ring.</summary>
        [Fact]
        public void ConnectSingleInsertCutsTheRingOfTheSelectedEdge()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.edge);
            SelectEdges(c, (a, b) => a.X == 50f && b.X == 50f && a.Z == 50f && b.Z == 50f);
            Click("mnuLoopInsert");
            Assert.Equal(new[] { 12, 20, 10 }, Counts(Current));
            Assert.Equal(8, Array.FindAll(Current.ar_Vertexs, v => Meshes.Pos(v).Y != 0f).Length);
        }

        /// <summary>The top and +X faces are flattened onto the 45 degree plane through their corners' centre.</summary>
        [Fact]
        public void FlattenPutsTheSelectedFacesOnOnePlane()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectFaces(c, v => v.Y == 50f, v => v.X == 50f);
            Click("mnuFlattenPolygon");
            int moved = 0;
            foreach (BaseVertex v in Current.ar_Vertexs)
            {
                Vector3 p = Meshes.Pos(v);
                if (p.X != -50f || p.Y != -50f) { Assert.Equal(100f / 3f, p.X + p.Y, 2); moved++; }
            }
            Assert.Equal(6, moved);
        }

        /// <summary>World Space X (Weld) on a box at the origin cuts it at x = 0 and mirrors the kept +X half back, welded.</summary>
        [Fact]
        public void SymmetryCutWorldSpaceXWeldMirrorsTheKeptHalf()
        {
            NewBoxIn(ModelDesigner.ObjectMode.body);
            Click("mnuSymmetryCutWorldSpaceXWeld");
            Assert.Equal(new[] { 12, 20, 10 }, Counts(Current));
            Assert.Equal(0, Meshes.OpenEdges(Current));
            Assert.Equal(4, Array.FindAll(Current.ar_Vertexs, v => Meshes.Pos(v).X == -50f).Length);
        }

        /// <summary>Edit > Undo of a cut leaves the box selected, so the cut applies to it again at once; likewise its picked faces after undoing a Poke.</summary>
        [Fact]
        public void UndoKeepsTheObjectSelectedForTheNextEdit()
        {
            NewBoxIn(ModelDesigner.ObjectMode.body);
            Click("mnuSymmetryCutWorldSpaceXWeld");
            Click("mnuUndo");
            Assert.Equal(8, Current.totalNumVertexs);
            Assert.True(f.md.CharacterCurrent.Selected);
            Click("mnuSymmetryCutWorldSpaceXWeld");
            Assert.Equal(12, Current.totalNumVertexs);

            // The faces picked inside the object stay picked too, so a face edit applies again after its undo.
            f.md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            SelectFaces(Current, v => v.Y == 50f);
            Click("mnuPokePolygon");
            int[] poked = Counts(Current);
            Click("mnuUndo");
            Assert.Equal(2, Array.FindAll(Current.ar_Polys, p => p != null && p.selected).Length);
            Click("mnuPokePolygon");
            Assert.Equal(poked, Counts(Current));
        }

        /// <summary>
        /// An amount typed in Random Move's panel moves the selected (top) vertices by up to it and no other; a second
        /// amount scales that same move, and one undo puts them back.
        /// </summary>
        [Fact]
        public void RandomMoveMovesOnlyTheSelectedVerticesAsOneUndoStep()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.vertex);
            c.MergeVertexSelection(new ArrayList(Array.FindAll(c.ar_Vertexs, v => Meshes.Pos(v).Y == 50f)), ModelDesigner.SelectionOperator.replace);
            Vector3[] before = Array.ConvertAll(c.ar_Vertexs, v => Meshes.Pos(v));
            Click("mnuRandomMoveVertex");
            NumericalTextBox ntxt = DesignerFixture.Field<RandomMoveControl>(f.md, "randomMoveControl").nTxtPairRadius.ntxt;
            Func<float, Vector3[]> type = amount =>
            {
                ntxt.txt.Text = My3DUtil.ConvertFloatValueToUnitString(amount, -1);
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ntxt.txt, new object[] { new KeyEventArgs(Keys.Return) });
                return Array.ConvertAll(Current.ar_Vertexs, v => Meshes.Pos(v));
            };
            Vector3[] at5 = type(5f), at10 = type(10f);
            Click("mnuRandomMoveVertex");
            for (int i = 0; i < before.Length; i++)
            {
                float d = Vector3.Distance(before[i], at5[i]);
                if (before[i].Y == 50f) Assert.InRange(d, 0.001f, 5f * (float)Math.Sqrt(3));
                else Assert.Equal(0f, d);
                Assert.Equal(0f, Vector3.Distance(at10[i] - before[i], 2 * (at5[i] - before[i])), 3);
            }
            f.md.Undo();
            for (int i = 0; i < before.Length; i++) Assert.Equal(before[i], Meshes.Pos(Current.ar_Vertexs[i]));
        }

        /// <summary>
        /// Push-Pull opens the extrude tool in push-pull mode; its Extrude pulls the top face out by one wall length, and
        /// pushing it in again welds the new walls back: the box, not a collapse. Closing the tool ends push-pull mode.
        /// </summary>
        [Fact]
        public void PushPullPullsTheFaceOutAndWeldsItBackIn()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectFaces(c, v => v.Y == 50f);
            Click("mnuPushPull");
            Assert.True(f.md.extrudePolygonOp.IsInPushPullMode);
            ExtrudePolygonCtrl ctrl = DesignerFixture.Field<PolygonModControl>(f.form, "polygonModControl").extrudePolygonCtrl;
            ctrl.nudPtxPairExtrude.Value = 20f;
            ctrl.btnExtrude.PerformClick();
            Assert.Equal(4, Array.FindAll(Current.ar_Vertexs, v => Meshes.Pos(v).Y == 150f).Length);
            ctrl.nudPtxPairExtrude.Value = -20f;
            ctrl.btnExtrude.PerformClick();
            f.md.CloseCurrentOperation();
            Assert.False(f.md.extrudePolygonOp.IsInPushPullMode);
            Assert.Equal(new[] { 8, 12, 6 }, Counts(Current));
            Assert.Equal(4, Array.FindAll(Current.ar_Vertexs, v => Meshes.Pos(v).Y == 50f).Length);
        }

        /// <summary>
        /// Polygon > Turn Quad Flow on an L of three quads of a plane, then Edit > Repeat Last Command on another L: each run
        /// turns its corner's flow (a vertex and a polygon more).
        /// </summary>
        [Fact]
        public void RepeatLastCommandRunsTurnQuadFlowAgain()
        {
            Click("mnuCreatePlane");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            f.md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            // the quads of the 3x3 plane centred at (x, z) thirds
            Action<float[]> selectL = cells => SelectFaces(Current, Array.ConvertAll(new[] { 0, 2, 4 }, i => (Func<Vector3, bool>)(v =>
                Math.Abs(v.X - cells[i] / 3f) <= 0.17f && Math.Abs(v.Z - cells[i + 1] / 3f) <= 0.17f)));
            selectL(new float[] { -1, -1, 0, -1, 0, 0 });
            Click("mnuTurnQuadFlow");
            Assert.Equal(new[] { 17, 10 }, new[] { Current.totalNumVertexs, Current.totalNumPolys });
            selectL(new float[] { 1, 1, 1, 0, 0, 1 });
            Click("mnuRepeatLastCommand");
            Assert.Equal(new[] { 18, 11 }, new[] { Current.totalNumVertexs, Current.totalNumPolys });
        }

        /// <summary>Polygon > Flip Polygon Facing turns the top face down; Edit > Repeat Last Command then turns the bottom face up.</summary>
        [Fact]
        public void RepeatLastCommandRunsFlipPolygonFacingAgain()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            Func<float, float> facingOf = y => BasePolygon.GetPolygonNormalBaseOnArea(Array.Find(c.ar_Polys,
                p => p != null && Array.TrueForAll(BasePolygon.GetVertexArray(p), v => Meshes.Pos(v).Y == y))).Y;
            SelectFaces(c, v => v.Y == 50f);
            Click("mnuFlipPolygonFacing");
            Assert.True(facingOf(50f) < 0f);
            SelectFaces(c, v => v.Y == -50f);
            Click("mnuRepeatLastCommand");
            Assert.True(facingOf(-50f) > 0f);
        }

        /// <summary>Selection > Flip Edges picks the border of a flipped face; Edit > Repeat Last Command picks it again, not the hard edges.</summary>
        [Fact]
        public void RepeatLastCommandRunsSelectFlipEdgesAgain()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectFaces(c, v => v.Y == 50f);
            Click("mnuFlipPolygonFacing");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.edge);
            Func<BaseEdge[]> selected = () => Array.FindAll(Current.ar_Edges, e => e != null && e.selected);
            Click("mnuSelectFlipEdges");
            Assert.Equal(4, selected().Length);
            SelectEdges(Current, (a, b) => false);
            Click("mnuRepeatLastCommand");
            Assert.Equal(4, selected().Length);
            Assert.True(Array.TrueForAll(selected(), e => Meshes.Pos(BaseEdge.GetVertA(e)).Y == 50f && Meshes.Pos(BaseEdge.GetVertB(e)).Y == 50f));
        }

        /// <summary>Selection > Crease Edges at 30 degrees picks the twelve right-angle edges of a box.</summary>
        [Fact]
        public void SelectCreaseEdgesAtThirtyDegreesPicksTheEdgesOfABox()
        {
            NewBoxIn(ModelDesigner.ObjectMode.edge);
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    Form form = null;
                    foreach (Form open in Application.OpenForms) if (open.Modal) form = open;
                    if (form == null) return;
                    timer.Stop();
                    DesignerFixture.Field<NumericUpDown>(form, "nudAngle").Value = 30;
                    DesignerFixture.Field<Button>(form, "btnOK").PerformClick();
                };
                timer.Start();
                Click("mnuSelectCreaseEdges");
            }
            Assert.Equal(12, Array.FindAll(Current.ar_Edges, e => e != null && e.selected).Length);
        }

        /// <summary>A left drag upward in the viewport with the extrude tool open extrudes the selected face, as one undo step.</summary>
        [Fact]
        public void ExtrudeToolViewportDragPullsTheFaceAsOneUndoStep()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectFaces(c, v => v.Y == 50f);
            Click("mnuPolygonExtrude");
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(0, 50, 0));
            Action<string, Vector2> mouse = (name, q) => ModelingCommandTests.Mouse(view, name, MouseButtons.Left, q.X, q.Y);
            mouse("OnMouseDown", p);
            for (int k = 1; k <= 4; k++) mouse("OnMouseMove", p - new Vector2(0, 10 * k));
            mouse("OnMouseUp", p - new Vector2(0, 40));
            f.md.CloseCurrentOperation();
            Assert.Equal(new[] { 12, 20, 10 }, Counts(Current));
            Assert.Equal(4, Array.FindAll(Current.ar_Vertexs, v => Meshes.Pos(v).Y > 60f).Length);
            f.md.Undo();
            Assert.Equal(new[] { 8, 12, 6 }, Counts(Current));
        }

        /// <summary>
        /// With Hinge open (Segments 4, Angle 90), a click on the top face's front edge swings the face up around it in
        /// four extrusions: its back corners end 100 above that edge. One undo step.
        /// </summary>
        [Fact]
        public void HingeClickOnAnEdgeSwingsTheFaceAroundItAsOneUndoStep()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectFaces(c, v => v.Y == 50f);
            Click("mnuPolygonHinge");
            HingeOperationCtrl ctrl = DesignerFixture.Field<PolygonModControl>(f.form, "polygonModControl").hingeOperationCtrl;
            DesignerFixture.Field<NumericUpDown>(ctrl, "nudSegments").Value = 4;
            DesignerFixture.Field<NumericUpDown>(ctrl, "nudAngle").Value = 90;
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(0, 50, 50));
            f.form.Render();   // a frame puts the mesh on the screen, where the edge is picked
            ModelingCommandTests.Mouse(view, "OnMouseDown", MouseButtons.Left, p.X, p.Y);
            ModelingCommandTests.Mouse(view, "OnMouseUp", MouseButtons.Left, p.X, p.Y);
            f.md.CloseCurrentOperation();
            Assert.Equal(new[] { 16, 18 }, new[] { Current.totalNumVertexs, Current.totalNumPolys });   // joined at the edge: no walls on it
            Func<Vector3, int> at = q => Array.FindAll(Current.ar_Vertexs, v => v != null && Vector3.Distance(Meshes.Pos(v), q) < 0.01f).Length;
            Assert.Equal(1, at(new Vector3(50, 150, 50)));
            Assert.Equal(1, at(new Vector3(-50, 150, 50)));
            f.md.Undo();
            Assert.Equal(new[] { 8, 12, 6 }, Counts(Current));
        }

        /// <summary>Alt+C in Push-Pull releases the transform lock (free-move), as the tool's cue offers, and locks it again.</summary>
        [Fact]
        public void PushPullAltCTogglesFreeMove()
        {
            NewBoxIn(ModelDesigner.ObjectMode.polygon);
            Click("mnuPushPull");
            Action<string, Keys> key = (name, k) => StartInputTests.Key(f.form, name, k);
            Action altC = () =>
            {
                key("OnKeyDown", Keys.Menu | Keys.Alt);
                key("OnKeyDown", Keys.C | Keys.Alt);
                f.form.Render();   // the tool reads keys in its Update
                key("OnKeyUp", Keys.C | Keys.Alt);
                key("OnKeyUp", Keys.Menu);
            };
            altC();
            Assert.Contains("Disable free-move<>Alt+C", f.md.extrudePolygonOp.GetOperationCueStrs().ToArray());
            altC();
            Assert.False(f.md.extrudePolygonOp.pushPullTransformLockReleased);
            f.md.CloseCurrentOperation();
        }

        /// <summary>Edge Chamfer's typed Width and Apply on one top edge put its new vertices that width down both faces beside it.</summary>
        [Fact]
        public void EdgeChamferApplyPutsTheNewVerticesTheWidthAlongTheAdjacentFaces()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.edge);
            SelectEdges(c, (a, b) => a.Y == 50f && b.Y == 50f && a.Z == 50f && b.Z == 50f);
            Click("mnuEdgeChamfer");
            ChamferEdgeCtrl ctrl = DesignerFixture.Field<EdgeModControl>(f.form, "edgeModControl").chamferEdgeCtrl;
            ctrl.nudPtxPairExtrude.Value = 10f;
            ctrl.btnExtrude.PerformClick();
            f.md.CloseCurrentOperation();
            Func<float, float, int> at = (y, z) => Array.FindAll(Current.ar_Vertexs, v =>
            {
                Vector3 p = Meshes.Pos(v);
                return Math.Abs(Math.Abs(p.X) - 50f) < 0.001f && Math.Abs(p.Y - y) < 0.001f && Math.Abs(p.Z - z) < 0.001f;
            }).Length;
            Assert.Equal(2, at(40f, 50f));
            Assert.Equal(2, at(50f, 40f));
        }

        /// <summary>Edge Chamfer, Refine corners, Flat, Segments 3 on one top edge: the bevel is cut into three flat segments each side of the kept edge, its five vertices evenly along the chord.</summary>
        [Fact]
        public void EdgeChamferSegmentsCutTheFlatBevelEvenly()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.edge);
            SelectEdges(c, (a, b) => a.Y == 50f && b.Y == 50f && a.Z == 50f && b.Z == 50f);
            Click("mnuEdgeChamfer");
            ChamferEdgeCtrl ctrl = DesignerFixture.Field<EdgeModControl>(f.form, "edgeModControl").chamferEdgeCtrl;
            DesignerFixture.Field<RadioButton>(ctrl, "rdbFlat").Checked = true;
            ctrl.nudSeg.Value = 3;
            ctrl.nudPtxPairExtrude.Value = 10f;
            ctrl.btnExtrude.PerformClick();
            f.md.CloseCurrentOperation();
            ctrl.nudSeg.Value = 1;
            DesignerFixture.Field<RadioButton>(ctrl, "rdbRounded").Checked = true;
            Func<float, int> at = y => Array.FindAll(Current.ar_Vertexs, v => v != null && Math.Abs(Math.Abs(Meshes.Pos(v).X) - 50f) < 0.01f && Math.Abs(Meshes.Pos(v).Y - y) < 0.01f && Math.Abs(Meshes.Pos(v).Z - (90f - y)) < 0.01f).Length;
            Assert.Equal(new[] { 2, 2, 2, 2, 2 }, new[] { at(40f + 10f / 6), at(40f + 20f / 6), at(45f), at(50f - 20f / 6), at(50f - 10f / 6) });
            Meshes.AssertSound(Current);
        }

        /// <summary>Edge Chamfer, Flat, Segments 3 on a plane's open border edges: the cut edges are divided evenly from each border vertex to its chamfer point, and no polygon collapses to zero area.</summary>
        [Fact]
        public void EdgeChamferFlatSegmentsOnTheOpenBorderLeaveNoZeroAreaPolygon()
        {
            Component c;
            PlaneEdgeExtrude(out c);
            Click("mnuEdgeChamfer");
            ChamferEdgeCtrl ctrl = DesignerFixture.Field<EdgeModControl>(f.form, "edgeModControl").chamferEdgeCtrl;
            DesignerFixture.Field<RadioButton>(ctrl, "rdbFlat").Checked = true;
            ctrl.nudSeg.Value = 3;
            ctrl.nudPtxPairExtrude.Value = 0.05f;
            ctrl.btnExtrude.PerformClick();
            f.md.CloseCurrentOperation();
            ctrl.nudSeg.Value = 1;
            DesignerFixture.Field<RadioButton>(ctrl, "rdbRounded").Checked = true;
            foreach (BasePolygon p in Current.ar_Polys)
            {
                if (p == null) continue;
                BaseVertex[] pv = BasePolygon.GetVertexArray(p);
                Vector3 n = Vector3.Zero;
                for (int i = 1; i + 1 < pv.Length; i++) n += Vector3.Cross(Meshes.Pos(pv[i]) - Meshes.Pos(pv[0]), Meshes.Pos(pv[i + 1]) - Meshes.Pos(pv[0]));
                Assert.True(n.Length() > 1e-6f, "zero-area polygon of " + pv.Length + " vertices");
            }
            Meshes.AssertSound(Current);
        }

        /// <summary>Edge Chamfer with Option2 on a plane's inner edge that ends on the open border cuts it: the border end's last edge has no polygon after it.</summary>
        [Fact]
        public void EdgeChamferOption2CutsAnEdgeEndingOnTheOpenBorder()
        {
            Click("mnuCreatePlane");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            f.md.SetObjectMode(ModelDesigner.ObjectMode.edge);
            SelectEdges(Current, (a, b) => Math.Abs(a.Z + 1f / 6) < 0.01f && Math.Abs(b.Z + 1f / 6) < 0.01f && Math.Min(a.X, b.X) < -0.49f && Math.Max(a.X, b.X) < 0f);
            Click("mnuEdgeChamferOption2Enabled");
            Click("mnuEdgeChamfer");
            ChamferEdgeCtrl ctrl = DesignerFixture.Field<EdgeModControl>(f.form, "edgeModControl").chamferEdgeCtrl;
            ctrl.nudPtxPairExtrude.Value = 0.05f;
            ctrl.btnExtrude.PerformClick();
            f.md.CloseCurrentOperation();
            Click("mnuEdgeChamferOption2Enabled");
            Assert.Equal(new[] { 21, 13 }, new[] { Current.totalNumVertexs, Current.totalNumPolys });
        }

        [Fact]
        public void EdgePathSelectMenuOpensItsTool()
        {
            NewBoxIn(ModelDesigner.ObjectMode.body);
            Click("mnuEdgePathSelect");
            Assert.IsType<EdgePathSelectOp>(f.md.currentOperation);
            Click("mnuEdgePathSelect");
            Assert.Null(f.md.currentOperation);
        }

        /// <summary>Edge > Loop Insert's Apply with two cuts splits the face between the two selected edges into three.</summary>
        [Fact]
        public void LoopInsertApplyConnectsTheSelectedEdges()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.edge);
            SelectEdges(c, (a, b) => a.Z == 50f && b.Z == 50f && a.Y == b.Y);
            Click("mnuEdgeConnect");
            ConnectEdgeCtrl ctrl = DesignerFixture.Field<EdgeModControl>(f.form, "edgeModControl").connectEdgeCtrl;
            ctrl.nudNumConnection.Value = 2;
            DesignerFixture.Field<Button>(ctrl, "btnApply").PerformClick();
            f.md.CloseCurrentOperation();
            Assert.Equal(new[] { 12, 18, 8 }, Counts(Current));
            Assert.Equal(4, Array.FindAll(Current.ar_Vertexs, v => Math.Abs(Math.Abs(Meshes.Pos(v).X) - 50f / 3f) < 0.01f && Meshes.Pos(v).Z == 50f).Length);
        }

        /// <summary>Polygon > Chamfer on the selected top face with width 10 bevels the face's border edges.</summary>
        [Fact]
        public void PolygonChamferBevelsTheBorderOfTheSelectedFace()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectFaces(c, v => v.Y == 50f);
            Click("mnuPolygonChamfer");
            ChamferPolygonCtrl ctrl = DesignerFixture.Field<PolygonModControl>(f.form, "polygonModControl").chamferPolygonCtrl;
            ctrl.nudPtxPairExtrude.Value = 10f;
            ctrl.btnExtrude.PerformClick();
            f.md.CloseCurrentOperation();
            Assert.Equal(new[] { 24, 44, 22 }, Counts(Current));   // Segments 2: each corner's two internal edges halved
            Meshes.AssertSound(Current);
            Assert.Equal(4, Array.FindAll(Current.ar_Vertexs, v => Meshes.Pos(v).Y == 50f && Math.Abs(Meshes.Pos(v).X) == 40f && Math.Abs(Meshes.Pos(v).Z) == 40f).Length);
        }

        /// <summary>Polygon Chamfer with Chop corner off and Segments 3 bevels the selected face's border in three rows.</summary>
        [Fact]
        public void PolygonChamferChopWithThreeSegmentsAddsTwoRows()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.polygon);
            SelectFaces(c, v => v.Y == 50f);
            Click("mnuPolygonChamfer");
            ChamferPolygonCtrl ctrl = DesignerFixture.Field<PolygonModControl>(f.form, "polygonModControl").chamferPolygonCtrl;
            DesignerFixture.Field<RadioButton>(ctrl, "rdbChop").Checked = true;
            ctrl.nudSeg.Value = 3;
            ctrl.nudPtxPairExtrude.Value = 10f;
            ctrl.btnExtrude.PerformClick();
            f.md.CloseCurrentOperation();
            DesignerFixture.Field<RadioButton>(ctrl, "rdbRefine").Checked = true;
            ctrl.nudSeg.Value = 2;
            Assert.Equal(new[] { 20, 36, 18 }, Counts(Current));
            Assert.Equal(4, Array.FindAll(Current.ar_Vertexs, v => Math.Abs(Meshes.Pos(v).Y - 140f / 3f) < 0.01f && Math.Abs(Math.Abs(Meshes.Pos(v).X) - 130f / 3f) < 0.01f).Length);
        }

        /// <summary>A new plane, the only object selected, its open edges selected, in Edge mode with Visual Tools > Extrude open; returns its panel.</summary>
        ExtrudeEdgeCtrl PlaneEdgeExtrude(out Component c)
        {
            Click("mnuCreatePlane");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            c = (Component)f.md.CharacterCurrent.components[0];
            Click("mnuSetEdgeMode");
            Click("mnuSelectOpenEdges");
            Click("mnuEdgeExtrude");
            return DesignerFixture.Field<EdgeModControl>(f.form, "edgeModControl").extrudeEdgeCtrl;
        }

        static float MaxX(Component c)
        {
            float x = float.MinValue;
            foreach (BaseVertex v in c.ar_Vertexs) if (v != null) x = Math.Max(x, Meshes.Pos(v).X);
            return x;
        }

        /// <summary>Edge Extrude's flat style Segments: the wall on the open border is cut into that many rings, evenly.</summary>
        [Fact]
        public void EdgeExtrudeFlatSegmentsDivideTheWall()
        {
            Component c;
            ExtrudeEdgeCtrl panel = PlaneEdgeExtrude(out c);
            int border = Meshes.OpenEdges(c), polys = c.totalNumPolys, verts = c.totalNumVertexs;
            float width = MaxX(c);
            try
            {
                panel.nudPtxPairExtrude.Value = 6;
                panel.nudSeg.Value = 3;
                panel.btnExtrude.PerformClick();
                c = (Component)f.md.CharacterCurrent.components[0];
                Assert.Equal(new[] { verts + 3 * border, polys + 3 * border }, new[] { c.totalNumVertexs, c.totalNumPolys });
                Assert.Equal(border, Meshes.OpenEdges(c));
                Meshes.AssertSound(c);
                Assert.Equal(width + 6, MaxX(c), 3);
                int rings = 0;
                foreach (BaseVertex v in c.ar_Vertexs)
                    if (v != null && (Math.Abs(Meshes.Pos(v).X - width - 2) < 1e-3f || Math.Abs(Meshes.Pos(v).X - width - 4) < 1e-3f)) rings++;
                Assert.Equal(2 * 4, rings);   // the side's four vertices in each inner ring, at 1/3 and 2/3 of the amount
            }
            finally
            {
                panel.nudSeg.Value = 1;
                Click("mnuEdgeExtrude");
            }
        }

        /// <summary>After an Edge Extrude the new border is the selection, as a polygon extrude keeps its moved caps: Apply again extrudes on from it.</summary>
        [Fact]
        public void EdgeExtrudeLeavesTheNewBorderSelected()
        {
            Component c;
            ExtrudeEdgeCtrl panel = PlaneEdgeExtrude(out c);
            int border = Meshes.OpenEdges(c), polys = c.totalNumPolys;
            float width = MaxX(c);
            try
            {
                panel.nudPtxPairExtrude.Value = 5;
                panel.btnExtrude.PerformClick();
                panel.btnExtrude.PerformClick();
                c = (Component)f.md.CharacterCurrent.components[0];
                Assert.Equal(polys + 2 * border, c.totalNumPolys);
                Assert.Equal(width + 10, MaxX(c), 3);
                foreach (Edge e in c.ar_Edges) if (e != null) Assert.Equal(Edge.IsOpenEdge(e), e.selected);
            }
            finally
            {
                Click("mnuEdgeExtrude");
            }
        }

        /// <summary>Edge Extrude's Shoulder Style raises the selected inner edges of the plane by the amount (times Extrude scale), a shoulder the amount wide on each side, as one undo step; not Rounded, its Segments (2) rise straight from the Offset ring (1) left flat.</summary>
        [Fact]
        public void EdgeExtrudeShoulderStyleRaisesTheEdgesWithAShoulder()
        {
            Component c;
            ExtrudeEdgeCtrl panel = PlaneEdgeExtrude(out c);
            SelectEdges(c, (a, b) => Math.Abs(a.X - 1f / 6) < 1e-3f && Math.Abs(b.X - 1f / 6) < 1e-3f);
            try
            {
                panel.rdbShoulderStyle.Checked = true;
                panel.cbxRounded.Checked = false;
                panel.nudOffsetSeg.Value = 1;
                panel.nudPtxPairExtrude.Value = 0.1f;
                panel.btnExtrude.PerformClick();
                Func<float, float, int> at = (x, y) => Array.FindAll(Current.ar_Vertexs, v => v != null && Math.Abs(Meshes.Pos(v).X - x) < 1e-4f && Math.Abs(Meshes.Pos(v).Y - y) < 1e-4f).Length;
                Assert.Equal(new[] { 4, 4, 4 }, new[] { at(1f / 6, 0.1f), at(1f / 6 - 0.1f, 0), at(1f / 6 + 0.1f, 0) });
                Assert.Equal(new[] { 4, 4, 4, 4 }, new[] { at(1f / 6 - 0.2f / 3, 0), at(1f / 6 + 0.2f / 3, 0), at(1f / 6 - 0.1f / 3, 0.05f), at(1f / 6 + 0.1f / 3, 0.05f) });
                Meshes.AssertSound(Current);
                f.md.Undo();
                Assert.Equal(new[] { 16, 24, 9 }, Counts(Current));
            }
            finally
            {
                panel.rdbFlatStyle.Checked = true;
                panel.cbxRounded.Checked = true;
                panel.nudOffsetSeg.Value = 0;
                Click("mnuEdgeExtrude");
            }
        }

        /// <summary>Loop Insert's click on a long box's top edge that recedes from the eye cuts the ring at the clicked point, not at the click's on-screen fraction of the edge.</summary>
        [Fact]
        public void LoopInsertCutsARecedingEdgeWhereItIsClicked()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.edge);
            foreach (BaseVertex v in c.ar_Vertexs)   // x 300..500, y 0..100, z -600..600
                c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = new Vector3(400 + 2 * Meshes.Pos(v).X, Meshes.Pos(v).Y + 50, 12 * Meshes.Pos(v).Z);
            AbstractGraphicWindow.PresentTarget view = f.form.graphicWindow.selectedPresentTarget;
            Vector3 eye = view.vEyePt, at = view.vEyeLookAtPt, up = view.vEyeUp;
            view.CalculateViewMatrix(new Vector3(1100, 700, -1100), new Vector3(400, 50, 0), new Vector3(0, 1, 0));   // perspective, looking along the box
            f.form.Render();
            Vector2 p = view.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(300, 100, -300));
            Click("mnuEdgeConnect");
            ConnectEdgeCtrl ctrl = DesignerFixture.Field<EdgeModControl>(f.form, "edgeModControl").connectEdgeCtrl;
            ctrl.rdbAutoSelect.Checked = true;
            ctrl.nudNumConnection.Value = 1;
            Cursor.Position = view.renderTarget.PointToScreen(new System.Drawing.Point((int)p.X, (int)p.Y));
            Application.DoEvents();
            foreach (string e in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                ModelingCommandTests.Mouse(view.renderTarget, e, e == "OnMouseMove" ? MouseButtons.None : MouseButtons.Left, p.X, p.Y);
            ctrl.rdbSelectionOnly.Checked = true;
            f.md.CloseCurrentOperation();
            view.CalculateViewMatrix(eye, at, up);
            Assert.Equal(12, Current.totalNumVertexs);
            Assert.Equal(4, Array.FindAll(Current.ar_Vertexs, v => v != null && Math.Abs(Meshes.Pos(v).Z + 300) < 1f).Length);
        }

        /// <summary>Cut By Spline (Camera) with the box and a spline that lies behind the eye selected: nothing is cut, and the wait cursor goes away again.</summary>
        [Fact]
        public void CutBySplineCameraWithASplineBehindTheEyeGivesTheCursorBack()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.body);
            AbstractGraphicWindow.PresentTarget view = f.form.graphicWindow.selectedPresentTarget;
            Vector3 behind = 2 * view.vEyePt - view.vEyeLookAtPt;
            CharacterHolder spline = CreateCurveOp.CreateCurveObject(f.md, new ArrayList { behind, behind + new Vector3(10, 0, 0) }, false);
            CharacterHolder.AddCharactersIntoDesigner(f.md, new ArrayList { spline }, false);
            CurveTubeOp.SelectObjects(f.md, new ArrayList { f.md.CharacterCurrent, spline });
            f.form.Render();
            Click("mnuEdgeCutBySplineCamera");
            Assert.Equal(new[] { 8, 12, 6 }, Counts(c));
            Assert.Equal(Cursors.Default, f.form.Cursor);
        }

        /// <summary>A cut route from a box corner to the far corner, with every face left out as the extrude carve leaves them out, finds no route and throws nothing.</summary>
        [Fact]
        public void CutRouteWithEveryFaceAroundTheStartLeftOutFindsNoRoute()
        {
            Component c = NewBoxIn(ModelDesigner.ObjectMode.vertex);
            BaseCutOperation op = f.md.cutOperation;
            Vertex start = (Vertex)c.ar_Vertexs[0];
            Vertex end = (Vertex)Array.Find(c.ar_Vertexs, v => Meshes.Pos(v) == -Meshes.Pos(start));
            MethodInfo find = typeof(BaseCutOperation).GetMethod("FindCutsSameComponent", BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(float), typeof(float), typeof(bool), typeof(ReferenceVector3), typeof(bool[]), typeof(ArrayList), typeof(bool), typeof(int) }, null);
            op.initialEdge = op.underCursorEdge = null;
            op.initialPoly = op.underCursorPoly = null;
            op.initialVertex = start;
            op.underCursorVertex = end;
            op.cutPoints = null;
            try
            {
                find.Invoke(op, new object[] { 0f, 0f, false, null, null, new ArrayList(c.ar_Polys), true, 0 });
                Assert.Null(op.cutPoints);
            }
            finally
            {
                op.initialVertex = null;
                op.underCursorVertex = null;
            }
        }
    }
}
