using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The Object Groups menu of the scene explorer, and the groups a scene file keeps.</summary>
    [Collection("GraphicWindow")]
    public class SceneGroupTests : IClassFixture<DesignerFixture>, IDisposable
    {
        readonly DesignerFixture f;
        readonly string folder = Path.Combine(Path.GetTempPath(), "lngroups_" + Guid.NewGuid().ToString("N"));
        readonly TreeView groups, hierarchy;
        readonly CharacterHolder[] boxes;

        /// <summary>Three boxes; the first two make a group of the Object Groups tree.</summary>
        public SceneGroupTests(DesignerFixture f)
        {
            this.f = f;
            Directory.CreateDirectory(folder);
            f.md.graphicWindow.currentDirectory = folder;
            Click("mnuClearScene", DialogResult.Yes);
            groups = DesignerFixture.Field<TreeView>(f.md.sceneExplorerControl, "treeViewGroups");
            hierarchy = DesignerFixture.Field<TreeView>(f.md.sceneExplorerControl, "treeViewHierarchy");
            for (int i = 0; i < 3; i++) Click("mnuCreateBox");
            boxes = f.md.AllCharacters.Cast<CharacterHolder>().ToArray();
            Select(boxes[0], boxes[1]);
            Menu(null, "mnuNewGroup");
        }

        public void Dispose()
        {
            Click("mnuClearScene", DialogResult.Yes);
            Directory.Delete(folder, true);
        }

        void Click(string item, DialogResult answer = DialogResult.OK, params string[] files)
        {
            using (new Modal(answer, files)) f.Click(item);
        }

        void Select(params CharacterHolder[] objects) { f.md.MergeCharacterSelection(new ArrayList(objects), ModelDesigner.SelectionOperator.replace); }

        TreeNode Group { get { return groups.Nodes[groups.Nodes.Count - 1]; } }

        CharacterHolder[] Members(TreeNode group) { return group.Nodes.Cast<TreeNode>().Select(n => (CharacterHolder)n.Tag).ToArray(); }

        /// <summary>A right click on the node (null: empty space of the groups tree), then the menu item.</summary>
        void Menu(TreeNode node, string item)
        {
            Point p = node != null ? new Point(node.Bounds.X + 2, node.Bounds.Y + 2) : new Point(2, groups.ClientSize.Height - 2);
            ModelingCommandTests.Mouse(node != null ? node.TreeView : groups, "OnMouseDown", MouseButtons.Right, p.X, p.Y);
            DesignerFixture.Field<ToolStripMenuItem>(f.md.sceneExplorerControl, item).PerformClick();
        }

        /// <summary>The hierarchy node dragged and dropped on the target node.</summary>
        void Drop(TreeNode node, TreeNode target)
        {
            Point p = hierarchy.PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + 2));
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(hierarchy,
                new object[] { new DragEventArgs(new DataObject(node), 1, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move) });
        }

        /// <summary>The nodes' texts, each followed by its nodes in brackets.</summary>
        static string Tree(TreeNodeCollection nodes)
        {
            return string.Join(",", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "(" + Tree(n.Nodes) + ")" : "")));
        }

        [Fact]
        public void SelectReplaceAndToggleActOnTheGroupsObjects()
        {
            Select(boxes[2]);
            Menu(Group, "MnuSelectReplace");
            Assert.Equal(new[] { true, true, false }, boxes.Select(b => b.Selected));
            Menu(Group, "mnuSelectionToggle");
            Assert.Equal(new[] { false, false, false }, boxes.Select(b => b.Selected));
        }

        [Fact]
        public void CollapseAndExpandAllNodes()
        {
            Assert.True(Group.IsExpanded);
            Menu(Group, "mnuCollapseAllNodes");
            Assert.False(Group.IsExpanded);
            Menu(null, "mnuExpandAllNodes");
            Assert.True(Group.IsExpanded);
        }

        /// <summary>Expand Nodes Containing Selected Objects in the groups tree expands the groups holding the selection only.</summary>
        [Fact]
        public void ExpandNodesContainingSelectedObjectsExpandsTheirGroups()
        {
            TreeNode first = Group;
            Select(boxes[2]);
            Menu(null, "mnuNewGroup");
            Menu(null, "mnuCollapseAllNodes");
            Select(boxes[1]);
            Menu(null, "revealSelectedToolStripMenuItem");
            Assert.True(first.IsExpanded);
            Assert.False(Group.IsExpanded);
        }

        [Fact]
        public void AddRemoveAndEmptyChangeTheGroupsObjects()
        {
            Select(boxes[2]);
            Menu(Group, "mnuAddToGroup");
            Assert.Equal(boxes, Members(Group));
            Select(boxes[0]);
            Menu(Group, "mnuRemoveFromGroup");
            Assert.Equal(new[] { boxes[1], boxes[2] }, Members(Group));
            Menu(Group, "mnuClearGroupContents");
            Assert.Empty(Members(Group));
        }

        [Fact]
        public void DeleteGroupOnlyObjectOnlyAndBoth()
        {
            int count = groups.Nodes.Count;
            Menu(Group, "mnuDeleteGroupOnly");
            Assert.Equal(count - 1, groups.Nodes.Count);
            Assert.Equal(3, f.md.AllCharacters.Count);
            Select(boxes[0]);
            Menu(null, "mnuNewGroup");
            Menu(Group, "mnuDeleteObjectOnly");
            Assert.Equal(new[] { boxes[1], boxes[2] }, f.md.AllCharacters.Cast<CharacterHolder>());
            Assert.Equal(count, groups.Nodes.Count);
            Select(boxes[1]);
            Menu(null, "mnuNewGroup");
            Menu(Group, "mnuDeleteGroupAndObject");
            Assert.Equal(new[] { boxes[2] }, f.md.AllCharacters.Cast<CharacterHolder>());
            Assert.Equal(count, groups.Nodes.Count);
        }

        [Fact]
        public void GroupPivotGivesTheManipulatorItsPositionAndGoesToTheBoundingBoxCenter()
        {
            var group = (ModelDesigner.SceneExplorerControlDerived.ObjectGroupTreeNode)Group;
            group.matrix = Matrix.Translation(7, 8, 9);
            Menu(group, "mnuSetAsManipulatorPosition");
            Matrix manipulator = f.md.transformManager.MatTransform;
            Assert.Equal(new Vector3(7, 8, 9), new Vector3(manipulator.M41, manipulator.M42, manipulator.M43));
            Menu(group, "mnuAlignGroupPivotToBoundingBoxCenter");
            Matrix pivot = group.matrix;
            Assert.Equal(new Vector3(0, 0, 0), new Vector3(pivot.M41, pivot.M42, pivot.M43));   // the boxes' center
        }

        /// <summary>Edit > Undo and Redo of a move (the bottom bar's Absolute X) leave the box in its group and under its hierarchy parent.</summary>
        [Fact]
        public void UndoAndRedoOfAMoveKeepTheObjectInItsGroupAndHierarchyPlace()
        {
            Drop(boxes[1].hierarchyNode, boxes[0].hierarchyNode);
            Select(boxes[1]);
            ModellingControlBottomBar bar = DesignerFixture.Field<ModellingControlBottomBar>(f.form, "modellingControlBottomBar");
            DockBarTests.Press(bar.cbxMove);
            bar.ntxtXAbs.txt.Text = bar.ntxtXAbs.pureNumericalOnly ? "50" : My3DUtil.ConvertFloatValueToUnitString(50, -1);
            StartInputTests.Key(bar.ntxtXAbs.txt, "OnKeyDown", Keys.Return);
            Click("mnuUndo");
            CharacterHolder restored = (CharacterHolder)f.md.AllCharacters[1];
            Assert.NotSame(boxes[1], restored);   // the undo puts the copy it kept in the box's place
            Assert.Equal(new[] { boxes[0], restored }, Members(Group));
            Assert.Same(boxes[0].hierarchyNode, restored.hierarchyNode.Parent);
            Click("mnuRedo");
            Assert.Equal(new[] { boxes[0], boxes[1] }, Members(Group));
            Assert.Same(boxes[0].hierarchyNode, boxes[1].hierarchyNode.Parent);
        }

        /// <summary>Hierarchy > Delete of a box under another and in two groups, then Edit > Undo, Redo, Undo: it comes back under its parent and in both groups, and goes again.</summary>
        [Fact]
        public void UndoOfADeleteBringsTheObjectBackToItsGroupsAndHierarchyPlace()
        {
            Drop(boxes[1].hierarchyNode, boxes[0].hierarchyNode);
            Select(boxes[1]);
            Menu(null, "mnuNewGroup");
            Menu(boxes[1].hierarchyNode, "deleteHierarchyNodeToolStripMenuItem");
            for (int i = 0; i < 2; i++)
            {
                Click("mnuUndo");
                CharacterHolder restored = (CharacterHolder)f.md.AllCharacters[1];
                Assert.Equal(boxes[1].name, restored.name);
                Assert.Same(boxes[0].hierarchyNode, restored.hierarchyNode.Parent);
                Assert.Equal(new[] { boxes[0], restored, restored }, groups.Nodes.Cast<TreeNode>().SelectMany(Members));
                Click("mnuRedo");
                Assert.Equal(new[] { boxes[0], boxes[2] }, f.md.AllCharacters.Cast<CharacterHolder>());
                Assert.Equal(new[] { boxes[0] }, groups.Nodes.Cast<TreeNode>().SelectMany(Members));
            }
        }

        /// <summary>Hierarchy > Delete of a box with a box under it, then Edit > Undo: the child stands under it again, once in its group; Redo: as after the delete.</summary>
        [Fact]
        public void UndoOfADeleteOfAParentPutsItsChildBackUnderIt()
        {
            Drop(boxes[1].hierarchyNode, boxes[0].hierarchyNode);
            Menu(boxes[0].hierarchyNode, "deleteHierarchyNodeToolStripMenuItem");
            string after = Tree(hierarchy.Nodes);
            Click("mnuUndo");
            Assert.Same(((CharacterHolder)f.md.AllCharacters[0]).hierarchyNode, boxes[1].hierarchyNode.Parent);
            Assert.Equal(new[] { boxes[1], f.md.AllCharacters[0] }, Members(Group));
            Click("mnuRedo");
            Assert.Equal(after, Tree(hierarchy.Nodes));
        }

        /// <summary>The file also keeps the hierarchy: a box dropped on another, a box in a hierarchy group under it, the first in a top group; New Scene leaves no group, Merge Scene of the file keeps its tree.</summary>
        [Fact]
        public void SaveSceneAsAndOpenSceneBringBackTheGroups()
        {
            Select(boxes[2]);
            Menu(null, "mnuNewGroup");
            Drop(boxes[2].hierarchyNode, boxes[0].hierarchyNode);
            Select(boxes[1]);
            Menu(boxes[2].hierarchyNode, "mnuNewGroup");
            Select(boxes[0]);
            Menu(boxes[0].hierarchyNode, "mnuNewGroup");
            string tree = Tree(hierarchy.Nodes), inner = boxes[0].name + "(" + boxes[2].name + ",New Group(" + boxes[1].name + "))";
            Assert.Equal("New Group2(" + inner + ")", tree);
            string file = Path.Combine(folder, "groups.lnscene");
            Click("mnuSaveModelSceneAs", DialogResult.OK, file);
            Click("mnuClearScene", DialogResult.Yes);
            Assert.Empty(groups.Nodes);
            Assert.Empty(hierarchy.Nodes);
            Click("mnuLoadModelScene", DialogResult.OK, file);
            Assert.Equal(new[] { "New Group", "New Group2" }, groups.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { boxes[0].name, boxes[1].name }, Members(groups.Nodes[0]).Select(b => b.name));
            Assert.Equal(new[] { boxes[2].name }, Members(groups.Nodes[1]).Select(b => b.name));
            Assert.Equal(f.md.AllCharacters.Cast<CharacterHolder>().Take(2), Members(groups.Nodes[0]));
            Assert.Equal(tree, Tree(hierarchy.Nodes));
            Assert.All(f.md.AllCharacters.Cast<CharacterHolder>(), b => Assert.Same(b, b.hierarchyNode.Tag));
            Click("mnuMergeModelScene", DialogResult.OK, file);   // the same names again: each merged box goes under its own merged parent
            Assert.Equal("New Group2(" + inner + "," + inner + ")", Tree(hierarchy.Nodes));
        }
    }
}
