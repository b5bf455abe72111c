using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;
using Converter = LanlaNor.AnimationDesign.ModelDesigner.ModelFormatConverterTopLayer;

namespace LanlaNor.Tests
{
    /// <summary>
    /// Model formats: each file written by the program's exporters is read back by its importers.
    /// The designer's main form does not build headless yet, so the entries the menus call are
    /// reached from a designer made without its constructor; private steps (the scene OBJ
    /// export, the library OBJ writer, the readers behind dialogs) are called by reflection.
    /// </summary>
    [Collection("GraphicWindow")]
    public class ModelFormatTests : IDisposable
    {
        // A quad and a triangle sharing an edge, a texture point per corner (Y up, right-handed).
        internal const string Mesh = "o Plane\nv 0 0 0\nv 2 0 0\nv 2 0 -3\nv 0 0 -3\nv 1 1 -4\n" +
            "vt 0 0\nvt 1 0\nvt 1 1\nvt 0 1\nvt 0.5 0.25\nf 1/1 2/2 3/3 4/4\nf 4/4 3/3 5/5\n";
        // The same mesh in the program's left-handed space (Z negated).
        static readonly string[] MeshPositions = { "0 0 0", "0 0 3", "1 1 4", "2 0 0", "2 0 3" };

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        readonly string folder = Path.Combine(Path.GetTempPath(), "mf_" + Guid.NewGuid().ToString("N"));
        readonly ModelDesigner designer = Designer();

        public ModelFormatTests() { Directory.CreateDirectory(folder); }

        public void Dispose() { Directory.Delete(folder, true); }

        static ModelDesigner Designer()
        {
            ModelDesigner md = (ModelDesigner)FormatterServices.GetUninitializedObject(typeof(ModelDesigner));
            md.mainForm = (AnimationDesignForm)FormatterServices.GetUninitializedObject(typeof(AnimationDesignForm));
            GC.SuppressFinalize(md.mainForm);
            // CharacterHolder's constructor reads this menu item.
            typeof(AnimationDesignForm).GetField("mnuSharpEdgesOnOnNewObject", Any).SetValue(md.mainForm, new MenuItem());
            // The importers name new objects apart from the (empty) scene's.
            md.meshSplineCharacters = md.instanceCharacters = md.latticeCharacters = md.cameraCharacters = md.guidlineCharacters = new ArrayList();
            return md;
        }

        static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethods(Any).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            return m.Invoke(target, args);
        }

        static object Nested(Type outer, string name, params object[] args)
        {
            Type t = outer.GetNestedType(name, Any);
            return args.Length == 0 ? Activator.CreateInstance(t, true) : Activator.CreateInstance(t, Any, null, args, null);
        }

        string File_(string name, string text = null)
        {
            string file = Path.Combine(folder, name);
            if (text != null) File.WriteAllText(file, text);
            return file;
        }

        ArrayList ImportObj(string file)
        {
            return new Converter(designer).ImportOBJ(file, 1f);
        }

        static BaseComponent Only(IList characters)
        {
            BaseCharacterHolder ch = (BaseCharacterHolder)Assert.Single(characters);
            return (BaseComponent)Assert.Single(ch.components);
        }

