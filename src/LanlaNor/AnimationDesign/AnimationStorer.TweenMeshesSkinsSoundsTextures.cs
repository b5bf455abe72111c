/*
 * Helps AnimationStorer work with characters stored as per-character DataSets: their morph
 * exports, tween meshes, attachment groups, skins, stored files, texture containers and skin
 * material textures. Most methods first find a row in CharacterTable or CharacterMeshTable by
 * GUID, name or description, then read stored bytes through CharacterSourceClerk at the folder
 * path for that character ID and mesh ID. Texture containers and packs are looked up on the
 * graphic window and built from the first stored texture file of a mesh when missing. Skin
 * material helpers choose between a painted texture, a file on the machine and a named file stored
 * with the mesh, and copy these into temporary files when materials are cloned. An ID of -1 marks
 * "not set" or "not found" throughout, and many load paths swallow exceptions and return or leave
 * null.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Data;
using System.IO;
using SlimDX;
using SlimDX.DirectSound;
using SlimDX.Direct3D9;
using LanlaNor.FileManagerTwoPointThree;
using System.IO.Compression;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationStorer
    {
       
        /// <summary>
        /// Builds an export DataSet of morph settings for one action of a character. Mesh
        /// descriptions are gathered in CharacterMeshTable row order, the same row order
        /// CreateCharacterTweenMeshes walks, and passed to the export with the action's timing.
        /// Returns null when the action has no special data, whether it is null or zero length.
        /// </summary>
        public static System.Data.DataSet GetMorphSettingExportDataSet(System.Data.DataSet dsCharacter, int characterID, int actionID)
        {
            ArrayList meshNames = new ArrayList();
            foreach (DataRow row in dsCharacter.Tables["CharacterMeshTable"].Rows)
            {
                meshNames.Add((string)row["Description"]);
            }
            // The action dataset carries, in miscInfo, both the serialized morph bytes and the
            // seconds-per-time-scale value the export needs.
            ActionDataSet aDataSet = AnimationStorer.GetCharacterActionDataSetPrimitive(characterID, actionID);

            if (aDataSet.miscInfo.SpecialData != null && aDataSet.miscInfo.SpecialData.Length > 0)
            {
                // The stored bytes are wrapped in a new MemoryStream so BaseTweeningCharacter can
                // parse them as a stream.
                return BaseTweeningCharacter.GetExportDataSet(new MemoryStream(aDataSet.miscInfo.SpecialData), aDataSet.miscInfo.SecondsPerTimeScale, meshNames);
            }
            else
                return null;
        }

        /// <summary>
        /// Depth-first walk that collects the given character and every character attached to it,
        /// directly or through a chain. A character is added first, then each not-yet-collected
        /// character in the list that has a position step whose frameAttachTo points at it is
        /// recursed into. Checking Contains before adding stops loops such as A attached to B
        /// attached to A. Example: C attached to B and B attached to A; a call with A adds A, then
        /// finds B and adds it, then finds C and adds it.
        /// </summary>
        private static void FindAllAttachingCharactersCascade(Character character, ArrayList allAttachingCharacters, ArrayList characters)
        {
            if (!allAttachingCharacters.Contains(character))
            {
                allAttachingCharacters.Add(character);
                foreach (Character characterItem in characters)
                {
                    if (!allAttachingCharacters.Contains(characterItem))
                    {
                        // One matching step is enough; once the recursive call has added
                        // characterItem, any further matching steps return at once on the Contains
                        // check.
                        foreach (BoneActionStep boneStep in characterItem.boneAction.positionAction.steps)
                        {
                            if (boneStep.frameAttachTo != null && boneStep.frameAttachTo.character == character)
                                AnimationStorer.FindAllAttachingCharactersCascade(characterItem, allAttachingCharacters, characters);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks upward through the frameAttachTo targets of the character's position steps,
        /// appending each target and then recursing into that target's own steps. A target already
        /// in the list is skipped, so loops in the chain end. The list is grown in place, so
        /// callers may pass a list that already holds parents.
        /// </summary>
        private static void FindParentCharactersCascade(Character character, ArrayList parentCharacters)
        {
            foreach (BoneActionStep boneStep in character.boneAction.positionAction.steps)
            {
                if (boneStep.frameAttachTo != null && (!parentCharacters.Contains(boneStep.frameAttachTo.character)) && (!parentCharacters.Contains(boneStep.frameAttachTo.character)))
                {
                    parentCharacters.Add(boneStep.frameAttachTo.character);
                    AnimationStorer.FindParentCharactersCascade(boneStep.frameAttachTo.character, parentCharacters);
                }
            }
        }

        /// <summary>
        /// Collects the whole group of characters joined by attachment to the given one, upward and
        /// downward. It finds the character's parents, or uses the character itself as the root
        /// when it has none. It then gathers all characters attached below those roots and repeats:
        /// it looks for parents of everything gathered and gathers below the new ones, until a pass
        /// finds no parent not seen before.
        /// </summary>
        public static ArrayList FindAllAttachingCharacters_Obselete(Character character, ArrayList characters)
        {

            ArrayList allAttchingCharacters = new ArrayList();
            ArrayList parentCharacters = new ArrayList();

            FindParentCharactersCascade(character, parentCharacters);

            // A character attached to nothing is its own root, so the downward walk starts from
            // it.
            if (parentCharacters.Count == 0)
                parentCharacters.Add(character);
            foreach (Character parent in parentCharacters)
            {
                FindAllAttachingCharactersCascade(parent, allAttchingCharacters, characters);
            }

            // Snapshot of the parents already expanded; its count is compared with
            // parentCharacters to detect a pass that found nothing new.
            ArrayList visitedParentCharacters = new ArrayList();
            foreach (Character parent in parentCharacters)
            {
                visitedParentCharacters.Add(parent);
            }

            // parentCharacters only grows and never gets duplicates, because
            // FindParentCharactersCascade checks Contains. So equal counts mean this pass added no
            // parent, and the loop ends.
            while (true)
            {
                foreach (Character parent in allAttchingCharacters)
                {
                    FindParentCharactersCascade(parent, parentCharacters);
                }

                if (visitedParentCharacters.Count == parentCharacters.Count)
                    break;

                // New parents are those in parentCharacters that are not in the snapshot, compared
                // by reference.
                ArrayList newParentCharacters = new ArrayList();

                foreach (Character parent in parentCharacters)
                {
                    bool notVisited = true;
                    foreach (Character visitedParent in visitedParentCharacters)
                    {
                        if (parent == visitedParent)
                        {
                            notVisited = false;
                            break;
                        }
                    }

                    if (notVisited)
                    {
                        newParentCharacters.Add(parent);
                    }
                }

                // The snapshot is rebuilt from the whole current parent list, so the next count
                // comparison measures only the following pass.
                visitedParentCharacters = new ArrayList();

                foreach (Character parent in parentCharacters)
                {
                    visitedParentCharacters.Add(parent);
                }

                // Characters attached below each new parent are added; those already collected are
                // skipped by the cascade's Contains check.
                foreach (Character parent in newParentCharacters)
                {
                    FindAllAttachingCharactersCascade(parent, allAttchingCharacters, characters);
                }
            }

            return allAttchingCharacters;
        }

        public static string CheckIfMeshCompatible(Device device, DataSet ds, int characterID, Mesh meshToCheck, int[] adj)
        {
            string errMsg = String.Empty;
            return errMsg;
        }

       

        /// <summary>
        /// Builds the tween meshes for a plain tweening character; the returned mesh descriptions
        /// are not kept.
        /// </summary>
        public static void CreateCharacterTweenMeshes(TweeningCharacter character, SlimDX.Direct3D9.Device device)
        {
            CreateCharacterTweenMeshes((BaseTweeningCharacter)character, device);
        }

        /// <summary>
        /// Also stores the mesh descriptions and one float position per description, starting at
        /// zero. Both arrays therefore share length and index order with tweenVBs, because a
        /// description is added exactly when a vertex buffer is.
        /// </summary>
        public static void CreateCharacterAdvancedTweenMeshes(AdvancedTweeningCharacter character, SlimDX.Direct3D9.Device device)
        {
            ArrayList descriptions = CreateCharacterTweenMeshes((BaseTweeningCharacter)character, device);
            character.meshDescriptions = (string[])descriptions.ToArray(typeof(string));
            character.advancedTweeningPositions = new float[descriptions.Count];
        }

        /// <summary>
        /// Reads the morph targets of a stored morph object: the body of each of its meshes in the
        /// mesh table's order becomes one tween vertex buffer; the first gives the faces, subsets
        /// and materials. Returns the meshes' descriptions.
        /// </summary>
        private static ArrayList CreateCharacterTweenMeshes(BaseTweeningCharacter character, SlimDX.Direct3D9.Device device)
        {
            // The two lists are appended together, so index i in each refers to the same mesh row.
            ArrayList vertexBuffers = new ArrayList();
            ArrayList descriptions = new ArrayList();
            foreach (DataRow row in GetCharacterIndividualDataSet(character.characterID).Tables["CharacterMeshTable"].Rows)
            {
                MemoryStream stream;
                ArrayList textureFileNames, textureStreams, alphaStates;
                // Reads the stored X-file of this mesh row; the texture outputs are not used here.
                // A null stream skips the row, so it adds neither a vertex buffer nor a
                // description.
                CharacterSourceClerk.GetXFileStream(character.characterID, (int)row["ID"], out stream, out textureFileNames, out textureStreams, out alphaStates);
                if (stream == null)
                {
                    continue;
                }
                // The mesh is loaded into the managed pool, and its source stream is closed right
                // after loading.
                Mesh mesh = Mesh.FromStream(device, stream, MeshFlags.Managed);
                stream.Close();
                // Only the first mesh that loads supplies the index buffer, vertex size, vertex
                // and face counts, materials and attribute table; later meshes add only their
                // vertex buffers. The code does not compare later meshes against these values.
                if (vertexBuffers.Count == 0)
                {
                    ExtendedMaterial[] materials = mesh.GetMaterials();
                    character.tweenIB = mesh.IndexBuffer;
                    character.tweenVertexSize = mesh.BytesPerVertex;
                    character.tweenVertices = mesh.VertexCount;
                    character.numFaces = mesh.FaceCount;
                    character.TweenMaterialsOriginal = materials;
                    // One texture slot per material of the first mesh, left empty here.
                    character.tweenTextures = new Texture[materials.Length];
                    character.tweenAttributeRanges = mesh.GetAttributeTable();
                }
                vertexBuffers.Add(mesh.VertexBuffer);
                descriptions.Add((string)row["Description"]);
            }
            // If no row produced a mesh, tweenVBs becomes an empty array and the other tween
            // fields keep whatever they held before.
            character.tweenVBs = (VertexBuffer[])vertexBuffers.ToArray(typeof(VertexBuffer));
            return descriptions;
        }

        /// <summary>
        /// Renames the character in place, using the names of the characters in the list.
        /// </summary>
        public static void SetCharacterName(Character character, ArrayList characters)
        {
            character.characterName = SetCharacterName(character.characterName, characters);
        }

        /// <summary>
        /// A null list counts as having no names. The collected names are passed to
        /// My3DUtil.GetUniqueName together with oldName, and its result is returned.
        /// </summary>
        public static string SetCharacterName(string oldName, ArrayList characters)
        {
            ArrayList characterNames = new ArrayList();
            if (characters != null)
            {
                foreach (Character characterInTable in characters)
                {
                    characterNames.Add(characterInTable.characterName);
                }
            }

            return My3DUtil.GetUniqueName(characterNames, oldName);
        }

        static private ArrayList GetSoundEffectInfosFromDataSet(SoundEffectTable table, bool backGround)
        {
         

            return null;
        }

        static private void SetSoundEffectFromDataSet(SoundEffectTable table, bool backGround, SecondarySoundBuffer secondaryBuffer, ArrayList arEffectInfos)
        {
           
        }

        /// <summary>
        /// Looks up the character's own mesh rows and calls the ID-based overload, with the same
        /// character ID and design mode off, for each row whose GUID equals newMeshGuid. Nothing
        /// happens when the character or GUID is null, or when no row matches.
        /// </summary>
        public static void ChangeCharacterSkin(Character character, string newMeshGuid, float meshPaletteEntriesModifier, AbstractGraphicWindow graphicWindow)
        {
            if (character != null && newMeshGuid != null)
            {
                DataSet dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(character.characterID);
                foreach (DataRow row in dsCharacter.Tables["CharacterMeshTable"].Rows)
                {
                    if ((string)row["GUID"] == newMeshGuid)
                    {
                        AnimationStorer.ChangeCharacterSkin(character, character.characterID, (int)row["ID"], meshPaletteEntriesModifier, graphicWindow, false);
                    }
                }
            }
        }

        /// <summary>
        /// Gives the character the skin of mesh newMeshID of character newCharacterID. Work is done
        /// only when the character ID or mesh ID differs, or, for a StandardCharacter, when the
        /// palette modifier differs. A new character is created, using a same-type character
        /// already in the window as the holder of its skin mesh when one exists. The skin is
        /// applied only if the frame structures pass CheckIFNewSkinFrameStructureCompatible.
        /// Exceptions are swallowed.
        /// </summary>
        public static void ChangeCharacterSkin(Character character, int newCharacterID, int newMeshID, float meshPaletteEntriesModifier, AbstractGraphicWindow graphicWindow, bool isForAnimationDesign)
        {
            if (newCharacterID != character.characterID || newMeshID != character.meshID || (character is StandardCharacter && meshPaletteEntriesModifier != character.meshPaletteEntriesModifier))
            {
                // A mesh ID of -1 means there is no mesh to load, so nothing is done.
                if (newMeshID != -1)
                {
                    DataSet ds = AnimationStorer.GetCharacterIndividualDataSet(newCharacterID);
                    if (ds != null)
                    {
                        try
                        {
                            // A character of the same generic type already loaded in the window;
                            // null when there is none.
                            Character skinMeshHolder = character.graphicWindow.FindSameGenericTypeCharacter(newCharacterID, newMeshID, meshPaletteEntriesModifier, null);
                            Character newCharacter = AnimationStorer.CreateCharacter(null, skinMeshHolder, newCharacterID, newMeshID, (BaseGraphicWindow)graphicWindow, ds);

                            newCharacter.IsInDesignMode = isForAnimationDesign;
                            
                            newCharacter.isSkinChangingCharacter = true;
                            
                            // A modifier of -1 keeps the old character's value. Example: passing
                            // -1f when the old modifier is 0.5 gives the new character 0.5.
                            if (meshPaletteEntriesModifier != -1f)
                                newCharacter.meshPaletteEntriesModifier = meshPaletteEntriesModifier;
                            else
                                newCharacter.meshPaletteEntriesModifier = character.meshPaletteEntriesModifier;
                            // Short-circuits: when a holder was found, InitializeCharacter is not
                            // called; otherwise the new character must initialize on the device
                            // before the skin can change.
                            if (skinMeshHolder != null || newCharacter.InitializeCharacter(graphicWindow.device))
                            {
                                if (AnimationStorer.CheckIFNewSkinFrameStructureCompatible(character, newCharacter))
                                {
                                    character.ChangeCharacterSkin(newCharacter);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes texture animation entries whose key is not the GUID of any mesh row of the
        /// character, so only keys naming an existing mesh remain. The character's dataset is
        /// loaded when none is passed. Nothing changes when there is no texture animation object,
        /// no keys or no dataset.
        /// </summary>
        public static void RemoveOrhpanedAniTexture(Character character, DataSet dsCharacter)
        {
            if (character.boneAction != null && character.boneAction.textureAnimationObject != null)
            {
                ArrayList keys = TextureAnimationObject.GetKeys(character.boneAction.textureAnimationObject);
                if (keys != null && keys.Count > 0)
                {
                    if (dsCharacter == null)
                    {
                        dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(character.characterID);
                    }

                    if (dsCharacter != null)
                    {
                        foreach (string key in keys)
                        {
                            bool found = false;
                            foreach (DataRow row in dsCharacter.Tables["CharacterMeshTable"].Rows)
                            {
                                if ((string)row["GUID"] == key)
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                character.boneAction.textureAnimationObject.Remove(key);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first CharacterTable row matching studio, project, group and name, then
        /// returns the stored bytes of that character's mesh whose Description equals meshName.
        /// Returns null when either lookup fails. A null list dataset is loaded fresh.
        /// </summary>
        public static byte[] GetSounFile(System.Data.DataSet dsCharacterList, string studioName, string projectName, string groupName, string characterName, string meshName)
        {
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();
            System.Data.DataSet dsCurrentCharacter = null;
            int characterID = -1;
            foreach (System.Data.DataRow row in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                if ((string)row["StudioName"] == studioName && (string)row["ProjectName"] == projectName && (string)row["GroupName"] == groupName && (string)row["Name"] == characterName)
                {
                    characterID = (int)row["ID"];
                    dsCurrentCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
                    break;
                }
            }
            if (dsCurrentCharacter != null)
            {
                return AnimationStorer.GetSoundFile(dsCurrentCharacter, characterID, meshName, null);
            }
            return null;
        }

        /// <summary>
        /// Same as the name-based overload, but finds the character by GUID and the mesh by GUID.
        /// </summary>
        public static byte[] GetSounFile(System.Data.DataSet dsCharacterList, string characterGuid, string meshGuid)
        {
            if (dsCharacterList == null)
                dsCharacterList = GetCharacterListDataSet();
            System.Data.DataSet dsCurrentCharacter = null;
            int characterID = -1;
            foreach (System.Data.DataRow row in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                if ((string)row["GUID"] == characterGuid)
                {
                    characterID = (int)row["ID"];
                    dsCurrentCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
                    break;
                }
            }
            if (dsCurrentCharacter != null)
            {
                return AnimationStorer.GetSoundFile(dsCurrentCharacter, characterID, null, meshGuid);
            }
            return null;
        }

        /// <summary>
        /// meshName takes precedence: when it is not null, meshGuid is ignored. With both null no
        /// row can match, meshID stays -1 and the result is null.
        /// </summary>
        private static byte[] GetSoundFile(System.Data.DataSet dsCharacter, int characterID, string meshName, string meshGuid)
        {
            int meshID = -1;
            foreach (System.Data.DataRow row in dsCharacter.Tables["CharacterMeshTable"].Rows)
            {
                if (meshName != null)
                {
                    if ((string)row["Description"] == meshName)
                    {
                        meshID = (int)row["ID"];
                        break;
                    }
                }
                else if (meshGuid != null)
                {
                    if ((string)row["GUID"] == meshGuid)
                    {
                        meshID = (int)row["ID"];
                        break;
                    }
                }
            }
            if (meshID != -1)
            {
                return GetSoundFile(characterID, meshID);
            }
            return null;
        }

        /// <summary>
        /// Reads the raw contents at the folder path of this character and mesh; any failure
        /// returns null instead of throwing.
        /// </summary>
        public static byte[] GetSoundFile(int characterID, int meshID)
        {
            try
            {
                return AnimationStorer.CharacterSourceClerk.Read(AnimationStorer.GetCharacterIndividualMeshFolderPath(characterID, meshID));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the window's texture container for a character GUID, creating one when the
        /// window has none, and makes sure it has one texture pack per mesh row. Packs that already
        /// exist are kept by mesh GUID, missing ones are read from storage, and the pack list is
        /// rebuilt in mesh table order. A new container is added to the window's list. Returns null
        /// when no row has the GUID or when anything throws.
        /// </summary>
        public static TextureContainerCharacter FindTextureContainer(AbstractGraphicWindow graphicWindow, string textureContainerGuid, System.Data.DataSet dsCharacterList)
        {
            try
            {
                if (dsCharacterList == null)
                {
                    dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                }

                if (dsCharacterList != null)
                {
                    
                    System.Data.DataSet dsCharacter = null;
                    int characterID = -1;
                    // There is no break, so if several rows share the GUID the last one wins, and
                    // the dataset is loaded for each match.
                    foreach (System.Data.DataRow row in dsCharacterList.Tables["CharacterTable"].Rows)
                    {
                        if ((string)row["GUID"] == textureContainerGuid)
                        {
                            characterID = (int)row["ID"];
                            dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
                        }
                    }

                    if (dsCharacter != null)
                    {
                        TextureContainerCharacter textureContainer = null;

                        bool isForExistingContainer = false;
                        // Without a break, the last container with the GUID is the one used.
                        foreach (TextureContainerCharacter tempContainer in graphicWindow.textureContainers)
                        {
                            if (tempContainer.characterGuid == textureContainerGuid)
                            {
                                textureContainer = tempContainer;
                                isForExistingContainer = true;
                            }
                        }


                        if (textureContainer == null)
                        {
                            textureContainer = new TextureContainerCharacter(characterID, -1, null, false, null, null, null, textureContainerGuid, false, null, null, graphicWindow, false, false);
                        }

                        // Packs are rebuilt only when the container has fewer packs than there are
                        // mesh rows. Example: 2 packs and 3 rows walks all 3 rows, reuses packs
                        // whose mesh GUID matches and reads the rest from storage.
                        if (textureContainer.texturePacks.Count < dsCharacter.Tables["CharacterMeshTable"].Rows.Count)
                        {
                            ArrayList newPacks = new ArrayList();
                            foreach (System.Data.DataRow meshRow in dsCharacter.Tables["CharacterMeshTable"].Rows)
                            {
                                int meshID = (int)meshRow["ID"];
                                string meshGuid = (string)meshRow["GUID"];
                                TextureContainerCharacter.TexturePack texturePack = null;
                                foreach (TextureContainerCharacter.TexturePack tempPack in textureContainer.texturePacks)
                                {
                                    if (tempPack.meshGuid == meshGuid)
                                        texturePack = tempPack;
                                }
                                if (texturePack == null)
                                {

                                    MemoryStream texture = null; ArrayList materials = null; ArrayList texturesFilesBytes = null; ArrayList texturesFilesNames = null;

                                    // The mesh stream and materials outputs are not used; only the
                                    // texture files matter here.
                                    AnimationStorer.CharacterSourceClerk.Read(AnimationStorer.GetCharacterIndividualMeshFolderPath(characterID, meshID), out texture, out materials, out texturesFilesBytes, out texturesFilesNames);

                                    // Only the first stored texture file feeds the pack; with
                                    // none, the pack gets a null image stream.
                                    MemoryStream imageMemoryStream = texturesFilesBytes != null && texturesFilesBytes.Count > 0 ? (MemoryStream)texturesFilesBytes[0] : null;
                                    texturePack = new TextureContainerCharacter.TexturePack(textureContainer, meshGuid, (bool)texturesFilesNames[0], imageMemoryStream, false);
                                }
                                newPacks.Add(texturePack);
                            }

                            // Replacing the list drops any old pack whose mesh GUID matches no
                            // row.
                            textureContainer.texturePacks = newPacks;
                        }

                        if (!isForExistingContainer)
                            graphicWindow.textureContainers.Add(textureContainer);
                        return textureContainer;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Finds or creates the texture pack for a character GUID and mesh GUID on the window, and
        /// reports whether the pack and the container are new. There are three cases: container and
        /// pack both exist; the container exists but the pack does not, so the pack is read from
        /// storage and added; or there is no container, so one is created and the pack added to it.
        /// IDs of -1 are resolved from the GUIDs through the list dataset. Errors while loading are
        /// swallowed and leave txPack null.
        /// </summary>
        public static void FindTexturePack(AbstractGraphicWindow graphicWindow, bool isFlameStyle, bool hasAlpha, string characterGuid, string meshGuid, int characterID, int meshID, out TextureContainerCharacter.TexturePack txPack, out bool isNewTxPack, out bool isNewTxContainer, System.Data.DataSet dsCharacterList)
        {
            txPack = null;
            bool foundExisting = false;
            TextureContainerCharacter txContainer = null;
            // The break means only the first container with the GUID is examined.
            foreach (TextureContainerCharacter texContainer in graphicWindow.textureContainers)
            {
                if (texContainer.characterGuid == characterGuid)
                {
                    txContainer = texContainer;
                    txPack = texContainer.GetTexturePack(meshGuid);
                    // foundExisting is true only when the pack already holds a texture for the
                    // requested style.
                    if (txPack != null && txPack.GetTexture(isFlameStyle) != null)
                    {
                        foundExisting = true;
                    }
                    break;
                }
            }

            if (txContainer != null)
            {
                isNewTxContainer = false;
                if (txPack != null)
                {
                    isNewTxPack = false;
                    if (!foundExisting)
                    {
                        // An existing pack with no texture for this style has GetAlphaedTexture
                        // called on it.
                        txPack.GetAlphaedTexture();
                    }
                }
                else
                {
                    isNewTxPack = true;
                    try
                    {
                        // A missing ID is resolved by finding the character row by GUID, then the
                        // mesh row by GUID in that character's dataset. If the mesh GUID is
                        // absent, meshID stays -1 and no pack is made.
                        if (characterID == -1)
                        {
                            if (dsCharacterList == null)
                                dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                            foreach (System.Data.DataRow row in dsCharacterList.Tables["CharacterTable"].Rows)
                            {
                                if ((string)row["GUID"] == characterGuid)
                                {
                                    characterID = (int)row["ID"];

                                    System.Data.DataSet ds = AnimationStorer.GetCharacterIndividualDataSet(characterID);

                                    foreach (System.Data.DataRow tempRow in ds.Tables["CharacterMeshTable"].Rows)
                                    {
                                        if ((string)tempRow["GUID"] == meshGuid)
                                        {
                                            meshID = (int)tempRow["ID"];
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }

                        if (characterID != -1 && meshID != -1)
                        {
                            MemoryStream texture = null; ArrayList materials = null; ArrayList texturesFilesBytes = null; ArrayList texturesFilesNames = null;

                            AnimationStorer.CharacterSourceClerk.Read(AnimationStorer.GetCharacterIndividualMeshFolderPath(characterID, meshID), out texture, out materials, out texturesFilesBytes, out texturesFilesNames);

                            MemoryStream imageMemoryStream = texturesFilesBytes != null && texturesFilesBytes.Count > 0 ? (MemoryStream)texturesFilesBytes[0] : null;
                            // The last argument is the inverse of isFlameStyle; as in
                            // FindTextureContainer, only the first stored texture file is used.
                            txPack = txContainer.AddTexturePack(meshGuid, (bool)texturesFilesNames[0], imageMemoryStream, !isFlameStyle);
                        }

                    }
                    catch { }

                }
            }
            else
            {
                isNewTxContainer = true;
                isNewTxPack = true;

                try
                {
                    // Same GUID-to-ID resolution as in the branch for an existing container.
                    if (characterID == -1)
                    {
                        if (dsCharacterList == null)
                            dsCharacterList = AnimationStorer.GetCharacterListDataSet();
                        foreach (System.Data.DataRow row in dsCharacterList.Tables["CharacterTable"].Rows)
                        {
                            if ((string)row["GUID"] == characterGuid)
                            {
                                characterID = (int)row["ID"];

                                System.Data.DataSet ds = AnimationStorer.GetCharacterIndividualDataSet(characterID);

                                foreach (System.Data.DataRow tempRow in ds.Tables["CharacterMeshTable"].Rows)
                                {
                                    if ((string)tempRow["GUID"] == meshGuid)
                                    {
                                        meshID = (int)tempRow["ID"];
                                        break;
                                    }
                                }

                                break;
                            }
                        }
                    }

                    if (characterID != -1 && meshID != -1)
                    {
                        // The new container is built with the resolved mesh ID, and the pack is
                        // added to it.
                        txContainer = new TextureContainerCharacter(characterID, meshID, null, false, null, null, null, characterGuid, false, null, null, graphicWindow, false, false);
                        MemoryStream texture = null; ArrayList materials = null; ArrayList texturesFilesBytes = null; ArrayList texturesFilesNames = null;
                        AnimationStorer.CharacterSourceClerk.Read(AnimationStorer.GetCharacterIndividualMeshFolderPath(characterID, meshID), out texture, out materials, out texturesFilesBytes, out texturesFilesNames);

                        MemoryStream imageMemoryStream = texturesFilesBytes != null && texturesFilesBytes.Count > 0 ? (MemoryStream)texturesFilesBytes[0] : null;
                        txPack = txContainer.AddTexturePack(meshGuid, (bool)texturesFilesNames[0], imageMemoryStream, !isFlameStyle);
                    }

                }
                catch { }

            }
        }

        /// <summary>
        /// Returns the first stored texture file of the mesh as a stream. Returns null when either
        /// ID is -1, when no texture files are stored, or when reading throws.
        /// </summary>
        public static MemoryStream GetImageFileStream(int characterID, int meshID)
        {
            try
            {
                if (characterID != -1 && meshID != -1)
                {
                    MemoryStream texture = null; ArrayList materials = null; ArrayList texturesFilesBytes = null; ArrayList texturesFilesNames = null;
                    AnimationStorer.CharacterSourceClerk.Read(AnimationStorer.GetCharacterIndividualMeshFolderPath(characterID, meshID), out texture, out materials, out texturesFilesBytes, out texturesFilesNames);
                    return texturesFilesBytes != null && texturesFilesBytes.Count > 0 ? (MemoryStream)texturesFilesBytes[0] : null;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Rebuilds the material's texture bundle, disposing the old one first. A file path on the
        /// machine is used first; if loading it yields null, the path is cleared, so later calls
        /// fall through to the stored source name. Otherwise the stored texture whose name equals
        /// fileNameOnSource is loaded from the material's mesh. With neither name set, the material
        /// ends with no bundle.
        /// </summary>
        public static void CreateSkinMaterialTextureBundle(SkinMaterial skinMaterial, BaseCharacterHolder character, AbstractGraphicWindow graphicWindow)
        {
            if (skinMaterial.textureBundle != null)
            {
                skinMaterial.textureBundle.Dispose();
                skinMaterial.textureBundle = null;
            }

            if (skinMaterial.fileNameOnMachine != null)
            {
                skinMaterial.textureBundle = AnimationStorer.CreateDeviceTextureBundle(graphicWindow, skinMaterial.fileNameOnMachine);
                if (skinMaterial.textureBundle == null)
                {
                    skinMaterial.fileNameOnMachine = null;
                }
            }
            else if (skinMaterial.fileNameOnSource != null)
            {
                int characterID = skinMaterial.characterID;
                int meshID = skinMaterial.meshID;
                // A material characterID of -1 means the holder's own character and mesh are used;
                // the material's meshID is then replaced as well.
                if (skinMaterial.characterID == -1)
                {
                    characterID = character.characterID;
                    meshID = character.meshID;
                }
                ArrayList texturesFileNames = null; ArrayList texturesFilesBytes = null; ArrayList isFlameStyles = null;
                AnimationStorer.CharacterSourceClerk.GetTextureFileInfo(characterID,  meshID, out texturesFileNames, out texturesFilesBytes, out isFlameStyles);

                if (texturesFileNames != null)
                {
                    // Names and byte arrays are parallel lists, and the first name that matches
                    // wins. When none matches, the bundle stays null.
                    for (int i = 0; i < texturesFileNames.Count; i++)
                    {
                        if ((string)texturesFileNames[i] == skinMaterial.fileNameOnSource)
                        {
                            skinMaterial.textureBundle = CreateDeviceTextureBundle(graphicWindow, (byte[])texturesFilesBytes[i]);
                            break;
                        }
                    }
                }

                // The lists are emptied after use, each Clear behind its own null check.
                if (texturesFileNames != null)
                    texturesFileNames.Clear(); if (texturesFilesBytes != null) texturesFilesBytes.Clear(); if (isFlameStyles != null) isFlameStyles.Clear();


            }
        }

        /// <summary>
        /// Produces image bytes for a skin material. A painted material uses its current texture.
        /// Otherwise a file on the machine is read whole, with the texture as the fallback if
        /// reading fails. Otherwise the source name is looked up among the mesh's stored files,
        /// with the texture as the fallback when it is not found. The fallback saves the first
        /// texture of the bundle as BMP bytes, and alphaState is passed by ref into that
        /// conversion.
        /// </summary>
        public static void GetSkinMaterialFileBytes(SkinMaterial skinMaterial, int characterID, int meshID, ref bool alphaState, out byte[] bytes, out bool useTexture)
        {
            bytes = null; useTexture = false;
            if (skinMaterial.painted)
            {
                useTexture = true;
            }
            else if (skinMaterial.fileNameOnMachine != null)
            {
                try
                {
                    using (FileStream fs = new FileStream(skinMaterial.fileNameOnMachine, FileMode.Open, FileAccess.Read))
                    {
                        // The length is cast to int, so the whole file must fit in one byte array.
                        bytes = new byte[(int)fs.Length];
                        fs.Position = 0;
                        fs.Read(bytes, 0, bytes.Length);
                    }
                }
                catch
                {
                    useTexture = true;
                }
            }
            else if (skinMaterial.fileNameOnSource != null)
            {
                // The material's own IDs are used only when both are set; if either is -1, the
                // caller's IDs are used.
                if (skinMaterial.characterID != -1 && skinMaterial.meshID != -1)
                {
                    byte[] matBytes; ArrayList fileNamesTemp, filesBytesTemp, flameStyles; 
                    AnimationStorer.CharacterSourceClerk.GetXFileBytes(skinMaterial.characterID, skinMaterial.meshID, out matBytes, out fileNamesTemp, out filesBytesTemp, out flameStyles);

                    for (int i = 0; i < fileNamesTemp.Count; i++)
                    {
                        if (skinMaterial.fileNameOnSource == (string)fileNamesTemp[i])
                        {
                            bytes = (byte[])filesBytesTemp[i];
                            // Returning here skips the texture fallback, so stored bytes are
                            // handed out as they were stored.
                            return;
                        }
                    }
                }
                else
                {
                    byte[] matBytes; ArrayList fileNamesTemp, filesBytesTemp, flameStyles;
                    AnimationStorer.CharacterSourceClerk.GetXFileBytes(characterID, meshID, out matBytes, out fileNamesTemp, out filesBytesTemp, out flameStyles);

                    for (int i = 0; i < fileNamesTemp.Count; i++)
                    {
                        if (skinMaterial.fileNameOnSource == (string)fileNamesTemp[i])
                        {
                            bytes = (byte[])filesBytesTemp[i];
                            return;
                        }
                    }
                }

                useTexture = true;
            }

            // With no painted flag and no file names, useTexture stays false and bytes stay null;
            // the fallback also leaves null when there is no bundle.
            if (useTexture && skinMaterial.textureBundle != null)
            {
                try
                {
                    Bitmap image = null;
                    // Only the first texture of the bundle is converted; any exception is ignored
                    // and bytes may remain null.
                    My3DUtil.GetBitmapFromTexture(true, (Texture)skinMaterial.textureBundle.textures[0], Color.Empty, ref image, ref alphaState);
                    MemoryStream ms3 = new System.IO.MemoryStream();
                    image.Save(ms3, System.Drawing.Imaging.ImageFormat.Bmp);
                    image.Dispose();
                    ms3.Position = 0;
                    bytes = new byte[ms3.Length];
                    ms3.Read(bytes, 0, (int)ms3.Length);
                    ms3.Close();
                }
                catch { }
            }
        }

        /// <summary>
        /// Each of the next three overloads passes exactly one non-null source, a file name, a
        /// stream or bytes, to DeviceTextureBundle.Create.
        /// </summary>
        public static DeviceTextureBundle CreateDeviceTextureBundle(AbstractGraphicWindow graphicWindow, string fileName)
        {
            return DeviceTextureBundle.Create(fileName, null, null, graphicWindow);
        }

        public static DeviceTextureBundle CreateDeviceTextureBundle(AbstractGraphicWindow graphicWindow, MemoryStream ms)
        {
            return DeviceTextureBundle.Create(null, ms, null, graphicWindow);
        }

        public static DeviceTextureBundle CreateDeviceTextureBundle(AbstractGraphicWindow graphicWindow, byte[] bytes)
        {
            return DeviceTextureBundle.Create(null, null, bytes, graphicWindow);
        }

        /// <summary>
        /// Copies a texture onto the device of every present target. The colours are read once as
        /// ints, then a texture of the same width and height as surface level 0 is created on each
        /// device. The bundle's devices and textures lists stay parallel, one entry per target. A
        /// null texture returns null.
        /// </summary>
        public static DeviceTextureBundle CreateDeviceTextureBundle(AbstractGraphicWindow graphicWindow, Texture texture)
        {
            if (texture != null)
            {
                Surface temSurface = texture.GetSurfaceLevel(0);
                int[] colorsInt = My3DUtil.GetColorIntArrayFromTexture(texture);
                DeviceTextureBundle newTextureBundle = new DeviceTextureBundle();
                foreach (AbstractGraphicWindow.PresentTarget presentTarget in graphicWindow.presentTargets)
                {
                    Texture newTexture = My3DUtil.CreateTextureFromColorInt(colorsInt, presentTarget.device, temSurface.Description.Width, temSurface.Description.Height);
                    newTextureBundle.devices.Add(presentTarget.device);
                    newTextureBundle.textures.Add(newTexture);
                }
                texture.UnlockRectangle(0);
                // The level-0 surface, fetched only for its size, is released once all copies are
                // made.
                temSurface.Dispose();

                return newTextureBundle;
            }

            return null;

        }

        /// <summary>
        /// Sets a material's bundle from its file on the machine, or else from the given stream; it
        /// does nothing unless the material has a source or machine name. If loading from the
        /// machine file yields null, the machine name is cleared and the bundle becomes null. If
        /// the stream load throws, the machine and object names are cleared and the empty bundle
        /// created at the start is kept. With a null stream and no machine file, that empty bundle
        /// is assigned.
        /// </summary>
        public static void CreateSkinMaterialTexture(SkinMaterial skinMaterial, MemoryStream ms, AbstractGraphicWindow graphicWindow)
        {
            if (skinMaterial.fileNameOnSource != null || skinMaterial.fileNameOnMachine != null )
            {
                DeviceTextureBundle textureBundle = new DeviceTextureBundle();
                if (skinMaterial.fileNameOnMachine != null)
                {
                    textureBundle = AnimationStorer.CreateDeviceTextureBundle(graphicWindow, skinMaterial.fileNameOnMachine);
                    if (textureBundle == null)
                    {
                        skinMaterial.fileNameOnMachine = null;
                    }
                }
                else if (ms != null)
                {
                    try
                    {
                        try
                        {
                            textureBundle = AnimationStorer.CreateDeviceTextureBundle(graphicWindow, ms);
                        }
                        catch
                        {
                            skinMaterial.fileNameOnMachine = null;
                            skinMaterial.fileNameOnObject = null;
                        }
                    }
                    catch { }
                }

                skinMaterial.textureBundle = textureBundle;
            }
        }

        /// <summary>
        /// Reports whether the material's texture could be put in a temporary file. It copies the
        /// machine file, or writes the matching stored source texture found under the source
        /// holder's character and mesh, or under the material's own IDs when there is no holder.
        /// Returns true only when a temporary file name came back; copyTexture false always gives
        /// false. The temporary file is created as a side effect, and its name is not returned.
        /// </summary>
        public static bool HasTextureOnMaterialCloning(SkinMaterial skinMaterial, BaseCharacterHolder sourceCharacter, bool copyTexture)
        {
            if (copyTexture)
            {
                if (skinMaterial.fileNameOnSource != null || skinMaterial.fileNameOnMachine != null)
                {
                    string tempFilemame = null;
                    if (skinMaterial.fileNameOnMachine != null)
                    {
                        tempFilemame = CopyTemperaryTextureFile(skinMaterial.fileNameOnMachine);
                    }
                    else
                    {
                        int sourceCharacterID = -1; int sourceMeshID = -1;
                        if (sourceCharacter != null)
                        {
                            sourceCharacterID = sourceCharacter.CharacterObject.characterID; sourceMeshID = sourceCharacter.CharacterObject.meshID;
                        }
                        else
                        {
                            sourceCharacterID = skinMaterial.characterID; sourceMeshID = skinMaterial.meshID;
                        }

                        if (sourceCharacterID != -1 && sourceMeshID != -1)
                        {
                            try
                            {
                                ArrayList texturesFileNames = null; ArrayList texturesFilesBytes = null; ArrayList isFlameStyles = null;
                                AnimationStorer.CharacterSourceClerk.GetTextureFileInfo(sourceCharacterID, sourceMeshID, out texturesFileNames, out texturesFilesBytes, out isFlameStyles);

                                for (int i = 0; i < texturesFileNames.Count; i++)
                                {
                                    if ((string)texturesFileNames[i] == skinMaterial.fileNameOnSource)
                                    {
                                        tempFilemame = WriteTemperaryTextureFile((byte[])texturesFilesBytes[i]);
                                        break;
                                    }
                                }

                                if (texturesFileNames != null)
                                    texturesFileNames.Clear(); if (texturesFilesBytes != null) texturesFilesBytes.Clear(); if (isFlameStyles != null) isFlameStyles.Clear();
                            }
                            catch { }
                        }
                    }

                    if (tempFilemame != null)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same clone without a list of existing texture file names.
        /// </summary>
        public static SkinMaterial CloneSkinMaterial(SkinMaterial skinMaterial, AbstractGraphicWindow graphicWindow, BaseCharacterHolder sourceCharacter, BaseCharacterHolder targetCharacter, bool copyTexture, bool createTexture)
        {
            return CloneSkinMaterial(skinMaterial, graphicWindow, sourceCharacter, targetCharacter, null, copyTexture, createTexture);
        }

        /// <summary>
        /// Copies a skin material. The name, the material colours, power and alpha are always
        /// copied; texture data is copied only when copyTexture is set. The clone first gets its
        /// own temporary file, either a copy of the machine file or the matching stored texture
        /// written out. With createTexture a device texture is also made, from fileNameOriginal
        /// through ImageFileFetcher when set, or else from the source's device texture or the
        /// temporary file.
        /// </summary>
        public static SkinMaterial CloneSkinMaterial(SkinMaterial skinMaterial, AbstractGraphicWindow graphicWindow, BaseCharacterHolder sourceCharacter, BaseCharacterHolder targetCharacter, ArrayList existingTxFileNames, bool copyTexture, bool createTexture)
        {
            SkinMaterial tempSkinMaterial = new SkinMaterial();
            tempSkinMaterial.material.Diffuse = skinMaterial.material.Diffuse;
            tempSkinMaterial.material.Ambient = skinMaterial.material.Ambient;
            tempSkinMaterial.material.Emissive = skinMaterial.material.Emissive;
            tempSkinMaterial.material.Specular = skinMaterial.material.Specular;
            tempSkinMaterial.material.Power = skinMaterial.material.Power;
            tempSkinMaterial.alphaState = skinMaterial.alphaState;
            if (copyTexture)
            {
                if (skinMaterial.fileNameOnSource != null || skinMaterial.fileNameOnMachine != null || skinMaterial.fileNameOriginal != null)
                {
                    //makesure files are copied over so that all cloned characters
                    if (skinMaterial.fileNameOnMachine != null)
                    {
                        tempSkinMaterial.fileNameOnMachine = CopyTemperaryTextureFile(skinMaterial.fileNameOnMachine);
                    }
                    else
                    {
                        int sourceCharacterID = -1; int sourceMeshID = -1;
                        if (sourceCharacter != null)
                        {
                            // A holder without a CharacterObject leaves both IDs at -1, so no
                            // stored texture is written.
                            if (sourceCharacter.CharacterObject != null)
                            {
                                sourceCharacterID = sourceCharacter.CharacterObject.characterID; sourceMeshID = sourceCharacter.CharacterObject.meshID;
                            }
                        }
                        else
                        {
                            sourceCharacterID = skinMaterial.characterID; sourceMeshID = skinMaterial.meshID;
                        }

                        if (sourceCharacterID != -1 && sourceMeshID != -1)
                        {
                            try
                            {
                                ArrayList texturesFileNames = null; ArrayList texturesFilesBytes = null; ArrayList isFlameStyles = null;
                                AnimationStorer.CharacterSourceClerk.GetTextureFileInfo(sourceCharacterID,  sourceMeshID, out texturesFileNames, out texturesFilesBytes, out isFlameStyles);

                                for (int i = 0; i < texturesFileNames.Count; i++)
                                {
                                    if ((string)texturesFileNames[i] == skinMaterial.fileNameOnSource)
                                    {
                                        tempSkinMaterial.fileNameOnMachine = WriteTemperaryTextureFile((byte[])texturesFilesBytes[i]);
                                        break;
                                    }
                                }

                                if (texturesFileNames != null)
                                    texturesFileNames.Clear(); if (texturesFilesBytes != null) texturesFilesBytes.Clear(); if (isFlameStyles != null) isFlameStyles.Clear();
                            }
                            catch { }
                        }
                    }

                    tempSkinMaterial.fileNameOnObject = skinMaterial.fileNameOnObject;
                    // This branch runs only with copyTexture true, so the condition always holds
                    // and fileNameOriginal is always copied here.
                    if (copyTexture | createTexture)
                    {
                        tempSkinMaterial.fileNameOriginal = skinMaterial.fileNameOriginal;
                    }



                    // The non-short-circuit & evaluates both sides; a texture is built only with
                    // createTexture and either a machine or an original name on the clone.
                    if ((tempSkinMaterial.fileNameOnMachine != null || tempSkinMaterial.fileNameOriginal != null) & createTexture)
                    {
                        if (skinMaterial.fileNameOriginal != null)
                        {
                            byte[] tempBytes; bool flameStyle;
                            // If the fetch fails or gives no bytes, this path assigns no bundle;
                            // on success, the clone's alpha state comes from the fetched image.
                            if (ImageFileFetcher.Fetch(skinMaterial.fileNameOriginal, graphicWindow.device, out tempBytes, out flameStyle))
                            {
                                if (tempBytes != null)
                                {
                                    DeviceTextureBundle textureBundle = DeviceTextureBundle.Create(tempBytes, graphicWindow);
                                    tempSkinMaterial.textureBundle = textureBundle;
                                    tempSkinMaterial.alphaState = flameStyle;
                                }
                            }

                            tempBytes = null;
                        }
                        else
                        {
                            // The target holder's texture names take priority over the passed
                            // list; with neither, the object name stays as copied.
                            if (targetCharacter != null)
                            {
                                tempSkinMaterial.fileNameOnObject = GetUniqueFileName(skinMaterial.fileNameOnObject, targetCharacter.GetTexutureFileNames());
                            }
                            else if (existingTxFileNames != null)
                            {
                                tempSkinMaterial.fileNameOnObject = GetUniqueFileName(skinMaterial.fileNameOnObject, existingTxFileNames);
                            }

                            DeviceTextureBundle textureBundle = null;
                            // An existing device texture on the source is copied per device in
                            // preference to loading the temporary file again.
                            if (skinMaterial.textureBundle != null && skinMaterial.textureBundle.textures != null && skinMaterial.textureBundle.textures.Count > 0)
                            {
                                textureBundle = CreateDeviceTextureBundle(graphicWindow, (Texture)skinMaterial.textureBundle.textures[0]);
                            }
                            else if (tempSkinMaterial.fileNameOnMachine != null)
                            {
                                textureBundle = DeviceTextureBundle.Create(tempSkinMaterial.fileNameOnMachine, graphicWindow);
                            }

                            tempSkinMaterial.textureBundle = textureBundle;
                            // A clone that ends up without a bundle has its machine and object
                            // names cleared, so it does not point at a texture it lacks.
                            if (textureBundle == null)
                            {
                                tempSkinMaterial.fileNameOnMachine = null; 
                                tempSkinMaterial.fileNameOnObject = null;
                            }
                        }
                    }
                }
            }

            // The name is copied even when copyTexture is false.
            tempSkinMaterial.name = skinMaterial.name;

            return tempSkinMaterial;
        }

        
    }
}
