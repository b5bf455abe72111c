/*
 * Supplies the frames and mesh containers that the SlimDX hierarchy loader requests while it reads
 * an animated mesh, and chooses the work to do from the mode flags of a shared Character.
 * CreateFrame hands out frames with identity transforms. CreateMeshContainer fixes up materials,
 * loads textures either from files next to the mesh or from streams the character already holds,
 * and attaches skin info. In a plain load with valid skin info it converts the mesh for hardware
 * skinning. Indexed skinning first tries the library's ConvertToIndexedBlendedMesh and, if that
 * throws, falls back to a local conversion that splits faces into bone-palette groups and writes
 * blend indices and weights through BuildSkinnedMesh. The character is read and written during
 * loading, so the allocator has to be built with the character whose load is under way.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    public class AllocateHierarchyDerived : IAllocateHierarchy
    {
        /// <summary>
        /// Shared with the caller. Its flags (skeletonObjectOnly, isImportingCharacter,
        /// isImportingModel, isInModifying, isForExtractingAnimation) pick the path through
        /// CreateMeshContainer. Its texture lists are read from or appended to as each container is
        /// created, so state left from an earlier load carries into the next one.
        /// </summary>
        private Character character;
        public AllocateHierarchyDerived(Character character)
        {
            this.character = character;
        }

        /// <summary>
        /// Each frame gets identity local and combined transforms and its own BoneActionSettings
        /// instance, so no settings object is shared between two bones.
        /// </summary>
        public Frame CreateFrame(string name)
        {
            FrameDerived frame = new FrameDerived();
            frame.Name = name;
            frame.TransformationMatrix = Matrix.Identity;
            frame.CombinedTransformationMatrix = Matrix.Identity;
            frame.actionSetting = new BoneActionSettings(); 
            return frame;
        }

        /// <summary>
        /// In skeleton-only mode this returns an empty container without looking at the mesh data.
        /// Otherwise it requires a mesh with a nonzero vertex format and copies each material's
        /// diffuse colour into ambient. It records textures and per-texture alpha flags and
        /// attaches the skin info. Only in a plain load, meaning no import, modify or animation
        /// extraction, and only with valid skin info, does it convert the mesh for skinning. Bad
        /// input raises ArgumentException before any container is built.
        /// </summary>
        public MeshContainer CreateMeshContainer(string name, MeshData meshData, ExtendedMaterial[] materials, EffectInstance[] effectInstances, int[] adjacency, SkinInfo skinInfo)
        {
            if (character.skeletonObjectOnly)
            {
                return new MeshContainerDerived();
            }
            else
            {
                // Both checks throw before any container exists, so a null mesh or a mesh whose
                // vertex format is zero never reaches the material or skinning steps.
                if (meshData.Mesh == null)
                {
                    throw new ArgumentException();
                }

                if (meshData.Mesh.VertexFormat == 0)
                {
                    throw new ArgumentException();
                }

                MeshContainerDerived meshContainer = new MeshContainerDerived();
                meshContainer.MeshData = meshData;
                meshContainer.Name = name;
                meshContainer.character = character; 

                // Textures and any converted or cloned mesh are created on the device that owns
                // the loaded mesh.
                SlimDX.Direct3D9.Device device = meshData.Mesh.Device;

                // Each material is marked transparent either by its diffuse alpha here or, further
                // down, by the alpha content of its texture. Either one sets
                // hasTransparentMaterial, and nothing below clears it.
                for (int x = 0; x < materials.Length; x++)
                {
                    // The material is copied out of the array element, changed, and written back,
                    // so the new ambient value lands in the materials array itself.
                    SlimDX.Direct3D9.Material mat = materials[x].MaterialD3D;
                    mat.Ambient = materials[x].MaterialD3D.Diffuse;
                    materials[x].MaterialD3D = mat;

                    // Diffuse alpha is compared as a byte from 0 to 255. An alpha of 1.0 gives 255
                    // and stays opaque, while an alpha of 0.5 gives about 128 and marks the
                    // container as having a transparent material.
                    if (materials[x].MaterialD3D.Diffuse.ToColor().A < 254)
                    {
                        meshContainer.hasTransparentMaterial = true;
                    }
                }

                // The same array is given to both setters after ambient was overwritten, so the
                // stored original material already carries the diffuse-to-ambient change.
                meshContainer.SetMaterials(materials);
                meshContainer.SetOriginalMaterial(materials);
                meshContainer.SetAdjacency(adjacency);


                // There is one slot per material. A slot stays null and its alpha flag false when
                // the material names no texture, when loading fails, when no stored name matches,
                // or when animations are being extracted.
                SlimDX.Direct3D9.Texture[] textures = new SlimDX.Direct3D9.Texture[materials.Length];
                bool[] altaStates = new bool[materials.Length];

                if (character.isForExtractingAnimation == false)
                {
                    if (character.skeletonObjectOnly == false)
                    {
                        for (int x = 0; x < materials.Length; x++)
                        {
                            if (materials[x].TextureFileName != null)
                            {
                                // When importing, the texture file is looked for by joining
                                // bodyMeshPath and the material's texture name with no separator
                                // added, so bodyMeshPath must end with one.
                                if (character.isImportingCharacter)
                                {
                                    string texturePath = character.bodyMeshPath + materials[x].TextureFileName;

                                    try
                                    {
                                        textures[x] = SlimDX.Direct3D9.Texture.FromFile(device, texturePath, -1, -1, -1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Triangle | Filter.Mirror, Filter.Triangle | Filter.Mirror, 0);
                                        // During import the alpha flag is computed from the loaded
                                        // texture itself; the non-import path below instead takes
                                        // it from the stored list.
                                        bool texturecontainsAlphaRepresentingTransparency = My3DUtil.TextureContainesAlpha(textures[x]);
                                        altaStates[x] = texturecontainsAlphaRepresentingTransparency;

                                        if (texturecontainsAlphaRepresentingTransparency)
                                        {
                                            meshContainer.hasTransparentMaterial = true;
                                        }

                                        // Both character lists are created on first use and then
                                        // kept on the character, so they grow across every mesh
                                        // container of the load.
                                        if (character.textureAlphaStates == null)
                                        {
                                            character.textureAlphaStates = new ArrayList();
                                        }

                                        // The alpha flag is appended once for every texture that
                                        // loads, including repeated names. The file-name list is
                                        // checked for duplicates first.
                                        character.textureAlphaStates.Add(texturecontainsAlphaRepresentingTransparency);

                                        if (character.textureFileNames == null)
                                        {
                                            character.textureFileNames = new ArrayList();
                                        }

                                        bool skip = false;

                                        // This is a linear duplicate search using string ==, which
                                        // is ordinal and case-sensitive. Two names that differ
                                        // only in case are both kept.
                                        foreach (object fileName in character.textureFileNames)
                                        {
                                            if ((string)fileName == materials[x].TextureFileName)
                                            {
                                                skip = true;
                                                break;
                                            }
                                        }

                                        if (!skip)
                                        {
                                            character.textureFileNames.Add(materials[x].TextureFileName);
                                        }
                                    }
                                    catch
                                    {
                                        // A missing or unreadable file only produces a warning.
                                        // The material keeps a null texture and a false alpha
                                        // flag, and the loop moves on to the next material.
                                        MessageBox.Show("Can not find texture file: " + texturePath + ".\n\r" + "Make sure it resides in the same folder as the mesh file", "Improting", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        continue;
                                    }
                                }
                                else
                                {
                                    // Outside import mode, textures come from streams the
                                    // character already holds. Without a stored name list, every
                                    // texture slot is left null.
                                    if (character.textureFileNames_FromSourceFile != null)
                                    {
                                        // The name list, textureStreams and textureAlphaStates are
                                        // all read at the same index y, so the three must stay
                                        // parallel. The loop does not stop at a match, so if a
                                        // name occurs twice the last matching stream wins.
                                        for (int y = 0; y < character.textureFileNames_FromSourceFile.Count; y++)
                                        {
                                            string textureFileName_FromSourceFile = (string)character.textureFileNames_FromSourceFile[y];

                                            if (materials[x].TextureFileName == textureFileName_FromSourceFile)
                                            {
                                                Stream textureStream = (Stream)character.textureStreams[y];
                                                // The stream is rewound before reading because the
                                                // same stream object can be read again for another
                                                // material or a later load.
                                                textureStream.Position = 0;

                                                try
                                                {
                                                    // Any failure to build the texture from the stream
                                                    // is swallowed by the empty catch, and that material
                                                    // is left without a texture.
                                                    textures[x] = SlimDX.Direct3D9.Texture.FromStream(device, textureStream, -1, -1, -1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Triangle | Filter.Mirror, Filter.Triangle | Filter.Mirror, 0);
                                                    altaStates[x] = (bool)character.textureAlphaStates[y];

                                                    if (altaStates[x])
                                                    {
                                                        meshContainer.hasTransparentMaterial = true;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


                // The texture and alpha-state arrays line up with the materials array by index.
                meshContainer.SetTextures(textures);
                meshContainer.SetTextureAlphaStates(altaStates);
                meshContainer.SkinInfo = skinInfo;
                // This runs after SkinInfo is assigned and is given the whole container.
                // IsSkinInfoValid is then read in the skinned branch below.
                MeshContainerDerived.CheckIfSkinInfoValid(meshContainer);

                if (character.skeletonObjectOnly == true)
                {
                    meshContainer.MeshData = meshData;
                    return meshContainer;
                }
                else
                {
                    // Without skin info the mesh stays as loaded. No bones, offsets or palette
                    // data are set up for it.
                    if (skinInfo == null)
                    {
                        // MeshData is reassigned only in a plain load. In import or modify mode
                        // the container keeps the MeshData stored when it was created.
                        if (character.isInModifying == false && character.isImportingCharacter == false)
                        {
                            // A mesh with no influences; wasteful, but since all it's bones will point to the default tranform, results will still be identical.
                            meshContainer.MeshData = meshData;
                        }
                    }
                    else
                    {
                        // Conversion runs only in a plain load with valid skin info. In every
                        // other mode the container keeps the unconverted mesh but still gets
                        // SkinInfo and, in the non-indexed case, offset matrices.
                        if (character.isImportingModel == false && character.isInModifying == false && character.isImportingCharacter == false && character.isForExtractingAnimation == false && meshContainer.IsSkinInfoValid)
                        {
                            GenerateSkinnedMesh(meshContainer, adjacency);
                        }


                        // Offsets for the non-indexed path are read here, whether or not a
                        // conversion ran. The indexed path reads them inside
                        // GenerateSkinnedIndexedMesh, so an indexed container that skipped
                        // conversion gets no offsets at this point. SkinInfo is non-null because
                        // this is the else branch of the null check.
                        if (!Character.usingIndexedSkining)
                        {
                            int numBones = meshContainer.SkinInfo.BoneCount;

                            Matrix[] offsetMatrices = new Matrix[numBones];
                            // Offset matrix w belongs to bone w of the skin info, so the array
                            // index is the bone index.
                            for (int w = 0; w < numBones; w++)
                            {
                                offsetMatrices[w] = meshContainer.SkinInfo.GetBoneOffsetMatrix(w);
                            }

                            meshContainer.SetOffsetMatrices(offsetMatrices);
                        }


                        return meshContainer;
                    }
                }

                return meshContainer;
            }
        }

        /// <summary>
        /// Dispatches on the global Character.usingIndexedSkining switch, so every mesh in the
        /// process uses the same skinning style.
        /// </summary>
        private void GenerateSkinnedMesh(MeshContainerDerived mesh, int[] adjacency)
        {
            if (Character.usingIndexedSkining)
            {
                try
                {
                    // The palette modifier is read from the character at the time of the call. It
                    // decides how far between the minimum and maximum palette size the result is
                    // placed.
                    GenerateSkinnedIndexedMesh(mesh, adjacency, character.meshPaletteEntriesModifier);
                }
                catch (Exception ex)
                {
                    // Details of the failure are shown only when debugging is on.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    // The caller receives a new exception with no message and no inner exception.
                    throw new Exception();
                }
            }
            else
            {
                this.GenerateSkinnedNonIndexedMesh(mesh, adjacency);
            }
        }


        /// <summary>
        /// This converts through the library's blended-mesh conversion and stores the influence
        /// count and bone combinations on the container.
        /// </summary>
        private void GenerateSkinnedNonIndexedMesh2(MeshContainerDerived meshContainer, int[] adjacency)
        {
            if (meshContainer.SkinInfo == null)
            {
                throw new ArgumentException();
            }

            int numInf2;
            BoneCombination[] bc2;


            Mesh updatedMesh = meshContainer.SkinInfo.ConvertToBlendedMesh(meshContainer.MeshData.Mesh, adjacency, out numInf2, out bc2);

            meshContainer.MeshData = new MeshData(updatedMesh);
            meshContainer.NumberInfluences = numInf2;
            meshContainer.SetBones(bc2);

            meshContainer.MeshData.Mesh.Dispose();
        }

        /// <summary>
        /// The palette is capped at 26 entries or the bone count, whichever is smaller. For
        /// example, 40 bones give 26 entries and 10 bones give 10. The first blend-index element of
        /// the result's declaration is then retyped.
        /// </summary>
        private void GenerateSkinnedIndexedMesh2(MeshContainerDerived meshContainer, int[] adjacency)
        {
            if (meshContainer.SkinInfo == null)
            {
                throw new ArgumentException();
            }

            const int MaxMatrices = 26;

            meshContainer.NumberPaletteEntries = Math.Min(MaxMatrices, meshContainer.SkinInfo.BoneCount);

            int numInf2;
            BoneCombination[] bc2;


            Mesh updatedMesh = meshContainer.SkinInfo.ConvertToIndexedBlendedMesh(meshContainer.MeshData.Mesh, meshContainer.NumberPaletteEntries, adjacency, out numInf2, out bc2);

            meshContainer.MeshData = new MeshData(updatedMesh);
            meshContainer.NumberInfluences = numInf2;
            meshContainer.SetBones(bc2);


            VertexElement[] decl = meshContainer.MeshData.Mesh.GetDeclaration();

            for (int x = 0; x < decl.Length; x++)
            {
                // A stream number of 255 marks the end element of a Direct3D 9 vertex declaration,
                // so the scan stops there.
                if (decl[x].Stream == 255)
                {
                    break;
                }

                // Only the element with usage BlendIndices and usage index 0 is changed. Its type
                // is set to Color and the declaration is written back with UpdateSemantics.
                if (decl[x].Usage == DeclarationUsage.BlendIndices && decl[x].UsageIndex == 0)
                {
                    decl[x].Type = DeclarationType.Color;
                }
            }

            meshContainer.MeshData.Mesh.UpdateSemantics(decl);
            meshContainer.MeshData.Mesh.Dispose();
        }

        /// <summary>
        /// This is the non-indexed conversion. The library splits the mesh into bone combinations,
        /// each drawn with its own set of blend matrices. The number of combinations becomes the
        /// container's attribute count.
        /// </summary>
        private void GenerateSkinnedNonIndexedMesh(MeshContainerDerived mesh, int[] adj)
        {
            if (mesh.SkinInfo == null)
            {
                throw new ArgumentException();
            }

            int numInf2 = 0;
            BoneCombination[] bc2;
            // The original MeshData is kept in a local so its mesh can still be disposed after the
            // container points at the new one.
            MeshData meshData = mesh.MeshData;

            Mesh updatedMesh = mesh.SkinInfo.ConvertToBlendedMesh(meshData.Mesh, adj, out numInf2, out bc2);
            MeshData newMeshData = new MeshData(updatedMesh);

            mesh.MeshData = newMeshData;
            mesh.NumberInfluences = numInf2;
            mesh.SetBones(bc2);
            // NumberAttributes equals the number of bone combinations, so each combination is one
            // subset of the converted mesh.
            mesh.NumberAttributes = bc2.Length;

            // The old mesh is released only after the container holds the new mesh. It is reached
            // through the local saved before the swap.
            meshData.Mesh.Dispose();
        }

        /// <summary>
        /// This is the indexed conversion. It stores offset matrices, works out a palette size from
        /// the largest face influence count, the device limits and the modifier, and converts the
        /// mesh. If the device cannot index enough matrices, it clones the mesh unchanged instead.
        /// If the library conversion throws, it falls back to the local ConvertToIndexedBlendedMesh
        /// followed by a vertex-cache optimise.
        /// </summary>
        private void GenerateSkinnedIndexedMesh(MeshContainerDerived mesh, int[] adj, float meshPaletteEntriesModifier)
        {
            if (mesh.SkinInfo == null)
            {
                throw new ArgumentException();
            }


            // Offsets are stored before any device check, so they are set even when the
            // no-skinning clone path returns early.
            int numBones = mesh.SkinInfo.BoneCount;

            Matrix[] offsetMatrices = new Matrix[numBones];
            for (int x = 0; x < numBones; x++)
            {
                offsetMatrices[x] = mesh.SkinInfo.GetBoneOffsetMatrix(x);
            }

            mesh.SetOffsetMatrices(offsetMatrices);


            MeshData meshData = mesh.MeshData;

            int maxFaceInfl;
            // The index buffer handle is disposed as soon as the largest influence count per face
            // has been read from it.
            using (IndexBuffer ibPtr = meshData.Mesh.IndexBuffer)
            {
                maxFaceInfl = mesh.SkinInfo.GetMaxFaceInfluences(ibPtr, meshData.Mesh.FaceCount);
            }

            const int MaximumPossibleNumberPaletteEntries = 12;


            // The face influence count is capped at 12. A mesh reporting 15 influences on one face
            // is treated as 12 from here on, including in the device check and the palette bounds.
            maxFaceInfl = Math.Min(maxFaceInfl, MaximumPossibleNumberPaletteEntries);


            // Determine number of palette entries for each attribute group.  The greater this number is, the
            // greater the number of combinedations in the given skining mesh attribute group.  The lower this
            // number is the greater the number skining meshes that will be processed.

            // From "SlimDX User Guide" under the section titled "Skinning Meshes"
            // "It has to be at least as large as the highest number of influences referenced by a vertex 
            // (determined by SkinInfo.GetMaxFaceInfluences()), but cannot be larger than the total number 
            // of matrices as specified by the application, or the total number supported by the hardware"

            // Since the below is attempting to find the minimum number of palette entries to be assigned to
            //  a single attribute group, it is assumed the number assigned will be the max face influences found
            // in the above statement.


            int maxMatrices;
            // This is set either by the clone on the no-skinning path or by one of the two
            // conversions. It then becomes the container's new mesh.
            Mesh tempSkinMesh = null;


            Device device = mesh.MeshData.Mesh.Device;


            // Skinning is used only if the device can index at least as many matrices as one face
            // needs. For example, with MaxVertexBlendMatrixIndex 0 (one matrix) and faces using 3
            // bones, the mesh is cloned without skinning.
            if (device.Capabilities.MaxVertexBlendMatrixIndex + 1 >= maxFaceInfl)
            {
                int maxPaletteEntries = Character.GetMaxPaletteEntries(device);
                // This takes half of the device's indexable matrix count and then the smallest of
                // that, the palette limit from Character.GetMaxPaletteEntries and the bone count.
                // For example, index 255 gives 256 / 2 = 128; with a palette limit of 50 and 30
                // bones the result is 30.
                int maxMatrixes = (device.Capabilities.MaxVertexBlendMatrixIndex + 1) / 2;
                int maxBones = mesh.SkinInfo.BoneCount;

                //  From "SlimDX User Guide" under the section titled "Skinning Meshes"
                //  "but cannot be larger than the total number of matrices as specified by the application, or the total number supported by the hardware"
                //  The total number supported by hardware is represented by maxPaletteEntries.  If the max bone influences is smaller than maxPaletteEntries, set
                //  the maxMatrices to that value.  This should also ensure that a mesh attribute group will not have
                //  a greater number of combinations
                maxMatrixes = Math.Min(maxPaletteEntries, Math.Min(maxMatrixes, maxBones));

                // The palette size is placed between maxFaceInfl and maxMatrixes by the modifier
                // and rounded by adding 0.5 before truncating. For example, with maxFaceInfl 4,
                // maxMatrixes 20 and modifier 0.5: 4 + 16 × 0.5 + 0.5 = 12.5, giving 12. Modifier
                // 0 gives 4 and modifier 1 gives 20.
                maxMatrices = (int)((float)maxFaceInfl + ((float)(maxMatrixes - maxFaceInfl) * meshPaletteEntriesModifier) + 0.5f);

                // In skinning mode the modifier result is replaced by the full upper limit.
                if (mesh.isMeshInSkiningMode)
                {
                    maxMatrices = maxMatrixes;
                }

                // The lower bound is checked first. If maxMatrixes is below maxFaceInfl, the
                // result is maxFaceInfl and the upper clamp is never applied.
                if (maxMatrices < maxFaceInfl)
                {
                    maxMatrices = maxFaceInfl;
                }
                else if (maxMatrices > maxMatrixes)
                {
                    maxMatrices = maxMatrixes;
                }

                // The container's palette size is set before the conversion because the conversion
                // reads it from the container.
                mesh.NumberPaletteEntries = maxMatrices;
            }
            else
            {
                // no skining
                tempSkinMesh = meshData.Mesh.Clone(device, meshData.Mesh.CreationOptions, meshData.Mesh.VertexFormat);
                // The clone keeps the original options and vertex format and becomes the
                // container's mesh. The original is disposed right after.
                mesh.MeshData = new MeshData(tempSkinMesh);
                meshData.Mesh.Dispose();

                // This returns before bones, influence count and attribute count are set, so a
                // container on this path keeps only its offset matrices and palette size is left
                // unset.
                return;
            }


            BoneCombination[] bc2;
            int numNewInfl;

            // The catch has no filter, so any exception from the library call or the remap
            // assignment sends the mesh through the local conversion.
            try
            {
                int[] vertexRemap;
                int[] taken;
                // The palette size stored on the container above is the one the library uses to
                // group faces.
                tempSkinMesh = mesh.SkinInfo.ConvertToIndexedBlendedMesh(meshData.Mesh, mesh.NumberPaletteEntries, adj, out vertexRemap, out taken, out numNewInfl, out bc2);

                if (mesh.isMeshInSkiningMode)
                {
                    mesh.vertexRemap = taken;
                }
            }
            catch
            {
                int[] vertexRemap2;
                // The local conversion reads from the same original mesh and palette size. It also
                // returns its own map from new vertex to original vertex.
                tempSkinMesh = ConvertToIndexedBlendedMesh(meshData.Mesh, mesh.SkinInfo, adj, mesh.NumberPaletteEntries, out numNewInfl, out bc2, out vertexRemap2);


                int[] faceRemap;
                int[] newVertexRemap;

                // This is necessary to fix a bug in ConvertToIndexMesh where vertices used for palette entry 
                // changes are duplicated instead of just modifying the vertex in place. 
                tempSkinMesh.OptimizeInPlace(MeshOptimizeFlags.VertexCache, out faceRemap, out newVertexRemap);


                // Two remaps are chained: newVertexRemap maps an optimised vertex to a vertex of
                // the fallback mesh, and vertexRemap2 maps that to the original mesh. For example,
                // if optimised vertex 0 came from fallback vertex 5, and vertexRemap2[5] is 12,
                // the entry becomes 12.
                if (mesh.isMeshInSkiningMode)
                {
                    for (int x = 0; x < newVertexRemap.Length; x++)
                    {
                        newVertexRemap[x] = vertexRemap2[newVertexRemap[x]];
                    }

                    mesh.vertexRemap = newVertexRemap;
                }
            }

            // Each bone combination is one subset, so the attribute count equals the number of
            // combinations, on both the library and fallback paths.
            mesh.SetBones(bc2);
            mesh.NumberInfluences = numNewInfl;
            mesh.NumberAttributes = bc2.Length;

            mesh.MeshData = new MeshData(tempSkinMesh);
            meshData.Mesh.Dispose();
        }

        /// <summary>
        /// A group of connected faces from one attribute range whose bones together fit the
        /// palette. faceStart, vertexStart and vertexCount are filled when buffers are rebuilt, and
        /// give the group's slice of the new index and vertex buffers.
        /// </summary>
        private class IndexSkinGroup
        {
            public AttributeRange attributeRange;
            public int faceStart;
            public int vertexStart;
            public int vertexCount;
            /// <summary>
            /// Holds original face indices in the order the flood fill reached them, which is also
            /// the order they are written to the new index buffer.
            /// </summary>
            public ArrayList faces = new ArrayList();
            /// <summary>
            /// Holds original bone indices in order of first use. A bone's position in this list is
            /// its palette slot for every vertex in the group.
            /// </summary>
            public ArrayList bones = new ArrayList();
            public IndexSkinGroup(AttributeRange attributeRange)
            {
                this.attributeRange = attributeRange;
            }

        }

        /// <summary>
        /// A working copy of one vertex. It holds the fields that the four supported vertex formats
        /// can carry, plus its bone influences.
        /// </summary>
        private class SkinnedVertex
        {
            public Vector3 vPos;
            public Vector3 vNormal;
            public int color;
            public float u;
            public float v;
            /// <summary>
            /// bones and weights are filled together from the skin info, so weight i belongs to
            /// bone i.
            /// </summary>
            public ArrayList bones = new ArrayList();
            /// <summary>
            /// Filled only for rebuilt vertices. Entry i is the palette slot of bones[i] within the
            /// vertex's group.
            /// </summary>
            public ArrayList bonePaletteIndices = new ArrayList();
            public ArrayList weights = new ArrayList();
        }

        /// <summary>
        /// Local indexed conversion. It reads bone influences and vertex data, splits each
        /// attribute range into face groups that fit the palette, and gives each group its own copy
        /// of the vertices it uses. It then builds the new mesh with palette-relative blend indices
        /// and numbers its subsets by group. The input mesh is disposed before returning. Empty
        /// meshes, unsupported formats, duplicate influences and bones missing from a group's
        /// palette all throw.
        /// </summary>
        private static Mesh ConvertToIndexedBlendedMesh(Mesh mesh, SkinInfo skinInformation, int[] adj, int numberPaletteEntries, out int numInfl, out BoneCombination[] bones, out int[] vertexRemap)
        {
            numInfl = 0;
            bones = null;
            vertexRemap = null;

            // The out values are set first so that every throw leaves them defined.
            if (mesh.VertexCount == 0 || mesh.FaceCount == 0)
            {
                throw new Exception();
            }

            SkinnedVertex[] skinVerts = new SkinnedVertex[mesh.VertexCount];

            for (int x = 0; x < skinVerts.Length; x++)
            {
                skinVerts[x] = new SkinnedVertex();
            }

            // Influences are stored per vertex by walking the bones in order. This means each
            // vertex's bone list is in increasing bone order.
            for (int boneIndex = 0; boneIndex < skinInformation.BoneCount; ++boneIndex)
            {
                int[] vertices;
                float[] weights;
                skinInformation.GetBoneInfluence(boneIndex, out vertices, out weights);

                for (int x = 0; x < vertices.Length; ++x)
                {
                    // A bone listed twice for the same vertex is refused instead of being merged.
                    if (skinVerts[vertices[x]].bones.Contains(boneIndex))
                    {
                        throw new Exception();
                    }

                    skinVerts[vertices[x]].bones.Add(boneIndex);
                    skinVerts[vertices[x]].weights.Add(weights[x]);
                }
            }


            // numInfl is the largest bone count on any vertex. For example, vertices with 1, 3 and
            // 2 bones give 3. If no vertex has a bone the result is 0, which BuildSkinnedMesh
            // treats like 1.
            int highestNumberInfluences = int.MinValue;
            foreach (SkinnedVertex vert in skinVerts)
            {
                if (vert.bones.Count > highestNumberInfluences)
                {
                    highestNumberInfluences = vert.bones.Count;
                }
            }

            numInfl = highestNumberInfluences;

            // The original format is kept so BuildSkinnedMesh can choose an output layout with the
            // same non-blend fields.
            VertexFormat origVertFormat = mesh.VertexFormat;


            // Four vertex formats are supported, one branch each. Each branch locks the vertex
            // buffer read-only, copies only the fields its format has into the working vertices,
            // and unlocks. Fields a format lacks stay at their defaults.
            if (CustomVertex.PositionNormal.Format == mesh.VertexFormat)
            {
                SlimDX.DataStream originalVertexStream = mesh.VertexBuffer.Lock(0, 0, SlimDX.Direct3D9.LockFlags.ReadOnly);
                originalVertexStream.Position = 0;

                CustomVertex.PositionNormal[] vertice = originalVertexStream.ReadRange<CustomVertex.PositionNormal>(mesh.VertexCount);

                for (int x = 0; x < vertice.Length; x++)
                {
                    SkinnedVertex vert = skinVerts[x];

                    vert.vPos = vertice[x].Position;
                    vert.vNormal = vertice[x].Normal;
                }

                originalVertexStream.Position = 0;
                mesh.VertexBuffer.Unlock();
            }
            else if (CustomVertex.PositionNormalColored.Format == mesh.VertexFormat)
            {
                SlimDX.DataStream originalVertexStream = mesh.VertexBuffer.Lock(0, 0, SlimDX.Direct3D9.LockFlags.ReadOnly);
                originalVertexStream.Position = 0;

                CustomVertex.PositionNormalColored[] vertice = originalVertexStream.ReadRange<CustomVertex.PositionNormalColored>(mesh.VertexCount);

                for (int x = 0; x < vertice.Length; x++)
                {
                    SkinnedVertex vert = skinVerts[x];

                    vert.vPos = vertice[x].Position;
                    vert.vNormal = vertice[x].Normal;
                    vert.color = vertice[x].Color;
                }

                originalVertexStream.Position = 0;
                mesh.VertexBuffer.Unlock();
            }
            else if (CustomVertex.PositionNormalTextured.Format == mesh.VertexFormat)
            {
                SlimDX.DataStream originalVertexStream = mesh.VertexBuffer.Lock(0, 0, SlimDX.Direct3D9.LockFlags.ReadOnly);
                originalVertexStream.Position = 0;

                CustomVertex.PositionNormalTextured[] vertice = originalVertexStream.ReadRange<CustomVertex.PositionNormalTextured>(mesh.VertexCount);

                // Only this branch checks that the buffer yielded one vertex for every working
                // vertex.
                if (vertice.Length == 0 || vertice.Length != skinVerts.Length)
                {
                    throw new Exception();
                }

                for (int x = 0; x < vertice.Length; x++)
                {
                    SkinnedVertex vert = skinVerts[x];

                    vert.vPos = vertice[x].Position;
                    vert.vNormal = vertice[x].Normal;
                    vert.u = vertice[x].Tu;
                    vert.v = vertice[x].Tv;
                }

                originalVertexStream.Position = 0;
                mesh.VertexBuffer.Unlock();
            }
            else if (Character.PositionNormalColoredTextured.Format == mesh.VertexFormat)
            {
                SlimDX.DataStream originalVertexStream = mesh.VertexBuffer.Lock(0, 0, SlimDX.Direct3D9.LockFlags.ReadOnly);
                originalVertexStream.Position = 0;

                Character.PositionNormalColoredTextured[] vertice = originalVertexStream.ReadRange<Character.PositionNormalColoredTextured>(mesh.VertexCount);

                for (int x = 0; x < vertice.Length; x++)
                {
                    SkinnedVertex vert = skinVerts[x];

                    vert.vPos = vertice[x].GetPosition();
                    vert.vNormal = vertice[x].GetNormal();
                    vert.u = vertice[x].Tu;
                    vert.v = vertice[x].Tv;
                    vert.color = vertice[x].Color;
                }

                originalVertexStream.Position = 0;
                mesh.VertexBuffer.Unlock();
            }
            else
            {
                // Any other vertex format throws, so the caller's fallback cannot handle it
                // either.
                throw new Exception();
            }

            // Read in index buffer
            SlimDX.DataStream stream = mesh.IndexBuffer.Lock(0, 0, SlimDX.Direct3D9.LockFlags.None);
            // Indices are read as 16-bit values, three per face.
            stream.Seek(0, SeekOrigin.Begin);
            ushort[] faceIndices = stream.ReadRange<ushort>(mesh.FaceCount * 3);
            mesh.IndexBuffer.Unlock();

            // Marks each face once it has joined a group, so every face ends up in exactly one
            // group.
            bool[] faceFlags = new bool[faceIndices.Length / 3];
            AttributeRange[] attributeRanges = mesh.GetAttributeTable();
            ArrayList indexSkinGroups = new ArrayList();


            // Groups never cross attribute ranges. Each face still unmarked when the scan reaches
            // it seeds a new group, and the flood fill marks everything it pulls in.
            foreach (AttributeRange attributeRange in attributeRanges)
            {
                for (int x = attributeRange.FaceStart; x < (attributeRange.FaceStart + attributeRange.FaceCount); x++)
                {
                    if (!faceFlags[x])
                    {
                        IndexSkinGroup indexSkinGroup = new IndexSkinGroup(attributeRange);
                        GrowIndexedBlendFaceGroup(x, attributeRange, faceFlags, adj, faceIndices, skinVerts, indexSkinGroup, numberPaletteEntries);
                        indexSkinGroups.Add(indexSkinGroup);
                    }
                }
            }

            if (indexSkinGroups.Count == 0)
            {
                throw new Exception();
            }

            ArrayList newBufVertices = new ArrayList();
            // The rebuilt index buffer has the same length as the old one. Only the vertex numbers
            // change.
            ushort[] faceIndicesNew = new ushort[faceIndices.Length];
            int faceNew = 0;

            // Vertices are renumbered group by group into one running sequence. For example, if
            // group 0 uses original vertices 5, 7 and 9, they become 0, 1 and 2. If group 1 then
            // uses 7 and 8, they become 3 and 4, so vertex 7 is copied once for each group that
            // uses it.
            foreach (IndexSkinGroup skinGroup in indexSkinGroups)
            {
                skinGroup.faceStart = faceNew;
                skinGroup.vertexStart = newBufVertices.Count;

                Hashtable indRemap = new Hashtable();

                foreach (int face in skinGroup.faces)
                {
                    // Translate indices to new 
                    for (int y = 0; y < 3; ++y)
                    {
                        int idx = faceIndices[face * 3 + y];
                        int remap;

                        // The Hashtable returns null for a missing key, which means this group has
                        // not used the vertex yet.
                        if (indRemap[idx] == null)
                        {
                            remap = newBufVertices.Count;

                            newBufVertices.Add(idx);
                            indRemap[idx] = remap;

                            // New numbers are written as ushort. Number 65535 still fits, but the
                            // next new vertex, 65536, would not, so the build is abandoned with a
                            // message.
                            if (remap > 65535)
                            {
                                MessageBox.Show("Mesh is too big");
                                throw new Exception();
                            }
                        }
                        else
                        {
                            remap = (int)indRemap[idx];
                        }

                        faceIndicesNew[faceNew * 3 + y] = (ushort)remap;
                    }

                    ++faceNew;
                }

                // The count of distinct vertices equals this group's share of newBufVertices, so
                // the group's slice is vertexStart to vertexStart + vertexCount.
                skinGroup.vertexCount = indRemap.Keys.Count;
            }


            // vertexRemap[new] holds the original vertex index. It is returned to the caller and
            // also drives the vertex copy below.
            vertexRemap = new int[newBufVertices.Count];
            for (int x = 0; x < vertexRemap.Length; x++)
            {
                vertexRemap[x] = (int)newBufVertices[x];
            }

            // 
            //  Create the actual vertex buffer
            //
            newBufVertices.Clear();


            ArrayList indexedVertices = new ArrayList();
            // New subsets are numbered by group, so subset x uses bone combination x.
            AttributeRange[] newAttributeTable = new AttributeRange[indexSkinGroups.Count];
            bones = new BoneCombination[indexSkinGroups.Count];
            for (int x = 0; x < indexSkinGroups.Count; ++x)
            {
                IndexSkinGroup skinGroup = (IndexSkinGroup)indexSkinGroups[x];

                newAttributeTable[x].AttribId = x;
                newAttributeTable[x].FaceStart = skinGroup.faceStart;
                newAttributeTable[x].FaceCount = skinGroup.faces.Count;
                // The vertex ranges follow each group's slice of the new vertex buffer.
                newAttributeTable[x].VertexStart = skinGroup.vertexStart;
                newAttributeTable[x].VertexCount = skinGroup.vertexCount;

                bones[x].FaceStart = skinGroup.faceStart;
                bones[x].FaceCount = skinGroup.faces.Count;
                // AttributeId keeps the material id of the attribute range the group came from.
                // The new attribute table and buffer number subsets by group, so this field is
                // what ties a subset back to its material.
                bones[x].AttributeId = skinGroup.attributeRange.AttribId;
                // Every combination has exactly numberPaletteEntries slots. Unused slots hold -1,
                // and a group whose bone list is longer than the palette keeps only its first
                // numberPaletteEntries ids here.
                bones[x].BoneIds = new int[numberPaletteEntries];

                for (int y = 0; y < bones[x].BoneIds.Length; y++)
                {
                    if (y < skinGroup.bones.Count)
                    {
                        bones[x].BoneIds[y] = (int)skinGroup.bones[y];
                    }
                    else
                    {
                        bones[x].BoneIds[y] = -1;
                    }
                }

                // Walking each group's slice in order appends vertices in new-number order, so
                // indexedVertices[i] is new vertex i.
                for (int origVertIndex = skinGroup.vertexStart; origVertIndex < (skinGroup.vertexStart + skinGroup.vertexCount); origVertIndex++)
                {
                    int origVertIndex2 = vertexRemap[origVertIndex];

                    SkinnedVertex vert = skinVerts[origVertIndex2];

                    SkinnedVertex newVert = new SkinnedVertex();

                    // The weight list is shared with the working vertex, not copied. Its order
                    // matches the palette indices added below because both follow the vertex's
                    // bone list.
                    newVert.weights = vert.weights;
                    newVert.vPos = vert.vPos;
                    newVert.vNormal = vert.vNormal;
                    newVert.color = vert.color;
                    newVert.u = vert.u;
                    newVert.v = vert.v;


                    // Each bone is translated to its slot in the group's palette. For example,
                    // with group bones [7, 2, 9], bone 9 becomes index 2.
                    foreach (int boneInfluence in vert.bones)
                    {
                        int newIndex = -1;

                        for (int y = 0; y < skinGroup.bones.Count; y++)
                        {
                            if (boneInfluence == (int)skinGroup.bones[y])
                            {
                                newIndex = y;
                                break;
                            }
                        }

                        // This should not occur, since growing a group adds every bone of every
                        // vertex of its faces. It throws if the lists disagree.
                        if (newIndex == -1)
                        {
                            throw new Exception();
                        }

                        newVert.bonePaletteIndices.Add(newIndex);
                    }


                    indexedVertices.Add(newVert);
                }
            }

            // numInfl is the maximum over the whole mesh, so every vertex gets that layout.
            // Vertices with fewer influences leave the extra index and weight fields at their
            // defaults.
            Mesh newSkinMesh = BuildSkinnedMesh(indexedVertices, numInfl, origVertFormat, mesh.Device, mesh.CreationOptions, faceIndicesNew);


            // The attribute buffer is rewritten so each face carries the number of the group that
            // contains it.
            SlimDX.DataStream attributeOutputStream = newSkinMesh.LockAttributeBuffer(0);
            attributeOutputStream.Seek(0, SeekOrigin.Begin);

            // The buffer holds one 32-bit id per face, so its length in bytes divided by 4 is the
            // face count.
            int[] attrArray = attributeOutputStream.ReadRange<int>((int)attributeOutputStream.Length / 4);

            for (int x = 0; x < attrArray.Length; x++)
            {
                for (int y = 0; y < newAttributeTable.Length; y++)
                {
                    // Group face ranges are contiguous and do not overlap, so at most one group
                    // matches each face.
                    if (x >= newAttributeTable[y].FaceStart && x < (newAttributeTable[y].FaceStart + newAttributeTable[y].FaceCount))
                    {
                        attrArray[x] = y;
                    }
                }
            }

            attributeOutputStream.Seek(0, SeekOrigin.Begin);
            attributeOutputStream.WriteRange(attrArray);

            newSkinMesh.UnlockAttributeBuffer();

            // The input mesh is disposed here, after its vertex, index and attribute data have all
            // been read.
            mesh.Dispose();
            // The attribute table is set after the buffer is rewritten, so both use the same group
            // numbering.
            newSkinMesh.SetAttributeTable(newAttributeTable);


            return newSkinMesh;
        }

        /// <summary>
        /// A recursive flood fill over face adjacency. It adds a face and its bones to the group,
        /// marks the face, and then tries each unmarked neighbour in the same attribute range. A
        /// neighbour joins only if the bones it adds keep the group within the palette. Recursion
        /// depth can reach the number of faces in the range.
        /// </summary>
        private static void GrowIndexedBlendFaceGroup(int face, AttributeRange attributeRange, bool[] faceFlags, int[] adj, ushort[] faceIndices, SkinnedVertex[] skinVerts, IndexSkinGroup indexSkinGroup, int numberPaletteEntries)
        {
            // The face and its bones are added before the palette is checked. A seed face whose
            // own bones exceed the palette still forms a group.
            indexSkinGroup.faces.Add(face);

            for (int x = 0; x < 3; ++x)
            {
                int index = faceIndices[3 * face + x];

                foreach (int bi in skinVerts[index].bones)
                {
                    if (!indexSkinGroup.bones.Contains(bi))
                    {
                        indexSkinGroup.bones.Add(bi);
                    }
                }
            }

            // The face is marked before its neighbours are visited, so the recursion cannot loop
            // back to it.
            faceFlags[face] = true;

            for (int x = 0; x < 3; ++x)
            {
                // A missing neighbour is stored as -1, which fails the range test below.
                int adjFace = adj[3 * face + x];

                // Neighbours from another attribute range or already in a group are skipped.
                if (adjFace >= attributeRange.FaceStart && adjFace < (attributeRange.FaceStart + attributeRange.FaceCount) && !faceFlags[adjFace])
                {
                    bool canGrow = true;
                    ArrayList newBones = new ArrayList();

                    for (int y = 0; y < 3; ++y)
                    {
                        int index = faceIndices[3 * adjFace + y];

                        foreach (int boneInfluence in skinVerts[index].bones)
                        {
                            // A face is refused only when the new bones it brings would overfill
                            // the palette. The seed face's own bones are added without this
                            // check.
                            if (!indexSkinGroup.bones.Contains(boneInfluence) && !newBones.Contains(boneInfluence))
                            {
                                newBones.Add(boneInfluence);
                            }

                            // For example, with a palette of 4 and group bones {0, 1, 2}: a
                            // neighbour using {2, 3} adds only 3 and joins (total 4), while one
                            // using {3, 5} would reach 5 and is refused. A group's bones only
                            // grow, so a refused face is refused again if reached another way, and
                            // it later seeds its own group.
                            if (indexSkinGroup.bones.Count + newBones.Count > numberPaletteEntries)
                            {
                                canGrow = false;
                                break;
                            }
                        }

                        if (!canGrow)
                        {
                            break;
                        }
                    }

                    if (canGrow)
                    {
                        // The neighbour's bones are added by the recursive call. The newBones list
                        // was used only to test the palette limit.
                        GrowIndexedBlendFaceGroup(adjFace, attributeRange, faceFlags, adj, faceIndices, skinVerts, indexSkinGroup, numberPaletteEntries);
                    }
                }
            }
        }

        /// <summary>
        /// This method has no body, so nothing is released when the loader calls it.
        /// </summary>
        public void DestroyMeshContainer(MeshContainer meshContainer)
        {
        }

        /// <summary>
        /// This method has no body, so frames need no cleanup from this allocator.
        /// </summary>
        public void DestroyFrame(Frame frame)
        {
        }

        /// <summary>
        /// Creates a mesh with one vertex for each rebuilt vertex. The vertex layout depends on the
        /// largest influence count (0 or 1, 2, 3 or 4) and the original format. The method then
        /// writes the vertices and the renumbered 16-bit indices. An influence count above 4 or an
        /// unknown format throws before any mesh is created.
        /// </summary>
        private static Mesh BuildSkinnedMesh(ArrayList skinVerts, int maxNumInfluencesPerVertex, VertexFormat originalVertexFormat, Device device, MeshFlags meshFlags, ushort[] faceIndicesNew)
        {
            Mesh mesh = null;

            // With at most one influence only a blend index is stored, no weight. Vertices with no
            // bone keep index 0, so they use palette slot 0.
            if (maxNumInfluencesPerVertex == 1 || maxNumInfluencesPerVertex == 0)
            {
                // Setup final buffer; same as original, except add blend-index field

                if (CustomVertex.PositionNormal.Format == originalVertexFormat)
                {
                    // The face count is the index count divided by 3. The vertex count is the
                    // number of rebuilt vertices, which can exceed the original count because
                    // shared vertices are copied per group.
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB1N.Format);

                    Vertex_PB1N[] outVerts = new Vertex_PB1N[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            // Only the first palette index is written, as a byte.
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                        }
                    }

                    // A lock with offset and size 0 covers the whole buffer. The array is written
                    // from the start and then the buffer is unlocked.
                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (CustomVertex.PositionNormalColored.Format == originalVertexFormat)
                {
                    // Same as the previous branch with vertex colour added, taken from the working
                    // vertex.
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB1NC.Format);

                    Vertex_PB1NC[] outVerts = new Vertex_PB1NC[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].color = vert.color;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (CustomVertex.PositionNormalTextured.Format == originalVertexFormat)
                {
                    // Same single-index layout, carrying both texture coordinates instead of
                    // colour.
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB1NT.Format);

                    Vertex_PB1NT[] outVerts = new Vertex_PB1NT[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].tu = vert.u;
                        outVerts[z].tv = vert.v;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (Character.PositionNormalColoredTextured.Format == originalVertexFormat)
                {
                    // The character's own colour-and-texture format is handled like the
                    // CustomVertex formats and keeps colour and both texture coordinates.
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB1NCT.Format);

                    Vertex_PB1NCT[] outVerts = new Vertex_PB1NCT[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].color = vert.color;
                        outVerts[z].tu = vert.u;
                        outVerts[z].tv = vert.v;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else
                {
                    // An original format outside the four handled ones throws here. The format
                    // check in ConvertToIndexedBlendedMesh normally catches this earlier.
                    throw new Exception();
                }
            }
            else if (maxNumInfluencesPerVertex == 2)
            {
                // Setup final buffer; same as original, except add blend-index/weight fields

                if (CustomVertex.PositionNormal.Format == originalVertexFormat)
                {
                    // The two-influence layout adds a second blend index and one weight field.
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB2N.Format);

                    Vertex_PB2N[] outVerts = new Vertex_PB2N[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            // Weight i goes with palette index i, because both were filled by
                            // walking the vertex's bone list in the same order. Only the first
                            // weight is written.
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            // The second index is written without a weight of its own in this
                            // layout.
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (CustomVertex.PositionNormalColored.Format == originalVertexFormat)
                {
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB2NC.Format);

                    Vertex_PB2NC[] outVerts = new Vertex_PB2NC[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].color = vert.color;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (CustomVertex.PositionNormalTextured.Format == originalVertexFormat)
                {
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB2NT.Format);

                    Vertex_PB2NT[] outVerts = new Vertex_PB2NT[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].tu = vert.u;
                        outVerts[z].tv = vert.v;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (Character.PositionNormalColoredTextured.Format == originalVertexFormat)
                {
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB2NCT.Format);

                    Vertex_PB2NCT[] outVerts = new Vertex_PB2NCT[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].color = vert.color;
                        outVerts[z].tu = vert.u;
                        outVerts[z].tv = vert.v;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else
                {
                    throw new Exception();
                }
            }
            else if (maxNumInfluencesPerVertex == 3)
            {
                // Setup final buffer; same as original, except add blend-index fields

                if (CustomVertex.PositionNormal.Format == originalVertexFormat)
                {
                    // The three-influence layout stores three indices and the first two weights.
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB3N.Format);

                    Vertex_PB3N[] outVerts = new Vertex_PB3N[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                            // The second weight is stored only when the vertex has a second bone.
                            // Otherwise it stays at its default of zero.
                            outVerts[z].blend2 = (float)vert.weights[1];
                        }

                        if (vert.bonePaletteIndices.Count > 2)
                        {
                            outVerts[z].index3 = (byte)(int)vert.bonePaletteIndices[2];
                            // (and a constant blend to be 1.0f - the sum of the first 2)
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (CustomVertex.PositionNormalColored.Format == originalVertexFormat)
                {
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB3NC.Format);

                    Vertex_PB3NC[] outVerts = new Vertex_PB3NC[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].color = vert.color;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                            outVerts[z].blend2 = (float)vert.weights[1];
                        }

                        if (vert.bonePaletteIndices.Count > 2)
                        {
                            outVerts[z].index3 = (byte)(int)vert.bonePaletteIndices[2];
                            // (and a constant blend to be 1.0f - the sum of the first 2)
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (CustomVertex.PositionNormalTextured.Format == originalVertexFormat)
                {
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB3NT.Format);

                    Vertex_PB3NT[] outVerts = new Vertex_PB3NT[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].tu = vert.u;
                        outVerts[z].tv = vert.v;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                            outVerts[z].blend2 = (float)vert.weights[1];
                        }

                        if (vert.bonePaletteIndices.Count > 2)
                        {
                            outVerts[z].index3 = (byte)(int)vert.bonePaletteIndices[2];
                            // (and a constant blend to be 1.0f - the sum of the first 2)
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (Character.PositionNormalColoredTextured.Format == originalVertexFormat)
                {
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB3NCT.Format);

                    Vertex_PB3NCT[] outVerts = new Vertex_PB3NCT[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].color = vert.color;
                        outVerts[z].tu = vert.u;
                        outVerts[z].tv = vert.v;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                            outVerts[z].blend2 = (float)vert.weights[1];
                        }

                        if (vert.bonePaletteIndices.Count > 2)
                        {
                            outVerts[z].index3 = (byte)(int)vert.bonePaletteIndices[2];
                            // (and a constant blend to be 1.0f - the sum of the first 2)
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else
                {
                    throw new Exception();
                }
            }
            else if (maxNumInfluencesPerVertex == 4)
            {
                // Setup final buffer; same as original, except add blend-index/weight fields

                if (CustomVertex.PositionNormal.Format == originalVertexFormat)
                {
                    // The four-influence layout stores four indices and the first three weights.
                    // The fourth influence has only an index.
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB4N.Format);

                    Vertex_PB4N[] outVerts = new Vertex_PB4N[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                            outVerts[z].blend2 = (float)vert.weights[1];
                        }

                        if (vert.bonePaletteIndices.Count > 2)
                        {
                            outVerts[z].index3 = (byte)(int)vert.bonePaletteIndices[2];
                            // As in the smaller layouts, weight i is taken from the same position
                            // as palette index i.
                            outVerts[z].blend3 = (float)vert.weights[2];
                        }

                        if (vert.bonePaletteIndices.Count > 3)
                        {
                            // The fourth palette index is written with no weight field beside it.
                            outVerts[z].index4 = (byte)(int)vert.bonePaletteIndices[3];
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (CustomVertex.PositionNormalColored.Format == originalVertexFormat)
                {
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB4NC.Format);

                    Vertex_PB4NC[] outVerts = new Vertex_PB4NC[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].color = vert.color;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                            outVerts[z].blend2 = (float)vert.weights[1];
                        }

                        if (vert.bonePaletteIndices.Count > 2)
                        {
                            outVerts[z].index3 = (byte)(int)vert.bonePaletteIndices[2];
                            outVerts[z].blend3 = (float)vert.weights[2];
                        }

                        if (vert.bonePaletteIndices.Count > 3)
                        {
                            outVerts[z].index4 = (byte)(int)vert.bonePaletteIndices[3];
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (CustomVertex.PositionNormalTextured.Format == originalVertexFormat)
                {
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB4NT.Format);

                    Vertex_PB4NT[] outVerts = new Vertex_PB4NT[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].tu = vert.u;
                        outVerts[z].tv = vert.v;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                            outVerts[z].blend2 = (float)vert.weights[1];
                        }

                        if (vert.bonePaletteIndices.Count > 2)
                        {
                            outVerts[z].index3 = (byte)(int)vert.bonePaletteIndices[2];
                            outVerts[z].blend3 = (float)vert.weights[2];
                        }

                        if (vert.bonePaletteIndices.Count > 3)
                        {
                            outVerts[z].index4 = (byte)(int)vert.bonePaletteIndices[3];
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else if (Character.PositionNormalColoredTextured.Format == originalVertexFormat)
                {
                    mesh = new Mesh(device, faceIndicesNew.Length / 3, skinVerts.Count, meshFlags, Vertex_PB4NCT.Format);

                    Vertex_PB4NCT[] outVerts = new Vertex_PB4NCT[skinVerts.Count];

                    for (int z = 0; z < outVerts.Length; z++)
                    {
                        SkinnedVertex vert = (SkinnedVertex)skinVerts[z];

                        // position, color, normal, uv
                        outVerts[z].pos = vert.vPos;
                        outVerts[z].normal = vert.vNormal;
                        outVerts[z].color = vert.color;
                        outVerts[z].tu = vert.u;
                        outVerts[z].tv = vert.v;

                        // blending info
                        if (vert.bonePaletteIndices.Count > 0)
                        {
                            outVerts[z].index1 = (byte)(int)vert.bonePaletteIndices[0];
                            outVerts[z].blend1 = (float)vert.weights[0];
                        }

                        if (vert.bonePaletteIndices.Count > 1)
                        {
                            outVerts[z].index2 = (byte)(int)vert.bonePaletteIndices[1];
                            outVerts[z].blend2 = (float)vert.weights[1];
                        }

                        if (vert.bonePaletteIndices.Count > 2)
                        {
                            outVerts[z].index3 = (byte)(int)vert.bonePaletteIndices[2];
                            outVerts[z].blend3 = (float)vert.weights[2];
                        }

                        if (vert.bonePaletteIndices.Count > 3)
                        {
                            outVerts[z].index4 = (byte)(int)vert.bonePaletteIndices[3];
                        }
                    }

                    SlimDX.DataStream outStream = mesh.VertexBuffer.Lock(0, 0, 0);
                    outStream.Position = 0;
                    outStream.WriteRange(outVerts);

                    mesh.VertexBuffer.Unlock();
                }
                else
                {
                    throw new Exception();
                }
            }
            else
            {
                // More than four influences on a single vertex is not supported by any layout
                // here.
                throw new Exception();
            }




            // Create new index buffer
            SlimDX.DataStream indexStream = mesh.IndexBuffer.Lock(0, 0, LockFlags.None);
            // The index buffer is written in full from the start with the renumbered face indices.
            // These are palette-group-ordered, matching the face ranges in the new attribute
            // table.
            indexStream.Seek(0, SeekOrigin.Begin);
            indexStream.WriteRange(faceIndicesNew);
            indexStream.Seek(0, SeekOrigin.Begin);
            mesh.IndexBuffer.Unlock();

            // The returned mesh has vertices and indices but no attribute data yet. The caller
            // fills its attribute buffer and table.
            return mesh;
        }
    }
}
