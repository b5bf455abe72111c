/*
 * Loads a COLLADA document with a forward-only XmlTextReader and turns it into a stored character.
 * Read finds the root element, and Read_COLLADA hands each known library to a reader that fills
 * this object's lists and leaves the reader on that library's end tag. CreateModel then picks one
 * visual scene, converts the meshes, links materials to effects and wraps the scene's top-level
 * nodes in a Model that builds the character. ImportCollada runs these steps in order. It resets
 * the static importMiscInfo before Read, because the asset reader writes the up axis into it, and
 * it copies the form's choices in before creating and saving the character.
 */
using System;
using System.Collections;
using System.Xml;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            private partial class Collada
            {
                /// <summary>The visual scenes the file's scene element instances.</summary>
                private Scene sceneElement = null;

                /// <summary>The folder of the file read, where its images are looked for.</summary>
                private string fileFolder = null;

                /// <summary>
                /// Reads a .dae file: the asset (up axis), the geometry, controller, light,
                /// material, effect, image and visual scene libraries and the scene. Other
                /// libraries are skipped.
                /// </summary>
                public void Read(string fileName)
                {
                    // GetFullPath resolves a relative name against the current directory first, so
                    // the stored folder is absolute; for example "models\arm.dae" read while the
                    // current directory is C:\work gives C:\work\models.
                    fileFolder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(fileName));
                    // Read from a file stream: a name given to the reader is taken as a URI,
                    // which maps the backslashes of the program's folder paths on Mono.
                    using (System.IO.FileStream stream = System.IO.File.OpenRead(fileName))
                    using (XmlTextReader reader = new XmlTextReader(stream))
                    {
                        // With whitespace-only text dropped, the Text cases of the element readers
                        // see only nodes that hold characters other than white space.
                        reader.WhitespaceHandling = WhitespaceHandling.None;
                        // Everything before the first COLLADA element, such as the XML declaration
                        // or comments, is passed over; once that element is read the method
                        // returns at once and the rest of the stream is never looked at.
                        while (reader.Read())
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.Name == "COLLADA")
                            {
                                Read_COLLADA(reader);
                                return;
                            }
                        }
                    }
                    // Reached only when the stream ends without any COLLADA element.
                    throw new Exception();
                }

                private void Read_COLLADA(XmlTextReader reader)
                {
                    string element_name = reader.Name;
                    // Taken before the attributes are walked, because once the reader sits on an
                    // attribute IsEmptyElement is false whatever the element looked like.
                    bool bEmptyElement = reader.IsEmptyElement;
                    while (reader.MoveToNextAttribute()) ;
                    // A self-closing COLLADA element has no children and no end tag; without this
                    // return the loop below would read to the end of input and throw.
                    if (bEmptyElement) return;

                    while (reader.Read())
                    {
                        // Each child reader is entered on its start tag and must return on that
                        // element's own end tag, so the next Read lands on the following sibling
                        // or on the COLLADA end tag.
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (reader.Name)
                                {
                                    case "asset":
                                        // The Asset object is not kept: reading it matters only
                                        // for the up axis it writes into importMiscInfo.
                                        new Asset().Read(reader);
                                        break;
                                    case "library_geometries":
                                        Library_geometries lg = new Library_geometries();
                                        // The library is added to its list before it is read, so
                                        // one that throws partway is still listed, though the
                                        // exception still leaves Read.
                                        ar_library_geometries.Add(lg);
                                        lg.Read(reader);
                                        break;
                                    case "library_controllers":
                                        Library_controllers lc = new Library_controllers();
                                        ar_library_controllers.Add(lc);
                                        lc.Read(reader);
                                        break;
                                    case "library_lights":
                                        Library_lights ll = new Library_lights();
                                        ar_library_lights.Add(ll);
                                        ll.Read(reader);
                                        break;
                                    case "library_materials":
                                        Library_materials lm = new Library_materials();
                                        ar_library_materials.Add(lm);
                                        Read_library_materials(reader, lm);
                                        break;
                                    case "library_effects":
                                    // Both libraries go to one reader that accepts effect and
                                    // image children alike, so effects land in ar_effect and image
                                    // files in image_fileName_table whichever library holds them.
                                    case "library_images":
                                        Read_library_effects(reader);
                                        break;
                                    case "library_visual_scenes":
                                        Library_visual_scenes lvs = new Library_visual_scenes();
                                        ar_library_visual_scenes.Add(lvs);
                                        lvs.Read(reader);
                                        break;
                                    case "scene":
                                        // A second scene element replaces the first one read.
                                        sceneElement = new Scene();
                                        sceneElement.Read(reader);
                                        break;
                                    default:
                                        DummyRead(reader);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                // Any end tag other than COLLADA's own at this level throws, which
                                // also catches a child reader that returned somewhere other than
                                // its own end tag.
                                if (reader.Name != element_name)
                                    throw new Exception();
                                return;
                        }
                    }
                    // The input ended before the COLLADA end tag.
                    throw new Exception();
                }

                /// <summary>Reads the id, name and effect url of each material element of a library_materials.</summary>
                private static void Read_library_materials(XmlTextReader reader, Library_materials lm)
                {
                    string element_name = reader.Name;
                    bool bEmptyElement = reader.IsEmptyElement;
                    while (reader.MoveToNextAttribute()) ;
                    if (bEmptyElement) return;

                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                if (reader.Name == "material")
                                {
                                    // The material is added to lm before its children are read,
                                    // and its id and name are taken while the reader is still on
                                    // the start tag; GetAttribute gives null for an absent
                                    // attribute.
                                    ColladaMaterial material = new ColladaMaterial();
                                    material.id = reader.GetAttribute("id");
                                    material.name = reader.GetAttribute("name");
                                    lm.ar_material.Add(material);
                                    // The effect the material takes is named by its instance_effect.
                                    int depth = reader.Depth;
                                    // The loop reads the material's descendants until Depth falls
                                    // back to the material's own, which is its end tag. That end
                                    // tag is used up here, so the outer switch never sees it and
                                    // never takes it for the library's end.
                                    bool bEmptyMaterial = reader.IsEmptyElement;
                                    // The empty check comes first so that a self-closing material,
                                    // which has no end tag, reads nothing more; several
                                    // instance_effect children leave the last url.
                                    while (!bEmptyMaterial && reader.Read() && reader.Depth > depth)
                                    {
                                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "instance_effect")
                                        {
                                            material.effectUrl = reader.GetAttribute("url");
                                        }
                                    }
                                }
                                else
                                {
                                    DummyRead(reader);
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (reader.Name != element_name)
                                    throw new Exception();
                                return;
                        }
                    }
                    throw new Exception();
                }

                /// <summary>
                /// Reads the effects of a library_effects, or the file (init_from) of each image of a
                /// library_images.
                /// </summary>
                private void Read_library_effects(XmlTextReader reader)
                {
                    string element_name = reader.Name;
                    // This reader does not walk the attributes, so IsEmptyElement is read while
                    // still on the element and a self-closing library returns at once.
                    if (reader.IsEmptyElement) return;

                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                if (reader.Name == "effect")
                                {
                                    Effect effect = new Effect();
                                    ar_effect.Add(effect);
                                    effect.Read(reader);
                                }
                                else if (reader.Name == "image")
                                {
                                    // An image's init_from is found with the same depth-bounded
                                    // loop as a material's instance_effect; an image without an id
                                    // gives a null key, which Hashtable rejects with an exception.
                                    string id = reader.GetAttribute("id");
                                    int depth = reader.Depth;
                                    bool bEmptyImage = reader.IsEmptyElement;
                                    while (!bEmptyImage && reader.Read() && reader.Depth > depth)
                                    {
                                        if (reader.NodeType == XmlNodeType.Element && reader.Name == "init_from")
                                        {
                                            // The file name is stored trimmed under the image id,
                                            // and a later init_from for the same id, in this image
                                            // or in another library, overwrites it.
                                            image_fileName_table[id] = ReadElementText(reader).Trim();
                                        }
                                    }
                                }
                                else
                                {
                                    DummyRead(reader);
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (reader.Name != element_name)
                                    throw new Exception();
                                return;
                        }
                    }
                    throw new Exception();
                }

                /// <summary>
                /// The model of the visual scene the scene element points at (the first visual
                /// scene when none is named), its nodes linked to their geometries, controllers,
                /// lights and materials. Null when the file has no visual scene.
                /// </summary>
                private Model CreateModel()
                {
                    Visual_scene visualScene = null;
                    // The first visual scene found is the default, and one whose id matches the
                    // scene element's url after a leading '#' replaces it; for example url
                    // "#Scene1" picks the visual scene with id "Scene1". The loop does not stop at
                    // a match, so a later scene with the same id wins.
                    foreach (Library_visual_scenes lvs in ar_library_visual_scenes)
                    {
                        foreach (Visual_scene vs in lvs.ar_visual_scene)
                        {
                            if (visualScene == null)
                            {
                                visualScene = vs;
                            }
                            if (sceneElement != null && sceneElement.instance_visual_scene != null &&
                                sceneElement.instance_visual_scene.url == "#" + vs.id)
                            {
                                visualScene = vs;
                            }
                        }
                    }
                    // A chosen scene with no nodes also gives null, so no Model is built without
                    // nodes.
                    if (visualScene == null || visualScene.ar_node.Count == 0)
                    {
                        return null;
                    }
                    // The face sets of every geometry read become its point and face lists.
                    foreach (Library_geometries lg in ar_library_geometries)
                    {
                        // Every geometry of every library is converted, including ones the chosen
                        // scene never instances.
                        foreach (Geometry geometry in lg.ar_geometry)
                        {
                            if (geometry.mesh != null)
                            {
                                geometry.mesh.ConvertToMeshData();
                            }
                        }
                    }
                    // Each material takes the effect its instance_effect names.
                    foreach (Library_materials lm in ar_library_materials)
                    {
                        foreach (ColladaMaterial material in lm.ar_material)
                        {
                            // The effect search does not stop at a match, so of two effects with
                            // the same id the later one is linked; a material whose url matches
                            // none keeps the effect it already had.
                            foreach (Effect effect in ar_effect)
                            {
                                if ("#" + effect.id == material.effectUrl)
                                {
                                    material.effect = effect;
                                }
                            }
                        }
                    }
                    Model model = new Model();
                    // colladaObj is what BuildComponent receives for each node while the character
                    // is built.
                    model.colladaObj = this;
                    foreach (Node node in visualScene.ar_node)
                    {
                        node.LinkInstanceObject(this);
                        // Only top-level nodes are visited by this loop; SetNodeModel sets the
                        // model on the node and on every descendant by recursion.
                        SetNodeModel(node, model);
                        model.nodes.Add(node);
                    }
                    return model;
                }

                /// <summary>The character of the file's model, or null when the file has no visual scene.</summary>
                public CharacterHolder CreateCharacter(ModelDesigner modelDesigner, ArrayList existingCharacterNames,
                    ref string characterName, AbstractGraphicWindow graphicWindow)
                {
                    Model model = CreateModel();
                    // A null model, from a file without a usable visual scene, is passed on as
                    // null, and ImportCollada then returns false.
                    return model == null ? null : model.CreateCharacter(modelDesigner, existingCharacterNames, ref characterName, graphicWindow);
                }

                private static void SetNodeModel(Node node, Model model)
                {
                    node.model = model;
                    foreach (Node child in node.ar_node)
                    {
                        SetNodeModel(child, model);
                    }
                }

                /// <summary>
                /// The import options form showing the read file: its visual scenes, their node
                /// trees and the number of nodes holding a geometry or a skin controller (models).
                /// </summary>
                public class ImportForm : ColladaImportForm
                {
                    public ImportForm(Collada collada, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                        : base(graphicWindow, parentForm)
                    {
                        // The count covers every visual scene of every library, not only the one
                        // the combo box shows first.
                        int numModels = 0;
                        foreach (Library_visual_scenes lvs in collada.ar_library_visual_scenes)
                        {
                            foreach (Visual_scene vs in lvs.ar_visual_scene)
                            {
                                cmbxScene.Items.Add(vs.name ?? vs.id);
                                foreach (Node node in vs.ar_node)
                                {
                                    numModels += AddNode(tvScene.Nodes, node);
                                }
                            }
                        }
                        if (cmbxScene.Items.Count > 0)
                        {
                            // The first scene is preselected whenever there is one, so the form
                            // does not open on an empty selection.
                            cmbxScene.SelectedIndex = 0;
                        }
                        lblNumbModels.Text = numModels.ToString();
                    }

                    /// <summary>Lists the node and its children; returns how many of them are models.</summary>
                    private static int AddNode(System.Windows.Forms.TreeNodeCollection nodes, Node node)
                    {
                        // The label falls back from name to id to an empty string, so a node with
                        // neither still gets a tree entry.
                        System.Windows.Forms.TreeNode treeNode = nodes.Add(node.name ?? node.id ?? string.Empty);
                        // '+' binds tighter than '>', so the test is (geometries + controllers) >
                        // 0; a node with two geometries and one controller still counts as 1, and
                        // a node with neither adds 0.
                        int numModels = node.ar_instance_geometry.Count + node.ar_instance_controller.Count > 0 ? 1 : 0;
                        foreach (Node child in node.ar_node)
                        {
                            numModels += AddNode(treeNode.Nodes, child);
                        }
                        return numModels;
                    }
                }
            }

            /// <summary>
            /// Reads the .dae file, asks for the import options on it and stores its model in
            /// the library group as a model of the given type, under characterName, which the
            /// caller made unique in the group and selects afterwards. True when it was stored.
            /// </summary>
            public bool ImportCollada(FrontOperationForm parentForm, string fileName, string typeName, System.Data.DataSet dsCharacterList,
                string studioName, string projectName, string groupName, string characterName, ArrayList existingNames)
            {
                // This is reset before Read because reading the asset writes the up axis into this
                // static object; without the reset a previous import's settings would carry over.
                Collada.importMiscInfo = new Collada.ImportMiscInfo();
                Collada collada = new Collada();
                collada.Read(fileName);
                ColladaImportForm form = new Collada.ImportForm(collada, this.graphicWindow, parentForm);
                // Cancelling the form returns false before any character is built, although the
                // file has already been read.
                if (this.graphicWindow.ShowDialog(form) != System.Windows.Forms.DialogResult.OK)
                {
                    return false;
                }
                // These are set after the form closes and before CreateCharacter, which reads
                // flipTextureCoordV from importMiscInfo.
                Collada.importMiscInfo.flipTextureCoordV = form.FlipTextureCoordV;
                Collada.importMiscInfo.usingBindMatrixForInitialPose = form.SkinBindPose;
                // name is a copy that CreateCharacter may replace with the root node's name; the
                // save below is given characterName, so the stored entry keeps the caller's name.
                string name = characterName;
                CharacterHolder characterHolder = collada.CreateCharacter(this.modelDesigner, existingNames, ref name, this.graphicWindow);
                if (characterHolder == null)
                {
                    return false;
                }
                return AnimationStorer.SaveCharacterHolder(dsCharacterList, characterHolder, null, studioName, projectName, groupName, characterName, typeName, -1);
            }
        }
    }
}
