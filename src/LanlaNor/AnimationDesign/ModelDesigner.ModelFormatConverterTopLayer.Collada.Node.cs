/*
 * Loads one COLLADA scene node and its subtree from XML, then prepares it for conversion into a
 * model. Read fills the node's attributes, transform list, instance lists and child nodes,
 * recursing into nested nodes. LinkInstanceObject then resolves each instance's "#id" url against
 * the library lists of the Collada object, so those lists must already be filled. CreateMaterials
 * relies on those links to build or reuse skin materials and to map mesh polygon group names onto
 * the model's groups. Both later passes recurse through ar_node and share their tables across the
 * whole tree, while Clone copies a subtree and GetLeadNode climbs to its root.
 */
using System;
using System.Xml;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace LanlaNor.AnimationDesign {
    public partial class ModelDesigner : IVertexSelector {
        public partial class ModelFormatConverterTopLayer {
            #region Collada
            partial class Collada {
                #region Node
                partial class Node {
                    #region fields
                    #region private fields
                    /// <summary>
                    /// Stays NODE unless Read finds a type attribute equal to JOINT, compared
                    /// case-insensitively after trimming.
                    /// </summary>
                    NodeType nodeType = NodeType.NODE;
                    /// <summary>
                    /// Holds transform elements in the order they appear in the document; Matrix
                    /// and vScaleAnimation both read this order, so insertion order matters.
                    /// </summary>
                    ArrayList ar_TransformObjects = new ArrayList();
                    ArrayList ar_instance_camera = new ArrayList();
                    /// <summary>
                    /// Read fills each list in document order, one entry per matching child
                    /// element, and adds the entry before that entry reads itself;
                    /// LinkInstanceObject later attaches library objects to the instance entries.
                    /// </summary>
                    public ArrayList ar_instance_controller = new ArrayList();
                    public ArrayList ar_instance_geometry = new ArrayList();
                    public ArrayList ar_instance_node = new ArrayList();
                    public ArrayList ar_instance_light = new ArrayList();
                    /// <summary>
                    /// Child nodes; LinkInstanceObject and CreateMaterials recurse through this
                    /// list, and Clone rebuilds it one level at a time.
                    /// </summary>
                    public ArrayList ar_node = new ArrayList();
                    #endregion ends private fields
                    #endregion ends fields
                    #region constructor
                    /// <summary>
                    /// A null parent marks a root node; GetLeadNode climbs parentNode until it
                    /// meets that null.
                    /// </summary>
                    public Node(Node parentNode) {
                        this.parentNode = parentNode;
                    }
                    #endregion ends constructor
                    #region methods
                    #region public methods
                    /// <summary>
                    /// Copies the subtree rooted at node breadth-first, attaching the copy under
                    /// nodeParent and returning the copy of node itself. ar_currNode and
                    /// ar_currParentNode are parallel lists: entry i is a source node and the
                    /// already-built copy that must receive its copy, so every parent exists before
                    /// its children are built. nodeParent must be non-null, because every copy is
                    /// added to its parent's ar_node.
                    /// </summary>
                    public static Node Clone(Node node, Node nodeParent, ArrayList existingNames) {
                        Node ret = null;
                        ArrayList ar_currNode = new ArrayList();
                        ArrayList ar_currParentNode = new ArrayList();
                        ar_currNode.Add(node);
                        ar_currParentNode.Add(nodeParent);
                        while (ar_currNode.Count > 0) {
                            ArrayList ar_nextNode = new ArrayList();
                            ArrayList ar_nextParentNode = new ArrayList();
                            for (int i = 0; i < ar_currNode.Count; i++) {
                                Node nodeScan = (Node)ar_currNode[i];
                                Node nodeParentScan = (Node)ar_currParentNode[i];
                                Node nodeNew = new Node(nodeParentScan);
                                // Each copy gets a fresh GUID id, so ids stay distinct while the
                                // name is kept unchanged; every copied name is appended to
                                // existingNames, repeated names included.
                                nodeNew.id = Guid.NewGuid().ToString();
                                nodeNew.name = nodeScan.name;
                                existingNames.Add(nodeNew.name);
                                nodeNew.parentNode = nodeParentScan;
                                nodeParentScan.ar_node.Add(nodeNew);
                                // Only geometry instances, transforms and node instances are
                                // carried over, and the same object references are added, so the
                                // copy shares those objects with the source; controller and light
                                // instances are not copied.
                                foreach (object obj in nodeScan.ar_instance_geometry) {
                                    nodeNew.ar_instance_geometry.Add(obj);
                                }
                                foreach (object obj in nodeScan.ar_TransformObjects) {
                                    nodeNew.ar_TransformObjects.Add(obj);
                                }
                                foreach (object obj in nodeScan.ar_instance_node) {
                                    nodeNew.ar_instance_node.Add(obj);
                                }
                                // The first copy built is the copy of node, so ret ends up holding
                                // the new subtree's root.
                                if (ret == null) {
                                    ret = nodeNew;
                                }
                                // Children are queued with the new copy as their parent, which
                                // keeps the tree shape: a root with children A and B yields copies
                                // of A and B under the root's copy on the next pass.
                                foreach (Node node2 in nodeScan.ar_node) {
                                    ar_nextNode.Add(node2);
                                    ar_nextParentNode.Add(nodeNew);
                                }
                            }
                            ar_currNode = ar_nextNode;
                            ar_currParentNode = ar_nextParentNode;
                        }
                        return ret;
                    }
                    /// <summary>
                    /// Walks parent links up to the node whose parentNode is null and returns it; a
                    /// root returns itself.
                    /// </summary>
                    public static Node GetLeadNode(Node node) {
                        Node ret = node;
                        while (true) {
                            if (ret.parentNode == null) {
                                break;
                            }
                            ret = ret.parentNode;
                        }
                        return ret;
                    }
                    #endregion ends public methods
                    #region private methods
                    #endregion ends private methods
                    #endregion ends methods
                    #region file read
                    #region public methods
                    /// <summary>
                    /// Parses the element the reader is positioned on. It returns with the reader
                    /// on this element's end tag or, for an empty element, still on its attributes,
                    /// so the caller's next Read moves past it. The loop below assumes every
                    /// sub-element's Read leaves the reader on that sub-element's last node in the
                    /// same way.
                    /// </summary>
                    public void Read(XmlTextReader reader) {
                        #region get attribute
                        // Name and IsEmptyElement are captured first because MoveToNextAttribute
                        // moves the reader onto the attributes, after which both report on an
                        // attribute instead of the element.
                        string name = reader.Name;
                        bool isEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute()) {
                            if (reader.Name == "name") {
                                this.name = reader.Value != null ? reader.Value.Trim() : reader.Value;
                            } else if (reader.Name == "id") {
                                this.id = reader.Value;
                            } else if (reader.Name == "sid") {
                                this.sid = reader.Value;
                            } else if (reader.Name == "type") {
                                // Any type value other than JOINT, such as NODE or an unknown
                                // word, gives NodeType.NODE.
                                if (String.Compare(reader.Value.Trim(), "JOINT", true) == 0) {
                                    this.nodeType = NodeType.JOINT;
                                } else {
                                    this.nodeType = NodeType.NODE;
                                }
                            } else if (reader.Name == "layer") {
                                this.layerNames = ModelFormatConverterTopLayer.Collada.ReadWordArrayFromString(reader.Value);
                            }
                        }
                        #endregion ends get attribute
                        // A self-closing node element has no content and no end tag, so the loop
                        // that waits for the end tag must not run.
                        if (isEmptyElement) {
                            return;
                        }
                        // Before the loop the reader is moved off the start tag, or off its last
                        // attribute, into the content.
                        if (!reader.Read()) {
                            // Running out of input inside the element is treated as malformed
                            // input and raises a plain Exception; the same holds at the end of
                            // each loop pass.
                            throw new Exception();
                        }
                        while (true) {
                            #region read sub elements
                            // Element children are dispatched by name. Each sub-object reads its
                            // whole sub-element, so this loop's next Read lands on the following
                            // sibling.
                            switch (reader.NodeType) {
                                case XmlNodeType.Element:
                                    switch (reader.Name) {
                                        case "instance_controller": {//BlendSkin
                                                Instance_controller obj = new Instance_controller();
                                                this.ar_instance_controller.Add(obj);
                                                obj.Read(reader);
                                                break;
                                            }
                                        case "instance_geometry": {//SheleteMesh
                                                Instance_geometry obj = new Instance_geometry();
                                                this.ar_instance_geometry.Add(obj);
                                                obj.Read(reader);
                                                break;
                                            }
                                        case "instance_node": {//instanceModel
                                                Instance_node obj = new Instance_node();
                                                this.ar_instance_node.Add(obj);
                                                obj.Read(reader);
                                                break;
                                            }
                                        case "instance_light": {
                                                Instance_light obj = new Instance_light();
                                                this.ar_instance_light.Add(obj);
                                                obj.Read(reader);
                                                break;
                                            }
                                        case "node": {//childNode
                                                // A child node gets this node as its parent, and its
                                                // own Read follows the same rules, returning on its
                                                // own end tag so a nested node end tag does not end
                                                // this loop early.
                                                Node obj = new Node(this);
                                                this.ar_node.Add(obj);
                                                obj.Read(reader);
                                                break;
                                            }
                                        case "lookat": {//TransformObject
                                                Lookat obj = new Lookat(this);
                                                this.ar_TransformObjects.Add(obj);
                                                obj.Read(reader);
                                                break;
                                            }
                                        case "matrix": {//TransformObject
                                                Collada_Matrix obj = new Collada_Matrix(this);
                                                this.ar_TransformObjects.Add(obj);
                                                obj.Read(reader);
                                                break;
                                            }
                                        case "rotate": {//TransformObject
                                                Rotate obj = new Rotate(this);
                                                this.ar_TransformObjects.Add(obj);
                                                obj.Read(reader);
                                                break;
                                            }
                                        case "scale": {//TransformObject
                                                Scale obj = new Scale(this);
                                                this.ar_TransformObjects.Add(obj);
                                                obj.Read(reader);
                                                break;
                                            }
                                        case "skew": {//TransformObject
                                                Skew obj = new Skew(this);
                                                this.ar_TransformObjects.Add(obj);
                                                obj.Read(reader);
                                                break;
                                            }
                                        case "translate": {//TransformObject
                                                Translate obj = new Translate(this);
                                                this.ar_TransformObjects.Add(obj);
                                                obj.Read(reader);
                                                break;
                                            }
                                        // Any other child element goes to DummyRead and is not
                                        // stored on this node.
                                        default:
                                            DummyRead(reader);
                                            break;
                                    }
                                    break;
                                // The end tag must match the name captured at the start. Because
                                // sub-elements consume their own end tags, any other end tag means
                                // unbalanced input and throws. Returning here leaves the reader on
                                // this element's end tag.
                                case XmlNodeType.EndElement:
                                    if (reader.Name == name) {
                                        return;
                                    } else {
                                        throw new Exception();
                                    }
                                // Text, whitespace and other node kinds between children carry
                                // nothing this node uses and are skipped.
                                case XmlNodeType.Text:
                                    break;
                                default:
                                    break;
                            }
                            #endregion ends read sub elements
                            if (!reader.Read()) {
                                throw new Exception();
                            }
                        }
                    }
                    /// <summary>
                    /// Resolves each instance's url, written as "#" followed by a library object's
                    /// id, to that object. Libraries are searched in order and the first match is
                    /// kept; an unmatched url leaves the reference null. For example, url "#mesh1"
                    /// matches the geometry whose id is mesh1. The method then recurses into every
                    /// child node, so a single call on the root links the whole tree.
                    /// </summary>
                    public void LinkInstanceObject(Collada colladaObj) {
                        #region light
                        foreach (Instance_light ilight in ar_instance_light) {
                            foreach (Library_lights ll in colladaObj.ar_library_lights) {
                                foreach (Light light in ll.ar_light) {
                                    // The inner break stops at the first matching light in a
                                    // library, and the check below stops scanning further
                                    // libraries once one has been found.
                                    if ("#" + light.id == ilight.url) {
                                        ilight.light = light;
                                        break;
                                    }
                                }
                                if (ilight.light != null) {
                                    break;
                                }
                            }
                        }
                        #endregion ends light
                        #region instanceGeometry
                        if (ar_instance_controller.Count > 0 || ar_instance_geometry.Count > 0) {
                            foreach (Instance_controller ic in ar_instance_controller) {
                                if (ic.url != null) {
                                    foreach (Library_controllers lc in colladaObj.ar_library_controllers) {
                                        foreach (Controller controller in lc.ar_controller) {
                                            // After a controller matches, its bound materials are
                                            // matched by target in the same "#id" form. A
                                            // controller instance with a null url is skipped and
                                            // keeps a null controller.
                                            if ("#" + controller.id == ic.url) {
                                                ic.controller = controller;
                                                if (ic.bind_material != null) {
                                                    foreach (Instance_material im in ic.bind_material.ar_instance_material) {
                                                        foreach (Library_materials lm in colladaObj.ar_library_materials) {
                                                            foreach (ColladaMaterial material in lm.ar_material) {
                                                                if (im.target == "#" + material.id) {
                                                                    im.material = material;
                                                                    break;
                                                                }
                                                            }
                                                            if (im.material != null) {
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                        if (ic.controller != null) {
                                            break;
                                        }
                                    }
                                }
                            }
                            foreach (Instance_geometry ig in ar_instance_geometry) {
                                if (ig.url != null) {
                                    foreach (Library_geometries lg in colladaObj.ar_library_geometries) {
                                        foreach (Geometry geometry in lg.ar_geometry) {
                                            if ("#" + geometry.id == ig.url) {
                                                ig.geometry = geometry;
                                                if (ig.bind_material != null) {
                                                    // For geometry id g1 and symbol red, m_symbol
                                                    // becomes "#g1red"; a null symbol leaves m_symbol
                                                    // null, and CreateMaterials then never shares that
                                                    // material by symbol.
                                                    foreach (Instance_material im in ig.bind_material.ar_instance_material) {
                                                        // Keyed as the geometry's face sets name their material (see Polylist.Read).
                                                        im.m_symbol = im.symbol != null ? "#" + geometry.id + im.symbol : null;
                                                        foreach (Library_materials lm in colladaObj.ar_library_materials) {
                                                            foreach (ColladaMaterial material in lm.ar_material) {
                                                                if (im.target == "#" + material.id) {
                                                                    im.material = material;
                                                                    break;
                                                                }
                                                            }
                                                            if (im.material != null) {
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                        if (ig.geometry != null) {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion ends
                        // Children are linked after this node and against the same Collada object.
                        if (ar_node != null) {
                            foreach (Node node in ar_node) {
                                node.LinkInstanceObject(colladaObj);
                            }
                        }
                    }
                    /// <summary>
                    /// Turns this node's bound COLLADA materials into SkinMaterial objects, maps
                    /// its meshes' polygon group names to indices in model.polyGroups, then repeats
                    /// for each child. The list and both tables are shared across the whole
                    /// recursion: symbol_skinMaterial_table maps m_symbol keys to SkinMaterials,
                    /// skinMaterial_material_table maps each SkinMaterial back to the
                    /// ColladaMaterial it was created from, and new SkinMaterials are appended to
                    /// skinMaterials. Instance materials with no linked material are skipped, so
                    /// LinkInstanceObject has to run first.
                    /// </summary>
                    public void CreateMaterials(Model model, ArrayList skinMaterials, Hashtable symbol_skinMaterial_table, Hashtable skinMaterial_material_table) {
                        #region gather mesh and instanceMaterial
                        ArrayList ar_mesh = new ArrayList();
                        foreach (Instance_controller ic in ar_instance_controller) {
                            // A controller's mesh is reached through its skin's geometry; any
                            // missing link in that chain leaves the mesh out without error.
                            if (ic.controller != null && ic.controller.skin != null && ic.controller.skin.geometry != null && ic.controller.skin.geometry.mesh != null) {
                                ar_mesh.Add(ic.controller.skin.geometry.mesh);
                            }
                            if (ic.bind_material != null) {
                                foreach (Instance_material im in ic.bind_material.ar_instance_material) {
                                    if (im.material != null) {
                                        SkinMaterial skinMaterial = null;
                                        if (im.m_symbol != null) {
                                            // A Hashtable returns null for a missing key. A symbol
                                            // that is already mapped is reused only when its
                                            // SkinMaterial was created from this same material.
                                            // Two instances binding the same symbol and material
                                            // therefore share one SkinMaterial, while a symbol
                                            // rebound to a different material gets a new one.
                                            skinMaterial = (SkinMaterial)symbol_skinMaterial_table[im.m_symbol];
                                            if (skinMaterial != null && (ColladaMaterial)skinMaterial_material_table[skinMaterial] != im.material) {
                                                skinMaterial = null;
                                            }
                                        }
                                        if (skinMaterial == null) {
                                            // A new SkinMaterial is appended to skinMaterials and
                                            // named after the material, falling back to the id
                                            // when the name is null or empty; a material with id
                                            // m1 and no name yields a SkinMaterial named m1.
                                            skinMaterial = im.material.CreateSkinMaterial();
                                            skinMaterials.Add(skinMaterial);
                                            skinMaterial.name = im.material.name;
                                            if (skinMaterial.name == null || skinMaterial.name == String.Empty) {
                                                skinMaterial.name = im.material.id;
                                            }
                                            skinMaterial_material_table[skinMaterial] = im.material;
                                        }
                                        // The symbol now points at the SkinMaterial chosen above,
                                        // replacing any mapping to a SkinMaterial made from
                                        // another material.
                                        if (im.m_symbol != null) {
                                            symbol_skinMaterial_table[im.m_symbol] = skinMaterial;
                                        }
                                    }
                                }
                            }
                        }
                        // Geometry instances go through the same lookup. Here the symbol is
                        // written only together with a new SkinMaterial; a reused SkinMaterial is
                        // already mapped under that symbol, so the table ends up the same.
                        foreach (Instance_geometry ic in ar_instance_geometry) {
                            if (ic.geometry != null && ic.geometry.mesh != null) {
                                ar_mesh.Add(ic.geometry.mesh);
                            }
                            if (ic.bind_material != null) {
                                foreach (Instance_material im in ic.bind_material.ar_instance_material) {
                                    if (im.material != null) {
                                        SkinMaterial skinMaterial = null;
                                        if (im.m_symbol != null) {
                                            skinMaterial = (SkinMaterial)symbol_skinMaterial_table[im.m_symbol];
                                            if (skinMaterial != null && (ColladaMaterial)skinMaterial_material_table[skinMaterial] != im.material) {
                                                skinMaterial = null;
                                            }
                                        }
                                        if (skinMaterial == null) {
                                            skinMaterial = im.material.CreateSkinMaterial();
                                            skinMaterials.Add(skinMaterial);
                                            skinMaterial.name = im.material.name;
                                            if (skinMaterial.name == null || skinMaterial.name == String.Empty) {
                                                skinMaterial.name = im.material.id;
                                            }
                                            if (im.m_symbol != null) {
                                                symbol_skinMaterial_table[im.m_symbol] = skinMaterial;
                                            }
                                            skinMaterial_material_table[skinMaterial] = im.material;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion ends
                        #region PolyGroup
                        // Each polygon group name is looked up by name in model.polyGroups and
                        // appended when absent, and its index is stored at the same position i in
                        // polyGroupIndexTable. For example, with model groups [A] and mesh names
                        // [B, A], B is appended at index 1 and the table becomes [1, 0]. Because
                        // the lookup is by name, meshes in different nodes that use the same group
                        // name share one model group.
                        foreach (Mesh mesh in ar_mesh) {
                            for (int i = 0; i < mesh.polyGroupNames.Count; i++) {
                                string x = (string)mesh.polyGroupNames[i];
                                int iPolyGroup = -1;
                                for (int j = 0; j < model.polyGroups.Count; j++) {
                                    if (((GeneralGroup)model.polyGroups[j]).name == x) {
                                        iPolyGroup = j;
                                        break;
                                    }
                                }
                                if (iPolyGroup == -1) {
                                    iPolyGroup = model.polyGroups.Count;
                                    model.polyGroups.Add(new GeneralGroup(x));
                                }
                                mesh.polyGroupIndexTable[i] = iPolyGroup;
                            }
                        }
                        #endregion ends PolyGroup
                        foreach (Node node in ar_node) {
                            node.CreateMaterials(model, skinMaterials, symbol_skinMaterial_table, skinMaterial_material_table);
                        }
                    }
                    #endregion ends public methods
                    #region matrix
                    /// <summary>
                    /// ComputeTransform builds this from ar_TransformObjects on every access;
                    /// nothing is cached, so the result always follows the current transform list.
                    /// </summary>
                    public Matrix Matrix {
                        get {
                            return ComputeTransform(ar_TransformObjects);
                        }
                    }
                    #endregion ends matrix
                    #region animation
                    /// <summary>
                    /// Returns the vector of the last Scale transform whose sid is scale_animation;
                    /// with no such transform, or when traditionalAnimationScaling is set, it
                    /// returns (1, 1, 1). For transforms [translate, scale with sid scale_animation
                    /// and (2, 2, 2), rotate] the result is (2, 2, 2).
                    /// </summary>
                    public Vector3 vScaleAnimation {
                        get {
                            if (!traditionalAnimationScaling && ar_TransformObjects != null) {
                                for (int i = 0; i < ar_TransformObjects.Count; i++) {
                                    // The index Count - 1 - i walks the list backwards, so i = 0
                                    // reads the last transform and the latest matching Scale wins.
                                    TransformObject tObject = (TransformObject)ar_TransformObjects[ar_TransformObjects.Count - 1 - i];
                                    if (tObject is Scale && tObject.sid == "scale_animation") {
                                        return ((Scale)tObject).vScale;
                                    }
                                }
                            }
                            return new Vector3(1, 1, 1);
                        }
                    }
                    #endregion ends animation
                    #endregion
                }
                #endregion ends node
            }
            #endregion ends collada
        }
    }
}
