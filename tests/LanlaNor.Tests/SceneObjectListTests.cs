/*
 * xUnit tests drive the designer's Scene Explorer through its own controls, which are read by
 * reflection: the object list menu, the hierarchy and group tree menus, Sort By, a tree drag and
 * drop, the Object List tab and MatCap's Create From Scene. A second class checks that new splines
 * get names no other object has. SceneObjectListTests clears the scene, makes three boxes with
 * Create Box before each test, and clears the scene again on Dispose, so every test starts from
 * the same three objects. Both classes share one DesignerFixture and belong to the GraphicWindow
 * collection, so their tests run one after another on the same designer.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The Scene Explorer's Object List menu, Sort By, drag and drop, and the tree menu's remaining items.</summary>
    [Collection("GraphicWindow")]
    public class SceneObjectListTests : IClassFixture<DesignerFixture>, IDisposable
    {
        readonly DesignerFixture f;
        /// <summary>
        /// Snapshot of the three boxes in AllCharacters order; objects made later, such as
        /// duplicates or splines, are not in it.
        /// </summary>
        readonly CharacterHolder[] boxes;

        public SceneObjectListTests(DesignerFixture f)
        {
            this.f = f;
            // The scene is cleared first so that the three Create Box clicks leave exactly three
            // objects, whatever an earlier test left behind.
            Clear();
            for (int i = 0; i < 3; i++) f.Click("mnuCreateBox");
            boxes = f.md.AllCharacters.Cast<CharacterHolder>().ToArray();
        }

        public void Dispose() { Clear(); }

        void Clear()
        {
            // The Modal answers Yes to any message box the clear opens, so the scene is emptied
            // even when it has unsaved changes.
            using (new Modal(DialogResult.Yes)) f.Click("mnuClearScene");
        }

        T Explorer<T>(string name) { return DesignerFixture.Field<T>(f.md.sceneExplorerControl, name); }

        /// <summary>Right click on the node (null: on empty space) of the tree, then the menu item.</summary>
        void Menu(string tree, TreeNode node, string item)
        {
            TreeView t = Explorer<TreeView>(tree);
            // The right click lands 2 pixels inside the node's top-left corner. With no node it
            // lands near the bottom-left of the client area, which should be empty space: a tree
            // 200 high is clicked at y 198.
            ModelingCommandTests.Mouse(t, "OnMouseDown", MouseButtons.Right, node != null ? node.Bounds.X + 2 : 2, node != null ? node.Bounds.Y + 2 : t.ClientSize.Height - 2);
            // The item is clicked directly, so the test does not depend on how the context menu is
            // shown.
            Explorer<ToolStripMenuItem>(item).PerformClick();
        }

        /// <summary>Picks the objects in the object list, then the list menu's item.</summary>
        void ListMenu(string item, params CharacterHolder[] objects)
        {
            ListView list = Explorer<ListView>("characterListView");
            // Reading Handle creates the list's window, so that the selection changes below reach
            // the explorer.
            Assert.NotEqual(IntPtr.Zero, list.Handle);
            // Each item is selected exactly when its Tag is one of the objects, so no earlier pick
            // carries over.
            foreach (ListViewItem i in list.Items) i.Selected = objects.Contains(i.Tag);
            Explorer<ToolStripMenuItem>(item).PerformClick();
        }

        [Fact]
        public void ObjectListDuplicateRenderOptionsAndMorphTargetActOnThePickedObjects()
        {
            ListMenu("wireMeshToolStripMenuItem", boxes[1]);
            Assert.Equal(new[] { false, true, false }, boxes.Select(b => b.character.drawInWireFrame));
            ListMenu("sharpEdgesToolStripMenuItem", boxes[0], boxes[1]);
            Assert.Equal(new[] { true, true, false }, boxes.Select(b => b.renderInSharpEdges));
            ListMenu("setAsMorphTargetToolStripMenuItem1", boxes[2]);
            Assert.Same(boxes[2], f.md.sceneExplorerControl.morphTarget);
            ListMenu("duplicateToolStripMenuItem1", boxes[0], boxes[2]);
            // The three boxes plus the two duplicates make five objects.
            Assert.Equal(5, f.md.AllCharacters.Count);
        }

        [Fact]
        public void NodeRenderOptionsSetMatCapVertexColorTextureAndShadowHolderFlags()
        {
            CharacterHolder box = boxes[1];
            bool texture = box.ShowTexture;
            // The selected unit is static and shared by all tests, so it is kept here and put back
            // at the end.
            Character.EnvMapUnit selected = Character.selectedEnvMapUnit;
            Character.selectedEnvMapUnit = new Character.EnvMapUnit("MatCap");   // the MatCap picked in the MatCap window
            Menu("treeViewHierarchy", box.hierarchyNode, "enableMatCapToolStripMenuItem");
            Menu("treeViewHierarchy", box.hierarchyNode, "enableDisableVertexColorToolStripMenuItem");
            Menu("treeViewHierarchy", box.hierarchyNode, "mnuTextureVisible");
            Menu("treeViewHierarchy", box.hierarchyNode, "setShadowHolderFlagToolStripMenuItem");
            // The texture item toggles, so it is checked against the value it had before.
            Assert.True(box.character.assignedEnvMapUnit == Character.selectedEnvMapUnit && box.VertexColorRenderEnabled && box.ShowTexture != texture && box.isShadowHolder);
            // The node's menu acts only on its own object; the first box keeps both flags off.
            Assert.False(boxes[0].isShadowHolder || boxes[0].VertexColorRenderEnabled);
            Menu("treeViewHierarchy", box.hierarchyNode, "clearShadowHolderFlagToolStripMenuItem");
            Assert.False(box.isShadowHolder);
            Character.selectedEnvMapUnit = selected;
        }

        [Fact]
        public void SetAsMorphTargetAndReferenceSplineTakeTheNodesObject()
        {
            Menu("treeViewHierarchy", boxes[2].hierarchyNode, "setAsMorphTargetToolStripMenuItem2");
            Assert.Same(boxes[2], f.md.sceneExplorerControl.morphTarget);
            // Select All in body mode, then in edge mode, picks every edge of the three boxes. The
            // splines are made from those edges, and body mode is restored for the node menu.
            f.Click("mnuSelectAll");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.edge);
            f.Click("mnuSelectAll");
            f.Click("mnuCreateSplinesFromSelectedEdges");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            // The first object that is not a mesh is one of the new splines.
            CharacterHolder spline = f.md.AllCharacters.Cast<CharacterHolder>().First(ch => !ch.isMeshObject);
            Menu("treeViewHierarchy", spline.hierarchyNode, "setAsReferenceSplineToolStripMenuItem");
            Assert.Same(spline, f.md.sceneExplorerControl.referenceSpline);
        }

        [Fact]
        public void ClearGroupEmptiesTheObjectGroupsTreeAndRefreshListsTheScene()
        {
            f.Click("mnuSelectAll");
            Menu("treeViewGroups", null, "mnuNewGroup");
            TreeView groups = Explorer<TreeView>("treeViewGroups");
            // The group made from the selection is the only node, so Clear Group on it leaves the
            // tree empty.
            Menu("treeViewGroups", groups.Nodes[0], "clearGroupToolStripMenuItem");
            Assert.Empty(groups.Nodes);
            // Clearing the group removes only the group; the three objects stay in the scene.
            Assert.Equal(3, f.md.AllCharacters.Count);
            ListView list = Explorer<ListView>("characterListView");
            // The list is emptied by hand, so only Refresh can fill it again.
            list.Items.Clear();
            Menu("treeViewHierarchy", null, "refreshToolStripMenuItem");
            Assert.Equal(boxes.Length, list.Items.Count);
        }

        [Fact]
        public void SortByNameOrdersTheHierarchyNodes()
        {
            TreeNodeCollection nodes = Explorer<TreeView>("treeViewHierarchy").Nodes;
            TreeNode first = nodes[0];
            // Moving the first node to the end leaves the tree unsorted, so the sort has work to
            // do.
            first.Remove();
            nodes.Add(first);
            Button sort = Explorer<Button>("btnSortByHierarchy");
            // The button gets a press and a release, as a real click would.
            ModelingCommandTests.Mouse(sort, "OnMouseDown", MouseButtons.Left, 20, 10);
            ModelingCommandTests.Mouse(sort, "OnMouseUp", MouseButtons.Left, 20, 10);
            // The node texts must match the box names in OrderBy's default string order.
            Assert.Equal(boxes.Select(b => b.name).OrderBy(n => n), nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void DroppingANodeOnAnotherPutsItUnderIt()
        {
            TreeView tree = Explorer<TreeView>("treeViewHierarchy");
            TreeNode target = boxes[0].hierarchyNode;
            // DragEventArgs carries screen coordinates, so the target's corner is converted from
            // tree coordinates.
            Point p = tree.PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + 2));
            // OnDragDrop is protected, so it is invoked by reflection with the dragged node as the
            // data.
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree,
                new object[] { new DragEventArgs(new DataObject(boxes[2].hierarchyNode), 1, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move) });
            Assert.Same(target, boxes[2].hierarchyNode.Parent);
        }

        /// <summary>Showing the Object List keeps the scene's selection and adds no step: Redo still puts back the undone click.</summary>
        [Fact]
        public void ShowingTheObjectListKeepsTheSelectionAndTheRedoStep()
        {
            TreeView tree = Explorer<TreeView>("treeViewHierarchy");
            // Two left clicks on the nodes select the second box, then the first; Undo below goes
            // back to the second.
            foreach (CharacterHolder box in new[] { boxes[1], boxes[0] })
                ModelingCommandTests.Mouse(tree, "OnMouseUp", MouseButtons.Left, box.hierarchyNode.Bounds.X + 2, box.hierarchyNode.Bounds.Y + 2);
            f.Click("mnuUndo");
            // The Object List tab is shown between Undo and Redo, and the assertions check that
            // this changes nothing.
            Explorer<TabControl>("tabControl1").SelectedTab = Explorer<TabPage>("tabPageList");
            Assert.Equal(new[] { boxes[1].name }, f.md.AllSelectedCharacters.Cast<CharacterHolder>().Select(ch => ch.name));
            f.Click("mnuRedo");
            Assert.Equal(new[] { boxes[0].name }, f.md.AllSelectedCharacters.Cast<CharacterHolder>().Select(ch => ch.name));
        }

        /// <summary>MatCap > Create From Scene with a group selected and a box in the scene adds a sphere map with its file to the group.</summary>
        [Fact]
        public void MatCapCreateFromSceneAddsASphereMapToTheSelectedGroup()
        {
            MatCapControl matCaps = DesignerFixture.Field<MatCapControl>(f.form, "matCapControl");
            DesignerFixture.Field<ToolStripMenuItem>(matCaps, "newGroupToolStripMenuItem").PerformClick();
            // The Modal answers OK to the dialog Create From Scene opens.
            using (new Modal(DialogResult.OK)) DesignerFixture.Field<ToolStripMenuItem>(matCaps, "createFromSceneToolStripMenuItem").PerformClick();
            // SelectedGroup is a non-public property, so it is read by reflection; it should be
            // the group just made.
            object group = typeof(MatCapControl).GetProperty("SelectedGroup", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(matCaps);
            MatCapControl.MaterialUnit unit = DesignerFixture.Field<System.Collections.ArrayList>(group, "mtrlUnits").Cast<MatCapControl.MaterialUnit>().Single();
            // The unit's first texture path must name a file that exists on disk.
            Assert.True(System.IO.File.Exists((string)unit.txFiles[0]));
        }
    }

    /// <summary>Splines made by Paste Curve and by Create Splines From Selected Edges take names no other object has.</summary>
    [Collection("GraphicWindow")]
    public class NewSplineNameTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;

        public NewSplineNameTests(DesignerFixture f)
        {
            this.f = f;
            // Body mode is set before clearing, since an earlier test may have left edge mode on.
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            using (new Modal(DialogResult.Yes)) f.Click("mnuClearScene");
        }

        void AssertNamesDistinct(int count)
        {
            string[] names = f.md.AllCharacters.Cast<CharacterHolder>().Select(ch => ch.name).ToArray();
            Assert.Equal(count, names.Length);
            // Distinct keeps the first occurrence of each name in order, so it equals the array
            // only when no name repeats.
            Assert.Equal(names.Distinct(), names);
        }

        /// <summary>Two splines copied, then pasted twice: two new splines a paste, six names.</summary>
        [Fact]
        public void PastedCurvesTakeUnusedNames()
        {
            System.Collections.ArrayList splines = new System.Collections.ArrayList();
            for (int i = 0; i < 2; i++)
            {
                // Two straight two-point curves are made, at y 0 and y 10, and each is added to
                // the designer.
                splines.Add(CreateCurveOp.CreateCurveObject(f.md, new System.Collections.ArrayList { new SlimDX.Vector3(0, 10 * i, 0), new SlimDX.Vector3(10, 10 * i, 0) }, false));
                CharacterHolder.AddCharacterIntoDesigner(f.md, (CharacterHolder)splines[i]);
            }
            // Both splines are selected for Copy Curve. Each of the two Paste Curve clicks adds
            // two more, so 2 + 2 + 2 gives six.
            CurveTubeOp.SelectObjects(f.md, splines);
            f.Click("mnuModelingCopyCurve");
            f.Click("mnuModelingPasteCurve");
            f.Click("mnuModelingPasteCurve");
            AssertNamesDistinct(6);
        }

        /// <summary>All edges of a box selected: its four runs of edges make four splines at once, then a transform spline for each of its twelve edges, each of its own name.</summary>
        [Fact]
        public void SplinesFromEdgesTakeUnusedNames()
        {
            f.Click("mnuCreateBox");
            // The counts are running totals. The box plus four splines makes 5, then the transform
            // adds one spline per edge, 5 + 12 = 17.
            foreach (var (item, count) in new[] { ("mnuCreateSplinesFromSelectedEdges", 5), ("mnuCreateSplineFromEdgesTransform", 17) })
            {
                // Each round first selects every object in body mode and then every edge in edge
                // mode, so the spline command sees every edge of every object.
                f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
                f.Click("mnuSelectAll");
                f.md.SetObjectMode(ModelDesigner.ObjectMode.edge);
                f.Click("mnuSelectAll");
                f.Click(item);
                AssertNamesDistinct(count);
            }
        }
    }
}
