using System;
using System.Linq;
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

        /// <summary>Create Cylinder with pole caps: the body's UV rows keep the 0.9 to 0.1 band, so only the two poles sit on v = 1 and v = 0.</summary>
        [Fact]
        public void CreateCylinderMenuKeepsTheBodyUVsOffThePoleCapRows()
        {
            Form<BodyModControl>("bodyModControl").cylinderParamControl.cbxQuadCap.Checked = false;
            Component c = Create("mnuCreateCylinder");
            Assert.Equal(2, c.ar_VertexAttachingGroupInfos.Count(i => i.attachingGroup0.v > 0.999f || i.attachingGroup0.v < 0.001f));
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

        /// <summary>Presses the box panel's Create/Done button as shown (its twin) by the space key.</summary>
        static void PressCreate(BoxParamControl panel)
        {
            Control twin = (Control)CheckBoxTwin.tb_cbxSrc_cbxTwin[panel.cbxCreate];
            StartInputTests.Key(twin, "OnKeyDown", Keys.Space);
            StartInputTests.Key(twin, "OnKeyUp", Keys.Space);
        }

        /// <summary>
        /// Box tool: a drag in the viewport makes a box; a height typed into the panel (Return)
        /// rebuilds it at that height, and the panel's Done button finishes it, making no other box.
        /// </summary>
        [Fact]
        public void BoxToolTypedHeightAfterADragAppliesAtOnceAndDoneMakesNoSecondBox()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            BoxParamControl panel = Form<BodyModControl>("bodyModControl").boxParamControl;
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            int count = f.md.AllCharacters.Count;
            Click("mnuOpenBoxTool");
            try
            {
                StartInputTests.Drag(view, p, p + new Vector2(60, 40));
                Assert.Equal(count + 1, f.md.AllCharacters.Count);
                Component c = (Component)f.md.CharacterCurrent.components[0];
                // the base spans the whole drag: a corner lies under the release point
                Vector2 end = new Vector2(p.X + 60, p.Y + 40);
                Assert.Contains(c.ar_Vertexs, v => (f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(BaseVertex.ComputeWorldPosition(v)) - end).Length() < 2);
                TextBox height = panel.nTxtPairHeight.ntxt.txt;
                height.Focus();
                height.Text = "150";
                StartInputTests.Key(height, "OnKeyDown", Keys.Return);
                float[] ys = Array.ConvertAll(c.ar_Vertexs, v => Meshes.Pos(v).Y);
                Assert.Equal(150f, ys.Max() - ys.Min(), 3);
                PressCreate(panel);
                Assert.Equal(count + 1, f.md.AllCharacters.Count);
                Assert.Null(f.md.currentOperation);
            }
            finally
            {
                if (f.md.currentOperation != null) Click("mnuOpenBoxTool");
                panel.SizeL = panel.SizeW = panel.SizeH = 100;
            }
        }

        /// <summary>
        /// Cylinder tool: a viewport drag (radius, height, second radius) makes a cylinder; a
        /// length typed into the panel afterwards (Return) rebuilds it at that length.
        /// </summary>
        [Fact]
        public void CylinderToolTypedLengthAfterADragRebuildsTheCylinder()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            CylinderParamControl panel = Form<BodyModControl>("bodyModControl").cylinderParamControl;
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            int count = f.md.AllCharacters.Count;
            Click("mnuOpenCylinderTool");
            try
            {
                StartInputTests.Drag(view, p, p + new Vector2(40, 0));
                for (int k = 1; k <= 4; k++) ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.None, p.X + 40, p.Y - 10 * k);
                ModelingCommandTests.Mouse(view, "OnMouseDown", MouseButtons.Left, p.X + 40, p.Y - 40);
                ModelingCommandTests.Mouse(view, "OnMouseUp", MouseButtons.Left, p.X + 40, p.Y - 40);
                Assert.Equal(count + 1, f.md.AllCharacters.Count);
                TextBox length = panel.nTxtPairLength.ntxt.txt;
                length.Focus();
                length.Text = "150";
                StartInputTests.Key(length, "OnKeyDown", Keys.Return);
                Component c = (Component)((CharacterHolder)f.md.AllCharacters[count]).components[0];
                float[] ys = c.ar_Vertexs.Where(v => v != null).Select(v => Meshes.Pos(v).Y).ToArray();
                Assert.Equal(150f, ys.Max() - ys.Min(), 3);
            }
            finally
            {
                if (f.md.currentOperation != null) Click("mnuOpenCylinderTool");
                panel.nTxtPairLength.Value = 1f;
            }
        }

        /// <summary>
        /// Sphere tool: a viewport drag makes a sphere; a radius typed into the panel afterwards
        /// (Return) resizes it, and every vertex keeps a unit normal.
        /// </summary>
        [Fact]
        public void SphereToolTypedRadiusAfterADragKeepsUnitNormals()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            SphereParamControl panel = Form<BodyModControl>("bodyModControl").sphereParamControl;
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            int count = f.md.AllCharacters.Count;
            float r0 = panel.nTxtPairRadius.Value;
            Click("mnuOpenSphereTool");
            try
            {
                StartInputTests.Drag(view, p, p + new Vector2(60, 0));
                Assert.Equal(count + 1, f.md.AllCharacters.Count);
                CharacterHolder sphere = ((CreateSphereOp)f.md.currentOperation).CreatedCharacter;
                TextBox radius = panel.nTxtPairRadius.ntxt.txt;
                radius.Focus();
                radius.Text = "30";
                StartInputTests.Key(radius, "OnKeyDown", Keys.Return);
                Component c = (Component)sphere.components[0];
                Assert.Equal(30f, Meshes.Pos(c.ar_Vertexs[0]).Length(), 3);
                Assert.All(c.ar_Vertexs, v => Assert.Equal(1f, BaseVertex.GetNormal(v, 0).Length(), 3));
            }
            finally
            {
                if (f.md.currentOperation != null) Click("mnuOpenSphereTool");
                panel.nTxtPairRadius.Value = r0;
            }
        }

        /// <summary>
        /// Sphere tool: with the tool open, Edit > Undo takes back a radius typed after the drag
        /// (mesh and panel go back to the dragged radius) and Edit > Redo puts it back; once an Undo
        /// has gone on to the scene history, Redo redoes that scene step, not the tool's radius, and the panel reads Create.
        /// </summary>
        [Fact]
        public void SphereToolEditUndoAndRedoTakeBackAndPutBackATypedRadius()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            SphereParamControl panel = Form<BodyModControl>("bodyModControl").sphereParamControl;
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            float r0 = panel.nTxtPairRadius.Value;
            Click("mnuOpenSphereTool");
            try
            {
                StartInputTests.Drag(view, p, p + new Vector2(60, 0));
                Component c = (Component)((CreateSphereOp)f.md.currentOperation).CreatedCharacter.components[0];
                float dragged = panel.nTxtPairRadius.Value;
                TextBox radius = panel.nTxtPairRadius.ntxt.txt;
                radius.Focus();
                radius.Text = "20";
                StartInputTests.Key(radius, "OnKeyDown", Keys.Return);
                Click("mnuUndo");
                Assert.Equal(dragged, Meshes.Pos(c.ar_Vertexs[0]).Length(), 3);
                Assert.Equal(dragged, float.Parse(radius.Text), 3);
                Click("mnuRedo");
                Assert.Equal(20f, Meshes.Pos(c.ar_Vertexs[0]).Length(), 3);
                Assert.Equal(20f, float.Parse(radius.Text), 3);
                Click("mnuUndo");
                Click("mnuUndo");
                Click("mnuRedo");
                Assert.Equal(dragged, Meshes.Pos(c.ar_Vertexs[0]).Length(), 3);
                // past the tool's steps, the scene step ends its edit: the panel is ready for a new sphere
                Assert.Equal("Create", panel.cbxCreate.Text);
                Assert.True(DesignerFixture.Field<RadioButton>(panel, "rdbX").Enabled);
            }
            finally
            {
                if (f.md.currentOperation != null) Click("mnuOpenSphereTool");
                panel.nTxtPairRadius.Value = r0;
            }
        }

        /// <summary>Sphere tool: a drag that makes the sphere and a segment drag on it are the tool's alone; the scene history gets the added object and no selection step.</summary>
        [Fact]
        public void SphereToolDragsRecordNoSelectionStep()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            int steps = f.md.undoRedoManager.GetActionDiscriptions(true).Count;
            Click("mnuOpenSphereTool");
            try { StartInputTests.Drag(view, p, p + new Vector2(60, 0)); StartInputTests.Drag(view, p + new Vector2(5, 5), p + new Vector2(5, 65)); }
            finally { if (f.md.currentOperation != null) Click("mnuOpenSphereTool"); }
            System.Collections.ArrayList undo = f.md.undoRedoManager.GetActionDiscriptions(true);
            Assert.Equal(new object[] { "Add objects" }, undo.GetRange(0, undo.Count - steps).ToArray());
        }

        /// <summary>
        /// The box panel's "Create as lattice object" makes a lattice, which Link Lattice binds to
        /// the selected box and Unlink Lattice frees.
        /// </summary>
        [Fact]
        public void BoxPanelLatticeOptionMakesALatticeThatLinkAndUnlinkLatticeFind()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            BoxParamControl panel = Form<BodyModControl>("bodyModControl").boxParamControl;
            Create("mnuCreateBox");
            CharacterHolder box = f.md.CharacterCurrent;
            f.md.ClearSelection(true);
            Click("mnuOpenBoxTool");
            panel.cbxCreateAsLatticeObject.Checked = true;
            try
            {
                PressCreate(panel);
            }
            finally
            {
                panel.cbxCreateAsLatticeObject.Checked = false;
            }
            CharacterHolder lattice = f.md.CharacterCurrent;
            Assert.True(f.md.latticeCharacters.Contains(lattice));
            Component cLattice = (Component)lattice.components[0];
            f.md.ClearSelection(true);
            lattice.Selected = true;
            box.Selected = true;
            Click("mnuLinkLattice");
            Assert.True(cLattice.LatticeDeformInfoContains(box));
            Click("mnuUnlinkLattice");
            Assert.False(cLattice.LatticeDeformInfoContains(box));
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
            a.characterHolder.Selected = true;
            b.characterHolder.Selected = true;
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
            slab.characterHolder.Selected = true;
            pillar.characterHolder.Selected = true;
            Form<ComponentModControl>("componentModControl").booleanCtrl.rdbSubtractAB.Checked = true;
            Click("mnuBooleanGeneral");
            slab.TidyUpSubobjectArrays();
            Assert.Equal(0, Meshes.OpenEdges(slab));
            Meshes.AssertSound(slab);
            // 8 outer and 8 hole corners; 4 sides, 4 hole walls, top and bottom each a ring of two
            Assert.Equal(new[] { 16, 12 }, new[] { slab.totalNumVertexs, slab.totalNumPolys });
            Assert.Equal(100f * 50f * 100f - 30f * 50f * 30f, ModelingTests.Volume(slab), 0);
        }

        /// <summary>
        /// Create Mirror Instance_X of a box at x = 200 makes an instance at x = -200 that frames
        /// draw; a face poked in the box shows in the instance, which Deinstance turns into a mesh
        /// of its own at the mirrored place.
        /// </summary>
        [Fact]
        public void MirrorInstanceFollowsItsSourceAndDeinstanceMakesAMesh()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            Component box = Create("mnuCreateBox");
            CharacterHolder source = f.md.CharacterCurrent;
            source.Position = new Vector3(200, 0, 0);
            f.md.ClearSelection(true);
            source.Selected = true;
            Click("mnuCreateMirrorInstance");
            CharacterHolder inst = f.md.CharacterCurrent;
            Assert.True(inst.isInstance);
            f.form.Render();
            f.md.ClearSelection(true);
            source.Selected = true;
            f.md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            box.MergePolygonSelection(new System.Collections.ArrayList { box.ar_Polys.First(p => BasePolygon.GetVertexArray(p).All(v => Meshes.Pos(v).Y == 50f)) }, ModelDesigner.SelectionOperator.replace);
            Click("mnuPokePolygon");
            Assert.Equal(9, box.totalNumVertexs);
            f.form.Render();
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            inst.Selected = true;
            f.form.Render();
            Click("mnuDeinstance");
            Assert.True(f.md.CharacterCurrent.isEditableMeshObject);
            Component mesh = (Component)f.md.CharacterCurrent.components[0];
            Assert.Equal(9, mesh.totalNumVertexs);
            Assert.Equal(new[] { -250f, -200f, -150f }, mesh.ar_Vertexs.Cast<BaseVertex>().Where(v => v != null).Select(v => (float)Math.Round(BaseVertex.ComputeWorldPosition(v).X)).Distinct().OrderBy(x => x));
            Assert.DoesNotContain(inst, f.md.AllCharacters.Cast<CharacterHolder>());
            f.form.Render();
        }

        /// <summary>A plane made by a drag and then given a typed width segment count has unit normals.</summary>
        [Fact]
        public void PlaneToolTypedSegmentsAfterADragKeepUnitNormals()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            NumericUpDown segs = Form<BodyModControl>("bodyModControl").planeParamControl.nudWSegs;
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            int count = f.md.AllCharacters.Count;
            decimal old = segs.Value;
            Click("mnuOpenPlaneTool");
            try
            {
                StartInputTests.Drag(view, p, p + new Vector2(40, 40));
                Assert.Equal(count + 1, f.md.AllCharacters.Count);
                segs.Focus();
                segs.Text = (old + 3).ToString();
                StartInputTests.Key(segs, "OnKeyDown", Keys.Return);
                Component c = (Component)((CreatePlaneOp)f.md.currentOperation).CreatedCharacter.components[0];
                Assert.Equal((int)(old + 4), c.ar_Vertexs.Where(v => v != null).Select(v => Math.Round(Meshes.Pos(v).X, 3)).Distinct().Count());
                Assert.All(c.ar_Vertexs.Cast<BaseVertex>().Where(v => v != null).Select(v => BaseVertex.GetNormal(v, 0).Length()), n => Assert.Equal(1f, n, 3));
            }
            finally
            {
                if (f.md.currentOperation != null) Click("mnuOpenPlaneTool");
                segs.Value = old;
            }
        }

        /// <summary>Box tool: Edit > Undo takes back a height typed after the drag (box and panel), Edit > Redo puts it back.</summary>
        [Fact]
        public void BoxToolTypedHeightIsUndoneAndRedoneByTheEditMenu()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            BoxParamControl panel = Form<BodyModControl>("bodyModControl").boxParamControl;
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            Click("mnuOpenBoxTool");
            try
            {
                StartInputTests.Drag(view, p, p + new Vector2(60, 40));
                Component c = (Component)((CreateBoxOp)f.md.currentOperation).CreatedCharacter.components[0];
                Func<float> height = () => c.ar_Vertexs.Max(v => Meshes.Pos(v).Y) - c.ar_Vertexs.Min(v => Meshes.Pos(v).Y);
                float h0 = height();
                TextBox txt = panel.nTxtPairHeight.ntxt.txt;
                txt.Focus();
                txt.Text = "150";
                StartInputTests.Key(txt, "OnKeyDown", Keys.Return);
                Click("mnuUndo");
                Assert.Equal(new[] { h0, h0 }, new[] { height(), panel.SizeH });
                Click("mnuRedo");
                Assert.Equal(new[] { 150f, 150f }, new[] { height(), panel.SizeH });
            }
            finally
            {
                if (f.md.currentOperation != null) Click("mnuOpenBoxTool");
                panel.SizeL = panel.SizeW = panel.SizeH = 100;
            }
        }

        /// <summary>Spline tool: Edit > Undo takes back the last clicked point of the new curve, Edit > Redo puts it back.</summary>
        [Fact]
        public void SplineToolPointIsUndoneAndRedoneByTheEditMenu()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            Click("mnuCreateSpline");
            try
            {
                foreach (Vector2 q in new[] { p, p + new Vector2(50, 0), p + new Vector2(50, 50) })
                    StartInputTests.Click(view, q);
                Curve curve = (Curve)((CurveCharacter)DesignerFixture.Field<CharacterHolder>(f.md.currentOperation, "character").character).curves[0];
                Click("mnuUndo");
                Assert.Equal(2, curve.points.Count);
                Click("mnuRedo");
                Assert.Equal(3, curve.points.Count);
            }
            finally
            {
                if (f.md.currentOperation != null) Click("mnuCreateSpline");
            }
        }

        /// <summary>Spline tool: once Undo has gone past the new curve's points to the scene step before the tool, Redo puts back that scene step first.</summary>
        [Fact]
        public void SplineToolRedoAfterUndoPastItsPointsPutsBackTheSceneStepFirst()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Click("mnuCreateBox");
            int count = f.md.AllCharacters.Count;
            Click("mnuCreateSpline");
            try
            {
                // points in a corner of the view, clear of the objects about the origin
                foreach (Vector2 q in new[] { new Vector2(15, 15), new Vector2(65, 15) })
                    StartInputTests.Click(view, q);
                for (int i = 0; i < 3; i++) Click("mnuUndo");
                Assert.Equal(count - 1, f.md.AllCharacters.Count);
                Click("mnuRedo");
                Assert.Equal(count, f.md.AllCharacters.Count);
            }
            finally
            {
                if (f.md.currentOperation != null) Click("mnuCreateSpline");
            }
        }

        /// <summary>Sphere tool: a segment drag on the sphere that changes no segment count leaves no tool step, so the next Undo takes the sphere out.</summary>
        [Fact]
        public void SphereToolSegmentDragThatChangesNothingLeavesNoStep()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            SphereParamControl panel = Form<BodyModControl>("bodyModControl").sphereParamControl;
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            int count = f.md.AllCharacters.Count;
            Click("mnuOpenSphereTool");
            try
            {
                StartInputTests.Drag(view, p, p + new Vector2(60, 0));
                int[] segs = { panel.SegSlice, panel.SegStack };
                StartInputTests.Drag(view, p + new Vector2(5, 5), p + new Vector2(5, 65));
                Assert.Equal(segs, new[] { panel.SegSlice, panel.SegStack });
                Click("mnuUndo");
                Assert.Equal(count, f.md.AllCharacters.Count);
            }
            finally
            {
                if (f.md.currentOperation != null) Click("mnuOpenSphereTool");
            }
        }

        /// <summary>Cylinder tool: after the radius drag, moving the cursor 20 px up gives the height where the cursor meets the axis, about 20 px tall on screen.</summary>
        [Fact]
        public void CylinderToolHeightFollowsTheCursorUpTheAxis()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            AbstractGraphicWindow.PresentTarget pt = f.form.graphicWindow.selectedPresentTarget;
            Vector2 p = pt.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            CharacterHolder[] before = f.md.AllCharacters.Cast<CharacterHolder>().ToArray();
            Click("mnuOpenCylinderTool");
            try
            {
                StartInputTests.Drag(pt.renderTarget, p, p + new Vector2(40, 0));
                ModelingCommandTests.Mouse(pt.renderTarget, "OnMouseMove", MouseButtons.None, p.X + 40, p.Y - 20);
                ModelingCommandTests.Mouse(pt.renderTarget, "OnMouseDown", MouseButtons.Left, p.X + 40, p.Y - 20);
                ModelingCommandTests.Mouse(pt.renderTarget, "OnMouseUp", MouseButtons.Left, p.X + 40, p.Y - 20);
                Component c = (Component)f.md.AllCharacters.Cast<CharacterHolder>().Single(h => !before.Contains(h)).components[0];
                float[] ys = c.ar_Vertexs.Where(v => v != null).Select(v => BaseVertex.ComputeWorldPosition(v).Y).ToArray();
                Vector2 top = pt.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(0, ys.Max() - ys.Min(), 0));
                Assert.InRange(p.Y - top.Y, 15f, 25f);
            }
            finally
            {
                if (f.md.currentOperation != null) Click("mnuOpenCylinderTool");
            }
        }

        /// <summary>
        /// Boolean(General) of boxes sharing face planes: Intersect with a second box moved by
        /// (50, 0, 30), which shares the top and bottom planes, leaves the closed 50 x 100 x 70 box;
        /// A - B of a pillar standing on those planes inside the box cuts a closed hole through it;
        /// Union of the moved box, and of one moved by (50, 30, 30), gives the closed joined solid.
        /// </summary>
        [Fact]
        public void BooleanGeneralOfBoxesSharingFacePlanesGivesClosedSolids()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            BooleanCtrl options = Form<ComponentModControl>("componentModControl").booleanCtrl;
            BoxParamControl panel = Form<BodyModControl>("bodyModControl").boxParamControl;
            // A - B cuts a pillar out; the others take a box moved to share the top and bottom planes
            // (Union also one that shares no plane)
            var cases = new (RadioButton op, Vector3 move, float volume)[]
            {
                (options.rdbIntersect, new Vector3(50, 0, 30), 50f * 100f * 70f),
                (options.rdbSubtractAB, Vector3.Zero, 1e6f - 30f * 100f * 30f),
                (options.rdbUnion, new Vector3(50, 0, 30), 2e6f - 50f * 100f * 70f),
                (options.rdbUnion, new Vector3(50, 30, 30), 2e6f - 50f * 70f * 70f),
            };
            foreach (var c in cases)
            {
                Component a = Create("mnuCreateBox"), b;
                try
                {
                    if (c.op == options.rdbSubtractAB) panel.SizeL = panel.SizeW = 30;
                    b = Create("mnuCreateBox");
                }
                finally
                {
                    panel.SizeL = panel.SizeW = 100;
                }
                foreach (BaseVertex v in b.ar_Vertexs) b.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX += c.move;
                b.UpdateMesh();
                f.md.ClearSelection(true);
                a.characterHolder.Selected = true;
                b.characterHolder.Selected = true;
                c.op.Checked = true;
                Click("mnuBooleanGeneral");
                a.TidyUpSubobjectArrays();
                Assert.Equal(0, Meshes.OpenEdges(a));
                Meshes.AssertSound(a);
                Assert.Equal(c.volume, ModelingTests.Volume(a), 0);
            }
        }
    }
}
