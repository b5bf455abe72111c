using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// Scene Explorer's one-level constraint, instance pattern names, New Scene's materials, Scene
    /// Info's selection counts, soft selection keys and Shell's overlapping fixing.
    /// </summary>
    [Collection("GraphicWindow")]
    public class SceneCommandFaultTests : IClassFixture<DesignerFixture>, IDisposable
    {
        readonly DesignerFixture f;

        public SceneCommandFaultTests(DesignerFixture f)
        {
            this.f = f;
            Click("mnuClearScene");
        }

        public void Dispose()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            Click("mnuClearScene");
        }

        void Click(string item)
        {
            using (new Modal(DialogResult.Yes)) f.Click(item);
        }

        T Explorer<T>(string name) { return DesignerFixture.Field<T>(f.md.sceneExplorerControl, name); }

        CharacterHolder[] Boxes(int count)
        {
            for (int i = 0; i < count; i++) Click("mnuCreateBox");
            return f.md.AllCharacters.Cast<CharacterHolder>().ToArray();
        }

        void Select(params CharacterHolder[] objects) { f.md.MergeCharacterSelection(new ArrayList(objects), ModelDesigner.SelectionOperator.replace); }

        /// <summary>A right click on the tree's node (null: empty space), then the menu item.</summary>
        void Menu(TreeView tree, TreeNode node, string item)
        {
            Point p = node != null ? new Point(node.Bounds.X + 2, node.Bounds.Y + 2) : new Point(2, tree.ClientSize.Height - 2);
            ModelingCommandTests.Mouse(tree, "OnMouseDown", MouseButtons.Right, p.X, p.Y);
            Explorer<ToolStripMenuItem>(item).PerformClick();
        }

        /// <summary>
        /// A group holding box 0 and a group within it holding box 1: with "Constrain operation within
        /// one level only" ticked, Select (Object Groups) and Freeze (Hierarchy) on the outer group reach box 0 alone.
        /// </summary>
        [Fact]
        public void OneLevelConstraintKeepsGroupCommandsToTheGroupsOwnObjects()
        {
            CharacterHolder[] boxes = Boxes(3);
            foreach (string name in new[] { "treeViewGroups", "treeViewHierarchy" })
            {
                TreeView tree = Explorer<TreeView>(name);
                Select(boxes[0]);
                Menu(tree, null, "mnuNewGroup");
                TreeNode outer = tree.Nodes.Cast<TreeNode>().Last(n => !(n.Tag is CharacterHolder));
                Select(boxes[1]);
                Menu(tree, outer, "mnuNewGroup");
                Assert.Equal(2, outer.Nodes.Count);
            }
            CheckBox groupsLevel = Explorer<CheckBox>("cbxOneLevel"), hierarchyLevel = Explorer<CheckBox>("cbxOneLevelHierarchy");
            groupsLevel.Checked = hierarchyLevel.Checked = true;
            try
            {
                TreeView groups = Explorer<TreeView>("treeViewGroups"), hierarchy = Explorer<TreeView>("treeViewHierarchy");
                Select(boxes[2]);
                Menu(groups, groups.Nodes[0], "MnuSelectReplace");
                Assert.Equal(new[] { true, false, false }, boxes.Select(b => b.Selected));
                Menu(hierarchy, hierarchy.Nodes.Cast<TreeNode>().First(n => !(n.Tag is CharacterHolder)), "mnuFreezeUnfreeze");
                Assert.Equal(new[] { true, false, false }, boxes.Select(b => b.freezed));
            }
            finally
            {
                groupsLevel.Checked = hierarchyLevel.Checked = false;
            }
        }

        /// <summary>Create Instance > Directional Array gives each of its five copies a name of its own.</summary>
        [Fact]
        public void DirectionalArrayCopiesEachHaveTheirOwnName()
        {
            CharacterHolder box = Boxes(1)[0];
            Select(box);
            Click("mnuCreateInstance_DirectionalArray");
            string[] names = f.md.AllCharacters.Cast<CharacterHolder>().Select(ch => ch.name).ToArray();
            Assert.Equal(6, names.Length);
            Assert.Equal(6, names.Distinct().Count());
        }

        /// <summary>After New Scene the Materials panel lists none of the old scene's materials.</summary>
        [Fact]
        public void NewSceneTakesTheOldScenesMaterialsFromTheMaterialsPanel()
        {
            Select(Boxes(1)[0]);
            Click("mnuNewMaterialAndAssign");
            ListView list = DesignerFixture.Field<ListView>(f.md.materialLibraryControl, "listView1");
            Assert.Contains("Mtrl_01", list.Items.Cast<ListViewItem>().Select(i => i.Text));
            Click("mnuClearScene");
            Assert.Empty(list.Items);
        }

        /// <summary>Scene Info's selection counts leave out the vertices a box kept flagged from vertex mode while it is not selected.</summary>
        [Fact]
        public void SceneInfoCountsTheElementsOfTheSelectedObjectsOnly()
        {
            CharacterHolder[] boxes = Boxes(2);
            Select(boxes);
            f.md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            for (int i = 0; i < 2; i++)
            {
                Component c = (Component)boxes[i].components[0];
                c.MergeVertexSelection(new ArrayList(c.ar_Vertexs.Take(2 + i).ToArray()), ModelDesigner.SelectionOperator.replace);
            }
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            Select(boxes[1]);
            DockPanel window = DesignerFixture.Field<DockPanel>(f.form, "dockPanelSceneInfo");
            DockVisibility was = window.Visibility;
            window.Visibility = DockVisibility.Visible;
            try
            {
                Control info = DesignerFixture.Field<Control>(f.form, "sceneInfoControl");
                f.md.graphicWindow.UpdateAllViews();
                Assert.Equal("1", DesignerFixture.Field<TextBox>(info, "txtObjectsSelection").Text);
                Assert.Equal("3", DesignerFixture.Field<TextBox>(info, "txtVerticesSelection").Text);
            }
            finally { window.Visibility = was; }
        }

        /// <summary>Ctrl with the key, as the keyboard sends it to the designer.</summary>
        void Press(Keys key)
        {
            StartInputTests.Key(f.form, "OnKeyDown", Keys.ControlKey | Keys.Control);
            StartInputTests.Key(f.form, "OnKeyDown", key | Keys.Control);
            StartInputTests.Key(f.form, "OnKeyUp", key | Keys.Control);
            StartInputTests.Key(f.form, "OnKeyUp", Keys.ControlKey);
        }

        /// <summary>Create Box, Create Instant Instance, the box moved by the Manipulation Offset and Ctrl+Z: the instance follows the box's vertices moved then.</summary>
        [Fact]
        public void InstanceFollowsItsSourceAfterAnUndoneMove()
        {
            ManipulationInputControl panel = f.md.transformManager.manipulationInputControl;
            Action<NumericalTextBox, float> type = (box, value) =>
            {
                box.txt.Text = My3DUtil.ConvertFloatValueToUnitString(value, -1);
                StartInputTests.Key(box.txt, "OnKeyDown", Keys.Return);
            };
            Select(Boxes(1)[0]);
            Click("mnuCreateInstantInstance");
            Select((CharacterHolder)f.md.meshSplineCharacters[0]);
            type(panel.ntxtXOffsetMove, 5);
            Press(Keys.Z);
            f.md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            Click("mnuSelectAll");
            type(panel.ntxtYOffsetMove, 10);
            Component c = (Component)((CharacterHolder)Assert.Single(f.md.instanceCharacters)).components[0];
            Assert.Equal(60f, c.ar_Vertexs.OfType<InstanceVertex>().Max(v => v.WorldPosition.Y), 2);
        }

        /// <summary>Create Box twice, box 1 moved by the Manipulation Offset, Ctrl+Z step by step to before the second box's add: box 1 stays unmoved; Ctrl+Y as often moves it again.</summary>
        [Fact]
        public void UndoingPastAMoveLeavesTheObjectUnmoved()
        {
            CharacterHolder[] boxes = Boxes(2);
            Select(boxes[0]);
            NumericalTextBox x = f.md.transformManager.manipulationInputControl.ntxtXOffsetMove;
            x.txt.Text = My3DUtil.ConvertFloatValueToUnitString(5f, -1);
            StartInputTests.Key(x.txt, "OnKeyDown", Keys.Return);
            Func<float> right = () => ((Component)((CharacterHolder)f.md.meshSplineCharacters[0]).components[0]).ar_Vertexs.Cast<BaseVertex>().Where(v => v != null).Max(v => BaseVertex.ComputeWorldPosition(v).X);
            for (int i = 0; i < 3; i++)     // the move, the selection of box 1, the second box's add
            {
                Press(Keys.Z);
                Assert.Equal(50f, right(), 2);
            }
            Assert.Single(f.md.meshSplineCharacters);
            for (int i = 0; i < 3; i++) Press(Keys.Y);
            Assert.Equal(2, f.md.meshSplineCharacters.Count);
            Assert.Equal(55f, right(), 2);
        }

        /// <summary>Edit > Customize > Tools lists Increase and Decrease Soft Selection; a key given there doubles and halves the fall-off.</summary>
        [Fact]
        public void CustomizeGivesIncreaseAndDecreaseSoftSelectionKeys()
        {
            SoftSelectionControl window = DesignerFixture.Field<SoftSelectionControl>(f.form, "modellingSoftSelectionControl");
            window.nudFallOut.Value = 90;
            ITool[] tools = new ITool[2];
            f.Click("mnuCustomize");
            OperationCustomizeFormDerived form = f.md.graphicWindow.customizeFormManager.operationCustomizeForm;
            try
            {
                string[] names = { "Increase Soft Selection", "Decrease Soft Selection" };
                Keys[] keys = { Keys.F11, Keys.F12 };
                for (int i = 0; i < 2; i++)
                {
                    // the form's row of the tool
                    tools[i] = DesignerFixture.Field<ArrayList>(form, "toolControlHolders").Cast<object>().Select(h => (ITool)h.GetType().GetProperty("tool").GetValue(h))
                        .FirstOrDefault(t => t != null && t.GetGroupName() == f.md.shortCutToolManager.subobjectToolGroupName && t.GetToolIDName() == names[i]);
                    Assert.NotNull(tools[i]);
                    tools[i].SetHotKeys(new ArrayList { Keys.ControlKey, keys[i] });   // what the row's key boxes give the tool on OK
                }
                form.Close();
                Press(keys[0]);
                Assert.Equal(180m, window.nudFallOut.Value);
                Press(keys[1]);
                Assert.Equal(90m, window.nudFallOut.Value);
            }
            finally
            {
                if (!form.IsDisposed) form.Close();
                foreach (ITool tool in tools) if (tool != null) tool.ResetHotKeys();
                window.nudFallOut.Value = 1;
            }
        }

        /// <summary>
        /// A box's top and sides shelled deeper than its half size with overlapping fixing: the inner
        /// layer's corners, merged into one point, are welded, so the walls end there and no polygon of no area stays.
        /// </summary>
        [Fact]
        public void OverlappingFixingWeldsTheCollapsedCorners()
        {
            CharacterHolder box = Boxes(1)[0];
            Select(box);
            f.md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            Component c = (Component)box.components[0];
            c.MergePolygonSelection(new ArrayList(c.ar_Polys.Where(p => BasePolygon.GetVertexArray(p).Any(v => Meshes.Pos(v).Y > 0)).ToArray()), ModelDesigner.SelectionOperator.replace);
            ComponentShellCtrl panel = DesignerFixture.Field<ComponentModControl>(f.form, "componentModControl").componentShellCtrl;
            f.Click("mnuMeshShell");
            try
            {
                panel.cbxOverlapFixingEnabled.Checked = true;
                panel.Thickness = 60;
                DeformToolTests.Press(DesignerFixture.Field<Button>(panel, "btnCreate"));
            }
            finally
            {
                panel.cbxOverlapFixingEnabled.Checked = false;
                f.Click("mnuMeshShell");
            }
            c = (Component)box.components[0];
            Assert.Equal(new[] { 13, 10 }, new[] { c.totalNumVertexs, c.totalNumPolys });
            foreach (BasePolygon p in c.ar_Polys)
            {
                if (p != null) Assert.Equal(BasePolygon.GetVertexArray(p).Length, BasePolygon.GetVertexArray(p).Select(Meshes.Pos).Distinct().Count());
            }
            Meshes.AssertSound(c);
        }

        /// <summary>
        /// Two MatCaps of the MatCap panel given in turn to two boxes (Assign To Selected Objects), then Edit > Undo: the first,
        /// back on the boxes, keeps its textures, and its Select Assigned To Objects selects both.
        /// </summary>
        [Fact]
        public void AMatCapThatAnUndoBringsBackKeepsItsTextures()
        {
            CharacterHolder[] boxes = Boxes(2);
            MatCapControl matCaps = DesignerFixture.Field<MatCapControl>(f.form, "matCapControl");
            DesignerFixture.Field<ToolStripMenuItem>(matCaps, "newGroupToolStripMenuItem").PerformClick();
            string[] pngs = { System.IO.Path.GetTempPath() + Guid.NewGuid().ToString("N") + ".png", System.IO.Path.GetTempPath() + Guid.NewGuid().ToString("N") + ".png" };
            foreach (string png in pngs) using (Bitmap bmp = new Bitmap(8, 8)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(matCaps, new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, pngs), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move) });
            object[] buttons = DesignerFixture.Field<ArrayList>(DesignerFixture.Field<ArrayList>(matCaps, "toolGroups").Cast<object>().Last(), "toolBtns").Cast<object>().Reverse().Take(2).Reverse().ToArray();
            Action<object, string> menu = (button, item) =>
            {
                ModelingCommandTests.Mouse(DesignerFixture.Field<Control>(button, "ctrl"), "OnMouseDown", MouseButtons.Right, 5, 5);
                DesignerFixture.Field<ToolStripMenuItem>(matCaps, item).PerformClick();
            };
            Select(boxes);
            menu(buttons[0], "assignToSelectedObjectsToolStripMenuItem");
            menu(buttons[1], "assignToSelectedObjectsToolStripMenuItem");
            Click("mnuUndo");
            Character.EnvMapUnit unit = DesignerFixture.Field<MatCapControl.MaterialUnit>(buttons[0], "mtrlUnit").envMapUnit;
            Assert.NotNull(unit);
            Assert.NotEmpty(unit.textureBundles);
            Select();
            menu(buttons[0], "selectAssignedToObjectsToolStripMenuItem");
            Assert.Equal(2, f.md.AllSelectedCharacters.Count);
            foreach (string png in pngs) System.IO.File.Delete(png);
        }
    }
}
