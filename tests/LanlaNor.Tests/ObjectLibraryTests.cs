using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using LanlaNor.AnimationPlay;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// The object library through the designer's own windows: File > Open Object Library, the
    /// library's menu items and the file dialogs filled in as a user would, on a library store in a
    /// fresh temp folder.
    /// </summary>
    [Collection("GraphicWindow")]
    public class ObjectLibraryTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly string root = Path.Combine(Path.GetTempPath(), "lanlanor_lib_" + Guid.NewGuid().ToString("N"));
        readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        /// <summary>Closes the message boxes of failed commands, so a failure ends the test instead of waiting.</summary>
        readonly Timer messageCloser = new Timer { Interval = 100 };
        /// <summary>The texts of the message boxes closed.</summary>
        readonly List<string> messages = new List<string>();

        public ObjectLibraryTests()
        {
            Directory.CreateDirectory(root);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "cfg"));
            messageCloser.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    messages.Add((string)Field(f, "msgbox_text"));
                    f.Close();
                }
            };
            messageCloser.Start();
        }

        public void Dispose()
        {
            messageCloser.Dispose();
            // a designer the test left open (failed, or the closer refused its close) closes here
            foreach (AnimationDesignForm form in Application.OpenForms.OfType<AnimationDesignForm>().ToArray()) Designer.Close(form);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            Directory.Delete(root, true);
        }

        static object Field(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(target);
            }
            return null;
        }

        /// <summary>A failure inside a modal loop, thrown again when the loop has ended.</summary>
        static Exception failure;

        /// <summary>Runs act on the first shown form that matches, inside the modal loop that shows it.</summary>
        static void When(Func<Form, bool> match, Action<Form> act)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                timer.Dispose();
                try { act(form); }
                catch (Exception ex) { failure = failure ?? ex; }
            };
            timer.Start();
        }

        static void ThrowFailure()
        {
            Exception ex = failure;
            failure = null;
            if (ex != null) throw new Exception("in a dialog", ex);
        }

        /// <summary>Types the file name into the next file dialog and presses its Open button.</summary>
        static void PickFile(string fileName)
        {
            When(f => Field(f, "owner") is FileDialog, f =>
            {
                FileDialog dialog = (FileDialog)Field(f, "owner");
                // Into the file's folder first: Mono's dialog takes no full path in a virtual folder (Desktop).
                object view = Field(dialog, "mwfFileView");
                view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, Path.GetDirectoryName(fileName) });
                ((ComboBox)Field(dialog, "fileNameComboBox")).Text = fileName;
                ((Button)Field(dialog, "openSaveButton")).PerformClick();
            });
        }

        static void Click(object form, string item)
        {
            ((MenuItem)Field(form, item)).PerformClick();
        }

        /// <summary>File > Open Object Library; act runs in the library window, which then closes.</summary>
        static void OpenLibrary(AnimationDesignForm designForm, Action<ModelExplorerForm> act)
        {
            When(f => f is ModelExplorerForm, f =>
            {
                try { act((ModelExplorerForm)f); }
                finally { f.Close(); }
            });
            Click(designForm, "mnuOpenObjectLibrary");
            ThrowFailure();
        }

        /// <summary>Animation Design's explorer stores a new object (a Box unless another create item is named) and selects it into the scene, then the object library opens.</summary>
        static void AddNewLibraryObject(AnimationDesignForm designForm, string createItem = "mnuBox")
        {
            Click(designForm, "menuItemAnimationDesign");
            When(f => f is AnimationExplorer, f =>
            {
                AnimationExplorer explorer = (AnimationExplorer)f;
                foreach (string item in new[] { "menuItemTVCNewStudioFolder", "menuItemTVCNewFirstGroup", "menuItemTVCNewSecondGroup", createItem })
                {
                    if (explorer.treeViewCharacter.SelectedNode != null) explorer.treeViewCharacter.SelectedNode.EndEdit(false);
                    Click(explorer, item);
                }
                explorer.treeViewCharacter.SelectedNode = explorer.treeViewCharacter.Nodes[0].Nodes[0].Nodes[0].LastNode;
                ((Button)Field(explorer, "btnSelectCharacter")).PerformClick();
            });
            Click(designForm, "mnuOpenObjectLibrary");
            ThrowFailure();
        }

        /// <summary>New studio, project and group folders; the new group stays selected.</summary>
        static void NewFolders(ModelExplorerForm explorer)
        {
            Click(explorer, "menuItemTVCNewStudioFolder");
            Click(explorer, "menuItemTVCNewFirstGroup");
            Click(explorer, "menuItemTVCNewSecondGroup");
        }

        static string[] Names(TreeView tv)
        {
            List<string> names = new List<string>();
            Action<TreeNodeCollection, string> walk = null;
            walk = (nodes, path) => { foreach (TreeNode n in nodes) { names.Add(path + n.Text.Trim()); walk(n.Nodes, path + n.Text.Trim() + "/"); } };
            walk(tv.Nodes, "");
            return names.ToArray();
        }

        /// <summary>An OBJ file imported into the library and exported from it to .obj keeps its faces and texture points.</summary>
        [Fact]
        public void LibraryObjExportKeepsTheFilesFacesAndTextureCoords()
        {
            string input = Path.Combine(root, "plane.obj"), output = Path.Combine(root, "out.obj");
            File.WriteAllText(input, ModelFormatTests.Mesh);
            AnimationDesignForm designForm = Designer.Start();
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(input);
                Click(explorer, "menuItemImportFromObj");
                When(form => form is OBJFileExportOptions, form => DesignerFixture.Field<Button>(form, "btnOK").PerformClick());
                PickFile(output);
                Click(explorer, "menuItemTVCExportToObjFile");
            });
            Designer.Close(designForm);
            // Mono keeps the '\' of the material file's folder path: it lands beside the folder.
            File.Delete(AnimationStorer.GetFilePathFromFileFullName(output) + "out.mtl");
            Assert.Equal(SceneFileTests.Faces(input, true), SceneFileTests.Faces(output, true));
        }

        /// <summary>
        /// An OBJ whose two materials take their textures from one subfolder (tex/a.png, tex/b.png),
        /// imported into the library and exported from it to .obj: both materials keep their texture.
        /// </summary>
        [Fact]
        public void LibraryObjImportLoadsEveryTextureOfASubfolder()
        {
            Directory.CreateDirectory(Path.Combine(root, "tex"));
            Directory.CreateDirectory(Path.Combine(root, "out"));
            foreach (string name in new[] { "a", "b" })
            {
                using (Bitmap bitmap = new Bitmap(4, 4)) bitmap.Save(Path.Combine(root, "tex", name + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            File.WriteAllText(Path.Combine(root, "two.mtl"), "newmtl matA\nmap_Kd tex/a.png\nnewmtl matB\nmap_Kd tex/b.png\n");
            string input = Path.Combine(root, "two.obj"), output = Path.Combine(root, "out", "two.obj");
            File.WriteAllText(input, "mtllib two.mtl\nv 0 0 0\nv 1 0 0\nv 1 1 0\nv 2 0 0\nusemtl matA\nf 1 2 3\nusemtl matB\nf 2 4 3\n");
            AnimationDesignForm designForm = Designer.Start();
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(input);
                Click(explorer, "menuItemImportFromObj");
                When(form => form is OBJFileExportOptions, form => DesignerFixture.Field<Button>(form, "btnOK").PerformClick());
                PickFile(output);
                Click(explorer, "menuItemTVCExportToObjFile");
            });
            Designer.Close(designForm);
            Assert.Equal(2, File.ReadAllLines(Path.Combine(root, "out", "two.mtl")).Count(l => l.StartsWith("map_Kd ")));
        }

        /// <summary>
        /// A textured OBJ brought in by File > Import Scene and the same file imported into the
        /// library and loaded: File > Export Scene As OBJ writes the file's texture points for both.
        /// </summary>
        [Fact]
        public void LibraryObjLoadedExportsTheFilesTextureCoordsAsImportSceneDoes()
        {
            string input = Path.Combine(root, "plane.obj"), output = Path.Combine(root, "scene.obj");
            File.WriteAllText(input, ModelFormatTests.Mesh);
            AnimationDesignForm designForm = Designer.Start();
            designForm.graphicWindow.currentDirectory = root;
            using (new Modal(DialogResult.OK, input)) Click(designForm, "mnuImportScene");
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(input);
                Click(explorer, "menuItemImportFromObj");
                Click(explorer, "menuItemTVCSelect");
            });
            using (new Modal(DialogResult.OK, output)) Click(designForm, "mnuExportSceneAs");
            Designer.Close(designForm);
            string[] faces = SceneFileTests.Faces(input, true);
            Assert.Equal(faces.Concat(faces).OrderBy(f => f, StringComparer.Ordinal), SceneFileTests.Faces(output, true));
        }

        [Fact]
        public void LibraryKeepsItsFoldersAfterRestart()
        {
            AnimationDesignForm designForm = Designer.Start();
            OpenLibrary(designForm, NewFolders);
            Designer.Close(designForm);

            designForm = Designer.Start();
            string[] names = null;
            OpenLibrary(designForm, explorer => names = Names(explorer.treeViewCharacter));
            Designer.Close(designForm);
            Assert.Equal(new[] { "New_Studio", "New_Studio/New_Project", "New_Studio/New_Project/New_Group" }, names);
        }

        [Fact]
        public void ObjImportsIntoLibraryLoadsIntoSceneAndSavesBack()
        {
            string obj = Path.Combine(root, "crate.obj"), output = Path.Combine(root, "out.obj");
            File.WriteAllText(obj, "v 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nvt 0 0\nvt 1 0\nvt 1 1\nvt 0 0.25\nf 1/1 2/2 3/3 4/4\n");
            AnimationDesignForm designForm = Designer.Start();
            string imported = null, saved = null;
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(obj);
                Click(explorer, "menuItemImportFromObj");
                TreeNode crate = explorer.treeViewCharacter.SelectedNode;
                imported = crate.FullPath.Replace('\\', '/');
                Click(explorer, "menuItemTVCSelect");
                // and back: the loaded object selected in the scene is saved into the group again
                Click(designForm, "mnuSelectAllMeshObjects");
                explorer.treeViewCharacter.SelectedNode = crate.Parent;
                Click(explorer, "menuItemSave");
                saved = Names(explorer.treeViewCharacter).Last();
                // the saved object, exported from the library, has the file's texture points
                When(form => form is OBJFileExportOptions, form => DesignerFixture.Field<Button>(form, "btnOK").PerformClick());
                PickFile(output);
                Click(explorer, "menuItemTVCExportToObjFile");
            });
            ModelDesigner md = ((AnimationDesignGraphicWindow)designForm.graphicWindow).modelDesigner;
            CharacterHolder loaded = (CharacterHolder)md.AllCharacters.Cast<object>().Single();
            BaseComponent mesh = (BaseComponent)loaded.components[0];
            Designer.Close(designForm);
            Assert.Equal("New_Studio/New_Project/New_Group/crate", imported);
            Assert.Equal("New_Studio/New_Project/New_Group/crate2", saved);
            Assert.Equal(new[] { 4, 1 }, new[] { mesh.totalNumVertexs, mesh.totalNumPolys });
            File.Delete(AnimationStorer.GetFilePathFromFileFullName(output) + "out.mtl");
            Assert.Equal(SceneFileTests.Faces(obj, true), SceneFileTests.Faces(output, true));
        }

        /// <summary>A textured OBJ stored in the library and loaded into the scene keeps its texture file through Save Scene As, New and Open.</summary>
        [Fact]
        public void LibraryObjectKeepsItsTextureThroughSceneSaveAndOpen()
        {
            string obj = Path.Combine(root, "tex.obj"), scene = Path.Combine(root, "tex.lnscene");
            using (Bitmap chk = new Bitmap(4, 4)) chk.Save(Path.Combine(root, "chk.png"), System.Drawing.Imaging.ImageFormat.Png);
            File.WriteAllText(Path.Combine(root, "tex.mtl"), "newmtl tex_mat\nmap_Kd chk.png\n");
            File.WriteAllText(obj, "mtllib tex.mtl\nv 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nvt 0 0\nvt 1 0\nvt 1 1\nvt 0 1\nusemtl tex_mat\nf 1/1 2/2 3/3 4/4\n");
            AnimationDesignForm designForm = Designer.Start();
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(obj);
                Click(explorer, "menuItemImportFromObj");
                Click(explorer, "menuItemTVCSelect");
            });
            designForm.graphicWindow.currentDirectory = root;
            using (new Modal(DialogResult.No, scene)) Click(designForm, "mnuSaveModelSceneAs");
            using (new Modal(DialogResult.No)) Click(designForm, "mnuClearScene");
            using (new Modal(DialogResult.No, scene)) Click(designForm, "mnuLoadModelScene");
            ModelDesigner md = ((AnimationDesignGraphicWindow)designForm.graphicWindow).modelDesigner;
            SkinMaterial texMat = ((CharacterHolder)md.AllCharacters.Cast<object>().Single()).GetMaterialList().Cast<SkinMaterial>().Single(m => m.name == "tex_mat");
            Designer.Close(designForm);
            Assert.Equal("chk.png", texMat.fileNameOnObject);
            Assert.True(File.Exists(texMat.fileNameOnMachine));
        }

        /// <summary>Import from > .dae and the options dialog's Import button store the model under its file name; the library stays open.</summary>
        [Fact]
        public void DaeImportsIntoLibraryThatStaysOpen()
        {
            string dae = Path.Combine(root, "tri.dae");
            File.WriteAllText(dae, "<COLLADA xmlns=\"http://www.collada.org/2005/11/COLLADASchema\" version=\"1.4.1\"><library_geometries><geometry id=\"g\"><mesh>"
                + "<source id=\"p\"><float_array id=\"a\" count=\"9\">0 0 0 1 0 0 0 1 0</float_array><technique_common><accessor source=\"#a\" count=\"3\" stride=\"3\">"
                + "<param name=\"X\" type=\"float\"/><param name=\"Y\" type=\"float\"/><param name=\"Z\" type=\"float\"/></accessor></technique_common></source>"
                + "<vertices id=\"v\"><input semantic=\"POSITION\" source=\"#p\"/></vertices><triangles count=\"1\"><input semantic=\"VERTEX\" source=\"#v\" offset=\"0\"/><p>0 1 2</p></triangles>"
                + "</mesh></geometry></library_geometries><library_visual_scenes><visual_scene id=\"s\"><node id=\"n\" name=\"n\"><instance_geometry url=\"#g\"/></node></visual_scene></library_visual_scenes>"
                + "<scene><instance_visual_scene url=\"#s\"/></scene></COLLADA>");
            AnimationDesignForm designForm = Designer.Start();
            string[] names = null;
            bool open = false;
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(dae);
                When(f => f is ColladaImportForm, f => ((Button)Field(f, "btnOK")).PerformClick());
                Click(explorer, "menuItemImportFromCollada");
                names = Names(explorer.treeViewCharacter);
                open = explorer.Visible && !explorer.IsDisposed;
            });
            Designer.Close(designForm);
            Assert.Equal("New_Studio/New_Project/New_Group/tri", names.Last());
            Assert.True(open);
        }

        /// <summary>
        /// An object of the library exported through Export to > .3ds comes back through Import
        /// from > .3ds (the import options' OK) as a new object of the group.
        /// </summary>
        [Fact]
        public void Library3dsExportImportsBack()
        {
            string obj = Path.Combine(root, "crate.obj"), file3ds = Path.Combine(root, "box.3ds");
            File.WriteAllText(obj, "v 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nf 1 2 3 4\n");
            AnimationDesignForm designForm = Designer.Start();
            string[] names = null;
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(obj);
                Click(explorer, "menuItemImportFromObj");
                TreeNode group = explorer.treeViewCharacter.SelectedNode.Parent;
                When(f => f is File3dsExportOptions, f => ((Button)Field(f, "btnOK")).PerformClick());
                PickFile(file3ds);
                Click(explorer, "menuItemTVCExportTo3dsFile");
                explorer.treeViewCharacter.SelectedNode = group;
                PickFile(file3ds);
                When(f => f is File3dsImportOptions, f => ((Button)Field(f, "btnOK")).PerformClick());
                Click(explorer, "menuItemImportFrom3ds");
                names = Names(explorer.treeViewCharacter);
            });
            Designer.Close(designForm);
            Assert.Contains("New_Studio/New_Project/New_Group/box", names);
        }

        /// <summary>The Properties of an imported object count its stored files (its data set, mesh and media files).</summary>
        [Fact]
        public void LibraryPropertiesCountObjectFiles()
        {
            string obj = Path.Combine(root, "crate.obj");
            File.WriteAllText(obj, "v 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nf 1 2 3 4\n");
            AnimationDesignForm designForm = Designer.Start();
            string files = null;
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(obj);
                Click(explorer, "menuItemImportFromObj");
                When(f => f is ObjectPropertyInfoForm, f => { files = ((Label)Field(f, "lblNumFiles")).Text; ((Button)Field(f, "btnCancel")).PerformClick(); });
                Click(explorer, "menuItemPropertiesCharacter");
            });
            Designer.Close(designForm);
            Assert.Equal("Files: 3   files", files);
        }

        /// <summary>
        /// In animation design the library is the Animation Explorer: shapes made there through
        /// its Create object > Shape items are stored in the group, and one picked with its Select
        /// button is added to the scene with its mesh.
        /// </summary>
        [Fact]
        public void AnimationExplorerAddsLibraryObjectToScene()
        {
            AnimationDesignForm designForm = Designer.Start();
            Click(designForm, "menuItemAnimationDesign");
            string[] stored = null;
            When(f => f is AnimationExplorer, f =>
            {
                AnimationExplorer explorer = (AnimationExplorer)f;
                foreach (string item in new[] { "menuItemTVCNewStudioFolder", "menuItemTVCNewFirstGroup", "menuItemTVCNewSecondGroup", "mnuBox", "mnuPolygon", "mnuTorus", "mnuText" })
                {
                    if (explorer.treeViewCharacter.SelectedNode != null) explorer.treeViewCharacter.SelectedNode.EndEdit(false);
                    if (item.StartsWith("mnu")) explorer.treeViewCharacter.SelectedNode = explorer.treeViewCharacter.Nodes[0].Nodes[0].Nodes[0];
                    Click(explorer, item);
                }
                TreeNode group = explorer.treeViewCharacter.Nodes[0].Nodes[0].Nodes[0];
                stored = group.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                explorer.treeViewCharacter.SelectedNode = group.LastNode;
                ((Button)Field(explorer, "btnSelectCharacter")).PerformClick();
            });
            Click(designForm, "mnuOpenObjectLibrary");
            ThrowFailure();
            object[] added = designForm.graphicWindow.containedCharacters.Cast<object>().ToArray();
            Designer.Close(designForm);
            Assert.Equal(new[] { "Box", "Polygon", "Text", "Torus" }, stored);
            Character torus = (Character)Assert.Single(added);
            Assert.Equal("Torus", torus.characterName);
            Assert.True(torus.frameRoot.FirstChild.MeshContainer.MeshData.Mesh.VertexCount > 0);
        }

        /// <summary>
        /// With a model object in the scene (an OBJ opened at the start), Animation Design's
        /// library adds a Box beside it instead of "Failed to add object to scene".
        /// </summary>
        [Fact]
        public void AnimationExplorerAddsLibraryObjectBesideAModelObject()
        {
            string obj = Path.Combine(root, "crate.obj");
            File.WriteAllText(obj, "v 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nf 1 2 3 4\n");
            AnimationDesignForm designForm = Designer.Start(obj);
            AddNewLibraryObject(designForm);
            string[] names = designForm.graphicWindow.containedCharacters.Cast<Character>().Select(c => c.characterName).ToArray();
            string[] shown = messages.ToArray();
            Designer.Close(designForm);
            Assert.Empty(shown);
            Assert.Equal(new[] { "crate", "Box" }, names);
        }

        /// <summary>
        /// A sky dome made in Animation Design's explorer (Create object > Sky dome, with an image)
        /// and selected into the scene: Copy Selected Object copies it, frames and texture.
        /// </summary>
        [Fact]
        public void CopySelectedObjectCopiesASkyDomeWithItsFrames()
        {
            string image = Path.Combine(root, "sky.png");
            using (Bitmap bitmap = new Bitmap(8, 8)) bitmap.Save(image);
            AnimationDesignForm designForm = Designer.Start();
            PickFile(image);
            AddNewLibraryObject(designForm, "menuItemmenuItemTVCCreateSkyDomeCharacter");
            SkyDomeCharacter dome = Assert.IsType<SkyDomeCharacter>(Assert.Single(designForm.graphicWindow.containedCharacters));
            Click(designForm, "menuItem20");   // Copy Selected Object
            SkyDomeCharacter copy = Assert.IsType<SkyDomeCharacter>(designForm.graphicWindow.containedCharacters[1]);
            Designer.Close(designForm);
            Assert.NotSame(dome.frameRoot, copy.frameRoot);
            Assert.Equal(dome.frameRoot.Name, copy.frameRoot.Name);
            Assert.Same(dome.textureFileBytes, copy.textureFileBytes);
        }

        /// <summary>
        /// Delete Object on the scene's last object with unsaved keys, Yes to "save it?" and OK in
        /// the save dialog: the animation is saved and the object leaves the scene.
        /// </summary>
        [Fact]
        public void DeletingTheLastModifiedObjectAfterSavingRemovesIt()
        {
            AnimationDesignForm designForm = Designer.Start();
            AddNewLibraryObject(designForm);
            AnimationDesignGraphicWindow window = (AnimationDesignGraphicWindow)designForm.graphicWindow;
            Character box = (Character)Assert.Single(window.containedCharacters);
            // the library's box names no position frame, which saving an animation reads
            box.DefaultPositionFrame = box.frameRoot;
            box.boneAction.positionFrame = box.frameRoot;
            window.keyChanged = true;
            messageCloser.Stop();
            When(f => f.GetType().Name == "MessageBoxForm", f => { f.DialogResult = DialogResult.Yes; When(g => g.GetType().Name == "MessageBoxForm", g => { messages.Add((string)Field(g, "msgbox_text")); g.DialogResult = DialogResult.OK; }); });
            When(f => f is AnimationSaveForm, f => f.DialogResult = DialogResult.OK);
            Click(designForm, "menuItem47");
            ThrowFailure();
            int left = window.containedCharacters.Count;
            Designer.Close(designForm);
            Assert.Empty(messages);
            Assert.Equal(0, left);
        }

        /// <summary>
        /// Special object > Simple morph object > Shape > Box in the Animation Explorer stores a
        /// morph object with the box's body, and its Select button adds it to the scene.
        /// </summary>
        [Fact]
        public void AnimationExplorerMorphObjectLoadsIntoScene()
        {
            AnimationDesignForm designForm = Designer.Start();
            Click(designForm, "menuItemAnimationDesign");
            string[] stored = null;
            When(f => f is AnimationExplorer, f =>
            {
                AnimationExplorer explorer = (AnimationExplorer)f;
                foreach (string item in new[] { "menuItemTVCNewStudioFolder", "menuItemTVCNewFirstGroup", "menuItemTVCNewSecondGroup", "mnuBoxSimpleTween" })
                {
                    if (explorer.treeViewCharacter.SelectedNode != null) explorer.treeViewCharacter.SelectedNode.EndEdit(false);
                    Click(explorer, item);
                }
                TreeNode group = explorer.treeViewCharacter.Nodes[0].Nodes[0].Nodes[0];
                stored = group.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                explorer.treeViewCharacter.SelectedNode = group.LastNode;
                ((Button)Field(explorer, "btnSelectCharacter")).PerformClick();
            });
            Click(designForm, "mnuOpenObjectLibrary");
            ThrowFailure();
            object[] added = designForm.graphicWindow.containedCharacters.Cast<object>().ToArray();
            Designer.Close(designForm);
            Assert.Equal(new[] { "Box" }, stored);
            TweeningCharacter morph = Assert.IsType<TweeningCharacter>(Assert.Single(added));
            Assert.Equal(new[] { 24, 12 }, new[] { morph.tweenVertices, morph.numFaces });
        }

        /// <summary>
        /// Create a copy in the Animation Explorer copies the Box's stored mesh files with it, so
        /// the copy picked with the Select button loads into the scene with its mesh.
        /// </summary>
        [Fact]
        public void AnimationExplorerCopyLoadsIntoScene()
        {
            AnimationDesignForm designForm = Designer.Start();
            Click(designForm, "menuItemAnimationDesign");
            string[] stored = null;
            When(f => f is AnimationExplorer, f =>
            {
                AnimationExplorer explorer = (AnimationExplorer)f;
                foreach (string item in new[] { "menuItemTVCNewStudioFolder", "menuItemTVCNewFirstGroup", "menuItemTVCNewSecondGroup", "mnuBox", "menuItemTVCCopy" })
                {
                    if (explorer.treeViewCharacter.SelectedNode != null) explorer.treeViewCharacter.SelectedNode.EndEdit(false);
                    if (item.StartsWith("mnu")) explorer.treeViewCharacter.SelectedNode = explorer.treeViewCharacter.Nodes[0].Nodes[0].Nodes[0];
                    Click(explorer, item);
                }
                TreeNode group = explorer.treeViewCharacter.Nodes[0].Nodes[0].Nodes[0];
                stored = group.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                explorer.treeViewCharacter.SelectedNode = group.LastNode;
                ((Button)Field(explorer, "btnSelectCharacter")).PerformClick();
            });
            Click(designForm, "mnuOpenObjectLibrary");
            ThrowFailure();
            object[] added = designForm.graphicWindow.containedCharacters.Cast<object>().ToArray();
            Designer.Close(designForm);
            Assert.Equal(new[] { "Box", "Box2" }, stored);
            Character copy = (Character)Assert.Single(added);
            Assert.Equal("Box2", copy.characterName);
            Assert.True(copy.frameRoot.FirstChild.MeshContainer.MeshData.Mesh.VertexCount > 0);
        }

        /// <summary>
        /// Create object > Terrain > From image file in the Animation Explorer: the terrain built
        /// from a height image lists in the group and its Select button adds it to the scene.
        /// </summary>
        [Fact]
        public void AnimationExplorerTerrainFromImageLoadsIntoScene()
        {
            string image = Path.Combine(root, "hills.png");
            using (Bitmap bitmap = new Bitmap(8, 8))
            {
                bitmap.SetPixel(4, 4, Color.White);
                bitmap.Save(image);
            }
            AnimationDesignForm designForm = Designer.Start();
            Click(designForm, "menuItemAnimationDesign");
            string[] names = null;
            When(f => f is AnimationExplorer, f =>
            {
                AnimationExplorer explorer = (AnimationExplorer)f;
                try
                {
                    foreach (string item in new[] { "menuItemTVCNewStudioFolder", "menuItemTVCNewFirstGroup", "menuItemTVCNewSecondGroup" })
                    {
                        if (explorer.treeViewCharacter.SelectedNode != null) explorer.treeViewCharacter.SelectedNode.EndEdit(false);
                        Click(explorer, item);
                    }
                    explorer.treeViewCharacter.SelectedNode.EndEdit(false);
                    PickFile(image);
                    Click(explorer, "menuItemTVCCreateTerrainCharacterFromImage");
                    names = Names(explorer.treeViewCharacter);
                    explorer.treeViewCharacter.SelectedNode = explorer.treeViewCharacter.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                    ((Button)Field(explorer, "btnSelectCharacter")).PerformClick();
                }
                catch
                {
                    f.Close();
                    throw;
                }
            });
            Click(designForm, "mnuOpenObjectLibrary");
            ThrowFailure();
            object[] added = designForm.graphicWindow.containedCharacters.Cast<object>().ToArray();
            Designer.Close(designForm);
            Assert.Contains(names, n => n.EndsWith("/terrain"));
            TerrainCharacter terrain = Assert.IsType<TerrainCharacter>(Assert.Single(added));
            Assert.Equal(51 * 51, terrain.numVertices);
        }

        const string WavingArm = @"xof 0303txt 0032