        static Vector3 Pos(BaseComponent c, BaseVertex v)
        {
            return Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix);
        }

        static string[] Positions(BaseComponent c)
        {
            return c.ar_Vertexs.Take(c.totalNumVertexs).Select(v => Pos(c, v)).Select(p => p.X.ToString("0.###") + " " + p.Y.ToString("0.###") + " " + p.Z.ToString("0.###")).OrderBy(s => s).ToArray();
        }

        // The texture coordinate of the mesh's top vertex (the triangle's apex).
        static string ApexUV(BaseComponent c)
        {
            BaseVertex apex = c.ar_Vertexs.Take(c.totalNumVertexs).Single(v => Pos(c, v).Y > 0.5f);
            VertexAttachingGroup g = c.ar_VertexAttachingGroupInfos[apex.vertexIndexInArray].attachingGroup0;
            return g.u.ToString("0.###") + " " + g.v.ToString("0.###");
        }

        static int[] PolygonSizes(BaseComponent c)
        {
            return c.ar_Polys.Take(c.totalNumPolys).Select(p => BasePolygon.GetVertexArray(p).Length).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ObjImportBuildsMeshWithTextureCoords()
        {
            BaseComponent c = Only(new Converter(designer).ImportOBJ(File_("in.obj", Mesh), 2f));

            Assert.Equal(new[] { "0 0 0", "0 0 6", "2 2 8", "4 0 0", "4 0 6" }, Positions(c));
            Assert.Equal(new[] { 3, 4 }, PolygonSizes(c));
            Assert.Equal("0.5 0.25", ApexUV(c));
        }

        /// <summary>
        /// An OBJ whose first vertex is unused and whose second face names a vertex past the last:
        /// that face is dropped and the good triangle comes in.
        /// </summary>
        [Fact]
        public void ObjImportDropsAFaceThatNamesAMissingVertex()
        {
            BaseComponent c = Only(ImportObj(File_("in.obj", "o Plane\nv 9 9 9\nv 0 0 0\nv 2 0 0\nv 2 0 -3\nf 2 3 4\nf 2 3 7\n")));

            Assert.Equal(new[] { 3 }, PolygonSizes(c));
        }

        /// <summary>
        /// An ordinary OBJ (dot decimals) imported by File > Import while the culture writes decimals
        /// with a comma: its texture coordinates are read as written.
        /// </summary>
        [Fact]
        public void ObjImportReadsDotDecimalsUnderACommaCulture()
        {
            File_("in.obj", Mesh);
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            AnimationDesignForm form = LanlaNor.Tests.Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                md.graphicWindow.currentDirectory = folder;
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                using (new Modal(DialogResult.OK, File_("in.obj"))) DesignerFixture.Field<MenuItem>(form, "mnuImportScene").PerformClick();
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                BaseComponent c = Only(md.AllCharacters.Cast<CharacterHolder>().ToArray());
                Assert.Equal(new[] { 3, 4 }, PolygonSizes(c));
                Assert.Equal("0.5 0.25", ApexUV(c));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                LanlaNor.Tests.Designer.Close(form);
            }
        }

        [Fact]
        public void ObjSceneExportThenImportGivesSameMesh()
        {
            ArrayList characters = ImportObj(File_("in.obj", Mesh));
            object sceneIO = Nested(typeof(ModelDesigner), "SceneIO", designer);
            Call(sceneIO, "ExportOBJ", characters, File_("out.obj"), 1f);

            BaseComponent c = Only(ImportObj(File_("out.obj")));
            Assert.Equal(MeshPositions, Positions(c));
            Assert.Equal(new[] { 3, 4 }, PolygonSizes(c));
            Assert.Equal("0.5 0.25", ApexUV(c));
            Assert.Contains(File.ReadAllLines(File_("out.obj")), l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^f \d+/\d+/\d+ "));

            // the options' texture coordinate and normal boxes unticked: positions and faces only
            object settings = typeof(ModelDesigner).GetNestedType("SceneIO", Any).GetNestedType("FileFormatOptionSettingFormDerived", Any).GetField("customSettings_Specific", Any).GetValue(null);
            foreach (string box in new[] { "exportTexturesObj", "exportVertexNormalObj" }) settings.GetType().GetField(box).SetValue(settings, false);
            Call(sceneIO, "ExportOBJ", characters, File_("out.obj"), 1f);
            foreach (string box in new[] { "exportTexturesObj", "exportVertexNormalObj" }) settings.GetType().GetField(box).SetValue(settings, true);
            Assert.DoesNotContain(File.ReadAllLines(File_("out.obj")), l => l.StartsWith("vt") || l.StartsWith("vn") || l.Contains("/"));
        }

        [Fact]
        public void ThreeDsExportThenImportGivesSameMesh()
        {
            Converter converter = new Converter(designer);
            converter.Export3ds(ImportObj(File_("in.obj", Mesh)), File_("out.3ds"), true);

            // As Import3ds, without its options dialog.
            Converter.Object_3ds object_3ds = new Converter.Object_3ds();
            object_3ds.filename = File_("out.3ds");
            using (FileStream st = new FileStream(File_("out.3ds"), FileMode.Open, FileAccess.Read))
            {
                Call(converter, "ReadMainChunk", Call(converter, "ReadChunkInfo", st), st, object_3ds);
            }
            BaseCharacterHolder holder = (BaseCharacterHolder)Call(converter, "Convert3dsObjectToCharacterHolder", object_3ds, "Plane", false);
            Matrix axis = Matrix.Identity;
            axis.M22 = 0f; axis.M23 = 1f; axis.M32 = 1f; axis.M33 = 0f;
            converter.DoCommonImportTask(holder, true, axis, true, true);

            BaseComponent c = Only(new[] { holder });
            Assert.Equal(MeshPositions, Positions(c));
            Assert.Equal(new[] { 3, 3, 3 }, PolygonSizes(c));
            Assert.Equal("0.5 0.25", ApexUV(c));
        }

        /// <summary>
        /// A single triangle written as 3ds and read back as Import3ds reads it: the triangle comes back.
        /// </summary>
        [Fact]
        public void ThreeDsOfASingleTriangleReadsBackTheTriangle()
        {
            Converter converter = new Converter(designer);
            converter.Export3ds(ImportObj(File_("tri.obj", "o Tri\nv 0 0 0\nv 2 0 0\nv 0 0 -2\nf 1 2 3\n")), File_("tri.3ds"), true);

            // As Import3ds, without its options dialog.
            Converter.Object_3ds object_3ds = new Converter.Object_3ds();
            object_3ds.filename = File_("tri.3ds");
            using (FileStream st = new FileStream(File_("tri.3ds"), FileMode.Open, FileAccess.Read))
            {
                Call(converter, "ReadMainChunk", Call(converter, "ReadChunkInfo", st), st, object_3ds);
            }
            BaseCharacterHolder holder = (BaseCharacterHolder)Call(converter, "Convert3dsObjectToCharacterHolder", object_3ds, "Tri", false);

            BaseComponent c = Only(new[] { holder });
            Assert.Equal(3, c.totalNumVertexs);
            Assert.Equal(new[] { 3 }, PolygonSizes(c));
        }

        [Fact]
        public void ColladaClipboardCopyReadsBack()
        {
            Converter.ExportToColladaFile((BaseCharacterHolder)ImportObj(File_("in.obj", Mesh))[0], File_("out.dae"));

            // As ImportCollada, without its options dialog.
            Type collada = typeof(Converter).GetNestedType("Collada", Any);
            collada.GetField("importMiscInfo", Any).SetValue(null, Nested(collada, "ImportMiscInfo"));
            object reader = Nested(typeof(Converter), "Collada");
            Call(reader, "Read", File_("out.dae"));
            object[] args = { designer, new ArrayList(), "Plane", null };
            BaseComponent c = Only(new[] { (BaseCharacterHolder)Call(reader, "CreateCharacter", args) });

            Assert.Equal(5, c.totalNumVertexs);
            Assert.Equal(new[] { 3, 4 }, PolygonSizes(c));
        }

        /// <summary>
        /// A Collada file whose vertices element takes its points from two position sources, with a
        /// face that uses points of the second: it reads as the same mesh as the file with one source.
        /// </summary>
        [Fact]
        public void ColladaWithTwoPositionSourcesReadsAllFaces()
        {
            Converter.ExportToColladaFile((BaseCharacterHolder)ImportObj(File_("in.obj", Mesh))[0], File_("one.dae"));
            string text = File.ReadAllText(File_("one.dae"));
            // The position source split after its third point into two sources, both inputs of the vertices element.
            int start = text.IndexOf("<source id=\"Plane-Pos\">");
            int end = text.IndexOf("</source>", start) + "</source>".Length;
            string source = text.Substring(start, end - start);
            string floats = source.Substring(source.IndexOf('>', source.IndexOf("<float_array")) + 1);
            string[] values = floats.Substring(0, floats.IndexOf('<')).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string first = "<source id=\"Plane-Pos\"><float_array id=\"Plane-Pos-array\" count=\"9\">" + string.Join(" ", values.Take(9)) + "</float_array></source>";
            string second = "<source id=\"Plane-Pos2\"><float_array id=\"Plane-Pos2-array\" count=\"6\">" + string.Join(" ", values.Skip(9)) + "</float_array></source>";
            text = text.Substring(0, start) + first + second + text.Substring(end);
            text = text.Replace("<input semantic=\"POSITION\" source=\"#Plane-Pos\" />", "<input semantic=\"POSITION\" source=\"#Plane-Pos\" /><input semantic=\"POSITION\" source=\"#Plane-Pos2\" />");
            File.WriteAllText(File_("two.dae"), text);

            BaseComponent one = ReadCollada(File_("one.dae"));
            BaseComponent two = ReadCollada(File_("two.dae"));

            Assert.Equal(5, two.totalNumVertexs);
            Assert.Equal(new[] { 3, 4 }, PolygonSizes(two));
            Assert.Equal(Positions(one), Positions(two));
        }

        // As ImportCollada, without its options dialog.
        BaseComponent ReadCollada(string file)
        {
            Type collada = typeof(Converter).GetNestedType("Collada", Any);
            collada.GetField("importMiscInfo", Any).SetValue(null, Nested(collada, "ImportMiscInfo"));
            object reader = Nested(typeof(Converter), "Collada");
            Call(reader, "Read", file);
            object[] args = { designer, new ArrayList(), "Plane", null };
            return Only(new[] { (BaseCharacterHolder)Call(reader, "CreateCharacter", args) });
        }

        /// <summary>
        /// Two OBJ files, each with an image of its own, imported by File > Import: each material keeps
        /// a temporary texture file of its own holding its image, also after a move (its undo record
        /// clones the objects) and after Save Scene As, New Scene and Open Scene.
        /// </summary>
        [Fact]
        public void EachImportedTextureKeepsItsOwnTemporaryFile()
        {
            foreach (string name in new[] { "red", "blue" })
            {
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(name.Length, 4)) bmp.Save(File_(name + ".png"), System.Drawing.Imaging.ImageFormat.Png);   // images apart
                File_(name + ".mtl", "newmtl " + name + "\nmap_Kd " + name + ".png\n");
                File_(name + ".obj", "mtllib " + name + ".mtl\nusemtl " + name + "\n" + Mesh);
            }
            AnimationDesignForm form = LanlaNor.Tests.Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Action<string, string> menu = (item, file) => { md.graphicWindow.currentDirectory = folder; using (new Modal(DialogResult.OK, file)) DesignerFixture.Field<MenuItem>(form, item).PerformClick(); };
                // each material's file holds its own image's bytes
                Action check = () => Assert.Equal(new[] { "blue", "red" }.Select(n => File.ReadAllBytes(File_(n + ".png"))), md.AllCharacters.Cast<CharacterHolder>()
                    .SelectMany(ch => ch.GetUsedMaterialList().Cast<SkinMaterial>()).OrderBy(m => m.name).Select(m => File.ReadAllBytes(m.fileNameOnMachine)));
                menu("mnuImportScene", File_("red.obj"));
                menu("mnuImportScene", File_("blue.obj"));
                check();
                DesignerFixture.Field<MenuItem>(form, "mnuSetObjectMode").PerformClick();
                DesignerFixture.Field<MenuItem>(form, "mnuSelectAll").PerformClick();
                NumericalTextBox x = md.transformManager.manipulationInputControl.ntxtXOffsetMove;
                x.txt.Text = My3DUtil.ConvertFloatValueToUnitString(20f, -1);
                StartInputTests.Key(x.txt, "OnKeyDown", Keys.Return);
                check();
                menu("mnuSaveModelSceneAs", File_("two.lnscene"));
                using (new Modal(DialogResult.Yes)) DesignerFixture.Field<MenuItem>(form, "mnuClearScene").PerformClick();
                menu("mnuLoadModelScene", File_("two.lnscene"));
                check();
            }
            finally
            {
                LanlaNor.Tests.Designer.Close(form);
            }
        }

        /// <summary>
        /// An OBJ whose material is red_mat, Create Instant Instance, File > Export Scene As OBJ twice:
        /// the object and its instance both use red_mat, listed once, and the scene's material keeps its name.
        /// </summary>
        [Fact]
        public void ObjExportWritesAnInstanceWithItsSourcesMaterials()
        {
            File_("red.mtl", "newmtl red_mat\nKd 1 0 0\n");
            File_("red.obj", "mtllib red.mtl\nusemtl red_mat\n" + Mesh);
            AnimationDesignForm form = LanlaNor.Tests.Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Action<string, string> menu = (item, file) => { md.graphicWindow.currentDirectory = folder; using (new Modal(DialogResult.OK, file)) DesignerFixture.Field<MenuItem>(form, item).PerformClick(); };
                menu("mnuImportScene", File_("red.obj"));
                DesignerFixture.Field<MenuItem>(form, "mnuCreateInstantInstance").PerformClick();
                SkinMaterial red = (SkinMaterial)Assert.Single(md.AllCharacters.Cast<CharacterHolder>().Single(ch => !ch.isInstance).GetUsedMaterialList());
                menu("mnuExportSceneAs", File_("out.obj"));
                menu("mnuExportSceneAs", File_("out.obj"));
                Assert.Equal(new[] { "usemtl red_mat" }, File.ReadAllLines(File_("out.obj")).Where(l => l.StartsWith("usemtl")).Distinct());
                Assert.Equal(new[] { "newmtl red_mat" }, File.ReadAllLines(File_("out.mtl")).Where(l => l.StartsWith("newmtl")));
                Assert.Equal("red_mat", red.name);
            }
            finally
            {
                LanlaNor.Tests.Designer.Close(form);
            }
        }

        /// <summary>
        /// Create Box, Create Instant Instance, Save Scene As: Open Scene of it from the unchanged
        /// scene asks nothing, nor does New Scene after File > Export Scene As OBJ.
        /// </summary>
        [Fact]
        public void OpenAndExportOfASceneWithAnInstanceLeaveItUnchanged()
        {
            AnimationDesignForm form = LanlaNor.Tests.Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Func<string, string, System.Collections.Generic.List<string>> menu = (item, file) =>
                {
                    md.graphicWindow.currentDirectory = folder;
                    using (Modal modal = new Modal(DialogResult.No, file)) { DesignerFixture.Field<MenuItem>(form, item).PerformClick(); return modal.messages; }
                };
                menu("mnuCreateBox", null);
                menu("mnuSetObjectMode", null);
                menu("mnuSelectAll", null);
                menu("mnuCreateInstantInstance", null);
                menu("mnuSaveModelSceneAs", File_("inst.lnscene"));
                Assert.Empty(menu("mnuLoadModelScene", File_("inst.lnscene")));
                Assert.Equal(2, md.AllCharacters.Count);
                menu("mnuExportSceneAs", File_("out.obj"));
                Assert.Empty(menu("mnuClearScene", null));
                Assert.Empty(md.AllCharacters);
            }
            finally
            {
                LanlaNor.Tests.Designer.Close(form);
            }
        }

        [Fact]
        public void Md5MeshReadPlacesVerticesAtBindPose()
        {
            string md5 = "MD5Version 10\ncommandline \"\"\nnumJoints 1\nnumMeshes 1\njoints {\n \"root\" -1 ( 1 2 3 ) ( 0 0 0 )\n}\n" +
                "mesh {\n shader \"skin.tga\"\n numverts 3\n vert 0 ( 0 0 ) 0 1\n vert 1 ( 1 0 ) 1 1\n vert 2 ( 0 1 ) 2 1\n" +
                " numtris 1\n tri 0 0 2 1\n numweights 3\n weight 0 0 1.0 ( 0 0 0 )\n weight 1 0 1.0 ( 1 0 0 )\n weight 2 0 1.0 ( 0 1 0 )\n}\n";
            Converter.Object_3ds object_3ds = (Converter.Object_3ds)Call(Nested(typeof(Converter), "Object_md5", null, File_("in.md5mesh", md5)), "ReadMeshes", "Skin");

            Converter.Mesh_3ds mesh = (Converter.Mesh_3ds)Assert.Single(object_3ds.meshes);
            // The triangle's corners 0, 2, 1 become points 0, 1, 2.
            Assert.Equal(new[] { new Vector3(1, 2, 3), new Vector3(1, 3, 3), new Vector3(2, 2, 3) }, mesh.points);
            Assert.Equal(new[] { 0, 1, 2 }, mesh.faceIndices);
        }
    }
}
