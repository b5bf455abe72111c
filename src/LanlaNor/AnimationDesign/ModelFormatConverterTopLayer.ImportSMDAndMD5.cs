/*
 * Reads SMD and MD5 mesh files into a 3DS style object, then stores the object through the shared
 * triangle-mesh import. SMD triangles go straight into a TriangleCollector. For MD5, the reader
 * first reads the joints, places each vertex at its bind pose and fills one collector per mesh
 * into the same object. The collector merges corners that have the same position and texture
 * coordinate into one point and groups face numbers by material name. It makes one material per
 * name, with a texture looked for beside the file. ImportTriangleMeshes then builds the holder,
 * swaps the Y and Z axes, reverses windings, recomputes normals and saves the model in the library
 * group.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>
            /// Imports the triangles of a Valve SMD file (Z up) into the library group as a static
            /// mesh model: one material per texture name, looked for beside the file.
            /// </summary>
            public bool ImportSMD(Form activatingForm, string fileName, string typeName, DataSet dsCharacterList,
                string studioName, string projectName, string groupName, string characterName)
            {
                // One collector serves the whole file, so every triangle lands in a single mesh,
                // and equal corners share a point even across materials.
                TriangleCollector collector = new TriangleCollector();
                using (StreamReader sr = new StreamReader(fileName))
                {
                    string line;
                    bool inTriangles = false;
                    while ((line = sr.ReadLine()) != null)
                    {
                        line = line.Trim();
                        if (line.Length == 0 || line.StartsWith("//"))
                        {
                            continue;
                        }
                        // Every line before the "triangles" line is skipped, and the keyword line
                        // itself is used up here rather than read as a material.
                        if (!inTriangles)
                        {
                            inTriangles = line == "triangles";
                            continue;
                        }
                        if (line == "end")
                        {
                            break;
                        }
                        // A triangle is its material line and three "bone x y z nx ny nz u v" lines.
                        string material = line;
                        for (int i = 0; i < 3; i++)
                        {
                            // The corner lines are read as they are, without the trimming or
                            // comment skipping of the loop above. Empty entries are dropped, so
                            // runs of spaces or tabs still give one word per field. Words 4 to 6,
                            // the file's normal, are not used, since normals are worked out again
                            // on import.
                            string[] w = sr.ReadLine().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            // Numbers are parsed with the invariant culture, so a decimal point
                            // reads the same under any machine locale.
                            Func<int, float> f = k => float.Parse(w[k], CultureInfo.InvariantCulture);
                            // Word 0, the bone, is not used; for example "0 1 2 3 0 0 1 0.5 0.25"
                            // gives position (1, 2, 3) and texture coordinate (0.5, 0.25).
                            collector.AddCorner(material, new Vector3(f(1), f(2), f(3)), f(7), f(8));
                        }
                    }
                }
                return this.ImportTriangleMeshes(activatingForm, fileName, collector.ToObject_3ds(this.graphicWindow, fileName, characterName), typeName, dsCharacterList,
                    studioName, projectName, groupName, characterName);
            }

            /// <summary>
            /// Imports the meshes of an MD5 mesh file (Z up) in their bind pose into the library
            /// group as a static mesh model, each mesh with the texture of its shader.
            /// </summary>
            public bool ImportMD5(Form activatingForm, string fileName, string typeName, DataSet dsCharacterList,
                string studioName, string projectName, string groupName, string characterName)
            {
                // The MD5 reader does the whole parse and the bind-pose placement, giving one mesh
                // per MD5 mesh.
                Object_3ds object_3ds = new Object_md5(this.graphicWindow, fileName).ReadMeshes(characterName);
                return this.ImportTriangleMeshes(activatingForm, fileName, object_3ds, typeName, dsCharacterList,
                    studioName, projectName, groupName, characterName);
            }

            /// <summary>
            /// As Import3ds without animation: builds the model from the meshes, turns it from Z up
            /// (right-handed) into the program's space and saves it in the group.
            /// </summary>
            private bool ImportTriangleMeshes(Form activatingForm, string fileName, Object_3ds object_3ds, string typeName, DataSet dsCharacterList,
                string studioName, string projectName, string groupName, string characterName)
            {
                // An object without meshes is refused before the cursor or the library is touched.
                if (object_3ds.meshes.Count == 0)
                {
                    return false;
                }
                // The form's cursor is kept here and put back in finally, even when building or
                // saving throws.
                Cursor cursor = activatingForm.Cursor;
                activatingForm.Cursor = Cursors.WaitCursor;
                try
                {
                    BaseCharacterHolder holder = this.Convert3dsObjectToCharacterHolder(object_3ds, characterName, false);
                    // This is the identity with the Y and Z rows swapped, so with row vectors (x,
                    // y, z) becomes (x, z, y); for example (1, 2, 3) becomes (1, 3, 2), which
                    // turns Z up into Y up. Swapping two axes mirrors the space, which is why
                    // convertRHToLH is passed as true below.
                    Matrix matrixAxis = Matrix.Identity;
                    matrixAxis.M22 = 0f; matrixAxis.M23 = 1f;
                    matrixAxis.M32 = 1f; matrixAxis.M33 = 0f;
                    // The swap is baked into frames and points, windings are reversed and normals
                    // are recomputed, all before the vertex groups are handled below.
                    this.DoCommonImportTask(holder, true, matrixAxis, true, true);
                    // AssignAttachingSmoothGroup runs only after DoCommonImportTask, so it sees
                    // the smoothing groups left by the recomputed normals.
                    foreach (BaseComponent component in holder.components)
                    {
                        foreach (BaseVertex baseVertex in component.ar_Vertexs)
                        {
                            BaseVertex.AssignAttachingSmoothGroup(baseVertex);
                        }
                    }
                    // The holder is saved to the group under characterName with the given type
                    // name, and the save's result is the import's result.
                    return AnimationStorer.SaveCharacterHolder(dsCharacterList, holder, null, studioName, projectName, groupName, characterName, typeName, -1);
                }
                finally
                {
                    activatingForm.Cursor = cursor;
                }
            }

            /// <summary>
            /// Gathers triangle corners into one 3DS style mesh: equal corners (position and
            /// texture coordinate) share a point, and faces are bundled by material name.
            /// </summary>
            private class TriangleCollector
            {
                /// <summary>
                /// points, us and vs are parallel lists: entry i of each belongs to point i.
                /// </summary>
                public ArrayList points = new ArrayList();
                public ArrayList us = new ArrayList();
                public ArrayList vs = new ArrayList();
                /// <summary>
                /// Holds three point indices per face, in corner order, so face n is entries 3n to
                /// 3n+2.
                /// </summary>
                public ArrayList faceIndices = new ArrayList();
                /// <summary>
                /// Maps a material name to its face numbers; materialNames keeps the names in
                /// first-seen order, which the bundles and materials follow.
                /// </summary>
                public Hashtable materialFaces = new Hashtable();
                public ArrayList materialNames = new ArrayList();
                /// <summary>
                /// Maps a corner key to its point index, so equal corners can be merged.
                /// </summary>
                private Hashtable pointIndex = new Hashtable();

                /// <summary>Adds one corner; every third corner closes a face of the material.</summary>
                public void AddCorner(string material, Vector3 position, float u, float v)
                {
                    // The key joins the five numbers as text, so two corners merge only when
                    // position and texture coordinate are all equal; a corner on a texture seam
                    // therefore keeps a point of its own.
                    string key = position.X + " " + position.Y + " " + position.Z + " " + u + " " + v;
                    if (pointIndex[key] == null)
                    {
                        pointIndex[key] = points.Count;
                        points.Add(position);
                        us.Add(u);
                        vs.Add(v);
                    }
                    // The stored index is boxed, hence the cast; a key not yet seen reads as null
                    // in the check above.
                    faceIndices.Add((int)pointIndex[key]);
                    // A face is filed under the material of its third corner when that corner
                    // arrives; for example, after six corners the count is 6 and face 1 is added.
                    if (faceIndices.Count % 3 == 0)
                    {
                        ArrayList faces = (ArrayList)materialFaces[material];
                        if (faces == null)
                        {
                            faces = new ArrayList();
                            materialFaces[material] = faces;
                            materialNames.Add(material);
                        }
                        faces.Add((ushort)(faceIndices.Count / 3 - 1));
                    }
                }

                /// <summary>
                /// The mesh as a one-mesh 3DS object; each material name becomes a material with
                /// that texture, looked for in the file's folder.
                /// </summary>
                public Object_3ds ToObject_3ds(BaseGraphicWindow graphicWindow, string fileName, string meshName)
                {
                    Object_3ds object_3ds = new Object_3ds();
                    object_3ds.filename = fileName;
                    object_3ds.meshes.Add(this.ToMesh_3ds(meshName));
                    this.AddMaterials(graphicWindow, fileName, object_3ds);
                    return object_3ds;
                }

                public Mesh_3ds ToMesh_3ds(string meshName)
                {
                    Mesh_3ds mesh = new Mesh_3ds();
                    mesh.name = meshName;
                    // ToArray with the element type gives typed arrays, which works because
                    // AddCorner fills the lists only with Vector3 and float values.
                    mesh.points = (Vector3[])points.ToArray(typeof(Vector3));
                    mesh.mappingUs = (float[])us.ToArray(typeof(float));
                    mesh.mappingVs = (float[])vs.ToArray(typeof(float));
                    mesh.faceIndices = (int[])faceIndices.ToArray(typeof(int));
                    // One bundle is made per material, in first-seen order, listing the face
                    // numbers that use it.
                    foreach (string name in materialNames)
                    {
                        MaterialFaceBundle_3ds bundle = new MaterialFaceBundle_3ds();
                        bundle.materialName = name;
                        bundle.faceIndcies = (ushort[])((ArrayList)materialFaces[name]).ToArray(typeof(ushort));
                        mesh.materialFaceBundles.Add(bundle);
                    }
                    return mesh;
                }

                public void AddMaterials(BaseGraphicWindow graphicWindow, string fileName, Object_3ds object_3ds)
                {
                    foreach (string name in materialNames)
                    {
                        // Names already on the object are skipped, so when several MD5 meshes
                        // share a shader only one material is made.
                        bool known = false;
                        foreach (SkinMaterial sm in object_3ds.skinMaterials)
                        {
                            known |= sm.name == name;
                        }
                        if (known)
                        {
                            continue;
                        }
                        SkinMaterial skinMaterial = new SkinMaterial(name);
                        // An empty name, such as that of an MD5 mesh without a shader, gives a
                        // material with no texture. Any other name is taken as a texture file and
                        // looked for as written and in the file's folder.
                        if (name.Length > 0)
                        {
                            CreateTexture(graphicWindow, AnimationStorer.GetFilePathFromFileFullName(fileName), null, name, skinMaterial);
                        }
                        object_3ds.skinMaterials.Add(skinMaterial);
                    }
                }
            }

            private partial class Object_md5
            {
                /// <summary>
                /// Reads the joints and meshes of the file and places every vertex at its bind
                /// pose (the weighted sum of its weights' positions in their joints), one 3DS
                /// style mesh per MD5 mesh, named after characterName.
                /// </summary>
                public Object_3ds ReadMeshes(string characterName)
                {
                    // Joint positions and orientations are kept in file order, so a weight's joint
                    // number indexes both lists.
                    ArrayList jointPositions = new ArrayList();
                    ArrayList jointOrients = new ArrayList();
                    ArrayList meshes = new ArrayList();
                    using (StreamReader sr = new StreamReader(this.fileName))
                    {
                        char[] chars;
                        bool inJoints = false;
                        while ((chars = ReadLine(sr)) != null)
                        {
                            string[] items = GetWords(chars);
                            if (items == null)
                            {
                                continue;
                            }
                            // Inside the joints block, each line is a joint until the closing
                            // brace.
                            if (inJoints)
                            {
                                if (items[0] == "}")
                                {
                                    inJoints = false;
                                    continue;
                                }
                                // "name" parent ( x y z ) ( qx qy qz ): the words after the name.
                                float[] n = ReadNumbers(items);
                                if (n.Length >= 7)
                                {
                                    // Only x, y and z of the orientation are in the file; w comes
                                    // from unit length as 1 - x² - y² - z², taken as zero when
                                    // rounding makes it negative.
                                    float t = 1f - n[4] * n[4] - n[5] * n[5] - n[6] * n[6];
                                    jointPositions.Add(new Vector3(n[1], n[2], n[3]));
                                    // The negative root is used: for example, x, y and z of (0, 0,
                                    // 0) give t = 1 and w = -1, which still means no rotation.
                                    jointOrients.Add(new Quaternion(n[4], n[5], n[6], t < 0f ? 0f : -(float)Math.Sqrt(t)));
                                }
                            }
                            else if (string.Compare(items[0], "joints", true) == 0)
                            {
                                // The keyword, compared without regard to case, opens the block,
                                // and the joint lines follow from the next line on.
                                inJoints = true;
                            }
                            else if (string.Compare(items[0], "mesh", true) == 0)
                            {
                                // The Mesh reads its own block from the same reader, so this loop
                                // carries on after the block ends.
                                Mesh mesh = new Mesh(this);
                                mesh.Read(sr);
                                meshes.Add(mesh);
                            }
                        }
                    }

                    Object_3ds object_3ds = new Object_3ds();
                    object_3ds.filename = this.fileName;
                    for (int m = 0; m < meshes.Count; m++)
                    {
                        Mesh mesh = (Mesh)meshes[m];
                        // Positions are indexed by each vertex's own index, with one slot per
                        // vertex read.
                        Vector3[] positions = new Vector3[mesh.verts.Count];
                        foreach (Vert vert in mesh.verts)
                        {
                            Vector3 p = Vector3.Zero;
                            // A vertex's weights are the run of countWeight entries starting at
                            // startWeight.
                            for (int i = vert.startWeight; i < vert.startWeight + vert.countWeight; i++)
                            {
                                Weight weight = (Weight)mesh.weights[i];
                                // Each weight's offset is rotated by its joint's orientation,
                                // moved by the joint's position and scaled by its bias. For
                                // example, offset (1, 0, 0) on an unrotated joint at (0, 0, 5)
                                // with bias 0.5 adds (0.5, 0, 2.5), and the weighted terms sum to
                                // the bind position.
                                p += weight.bias * (Vector3.TransformCoordinate(weight.pos, Matrix.RotationQuaternion((Quaternion)jointOrients[weight.joint])) + (Vector3)jointPositions[weight.joint]);
                            }
                            positions[vert.index] = p;
                        }
                        // A mesh without a shader uses the empty material name, which gets no
                        // texture.
                        string material = mesh.shader != null ? mesh.shader : string.Empty;
                        // Each MD5 mesh gets its own collector, so points merge only within a mesh
                        // and face numbers restart at 0 for each.
                        TriangleCollector collector = new TriangleCollector();
                        foreach (Face face in mesh.faces)
                        {
                            // Corners are fed in the face's order, and every third corner closes
                            // one face.
                            foreach (int index in face.vertexIndices)
                            {
                                Vert vert = (Vert)mesh.verts[index];
                                // MD5 texture coordinates run downwards; the 3DS path flips them.
                                collector.AddCorner(material, positions[index], vert.u, 1f - vert.v);
                            }
                        }
                        // A single mesh takes characterName; several meshes are numbered by their
                        // place in the file, as characterName_0, characterName_1 and so on.
                        object_3ds.meshes.Add(collector.ToMesh_3ds(meshes.Count == 1 ? characterName : characterName + "_" + m));
                        // Materials are added after each mesh, and those already made for earlier
                        // meshes are skipped.
                        collector.AddMaterials(this.graphicWindow, this.fileName, object_3ds);
                    }
                    return object_3ds;
                }
            }
        }
    }
}
