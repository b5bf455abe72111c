/*
 * Reads parts of a COLLADA document with a forward-only XmlTextReader and turns them into editor
 * objects: Asset picks up the up axis, Scene the visual-scene reference and its extra flags, and
 * Library_visual_scenes and Visual_scene build trees of Node objects. Every reader method follows
 * one pattern: note the element name, walk its attributes, return on an empty element, then
 * consume children until the matching end tag. Model.CreateCharacter turns a node list into
 * frames, components, materials and skinning, and converts axes using the up axis that Asset
 * stored in importMiscInfo, so the asset must be read first. AnimationSet binds each channel
 * target to a node in the collada object's visual-scene libraries, so those must be filled before
 * an AnimationSet is built.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

using WPF = System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DevExpress.XtraEditors;
using System.Xml;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            private partial class Collada
            {
                /// <summary>
                /// Keeps no state of its own: it reads the asset element and writes the up axis it
                /// finds into the shared importMiscInfo.
                /// </summary>
                private class Asset
                {
                    /// <summary>
                    /// Expects the reader on the asset start tag and leaves it on the matching end
                    /// tag. Only up_axis is parsed; text directly inside asset is ignored.
                    /// </summary>
                    public void Read(XmlTextReader reader)
                    {
                        // The name and empty flag are taken before the attribute walk, because
                        // once the reader sits on an attribute, Name and IsEmptyElement describe
                        // the attribute instead of the element.
                        string element_name = reader.Name;
                        bool bEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute()) ;
                        // An empty element such as <asset/> has no end tag, so reading on would
                        // consume the parent's content; returning here leaves the next Read to the
                        // caller.
                        if (bEmptyElement) return;
                        // Each Read advances one node. A child start tag goes to a sub-reader that
                        // consumes through its own end tag, so the next Read lands on the
                        // following sibling or on this element's end tag.
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    // Names are compared exactly, so a differently cased tag such
                                    // as Up_Axis is not parsed.
                                    if (reader.Name == "up_axis")
                                    {
                                        ReadAxisUpInfo(reader);
                                    }
                                    else
                                    {
                                        // Other asset children go to DummyRead; nothing from them
                                        // is stored.
                                        DummyRead(reader);
                                    }
                                    break;
                                case XmlNodeType.EndElement:
                                    // An end tag seen here must close this element; any other name
                                    // means the nesting is out of step, and the parse aborts with
                                    // an exception.
                                    if (reader.Name != element_name)
                                        throw new Exception();
                                    return;
                                case XmlNodeType.Text:
                                    break;
                            }
                        }
                        // Read returned false, so the input ran out before the closing tag; that
                        // is treated as malformed input.
                        throw new Exception();
                    }

                    /// <summary>
                    /// Parses the text of up_axis. Child elements inside it go to DummyRead, and
                    /// each text node overwrites the stored axis, so the last one wins.
                    /// </summary>
                    private void ReadAxisUpInfo(XmlTextReader reader)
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
                                    string nameSub = reader.Name;
                                    DummyRead(reader);
                                    break;
                                case XmlNodeType.Text:
                                    // Starts from Y_UP so text that matches no enum member still
                                    // yields Y_UP. The comparisons ignore case against the member
                                    // names, so "z_up" gives Z_UP, while "Z-UP" or " Z_UP " with
                                    // surrounding spaces falls back to Y_UP because the text is
                                    // not trimmed.
                                    UpAxisType type = UpAxisType.Y_UP;
                                    if (string.Compare(UpAxisType.X_UP.ToString(), reader.Value, true) ==
                                        0)
                                    {
                                        type = UpAxisType.X_UP;
                                    }
                                    else if (string.Compare(UpAxisType.Y_UP.ToString(), reader.Value, true) ==
                                             0)
                                    {
                                        type = UpAxisType.Y_UP;
                                    }
                                    else if (string.Compare(UpAxisType.Z_UP.ToString(), reader.Value, true) ==
                                             0)
                                    {
                                        type = UpAxisType.Z_UP;
                                    }

                                    // Written to shared state rather than to this Asset;
                                    // CreateCharacter reads it when it calls GetConvertMatrix, so
                                    // the asset must be parsed before the model is converted.
                                    importMiscInfo.upAxisType = type;
                                    break;
                                case XmlNodeType.EndElement:
                                    if (reader.Name != element_name)
                                        throw new Exception();
                                    return;
                            }
                        }
                        throw new Exception();
                    }



                }

                /// <summary>
                /// Holds what the scene element says: the instance_visual_scene reference plus the
                /// scene_file and scene_mode values found under extra/technique.
                /// </summary>
                private class Scene
                {
                    private ArrayList ar_instance_physics_scene = new ArrayList();
                    /// <summary>
                    /// Stays null when the scene has no instance_visual_scene child; with several,
                    /// each new one replaces the previous, so the last wins.
                    /// </summary>
                    public Instance_visual_scene instance_visual_scene = null;
                    /// <summary>
                    /// False unless a scene_file element is read whose text equals TRUE in any
                    /// case.
                    /// </summary>
                    public bool scene_file;
                    /// <summary>
                    /// Null unless a scene_mode text node is read.
                    /// </summary>
                    public string sceneMode;
                    public void Read(XmlTextReader reader)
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
                                    switch (reader.Name)
                                    {
                                        case "instance_visual_scene":
                                            instance_visual_scene = new Collada.Instance_visual_scene();
                                            // Read consumes the child through its end tag, which
                                            // keeps this loop in step with the document.
                                            instance_visual_scene.Read(reader);
                                            break;

                                        case "extra":
                                            // The extra branch is walked through technique down to
                                            // the scaling flag, scene_file and scene_mode; other
                                            // extra content goes to DummyRead.
                                            ReadAnimationScalingStyleInfo1(reader);
                                            break;

                                        default:
                                            DummyRead(reader);
                                            break;
                                    }
                                    break;
                                case XmlNodeType.EndElement:
                                    if (reader.Name != element_name)
                                        throw new Exception();
                                    return;
                                case XmlNodeType.Text:
                                    break;
                            }
                        }
                        throw new Exception();
                    }

                    /// <summary>
                    /// Handles one extra element. Each technique child is parsed, so several
                    /// techniques can each set the flags, with later ones overwriting earlier
                    /// values.
                    /// </summary>
                    private void ReadAnimationScalingStyleInfo1(XmlTextReader reader)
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
                                    if (reader.Name == "technique")
                                    {
                                        // Exact name match; any other child of extra goes to
                                        // DummyRead.
                                        ReadAnimationScalingStyleInfo2(reader);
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
                                case XmlNodeType.Text:
                                    break;
                            }
                        }
                        throw new Exception();
                    }

                    /// <summary>
                    /// Dispatches the known children of a technique. Names are compared exactly, so
                    /// case variants such as Scene_File go to DummyRead.
                    /// </summary>
                    private void ReadAnimationScalingStyleInfo2(XmlTextReader reader)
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
                                    switch (reader.Name)
                                    {
                                        case "independent_animation_scaling":
                                            ReadAnimationScalingStyleInfo3(reader);
                                            break;

                                        case "scene_file":
                                            // Sets the Scene's own scene_file field, unlike the
                                            // scaling flag, which is shared state.
                                            Read_scene_file(reader);
                                            break;
                                        case "scene_mode":
                                            Read_scene_mode(reader);
                                            break;

                                        default:
                                            DummyRead(reader);
                                            break;
                                    }
                                    break;
                                case XmlNodeType.EndElement:
                                    if (reader.Name != element_name)
                                        throw new Exception();
                                    return;
                                case XmlNodeType.Text:
                                    break;
                            }
                        }
                        throw new Exception();
                    }

                    /// <summary>
                    /// Sets the shared traditionalAnimationScaling flag from
                    /// independent_animation_scaling with the meaning inverted: TRUE in any case
                    /// turns traditional scaling off, and any other text, including "1" or "yes",
                    /// turns it on. An empty element leaves the flag unchanged.
                    /// </summary>
                    private void ReadAnimationScalingStyleInfo3(XmlTextReader reader)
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
                                    string nameSub = reader.Name;
                                    DummyRead(reader);
                                    break;
                                case XmlNodeType.Text:
                                    if (string.Compare("TRUE", reader.Value, true) == 0)
                                    {
                                        // Independent scaling requested, so traditional scaling is
                                        // switched off.
                                        traditionalAnimationScaling = false;
                                    }
                                    else
                                    {
                                        traditionalAnimationScaling = true;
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
                    /// Stores whether the scene_file text equals TRUE ignoring case: "true" gives
                    /// true, while "1" or " TRUE " with spaces gives false. An empty element leaves
                    /// the field as it was.
                    /// </summary>
                    private void Read_scene_file(XmlTextReader reader)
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
                                    string nameSub = reader.Name;
                                    DummyRead(reader);
                                    break;
                                case XmlNodeType.Text:
                                    scene_file = (string.Compare("TRUE", reader.Value, true) == 0);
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
                    /// Keeps the scene_mode text exactly as read, spaces included; when child
                    /// elements split the text into several nodes, the last one is kept.
                    /// </summary>
                    private void Read_scene_mode(XmlTextReader reader)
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
                                    string nameSub = reader.Name;
                                    DummyRead(reader);
                                    break;
                                case XmlNodeType.Text:
                                    sceneMode = reader.Value;
                                    break;
                                case XmlNodeType.EndElement:
                                    if (reader.Name != element_name)
                                        throw new Exception();
                                    return;
                            }
                        }
                        throw new Exception();
                    }
                }

                /// <summary>
                /// Records the attributes of instance_visual_scene; url is the only one exposed,
                /// and child elements go to DummyRead.
                /// </summary>
                private class Instance_visual_scene
                {
                    private string name;
                    private string sid;
                    /// <summary>
                    /// Null when the element carries no url attribute.
                    /// </summary>
                    public string url;

                    public void Read(XmlTextReader reader)
                    {
                        string element_name = reader.Name;
                        bool bEmptyElement = reader.IsEmptyElement;
                        // Unlike the plain pattern, attributes are read here. Unknown attribute
                        // names are passed over, and the walk ends on the last attribute before
                        // the empty check.
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "name")
                            {
                                name = reader.Value;
                            }
                            else if (reader.Name == "sid")
                            {
                                sid = reader.Value;
                            }
                            else if (reader.Name == "url")
                            {
                                url = reader.Value;
                            }
                        }
                        if (bEmptyElement) return;

                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    string nameSub = reader.Name;
                                    DummyRead(reader);
                                    break;
                                case XmlNodeType.EndElement:
                                    if (reader.Name != element_name)
                                        throw new Exception();
                                    return;
                                case XmlNodeType.Text:
                                    break;
                            }
                        }
                        throw new Exception();
                    }
                }

                /// <summary>
                /// Collects the visual_scene elements of one library, in document order;
                /// AnimationSet searches these lists when it binds channels.
                /// </summary>
                private class Library_visual_scenes
                {
                    private string name;
                    private string id;
                    /// <summary>
                    /// Filled by Read only; other child elements of the library are not kept.
                    /// </summary>
                    public ArrayList ar_visual_scene = new ArrayList();

                    public void Read(XmlTextReader reader)
                    {
                        string element_name = reader.Name;
                        bool bEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "name")
                            {
                                name = reader.Value;
                            }
                            else if (reader.Name == "id")
                            {
                                id = reader.Value;
                            }
                        }
                        if (bEmptyElement) return;

                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    if (reader.Name == "visual_scene")
                                    {
                                        // The scene is added before it is read, so the list
                                        // follows document order; if Read throws, the exception
                                        // leaves the whole library parse.
                                        Visual_scene vs = new Visual_scene();
                                        ar_visual_scene.Add(vs);
                                        vs.Read(reader);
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
                                case XmlNodeType.Text:
                                    break;
                            }
                        }
                        throw new Exception();
                    }
                }

                /// <summary>
                /// Holds one visual_scene: its name and id attributes and its top-level node
                /// elements.
                /// </summary>
                private class Visual_scene
                {
                    public string name;
                    public string id;
                    /// <summary>
                    /// Top-level nodes in document order; AnimationSet walks this list when it
                    /// searches for channel targets.
                    /// </summary>
                    public ArrayList ar_node = new ArrayList();

                    public void Read(XmlTextReader reader)
                    {
                        string element_name = reader.Name;
                        bool bEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "name")
                            {
                                name = reader.Value;
                            }
                            else if (reader.Name == "id")
                            {
                                id = reader.Value;
                            }
                        }
                        if (bEmptyElement) return;

                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    if (reader.Name == "node")
                                    {
                                        // Top-level nodes are created with a null argument and
                                        // added before being read, keeping ar_node in document
                                        // order.
                                        Node n = new Node(null);
                                        ar_node.Add(n);
                                        n.Read(reader);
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
                                case XmlNodeType.Text:
                                    break;
                            }
                        }
                        throw new Exception();
                    }
                }

                private partial class Node
                {
                    public Node parentNode = null;
                    public Model model = null;
                    public bool generalFlag = false;

                    /// <summary>
                    /// CreateCharacter names each frame from name, falling back to id when name is
                    /// null or empty.
                    /// </summary>
                    public string name;
                    public string id;
                    public string sid;

                    private string[] layerNames;
                    private ArrayList[] vertexMappings;

                }

                private partial class Model
                {
                    /// <summary>
                    /// Builds a CharacterHolder from this model's node list. It picks a unique
                    /// character name, creates materials, builds one frame per node along with that
                    /// node's component, applies skinning once every frame exists, gives frames and
                    /// components unique names, flips V if asked, converts axes and handedness, and
                    /// finally moves the root transform into baseMatrix. Any exception inside
                    /// returns null, with the message shown only when the window is in debug mode.
                    /// </summary>
                    public CharacterHolder CreateCharacter(
                            ModelDesigner modelDesigner,
                            ArrayList existingCharacterNames, ref string characterName,
                            AbstractGraphicWindow graphicWindow)
                    {
                        try
                        {
                            // characterName changes only when the first node has a name that is
                            // not blank after trimming; otherwise the caller's value is kept.
                            // Example: a first node named " Body " yields "Body", passed through
                            // GetUniqueName against existingCharacterNames.
                            if (nodes.Count > 0)
                            {
                                Node rootNode = (Node)nodes[0];
                                if (rootNode.name != null)
                                {
                                    if (rootNode.name.Trim() != string.Empty)
                                    {
                                        characterName =
                                            My3DUtil.GetUniqueName(existingCharacterNames, rootNode.name.Trim());
                                    }
                                }
                            }
                            // Always true here; handed to DoCommonImportTask below.
                            bool bConvertRHToLH = true;

                            //character creating:
                            ArrayList ar_skinMaterial;
                            Hashtable symbol_skinMaterial_table;
                            // ar_skinMaterial lists the materials added to the holder;
                            // symbol_skinMaterial_table is keyed by material symbol and goes to
                            // every BuildComponent call.
                            CreateMaterials(graphicWindow, out ar_skinMaterial, out symbol_skinMaterial_table);
                            // Ignore materials in file: every material of the file is the default material.
                            if (importMiscInfo.ignoreMaterialsInFile)
                            {
                                // Looked up in the designer's material library, so the character
                                // uses one shared default material in place of the file's
                                // materials.
                                SkinMaterial defaultMaterial = CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
                                ar_skinMaterial = new ArrayList(new object[] { defaultMaterial });
                                // The keys are copied first because assigning through the indexer
                                // while enumerating the Hashtable's own Keys collection changes
                                // its version and makes the enumerator throw.
                                foreach (object symbol in new ArrayList(symbol_skinMaterial_table.Keys))
                                {
                                    symbol_skinMaterial_table[symbol] = defaultMaterial;
                                }
                            }

                            // A fresh GUID string is passed on each call, so two imports of the
                            // same file get distinct values.
                            Character character = new StandardCharacter(-1, -1, null, false,
                                characterName, null, null, Guid.NewGuid().ToString(), false, null, null,
                                graphicWindow);

                            CharacterHolder characterHolder = new CharacterHolder(modelDesigner);
                            // The character is attached before the materials and hierarchy, since
                            // frames and components below refer to
                            // characterHolder.CharacterObject.
                            characterHolder.CharacterObject = character;
                            foreach (SkinMaterial skinMaterial in ar_skinMaterial)
                            {
                                characterHolder.AddMaterial(skinMaterial);
                            }


                            character.genericName = null; //because it is a new model.
                            character.isInModeling = true;
                            character.boneVisible = true;

                            // A new root is made unless there is exactly one top-level node. With
                            // zero or several nodes, a Bone_Root frame with identity matrices
                            // parents them all; with one, that node becomes the root frame itself.
                            bool isRootFrameNew = (nodes.Count == 1 ? false : true);
                            // Stored on the model so later steps can tell which root case was
                            // used.
                            this.isRootFrameNew = isRootFrameNew;

                            // Maps each frame to its source node. The synthetic Bone_Root maps to
                            // null, which the skinning and naming loops skip, so it keeps the name
                            // Bone_Root.
                            Hashtable frame_node_Table = new Hashtable();

                            if (isRootFrameNew)
                            {
                                character.frameRoot = new FrameDerived();
                                character.frameRoot.TransformationMatrix = Matrix.Identity;
                                character.frameRoot.TransformMatrixPrev = Matrix.Identity;
                                character.frameRoot.Name = "Bone_Root";
                                character.frameRoot.character = character;

                                frame_node_Table.Add(character.frameRoot, null);

                                // With zero nodes this adds nothing, leaving a character with only
                                // the root frame.
                                GrowCharacterHierarchy(graphicWindow, frame_node_Table, node_frame_Table,
                                                   characterHolder,
                                                   character.frameRoot, nodes, symbol_skinMaterial_table);
                            }
                            else
                            {
                                // The single node's matrix goes onto the root frame, its component
                                // is built on that frame, and only its children are grown below
                                // it.
                                Node rootNode = (Node)nodes[0];
                                character.frameRoot = new FrameDerived();
                                character.frameRoot.TransformationMatrix = rootNode.Matrix;
                                character.frameRoot.TransformMatrixPrev = rootNode.Matrix;
                                character.frameRoot.character = character;

                                frame_node_Table.Add(character.frameRoot, rootNode);
                                // node_frame_Table belongs to the model and is shared with
                                // BuildSkinning and UpdateCharacterHolderFrameMatricesFromNodes;
                                // Hashtable.Add throws if the node is already in it.
                                node_frame_Table.Add(rootNode, character.frameRoot);

                                rootNode.BuildComponent((BaseGraphicWindow)graphicWindow, this, characterHolder,
                                                    character.frameRoot, colladaObj, symbol_skinMaterial_table);

                                // Only rootNode.ar_node is passed, so the root node is not given a
                                // second frame.
                                GrowCharacterHierarchy(graphicWindow, frame_node_Table, node_frame_Table,
                                                   characterHolder,
                                                   character.frameRoot, rootNode.ar_node, symbol_skinMaterial_table);
                            }




                            // Skinning runs only now because BuildSkinning receives
                            // node_frame_Table, which holds every node only once the whole
                            // hierarchy is built. A frame's component is the first one in the
                            // holder whose frame is that frame.
                            foreach (FrameDerived frame in frame_node_Table.Keys)
                            {
                                Node curNode = (Node)frame_node_Table[frame];
                                if (curNode == null) continue;

                                //Get component from node.
                                BaseComponent comp = null;
                                foreach (BaseComponent component in characterHolder.components)
                                {
                                    if (component.frame == frame)
                                    {
                                        comp = component;
                                        break;
                                    }
                                }
                                // Frames with no component, or with a component holding no
                                // vertices, are skipped.
                                if (comp == null || comp.totalNumVertexs <= 0) continue;

                                // In normal mode a skinning error is ignored and the loop moves
                                // on. In debug mode the error is shown, and a bare Exception is
                                // thrown, which the outer catch shows again before returning null.
                                try
                                {
                                    curNode.BuildSkinning(comp, node_frame_Table, skinedFrames);
                                }
                                catch (Exception ex)
                                {
                                    if (graphicWindow.Debuging)
                                    {
                                        MessageBox.Show(ex.ToString());
                                        throw new Exception();
                                    }
                                }
                            }

                            // Names are assigned in the order the Hashtable enumerates its keys,
                            // not in node order, so which of two same-named frames gets which name
                            // can differ from the document order.
                            ArrayList ar_frameNames = new ArrayList();
                            foreach (FrameDerived frame in frame_node_Table.Keys)
                            {
                                Node curNode = (Node)frame_node_Table[frame];
                                if (curNode == null)
                                {
                                    continue;
                                }



                                // Falls back from name to id to Bone_01. A name of only spaces is
                                // not empty, so it skips the id fallback and becomes "b" after
                                // trimming: name "   " with id "Hip" gives "b", not "Hip".
                                string temp = curNode.name;
                                if (temp == null || temp == string.Empty)
                                {
                                    temp = curNode.id;
                                }
                                if (temp == null || temp == string.Empty)
                                {
                                    temp = "Bone_01";
                                }
                                temp = temp.Trim();
                                if (temp == string.Empty || temp == null)
                                {
                                    temp = "b";
                                }
                                temp = My3DUtil.GetUniqueName(ar_frameNames, temp);
                                ar_frameNames.Add(temp);
                                frame.Name = temp;

                            }

                            // Component names get the same treatment: trimmed, blank replaced by
                            // "c", then passed through GetUniqueName with the names already
                            // accepted, in holder order.
                            ArrayList ar_compNames = new ArrayList();
                            foreach (BaseComponent comp in characterHolder.components)
                            {
                                comp.Name = comp.Name.Trim();
                                if (comp.Name == string.Empty || comp.Name == null)
                                {
                                    comp.Name = "c";
                                }

                                comp.Name = My3DUtil.GetUniqueName(ar_compNames, comp.Name);
                                ar_compNames.Add(comp.Name);
                            }



                            //in Collada:
                            if (importMiscInfo.flipTextureCoordV)
                            {
                                // Replaces v with 1 - v in every attaching group of every vertex,
                                // so 0.25 becomes 0.75. Group 0 lives in attachingGroup0 and group
                                // i in attachingGroupsExtended[i - 1], and numAttachingGroups
                                // gives the count.
                                foreach (Component component in characterHolder.components)
                                {
                                    foreach (BaseVertex baseVert in component.ar_Vertexs)
                                    {
                                        // The per-vertex entry is reached through
                                        // baseVert.component and vertexIndexInArray, not through
                                        // the loop's component variable.
                                        int j = baseVert.component.ar_VertexAttachingGroupInfos[
                                                baseVert.vertexIndexInArray].numAttachingGroups;
                                        for (int i = 0; i < j; i++)
                                        {
                                            if (i == 0)
                                            {
                                                baseVert.component.ar_VertexAttachingGroupInfos[
                                                    baseVert.vertexIndexInArray].attachingGroup0.v =
                                                    1 -
                                                    baseVert.component.ar_VertexAttachingGroupInfos[
                                                        baseVert.vertexIndexInArray].attachingGroup0.v;
                                            }
                                            else
                                            {
                                                baseVert.component.ar_VertexAttachingGroupInfos[
                                                    baseVert.vertexIndexInArray].attachingGroupsExtended[
                                                    i - 1].v =
                                                    1 -
                                                    baseVert.component.ar_VertexAttachingGroupInfos[
                                                        baseVert.vertexIndexInArray].attachingGroupsExtended[
                                                        i - 1].v;
                                            }
                                        }
                                    }
                                }
                            }

                            //in Collada:
                            foreach (FrameDerived frame in frame_node_Table.Keys)
                            {
                                // Snapshot taken before DoCommonImportTask and the root
                                // normalisation below, so the table holds each frame's
                                // transformPrev before conversion, the synthetic root included.
                                frame_originalMatrix_table[frame] = frame.transformPrev;
                            }



                            // Built from the up axis that ReadAxisUpInfo stored; text that matched
                            // no axis name gave Y_UP.
                            Matrix convertMatrix = GetConvertMatrix(importMiscInfo.upAxisType);


                            // The conversion goes into the frames and the points whether or not the
                            // root frame is new: taken on by a one-node file's own root, it left the
                            // points unflipped under the reversed polygons (the file came in inside out).
                            new ModelFormatConverterTopLayer((BaseGraphicWindow)graphicWindow).DoCommonImportTask(characterHolder, bConvertRHToLH, convertMatrix,
                                               true, false);

                            // Custom normals are set up only when the holder renders sharp or soft
                            // edges.
                            if (characterHolder.renderInSharpEdges || characterHolder.renderInSoftEdges)
                            {
                                foreach (Component component in characterHolder.components)
                                {
                                    component.SetUpCustomNormals();
                                }
                            }

                            // Combined matrices must be current before the root's combined matrix
                            // is split below.
                            characterHolder.CharacterObject.UpdateFrameMatrices();

                            {
                                Vector3 vScale = new Vector3();
                                {
                                    // NormalizeMatrix fills vScale by reference and returns the
                                    // matrix kept as baseMatrix; the pair replaces the root
                                    // frame's own transform.
                                    Matrix mat = My3DUtil.NormalizeMatrix(
                                        characterHolder.CharacterObject.frameRoot.CombinedTransformationMatrix,
                                        ref vScale);
                                    characterHolder.CharacterObject.vScaleInternal = vScale;
                                    characterHolder.CharacterObject.baseMatrix = mat;

                                    // The root frame is reset to identity because its transform
                                    // now lives in baseMatrix and vScaleInternal; the second
                                    // UpdateFrameMatrices recomputes every combined matrix from
                                    // the identity root.
                                    characterHolder.CharacterObject.frameRoot.TransformationMatrix = Matrix.Identity;
                                    characterHolder.CharacterObject.frameRoot.TransformMatrixPrev = Matrix.Identity;

                                    characterHolder.CharacterObject.UpdateFrameMatrices();
                                }

                                return characterHolder;
                            }
                        }
                        catch (Exception ex)
                        {
                            if (graphicWindow.Debuging)
                            {
                                System.Windows.Forms.MessageBox.Show(ex.ToString());
                            }
                            // Any failure, including a rethrown skinning error, yields null, so
                            // callers must check the result.
                            return null;
                        }
                    }

                    /// <summary>
                    /// Forwards its arguments unchanged to GrowCharacterHierarchy_New.
                    /// </summary>
                    void GrowCharacterHierarchy(
                        AbstractGraphicWindow graphicWindow,
                        Hashtable frame_node_Table,
                        Hashtable node_frame_Table,
                        BaseCharacterHolder characterHolder,
                        FrameDerived frameParent,
                        ArrayList nodes,
                        Hashtable symbol_skinMaterial_table)
                    {
                        GrowCharacterHierarchy_New(graphicWindow,
                            frame_node_Table, node_frame_Table,
                                    characterHolder, frameParent, nodes, symbol_skinMaterial_table);
                    }

                    /// <summary>
                    /// Builds frames breadth-first, one tree level per pass: ar_current holds a
                    /// level's nodes, and ar_nextParents holds, at the same index, the frame each
                    /// one hangs under. Example: nodes [A, B] where A has child C; pass one builds
                    /// frames for A and B under frameParent, and pass two builds C's frame under
                    /// A's. The loop ends on a level with no children, and the caller's list is
                    /// only read.
                    /// </summary>
                    void GrowCharacterHierarchy_New(
                        AbstractGraphicWindow graphicWindow,
                        Hashtable frame_node_Table,
                        Hashtable node_frame_Table,
                        BaseCharacterHolder characterHolder,
                        FrameDerived frameParent,
                        ArrayList nodes,
                        Hashtable symbol_skinMaterial_table)
                    {
                        ArrayList ar_current = nodes;
                        ArrayList ar_nextParents = new ArrayList();
                        // Every top-level node gets the given parent frame, keeping the two lists
                        // index-aligned.
                        foreach (Node node in ar_current)
                        {
                            FrameDerived frameParent2 = frameParent;
                            ar_nextParents.Add(frameParent2);
                        }
                        while (ar_current.Count > 0)
                        {
                            ArrayList ar_next = new ArrayList();
                            ArrayList ar_nextParents2 = new ArrayList();

                            for (int i = 0; i < ar_current.Count; i++)
                            {
                                Node node = (Node)ar_current[i];
                                FrameDerived frameParent2 = (FrameDerived)ar_nextParents[i];

                                FrameDerived frame2 = new FrameDerived();
                                // Both the current and the previous transform start as the node's
                                // matrix.
                                frame2.TransformationMatrix = frame2.TransformMatrixPrev = node.Matrix;
                                frame2.character = characterHolder.CharacterObject;
                                frame2.parentFrame = frameParent2;
                                FrameDerived.AppendChild(frameParent2, frame2);

                                // Both tables use Hashtable.Add, so a Node object reached twice
                                // throws ArgumentException, which CreateCharacter's catch turns
                                // into a null result.
                                frame_node_Table.Add(frame2, node);
                                node_frame_Table.Add(node, frame2);

                                // Each node's component is built on its new frame right away;
                                // skinning waits until every frame exists.
                                node.BuildComponent((BaseGraphicWindow)graphicWindow, this, characterHolder, frame2, colladaObj,
                                                    symbol_skinMaterial_table);

                                // Children are queued with this node's frame as their parent, at
                                // matching indices.
                                foreach (Node node2 in node.ar_node)
                                {
                                    ar_next.Add(node2);
                                    ar_nextParents2.Add(frame2);
                                }
                            }

                            ar_current = ar_next;
                            ar_nextParents = ar_nextParents2;
                        }
                    }

                    /// <summary>
                    /// Copies every node's current matrix and animation scale back onto its frame,
                    /// walking each top-level node's subtree depth-first; does nothing when
                    /// characterHolder is null.
                    /// </summary>
                    public void UpdateCharacterHolderFrameMatricesFromNodes()
                    {
                        if (characterHolder != null)
                        {
                            foreach (Node node in nodes)
                            {
                                UpdateCharacterHolderFrameMatricesFromNodes(node);
                            }
                        }
                    }

                    private void UpdateCharacterHolderFrameMatricesFromNodes(Node node)
                    {
                        // A node with no frame in node_frame_Table is left alone, but its children
                        // are still visited.
                        FrameDerived frame = (FrameDerived)node_frame_Table[node];
                        if (frame != null)
                        {
                            // Both the current and the previous transform take the node's matrix,
                            // and vScale takes vScaleAnimation.
                            frame.TransformationMatrix = frame.TransformMatrixPrev = node.Matrix;
                            frame.vScale = node.vScaleAnimation;
                        }
                        foreach (Node node2 in node.ar_node)
                        {
                            UpdateCharacterHolderFrameMatricesFromNodes(node2);
                        }
                    }

                    /// <summary>
                    /// Pairs each frame of the built character with the same-named frame of the
                    /// animation character, and records the built frame's current
                    /// TransformationMatrix keyed by that animation frame. The pairing depends on
                    /// the unique frame names CreateCharacter assigns, and characterHolder must be
                    /// set, since it is dereferenced here.
                    /// </summary>
                    public void SetAnimationCharacter(Character character)
                    {
                        aniCharacter = character;

                        foreach (FrameDerived frame in characterHolder.CharacterObject.allFrames)
                        {
                            FrameDerived aniFrame = (FrameDerived)aniCharacter.GetFrame(frame.Name);
                            frame_aniFrame_table[frame] = aniFrame;
                            // Records the matrix at the time of this call, so later changes to the
                            // built frame do not alter it.
                            aniFrame_originalMatrix_table[aniFrame] = frame.TransformationMatrix;
                        }
                    }
                }

                /// <summary>
                /// Gathers the animations of one set and, at construction, binds each channel's
                /// target string to a node and transform object in the collada object's visual
                /// scenes.
                /// </summary>
                private class AnimationSet
                {
                    Collada collada = null;
                    public string name = null;
                    public Animation animation = null;
                    public int scaleToLength = 0;
                    public ArrayList animations = new ArrayList();
                    public ArrayList models = new ArrayList();
                    public float animationLength = -1;
                    /// <summary>
                    /// animations must not be null, since the binding loop enumerates it; animation
                    /// may be null, leaving name null.
                    /// </summary>
                    public AnimationSet(Collada collada, Animation animation, ArrayList animations)
                    {
                        this.collada = collada;
                        this.animation = animation;
                        this.animations = animations;

                        if (this.animation != null)
                        {
                            // Falls back to the animation's id when its name is null or empty.
                            name = this.animation.name;
                            if (name == null || name == string.Empty)
                            {
                                name = this.animation.id;
                            }
                        }
                        //Build animation targets.
                        foreach (Animation anim in this.animations)
                        {
                            foreach (Channel chan in anim.ar_channel)
                            {
                                // Channels with a null or empty target are left unbound.
                                if (chan.target != null && chan.target != string.Empty)
                                {
                                    string nodePath = null;
                                    string animProperty = null;
                                    string componentProperty = null;
                                    // A fresh list per channel, so each channel owns its own
                                    // indices.
                                    ArrayList compIndices = new ArrayList();

                                    //search node
                                    int pathIndex = chan.target.IndexOf('/');
                                    // The target splits at the first '/': "Bone1/translate.X"
                                    // gives node path "Bone1" and property path "translate.X".
                                    // Without a '/', or with '/' as the last character, nodePath
                                    // stays null and the channel is not bound below.
                                    string propertyPath = chan.target;
                                    if (pathIndex > -1 && pathIndex < chan.target.Length - 1)
                                    {
                                        nodePath = chan.target.Substring(0, pathIndex);
                                        propertyPath = chan.target.Substring(pathIndex + 1,
                                            chan.target.Length - pathIndex - 1);
                                    }
                                    //search property.
                                    int propertyIndex = propertyPath.LastIndexOf('.');
                                    // This bound is checked against propertyPath. A '.' at the end
                                    // of propertyPath fails the check and falls to the parsing below.
                                    if (propertyIndex > -1 && propertyIndex < propertyPath.Length - 1)
                                    {
                                        // Dot form splits at the last '.': "translate.X" gives
                                        // animProperty "translate" and componentProperty "X", with
                                        // no indices.
                                        animProperty = propertyPath.Substring(0, propertyIndex);
                                        componentProperty = propertyPath.Substring(propertyIndex + 1,
                                            propertyPath.Length - propertyIndex - 1);
                                    }
                                    else
                                    {
                                        // Parenthesis form: characters up to the first space or
                                        // '(' form the property, and each parenthesised integer
                                        // after it is collected. Example: "transform(3)(2)" gives
                                        // animProperty "transform" and indices [3, 2]; "matrix
                                        // (0)" gives "matrix" and [0]. componentProperty stays
                                        // null.
                                        animProperty = string.Empty;

                                        bool propertyEnd = false;
                                        bool parenthTagStart = false;
                                        string str = string.Empty;
                                        for (int i = 0; i < propertyPath.Length; i++)
                                        {
                                            if (!propertyEnd)
                                            {
                                                if (propertyPath[i] == ' ' || propertyPath[i] == '(')
                                                {
                                                    propertyEnd = true;
                                                    if (propertyPath[i] == '(')
                                                    {
                                                        parenthTagStart = true;
                                                    }
                                                }
                                                else
                                                {
                                                    animProperty = animProperty + propertyPath[i];
                                                }
                                            }
                                            else
                                            {
                                                // After the property, '(' starts a new number and
                                                // ')' closes it; characters outside parentheses are
                                                // ignored.
                                                if (propertyPath[i] == '(' || propertyPath[i] == ')')
                                                {
                                                    if (propertyPath[i] == '(')
                                                    {
                                                        parenthTagStart = true;
                                                        str = string.Empty;
                                                    }
                                                    else if (parenthTagStart)
                                                    {
                                                        try
                                                        {
                                                            // Text that is not an integer, such as "(x)", is
                                                            // dropped silently, so that index is simply missing
                                                            // from the list.
                                                            int compIndex = int.Parse(str);
                                                            compIndices.Add(compIndex);
                                                        }
                                                        catch
                                                        {;
                                                        }
                                                        parenthTagStart = false;
                                                        str = string.Empty;
                                                    }
                                                }
                                                else if (parenthTagStart == true)
                                                {
                                                    str = str + propertyPath[i];
                                                }
                                            }
                                        }
                                    }

                                    // Only channels with both a node path and a non-empty property
                                    // are searched.
                                    if (nodePath != null && animProperty != null && animProperty != string.Empty)
                                    {
                                        Node node = null;
                                        TransformObject toChan = null;
                                        //search in all.
                                        foreach (Library_visual_scenes lib_scene in collada.ar_library_visual_scenes)
                                        {
                                            foreach (Visual_scene vs in lib_scene.ar_visual_scene)
                                            {
                                                foreach (Node node2 in vs.ar_node)
                                                {
                                                    node2.SearchNode(nodePath, animProperty, ref node, ref toChan);
                                                    if (node != null)
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (node != null)
                                                {
                                                    break;
                                                }
                                            }
                                            if (node != null)
                                            {
                                                break;
                                            }

                                        }

                                        // These fields are set even when no node was found,
                                        // leaving node and transformObject null.
                                        chan.node = node;
                                        chan.transformObject = toChan;
                                        chan.outputTarget = componentProperty;
                                        chan.outputTargetIndices = compIndices;
                                    }
                                }
                            }
                        }
                    }

                    /// <summary>
                    /// Drops the source arrays of the main animation and of every listed animation;
                    /// the channel bindings made in the constructor stay in place.
                    /// </summary>
                    public void Clear()
                    {
                        if (animation != null)
                        {
                            animation.ar_source = null;
                        }

                        if (animations != null)
                        {
                            foreach (Animation anim in animations)
                            {
                                anim.ar_source = null;
                            }
                        }
                    }
                }
            }
        }
    }
}
