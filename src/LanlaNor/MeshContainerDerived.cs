using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using Microsoft.Win32;

namespace LanlaNor
{
    // MeshContainerDerived derived from MeshContainer
	public class MeshContainerDerived : MeshContainer
	{
        /// <summary>
        /// The Character this container belongs to. Clone and CloneDeep set it to their argument,
        /// CreateShadowObject overwrites it when a mesh is present, and UpdateMesh sets it only
        /// while it is still null.
        /// </summary>
        public Character character;

        /// <summary>
        /// Starts true on every new container, clones included, because neither Clone nor CloneDeep
        /// copies it.
        /// </summary>
        public bool visible = true;

        public FrameDerived frame;

        /// <summary>
        /// Source of the rendering devices. Each buffer-creating setter reads
        /// component.characterHolder.character.graphicWindow.presentTargets[i] for i from 0 to 3,
        /// so this whole chain must be non-null whenever a setter runs with createRenderBuffers
        /// true. Clone and CloneDeep leave it null on the new container.
        /// </summary>
        public BaseComponent component;

        public bool modelMeshHidden;

        public bool isMeshInSkiningMode;

        public bool hasSolidRenderMtrl;
        public bool hasTransparentRenderMtrl;

        MeshcontainerShadow showdowObject;

        /// <summary>
        /// EmptyTextures disposes these bundles; Dispose does not touch them.
        /// </summary>
        DeviceTextureBundle[] textureBundles;
        /// <summary>
        /// Clone gives the clone this very array, and CloneDeep gives it a new array holding the
        /// same Texture objects. Disposing textures through one container, by EmptyTextures or
        /// Dispose, therefore also affects the textures its clones hold.
        /// </summary>
        Texture[] meshTextures;
        /// <summary>
        /// Per-texture alpha flags. EmptyTextures sets them to false in place instead of dropping
        /// the array, so the array keeps its length.
        /// </summary>
        bool[] meshTextureAlphaStates;
        
        public SkinMaterial[] skinMaterialUsed;

        /// <summary>
        /// CloneDeep fills the clone's copy from the source's current materials, not from this
        /// field; Clone shares this array with the clone.
        /// </summary>
        ExtendedMaterial[] originalMaterials;

        public bool hasTransparentMaterial;

        /// <summary>
        /// Backing field of NumberAttributes; Clone copies it, while CloneDeep leaves it at zero,
        /// as it does numInfl and numPal.
        /// </summary>
        int numAttr;
		
        int numInfl;
		
        /// <summary>
        /// Bone combination table set through SetBones; Clone hands the same array to the clone.
        /// </summary>
        BoneCombination[] bones;
		
        /// <summary>
        /// SetFrames marks each of these frames as a skinned bone frame. Clone does not reuse these
        /// objects but looks up frames of the same names on the target Character.
        /// </summary>
        FrameDerived[] skinnedFrames;

        /// <summary>
        /// Filled by GenerateFrameNames in the same order as skinnedFrames, so index i names
        /// skinnedFrames[i].
        /// </summary>
        string[] frameNames;
		
        /// <summary>
        /// Set by SetOffsetMatrices. Clone gives the clone its own array with the same values;
        /// Matrix is a value type, so changing an element in one container leaves the other
        /// unchanged.
        /// </summary>
        Matrix[] offsetMatrices;
		
        int numPal;

        /// <summary>
        /// Every per-device buffer array has four slots, and every create loop reads presentTargets
        /// 0 to 3, so the graphic window must expose at least four present targets before any
        /// buffer is created.
        /// </summary>
        const int NUMDEVICES = 4;

        /// <summary>
        /// One buffer per device for vertsPositionNormal. The entries stay null until
        /// Set_vertsPositionNormal runs with createRenderBuffers true, and the next call to that
        /// setter disposes them.
        /// </summary>
        public VertexBuffer[] vertsPositionNormalVBs = new VertexBuffer[NUMDEVICES];

        public VertexBuffer[] vertsPositionNormalTexturedVBs = new VertexBuffer[NUMDEVICES];

        public VertexBuffer[] vertsPositionNormalColoredVBs = new VertexBuffer[NUMDEVICES];

        public VertexBuffer[] vertsPositionNormalColoredTexturedVBs = new VertexBuffer[NUMDEVICES];

        /// <summary>
        /// The arrays ending in 2 mirror the first four for the second vertex arrays such as
        /// vertsPositionNormal2; UpdateOnDesignMode uploads them right after the first set of the
        /// same format.
        /// </summary>
        public VertexBuffer[] vertsPositionNormalVBs2 = new VertexBuffer[NUMDEVICES];

        public VertexBuffer[] vertsPositionNormalTexturedVBs2 = new VertexBuffer[NUMDEVICES];

        public VertexBuffer[] vertsPositionNormalColoredVBs2 = new VertexBuffer[NUMDEVICES];

        public VertexBuffer[] vertsPositionNormalColoredTexturedVBs2 = new VertexBuffer[NUMDEVICES];

        /// <summary>
        /// Front-face index buffers per device, 16-bit for the Short sets and 32-bit for the Int
        /// sets. The front setters dispose both the plain and the 2 sets but create only the plain
        /// ones.
        /// </summary>
        public IndexBuffer[] frontFaceIndicesShortIBs = new IndexBuffer[NUMDEVICES];
        public IndexBuffer[] frontFaceIndicesShortIBs2 = new IndexBuffer[NUMDEVICES];
        /// <summary>
        /// Set_backFaceIndicesShort and Set_backFaceIndicesInt release these buffers and do not
        /// create new ones.
        /// </summary>
        public IndexBuffer[] backFaceIndicesShortIBs = new IndexBuffer[NUMDEVICES];
        public IndexBuffer[] frontFaceIndicesIntIBs = new IndexBuffer[NUMDEVICES];
        public IndexBuffer[] frontFaceIndicesIntIBs2 = new IndexBuffer[NUMDEVICES];
        public IndexBuffer[] backFaceIndicesIntIBs = new IndexBuffer[NUMDEVICES];

        /// <summary>
        /// Clone passes these arrays to the clone by reference, so both containers read and write
        /// the same elements; the single-value fields below are copied by value.
        /// </summary>
        public Matrix[] explodeMatrices;
        public Vector3[] explodeInfluenceCenters;
        public Vector3[] explodeInfluenceDirs;
        public Vector3[] explodeSpinDirs;
        public float[] explodeSpinSpeeds;

        public Matrix explodeMatrice;
        public Vector3 explodeInfluenceDir;
        public Vector3 explodeSpinDir;
        public float explodeSpinSpeed;

        public float explosionSize;
        public float explosionTime;

        public bool isSwirling;

