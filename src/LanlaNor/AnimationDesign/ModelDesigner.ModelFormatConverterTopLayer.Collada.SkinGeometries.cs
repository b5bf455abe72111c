/*
 * Reads a COLLADA skin and some geometry and library elements from an XmlTextReader into Collada
 * element objects, then turns a skin into per-vertex bone weights and bone frames for a model
 * component. Each Read method saves the element's name, consumes its attributes and loops over
 * child nodes. Known children go to their own Read and the rest are skipped with DummyRead; the
 * method returns at the matching end tag and throws on a mismatched end tag or end of input.
 * Skin.BuildSkinning runs after Skin.Read: it pairs joint names with inverse bind matrices, finds
 * each joint's frame in a node-to-frame table, sets bind-pose matrices and writes weights to each
 * vertex. It then hands the frames and offset matrices to the component and releases its parsed
 * data. Mesh.CopyContents copies a mesh's converted arrays into another Mesh.
 */
using System;
using System.Collections;
using System.Xml;
using SlimDX;
using LanlaNor;
using System.Management;
using System.Windows.Forms;

using System.Drawing.Imaging;

using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
		/// <summary>
		/// Summary description for ModelFormatConverter.
		/// </summary>
		public partial class ModelFormatConverterTopLayer
		{
            partial class Collada
            {
                #region Inner Classes

                #region General Elements

                #region Circular Reference Class

                partial class Skin
                {
                    /// <summary>
                    /// Shape-space transform applied before the joint transforms. It starts as
                    /// identity, so a skin without a bind_shape_matrix child leaves vertices
                    /// unchanged in that step. BuildSkinning premultiplies it into every offset
                    /// matrix.
                    /// </summary>
                    SlimDX.Matrix bind_shape_matrix = SlimDX.Matrix.Identity;

                    /// <summary>
                    /// Every source child of the skin, in document order. BuildSkinning finds the
                    /// source for an input by comparing "#" plus the source id with the input's
                    /// source reference, and sets this list to null once skinning is built.
                    /// </summary>
                    ArrayList ar_source = new ArrayList();

                    /// <summary>
                    /// Parses the skin element at the reader's position and returns with the reader
                    /// on its end tag. The source attribute is stored. bind_shape_matrix, source,
                    /// joints and vertex_weights children are parsed, and any other child is
                    /// skipped with DummyRead.
                    /// </summary>
                    public void Read(XmlTextReader reader)
                    {
                        // Name and emptiness are saved before the attribute walk, because once the
                        // reader sits on an attribute, Name gives the attribute's name and
                        // IsEmptyElement gives false.
                        string strElementName = reader.Name;
                        bool bIsEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "source")
                            {
                                this.source = reader.Value;
                            }
                        }
                        // A self-closing element has no end tag for the loop below to find, so
                        // only its attributes are read.
                        if (bIsEmptyElement)
                            return;

                        // Each child's Read returns on that child's end tag, so the next Read here
                        // moves on to the skin's next child node.
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    switch (reader.Name)
                                    {
                                        case "bind_shape_matrix":
                                            this.bind_shape_matrix = ModelDesigner.ModelFormatConverterTopLayer.Collada.ReadMatrixFromfloat4x4Element(reader);
                                            // If My3DUtil judges the matrix left-handed, its third
                                            // row (M31, M32, M33) is negated, which flips the Z
                                            // basis axis. BuildSkinning applies the same flip to
                                            // each bind matrix when it computes offsets.
                                            if (My3DUtil.IsMatrixLeftHanded(this.bind_shape_matrix))
                                            {
                                                this.bind_shape_matrix.M31 = -this.bind_shape_matrix.M31;
                                                this.bind_shape_matrix.M32 = -this.bind_shape_matrix.M32;
                                                this.bind_shape_matrix.M33 = -this.bind_shape_matrix.M33;
                                            }
                                            break;

                                        case "source":
                                            {
                                                // Any number of source children are kept; they are
                                                // looked up later by id, not by position.
                                                Collada.Source source = new Collada.Source();
                                                ar_source.Add(source);
                                                source.Read(reader);
                                                break;
                                            }
                                        // A second joints or vertex_weights child replaces the
                                        // earlier one.
                                        case "joints":
                                            this.joints = new Collada.Skin.Joints();
                                            this.joints.Read(reader);
                                            break;

                                        case "vertex_weights":
                                            this.vertex_weights = new Collada.Skin.Vertex_weights();
                                            this.vertex_weights.Read(reader);
                                            break;

                                        default:
                                            Collada.DummyRead(reader);
                                            break;
                                    }
                                    break;


                                // The first end tag at this level must be the skin's own. Any
                                // other name counts as malformed input, and a bare Exception is
                                // thrown.
                                case XmlNodeType.EndElement:
                                    if (reader.Name != strElementName)
                                    {
                                        throw new Exception();
                                    }
                                    return;
                            }
                        }
                        // Running out of input before the skin's end tag also counts as malformed.
                        throw new Exception();
                    }

                    /// <summary>
                    /// Builds skinning for component from the parsed skin. bindNode is the node the
                    /// skinned geometry is bound to. node_frame_Table maps each Collada.Node to its
                    /// FrameDerived. skinedFrames collects frames across calls.
                    /// vertexMappings[i][0] is the index into component.ar_Vertexs for the i-th
                    /// vcount entry. Read must run first. A successful build consumes the parsed
                    /// data, so a later call finds joints null and does nothing.
                    /// </summary>
                    public void BuildSkinning(Collada.Node bindNode, BaseComponent component, Hashtable node_frame_Table, ArrayList skinedFrames, ArrayList[] vertexMappings)
                    {
                        // Skinning is built only when joints and vertex_weights each have more
                        // than one input and both vcount and v are non-empty. Otherwise the method
                        // returns without touching the component or the parsed data.
                        if (this.joints != null && this.joints.ar_input.Count > 1
                            && this.vertex_weights != null && this.vertex_weights.ar_input.Count > 1 && this.vertex_weights.v != null && this.vertex_weights.v.Length > 0 && this.vertex_weights.vcount != null && this.vertex_weights.vcount.Length > 0)
                        {
                            ArrayList ar_nameSource = new ArrayList();
                            ArrayList ar_boxMatrixSource = new ArrayList();

                            // Sorts the joints inputs by semantic, compared case-insensitively.
                            // JOINT inputs give the sources of bone names, and INV_BIND_MATRIX
                            // inputs give the sources of inverse bind matrices. An input whose
                            // reference matches no source adds nothing.
                            foreach (Collada.InputLocal inputLocal in this.joints.ar_input)
                            {
                                if (string.Compare(inputLocal.semantic, "JOINT", true) == 0)
                                {
                                    foreach (Collada.Source source in this.ar_source)
                                    {
                                        if ("#" + source.id == inputLocal.source)
                                        {
                                            ar_nameSource.Add(source);
                                            break;
                                        }
                                    }
                                }
                                else if (string.Compare(inputLocal.semantic, "INV_BIND_MATRIX", true) == 0)
                                {
                                    foreach (Collada.Source source in this.ar_source)
                                    {
                                        if ("#" + source.id == inputLocal.source)
                                        {
                                            ar_boxMatrixSource.Add(source);
                                            break;
                                        }
                                    }
                                }
                            }

                            // Both lists are ordered with Collada.Source.Sort before being
                            // flattened. The i-th bone name is then paired with the i-th matrix.
                            Collada.Source.Sort(ar_nameSource);
                            Collada.Source.Sort(ar_boxMatrixSource);

                            // Names are joined across all name sources. A source supplies its
                            // name_array when present, and otherwise its iDREF_array.
                            ArrayList ar_boneNames = new ArrayList();
                            foreach (Collada.Source source in ar_nameSource)
                            {
                                if (source.name_array != null && source.name_array.names != null)
                                {
                                    foreach (string name in source.name_array.names)
                                    {
                                        ar_boneNames.Add(name);
                                    }
                                }
                                else if (source.iDREF_array != null && source.iDREF_array.names != null)
                                {
                                    foreach (string name in source.iDREF_array.names)
                                    {
                                        ar_boneNames.Add(name);
                                    }
                                }
                            }

                            ArrayList ar_boneBoxMatrices = new ArrayList();
                            foreach (Collada.Source source in ar_boxMatrixSource)
                            {
                                if (source.float_array != null && source.float_array.floats != null)
                                {
                                    // Each matrix uses 16 consecutive floats. Integer division
                                    // drops the remainder, so 40 floats give 2 matrices and the
                                    // last 8 floats are ignored.
                                    int nMappingCount = source.float_array.floats.Length / 16;
                                    for (int i = 0; i < nMappingCount; i++)
                                    {
                                        float[] adValues = new float[16];
                                        for (int j = 0; j < 16; j++)
                                        {
                                            adValues[j] = source.float_array.floats[i * 16 + j];
                                        }
                                        // Inverting the stored inverse bind matrix gives the
                                        // joint's bind-pose matrix, which is what
                                        // ar_boneBoxMatrices holds.
                                        SlimDX.Matrix mat = SlimDX.Matrix.Invert(Collada.ReadMatrixFromFloatArray(adValues));
                                        ar_boneBoxMatrices.Add(mat);
                                    }
                                }
                            }

                            // Names and matrices are paired by position. If the counts differ or
                            // are zero, nothing is built, the parsed data is kept and the
                            // component is left as it was.
                            if (ar_boneNames.Count > 0 && ar_boneNames.Count == ar_boneBoxMatrices.Count)
                            {
                                // frames and offsetMatrices are parallel arrays indexed by bone
                                // position, and the joint indices in v refer to these positions.
                                FrameDerived[] frames = new FrameDerived[ar_boneNames.Count];
                                SlimDX.Matrix[] offsetMatrices = new SlimDX.Matrix[ar_boneNames.Count];

                                for (int i = 0; i < ar_boneNames.Count; i++)
                                {
                                    string name = (string)ar_boneNames[i];

                                    FrameDerived frame = null;
                                    Collada.Node frameNode = null;
                                    // A bone's frame is found by a linear scan of the table's keys
                                    // for a node whose sid equals the bone name. If several nodes
                                    // share that sid, the first one the Hashtable enumerates is
                                    // used.
                                    foreach (Collada.Node node in node_frame_Table.Keys)
                                    {
                                        if (node.sid == name)
                                        {
                                            frame = (FrameDerived)node_frame_Table[node];
                                            frameNode = node;
                                            break;
                                        }
                                    }
                                    // A bone name with no matching node aborts the whole build
                                    // with an exception, before the component is changed.
                                    if (frame == null)
                                    {
                                        throw new Exception();
                                    }
                                    frames[i] = frame;

                                    {
                                        // mat is a copy, because SlimDX.Matrix is a value type.
                                        // The handedness flip below therefore changes only the
                                        // offset matrix, not the CombinedTransformationMatrix
                                        // assigned here.
                                        SlimDX.Matrix mat = (SlimDX.Matrix)ar_boneBoxMatrices[i];
                                        frame.CombinedTransformationMatrix = mat;
                                        if (frameNode != null && frameNode.parentNode != null)
                                        {
                                            // The Hashtable lookup gives null when the parent node
                                            // has no frame in the table, leaving parentFrame null.
                                            frame.parentFrame = (FrameDerived)node_frame_Table[frameNode.parentNode];
                                        }
                                        if (My3DUtil.IsMatrixLeftHanded(mat))
                                        {
                                            mat.M31 = -mat.M31;
                                            mat.M32 = -mat.M32;
                                            mat.M33 = -mat.M33;
                                        }
                                        // The offset takes a vertex from mesh space into bone
                                        // space. In SlimDX's row-vector order it applies the bind
                                        // shape transform first, then the inverse of the possibly
                                        // flipped bind-pose matrix.
                                        offsetMatrices[i] = bind_shape_matrix * SlimDX.Matrix.Invert(mat);
                                    }
                                }

                                // Frame of the node the geometry is bound to. Its index among the
                                // bones is recorded so that a negative joint index in v can point
                                // to it.
                                FrameDerived rootFrame = (FrameDerived)node_frame_Table[bindNode];
                                int nRootFrameInArray = -1;
                                for (int i = 0; i < frames.Length; i++)
                                {
                                    if (frames[i] == rootFrame)
                                    {
                                        nRootFrameInArray = i;
                                        break;
                                    }
                                }

                                // When this import option is on, each bone's local
                                // TransformationMatrix and transformPrev are derived from
                                // bind-pose world matrices as local = combined * inverse(parent
                                // combined), which undoes combined = local * parent combined.
                                if (ModelFormatConverterTopLayer.Collada.importMiscInfo.usingBindMatrixForInitialPose)
                                {
                                    // All frames are added to the shared skinedFrames list before
                                    // any local matrix is computed. A parent therefore counts as
                                    // skinned whether it comes before or after its child in
                                    // frames, and so do frames added by earlier calls.
                                    foreach (FrameDerived frame in frames)
                                    {
                                        skinedFrames.Add(frame);
                                    }
                                    for (int i = 0; i < ar_boneNames.Count; i++)
                                    {
                                        FrameDerived frame = frames[i];
                                        // A bone whose parent is null or not in skinedFrames keeps
                                        // its existing TransformationMatrix.
                                        if (frame.parentFrame != null && skinedFrames.Contains(frame.parentFrame))
                                        {
                                            frame.transformPrev = frame.TransformationMatrix = frame.CombinedTransformationMatrix * SlimDX.Matrix.Invert(frame.parentFrame.CombinedTransformationMatrix);
                                        }
                                    }
                                }

                                // Offsets of the JOINT and WEIGHT values within each influence's
                                // slots in v. Each stays 0 when no input with that semantic is
                                // found.
                                uint jointNameIndex = 0;
                                uint weightIndex = 0;

                                ArrayList ar_nameIndicesSource = new ArrayList();
                                ArrayList ar_weightSource = new ArrayList();

                                // Uses the same id matching as the joints inputs, but on the
                                // vertex_weights inputs. When several inputs share a semantic, the
                                // offset of the last match wins.
                                foreach (Collada.InputLocalOffset inputLocal in this.vertex_weights.ar_input)
                                {
                                    if (string.Compare(inputLocal.semantic, "JOINT", true) == 0)
                                    {
                                        foreach (Collada.Source source in this.ar_source)
                                        {
                                            if ("#" + source.id == inputLocal.source)
                                            {
                                                ar_nameIndicesSource.Add(source);
                                                jointNameIndex = inputLocal.offset;
                                                break;
                                            }
                                        }
                                    }
                                    else if (string.Compare(inputLocal.semantic, "WEIGHT", true) == 0)
                                    {
                                        foreach (Collada.Source source in this.ar_source)
                                        {
                                            if ("#" + source.id == inputLocal.source)
                                            {
                                                ar_weightSource.Add(source);
                                                weightIndex = inputLocal.offset;
                                                break;
                                            }
                                        }
                                    }
                                }

                                Collada.Source.Sort(ar_nameIndicesSource);
                                Collada.Source.Sort(ar_weightSource);

                                // Set when some influence has a negative joint index and the bound
                                // node's frame is not among the bones. An extra frame is then
                                // appended after the loop.
                                bool bAppendNewFrame = false;

                                // Number of v values read per influence, fixed at 2: one joint
                                // index and one weight index.
                                int nThirdMappingLevel = 2;
                                {
                                    {
                                        // Start in v of the current vertex's influences. It grows
                                        // by 2 * vcount[i] after each vertex that has influences.
                                        int jointFloatArrayIndex = 0;
                                        for (int i = 0; i < this.vertex_weights.vcount.Length; i++)
                                        {
                                            // The i-th vcount entry applies to the vertex whose
                                            // index is the first element of vertexMappings[i], so
                                            // vertexMappings needs at least as many entries as
                                            // vcount.
                                            int vertexPointIndex = (int)vertexMappings[i][0];
                                            BaseVertex vertex = component.ar_Vertexs[vertexPointIndex];

                                            int nNumInfluences = (int)this.vertex_weights.vcount[i];
                                            // A vertex with zero influences gets no weights and
                                            // uses no values from v, so jointFloatArrayIndex does
                                            // not move.
                                            if (nNumInfluences > 0)
                                            {
                                                int[] indices = new int[nNumInfluences];
                                                float[] weights = new float[nNumInfluences];

                                                for (int j = 0; j < nNumInfluences; j++)
                                                {
                                                    // Example with vcount = [2, 1], JOINT offset 0 and
                                                    // WEIGHT offset 1: vertex 0 reads joints from v[0]
                                                    // and v[2] and weight indices from v[1] and v[3].
                                                    // jointFloatArrayIndex then becomes 4, so vertex 1
                                                    // reads its joint from v[4] and its weight index
                                                    // from v[5].
                                                    int frameIndex = this.vertex_weights.v[jointFloatArrayIndex + nThirdMappingLevel * j + (int)jointNameIndex];
                                                    // A negative joint index goes to the bound node's
                                                    // frame if that frame is a bone. Otherwise it goes
                                                    // to index frames.Length, the slot the appended root
                                                    // frame will take.
                                                    if (frameIndex < 0)
                                                    {
                                                        if (nRootFrameInArray > -1)
                                                        {
                                                            frameIndex = nRootFrameInArray;
                                                        }
                                                        else
                                                        {
                                                            frameIndex = frames.Length;
                                                            bAppendNewFrame = true;
                                                        }
                                                    }
                                                    indices[j] = frameIndex;

                                                    int nWeightArrayIndex = this.vertex_weights.v[jointFloatArrayIndex + nThirdMappingLevel * j + (int)weightIndex];
                                                    float weight = 0f;

                                                    // Weight sources are treated as one joined array. If
                                                    // the index is past the end of a source, that
                                                    // source's length is subtracted and the next source
                                                    // is tried. With sources of 3 and 5 floats, index 4
                                                    // reads element 1 of the second source. An index
                                                    // past all sources leaves the weight at 0.
                                                    foreach (Collada.Source source in ar_weightSource)
                                                    {
                                                        if (source.float_array != null && source.float_array.floats != null && nWeightArrayIndex < source.float_array.floats.Length)
                                                        {
                                                            // A negative weight is stored as its absolute value.
                                                            weight = Math.Abs(source.float_array.floats[nWeightArrayIndex]);
                                                            break;
                                                        }
                                                        if (source.float_array != null && source.float_array.floats != null)
                                                            nWeightArrayIndex -= source.float_array.floats.Length;
                                                    }
                                                    weights[j] = weight;
                                                }

                                                {
                                                    // Indices and weights go to
                                                    // BaseVertex.ApplySkinWeight as parallel ArrayLists
                                                    // of boxed int and float values, in influence order.
                                                    ArrayList ar_indices = new ArrayList();
                                                    ArrayList ar_weights = new ArrayList();
                                                    if (indices != null)
                                                    {
                                                        for (int j = 0; j < indices.Length; j++)
                                                        {
                                                            ar_indices.Add(indices[j]);
                                                            ar_weights.Add(weights[j]);
                                                        }
                                                    }

                                                    BaseVertex.ApplySkinWeight(vertex, ar_indices, ar_weights);
                                                    // Skips this vertex's two slots per influence, so
                                                    // the next vertex's influences start right after
                                                    // them.
                                                    jointFloatArrayIndex = jointFloatArrayIndex + nThirdMappingLevel * nNumInfluences;
                                                }
                                            }
                                        }

                                        // Releasing the parsed skin data is what makes a later
                                        // BuildSkinning call do nothing, since the guard then sees
                                        // null joints.
                                        this.ar_source = null;
                                        this.joints = null;
                                        this.vertex_weights = null;

                                        // The appended frame is the bound node's frame with an
                                        // identity offset, so influences sent to index
                                        // frames.Length follow that frame without any extra
                                        // transform.
                                        if (bAppendNewFrame)
                                        {
                                            // The new arrays are one longer than the bone arrays
                                            // and keep every existing frame and offset at the same
                                            // index.
                                            FrameDerived[] ar_frames = new FrameDerived[frames.Length + 1];
                                            SlimDX.Matrix[] ar_offsetMatrices = new SlimDX.Matrix[frames.Length + 1];
                                            for (int i = 0; i < frames.Length; i++)
                                            {
                                                ar_frames[i] = frames[i];
                                                ar_offsetMatrices[i] = offsetMatrices[i];
                                            }
                                            ar_frames[ar_frames.Length - 1] = rootFrame;
                                            ar_offsetMatrices[ar_frames.Length - 1] = SlimDX.Matrix.Identity;

                                            frames = ar_frames;
                                            offsetMatrices = ar_offsetMatrices;
                                        }

                                        // The component receives a frames array and an offset
                                        // array of the same length, matched by position.
                                        component.SetFrames(frames);
                                        component.SetOffsetMatrices(offsetMatrices);
                                    }
                                }
                            }
                        }
                    }

                    /// <summary>
                    /// Parsed joints element of a skin. It holds only the input children, whose
                    /// semantic and source BuildSkinning uses to find the name and
                    /// inverse-bind-matrix sources.
                    /// </summary>
                    class Joints
                    {
                        public ArrayList ar_input = new ArrayList();

                        /// <summary>
                        /// Uses the same read pattern as Skin.Read: saves the name and emptiness,
                        /// walks the attributes, collects input children, skips all other children
                        /// and returns on the matching end tag.
                        /// </summary>
                        public void Read(XmlTextReader reader)
                        {
                            string strElementName = reader.Name;
                            bool bIsEmptyElement = reader.IsEmptyElement;
                            // The joints element's attributes are passed over without being
                            // stored.
                            while (reader.MoveToNextAttribute())
                            {
                            }
                            if (bIsEmptyElement)
                                return;

                            while (reader.Read())
                            {
                                switch (reader.NodeType)
                                {
                                    case XmlNodeType.Element:
                                        if (reader.Name == "input")
                                        {
                                            InputLocal input = new Collada.InputLocal();
                                            input.Read(reader);
                                            ar_input.Add(input);
                                        }
                                        else
                                        {
                                            Collada.DummyRead(reader);
                                        }
                                        break;
                                    case XmlNodeType.EndElement:
                                        if (reader.Name != strElementName)
                                        {
                                            throw new Exception();
                                        }
                                        return;
                                }
                            }
                            throw new Exception();
                        }
                    }

                    /// <summary>
                    /// Parsed vertex_weights element: input children with offsets, vcount with the
                    /// number of influences per vertex, and v with the flattened joint and weight
                    /// indices that BuildSkinning reads.
                    /// </summary>
                    class Vertex_weights
                    {
                        public ArrayList ar_input = new ArrayList();

                        /// <summary>
                        /// Value of the count attribute. uint.Parse throws if the attribute is not
                        /// a non-negative integer that fits in a uint.
                        /// </summary>
                        uint count;
                        public uint[] vcount;
                        public int[] v;

                        public void Read(XmlTextReader reader)
                        {
                            string strElementName = reader.Name;
                            bool bIsEmptyElement = reader.IsEmptyElement;
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name == "count")
                                {
                                    this.count = uint.Parse(reader.Value);
                                }
                            }
                            if (bIsEmptyElement)
                                return;

                            while (reader.Read())
                            {
                                switch (reader.NodeType)
                                {
                                    case XmlNodeType.Element:
                                        switch (reader.Name)
                                        {
                                            case "input":
                                                Collada.InputLocalOffset inputLocal = new Collada.InputLocalOffset();
                                                inputLocal.Read(reader);
                                                ar_input.Add(inputLocal);
                                                break;

                                            case "vcount":
                                                // The Collada helpers parse the text of vcount and
                                                // v. A repeated element replaces the earlier array.
                                                this.vcount = ModelDesigner.ModelFormatConverterTopLayer.Collada.ReadUIntArrayFromIntArrayElement(reader);
                                                break;

                                            case "v":
                                                this.v = ModelDesigner.ModelFormatConverterTopLayer.Collada.ReadIntArrayFromIntArrayElement(reader);
                                                break;

                                            default:
                                                Collada.DummyRead(reader);
                                                break;
                                        }
                                        break;
                                    case XmlNodeType.EndElement:
                                        if (reader.Name != strElementName)
                                        {
                                            throw new Exception();
                                        }
                                        return;
                                }
                            }
                            throw new Exception();
                        }
                    }
                }

                #endregion

                #region Not Circular Reference Class

                #region Library_nodes

                /// <summary>
                /// Parsed library_nodes element: its name and id attributes and each node child in
                /// document order. Other children are skipped.
                /// </summary>
                class Library_nodes
                {
                    public ArrayList ar_node = new ArrayList();

                    string name;
                    string id;

                    public void Read(XmlTextReader reader)
                    {
                        string strElementName = reader.Name;
                        bool bIsEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "name")
                            {
                                this.name = reader.Value;
                            }
                            else if (reader.Name == "id")
                            {
                                this.id = reader.Value;
                            }
                        }
                        if (bIsEmptyElement)
                            return;

                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    if (reader.Name == "node")
                                    {
                                        // Nodes read here are given a null parent, so each is a
                                        // top-level node of the library.
                                        Collada.Node node = new Collada.Node(null);
                                        this.ar_node.Add(node);
                                        node.Read(reader);
                                    }
                                    else
                                    {
                                        Collada.DummyRead(reader);
                                    }
                                    break;
                                case XmlNodeType.EndElement:
                                    if (reader.Name != strElementName)
                                    {
                                        throw new Exception();
                                    }
                                    return;
                            }
                        }
                        throw new Exception();
                    }
                }

                #endregion

                #region Library_geometries

                /// <summary>
                /// Parsed library_geometries element: its name and id attributes and each geometry
                /// child in document order. Other children are skipped.
                /// </summary>
                class Library_geometries
                {
                    public ArrayList ar_geometry = new ArrayList();

                    string name;
                    string id;

                    public void Read(XmlTextReader reader)
                    {
                        string strElementName = reader.Name;
                        bool bIsEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "name")
                            {
                                this.name = reader.Value;
                            }
                            else if (reader.Name == "id")
                            {
                                this.id = reader.Value;
                            }
                        }
                        if (bIsEmptyElement)
                            return;

                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    if (reader.Name == "geometry")
                                    {
                                        Collada.Geometry geometry = new Collada.Geometry();
                                        this.ar_geometry.Add(geometry);
                                        geometry.Read(reader);
                                    }
                                    else
                                    {
                                        Collada.DummyRead(reader);
                                    }
                                    break;
                                case XmlNodeType.EndElement:
                                    if (reader.Name != strElementName)
                                    {
                                        throw new Exception();
                                    }
                                    return;
                            }
                        }
                        throw new Exception();
                    }
                }

                #endregion

                /// <summary>
                /// Parsed geometry element. Its mesh field receives either a Mesh or a Convex_mesh,
                /// since Convex_mesh derives from Mesh, and each is built with this geometry as its
                /// owner.
                /// </summary>
                class Geometry
                {
                    public string name;
                    public string id;

                    public Mesh mesh;
                    public Convex_mesh convex_mesh;

                    public void Read(XmlTextReader reader)
                    {
                        string strElementName = reader.Name;
                        bool bIsEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "name")
                            {
                                this.name = reader.Value;
                            }
                            else if (reader.Name == "id")
                            {
                                this.id = reader.Value;
                            }
                        }
                        if (bIsEmptyElement)
                            return;

                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    switch (reader.Name)
                                    {
                                        case "mesh":
                                            // A later mesh or convex_mesh child replaces whichever
                                            // one was stored before.
                                            this.mesh = new Collada.Mesh(this);
                                            this.mesh.Read(reader);
                                            break;

                                        case "convex_mesh":
                                            this.mesh = new Collada.Convex_mesh(this);
                                            this.mesh.Read(reader);
                                            break;

                                        default:
                                            Collada.DummyRead(reader);
                                            break;
                                    }
                                    break;
                                case XmlNodeType.EndElement:
                                    if (reader.Name != strElementName)
                                    {
                                        throw new Exception();
                                    }
                                    return;
                            }
                        }
                        throw new Exception();
                    }
                }

                /// <summary>
                /// Mesh read from a convex_mesh element. When the convex_hull_of attribute is
                /// present, its children are skipped and ConvertToMeshData does nothing. Otherwise
                /// it parses the same child kinds as a mesh into the base class lists.
                /// </summary>
                class Convex_mesh : Mesh
                {
                    public string convex_hull_of;

                    public Convex_mesh(Collada.Geometry geometry) : base(geometry) { }

                    /// <summary>
                    /// Attributes are read before any child, so convex_hull_of is already known
                    /// when the first child element arrives.
                    /// </summary>
                    public override void Read(XmlTextReader reader)
                    {
                        string strElementName = reader.Name;
                        bool bIsEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "convex_hull_of")
                            {
                                this.convex_hull_of = reader.Value;
                            }
                        }
                        if (bIsEmptyElement)
                            return;

                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    // Only a convex_mesh without convex_hull_of has geometry data
                                    // of its own to parse. Otherwise every child goes to
                                    // DummyRead.
                                    if (this.convex_hull_of == null)
                                    {
                                        switch (reader.Name)
                                        {
                                            case "source":
                                                {
                                                    Collada.Source source = new Collada.Source();
                                                    ar_source.Add(source);
                                                    source.Read(reader);
                                                }
                                                break;

                                            case "vertices":
                                                // Vertices is given this mesh as its owner. A second
                                                // vertices child replaces the first.
                                                this.vertices = new Vertices(this);
                                                this.vertices.Read(reader);
                                                break;

                                            case "polygons":
                                                {
                                                    // Each primitive kind (polygons, polylist,
                                                    // triangles, trifans, tristrips) is collected in its
                                                    // own list on the base Mesh, in document order, with
                                                    // this mesh as owner.
                                                    Collada.Polygons polygons = new Collada.Polygons(this);
                                                    ar_polygons.Add(polygons);
                                                    polygons.Read(reader);
                                                    break;
                                                }
                                            case "polylist":
                                                {
                                                    Collada.Polylist polylist = new Collada.Polylist(this);
                                                    ar_polylist.Add(polylist);
                                                    polylist.Read(reader);
                                                    break;
                                                }
                                            case "triangles":
                                                {
                                                    Collada.Triangles triangles = new Collada.Triangles(this);
                                                    ar_triangles.Add(triangles);
                                                    triangles.Read(reader);
                                                    break;
                                                }
                                            case "trifans":
                                                {
                                                    Collada.Trifans trifans = new Collada.Trifans(this);
                                                    ar_trifans.Add(trifans);
                                                    trifans.Read(reader);
                                                    break;
                                                }
                                            case "tristrips":
                                                {
                                                    Collada.Tristrips tristrips = new Collada.Tristrips(this);
                                                    ar_tristrips.Add(tristrips);
                                                    tristrips.Read(reader);
                                                    break;
                                                }

                                            default:
                                                Collada.DummyRead(reader);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        Collada.DummyRead(reader);
                                    }
                                    break;
                                case XmlNodeType.EndElement:
                                    if (reader.Name != strElementName)
                                    {
                                        throw new Exception();
                                    }
                                    return;
                            }
                        }
                        throw new Exception();
                    }

                    /// <summary>
                    /// Conversion runs through the base Mesh only when the convex mesh carries its
                    /// own data. With convex_hull_of set, the call does nothing.
                    /// </summary>
                    public override void ConvertToMeshData()
                    {
                        if (this.convex_hull_of == null)
                        {
                            base.ConvertToMeshData();
                        }
                    }
                }


                partial class Mesh
                {
                    /// <summary>
                    /// Owning geometry, supplied to the constructor by Geometry.Read.
                    /// </summary>
                    public Collada.Geometry geometry;

                    public SlimDX.Vector3[] vPoints;
                    /// <summary>
                    /// CopyContents reads each entry of arFaceIndices as an int[] or null, and each
                    /// entry of arFaceMaterials and arFaceGroupSymbols as a string. An entry of
                    /// another type makes its foreach throw InvalidCastException.
                    /// </summary>
                    public ArrayList arFaceIndices;
                    public ArrayList arFaceMaterials;
                    public ArrayList arFaceGroupSymbols;
                    /// <summary>
                    /// One ArrayList of Collada.PolyPoint per entry. An entry may be null.
                    /// </summary>
                    public ArrayList[] vertexPoint_polyPoints;
                    public Collada.Vertices vertices;

                    /// <summary>
                    /// Copies this mesh's converted arrays into mesh. vPoints and each face index
                    /// array get new arrays, the string lists get new lists holding the same
                    /// strings, and each PolyPoint is copied through Clone. A field that is null
                    /// here leaves the target's field as it was instead of clearing it. geometry
                    /// and vertices are not copied.
                    /// </summary>
                    public void CopyContents(Collada.Mesh mesh)
                    {
                        if (this.vPoints != null)
                        {
                            mesh.vPoints = new SlimDX.Vector3[vPoints.Length];
                            for (int i = 0; i < this.vPoints.Length; i++)
                            {
                                mesh.vPoints[i] = this.vPoints[i];
                            }
                        }
                        if (this.arFaceIndices != null)
                        {
                            mesh.arFaceIndices = new ArrayList();
                            foreach (int[] face in this.arFaceIndices)
                            {
                                int[] newFace = null;
                                // A null face is copied as a null entry, so the copy has the same
                                // count and order of faces as the source.
                                if (face != null)
                                {
                                    newFace = new int[face.Length];
                                    for (int j = 0; j < face.Length; j++)
                                    {
                                        newFace[j] = face[j];
                                    }
                                }
                                mesh.arFaceIndices.Add(newFace);
                            }
                        }
                        if (this.arFaceMaterials != null)
                        {
                            mesh.arFaceMaterials = new ArrayList();
                            foreach (string faceMaterial in this.arFaceMaterials)
                            {
                                mesh.arFaceMaterials.Add(faceMaterial);
                            }
                        }
                        if (this.arFaceGroupSymbols != null)
                        {
                            mesh.arFaceGroupSymbols = new ArrayList();
                            foreach (string faceGroupSymbol in this.arFaceGroupSymbols)
                            {
                                mesh.arFaceGroupSymbols.Add(faceGroupSymbol);
                            }
                        }
                        if (this.vertexPoint_polyPoints != null)
                        {
                            mesh.vertexPoint_polyPoints = new ArrayList[this.vertexPoint_polyPoints.Length];
                            for (int i = 0; i < this.vertexPoint_polyPoints.Length; i++)
                            {
                                // A null entry stays null in the copy, keeping indices aligned
                                // with the source array.
                                if (this.vertexPoint_polyPoints[i] != null)
                                {
                                    mesh.vertexPoint_polyPoints[i] = new ArrayList();
                                    foreach (Collada.PolyPoint vertexPoint_polyPoint in this.vertexPoint_polyPoints[i])
                                    {
                                        mesh.vertexPoint_polyPoints[i].Add(vertexPoint_polyPoint.Clone());
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion

                #endregion
                #endregion
            }
        }
	}
}
