using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// Answers the modal windows a command opens, as a user would, from a timer that ticks in
    /// their message loop: a file dialog gets the next file name typed (its file type picked by
    /// the extension) and Open/Save pressed, a message box the given button (its text is kept),
    /// any other dialog OK. A dialog still open a second after its answer (its start took the
    /// answer back, or the press was lost) is answered again while it is the top one.
    /// </summary>
    sealed class Modal : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        readonly Queue<string> files;
        readonly Dictionary<Form, DateTime> answered = new Dictionary<Form, DateTime>();
        readonly Dictionary<Form, string> typed = new Dictionary<Form, string>();
        readonly Timer timer = new Timer { Interval = 50 };
        public readonly List<string> messages = new List<string>();

        public Modal(DialogResult answer, params string[] files)
        {
            this.files = new Queue<string>(files);
            timer.Tick += delegate
            {
                Form[] open = Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToArray();
                foreach (Form form in open)
                {
                    bool first = !answered.ContainsKey(form);
                    if (!first && (form != open.Last() || DateTime.Now - answered[form] < TimeSpan.FromSeconds(1))) continue;
                    FieldInfo owner = form.GetType().GetField("owner", Any);
                    FileDialog dialog = owner != null ? owner.GetValue(form) as FileDialog : null;
                    if (dialog != null && !ThumbnailsStopped(dialog)) continue;
                    answered[form] = DateTime.Now;
                    if (dialog != null)
                    {
                        string file = typed[form] = first ? this.files.Dequeue() : typed[form];
                        int type = dialog.Filter.Split('|').Where((s, i) => i % 2 == 1).ToList().FindIndex(p => p.EndsWith(Path.GetExtension(file)));
                        if (type >= 0) Field<ComboBox>(dialog, "fileTypeComboBox").SelectedIndex = type;
                        Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
                        form.BeginInvoke((MethodInvoker)Field<Button>(dialog, "openSaveButton").PerformClick);
                    }
                    else
                    {
                        if (first && form.GetType().Name == "MessageBoxForm") messages.Add(Field<string>(form, "msgbox_text"));
                        form.DialogResult = form.GetType().Name == "MessageBoxForm" ? answer : DialogResult.OK;
                    }
                }
            };
            timer.Start();
        }

        static T Field<T>(object o, string name) { return DesignerFixture.Field<T>(o, name); }

        /// <summary>
        /// Stops the file view's thumbnail thread, when it is not inside its call to this thread: Mono's
        /// dialog stops it on closing under a lock that the thread holds while it waits for this thread.
        /// </summary>
        static bool ThumbnailsStopped(FileDialog dialog)
        {
            object creator = Field<object>(Field<object>(dialog, "mwfFileView"), "thumbCreator");
            if (creator == null) return true;
            object gate = Field<object>(creator, "lockobject");
            if (!System.Threading.Monitor.TryEnter(gate)) return false;
            creator.GetType().GetField("stopped", Any).SetValue(creator, true);
            System.Threading.Monitor.Exit(gate);
            return true;
        }

        public void Dispose() { timer.Dispose(); }
    }

    /// <summary>The scene explorer and the scene file commands of the File and Action menus, clicked as a user clicks them.</summary>
    [Collection("GraphicWindow")]
    public class ScenePanelTests : IClassFixture<DesignerFixture>, IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        readonly DesignerFixture f;
        readonly string folder = Path.Combine(Path.GetTempPath(), "lnpanel_" + Guid.NewGuid().ToString("N"));

        public ScenePanelTests(DesignerFixture f)
        {
            this.f = f;
            Directory.CreateDirectory(folder);
            f.md.graphicWindow.currentDirectory = folder;   // the file dialogs open there
            Click("mnuClearScene", DialogResult.Yes);
        }

        public void Dispose()
        {
            Click("mnuClearScene", DialogResult.Yes);
            Directory.Delete(folder, true);
        }

        /// <summary>Clicks a main-form menu item while the dialogs it opens are answered; returns the messages shown.</summary>
        List<string> Click(string item, DialogResult answer = DialogResult.OK, params string[] files)
        {
            using (Modal modal = new Modal(answer, files))
            {
                f.Click(item);
                return modal.messages;
            }
        }

        string File_(string name) { return Path.Combine(folder, name); }

        CharacterHolder[] Objects() { return f.md.AllCharacters.Cast<CharacterHolder>().ToArray(); }

        static string Material(CharacterHolder ch) { return ((BaseComponent)ch.components[0]).ar_Polys[0].skinMaterial.name; }

        [Fact]
        public void SceneExplorerListsTheObjectsAndFollowsTheirSelection()
        {
            Click("mnuCreateBox");
            Click("mnuCreateBox");
            TreeView hierarchy = (TreeView)typeof(SceneExplorerControl).GetField("treeViewHierarchy", Any).GetValue(f.md.sceneExplorerControl);
            ListView list = (ListView)typeof(SceneExplorerControl).GetField("characterListView", Any).GetValue(f.md.sceneExplorerControl);
            Assert.NotEqual(IntPtr.Zero, list.Handle);   // the list on screen (Mono sends its selection events only then)
            CharacterHolder[] boxes = Objects();

            Assert.Equal(boxes, hierarchy.Nodes.Cast<TreeNode>().Select(n => n.Tag));
            Assert.All(boxes, b => Assert.Same(hierarchy, b.hierarchyNode.TreeView));
            Assert.Equal(boxes.Select(b => b.name).OrderBy(n => n), list.Items.Cast<ListViewItem>().Select(i => i.Text));
            // a selection made in the scene shows in the list; picking the first box in the list selects it alone in the scene
            Click("mnuSelectAll");
            Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.True(i.Selected));
            foreach (ListViewItem item in list.Items) item.Selected = item.Tag == boxes[0];
            Assert.Equal(new[] { true, false }, boxes.Select(b => b.Selected));

            Click("mnuClearScene", DialogResult.Yes);
            Assert.Empty(hierarchy.Nodes);
            Assert.Empty(list.Items);
        }

        T Explorer<T>(string name) { return DesignerFixture.Field<T>(f.md.sceneExplorerControl, name); }

        /// <summary>A right click on the tree at the node (null: empty space), which opens the group menu there.</summary>
        static void RightClick(TreeView tree, TreeNode node)
        {
            Point p = node != null ? new Point(node.Bounds.X + 2, node.Bounds.Y + 2) : new Point(2, tree.ClientSize.Height - 2);
            ModelingCommandTests.Mouse(tree, "OnMouseDown", MouseButtons.Right, p.X, p.Y);
        }

        /// <summary>The group menu's Rename on the node, the text typed in its label, Enter.</summary>
        void Rename(TreeView tree, TreeNode node, string typed)
        {
            RightClick(tree, node);
            Explorer<ToolStripMenuItem>("mnuRename").PerformClick();
            tree.Controls.OfType<TextBox>().Single().Text = typed;
            node.EndEdit(false);
        }

        [Fact]
        public void RenamingAHierarchyNodeRenamesItsObjectToAUniqueNameAndRefusesAnEmptyOne()
        {
            Click("mnuCreateBox");
            Click("mnuCreateBox");
            CharacterHolder[] boxes = Objects();
            string old = boxes[1].name;
            TreeView hierarchy = Explorer<TreeView>("treeViewHierarchy");
            Rename(hierarchy, boxes[1].hierarchyNode, boxes[0].name);
            string renamed = boxes[1].name;
            Assert.NotEqual(old, renamed);
            Assert.NotEqual(boxes[0].name, renamed);
            Rename(hierarchy, boxes[1].hierarchyNode, " ");
            Assert.Equal(renamed, boxes[1].name);
            Assert.Equal(renamed, boxes[1].hierarchyNode.Text);
        }

        [Fact]
        public void ObjectListHideUnhideHidesTheObjectsPickedInTheList()
        {
            Click("mnuCreateBox");
            Click("mnuCreateBox");
            ListView list = Explorer<ListView>("characterListView");
            Assert.NotEqual(IntPtr.Zero, list.Handle);
            foreach (ListViewItem item in list.Items) item.Selected = item.Tag == Objects()[0];
            Explorer<ToolStripMenuItem>("hideUnhideToolStripMenuItem").PerformClick();
            Assert.Equal(new[] { true, false }, Objects().Select(b => b.hidden_XXX));
        }

        [Fact]
        public void ViewHierarchyParentAndUnparentSelectionMoveTheSelectedObjectsUnderTheCurrentOneAndBack()
        {
            Click("mnuCreateBox");
            Click("mnuCreateBox");
            Click("mnuCreateBox");
            Click("mnuSelectAll");
            CharacterHolder parent = f.md.CharacterCurrent;
            Click("mnuSetHierarchyFromSelection");
            Assert.All(Objects().Where(b => b != parent), b => Assert.Same(parent.hierarchyNode, b.hierarchyNode.Parent));
            Click("mnuUnparentSelection");
            Assert.All(Objects(), b => Assert.Null(b.hierarchyNode.Parent));
        }

        [Fact]
        public void NewGroupInTheObjectGroupsTreeHoldsTheSelectedObjects()
        {
            Click("mnuCreateBox");
            Click("mnuCreateBox");
            Click("mnuSelectAll");
            TreeView groups = Explorer<TreeView>("treeViewGroups");
            int count = groups.Nodes.Count;
            RightClick(groups, null);
            Explorer<ToolStripMenuItem>("mnuNewGroup").PerformClick();
            Assert.Equal(count + 1, groups.Nodes.Count);
            TreeNode group = groups.Nodes[count];
            Assert.StartsWith("New Group", group.Text);
            Assert.Equal(Objects().OrderBy(b => b.name), group.Nodes.Cast<TreeNode>().Select(n => (CharacterHolder)n.Tag).OrderBy(b => b.name));
        }

        [Fact]
        public void ActionSaveSceneToFileAndLoadSceneFromFileBringBackObjectsAndLights()
        {
            Click("mnuCreateBox");
            AbstractGraphicWindow.LightObject light = f.md.graphicWindow.lights[0];
            Color diffuse = light.Diffuse;
            light.Diffuse = Color.FromArgb(255, 200, 100, 50);
            Click("mnuSaveScene", DialogResult.OK, File_("action.lnscene"));
            Click("mnuClearScene", DialogResult.Yes);
            light.Diffuse = Color.Black;

            // the file, then OK in Load Scene (objects and lights ticked)
            Click("mnuLoadScene", DialogResult.OK, File_("action.lnscene"));
            Assert.Equal(8, Assert.Single(Objects()).NumVertices);
            Assert.Equal(Color.FromArgb(255, 200, 100, 50).ToArgb(), f.md.graphicWindow.lights[0].Diffuse.ToArgb());
            light.Diffuse = diffuse;
        }

        [Fact]
        public void FailedOpenAndUnconfirmedNewSceneKeepTheSceneAndItsUndo()
        {
            Click("mnuCreateBox");
            File.WriteAllText(File_("tri.obj"), "v 0 0 0\nv 1 0 0\nv 0 1 0\nf 1 2 3\n");

            Assert.Contains("could not be loaded", Assert.Single(Click("mnuLoadModelScene", DialogResult.OK, File_("tri.obj"))));
            Assert.Single(Objects());
            // a new box counts as a change, so New Scene asks first
            Assert.Contains("not saved", Assert.Single(Click("mnuClearScene", DialogResult.No)));
            Assert.Single(Objects());
            Assert.NotEmpty(f.md.undoRedoManager.GetActionDiscriptions(true));
        }

        [Fact]
        public void ColladaExportImportSaveCopyAndClipboardPaste()
        {
            Click("mnuCreateBox");
            int[] box = { Objects()[0].NumVertices, Objects()[0].NumFaces };
            string material = Material(Objects()[0]);
            Click("mnuExportSceneAs", DialogResult.OK, File_("box.dae"));
            Click("mnuClearScene", DialogResult.Yes);
            Click("mnuImportScene", DialogResult.OK, File_("box.dae"));
            Assert.Equal(box, new[] { Assert.Single(Objects()).NumVertices, Objects()[0].NumFaces });
            Assert.Equal(material, Material(Objects()[0]));

            // "save to these formats too: DAE" writes a Collada copy beside the scene file
            object settings = typeof(ModelDesigner).GetNestedType("SceneIO", Any).GetNestedType("FileFormatOptionSettingFormDerived", Any)
                .GetField("customSettings_Specific", Any).GetValue(null);
            FieldInfo daeToo = settings.GetType().GetField("SaveToDaeToo");
            daeToo.SetValue(settings, true);
            Click("mnuSaveModelSceneAs", DialogResult.OK, File_("ship.lnscene"));
            daeToo.SetValue(settings, false);
            Assert.True(File.Exists(File_("ship.dae")));

            // Copy_Dae, then Paste reads that copy back
            Click("mnuClipboardCopyDae");
            Click("mnuClipboardPaste");
            File.Delete(Path.Combine(AbstractGraphicWindow.ClipboardFolderPath, "Clipboard.dae"));
            Assert.Equal(2, Objects().Length);
            Assert.Equal(Objects()[0].NumFaces, Objects()[1].NumFaces);
            Assert.Equal(new[] { "Object_Box", "Object_Box2" }, Objects().Select(o => o.name));   // the objects' own names come back
        }

        [Fact]
        public void ColladaSceneExportWritesEachObjectWithItsFacesAfterAMaterialAssignment()
        {
            Click("mnuCreateBox");
            Click("mnuSelectAll");
            Click("mnuNewMaterialAndAssign");
            Click("mnuCreateTorus");
            Click("mnuExportSceneAs", DialogResult.OK, File_("scene.dae"));
            // one document per object, the next ones beside the first; every polygon in a polylist with its material
            string[] files = { File_("scene.dae"), File_("scene_1.dae") };
            for (int i = 0; i < 2; i++)
            {
                var polylists = System.Xml.Linq.XDocument.Load(files[i]).Descendants().Where(e => e.Name.LocalName == "polylist").ToArray();
                Assert.Equal(((BaseComponent)Objects()[i].components[0]).totalNumPolys, polylists.Sum(p => int.Parse((string)p.Attribute("count"))));
                Assert.All(polylists, p => Assert.Equal(Material(Objects()[i]), (string)p.Attribute("material")));
            }
            Assert.NotEqual(Material(Objects()[0]), Material(Objects()[1]));
        }

        [Fact]
        public void ObjExportOfAReopenedBoxHasOutwardNormals()
        {
            Click("mnuCreateBox");
            Click("mnuSaveModelScene", DialogResult.OK, File_("box.lnscene"));
            Click("mnuClearScene", DialogResult.Yes);
            Click("mnuLoadModelScene", DialogResult.OK, File_("box.lnscene"));
            Click("mnuExportSceneAs", DialogResult.OK, File_("box.obj"));
            string[][] lines = File.ReadAllLines(File_("box.obj")).Select(l => l.Split(' ')).ToArray();
            Func<string, Vector3[]> read = tag => lines.Where(l => l[0] == tag).Select(l => new Vector3(float.Parse(l[1]), float.Parse(l[2]), float.Parse(l[3]))).ToArray();
            Vector3[] points = read("v"), normals = read("vn");
            // every corner's normal points away from the box's centre at the origin, along its face
            string[][] corners = lines.Where(l => l[0] == "f").SelectMany(l => l.Skip(1)).Select(c => c.Split('/')).ToArray();
            Assert.Equal(24, corners.Length);
            Assert.All(corners, c => Assert.InRange(Vector3.Dot(points[int.Parse(c[0]) - 1], normals[int.Parse(c[2]) - 1]), 49.9f, 50.1f));
        }

        [Fact]
        public void CloseWithUnsavedChangesAsksAndCancelKeepsTheProgramOpen()
        {
            Click("mnuCreateBox");
            Assert.Contains("not saved", Assert.Single(Click("mnuCloseApp", DialogResult.Cancel)));
            // closing the window asks the same
            using (Modal modal = new Modal(DialogResult.Cancel))
            {
                f.form.Close();
                Assert.Contains("not saved", Assert.Single(modal.messages));
            }
            Assert.False(f.form.IsDisposed);
            Assert.True(f.form.Visible);
            Assert.Single(Objects());
        }

        [Fact]
        public void ImportedObjectsTakeNamesNoObjectHas()
        {
            Click("mnuCreateBox");
            Click("mnuExportSceneAs", DialogResult.OK, File_("box.obj"));
            Click("mnuExportSceneAs", DialogResult.OK, File_("box.dae"));
            // a Collada model whose root node has no name is named after its file
            File.WriteAllText(File_("box.dae"), File.ReadAllText(File_("box.dae")).Replace(" name=\"Object_Box\"", ""));
            foreach (string file in new[] { "box.obj", "box.obj", "box.dae", "box.dae" }) Click("mnuImportScene", DialogResult.OK, File_(file));
            Assert.Equal(5, Objects().Select(o => o.name).Distinct().Count());
        }

        [Fact]
        public void AssignToSelectionInObjectModeGivesTheMaterialToTheSelectedObjectOnly()
        {
            ModelDesigner.ObjectMode mode = f.md.currentObjectMode;
            for (int i = 0; i < 3; i++) Click("mnuCreateBox");
            Click("mnuSelectAll");
            Click("mnuSetPolygonMode");
            Click("mnuSelectAll");   // every polygon of the three boxes stays flagged selected
            Click("mnuSetObjectMode");
            CharacterHolder[] boxes = Objects();
            string old = Material(boxes[0]);
            ListView list = Explorer<ListView>("characterListView");
            Assert.NotEqual(IntPtr.Zero, list.Handle);
            foreach (ListViewItem item in list.Items) item.Selected = item.Tag == boxes[2];
            Click("mnuNewMaterialAndAssign");
            f.md.SetObjectMode(mode);
            Assert.Equal(new[] { old, old }, boxes.Take(2).Select(Material));
            Assert.NotEqual(old, Material(boxes[2]));
        }

        [Fact]
        public void ViewWindowsSoftSelectionShowsTheSoftSelectionSettings()
        {
            Control soft = DesignerFixture.Field<Control>(f.form, "modellingSoftSelectionControl");
            Click("mnuSoftSelectionWindow");
            try
            {
                Assert.Same(DesignerFixture.Field<DockPanel>(f.form, "dockPanelSoftSelection").ControlContainer, soft.Parent);
                Assert.True(soft.Visible);
            }
            finally { Click("mnuSoftSelectionWindow"); }
        }

        [Fact]
        public void DockedSmartTipsKeepTheirTipsAfterADialog()
        {
            Click("mnuCreateBox");
            Click("mnuSelectAll");
            DockPanel window = DesignerFixture.Field<DockPanel>(f.form, "dockPanelSmartTips");
            Panel tips = DesignerFixture.Field<Panel>(f.form, "panelSmartTips");
            DockVisibility was = window.Visibility;
            window.Visibility = DockVisibility.Visible;   // the window pinned open
            try
            {
                Assert.True(tips.Visible);
                Click("mnuBatchRename");   // the name dialog, answered OK
                Assert.True(tips.Visible);
            }
            finally { window.Visibility = was; }
        }

        /// <summary>
        /// The Smart Tips window pinned open lists the open tool's keys and follows them: after a
        /// drag makes the sphere, a pass of the start form's loop lists the sphere's new keys.
        /// </summary>
        [Fact]
        public void DockedSmartTipsFollowTheKeysOfTheOpenTool()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            DockPanel window = DesignerFixture.Field<DockPanel>(f.form, "dockPanelSmartTips");
            Panel tips = DesignerFixture.Field<Panel>(f.form, "panelSmartTips");
            Func<string[]> lines = () => tips.Controls.Cast<Control>().Select(c => c.Text).ToArray();
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            DockVisibility was = window.Visibility;
            window.Visibility = DockVisibility.Visible;
            Click("mnuOpenSphereTool");
            try
            {
                Assert.Contains("LMB-Drag   Create", lines());
                ModelingCommandTests.Mouse(view, "OnMouseDown", MouseButtons.Left, p.X, p.Y);
                for (int k = 1; k <= 4; k++) ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.Left, p.X + 15 * k, p.Y);
                ModelingCommandTests.Mouse(view, "OnMouseUp", MouseButtons.Left, p.X + 60, p.Y);
                System.Threading.Thread.Sleep(600);   // the idle loop's checks run every half second
                f.form.OnRenderTimerClick();
                Assert.Contains("Tab   Cycle facing", lines());
                Assert.DoesNotContain("LMB-Drag   Create", lines());
            }
            finally
            {
                if (f.md.currentOperation != null) Click("mnuOpenSphereTool");
                window.Visibility = was;
            }
        }

        /// <summary>
        /// A SmartTips timing sets the idle delay: with View > Tool Helper Options > SmartTips
        /// Options > 2 second the floating Smart Tips window, cleared by the choice, shows its tips
        /// again at the first check two idle seconds on, not at the half-second one before.
        /// </summary>
        [Fact]
        public void SmartTipsTimingSetsTheIdleDelayOfTheFloatingWindow()
        {
            DockPanel window = DesignerFixture.Field<DockPanel>(f.form, "dockPanelSmartTips");
            Panel tips = DesignerFixture.Field<Panel>(f.form, "panelSmartTips");
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            DockVisibility was = window.Visibility;
            window.Visibility = DockVisibility.Visible;
            window.Dock = DockingStyle.Float;
            try
            {
                Click("mnuSmartTips4Second");
                ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.None, 50, 50);   // the cursor rests in the viewport
                System.Threading.Thread.Sleep(600);
                f.form.OnRenderTimerClick();
                Assert.False(tips.Visible);
                System.Threading.Thread.Sleep(1500);
                f.form.OnRenderTimerClick();
                Assert.True(tips.Visible);
            }
            finally
            {
                Click("mnuSmartTips2Second");
                window.Dock = DockingStyle.Left;
                window.Visibility = was;
            }
        }

        /// <summary>
        /// With the Smart Tips window not in view and View > Tool Helper Options > SmartTips
        /// Options > Visible All Time, the idle tick shows the open tool's tips over the viewport;
        /// Never Show keeps them hidden.
        /// </summary>
        [Fact]
        public void SmartTipsShowOverTheViewportWithTheirWindowClosed()
        {
            Panel tips = DesignerFixture.Field<Panel>(f.form, "panelSmartTips");
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Click("mnuOpenSphereTool");
            try
            {
                Click("mnuSmartTipsVisibleAllTime");
                ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.None, 50, 50);   // the cursor rests in the viewport
                System.Threading.Thread.Sleep(600);
                f.form.OnRenderTimerClick();
                Assert.True(tips.Visible);
                Assert.Contains("LMB-Drag   Create", tips.Controls.Cast<Control>().Select(c => c.Text));
                Click("mnuSmartTipsNeverShow");
                System.Threading.Thread.Sleep(600);
                f.form.OnRenderTimerClick();
                Assert.False(tips.Visible);
            }
            finally
            {
                Click("mnuSmartTipsHalfSecond");
                if (f.md.currentOperation != null) Click("mnuOpenSphereTool");
            }
        }

        /// <summary>
        /// After the Smart Tips window was in view and closed again, the tips stand on the form at
        /// the location kept with the preferences, within the viewport, and a click on another control hides them.
        /// </summary>
        [Fact]
        public void FloatingSmartTipsStandAtTheKeptLocationAndHideOnAClickElsewhere()
        {
            DockPanel window = DesignerFixture.Field<DockPanel>(f.form, "dockPanelSmartTips");
            Panel tips = DesignerFixture.Field<Panel>(f.form, "panelSmartTips");
            Point kept = f.form.SmartTipsSystemLocation;
            DockVisibility was = window.Visibility;
            f.form.SmartTipsSystemLocation = new Point(300, 200);
            window.Visibility = DockVisibility.Visible;
            window.Visibility = was;
            Click("mnuSmartTipsVisibleAllTime");
            try
            {
                System.Threading.Thread.Sleep(600);
                f.form.OnRenderTimerClick();
                Assert.Same(f.form, tips.Parent);
                Assert.Equal(new Point(300, 200) + (Size)f.form.graphicWindow.selectedPresentTarget.renderTarget.Location, tips.Location);
                Assert.True(tips.Visible);
                ModelingCommandTests.Mouse(DesignerFixture.Field<Control>(f.form, "modellingControlBottomBar"), "OnMouseDown", MouseButtons.Left, 5, 5);
                Assert.False(tips.Visible);
            }
            finally
            {
                Click("mnuSmartTipsHalfSecond");
                f.form.SmartTipsSystemLocation = kept;
            }
        }

        /// <summary>
        /// The floating Smart Tips at the default location stand inside the viewport, clear of the
        /// Scene Explorer beside it, so they take none of its clicks.
        /// </summary>
        [Fact]
        public void FloatingSmartTipsAtTheDefaultLocationStandInsideTheViewport()
        {
            Panel tips = DesignerFixture.Field<Panel>(f.form, "panelSmartTips");
            Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Control explorer = DesignerFixture.Field<Control>(f.form, "dockPanelSceneExplorer");
            Point kept = f.form.SmartTipsSystemLocation;
            f.form.SmartTipsSystemLocation = GraphicForm.MiscFormStartLocation;
            Click("mnuSmartTipsVisibleAllTime");
            try
            {
                System.Threading.Thread.Sleep(600);
                f.form.OnRenderTimerClick();
                Assert.Same(f.form, tips.Parent);
                Assert.True(view.Bounds.Contains(tips.Bounds), tips.Bounds + " in " + view.Bounds);
                Assert.False(tips.Bounds.IntersectsWith(f.form.RectangleToClient(explorer.RectangleToScreen(explorer.ClientRectangle))));
            }
            finally
            {
                Click("mnuSmartTipsHalfSecond");
                f.form.SmartTipsSystemLocation = kept;
            }
        }

        /// <summary>
        /// Materials > New while the Simple Material panel is hidden, then View > Windows > Material(Simple) Window: every
        /// button of the panel lies in its client area, docked and floating (a double click on its caption).
        /// </summary>
        [Fact]
        public void TheSimpleMaterialPanelLaysOutTheMaterialsMadeWhileItWasHidden()
        {
            DockPanel simplePanel = DesignerFixture.Field<DockPanel>(f.form, "dockPanelSimpleMaterial"), materialsPanel = DesignerFixture.Field<DockPanel>(f.form, "dockPanelMaterialLibrary");
            DockVisibility simpleWas = simplePanel.Visibility, materialsWas = materialsPanel.Visibility;
            SimpleMaterialControl simple = DesignerFixture.Field<SimpleMaterialControl>(f.form, "simpleMaterialControl");
            ToolStripMenuItem newMaterial = DesignerFixture.Field<ToolStripMenuItem>(f.md.materialLibraryControl, "newToolStripMenuItem");
            Action shownWithItsButtons = () =>
            {
                Click("mnuSimpleMaterialWindow");
                Rectangle area = simple.Parent.RectangleToScreen(simple.Parent.ClientRectangle);
                object[] buttons = DesignerFixture.Field<ArrayList>(DesignerFixture.Field<ArrayList>(simple, "toolGroups")[0], "toolBtns").Cast<object>().ToArray();
                Assert.Equal(f.md.materialLibraryControl.skinMaterials.Count, buttons.Length);
                Assert.All(buttons, b => { Control c = DesignerFixture.Field<Control>(b, "ctrl"); Assert.True(area.Contains(c.RectangleToScreen(c.ClientRectangle)), c.Bounds + " in " + area); });
                Click("mnuSimpleMaterialWindow");   // hidden again
            };
            try
            {
                if (simplePanel.Visibility != DockVisibility.Hidden) Click("mnuSimpleMaterialWindow");
                while (materialsPanel.Visibility != DockVisibility.Visible) Click("mnuMaterialLibraryWindow");   // from auto-hide through hidden
                newMaterial.PerformClick();
                newMaterial.PerformClick();
                shownWithItsButtons();
                Click("mnuSimpleMaterialWindow");
                ModelingCommandTests.Mouse(simplePanel, "OnMouseDoubleClick", MouseButtons.Left, 5, 5);   // floats
                Assert.Equal(DockingStyle.Float, simplePanel.Dock);
                Click("mnuSimpleMaterialWindow");
                newMaterial.PerformClick();
                shownWithItsButtons();
            }
            finally
            {
                simplePanel.Dock = DockingStyle.Right;
                simplePanel.Visibility = simpleWas;
                materialsPanel.Visibility = materialsWas;
            }
        }

        /// <summary>Runs act with the Scene Info window pinned open (gives it the panel); the selection mode is set back after.</summary>
        void WithSceneInfo(Action<Control> act)
        {
            DockPanel window = DesignerFixture.Field<DockPanel>(f.form, "dockPanelSceneInfo");
            DockVisibility was = window.Visibility;
            ModelDesigner.ObjectMode mode = f.md.currentObjectMode;
            window.Visibility = DockVisibility.Visible;
            try { act(DesignerFixture.Field<Control>(f.form, "sceneInfoControl")); }
            finally
            {
                window.Visibility = was;
                f.md.SetObjectMode(mode);
            }
        }

        /// <summary>Scene Info's selection counts follow a click on one of three selected boxes and a left+right click that clears.</summary>
        [Fact]
        public void SceneInfoCountsFollowViewportClicks()
        {
            for (int i = 0; i < 3; i++) Click("mnuCreateBox");
            Click("mnuSetObjectMode");
            Click("mnuTopView");
            Click("mnuSelectAll");
            f.form.Render();   // the top view drawn
            AbstractGraphicWindow.PresentTarget view = f.form.graphicWindow.selectedPresentTarget;
            Action<string, MouseButtons, Vector2> mouse = (name, b, q) => ModelingCommandTests.Mouse(view.renderTarget, name, b, q.X, q.Y);
            WithSceneInfo(info =>
            {
                TextBox objects = DesignerFixture.Field<TextBox>(info, "txtObjectsSelection");
                Assert.Equal("3", objects.Text);
                Vector2 box = view.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(-40, 50, 40)), empty = new Vector2(3, 3);
                mouse("OnMouseMove", MouseButtons.None, box);
                mouse("OnMouseDown", MouseButtons.Left, box);
                mouse("OnMouseUp", MouseButtons.Left, box);
                f.form.Render();   // the main loop's next frame
                Assert.NotEqual(3, f.md.AllSelectedCharacters.Count);
                Assert.Equal(f.md.AllSelectedCharacters.Count.ToString(), objects.Text);
                mouse("OnMouseDown", MouseButtons.Left, empty);
                mouse("OnMouseDown", MouseButtons.Right, empty);
                mouse("OnMouseUp", MouseButtons.Left, empty);
                mouse("OnMouseUp", MouseButtons.Right, empty);
                f.form.Render();
                Assert.Equal("0", objects.Text);
            });
        }

        /// <summary>Scene Info's Misc Info boxes show the selected box's draw mode and organic flag.</summary>
        [Fact]
        public void SceneInfoMiscInfoShowsTheSelectedObjectsDisplayFlags()
        {
            Click("mnuCreateBox");
            Click("mnuSetObjectMode");
            Click("mnuSelectAll");
            WithSceneInfo(info =>
            {
                Func<string, bool> ticked = name => DesignerFixture.Field<CheckBox>(info, name).Checked;
                Assert.True(ticked("cbxSolid") && ticked("cbxNormalEdge") && ticked("cbxHardEdge"));
                Click("mnuModelingWireMesh");
                Click("mnuOrganicControl");
                Assert.True(ticked("cbxWireMesh") && ticked("cbxOrganic"));
                Assert.False(ticked("cbxSolid") || ticked("cbxHardEdge"));
            });
        }

        /// <summary>
        /// The Retopo tab's Add from Scene Selection makes the box a retopo reference; with the box
        /// unselected (Selection > Clear Selection) and Retopo Mode on (Options menu, ticked), Create >
        /// Retopo's clicks in the top view put points on its top face and a click on the first point
        /// makes the polygon, in a new object.
        /// </summary>
        [Fact]
        public void RetopoReferenceFromTheRetopoTabTakesThePolygonCreateClicks()
        {
            Click("mnuCreateBox");
            CharacterHolder box = Objects().Single();
            Click("mnuSelectAll");
            Explorer<TabControl>("tabControl1").SelectedTab = Explorer<TabPage>("tabPageRetopo");
            Control add = (Control)CheckBoxTwin.tb_cbxSrc_cbxTwin[Explorer<Button>("btnAddFromSceneSelectionRetopo")];   // the button as shown
            StartInputTests.Key(add, "OnKeyDown", Keys.Space);
            StartInputTests.Key(add, "OnKeyUp", Keys.Space);
            Assert.Equal(new[] { box.name }, Explorer<ListView>("listViewRetopoRef").Items.Cast<ListViewItem>().Select(i => i.Text));
            Click("mnuTopView");
            Click("mnuModelingClearSelection");   // in object mode: the hit test leaves selected references out
            Assert.False(box.Selected);
            Click("mnuRetopoModeEnabled");
            MenuItem retopoMode = DesignerFixture.Field<MenuItem>(f.form, "mnuRetopoModeEnabled");
            Assert.True(Explorer<CheckBox>("cbxRetopoModeEnabled").Checked && retopoMode.Checked);
            Click("mnuRetopo");
            AbstractGraphicWindow.PresentTarget view = f.form.graphicWindow.selectedPresentTarget;
            Action<string, MouseButtons, Vector2> mouse = (name, b, q) => ModelingCommandTests.Mouse(view.renderTarget, name, b, q.X, q.Y);
            try
            {
                foreach (Vector3 corner in new[] { new Vector3(-25, 50, -25), new Vector3(25, 50, -25), new Vector3(25, 50, 25), new Vector3(-25, 50, 25), new Vector3(-25, 50, -25) })
                {
                    Vector2 p = view.cursorClerk.GetScreenPtFromWorldSpacePt(corner);
                    mouse("OnMouseMove", MouseButtons.None, p);
                    mouse("OnMouseDown", MouseButtons.Left, p);
                    mouse("OnMouseUp", MouseButtons.Left, p);
                }
            }
            finally
            {
                f.md.CloseCurrentOperation();
                Click("mnuRetopoModeEnabled");
            }
            Assert.False(Explorer<CheckBox>("cbxRetopoModeEnabled").Checked || retopoMode.Checked);
            Assert.Equal(6, ((Component)box.components[0]).totalNumPolys);
            Component quad = (Component)Objects().Single(o => o != box).components[0];
            Assert.Equal(1, quad.totalNumPolys);
            Assert.All(quad.ar_Vertexs, v => Assert.Equal(50f, Meshes.Pos(v).Y, 2));
        }

        /// <summary>A colour picked in the material editor (a double click on a Simple Material button, Diffuse red, OK) is a change of the saved scene that Close asks about.</summary>
        [Fact]
        public void AColourPickedInTheMaterialEditorMakesCloseAsk()
        {
            Click("mnuCreateBox");
            Click("mnuSaveModelSceneAs", DialogResult.OK, File_("box.lnscene"));
            bool hidden = DesignerFixture.Field<DockPanel>(f.form, "dockPanelSimpleMaterial").Visibility == DockVisibility.Hidden;
            if (hidden) Click("mnuSimpleMaterialWindow");   // View > Windows > Simple Material Window
            SimpleMaterialControl simple = DesignerFixture.Field<SimpleMaterialControl>(f.form, "simpleMaterialControl");
            object button = DesignerFixture.Field<ArrayList>(DesignerFixture.Field<ArrayList>(simple, "toolGroups")[0], "toolBtns")[0];
            ModelingCommandTests.Mouse(DesignerFixture.Field<PictureBox>(button, "ptx"), "OnMouseDoubleClick", MouseButtons.Left, 5, 5);
            SkinMaterialEditForm editor = DesignerFixture.Field<SkinMaterialEditForm>(simple, "skinMaterialEditForm");
            using (Timer pick = new Timer { Interval = 50 })
            {
                pick.Tick += delegate
                {
                    ColorDialog dialog = Application.OpenForms.Cast<Form>().Where(d => d.Modal).Select(d => DesignerFixture.Field<object>(d, "owner")).OfType<ColorDialog>().FirstOrDefault();
                    if (dialog == null) return;
                    pick.Stop();
                    DesignerFixture.Field<Panel>(dialog, "selectedColorPanel").BackColor = Color.Red;
                    DesignerFixture.Field<Button>(dialog, "okButton").PerformClick();
                };
                pick.Start();
                typeof(Control).GetMethod("OnClick", Any).Invoke(DesignerFixture.Field<Label>(editor, "lblDiffuse"), new object[] { EventArgs.Empty });
            }
            editor.Close();
            Assert.Equal(Color.Red.ToArgb(), editor.SelectedMaterial.material.Diffuse.ToColor().ToArgb());
            Assert.True(f.md.SceneHasUnsavedChanges);   // else Close below would end the shared designer
            Assert.Contains("not saved", Assert.Single(Click("mnuCloseApp", DialogResult.Cancel)));
            if (hidden) Click("mnuSimpleMaterialWindow");
        }

        /// <summary>Create Box, Save Scene As, Select All and New Material And Assign: the saved scene reads changed, so Close would ask.</summary>
        [Fact]
        public void AMaterialAssignedAfterASaveIsAChangeOfTheScene()
        {
            Click("mnuCreateBox");
            Click("mnuSaveModelSceneAs", DialogResult.OK, File_("assigned.lnscene"));
            Assert.False(f.md.SceneHasUnsavedChanges);
            Click("mnuSelectAll");
            Click("mnuNewMaterialAndAssign");
            Assert.True(f.md.SceneHasUnsavedChanges);
        }

        /// <summary>Create Box, Save Scene As, a MatCap of the MatCap panel dropped on the box: the saved scene reads changed, so Close would ask.</summary>
        [Fact]
        public void AMatCapDroppedAfterASaveIsAChangeOfTheScene()
        {
            Click("mnuCreateBox");
            Click("mnuTopView");
            Click("mnuSaveModelSceneAs", DialogResult.OK, File_("matcap.lnscene"));
            MatCapControl matCaps = DesignerFixture.Field<MatCapControl>(f.form, "matCapControl");
            DesignerFixture.Field<ToolStripMenuItem>(matCaps, "newGroupToolStripMenuItem").PerformClick();
            using (Bitmap bmp = new Bitmap(16, 16)) bmp.Save(File_("matcap.png"), System.Drawing.Imaging.ImageFormat.Png);
            typeof(Control).GetMethod("OnDragDrop", Any).Invoke(matCaps, new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { File_("matcap.png") }), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move) });
            object button = DesignerFixture.Field<ArrayList>(DesignerFixture.Field<ArrayList>(matCaps, "toolGroups").Cast<object>().Last(), "toolBtns").Cast<object>().Last();
            f.form.Render();   // the top view drawn
            AbstractGraphicWindow.PresentTarget view = f.form.graphicWindow.selectedPresentTarget;
            Vector2 box = view.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(0, 50, 0));
            Point p = view.renderTarget.PointToScreen(new Point((int)box.X, (int)box.Y));
            typeof(Control).GetMethod("OnDragDrop", Any).Invoke(view.renderTarget, new object[] { new DragEventArgs(new DataObject(DesignerFixture.Field<object>(button, "mtrlUnit")), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.None) });
            Assert.NotNull(Objects()[0].character.assignedEnvMapUnit);
            Assert.True(f.md.SceneHasUnsavedChanges);
        }

        /// <summary>
        /// Materials window, New, a left click on the selected material (its rename opens), then a right click on it whose
        /// release waits in the queue, as Mono's list gets a quick click: the list goes on, and Return still renames.
        /// </summary>
        [Fact]
        public void ARightClickOnTheMaterialBeingRenamedLeavesTheRenameToReturn()
        {
            DockPanel panel = DesignerFixture.Field<DockPanel>(f.form, "dockPanelMaterialLibrary");
            DockVisibility was = panel.Visibility;
            MaterialLibraryControl library = f.md.materialLibraryControl;
            try
            {
                while (panel.Visibility != DockVisibility.Visible) Click("mnuMaterialLibraryWindow");
                DesignerFixture.Field<ToolStripMenuItem>(library, "newToolStripMenuItem").PerformClick();
                SkinMaterial mtrl = library.SelectedMaterial;
                ListView list = DesignerFixture.Field<ListView>(library, "listView1");
                Control items = DesignerFixture.Field<Control>(list, "item_control");
                Rectangle bounds = list.Items.Cast<ListViewItem>().Single(i => i.Tag == mtrl).Bounds;
                Point p = new Point(bounds.X + bounds.Width / 2, bounds.Y + 8);
                ModelingCommandTests.Mouse(items, "OnMouseDown", MouseButtons.Left, p.X, p.Y);
                ModelingCommandTests.Mouse(items, "OnMouseUp", MouseButtons.Left, p.X, p.Y);
                items.BeginInvoke((MethodInvoker)(() => ModelingCommandTests.Mouse(items, "OnMouseUp", MouseButtons.Right, p.X, p.Y)));
                ModelingCommandTests.Mouse(items, "OnMouseDown", MouseButtons.Right, p.X, p.Y);
                Application.DoEvents();
                TextBox label = items.Controls.OfType<TextBox>().Single();
                label.Text = "Renamed";
                typeof(Control).GetMethod("OnKeyDown", Any).Invoke(label, new object[] { new KeyEventArgs(Keys.Return) });
                Assert.Equal("Renamed", mtrl.name);
            }
            finally
            {
                panel.Visibility = was;
            }
        }
    }

    /// <summary>The MatCap panel's library across a close and a new start.</summary>
    [Collection("GraphicWindow")]
    public class MatCapLibraryRestartTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        readonly string folder = Path.Combine(Path.GetTempPath(), "lnmatcap_" + Guid.NewGuid().ToString("N"));

        public MatCapLibraryRestartTests() { Directory.CreateDirectory(Path.Combine(folder, "maps")); }

        public void Dispose() { Directory.Delete(folder, true); }

        /// <summary>Clicks a menu item while its dialogs are answered; the file dialogs open in the test's folder, which holds no image.</summary>
        void Click(AnimationDesignForm form, string item, params string[] files)
        {
            form.graphicWindow.currentDirectory = folder;
            using (new Modal(DialogResult.OK, files)) DesignerFixture.Field<MenuItem>(form, item).PerformClick();
        }

        /// <summary>
        /// New Group and a PNG dropped on the MatCap panel, the matcap dropped on a box, Save Scene As and Close; at the
        /// next start the panel holds the group and the matcap, and Open Scene gives the box that matcap.
        /// </summary>
        [Fact]
        public void TheMatCapPanelAndTheMatCapOfASavedSceneAreThereAfterTheNextStart()
        {
            string scene = Path.Combine(folder, "matcap.lnscene"), png = Path.Combine(folder, "maps", "matcap.png");
            using (Bitmap bmp = new Bitmap(16, 16)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            AnimationDesignForm form = Designer.Start();
            try
            {
                Click(form, "mnuCreateBox");
                Click(form, "mnuTopView");
                MatCapControl matCaps = DesignerFixture.Field<MatCapControl>(form, "matCapControl");
                DesignerFixture.Field<ToolStripMenuItem>(matCaps, "newGroupToolStripMenuItem").PerformClick();
                typeof(Control).GetMethod("OnDragDrop", Any).Invoke(matCaps, new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { png }), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move) });
                object button = DesignerFixture.Field<ArrayList>(DesignerFixture.Field<ArrayList>(matCaps, "toolGroups").Cast<object>().Last(), "toolBtns").Cast<object>().Last();
                form.Render();
                AbstractGraphicWindow.PresentTarget view = form.graphicWindow.selectedPresentTarget;
                Vector2 box = view.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(0, 50, 0));
                Point p = view.renderTarget.PointToScreen(new Point((int)box.X, (int)box.Y));
                typeof(Control).GetMethod("OnDragDrop", Any).Invoke(view.renderTarget, new object[] { new DragEventArgs(new DataObject(DesignerFixture.Field<object>(button, "mtrlUnit")), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.None) });
                Click(form, "mnuSaveModelSceneAs", scene);
            }
            finally
            {
                Designer.Close(form);
            }

            form = Designer.Start(keepUserSettings: true);
            try
            {
                MatCapControl matCaps = DesignerFixture.Field<MatCapControl>(form, "matCapControl");
                object group = Assert.Single(DesignerFixture.Field<ArrayList>(matCaps, "materialGroups").Cast<object>());
                MatCapControl.MaterialUnit unit = Assert.Single(DesignerFixture.Field<ArrayList>(group, "mtrlUnits").Cast<MatCapControl.MaterialUnit>());
                Assert.Single(DesignerFixture.Field<ArrayList>(DesignerFixture.Field<ArrayList>(matCaps, "toolGroups").Cast<object>().Last(), "toolBtns"));
                Click(form, "mnuLoadModelScene", scene);
                CharacterHolder box = Assert.Single(((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner.AllCharacters.Cast<CharacterHolder>());
                Assert.Same(unit, box.character.assignedEnvMapUnit.sourceObj);
            }
            finally
            {
                Designer.Close(form);
            }
        }
    }
}
