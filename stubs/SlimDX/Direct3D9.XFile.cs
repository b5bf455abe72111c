// Stand-in for SlimDX.Direct3D9: reading meshes, frame hierarchies and animation sets from, and writing frame
// hierarchies to DirectX's text X file format ("xof 0303txt"). Binary and compressed X files are not read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SlimDX.Direct3D9
{
    /// <summary>
    /// Turns the text of an X file into a tree of typed, optionally named nodes, and then into
    /// meshes and frames. Tokenize drops separators, comments and angle-bracket ids, ParseObject
    /// nests objects and turns brace-wrapped names into reference nodes, and Parse keeps every
    /// top-level object except templates. ReadMesh walks Frame nodes, multiplying each
    /// FrameTransformMatrix onto its parent's, and merges all meshes through one Builder into a
    /// single Mesh whose per-triangle attribute selects a material. ReadHierarchy instead builds
    /// one allocator frame per Frame node, with untransformed mesh containers resolved through the
    /// name table, and loads each AnimationSet into the controller with key times divided by the
    /// ticks per second. WriteHierarchy walks the frames and their mesh containers back out as
    /// text.
    /// </summary>
    internal static class XFile
    {
        private class Node
        {
            public string Type, Name;
            public readonly List<string> Values = new List<string>();
            public readonly List<Node> Children = new List<Node>();
            public string Reference;
        }

        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        private static List<string> Tokenize(string text)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c) || c == ',' || c == ';') { i++; continue; }
                if (c == '/' && i + 1 < text.Length && text[i + 1] == '/' || c == '#')
                {
                    while (i < text.Length && text[i] != '\n') i++;
                    continue;
                }
                if (c == '<') { while (i < text.Length && text[i] != '>') i++; i++; continue; }
                if (c == '{' || c == '}') { tokens.Add(c.ToString()); i++; continue; }
                if (c == '"')
                {
                    int end = text.IndexOf('"', i + 1);
                    if (end < 0) end = text.Length;
                    tokens.Add(text.Substring(i, end - i + 1));
                    i = end + 1;
                    continue;
                }
                int start = i;
                while (i < text.Length && !char.IsWhiteSpace(text[i]) && ",;{}\"<".IndexOf(text[i]) < 0) i++;
                tokens.Add(text.Substring(start, i - start));
            }
            return tokens;
        }

        private static bool IsValue(string token)
        {
            return token.StartsWith("\"") || token.Length > 0 && (char.IsDigit(token[0]) || token[0] == '-' || token[0] == '+' || token[0] == '.');
        }

        /// <summary>Parses the object starting at tokens[pos] (its type name).</summary>
        private static Node ParseObject(List<string> tokens, ref int pos)
        {
            Node node = new Node { Type = tokens[pos++] };
            if (pos < tokens.Count && tokens[pos] != "{") node.Name = tokens[pos++];
            pos++; // "{"
            while (pos < tokens.Count && tokens[pos] != "}")
            {
                string t = tokens[pos];
                if (t == "{")
                {
                    Node reference = new Node { Reference = pos + 1 < tokens.Count ? tokens[pos + 1] : null };
                    while (pos < tokens.Count && tokens[pos] != "}") pos++;
                    pos++;
                    node.Children.Add(reference);
                }
                else if (IsValue(t))
                {
                    node.Values.Add(t);
                    pos++;
                }
                else
                {
                    node.Children.Add(ParseObject(tokens, ref pos));
                }
            }
            pos++; // "}"
            return node;
        }

        private static List<Node> Parse(Stream stream)
        {
            byte[] header = new byte[16];
            int read = stream.Read(header, 0, 16);
            string magic = Encoding.ASCII.GetString(header, 0, read);
            if (!magic.StartsWith("xof ") || magic.Length < 12 || magic.Substring(8, 4) != "txt ")
            {
                throw new Direct3D9Exception("Only text X files can be read by the SlimDX stand-in.");
            }
            List<string> tokens = Tokenize(new StreamReader(stream, Encoding.ASCII).ReadToEnd());
            List<Node> nodes = new List<Node>();
            int pos = 0;
            while (pos < tokens.Count)
            {
                if (tokens[pos] == "}" || tokens[pos] == "{" || IsValue(tokens[pos])) { pos++; continue; }
                Node node = ParseObject(tokens, ref pos);
                if (node.Type != "template") nodes.Add(node);
            }
            return nodes;
        }

        private class Builder
        {
            public readonly List<float[]> Vertices = new List<float[]>(); // x y z nx ny nz u v
            public readonly List<int> Colors = new List<int>();
            public readonly List<int> Indices = new List<int>();
            public readonly List<int> Attributes = new List<int>();
            public readonly List<ExtendedMaterial> Materials = new List<ExtendedMaterial>();
            public bool HasNormals, HasUV, HasColors;
        }

        private static float F(string s) { return float.Parse(s, NumberStyles.Float, Inv); }
        private static int I(string s) { return (int)double.Parse(s, NumberStyles.Float, Inv); }

        private static ExtendedMaterial ReadMaterial(Node m)
        {
            List<string> v = m.Values;
            Material material = new Material();
            if (v.Count >= 11)
            {
                material.Diffuse = new Color4(F(v[3]), F(v[0]), F(v[1]), F(v[2]));
                material.Power = F(v[4]);
                material.Specular = new Color4(F(v[5]), F(v[6]), F(v[7]));
                material.Emissive = new Color4(F(v[8]), F(v[9]), F(v[10]));
            }
            Node tex = m.Children.FirstOrDefault(c => c.Type == "TextureFilename" || c.Type == "TextureFileName");
            string file = tex != null && tex.Values.Count > 0 ? tex.Values[0].Trim('"').Replace("\\\\", "\\") : null;
            return new ExtendedMaterial { MaterialD3D = material, TextureFileName = file };
        }

        /// <summary>Adds one Mesh object (transformed by the frame matrices around it) to the builder.</summary>
        private static void AddMesh(Builder b, Node mesh, Matrix transform, Dictionary<string, Node> named)
        {
            List<string> v = mesh.Values;
            int p = 0;
            int nVertices = I(v[p++]);
            Vector3[] positions = new Vector3[nVertices];
            for (int i = 0; i < nVertices; i++, p += 3) positions[i] = Vector3.TransformCoordinate(new Vector3(F(v[p]), F(v[p + 1]), F(v[p + 2])), transform);
            int nFaces = I(v[p++]);
            List<int[]> faces = new List<int[]>();
            for (int f = 0; f < nFaces; f++)
            {
                int n = I(v[p++]);
                faces.Add(Enumerable.Range(0, n).Select(k => I(v[p + k])).ToArray());
                p += n;
            }

            Vector3[] normals = null;
            List<int[]> normalFaces = null;
            float[] uv = null;
            int[] colors = null;
            int[] faceMaterial = null;
            List<ExtendedMaterial> materials = new List<ExtendedMaterial>();
            foreach (Node child in mesh.Children)
            {
                List<string> cv = child.Values;
                int q = 0;
                switch (child.Type)
                {
                    case "MeshNormals":
                        int nNormals = I(cv[q++]);
                        normals = new Vector3[nNormals];
                        for (int i = 0; i < nNormals; i++, q += 3) normals[i] = Vector3.Normalize(Vector3.TransformNormal(new Vector3(F(cv[q]), F(cv[q + 1]), F(cv[q + 2])), transform));
                        int nFaceNormals = I(cv[q++]);
                        normalFaces = new List<int[]>();
                        for (int f = 0; f < nFaceNormals; f++)
                        {
                            int n = I(cv[q++]);
                            normalFaces.Add(Enumerable.Range(0, n).Select(k => I(cv[q + k])).ToArray());
                            q += n;
                        }
                        break;
                    case "MeshTextureCoords":
                        int nCoords = I(cv[q++]);
                        uv = new float[nCoords * 2];
                        for (int i = 0; i < nCoords * 2; i++) uv[i] = F(cv[q++]);
                        break;
                    case "MeshVertexColors":
                        int nColors = I(cv[q++]);
                        colors = new int[nVertices];
                        for (int i = 0; i < nColors; i++, q += 5)
                        {
                            int index = I(cv[q]);
                            if (index < nVertices) colors[index] = new Color4(F(cv[q + 4]), F(cv[q + 1]), F(cv[q + 2]), F(cv[q + 3])).ToArgb();
                        }
                        break;
                    case "MeshMaterialList":
                        int nMaterials = I(cv[q++]);
                        int nIndexes = I(cv[q++]);
                        faceMaterial = new int[nFaces];
                        for (int f = 0; f < nFaces; f++) faceMaterial[f] = nIndexes == 0 ? 0 : I(cv[q + Math.Min(f, nIndexes - 1)]);
                        foreach (Node m in child.Children)
                        {
                            Node material = m.Reference != null ? (named.ContainsKey(m.Reference) ? named[m.Reference] : null) : m;
                            if (material != null && material.Type == "Material") materials.Add(ReadMaterial(material));
                        }
                        break;
                }
            }
            if (materials.Count == 0)
            {
                materials.Add(new ExtendedMaterial { MaterialD3D = new Material { Diffuse = new Color4(1f, 0.5f, 0.5f, 0.5f), Power = 0f } });
            }

            b.HasNormals |= normals != null;
            b.HasUV |= uv != null;
            b.HasColors |= colors != null;
            int materialBase = b.Materials.Count;
            b.Materials.AddRange(materials);

            // A vertex per distinct (position, normal) pair, as faces may give a position different normals.
            Dictionary<long, int> vertexOf = new Dictionary<long, int>();
            for (int f = 0; f < faces.Count; f++)
            {
                int[] face = faces[f];
                int[] corner = new int[face.Length];
                for (int k = 0; k < face.Length; k++)
                {
                    int pi = face[k];
                    int ni = normalFaces != null && f < normalFaces.Count && k < normalFaces[f].Length ? normalFaces[f][k] : -1;
                    long key = ((long)pi << 32) | (uint)ni;
                    int index;
                    if (!vertexOf.TryGetValue(key, out index))
                    {
                        Vector3 pos = positions[pi];
                        Vector3 nor = ni >= 0 && ni < normals.Length ? normals[ni] : new Vector3(0f, 0f, 0f);
                        float u = uv != null && 2 * pi + 1 < uv.Length ? uv[2 * pi] : 0f, w = uv != null && 2 * pi + 1 < uv.Length ? uv[2 * pi + 1] : 0f;
                        index = b.Vertices.Count;
                        b.Vertices.Add(new[] { pos.X, pos.Y, pos.Z, nor.X, nor.Y, nor.Z, u, w });
                        b.Colors.Add(colors != null ? colors[pi] : -1);
                        vertexOf[key] = index;
                    }
                    corner[k] = index;
                }
                for (int k = 1; k + 1 < corner.Length; k++)
                {
                    b.Indices.AddRange(new[] { corner[0], corner[k], corner[k + 1] });
                    b.Attributes.Add(materialBase + (faceMaterial != null ? faceMaterial[f] : 0));
                }
            }
        }

        private static void Collect(Builder b, Node node, Matrix parent, Dictionary<string, Node> named)
        {
            if (node.Type == "Mesh")
            {
                AddMesh(b, node, parent, named);
                return;
            }
            if (node.Type != "Frame") return;
            Matrix world = LocalMatrix(node) * parent;
            foreach (Node child in node.Children) Collect(b, child, world, named);
        }

        /// <summary>All meshes of the file merged into one (frame transforms applied), with one subset per material.</summary>
        internal static Mesh ReadMesh(Device device, Stream stream, MeshFlags options)
        {
            List<Node> nodes = Parse(stream);
            Dictionary<string, Node> named = new Dictionary<string, Node>();
            foreach (Node n in nodes) if (n.Name != null) named[n.Name] = n;
            Builder b = new Builder();
            foreach (Node n in nodes) Collect(b, n, Matrix.Identity, named);
            if (b.Indices.Count == 0) throw new Direct3D9Exception("The X file holds no mesh.");
            return ToMesh(device, b, options);
        }

        private static Matrix ToMatrix(List<string> v, int at)
        {
            float[] m = v.Skip(at).Take(16).Select(F).ToArray();
            return new Matrix
            {
                M11 = m[0], M12 = m[1], M13 = m[2], M14 = m[3], M21 = m[4], M22 = m[5], M23 = m[6], M24 = m[7],
                M31 = m[8], M32 = m[9], M33 = m[10], M34 = m[11], M41 = m[12], M42 = m[13], M43 = m[14], M44 = m[15]
            };
        }

        private static Matrix LocalMatrix(Node frame)
        {
            Node ftm = frame.Children.FirstOrDefault(c => c.Type == "FrameTransformMatrix");
            return ftm != null && ftm.Values.Count >= 16 ? ToMatrix(ftm.Values, 0) : Matrix.Identity;
        }

        /// <summary>
        /// The frames of the file made by the allocator, each with its transform and its meshes (in the frame's own
        /// space) as mesh containers; top-level meshes and several top-level frames hang under an unnamed root. The
        /// controller holds the animation sets, each on its own track (set i on track i, where the import dialog reads
        /// them), and only the set on track 0 moves the frames it names.
        /// </summary>
        internal static Frame ReadHierarchy(Device device, Stream stream, MeshFlags options, IAllocateHierarchy allocator, out AnimationController controller)
        {
            List<Node> nodes = Parse(stream);
            Dictionary<string, Node> named = new Dictionary<string, Node>();
            foreach (Node n in nodes) if (n.Name != null) named[n.Name] = n;
            List<Frame> frames = new List<Frame>();
            List<Node> top = nodes.Where(n => n.Type == "Frame" || n.Type == "Mesh").ToList();
            if (top.Count == 0) throw new Direct3D9Exception("The X file holds no frame or mesh.");
            Frame root;
            if (top.Count == 1 && top[0].Type == "Frame")
            {
                root = BuildFrame(device, top[0], options, allocator, named, frames);
            }
            else
            {
                root = allocator.CreateFrame(null);
                frames.Add(root);
                AddChildren(device, root, top, options, allocator, named, frames);
            }

            Node ticks = nodes.FirstOrDefault(n => n.Type == "AnimTicksPerSecond");
            double ticksPerSecond = ticks != null && ticks.Values.Count > 0 ? I(ticks.Values[0]) : 4800;
            List<AnimationSet> sets = nodes.Where(n => n.Type == "AnimationSet").Select(n => ReadAnimationSet(n, ticksPerSecond)).ToList();
            controller = new AnimationController(frames.Count, Math.Max(1, sets.Count), Math.Max(2, sets.Count), 0);
            for (int i = 0; i < sets.Count; i++)
            {
                controller.RegisterAnimationSet(sets[i]);
                controller.SetTrackAnimationSet(i, sets[i]);
                if (i > 0) controller.DisableTrack(i);
            }
            Frame.RegisterNamedMatrices(root, controller);
            return root;
        }

        private static Frame BuildFrame(Device device, Node node, MeshFlags options, IAllocateHierarchy allocator, Dictionary<string, Node> named, List<Frame> frames)
        {
            Frame frame = allocator.CreateFrame(node.Name);
            frame.TransformationMatrix = LocalMatrix(node);
            frames.Add(frame);
            AddChildren(device, frame, node.Children, options, allocator, named, frames);
            return frame;
        }

        private static void AddChildren(Device device, Frame frame, List<Node> children, MeshFlags options, IAllocateHierarchy allocator, Dictionary<string, Node> named, List<Frame> frames)
        {
            MeshContainer last = null;
            foreach (Node child in children)
            {
                Node mesh = child.Reference != null && named.ContainsKey(child.Reference) && named[child.Reference].Type == "Mesh" ? named[child.Reference] : child;
                if (mesh.Type == "Frame")
                {
                    frame.AppendChild(BuildFrame(device, mesh, options, allocator, named, frames));
                }
                else if (mesh.Type == "Mesh")
                {
                    Builder b = new Builder();
                    AddMesh(b, mesh, Matrix.Identity, named);
                    if (b.Indices.Count == 0) continue;
                    Mesh m = ToMesh(device, b, options);
                    // Adjacency is passed as all -1, effect instances as empty and skin info as
                    // null, because no SkinWeights or XSkinMeshHeader object in the file is ever
                    // read here. D3DX's hierarchy loader instead hands the allocator the mesh's
                    // computed adjacency and, for skinned meshes, a skin info built from those
                    // objects.
                    MeshContainer container = allocator.CreateMeshContainer(mesh.Name, new MeshData(m), m.GetMaterials(), new EffectInstance[0],
                        Enumerable.Repeat(-1, 3 * m.FaceCount).ToArray(), null);
                    if (last == null) frame.MeshContainer = container; else last.NextMeshContainer = container;
                    last = container;
                }
            }
        }

        /// <summary>An AnimationSet object: per Animation the frame it names and its rotation, scale, position or matrix keys.</summary>
        private static AnimationSet ReadAnimationSet(Node node, double ticksPerSecond)
        {
            List<string> names = new List<string>();
            List<AnimationSet.Keys> keys = new List<AnimationSet.Keys>();
            double lastTime = 0;
            foreach (Node animation in node.Children.Where(c => c.Type == "Animation"))
            {
                Node target = animation.Children.FirstOrDefault(c => c.Reference != null) ?? animation.Children.FirstOrDefault(c => c.Type == "Frame");
                if (target == null) continue;
                AnimationSet.Keys k = new AnimationSet.Keys();
                foreach (Node key in animation.Children.Where(c => c.Type == "AnimationKey"))
                {
                    List<string> v = key.Values;
                    int type = I(v[0]), count = I(v[1]), p = 2;
                    for (int i = 0; i < count; i++)
                    {
                        double time = I(v[p]) / ticksPerSecond;
                        int n = I(v[p + 1]);
                        p += 2;
                        lastTime = Math.Max(lastTime, time);
                        switch (type)
                        {
                            case 0: k.Rotation.Add(time, new Quaternion(F(v[p + 1]), F(v[p + 2]), F(v[p + 3]), F(v[p]))); break;
                            case 1: k.Scale.Add(time, new Vector3(F(v[p]), F(v[p + 1]), F(v[p + 2]))); break;
                            case 2: k.Translation.Add(time, new Vector3(F(v[p]), F(v[p + 1]), F(v[p + 2]))); break;
                            case 3:
                            case 4: k.Transform.Add(time, ToMatrix(v, p)); break;
                        }
                        p += n;
                    }
                }
                names.Add(target.Reference ?? target.Name);
                keys.Add(k);
            }
            return new AnimationSet(node.Name, lastTime, names.ToArray()) { keys = keys.ToArray() };
        }

        private static Mesh ToMesh(Device device, Builder b, MeshFlags options)
        {
            VertexFormat fvf = VertexFormat.Position | (b.HasNormals ? VertexFormat.Normal : 0) | (b.HasColors ? VertexFormat.Diffuse : 0) | (b.HasUV ? VertexFormat.Texture1 : 0);
            if (b.Vertices.Count > 65535) options |= MeshFlags.Use32Bit;
            Mesh mesh = new Mesh(device, b.Indices.Count / 3, b.Vertices.Count, options, fvf);
            using (DataStream vs = mesh.LockVertexBuffer(LockFlags.None))
            {
                for (int i = 0; i < b.Vertices.Count; i++)
                {
                    float[] v = b.Vertices[i];
                    vs.Write(new Vector3(v[0], v[1], v[2]));
                    if (b.HasNormals) vs.Write(new Vector3(v[3], v[4], v[5]));
                    if (b.HasColors) vs.Write(b.Colors[i]);
                    if (b.HasUV) { vs.Write(v[6]); vs.Write(v[7]); }
                }
            }
            for (int i = 0; i < b.Indices.Count; i++) mesh.SetIndex(i, b.Indices[i]);
            using (DataStream attributes = mesh.LockAttributeBuffer(LockFlags.None))
            {
                attributes.WriteRange(b.Attributes.ToArray());
            }
            mesh.SetMaterials(b.Materials.ToArray());
            return mesh;
        }

        private static string Id(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            StringBuilder sb = new StringBuilder();
            foreach (char c in name) sb.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            if (char.IsDigit(sb[0])) sb.Insert(0, '_');
            return sb.ToString();
        }

        private static string N(float f) { return f.ToString("0.000000", Inv); }

        /// <summary>
        /// Only the frame tree is written, always in text form. D3DX's hierarchy saver also takes
        /// an animation controller and a choice of binary or compressed format. Here no animation
        /// sets are saved, so a file written and read back here loses its animations.
        /// </summary>
        internal static void WriteHierarchy(TextWriter w, Frame root)
        {
            w.WriteLine("xof 0303txt 0032");
            for (Frame f = root; f != null; f = f.Sibling) WriteFrame(w, f, "");
        }

        private static void WriteFrame(TextWriter w, Frame frame, string indent)
        {
            w.WriteLine(indent + "Frame " + (Id(frame.Name) ?? "") + " {");
            Matrix m = frame.TransformationMatrix;
            w.WriteLine(indent + " FrameTransformMatrix {");
            w.WriteLine(indent + "  " + string.Join(",", new[] { m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24, m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44 }.Select(N)) + ";;");
            w.WriteLine(indent + " }");
            for (MeshContainer c = frame.MeshContainer; c != null; c = c.NextMeshContainer)
            {
                if (c.MeshData != null && c.MeshData.Mesh != null) WriteMesh(w, c, indent + " ");
            }
            for (Frame child = frame.FirstChild; child != null; child = child.Sibling) WriteFrame(w, child, indent + " ");
            w.WriteLine(indent + "}");
        }

        private static void WriteMesh(TextWriter w, MeshContainer container, string indent)
        {
            Mesh mesh = container.MeshData.Mesh;
            VertexElement[] decl = mesh.GetDeclaration();
            int stride = mesh.BytesPerVertex;
            byte[] vb = mesh.VertexBuffer.data;
            Func<DeclarationUsage, int> offsetOf = usage =>
            {
                foreach (VertexElement e in decl) { if (e.Stream == 255) break; if (e.Usage == usage && e.UsageIndex == 0) return e.Offset; }
                return -1;
            };
            Func<int, int, int, string> floats = (v, offset, count) =>
                string.Join(";", Enumerable.Range(0, count).Select(k => N(BitConverter.ToSingle(vb, v * stride + offset + 4 * k)))) + ";";
            int nv = mesh.VertexCount, nf = mesh.FaceCount;
            string faces = string.Join(",\n", Enumerable.Range(0, nf).Select(f => indent + "  3;" + mesh.GetIndex(3 * f) + "," + mesh.GetIndex(3 * f + 1) + "," + mesh.GetIndex(3 * f + 2) + ";")) + ";";

            w.WriteLine(indent + "Mesh " + (Id(container.Name) ?? "") + " {");
            w.WriteLine(indent + " " + nv + ";");
            w.WriteLine(string.Join(",\n", Enumerable.Range(0, nv).Select(v => indent + "  " + floats(v, offsetOf(DeclarationUsage.Position), 3))) + ";");
            w.WriteLine(indent + " " + nf + ";");
            w.WriteLine(faces);
            int normal = offsetOf(DeclarationUsage.Normal);
            if (normal >= 0)
            {
                w.WriteLine(indent + " MeshNormals {");
                w.WriteLine(indent + " " + nv + ";");
                w.WriteLine(string.Join(",\n", Enumerable.Range(0, nv).Select(v => indent + "  " + floats(v, normal, 3))) + ";");
                w.WriteLine(indent + " " + nf + ";");
                w.WriteLine(faces);
                w.WriteLine(indent + " }");
            }
            int tex = offsetOf(DeclarationUsage.TextureCoordinate);
            if (tex >= 0)
            {
                w.WriteLine(indent + " MeshTextureCoords {");
                w.WriteLine(indent + " " + nv + ";");
                w.WriteLine(string.Join(",\n", Enumerable.Range(0, nv).Select(v => indent + "  " + floats(v, tex, 2))) + ";");
                w.WriteLine(indent + " }");
            }
            ExtendedMaterial[] materials = container.GetMaterials();
            if (materials.Length > 0)
            {
                DataStream attributeStream = mesh.LockAttributeBuffer(LockFlags.ReadOnly);
                int[] attributes = attributeStream.ReadRange<int>(nf);
                mesh.UnlockAttributeBuffer();
                w.WriteLine(indent + " MeshMaterialList {");
                w.WriteLine(indent + " " + materials.Length + ";");
                w.WriteLine(indent + " " + nf + ";");
                w.WriteLine(indent + " " + string.Join(",", attributes.Select(a => Math.Max(0, Math.Min(a, materials.Length - 1)).ToString(Inv))) + ";");
                foreach (ExtendedMaterial em in materials)
                {
                    Material m = em.MaterialD3D;
                    w.WriteLine(indent + "  Material {");
                    w.WriteLine(indent + "   " + N(m.Diffuse.Red) + ";" + N(m.Diffuse.Green) + ";" + N(m.Diffuse.Blue) + ";" + N(m.Diffuse.Alpha) + ";;");
                    w.WriteLine(indent + "   " + N(m.Power) + ";");
                    w.WriteLine(indent + "   " + N(m.Specular.Red) + ";" + N(m.Specular.Green) + ";" + N(m.Specular.Blue) + ";;");
                    w.WriteLine(indent + "   " + N(m.Emissive.Red) + ";" + N(m.Emissive.Green) + ";" + N(m.Emissive.Blue) + ";;");
                    if (!string.IsNullOrEmpty(em.TextureFileName))
                    {
                        w.WriteLine(indent + "   TextureFilename { \"" + em.TextureFileName.Replace("\\", "\\\\") + "\"; }");
                    }
                    w.WriteLine(indent + "  }");
                }
                w.WriteLine(indent + " }");
            }
            SkinInfo skin = container.SkinInfo;
            if (skin != null)
            {
                w.WriteLine(indent + " XSkinMeshHeader { 4; 12; " + skin.BoneCount + "; }");
                for (int bone = 0; bone < skin.BoneCount; bone++)
                {
                    int[] vertices;
                    float[] weights;
                    skin.GetBoneInfluence(bone, out vertices, out weights);
                    Matrix o = skin.GetBoneOffsetMatrix(bone);
                    w.WriteLine(indent + " SkinWeights {");
                    w.WriteLine(indent + "  \"" + Id(skin.GetBoneName(bone)) + "\";");
                    w.WriteLine(indent + "  " + vertices.Length + ";");
                    if (vertices.Length > 0)
                    {
                        w.WriteLine(indent + "  " + string.Join(",", vertices.Select(x => x.ToString(Inv))) + ";");
                        w.WriteLine(indent + "  " + string.Join(",", weights.Select(N)) + ";");
                    }
                    w.WriteLine(indent + "  " + string.Join(",", new[] { o.M11, o.M12, o.M13, o.M14, o.M21, o.M22, o.M23, o.M24, o.M31, o.M32, o.M33, o.M34, o.M41, o.M42, o.M43, o.M44 }.Select(N)) + ";;");
                    w.WriteLine(indent + " }");
                }
            }
            w.WriteLine(indent + "}");
        }
    }
}