        /// <summary>
        /// Recomputes isSkinValid and returns it. It resets the flag to false, then sets it true if
        /// any bone reports at least one influenced vertex; the weights are not examined. An
        /// exception from GetBoneInfluence is swallowed, so a failing bone simply counts as having
        /// no influence. Example: with three bones where bone 0 throws, bone 1 returns an empty
        /// index array and bone 2 returns two vertices, the result is true; without SkinInfo it is
        /// false.
        /// </summary>
        public static bool CheckIfSkinInfoValid(MeshContainerDerived meshContainer)
        {
            // Cleared first so that a true result from an earlier call does not survive when no
            // bone qualifies now.
            meshContainer.isSkinValid = false;
            if (meshContainer.SkinInfo != null)
            {
                for (int i = 0; i < meshContainer.SkinInfo.BoneCount; i++)
                {
                    try
                    {
                        float[] bwf;
                        int[] ia;
                        meshContainer.SkinInfo.GetBoneInfluence(i, out ia, out bwf);
                        if (ia != null && ia.Length > 0)
                        {
                            meshContainer.isSkinValid = true;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return meshContainer.isSkinValid;
        }

        /// <summary>
        /// Flat-shading flags set through SetFlatShadingStates; CloneDeep copies them into a new
        /// array, while Clone shares this one.
        /// </summary>
        public bool[] isFlatShadings;

        /// <summary>
        /// Written only by CheckIfSkinInfoValid here, copied by Clone and read through
        /// IsSkinInfoValid.
        /// </summary>
        bool isSkinValid;

        /// <summary>
        /// Clone copies this table element by element, so the clone's remap is independent of the
        /// source's.
        /// </summary>
        public int[] vertexRemap;

        public int NumberPaletteEntries
        {
            get { return numPal; }
            set { numPal = value; }
        }

        /// <summary>
        /// These accessors hand out and store the arrays themselves, so a caller that edits a
        /// returned array changes this container's state.
        /// </summary>
        public DeviceTextureBundle[] GetTextureBundles()
        {
            return textureBundles;
        }

        public void SetTextureBundles(DeviceTextureBundle[] textureBundles)
        {
            this.textureBundles = textureBundles;
        }

        public Texture[] GetTextures()
        {
            return meshTextures;
        }

        public void SetTextures(Texture[] textures)
        {
            meshTextures = textures;
        }

        /// <summary>
        /// Disposes every non-null texture and texture bundle, then drops the texture array. The
        /// textureBundles field still refers to the disposed bundles afterwards, so a new set has
        /// to be assigned through SetTextureBundles before the bundles are used again.
        /// </summary>
        public void EmptyTextures()
        {
            if (meshTextures != null)
            {
                foreach (Texture texture in meshTextures)
                {
                    if (texture != null)
                    {
                        texture.Dispose();
                    }
                }
            }
            if (textureBundles != null)
            {
                foreach (DeviceTextureBundle textureBundle in textureBundles)
                {
                    if (textureBundle != null)
                    {
                        textureBundle.Dispose();
                    }
                }
            }
            meshTextures = null;
            // The alpha flags are reset in place rather than set to null, so code that indexes
            // them keeps working with all entries false.
            if (meshTextureAlphaStates != null)
            {
                for (int i = 0; i < meshTextureAlphaStates.Length; i++)
                {
                    meshTextureAlphaStates[i] = false;
                }
            }
        }

        public void SetTextureAlphaStates(bool[] textureAlphaStates)
        {
            meshTextureAlphaStates = textureAlphaStates;
        }

        public bool[] GetTextureAlphaStates()
        {
            return meshTextureAlphaStates;
        }

        public void SetFlatShadingStates(bool[] isFlatShadings)
        {
            this.isFlatShadings = isFlatShadings;
        }

        public bool[] GetFlatShadingStates()
        {
            return isFlatShadings;
        }

		public ExtendedMaterial[] GetOriginalMaterials() 
		{
			return originalMaterials;
		}
		
		public void SetOriginalMaterial(ExtendedMaterial[] originalMaterials) 
		{
			this.originalMaterials = originalMaterials;
		}
		
		public BoneCombination[] GetBones() 
		{
			return bones;
		}
		
		public void SetBones(BoneCombination[] b) 
		{
			bones = b;
		}

        public bool IsSkinInfoValid
        {
            get { return isSkinValid; }
        }

        public FrameDerived[] GetFrames()
        {
            return skinnedFrames;
        }

        /// <summary>
        /// Stores the frames and flags each one as a bone frame that has skin. A null array is
        /// accepted and stored as is; a null element inside the array would throw.
        /// </summary>
        public void SetFrames(FrameDerived[] frames)
        {
            skinnedFrames = frames;
            if (frames != null)
            {
                foreach (FrameDerived frameD in frames)
                {
                    frameD.isBoneFrame = true;
                    frameD.hasSkin = true;
                }
            }
        }

        /// <summary>
        /// Builds frameNames from skinnedFrames; if skinnedFrames is null the previous frameNames
        /// array is kept unchanged.
        /// </summary>
        public void GenerateFrameNames()
        {
            if (skinnedFrames != null)
            {
                frameNames = new string[skinnedFrames.Length];
                for (int i = 0; i < skinnedFrames.Length; i++)
                {
                    // Starting from string.Empty and appending the name stores "" for a frame
                    // whose Name is null, because concatenating null to a string yields the string
                    // unchanged.
                    frameNames[i] = string.Empty;
                    frameNames[i] += skinnedFrames[i].Name;
                }
            }
        }

        public string[] FrameNames
        {
            get { return frameNames; }
        }

        public Matrix[] GetOffsetMatrices()
        {
            return offsetMatrices;
        }

        public void SetOffsetMatrices(Matrix[] matrices)
        {
            offsetMatrices = matrices;
        }

        /// <summary>
        /// Requires SetOffsetMatrices to have been called with an array long enough for index i; it
        /// replaces the element in that shared array, so a Clone made earlier, which has its own
        /// copy, is not affected.
        /// </summary>
        public void SetBoneOffsetMatrix(int i, Matrix offSetMatNew)
        {
            offsetMatrices[i] = offSetMatNew;
        }

		/// <summary>
		/// Plain property over numAttr with no range checks; Clone carries the value over and
		/// CloneDeep does not.
		/// </summary>
		public int NumberAttributes
		{
			get { return numAttr;  }
			set { numAttr = value; }
		}

		public int NumberInfluences
		{
			get { return numInfl;  }
			set { numInfl = value; }
		}

        /// <summary>
        /// Stores the PositionNormal array, releases all four old device buffers for it, and, if
        /// the array is non-null and createRenderBuffers is true, allocates a new buffer on each
        /// device. The buffers are only allocated here; UpdateOnDesignMode writes the vertex data
        /// into them later. Passing null with false just releases the buffers, which is what
        /// Dispose does.
        /// </summary>
        public void Set_vertsPositionNormal(CustomVertex.PositionNormal[] vertsPositionNormal, bool createRenderBuffers)
        {
            this.vertsPositionNormal = vertsPositionNormal;
            // Old buffers are disposed before anything is created so that replacing the array
            // never leaves a buffer whose size belongs to the previous array.
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalVBs[i] != null)
                {
                    vertsPositionNormalVBs[i].Dispose();
                    vertsPositionNormalVBs[i] = null;
                }
            }
            if (this.vertsPositionNormal != null && createRenderBuffers)
            {
                for (int i = 0; i < NUMDEVICES; i++)
                {
                    // Size is Length times CustomVertex.PositionNormal.Size bytes, for example 100
                    // vertices give 100 times Size. Usage.WriteOnly fits the upload-only use here,
                    // and Pool.Default buffers in Direct3D 9 are lost on a device reset and have
                    // to be created again.
                    VertexBuffer vb = new VertexBuffer(((AbstractGraphicWindow.PresentTarget)component.characterHolder.character.graphicWindow.presentTargets[i]).device,
                        this.vertsPositionNormal.Length * CustomVertex.PositionNormal.Size,
                        Usage.WriteOnly,
                        CustomVertex.PositionNormal.Format,
                        Pool.Default);
                    vertsPositionNormalVBs[i] = vb;
                }
            }
        }

        /// <summary>
        /// Same steps as Set_vertsPositionNormal for the PositionNormalTextured array, sized with
        /// CustomVertex.PositionNormalTextured.Size.
        /// </summary>
        public void Set_vertsPositionNormalTextured(CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured, bool createRenderBuffers)
        {
            this.vertsPositionNormalTextured = vertsPositionNormalTextured;
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalTexturedVBs[i] != null)
                {
                    vertsPositionNormalTexturedVBs[i].Dispose();
                    vertsPositionNormalTexturedVBs[i] = null;
                }
            }
            if (this.vertsPositionNormalTextured != null && createRenderBuffers)
            {
                for (int i = 0; i < NUMDEVICES; i++)
                {
                    VertexBuffer vb = new VertexBuffer(((AbstractGraphicWindow.PresentTarget)component.characterHolder.character.graphicWindow.presentTargets[i]).device,
                        this.vertsPositionNormalTextured.Length * CustomVertex.PositionNormalTextured.Size,
                        Usage.WriteOnly,
                        CustomVertex.PositionNormalTextured.Format,
                        Pool.Default);
                    vertsPositionNormalTexturedVBs[i] = vb;
                }
            }
        }

