/*
 * Loads a Wavefront OBJ file into per-object lists of vertex positions, vertex colors, texture
 * coordinates, normals and face data, using two passes over one reader. The first pass only counts
 * v, vn, vt and f lines and records how many faces each o section holds. The second pass rewinds
 * the stream, allocates arrays of exactly those sizes and fills them, while also handling faces,
 * groups, smoothing groups, material libraries and usemtl assignments. Each later o line closes
 * the current object: its arrays are appended to the output lists and the per-object state is
 * reset, while vertex arrays and counters run on across the whole file. After reading, duplicate
 * vertex positions can optionally be merged and face indices remapped, and any exception ends the
 * read with false.
 */
using SlimDX;
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region ModelFormatConverterTopLayer

        public partial class ModelFormatConverterTopLayer
        {
            //Static Methods
            public static Boolean ReadOBJ_Static(
                bool canMergeDuplicatedPoints,
                LanlaNor.BaseGraphicWindow graphicWindow,
                string fileName,
                string alternativeTextureFilePath,
                out bool objectNameExistsInFile,
                LanlaNor.SkinMaterial smIn,
                //
                out ArrayList faceFormats,
                out ArrayList objectNames,
                out ArrayList ar_vPoints,
                out ArrayList ar_vPoints_Color,
                out ArrayList ar_vTexturePoints,
                out ArrayList ar_vNormals,
                //
                out ArrayList ar_arFaceIndices,
                out ArrayList ar_arFaceUVWs,
                out ArrayList ar_arFaceNormals,
                out ArrayList ar_faceSmoothGroups,
                out ArrayList ar_arPolyGroups,
                out ArrayList ar_faceMaterials,
                out ArrayList ar_existingPolyGroups,
                //
                out ArrayList skinMaterials,
                out ArrayList skinMaterialsInPending,
                out bool normalValueReadingFailed
            )
            {
                // Every out list is created before the try block, so callers receive non-null
                // lists even when the read fails, possibly holding the objects appended before the
                // exception.
                faceFormats = new ArrayList();
                objectNames = new ArrayList();
                ar_vPoints = new ArrayList();
                ar_vPoints_Color = new ArrayList();
                ar_vTexturePoints = new ArrayList();
                ar_vNormals = new ArrayList();
                ar_arFaceIndices = new ArrayList();
                ar_arFaceUVWs = new ArrayList();
                ar_arFaceNormals = new ArrayList();
                ar_faceSmoothGroups = new ArrayList();
                ar_arPolyGroups = new ArrayList();
                ar_faceMaterials = new ArrayList();
                ar_existingPolyGroups = new ArrayList();
                skinMaterials = new ArrayList();
                skinMaterialsInPending = new ArrayList();
                normalValueReadingFailed = false;
                objectNameExistsInFile = false;

                // Any exception below ends the read in the catch at the end and makes the method
                // return false: the bare exceptions thrown for malformed lines, parse errors from
                // Int32.Parse or Single.Parse, and an out-of-range array index.
                try
                {
                    // These counters hold file-wide totals after phase 0; phase 1 resets them to
                    // zero and reuses them both as write positions into the matching arrays and as
                    // the base for resolving negative OBJ indices.
                    int numberVertexPoints = 0;
                    int numberTextureVertexPoints = 0;
                    int numberVertexNormals = 0;
                    Vector3[] vPoints = null;
                    Vector3[] vPoints_Color = null;
                    Vector3[] vTexturePoints = null;
                    Vector3[] vNormals = null;
                    int numberObjects = 0;
                    int numberFaces = 0;
                    // Face count per object, filled by phase 0: entry 0 covers the faces before
                    // and under the first o line, and entry k covers the faces under the (k+1)-th
                    // o line.
                    ArrayList ar_faceNrs = new ArrayList();
                    // Per-face arrays for the current object. In phase 1 faces is allocated up
                    // front, but the UV, normal, smoothing-group, poly-group and material arrays
                    // stay null until a face needs them, so a null entry in an output list means
                    // the object has no such data.
                    FaceInts[] faces = null;
                    FaceInts[] arFaceUVWs = null;
                    FaceInts[] arFaceNormals = null;
                    // Smoothing group per face. Faces under s off or s 0 are never written, so
                    // they keep the zero the array starts with.
                    int[] arFace_smoothGroupNr = null;
                    // Poly-group number per face, an index into ar_existingGroups; -1 marks a face
                    // outside any group.
                    int[] arPolyGroups = null;
                    // Material code per face: 0 means none, i+1 means skinMaterials[i], and -(i+1)
                    // means skinMaterialsInPending[i].
                    int[] faceMaterials = null;
                    int faceIndex = 0;
                    // Smoothing group set by the latest s line; it applies to every following face
                    // until another s or o line changes it.
                    int smoothingGroupNr = 0;
                    // Set once an s value fails to parse; from then on every s line in the file
                    // yields 0.
                    bool tooBigVertexSmoothingGroupNumber = false;
                    // Groups named by g lines in the current object, in order of first appearance.
                    // A group's position in this list is the poly-group number stored per face.
                    ArrayList ar_existingGroups = new ArrayList();
                    ArrayList faceGroups = null;
                    // Index of the active group in ar_existingGroups, or -1 when no g line is in
                    // effect.
                    int currentGroupNr = -1;
                    // File names already given to materials' fileNameOnObject. Materials from
                    // every mtllib line are checked against this list so that each one gets a
                    // distinct name.
                    ArrayList ar_usedFileNamesOnObject = new ArrayList();
                    SkinMaterial skinMaterial = null;
                    // Material code applied to each following face, using the same sign convention
                    // as faceMaterials.
                    int faceMaterialNr = 0;

                    // Folder of the OBJ file; names on mtllib lines are resolved relative to it.
                    string filePath = AnimationStorer.GetFilePathFromFileFullName(fileName);

                    // One reader serves both passes; phase 1 rewinds it instead of reopening the
                    // file.
                    using (StreamReader sr = new StreamReader(fileName, Encoding.Default))
                    {
                        // Two passes are needed because the arrays have a fixed size: phase 0
                        // counts the entries, and phase 1 allocates exactly that many and fills
                        // them.
                        for (int phase = 0; phase < 2; phase++)
                        {
                            //Phase 0
                            if (phase == 0)
                            {
                                string line;
                                while ((line = sr.ReadLine()) != null)
                                {
                                    // Control characters, tabs included, are replaced by spaces in
                                    // a same-length array before any word is read; phase 1 does
                                    // the same.
                                    char[] lineChars = new char[line.Length];
                                    for (int i = 0; i < line.Length; i++)
                                    {
                                        char c = line[i];

                                        if (Char.IsControl(c))
                                        {
                                            c = ' ';
                                        }

                                        lineChars[i] = c;
                                    }

                                    // A startIndex of -1 means no character has been consumed yet.
                                    // Each ReadNextWord_Static call returns the next word,
                                    // advances startIndex and sets readToLineEnd, which the loops
                                    // below use to stop.
                                    int startIndex = -1;
                                    bool readToLineEnd = false;
                                    String firstWord = ReadNextWord_Static(lineChars, ref startIndex, ref readToLineEnd);

                                    // Only v, vn, vt, f and o are counted here, compared
                                    // case-insensitively; every other keyword waits for phase 1.
                                    if (firstWord != String.Empty)
                                    {
                                        //Points
                                        if (String.Compare(firstWord, "V", true) == 0)
                                        {
                                            numberVertexPoints++;
                                        }
                                        else if (String.Compare(firstWord, "VN", true) == 0)
                                        {
                                            numberVertexNormals++;
                                        }
                                        else if (String.Compare(firstWord, "VT", true) == 0)
                                        {
                                            numberTextureVertexPoints++;
                                        }
                                        //Faces
                                        else if (String.Compare(firstWord, "F", true) == 0)
                                        {
                                            numberFaces++;
                                        }
                                        //Objects
                                        else if (String.Compare(firstWord, "O", true) == 0)
                                        {
                                            numberObjects++;

                                            // Faces seen before the first o line stay with the
                                            // first object, so a count is only closed at the
                                            // second and later o lines. With objects holding 4, 6
                                            // and 2 faces, the list becomes [4, 6, 2].
                                            if (numberObjects > 1)
                                            {
                                                ar_faceNrs.Add(numberFaces);
                                                numberFaces = 0;
                                            }
                                        }
                                    }
                                }

                                // Closes the last object's count; a file with no o lines yields a
                                // single entry holding all of its faces.
                                ar_faceNrs.Add(numberFaces);
                            }
                            //Phase 1
                            else
                            {
                                // Vertex arrays are sized once for the whole file, not per object,
                                // because OBJ indices are file-global. Position and color get the
                                // same length so they stay paired by index.
                                vPoints = new Vector3[numberVertexPoints];
                                vPoints_Color = new Vector3[numberVertexPoints];
                                // From here on, the counters restart at 0 and serve as write
                                // positions.
                                numberVertexPoints = 0;

                                vNormals = new Vector3[numberVertexNormals];
                                numberVertexNormals = 0;

                                vTexturePoints = new Vector3[numberTextureVertexPoints];
                                numberTextureVertexPoints = 0;

                                faceIndex = 0;

                                // The first object's face array takes its size from entry 0 of the
                                // phase-0 counts; each later object gets its array when its o line
                                // is read.
                                faces = new FaceInts[(int)ar_faceNrs[0]];

                                arFaceUVWs = null;
                                arFaceNormals = null;
                                arFace_smoothGroupNr = null;
                                arPolyGroups = null;

                                ar_existingGroups = new ArrayList();

                                faceMaterials = null;

                                // Moving the base stream back is not enough on its own, because
                                // the StreamReader still holds buffered text from the end of the
                                // file. DiscardBufferedData drops that text so reading restarts at
                                // byte 0.
                                sr.BaseStream.Position = 0;
                                sr.DiscardBufferedData();

                                // Scratch buffers reused across lines. Only tempPoint_Color is
                                // reset for each v line. A vt component that a line omits, or a vn
                                // component that fails to parse, keeps the value from the previous
                                // such line, or 0 before the first one.
                                float[] tempPoint = new float[3];
                                float[] tempPoint_Color = new float[] { 0, 0, 1 };
                                float[] tempPoint_Normal = new float[3];
                                float[] tempPoint_Texture = new float[3];

                                string str;

                                while ((str = sr.ReadLine()) != null)
                                {
                                    // A leading U+FEFF character is stripped so it cannot become
                                    // part of the first word of a line.
                                    str = str.TrimStart('\uFEFF');
                                    char[] lineChars = new char[str.Length];
                                    for (int i = 0; i < str.Length; i++)
                                    {
                                        char c = str[i];

                                        if (Char.IsControl(c))
                                        {
                                            c = ' ';
                                        }

                                        lineChars[i] = c;
                                    }

                                    int startIndex = -1;
                                    bool readToLineEnd = false;
                                    String firstWord = ReadNextWord_Static(lineChars, ref startIndex, ref readToLineEnd);

                                    // Lines whose first word starts with # or $ are skipped
                                    // outright, and so are the listed free-form curve and surface
                                    // keywords. Other unrecognized keywords fall through every
                                    // branch below and are ignored as well.
                                    if (firstWord != String.Empty && firstWord[0] != '#' && firstWord[0] != '$' &&
                                        String.Compare(firstWord, "BEVEL", true) != 0 &&
                                        String.Compare(firstWord, "BMAT", true) != 0 &&
                                        String.Compare(firstWord, "C_INTERP", true) != 0 &&
                                        String.Compare(firstWord, "CON", true) != 0 &&
                                        String.Compare(firstWord, "CSTYPE", true) != 0 &&
                                        String.Compare(firstWord, "CTECH", true) != 0 &&
                                        String.Compare(firstWord, "CURV", true) != 0 &&
                                        String.Compare(firstWord, "CURV2", true) != 0 &&
                                        String.Compare(firstWord, "D_INTERP", true) != 0 &&
                                        String.Compare(firstWord, "DEG", true) != 0 &&
                                        String.Compare(firstWord, "END", true) != 0 )
                                    {
                                        //Faces
                                        if (String.Compare(firstWord, "F", true) == 0)
                                        {
                                            // Each remaining word is one face corner, written as
                                            // v, v/vt, v//vn or v/vt/vn. The loop reads corners
                                            // until the line ends, so a face gets as many corners
                                            // as its line holds.
                                            while (!readToLineEnd)
                                            {
                                                firstWord = ReadNextWord_Static(lineChars, ref startIndex, ref readToLineEnd);

                                                if (firstWord != String.Empty)
                                                {
                                                    int first = -1;
                                                    int second = -1;

                                                    // first is the position of the first slash and
                                                    // second the position of the last slash after it.
                                                    // For 7/3/2 they are 1 and 3; for 7//2 they are 1
                                                    // and 2.
                                                    for (int i = 0; i < firstWord.Length; i++)
                                                    {
                                                        if (firstWord[i] == '/')
                                                        {
                                                            if (first == -1)
                                                            {
                                                                first = i;
                                                            }
                                                            else
                                                            {
                                                                second = i;
                                                            }
                                                        }
                                                    }

                                                    String word_0 = null;
                                                    String word_1 = null;
                                                    String word_2 = null;

                                                    // Splits the corner into its vertex, texture and
                                                    // normal parts. 7 gives only word_0; 7/3 gives
                                                    // word_1 "3"; 7//2 leaves word_1 null because the
                                                    // slashes are adjacent and gives word_2 "2"; 7/3/2
                                                    // gives all three parts. A corner that starts with a
                                                    // slash leaves word_0 null.
                                                    if (first == -1)
                                                    {
                                                        word_0 = firstWord;
                                                    }
                                                    else if (first > 0)
                                                    {
                                                        word_0 = firstWord.Substring(0, first);

                                                        if (second == -1)
                                                        {
                                                            word_1 = firstWord.Substring(first + 1, firstWord.Length - first - 1);
                                                        }
                                                        else if ((second - first) > 0)
                                                        {
                                                            if ((second - first) > 1)
                                                            {
                                                                word_1 = firstWord.Substring(first + 1, second - first - 1);
                                                            }

                                                            word_2 = firstWord.Substring(second + 1, firstWord.Length - second - 1);
                                                        }
                                                    }

                                                    // A corner without a vertex index aborts the whole
                                                    // read.
                                                    if (word_0 == null || word_0 == String.Empty)
                                                    {
                                                        throw new Exception();
                                                    }

                                                    // The format code follows from which parts are
                                                    // present: 0 = v, 1 = v//vn, 2 = v/vt, 3 = v/vt/vn.
                                                    int faceFormat = -1;

                                                    if (word_1 == null)
                                                    {
                                                        if (word_2 == null)
                                                        {
                                                            faceFormat = 0;
                                                        }
                                                        else
                                                        {
                                                            faceFormat = 1;
                                                        }
                                                    }
                                                    else if (word_2 == null)
                                                    {
                                                        faceFormat = 2;
                                                    }
                                                    else
                                                    {
                                                        faceFormat = 3;
                                                    }

                                                    // faceFormats records each distinct corner format
                                                    // seen anywhere in the file, in order of first
                                                    // appearance, across all objects.
                                                    if (!faceFormats.Contains(faceFormat))
                                                    {
                                                        faceFormats.Add(faceFormat);
                                                    }

                                                    if (faceFormat == 0)
                                                    {
                                                        // Int32.Parse throws on anything that is not a plain
                                                        // integer, which ends the read with false.
                                                        int faceCalculated = Int32.Parse(word_0);

                                                        if (faceCalculated < 0)
                                                        {
                                                            // Negative OBJ indices count back from the vertices
                                                            // read so far. With 10 vertices read, -1 becomes 10
                                                            // + 1 - 1 = 10, the same as writing 10, and the
                                                            // shared -1 below then turns it into zero-based
                                                            // index 9.
                                                            faceCalculated = numberVertexPoints + 1 + faceCalculated;
                                                        }

                                                        // Stores the zero-based vertex index as the next
                                                        // corner of the current face. faceIndex must stay
                                                        // below faces.Length, which phase 0 sized by
                                                        // counting these same f lines.
                                                        FaceInts.AddPoint(ref faces[faceIndex], faceCalculated - 1);
                                                    }
                                                    else if (faceFormat == 1)
                                                    {
                                                        int faceCalculated = Int32.Parse(word_0);

                                                        if (faceCalculated < 0)
                                                        {
                                                            faceCalculated = numberVertexPoints + 1 + faceCalculated;
                                                        }

                                                        FaceInts.AddPoint(ref faces[faceIndex], faceCalculated - 1);

                                                        // The normal index resolves negatives against the
                                                        // normals read so far: -2 with 5 normals read
                                                        // becomes 4, which is then stored as index 3.
                                                        int normalCalculated = Int32.Parse(word_2);

                                                        if (normalCalculated < 0)
                                                        {
                                                            normalCalculated = numberVertexNormals + 1 + normalCalculated;
                                                        }

                                                        // The normal index array is created on the first
                                                        // corner that carries a normal and is sized like
                                                        // faces. Faces without normals in a mixed file keep
                                                        // default entries.
                                                        if (arFaceNormals == null)
                                                        {
                                                            arFaceNormals = new FaceInts[faces.Length];
                                                        }

                                                        FaceInts.AddPoint(ref arFaceNormals[faceIndex], normalCalculated - 1);
                                                    }
                                                    else if (faceFormat == 2)
                                                    {
                                                        int faceCalculated = Int32.Parse(word_0);

                                                        if (faceCalculated < 0)
                                                        {
                                                            faceCalculated = numberVertexPoints + 1 + faceCalculated;
                                                        }

                                                        FaceInts.AddPoint(ref faces[faceIndex], faceCalculated - 1);

                                                        // Texture indices resolve negatives the same way,
                                                        // counting back from the vt lines read so far.
                                                        int uvwCalculated = Int32.Parse(word_1);

                                                        if (uvwCalculated < 0)
                                                        {
                                                            uvwCalculated = numberTextureVertexPoints + 1 + uvwCalculated;
                                                        }

                                                        // Created lazily like the normal array, so it
                                                        // remains null for an object whose faces carry no
                                                        // texture indices.
                                                        if (arFaceUVWs == null)
                                                        {
                                                            arFaceUVWs = new FaceInts[faces.Length];
                                                        }

                                                        FaceInts.AddPoint(ref arFaceUVWs[faceIndex], uvwCalculated - 1);
                                                    }
                                                    else if (faceFormat == 3)
                                                    {
                                                        int faceCalculated = Int32.Parse(word_0);

                                                        if (faceCalculated < 0)
                                                        {
                                                            faceCalculated = numberVertexPoints + 1 + faceCalculated;
                                                        }

                                                        FaceInts.AddPoint(ref faces[faceIndex], faceCalculated - 1);

                                                        int uvwCalculated = Int32.Parse(word_1);

                                                        if (uvwCalculated < 0)
                                                        {
                                                            uvwCalculated = numberTextureVertexPoints + 1 + uvwCalculated;
                                                        }

                                                        if (arFaceUVWs == null)
                                                        {
                                                            arFaceUVWs = new FaceInts[faces.Length];
                                                        }

                                                        FaceInts.AddPoint(ref arFaceUVWs[faceIndex], uvwCalculated - 1);

                                                        int normalCalculated = Int32.Parse(word_2);

                                                        if (normalCalculated < 0)
                                                        {
                                                            normalCalculated = numberVertexNormals + 1 + normalCalculated;
                                                        }

                                                        if (arFaceNormals == null)
                                                        {
                                                            arFaceNormals = new FaceInts[faces.Length];
                                                        }

                                                        FaceInts.AddPoint(ref arFaceNormals[faceIndex], normalCalculated - 1);
                                                    }
                                                }
                                            }

                                            // Per-face attributes are recorded after the corners.
                                            // A face under s 0 or s off is not written and keeps
                                            // the array's default 0.
                                            if (smoothingGroupNr != 0)
                                            {
                                                if (arFace_smoothGroupNr == null)
                                                {
                                                    arFace_smoothGroupNr = new int[faces.Length];
                                                }

                                                arFace_smoothGroupNr[faceIndex] = smoothingGroupNr;
                                            }

                                            // The poly-group array is created on the first grouped
                                            // face and filled with -1. Faces before the first g
                                            // line, and faces after an empty g line, therefore
                                            // read as ungrouped.
                                            if (currentGroupNr > -1)
                                            {
                                                if (arPolyGroups == null)
                                                {
                                                    arPolyGroups = new int[faces.Length];

                                                    for (int i = 0; i < arPolyGroups.Length; i++)
                                                    {
                                                        arPolyGroups[i] = -1;
                                                    }
                                                }

                                                arPolyGroups[faceIndex] = currentGroupNr;
                                            }

                                            // A material code of 0 leaves the face unwritten, so 0
                                            // in faceMaterials means no usemtl was in effect.
                                            if (faceMaterialNr != 0)
                                            {
                                                if (faceMaterials == null)
                                                {
                                                    faceMaterials = new int[faces.Length];
                                                }

                                                faceMaterials[faceIndex] = faceMaterialNr;
                                            }

                                            // The slot advances only after a complete f line, so
                                            // faceIndex always equals the number of faces read for
                                            // the current object.
                                            faceIndex++;
                                        }
                                        //Group
                                        else if (String.Compare(firstWord, "G", true) == 0)
                                        {
                                            // The names on a g line are collected from the rest of
                                            // the line; a g line with no names clears the current
                                            // group.
                                            ArrayList tagNames = new ArrayList();

                                            while (!readToLineEnd)
                                            {
                                                firstWord = ReadRestOfTheLine(lineChars, ref startIndex, ref readToLineEnd);

                                                String tagName = firstWord.Trim();

                                                if (tagName != String.Empty)
                                                {
                                                    tagNames.Add(tagName);
                                                }
                                            }

                                            // With no names, later faces belong to no group until
                                            // the next non-empty g line.
                                            if (tagNames.Count == 0)
                                            {
                                                faceGroups = null;
                                                currentGroupNr = -1;
                                            }
                                            else
                                            {
                                                faceGroups = new ArrayList();

                                                // Only the first collected name selects the group,
                                                // because the break at the end of the loop body ends
                                                // the loop after a single pass.
                                                foreach (String tagName in tagNames)
                                                {
                                                    GeneralGroup groupFound = null;

                                                    for (int i = 0; i < ar_existingGroups.Count; i++)
                                                    {
                                                        GeneralGroup existingGroup = (GeneralGroup)ar_existingGroups[i];

                                                        // Group names are compared case-sensitively, unlike
                                                        // the keywords, so g Body and g body make two
                                                        // separate groups. A match reuses that group's
                                                        // index.
                                                        if (existingGroup.name != String.Empty && String.Compare(existingGroup.name, tagName, false) == 0)
                                                        {
                                                            groupFound = existingGroup;
                                                            currentGroupNr = i;

                                                            break;
                                                        }
                                                    }

                                                    // A new name is appended and its index becomes the
                                                    // current group; for example, the third distinct
                                                    // name gets number 2.
                                                    if (groupFound == null)
                                                    {
                                                        currentGroupNr = ar_existingGroups.Count;

                                                        groupFound = new GeneralGroup(tagName);

                                                        ar_existingGroups.Add(groupFound);
                                                    }

                                                    faceGroups.Add(groupFound);

                                                    break;
                                                }
                                            }
                                        }
                                        else if (String.Compare(firstWord, "HOLE", true) == 0)
                                        {

                                        }
                                        else if (String.Compare(firstWord, "L", true) == 0)
                                        {

                                        }
                                        else if (String.Compare(firstWord, "LOD", true) == 0)
                                        {

                                        }
                                        else if (String.Compare(firstWord, "MG", true) == 0)
                                        {
                                            //mg [group_number] [res (optional)]
                                        }
                                        //Material library
                                        else if (String.Compare(firstWord, "MTLLIB", true) == 0)
                                        {
                                            // The rest of the line, trimmed, is taken as a single
                                            // file name, so any spaces inside it are kept.
                                            String materialLine = String.Empty;

                                            for (int i = (startIndex + 1); i < lineChars.Length; i++)
                                            {
                                                materialLine += lineChars[i].ToString();
                                            }

                                            materialLine = materialLine.Trim();

                                            if (materialLine != String.Empty)
                                            {
                                                // Any folder part written in the OBJ is dropped, and
                                                // the file is looked up next to the OBJ file itself.
                                                materialLine = AnimationStorer.GetFileNameFromFullName(materialLine);
                                                materialLine = filePath + materialLine;

                                                // Materials from each mtllib line are appended to
                                                // skinMaterials in file order. Their positions there
                                                // are what usemtl later encodes as positive material
                                                // codes.
                                                ArrayList tempSkinMaterials = ReadOBJMaterial(
                                                    graphicWindow,
                                                    materialLine,
                                                    alternativeTextureFilePath
                                                );

                                                foreach (SkinMaterial sm in tempSkinMaterials)
                                                {
                                                    skinMaterials.Add(sm);

                                                    //Solve unique name for the second or more materials
                                                    if (sm.fileNameOnObject != null && sm.fileNameOnObject != String.Empty)
                                                    {
                                                        // Each material's fileNameOnObject is made unique
                                                        // against the names already used, and the result is
                                                        // added to that list for the checks that follow.
                                                        sm.fileNameOnObject = AnimationStorer.GetUniqueFileName(sm.fileNameOnObject, ar_usedFileNamesOnObject, null);

                                                        ar_usedFileNamesOnObject.Add(sm.fileNameOnObject);
                                                    }
                                                }
                                            }
                                        }
                                        //Object-name
                                        else if (String.Compare(firstWord, "O", true) == 0)
                                        {
                                            // In phase 1, any o line marks that the file names its
                                            // objects.
                                            objectNameExistsInFile = true;

                                            String objectName = string.Empty;

                                            for (int i = (startIndex + 1); i < lineChars.Length; i++)
                                            {
                                                objectName += lineChars[i].ToString();
                                            }

                                            objectName = objectName.Trim();

                                            // Each o line adds one name. With no o lines,
                                            // objectNames stays empty, yet one object is still
                                            // output at the end.
                                            objectNames.Add(objectName);

                                            // The first o line starts the first object without
                                            // output, since faces before it already belong to that
                                            // object; each later o line closes the current object.
                                            if (objectNames.Count > 1)
                                            {
                                                // Every object's entry refers to the same file-wide
                                                // vertex, color, texture and normal arrays, so face
                                                // indices stay file-global. The per-face arrays
                                                // appended next belong to this object alone.
                                                ar_vPoints.Add(vPoints);
                                                ar_vPoints_Color.Add(vPoints_Color);
                                                ar_vTexturePoints.Add(vTexturePoints);
                                                ar_vNormals.Add(vNormals);

                                                //
                                                ar_arFaceIndices.Add(faces);
                                                ar_arFaceUVWs.Add(arFaceUVWs);
                                                ar_arFaceNormals.Add(arFaceNormals);
                                                ar_faceSmoothGroups.Add(arFace_smoothGroupNr);
                                                ar_arPolyGroups.Add(arPolyGroups);
                                                ar_faceMaterials.Add(faceMaterials);
                                                ar_existingPolyGroups.Add(ar_existingGroups);

                                                // Per-object state is reset here, but the vertex,
                                                // normal and texture counters are not, so negative
                                                // indices in later objects still count back over the
                                                // whole file.
                                                faceIndex = 0;

                                                // objectNames.Count - 1 is the new object's
                                                // position; the second o line, for example, takes
                                                // its size from ar_faceNrs[1].
                                                faces = new FaceInts[(int)ar_faceNrs[objectNames.Count - 1]];

                                                arFaceUVWs = null;
                                                arFaceNormals = null;
                                                arFace_smoothGroupNr = null;
                                                arPolyGroups = null;

                                                // A fresh group list starts the poly-group numbering
                                                // for the new object at 0 again.
                                                ar_existingGroups = new ArrayList();

                                                faceMaterials = null;
                                                // Smoothing group, group and material settings do
                                                // not carry over into the next object. A face needs
                                                // a new s, g or usemtl line after o to receive them.
                                                smoothingGroupNr = 0;

                                                faceGroups = null;
                                                currentGroupNr = -1;

                                                skinMaterial = null;
                                                faceMaterialNr = 0;
                                            }
                                        }
                                        //Parameter space vertices
                                        else if (String.Compare(firstWord, "P", true) == 0)
                                        {

                                        }
                                        else if (String.Compare(firstWord, "PARM", true) == 0)
                                        {

                                        }
                                        //Smoothing group
                                        else if (String.Compare(firstWord, "S", true) == 0)
                                        {
                                            // An s line takes one word: off, a number, or anything
                                            // else, which fails to parse.
                                            firstWord = ReadNextWord_Static(lineChars, ref startIndex, ref readToLineEnd);

                                            // After a failed parse the flag stays set for the rest
                                            // of the file, so every later s line, valid or not,
                                            // gives 0.
                                            if (tooBigVertexSmoothingGroupNumber || String.Compare(firstWord, "OFF", true) == 0)
                                            {
                                                smoothingGroupNr = 0;
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // The word is parsed as Int64 before the cast to
                                                    // int. A word that is not an integer within Int64
                                                    // range reaches the catch.
                                                    smoothingGroupNr = (int)Int64.Parse(firstWord);
                                                }
                                                catch
                                                {
                                                    tooBigVertexSmoothingGroupNumber = true;

                                                    //Debug
                                                    if (AbstractGraphicWindow.DebugingStatic)
                                                    {
                                                        MessageBox.Show(firstWord);
                                                    }

                                                    smoothingGroupNr = 0;
                                                }
                                            }
                                        }
                                        else if (String.Compare(firstWord, "SCRV", true) == 0)
                                        {

                                        }
                                        else if (String.Compare(firstWord, "SHADOW_OBJ", true) == 0)
                                        {
                                            //shadow_obj [filename]
                                        }
                                        else if (String.Compare(firstWord, "SP", true) == 0)
                                        {

                                        }
                                        else if (String.Compare(firstWord, "STECH", true) == 0)
                                        {

                                        }
                                        else if (String.Compare(firstWord, "STEP", true) == 0)
                                        {

                                        }
                                        else if (String.Compare(firstWord, "SURF", true) == 0)
                                        {

                                        }
                                        else if (String.Compare(firstWord, "TRACE_OBJ", true) == 0)
                                        {
                                            //trace_obj [filename]
                                        }
                                        else if (String.Compare(firstWord, "TRIM", true) == 0)
                                        {

                                        }
                                        //Use material
                                        else if (String.Compare(firstWord, "USEMTL", true) == 0)
                                        {
                                            // usemtl first clears the current material, so the
                                            // previous one never stays in effect. The lookup below
                                            // always ends with some material, creating a pending
                                            // one if needed.
                                            skinMaterial = null;
                                            faceMaterialNr = 0;

                                            String materialName = string.Empty;
                                            
                                            for (int i = (startIndex + 1); i < lineChars.Length; i++)
                                            {
                                                materialName += lineChars[i].ToString();
                                            }
                                            
                                            materialName = materialName.Trim();
                                            
                                            // Loaded materials are searched first, comparing names
                                            // case-insensitively. The first match wins and gives
                                            // code i+1; skinMaterials[2], for example, gives 3.
                                            for (int i = 0; i < skinMaterials.Count; i++)
                                            {
                                                SkinMaterial sm = (SkinMaterial)skinMaterials[i];
                                            
                                                if (String.Compare(sm.name, materialName, true) == 0)
                                                {
                                                    skinMaterial = sm;

                                                    faceMaterialNr = (i + 1);

                                                    break;
                                                }
                                            }
                                            
                                            // A name not yet loaded from any mtllib line goes to
                                            // the pending list. This also covers a usemtl line
                                            // that appears before its mtllib line.
                                            if (skinMaterial == null)
                                            {
                                                for (int i = 0; i < skinMaterialsInPending.Count; i++)
                                                {
                                                    SkinMaterial sm = (SkinMaterial)skinMaterialsInPending[i];

                                                    if (String.Compare(sm.name, materialName, true) == 0)
                                                    {
                                                        skinMaterial = sm;

                                                        // Pending materials get negative codes, so they
                                                        // never clash with loaded ones;
                                                        // skinMaterialsInPending[1], for example, gives -2.
                                                        faceMaterialNr = -(i + 1);

                                                        break;
                                                    }
                                                }

                                                if (skinMaterial == null)
                                                {
                                                    // An unknown name creates a pending material that
                                                    // carries that name and copies the lighting values
                                                    // of smIn. Its code is minus the new list length, so
                                                    // the first one gets -1.
                                                    skinMaterial = new SkinMaterial(materialName);

                                                    skinMaterial.material.Diffuse = smIn.material.Diffuse;
                                                    skinMaterial.material.Ambient = smIn.material.Ambient;
                                                    skinMaterial.material.Emissive = smIn.material.Emissive;
                                                    skinMaterial.material.Specular = smIn.material.Specular;
                                                    skinMaterial.material.Power = smIn.material.Power;

                                                    skinMaterialsInPending.Add(skinMaterial);

                                                    faceMaterialNr = -(skinMaterialsInPending.Count);
                                                }
                                            }
                                        }
                                        //Vertex coordinates
                                        else if (String.Compare(firstWord, "V", true) == 0)
                                        {
                                            // The vertex color defaults to 0,0,1 for every v line,
                                            // so a line with only x y z gets that color.
                                            tempPoint_Color[0] = 0F;
                                            tempPoint_Color[1] = 0F;
                                            tempPoint_Color[2] = 1F;

                                            //Read vertex point
                                            for (int i = 0; i < 3; i++)
                                            {
                                                // x, y and z are required; a v line that ends early
                                                // aborts the read.
                                                if (readToLineEnd)
                                                {
                                                    throw new Exception();
                                                }

                                                firstWord = ReadNextWord_Static(lineChars, ref startIndex, ref readToLineEnd);

                                                // Numbers are parsed with the invariant culture, so
                                                // a dot is the decimal separator whatever the system
                                                // locale, and then passed through
                                                // My3DUtil.CorrectFloatValue.
                                                tempPoint[i] = My3DUtil.CorrectFloatValue(Single.Parse(firstWord, CultureInfo.InvariantCulture));
                                            }

                                            //Read color point
                                            for (int i = 0; i < 3; i++)
                                            {
                                                // Up to three further values are read as the vertex
                                                // color. A partial color keeps the defaults for the
                                                // missing parts: v 1 2 3 0.5 gives the color
                                                // 0.5,0,1.
                                                if (readToLineEnd)
                                                {
                                                    break;
                                                }

                                                firstWord = ReadNextWord_Static(lineChars, ref startIndex, ref readToLineEnd);

                                                if (firstWord == null)
                                                {
                                                    break;
                                                }

                                                tempPoint_Color[i] = My3DUtil.CorrectFloatValue(Single.Parse(firstWord, CultureInfo.InvariantCulture));
                                            }

                                            //
                                            vPoints[numberVertexPoints].X = tempPoint[0];
                                            vPoints[numberVertexPoints].Y = tempPoint[1];
                                            vPoints[numberVertexPoints].Z = tempPoint[2];

                                            // Position and color share the index
                                            // numberVertexPoints, so vPoints_Color[k] is always
                                            // the color of vPoints[k].
                                            vPoints_Color[numberVertexPoints].X = tempPoint_Color[0];
                                            vPoints_Color[numberVertexPoints].Y = tempPoint_Color[1];
                                            vPoints_Color[numberVertexPoints].Z = tempPoint_Color[2];

                                            numberVertexPoints++;

                                            // The vertex total across the whole file is limited by
                                            // BaseComponent.maxNumberVertices. Going over it
                                            // aborts the read, and the method returns false.
                                            if (numberVertexPoints > BaseComponent.maxNumberVertices)
                                            {
                                                throw new Exception();
                                            }
                                        }
                                        //Vertex normals
                                        else if (String.Compare(firstWord, "VN", true) == 0)
                                        {
                                            // A vn line must have three values. A missing value
                                            // aborts the read, while a value that fails to parse
                                            // only sets normalValueReadingFailed and keeps that
                                            // component's previous value.
                                            for (int i = 0; i < 3; i++)
                                            {
                                                if (readToLineEnd)
                                                {
                                                    throw new Exception();
                                                }

                                                firstWord = ReadNextWord_Static(lineChars, ref startIndex, ref readToLineEnd);

                                                try
                                                {
                                                    float value = My3DUtil.CorrectFloatValue(Single.Parse(firstWord, CultureInfo.InvariantCulture));

                                                    tempPoint_Normal[i] = value;
                                                }
                                                catch
                                                {
                                                    normalValueReadingFailed = true;
                                                }
                                            }

                                            // A normal is stored even when one of its values
                                            // failed to parse, so the normal count still matches
                                            // the vn lines counted in phase 0.
                                            vNormals[numberVertexNormals].X = tempPoint_Normal[0];
                                            vNormals[numberVertexNormals].Y = tempPoint_Normal[1];
                                            vNormals[numberVertexNormals].Z = tempPoint_Normal[2];

                                            numberVertexNormals++;
                                        }
                                        //Texture coordinates
                                        else if (String.Compare(firstWord, "VT", true) == 0)
                                        {
                                            // vt reads up to three values, so u v lines are
                                            // accepted. An omitted w keeps the previous vt line's
                                            // value: vt 0.5 0.25 after vt 0.1 0.2 0.7 yields
                                            // 0.5,0.25,0.7.
                                            for (int i = 0; i < 3; i++)
                                            {
                                                if (readToLineEnd)
                                                {
                                                    break;
                                                }

                                                firstWord = ReadNextWord_Static(lineChars, ref startIndex, ref readToLineEnd);

                                                // Unlike vn, a vt value that fails to parse aborts
                                                // the whole read.
                                                tempPoint_Texture[i] = My3DUtil.CorrectFloatValue(Single.Parse(firstWord, CultureInfo.InvariantCulture));
                                            }

                                            vTexturePoints[numberTextureVertexPoints].X = tempPoint_Texture[0];
                                            vTexturePoints[numberTextureVertexPoints].Y = tempPoint_Texture[1];
                                            vTexturePoints[numberTextureVertexPoints].Z = tempPoint_Texture[2];

                                            numberTextureVertexPoints++;
                                        }
                                        //Vertex parameter values
                                        else if (String.Compare(firstWord, "VP", true) == 0)
                                        {

                                        }
                                    }
                                }
                            }
                        }
                    }
                    
                    // The last object, or the only one in a file without o lines, is appended
                    // after the reader closes, so each output list ends with one entry per object.
                    ar_vPoints.Add(vPoints);
                    ar_vPoints_Color.Add(vPoints_Color);
                    ar_vTexturePoints.Add(vTexturePoints);
                    ar_vNormals.Add(vNormals);

                    //
                    ar_arFaceIndices.Add(faces);
                    ar_arFaceUVWs.Add(arFaceUVWs);
                    ar_arFaceNormals.Add(arFaceNormals);
                    ar_faceSmoothGroups.Add(arFace_smoothGroupNr);
                    ar_arPolyGroups.Add(arPolyGroups);
                    ar_faceMaterials.Add(faceMaterials);
                    ar_existingPolyGroups.Add(ar_existingGroups);

                    //Merge duplicated points
                    if (canMergeDuplicatedPoints)
                    {
                        // Positions count as duplicates only when every coordinate differs by less
                        // than this. At float precision, that amounts to exact equality for all
                        // but values very close to zero.
                        Single epsilon = 0.0000000001F;

                        // Each object's entry starts as the same file-wide vertex array. Replacing
                        // an entry below does not change that array, so every object computes its
                        // mapping from the original points.
                        for (int objectNr = 0; objectNr < ar_vPoints.Count; objectNr++)
                        {
                            Vector3[] thisVPoints = (Vector3[])ar_vPoints[objectNr];
                            Vector3[] thisVPoints_Color = (Vector3[])ar_vPoints_Color[objectNr];

                            // newPointNrs maps each original vertex index to its index in the
                            // merged list; pointHasDuplicatedPoints marks vertices already folded
                            // into an earlier one.
                            bool[] pointHasDuplicatedPoints = new bool[thisVPoints.Length];
                            int[] newPointNrs = new int[thisVPoints.Length];

                            bool mergingPointsOccurred = false;

                            ArrayList ar_mergedPoints = new ArrayList();
                            ArrayList ar_mergedColors = new ArrayList();

                            // Each vertex not yet merged becomes a kept point and claims every
                            // later vertex at the same position. For A(0,0,0), B(1,0,0), C(0,0,0),
                            // the map is [0,1,0], the merged list is A,B, and the color kept is
                            // that of the first occurrence. The pairwise scan takes time quadratic
                            // in the vertex count.
                            for (int i = 0; i < thisVPoints.Length; i++)
                            {
                                if (!pointHasDuplicatedPoints[i])
                                {
                                    Vector3 point_i = thisVPoints[i];

                                    // The kept point's new index is its position in the merged
                                    // list, which grows by one for each kept point.
                                    newPointNrs[i] = ar_mergedPoints.Count;

                                    ar_mergedPoints.Add(point_i);
                                    ar_mergedColors.Add(thisVPoints_Color[i]);

                                    for (int j = (i + 1); j < thisVPoints.Length; j++)
                                    {
                                        Vector3 point_j = thisVPoints[j];

                                        if (Math.Abs(point_j.X - point_i.X) < epsilon && Math.Abs(point_j.Y - point_i.Y) < epsilon && Math.Abs(point_j.Z - point_i.Z) < epsilon)
                                        {
                                            newPointNrs[j] = newPointNrs[i];

                                            pointHasDuplicatedPoints[j] = true;

                                            mergingPointsOccurred = true;
                                        }
                                    }
                                }
                            }

                            // Arrays are rebuilt only when a merge happened; otherwise the object
                            // keeps its original arrays and face indices.
                            if (mergingPointsOccurred)
                            {
                                thisVPoints = new Vector3[ar_mergedPoints.Count];
                                thisVPoints_Color = new Vector3[ar_mergedPoints.Count];

                                for (int i = 0; i < ar_mergedPoints.Count; i++)
                                {
                                    thisVPoints[i] = (Vector3)ar_mergedPoints[i];
                                    thisVPoints_Color[i] = (Vector3)ar_mergedColors[i];
                                }

                                ar_vPoints[objectNr] = thisVPoints;
                                ar_vPoints_Color[objectNr] = thisVPoints_Color;

                                // Only vertex indices are remapped. UV and normal indices refer to
                                // their own arrays and stay as read.
                                faces = (FaceInts[])ar_arFaceIndices[objectNr];

                                if (faces != null && faces.Length > 0)
                                {
                                    for (int faceNr = 0; faceNr < faces.Length; faceNr++)
                                    {
                                        // A face's numCount corners are stored in point0 to
                                        // point3, and further corners in points starting at offset
                                        // 0 for the fifth corner. Each corner is replaced by its
                                        // merged index.
                                        for (int pointAmountIndex = 0; pointAmountIndex < faces[faceNr].numCount; pointAmountIndex++)
                                        {
                                            switch (pointAmountIndex)
                                            {
                                                case 0:

                                                    faces[faceNr].point0 = newPointNrs[faces[faceNr].point0];

                                                    break;
                                                case 1:

                                                    faces[faceNr].point1 = newPointNrs[faces[faceNr].point1];

                                                    break;
                                                case 2:

                                                    faces[faceNr].point2 = newPointNrs[faces[faceNr].point2];

                                                    break;
                                                case 3:

                                                    faces[faceNr].point3 = newPointNrs[faces[faceNr].point3];

                                                    break;
                                                default:

                                                    faces[faceNr].points[pointAmountIndex - 4] = newPointNrs[(int)faces[faceNr].points[pointAmountIndex - 4]];

                                                    break;
                                            }
                                        }
                                    }
                                }
                            }

                            ar_mergedPoints.Clear();
                        }
                    }

                    // Reaching this line means both passes, and the merge if requested, completed
                    // without an exception.
                    return true;
                }
                catch (Exception ex)
                {
                    // Failures are shown only in debug mode; otherwise the caller sees just the
                    // false result and whatever the out lists hold.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }

                return false;
            }
        }

        #endregion
    }
}
