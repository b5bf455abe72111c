using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Object mode > Group Pivot: its panel's buttons on the group picked in the Scene Explorer's Object Groups.</summary>
    [Collection("GraphicWindow")]
    public class PivotTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        readonly BodyModControl panel;
        readonly TreeView groups;

        public PivotTests(DesignerFixture f)
        {
            this.f = f;
            panel = DesignerFixture.Field<BodyModControl>(f.form, "bodyModControl");
            groups = DesignerFixture.Field<TreeView>(f.md.sceneExplorerControl, "treeViewGroups");
            using (new Modal(DialogResult.Yes)) f.Click("mnuClearScene");
        }

        CharacterHolder NewBox()
        {
            f.Click("mnuCreateBox");
            return (CharacterHolder)f.md.AllCharacters[f.md.AllCharacters.Count - 1];
        }

        /// <summary>A click on the tool's button (it is a check box shown as a button).</summary>
        static void Press(CheckBox button)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        /// <summary>The objects made a new group of the Object Groups tree (its menu on empty space), and the group clicked there.</summary>
        ModelDesigner.SceneExplorerControlDerived.ObjectGroupTreeNode Group(params CharacterHolder[] objects)
        {
            f.md.MergeCharacterSelection(new ArrayList(objects), ModelDesigner.SelectionOperator.replace);
            ModelingCommandTests.Mouse(groups, "OnMouseDown", MouseButtons.Right, 2, groups.ClientSize.Height - 2);
            DesignerFixture.Field<ToolStripMenuItem>(f.md.sceneExplorerControl, "mnuNewGroup").PerformClick();
            TreeNode group = groups.Nodes[groups.Nodes.Count - 1];
            Point p = new Point(group.Bounds.X + 2, group.Bounds.Y + 2);
            ModelingCommandTests.Mouse(groups, "OnMouseDown", MouseButtons.Left, p.X, p.Y);
            ModelingCommandTests.Mouse(groups, "OnMouseUp", MouseButtons.Left, p.X, p.Y);
            Assert.Same(group, f.md.sceneExplorerControl.SelectedGroupNode);
            return (ModelDesigner.SceneExplorerControlDerived.ObjectGroupTreeNode)group;
        }

        /// <summary>Group Pivot opens its panel; Align to Bounding Box Center puts the group's pivot at its objects' box centre.</summary>
        [Fact]
        public void GroupPivotAlignsTheGroupPivotToTheBoundingBoxCenter()
        {
            CharacterHolder a = NewBox(), b = NewBox();
            Component c = (Component)b.components[0];
            foreach (BaseVertex v in c.ar_Vertexs) c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX += new Vector3(200, 100, 0);
            var group = Group(a, b);
            Press(panel.cbxGroupPivot);
            Assert.True(panel.groupPivotControl.Visible);
            DesignerFixture.Field<Button>(panel.groupPivotControl, "btnAlignToBoundingBoxCenter").PerformClick();
            Press(panel.cbxGroupPivot);
            Matrix pivot = group.matrix;
            Assert.Equal(new Vector3(100, 50, 0), new Vector3(pivot.M41, pivot.M42, pivot.M43));
        }

        /// <summary>
        /// A box whose object pivot went to its bottom alone (Pivot, Object pivot only): Group Pivot's Allign All Mesh
        /// Pivots to Base puts its mesh pivot there too, the mesh staying where it was.
        /// </summary>
        [Fact]
        public void GroupPivotAlignsTheMeshPivotsOfTheGroupToTheirBase()
        {
            CharacterHolder box = NewBox();
            f.md.MergeCharacterSelection(new ArrayList { box }, ModelDesigner.SelectionOperator.replace);
            Press(panel.cbxPivot);
            DesignerFixture.Field<RadioButton>(panel.characterPivotControl, "rdbObjectPivotOnly").Checked = true;
            DesignerFixture.Field<Button>(panel.characterPivotControl, "btnAlignToBoundingBoxBottom").PerformClick();
            DesignerFixture.Field<RadioButton>(panel.characterPivotControl, "rdbMeshPivotAsWell").Checked = true;
            Press(panel.cbxPivot);
            Component c = (Component)box.components[0];
            Func<float> meshPivotY = () => c.frame.CombinedTransformationMatrix.M42;
            Func<Vector3[]> world = () => c.ar_Vertexs.Take(c.totalNumVertexs).Select(v =>
                Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix)).ToArray();
            Assert.Equal(-50f, box.CharacterObject.ObjectMatrix.M42);
            Assert.Equal(0f, meshPivotY());
            Vector3[] before = world();
            Group(box);
            Press(panel.cbxGroupPivot);
            DesignerFixture.Field<Button>(panel.groupPivotControl, "btnAllign").PerformClick();
            Press(panel.cbxGroupPivot);
            Assert.Equal(-50f, meshPivotY(), 3);
            Vector3[] after = world();
            for (int i = 0; i < before.Length; i++) Assert.True(Vector3.Distance(before[i], after[i]) < 0.001f);
        }
    }
}
