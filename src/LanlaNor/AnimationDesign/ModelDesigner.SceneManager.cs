/*
 * Saves and loads the model designer's scene files. SaveScene writes a header, one ObjectInfo
 * chunk per character, then the lights, the viewport layout and the background images. LoadScene
 * reads these back in the same order. It builds the objects but keeps the lights, layout and
 * images on the SceneManager until ApplyLights, ApplyBackgroundImages and ApplyViewportLayout put
 * them into effect. Objects are built in two passes: plain mesh and spline objects first, then
 * instances, which find their sources by name. The sceneMaterials table numbers shared materials
 * on save and uses those numbers to share them again on load.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;

using LanlaNor.FileManager;
using LanlaNor.FileManagerTwoPointThree;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Writes and reads the designer's native scene file: a header (format name, version and
        /// object count) followed by one ObjectInfo chunk per object, then (from version 2) the
        /// graphic window's lights and (from version 3) the viewport layout and the viewport
        /// background images (Save BG image in scene file; none written without it).
        /// </summary>
        private partial class SceneManager
        {
            /// <summary>
            /// LoadScene compares the file's first string with this one exactly, and any other
            /// value makes it throw InvalidDataException.
            /// </summary>
            public const string SceneFileHeader = "LanlaNor Model Scene";
            /// <summary>
            /// SaveScene always writes every section up to this version. LoadScene refuses higher
            /// versions and skips the sections a lower one lacks: a version-1 file leaves numLights
            /// at 0 and viewportLayout unset.
            /// </summary>
            public const int SceneFileVersion = 3;
            // Each light: its type, direction, position, three colours and seven numbers, 4 bytes each.
            const int LightRecordSize = 17 * 4;

            /// <summary>The number of lights the file read held, and their records.</summary>
            public int numLights;
            /// <summary>
            /// Raw light bytes, kept undecoded until ApplyLights. The empty start value lets
            /// ApplyLights run on a file without lights. Each record is 17 fields: one type int,
            /// six floats, three ARGB ints and seven floats. At 4 bytes each that is 68 bytes, so
            /// three lights take 204 bytes.
            /// </summary>
            private byte[] lightRecords = new byte[0];
            /// <summary>The viewport layout the file read held; null when it has none.</summary>
            public AnimationDesignGraphicWindow.ViewportLayout viewportLayout;
            /// <summary>The viewport background images the file read held, in ViewPortBackgroundImageSet.All order; null when it has none.</summary>
            public ViewPortBackgroundImage[] backgroundImages;
            /// <summary>The scene's materials and their numbers in the file: saving gives each material its number, reading keeps the first material made for each number.</summary>
            private Hashtable sceneMaterials = new Hashtable();

            /// <summary>
            /// The designer gives access to the graphic window, main form, scene explorer and
            /// background-image manager that saving and the Apply methods use.
            /// </summary>
            public SceneManager(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
            }

            /// <summary>
            /// Writes the characters to fileName. Texture and background image files are put in
            /// the scene file's folder. ignoreSubdivisionLevel saves every object at its cage level.
            /// </summary>
            public void SaveScene(string fileName, ArrayList characters, bool ignoreSubdivisionLevel)
            {
                // The scene file's folder, which ObjectInfo.Write passes on when it builds each
                // object's model record.
                this.destFilePath = Path.GetDirectoryName(Path.GetFullPath(fileName));
                // The objects' groups are those of the Object Groups tree.
                ((SceneExplorerControlDerived)modelDesigner.sceneExplorerControl).StoreObjectGroups();
                // FileMode.Create replaces any existing file of that name.
                using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // The object count written here must equal the number of ObjectInfo chunks,
                    // because LoadScene reads exactly that many before the light section.
                    FileUtil.WriteString(SceneFileHeader, writer);
                    writer.Write(SceneFileVersion);
                    writer.Write(characters.Count);
                    foreach (CharacterHolder character in characters)
                    {
                        // Each record is built with the full character list as well as its own
                        // character.
                        ObjectInfo objectInfo = new ObjectInfo(this, character, characters, ignoreSubdivisionLevel);
                        objectInfo.Write(writer);
                    }
                    // The light fields are written in the order ApplyLights reads them, 68 bytes
                    // per light (LightRecordSize). Changing the order or adding a field breaks
                    // reading of every later section.
                    AbstractGraphicWindow.LightObject[] lights = modelDesigner.graphicWindow.lights;
                    writer.Write(lights.Length);
                    foreach (AbstractGraphicWindow.LightObject light in lights)
                    {
                        writer.Write((int)light.Type);
                        foreach (float value in new float[] { light.Direction.X, light.Direction.Y, light.Direction.Z, light.Position.X, light.Position.Y, light.Position.Z })
                        {
                            writer.Write(value);
                        }
                        // Colours are stored as 32-bit ARGB ints and turned back into colours with
                        // Color.FromArgb.
                        writer.Write(light.Diffuse.ToArgb());
                        writer.Write(light.Ambient.ToArgb());
                        writer.Write(light.Specular.ToArgb());
                        foreach (float value in new float[] { light.Attenuation0, light.Attenuation1, light.Attenuation2, light.Falloff, light.InnerConeAngle, light.OuterConeAngle, light.Range })
                        {
                            writer.Write(value);
                        }
                    }
                    AnimationDesignForm form = modelDesigner.mainForm;
                    // Layout section: layout index, selected viewport, then the multi-window flag
                    // as a one-byte bool, read back as ReadInt32, ReadInt32 and ReadBoolean.
                    writer.Write(form.viewPortLayoutIndex);
                    writer.Write(modelDesigner.graphicWindow.SelectedPresentTargetIndex);
                    writer.Write(modelDesigner.graphicWindow.isInMultyWindowDisplay);
                    // The pane arrays go out in a fixed order with no length prefix. The reader
                    // fills a new ViewportLayout's arrays in the same order, as many panes as each
                    // array holds, so the lengths on both sides must agree.
                    foreach (int[] panes in new int[][] { form.viewPortLayout_Four, form.viewPortLayout_ThreeTop, form.viewPortLayout_ThreeBottom, form.viewPortLayout_ThreeLeft,
                        form.viewPortLayout_ThreeRight, form.viewPortLayout_TwoHorizontal, form.viewPortLayout_TwoVertical, form.viewPortLayout_One })
                    {
                        foreach (int pane in panes)
                        {
                            writer.Write(pane);
                        }
                    }
                    // When background images are not saved with the file, a count of 0 is written.
                    // LoadScene then leaves backgroundImages unset and ApplyBackgroundImages keeps
                    // the current images.
                    ViewPortBackgroundImage[] images = AnimationDesignGraphicWindow.SaveBGImageWithFile ? modelDesigner.backGroundImageManager.viewPortBackgroundImageSet.All : new ViewPortBackgroundImage[0];
                    writer.Write(images.Length);
                    foreach (ViewPortBackgroundImage image in images)
                    {
                        // Every slot gets a presence flag, null ones included, so each image keeps
                        // its index and lands in the same viewport when read.
                        writer.Write(image != null);
                        if (image != null)
                        {
                            writer.Write(image.visible);
                            writer.Write(image.renderInFront);
                            writer.Write(image.flipHorizotal);
                            writer.Write(image.flipVertical);
                            foreach (float value in new float[] { image.opacity, image.vPos.X, image.vPos.Y, image.vPos.Z, image.vScale.X, image.vScale.Y, image.vScale.Z, image.scale, image.rotationAngle })
                            {
                                writer.Write(value);
                            }
                            // each picture with its image file's bytes
                            writer.Write(image.imgContents.Count);
                            // Each picture is written as original file name, image set name,
                            // colour, position, scale, then the length-prefixed file bytes.
                            foreach (BaseCharacterHolder.ViewBackgroundImage content in image.imgContents)
                            {
                                // A picture without file bytes is written with length 0, and the
                                // reader drops pictures with no bytes.
                                byte[] bytes = content.fileBytes ?? new byte[0];
                                // Null names are written as empty strings, which the reader turns
                                // back into null.
                                writer.Write(content.fileNameOriginal ?? string.Empty);
                                writer.Write(content.imageSetNameOnSource ?? string.Empty);
                                writer.Write(content.color);
                                foreach (float value in new float[] { content.vPos.X, content.vPos.Y, content.vPos.Z, content.vScale.X, content.vScale.Y, content.vScale.Z })
                                {
                                    writer.Write(value);
                                }
                                writer.Write(bytes.Length);
                                writer.Write(bytes);
                            }
                        }
                    }
                    // Pushes buffered data to the file before the writer and stream are disposed.
                    writer.Flush();
                }
            }

            /// <summary>
            /// Reads fileName and builds its objects (not yet added to the scene). Instances are
            /// linked to their sources by name, among the objects read and, when merging, the
            /// objects already in the scene.
            /// </summary>
            public ArrayList LoadScene(string fileName, bool newScene)
            {
                // Stored for the ObjectInfo read constructor, which copies it.
                this.newScene = newScene;
                this.destFilePath = Path.GetDirectoryName(Path.GetFullPath(fileName));
                ArrayList objectInfos = new ArrayList();
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    // The header and version are read with FileUtil, the same helpers
                    // ObjectInfo.Read uses on this stream.
                    string header = FileUtil.ReadString(stream);
                    if (header != SceneFileHeader)
                    {
                        throw new InvalidDataException("Not a scene file: " + fileName);
                    }
                    int version = FileUtil.ReadInt(stream);
                    // Only newer versions are refused; older files read with their missing
                    // sections skipped.
                    if (version > SceneFileVersion)
                    {
                        throw new InvalidDataException("The scene file was written by a newer version (" + version + ").");
                    }
                    // Each ObjectInfo.Read consumes its whole chunk, so the next record starts
                    // right after it.
                    int count = FileUtil.ReadInt(stream);
                    for (int i = 0; i < count; i++)
                    {
                        ObjectInfo objectInfo = new ObjectInfo(this);
                        objectInfo.Read(stream);
                        objectInfos.Add(objectInfo);
                    }
                    // Lights are kept as raw bytes here and decoded only when ApplyLights is
                    // called.
                    if (version >= 2)
                    {
                        this.numLights = FileUtil.ReadInt(stream);
                        this.lightRecords = new BinaryReader(stream).ReadBytes(this.numLights * LightRecordSize);
                    }
                    if (version >= 3)
                    {
                        // From version 3 the layout and background images follow. They are read
                        // with a BinaryReader directly on the same stream, continuing where the
                        // light bytes ended.
                        BinaryReader reader = new BinaryReader(stream);
                        AnimationDesignGraphicWindow.ViewportLayout layout = new AnimationDesignGraphicWindow.ViewportLayout();
                        layout.layoutIndex = reader.ReadInt32();
                        layout.selectedViewport = reader.ReadInt32();
                        layout.multyViewPort = reader.ReadBoolean();
                        // The pane values are written into the layout's own arrays in place. Their
                        // lengths decide how many ints are read for each.
                        foreach (int[] panes in new int[][] { layout.viewPortLayout_Four, layout.viewPortLayout_ThreeTop, layout.viewPortLayout_ThreeBottom, layout.viewPortLayout_ThreeLeft,
                            layout.viewPortLayout_ThreeRight, layout.viewPortLayout_TwoHorizontal, layout.viewPortLayout_TwoVertical, layout.viewPortLayout_One })
                        {
                            for (int i = 0; i < panes.Length; i++)
                            {
                                panes[i] = reader.ReadInt32();
                            }
                        }
                        this.viewportLayout = layout;
                        int numImages = reader.ReadInt32();
                        // The array is made only for a positive count, so a file written without
                        // background images does not set backgroundImages.
                        if (numImages > 0)
                        {
                            this.backgroundImages = new ViewPortBackgroundImage[numImages];
                        }
                        for (int i = 0; i < numImages; i++)
                        {
                            // A false flag means an empty slot, and its entry stays null.
                            if (!reader.ReadBoolean())
                            {
                                continue;
                            }
                            ViewPortBackgroundImage image = new ViewPortBackgroundImage();
                            image.visible = reader.ReadBoolean();
                            image.renderInFront = reader.ReadBoolean();
                            image.flipHorizotal = reader.ReadBoolean();
                            image.flipVertical = reader.ReadBoolean();
                            image.opacity = reader.ReadSingle();
                            image.vPos = new SlimDX.Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                            image.vScale = new SlimDX.Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                            image.scale = reader.ReadSingle();
                            image.rotationAngle = reader.ReadSingle();
                            int numContents = reader.ReadInt32();
                            for (int j = 0; j < numContents; j++)
                            {
                                string fileNameOriginal = reader.ReadString();
                                string imageSetNameOnSource = reader.ReadString();
                                int color = reader.ReadInt32();
                                SlimDX.Vector3 vPos = new SlimDX.Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                                SlimDX.Vector3 vScale = new SlimDX.Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                                // The file bytes are length-prefixed, matching the
                                // length-then-bytes pair SaveScene writes.
                                byte[] bytes = reader.ReadBytes(reader.ReadInt32());
                                // With no bytes, or when no texture could be made from them, the
                                // picture is dropped.
                                DeviceTextureBundle textureBundle = bytes.Length > 0 ? DeviceTextureBundle.Create(new MemoryStream(bytes), modelDesigner.graphicWindow) : null;
                                if (textureBundle == null)
                                {
                                    continue;
                                }
                                // The picture gets the texture and a temporary texture file
                                // written from the same bytes. Empty names become null again,
                                // mirroring the save.
                                BaseCharacterHolder.ViewBackgroundImage content = new BaseCharacterHolder.ViewBackgroundImage(textureBundle, AnimationStorer.WriteTemperaryTextureFile(bytes),
                                    fileNameOriginal != string.Empty ? fileNameOriginal : null, imageSetNameOnSource != string.Empty ? imageSetNameOnSource : null);
                                content.color = color;
                                content.vPos = vPos;
                                content.vScale = vScale;
                                image.imgContents.Add(content);
                            }
                            // Stored at index i so the slot order matches
                            // ViewPortBackgroundImageSet.All on save.
                            this.backgroundImages[i] = image;
                        }
                    }
                }

                // First pass: only records that build a plain object are added, so sources exist
                // before any instance is made.
                ArrayList characters = new ArrayList();
                foreach (ObjectInfo objectInfo in objectInfos)
                {
                    CharacterHolder character = objectInfo.CreateCharacterHolder();
                    if (character != null)
                    {
                        characters.Add(character);
                    }
                }
                // Instances come after all sources exist.
                ArrayList sources = new ArrayList(characters);
                // When merging, the existing scene objects are also searched. They come after the
                // objects just read, so a name match in CreateInstance prefers the read object.
                if (!newScene)
                {
                    sources.AddRange(modelDesigner.meshSplineCharacters);
                }
                // Second pass: every record is asked for an instance. Records that are no
                // instance, or whose source is not found, add nothing.
                foreach (ObjectInfo objectInfo in objectInfos)
                {
                    CharacterHolder instance = objectInfo.CreateInstance(sources, objectInfos);
                    if (instance != null)
                    {
                        characters.Add(instance);
                    }
                }
                // The list holds the plain objects in file order, followed by the instances in
                // file order.
                return characters;
            }

            /// <summary>Gives the graphic window's lights the settings of the lights the file held, in order.</summary>
            public void ApplyLights()
            {
                // Only the first min(numLights, lights.Count) lights are updated. For example,
                // with three lights in the file and two in the window, the third record is never
                // read, and with more window lights than records the extra ones keep their
                // settings.
                ArrayList lights = modelDesigner.graphicWindow.RetrieveLights();
                // Records are read one after another. Each loop reads exactly 68 bytes, so record
                // i starts at byte i × 68.
                BinaryReader reader = new BinaryReader(new MemoryStream(this.lightRecords));
                for (int i = 0; i < this.numLights && i < lights.Count; i++)
                {
                    AbstractGraphicWindow.LightObject light = (AbstractGraphicWindow.LightObject)lights[i];
                    // The field order mirrors the light loop in SaveScene.
                    light.Type = (SlimDX.Direct3D9.LightType)reader.ReadInt32();
                    light.Direction = new SlimDX.Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                    light.Position = new SlimDX.Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                    light.Diffuse = System.Drawing.Color.FromArgb(reader.ReadInt32());
                    light.Ambient = System.Drawing.Color.FromArgb(reader.ReadInt32());
                    light.Specular = System.Drawing.Color.FromArgb(reader.ReadInt32());
                    light.Attenuation0 = reader.ReadSingle();
                    light.Attenuation1 = reader.ReadSingle();
                    light.Attenuation2 = reader.ReadSingle();
                    light.Falloff = reader.ReadSingle();
                    light.InnerConeAngle = reader.ReadSingle();
                    light.OuterConeAngle = reader.ReadSingle();
                    light.Range = reader.ReadSingle();
                }
                // Hands the edited list back so the window puts the settings into effect.
                modelDesigner.graphicWindow.ApplyLights(lights);
            }

            /// <summary>The viewport background images the file held replace the viewports' ones; a file without any leaves them.</summary>
            public void ApplyBackgroundImages()
            {
                // Slots 0 to 6 map in order to Front, Back, Right, Left, Top, Bottom and Custom.
                // The whole set is replaced, so a slot that was empty in the file leaves that
                // viewport with no image.
                if (this.backgroundImages != null)
                {
                    BackGroundImageManager.ViewPortBackgroundImageSet set = new BackGroundImageManager.ViewPortBackgroundImageSet();
                    set.backgroundImage_Front = this.backgroundImages[0];
                    set.backgroundImage_Back = this.backgroundImages[1];
                    set.backgroundImage_Right = this.backgroundImages[2];
                    set.backgroundImage_Left = this.backgroundImages[3];
                    set.backgroundImage_Top = this.backgroundImages[4];
                    set.backgroundImage_Bottom = this.backgroundImages[5];
                    set.backgroundImage_Custom = this.backgroundImages[6];
                    modelDesigner.backGroundImageManager.viewPortBackgroundImageSet = set;
                }
            }

            /// <summary>Puts the viewport layout the file held into effect, as the preferences' layout is at start.</summary>
            public void ApplyViewportLayout()
            {
                // A file without a layout section leaves the current layout in effect.
                if (this.viewportLayout != null)
                {
                    // The layout goes into the window's static setting first, then the window
                    // applies it.
                    AnimationDesignGraphicWindow.viewportLayout = this.viewportLayout;
                    modelDesigner.graphicWindow.ApplyViewportLayout();
                }
            }

            /// <summary>
            /// One object of the scene file: its name, its model record (BinaryFormatter, gzip),
            /// its components as ModelComponentInfo chunks and its materials' numbers in the scene.
            /// </summary>
            private partial class ObjectInfo
            {
                public string objectName;
                public ModelInfo modelInfo;
                /// <summary>
                /// On save, this is the object being written. On read, it is set to the object
                /// CreateCharacterHolder built, which lets CreateInstance find the record of an
                /// instance's source.
                /// </summary>
                private CharacterHolder character;
                private bool ignoreSubdivisionLevel;
                /// <summary>The number in the scene of each material of the record's table (-1: the shared default); null when the file has none.</summary>
                private int[] materialNumbers;

                protected override ushort chunkCode
                {
                    get { return 20816; }
                }

                /// <summary>Record to read.</summary>
                public ObjectInfo(SceneManager sceneManager)
                {
                    this.sceneManager = sceneManager;
                    // Copied from the manager, which LoadScene sets before any record is read.
                    this.newScene = sceneManager.newScene;
                }

                /// <summary>Record of character, saved together with characters.</summary>
                public ObjectInfo(SceneManager sceneManager, CharacterHolder character, ArrayList characters, bool ignoreSubdivisionLevel)
                {
                    this.sceneManager = sceneManager;
                    this.character = character;
                    this.characters = characters;
                    this.objectName = character.name;
                    this.ignoreSubdivisionLevel = ignoreSubdivisionLevel;
                }

                public override void Write(BinaryWriter writer)
                {
                    // Builds the model record of the character, passing the scene folder and
                    // whether subdivision levels are ignored.
                    ModelInfo info = CreateCharacterHolderModelInfo(this.character, this.sceneManager.destFilePath, this.ignoreSubdivisionLevel);
                    // Object groups are kept by name; the group objects themselves stay in the scene.
                    ArrayList groupNames = new ArrayList();
                    // Groups are stored as their ToString names. GroupHolder turns each name back
                    // into a new GeneralGroup on read.
                    if (info.modelCommonInfo.groups != null)
                    {
                        foreach (object group in info.modelCommonInfo.groups)
                        {
                            groupNames.Add(group.ToString());
                        }
                    }
                    info.modelCommonInfo.groups = groupNames;
                    // The components are taken out of the record, so the serialized blob holds
                    // none. They are written after it as their own chunks.
                    ModelComponentInfo[] componentInfos = info.componentInfoTable != null ? info.componentInfoTable.componentInfos : null;
                    info.componentInfoTable = null;

                    // The chunk head comes first and FinshChunkWriting closes the chunk after the
                    // material section.
                    WriteChunkHead(writer);
                    FileUtil.WriteString(this.objectName, writer);
                    byte[] bytes;
                    using (MemoryStream memory = new MemoryStream())
                    {
                        // The gzip stream leaves the memory stream open. It is disposed first to
                        // flush all compressed data before ToArray copies it.
                        using (GZipStream zip = new GZipStream(memory, CompressionMode.Compress, true))
                        {
                            new BinaryFormatter().Serialize(zip, info);
                        }
                        bytes = memory.ToArray();
                    }
                    // The compressed record is length-prefixed so Read knows how many bytes to
                    // gather.
                    writer.Write(bytes.Length);
                    writer.Write(bytes);
                    // -1 marks a record without a component table, and 0 an empty one. Read turns
                    // both into a table, with a null array for -1.
                    writer.Write(componentInfos == null ? -1 : componentInfos.Length);
                    if (componentInfos != null)
                    {
                        foreach (ModelComponentInfo componentInfo in componentInfos)
                        {
                            componentInfo.Write(writer);
                        }
                    }
                    // An optional trailing section: each material of the table by its number in the scene, so that objects that share one share it again when read.
                    int numMaterials = info.skinMaterialInfoTable.skinMaterialInfos != null ? info.skinMaterialInfoTable.skinMaterialInfos.Length : 0;
                    // A count of 0 still writes the section, and the reader then makes an empty
                    // number array.
                    writer.Write(numMaterials);
                    // The i-th used material is taken as the i-th entry of the record's material
                    // table.
                    ArrayList usedMaterials = numMaterials > 0 ? this.character.GetUsedMaterialList() : null;
                    for (int i = 0; i < numMaterials; i++)
                    {
                        SkinMaterial material = (SkinMaterial)usedMaterials[i];
                        // A material gets the next free number the first time any object uses it.
                        // For example, object A with DefaultMaterial and M1 gives them 0 and 1,
                        // and object B with M1 and M2 reuses 1 and gives M2 the number 2.
                        if (!this.sceneManager.sceneMaterials.ContainsKey(material))
                        {
                            this.sceneManager.sceneMaterials[material] = this.sceneManager.sceneMaterials.Count;
                        }
                        // The default material is written as -1 even though it took a number, so
                        // the written numbers can skip values, as with A's -1 and 1.
                        writer.Write(material == SkinMaterial.DefaultMaterial ? -1 : (int)this.sceneManager.sceneMaterials[material]);
                    }
                    FinshChunkWriting(writer);
                }

                public override void Read(Stream stream)
                {
                    // The chunk head gives the start position and chunk length that the material
                    // section test below uses.
                    ReadChunkHead(stream);
                    this.objectName = FileUtil.ReadString(stream);
                    int length = FileUtil.ReadInt(stream);
                    byte[] bytes = new byte[length];
                    int offset = 0;
                    // Stream.Read may return fewer bytes than asked, so it loops until the record
                    // is complete. A return of 0 means the file ended early.
                    while (offset < length)
                    {
                        int read = stream.Read(bytes, offset, length - offset);
                        if (read <= 0)
                        {
                            throw new EndOfStreamException();
                        }
                        offset += read;
                    }
                    using (MemoryStream memory = new MemoryStream(bytes))
                    using (GZipStream zip = new GZipStream(memory, CompressionMode.Decompress))
                    {
                        // The record comes back without components, which SaveScene removed before
                        // serializing.
                        this.modelInfo = (ModelInfo)new BinaryFormatter().Deserialize(zip);
                    }
                    int count = FileUtil.ReadInt(stream);
                    // A table is always created, so later code can use it even when the file held
                    // -1.
                    this.modelInfo.componentInfoTable = new ModelComponentInfoTable();
                    if (count >= 0)
                    {
                        this.modelInfo.componentInfoTable.componentInfos = new ModelComponentInfo[count];
                        for (int i = 0; i < count; i++)
                        {
                            ModelComponentInfo componentInfo = new ModelComponentInfo();
                            componentInfo.Read(stream);
                            this.modelInfo.componentInfoTable.componentInfos[i] = componentInfo;
                        }
                    }
                    // The trailing material section is read only while the stream is still inside
                    // this chunk. A record that ends right after its components leaves
                    // materialNumbers null.
                    if (stream.Position < this.readerStartPos - 2 + this.chungLength)
                    {
                        this.materialNumbers = new int[FileUtil.ReadInt(stream)];
                        for (int i = 0; i < this.materialNumbers.Length; i++)
                        {
                            this.materialNumbers[i] = FileUtil.ReadInt(stream);
                        }
                    }
                    // Closes the chunk so the next record is read from the right place.
                    FinishChunkReading(stream);
                }

                /// <summary>
                /// Builds the mesh or spline object of this record; null for cameras, guide lines,
                /// instances and lattices, which this loader leaves out.
                /// </summary>
                public CharacterHolder CreateCharacterHolder()
                {
                    // Instances are built later by CreateInstance, once their sources exist. A
                    // record counts as a lattice whenever it holds lattice data.
                    if (this.modelInfo.modelCameraInfo.isCamera || this.modelInfo.modelGuidLineInfo.isGuidLineObject ||
                        this.modelInfo.modelInstanceInfo.isInstance || this.modelInfo.modelLatticeInfo != null)
                    {
                        return null;
                    }
                    // The object is built under the name read from the file.
                    CharacterHolder created = CreateCharacterHodlerFromModelInfo(this.modelInfo, this.objectName);
                    created.hidden_XXX = this.modelInfo.modelMiscInfo.hidden;
                    created.freezed = this.modelInfo.modelMiscInfo.freezed;
                    created.groupHolder = this.GroupHolder();
                    created.hierarchyPath = this.modelInfo.modelCommonInfo.hierarchyPath;
                    // The reader makes each object's materials anew: one that objects shared is the
                    // first made for its number (the shared default itself), in the list, the polygons
                    // and the components' used lists at every subdivision level.
                    Hashtable shared = new Hashtable();
                    // On load, sceneMaterials maps numbers to materials, and a number not yet
                    // present looks up as null. For example, with numbers [-1, 0] on the first
                    // object, entry 0 becomes DefaultMaterial and entry 1 is recorded as number 0.
                    // A later object with number 0 then has its own copy replaced by that first
                    // material.
                    for (int i = 0; this.materialNumbers != null && i < this.materialNumbers.Length; i++)
                    {
                        SkinMaterial read = (SkinMaterial)created.GetMaterialList()[i];
                        SkinMaterial material = this.materialNumbers[i] < 0 ? SkinMaterial.DefaultMaterial : (SkinMaterial)this.sceneManager.sceneMaterials[this.materialNumbers[i]];
                        if (material == null)
                        {
                            this.sceneManager.sceneMaterials[this.materialNumbers[i]] = read;
                        }
                        else
                        {
                            // The copy-to-shared map is applied below to polygons and
                            // used-material lists, which still hold the copies.
                            shared[read] = material;
                            created.GetMaterialList()[i] = material;
                        }
                    }
                    foreach (Component top in created.components)
                    {
                        // Each component's base mesh and every subdivision level below it are
                        // walked, so all levels point to the same shared materials.
                        for (BaseComponent c = top.baseMeshComponent; c != null; c = c.subdivisionComponent)
                        {
                            foreach (BasePolygon p in c.ar_Polys)
                            {
                                if (p != null && p.skinMaterial != null && shared.ContainsKey(p.skinMaterial))
                                {
                                    p.skinMaterial = (SkinMaterial)shared[p.skinMaterial];
                                }
                            }
                            for (int i = 0; i < c.skinMaterialsUsed.Count; i++)
                            {
                                if (shared.ContainsKey(c.skinMaterialsUsed[i]))
                                {
                                    c.skinMaterialsUsed[i] = shared[c.skinMaterialsUsed[i]];
                                }
                            }
                        }
                    }
                    // The reader computes the bounds of component-less models only; the object list shows them.
                    created.ComputeProfileData();
                    // Kept so CreateInstance can tell which record built an instance's source.
                    this.character = created;
                    return created;
                }

                /// <summary>
                /// Builds the instance of this record from its source among sources (matched by
                /// name), with its saved placement and size; null when this is no instance or its
                /// source is missing. records are the file's records, each with the object it built.
                /// </summary>
                public CharacterHolder CreateInstance(ArrayList sources, ArrayList records)
                {
                    // Only instance records build anything here, and CreateCharacterHolder left
                    // them out.
                    if (!this.modelInfo.modelInstanceInfo.isInstance)
                    {
                        return null;
                    }
                    ModelInstanceInfo info = this.modelInfo.modelInstanceInfo;
                    CharacterHolder source = null;
                    // The first object named as the source wins. Read objects come before existing
                    // scene objects in the list.
                    foreach (CharacterHolder ch in sources)
                    {
                        if (ch.name == info.instanceSourceObjectName)
                        {
                            source = ch;
                            break;
                        }
                    }
                    if (source == null)
                    {
                        return null;
                    }
                    // The instance is made from the found source, then given the saved matrix and
                    // placement fields below.
                    CharacterHolder instance = source.CreateInstance(true);
                    instance.instanceBaseMatrix = new SlimDX.Matrix
                    {
                        M11 = info.InstanceMatrixM11, M12 = info.InstanceMatrixM12, M13 = info.InstanceMatrixM13, M14 = info.InstanceMatrixM14,
                        M21 = info.InstanceMatrixM21, M22 = info.InstanceMatrixM22, M23 = info.InstanceMatrixM23, M24 = info.InstanceMatrixM24,
                        M31 = info.InstanceMatrixM31, M32 = info.InstanceMatrixM32, M33 = info.InstanceMatrixM33, M34 = info.InstanceMatrixM34,
                        M41 = info.InstanceMatrixM41, M42 = info.InstanceMatrixM42, M43 = info.InstanceMatrixM43, M44 = info.InstanceMatrixM44
                    };
                    // The saved scale is used when the source did not come from this file, because
                    // then no record below matches.
                    instance.vInstanceScale = info.vInstanceScale;
                    // The source's reading moves a scale of its saved matrix into its vScale, which
                    // the instance takes on (its matrix the instance does not): its own scale takes
                    // that back, so that it stands as large as it was saved.
                    foreach (ObjectInfo record in records)
                    {
                        if (record.character == source)
                        {
                            ModelMiscInfo saved = record.modelInfo.modelMiscInfo;
                            // For example, an instance scale of 1.5, a saved source scale of 2 and
                            // a source vScale of 4 after reading gives 1.5 × 2 / 4 = 0.75.
                            instance.vInstanceScale = new SlimDX.Vector3(info.vInstanceScale.X * saved.ModelScaleX / source.character.vScale.X,
                                info.vInstanceScale.Y * saved.ModelScaleY / source.character.vScale.Y, info.vInstanceScale.Z * saved.ModelScaleZ / source.character.vScale.Z);
                        }
                    }
                    instance.instanceFlipX = info.instanceFlipX;
                    instance.instanceFlipY = info.instanceFlipY;
                    instance.instanceFlipZ = info.instanceFlipZ;
                    // a mirror instance: the record holds a plane normal only when it has one
                    if (info.mirrorPlaneNormal != SlimDX.Vector3.Zero)
                    {
                        instance.mirrorPlaneNormal = new ReferenceVector3(info.mirrorPlaneNormal);
                    }
                    instance.mirrorPlanePos = info.mirrorPlanePos;
                    instance.mirrorSourceMatrix = info.mirrorSourceMatrix;
                    instance.refPolygonOrderReversed = info.refPolygonOrderReversed;
                    // No break: the last object with the direct source's name is kept. When
                    // merging, that is an existing scene object rather than a read one.
                    foreach (CharacterHolder ch in sources)
                    {
                        if (ch.name == info.directInstanceSourceObjectName)
                        {
                            instance.directInstanceSourceCharacterHolder = ch;
                        }
                    }
                    instance.instanceMirrorMatrixInCreation = info.instanceMirrorMatrixInCreation;
                    instance.instanceMirrorAxisInCreation = info.instanceMirrorAxisInCreation;
                    instance.hidden_XXX = info.hidden;
                    instance.freezed = info.freezed;
                    // Each instance gets its own new group objects built from the saved names.
                    instance.groupHolder = this.GroupHolder();
                    instance.hierarchyPath = this.modelInfo.modelCommonInfo.hierarchyPath;
                    return instance;
                }

                /// <summary>The object groups of the record, by their names (null: none).</summary>
                private GeneralGroupHolder GroupHolder()
                {
                    // A record saved without groups gives the object no group holder.
                    if (this.modelInfo.modelCommonInfo.groups == null)
                    {
                        return null;
                    }
                    GeneralGroupHolder holder = new GeneralGroupHolder();
                    foreach (string name in this.modelInfo.modelCommonInfo.groups)
                    {
                        // A new GeneralGroup is made per name, so objects in the same group get
                        // separate group objects with equal names.
                        holder.groups.Add(new GeneralGroup(name));
                    }
                    return holder;
                }
            }
        }
    }
}
