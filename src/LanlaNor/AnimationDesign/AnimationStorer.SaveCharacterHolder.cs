/*
 * Saves an edited character holder into a character data set, and reads and writes the files that
 * hold each character mesh on disk. SaveCharacterHolder prepares the character's vertices and
 * frame data, builds a source file and a media file from it, registers the model in the DataSet to
 * obtain its ids, and then stores a thumbnail under those ids. CharacterSourceClerk keeps each
 * mesh in its own folder as two BinaryFormatter files: MeshSource.srm holds a CharacterSourceFile
 * and MediaSource.srm holds a CharacterMediaFile. Its Read overloads return their contents as byte
 * arrays or MemoryStreams, or load them into a Character. Its Write overloads build the two
 * objects from a Character, raw bytes or ready objects, and serialize them back.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using D3D = SlimDX.Direct3D9;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LanlaNor.FileManagerTwoPointThree;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationStorer
    {
        /// <summary>
        /// Vertex with one blend weight for tweening; the fields run position, blend weight, normal
        /// and one texture pair, which is the order Direct3D expects for the flexible format below
        /// (9 floats, 36 bytes per vertex).
        /// </summary>
        private struct TweenVertex
        {
            public Vector3 p;
            public float blend;
            public Vector3 n;
            public float tu;
            public float tv;
            /// <summary>
            /// PositionBlend1 adds the single blend float after the position, so changing the field
            /// order or adding a field would break the match with this format.
            /// </summary>
            public static readonly VertexFormat Format = (VertexFormat.PositionBlend1 | VertexFormat.Normal | VertexFormat.Texture1);
        }

        /// <summary>
        /// Two full vertices packed back to back, each with position, normal and texture
        /// coordinates (16 floats, 64 bytes); it has no vertex format of its own.
        /// </summary>
        private struct TweenVertex2
        {
            public Vector3 p;
            public Vector3 n;
            public float tu;
            public float tv;

            public Vector3 p1;
            public Vector3 n1;
            public float tu1;
            public float tv1;
        }

        /// <summary>
        /// Returns true on success and otherwise throws, so it never returns false; on success the
        /// holder carries its new characterID, meshID and generic name and is marked unmodified.
        /// </summary>
        public static bool SaveCharacterHolder(
            DataSet dsCharacterList,
            BaseCharacterHolder character,
            Bitmap bitmap,
            string studioName,
            string projectName,
            string groupName,
            string characterName,
            string typeName,
            int overrideingCharacterID)

        {
            try
            {
                // mark vertices customized for normal if normal has been modified for mesh
                foreach (BaseComponent component in character.components)
                {
                    // Only components whose normals were edited have every one of their vertices
                    // flagged, so the edited normals can be told apart from computed ones.
                    if (component.normalsModified)
                    {
                        foreach (BaseVertex v in component.ar_Vertexs)
                        {
                            v.normalCustomized = true;
                        }
                    }
                }

                // Frame matrices are refreshed and profile data recomputed before the character is
                // turned into its source and media files.
                character.CharacterObject.UpdateFrameMatrices();
                character.ComputeProfileData();

                // Both ids start at zero and are overwritten through the out parameters of
                // AddModelToDataSet.
                int characterId = 0;
                int meshId = 0;

                // Create Character Data to be saved

                FileManagerTwoPointThree.CharacterSourceFile importedCharacter;
                FileManagerTwoPointThree.CharacterMediaFile  characterMedia;
                // Builds both the mesh source object and the media object from the holder;
                // ConvertModelInfoToFile then runs on the source object before it is added to the
                // DataSet.
                CreateCharacterHolderSourceFile(character, out importedCharacter, out characterMedia);
                importedCharacter.ConvertModelInfoToFile();

                // Add the Holder to the Data
                int vertexCount;
                int primitiveCount;
                int indexCount;
                // The counts come from the holder's current geometry; only the vertex and
                // primitive counts are passed to the DataSet below.
                character.GetProperties(out vertexCount, out primitiveCount, out indexCount);

                string errorString;

                // overrideingCharacterID is passed straight through, and the ids assigned to the
                // model come back through characterId and meshId; errorString is not checked
                // afterwards.
                AddModelToDataSet(
                   character,
                   dsCharacterList, 
                    studioName,
                    projectName,
                    groupName,
                    characterName,

                    typeName,

                    importedCharacter,
                    characterMedia,
                   character.CharacterObject.frameRoot,
                    vertexCount,
                    primitiveCount,
                    null,
                    overrideingCharacterID,
                    out characterId,
                    out meshId,
                    out errorString);

                // The ids have to be stored on the holder before the thumbnail is saved, because
                // the thumbnail is keyed by character.characterID and character.meshID.
                character.characterID = characterId;
                character.meshID = meshId;
                character.genericName = characterName;

                // save the thumbnail for it
                SaveCharacterThumbneilImage(bitmap, character.characterID, character.meshID);

                ArrayList matTemp = character.GetUsedMaterialList();

                // Cleared only after every save step has finished, so a failure part way leaves
                // the holder marked as modified.
                character.modified = false;

                return true;
            }
            catch(Exception ex)
            {
                // In debug mode the full exception text is shown in a message box before the
                // generic exception is thrown.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }

                // Callers only ever see the message "Action failed."; the original exception is
                // not attached.
                throw new Exception("Action failed.");
            }
        }
        /// <summary>
        /// Groups the texture file lists for one character mesh, keyed by the character id and mesh
        /// id given to the constructor.
        /// </summary>
        public class AddingTextureFileInfo
        {
            public int characterID;
            public int meshID;

            /// <summary>
            /// The three lists start empty and are never null.
            /// </summary>
            public ArrayList textureFileNamesOriginal = new ArrayList();
            public ArrayList textureFileNameFinal = new ArrayList();
            public ArrayList alphaStates = new ArrayList();

            public AddingTextureFileInfo(int characterID, int meshID)
            {
                this.characterID = characterID;
                this.meshID = meshID;
            }
        }
        /// <summary>
        /// Every path it builds has the form ApplicationFolderPathData\Media\Animation
        /// Data\Characters Data Sets\Character_{characterID}\Mesh_{meshID}; for example, character
        /// 7 with mesh 2 uses the folder ...\Character_7\Mesh_2 holding MeshSource.srm and
        /// MediaSource.srm.
        /// </summary>
        public class CharacterSourceClerk
        {
            /// <summary>
            /// The outputs are always non-null empty lists when the media file cannot be read.
            /// Otherwise they are the media object's own lists, which may be null if the file
            /// stored null.
            /// </summary>
            public static void GetTextureFileInfo(int characterID, int meshID, out ArrayList fileNames, out ArrayList arFileBytes,
                    out ArrayList alphaStates)
            {
                fileNames = new ArrayList();
                arFileBytes = new ArrayList();
                alphaStates = new ArrayList();


                // GetMediaFile hides every read or deserialization error and returns null, which
                // is why the null check follows.
                CharacterMediaFile characterMedia = GetMediaFile(characterID, meshID);

                if (characterMedia != null)
                {
                    fileNames = characterMedia.arTexturFileNames;
                    arFileBytes = characterMedia.arBytes;
                    alphaStates = characterMedia.arTextureAlphaState;
                }
            }


            /// <summary>
            /// All outputs start as null and stay null if reading fails. Because out parameters are
            /// written in place, a readable mesh file with an unreadable media file leaves
            /// xFileBytes set while the texture outputs stay null.
            /// </summary>
            public static void GetXFileBytes(int characterID, int meshID, out byte[] xFileBytes, out ArrayList textureFileNames,
                    out ArrayList textureFileBytesColletion, out ArrayList alphaStates)
            {
                xFileBytes = null;
                textureFileNames = null;
                textureFileBytesColletion = null;
                alphaStates = null;

                try
                {
                    // Resolves to the byte-array Read overload, which returns the stored arrays
                    // directly rather than wrapping them in streams.
                    Read(
                                         AbstractGraphicWindow.ApplicationFolderPathData
                                        + @"\Media\Animation Data\Characters Data Sets\Character_" + characterID.ToString() + @"\Mesh_" + meshID.ToString(),
                             out xFileBytes, out textureFileNames, out textureFileBytesColletion, out alphaStates);
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }



            }

            /// <summary>
            /// Works like GetXFileBytes but returns MemoryStreams. If the media file fails after
            /// the mesh file was read, xFileStream is already set when the error is caught.
            /// </summary>
            public static void GetXFileStream(int characterID, int meshID, out MemoryStream xFileStream, out ArrayList textureFileNames,
                    out ArrayList textureStreams, out ArrayList textureAlphaStats)
            {
                xFileStream = null;
                textureFileNames = null;
                textureStreams = null;
                textureAlphaStats = null;

                try
                {
                    Read(
                                         AbstractGraphicWindow.ApplicationFolderPathData
                                        + @"\Media\Animation Data\Characters Data Sets\Character_" + characterID.ToString() + @"\Mesh_" + meshID.ToString(),
                             out xFileStream, out textureFileNames, out textureStreams, out textureAlphaStats);
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }

            }



            /// <summary>
            /// Deserializes MeshSource.srm from the given folder. Unlike the media reader, it shows
            /// the error in debug mode and rethrows it, so a missing or unreadable mesh file
            /// reaches the caller as an exception.
            /// </summary>
            private static CharacterSourceFile GetSourceFile(string path)
            {
                try
                {


                    string fileSource = path + "\\" + "MeshSource.srm";


                    // The cast means the file must hold a serialized CharacterSourceFile; any
                    // other type throws InvalidCastException, which is rethrown below.
                    IFormatter formatter = new BinaryFormatter();
                    using (Stream stream = new FileStream(fileSource,
                                               FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                    CharacterSourceFile result = (CharacterSourceFile)formatter.Deserialize(stream);

                   
                    stream.Close();

                    return result;
                    }
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }

                    throw;
                }


                return null;
            }

            /// <summary>
            /// Deserializes MediaSource.srm from the given folder and returns null on any failure,
            /// including a missing file, without showing or rethrowing the error.
            /// </summary>
            private static CharacterMediaFile GetMediaFile(string path)
            {
                try
                {
                    string fileSource = path + "\\" + "MediaSource.srm";




                    IFormatter formatter = new BinaryFormatter();
                    using (Stream stream = new FileStream(fileSource,
                                             FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                    CharacterMediaFile result = (CharacterMediaFile)formatter.Deserialize(stream);

                    

                    stream.Close();

                    return result;
                    }
                }
                catch
                {
                }

                return null;
            }

            /// <summary>
            /// Reads from the start of the stream whatever its position on entry, and closes the
            /// caller's stream after a successful read; on failure it returns null and does not
            /// close it.
            /// </summary>
            private static CharacterSourceFile GetSourceFile(Stream stream)
            {
                try
                {
                    stream.Position = 0;

                    IFormatter formatter = new BinaryFormatter();

                    CharacterSourceFile result = (CharacterSourceFile)formatter.Deserialize(stream);
                    stream.Close();

                    return result;
                }
                catch
                {
                }


                return null;
            }

            /// <summary>
            /// Same rules as the stream overload for the source file: it rewinds to zero, closes
            /// the stream on success and returns null on any failure.
            /// </summary>
            private static CharacterMediaFile GetMediaFile(Stream stream)
            {
                try
                {
                    stream.Position = 0;

                    IFormatter formatter = new BinaryFormatter();
                    CharacterMediaFile result = (CharacterMediaFile)formatter.Deserialize(stream);

                    stream.Close();

                    return result;
                }
                catch
                {
                }


                return null;
            }

            /// <summary>
            /// Throws when the mesh file is missing, because the path-based reader rethrows.
            /// </summary>
            public static CharacterSourceFile GetSourceFile(int characterID, int meshID)
            {
                return CharacterSourceClerk.GetSourceFile(
                    AbstractGraphicWindow.ApplicationFolderPathData
                   + @"\Media\Animation Data\Characters Data Sets\Character_" + characterID.ToString() + @"\Mesh_" + meshID.ToString());
            }

            /// <summary>
            /// Returns null when the media file is missing or unreadable.
            /// </summary>
            public static CharacterMediaFile GetMediaFile(int characterID, int meshID)
            {
                return CharacterSourceClerk.GetMediaFile(
                    AbstractGraphicWindow.ApplicationFolderPathData
                   + @"\Media\Animation Data\Characters Data Sets\Character_" + characterID.ToString() + @"\Mesh_" + meshID.ToString());
            }

            /// <summary>
            /// Returns only the mesh stream and the texture data; the terrain bounds, height array
            /// and morph data read by the full overload are discarded.
            /// </summary>
            public static void Read(string path, out MemoryStream xFileStream, out ArrayList textureFileNames, out ArrayList textureStreams, out ArrayList textureAlphaStates)
            {
                float x;
                float z;
                float xCam;
                float bottomY;
                float[][] heightsArray;
                int mainCharID;
                int mainCharMeshID;

                Read(
                    path,
                    out xFileStream,
                    out textureFileNames,
                    out textureStreams,
                    out textureAlphaStates,
                    out mainCharID,
                    out mainCharMeshID,
                    out heightsArray,
                    out x,
                    out xCam,
                    out z,
                    out bottomY);
            }

            /// <summary>
            /// Keeps the morph indices and weights and discards the terrain outputs.
            /// </summary>
            public static void Read(string path, out MemoryStream xFileStream, out ArrayList textureFileNames, out ArrayList textureStreams, out ArrayList textureAlphaStates,
                out int[] morphIndices, out float[] morphWeights)
            {
                float x;
                float z;
                float xCam;
                float bottomY;
                float[][] heightsArray;
                int mainCharID;
                int mainCharMeshID;


                Read(
                    path,
                    out xFileStream,
                    out textureFileNames,
                    out textureStreams,
                    out textureAlphaStates,
                    out mainCharID,
                    out mainCharMeshID,
                    out heightsArray,
                    out x,
                    out xCam,
                    out z,
                    out bottomY,
                    out morphIndices,
                    out morphWeights);

            }

            /// <summary>
            /// Keeps the terrain height grid and bounds and discards the morph data.
            /// </summary>
            public static void Read(string path, out MemoryStream xFileStream, out ArrayList textureFileNames, out ArrayList textureStreams, out ArrayList textureAlphaStates, out int heigtshArrayDimension0, out int heigtshArrayDimension1, out float[][] heigtshArray, out float minX, out float maxX, out float minZ,
                   out float maxZ)
            {

                int[] morhphVertexIndics;
                float[] morphVertexWeights;

                Read(
                    path,
                    out xFileStream,
                    out textureFileNames, 
                    out textureStreams,
                    out textureAlphaStates,
                    out heigtshArrayDimension0,
                    out heigtshArrayDimension1,
                    out heigtshArray,
                    out minX,
                    out maxX,
                    out minZ,
                    out maxZ,
                    out morhphVertexIndics, out morphVertexWeights);

            }


            /// <summary>
            /// Full reader that every other stream-returning Read overload calls. The mesh file
            /// must exist, since GetSourceFile rethrows, and the media file must also be readable,
            /// since a null result from GetMediaFile is dereferenced at once.
            /// </summary>
            public static void Read(
                string path, 
                out MemoryStream xFileStream, 
                out ArrayList textureFileNames, 
                out ArrayList textureStreams,
                out ArrayList textureAlphaStates,
                out int heigtshArrayDimension0,
                out int heigtshArrayDimension1,
                out float[][] heigtshArray,
                out float minX,
                out float maxX,
                out float minZ,
                out float maxZ,
                out int[] morphIndices, out float[] morphWeights)

            {
                CharacterSourceFile sourceFile = GetSourceFile(path);

                // A package written with no mesh, such as a texture-only one from the byte-array
                // Write overloads, has null xFileBytes, and then the stream output is null.
                if (sourceFile.xFileBytes != null)
                {
                    xFileStream = new MemoryStream(sourceFile.xFileBytes);
                }
                else
                {
                    xFileStream = null;
                }

                CharacterMediaFile mediaFile = GetMediaFile(path);

                textureFileNames = mediaFile.arTexturFileNames;

                textureAlphaStates = mediaFile.arTextureAlphaState;

                // textureStreams is never null here, even when the media file stores no byte list;
                // in that case it is simply empty.
                textureStreams = new ArrayList();
                if (mediaFile.arBytes != null)
                {


                    foreach (byte[] b in mediaFile.arBytes)
                    {
                        // Null texture entries stay null in the list, so each stream keeps the
                        // same position as its byte array in arBytes.
                        textureStreams.Add(b != null ? new MemoryStream(b) : null);
                    }
                }

                // Bounds and heights are copied whatever the character type; for packages written
                // from a character that is not terrain, the height array was stored as null.
                minX = sourceFile.minX;
                maxX = sourceFile.maxX;
                minZ = sourceFile.minZ;
                maxZ =  sourceFile.maxZ;

                heigtshArrayDimension0 = sourceFile.heigtshArrayDimension0;
                heigtshArrayDimension1 = sourceFile.heigtshArrayDimension1;
                heigtshArray = sourceFile.heigtArray;

                morphIndices = sourceFile.morphIndices;
                morphWeights = sourceFile.morphWeights;

            }

            /// <summary>
            /// Returns the stored arrays and lists themselves without wrapping or copying them.
            /// Both files must be readable, or a NullReferenceException follows for a missing media
            /// file.
            /// </summary>
            public static void Read(string path, out byte[] xFileBytes, out ArrayList textureFileNames, out ArrayList textureFileBytesColletion, out ArrayList alphaStates)
            {
                CharacterSourceFile sourceFile = GetSourceFile(path);
                xFileBytes = sourceFile.xFileBytes;

                CharacterMediaFile mediaFile = GetMediaFile(path);
                textureFileNames = mediaFile.arTexturFileNames;
                textureFileBytesColletion = mediaFile.arBytes;
                alphaStates = mediaFile.arTextureAlphaState;
            }

            /// <summary>
            /// Loads a package into an existing Character. The mesh file is required; the media
            /// file is read only for a full character, neither skeleton-only nor used for
            /// extracting animation.
            /// </summary>
            public static void InitialCharacter(Character character, string path)
            {
                CharacterSourceFile sourceFile = GetSourceFile(path);

                CharacterMediaFile mediaFile = null;

                if (!(character.skeletonObjectOnly || character.isForExtractingAnimation))
                {
                    mediaFile = GetMediaFile(path);
                }

                // Set for every character type, and null when the package holds no mesh bytes.
                character.xFileStream = sourceFile.xFileBytes != null ? new MemoryStream(sourceFile.xFileBytes) : null;

                // only do it for full character. the skeleton only or the character of animation extraxction -- do not get textures
                if ((!character.skeletonObjectOnly) && (mediaFile != null) && (mediaFile.arBytes != null))
                {
                    System.Collections.ArrayList textureStreams = new ArrayList();
                    foreach (byte[] b in mediaFile.arBytes)
                    {
                        textureStreams.Add(b != null ? new MemoryStream(b) : null);
                    }
                    character.textureStreams = textureStreams;
                }
                else
                {
                    character.textureStreams = null;
                }

                // When the media file was skipped or could not be read, the texture names and
                // alpha states already on the character are left as they were.
                if (mediaFile != null)
                {
                    character.textureFileNames_FromSourceFile = mediaFile.arTexturFileNames;

                    character.textureAlphaStates = mediaFile.arTextureAlphaState;
                }

                // For terrain, the stored bounds are copied first, then SetupHeights receives the
                // grid dimensions and the height array.
                if (character is TerrainCharacter)
                {
                    ((TerrainCharacter)character).minX = sourceFile.minX;

                    ((TerrainCharacter)character).maxX = sourceFile.maxX;

                    ((TerrainCharacter)character).minZ = sourceFile.minZ;

                    ((TerrainCharacter)character).maxZ = sourceFile.maxZ;

                    ((TerrainCharacter)character).SetupHeights(sourceFile.heigtshArrayDimension0, sourceFile.heigtshArrayDimension1, sourceFile.heigtArray);
                }
            }

            /// <summary>
            /// Returns only the first texture's bytes, or null when the media file stores no byte
            /// list or an empty one; the media file must be readable.
            /// </summary>
            public static byte[] Read(string path)
            {
                CharacterMediaFile mediaFile = GetMediaFile(path);

                if (mediaFile.arBytes != null && mediaFile.arBytes.Count > 0)
                {

                    return (byte[])mediaFile.arBytes[0];
                }

                return null;
            }

            /// <summary>
            /// Builds a package from a character and files in folderPath, which is joined to file
            /// names with no separator and so must end with one. The mesh bytes come from the first
            /// source present: character.xFileBytes, then character.xFileStream, then a temporary
            /// mesh file, then folderPath + xFileName.
            /// </summary>
            public static void Write(Character character, string folderPath, string xFileName, ArrayList textureFileNames, string destinationPath)
            {
                CharacterSourceFile sourceFile = new CharacterSourceFile();

                if (character.xFileBytes != null)
                {
                    sourceFile.xFileBytes = character.xFileBytes;
                }
                else if (character.xFileStream != null)
                {
                    // Reads from the stream's current position for its full length and then closes
                    // it, so the character's xFileStream cannot be used again after a save.
                    Byte[] bytes = new byte[character.xFileStream.Length];
                    character.xFileStream.Read(bytes, 0, (int)character.xFileStream.Length);
                    character.xFileStream.Close();
                    sourceFile.xFileBytes = bytes;
                }
                else
                {
                    FileStream xFileStream;


                    // A non-empty temporary mesh file name takes priority over xFileName, and that
                    // temporary file is deleted once its bytes are read.
                    if ((character.temperaryMeshFileName != null) && (character.temperaryMeshFileName != string.Empty))
                    {
                        xFileStream = new FileStream(character.temperaryMeshFileName, FileMode.Open, FileAccess.Read);
                    }
                    else
                    {
                        xFileStream = new FileStream(folderPath + xFileName, FileMode.Open, FileAccess.Read);
                    }

                    Byte[] bytes = new byte[xFileStream.Length];
                    xFileStream.Read(bytes, 0, (int)xFileStream.Length);
                    xFileStream.Close();
                    sourceFile.xFileBytes = bytes;


                    // delete if file exists
                    if ((character.temperaryMeshFileName != null) && (character.temperaryMeshFileName != string.Empty))
                    {
                        // Any failure to delete the temporary file is ignored, so the save still
                        // goes ahead.
                        try
                        {
                            FileInfo file = new FileInfo(character.temperaryMeshFileName);

                            if (file != null)
                            {
                                file.Delete();
                            }
                        }
                        catch
                        {
                        }
                    }



                }

                ArrayList arBytes = new ArrayList();

                // Each texture is read whole from folderPath + name, so arBytes keeps the same
                // order as textureFileNames; a missing texture file throws and nothing is written.
                foreach (string t in textureFileNames)
                {

                    FileStream textureStream = new FileStream(folderPath + t, FileMode.Open, FileAccess.Read);
                    Byte[] bytes = new byte[textureStream.Length];
                    textureStream.Read(bytes, 0, (int)textureStream.Length);
                    textureStream.Close();

                    arBytes.Add(bytes);
                }

                // Only terrain stores bounds and a height grid; for other characters the height
                // array is explicitly null.
                if (character is TerrainCharacter)
                {
                    sourceFile.minX = ((TerrainCharacter)character).minX;
                    sourceFile.maxX = ((TerrainCharacter)character).maxX;
                    sourceFile.minZ = ((TerrainCharacter)character).minZ;
                    sourceFile.maxZ = ((TerrainCharacter)character).maxZ;

                    GetHeightsArrayForSourceFile(character, sourceFile);
                }
                else
                {
                    sourceFile.heigtArray = null;
                }

                CharacterMediaFile mediaFile = new CharacterMediaFile();
                mediaFile.arBytes = arBytes;
                mediaFile.arTexturFileNames = textureFileNames;
                // Alpha states come from the character rather than from a parameter, so they must
                // already match textureFileNames in order.
                mediaFile.arTextureAlphaState = character.textureAlphaStates;

                Write(sourceFile, mediaFile, destinationPath);
            }

            /// <summary>
            /// Same packaging as the file-based overload, but the caller supplies the mesh bytes
            /// and the texture byte list, which are stored as given without reading or checking any
            /// files.
            /// </summary>
            public static void Write(Character character, byte[] xFileBytes, ArrayList arTextureBytes, ArrayList textureFileNames, string destinationPath)
            {
                CharacterSourceFile sourceFile = new CharacterSourceFile();

                sourceFile.xFileBytes = xFileBytes;

                if (character is TerrainCharacter)
                {
                    sourceFile.minX = ((TerrainCharacter)character).minX;
                    sourceFile.maxX = ((TerrainCharacter)character).maxX;
                    sourceFile.minZ = ((TerrainCharacter)character).minZ;
                    sourceFile.maxZ = ((TerrainCharacter)character).maxZ;

                    GetHeightsArrayForSourceFile(character, sourceFile);
                }
                else
                {
                    sourceFile.heigtArray = null;
                }

                CharacterMediaFile mediaFile = new CharacterMediaFile();
                mediaFile.arBytes = arTextureBytes;
                mediaFile.arTexturFileNames = textureFileNames;
                mediaFile.arTextureAlphaState = character.textureAlphaStates;

                Write(sourceFile, mediaFile, destinationPath);
            }

            /// <summary>
            /// Writes a texture-only package: the source file has no mesh bytes and no heights, and
            /// the single byte array is appended to the media file's arBytes list as constructed.
            /// </summary>
            public static void Write(byte[] textureFileBytes, string destinationPath, ArrayList textureAlphaStates, ArrayList arTextureFileNames)
            {
                CharacterSourceFile sourceFile = new CharacterSourceFile();

                sourceFile.xFileBytes = null;
                sourceFile.heigtArray = null;

                CharacterMediaFile mediaFile = new CharacterMediaFile();

                mediaFile.arTexturFileNames = arTextureFileNames;

                mediaFile.arBytes.Add(textureFileBytes);

                mediaFile.arTextureAlphaState = textureAlphaStates;

                Write(sourceFile, mediaFile, destinationPath);
            }

            /// <summary>
            /// Like the single-texture overload, but it appends every array in order, so the
            /// position of each texture's bytes follows arTextureFileNames.
            /// </summary>
            public static void Write(byte[][] arTextureFileBytes, string destinationPath, ArrayList textureAlphaStates, ArrayList arTextureFileNames)
            {
                CharacterSourceFile sourceFile = new CharacterSourceFile();

                sourceFile.xFileBytes = null;
                sourceFile.heigtArray = null;
                CharacterMediaFile mediaFile = new CharacterMediaFile();
                mediaFile.arTexturFileNames = arTextureFileNames;

                foreach (byte[] b in arTextureFileBytes)
                {
                    mediaFile.arBytes.Add(b);
                }

                mediaFile.arTextureAlphaState = textureAlphaStates;

                Write(sourceFile, mediaFile, destinationPath);
            }

            /// <summary>
            /// Writes a default-constructed source file and media file; none of the character's
            /// data is stored.
            /// </summary>
            public static void Write(Character character, string destinationPath)
            {
                Write(new CharacterSourceFile(), new CharacterMediaFile(), destinationPath);
            }

            /// <summary>
            /// Writes already-serialized bytes as they are, with no BinaryFormatter step, so they
            /// must hold the serialized objects that GetSourceFile and GetMediaFile expect if they
            /// are to be read back. A null array leaves the existing file untouched, and
            /// FileMode.Create replaces one that is present.
            /// </summary>
            public static void Write(byte[] fileBytesMesh, byte[] fileBytesMedia, string path)
            {
                // save the source xFile Bytes 
                if (fileBytesMesh != null)
                {
                    FileStream stream = new FileStream(path + "\\" + "MeshSource.srm", FileMode.Create);
                    stream.Write(fileBytesMesh, 0, fileBytesMesh.Length);
                    stream.Close();
                }

                // save the media file
                if (fileBytesMedia != null)
                {
                    FileStream stream = new FileStream(path + "\\" + "MediaSource.srm", FileMode.Create);
                    stream.Write(fileBytesMedia, 0, fileBytesMedia.Length);
                    stream.Close();
                }
            }

            /// <summary>
            /// Every Write overload ends here. Each non-null object is serialized into its own
            /// file, replacing any earlier one, and a null object leaves that file unchanged; the
            /// folder must already exist, because FileStream does not create directories.
            /// </summary>
            public static void Write(CharacterSourceFile sf, CharacterMediaFile mf, string destinationPath)
            {
                // save the source xFile Bytes 
                if (sf != null)
                {
                    string fileSource = destinationPath + "\\" + "MeshSource.srm";

                    IFormatter formatter = new BinaryFormatter();
                    // FileShare.None keeps other readers out of the file until it has been fully
                    // serialized.
                    using (Stream stream = new FileStream(fileSource,
                                             FileMode.Create, FileAccess.Write, FileShare.None))
                        formatter.Serialize(stream, sf);
                }

                // save the media file
                if (mf != null)
                {
                    string fileSource = destinationPath + "\\" + "MediaSource.srm";

                    IFormatter formatter = new BinaryFormatter();
                    using (Stream stream = new FileStream(fileSource,
                                             FileMode.Create, FileAccess.Write, FileShare.None))
                        formatter.Serialize(stream, mf);
                }
            }

            /// <summary>
            /// Writes into the standard folder for the character and mesh ids, using the same path
            /// form as the readers.
            /// </summary>
            public static void Write(int characterID, int meshID, CharacterSourceFile sf, CharacterMediaFile mf)
            {
                string folderPath =
                    AbstractGraphicWindow.ApplicationFolderPathData
                   + @"\Media\Animation Data\Characters Data Sets\Character_" + characterID.ToString() + @"\Mesh_" + meshID.ToString();

                Write(sf, mf, folderPath);
            }

            /// <summary>
            /// The cast throws for a character that is not a TerrainCharacter, so this is only
            /// called after a terrain check; it fills the two grid dimensions and the height array
            /// of sf directly through out parameters.
            /// </summary>
            public static void GetHeightsArrayForSourceFile(Character character, CharacterSourceFile sf)
            {
                ((TerrainCharacter)character).GetHeigthsArrayForSourceFile(out sf.heigtshArrayDimension0, out sf.heigtshArrayDimension1, out sf.heigtArray);
            }
        }
    }
}