Frame Root {
 FrameTransformMatrix { 1,0,0,0, 0,1,0,0, 0,0,1,0, 0,0,0,1;; }
 Frame Arm {
  FrameTransformMatrix { 1,0,0,0, 0,1,0,0, 0,0,1,0, 0,0,0,1;; }
  Mesh { 4; 0;0;0;, 1;0;0;, 1;1;0;, 0;1;0;; 1; 4;0,1,2,3;; }
 }
}
AnimationSet Wave {
 Animation { {Arm} AnimationKey { 2; 2; 0;3; 0,0,0;;, 4800;3; 10,0,0;;; } }
}
";

        /// <summary>
        /// An .x file with two animation sets: the Import X File dialog lists both, and each is saved
        /// on the arm_x copy with its own keys (Wave moves the arm along X, Lift along Y).
        /// </summary>
        [Fact]
        public void XFileImportTakesEveryAnimationSet()
        {
            string x = Path.Combine(root, "arm.x");
            File.WriteAllText(x, WavingArm + "AnimationSet Lift {\n Animation { {Arm} AnimationKey { 2; 2; 0;3; 0,0,0;;, 4800;3; 0,5,0;;; } }\n}\n");
            AnimationDesignForm designForm = Designer.Start();
            string[] listed = null;
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(x);
                When(f => f is XFileImportForm, f =>
                {
                    listed = ((ListView)Field(f, "listViewAni")).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    ((Button)Field(f, "btnOK")).PerformClick();
                });
                Click(explorer, "menuItemImportXCharacter");
            });
            Designer.Close(designForm);
            Assert.Equal(new[] { "Wave", "Lift" }, listed);

            int id = (int)AnimationStorer.GetCharacterListDataSet().Tables["CharacterTable"].Rows.Cast<System.Data.DataRow>().Single(r => (string)r["Name"] == "arm_x")["ID"];
            string[] moves = AnimationStorer.GetCharacterIndividualDataSet(id).Tables["ActionTable"].Rows.Cast<System.Data.DataRow>().Select(a =>
            {
                var rows = AnimationStorer.GetCharacterActionDataSetPrimitive(id, (int)a["ID"]).frameStepTable.rows;
                return a["Name"] + " " + Math.Round(rows.Max(r => r.MatrixPosX)) + " " + Math.Round(rows.Max(r => r.MatrixPosY));   // the last key is read just before the end
            }).ToArray();
            Assert.Equal(new[] { "Wave 10 0", "Lift 0 5" }, moves);
        }

        /// <summary>
        /// The arm of an imported .x file exported from the library to .md5mesh: its frames as
        /// joints and its mesh bound to the arm's joint.
        /// </summary>
        [Fact]
        public void LibraryModelExportsToMD5()
        {
            string x = Path.Combine(root, "arm.x"), md5 = Path.Combine(root, "arm.md5mesh");
            File.WriteAllText(x, WavingArm);
            AnimationDesignForm designForm = Designer.Start();
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(x);
                When(f => f is XFileImportForm, f => ((Button)Field(f, "btnOK")).PerformClick());
                Click(explorer, "menuItemImportXCharacter");
                explorer.treeViewCharacter.SelectedNode = explorer.treeViewCharacter.SelectedNode.Parent.Nodes[0];
                PickFile(md5);
                Click(explorer, "menuItemTVCExportToMD5File");
            });
            Designer.Close(designForm);
            string text = File.ReadAllText(md5);
            Assert.Contains("numJoints 2", text);
            Assert.Contains("\"Arm\"            0", text);
            Assert.Contains("numtris 2", text);
            Assert.Contains("weight 2 1 1.000000 ( 1.000000 1.000000 0.000000 )", text);
        }

        /// <summary>
        /// An animated .x file imported into the library (its animation saved on the arm_x copy) is
        /// added to the player through its Add Characters button and dialog; Loop plays the arm
        /// 10 to the right over the set's second and starts over, Pause holds it, Once plays to
        /// the end and stays there.
        /// </summary>
        [Fact]
        public void PlayerPlaysAnimationOfImportedXFile()
        {
            string x = Path.Combine(root, "arm.x");
            File.WriteAllText(x, WavingArm);
            AnimationDesignForm designForm = Designer.Start();
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(x);
                When(f => f is XFileImportForm, f => ((Button)Field(f, "btnOK")).PerformClick());
                Click(explorer, "menuItemImportXCharacter");
            });
            Designer.Close(designForm);

            AnimationPlayForm player = new AnimationPlayForm(null);
            player.CreateGraphicsInvironment();
            player.Show();
            player.renderReady = true;
            player.Render();
            AnimationPlayGraphicWindow window = (AnimationPlayGraphicWindow)player.graphicWindow;
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", Any), up = typeof(Control).GetMethod("OnMouseUp", Any), move = typeof(Control).GetMethod("OnMouseMove", Any);
            Action<object> press = button =>
            {
                Point p = (Point)Field(button, "location");
                Application.DoEvents();
                move.Invoke(window.RenderTarget, new object[] { new MouseEventArgs(MouseButtons.None, 0, p.X + 3, p.Y + 3, 0) });
                MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, p.X + 3, p.Y + 3, 0);
                down.Invoke(window.RenderTarget, new object[] { click });
                up.Invoke(window.RenderTarget, new object[] { click });
            };
            string[] listed = null;
            When(f => f is AddCharacterForm, f =>
            {
                TreeView tv = (TreeView)Field(f, "treeViewCharacter");
                listed = Names(tv);
                tv.SelectedNode = tv.Nodes[0].Nodes[0].Nodes[0].Nodes[0];
                ((Button)Field(f, "btnAddCharacter")).PerformClick();
                ((Button)Field(f, "btnOK")).PerformClick();
            });
            object panel = ((ArrayList)Field(window, "controlPanels")).Cast<object>().First(c => c.GetType().Name == "MiscControlPanelV");
            press(Field(panel, "addCharacterBtn"));
            ThrowFailure();
            Assert.Equal("New_Studio/New_Project/New_Group/arm_x", listed.Last());

            MasterCharacterInfo info = (MasterCharacterInfo)Field(((ArrayList)Field(Field(window, "playSet"), "characters"))[0], "characterInfo");
            Assert.Equal("Wave", ((AnimationInfo)info.animationInfos.Cast<object>().Single()).aniName);
            object controls = Field(window, "animationControlManager");
            ArrayList buttons = (ArrayList)Field(((ArrayList)Field(controls, "animationControlBars"))[0], "animationControlButtons");
            FrameDerived arm = info.character.GetFrame("Arm");
            float start = (float)typeof(AbstractGraphicWindow).GetField("appTime", Any).GetValue(window);
            Func<float, float> armXAt = t =>
            {
                typeof(AbstractGraphicWindow).GetField("appTime", Any).SetValue(window, start + t);
                window.AdvanceGraphicFrame();
                return arm.TransformMatrixPrev.M41;
            };
            armXAt(0f);   // the player's frames run on while the user goes to the button
            press(buttons.Cast<object>().First(b => b.GetType().Name == "AniLoopButton"));
            float[] loop = { armXAt(0.1f), armXAt(0.6f), armXAt(1.4f), armXAt(1.7f) };
            press(Field(controls, "pauseButton"));
            float paused = armXAt(1.9f);
            press(Field(controls, "pauseButton"));
            press(buttons.Cast<object>().First(b => b.GetType().Name == "AniOnceButton"));
            float[] once = { armXAt(2.0f), armXAt(2.5f), armXAt(3.0f), armXAt(3.8f), armXAt(4.6f), armXAt(5.5f) };
            player.Close();
            Assert.Equal(new[] { 0f, 5f, 3f, 6f }, loop.Select(v => (float)Math.Round(v, 2)));
            Assert.Equal(6f, paused, 2);
            // The resumed loop runs to its cycle's end (0.2 over), where Once starts and then holds the end.
            Assert.Equal(new[] { 7f, 2f, 0f, 8f, 10f, 10f }, once.Select(v => (float)Math.Round(v, 2)));
        }

        /// <summary>
        /// A textured OBJ brought in by File > Import Scene and written by Export Scene As .3ds:
        /// the file, imported into the library from .3ds and exported to .obj, has the OBJ's texture points.
        /// </summary>
        [Fact]
        public void Scene3dsExportWritesTheFilesTextureCoords()
        {
            string input = Path.Combine(root, "plane.obj"), file3ds = Path.Combine(root, "scene.3ds"), output = Path.Combine(root, "out.obj");
            File.WriteAllText(input, ModelFormatTests.Mesh);
            AnimationDesignForm designForm = Designer.Start();
            designForm.graphicWindow.currentDirectory = root;
            using (new Modal(DialogResult.OK, input)) Click(designForm, "mnuImportScene");
            using (new Modal(DialogResult.OK, file3ds)) Click(designForm, "mnuExportSceneAs");
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(file3ds);
                When(f => f is File3dsImportOptions, f => ((Button)Field(f, "btnOK")).PerformClick());
                Click(explorer, "menuItemImportFrom3ds");
                When(form => form is OBJFileExportOptions, form => DesignerFixture.Field<Button>(form, "btnOK").PerformClick());
                PickFile(output);
                Click(explorer, "menuItemTVCExportToObjFile");
            });
            Designer.Close(designForm);
            File.Delete(AnimationStorer.GetFilePathFromFileFullName(output) + "out.mtl");
            // the .3ds holds triangles: their corners are the OBJ's
            Func<string, string[]> corners = file => SceneFileTests.Faces(file, true).SelectMany(f => f.Split(new[] { ", " }, StringSplitOptions.None)).Distinct().OrderBy(c => c, StringComparer.Ordinal).ToArray();
            Assert.Equal(corners(input), corners(output));
        }

        /// <summary>
        /// A textured OBJ imported into the library and exported from it to .dae: File > Import Scene
        /// of the .dae and Export Scene As OBJ write the file's faces and texture points.
        /// </summary>
        [Fact]
        public void LibraryDaeExportKeepsTheFilesFacesAndTextureCoords()
        {
            string input = Path.Combine(root, "plane.obj"), dae = Path.Combine(root, "out.dae"), output = Path.Combine(root, "scene.obj");
            File.WriteAllText(input, ModelFormatTests.Mesh);
            AnimationDesignForm designForm = Designer.Start();
            OpenLibrary(designForm, explorer =>
            {
                NewFolders(explorer);
                PickFile(input);
                Click(explorer, "menuItemImportFromObj");
                PickFile(dae);
                Click(explorer, "menuItemTVCExportToDaeFile");
            });
            designForm.graphicWindow.currentDirectory = root;
            using (new Modal(DialogResult.OK, dae)) Click(designForm, "mnuImportScene");
            using (new Modal(DialogResult.OK, output)) Click(designForm, "mnuExportSceneAs");
            Designer.Close(designForm);
            Assert.Equal(SceneFileTests.Faces(input, true), SceneFileTests.Faces(output, true));
        }
    }
}