        /// <summary>
        /// Same steps as Set_vertsPositionNormal for the PositionNormalColored array, sized with
        /// CustomVertex.PositionNormalColored.Size.
        /// </summary>
        public void Set_vertsPositionNormalColored(CustomVertex.PositionNormalColored[] vertsPositionNormalColored, bool createRenderBuffers)
        {
            this.vertsPositionNormalColored = vertsPositionNormalColored;
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalColoredVBs[i] != null)
                {
                    vertsPositionNormalColoredVBs[i].Dispose();
                    vertsPositionNormalColoredVBs[i] = null;
                }
            }
            if (this.vertsPositionNormalColored != null && createRenderBuffers)
            {
                for (int i = 0; i < NUMDEVICES; i++)
                {
                    VertexBuffer vb = new VertexBuffer(((AbstractGraphicWindow.PresentTarget)component.characterHolder.character.graphicWindow.presentTargets[i]).device,
                        this.vertsPositionNormalColored.Length * CustomVertex.PositionNormalColored.Size,
                        Usage.WriteOnly,
                        CustomVertex.PositionNormalColored.Format,
                        Pool.Default);
                    vertsPositionNormalColoredVBs[i] = vb;
                }
            }
        }

        /// <summary>
        /// Same steps as Set_vertsPositionNormal for Character.PositionNormalColoredTextured
        /// vertices, using that type's Size and Format.
        /// </summary>
        public void Set_vertsPositionNormalColoredTextured(Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured, bool createRenderBuffers)
        {
            this.vertsPositionNormalColoredTextured = vertsPositionNormalColoredTextured;
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalColoredTexturedVBs[i] != null)
                {
                    vertsPositionNormalColoredTexturedVBs[i].Dispose();
                    vertsPositionNormalColoredTexturedVBs[i] = null;
                }
            }
            if (this.vertsPositionNormalColoredTextured != null && createRenderBuffers)
            {
                for (int i = 0; i < NUMDEVICES; i++)
                {
                    VertexBuffer vb = new VertexBuffer(((AbstractGraphicWindow.PresentTarget)component.characterHolder.character.graphicWindow.presentTargets[i]).device,
                        this.vertsPositionNormalColoredTextured.Length * Character.PositionNormalColoredTextured.Size,
                        Usage.WriteOnly,
                        Character.PositionNormalColoredTextured.Format,
                        Pool.Default);
                    vertsPositionNormalColoredTexturedVBs[i] = vb;
                }
            }
        }

        /// <summary>
        /// Second-set variant of Set_vertsPositionNormal, working on vertsPositionNormal2 and
        /// vertsPositionNormalVBs2.
        /// </summary>
        public void Set_vertsPositionNormal2(CustomVertex.PositionNormal[] vertsPositionNormal2, bool createRenderBuffers)
        {
            this.vertsPositionNormal2 = vertsPositionNormal2;
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalVBs2[i] != null)
                {
                    vertsPositionNormalVBs2[i].Dispose();
                    vertsPositionNormalVBs2[i] = null;
                }
            }
            if (this.vertsPositionNormal2 != null && createRenderBuffers)
            {
                for (int i = 0; i < NUMDEVICES; i++)
                {
                    VertexBuffer vb = new VertexBuffer(((AbstractGraphicWindow.PresentTarget)component.characterHolder.character.graphicWindow.presentTargets[i]).device,
                        this.vertsPositionNormal2.Length * CustomVertex.PositionNormal.Size,
                        Usage.WriteOnly,
                        CustomVertex.PositionNormal.Format,
                        Pool.Default);
                    vertsPositionNormalVBs2[i] = vb;
                }
            }
        }

        /// <summary>
        /// Second-set variant of Set_vertsPositionNormalTextured, working on
        /// vertsPositionNormalTextured2 and its VBs2 array.
        /// </summary>
        public void Set_vertsPositionNormalTextured2(CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured2, bool createRenderBuffers)
        {
            this.vertsPositionNormalTextured2 = vertsPositionNormalTextured2;
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalTexturedVBs2[i] != null)
                {
                    vertsPositionNormalTexturedVBs2[i].Dispose();
                    vertsPositionNormalTexturedVBs2[i] = null;
                }
            }
            if (this.vertsPositionNormalTextured2 != null && createRenderBuffers)
            {
                for (int i = 0; i < NUMDEVICES; i++)
                {
                    VertexBuffer vb = new VertexBuffer(((AbstractGraphicWindow.PresentTarget)component.characterHolder.character.graphicWindow.presentTargets[i]).device,
                        this.vertsPositionNormalTextured2.Length * CustomVertex.PositionNormalTextured.Size,
                        Usage.WriteOnly,
                        CustomVertex.PositionNormalTextured.Format,
                        Pool.Default);
                    vertsPositionNormalTexturedVBs2[i] = vb;
                }
            }
        }

        /// <summary>
        /// Second-set variant of Set_vertsPositionNormalColored, working on
        /// vertsPositionNormalColored2 and its VBs2 array.
        /// </summary>
        public void Set_vertsPositionNormalColored2(CustomVertex.PositionNormalColored[] vertsPositionNormalColored2, bool createRenderBuffers)
        {
            this.vertsPositionNormalColored2 = vertsPositionNormalColored2;
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalColoredVBs2[i] != null)
                {
                    vertsPositionNormalColoredVBs2[i].Dispose();
                    vertsPositionNormalColoredVBs2[i] = null;
                }
            }
            if (this.vertsPositionNormalColored2 != null && createRenderBuffers)
            {
                for (int i = 0; i < NUMDEVICES; i++)
                {
                    VertexBuffer vb = new VertexBuffer(((AbstractGraphicWindow.PresentTarget)component.characterHolder.character.graphicWindow.presentTargets[i]).device,
                        this.vertsPositionNormalColored2.Length * CustomVertex.PositionNormalColored.Size,
                        Usage.WriteOnly,
                        CustomVertex.PositionNormalColored.Format,
                        Pool.Default);
                    vertsPositionNormalColoredVBs2[i] = vb;
                }
            }
        }

        /// <summary>
        /// Second-set variant of Set_vertsPositionNormalColoredTextured, working on
        /// vertsPositionNormalColoredTextured2 and its VBs2 array.
        /// </summary>
        public void Set_vertsPositionNormalColoredTextured2(Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured2, bool createRenderBuffers)
        {
            this.vertsPositionNormalColoredTextured2 = vertsPositionNormalColoredTextured2;
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalColoredTexturedVBs2[i] != null)
                {
                    vertsPositionNormalColoredTexturedVBs2[i].Dispose();
                    vertsPositionNormalColoredTexturedVBs2[i] = null;
                }
            }
            if (this.vertsPositionNormalColoredTextured2 != null && createRenderBuffers)
            {
                for (int i = 0; i < NUMDEVICES; i++)
                {
                    VertexBuffer vb = new VertexBuffer(((AbstractGraphicWindow.PresentTarget)component.characterHolder.character.graphicWindow.presentTargets[i]).device,
                        this.vertsPositionNormalColoredTextured2.Length * Character.PositionNormalColoredTextured.Size,
                        Usage.WriteOnly,
                        Character.PositionNormalColoredTextured.Format,
                        Pool.Default);
                    vertsPositionNormalColoredTexturedVBs2[i] = vb;
                }
            }
        }


        /// <summary>
        /// Stores the 16-bit face indices read by SetFrontFaceIndicesIBsData,
        /// RetrieveSSAORenderInfo and Clone. It does no buffer work, so it must run before
        /// Set_frontFaceIndicesShort if the new buffers are to receive these indices.
        /// </summary>
        public void Set_faceIndicesShort(ushort[] faceIndicesShort)
        {
            this.faceIndicesShort = faceIndicesShort;
        }

        /// <summary>
        /// Stores the array, releases both front short buffer sets, then with a non-null array and
        /// createRenderBuffers true creates one 16-bit buffer per device and fills it. The data
        /// written comes from faceIndicesShort, not from the array passed in, while the buffer size
        /// comes from the array passed in.
        /// </summary>
        public void Set_frontFaceIndicesShort(ushort[] frontFaceIndicesShort, bool createRenderBuffers)
        {
            this.frontFaceIndicesShort = frontFaceIndicesShort;
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (frontFaceIndicesShortIBs[i] != null)
                {
                    frontFaceIndicesShortIBs[i].Dispose();
                    frontFaceIndicesShortIBs[i] = null;
                }
            }
            // The second set is released as well, but only the first set is created again below.
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (frontFaceIndicesShortIBs2[i] != null)
                {
                    frontFaceIndicesShortIBs2[i].Dispose();
                    frontFaceIndicesShortIBs2[i] = null;
                }
            }
            if (this.frontFaceIndicesShort != null && createRenderBuffers)
            {
                for (int i = 0; i < NUMDEVICES; i++)
                {
                    // Two bytes per ushort index with the 16-bit flag set to true: 36 front
                    // indices, twelve triangles, give a 72-byte buffer.
                    IndexBuffer ib = new IndexBuffer(((AbstractGraphicWindow.PresentTarget)component.characterHolder.character.graphicWindow.presentTargets[i]).device,
                        this.frontFaceIndicesShort.Length * 2,
                        Usage.WriteOnly,
                        Pool.Default,
                        true);
                    frontFaceIndicesShortIBs[i] = ib;
                }
                // Needs faceIndicesShort to be no longer than the new buffers; otherwise the write
                // in SetIndexBufferData overruns the locked range.
                SetFrontFaceIndicesIBsData();
            }
        }

        /// <summary>
        /// Stores the back-face array and releases the per-device back short buffers; no new
        /// buffers are created.
        /// </summary>
        public void Set_backFaceIndicesShort(ushort[] backFaceIndicesShort)
        {
            this.backFaceIndicesShort = backFaceIndicesShort;
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (backFaceIndicesShortIBs[i] != null)
                {
                    backFaceIndicesShortIBs[i].Dispose();
                    backFaceIndicesShortIBs[i] = null;
                }
            }
        }

        /// <summary>
        /// Stores the 32-bit face indices; like Set_faceIndicesShort it does no buffer work and
        /// must come before the buffers are filled.
        /// </summary>
        public void Set_faceIndicesInt(int[] faceIndicesInt)
        {
            this.faceIndicesInt = faceIndicesInt;
        }

        /// <summary>
        /// Delegates to the three-argument overload with numVerts set to 0.
        /// </summary>
        public void Set_frontFaceIndicesInt(int[] frontFaceIndicesInt, bool createRenderBuffers)
        {
            Set_frontFaceIndicesInt(frontFaceIndicesInt, createRenderBuffers, 0);
        }
        /// <summary>
        /// Mirrors Set_frontFaceIndicesShort for 32-bit indices: releases both front int sets,
        /// creates the first set on each device and fills it through SetFrontFaceIndicesIBsData.
        /// </summary>
        public void Set_frontFaceIndicesInt(int[] frontFaceIndicesInt, bool createRenderBuffers, int numVerts)
        {
            this.frontFaceIndicesInt = frontFaceIndicesInt;
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (frontFaceIndicesIntIBs[i] != null)
                {
                    frontFaceIndicesIntIBs[i].Dispose();
                    frontFaceIndicesIntIBs[i] = null;
                }
            }
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (frontFaceIndicesIntIBs2[i] != null)
                {
                    frontFaceIndicesIntIBs2[i].Dispose();
                    frontFaceIndicesIntIBs2[i] = null;
                }
            }
            if (this.frontFaceIndicesInt != null && createRenderBuffers)
            {
                for (int i = 0; i < NUMDEVICES; i++)
                {
                    // Four bytes per int index with the 16-bit flag false: 36 indices give a
                    // 144-byte buffer.
                    IndexBuffer ib = new IndexBuffer(((AbstractGraphicWindow.PresentTarget)component.characterHolder.character.graphicWindow.presentTargets[i]).device,
                        this.frontFaceIndicesInt.Length * 4,
                        Usage.WriteOnly,
                        Pool.Default,
                        false);
                    frontFaceIndicesIntIBs[i] = ib;
                }
                // The fill writes faceIndicesInt only while faceIndicesShort is null; if both are
                // set, it goes to the short buffers instead.
                SetFrontFaceIndicesIBsData();
            }
        }

        /// <summary>
        /// For each device it writes faceIndicesShort into frontFaceIndicesShortIBs[i] when that
        /// array exists, and otherwise faceIndicesInt into frontFaceIndicesIntIBs[i]. The short
        /// array wins when both are set, so the buffer set matching the non-null face array must
        /// exist on all four devices and be large enough for it. With both arrays null nothing is
        /// written.
        /// </summary>
        public void SetFrontFaceIndicesIBsData()
        {
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (faceIndicesShort != null)
                {
                    SetIndexBufferData(frontFaceIndicesShortIBs[i], faceIndicesShort);
                }
                else if (faceIndicesInt != null)
                {
                    SetIndexBufferData(frontFaceIndicesIntIBs[i], faceIndicesInt);
                }
            }
        }

        public void Set_backFaceIndicesInt(int[] backFaceIndicesInt)
        {
            this.backFaceIndicesInt = backFaceIndicesInt;
            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (backFaceIndicesIntIBs[i] != null)
                {
                    backFaceIndicesIntIBs[i].Dispose();
                    backFaceIndicesIntIBs[i] = null;
                }
            }
        }

        /// <summary>
        /// Locking with offset 0 and size 0 maps the whole buffer; the data is written from byte 0,
        /// and Unlock must follow before the device reads the buffer.
        /// </summary>
        void SetIndexBufferData(IndexBuffer ib, ushort[] data)
        {
            DataStream stream = ib.Lock(0, 0, LockFlags.None);
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            stream.WriteRange(data);
            ib.Unlock();
        }

        /// <summary>
        /// 32-bit counterpart of the overload above, used for the int front buffers.
        /// </summary>
        void SetIndexBufferData(IndexBuffer ib, int[] data)
        {
            DataStream stream = ib.Lock(0, 0, LockFlags.None);
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            stream.WriteRange(data);
            ib.Unlock();
        }

		/// <summary>
		/// Builds a new container for character, copying only the data tied to MeshData: adjacency,
		/// materials, texture slots, alpha flags, flat-shading flags and the transparency flag.
		/// Skinning data, Name, vertex and index arrays and device buffers are not copied, and when
		/// MeshData is null the result is an empty container bound to character.
		/// </summary>
		public MeshContainerDerived CloneDeep(Character character) 
		{
			MeshContainerDerived tm = new MeshContainerDerived();
			tm.character = character;
			
			if (this.MeshData != null) 
			{
				tm.MeshData = MeshData;
				
				// Adjacency is copied into a new array, so later edits on one container do not
				// show up in the other.
				int[] adj = GetAdjacency();
				if (adj != null) 
				{
					int[] adjCopy = new int[adj.Length];
					adj.CopyTo(adjCopy, 0);
					tm.SetAdjacency(adjCopy);
				}
                
                // Each material is rebuilt field by field into two separate arrays, one installed
                // as the clone's current materials and one as its originalMaterials, so changing
                // one leaves the other intact. Both keep the source's texture file names.
                ExtendedMaterial[] mtrl = GetMaterials();
                if (mtrl != null)
                {
                    ExtendedMaterial[] mtrlCopy = new ExtendedMaterial[mtrl.Length];
                    ExtendedMaterial[] originalMtrlCopy = new ExtendedMaterial[mtrl.Length];
                    for (int i = 0; i < mtrl.Length; i++)
                    {
                        Material materialD3D = mtrl[i].MaterialD3D;
                        string textureFileName = mtrl[i].TextureFileName;

                        Material materialCopy = new Material();
                        materialCopy.Diffuse = materialD3D.Diffuse;
                        materialCopy.Ambient = materialD3D.Ambient;
                        materialCopy.Emissive = materialD3D.Emissive;
                        materialCopy.Specular = materialD3D.Specular;
                        materialCopy.Power = materialD3D.Power;
                        mtrlCopy[i].MaterialD3D = materialCopy;
                        mtrlCopy[i].TextureFileName = textureFileName;

                        Material originalMaterialCopy = new Material();
                        originalMaterialCopy.Diffuse = materialD3D.Diffuse;
                        originalMaterialCopy.Ambient = materialD3D.Ambient;
                        originalMaterialCopy.Emissive = materialD3D.Emissive;
                        originalMaterialCopy.Specular = materialD3D.Specular;
                        originalMaterialCopy.Power = materialD3D.Power;
                        originalMtrlCopy[i].MaterialD3D = originalMaterialCopy;
                        originalMtrlCopy[i].TextureFileName = textureFileName;
                    }
                    tm.SetMaterials(mtrlCopy);
                    tm.originalMaterials = originalMtrlCopy;
                }
                

                // Only the array is new; its slots point to the same Texture objects as the
                // source's.
                Texture[] textures = GetTextures();
                if (textures != null)
                {
                    Texture[] texturesCopy = new Texture[textures.Length];
                    for (int i = 0; i < textures.Length; i++)
                    {
                        texturesCopy[i] = textures[i];
                    }
                    tm.SetTextures(texturesCopy);
                }

                bool[] textureAlphaStates = GetTextureAlphaStates();
                if (textureAlphaStates != null)
                {
                    bool[] texturesAlphaStatesCopy = new bool[textureAlphaStates.Length];
                    for (int i = 0; i < textureAlphaStates.Length; i++)
                    {
                        texturesAlphaStatesCopy[i] = textureAlphaStates[i];
                    }
                    tm.SetTextureAlphaStates(texturesAlphaStatesCopy);
                }

                bool[] isFlatShadings = GetFlatShadingStates();
                if (isFlatShadings != null)
                {
                    bool[] isFlatShadingsCopy = new bool[isFlatShadings.Length];
                    for (int i = 0; i < isFlatShadings.Length; i++)
                    {
                        isFlatShadingsCopy[i] = isFlatShadings[i];
                    }
                    tm.SetFlatShadingStates(isFlatShadingsCopy);
                }

                // Carried over so that CreateShadowObject on the clone can still mark its
                // Character as having transparent material.
                tm.hasTransparentMaterial = this.hasTransparentMaterial;
            }
			return tm;
		}

		/// <summary>
		/// Builds a clone for another Character that copies most CPU-side state. SkinInfo is
		/// rebuilt bone by bone, value arrays are copied into new arrays, and skinned frames are
		/// looked up by name on the new Character. MeshData, adjacency, materials, textures, alpha
		/// and flat-shading flags, original materials, bones and the explode arrays are shared by
		/// reference. No device buffers are created, so the clone's buffer arrays stay all null.
		/// </summary>
		public MeshContainerDerived Clone(Character character) 
		{
			MeshContainerDerived tm = new MeshContainerDerived();
			tm.character = character;

            // Without a mesh the clone keeps a reference to the source's SkinInfo; with one, it is
            // replaced below by a rebuilt copy.
            tm.SkinInfo = base.SkinInfo;
            if (base.SkinInfo != null && base.MeshData != null && base.MeshData.Mesh != null)
            {
                // The copy is sized from the mesh's vertex count, with the source's vertex format
                // and bone count.
                SkinInfo skinInfoClone = new SkinInfo(base.MeshData.Mesh.VertexCount, base.SkinInfo.VertexFormat, base.SkinInfo.BoneCount);
                for (int i = 0; i < base.SkinInfo.BoneCount; i++)
                {
                    // Start as empty arrays so that a bone whose influence lookup throws is copied
                    // with no influences instead of stopping the clone.
                    int[] boneVertices = new int[0];
                    float[] boneWeights = new float[0];
                    try
                    {
                        base.SkinInfo.GetBoneInfluence(i, out boneVertices, out boneWeights);
                    }
                    catch
                    {
                    }
                    if (boneVertices == null)
                    {
                        boneVertices = new int[0];
                    }
                    if (boneWeights == null)
                    {
                        boneWeights = new float[0];
                    }
                    // Each bone's influences, name and offset matrix are copied at the same index,
                    // so bone i of the clone matches bone i of the source.
                    skinInfoClone.SetBoneInfluence(i, boneVertices, boneWeights);
                    skinInfoClone.SetBoneName(i, base.SkinInfo.GetBoneName(i));
                    skinInfoClone.SetBoneOffsetMatrix(i, base.SkinInfo.GetBoneOffsetMatrix(i));
                }
                tm.SkinInfo = skinInfoClone;
            }
            // Copied as is, not recomputed from the rebuilt SkinInfo.
            tm.isSkinValid = this.isSkinValid;

            if (vertexRemap != null)
            {
                tm.vertexRemap = new int[vertexRemap.Length];
                for (int i = 0; i < vertexRemap.Length; i++)
                {
                    tm.vertexRemap[i] = vertexRemap[i];
                }
            }

			tm.Name = base.Name;

            if (base.MeshData != null)
            {
                // The same mesh, adjacency and material arrays are handed to the clone, unlike
                // CloneDeep, which copies adjacency and materials.
                tm.MeshData = base.MeshData;
                tm.SetAdjacency(base.GetAdjacency());
                tm.SetMaterials(base.GetMaterials());
            }
            // The clone shares this texture array, so EmptyTextures or Dispose on either container
            // disposes textures the other still refers to.
            tm.meshTextures = meshTextures;

            tm.SetTextureAlphaStates(GetTextureAlphaStates());

            tm.SetFlatShadingStates(GetFlatShadingStates());

            tm.originalMaterials = this.originalMaterials;

            tm.hasTransparentMaterial = this.hasTransparentMaterial;

            tm.numAttr = numAttr;			
			tm.numInfl = numInfl;
			
			tm.bones = bones;
			tm.numPal = numPal;

            // Each frame is replaced by the frame of the same Name on the target Character, so the
            // clone's skin follows that Character's skeleton rather than the source's.
            tm.skinnedFrames = skinnedFrames;
            if (this.skinnedFrames != null)
            {
                tm.skinnedFrames = new FrameDerived[skinnedFrames.Length];
                for (int i = 0; i < skinnedFrames.Length; i++)
                {
                    tm.skinnedFrames[i] = character.GetFrame(skinnedFrames[i].Name);
                }
            }
            tm.frameNames = this.frameNames;
            if (frameNames != null)
            {
                // Writing through tm.FrameNames fills the array just created, because the property
                // returns that field.
                tm.frameNames = new string[frameNames.Length];
                for (int i = 0; i < frameNames.Length; i++)
                {
                    tm.FrameNames[i] = frameNames[i];
                }
            }

			tm.offsetMatrices = offsetMatrices;
			if ( offsetMatrices != null)
			{
				tm.offsetMatrices = new Matrix[offsetMatrices.Length];
				for (int i = 0; i < offsetMatrices.Length; i++)
				{
					tm.offsetMatrices[i] = offsetMatrices[i];
				}
			}

            // These arrays are shared rather than copied, so explode state changed through one
            // container is seen by the other.
            tm.explodeMatrices = explodeMatrices;
            tm.explodeInfluenceCenters = explodeInfluenceCenters;
            tm.explodeInfluenceDirs = explodeInfluenceDirs;
            tm.explodeSpinDirs = explodeSpinDirs;
            tm.explodeSpinSpeeds = explodeSpinSpeeds;

            tm.explodeMatrice = explodeMatrice;
            tm.explodeInfluenceDir = explodeInfluenceDir;
            tm.explodeSpinDir = explodeSpinDir;
            tm.explodeSpinSpeed = explodeSpinSpeed;

            tm.explosionSize = explosionSize;
            tm.explosionTime = explosionTime;

            tm.isSwirling = isSwirling;

            // Each AttributeRange is rebuilt with all five fields copied, giving the clone its own
            // attribute table.
            if (attrTable != null)
            {
                tm.attrTable = new AttributeRange[attrTable.Length];
                for (int i = 0; i < attrTable.Length; i++)
                {
                    tm.attrTable[i] = new AttributeRange();
                    tm.attrTable[i].AttribId = attrTable[i].AttribId;
                    tm.attrTable[i].FaceCount = attrTable[i].FaceCount;
                    tm.attrTable[i].FaceStart = attrTable[i].FaceStart;
                    tm.attrTable[i].VertexCount = attrTable[i].VertexCount;
                    tm.attrTable[i].VertexStart = attrTable[i].VertexStart;
                }
            }

            // The primary vertex and index arrays and backFaceStates are copied into new arrays.
            // The second vertex arrays and the adj field are not copied.
            if (vertsPositionNormalTextured != null)
            {
                tm.vertsPositionNormalTextured = new CustomVertex.PositionNormalTextured[vertsPositionNormalTextured.Length];
                vertsPositionNormalTextured.CopyTo(tm.vertsPositionNormalTextured, 0);
            }
            if (vertsPositionNormal != null)
            {
                tm.vertsPositionNormal = new CustomVertex.PositionNormal[vertsPositionNormal.Length];
                vertsPositionNormal.CopyTo(tm.vertsPositionNormal, 0);
            }
            if (vertsPositionNormalColored != null)
            {
                tm.vertsPositionNormalColored = new CustomVertex.PositionNormalColored[vertsPositionNormalColored.Length];
                vertsPositionNormalColored.CopyTo(tm.vertsPositionNormalColored, 0);
            }
            if (vertsPositionNormalColoredTextured != null)
            {
                tm.vertsPositionNormalColoredTextured = new Character.PositionNormalColoredTextured[vertsPositionNormalColoredTextured.Length];
                vertsPositionNormalColoredTextured.CopyTo(tm.vertsPositionNormalColoredTextured, 0);
            }
            if (faceIndicesShort != null)
            {
                tm.faceIndicesShort = new ushort[faceIndicesShort.Length];
                faceIndicesShort.CopyTo(tm.faceIndicesShort, 0);
            }
            if (frontFaceIndicesShort != null)
            {
                tm.frontFaceIndicesShort = new ushort[frontFaceIndicesShort.Length];
                frontFaceIndicesShort.CopyTo(tm.frontFaceIndicesShort, 0);
            }
            if (backFaceIndicesShort != null)
            {
                tm.backFaceIndicesShort = new ushort[backFaceIndicesShort.Length];
                backFaceIndicesShort.CopyTo(tm.backFaceIndicesShort, 0);
            }
            if (backFaceStates != null)
            {
                tm.backFaceStates = new bool[backFaceStates.Length];
                backFaceStates.CopyTo(tm.backFaceStates, 0);
            }
            if (faceIndicesInt != null)
            {
                tm.faceIndicesInt = new int[faceIndicesInt.Length];
                faceIndicesInt.CopyTo(tm.faceIndicesInt, 0);
            }
            if (frontFaceIndicesInt != null)
            {
                tm.frontFaceIndicesInt = new int[frontFaceIndicesInt.Length];
                frontFaceIndicesInt.CopyTo(tm.frontFaceIndicesInt, 0);
            }
            if (backFaceIndicesInt != null)
            {
                tm.backFaceIndicesInt = new int[backFaceIndicesInt.Length];
                backFaceIndicesInt.CopyTo(tm.backFaceIndicesInt, 0);
            }

			return tm;
		}

		/// <summary>
		/// Returns the nextMeshContainer override when it is set, and otherwise the base chain's
		/// next container cast to this type; the explicit cast throws if that container is a plain
		/// MeshContainer, and a null base link gives null.
		/// </summary>
		public MeshContainerDerived NextMeshContainder()
		{
            if (nextMeshContainer == null)
            {
                return (MeshContainerDerived)base.NextMeshContainer;
            }
            else
            {
                return nextMeshContainer;
            }
		}

        /// <summary>
        /// When set, this link takes precedence over the base NextMeshContainer in
        /// NextMeshContainder.
        /// </summary>
        public MeshContainerDerived nextMeshContainer;

        /// <summary>
        /// Instance-level scratch stream that UpdateOnDesignMode reuses for each buffer lock.
        /// </summary>
        private DataStream gs;

        public CustomVertex.PositionNormal[] vertsPositionNormal;
        public System.Collections.Hashtable device_vertsToRenderPositionNormalVB_table;


        public CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured;


        public CustomVertex.PositionNormalColored[] vertsPositionNormalColored;


        public Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured;


        public CustomVertex.PositionNormal[] vertsPositionNormal2;
        public System.Collections.Hashtable device_vertsToRenderPositionNormalVB_table2;


        public CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured2;


        public CustomVertex.PositionNormalColored[] vertsPositionNormalColored2;

        public Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured2;

        public ushort[] faceIndicesShort;

        public System.Collections.Hashtable device_frontFaceIndicesShortIB_table;

        public ushort[] frontFaceIndicesShort;

        public ushort[] backFaceIndicesShort;


        public int[] faceIndicesInt;

        public System.Collections.Hashtable device_frontFaceIndicesIntIB_table;

        public int[] frontFaceIndicesInt;
        public bool frontFaceIndicesIntIBsUsedByBackFacingRendering;

        public int[] backFaceIndicesInt;

        public bool[] backFaceStates;
        public AttributeRange[] attrTable;
        public int[] adj;

        /// <summary>
        /// Position and index copies for screen-space ambient occlusion, built by
        /// RetrieveSSAORenderInfo and cleared by ClearSSAORenderInfo.
        /// </summary>
        public Vector3[] vertexPositions_ssao;
        public uint[] faceIndinces_ssao;

        public void ClearSSAORenderInfo()
        {
            faceIndinces_ssao = null;
            vertexPositions_ssao = null;
        }
        /// <summary>
        /// Rebuilds the SSAO copies from the mesh's CPU data. Indices come from faceIndicesShort if
        /// present, otherwise from faceIndicesInt; positions come from the first non-null vertex
        /// array in the order PositionNormal, PositionNormalTextured, PositionNormalColored,
        /// PositionNormalColoredTextured. The second vertex arrays are not used.
        /// </summary>
        public void RetrieveSSAORenderInfo()
        {
            faceIndinces_ssao = null;
            if (faceIndicesShort != null)
            {
                faceIndinces_ssao = new uint[faceIndicesShort.Length];
                for (int i = 0; i < faceIndinces_ssao.Length; i++)
                {
                    faceIndinces_ssao[i] = faceIndicesShort[i];
                }
            }
            else if (faceIndicesInt != null)
            {
                faceIndinces_ssao = new uint[faceIndicesInt.Length];
                for (int i = 0; i < faceIndinces_ssao.Length; i++)
                {
                    // The cast keeps the bit pattern, so a negative index would turn into a very
                    // large unsigned value.
                    faceIndinces_ssao[i] = (uint)faceIndicesInt[i];
                }
            }

            vertexPositions_ssao = null;
            if (vertsPositionNormal != null)
            {
                vertexPositions_ssao = new Vector3[vertsPositionNormal.Length];
                for (int i = 0; i < vertexPositions_ssao.Length; i++)
                {
                    vertexPositions_ssao[i] = vertsPositionNormal[i].Position;
                }
            }
            else if (vertsPositionNormalTextured != null)
            {
                vertexPositions_ssao = new Vector3[vertsPositionNormalTextured.Length];
                for (int i = 0; i < vertexPositions_ssao.Length; i++)
                {
                    vertexPositions_ssao[i] = vertsPositionNormalTextured[i].Position;
                }
            }
            else if (vertsPositionNormalColored != null)
            {
                vertexPositions_ssao = new Vector3[vertsPositionNormalColored.Length];
                for (int i = 0; i < vertexPositions_ssao.Length; i++)
                {
                    vertexPositions_ssao[i] = vertsPositionNormalColored[i].Position;
                }
            }
            else if (vertsPositionNormalColoredTextured != null)
            {
                vertexPositions_ssao = new Vector3[vertsPositionNormalColoredTextured.Length];
                for (int i = 0; i < vertexPositions_ssao.Length; i++)
                {
                    // This vertex type is read through separate X, Y and Z values instead of a
                    // Position vector.
                    vertexPositions_ssao[i].X = vertsPositionNormalColoredTextured[i].X;
                    vertexPositions_ssao[i].Y = vertsPositionNormalColoredTextured[i].Y;
                    vertexPositions_ssao[i].Z = vertsPositionNormalColoredTextured[i].Z;
                }
            }

            // Fewer than three indices cannot form a triangle, so both copies are dropped; with
            // two indices, for example, both fields end up null. Positions without any index array
            // are kept.
            if (faceIndinces_ssao != null && faceIndinces_ssao.Length < 3)
            {
                this.ClearSSAORenderInfo();
            }
        }

        /// <summary>
        /// Static pools shared by every MeshContainerDerived: loader objects, their background
        /// threads and the events those threads wait on.
        /// </summary>
        static System.Collections.ArrayList meshUpdateLoaders = new System.Collections.ArrayList();
        static System.Collections.ArrayList meshUpdateLoaderThreads = new System.Collections.ArrayList();
        static System.Collections.ArrayList manualResetEvents = new System.Collections.ArrayList();

        /// <summary>
        /// Work unit of the static loader pool; its start and end positions, mesh and matrix fields
        /// are public slots for a caller to fill.
        /// </summary>
        class MeshUpdateLoader
        {
            int index;
            public int startPosition;
            public int endPosition;
            public MeshContainerDerived mesh;
            public bool updatingOnDesignMode;
            public Matrix frameCombinedTransformationMatrix;

            public MeshUpdateLoader(int index)
            {
                this.index = index;
            }
            /// <summary>
            /// Thread body that loops forever: it calls Execute and then, once done is set and
            /// index is above zero, blocks on manualResetEvents[index - 1] until
            /// ExecuteMeshUpdateLoader sets the events. Any exception, including a missing event,
            /// is swallowed and the loop continues.
            /// </summary>
            public void Run()
            {
                while (true)
                {
                    try
                    {
                        Execute();
                        if (done && index > 0)
                        {
                            ManualResetEvent mre = (ManualResetEvent)MeshContainerDerived.manualResetEvents[index - 1];
                            mre.WaitOne();
                        }
                    }
                    catch
                    {

                    }
                }
            }
            /// <summary>
            /// Starts true, and ExecuteMeshUpdateLoader spins until every loader reports true.
            /// </summary>
            public bool done = true;
            /// <summary>
            /// Returns at once while done is true; otherwise it only sets done to true.
            /// </summary>
            public void Execute()
            {
                if (done)
                {
                    return;
                }
                done = true;
            }

            /// <summary>
            /// Resets the per-run flag; ExecuteMeshUpdateLoader calls it on every loader after all
            /// of them report done.
            /// </summary>
            public void Clear()
            {
                updatingOnDesignMode = false;
            }
        }
        /// <summary>
        /// Runs one round of the loader pool. It sets every event to release the waiting threads,
        /// runs loader 0 on the calling thread, busy-waits until every loader's done is true,
        /// clears the loaders and resets the events so the threads block again. It needs at least
        /// one loader, since it reads index 0.
        /// </summary>
        private static void ExecuteMeshUpdateLoader()
        {
            foreach (ManualResetEvent manualResetEvent in manualResetEvents)
            {
                manualResetEvent.Set();
            }
            MeshUpdateLoader loader0 = (MeshUpdateLoader)meshUpdateLoaders[0];
            loader0.Execute();
            bool allDone;
            do
            {
                allDone = true;
                foreach (MeshUpdateLoader loader in meshUpdateLoaders)
                {
                    if (!loader.done)
                    {
                        allDone = false;
                        break;
                    }
                }
            } while (!allDone);
            foreach (MeshUpdateLoader loader in meshUpdateLoaders)
            {
                loader.Clear();
            }
            foreach (ManualResetEvent manualResetEvent in manualResetEvents)
            {
                manualResetEvent.Reset();
            }
        }

        /// <summary>
        /// Rebuilds the pool only when the loader count differs from
        /// AbstractGraphicWindow.numCores_FixedOne. Old threads are aborted and old events closed
        /// before new ones are made.
        /// </summary>
        private static void BuildMeshUpdateThreadLoaders()
        {
            int numThreds = AbstractGraphicWindow.numCores_FixedOne;
            if (meshUpdateLoaders.Count != numThreds)
            {
                meshUpdateLoaders.Clear();
                foreach (Thread mueThread in meshUpdateLoaderThreads)
                {
                    mueThread.Abort();
                }
                meshUpdateLoaderThreads.Clear();
                foreach (ManualResetEvent manualResetEvent in manualResetEvents)
                {
                    manualResetEvent.Close();
                }
                manualResetEvents.Clear();

                for (int i = 0; i < numThreds; i++)
                {
                    MeshUpdateLoader loader = new MeshUpdateLoader(i);
                    meshUpdateLoaders.Add(loader);

                    // Loaders 0 and 1 get no thread or event; from index 2 on, each loader gets a
                    // background thread and one ManualResetEvent, created unsignalled.
                    if (i > 1)
                    {
                        Thread thread = new Thread(loader.Run);
                        // Background threads do not keep the process alive when the application
                        // exits.
                        thread.IsBackground = true;
                        thread.Priority = System.Threading.ThreadPriority.Highest;
                        meshUpdateLoaderThreads.Add(thread);

                        ManualResetEvent manualResetEvent = new ManualResetEvent(false);
                        manualResetEvents.Add(manualResetEvent);
                    }
                }

                // The threads start only after every loader and event has been added, so a
                // thread's first lookup into manualResetEvents sees the complete list.
                foreach (Thread thread in meshUpdateLoaderThreads)
                {
                    thread.Start();
                }
            }
        }

        /// <summary>
        /// Tears down the static pool at shutdown by clearing the loaders, aborting the threads and
        /// closing and clearing the events.
        /// </summary>
        public static void OnAppClosed()
        {
            meshUpdateLoaders.Clear();
            foreach (Thread mueThread in meshUpdateLoaderThreads)
            {
                mueThread.Abort();
            }
            foreach (ManualResetEvent manualResetEvent in manualResetEvents)
            {
                manualResetEvent.Close();
            }
            manualResetEvents.Clear();
        }

        /// <summary>
        /// Builds the loader pool if needed, then, in non-skin mode or when there are no skinned
        /// frames, copies the CPU vertex arrays into every device's buffer. Only the first non-null
        /// format in the order PositionNormal, PositionNormalTextured, PositionNormalColored,
        /// PositionNormalColoredTextured is uploaded, along with its second array when present. In
        /// skin mode with frames, no buffer is written.
        /// </summary>
        public void UpdateOnDesignMode(FrameDerived frame, bool skinMode)
        {
            BuildMeshUpdateThreadLoaders();
            if (skinMode == false || this.GetFrames() == null || this.GetFrames().Length == 0)
            {
                // Update vertices
                if (this.vertsPositionNormal != null)
                {
                    // Each of the four buffers for this format must exist, having been created by
                    // the matching setter with createRenderBuffers true, or Lock fails on a null
                    // slot. Since the setter sized each buffer from this same array, the write
                    // fits unless the field was replaced without going through the setter.
                    foreach (VertexBuffer vb in vertsPositionNormalVBs)
                    {
                        gs = vb.Lock(0, 0, LockFlags.None);
                        gs.Seek(0, System.IO.SeekOrigin.Begin);
                        gs.WriteRange(this.vertsPositionNormal);
                        vb.Unlock();
                        gs.Dispose();
                    }
                    // The second buffers are uploaded only when the second array exists, and they
                    // need to have been created by Set_vertsPositionNormal2.
                    if (vertsPositionNormal2 != null)
                    {
                        foreach (VertexBuffer vb in vertsPositionNormalVBs2)
                        {
                            gs = vb.Lock(0, 0, LockFlags.None);
                            gs.Seek(0, System.IO.SeekOrigin.Begin);
                            gs.WriteRange(this.vertsPositionNormal2);
                            vb.Unlock();
                            gs.Dispose();
                        }
                    }
                }
                else if (this.vertsPositionNormalTextured != null)
                {
                    foreach (VertexBuffer vb in vertsPositionNormalTexturedVBs)
                    {
                        gs = vb.Lock(0, 0, LockFlags.None);
                        gs.Seek(0, System.IO.SeekOrigin.Begin);
                        gs.WriteRange(this.vertsPositionNormalTextured);
                        vb.Unlock();
                        gs.Dispose();
                    }
                    if (vertsPositionNormalTextured2 != null)
                    {
                        foreach (VertexBuffer vb in vertsPositionNormalTexturedVBs2)
                        {
                            gs = vb.Lock(0, 0, LockFlags.None);
                            gs.Seek(0, System.IO.SeekOrigin.Begin);
                            gs.WriteRange(this.vertsPositionNormalTextured2);
                            vb.Unlock();
                            gs.Dispose();
                        }
                    }
                }
                else if (this.vertsPositionNormalColored != null)
                {
                    foreach (VertexBuffer vb in vertsPositionNormalColoredVBs)
                    {
                        gs = vb.Lock(0, 0, LockFlags.None);
                        gs.Seek(0, System.IO.SeekOrigin.Begin);
                        gs.WriteRange(this.vertsPositionNormalColored);
                        vb.Unlock();
                        gs.Dispose();
                    }
                    if (vertsPositionNormalColored2 != null)
                    {
                        foreach (VertexBuffer vb in vertsPositionNormalColoredVBs2)
                        {
                            gs = vb.Lock(0, 0, LockFlags.None);
                            gs.Seek(0, System.IO.SeekOrigin.Begin);
                            gs.WriteRange(this.vertsPositionNormalColored2);
                            vb.Unlock();
                            gs.Dispose();
                        }
                    }
                }
                else if (this.vertsPositionNormalColoredTextured != null)
                {
                    foreach (VertexBuffer vb in vertsPositionNormalColoredTexturedVBs)
                    {
                        gs = vb.Lock(0, 0, LockFlags.None);
                        gs.Seek(0, System.IO.SeekOrigin.Begin);
                        gs.WriteRange(this.vertsPositionNormalColoredTextured);
                        vb.Unlock();
                        gs.Dispose();
                    }
                    if (vertsPositionNormalColoredTextured2 != null)
                    {
                        foreach (VertexBuffer vb in vertsPositionNormalColoredTexturedVBs2)
                        {
                            gs = vb.Lock(0, 0, LockFlags.None);
                            gs.Seek(0, System.IO.SeekOrigin.Begin);
                            gs.WriteRange(this.vertsPositionNormalColoredTextured2);
                            vb.Unlock();
                            gs.Dispose();
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Does nothing unless a mesh is loaded. It binds this container to character and, if any
		/// material is transparent, sets the Character's flag; it never clears that flag.
		/// </summary>
		public void CreateShadowObject(Character character)
		{
			if (MeshData != null && MeshData.Mesh != null)
			{
				this.character = character;

                if (this.hasTransparentMaterial)
                {
                    character.hasTransparentMaterial = true;
                }
			}
		}

        /// <summary>
        /// Binds the Character only if none is set yet, so an existing binding is never replaced.
        /// </summary>
        public void UpdateMesh(Character character)
        {
            if (this.character == null)
            {
                this.character = character;
            }
        }

        public void RenderShadow(SlimDX.Direct3D9.Device device, Matrix matWorld)
        {
        }

        public void ResetMesh()
        {
        }

        /// <summary>
        /// Releases everything this container owns: each setter called with null and false disposes
        /// its buffers and drops its arrays, then the textures and the D3D mesh are disposed, and
        /// the loops at the end release any buffer still present. Texture bundles are not released
        /// here, and textures or a mesh shared with clones are disposed for them too.
        /// </summary>
        public void Dispose()
        {
            this.Set_vertsPositionNormalTextured(null, false);
            this.Set_vertsPositionNormal(null, false);
            this.Set_vertsPositionNormalColored(null, false);
            this.Set_vertsPositionNormalColoredTextured(null, false);

            this.Set_vertsPositionNormalTextured2(null, false);
            this.Set_vertsPositionNormal2(null, false);
            this.Set_vertsPositionNormalColored2(null, false);
            this.Set_vertsPositionNormalColoredTextured2(null, false);

            // The face arrays are set to null before the front-index setters run, so those setters
            // only release buffers and never fill them.
            this.Set_faceIndicesShort(null);
            this.Set_frontFaceIndicesShort(null, false);
            this.Set_backFaceIndicesShort(null);

            this.Set_faceIndicesInt(null);
            this.Set_frontFaceIndicesInt((int[])null, false);
            this.Set_backFaceIndicesInt(null);

            this.backFaceStates = null;
            this.attrTable = null;

            if (meshTextures != null)
            {
                foreach (Texture texture in meshTextures)
                {
                    if (texture != null)
                    {
                        texture.Dispose();
                    }
                }
                meshTextures = null;
            }

            // The mesh behind MeshData is disposed, and Clone hands that same MeshData to its
            // clones.
            if (MeshData != null && MeshData.Mesh != null)
            {
                MeshData.Mesh.Dispose();
            }

            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalTexturedVBs[i] != null)
                {
                    vertsPositionNormalTexturedVBs[i].Dispose();
                    vertsPositionNormalTexturedVBs[i] = null;
                }
            }


            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalVBs[i] != null)
                {
                    vertsPositionNormalVBs[i].Dispose();
                    vertsPositionNormalVBs[i] = null;
                }
            }

            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalColoredVBs[i] != null)
                {
                    vertsPositionNormalColoredVBs[i].Dispose();
                    vertsPositionNormalColoredVBs[i] = null;
                }
            }

            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (vertsPositionNormalColoredTexturedVBs[i] != null)
                {
                    vertsPositionNormalColoredTexturedVBs[i].Dispose();
                    vertsPositionNormalColoredTexturedVBs[i] = null;
                }
            }

            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (frontFaceIndicesShortIBs[i] != null)
                {
                    frontFaceIndicesShortIBs[i].Dispose();
                    frontFaceIndicesShortIBs[i] = null;
                }
            }

            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (frontFaceIndicesShortIBs2[i] != null)
                {
                    frontFaceIndicesShortIBs2[i].Dispose();
                    frontFaceIndicesShortIBs2[i] = null;
                }
            }

            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (frontFaceIndicesIntIBs[i] != null)
                {
                    frontFaceIndicesIntIBs[i].Dispose();
                    frontFaceIndicesIntIBs[i] = null;
                }
            }

            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (frontFaceIndicesIntIBs2[i] != null)
                {
                    frontFaceIndicesIntIBs2[i].Dispose();
                    frontFaceIndicesIntIBs2[i] = null;
                }
            }

            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (backFaceIndicesShortIBs[i] != null)
                {
                    backFaceIndicesShortIBs[i].Dispose();
                    backFaceIndicesShortIBs[i] = null;
                }
            }

            for (int i = 0; i < NUMDEVICES; i++)
            {
                if (backFaceIndicesIntIBs[i] != null)
                {
                    backFaceIndicesIntIBs[i].Dispose();
                    backFaceIndicesIntIBs[i] = null;
                }
            }
        }
	}
}
