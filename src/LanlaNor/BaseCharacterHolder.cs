/*
 * Holds one editable 3D object, either a mesh built from components or a curve object, together
 * with its materials, UV-view colors, paint palette and background reference images, and computes
 * derived data from its geometry. Identity, names, mass center and bounding center are not stored
 * here; they pass through to the attached Character, so most members need that character set
 * first. ComputeProfileData walks every vertex or curve point to refresh bounding boxes, mass
 * centers and radii, then calls SetBoneProperties, which sizes bone drawing from the radius just
 * written. The static frame helpers rewrite root and bone local matrices while keeping world
 * placement, and NormalizeFrameMatrix then moves vertex and normal data to match.
 * CollectCommonExportingData turns frames, components, materials and texture files into unique
 * export names.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

//additional
using SlimDX;
using SlimDX.Direct3D9;
using Device = SlimDX.Direct3D9.Device;
using Resource = SlimDX.Direct3D9.Resource;
using System.Runtime.CompilerServices;

namespace LanlaNor
{
    /// <summary>
    /// One instance per scene object. Instance state covers per-object flags, cached bounding
    /// values and the material list, while the static color fields are shared by every holder.
    /// </summary>
    public class BaseCharacterHolder
    {
        private static MeshData baseMeshData;
        private static bool hasBaseMeshData = false;

        /// <summary>
        /// Reset values for the shared UV-view colors. The static constructor copies each of the
        /// twelve it lists into the matching live field below, so these hold what a reset would
        /// restore.
        /// </summary>
        public static System.Drawing.Color UVWrapingLineColorStaticDefault = System.Drawing.Color.White;
        public static System.Drawing.Color UVWrapingSeamColorStaticDefault = System.Drawing.Color.Lime;
        public static System.Drawing.Color UVWrapingPolyColorStaticDefault = Color.Orange;
        public static int UVWrapingPolyColorOpacityStaticDefault = 80;
        public static System.Drawing.Color UVWrapingBgColorStaticDefault = System.Drawing.Color.DimGray;
        public static System.Drawing.Color UVWrapingSelectionColorStaticDefault = System.Drawing.Color.Red;
        public static System.Drawing.Color UVWrapingSoftSelectionColorStaticDefault = System.Drawing.Color.Yellow;
        public static System.Drawing.Color UVWrapingUnselectionColorStaticDefault = System.Drawing.Color.DodgerBlue;
        public static System.Drawing.Color UVWrapingGridColorStaticDefault = Color.Blue;
        public static System.Drawing.Color UVWrapingTileGridColorStaticDefault = System.Drawing.Color.OrangeRed;
        public static System.Drawing.Color UVWrapingTileGridColorNormalStaticDefault = System.Drawing.Color.FromArgb(182, 182, 182);

        public static System.Drawing.Color UVWrapingPeltControlColorStaticDefault = System.Drawing.Color.Red;
        public static System.Drawing.Color UVWrapingPeltEdgeTensionColorStaticDefault = System.Drawing.Color.Orange;
        public static System.Drawing.Color UVWrapingPeltEdgeTensionShrunkColorStaticDefault = System.Drawing.Color.FromArgb(255, 0, 255);

        /// <summary>
        /// Live shared UV-view colors and poly fill settings. Being static, a change here shows in
        /// every holder at once, unlike the per-instance UV colors further down.
        /// </summary>
        public static System.Drawing.Color UVWrapingLineColorStatic = System.Drawing.Color.White;
        public static System.Drawing.Color UVWrapingSeamColorStatic = System.Drawing.Color.Lime;

        public static System.Drawing.Color UVWrapingPolyColorStatic = Color.Orange;
        public static int UVWrapingPolyColorOpacityStatic = 80;
        public static bool UVWrapingShowPolyColor = true;

        public static System.Drawing.Color UVWrapingBgColorStatic = System.Drawing.Color.DimGray;
        public static System.Drawing.Color UVWrapingSelectionColorStatic = System.Drawing.Color.Red;
        public static System.Drawing.Color UVWrapingSoftSelectionColorStatic = System.Drawing.Color.Yellow;
        public static System.Drawing.Color UVWrapingUnselectionColorStatic = System.Drawing.Color.DodgerBlue;
        public static System.Drawing.Color UVWrapingGridColorStatic = Color.Blue;
        public static System.Drawing.Color UVWrapingTileGridColorStatic = System.Drawing.Color.OrangeRed;
        public static System.Drawing.Color UVWrapingTileGridColorNormalStatic = System.Drawing.Color.FromArgb(182, 182, 182); 

        public static System.Drawing.Color UVWrapingPeltControlColorStatic = System.Drawing.Color.Red;
        public static System.Drawing.Color UVWrapingPeltEdgeTensionColorStatic = System.Drawing.Color.Orange;
        public static System.Drawing.Color UVWrapingPeltEdgeTensionShrunkColorStatic = System.Drawing.Color.FromArgb(255, 0, 255);

        public bool flagsValueChanged = true;
        //
        public bool meshTransformed_Embree_Poly = false;
        public bool meshTransformed_Embree_Edge = false;
        public bool meshTransformed_Embree_Vertex = false;

        public bool isBaseCharacterHolder = true;
        /// <summary>
        /// Holds BaseComponent objects. Export naming, profile computation, vertex and face counts
        /// and skin offset updates all walk this list in its stored order.
        /// </summary>
        public ArrayList components = new ArrayList();

        /// <summary>
        /// Symmetry axis kept for when no character is attached; starts at -1 and is read by
        /// symmetryAxis_SSS only while character is null.
        /// </summary>
        private int symmetryAxisInternal = -1;

        /// <summary>
        /// Average object-space position of regular vertices only, filled by ComputeProfileData;
        /// ISO vertices add to massCenter but never to this value.
        /// </summary>
        protected SlimDX.Vector3 meshMassCenter = new SlimDX.Vector3();

        public float normalModifier = 0.1f;

        public bool useSelfMaterials = true;
        /// <summary>
        /// Material list returned by GetMaterialList and GetUsedMaterialList by reference, so
        /// callers that change the returned list change this holder's materials.
        /// </summary>
        public ArrayList skinMaterials_SelfUsed = new ArrayList();
        public ArrayList selfUsedTemporaryMaterials = new ArrayList();

        public bool autoSubdCrease = false;
        public bool sudNotSmooth = false;

        public bool flagsValueChangedPrev = false;

        /// <summary>
        /// Bounding values in the object's own coordinates, written by ComputeProfileData: width
        /// runs along X, height along Y and length along Z.
        /// </summary>
        public float boundingRadius = 0.0f;
        /// <summary>
        /// The same box sizes after scaling and the character's base matrix are applied, read by
        /// the size properties and GetSizeString.
        /// </summary>
        public float boundingBoxWidthExternal = 0.0f;
        public float boundingBoxLengthExternal = 0.0f;
        public float boundingBoxHeightExternal = 0.0f;
        public float boundingBoxWidth = 0.0f;
        public float boundingBoxLength = 0.0f;
        public float boundingBoxHeight = 0.0f;

        public bool isBooleanObj = false;
        public ArrayList booleanEdgeGroups = null;
        public bool isBooleanObjModified = true;

        public Character character;
        public bool isMeshObject = true;

        public static bool polygonBaseSharpEdgeRenderStyle = true;
        public bool renderInSharpEdges = false;
        public bool renderInSoftEdges = false;

        /// <summary>
        /// Runs once before the type is first used. It hooks the assembly resolve handler on the
        /// current domain and resets the listed live colors from their defaults.
        /// </summary>
        static BaseCharacterHolder()
        {
            // The handler is added to the whole application domain, so it takes part in every
            // later assembly resolve failure, not only ones raised by this class.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AbstractGraphicWindow.CurrentDomain_AssemblyResolve);
            UVWrapingLineColorStatic = UVWrapingLineColorStaticDefault;
            UVWrapingSeamColorStatic = UVWrapingSeamColorStaticDefault;
            UVWrapingBgColorStatic = UVWrapingBgColorStaticDefault;
            UVWrapingSelectionColorStatic = UVWrapingSelectionColorStaticDefault;
            UVWrapingSoftSelectionColorStatic = UVWrapingSoftSelectionColorStaticDefault;
            UVWrapingUnselectionColorStatic = UVWrapingUnselectionColorStaticDefault;
            UVWrapingGridColorStatic = UVWrapingGridColorStaticDefault;
            UVWrapingTileGridColorStatic = UVWrapingTileGridColorStaticDefault;
            UVWrapingTileGridColorNormalStatic = UVWrapingTileGridColorNormalStaticDefault;
            UVWrapingPeltControlColorStatic = UVWrapingPeltControlColorStaticDefault;
            UVWrapingPeltEdgeTensionColorStatic = UVWrapingPeltEdgeTensionColorStaticDefault;
            UVWrapingPeltEdgeTensionShrunkColorStatic = UVWrapingPeltEdgeTensionShrunkColorStaticDefault;
        }

        #region MaterialsAndFiles
        /// <summary>
        /// Same as the full overload with keepCurrentTexturePath false, so every texture gets its
        /// generated unique file name rather than its original path.
        /// </summary>
        public static void CollectCommonExportingData(BaseCharacterHolder characterHolder, out Hashtable frame_name_talble, out Hashtable frame_component_table, out Hashtable component_name_talble, out Hashtable skinMaterial_name_talble, out Hashtable txFileName_imageName_table, out Hashtable txFileName_txFilenameNew_table, out ArrayList usedMaterials)
        {
            CollectCommonExportingData(characterHolder, false, out frame_name_talble, out frame_component_table, out component_name_talble, out skinMaterial_name_talble, out txFileName_imageName_table, out txFileName_txFilenameNew_table, out usedMaterials);
        }

        /// <summary>
        /// Builds the export lookup tables. Frame, part and material names are cleaned of invalid
        /// characters and made unique within their own kind, in enumeration order. A name that then
        /// starts with a digit gets an "L_" prefix and is made unique again. The prefixed form is
        /// what is stored and what later names are checked against.
        /// </summary>
        public static void CollectCommonExportingData(BaseCharacterHolder characterHolder, bool keepCurrentTexturePath, out Hashtable frame_name_talble, out Hashtable frame_component_table, out Hashtable component_name_talble, out Hashtable skinMaterial_name_talble, out Hashtable txFileName_imageName_table, out Hashtable txFileName_txFilenameNew_table, out ArrayList usedMaterials)
        {
            //frames
            frame_name_talble = new Hashtable();
            // Maps each component's frame to that component. Hashtable.Add throws
            // ArgumentException on a repeated key, so two components sharing one frame make this
            // method throw.
            frame_component_table = new Hashtable();
            ArrayList frameNameARR = new ArrayList();
            // Names are fixed in the order allFrames yields frames, so the first frame keeps a
            // clean name and later clashes receive whatever suffix GetUniqueName gives.
            foreach (FrameDerived frame in characterHolder.CharacterObject.allFrames)
            {
                string newName = My3DUtil.RemoveInvalidTextCharactersInName(frame.Name);
                newName = My3DUtil.GetUniqueName(frameNameARR, newName);
                // Applied after the first uniqueness pass; the prefixed name is checked again
                // because "L_" plus a unique name can still clash with an earlier name already
                // holding that prefix.
                if (Char.IsDigit(newName[0]))
                {
                    newName = My3DUtil.GetUniqueName(frameNameARR, "L_" + newName);
                }
                frameNameARR.Add(newName);
                frame_name_talble.Add(frame, newName);
            }

            //componnents
            component_name_talble = new Hashtable();
            ArrayList componentNameARR = new ArrayList();
            // Components follow the same clean, uniquify and prefix steps as frames, but against
            // their own name list, so a component may share a name with a frame.
            foreach (BaseComponent component in characterHolder.components)
            {
                string newName = My3DUtil.RemoveInvalidTextCharactersInName(component.Name);
                newName = My3DUtil.GetUniqueName(componentNameARR, newName);
                if (Char.IsDigit(newName[0]))
                {
                    newName = My3DUtil.GetUniqueName(componentNameARR, "L_" + newName);
                }
                componentNameARR.Add(newName);
                component_name_talble.Add(component, newName);

                frame_component_table.Add(component.frame, component);
            }

            skinMaterial_name_talble = new Hashtable();
            ArrayList materialNameARR = new ArrayList();
            // GetMaterialList is virtual, so a subclass decides which materials are named here; a
            // polygon material missing from that list gets flagged below but never reaches
            // usedMaterials.
            ArrayList materialARR = characterHolder.GetMaterialList();
            foreach (SkinMaterial material in materialARR)
            {
                // Clearing the flag on every listed material first lets the polygon pass below
                // mark only the ones still in use. The flag stays set on the materials after this
                // method returns.
                material.generalFlag = false;
                string newName = My3DUtil.RemoveInvalidTextCharactersInName(material.name);
                newName = My3DUtil.GetUniqueName(materialNameARR, newName);
                if (Char.IsDigit(newName[0]))
                {
                    newName = My3DUtil.GetUniqueName(materialNameARR, "L_" + newName);
                }
                materialNameARR.Add(newName);
                skinMaterial_name_talble.Add(material, newName);
            }
            // Any polygon with a non-null material marks it used; a material on many polygons is
            // simply set true many times.
            foreach (BaseComponent component in characterHolder.components)
            {
                foreach (BasePolygon poly in component.ar_Polys)
                {
                    if (poly.skinMaterial != null)
                    {
                        poly.skinMaterial.generalFlag = true;
                    }
                }
            }
            // Keeps material-list order, so usedMaterials is a filtered copy of materialARR, not
            // ordered by first use on polygons.
            usedMaterials = new ArrayList();
            foreach (SkinMaterial material in materialARR)
            {
                if (material.generalFlag == true)
                {
                    usedMaterials.Add(material);
                }
            }

            //every used material with a source texture file gets a unique texture file name,
            //and every source texture file gets an image name in txFileName_imageName_table.
            ArrayList txFileNames_OnSource = new ArrayList();
            ArrayList usedTextureFilesNameARR = new ArrayList();
            txFileName_txFilenameNew_table = new Hashtable();
            // Materials without a texture file name are skipped, so they get no entry in either
            // texture table.
            foreach (SkinMaterial material in usedMaterials)
            {
                if (material.fileNameOnObject != null)
                {
                    txFileNames_OnSource.Add(material.fileNameOnObject);
                    string filenameColladaFormat = My3DUtil.RemoveWhiteSpaceInName(material.fileNameOnObject);
                    filenameColladaFormat = My3DUtil.GetUniqueFileName(filenameColladaFormat, usedTextureFilesNameARR, null);
                    // With keepCurrentTexturePath the unique name is still computed but replaced
                    // by the original path when one exists, and that original path is what gets
                    // recorded as taken.
                    if (keepCurrentTexturePath)
                    {
                        if (material.fileNameOriginal != null)
                        {
                            filenameColladaFormat = material.fileNameOriginal;
                        }
                    }
                    usedTextureFilesNameARR.Add(filenameColladaFormat);
                    // Indexer assignment, not Add, so a texture file shared by two used materials
                    // keeps the name computed for the later material instead of throwing.
                    txFileName_txFilenameNew_table[material.fileNameOnObject] = filenameColladaFormat;
                }
            }
            // Image names come from each entry's position in txFileNames_OnSource, which can list
            // the same file twice. Example: materials with files x, y, x give x "file2" and y
            // "file1", because the later index overwrites.
            txFileName_imageName_table = new Hashtable();
            if (txFileNames_OnSource.Count > 0)
            {
                for (int ii = 0; ii < txFileNames_OnSource.Count; ii++)
                {
                    string f = "file" + ii.ToString();
                    string file = (string)txFileNames_OnSource[ii];
                    txFileName_imageName_table[file] = f;
                }
            }
        }
        #endregion

        #region mesh constraint
        /// <summary>
        /// Returns a fresh, empty container on each call whatever the arguments hold.
        /// </summary>
        public static MeshContainerDerived CreateNewMeshContainer(bool exporting, AbstractGraphicWindow graphicWindow)
        {
            return new MeshContainerDerived();
        }

        /// <summary>
        /// Shortcut that resolves the holder's character and resets the root with the fixed axis
        /// layout below.
        /// </summary>
        public static void ConstraintRootFrameMatrix(BaseCharacterHolder characterHolder)
        {
            ConstraintRootFrameMatrix(characterHolder.CharacterObject);
        }
        /// <summary>
        /// Uses the fixed axis layout below rather than an identity root matrix.
        /// </summary>
        public static void ConstraintRootFrameMatrix(Character character)
        {
            ConstraintRootFrameMatrix(character, false);
        }
        /// <summary>
        /// Resets the root frame's local matrix, either to identity or to a fixed axis layout, and
        /// rewrites the direct child bone frames so their world placement stays where it was before
        /// the reset.
        /// </summary>
        public static void ConstraintRootFrameMatrix(Character character, bool setRootFrameMatrixSameAsObject)
        {
            // Refreshes combined matrices first so the children's CombinedTransformationMatrix
            // values read below describe the current pose, not stale data.
            character.UpdateFrameMatrices();

            FrameDerived frameRoot = character.frameRoot;
            // Starting from identity keeps the translation row at zero in both cases; only the
            // upper 3x3 changes when the fixed layout is used.
            frameRoot.transformPrev = Matrix.Identity;
            if (!setRootFrameMatrixSameAsObject)
            {
                // The fixed layout is a quarter turn about the Y axis: with row vectors, a point
                // (1,0,0) maps to (0,0,-1) and (0,0,1) maps to (1,0,0), while Y stays put.
                frameRoot.transformPrev.M11 = 0.0f;
                frameRoot.transformPrev.M12 = 0.0f;
                frameRoot.transformPrev.M13 = -1.0f;
                frameRoot.transformPrev.M21 = 0.0f;
                frameRoot.transformPrev.M22 = 1.0f;
                frameRoot.transformPrev.M23 = 0.0f;
                frameRoot.transformPrev.M31 = 1.0f;
                frameRoot.transformPrev.M32 = 0.0f;
                frameRoot.transformPrev.M33 = 0.0f;
            }
            // The root's combined matrix is set by hand here so the inverse taken below reflects
            // the new root before any full matrix update runs.
            frameRoot.TransformationMatrix = frameRoot.transformPrev;
            frameRoot.CombinedTransformationMatrix = frameRoot.transformPrev * character.ObjectMatrix;
            // Only direct child bones are adjusted; deeper frames keep local matrices relative to
            // these children and so follow them unchanged.
            FrameDerived[] skinFrames = FrameDerived.FindDirectChildBoneFrames(frameRoot, false);
            if (skinFrames != null)
            {
                // Each child's new local is its old world matrix times the inverse of the new root
                // world, so local times root world again gives the old world matrix. A closing
                // UpdateFrameMatrices pushes the change down the hierarchy.
                Matrix frameRoot_Combined_Inverse = Matrix.Invert(frameRoot.CombinedTransformationMatrix);
                foreach (FrameDerived skinFrame in skinFrames)
                {
                    skinFrame.transformPrev = My3DUtil.RegulateMatrix(skinFrame.CombinedTransformationMatrix * frameRoot_Combined_Inverse);
                    skinFrame.TransformationMatrix = skinFrame.transformPrev;
                }
            }
            //
            character.UpdateFrameMatrices();
        }

        //skin frame offset
        public static Matrix[] ComputeOffsetMatrices(FrameDerived[] skinFrames, FrameDerived componentFrame)
        {
            // Returns one matrix per skin frame, in the same order as skinFrames, mapping the
            // component frame's space into that skin frame's space. skinFrames must be non-null,
            // since foreach over a null array throws.
            ArrayList skinFrameARR = new ArrayList();
            foreach (FrameDerived f in skinFrames)
            {
                skinFrameARR.Add(f);
            }
            // The component frame goes last so its chain matrix can be read back at index Count -
            // 1 after the loop.
            skinFrameARR.Add(componentFrame);

            ArrayList vHelperMtrxARR = new ArrayList();

            // Builds each frame's chain by multiplying its local matrix, then its parent's, up to
            // the root; with row vectors this takes points from that frame's space to the root's
            // parent space.
            foreach (FrameDerived f in skinFrameARR)
            {
                Matrix vHelperMtrx = Matrix.Identity;

                for (FrameDerived fTemp1 = f; (fTemp1 != null); fTemp1 = fTemp1.parentFrame)
                {
                    Matrix fTemp1Transformation = fTemp1.TransformationMatrix;
                    // For non-root frames the translation row is replaced by the origin moved
                    // through local times parent scaling. Example: translation (2,0,0) under a
                    // parent vScale of (3,1,1) becomes (6,0,0), while the rotation rows stay
                    // unscaled.
                    if (fTemp1.parentFrame != null)
                    {
                        Vector3 tenddrils = Vector3.TransformCoordinate(Vector3.Zero, fTemp1.TransformationMatrix * Matrix.Scaling((fTemp1.parentFrame).vScale));
                        fTemp1Transformation.M41 = tenddrils.X;
                        fTemp1Transformation.M42 = tenddrils.Y;
                        fTemp1Transformation.M43 = tenddrils.Z;
                    }
                    vHelperMtrx = vHelperMtrx * fTemp1Transformation;
                }
                vHelperMtrxARR.Add(vHelperMtrx);
            }

            // Chain of the component frame, taken from the last slot filled above.
            Matrix vComponentMtrx = (Matrix)vHelperMtrxARR[vHelperMtrxARR.Count - 1];

            Matrix[] offsetMatrices = new Matrix[skinFrames.Length];
            for (int ii = 0; ii < skinFrames.Length; ii++)
            {
                // Component chain times inverse of skin chain i gives component space to
                // skin-frame space; if both chains are equal the result is identity.
                offsetMatrices[ii] = vComponentMtrx * Matrix.Invert((Matrix)vHelperMtrxARR[ii]);
            }
            return offsetMatrices;
        }
        #endregion

        /// <summary>
        /// Makes every frame's local matrix pass My3DUtil.NormalizeMatrix, then moves each
        /// component's vertices and normals so the mesh keeps its world position under the changed
        /// frames.
        /// </summary>
        public static void NormalizeFrameMatrix(BaseCharacterHolder characterHolder)
        {
            ArrayList components = new ArrayList();
            // Snapshot of each component frame's combined matrix before any change, needed later
            // to undo the frame change on vertex data. Two components on one frame make Add throw.
            Hashtable frame_Matrix_Table = new Hashtable();
            foreach (BaseComponent component in characterHolder.components)
            {
                components.Add(component);
                frame_Matrix_Table.Add(component.frame, component.frame.CombinedTransformationMatrix);
            }
            // Normalizing a parent rewrites its children's local matrices, which can leave those
            // children needing another pass, so the scan repeats until a pass finds nothing.
            int breaker = 0;
            ArrayList needFixFrameARR = new ArrayList();
            do
            {
                ArrayList frames1 = new ArrayList();
                foreach (FrameDerived frame1 in characterHolder.CharacterObject.allFrames)
                {
                    // A frame needs work when its normalized matrix differs from its current one;
                    // the character's object radius is passed as the comparison scale to
                    // IsTwoMatricesIdentical.
                    if (!My3DUtil.IsTwoMatricesIdentical(My3DUtil.NormalizeMatrix(frame1.transformPrev), frame1.transformPrev, frame1.character.ObjectRadius))
                    {
                        frames1.Add(frame1);
                        if (!needFixFrameARR.Contains(frame1))
                        {
                            needFixFrameARR.Add(frame1);
                        }
                    }
                }
                // Frames found in one pass are fixed together; needFixFrameARR keeps every frame
                // fixed in any pass, without repeats, and decides whether vertex data is moved
                // afterwards.
                if (frames1.Count > 0)
                {
                    NormalizeFrameMatrix(frames1, characterHolder);
                    breaker++;
                }
                else
                {
                    break;
                }
            } while (breaker <= 100);
            // Vertex data is touched only when some frame changed; otherwise the mesh is left
            // exactly as it was.
            if (needFixFrameARR.Count > 0)
            {
                // Combined and skin offset matrices must be current before the correction matrix
                // is built from CombinedTransformationMatrix below.
                characterHolder.CharacterObject.UpdateFrameMatrices();
                characterHolder.UpdateSkinFrameOffSetMatrices();
                for (int i = 0; i < components.Count; i++)
                {
                    BaseComponent component = (BaseComponent)components[i];
                    ArrayList normals = component.RetrieveNormals();
                    Matrix m = (Matrix)frame_Matrix_Table[component.frame];
                    // Old combined times inverse of new combined: a frame-space point p maps to p
                    // times m, and p times m times the new combined equals p times the old
                    // combined, so the world position is unchanged. Untouched frames give about
                    // identity.
                    m = m * Matrix.Invert(component.frame.CombinedTransformationMatrix);
                    //
                    foreach (BaseVertex v in component.ar_ISOVertexs)
                    {
                        // ISO vertices keep their position inside refVPos, so they are moved there
                        // rather than through the geometry info array.
                        v.refVPos.v = Vector3.TransformCoordinate(v.refVPos.v, m);
                    }
                    foreach (BaseVertex v in component.ar_Vertexs)
                    {
                        // Regular vertex positions live in ar_VertexGeometryInfos at each vertex's
                        // vertexIndexInArray, not in the vertex object.
                        component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, m);
                    }
                    // Normals are directions, so TransformNormal skips translation; renormalizing
                    // restores unit length when m carries scale.
                    if (normals != null)
                    {
                        for (int j = 0; j < normals.Count; j++)
                        {
                            Vector3 normal = (Vector3)normals[j];
                            normal = Vector3.TransformNormal(normal, m);
                            normal.Normalize();
                            normals[j] = normal;
                        }
                    }
                    // Normals are written back only when RetrieveNormals gave a list; a null
                    // result leaves the component's normals as they were.
                    if (normals != null)
                    {
                        component.ApplyNormals(normals);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each listed frame's local matrix with its normalized form and compensates its
        /// direct child bones so their world placement is unchanged.
        /// </summary>
        public static void NormalizeFrameMatrix(ArrayList frames, BaseCharacterHolder character)
        {
            if (frames.Count > 0)
            {
                foreach (FrameDerived frame in frames)
                {
                    // Children are found before the parent changes; their new locals depend on the
                    // parent's old matrix captured next.
                    FrameDerived[] childFrames = FrameDerived.FindDirectChildBoneFrames(frame, false);
                    Matrix oldMatrix = frame.transformPrev;
                    Matrix normalizedMatrix = My3DUtil.NormalizeMatrix(frame.transformPrev);
                    frame.transformPrev = normalizedMatrix;
                    frame.TransformationMatrix = normalizedMatrix;
                    if (childFrames != null)
                    {
                        // New child local is child times old parent times inverse of new parent,
                        // so new child times new parent equals child times old parent. If a child
                        // is also listed, it is normalized later from this updated value.
                        Matrix normalizedInverse = Matrix.Invert(normalizedMatrix);
                        foreach (FrameDerived childFrame in childFrames)
                        {
                            Matrix childMatrix = childFrame.transformPrev * oldMatrix * normalizedInverse;
                            childFrame.transformPrev = childFrame.TransformationMatrix = childMatrix;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stored on the character. Reads give false and writes are dropped while no character is
        /// attached.
        /// </summary>
        public bool materialChanged
        {
            get
            {
                return this.character != null && this.character.materialChanged;
            }
            set
            {
                if (this.character != null)
                {
                    this.character.materialChanged = value;
                }
            }
        }

        public Character CharacterObject
        {
            get
            {
                return this.character;
            }
            set
            {
                this.character = value;
            }
        }

        /// <summary>
        /// Like meshID, name and genericName below, this passes straight through to the character
        /// and throws NullReferenceException when character is null.
        /// </summary>
        public virtual int characterID
        {
            get
            {
                return this.character.characterID;
            }
            set
            {
               this.character.characterID = value;
            }
        }
        
        public int meshID
        {
            get
            {
                return this.character.meshID;
            }
            set
            {
                this.character.meshID = value;
            }
        }

        public virtual string name
        {
            get
            {
                return this.character.characterName;
            }
            set
            {
                this.character.characterName = value;
            }
        }

        public string genericName
        {
            get
            {
                return this.character.genericName;
            }
            set
            {
                this.character.genericName = value;
            }
        }

        /// <summary>
        /// Matches by shared baseMeshComponent rather than by reference, so a different component
        /// built on the same base mesh counts as contained.
        /// </summary>
        public bool Contains(BaseComponent c)
        {
            foreach (BaseComponent component in this.components)
            {
                if (component.baseMeshComponent == c.baseMeshComponent)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the live list, not a copy; export code and DisposeTexture call this virtual
        /// method, so a subclass override changes which materials they see.
        /// </summary>
        public virtual ArrayList GetMaterialList()
        {
            return skinMaterials_SelfUsed;
        }

        /// <summary>
        /// Returns the same live list as GetMaterialList in this class; subclasses may return
        /// something narrower.
        /// </summary>
        public virtual ArrayList GetUsedMaterialList()
        {
            return skinMaterials_SelfUsed;
        }

        /// <summary>
        /// Clears the list without disposing its materials, unlike DisposeSelfUsedMaterials.
        /// </summary>
        public virtual void ClearMaterialList()
        {
            this.skinMaterials_SelfUsed.Clear();
        }

        /// <summary>
        /// Disposes each material and then empties the list, so the holder keeps no references to
        /// disposed materials.
        /// </summary>
        public void DisposeSelfUsedMaterials()
        {
            foreach (SkinMaterial material in skinMaterials_SelfUsed)
            {
                material.Dispose();
            }
            skinMaterials_SelfUsed.Clear();
        }

        /// <summary>
        /// Stores the caller's list itself, so later AddMaterial or RemoveMaterial calls change
        /// that same list for the caller too.
        /// </summary>
        public void SetMaterialList(ArrayList materialList)
        {
            this.skinMaterials_SelfUsed = materialList;
        }

        /// <summary>
        /// Ignores a material already in the list, so each material appears once.
        /// </summary>
        public virtual void AddMaterial(SkinMaterial sm)
        {
            if (!skinMaterials_SelfUsed.Contains(sm))
            {
                skinMaterials_SelfUsed.Add(sm);
            }
        }

        /// <summary>
        /// Removes the first matching entry; a material not in the list is ignored.
        /// </summary>
        public virtual void RemoveMaterial(SkinMaterial sm)
        {
            skinMaterials_SelfUsed.Remove(sm);
        }

        /// <summary>
        /// Collects distinct texture file names in material order, the object name before the
        /// source name for each material. A null name is kept as an entry, since ArrayList.Contains
        /// handles null.
        /// </summary>
        public ArrayList GetTexutureFileNames(ArrayList materialList, bool includeNameOnFileSource)
        {
            ArrayList fileNames = new ArrayList();
            foreach (SkinMaterial material in materialList)
            {
                if (!fileNames.Contains(material.fileNameOnObject))
                {
                    fileNames.Add(material.fileNameOnObject);
                }
                if (includeNameOnFileSource)
                {
                    if (!fileNames.Contains(material.fileNameOnSource))
                    {
                        fileNames.Add(material.fileNameOnSource);
                    }
                }
            }
            return fileNames;
        }

        /// <summary>
        /// Disposes only texture bundles, leaving the materials themselves alive, and does nothing
        /// when useSelfMaterials is false.
        /// </summary>
        public void DisposeTexture()
        {
            if (useSelfMaterials)
            {
                ArrayList materialARR = GetMaterialList();
                foreach (SkinMaterial material in materialARR)
                {
                    if (material.textureBundle != null)
                    {
                        material.textureBundle.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the character's axis when one is attached, otherwise the internal fallback, which
        /// is -1 until first set.
        /// </summary>
        public int symmetryAxis_SSS
        {
            get
            {
                if (this.character != null)
                {
                    return this.character.symmetryAxis;
                }
                else
                {
                    return symmetryAxisInternal;
                }
            }
            set
            {
                if (this.character != null)
                {
                    this.character.symmetryAxis = value;
                }
                // The fallback is always written, so the last set value is still returned after
                // the character is detached.
                symmetryAxisInternal = value;
            }
        }
        /// <summary>
        /// Both this and boundingBoxCenterPoint are stored on the character and need it attached
        /// before use.
        /// </summary>
        public SlimDX.Vector3 massCenter
        {
            get
            {
                return character.massCenter;
            }
            set
            {
                character.massCenter = value;
            }
        }

        public SlimDX.Vector3 boundingBoxCenterPoint
        {
            get
            {
                return character.boundingCenter;
            }
            set
            {
                character.boundingCenter = value;
            }
        }

        /// <summary>
        /// Largest of the three external box sizes. Example: width 2, length 5, height 3 gives 5.
        /// </summary>
        public virtual float MaxBoundingBoxSizeExternal
        {
            get
            {
                return Math.Max(boundingBoxWidthExternal, Math.Max(boundingBoxLengthExternal, boundingBoxHeightExternal));
            }
        }

        public virtual float BoundingBoxWidthExternal
        {
            get
            {
                return boundingBoxWidthExternal;
            }
        }

        public virtual float BoundingBoxLengthExternal
        {
            get
            {
                return boundingBoxLengthExternal;
            }
        }

        public virtual float BoundingBoxHeightExternal
        {
            get
            {
                return boundingBoxHeightExternal;
            }
        }

        /// <summary>
        /// Size text at scale 1, reading width, height and length in that order.
        /// </summary>
        public virtual string SizeString
        {
            get
            {
                return GetSizeString(1f);
            }
        }

        /// <summary>
        /// k scales all three external sizes before conversion; any exception from the unit
        /// conversion gives an empty string rather than a partial result.
        /// </summary>
        protected string GetSizeString(float k)
        {
            try
            {
                return My3DUtil.ConvertFloatValueToUnitString(k * boundingBoxWidthExternal) + " x " + My3DUtil.ConvertFloatValueToUnitString(k * boundingBoxHeightExternal) + " x " + My3DUtil.ConvertFloatValueToUnitString(k * boundingBoxLengthExternal);
            }
            catch
            {
            }
            return string.Empty;
        }

        public bool modifiedInternal = false;
        public bool isOrganicType = false;
        /// <summary>
        /// Virtual so subclasses can react to changes; this class only stores the flag, and Clone
        /// sets it false on the copy.
        /// </summary>
        public virtual bool modified
        {
            get
            {
                return this.modifiedInternal;
            }
            set
            {
                this.modifiedInternal = value;
            }
        }

        /// <summary>
        /// Includes source file names as well as object file names.
        /// </summary>
        public ArrayList GetTexutureFileNames()
        {
            return GetTexutureFileNames(true);
        }

        /// <summary>
        /// Uses the virtual GetMaterialList, so subclass overrides decide the materials scanned.
        /// </summary>
        public ArrayList GetTexutureFileNames(bool includeNameOnFileSource)
        {
            ArrayList materialList = GetMaterialList();
            return GetTexutureFileNames(materialList, includeNameOnFileSource);
        }

        #region paintState

        public bool trimSkinFramesOnExporting = true;
        #endregion

        /// <summary>
        /// Per-holder UV-view colors with the same starting values as the shared defaults; Clone
        /// copies only some of them to the copy.
        /// </summary>
        public System.Drawing.Color UVWrapingLineColor = System.Drawing.Color.White;
        public System.Drawing.Color UVWrapingBgColor = System.Drawing.Color.DimGray;
        public System.Drawing.Color UVWrapingSelectionColor = System.Drawing.Color.Red;
        public System.Drawing.Color UVWrapingSoftSelectionColor = System.Drawing.Color.Yellow;
        public System.Drawing.Color UVWrapingUnselectionColor = System.Drawing.Color.DodgerBlue;
        public System.Drawing.Color UVWrpingGridColor = System.Drawing.Color.Blue;
        public System.Drawing.Color UVWrpingTileGridColor = System.Drawing.Color.OrangeRed;
        public System.Drawing.Color UVWrpingTileGridColorNormal = System.Drawing.Color.FromArgb(182, 182, 182);

        /// <summary>
        /// 24 ARGB palette entries; the constructor fills the first nine with distinct colors and
        /// the rest with gray.
        /// </summary>
        public int[] paintColors = new int[24];
        public BaseCharacterHolder()
        {
            for (int ii = 0; ii < paintColors.Length; ii++)
            {
                paintColors[ii] = System.Drawing.Color.Gray.ToArgb();
            }
            paintColors[0] = System.Drawing.Color.MediumSeaGreen.ToArgb();
            paintColors[1] = System.Drawing.Color.Blue.ToArgb();
            paintColors[2] = System.Drawing.Color.Green.ToArgb();
            paintColors[3] = System.Drawing.Color.Yellow.ToArgb();
            paintColors[4] = System.Drawing.Color.Purple.ToArgb();
            paintColors[5] = System.Drawing.Color.DarkSlateBlue.ToArgb();
            paintColors[6] = System.Drawing.Color.Fuchsia.ToArgb();
            paintColors[7] = System.Drawing.Color.Lime.ToArgb();
            paintColors[8] = System.Drawing.Color.Red.ToArgb();
        }

        /// <summary>
        /// Fills the target holder from this one. The target is expected to be newly built, since
        /// its character is replaced and only the fields listed here are carried over.
        /// </summary>
        public void Clone(BaseCharacterHolder characterHolder)
        {
            // Temporary frame operation data is cleared on the source before its character is
            // cloned, so the copy does not carry it over.
            this.character.ClearTemporaryFrameOperationInfo();
            characterHolder.character = this.character.Clone();
            characterHolder.meshMassCenter = this.meshMassCenter;
            characterHolder.boundingRadius = this.boundingRadius;
            // This property writes into the target's character, so the cloned character has to be
            // assigned first, as the lines above do.
            characterHolder.boundingBoxCenterPoint = this.boundingBoxCenterPoint;
            characterHolder.boundingBoxWidth = this.boundingBoxWidth;
            characterHolder.boundingBoxLength = this.boundingBoxLength;
            characterHolder.boundingBoxHeight = this.boundingBoxHeight;
            characterHolder.renderInSharpEdges = this.renderInSharpEdges;
            characterHolder.renderInSoftEdges = this.renderInSoftEdges;
            characterHolder.normalModifier = this.normalModifier;
            // A copy starts unmodified regardless of the source's state.
            characterHolder.modified = false;
            characterHolder.isMeshObject = this.isMeshObject;
            characterHolder.autoSubdCrease = this.autoSubdCrease;
            characterHolder.UVWrapingLineColor = this.UVWrapingLineColor;
            characterHolder.UVWrapingBgColor = this.UVWrapingBgColor;
            characterHolder.UVWrapingSelectionColor = this.UVWrapingSelectionColor;
            characterHolder.UVWrapingUnselectionColor = this.UVWrapingUnselectionColor;
            characterHolder.UVWrpingGridColor = this.UVWrpingGridColor;
            // Copies into the target's existing array, which its constructor made 24 long; CopyTo
            // throws if that array were shorter than the source.
            this.paintColors.CopyTo(characterHolder.paintColors, 0);
        }

        #region ComputeProfileData
        
        /// <summary>
        /// Lower bound for object radii so later divisions and scales never start from zero.
        /// </summary>
        private float MinObjectRadiusValue = 0.000001f;
        /// <summary>
        /// Recomputes mass centers, bounding boxes and radii for each component and for the whole
        /// object, mesh or curve, stores the results on the holder and character, then refreshes
        /// bone properties.
        /// </summary>
        public virtual void ComputeProfileData()
        {
            // Everything below reads or writes through character, so without it nothing is
            // computed and old values remain.
            if (this.character == null)
            {
                return;
            }

            if (isMeshObject)
            {
                foreach (BaseComponent component in this.components)
                {
                    if (component.totalNumVertexs > 0)
                    {
                        break;
                    }
                    if (component.totalNumISOVertexs > 0)
                    {
                        break;
                    }
                }
            }
            else
            {
                CurveCharacter cc = (CurveCharacter)this.character;
                if (cc.curves.Count > 0)
                {
                    int numPoints = ((Curve)cc.curves[0]).points.Count;
                }
            }
            // Results are reset before scanning so an empty object ends with zeroes, not stale
            // sizes.
            this.massCenter = SlimDX.Vector3.Zero;
            this.boundingBoxWidth = 0f;
            this.boundingBoxLength = 0f;
            this.boundingBoxHeight = 0f;
            this.boundingBoxCenterPoint = SlimDX.Vector3.Zero;
            this.boundingRadius = 0f;
            character.objectRadius = MinObjectRadiusValue;

            // Extents start at int.MaxValue and int.MinValue converted to float, so the first
            // point seen replaces both the min and max on each axis.
            float xMin = int.MaxValue;
            float xMax = int.MinValue;
            float yMin = int.MaxValue;
            float yMax = int.MinValue;
            float zMin = int.MaxValue;
            float zMax = int.MinValue;
            // Whole-object accumulators: sum and count of transformed points, and the largest
            // distance of any point from the object origin.
            Vector3 massCenter = Vector3.Zero;
            int npoints = 0;
            float tmpObjectRadius = 0;
            if (isMeshObject)
            {
                // meshPoints counts regular vertices only, matching the meshMassCenter sum, while
                // npoints also counts ISO vertices.
                int meshPoints = 0;
                meshMassCenter = Vector3.Zero;
                foreach (BaseComponent component in this.components)
                {
                    // Up to two passes per component: the component itself, then its
                    // baseMeshComponent when that is a separate object. Both passes add to the
                    // whole-object totals.
                    int numSubComponents = 2;
                    for (int csh = 0; csh < numSubComponents; csh++)
                    {
                        BaseComponent csComponent = component;
                        if (csh == 1)
                        {
                            if (csComponent == csComponent.baseMeshComponent)
                            {
                                break;
                            }
                            else
                            {
                                csComponent = csComponent.baseMeshComponent;
                            }
                        }
                        // Each pass resets and recomputes the stats of the component it is on, so
                        // a base component's values come from its own pass.
                        csComponent.massCenter = Vector3.Zero;
                        csComponent.meshMassCenter = Vector3.Zero;
                        csComponent.boundingBoxWidth = 0f;
                        csComponent.boundingBoxLength = 0f;
                        csComponent.boundingBoxHeight = 0f;
                        csComponent.boundingBoxCenterPoint = Vector3.Zero;
                        csComponent.boundingRadius = 0f;

                        // Component box in the component's own vertex coordinates, before any
                        // frame transform.
                        float subcomponentXMin = int.MaxValue;
                        float subcomponentXMax = int.MinValue;
                        float subcomponentYMin = int.MaxValue;
                        float subcomponentYMax = int.MinValue;
                        float subcomponentZMin = int.MaxValue;
                        float subcomponentZMax = int.MinValue;

                        // Box of the base mesh vertices after mat4Bone, used only for the base
                        // component's objectSpaceBoundingCenter.
                        float cs_componentXMin = int.MaxValue;
                        float cs_componentXMax = int.MinValue;
                        float cs_componentYMin = int.MaxValue;
                        float cs_componentYMax = int.MinValue;
                        float cs_componentZMin = int.MaxValue;
                        float cs_componentZMax = int.MinValue;

                        // Frame world matrix with the owning character's base matrix removed. It
                        // depends on the component's own characterHolder, which may differ from
                        // this holder.
                        Matrix mat4Bone = csComponent.frame.CombinedTransformationMatrix * Matrix.Invert(csComponent.characterHolder.character.baseMatrix);
                        // Transform used for every whole-object extent, radius and mass center
                        // sum.
                        Matrix mat4Object = FrameDerived.GetFrameCombineToBaseMarix(csComponent.frame);

                        // Null slots in ar_Vertexs are skipped; positions come from the geometry
                        // info array at each vertex's index.
                        foreach (BaseVertex v in csComponent.ar_Vertexs)
                        {
                            if (v != null)
                            {
                                if (subcomponentXMin > csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X)
                                {
                                    subcomponentXMin = csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X;
                                }
                                if (subcomponentXMax < csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X)
                                {
                                    subcomponentXMax = csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X;
                                }
                                if (subcomponentYMin > csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y)
                                {
                                    subcomponentYMin = csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y;
                                }
                                if (subcomponentYMax < csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y)
                                {
                                    subcomponentYMax = csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y;
                                }
                                if (subcomponentZMin > csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z)
                                {
                                    subcomponentZMin = csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z;
                                }
                                if (subcomponentZMax < csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z)
                                {
                                    subcomponentZMax = csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z;
                                }

                                // Raw sums here are divided after the loops: massCenter by regular
                                // plus ISO vertex counts, meshMassCenter by regular count only.
                                csComponent.massCenter += csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                                csComponent.meshMassCenter += csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;

                                // Same point moved by mat4Object, so whole-object values are in
                                // one shared space even when components sit on different frames.
                                Vector3 tmpPos = Vector3.TransformCoordinate(csComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, mat4Object);

                                // Distance from the object origin, not from the box center; its
                                // maximum becomes objectRadiusStatic.
                                float tmpDist = tmpPos.Length();
                                if (tmpDist > tmpObjectRadius)
                                {
                                    tmpObjectRadius = tmpDist;
                                }

                                if (xMin > tmpPos.X)
                                {
                                    xMin = tmpPos.X;
                                }
                                if (xMax < tmpPos.X)
                                {
                                    xMax = tmpPos.X;
                                }
                                if (yMin > tmpPos.Y)
                                {
                                    yMin = tmpPos.Y;
                                }
                                if (yMax < tmpPos.Y)
                                {
                                    yMax = tmpPos.Y;
                                }
                                if (zMin > tmpPos.Z)
                                {
                                    zMin = tmpPos.Z;
                                }
                                if (zMax < tmpPos.Z)
                                {
                                    zMax = tmpPos.Z;
                                }
                                // Regular vertices feed both whole-object centers; ISO vertices
                                // below feed massCenter alone.
                                massCenter += tmpPos;
                                meshMassCenter += tmpPos;
                                npoints++;
                                meshPoints++;
                            }
                        }

                        // ISO vertices keep their position in refVPos and have no null check, so a
                        // null entry here would throw.
                        foreach (BaseVertex v in csComponent.ar_ISOVertexs)
                        {
                            if (subcomponentXMin > v.refVPos.v.X)
                            {
                                subcomponentXMin = v.refVPos.v.X;
                            }
                            if (subcomponentXMax < v.refVPos.v.X)
                            {
                                subcomponentXMax = v.refVPos.v.X;
                            }
                            if (subcomponentYMin > v.refVPos.v.Y)
                            {
                                subcomponentYMin = v.refVPos.v.Y;
                            }
                            if (subcomponentYMax < v.refVPos.v.Y)
                            {
                                subcomponentYMax = v.refVPos.v.Y;
                            }
                            if (subcomponentZMin > v.refVPos.v.Z)
                            {
                                subcomponentZMin = v.refVPos.v.Z;
                            }
                            if (subcomponentZMax < v.refVPos.v.Z)
                            {
                                subcomponentZMax = v.refVPos.v.Z;
                            }

                            // ISO vertices add to the component's massCenter but not its
                            // meshMassCenter.
                            csComponent.massCenter += v.refVPos.v;

                            Vector3 tmpPos = Vector3.TransformCoordinate(v.refVPos.v, mat4Object);

                            float tmpDist = tmpPos.Length();
                            if (tmpDist > tmpObjectRadius)
                            {
                                tmpObjectRadius = tmpDist;
                            }

                            if (xMin > tmpPos.X)
                            {
                                xMin = tmpPos.X;
                            }
                            if (xMax < tmpPos.X)
                            {
                                xMax = tmpPos.X;
                            }
                            if (yMin > tmpPos.Y)
                            {
                                yMin = tmpPos.Y;
                            }
                            if (yMax < tmpPos.Y)
                            {
                                yMax = tmpPos.Y;
                            }
                            if (zMin > tmpPos.Z)
                            {
                                zMin = tmpPos.Z;
                            }
                            if (zMax < tmpPos.Z)
                            {
                                zMax = tmpPos.Z;
                            }

                            massCenter += tmpPos;

                            npoints++;
                        }

                        // Scans the base mesh vertices even when the pass is on the component
                        // itself, so objectSpaceBoundingCenter may be written by both passes.
                        foreach (BaseVertex v in csComponent.baseMeshComponent.ar_Vertexs)
                        {
                            if (v != null)
                            {
                                // Base vertices use mat4Bone built from the current component's
                                // frame, not the base component's own frame.
                                Vector3 v1 = Vector3.TransformCoordinate(csComponent.baseMeshComponent.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, mat4Bone);
                                if (cs_componentXMin > v1.X)
                                {
                                    cs_componentXMin = v1.X;
                                }
                                if (cs_componentXMax < v1.X)
                                {
                                    cs_componentXMax = v1.X;
                                }
                                if (cs_componentYMin > v1.Y)
                                {
                                    cs_componentYMin = v1.Y;
                                }
                                if (cs_componentYMax < v1.Y)
                                {
                                    cs_componentYMax = v1.Y;
                                }
                                if (cs_componentZMin > v1.Z)
                                {
                                    cs_componentZMin = v1.Z;
                                }
                                if (cs_componentZMax < v1.Z)
                                {
                                    cs_componentZMax = v1.Z;
                                }
                            }
                        }
                        //
                        if (csComponent.totalNumVertexs > 0)
                        {
                            // Divides by totalNumVertexs, the stored count, not by the number of
                            // non-null vertices visited above.
                            csComponent.meshMassCenter *= 1f / (float)csComponent.totalNumVertexs;
                        }
                        else
                        {
                            csComponent.meshMassCenter = Vector3.Zero;
                        }


                        // A component with no vertices of either kind gets zeroed values instead
                        // of extents still at their starting sentinels.
                        if (csComponent.totalNumVertexs > 0 || csComponent.totalNumISOVertexs > 0)
                        {
                            csComponent.massCenter *= 1f / (float)(csComponent.totalNumVertexs + csComponent.totalNumISOVertexs);

                            // Example: X from -1 to 3 gives width 4 and center x -1 + 2 = 1; Y
                            // feeds height and Z feeds length.
                            csComponent.boundingBoxWidth = subcomponentXMax - subcomponentXMin;
                            csComponent.boundingBoxLength = subcomponentZMax - subcomponentZMin;
                            csComponent.boundingBoxHeight = subcomponentYMax - subcomponentYMin;
                            csComponent.boundingBoxCenterPoint = new Vector3(subcomponentXMin + csComponent.boundingBoxWidth / 2f, subcomponentYMin + csComponent.boundingBoxHeight / 2f, subcomponentZMin + csComponent.boundingBoxLength / 2f);
                            csComponent.boundingRadius = 0.5f * (float)Math.Sqrt(csComponent.boundingBoxWidth * csComponent.boundingBoxWidth + csComponent.boundingBoxLength * csComponent.boundingBoxLength + csComponent.boundingBoxHeight * csComponent.boundingBoxHeight);

                            float xHalf, yHalf, zHalf;
                            xHalf = 0.5f * csComponent.boundingBoxWidth;
                            yHalf = 0.5f * csComponent.boundingBoxHeight;
                            zHalf = 0.5f * csComponent.boundingBoxLength;
                            // Radius is half the box diagonal. Example: a 2 x 4 x 4 box gives
                            // halves 1, 2, 2 and radius 3.
                            csComponent.boundingRadius = (float)Math.Sqrt((xHalf * xHalf) + (yHalf * yHalf) + (zHalf * zHalf));

                            // Midpoint of the mat4Bone-space box, stored on the base component
                            // rather than the current one.
                            csComponent.baseMeshComponent.objectSpaceBoundingCenter = new Vector3(cs_componentXMin + (cs_componentXMax - cs_componentXMin) / 2f, cs_componentYMin + (cs_componentYMax - cs_componentYMin) / 2f, cs_componentZMin + (cs_componentZMax - cs_componentZMin) / 2f);
                        }
                        else
                        {
                            csComponent.massCenter = Vector3.Zero;
                            csComponent.boundingBoxWidth = 0f;
                            csComponent.boundingBoxLength = 0f;
                            csComponent.boundingBoxHeight = 0f;
                            csComponent.boundingBoxCenterPoint = Vector3.Zero;
                            csComponent.boundingRadius = 0f;
                            csComponent.baseMeshComponent.objectSpaceBoundingCenter = Vector3.Zero;
                        }
                    }
                }

                // Whole-object results are written only when some vertex was visited, since
                // extents would still hold their sentinels otherwise.
                if (npoints > 0)
                {
                    this.massCenter = massCenter * (1f / (float)npoints);
                    this.boundingBoxWidth = xMax - xMin;
                    this.boundingBoxHeight = yMax - yMin;
                    this.boundingBoxLength = zMax - zMin;

                    // Box edges as vectors, one per axis, so each can be measured after the
                    // object's scale and base matrix are applied.
                    Vector3 tmpNormal = new Vector3(this.boundingBoxWidth, 0f, 0f);
                    Vector3 tmpTangent = new Vector3(0f, this.boundingBoxHeight, 0f);
                    Vector3 tmpBinormal = new Vector3(0f, 0f, this.boundingBoxLength);

                    // vScale is applied before the base matrix, so the base matrix acts on already
                    // scaled edges.
                    Matrix transMatrix = Matrix.Scaling(character.vScale) * this.character.baseMatrix;

                    // TransformNormal skips translation, so only scale and rotation change the
                    // edge lengths. Example: width 2 with vScale x of 3 and identity base gives
                    // external width 6.
                    tmpNormal = Vector3.TransformNormal(tmpNormal, transMatrix);
                    tmpTangent = Vector3.TransformNormal(tmpTangent, transMatrix);
                    tmpBinormal = Vector3.TransformNormal(tmpBinormal, transMatrix);

                    boundingBoxWidthExternal = tmpNormal.Length();
                    boundingBoxHeightExternal = tmpTangent.Length();
                    boundingBoxLengthExternal = tmpBinormal.Length();
                    // Box center uses untransformed object-space extents, unlike the external
                    // sizes.
                    this.boundingBoxCenterPoint = new Vector3(xMin + boundingBoxWidth / 2f, yMin + boundingBoxHeight / 2f, zMin + boundingBoxLength / 2f);

                    float xHalf, yHalf, zHalf;
                    xHalf = 0.5f * this.boundingBoxWidth;
                    yHalf = 0.5f * this.boundingBoxHeight;
                    zHalf = 0.5f * this.boundingBoxLength;
                    this.boundingRadius = (float)Math.Sqrt((xHalf * xHalf) + (yHalf * yHalf) + (zHalf * zHalf));

                    // objectRadius follows the box half diagonal, while objectRadiusStatic follows
                    // the farthest point from the origin, clamped to at least
                    // MinObjectRadiusValue.
                    this.character.objectRadius = this.boundingRadius;
                    this.character.objectCenter = this.boundingBoxCenterPoint;
                    this.character.objectRadiusStatic = (tmpObjectRadius > MinObjectRadiusValue) ? tmpObjectRadius : MinObjectRadiusValue;
                }
                else
                {
                    // No vertices anywhere: results go to zero and character.objectRadius stays at
                    // the minimum set earlier.
                    this.massCenter = Vector3.Zero;
                    this.meshMassCenter = Vector3.Zero;
                    this.boundingBoxWidth = 0f;
                    this.boundingBoxLength = 0f;
                    this.boundingBoxHeight = 0f;
                    this.boundingBoxCenterPoint = Vector3.Zero;
                    this.boundingRadius = 0f;
                }
                // meshMassCenter is averaged separately over regular vertices, so it can differ
                // from massCenter when ISO vertices exist.
                if (meshPoints > 0)
                {
                    meshMassCenter *= 1f / (float)meshPoints;
                }
                else
                {
                    meshMassCenter = Vector3.Zero;
                }
            }
            else
            {
                // Curve objects use only the first curve in the list for all profile values.
                CurveCharacter cc = (CurveCharacter)this.character;
                if (cc.curves.Count > 0)
                {
                    Curve c = (Curve)cc.curves[0];
                    if (c.points.Count > 0)
                    {
                        // Points are moved by the root's first child frame when one exists,
                        // otherwise by the root frame itself.
                        Matrix mat = FrameDerived.GetFrameCombineToBaseMarix(cc.frameRoot.FirstChild != null ? (FrameDerived)cc.frameRoot.FirstChild : cc.frameRoot);
                        bool usedSegment2Calculate = false;
                        // With at least two points and some segments, sampled segment points and
                        // the curveCBPts points give the profile instead of the control points
                        // alone.
                        if (c.points.Count > 1 && c.segments.Count > 0)
                        {
                            int npoints2 = 0;
                            foreach (CubicCurveSegment seg in c.segments)
                            {
                                foreach (Vector3 v in seg.vPts)
                                {
                                    Vector3 outpos = Vector3.TransformCoordinate(v, mat);

                                    float tmpDist = outpos.Length();
                                    if (tmpDist > tmpObjectRadius)
                                    {
                                        tmpObjectRadius = tmpDist;
                                    }

                                    if (xMin > outpos.X)
                                    {
                                        xMin = outpos.X;
                                    }
                                    if (xMax < outpos.X)
                                    {
                                        xMax = outpos.X;
                                    }
                                    if (yMin > outpos.Y)
                                    {
                                        yMin = outpos.Y;
                                    }
                                    if (yMax < outpos.Y)
                                    {
                                        yMax = outpos.Y;
                                    }
                                    if (zMin > outpos.Z)
                                    {
                                        zMin = outpos.Z;
                                    }
                                    if (zMax < outpos.Z)
                                    {
                                        zMax = outpos.Z;
                                    }
                                    massCenter += outpos;
                                    npoints2++;
                                }
                            }
                            if (c.curveCBPts != null)
                            {
                                foreach (CBCurvePoint cbCurvePoint in c.curveCBPts)
                                {
                                    Vector3 outpos = Vector3.TransformCoordinate(cbCurvePoint.vPos, mat);

                                    float tmpDist = outpos.Length();
                                    if (tmpDist > tmpObjectRadius)
                                    {
                                        tmpObjectRadius = tmpDist;
                                    }

                                    if (xMin > outpos.X)
                                    {
                                        xMin = outpos.X;
                                    }
                                    if (xMax < outpos.X)
                                    {
                                        xMax = outpos.X;
                                    }
                                    if (yMin > outpos.Y)
                                    {
                                        yMin = outpos.Y;
                                    }
                                    if (yMax < outpos.Y)
                                    {
                                        yMax = outpos.Y;
                                    }
                                    if (zMin > outpos.Z)
                                    {
                                        zMin = outpos.Z;
                                    }
                                    if (zMax < outpos.Z)
                                    {
                                        zMax = outpos.Z;
                                    }
                                    massCenter += outpos;
                                    npoints2++;
                                }
                            }
                            // The segment samples give the mass center only when more than one was
                            // collected; otherwise the control point pass below runs.
                            if (npoints2 > 1)
                            {
                                this.massCenter = massCenter * (1f / (float)npoints2);
                                usedSegment2Calculate = true;
                            }
                        }
                        // Fallback over control points; the mass center is their sum divided by
                        // the control point count.
                        if (!usedSegment2Calculate)
                        {
                            foreach (CubicPoint cp in c.points)
                            {
                                Vector3 outpos = Vector3.TransformCoordinate(cp.vPos, mat);

                                float tmpDist = outpos.Length();
                                if (tmpDist > tmpObjectRadius)
                                {
                                    tmpObjectRadius = tmpDist;
                                }

                                if (xMin > outpos.X)
                                {
                                    xMin = outpos.X;
                                }
                                if (xMax < outpos.X)
                                {
                                    xMax = outpos.X;
                                }
                                if (yMin > outpos.Y)
                                {
                                    yMin = outpos.Y;
                                }
                                if (yMax < outpos.Y)
                                {
                                    yMax = outpos.Y;
                                }
                                if (zMin > outpos.Z)
                                {
                                    zMin = outpos.Z;
                                }
                                if (zMax < outpos.Z)
                                {
                                    zMax = outpos.Z;
                                }
                                massCenter += outpos;
                            }
                            this.massCenter = massCenter * (1f / (float)c.points.Count);
                        }
                        this.boundingBoxWidth = xMax - xMin;
                        this.boundingBoxHeight = yMax - yMin;
                        this.boundingBoxLength = zMax - zMin;
                        //
                        Vector3 tmpNormal = new Vector3(this.boundingBoxWidth, 0f, 0f);
                        Vector3 tmpTangent = new Vector3(0f, this.boundingBoxHeight, 0f);
                        Vector3 tmpBinormal = new Vector3(0f, 0f, this.boundingBoxLength);

                        // Same scaling and base matrix step as the mesh branch, giving external
                        // sizes of the curve's box.
                        Matrix transMatrix = Matrix.Scaling(character.vScale) * this.character.baseMatrix;
                        tmpNormal = Vector3.TransformNormal(tmpNormal, transMatrix);
                        tmpTangent = Vector3.TransformNormal(tmpTangent, transMatrix);
                        tmpBinormal = Vector3.TransformNormal(tmpBinormal, transMatrix);
                        boundingBoxWidthExternal = tmpNormal.Length();
                        boundingBoxHeightExternal = tmpTangent.Length();
                        boundingBoxLengthExternal = tmpBinormal.Length();
                        this.boundingBoxCenterPoint = new Vector3(xMin + boundingBoxWidth / 2f, yMin + boundingBoxHeight / 2f, zMin + boundingBoxLength / 2f);

                        float xHalf, yHalf, zHalf;
                        xHalf = 0.5f * this.boundingBoxWidth;
                        yHalf = 0.5f * this.boundingBoxHeight;
                        zHalf = 0.5f * this.boundingBoxLength;
                        this.boundingRadius = (float)Math.Sqrt((xHalf * xHalf) + (yHalf * yHalf) + (zHalf * zHalf));
                        // As for meshes, objectRadius is the half diagonal and objectRadiusStatic
                        // the farthest distance from the origin, clamped to at least
                        // MinObjectRadiusValue.
                        this.character.objectRadius = this.boundingRadius;
                        this.character.objectCenter = this.boundingBoxCenterPoint;
                        this.character.objectRadiusStatic = (tmpObjectRadius > MinObjectRadiusValue) ? tmpObjectRadius : MinObjectRadiusValue;
                    }
                    else
                    {
                        // A curve without points is placed at the character's position with zero
                        // size and the minimum radius.
                        this.massCenter = character.Position;
                        this.boundingBoxWidth = 0f;
                        this.boundingBoxLength = 0f;
                        this.boundingBoxHeight = 0f;
                        this.boundingBoxCenterPoint = character.Position;
                        this.boundingRadius = 0f;

                        character.objectRadius = MinObjectRadiusValue;
                        character.objectRadiusStatic = character.objectRadius;
                    }
                }
                else
                {
                    // No curves at all: values return to zero and both radii take the minimum.
                    this.massCenter = Vector3.Zero;
                    this.boundingBoxWidth = 0f;
                    this.boundingBoxLength = 0f;
                    this.boundingBoxHeight = 0f;
                    this.boundingBoxCenterPoint = Vector3.Zero;
                    this.boundingRadius = 0f;

                    character.objectRadius = MinObjectRadiusValue;
                    character.objectRadiusStatic = character.objectRadius;
                }
            }

            float usedRadius = Character.ComputeObjectRadiusFromHierarchy(CharacterObject);
            // Floor of 0.001 for both radii, higher than MinObjectRadiusValue, applied after
            // either branch.
            if (character.objectRadius < 0.001f)
            {
                character.objectRadius = 0.001f;
                character.objectRadiusStatic = character.objectRadius;
            }
            // Must run last because bone thickness is derived from the objectRadiusStatic written
            // above.
            SetBoneProperties();
        }
        #endregion

        /// <summary>
        /// Mesh objects sum each component's regular vertex count only, leaving ISO vertices out,
        /// unlike GetProperties.
        /// </summary>
        public virtual int NumVertices
        {
            get
            {
                if (isMeshObject)
                {
                    int retVal = 0;
                    foreach (BaseComponent comp in this.components)
                    {
                        retVal += comp.totalNumVertexs;
                    }
                    return retVal;
                }
                else
                {
                    // Counts control points of the first curve only; a curve object with no curves
                    // gives 0.
                    CurveCharacter cc = (CurveCharacter)this.character;
                    if (cc != null && cc.curves != null && cc.curves.Count > 0)
                    {
                        Curve c = (Curve)cc.curves[0];
                        return c.points.Count;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Each polygon with n vertices counts n - 2 triangles. Example: a quad gives 2 and a
        /// pentagon 3. Curve objects report 0.
        /// </summary>
        public virtual int NumFaces
        {
            get
            {
                if (isMeshObject)
                {
                    int retVal = 0;
                    foreach (BaseComponent comp in this.components)
                    {
                        for (int ii = 0; ii < comp.ar_Polys.Length; ii++)
                        {
                            retVal += (comp.ar_PolyVertexInfos[ii].numVertexs_XXX - 2);
                        }
                    }
                    return retVal;
                }
                return 0;
            }
        }

        /// <summary>
        /// Fills all three counts in one walk; mesh vertex counts include ISO vertices, and curve
        /// objects report only a point count with polygons and faces left at 0.
        /// </summary>
        public void GetProperties(out int numVertices, out int numPolys, out int numFaces)
        {
            numVertices = 0;
            numPolys = 0;
            numFaces = 0;
            if (isMeshObject)
            {
                foreach (BaseComponent component in this.components)
                {
                    numVertices += component.totalNumISOVertexs;
                    numVertices += component.totalNumVertexs;
                    numPolys += component.totalNumPolys;
                    for (int ii = 0; ii < component.ar_Polys.Length; ii++)
                    {
                        numFaces += (component.ar_PolyVertexInfos[ii].numVertexs_XXX - 2);
                    }
                }
            }
            else
            {
                // Curve point count comes from the character's NumPoints, which may cover more
                // than the first curve read by NumVertices.
                CurveCharacter cc = (CurveCharacter)this.CharacterObject;
                numVertices = cc.NumPoints;
            }
        }

        /// <summary>
        /// Virtual wrapper over a flag that starts true, letting subclasses hook reads and writes.
        /// </summary>
        public virtual bool updatePolyScrRectRequired
        {
            get
            {
                return this.updatePolyScrRectRequiredInternal;
            }
            set
            {
                this.updatePolyScrRectRequiredInternal = value;
            }
        }

        protected bool updatePolyScrRectRequiredInternal = true;

        #region process skinframe
        /// <summary>
        /// Needs combined frame matrices to be current, which is why NormalizeFrameMatrix updates
        /// them before calling this.
        /// </summary>
        public void UpdateSkinFrameOffSetMatrices() //
        {
            foreach (BaseComponent component in this.components)
            {
                component.UpdateSkinFrameOffSetMatrices();
            }
        }
        #endregion

        #region build frame info
        /// <summary>
        /// Pre-order walk: a frame is added, then its first child subtree, then its next sibling
        /// under the same parent. Example: a root with children A and B lists root, A, B, and both
        /// A and B join root's childFrameInfos.
        /// </summary>
        public void BuildFrameInfos(SlimDX.Direct3D9.Frame frame, FrameInfo parentFrameInfo, ArrayList frameInfos)
        {
            FrameInfo fi = new FrameInfo(frame);
            frameInfos.Add(fi);
            if (parentFrameInfo != null)
            {
                parentFrameInfo.childFrameInfos.Add(fi);
            }
            // Siblings recurse too, so call depth grows with the length of sibling chains as well
            // as hierarchy depth.
            if ((SlimDX.Direct3D9.Frame)(frame.FirstChild) != null)
            {
                BuildFrameInfos((SlimDX.Direct3D9.Frame)(frame.FirstChild), fi, frameInfos);
            }
            if ((SlimDX.Direct3D9.Frame)(frame.Sibling) != null)
            {
                BuildFrameInfos((SlimDX.Direct3D9.Frame)(frame.Sibling), parentFrameInfo, frameInfos);
            }
        }

        /// <summary>
        /// Links a frame to its children for tree walks; index is left for callers, since
        /// BuildFrameInfos never sets it.
        /// </summary>
        public class FrameInfo
        {
            public SlimDX.Direct3D9.Frame frame;
            public int index;
            public ArrayList childFrameInfos = new ArrayList();
            public FrameInfo(SlimDX.Direct3D9.Frame frame)
            {
                this.frame = frame;
            }
        }
        #endregion

        #region bone transform to bindMatrix
        /// <summary>
        /// Refreshes bone drawing data from the current object radius; ComputeProfileData calls it
        /// last, after writing that radius.
        /// </summary>
        public void SetBoneProperties()
        {
            // Builds the frame list on first use so the thickness loop below has frames to walk.
            if (this.character.allFrames == null)
            {
                this.character.allFrames = Character.GetAllFramesArray(this.character);
            }
            foreach (FrameDerived fd0 in this.character.allFrames)
            {
                // Bone thickness is one fortieth of the object radius. Example: radius 2 gives
                // 0.05.
                fd0.freshThicknessStatic = this.character.objectRadiusStatic / 40.0f;
            }
            //
            character.SetupAnimationDrawingData(false);
            // Runs after the animation drawing data is set up, then marks bone kinds and virtual
            // bones in that order.
            Character.SetBoneNature(character);
            Character.SetVirtualBone(character);
        }
        #endregion

        #region disposable
        public bool exporting = false;
        public bool exportingToXNew = false;
        public bool exportToMD5 = false;
        public bool exportTexture = false;
        public bool generalFlag = false;
        public bool renderFlag = false;
        public bool occluded = false;
        public bool hasSolidRenderMtrl = false;
        public bool hasTransparentRenderMtrl = false;
        public bool computeProfileDataInWait = false;
        public bool disposed = false;
        /// <summary>
        /// Releases textures, the character and background images, then sets disposed. Background
        /// image disposal also deletes their files from disk.
        /// </summary>
        public virtual void Dispose()
        {
            DisposeTexture();
            if (this.character != null)
            {
                // Passes false to the character's Dispose.
                this.character.Dispose(false);
            }
            // Each set disposes its three optional images.
            foreach (ViewBackgroundImageSet imageset in backGroundImageSets)
            {
                imageset.Dispose();
            }
            disposed = true;
        }
        #endregion
        #region usedPoint

        /// <summary>
        /// Holds EdgeSubdCreaseGroup items, each a named crease weight.
        /// </summary>
        public ArrayList edgeSubdCreaseGroups = new ArrayList();

        public class EdgeSubdCreaseGroup
        {
            public string name;
            public float weight;
            public EdgeSubdCreaseGroup(string name, float weight)
            {
                this.name = name;
                this.weight = weight;
            }
        }
        public static float AutoSubDCreaseWeight = 0.15000009f;
        #endregion
        #region background image
        /// <summary>
        /// Holds ViewBackgroundImageSet items; Dispose releases every set in this list.
        /// </summary>
        public ArrayList backGroundImageSets = new ArrayList();

        /// <summary>
        /// Named group of up to three background images, one per view pair; any of the three may be
        /// null.
        /// </summary>
        public class ViewBackgroundImageSet
        {
            public string name;
            public bool selected = false;
            public ViewBackgroundImage backgroundImageFrontBack;
            public ViewBackgroundImage backgroundImageTopBottom;
            public ViewBackgroundImage backgroundImageRightLeft;
            public bool visible = true;
            public ViewBackgroundImageSet(string name)
            {
                this.name = name;
            }
            /// <summary>
            /// Disposes only the images that exist; a set with no images does nothing.
            /// </summary>
            public void Dispose()
            {
                if (backgroundImageFrontBack != null)
                {
                    backgroundImageFrontBack.Dispose();
                }
                if (backgroundImageRightLeft != null)
                {
                    backgroundImageRightLeft.Dispose();
                }
                if (backgroundImageTopBottom != null)
                {
                    backgroundImageTopBottom.Dispose();
                }
            }
        }

        /// <summary>
        /// A background image texture with its placement, tint and file paths; fileNameOnMachine
        /// names a file that Dispose deletes.
        /// </summary>
        public class ViewBackgroundImage
        {
            public DeviceTextureBundle textureBundle;
            public SlimDX.Vector3 vScale = new SlimDX.Vector3(1f, 1f, 1f);
            public SlimDX.Vector3 vPos;
            public int color = System.Drawing.Color.White.ToArgb();
            public string fileNameOnMachine;
            public string imageSetNameOnSource; //name of obj file
            public string fileNameOriginal; //original path name of texture image
            /// <summary>
            /// Reads the whole file again on each access. Any failure, including a null or missing
            /// path, gives null instead of throwing.
            /// </summary>
            public byte[] fileBytes
            {
                get
                {
                    try
                    {
                        FileStream fs = new FileStream(fileNameOnMachine, FileMode.Open, FileAccess.Read);
                        // The array is sized from the stream length cast to int, then filled by
                        // one Read call from the start of the file.
                        byte[] b = new byte[(int)fs.Length];
                        fs.Position = 0;
                        fs.Read(b, 0, b.Length);
                        fs.Close();
                        return b;
                    }
                    catch
                    {
                    }
                    return null;
                }
            }
            public ViewBackgroundImage(DeviceTextureBundle textureBundle, string fileNameOnMachine, string fileNameOriginal, string imageSetNameOnSource)
            {
                // After the fields are stored, vScale is set uniformly from
                // AbstractGraphicWindow.VolumeScaleStatic, replacing its (1,1,1) initializer;
                // later changes to that static do not reach this image.
                this.textureBundle = textureBundle;
                this.fileNameOnMachine = fileNameOnMachine;
                this.imageSetNameOnSource = imageSetNameOnSource;
                this.fileNameOriginal = fileNameOriginal;
                //
                vScale = new Vector3(AbstractGraphicWindow.VolumeScaleStatic, AbstractGraphicWindow.VolumeScaleStatic, AbstractGraphicWindow.VolumeScaleStatic);
            }
            /// <summary>
            /// Releases the texture and then deletes the file at fileNameOnMachine when it exists,
            /// so the image cannot be reloaded from that path.
            /// </summary>
            public void Dispose()
            {
                // textureBundle must be non-null here, since the file is deleted only after this
                // call returns.
                textureBundle.Dispose();
                if (this.fileNameOnMachine != null)
                {
                    FileInfo fileinfo = new FileInfo(this.fileNameOnMachine);
                    if (fileinfo.Exists)
                    {
                        fileinfo.Delete();
                    }
                }
            }
        }
    #endregion
    }
}
