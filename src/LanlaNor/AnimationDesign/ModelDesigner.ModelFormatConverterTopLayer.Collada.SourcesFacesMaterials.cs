/*
 * Reads parts of a Collada XML document with a forward-only XmlTextReader: sources with their
 * arrays and accessor stride, inputs, p index lists, tristrip face sets and effects, and turns
 * materials into skin materials. Each Read method starts with the reader on its element's start
 * tag and stops on the matching end tag. Unknown children are skipped through DummyRead, and a
 * bare Exception is thrown when the input ends early or an end tag does not match. Once read,
 * ConvertToMeshData links each input offset to the vertex, normal, colour or texture coordinate
 * source of the owning mesh. The face set then turns every p list into PolyPoint arrays, one per
 * face, in arPolyPoints. An effect resolves its texture through its newparam table to an image
 * file name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>
            /// The up axis a Collada file declares, and the one an export is written for.
            /// </summary>
            public enum UpAxisType { X_UP, Y_UP, Z_UP }

            private partial class Collada
            {
                private enum NodeType { NODE, JOINT }

                /// <summary>
                /// Skips the element the reader sits on, children included. On return the reader
                /// sits on its end tag (or on the element itself when it is empty).
                /// </summary>
                public static void DummyRead(XmlTextReader reader)
                {
                    // Read methods call this after walking the attributes with
                    // MoveToNextAttribute. Moving back to the element makes IsEmptyElement and
                    // Depth describe the element rather than an attribute node.
                    if (reader.NodeType == XmlNodeType.Attribute)
                    {
                        reader.MoveToElement();
                    }
                    // An empty element such as <extra/> has no end tag, so reading on would
                    // swallow its siblings and the parent's end tag.
                    if (reader.IsEmptyElement)
                    {
                        return;
                    }
                    // A start tag and its own end tag share a depth, and nested end tags lie
                    // deeper. So the first EndElement back at this depth closes the skipped
                    // element.
                    int depth = reader.Depth;
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
                        {
                            return;
                        }
                    }
                    // The input ran out before the element was closed.
                    throw new Exception();
                }

                /// <summary>
                /// Parses whitespace-separated numbers written with '.' decimals.
                /// </summary>
                public static float[] ReadFloatArrayFromString(string text)
                {
                    // For example, "1.5 -2\n3e2" gives {1.5, -2, 300}. Empty or null text gives an
                    // empty array, and a word that is not a number makes float.Parse throw.
                    string[] words = SplitWords(text);
                    float[] values = new float[words.Length];
                    for (int i = 0; i < words.Length; i++)
                    {
                        // The invariant culture keeps '.' as the decimal mark, so a machine set to
                        // a ',' locale still reads "1.5" as one and a half.
                        values[i] = float.Parse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                    return values;
                }

                private static string[] SplitWords(string text)
                {
                    // Null counts as empty. RemoveEmptyEntries drops runs of separators, so "  1
                    // \n 2 " yields exactly two words.
                    return (text ?? string.Empty).Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                }

                /// <summary>
                /// Reads the text content of the element the reader sits on, leaving the reader on
                /// its end tag.
                /// </summary>
                private static string ReadElementText(XmlTextReader reader)
                {
                    // Moving back to the element is needed for the same reason as in DummyRead.
                    if (reader.NodeType == XmlNodeType.Attribute)
                    {
                        reader.MoveToElement();
                    }
                    if (reader.IsEmptyElement)
                    {
                        return string.Empty;
                    }
                    // The name is kept so that the closing tag can be checked against it.
                    string element_name = reader.Name;
                    System.Text.StringBuilder text = new System.Text.StringBuilder();
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Text:
                            case XmlNodeType.CDATA:
                            case XmlNodeType.Whitespace:
                            case XmlNodeType.SignificantWhitespace:
                                // Each text piece gets a trailing space so pieces split by a
                                // comment or CDATA do not run together. For example, "1
                                // 2<!--c-->3" gives "1 2 3 " rather than "1 23". Comment nodes
                                // fall through the switch and are dropped.
                                text.Append(reader.Value).Append(' ');
                                break;
                            case XmlNodeType.Element:
                                // A child element is skipped whole and adds no text, and DummyRead
                                // leaves the reader on the child's end tag.
                                DummyRead(reader);
                                break;
                            case XmlNodeType.EndElement:
                                // Nested end tags were consumed by DummyRead, so the next
                                // EndElement should be this element's own.
                                if (reader.Name != element_name)
                                    throw new Exception();
                                return text.ToString();
                        }
                    }
                    throw new Exception();
                }

                /// <summary>
                /// One corner of a face: the point it uses and, where the file gives them, its
                /// normal, colour and texture coordinate, each with the source and index it came
                /// from. polyIndex is the face it belongs to.
                /// </summary>
                private class PolyPoint
                {
                    public Source vertexSource;
                    /// <summary>
                    /// Each -1 index means the face set gave no index of that kind for this corner.
                    /// </summary>
                    public long vertexIndex = -1;
                    public Source normalSource;
                    public long normalIndex = -1;
                    public Source txCoordSource;
                    public long txCoordIndex = -1;
                    public Source colorSource;
                    public long colorIndex = -1;
                    public ReferenceVector3 vNormal;
                    public ReferenceVector3 vColor;
                    public Vector2 vTxCoord;
                    /// <summary>
                    /// This is -1 until something assigns the face, and each face needs its own
                    /// copy of the point.
                    /// </summary>
                    public int polyIndex = -1;

                    public PolyPoint Clone()
                    {
                        // MemberwiseClone copies the source references, the indices, polyIndex and
                        // vTxCoord, a struct copied by value. The normal and colour wrappers are
                        // rebuilt from their v values, so the clone holds wrapper objects of its
                        // own rather than sharing them with the original.
                        PolyPoint copy = (PolyPoint)this.MemberwiseClone();
                        copy.vNormal = (this.vNormal != null) ? new ReferenceVector3(this.vNormal.v) : null;
                        copy.vColor = (this.vColor != null) ? new ReferenceVector3(this.vColor.v) : null;
                        return copy;
                    }
                }

                /// <summary>
                /// A source element: its float, name or IDREF array and the stride of its
                /// accessor (the number of values per element).
                /// </summary>
                private class Source
                {
                    public class Float_array
                    {
                        public string id;
                        public float[] floats;
                    }

                    public class Name_array
                    {
                        public string id;
                        public string[] names;
                    }

                    public string id;
                    public string name;
                    public Float_array float_array;
                    public Name_array name_array;
                    public Name_array iDREF_array;
                    /// <summary>
                    /// The default of 1 is replaced only by a positive accessor stride. Consumers
                    /// raise it to the number of values they need (see GetElement).
                    /// </summary>
                    public int stride = 1;

                    public void Read(XmlTextReader reader)
                    {
                        string element_name = reader.Name;
                        // This is read before MoveToNextAttribute, because the flag no longer
                        // describes the element once the reader sits on an attribute.
                        bool bEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "id") this.id = reader.Value;
                            else if (reader.Name == "name") this.name = reader.Value;
                        }
                        if (bEmptyElement) return;
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    switch (reader.Name)
                                    {
                                        case "float_array":
                                            this.float_array = new Float_array();
                                            this.float_array.id = reader.GetAttribute("id");
                                            // The id attribute is read while the reader still sits
                                            // on the element, since ReadElementText then moves it
                                            // to the end tag. Later arrays of the same kind
                                            // replace earlier ones.
                                            this.float_array.floats = ReadFloatArrayFromString(ReadElementText(reader));
                                            break;
                                        case "Name_array":
                                            this.name_array = new Name_array();
                                            this.name_array.id = reader.GetAttribute("id");
                                            this.name_array.names = SplitWords(ReadElementText(reader));
                                            break;
                                        case "IDREF_array":
                                            this.iDREF_array = new Name_array();
                                            this.iDREF_array.id = reader.GetAttribute("id");
                                            this.iDREF_array.names = SplitWords(ReadElementText(reader));
                                            break;
                                        // technique_common is entered rather than skipped, so its
                                        // accessor child is reached by this same loop.
                                        case "technique_common":
                                            break;
                                        case "accessor":
                                            {
                                                string strideText = reader.GetAttribute("stride");
                                                int value;
                                                // For example, stride="3" sets 3, while a missing,
                                                // "0" or non-numeric value keeps the current stride.
                                                if (strideText != null && int.TryParse(strideText, out value) && value > 0)
                                                {
                                                    this.stride = value;
                                                }
                                                // The accessor's param children are skipped; only
                                                // the stride is used from it.
                                                DummyRead(reader);
                                            }
                                            break;
                                        default:
                                            DummyRead(reader);
                                            break;
                                    }
                                    break;
                                case XmlNodeType.EndElement:
                                    // The end of technique_common is passed by, so only the
                                    // source's own end tag ends the loop.
                                    if (reader.Name == "technique_common")
                                        break;
                                    if (reader.Name != element_name)
                                        throw new Exception();
                                    return;
                            }
                        }
                        throw new Exception();
                    }

                    /// <summary>
                    /// Sorts sources by id, so that values split over several sources join in a
                    /// fixed order.
                    /// </summary>
                    public static void Sort(ArrayList sources)
                    {
                        sources.Sort(new SourceIdComparer());
                    }

                    private class SourceIdComparer : IComparer
                    {
                        public int Compare(object x, object y)
                        {
                            // The comparison is ordinal, so "pos-B" sorts before "pos-a" because
                            // upper-case letters have lower codes. A null id sorts before any
                            // other id.
                            return string.CompareOrdinal(((Source)x).id, ((Source)y).id);
                        }
                    }
                }

                /// <summary>
                /// An input element without offset (in vertices, joints, sampler ...).
                /// </summary>
                private class InputLocal
                {
                    public string semantic;
                    public string source;

                    public void Read(XmlTextReader reader)
                    {
                        // As in Source.Read, the empty flag is taken before the attributes move
                        // the reader. MoveToElement then lets DummyRead skip any children.
                        bool bEmptyElement = reader.IsEmptyElement;
                        string element_name = reader.Name;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "semantic") this.semantic = reader.Value;
                            else if (reader.Name == "source") this.source = reader.Value;
                        }
                        reader.MoveToElement();
                        if (!bEmptyElement) DummyRead(reader);
                    }
                }

                /// <summary>
                /// An input element with the offset of its index inside each point of a p list.
                /// </summary>
                private class InputLocalOffset
                {
                    public string semantic;
                    public string source;
                    /// <summary>
                    /// offset is parsed with uint.Parse, so a negative or non-numeric value throws.
                    /// set stays -1 when the attribute is absent.
                    /// </summary>
                    public uint offset;
                    public int set = -1;

                    public void Read(XmlTextReader reader)
                    {
                        bool bEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "semantic") this.semantic = reader.Value;
                            else if (reader.Name == "source") this.source = reader.Value;
                            else if (reader.Name == "offset") this.offset = uint.Parse(reader.Value);
                            else if (reader.Name == "set") this.set = int.Parse(reader.Value);
                        }
                        reader.MoveToElement();
                        if (!bEmptyElement) DummyRead(reader);
                    }
                }

                /// <summary>
                /// A p element: the index list of a face set.
                /// </summary>
                private class P
                {
                    /// <summary>
                    /// Starting with an empty array means a p that fails to read still leaves a
                    /// usable, empty list.
                    /// </summary>
                    public uint[] indices = new uint[0];

                    public void Read(XmlTextReader reader)
                    {
                        // For example, "0 1 2 3" gives {0, 1, 2, 3}. A negative or non-numeric
                        // word makes uint.Parse throw.
                        string[] words = SplitWords(ReadElementText(reader));
                        this.indices = new uint[words.Length];
                        for (int i = 0; i < words.Length; i++)
                        {
                            this.indices[i] = uint.Parse(words[i], CultureInfo.InvariantCulture);
                        }
                    }
                }

                /// <summary>
                /// The common part of the face sets (polygons, polylist, triangles, trifans,
                /// tristrips): their inputs and p lists, and the conversion of the p indices into
                /// PolyPoint arrays, one array per face, in arPolyPoints.
                /// </summary>
                private abstract class Faces
                {
                    /// <summary>
                    /// This is the owning mesh; the face set looks up sources in its ar_source and
                    /// vertices.
                    /// </summary>
                    public Mesh mesh;
                    public string name;
                    public uint count;
                    public string material;
                    public ArrayList ar_input = new ArrayList();
                    public ArrayList ar_p = new ArrayList();
                    public ArrayList arPolyPoints;
                    /// <summary>
                    /// This is the number of indices per point in a p list, one more than the
                    /// highest input offset.
                    /// </summary>
                    protected int dataStride = 1;
                    /// <summary>
                    /// An offset of -1 means the face set has no index for that kind.
                    /// </summary>
                    protected int vertexSourceOffset = -1;
                    protected int normalSourceOffset = -1;
                    protected int colorSourceOffset = -1;
                    protected int txcoordSourceOffset = -1;
                    /// <summary>
                    /// This is set when any index falls outside its source;
                    /// ConvertToMeshData_Internal then discards the whole result.
                    /// </summary>
                    protected bool indexOutoffRange;
                    private Source normalSource;
                    private Source colorSource;
                    private Source txcoordSource;

                    /// <summary>
                    /// Works out where each kind of index sits in a point of the p lists and which
                    /// source it reads, then lets the face set build arPolyPoints.
                    /// </summary>
                    public void ConvertToMeshData_New()
                    {
                        // Resetting first keeps a repeated call from reusing the offsets, sources
                        // or result of an earlier one.
                        this.arPolyPoints = null;
                        this.indexOutoffRange = false;
                        this.vertexSourceOffset = this.normalSourceOffset = this.colorSourceOffset = this.txcoordSourceOffset = -1;
                        this.normalSource = this.colorSource = this.txcoordSource = null;
                        int maxOffset = -1;
                        foreach (InputLocalOffset input in this.ar_input)
                        {
                            int offset = (int)input.offset;
                            // Every input counts toward the stride, even one whose semantic is not
                            // used. For example, VERTEX at 0, NORMAL at 1 and TEXCOORD at 2 give
                            // maxOffset 2. Point i then reads its normal index at p[3*i+1].
                            maxOffset = Math.Max(maxOffset, offset);
                            string semantic = (input.semantic ?? string.Empty).ToUpperInvariant();
                            if (semantic == "VERTEX")
                            {
                                this.vertexSourceOffset = offset;
                                // Normals, colours and texture coordinates may also be given on
                                // the vertices element; they then share the vertex index.
                                if (this.mesh.vertices != null)
                                {
                                    foreach (InputLocal vertexInput in this.mesh.vertices.ar_input)
                                    {
                                        // Sources listed on the vertices element take the VERTEX
                                        // offset. Only NORMAL, COLOR and TEXCOORD are kept by
                                        // AssignSource, so POSITION entries here change nothing.
                                        AssignSource((vertexInput.semantic ?? string.Empty).ToUpperInvariant(), FindSource(vertexInput.source), offset);
                                    }
                                }
                            }
                            else if (this.txcoordSourceOffset < 0 || semantic != "TEXCOORD")
                            {
                                AssignSource(semantic, FindSource(input.source), offset);
                            }
                        }
                        // With no inputs at all this gives 1 and leaves vertexSourceOffset at -1,
                        // so no faces are built.
                        this.dataStride = maxOffset + 1;
                        ConvertToMeshData_Internal();
                    }

                    public void ConvertToMeshData()
                    {
                        ConvertToMeshData_New();
                    }

                    protected abstract void ConvertToMeshData_Internal();

                    private void AssignSource(string semantic, Source source, int offset)
                    {
                        // An unresolved reference leaves any earlier source and offset for that
                        // semantic in place.
                        if (source == null)
                        {
                            return;
                        }
                        if (semantic == "NORMAL")
                        {
                            this.normalSourceOffset = offset;
                            this.normalSource = source;
                        }
                        else if (semantic == "COLOR")
                        {
                            this.colorSourceOffset = offset;
                            this.colorSource = source;
                        }
                        else if (semantic == "TEXCOORD")
                        {
                            this.txcoordSourceOffset = offset;
                            this.txcoordSource = source;
                        }
                    }

                    private Source FindSource(string reference)
                    {
                        // References take the form "#id". A source with id "m-normals" matches
                        // "#m-normals", and the first match in ar_source is returned.
                        foreach (Source source in this.mesh.ar_source)
                        {
                            if ("#" + source.id == reference)
                            {
                                return source;
                            }
                        }
                        return null;
                    }

                    /// <summary>
                    /// Fills one PolyPoint from its indices (-1 where the file gives none). An
                    /// index outside its source sets indexOutoffRange.
                    /// </summary>
                    protected void SetPolyPointContents(PolyPoint polyPoint, int vertexIndex, int normalIndex, int colorIndex, int txcoordIndex)
                    {
                        // The vertex index runs over the position sources of the vertices
                        // element one after the other.
                        int localIndex = vertexIndex;
                        if (this.mesh.vertices != null && localIndex >= 0)
                        {
                            foreach (Source source in this.mesh.vertices.sources)
                            {
                                // Each position source holds floats/3 points, counted without
                                // regard to its stride. For example, sources of 12 and 9 floats
                                // hold 4 and 3 points. Index 5 skips the first (5 - 4 = 1) and
                                // lands on point 1 of the second, while index 7 finds no source.
                                int numPoints = (source.float_array != null && source.float_array.floats != null) ? source.float_array.floats.Length / 3 : 0;
                                if (localIndex < numPoints)
                                {
                                    polyPoint.vertexSource = source;
                                    polyPoint.vertexIndex = localIndex;
                                    break;
                                }
                                localIndex -= numPoints;
                            }
                        }
                        // A corner with no vertex gets no normal, colour or texture coordinate
                        // either.
                        if (polyPoint.vertexSource == null)
                        {
                            this.indexOutoffRange = true;
                            return;
                        }
                        float[] values;
                        // When GetElement returns null, the normal fields stay unset and the point
                        // keeps no normal.
                        if (normalIndex > -1 && this.normalSource != null)
                        {
                            values = GetElement(this.normalSource, normalIndex, 3);
                            if (values != null)
                            {
                                polyPoint.normalSource = this.normalSource;
                                polyPoint.normalIndex = normalIndex;
                                polyPoint.vNormal = new ReferenceVector3(new Vector3(values[0], values[1], values[2]));
                            }
                        }
                        if (colorIndex > -1 && this.colorSource != null)
                        {
                            // Only three colour values are taken, so with an RGBA source the
                            // fourth is not read. The stride of 4 still steps correctly through
                            // the array.
                            values = GetElement(this.colorSource, colorIndex, 3);
                            if (values != null)
                            {
                                polyPoint.colorSource = this.colorSource;
                                polyPoint.colorIndex = colorIndex;
                                polyPoint.vColor = new ReferenceVector3(new Vector3(values[0], values[1], values[2]));
                            }
                        }
                        if (txcoordIndex > -1 && this.txcoordSource != null)
                        {
                            values = GetElement(this.txcoordSource, txcoordIndex, 2);
                            if (values != null)
                            {
                                polyPoint.txCoordSource = this.txcoordSource;
                                polyPoint.txCoordIndex = txcoordIndex;
                                polyPoint.vTxCoord = new Vector2(values[0], values[1]);
                            }
                        }
                    }

                    /// <summary>
                    /// The first numValues values of element index of the source, or null (and
                    /// indexOutoffRange set) when the source is too short.
                    /// </summary>
                    private float[] GetElement(Source source, int index, int numValues)
                    {
                        // A source without floats yields nothing, and this case does not set
                        // indexOutoffRange.
                        if (source.float_array == null || source.float_array.floats == null)
                        {
                            return null;
                        }
                        // A stride smaller than the values needed is raised to that count. A
                        // normal source with the default stride 1 is read as 3 values per element.
                        // A texture source with stride 3 (u v w), index 2 and numValues 2 reads
                        // floats[6] and floats[7].
                        int stride = Math.Max(source.stride, numValues);
                        int start = index * stride;
                        // The element must fit completely; a partial element at the end of the
                        // array counts as out of range.
                        if (start + numValues > source.float_array.floats.Length)
                        {
                            this.indexOutoffRange = true;
                            return null;
                        }
                        float[] values = new float[numValues];
                        Array.Copy(source.float_array.floats, start, values, 0, numValues);
                        return values;
                    }
                }

                /// <summary>
                /// A tristrips element: each p list is one strip, whose points i, i+1, i+2 make a
                /// triangle, every second one turned round to keep the winding.
                /// </summary>
                private class Tristrips : Faces
                {
                    public Tristrips(Mesh mesh)
                    {
                        this.mesh = mesh;
                    }

                    public void Read(XmlTextReader reader)
                    {
                        string element_name = reader.Name;
                        bool bEmptyElement = reader.IsEmptyElement;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "name")
                                this.name = (reader.Value != null) ? reader.Value.Trim() : reader.Value;
                            else if (reader.Name == "count")
                                this.count = uint.Parse(reader.Value);
                            else if (reader.Name == "material")
                                this.material = "#" + this.mesh.geometry.id + reader.Value;
                        }
                        if (bEmptyElement) return;
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    // Each input and p is added to its list in file order. That
                                    // order is what ConvertToMeshData_New walks, and it decides
                                    // which TEXCOORD wins.
                                    if (reader.Name == "input")
                                    {
                                        InputLocalOffset input = new InputLocalOffset();
                                        this.ar_input.Add(input);
                                        input.Read(reader);
                                    }
                                    else if (reader.Name == "p")
                                    {
                                        P p = new P();
                                        this.ar_p.Add(p);
                                        p.Read(reader);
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

                    protected override void ConvertToMeshData_Internal()
                    {
                        // Without a VERTEX input, arPolyPoints stays null, as reset in
                        // ConvertToMeshData_New.
                        if (this.vertexSourceOffset < 0)
                        {
                            return;
                        }
                        try
                        {
                            this.arPolyPoints = new ArrayList();
                            foreach (P p in this.ar_p)
                            {
                                // Integer division drops any leftover indices. For example, a
                                // dataStride of 2 and 11 indices give 5 points, and the last index
                                // is ignored.
                                int numPoints = p.indices.Length / this.dataStride;
                                PolyPoint[] strip = new PolyPoint[numPoints];
                                for (int i = 0; i < numPoints; i++)
                                {
                                    strip[i] = new PolyPoint();
                                    int baseIndex = this.dataStride * i;
                                    // Offsets are always below dataStride, so these reads stay
                                    // inside the point's block of indices.
                                    this.SetPolyPointContents(strip[i],
                                        (int)p.indices[baseIndex + this.vertexSourceOffset],
                                        this.normalSourceOffset > -1 ? (int)p.indices[baseIndex + this.normalSourceOffset] : -1,
                                        this.colorSourceOffset > -1 ? (int)p.indices[baseIndex + this.colorSourceOffset] : -1,
                                        this.txcoordSourceOffset > -1 ? (int)p.indices[baseIndex + this.txcoordSourceOffset] : -1);
                                }
                                // A strip of fewer than three points gives no triangle.
                                for (int i = 0; i + 2 < numPoints; i++)
                                {
                                    // For example, points 0 to 4 give (0,1,2), (2,1,3) and
                                    // (2,3,4). On odd steps the first two points are swapped so
                                    // all triangles face the same way.
                                    PolyPoint[] triangle = (i % 2 == 0)
                                        ? new PolyPoint[] { strip[i], strip[i + 1], strip[i + 2] }
                                        : new PolyPoint[] { strip[i + 1], strip[i], strip[i + 2] };
                                    // A point shared by several faces gets its own copy in each,
                                    // because the mesh stores the face index in it.
                                    for (int j = 0; j < 3; j++)
                                    {
                                        triangle[j] = triangle[j].Clone();
                                    }
                                    this.arPolyPoints.Add(triangle);
                                }
                            }
                            // Any single out-of-range index drops the whole face set rather than
                            // just the faces affected.
                            if (this.arPolyPoints.Count == 0 || this.indexOutoffRange)
                            {
                                this.arPolyPoints = null;
                            }
                        }
                        catch
                        {
                            // Any exception while building, such as a failed conversion, is
                            // treated like an empty set: arPolyPoints ends up null.
                            this.arPolyPoints = null;
                        }
                    }
                }

                /// <summary>
                /// A library_materials element and the materials it holds.
                /// </summary>
                private class Library_materials
                {
                    public ArrayList ar_material = new ArrayList();
                }

                /// <summary>
                /// A material element of a library_materials.
                /// </summary>
                private class ColladaMaterial
                {
                    public string id;
                    public string name;
                    public string effectUrl;
                    /// <summary>
                    /// This is used only by CreateSkinMaterial, and stays null when no effect has
                    /// been set.
                    /// </summary>
                    public Effect effect;

                    /// <summary>
                    /// A new skin material standing for this Collada material, named after it
                    /// (its id when it has no name), in its effect's diffuse colour.
                    /// </summary>
                    public SkinMaterial CreateSkinMaterial()
                    {
                        // For example, a material with id "m1" and no name attribute gives a skin
                        // material named "m1".
                        SkinMaterial skinMaterial = new SkinMaterial(!string.IsNullOrEmpty(this.name) ? this.name : this.id);
                        // Color.Empty marks that no diffuse colour was read. In that case the skin
                        // material keeps its own default diffuse.
                        if (this.effect != null && this.effect.diffuse != System.Drawing.Color.Empty)
                        {
                            skinMaterial.material.Diffuse = this.effect.diffuse;
                        }
                        return skinMaterial;
                    }
                }

                /// <summary>
                /// An effect element of a library_effects: its diffuse colour, or the texture its
                /// diffuse names, with the sid of each newparam to its sampler's source (a
                /// surface sid) or its surface's init_from (an image id).
                /// </summary>
                private class Effect
                {
                    public string id;
                    public System.Drawing.Color diffuse = System.Drawing.Color.Empty;
                    public string texture;
                    /// <summary>
                    /// This maps each newparam sid to the text of its sampler's source (a surface
                    /// sid) or its surface's init_from (an image id).
                    /// </summary>
                    public Hashtable sid_source_table = new Hashtable();

                    public void Read(XmlTextReader reader)
                    {
                        this.id = reader.GetAttribute("id");
                        if (reader.IsEmptyElement) return;
                        // As in DummyRead, the effect's own end tag is the first EndElement back
                        // at this depth.
                        int depth = reader.Depth;
                        // The sid carries over to every following init_from or source until the
                        // next newparam. Entries read before any newparam are stored under the
                        // empty key.
                        string sid = string.Empty;
                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    switch (reader.Name)
                                    {
                                        case "newparam":
                                            sid = reader.GetAttribute("sid") ?? string.Empty;
                                            break;
                                        case "init_from":
                                        case "source":
                                            // Trim removes the trailing space that ReadElementText
                                            // adds.
                                            this.sid_source_table[sid] = ReadElementText(reader).Trim();
                                            break;
                                        case "diffuse":
                                            // A color or texture element, or the colour as text (the extra
                                            // technique this program writes).
                                            if (reader.IsEmptyElement || !reader.Read())
                                                break;
                                            if (reader.NodeType == XmlNodeType.Text)
                                                this.diffuse = ReadColorFromString(reader.Value);
                                            else if (reader.Name == "color")
                                                this.diffuse = ReadColorFromString(ReadElementText(reader));
                                            else if (reader.Name == "texture")
                                                this.texture = reader.GetAttribute("texture") ?? ReadElementText(reader).Trim();
                                            break;
                                    }
                                    break;
                                case XmlNodeType.EndElement:
                                    if (reader.Depth == depth)
                                        return;
                                    break;
                            }
                        }
                        throw new Exception();
                    }

                    /// <summary>
                    /// The file of the image the diffuse texture names (the sampler names its
                    /// surface, the surface its image), or null.
                    /// </summary>
                    public string GetTextureFileName(Hashtable image_fileName_table)
                    {
                        string name = this.texture;
                        // At most two steps are taken: sampler sid to surface sid, then surface
                        // sid to image id. For example, texture "smp" with entries smp→srf and
                        // srf→img1 ends at "img1". A name with no entry is used as it stands.
                        for (int i = 0; i < 2 && name != null && this.sid_source_table.ContainsKey(name); i++)
                        {
                            name = (string)this.sid_source_table[name];
                        }
                        // The Hashtable indexer returns null for a missing key, so an unknown
                        // image id gives null.
                        return name != null ? (string)image_fileName_table[name] : null;
                    }
                }
            }
        }
    }
}
