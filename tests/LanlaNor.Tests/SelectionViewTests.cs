/*
 * Drives one running designer form through its menus, tool panels and synthetic mouse and key
 * events, and checks selection, transform, view and modeling results on boxes built in its scene.
 * BoxDesigner is the class fixture: it starts the form once, every test of SelectionViewTests
 * shares that form, scene and undo history, and the form is closed after the last test. Because of
 * that sharing, most tests set body mode again at the end, restore panel options they changed, and
 * some hide the objects earlier tests left before they click. Private helpers project world points
 * into the selected view, send mouse events to its render target, and read a box's first
 * component. StartModeSelectionTests starts and closes a designer of its own.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Selection, transform and view jobs through a running designer holding one box.</summary>
    public sealed class BoxDesigner : IDisposable
    {
        /// <summary>
        /// Created when xUnit builds the class fixture, which happens once for SelectionViewTests,
        /// so this one form serves every test of that class until Dispose.
        /// </summary>
        public readonly AnimationDesignForm form = Designer.Start();
        /// <summary>
        /// Read through the form on every access and cast to the designer's own window type; the
        /// cast throws InvalidCastException if graphicWindow holds another kind of window.
        /// </summary>
        public AnimationDesignGraphicWindow Window { get { return (AnimationDesignGraphicWindow)form.graphicWindow; } }
        /// <summary>
        /// Not cached: each access goes through Window, so it returns whatever modelDesigner the
        /// window holds at that moment.
        /// </summary>
        public ModelDesigner Md { get { return Window.modelDesigner; } }
        /// <summary>A menu item of the form (internal fields).</summary>
        public System.Windows.Forms.MenuItem Mnu(string name) { return DesignerFixture.Field<System.Windows.Forms.MenuItem>(form, name); }
        /// <summary>
        /// xUnit calls this once, after all tests of the class that uses the fixture have run, and
        /// it closes the shared form.
        /// </summary>
        public void Dispose() { Designer.Close(form); }

        /// <summary>A fresh 100-unit box made by the box tool into the scene (earlier ones deselected), in object mode.</summary>
        public CharacterHolder NewBox()
        {
            // Body mode is set first, so a test that ended in vertex, edge or polygon mode does
            // not carry that mode into the deselection and the new box.
            Md.SetObjectMode(ModelDesigner.ObjectMode.body);
            // ToArray takes a snapshot of the characters before the loop, so the loop writes
            // Selected over a fixed array instead of enumerating the live collection.
            foreach (CharacterHolder old in Md.AllCharacters.Cast<CharacterHolder>().ToArray()) old.Selected = false;
            // A 100 by 100 by 100 box with 1 in each of the next three arguments; the tests that
            // use it count 6 faces, and 12 once they are triangulated, and they expect its corners
            // at plus or minus 50 around the origin.
            return Md.createBoxOp.Create(100, 100, 100, 1, 1, 1, false, true);
        }
    }

    /// <summary>
    /// xUnit does not run the tests of one collection in parallel, so this class and
    /// StartModeSelectionTests, which share the "GraphicWindow" name, never drive the UI at the
    /// same time.
    /// </summary>
    [Collection("GraphicWindow")]
    public class SelectionViewTests : IClassFixture<BoxDesigner>
    {
        /// <summary>
        /// xUnit builds a new SelectionViewTests for every test, but each instance receives the
        /// same BoxDesigner, so state left by one test is seen by the next.
        /// </summary>
        readonly BoxDesigner d;
        public SelectionViewTests(BoxDesigner d) { this.d = d; }

        /// <summary>
        /// Every helper below reads only the first entry of components, cast to Component; the cast
        /// throws if that entry is another type.
        /// </summary>
        static Component Mesh(CharacterHolder ch) { return (Component)ch.components[0]; }
        /// <summary>
        /// Counts the polygons of the first component whose selected flag is set; the tests use it
        /// after menu commands, for example 6 after Select All on a box.
        /// </summary>
        static int SelectedPolys(CharacterHolder ch) { return Mesh(ch).ar_Polys.Cast<Polygon>().Count(p => p.selected); }

        /// <summary>
        /// The mean world position of the mesh's vertices, used as the box's centre; for the 8
        /// corners at plus or minus 50 it is the origin, and after an X offset of 10 it is (10, 0,
        /// 0).
        /// </summary>
        static Vector3 Center(CharacterHolder ch)
        {
            Component c = Mesh(ch);
            Vector3 s = Vector3.Zero;
            // Only the first totalNumVertexs entries of ar_Vertexs are summed, and each goes
            // through ComputeWorldPosition, so object transforms are included.
            for (int i = 0; i < c.totalNumVertexs; i++) s += BaseVertex.ComputeWorldPosition(c.ar_Vertexs[i]);
            // With totalNumVertexs at 0, the factor 1f / 0 is positive infinity and 0 times
            // infinity gives NaN in every component.
            return s * (1f / c.totalNumVertexs);
        }

        /// <summary>A fresh 100-unit box from Geometry > Create > Box, the current object and the only one selected, seen from the top.</summary>
        CharacterHolder MenuBoxFromTheTop()
        {
            // Body mode first, so the deselection below and the new box are handled as whole
            // objects whatever mode the previous test left.
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
            foreach (CharacterHolder old in d.Md.AllCharacters.Cast<CharacterHolder>().ToArray()) old.Selected = false;
            // The Create Box menu item makes the box; the method then takes it as the model
            // designer's CharacterCurrent, which the following lines assume.
            d.Mnu("mnuCreateBox").PerformClick();
            d.Md.CharacterCurrent.Selected = true;
            // Top view looks straight down world Y, as TopViewLooksDownAndBestFitCentresTheBox
            // checks, so a point such as (0, 50, 50) lands on the top face's front edge on screen.
            d.Window.viewControlManager.SetToTopView();
            // Rendered once after the view change and before any test computes screen points
            // through Screen.
            d.form.Render();
            return d.Md.CharacterCurrent;
        }

        /// <summary>
        /// Projects a world point to a pixel of the selected view's render target through its
        /// cursor clerk; the result depends on the camera at the moment of the call, so callers set
        /// the view first.
        /// </summary>
        Vector2 Screen(Vector3 world) { return d.Window.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(world); }

        void Mouse(string name, MouseButtons button, Vector2 p)
        {
            // Forwards the event name, such as "OnMouseDown", the button and the point's
            // coordinates to the shared mouse helper, always aimed at the render target of the
            // currently selected view.
            ModelingCommandTests.Mouse(d.Window.selectedPresentTarget.renderTarget, name, button, p.X, p.Y);
        }

        /// <summary>A click at p with the pointer there (the system reports its moves too).</summary>
        void Click(Vector2 p)
        {
            // The real system cursor is moved over the point, converted from view to screen
            // coordinates; the cast to int truncates the fraction, so (12.7, 30.2) becomes (12,
            // 30).
            Cursor.Position = d.Window.selectedPresentTarget.renderTarget.PointToScreen(new System.Drawing.Point((int)p.X, (int)p.Y));
            // Lets the window handle the moves the system reports for that cursor jump before the
            // synthetic events below arrive.
            Application.DoEvents();
            // A hover with no button comes first, then down and up at the same point with no moves
            // between them, so the view sees a click and not a drag.
            Mouse("OnMouseMove", MouseButtons.None, p);
            Mouse("OnMouseDown", MouseButtons.Left, p);
            Mouse("OnMouseUp", MouseButtons.Left, p);
        }

        /// <summary>
        /// A left drag from one view point to another that, unlike Click, leaves the system cursor
        /// where it is.
        /// </summary>
        void Marquee(Vector2 from, Vector2 to)
        {
            Mouse("OnMouseDown", MouseButtons.Left, from);
            // Four moves with the left button held, at a quarter, a half, three quarters and all
            // of the way; from (100, 100) to (200, 140) they land at (125, 110), (150, 120), (175,
            // 130) and (200, 140).
            for (int i = 1; i <= 4; i++) Mouse("OnMouseMove", MouseButtons.Left, from + (to - from) * (i / 4f));
            Mouse("OnMouseUp", MouseButtons.Left, to);
        }

        /// <summary>The world points of the ends of the selected edges.</summary>
        static Vector3[] SelectedEdgeEnds(CharacterHolder ch)
        {
            // Each selected edge adds both of its end points, so the array holds twice as many
            // points as there are selected edges, in the order of ar_Edges.
            return Mesh(ch).ar_Edges.Cast<Edge>().Where(e => e.selected)
                .SelectMany(e => new[] { BaseVertex.ComputeWorldPosition(e.GetVertA()), BaseVertex.ComputeWorldPosition(e.GetVertB()) }).ToArray();
        }

        /// <summary>In edge mode a click picks the edge under the cursor, and Shift+click adds the next one.</summary>
        [Fact]
        public void AClickInEdgeModePicksTheEdgeUnderTheCursorAndShiftClickAddsOne()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.edge);
            // In the top view this point is the middle of the top face's front edge, which runs
            // from (-50, 50, 50) to (50, 50, 50).
            Click(Screen(new Vector3(0, 50, 50)));
            Vector3[] ends = SelectedEdgeEnds(box);
            // Two end points mean that exactly one edge was picked.
            Assert.Equal(2, ends.Length);
            // Both ends must have Z 50 and X of plus or minus 50, so the picked edge is the front
            // top edge; Y is not checked, because in the top view the front bottom edge lies under
            // the same pixels.
            Assert.All(ends, p => Assert.Equal(new Vector2(50, 50), new Vector2(Math.Abs(p.X), p.Z)));

            // ShiftKey together with the Shift modifier flag, as a real key press reports it; the
            // key-up at 103 releases it before the assertion.
            StartInputTests.Key(d.form, "OnKeyDown", Keys.ShiftKey | Keys.Shift);
            Click(Screen(new Vector3(0, 50, -50)));
            StartInputTests.Key(d.form, "OnKeyUp", Keys.ShiftKey);
            // Sorted Z values of all selected ends: the first edge gives 50 and 50, the back edge
            // added with Shift gives -50 and -50.
            Assert.Equal(new[] { -50f, -50f, 50f, 50f }, SelectedEdgeEnds(box).Select(p => p.Z).OrderBy(z => z));
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// Selection > Edge Selection Tools > Path Select: a click on a vertex starts the path and
        /// selects nothing, a click on the next vertex selects the edges between them.
        /// </summary>
        [Fact]
        public void PathSelectSelectsTheEdgesBetweenTheClickedVertices()
        {
            // The same Path Select menu item is clicked once at 116 to start the tool and once at
            // 120, after both vertex clicks, before the assertions.
            CharacterHolder box = MenuBoxFromTheTop();
            d.Mnu("mnuEdgePathSelect").PerformClick();
            // The first click lands on the corner (-50, 50, 50); the assertion right after it
            // expects no edge to be selected yet.
            Click(Screen(new Vector3(-50, 50, 50)));
            Assert.Empty(SelectedEdgeEnds(box));
            Click(Screen(new Vector3(50, 50, 50)));
            d.Mnu("mnuEdgePathSelect").PerformClick();
            // The second corner (50, 50, 50) is adjacent to the first, so the path is the one edge
            // between them: its ends sort to X values -50 and 50 and both have Y and Z of 50.
            Assert.Equal(new[] { -50f, 50f }, SelectedEdgeEnds(box).Select(p => p.X).OrderBy(x => x));
            Assert.All(SelectedEdgeEnds(box), p => Assert.Equal(new Vector2(50, 50), new Vector2(p.Y, p.Z)));
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// In the top view a marquee picks the vertices whose projection lies inside it; with Shift
        /// held a second marquee adds its vertices, with Ctrl held it removes them.
        /// </summary>
        [Fact]
        public void ShiftAndCtrlMarqueesAddAndRemoveTheVerticesTheyProjectAround()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            Component c = Mesh(box);
            // The screen point of the world origin, which the box surrounds.
            Vector2 centre = Screen(Vector3.Zero);
            // Distance in pixels from that point to the farthest projected vertex, plus 20, so a
            // square of half-size r around the centre holds every vertex with a margin.
            float r = c.ar_Vertexs.Max(v => (Screen(BaseVertex.ComputeWorldPosition(v)) - centre).Length()) + 20;
            // Upper is the square's top-left corner, middle the end of its horizontal centre line
            // on the right, lower its bottom-left corner; upper to middle spans the top half on
            // screen and lower to middle the bottom half.
            Vector2 upper = centre - new Vector2(r, r), middle = centre + new Vector2(r, 0), lower = centre + new Vector2(-r, r);
            // Applies a predicate to each vertex's screen offset from the centre row; negative
            // offsets lie above the centre because screen Y grows downwards. Vertices on top of
            // one another in the top view share an offset and so the same answer.
            Func<Func<float, bool>, bool[]> expected = inside => c.ar_Vertexs.Select(v => inside(Screen(BaseVertex.ComputeWorldPosition(v)).Y - centre.Y)).ToArray();
            // A vertex counts as selected when its weight is exactly 1f, and that is the reading
            // the assertions compare with.
            Func<bool[]> selected = () => c.ar_Vertexs.Select(v => ((Vertex)v).weight == 1f).ToArray();

            Marquee(upper, middle);
            // A plain marquee over the top half replaces the selection with the vertices projected
            // above the centre row.
            Assert.Equal(expected(dy => dy < 0), selected());
            StartInputTests.Key(d.form, "OnKeyDown", Keys.ShiftKey | Keys.Shift);
            Marquee(lower, middle);
            StartInputTests.Key(d.form, "OnKeyUp", Keys.ShiftKey);
            // With Shift the marquee over the bottom half adds to the first one, so every vertex
            // is selected.
            Assert.Equal(expected(dy => true), selected());
            StartInputTests.Key(d.form, "OnKeyDown", Keys.ControlKey | Keys.Control);
            Marquee(upper, middle);
            StartInputTests.Key(d.form, "OnKeyUp", Keys.ControlKey);
            // With Ctrl the top-half marquee removes its vertices again, leaving only those below
            // the centre row.
            Assert.Equal(expected(dy => dy > 0), selected());
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// Select All, Clear Selection, Grow, Inverse and Shrink act on whole objects in body mode
        /// and on faces in polygon mode; the face counts follow the six sides of a cube.
        /// </summary>
        [Fact]
        public void SelectAllInvertAndGrowFollowTheMode()
        {
            CharacterHolder box = d.NewBox();
            ModelDesigner md = d.Md;
            d.Mnu("mnuSelectAll").PerformClick();
            Assert.True(box.Selected);
            d.Mnu("mnuModelingClearSelection").PerformClick();
            Assert.False(box.Selected);
            // The box is selected again before polygon mode, so the polygon commands find it
            // selected.
            d.Mnu("mnuSelectAll").PerformClick();

            md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            d.Mnu("mnuSelectAll").PerformClick();
            Assert.Equal(6, SelectedPolys(box));
            d.Mnu("mnuModelingClearSelection").PerformClick();
            Assert.Equal(0, SelectedPolys(box));
            ((Polygon)Mesh(box).ar_Polys[0]).selected = true;
            d.Mnu("mnuGrowSelection").PerformClick();
            // Growing one cube face adds its four neighbours, 1 + 4 = 5; the opposite face shares
            // no edge with it.
            Assert.Equal(5, SelectedPolys(box));
            d.Mnu("mnuInverseSelection").PerformClick();
            // Inverting 5 of 6 faces leaves only the face opposite the first one.
            Assert.Equal(1, SelectedPolys(box));
            d.Mnu("mnuShrinkSelection").PerformClick();
            // That lone face has no selected neighbour, and the assertion expects Shrink to leave
            // no face selected.
            Assert.Equal(0, SelectedPolys(box));
            md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// Save Current Subobject Selection keeps the polygon selection and Restore Last puts it back;
        /// saving again opens the dialog, where Merge and Confirm keep the union of both selections.
        /// </summary>
        [Fact]
        public void SavedSubobjectSelectionIsRestoredAndMergedThroughTheDialog()
        {
            CharacterHolder box = d.NewBox();
            box.Selected = true;
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            Polygon[] polys = Mesh(box).ar_Polys.Cast<Polygon>().ToArray();
            // Replace makes polys[0] the only selected face before the first save.
            Mesh(box).MergePolygonSelection(new System.Collections.ArrayList { polys[0] }, ModelDesigner.SelectionOperator.replace);
            d.Mnu("mnuSaveSubobjectSelection").PerformClick();
            Mesh(box).MergePolygonSelection(new System.Collections.ArrayList { polys[1] }, ModelDesigner.SelectionOperator.replace);
            // Restore brings back the saved selection, so polys[1], selected just before, is no
            // longer selected.
            d.Mnu("mnuRestoreLastSubobjectSelection").PerformClick();
            Assert.True(polys[0].selected && !polys[1].selected);

            Mesh(box).MergePolygonSelection(new System.Collections.ArrayList { polys[1] }, ModelDesigner.SelectionOperator.replace);
            // The second save opens a dialog while PerformClick at 209 is still running. A Windows
            // Forms timer ticks on the UI thread through whatever message loop is pumping, so
            // every 50 ms it can look for the dialog and press its buttons.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                var dlg = System.Windows.Forms.Application.OpenForms.OfType<SaveSubobjectSelectionForm>().FirstOrDefault();
                // Ticks before the dialog exists return without stopping the timer, so it keeps
                // polling.
                if (dlg == null) return;
                // Stopped before the clicks, so one dialog receives exactly one Merge and one
                // Confirm.
                timer.Stop();
                foreach (string button in new[] { "btnMerge", "btnConfirm" })
                    ((System.Windows.Forms.Button)typeof(SaveSubobjectSelectionForm).GetField(button, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dlg)).PerformClick();
            };
            timer.Start();
            d.Mnu("mnuSaveSubobjectSelection").PerformClick();
            // Clearing the selection first means the faces the restore at 211 selects all come
            // from the merged save.
            d.Mnu("mnuModelingClearSelection").PerformClick();
            d.Mnu("mnuRestoreLastSubobjectSelection").PerformClick();
            // Merge keeps both saves, polys[0] and then polys[1], so the union is two faces.
            Assert.Equal(2, SelectedPolys(box));
            Assert.True(polys[0].selected && polys[1].selected);
        }

        /// <summary>Presses a tool panel button as shown (its twin) and releases it over the label of its press-and-drag menu, or clicks it.</summary>
        void Press(string panel, string button, string item = null)
        {
            // Looks up the tool panel by its field name on the form, then the button by its field
            // name inside that panel.
            Press(DesignerFixture.Field<System.Windows.Forms.Control>(DesignerFixture.Field<object>(d.form, panel), button), item);
        }

        /// <summary>As above, for a button of a tool's option panel (one without a twin is pressed itself).</summary>
        internal static void Press(System.Windows.Forms.Control src, string item = null)
        {
            // The twin is the control shown on screen and receives the mouse events; when the
            // table has no entry for src, the lookup gives null and src itself is used.
            System.Windows.Forms.Control twin = (System.Windows.Forms.Control)CheckBoxTwin.tb_cbxSrc_cbxTwin[src] ?? src;
            // Press at (5, 5) inside the twin, with the left button.
            ModelingCommandTests.Mouse(twin, "OnMouseDown", System.Windows.Forms.MouseButtons.Left, 5, 5);
            System.Drawing.Point at = new System.Drawing.Point(5, 5);
            if (item != null)
            {
                // The press-and-drag menu's label is looked up among the panels under src's
                // grandparent and must be visible and have exactly the item's text; First throws
                // if none matches.
                System.Windows.Forms.Control label = src.Parent.Parent.Controls.OfType<System.Windows.Forms.Panel>()
                    .SelectMany(p => p.Controls.OfType<System.Windows.Forms.Label>()).First(l => l.Text == item && l.Visible);
                // The label's position in grandparent coordinates, minus src's position in the
                // same coordinates, plus 3 to get inside the label. With a panel at (0, 40), a
                // label at (10, 5), src at (4, 6) and src's parent at (0, 0), the release lands at
                // (10, 45) - (4, 6) + (3, 3) = (9, 42).
                at = label.Parent.Location + (System.Drawing.Size)label.Location - (System.Drawing.Size)src.Location - (System.Drawing.Size)src.Parent.Location + new System.Drawing.Size(3, 3);
            }
            else
                typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(twin, new object[] { EventArgs.Empty });
            // A move and then a release at the chosen point; with an item that point is over the
            // label, which picks it from the menu.
            ModelingCommandTests.Mouse(twin, "OnMouseMove", System.Windows.Forms.MouseButtons.Left, at.X, at.Y);
            ModelingCommandTests.Mouse(twin, "OnMouseUp", System.Windows.Forms.MouseButtons.Left, at.X, at.Y);
        }

        /// <summary>
        /// The vertex panel's StreamLine Move button starts the Move tool: a drag in the top view carries the selected vertex
        /// with the cursor (the others stay) as one undo step; the button again ends the tool.
        /// </summary>
        [Fact]
        public void StreamLineMoveButtonDragMovesTheSelectedVertex()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            // Meshes.Pos is compared exactly, so only the corner whose stored position is (50, 50,
            // 50) matches.
            Vertex corner = (Vertex)Mesh(box).ar_Vertexs.First(v => Meshes.Pos(v) == new Vector3(50, 50, 50));
            Mesh(box).MergeVertexSelection(new System.Collections.ArrayList { corner }, ModelDesigner.SelectionOperator.replace);
            Vector2 p = Screen(new Vector3(50, 50, 50));
            // The first press starts the Move tool; the second press at 256 ends it, and the
            // assertion at 257 expects no StreamLine tool to be active.
            Press("vertexModControl", "cbxMove");
            Mouse("OnMouseDown", MouseButtons.Left, p);
            // Four moves of 10 pixels to the right with the left button held, ending 40 pixels
            // right of the corner, where the button is released.
            for (int i = 1; i <= 4; i++) Mouse("OnMouseMove", MouseButtons.Left, p + new Vector2(10 * i, 0));
            Mouse("OnMouseUp", MouseButtons.Left, p + new Vector2(40, 0));
            Press("vertexModControl", "cbxMove");
            Assert.False(d.Md.streamLineEngine.HasToolActivated);
            // With precision 0 the assertion rounds both values to whole numbers, so the corner
            // must lie 40 pixels right of where it started, to the nearest pixel.
            Assert.Equal(p.X + 40, Screen(Meshes.Pos(corner)).X, 0);
            // Seven of the eight corners keep an X of plus or minus 50; only the dragged corner
            // has left that plane.
            Assert.Equal(7, Mesh(box).ar_Vertexs.Count(v => Math.Abs(Meshes.Pos(v).X) == 50f));
            d.Md.Undo();
            // Read through CharacterCurrent rather than box, because after Undo the current object
            // need not be the same instance; all eight corners are back.
            Assert.Equal(8, Mesh(d.Md.CharacterCurrent).ar_Vertexs.Count(v => Math.Abs(Meshes.Pos(v).X) == 50f));
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>The polygon panel's StreamLine Bevel/Inset button opens the bevel tool, whose Apply pulls the selected face out; the button again closes it (undone for the later tests).</summary>
        [Fact]
        public void StreamLineBevelInsetButtonOpensTheBevelTool()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            // Faces whose every vertex has Y 50, which on this box is the top face alone.
            Mesh(box).MergePolygonSelection(new System.Collections.ArrayList(Mesh(box).ar_Polys.Cast<Polygon>().Where(p =>
                BasePolygon.GetVertexArray(p).All(v => Meshes.Pos(v).Y == 50f)).ToArray()), ModelDesigner.SelectionOperator.replace);
            Press("polygonModControl", "cbxStrSTools");
            // The StreamLine button has made the bevel operation the current one.
            Assert.Same(d.Md.bevelPolygonOp, d.Md.currentOperation);
            BevelPolygonCtrl ctrl = DesignerFixture.Field<PolygonModControl>(d.form, "polygonModControl").bevelPolygonCtrl;
            ctrl.nudPtxPairExtrude.Value = 20f;
            // Extrude with 20 in the pair box lifts the top face's four corners from Y 50 to Y 70,
            // which the next line counts.
            ctrl.btnExtrude.PerformClick();
            Assert.Equal(4, Mesh(d.Md.CharacterCurrent).ar_Vertexs.Count(v => Meshes.Pos(v).Y == 70f));
            Press("polygonModControl", "cbxStrSTools");
            // The second press closes the bevel tool; the Undo after it takes the extrusion back
            // for the tests that follow.
            Assert.Null(d.Md.currentOperation);
            d.Md.Undo();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>The edge panel's StreamLine Ring Select button selects the ring of the selected edge, as Selection > Ring Edges does.</summary>
        [Fact]
        public void StreamLineRingSelectButtonSelectsTheRingOfTheSelectedEdge()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.edge);
            // Edges with both ends at Y 50 and Z 50: the front top edge, which runs along X.
            Mesh(box).MergeEdgeSelection(new System.Collections.ArrayList(Mesh(box).ar_Edges.Cast<Edge>().Where(e =>
                Meshes.Pos(BaseEdge.GetVertA(e)).Y == 50f && Meshes.Pos(BaseEdge.GetVertB(e)).Y == 50f && Meshes.Pos(BaseEdge.GetVertA(e)).Z == 50f && Meshes.Pos(BaseEdge.GetVertB(e)).Z == 50f).ToArray()), ModelDesigner.SelectionOperator.replace);
            Press("edgeModControl", "cbxStrHTools");
            Edge[] ring = Mesh(box).ar_Edges.Cast<Edge>().Where(e => e.selected).ToArray();
            // A cube's ring through that edge is the four edges parallel to it.
            Assert.Equal(4, ring.Length);
            // Every ring edge has ends with different X values, so all four run along X like the
            // one picked.
            Assert.True(ring.All(e => Meshes.Pos(BaseEdge.GetVertA(e)).X != Meshes.Pos(BaseEdge.GetVertB(e)).X));
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// The vertex panel's Select button, used as a press-and-drag menu with "Polygons in
        /// selected vertices", selects the faces of the selected vertices.
        /// </summary>
        [Fact]
        public void VertexPanelSelectMenuPicksThePolygonsInTheSelectedVertices()
        {
            CharacterHolder box = d.NewBox();
            box.Selected = true;
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            // Array.FindAll keeps the four vertices with Y 50, the top corners.
            Mesh(box).MergeVertexSelection(new System.Collections.ArrayList(Array.FindAll(Mesh(box).ar_Vertexs, v => Meshes.Pos(v).Y == 50f)), ModelDesigner.SelectionOperator.replace);
            Press("vertexModControl", "btnSelect2EV", "Polygons in selected vertices");
            // Of the six faces only the top one has all four of its corners in that selection, and
            // the count must be 1.
            Assert.Equal(1, SelectedPolys(box));
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// The polygon panel's Triangulate button applied to every face splits each quad into two
        /// triangles.
        /// </summary>
        [Fact]
        public void PolygonPanelTriangulateButtonSplitsTheSelectedFaces()
        {
            CharacterHolder box = d.NewBox();
            // Select All in body mode selects the box, and Select All again in polygon mode
            // selects all of its six faces.
            d.Mnu("mnuSelectAll").PerformClick();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            d.Mnu("mnuSelectAll").PerformClick();
            Press("polygonModControl", "cbxTriangulate");
            // Six quads give 6 × 2 = 12 triangles.
            Assert.Equal(12, Mesh(box).totalNumPolys);
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// The polygon panel's Flip Normal button reverses the order of the vertices of a selected
        /// face.
        /// </summary>
        [Fact]
        public void PolygonPanelFlipButtonTurnsTheSelectedFacesOver()
        {
            CharacterHolder box = d.NewBox();
            box.Selected = true;
            d.Md.CharacterCurrent = box;   // Select All picks elements only with a current mesh object
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            d.Mnu("mnuSelectAll").PerformClick();
            Polygon p = (Polygon)Mesh(box).ar_Polys[0];
            // The vertex order of face 0 before the flip, compared with its order afterwards.
            BaseVertex[] before = BasePolygon.GetVertexArray(p);
            Press("polygonModControl", "cbxFlipNormal");
            BaseVertex[] after = BasePolygon.GetVertexArray(p);
            // Either order counts as flipped: for [a, b, c, d] it accepts [d, c, b, a] or [a, d,
            // c, b]; both run round the face the other way.
            Assert.True(after.SequenceEqual(Enumerable.Reverse(before)) || after.SequenceEqual(before.Take(1).Concat(Enumerable.Reverse(before.Skip(1)))));
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>Simplify opens in vertex mode, where its Generate button must stay usable; it removes vertices of the flat faces.</summary>
        [Fact]
        public void SimplifyGenerateRemovesVerticesOfTheMesh()
        {
            // NewBox is used here for its deselection of earlier objects; the box it makes is not
            // used further.
            d.NewBox();
            // The same call as in NewBox with 3 in place of each 1; its vertex count is read
            // before Simplify runs.
            CharacterHolder box = d.Md.createBoxOp.Create(100, 100, 100, 3, 3, 3, false, true);
            box.Selected = true;
            d.Md.CharacterCurrent = box;
            int before = Mesh(box).totalNumVertexs;
            d.Mnu("mnuVertexSimplify").PerformClick();
            System.Windows.Forms.Control generate = DesignerFixture.Field<System.Windows.Forms.Control>(DesignerFixture.Field<VertexModControl>(d.form, "vertexModControl").simplifyCtrl, "cbxGenerate");
            // Generate must be enabled in vertex mode, where Simplify opens.
            Assert.True(generate.Enabled);
            Press(generate);
            // Polls up to 400 times at 25 ms, roughly ten seconds, pumping messages between tries,
            // until the vertex count changes; the assertion after the loop then checks that it
            // went down.
            for (int i = 0; i < 400 && Mesh(box).totalNumVertexs == before; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(25);
            }
            Assert.True(Mesh(box).totalNumVertexs < before);
            // The same menu item again closes Simplify, before the mode is set back to body.
            d.Mnu("mnuVertexSimplify").PerformClick();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>Simplify on the four border vertices of an open box, all closer than the thickness, keeps the border a loop of at least three vertices.</summary>
        [Fact]
        public void SimplifyBorderWithinTheThicknessKeepsTheLoopOpen()
        {
            CharacterHolder box = d.NewBox();
            box.Selected = true;
            d.Md.CharacterCurrent = box;
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            // The top face, the only one whose vertices all have Y 50, is selected and deleted
            // next, which leaves the box open with its four top corners as a border.
            Mesh(box).MergePolygonSelection(new System.Collections.ArrayList(Mesh(box).ar_Polys.Cast<Polygon>()
                .Where(p => BasePolygon.GetVertexArray(p).All(v => Meshes.Pos(v).Y == 50f)).ToArray()), ModelDesigner.SelectionOperator.replace);
            d.Mnu("mnuModelingDelete").PerformClick();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            d.Mnu("mnuVertexSimplify").PerformClick();
            SimplifyCtrl simplify = DesignerFixture.Field<VertexModControl>(d.form, "vertexModControl").simplifyCtrl;
            // Selection only limits Simplify to the selected vertices; it is unchecked again at
            // 388 together with the thickness, because the panel is shared by later tests.
            DesignerFixture.Field<CheckBox>(simplify, "cbxSelectionOnly").Checked = true;
            // A thickness of 1000 is far above the 100 units between border corners, so every pair
            // of them lies within it.
            simplify.Thickness = 1000;
            // Entries are checked for null before reading positions, and the four with Y 50, the
            // border corners, become the selection.
            Mesh(box).MergeVertexSelection(new System.Collections.ArrayList(Mesh(box).ar_Vertexs.Where(v => v != null && Meshes.Pos(v).Y == 50f).ToArray()), ModelDesigner.SelectionOperator.replace);
            Press(DesignerFixture.Field<Control>(simplify, "cbxGenerate"));
            // Waits, up to 400 times 25 ms, while the window's process state form is open.
            for (int i = 0; i < 400 && AbstractGraphicWindow.ProcessStateForm != null; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(25);
            }
            // The border must still be four open edges, a closed loop round the hole, not
            // collapsed.
            Assert.Equal(4, Meshes.OpenEdges(Mesh(box)));
            simplify.Thickness = 0;
            DesignerFixture.Field<CheckBox>(simplify, "cbxSelectionOnly").Checked = false;
            d.Mnu("mnuVertexSimplify").PerformClick();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// The normal panel's Reverse All button turns each vertex normal to point the opposite
        /// way.
        /// </summary>
        [Fact]
        public void NormalPanelReverseAllTurnsTheNormalsAround()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            d.Mnu("mnuVertexNormal").PerformClick();
            BaseVertex v = Mesh(box).ar_Vertexs[0];
            // GetNormal with index 0 is read before and after the button, on the same vertex.
            Vector3 before = BaseVertex.GetNormal(v, 0);
            Press(DesignerFixture.Field<VertexModControl>(d.form, "vertexModControl").vertexNormalCtrl.cbxReverseAll);
            // The sum of the old and new normal is almost zero when the new one is the old
            // reversed; the length check on the old one keeps a zero normal from passing.
            Assert.True((BaseVertex.GetNormal(v, 0) + before).Length() < 1e-5f && before.Length() > 0.5f);
            d.Mnu("mnuVertexNormal").PerformClick();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>Height moves each selected vertex halfway to its neighbours' mean height (world Y only), as one undo step.</summary>
        [Fact]
        public void HeightSmoothMovesTheSelectedVerticesTowardsTheirNeighboursHeight()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            d.Mnu("mnuVertexHeight").PerformClick();
            d.Mnu("mnuSelectAll").PerformClick();
            BaseVertex top = Array.Find(Mesh(box).ar_Vertexs, x => Meshes.Pos(x) == new Vector3(50, 50, 50));
            Press(DesignerFixture.Field<VertexModControl>(d.form, "vertexModControl").heightSmoothCtrl.btnSmooth);
            Vector3 p = Meshes.Pos(top);
            // Corner (50, 50, 50) has three neighbours, two top corners at Y 50 and one bottom
            // corner at Y -50, mean (50 + 50 - 50) / 3 = 16.67; halfway from 50 is 50 + (16.67 -
            // 50) / 2 = 33.33.
            Assert.Equal(50f + (50f / 3f - 50f) / 2f, p.Y, 3);
            // X and Z keep 50, so the move is along world Y only.
            Assert.Equal(50f, p.X, 3);
            Assert.Equal(50f, p.Z, 3);
            d.Mnu("mnuUndo").PerformClick();
            // Undo swaps a copy of the object in.
            Assert.Contains(new Vector3(50, 50, 50), Mesh(d.Md.CharacterCurrent).ar_Vertexs.Select(x => Meshes.Pos(x)));
            d.Mnu("mnuModelingClearSelection").PerformClick();   // it clears after an undo too
            // A weight of exactly 1f would mark a selected vertex; none may be left after the
            // clear.
            Assert.DoesNotContain(Mesh(d.Md.CharacterCurrent).ar_Vertexs, x => ((Vertex)x).weight == 1f);
            d.Mnu("mnuVertexHeight").PerformClick();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>Mesh > Mirror with X and "+ > -": the positive half is mirrored onto the negative one and welded.</summary>
        [Fact]
        public void MirrorToolMakesTheMeshSymmetricOnTheChosenAxis()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            Component c = Mesh(box);
            BaseVertex corner = Array.Find(c.ar_Vertexs, x => Meshes.Pos(x) == new Vector3(50, 50, 50));
            // The corner's stored position is written directly into its geometry info to raise it
            // to Y 80, which makes the box asymmetric before the mirror.
            c.ar_VertexGeometryInfos[corner.vertexIndexInArray].vPos_XXX = new Vector3(50, 80, 50);
            d.Mnu("mnuMeshSymmetry").PerformClick();
            ComponentSymmetryCtrl ctrl = DesignerFixture.Field<ComponentModControl>(d.form, "componentModControl").componentSymmetryCtrl;
            ctrl.rdbX.Checked = true;
            // With the X axis picked, Positive to Negative copies the half with positive X onto
            // the negative side.
            Press(ctrl.btnPositiveToNegative);
            // Read again after the tool, so the assertions inspect the component the box holds
            // now.
            c = Mesh(box);
            // Only the first totalNumVertexs entries are taken as the mesh's vertices.
            Vector3[] pos = c.ar_Vertexs.Take(c.totalNumVertexs).Select(x => Meshes.Pos(x)).ToArray();
            // The raised corner has been mirrored to X -50.
            Assert.Contains(new Vector3(-50, 80, 50), pos);
            // Every vertex must have a partner at its mirrored X within 0.001 units.
            Assert.All(pos, q => Assert.Contains(pos, r => (r - new Vector3(-q.X, q.Y, q.Z)).Length() < 1e-3f));
            // No two vertices share an exact position, so the halves were welded at X 0 and not
            // just stacked.
            Assert.Equal(pos.Length, pos.Distinct().Count());
            // No open edge is left, so the welded mesh is closed.
            Assert.Equal(0, Meshes.OpenEdges(c));
            d.Mnu("mnuMeshSymmetry").PerformClick();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>Edge mode shows the edge sections in the menus and in the second menu row, not the vertex ones; the shared selections stay.</summary>
        [Fact]
        public void AModeChangeSwitchesTheMenuSections()
        {
            d.Mnu("mnuSetEdgeMode").PerformClick();
            Assert.True(d.Mnu("mnuEdgeLoopInsert").Visible && d.Mnu("mnuEdgeSelectionTools").Visible && d.Mnu("mnuInverseSelection").Visible);
            Assert.False(d.Mnu("mnuVertexCommands").Visible || d.Mnu("mnuAll2EdgeVertices").Visible);
            // The visible items of the main menu strip's Geometry menu; Single throws unless
            // exactly one available top item has that text.
            string[] geometry = d.form.MainMenuStrip.Items.OfType<System.Windows.Forms.ToolStripMenuItem>().Single(i => i.Available && i.Text == "Geometry")
                .DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().Where(i => i.Available).Select(i => i.Text).ToArray();
            Assert.Contains("Connect", geometry);
            Assert.DoesNotContain("Vertex Commands n Tools", geometry);
            // Object mode again, since the form is shared with the other tests.
            d.Mnu("mnuSetObjectMode").PerformClick();
        }

        /// <summary>Selection > Selection Modes ticks the mode it switched to and only that one.</summary>
        [Fact]
        public void SelectionModesTicksTheCurrentMode()
        {
            d.Mnu("mnuSetEdgeMode").PerformClick();
            Assert.True(d.Mnu("mnuSetEdgeMode").Checked);
            d.Mnu("mnuSetObjectMode").PerformClick();
            Assert.True(d.Mnu("mnuSetObjectMode").Checked);
            Assert.False(d.Mnu("mnuSetEdgeMode").Checked);
        }

        /// <summary>
        /// Front view then top view makes a view change; Undo View then gives the front view's
        /// direction back and enables Redo View.
        /// </summary>
        [Fact]
        public void UndoViewChangeIsEnabledByAViewChangeAndPutsTheViewBack()
        {
            AbstractGraphicWindow.PresentTarget ptv = d.Window.selectedPresentTarget;
            d.Mnu("mnuFrontView").PerformClick();
            // The front view's eye-to-target vector, kept unnormalised, so the comparison at 484
            // checks its length as well as its direction.
            Vector3 front = ptv.vEyeLookAtPt - ptv.vEyePt;
            d.Mnu("mnuTopView").PerformClick();
            Assert.True(d.Mnu("menuUndoView").Enabled);
            d.Mnu("menuUndoView").PerformClick();
            Assert.True((ptv.vEyeLookAtPt - ptv.vEyePt - front).Length() < 1e-3f);
            Assert.True(d.Mnu("menuRedoView").Enabled);
        }

        /// <summary>
        /// A flip about axis 0 on all faces turns the box 180 degrees about X through the
        /// manipulator at the box's centre.
        /// </summary>
        [Fact]
        public void FlippingTheSelectionTurnsItAboutTheManipulator()
        {
            CharacterHolder box = d.NewBox();
            ModelDesigner md = d.Md;
            d.Mnu("mnuSelectAll").PerformClick();
            md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            d.Mnu("mnuSelectAll").PerformClick();
            // The transform manager is updated after the selection change so MatTransform reflects
            // it.
            md.transformManager.Update();
            Matrix t = md.transformManager.MatTransform;
            // The matrix's translation row, M41 to M43, must be zero: the manipulator sits at the
            // origin, the box's centre.
            Assert.Equal(Vector3.Zero, new Vector3(t.M41, t.M42, t.M43));
            BaseVertex corner = Mesh(box).ar_Vertexs[0];
            Vector3 before = BaseVertex.ComputeWorldPosition(corner);

            // The assertions read the flip as (x, y, z) becoming (x, -y, -z); corner (50, 50, 50)
            // would end at (50, -50, -50).
            md.transformRotateOp.FlipAxis(0);
            Vector3 now = BaseVertex.ComputeWorldPosition(corner);
            Assert.Equal(before.X, now.X, 2);
            Assert.Equal(-before.Y, now.Y, 2);
            Assert.Equal(-before.Z, now.Z, 2);
            md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// An X offset typed into the manipulation panel in vertex mode adds 10 to the X of every
        /// selected vertex and leaves Y as it was.
        /// </summary>
        [Fact]
        public void TypedXOffsetInTheManipulationPanelMovesTheSelectedVertices()
        {
            CharacterHolder box = d.NewBox();
            ModelDesigner md = d.Md;
            d.Mnu("mnuSelectAll").PerformClick();
            md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            d.Mnu("mnuSelectAll").PerformClick();
            Component c = Mesh(box);
            // World positions of the first totalNumVertexs vertices before the move, in array
            // order, compared one by one after it.
            Vector3[] before = Enumerable.Range(0, c.totalNumVertexs).Select(i => BaseVertex.ComputeWorldPosition(c.ar_Vertexs[i])).ToArray();

            Type(md.transformManager.manipulationInputControl.ntxtXOffsetMove, 10f);
            for (int i = 0; i < before.Length; i++)
            {
                Vector3 now = BaseVertex.ComputeWorldPosition(c.ar_Vertexs[i]);
                Assert.Equal(before[i].X + 10f, now.X, 2);
                Assert.Equal(before[i].Y, now.Y, 2);
            }
            md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// A drag on the move manipulator's X arrow moves the box along X only, keeps it selected,
        /// and adds one undo step that Undo takes back.
        /// </summary>
        [Fact]
        public void DraggingTheMoveManipulatorMovesTheSelectionAsOneUndoStep()
        {
            CharacterHolder box = d.NewBox();
            box.Selected = true;
            ModelDesigner md = d.Md;
            md.SetMoveManipulator();
            AbstractGraphicWindow.PresentTarget target = d.Window.selectedPresentTarget;
            System.Windows.Forms.Control view = target.renderTarget;
            Vector2 o = target.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            // The screen direction of world +X, from the origin's pixel to that of (10, 0, 0),
            // normalised to one pixel.
            Vector2 dir = target.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(10, 0, 0)) - o;
            dir.Normalize();
            Vector2 p = o + dir * 80;                                   // on the X arrow of the manipulator at the box's centre
            // The undo position before the drag; afterwards it must be exactly one higher.
            int steps = md.undoRedoManager.Position;

            // Hovering with no button must highlight the manipulator before the press.
            ModelingCommandTests.Mouse(view, "OnMouseMove", System.Windows.Forms.MouseButtons.None, p.X, p.Y);
            Assert.True(md.transformManager.gizmoHighlighted);
            ModelingCommandTests.Mouse(view, "OnMouseDown", System.Windows.Forms.MouseButtons.Left, p.X, p.Y);
            // Four 10-pixel moves along the arrow's screen direction, 40 pixels in all, with the
            // left button held.
            for (int k = 1; k <= 4; k++) ModelingCommandTests.Mouse(view, "OnMouseMove", System.Windows.Forms.MouseButtons.Left, p.X + dir.X * 10 * k, p.Y + dir.Y * 10 * k);
            ModelingCommandTests.Mouse(view, "OnMouseUp", System.Windows.Forms.MouseButtons.Left, p.X + dir.X * 40, p.Y + dir.Y * 40);
            Vector3 moved = Center(box);
            // The centre has moved towards positive X by more than one unit, while Y and Z stay 0
            // to two decimal places.
            Assert.True(moved.X > 1f);
            Assert.Equal(0f, moved.Y, 2);
            Assert.Equal(0f, moved.Z, 2);
            Assert.True(box.Selected);
            Assert.Equal(steps + 1, md.undoRedoManager.Position);

            d.Mnu("mnuUndo").PerformClick();
            // The centre is read through CharacterCurrent after Undo and is back at X 0.
            Assert.Equal(0f, Center(md.CharacterCurrent).X, 2);
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            // Fails when the two vectors are 0.001 units apart or more, and the message shows
            // both.
            Assert.True((expected - actual).Length() < 1e-3f, expected + " != " + actual);
        }

        /// <summary>A value typed into a box of the manipulation input panel and taken with Return.</summary>
        static void Type(NumericalTextBox box, float value)
        {
            // Boxes that take pure numbers get the value as written; others get the unit string
            // from ConvertFloatValueToUnitString with -1 as its second argument.
            box.txt.Text = box.pureNumericalOnly ? value.ToString() : My3DUtil.ConvertFloatValueToUnitString(value, -1);
            // Return makes the box take the typed text.
            StartInputTests.Key(box.txt, "OnKeyDown", System.Windows.Forms.Keys.Return);
        }

        /// <summary>
        /// Move, rotate and scale values typed into the manipulation panel act on the selected box,
        /// each as one undo step, and the panel's absolute boxes show the new values.
        /// </summary>
        [Fact]
        public void TypedValuesInTheManipulationPanelMoveTurnAndScaleTheObject()
        {
            CharacterHolder box = d.NewBox();
            box.Selected = true;
            ModelDesigner md = d.Md;
            ManipulationInputControl mic = md.transformManager.manipulationInputControl;
            Component c = Mesh(box);
            // The first vertex with positive X, Y and Z: the corner (50, 50, 50) of the box at the
            // origin.
            BaseVertex corner = c.ar_Vertexs.Cast<BaseVertex>().First(v => { Vector3 p = BaseVertex.ComputeWorldPosition(v); return p.X > 0 && p.Y > 0 && p.Z > 0; });
            int steps = md.undoRedoManager.Position;

            Type(mic.ntxtXOffsetMove, 10f);
            // An X offset of 10 moves the centre to X 10, and the absolute X box then shows 10.
            Assert.Equal(10f, Center(box).X, 2);
            Assert.Equal(10f, mic.ntxtXAbsMove.Value, 2);
            Type(mic.ntxtYAbsMove, 30f);
            Assert.Equal(30f, Center(box).Y, 2);
            // After the X offset of 10 and the absolute Y of 30, the corner at (50, 50, 50) is at
            // (60, 80, 50).
            Near(new Vector3(60, 80, 50), BaseVertex.ComputeWorldPosition(corner));

            Type(mic.ntxtYOffsetRotate, 90f);                        // about the manipulator's Y axis, through the box's centre
            // Turning about the centre (10, 30, 0) leaves the centre where it is.
            Near(new Vector3(10, 30, 0), Center(box));
            // Relative to the centre the corner is (50, 50, 50); 90 degrees about Y takes (x, z)
            // to (z, -x), giving (50, 50, -50), and so (60, 80, -50) in the world.
            Near(new Vector3(60, 80, -50), BaseVertex.ComputeWorldPosition(corner));
            Assert.Equal(90f, mic.ntxtOriY.Value, 2);

            Type(mic.ntxtYOffsetScale, 2f);
            // Scaling Y by 2 about the centre's Y of 30 takes the corner from 80 to 30 + 2 × 50 =
            // 130.
            Assert.Equal(130f, BaseVertex.ComputeWorldPosition(corner).Y, 2);
            Assert.Equal(200f, mic.ntxtYAbsScale.Value, 2);              // the selection's size along Y
            // Four typed values, four undo steps, taken back by the four Undo clicks at the end so
            // later tests start from the box as made.
            Assert.Equal(steps + 4, md.undoRedoManager.Position);
            Assert.Equal(box.name, mic.lblObjectName.Text);
            Assert.Equal(30f, mic.ntxtPosY.Value, 2);
            for (int i = 0; i < 4; i++) d.Mnu("mnuUndo").PerformClick();
        }

        [Fact]
        public void TransformListSavesAlignsBackRenamesAndDeletes()
        {
            CharacterHolder box = d.NewBox();
            ModelDesigner md = d.Md;
            d.Mnu("mnuSelectAll").PerformClick();
            md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            d.Mnu("mnuSelectAll").PerformClick();
            // The transform manager is updated after the vertex selection so the transform list
            // saves the current state.
            md.transformManager.Update();
            Component c = Mesh(box);
            Vector3[] before = Enumerable.Range(0, c.totalNumVertexs).Select(i => BaseVertex.ComputeWorldPosition(c.ar_Vertexs[i])).ToArray();
            d.Mnu("mnuTransformListWindow").PerformClick();
            TransformListControl tl = DesignerFixture.Field<TransformListControl>(d.form, "transformListControl");
            System.Windows.Forms.ListBox names = DesignerFixture.Field<System.Windows.Forms.ListBox>(tl, "listBxNames");
            // tabPage1 is made the selected tab before its buttons are pressed.
            DesignerFixture.Field<System.Windows.Forms.TabControl>(tl, "tabControl1").SelectedTab = DesignerFixture.Field<System.Windows.Forms.TabPage>(tl, "tabPage1");
            DesignerFixture.Field<System.Windows.Forms.Button>(tl, "btnSave").PerformClick();
            // Two saves add two entries to the names list.
            DesignerFixture.Field<System.Windows.Forms.Button>(tl, "btnSave").PerformClick();
            Assert.Equal(2, names.Items.Count);

            NumericalTextBox ntxt = md.transformManager.manipulationInputControl.ntxtXOffsetMove;
            ntxt.txt.Text = My3DUtil.ConvertFloatValueToUnitString(20f, -1);
            // OnKeyDown is protected, so Return is sent to the offset box by reflection; the typed
            // text is 20 in the box's unit format.
            typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(ntxt.txt, new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Return) });
            // The first vertex has moved 20 units.
            Assert.Equal(20f, (BaseVertex.ComputeWorldPosition(c.ar_Vertexs[0]) - before[0]).Length(), 2);
            names.ClearSelected();
            // Only the first saved entry is selected; Apply puts every vertex back within 0.01 of
            // where it was when that entry was saved.
            names.SetSelected(0, true);
            DesignerFixture.Field<System.Windows.Forms.Button>(tl, "btnApply").PerformClick();
            for (int i = 0; i < before.Length; i++)
            {
                Assert.True((BaseVertex.ComputeWorldPosition(c.ar_Vertexs[i]) - before[i]).Length() < 0.01f);
            }

            System.Windows.Forms.TextBox txtName = DesignerFixture.Field<System.Windows.Forms.TextBox>(tl, "txtName");
            // The entry is renamed through focus in, a text change and focus out, each focus
            // handler invoked by reflection because they are protected.
            typeof(System.Windows.Forms.Control).GetMethod("OnGotFocus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(txtName, new object[] { EventArgs.Empty });
            txtName.Text = "Rest";
            typeof(System.Windows.Forms.Control).GetMethod("OnLostFocus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(txtName, new object[] { EventArgs.Empty });
            Assert.Equal("Rest", names.Items[0]);
            // The first entry is still selected, so Delete removes it and the assertions expect
            // one entry whose name is not "Rest".
            DesignerFixture.Field<System.Windows.Forms.Button>(tl, "btnDelete").PerformClick();
            Assert.Single(names.Items);
            Assert.NotEqual("Rest", names.Items[0]);
            d.Mnu("mnuTransformListWindow").PerformClick();
            md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// The math selection window's rule with its number selects faces, and its boolean option
        /// can take them out of the selection again.
        /// </summary>
        [Fact]
        public void MathSelectionAppliesItsRuleWithTheBooleanOption()
        {
            CharacterHolder box = d.NewBox();
            d.Mnu("mnuSelectAll").PerformClick();
            d.Mnu("mnuMathSelectionWindow").PerformClick();
            MathSelectionControl ms = DesignerFixture.Field<MathSelectionControl>(d.form, "mathSelectionControl");
            System.Windows.Forms.ComboBox rule = DesignerFixture.Field<System.Windows.Forms.ComboBox>(ms, "cmbxMath");
            System.Windows.Forms.NumericUpDown value = DesignerFixture.Field<System.Windows.Forms.NumericUpDown>(ms, "numNumber");
            System.Windows.Forms.Button apply = DesignerFixture.Field<System.Windows.Forms.Button>(ms, "btnApply");
            // All six faces of the box have four sides, so the rule "sides = 4" gives 6.
            rule.SelectedItem = "Polygon sides =";
            value.Value = 4;
            apply.PerformClick();
            Assert.Equal(6, SelectedPolys(box));

            rule.SelectedItem = "Polygon sides >";
            value.Value = 3;
            // With Exclude, the faces that match "sides > 3", all six quads, are taken out of the
            // selection, which leaves 0.
            DesignerFixture.Field<System.Windows.Forms.ComboBox>(ms, "cmbxBoolean").SelectedItem = "Exclude";
            apply.PerformClick();
            Assert.Equal(0, SelectedPolys(box));
            d.Mnu("mnuMathSelectionWindow").PerformClick();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// The top view is orthographic and looks straight down, Best Fit puts the view's focus on
        /// the box, and switching the view style leaves orthographic projection.
        /// </summary>
        [Fact]
        public void TopViewLooksDownAndBestFitCentresTheBox()
        {
            CharacterHolder box = d.NewBox();
            box.Selected = true;
            AnimationDesignGraphicWindow w = d.Window;
            AbstractGraphicWindow.PresentTarget ptv = w.selectedPresentTarget;
            w.viewControlManager.SetToTopView();
            Vector3 look = Vector3.Normalize(ptv.vEyeLookAtPt - ptv.vEyePt);
            Assert.True(ptv.orthographicView);
            // The normalised view direction has Y -1, so the view looks down the world Y axis.
            Assert.Equal(-1f, look.Y, 3);

            w.SetBestFitView(false);
            // The look-at point lies within one unit of the box's centre.
            Assert.True((ptv.vEyeLookAtPt - Center(box)).Length() < 1f);

            w.viewControlManager.SwithViewStyle();
            Assert.False(ptv.orthographicView);
        }

        /// <summary>
        /// In a 2D pan/zoom view, a right-to-left View Window Zoom drag as wide as the view (from its
        /// bottom right corner to just past its left edge) leaves the view's projection a number.
        /// </summary>
        [Fact]
        public void A2DWindowZoomOutAsWideAsTheViewKeepsTheProjection()
        {
            AnimationDesignGraphicWindow w = d.Window;
            AbstractGraphicWindow.PresentTarget ptv = w.selectedPresentTarget;
            w.viewControlManager.SetToTopView();
            // Turns 2D pan and zoom on; the finally block clicks the same item again to turn it
            // off whatever the assertions do.
            d.Mnu("mnu2DPanZoomEnabled").PerformClick();
            try
            {
                Assert.True(ptv.Is2DPanZoom);
                System.Collections.ArrayList all = new System.Collections.ArrayList();
                // RetrieveAllTools fills the list with lists of tools; the window zoom is found by
                // its tool name, and First throws if no tool has it.
                w.RetrieveAllTools(all);
                ShortCutOperation op = all.Cast<System.Collections.ArrayList>().SelectMany(l => l.OfType<ShortCutOperation>())
                    .First(o => o.GetToolName() == "View Window Zoom");
                AbstractGraphicWindow.CursorClerk cc = ptv.cursorClerk;
                // The drag starts at the view's bottom-right pixel and its current point is one
                // pixel past the left edge at the top, so the drag is as wide as the view and runs
                // right to left.
                cc.mouseLeftBtnDownPosX = ptv.renderTarget.Width - 1;
                cc.mouseLeftBtnDownPosY = ptv.renderTarget.Height - 1;
                cc.xCurrent = -1;
                cc.yCurrent = 0;
                op.Execute();
                // M11 and M41 of the projection must not be NaN after the zoom.
                Assert.False(float.IsNaN(ptv.matProj.M11) || float.IsNaN(ptv.matProj.M41));
            }
            finally
            {
                d.Mnu("mnu2DPanZoomEnabled").PerformClick();
            }
        }

        /// <summary>
        /// The viewport tool found by the name "Minimize/Maximize Viewport" switches between single
        /// and multi view, and a second run restores the first state.
        /// </summary>
        [Fact]
        public void ViewportCommandFoundByNameSwitchesSingleAndMultiView()
        {
            AnimationDesignGraphicWindow w = d.Window;
            System.Collections.ArrayList all = new System.Collections.ArrayList();
            w.RetrieveAllTools(all);
            ShortCutOperation op = all.Cast<System.Collections.ArrayList>().SelectMany(l => l.OfType<ShortCutOperation>())
                .First(o => o.GetToolName() == "Minimize/Maximize Viewport");
            bool multi = w.isInMultyWindowDisplay;
            op.Execute();
            Assert.Equal(!multi, w.isInMultyWindowDisplay);
            op.Execute();
            Assert.Equal(multi, w.isInMultyWindowDisplay);
        }

        /// <summary>
        /// Geometry > Create > Add Camera puts a camera at the view's eye looking (along its -Z, as
        /// Reset View reads a camera) at the view's focus point; Viewport > Cycle Camera Up views
        /// through it and Viewport > Cameras is then ticked.
        /// </summary>
        [Fact]
        public void AddCameraLooksAtTheFocusPointAndCyclingToItTicksCameras()
        {
            // The front view fixes the eye and focus point the new camera is compared with.
            AbstractGraphicWindow.PresentTarget ptv = d.Window.selectedPresentTarget;
            d.Mnu("mnuFrontView").PerformClick();
            d.Mnu("mnuAddCamera").PerformClick();
            Matrix m = d.Md.CharacterCurrent.CharacterObject.BaseMatrix;
            // The camera's base matrix maps its origin to the view's eye point, within 0.01.
            Assert.True((Vector3.TransformCoordinate(Vector3.Zero, m) - ptv.vEyePt).Length() < 0.01f);
            Vector3 look = Vector3.Normalize(Vector3.TransformNormal(new Vector3(0, 0, -1), m));
            // The camera's -Z in world space and the view's direction agree to a dot product above
            // 0.999, about 2.6 degrees at most.
            Assert.True(Vector3.Dot(look, Vector3.Normalize(ptv.vEyeLookAtPt - ptv.vEyePt)) > 0.999f);

            d.Mnu("mnuCycleCameraUp").PerformClick();
            // The Viewport menu is clicked open before the tick is read, and the assertion expects
            // the Cameras item to be ticked then.
            d.form.MainMenuStrip.Items.OfType<System.Windows.Forms.ToolStripMenuItem>().Single(i => i.Text == "Viewport").PerformClick();
            Assert.True(d.Mnu("mnuCamera").Checked);
            d.Mnu("mnuResetView").PerformClick();
            // The view is reset and the camera removed, so later tests see neither.
            d.Md.RemoveObject(new System.Collections.ArrayList { d.Md.CharacterCurrent });
        }

        /// <summary>Viewport > Cameras lists the scene's cameras; a click on the second views through it, and it is then ticked.</summary>
        [Fact]
        public void ViewportCamerasListsTheCamerasAndViewsThroughTheClickedOne()
        {
            CharacterHolder current = d.Md.CharacterCurrent;
            d.Mnu("mnuFrontView").PerformClick();
            d.Mnu("mnuAddCamera").PerformClick();
            CharacterHolder first = d.Md.CharacterCurrent;
            d.Mnu("mnuAddCamera").PerformClick();
            CharacterHolder second = d.Md.CharacterCurrent;
            ToolStripMenuItem viewport = d.form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Viewport");
            viewport.PerformClick();
            ToolStripMenuItem cameras = viewport.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Cameras");
            // The Cameras submenu lists the two new cameras by name, in the order they were added.
            Assert.Equal(new[] { first.name, second.name }, cameras.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            cameras.DropDownItems[1].PerformClick();
            // The clicked second entry makes the second camera's character the one the selected
            // view looks through.
            Assert.Same(second.character, d.Window.cameraTable[d.Window.SelectedPresentTargetIndex]);
            // The menu is opened again before the ticks are read, which must mark only the second
            // camera.
            viewport.PerformClick();
            Assert.Equal(new[] { false, true }, cameras.DropDownItems.Cast<ToolStripMenuItem>().Select(i => i.Checked));
            d.Mnu("mnuFrontView").PerformClick();
            d.Md.RemoveObject(new System.Collections.ArrayList { first, second });
            // The front view, the removal of both cameras and the old current object put the
            // shared scene back.
            d.Md.CharacterCurrent = current;
        }

        /// <summary>Viewport on the second menu row ticks Toggle Grid Visibility as the selected view shows its grid, on opening and after a click.</summary>
        [Fact]
        public void ViewportGridItemIsTickedAsTheSelectedViewShowsItsGrid()
        {
            ToolStripMenuItem viewport = d.form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Viewport");
            // Text is trimmed before comparing, so padding around the menu label does not stop the
            // match.
            ToolStripMenuItem grid = viewport.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text.Trim() == "Toggle Grid Visibility");
            Assert.True(d.Window.selectedPresentTarget.showGrid);
            viewport.PerformClick();
            Assert.True(grid.Checked);
            grid.PerformClick();
            viewport.PerformClick();
            Assert.False(grid.Checked);
            // A second click shows the grid again for the tests that follow.
            grid.PerformClick();
        }

        /// <summary>With Edge > Loop Insert's Auto grow, a click 30% along a top edge cuts the edge's ring there.</summary>
        [Fact]
        public void LoopInsertClickCutsTheRingWhereTheEdgeIsClicked()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.edge);
            // The Connect menu item opens the loop insert tool used here.
            d.Mnu("mnuEdgeConnect").PerformClick();
            ConnectEdgeCtrl ctrl = DesignerFixture.Field<EdgeModControl>(d.form, "edgeModControl").connectEdgeCtrl;
            ctrl.rdbAutoSelect.Checked = true;
            Application.DoEvents();   // the pointer's own moves come before the hover, as a user's do
            // The top front edge runs from X -50 to 50, so X -20 is 30 units, or 30 percent, along
            // it from the -50 end.
            Click(Screen(new Vector3(-20, 50, 50)));
            // Selection only is set again and the tool closed, which restores its options for
            // later tests.
            ctrl.rdbSelectionOnly.Checked = true;
            d.Md.CloseCurrentOperation();
            Component c = Mesh(box);
            // Cutting the ring of four edges adds four vertices to the eight corners, 8 + 4 = 12.
            Assert.Equal(12, c.totalNumVertexs);
            // Those four new vertices have X within one unit of -20.
            Assert.Equal(4, c.ar_Vertexs.Count(v => Math.Abs(BaseVertex.ComputeWorldPosition(v).X + 20f) < 1f));
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>Loop Insert with Use snapping cuts the clicked edge at the panel's Position (0.50 as it starts), wherever it is clicked.</summary>
        [Fact]
        public void LoopInsertSnappedClickCutsAtThePanelsPosition()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.edge);
            d.Mnu("mnuEdgeConnect").PerformClick();
            ConnectEdgeCtrl ctrl = DesignerFixture.Field<EdgeModControl>(d.form, "edgeModControl").connectEdgeCtrl;
            ctrl.rdbAutoSelect.Checked = true;
            // Snapping is turned on only for this click and off again at 832.
            ctrl.cbxUseSnapping.Checked = true;
            Application.DoEvents();
            Click(Screen(new Vector3(-35, 50, 50)));
            ctrl.cbxUseSnapping.Checked = false;
            ctrl.rdbSelectionOnly.Checked = true;
            d.Md.CloseCurrentOperation();
            Component c = Mesh(box);
            Assert.Equal(12, c.totalNumVertexs);
            // The cut lands at X 0, the middle of the edge, even though the click was at -35.
            Assert.Equal(4, c.ar_Vertexs.Count(v => Math.Abs(BaseVertex.ComputeWorldPosition(v).X) < 0.01f));
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>A left+right click on empty space in object mode deselects, and marquees work after it.</summary>
        [Fact]
        public void LeftRightClickOnEmptySpaceDeselectsAndMarqueesStillSelect()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            // Pixel (3, 3) lies beside the box; r is the screen offset of (60, 50, 60), just
            // outside a corner, so centre minus r to centre plus r encloses the box.
            Vector2 empty = new Vector2(3, 3), centre = Screen(Vector3.Zero), r = Screen(new Vector3(60, 50, 60)) - centre;
            // Left down, right down, left up, right up: both buttons are held together over empty
            // space.
            Mouse("OnMouseDown", MouseButtons.Left, empty);
            Mouse("OnMouseDown", MouseButtons.Right, empty);
            Mouse("OnMouseUp", MouseButtons.Left, empty);
            Mouse("OnMouseUp", MouseButtons.Right, empty);
            Assert.False(box.Selected);
            // The marquee round the box must still select it after that.
            Marquee(centre - r, centre + r);
            Assert.True(box.Selected);
        }

        /// <summary>The vertex panel's Hide Selected hides the polygons of the picked vertex, not a polygon flagged in polygon mode.</summary>
        [Fact]
        public void HideSelectedInVertexModeHidesThePolygonsOfTheSelectedVertex()
        {
            CharacterHolder box = MenuBoxFromTheTop();
            Polygon[] polys = Mesh(box).ar_Polys.Cast<Polygon>().ToArray();
            BaseVertex corner = Mesh(box).ar_Vertexs.First(v => Meshes.Pos(v) == new Vector3(50, 50, 50));
            // A face belongs to the corner when its vertex array holds that corner's instance;
            // three faces of a cube meet at one corner.
            Func<Polygon, bool> ofCorner = p => BasePolygon.GetVertexArray(p).Contains(corner);
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            // A face away from the corner is flagged in polygon mode, and the assertion at 869
            // expects it to stay visible.
            Mesh(box).MergePolygonSelection(new System.Collections.ArrayList { polys.First(p => !ofCorner(p)) }, ModelDesigner.SelectionOperator.replace);
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            Mesh(box).MergeVertexSelection(new System.Collections.ArrayList { corner }, ModelDesigner.SelectionOperator.replace);
            Press("vertexModControl", "cbxHide");
            // The hidden flags of all faces must match exactly the faces of the corner: the three
            // of them hidden, the other three shown.
            Assert.Equal(polys.Select(ofCorner), polys.Select(p => p.hidden));
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>Selection > Inverse Selection in object mode inverts the visible objects' selection.</summary>
        [Fact]
        public void InverseSelectionInObjectModeInvertsTheObjectSelection()
        {
            // NewBox makes other, then MenuBoxFromTheTop deselects it and selects box, so Inverse
            // must swap the two.
            CharacterHolder other = d.NewBox(), box = MenuBoxFromTheTop();
            d.Mnu("mnuInverseSelection").PerformClick();
            Assert.False(box.Selected);
            Assert.True(other.Selected);
        }

        /// <summary>View > Refresh redraws the views and stops at no box (the layout's measures box is for debug mode).</summary>
        [Fact]
        public void ViewRefreshShowsNoBox()
        {
            // The Modal helper is given OK; the assertion expects it to record no messages while
            // Refresh runs.
            using (Modal modal = new Modal(DialogResult.OK))
            {
                d.Mnu("mnuModelingRefresh").PerformClick();
                Assert.Empty(modal.messages);
            }
        }

        /// <summary>
        /// An object made by the sphere, geosphere, N-gon or plane tool (a view drag, some
        /// with a size typed after it, twice the dragged one), the tool closed, is selected by a click on
        /// it in the top view away from its centre.
        /// </summary>
        [Fact]
        public void ObjectsMadeByTheirCreationToolsAreSelectedByAClickOnThem()
        {
            BodyModControl body = DesignerFixture.Field<BodyModControl>(d.form, "bodyModControl");
            // the boxes other tests left at the origin are hidden while the click looks for the new object
            CharacterHolder[] shown = d.Md.AllCharacters.Cast<CharacterHolder>().Where(x => !x.hidden_XXX).ToArray();
            // The hidden objects are shown again at 931, after the loop.
            foreach (CharacterHolder x in shown) x.hidden_XXX = true;
            // Each entry holds the menu item that opens and closes the tool, the offset of the
            // drag start from the origin's pixel, and the parameter box to double, or null; the
            // sphere is made once without and once with its radius typed.
            foreach (var tool in new[] { ("mnuOpenSphereTool", Vector2.Zero, null), ("mnuOpenSphereTool", Vector2.Zero, body.sphereParamControl.nTxtPairRadius),
                ("mnuOpenGeoSphereTool", Vector2.Zero, null), ("mnuOpenNPolygonTool", Vector2.Zero, null), ("mnuOpenPlaneTool", new Vector2(-30, -20), body.planeParamControl.nTxtPairWidth) })
            {
                d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
                d.Window.viewControlManager.SetToTopView();
                Control view = d.Window.selectedPresentTarget.renderTarget;
                Vector2 p = Screen(Vector3.Zero);
                // The parameter's value before the test, set back at 924 so the shared panel keeps
                // its old size.
                float size = tool.Item3 == null ? 0 : tool.Item3.Value;
                d.Mnu(tool.Item1).PerformClick();
                // A drag of 60 by 40 pixels makes the object; the tool's current operation gives
                // the object it created.
                StartInputTests.Drag(view, p + tool.Item2, p + tool.Item2 + new Vector2(60, 40));
                CharacterHolder ch = ((CreateBasicObjectOp)d.Md.currentOperation).CreatedCharacter;
                if (tool.Item3 != null)
                {
                    tool.Item3.ntxt.txt.Focus();
                    // Twice the value the drag gave, in the box's unit format, taken with Return.
                    tool.Item3.ntxt.txt.Text = My3DUtil.ConvertFloatValueToUnitString(2 * tool.Item3.Value, -1);
                    StartInputTests.Key(tool.Item3.ntxt.txt, "OnKeyDown", Keys.Return);
                }
                d.Mnu(tool.Item1).PerformClick();
                if (tool.Item3 != null) tool.Item3.Value = size;
                d.Mnu("mnuModelingClearSelection").PerformClick();
                d.form.Render();
                // The click lands 50 pixels left of the origin's pixel, away from the object's
                // centre; the object must be selected by it.
                StartInputTests.Click(view, p - new Vector2(50, 0));
                Assert.True(ch.Selected, tool.Item1);
                // Each object is removed before the next tool runs, so the next click can only
                // find the new one.
                d.Md.RemoveObject(new System.Collections.ArrayList { ch });
            }
            foreach (CharacterHolder x in shown) x.hidden_XXX = false;
        }

        /// <summary>
        /// A box dragged with the box tool away from the origin is selected by a click on
        /// its far side in the top view, and so it is after an Offset X typed into the manipulation
        /// panel has moved it by its width (the click's ray meets its polygons where the view shows them).
        /// </summary>
        [Fact]
        public void ABoxAwayFromTheOriginIsSelectedByAClickOnItsFarSide()
        {
            CharacterHolder[] shown = d.Md.AllCharacters.Cast<CharacterHolder>().Where(x => !x.hidden_XXX).ToArray();
            foreach (CharacterHolder x in shown) x.hidden_XXX = true;
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
            d.Window.viewControlManager.SetToTopView();
            Control view = d.Window.selectedPresentTarget.renderTarget;
            Vector2 p = Screen(Vector3.Zero);
            d.Mnu("mnuOpenBoxTool").PerformClick();
            // The drag runs from 20 to 80 pixels right and 20 to 60 pixels down of the origin, so
            // the box is not at the origin.
            StartInputTests.Drag(view, p + new Vector2(20, 20), p + new Vector2(80, 60));
            CharacterHolder box = ((CreateBasicObjectOp)d.Md.currentOperation).CreatedCharacter;
            d.Mnu("mnuOpenBoxTool").PerformClick();
            BoxParamControl panel = DesignerFixture.Field<BodyModControl>(d.form, "bodyModControl").boxParamControl;
            // Length, width and height are set to 100 through the panel after the tool is closed.
            panel.SizeL = panel.SizeW = panel.SizeH = 100;
            for (int moved = 0; moved < 2; moved++)
            {
                // In the second round the box is first moved along X by its own bounding box
                // width.
                if (moved == 1) Type(d.Md.transformManager.manipulationInputControl.ntxtXOffsetMove, Mesh(box).boundingBoxWidth);
                // near the corner farthest from the origin
                Vector3 far = Mesh(box).ar_Vertexs.Select(BaseVertex.ComputeWorldPosition).OrderBy(v => v.Length()).Last();
                d.Mnu("mnuModelingClearSelection").PerformClick();
                d.form.Render();
                // The click lands 80 percent of the way from the box's centre to that corner,
                // inside the box's outline on its far side.
                StartInputTests.Click(view, Screen(Center(box) + 0.8f * (far - Center(box))));
                Assert.True(box.Selected, "moved: " + moved);
            }
            d.Md.RemoveObject(new System.Collections.ArrayList { box });
            foreach (CharacterHolder x in shown) x.hidden_XXX = false;
        }

        /// <summary>A click on an object in the top view is one undo step, and its Undo gives back the selection before.</summary>
        [Fact]
        public void AClickOnAnObjectInAViewIsOneStepWhoseUndoGivesBackTheSelectionBefore()
        {
            CharacterHolder[] shown = d.Md.AllCharacters.Cast<CharacterHolder>().Where(x => !x.hidden_XXX).ToArray();
            foreach (CharacterHolder x in shown) x.hidden_XXX = true;
            CharacterHolder box = MenuBoxFromTheTop();
            d.Mnu("mnuModelingClearSelection").PerformClick();
            // A snapshot of the undo records before the click; Except then yields the records the
            // click added.
            object[] steps = d.Md.undoRedoManager.Records.Cast<object>().ToArray();
            Click(Screen(Center(box)));
            Assert.True(box.Selected);
            // The click must add exactly one record.
            Assert.Single(d.Md.undoRedoManager.Records.Cast<object>().Except(steps));
            d.Mnu("mnuUndo").PerformClick();
            Assert.Empty(d.Md.AllSelectedCharacters);
            // Every object the test added is removed, so the shared scene keeps only what it had
            // before.
            d.Md.RemoveObject(new System.Collections.ArrayList(d.Md.AllCharacters.Cast<CharacterHolder>().Except(shown).ToArray()));
            foreach (CharacterHolder x in shown) x.hidden_XXX = false;
        }

        /// <summary>A second quick click on a parent selects its child too, as one step whose Undo leaves the parent alone selected.</summary>
        [Fact]
        public void ADoubleClickOnAParentIsOneStepWhoseUndoUnselectsItsChild()
        {
            CharacterHolder[] shown = d.Md.AllCharacters.Cast<CharacterHolder>().Where(x => !x.hidden_XXX).ToArray();
            foreach (CharacterHolder x in shown) x.hidden_XXX = true;
            CharacterHolder child = MenuBoxFromTheTop();
            // The first box is moved 300 along X so it does not overlap the second one made at the
            // origin.
            Type(d.Md.transformManager.manipulationInputControl.ntxtXOffsetMove, 300);
            CharacterHolder parent = MenuBoxFromTheTop();
            d.Mnu("mnuSelectAll").PerformClick();
            // With both boxes selected, the hierarchy is built from the selection; the test names
            // the later box the parent.
            d.Mnu("mnuSetHierarchyFromSelection").PerformClick();
            d.Mnu("mnuModelingClearSelection").PerformClick();
            // The first click selects the parent; the undo snapshot is taken after it, so only the
            // second click's record is counted.
            Click(Screen(new Vector3(-30, 50, 30)));
            object[] steps = d.Md.undoRedoManager.Records.Cast<object>().ToArray();
            // The same point clicked again quickly must also select the child, in one new record.
            Click(Screen(new Vector3(-30, 50, 30)));
            Assert.True(child.Selected);
            Assert.Single(d.Md.undoRedoManager.Records.Cast<object>().Except(steps));
            d.Mnu("mnuUndo").PerformClick();
            // After Undo only the parent's name is in the selection.
            Assert.Equal(new[] { parent.name }, d.Md.AllSelectedCharacters.Cast<CharacterHolder>().Select(ch => ch.name));
            d.Md.RemoveObject(new System.Collections.ArrayList(d.Md.AllCharacters.Cast<CharacterHolder>().Except(shown).ToArray()));
            foreach (CharacterHolder x in shown) x.hidden_XXX = false;
        }

        /// <summary>A marquee round one of two objects (not the current one) is one step whose Undo gives back the selection before and whose Redo selects it again.</summary>
        [Fact]
        public void AMarqueeRoundAnObjectIsOneStepWhoseUndoGivesBackTheSelectionBeforeAndRedoSelectsItAgain()
        {
            CharacterHolder[] shown = d.Md.AllCharacters.Cast<CharacterHolder>().Where(x => !x.hidden_XXX).ToArray();
            foreach (CharacterHolder x in shown) x.hidden_XXX = true;
            CharacterHolder box = MenuBoxFromTheTop();
            // The first box is moved to X 300; a second box is then made at the origin, and its
            // return value is not needed.
            Type(d.Md.transformManager.manipulationInputControl.ntxtXOffsetMove, 300);
            MenuBoxFromTheTop();
            d.Mnu("mnuModelingClearSelection").PerformClick();
            object[] steps = d.Md.undoRedoManager.Records.Cast<object>().ToArray();
            // The box at X 300 spans 250 to 350 in X and -50 to 50 in Z, so this marquee from
            // (220, -80) to (380, 80) encloses it and not the box at the origin.
            Marquee(Screen(new Vector3(220, 50, -80)), Screen(new Vector3(380, 50, 80)));
            Assert.Equal(new[] { box.name }, d.Md.AllSelectedCharacters.Cast<CharacterHolder>().Select(ch => ch.name));
            // The marquee must add exactly one undo record.
            Assert.Single(d.Md.undoRedoManager.Records.Cast<object>().Except(steps));
            d.Mnu("mnuUndo").PerformClick();
            Assert.Empty(d.Md.AllSelectedCharacters);
            d.Mnu("mnuRedo").PerformClick();
            Assert.Equal(new[] { box.name }, d.Md.AllSelectedCharacters.Cast<CharacterHolder>().Select(ch => ch.name));
            d.Md.RemoveObject(new System.Collections.ArrayList(d.Md.AllCharacters.Cast<CharacterHolder>().Except(shown).ToArray()));
            foreach (CharacterHolder x in shown) x.hidden_XXX = false;
        }
    }

    /// <summary>The designer starts in object mode, as its manipulation bar shows.</summary>
    [Collection("GraphicWindow")]
    public class StartModeSelectionTests
    {
        /// <summary>Right after the start, a click on the box from Geometry > Create > Create Box selects it.</summary>
        [Fact]
        public void AClickOnTheBoxMadeRightAfterTheStartSelectsIt()
        {
            // A designer of its own, not the shared fixture, so it is in the state it starts in;
            // the finally block closes it whatever the assertion does.
            AnimationDesignForm form = Designer.Start();
            try
            {
                DesignerFixture.Field<System.Windows.Forms.MenuItem>(form, "mnuCreateBox").PerformClick();
                form.Render();
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                AbstractGraphicWindow.PresentTarget view = form.graphicWindow.selectedPresentTarget;
                // A click on the origin's pixel in the selected view, at the centre of the new
                // box.
                StartInputTests.Click(view.renderTarget, view.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero));
                Assert.True(md.CharacterCurrent.Selected);
            }
            finally
            {
                Designer.Close(form);
            }
        }
    }
}
