using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// Edit > Options > File Format Options, set and applied in the form, then File > Import Scene
    /// or Open Scene: the import options reach the objects that come in.
    /// </summary>
    [Collection("GraphicWindow")]
    public class FileFormatImportOptionTests : IClassFixture<DesignerFixture>, IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        readonly DesignerFixture f;
        readonly string folder = Path.Combine(Path.GetTempPath(), "lnimportopt_" + Guid.NewGuid().ToString("N"));
        readonly FieldInfo specific = typeof(ModelDesigner).GetNestedType("SceneIO", Any).GetNestedType("FileFormatOptionSettingFormDerived", Any).GetField("customSettings_Specific", Any);
        readonly object kept;

        public FileFormatImportOptionTests(DesignerFixture f)
        {
            this.f = f;
            Directory.CreateDirectory(folder);
            f.md.graphicWindow.currentDirectory = folder;
            // the options are shared by every designer: a copy is applied to, the saved set comes back at the end
            kept = specific.GetValue(null);
            specific.SetValue(null, typeof(object).GetMethod("MemberwiseClone", Any).Invoke(kept, null));
            Click("mnuClearScene", DialogResult.Yes);
        }

        public void Dispose()
        {
            specific.SetValue(null, kept);
            Click("mnuClearScene", DialogResult.Yes);
            Directory.Delete(folder, true);
        }

        void Click(string item, DialogResult answer = DialogResult.OK, params string[] files)
        {
            using (new Modal(answer, files)) f.Click(item);
        }

        static T Field<T>(object o, string name) { return DesignerFixture.Field<T>(o, name); }

        // Edit > Options > File Format Options: the boxes set, then Apply
        void Options(Action<Form> set)
        {
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    Form form = Application.OpenForms.OfType<FileFormatOptionSettingForm>().FirstOrDefault();
                    if (form == null) return;
                    timer.Stop();
                    set(form);
                    Field<Button>(form, "btnApply").PerformClick();
                };
                timer.Start();
                f.Click("mnuFileFormatOptions");
            }
        }

        string File_(string name, string text)
        {
            File.WriteAllText(Path.Combine(folder, name), text);
            return Path.Combine(folder, name);
        }

        // an OBJ file of a wedge named Wedge, its faces Red and Blue
        string Wedge()
        {
            File_("two.mtl", "newmtl Red\nKd 1 0 0\nnewmtl Blue\nKd 0 0 1\n");
            return File_("wedge.obj", "mtllib two.mtl\no Wedge\nv 0 0 0\nv 2 0 0\nv 2 0 -2\nv 0 0 -2\nv 1 1 -1\n"
                + "usemtl Red\nf 1 4 3 2\nf 1 2 5\nusemtl Blue\nf 2 3 5\nf 3 4 5\nf 4 1 5\n");
        }

        CharacterHolder Box(string name)
        {
            Click("mnuCreateBox");
            CharacterHolder box = f.md.CharacterCurrent;
            box.name = name;
            f.md.graphicWindow.UpdateAllViews();
            return box;
        }

        CharacterHolder Object(string name) { return f.md.AllCharacters.Cast<CharacterHolder>().Single(ch => ch.name == name); }

        static BasePolygon[] Polygons(CharacterHolder ch)
        {
            return ch.components.Cast<BaseComponent>().SelectMany(c => c.ar_Polys.Cast<BasePolygon>().Take(c.totalNumPolys)).ToArray();
        }

        SkinMaterial DefaultMaterial { get { return CreateBasicObjectOp.GetDefaultMaterial(f.md.materialLibraryControl.skinMaterials); } }

        /// <summary>
        /// General: the imported objects make a group named after the file and come organic; Open
        /// Scene with Ignore subdivision on loading gives the objects level 0.
        /// </summary>
        [Fact]
        public void GeneralOptionsGroupTheImportSetItsSurfaceAndOpenAtLevelZero()
        {
            Options(form =>
            {
                Field<CheckBox>(form, "cbxImportToOwnFileGroup").Checked = true;
                Field<RadioButton>(form, "rdbSurfaceTypeOrganic").Checked = true;
                Field<CheckBox>(form, "cbxVWSIgnoreSubdOnLoading").Checked = true;
            });
            Click("mnuImportScene", DialogResult.OK, Wedge());
            CharacterHolder wedge = Object("Wedge");
            Assert.True(wedge.isOrganicType);
            TreeNode group = Field<TreeView>(f.md.sceneExplorerControl, "treeViewGroups").Nodes.Cast<TreeNode>().Single();
            Assert.Equal("wedge", group.Text);
            Assert.Same(wedge, group.Nodes.Cast<TreeNode>().Single().Tag);

            Click("mnuSubdivision2");
            Assert.Equal(2, ((BaseComponent)Object("Wedge").components[0]).subdivisionLevel);
            Click("mnuSaveModelSceneAs", DialogResult.OK, Path.Combine(folder, "wedge.lnscene"));
            Click("mnuClearScene", DialogResult.Yes);
            Click("mnuLoadModelScene", DialogResult.OK, Path.Combine(folder, "wedge.lnscene"));
            Assert.Equal(0, ((BaseComponent)Object("Wedge").components[0]).subdivisionLevel);
            Assert.Equal(5, Polygons(Object("Wedge")).Length);
        }

        /// <summary>OBJ: the wedge replaces the object named Wedge, comes in the default material, under the node named Base.</summary>
        [Fact]
        public void ObjOptionsReplaceByNameIgnoreMaterialsAndImportUnderTheNode()
        {
            CharacterHolder baseBox = Box("Base");
            Box("Wedge");
            Options(form =>
            {
                Field<CheckBox>(form, "cbxObjImportReplaceByName").Checked = true;
                Field<CheckBox>(form, "cbxObjImportIgnoreMaterial").Checked = true;
                Field<TextBox>(form, "txtImportToNode_obj").Text = "Base";
            });
            Click("mnuImportScene", DialogResult.OK, Wedge());
            Assert.Equal(new[] { "Base", "Wedge" }, f.md.AllCharacters.Cast<CharacterHolder>().Select(ch => ch.name).OrderBy(n => n));
            CharacterHolder wedge = Object("Wedge");
            Assert.Equal(5, Polygons(wedge).Length);
            Assert.All(Polygons(wedge), p => Assert.Same(DefaultMaterial, p.skinMaterial));
            Assert.Same(baseBox.hierarchyNode, wedge.hierarchyNode.Parent);
        }

        /// <summary>Collada: the cube of ±1 comes in at ±2, replacing the object named Cube, in the default material, under Base.</summary>
        [Fact]
        public void ColladaOptionsScaleReplaceByNameIgnoreMaterialsAndImportUnderTheNode()
        {
            string cube = File_("cube.dae", "<COLLADA xmlns=\"http://www.collada.org/2005/11/COLLADASchema\" version=\"1.4.1\">"
                + "<library_materials><material id=\"BlueMat\" name=\"BlueMat\"/></library_materials><library_geometries><geometry id=\"g\"><mesh>"
                + "<source id=\"p\"><float_array id=\"a\" count=\"24\">-1 -1 -1 1 -1 -1 1 1 -1 -1 1 -1 -1 -1 1 1 -1 1 1 1 1 -1 1 1</float_array><technique_common><accessor source=\"#a\" count=\"8\" stride=\"3\">"
                + "<param name=\"X\" type=\"float\"/><param name=\"Y\" type=\"float\"/><param name=\"Z\" type=\"float\"/></accessor></technique_common></source>"
                + "<vertices id=\"v\"><input semantic=\"POSITION\" source=\"#p\"/></vertices><polylist material=\"m\" count=\"6\"><input semantic=\"VERTEX\" source=\"#v\" offset=\"0\"/>"
                + "<vcount>4 4 4 4 4 4</vcount><p>0 3 2 1 4 5 6 7 0 1 5 4 1 2 6 5 2 3 7 6 3 0 4 7</p></polylist></mesh></geometry></library_geometries>"
                + "<library_visual_scenes><visual_scene id=\"s\"><node id=\"n\" name=\"Cube\"><instance_geometry url=\"#g\"><bind_material><technique_common>"
                + "<instance_material symbol=\"m\" target=\"#BlueMat\"/></technique_common></bind_material></instance_geometry></node></visual_scene></library_visual_scenes>"
                + "<scene><instance_visual_scene url=\"#s\"/></scene></COLLADA>");
            CharacterHolder baseBox = Box("Base");
            Box("Cube");
            Options(form =>
            {
                Field<NumericUpDown>(form, "nudDaeImportScale").Value = 2;
                Field<CheckBox>(form, "cbxDaeImportReplaceByName").Checked = true;
                Field<CheckBox>(form, "cbxDaeImportIgnoreMaterial").Checked = true;
                Field<TextBox>(form, "txtImportToNode_dae").Text = "Base";
            });
            Click("mnuImportScene", DialogResult.OK, cube);
            Assert.Equal(new[] { "Base", "Cube" }, f.md.AllCharacters.Cast<CharacterHolder>().Select(ch => ch.name).OrderBy(n => n));
            CharacterHolder imported = Object("Cube");
            Assert.Equal(6, Polygons(imported).Length);
            ArrayList points = (ArrayList)typeof(ModelDesigner.TransformManager).GetMethod("ObjectWorldPoints", Any).Invoke(null, new object[] { imported });
            float extent = points.Cast<Vector3>().Max(p => Math.Max(Math.Abs(p.X), Math.Max(Math.Abs(p.Y), Math.Abs(p.Z))));
            Assert.Equal(2f, extent, 3);
            Assert.All(Polygons(imported), p => Assert.Same(DefaultMaterial, p.skinMaterial));
            Assert.Same(baseBox.hierarchyNode, imported.hierarchyNode.Parent);
        }
    }
}
