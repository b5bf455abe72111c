/*
 * Parses a Wavefront OBJ text file and its MTL material libraries into an Object_OBJ, and turns
 * one parsed object into a character holder with a two-frame skeleton. ReadOBJ reads the file line
 * by line, turns control characters into spaces, splits each line with ReadNextWord or
 * ReadRestOfTheLine, and dispatches on the first keyword. Vertex data goes into running lists,
 * while faces, groups, smoothing and materials go into per-object lists that are swapped out at
 * each later o line. An mtllib line calls ReadOBJMaterial, which uses ReadColorOBJ and
 * ReadFloatOBJ to fill SkinMaterial colours and loads map_Kd textures into temporary files.
 * ConvertOBJObjectToCharacterHolder consumes a finished Object_OBJ by index, so ReadOBJ must run
 * first and return non-null.
 */
using System;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Web;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelFormatConverter
    {
        /// <summary>
        /// Returns null instead of throwing: every failure inside is caught at the end, whether a
        /// missing file, a bad number or an over-limit count. smIn supplies the colours for any
        /// usemtl name that no loaded library defines. The result holds whole-file fields (vPoints,
        /// faceFormat, and the last object's face lists) and per-object ar_ lists that share one
        /// index with objectNames.
        /// </summary>
        private Object_OBJ ReadOBJ(string fileName, SkinMaterial smIn)
        {
            try
            {
                // Counts triangles, not vertices: each stored polygon with n corners adds n - 2,
                // the triangle count of a fan, so a quad adds 2 and a pentagon 3. The running
                // total is checked against BaseComponent.maxNumberFaces.
                int vertexCounter = 0; 

                // Collects each distinct corner form met in any f line across the whole file.
                // After parsing it decides faceFormat, and with it which texture and normal arrays
                // are exported.
                System.Collections.ArrayList faceTypeArray = new System.Collections.ArrayList();
                //0 = v  1 = v//vn  2 = v/vt  3 = v/vt/vn
                
                
                System.Collections.ArrayList objectNames = new System.Collections.ArrayList();

                // The ar_ lists get one entry per object, pushed when a later o line starts a new
                // object and once more after the file ends. They always end up with as many
                // entries as objectNames.
                System.Collections.ArrayList ar_vPoints = new System.Collections.ArrayList();
                System.Collections.ArrayList ar_vTexturePoints = new System.Collections.ArrayList();
                System.Collections.ArrayList ar_vNormals = new System.Collections.ArrayList();
                System.Collections.ArrayList ar_arFaceIndices = new System.Collections.ArrayList();
                System.Collections.ArrayList ar_arFaceUVWs = new System.Collections.ArrayList();
                System.Collections.ArrayList ar_arFaceNormals = new System.Collections.ArrayList();
                System.Collections.ArrayList ar_faceSmoothGroups = new System.Collections.ArrayList();
                System.Collections.ArrayList ar_arPolyGroups = new System.Collections.ArrayList();
                System.Collections.ArrayList ar_faceMaterials = new System.Collections.ArrayList();


                // Working lists for the object being read. Only the six face-related lists are
                // replaced when a new object starts. vPoints, vTexturePoints and vNormals keep
                // growing for the whole file, so face indices resolve against file-wide counts and
                // every ar_ vertex entry refers to this same list.
                System.Collections.ArrayList vPoints = new System.Collections.ArrayList();
                System.Collections.ArrayList vTexturePoints = new System.Collections.ArrayList();
                System.Collections.ArrayList vNormals = new System.Collections.ArrayList();
                System.Collections.ArrayList arFaceIndices = new System.Collections.ArrayList();
                System.Collections.ArrayList arFaceUVWs = new System.Collections.ArrayList();
                System.Collections.ArrayList arFaceNormals = new System.Collections.ArrayList();
                System.Collections.ArrayList faceSmoothGroups = new System.Collections.ArrayList();
                System.Collections.ArrayList arPolyGroups = new System.Collections.ArrayList();
                System.Collections.ArrayList faceMaterials = new System.Collections.ArrayList();

                // Smoothing group number stamped on each following face; reset to 0 when a new
                // object begins.
                int currentSmoothGroup = 0; //0表示 OFF
                // Group list set by the last g line and stored by reference with every following
                // face; null means no group.
                System.Collections.ArrayList currentArPolyGroup = null;
                // Every distinct group name seen in the file, so faces with equal group names in
                // different objects share one GeneralGroup.
                System.Collections.ArrayList generalGroups = new System.Collections.ArrayList();

                ArrayList arTempFaceIndices;
                ArrayList arTempFaceUVWs;
                ArrayList arTempFaceNormals;

                // skinMaterials holds materials loaded from mtllib files, and
                // skinMaterialsInPending holds ones created for usemtl names that no library
                // defined. fileNameOnObjectArray remembers the texture names already handed out,
                // so each loaded texture gets a distinct name.
                System.Collections.ArrayList skinMaterials = new System.Collections.ArrayList();
                System.Collections.ArrayList fileNameOnObjectArray = new System.Collections.ArrayList();
                System.Collections.ArrayList skinMaterialsInPending = new System.Collections.ArrayList();
                SkinMaterial currentSkinMaterial = null;

                // Directory part of the OBJ path, prefixed to mtllib file names so libraries are
                // looked up beside the OBJ.
                string fileNameLessPath = 
                    AnimationStorer.GetFilePathFromFileFullName(fileName);
                // Set when a vn component cannot be parsed. At the end it causes every per-face
                // normal index array to be replaced by null.
                bool bCorrectIInLineEBecauseUNCOLVersionUsesTOOMUGHScolor = false;

                using (StreamReader sr = new StreamReader(fileName))
                {
                    while (true)
                    {
                        string dataString = sr.ReadLine();
                        if (dataString == null)
                        {
                            break;
                        }
                        // Control characters such as tabs become spaces, because ReadNextWord
                        // treats only the space character as a separator. A tab-separated
                        // "v\t1\t2\t3" thus parses like "v 1 2 3".
                        char[] strLine = new char[dataString.Length]; 
                        for (int i = 0; i < dataString.Length; i++)
                        {
                            char c = dataString[i];
                            if (char.IsControl(c))
                            {
                                c = ' ';
                            }
                            strLine[i] = c;
                        }

                        // position starts at -1 because the readers advance before reading.
                        // blankEndReachHere turns true once the last character of the line has
                        // been consumed, and later reads on the same line rely on it to stop.
                        int position = -1;
                        bool blankEndReachHere = false;
                        string aString = ReadNextWord(strLine, ref position,
                            ref blankEndReachHere);
                        // Blank lines and lines starting with # or $ do nothing. Keywords are
                        // compared case-insensitively. Many statements, such as curve, surface and
                        // display settings, are matched only to be ignored, as are unknown
                        // keywords in the final else.
                        if (aString == string.Empty || aString[0] == '#' ||
                            aString[0] == '$')
                        {
                            //come across a new line
                        }
                        else if (string.Compare(aString, "BEVEL", true) == 0)
                        {
                        }
                        else if (string.Compare(aString, "BMAT", true) == 0)
                        { }
                        else if (string.Compare(aString, "C_INTERP", true) == 0)
                        { }
                        else if (string.Compare(aString, "CON", true) == 0)
                        { }
                        else if (string.Compare(aString, "CSTYPE", true) == 0)
                        { }
                        else if (string.Compare(aString, "CTECH", true) == 0)
                        { }
                        else if (string.Compare(aString, "CURV", true) == 0)
                        { }
                        else if (string.Compare(aString, "CURV2", true) == 0)
                        { }
                        else if (string.Compare(aString, "D_INTERP", true) == 0)
                        { }
                        else if (string.Compare(aString, "DEG", true) == 0)
                        { }
                        else if (string.Compare(aString, "END", true) == 0)
                        { }
                        else if (string.Compare(aString, "F", true) == 0)
                        {
                            // Three parallel lists with one entry per corner: position index,
                            // texture index and normal index. Each is zero-based, with -1 when
                            // that corner lacks the component.
                            ArrayList aArIndices = new ArrayList();
                            ArrayList aArUVWs = new ArrayList();
                            ArrayList aArNorms = new ArrayList();

                            // Reads corner tokens until the line ends; empty words from trailing
                            // spaces are skipped.
                            while (!blankEndReachHere)
                            {
                                aString = ReadNextWord(strLine, ref position,
                                    ref blankEndReachHere);
                                if (aString != string.Empty)
                                {
                                    // firstSlackPosition marks the first slash;
                                    // secondSlackPosition ends on the last one, because every
                                    // later slash overwrites it.
                                    int firstSlackPosition = -1;
                                    int secondSlackPosition = -1;
                                    for (int i = 0; i < aString.Length; i++)
                                    {
                                        if (aString[i] == '/')
                                        {
                                            if (firstSlackPosition == -1)
                                            {
                                                firstSlackPosition = i;
                                            }
                                            else
                                            {
                                                secondSlackPosition = i;
                                            }
                                        }
                                    }
                                    string sP = null;
                                    string sUVW = null;
                                    string sNorm = null;
                                    // Splits the token: "7" gives position only, "7/3" position
                                    // and texture, and "7/3/2" all three. "7//2" gives position
                                    // and normal, because the slashes are adjacent and sUVW stays
                                    // null. A token such as "/3" leaves sP null and is rejected
                                    // below.
                                    if (firstSlackPosition == -1)
                                    {
                                        sP = aString;
                                    }
                                    else if (firstSlackPosition > 0)
                                    {
                                        sP = aString.Substring(0, firstSlackPosition);
                                        if (secondSlackPosition == -1)
                                        {
                                            sUVW = aString.Substring(firstSlackPosition + 1,
                                                aString.Length - firstSlackPosition - 1);
                                        }
                                        else if (secondSlackPosition - firstSlackPosition > 0)
                                        {
                                            if (secondSlackPosition - firstSlackPosition > 1)
                                            {
                                                sUVW = aString.Substring(firstSlackPosition + 1,
                                                    secondSlackPosition - firstSlackPosition - 1);
                                            }
                                            sNorm = aString.Substring(secondSlackPosition + 1,
                                                aString.Length - secondSlackPosition - 1);
                                        }
                                    }
                                    // A corner without a position index aborts the whole read; the
                                    // outer catch turns this into a null result.
                                    if (sP == null || sP == string.Empty)
                                    {
                                        throw new System.Exception();
                                    }

                                    // Element types follow the key beside faceTypeArray: 0
                                    // position, 1 position and normal, 2 position and texture, 3
                                    // all three.
                                    int elementType = -1;
                                    if (sUVW == null)
                                    {
                                        if (sNorm == null)
                                        {
                                            elementType = 0;
                                        }
                                        else
                                        {
                                            elementType = 1;
                                        }
                                    }
                                    else if (sNorm == null)
                                    {
                                        elementType = 2;
                                    }
                                    else
                                    {
                                        elementType = 3;
                                    }
                                    if (faceTypeArray.Contains(elementType) == false)
                                    {
                                        faceTypeArray.Add(elementType);
                                    }

                                    // OBJ indices are one-based and may be negative, counting back
                                    // from the items read so far. With 8 vertices read, index 3 is
                                    // stored as 2, and index -1 becomes 8 + 1 - 1 = 8, stored as
                                    // 7, the last vertex. int.Parse throws on non-numeric text,
                                    // which ends the read with null.
                                    if (elementType == 0)
                                    {
                                        int index1 = int.Parse(sP);
                                        if (index1 < 0)
                                        {
                                            index1 = vPoints.Count + 1 + index1;
                                        }
                                        aArIndices.Add(index1 - 1);
                                        aArNorms.Add(-1);
                                        aArUVWs.Add(-1);
                                    }
                                    else if (elementType == 1)
                                    {
                                        int index1 = int.Parse(sP);
                                        if (index1 < 0)
                                        {
                                            index1 = vPoints.Count + 1 + index1;
                                        }
                                        aArIndices.Add(index1 - 1);
                                        // Normal indices resolve against vNormals the same way, so
                                        // a relative index points among the normals read before
                                        // this face.
                                        int index3 = int.Parse(sNorm);
                                        if (index3 < 0)
                                        {
                                            index3 = vNormals.Count + 1 + index3;
                                        }
                                        aArNorms.Add(index3 - 1);
                                        aArUVWs.Add(-1);
                                    }
                                    else if (elementType == 2)
                                    {
                                        int index1 = int.Parse(sP);
                                        if (index1 < 0)
                                        {
                                            index1 = vPoints.Count + 1 + index1;
                                        }
                                        aArIndices.Add(index1 - 1);
                                        // Texture indices resolve against the vTexturePoints read
                                        // so far, with the same one-based and negative rules.
                                        int indexVT = int.Parse(sUVW);
                                        if (indexVT < 0)
                                        {
                                            indexVT = vTexturePoints.Count + 1 + indexVT;
                                        }
                                        aArUVWs.Add(indexVT - 1);
                                        aArNorms.Add(-1);
                                    }
                                    else if (elementType == 3)
                                    {
                                        int index1 = int.Parse(sP);
                                        if (index1 < 0)
                                        {
                                            index1 = vPoints.Count + 1 + index1;
                                        }
                                        aArIndices.Add(index1 - 1);


                                        int indexVT = int.Parse(sUVW);
                                        if (indexVT < 0)
                                        {
                                            indexVT = vTexturePoints.Count + 1 + indexVT;
                                        }
                                        aArUVWs.Add(indexVT - 1);

                                        int index3 = int.Parse(sNorm);
                                        if (index3 < 0)
                                        {
                                            index3 = vNormals.Count + 1 + index3;
                                        }
                                        aArNorms.Add(index3 - 1);
                                    }
                                }
                            }

                            // An f line with no corners aborts the read.
                            if (aArIndices.Count == 0)
                            {
                                throw new System.Exception();
                            }
                            
                            if (aArUVWs.Count == 0)
                            {
                                aArUVWs = null;
                            }
                            if (aArNorms.Count == 0)
                            {
                                aArNorms = null;
                            }
                            // The boxed ArrayList entries are copied into plain int arrays, the
                            // form stored for each face.
                            int[] arFacIndex = null;
                            if (aArIndices != null && aArIndices.Count > 0)
                            {
                                arFacIndex = new int[aArIndices.Count];
                                for (int i = 0; i < aArIndices.Count; i++)
                                {
                                    arFacIndex[i] = (int)aArIndices[i];
                                }
                            }
                            int[] arFacUVW = null;
                            if (aArUVWs != null && aArUVWs.Count > 0)
                            {
                                arFacUVW = new int[aArUVWs.Count];
                                for (int i = 0; i < aArUVWs.Count; i++)
                                {
                                    arFacUVW[i] = (int)aArUVWs[i];
                                }
                            }
                            int[] arFacNorm = null;
                            if (aArNorms != null && aArNorms.Count > 0)
                            {
                                arFacNorm = new int[aArNorms.Count];
                                for (int i = 0; i < aArNorms.Count; i++)
                                {
                                    arFacNorm[i] = (int)aArNorms[i];
                                }
                            }

                            // Faces with fewer than three corners are dropped without error,
                            // though their corner forms were already counted in faceTypeArray.
                            // Every stored face appends one entry to each of six parallel lists,
                            // so entry k of every list describes the same face.
                            if (arFacIndex != null && arFacIndex.Length > 2)
                            {
                                vertexCounter += arFacIndex.Length - 2;
                                // Passing the triangle limit aborts the read with a null result.
                                if (vertexCounter > BaseComponent.maxNumberFaces)
                                {
                                    throw new System.Exception();
                                }
                                arFaceIndices.Add(arFacIndex);
                                arFaceUVWs.Add(arFacUVW);
                                arFaceNormals.Add(arFacNorm);
                                faceSmoothGroups.Add(currentSmoothGroup);
                                arPolyGroups.Add(currentArPolyGroup);
                                faceMaterials.Add(currentSkinMaterial);
                            }
                        }
                        else if (string.Compare(aString, "G", true) == 0)
                        {
                            // ReadRestOfTheLine consumes everything after g in one call, so the
                            // whole trimmed remainder, spaces included, becomes a single group
                            // name. "g arm left" yields the one name "arm left".
                            ArrayList aGroupNames = new ArrayList();
                            while (!blankEndReachHere)
                            {
                                aString = ReadRestOfTheLine(strLine, ref position,
                                ref blankEndReachHere);
                                string oneGroupName = aString.Trim(); //trim Start and end

                                if (oneGroupName != string.Empty)
                                {
                                    aGroupNames.Add(oneGroupName);
                                }
                            }

                            // A bare g line clears the current group, so the following faces carry
                            // null.
                            if (aGroupNames.Count == 0)
                            {
                                currentArPolyGroup = null;
                                continue;
                            }

                            // Each g line builds a new list, so faces read under earlier g lines
                            // keep their own list unchanged.
                            currentArPolyGroup = new System.Collections.ArrayList();
                            foreach (string aName in aGroupNames)
                            {
                                GeneralGroup gg = null;
                                // Group names are compared case-sensitively, unlike keywords. A
                                // name not yet seen creates a GeneralGroup that later g lines
                                // reuse.
                                foreach (GeneralGroup anotherGroup in generalGroups)
                                {
                                    if (anotherGroup.name != string.Empty)
                                    {
                                        if (string.Compare(anotherGroup.name, aName, false) == 0)
                                        {
                                            gg = anotherGroup;
                                            break;
                                        }
                                    }
                                }
                                if (gg == null)
                                {
                                    gg = new GeneralGroup(aName);
                                    generalGroups.Add(gg);
                                }
                                currentArPolyGroup.Add(gg);
                            }
                        }
                        else if (string.Compare(aString, "HOLE", true) == 0)
                        { }
                        else if (string.Compare(aString, "L", true) == 0)
                        { }
                        else if (string.Compare(aString, "LOD", true) == 0)
                        { }
                        else if (string.Compare(aString, "MG", true) == 0)
                        { }
                        else if (string.Compare(aString, "MTLLIB", true) == 0)
                        {
                            // Takes every character after the keyword, so a library name
                            // containing spaces survives. Only its file name is kept, joined to
                            // the OBJ's directory.
                            string aFileName = string.Empty;
                            for (int i = position + 1; i < strLine.Length; i++)
                            {
                                aFileName += strLine[i].ToString();
                            }
                            aFileName = aFileName.Trim();
                            if (aFileName != string.Empty)
                            {
                                aFileName = AnimationStorer.GetFileNameFromFullName(aFileName);
                                aFileName = fileNameLessPath + aFileName;
                                // ReadOBJMaterial returns an empty list when the library file is
                                // missing, so a bad mtllib line does not fail the read.
                                foreach (SkinMaterial sm in ReadOBJMaterial(aFileName))
                                {
                                    skinMaterials.Add(sm);
                                    // Texture names are made distinct from those already assigned,
                                    // so two libraries naming the same texture file get different
                                    // fileNameOnObject values.
                                    if (sm.fileNameOnObject != null &&
                                        sm.fileNameOnObject != string.Empty)
                                    {
                                        sm.fileNameOnObject = 
                                            AnimationStorer.GetUniqueFileName(
                                            sm.fileNameOnObject, fileNameOnObjectArray, null);
                                        fileNameOnObjectArray.Add(sm.fileNameOnObject);
                                    }
                                }
                            }
                        }
                        else if (string.Compare(aString, "O", true) == 0) //new Object
                        {
                            // The object name is the trimmed rest of the line and may be empty. It
                            // is added even when it equals an earlier name; duplicates are renamed
                            // after parsing.
                            string aObjectName = string.Empty;
                            for (int i = position + 1; i < strLine.Length; i++)
                            {
                                aObjectName += strLine[i].ToString();
                            }

                            aObjectName = aObjectName.Trim();
                            objectNames.Add(aObjectName);

                            // The first o line only names the object, so faces read before it
                            // belong to the first object. Each later o line archives the current
                            // face lists, then restarts them along with the smoothing, group and
                            // material state.
                            if (objectNames.Count > 1)
                            {
                                ar_vPoints.Add(vPoints);
                                ar_vTexturePoints.Add(vTexturePoints);
                                ar_vNormals.Add(vNormals);
                                ar_arFaceIndices.Add(arFaceIndices);
                                ar_arFaceUVWs.Add(arFaceUVWs);
                                ar_arFaceNormals.Add(arFaceNormals);
                                ar_faceSmoothGroups.Add(faceSmoothGroups);
                                ar_arPolyGroups.Add(arPolyGroups);
                                ar_faceMaterials.Add(faceMaterials);

                                arFaceIndices = new System.Collections.ArrayList();
                                arFaceUVWs = new System.Collections.ArrayList();
                                arFaceNormals = new System.Collections.ArrayList();
                                faceSmoothGroups = new System.Collections.ArrayList();
                                arPolyGroups = new System.Collections.ArrayList();
                                faceMaterials = new System.Collections.ArrayList();

                                currentSmoothGroup = 0; //0表示 OFF
                                currentArPolyGroup = null;
                                currentSkinMaterial = null;
                            }
                        }
                        else if (string.Compare(aString, "P", true) == 0)
                        { }
                        else if (string.Compare(aString, "PARM", true) == 0)
                        { }
                        else if (string.Compare(aString, "S", true) == 0)
                        {
                            // Reads one word. "off", in any case, means group 0; anything else
                            // must be an integer. A bare s line gives an empty word that int.Parse
                            // rejects, ending the read with null.
                            aString = ReadNextWord(strLine, ref position,
                                    ref blankEndReachHere);
                            if (string.Compare(aString, "OFF", true) == 0)
                            {
                                currentSmoothGroup = 0;
                            }
                            else
                            {
                                currentSmoothGroup = int.Parse(aString);
                            }

                        }
                        else if (string.Compare(aString, "SCRV", true) == 0)
                        { }
                        else if (string.Compare(aString, "SHADOW_OBJ", true) == 0)
                        { }
                        else if (string.Compare(aString, "SP", true) == 0)
                        { }
                        else if (string.Compare(aString, "STECH", true) == 0)
                        { }
                        else if (string.Compare(aString, "STEP", true) == 0)
                        { }
                        else if (string.Compare(aString, "SURF", true) == 0)
                        { }
                        else if (string.Compare(aString, "TRACE_OBJ", true) == 0)
                        { }
                        else if (string.Compare(aString, "TRIM", true) == 0)
                        { }
                        else if (string.Compare(aString, "USEMTL", true) == 0)
                        {
                            // Takes the trimmed rest of the line as the material name. It is
                            // looked up case-insensitively, first among library materials, then
                            // among materials already created for earlier unknown names.
                            currentSkinMaterial = null;
                            string materialName = string.Empty;
                            for (int i = position + 1; i < strLine.Length; i++)
                            {
                                materialName += strLine[i].ToString();
                            }
                            materialName = materialName.Trim();
                            foreach (SkinMaterial sm in skinMaterials)
                            {
                                if (string.Compare(sm.name, materialName, true) == 0)
                                {
                                    currentSkinMaterial = sm;
                                    break;
                                }
                            }
                            if (currentSkinMaterial == null)
                            {
                                foreach (SkinMaterial sm in skinMaterialsInPending)
                                {
                                    if (string.Compare(sm.name, materialName, true) == 0)
                                    {
                                        currentSkinMaterial = sm;
                                        break;
                                    }
                                }
                                // An unknown name gets a new SkinMaterial carrying smIn's diffuse,
                                // ambient, emissive, specular and power. Keeping it in the pending
                                // list makes later usemtl lines with that name reuse the same
                                // instance.
                                if (currentSkinMaterial == null)
                                {
                                    currentSkinMaterial = new SkinMaterial(materialName);
                                    currentSkinMaterial.material.Diffuse = smIn.material.Diffuse;
                                    currentSkinMaterial.material.Ambient = smIn.material.Ambient;
                                    currentSkinMaterial.material.Emissive = smIn.material.Emissive;
                                    currentSkinMaterial.material.Specular = smIn.material.Specular;
                                    currentSkinMaterial.material.Power = smIn.material.Power;
                                    skinMaterialsInPending.Add(currentSkinMaterial);
                                }
                            }

                        }
                        else if (string.Compare(aString, "V", true) == 0)
                        {
                            // Exactly three coordinates are needed. The end-of-line check comes
                            // before each read, so "v 1 2" throws when the third is due, while a
                            // fourth value is ignored. Numbers are parsed with the invariant
                            // culture, so the period is the decimal separator whatever the
                            // machine's locale.
                            float[] aFloatArray = new float[3];
                            for (int i = 0; i < 3; i++)
                            {
                                if (blankEndReachHere)
                                {
                                    throw new System.Exception();
                                }
                                aString = ReadNextWord(strLine, ref position,
                                    ref blankEndReachHere);

                                aFloatArray[i] = My3DUtil.CorrectFloatValue(float.Parse(aString, CultureInfo.InvariantCulture));
                            }
                            Vector3 v3 = new Vector3(aFloatArray[0], aFloatArray[1],
                                aFloatArray[2]);
                            vPoints.Add(v3);
                            // The check follows the Add, so exactly the limit is allowed and one
                            // vertex more aborts the read.
                            if (vPoints.Count > BaseComponent.maxNumberVertices)
                            {
                                throw new System.Exception();
                            }
                        }
                        else if (string.Compare(aString, "VN", true) == 0)
                        {
                            float[] aFloatArray = new float[3];
                            for (int i = 0; i < 3; i++)
                            {
                                if (blankEndReachHere)
                                {
                                    throw new System.Exception();
                                }
                                
                                aString = ReadNextWord(strLine, ref position,
                                    ref blankEndReachHere);

                                // A component that fails to parse stays 0 and sets the flag
                                // instead of aborting. The normal is still added, so later
                                // relative and absolute normal indices keep their positions.
                                try
                                {
                                    float aNum = 
                                        My3DUtil.CorrectFloatValue(float.Parse(aString, CultureInfo.InvariantCulture));
                                    aFloatArray[i] = aNum;
                                }
                                catch
                                {
                                    bCorrectIInLineEBecauseUNCOLVersionUsesTOOMUGHScolor = true;
                                }

                            }
                            Vector3 v3 = new Vector3(aFloatArray[0], aFloatArray[1],
                                aFloatArray[2]);
                            vNormals.Add(v3);
                        }
                        else if (string.Compare(aString, "VT", true) == 0)
                        {
                            // Texture coordinates may have from zero to three values; missing ones
                            // stay 0.
                            float[] aFloatArray = new float[3];
                            for (int i = 0; i < 3; i++)
                            {
                                if (blankEndReachHere)
                                {
                                    //There may not be three VT in some objs.
                                    break;
                                }
                                aString = ReadNextWord(strLine, ref position,
                                    ref blankEndReachHere);
                                aFloatArray[i] = My3DUtil.CorrectFloatValue(float.Parse(aString, CultureInfo.InvariantCulture));
                            }
                            // The second coordinate is flipped because OBJ puts the texture origin
                            // at the bottom-left while Direct3D puts it at the top-left. "vt 0.25
                            // 0.75" is stored as (0.25, 0.25, 0).
                            Vector3 v3 = new Vector3(aFloatArray[0], 1f - aFloatArray[1],
                                aFloatArray[2]);
                            vTexturePoints.Add(v3);

                        }
                        else if (string.Compare(aString, "VP", true) == 0)
                        { }
                        else
                        { }
                    }
                }

#region standarize, this is to put arrays to relative index
                // Archives the last object's lists. With no o line this is the only entry and
                // covers the whole file.
                ar_vPoints.Add(vPoints);
                ar_vTexturePoints.Add(vTexturePoints);
                ar_vNormals.Add(vNormals);
                ar_arFaceIndices.Add(arFaceIndices);
                ar_arFaceUVWs.Add(arFaceUVWs);
                ar_arFaceNormals.Add(arFaceNormals);
                ar_faceSmoothGroups.Add(faceSmoothGroups);
                ar_arPolyGroups.Add(arPolyGroups);
                ar_faceMaterials.Add(faceMaterials);
#endregion
                Object_OBJ object_OBJ = new Object_OBJ();
                // A file without o lines still yields one object, named Object, matching the
                // single archived entry.
                if (objectNames.Count == 0)
                {
                    objectNames.Add("Object");
                }
                // An entry is renamed only when an equal name appears later in the list, so the
                // last of a set of duplicates keeps its name. GetUniqueName gets the whole list to
                // choose from.
                for (int i = 0; i < objectNames.Count; i++)
                {
                    bool bHasDuplicate = false;
                    for (int j = i + 1; j < objectNames.Count; j++)
                    {
                        if ((string)objectNames[i] == (string)objectNames[j])
                        {
                            bHasDuplicate = true;
                            break;
                        }
                    }
                    if (bHasDuplicate)
                    {
                        string newUniqueName = My3DUtil.GetUniqueName(objectNames,
                                (string)objectNames[i]);
                        objectNames[i] = newUniqueName;
                    }
                }
                object_OBJ.objectNames = objectNames;
                // objectName is set only when the first name is non-empty, so a first o line with
                // no text leaves the field untouched.
                if (objectNames.Count > 0)
                {
                    if ((string)objectNames[0] != string.Empty)
                    {
                        object_OBJ.objectName = (string)objectNames[0];
                    }
                }
                // Picks one corner form for the whole file. Any position-only corner, or a mix of
                // types 1 and 2, falls back to 0. Otherwise 1 wins over 3 and 2 wins over 3, and 3
                // is used only when it is the sole form. No face tokens at all leaves -1 and
                // aborts.
                int iFaceFormat = -1;                
                if (faceTypeArray.Contains(0))
                {
                    iFaceFormat = 0;
                }
                else if (faceTypeArray.Contains(1))
                {
                    if (faceTypeArray.Contains(2))
                    {
                        iFaceFormat = 0;
                    }
                    else
                    {
                        iFaceFormat = 1;
                    }
                }
                else if (faceTypeArray.Contains(2))
                {
                    if (faceTypeArray.Contains(1))
                    {
                        iFaceFormat = 0;
                    }
                    else
                    {
                        iFaceFormat = 2;
                    }
                }
                else if (faceTypeArray.Contains(3))
                {
                    iFaceFormat = 3;
                }
                if (iFaceFormat == -1)
                {
                    throw new System.Exception();
                }
                object_OBJ.faceFormat = iFaceFormat;

                // Whole-file arrays: positions are copied whenever any exist, texture points only
                // for formats 2 and 3, and normals only for formats 1 and 3. Otherwise those
                // fields are left untouched.
                if (vPoints.Count > 0)
                {
                    object_OBJ.vPoints = new Vector3[vPoints.Count];
                    for (int i = 0; i < vPoints.Count; i++)
                    {
                        object_OBJ.vPoints[i] = (Vector3)vPoints[i];
                    }
                }
                if (iFaceFormat == 2 || iFaceFormat == 3)
                {
                    object_OBJ.vTexturePoints = new Vector3[vTexturePoints.Count];
                    for (int i = 0; i < vTexturePoints.Count; i++)
                    {
                        object_OBJ.vTexturePoints[i] = (Vector3)vTexturePoints[i];
                    }
                }

                if (iFaceFormat == 1 || iFaceFormat == 3)
                {
                    object_OBJ.vNormals = new Vector3[vNormals.Count];
                    for (int i = 0; i < vNormals.Count; i++)
                    {
                        object_OBJ.vNormals[i] = (Vector3)vNormals[i];
                    }
                }
                // These fields get the working lists, which at this point belong to the last
                // object; the same references are also the final ar_ entries.
                object_OBJ.arFaceIndices = arFaceIndices;
                object_OBJ.arFaceUVWs = arFaceUVWs;
                object_OBJ.arFaceNormals = arFaceNormals;
                object_OBJ.faceSmoothGroups = faceSmoothGroups;
                object_OBJ.arPolyGroups = arPolyGroups;
                object_OBJ.faceMaterials = faceMaterials;

                // Builds one array set per object, indexed like objectNames. Texture and normal
                // arrays are added as null when faceFormat lacks them, keeping every per-object
                // list the same length.
                for (int j = 0; j < objectNames.Count; j++)
                {
                    System.Collections.ArrayList aArVPoints =
                        (System.Collections.ArrayList)ar_vPoints[j];
                    Vector3[] ar_VPoints = new Vector3[aArVPoints.Count];
                    for (int i = 0; i < aArVPoints.Count; i++)
                    {
                        ar_VPoints[i] = (Vector3)vPoints[i];
                    }
                    object_OBJ.ar_vPoints.Add(ar_VPoints);
                    System.Collections.ArrayList aArVTexturePoints =
                        (System.Collections.ArrayList)ar_vTexturePoints[j];

                    Vector3[] ar_vtp = null;
                    if (iFaceFormat == 2 || iFaceFormat == 3)
                    {
                        ar_vtp = new Vector3[aArVTexturePoints.Count];
                        for (int i = 0; i < aArVTexturePoints.Count; i++)
                        {
                            ar_vtp[i] = (Vector3)aArVTexturePoints[i];
                        }
                    }
                    object_OBJ.ar_vTexturePoints.Add(ar_vtp);
                    System.Collections.ArrayList aArVNormals =
                        (System.Collections.ArrayList)ar_vNormals[j];
                    Vector3[] ar_vNorms = null;
                    if (iFaceFormat == 1 || iFaceFormat == 3)
                    {
                        ar_vNorms = new Vector3[aArVNormals.Count];
                        for (int i = 0; i < aArVNormals.Count; i++)
                        {
                            ar_vNorms[i] = (Vector3)aArVNormals[i];
                        }
                    }
                    object_OBJ.ar_vNormals.Add(ar_vNorms);
                }



                // When any vn value failed to parse, every face's normal index array in every
                // object is set to null, dropping per-face normals. The last object's list is the
                // same one held in arFaceNormals, so that field sees the change too.
                if (bCorrectIInLineEBecauseUNCOLVersionUsesTOOMUGHScolor)
                {
                    foreach (System.Collections.ArrayList ar in ar_arFaceNormals)
                    {
                        for (int j = 0; j < ar.Count; j++)
                        {
                            ar[j] = null;
                        }
                    }
                }
                object_OBJ.ar_arFaceIndices = ar_arFaceIndices;
                object_OBJ.ar_arFaceUVWs = ar_arFaceUVWs;
                object_OBJ.ar_arFaceNormals = ar_arFaceNormals;
                object_OBJ.ar_faceSmoothGroups = ar_faceSmoothGroups;
                object_OBJ.ar_arPolyGroups = ar_arPolyGroups;
                object_OBJ.ar_faceMaterials = ar_faceMaterials;

                // Both material sets are returned, so the caller gets the library materials and
                // the ones created for unknown usemtl names.
                object_OBJ.skinMaterials = skinMaterials;
                object_OBJ.skinMaterialsInPending = skinMaterialsInPending;

                return object_OBJ;
            }
            catch (System.Exception ex)
            {
                // Any exception ends up here. A message box shows the details only in debugging
                // mode, and the caller always receives null.
                if (graphicWindow.Debuging)
                {
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                }
                return null;
            }
        }
        /// <summary>
        /// Reads an MTL file into a list of SkinMaterial objects in file order. A missing file
        /// gives an empty list, and any exception stops parsing silently, keeping the materials
        /// already read. Statements before the first newmtl are ignored, because there is no
        /// current material yet.
        /// </summary>
        private ArrayList ReadOBJMaterial(string fileName)
        {
            ArrayList skinMaterials = new ArrayList();
            SkinMaterial currentMaterial = null;
            try
            {
                string fileNameLessPath = AnimationStorer.
                    GetFilePathFromFileFullName(fileName);
                FileInfo fi = new FileInfo(fileName);
                if (fi.Exists)
                {
                    using (StreamReader sr = new StreamReader(fileName))
                    {
                        while (true)
                        {
                            string dataString = sr.ReadLine();
                            if (dataString == null)
                            {
                                break;
                            }
                            // Same control-character cleanup as in ReadOBJ, so tab-separated
                            // values split correctly.
                            char[] strLine = new char[dataString.Length];
                            for (int i = 0; i < dataString.Length; i++)
                            {
                                char c = dataString[i];
                                if (char.IsControl(c))
                                {
                                    c = ' ';
                                }
                                strLine[i] = c;
                            }

                            int position = -1;
                            bool blankEndReachHere = false;
                            string aString = ReadNextWord(strLine, ref position,
                                ref blankEndReachHere);

                            if (aString == string.Empty || aString[0] == '#' ||
                                aString[0] == '$')
                            {
                                //come across a new line
                            }
                            else if (string.Compare(aString, "newmtl", true) == 0)
                            {
                                // newmtl takes the trimmed rest of the line as the name, and the
                                // new material becomes current for the statements that follow.
                                string materialName = string.Empty;
                                for (int i = position + 1; i < strLine.Length; i++)
                                {
                                    materialName += strLine[i].ToString();
                                }
                                materialName = materialName.Trim();
                                currentMaterial = new SkinMaterial(materialName);
                                skinMaterials.Add(currentMaterial);
                            }
                            else if (string.Compare(aString, "Ka", true) == 0)
                            {
                                if (currentMaterial != null)
                                {
                                    // Ka, Kd and Ks go through ReadColorOBJ: "Ka 0.2 0.2 0.2"
                                    // becomes (51, 51, 51), since 0.2 * 255 + 0.5 = 51.5 truncates
                                    // to 51. The three-value Color.FromArgb result is opaque, so
                                    // ambient and specular get full alpha.
                                    currentMaterial.material.Ambient = (Color4)ReadColorOBJ(strLine, ref position,
                                        ref blankEndReachHere);
                                }
                            }
                            else if (string.Compare(aString, "Kd", true) == 0)
                            {
                                if (currentMaterial != null)
                                {
                                    // Kd replaces only red, green and blue. The current diffuse
                                    // alpha is read back and kept, so a d line works whether it
                                    // comes before or after Kd.
                                    currentMaterial.material.Diffuse = (Color4)
                                        Color.FromArgb(
                                        currentMaterial.material.Diffuse.ToColor().A,
                                        ReadColorOBJ(strLine, ref position,
                                        ref blankEndReachHere));
                                }
                            }
                            else if (string.Compare(aString, "Ks", true) == 0)
                            {
                                if (currentMaterial != null)
                                {
                                    currentMaterial.material.Specular = (Color4)ReadColorOBJ(strLine, ref
                                        position, ref blankEndReachHere);
                                }
                            }
                            else if (string.Compare(aString, "d", true) == 0)
                            {
                                // Alpha Color(RGB) 
                                if (currentMaterial != null)
                                {
                                    // d is opacity from 0 to 1, scaled to a byte with rounding and
                                    // clamped: "d 0.5" gives 0.5 * 255 + 0.5 = 128. Only the
                                    // diffuse alpha changes. A line with no number gets
                                    // ReadFloatOBJ's default of 1, fully opaque.
                                    int aInt = (int)(ReadFloatOBJ(strLine, ref position,
                                        ref blankEndReachHere) * 255 + 0.5f);
                                    aInt = Math.Max(0, aInt);
                                    aInt = Math.Min(255, aInt);
                                    currentMaterial.material.Diffuse = (Color4)
                                        Color.FromArgb(aInt, 
                                        currentMaterial.material.Diffuse.ToColor());
                                }
                            }
                            else if (string.Compare(aString, "Ns", true) == 0)
                            {
                                if (currentMaterial != null)
                                {
                                    // Ns becomes the specular power, clamped to the range 0 to
                                    // 1000. A line with no number gives 1.
                                    float aInt = ReadFloatOBJ(strLine, ref
                                        position, ref blankEndReachHere);
                                    aInt = Math.Max(0, aInt);
                                    aInt = Math.Min(1000, aInt);
                                    currentMaterial.material.Power = aInt;
                                }
                            }
                            else if (string.Compare(aString, "map_Kd", true) == 0)
                            {
                                if (currentMaterial != null)
                                {
                                    // The loop runs ReadRestOfTheLine at most once, since that
                                    // call consumes the line. The whole trimmed remainder after
                                    // map_Kd is taken as the texture path; a bare map_Kd leaves
                                    // aFileName null and is skipped.
                                    string aFileName = null;
                                    while (true)
                                    {
                                        if (blankEndReachHere)
                                        {
                                            break;
                                        }
                                        aString = ReadRestOfTheLine(strLine, ref position,
                                            ref blankEndReachHere);

                                        aFileName = aString; 

                                    }     
                                    if(aFileName != null)
                                    {
                                        string filePath;
                                        string fileNameOnly;
                                        // A path in the texture name is joined to the MTL file's
                                        // directory, but only when that directory is non-empty.
                                        // With an empty MTL directory the path part is dropped and
                                        // the bare file name is used.
                                        AnimationStorer.GetFilePathAndFileNameFromFullPath(
                                            aFileName, out filePath, out fileNameOnly);

                                        string texturePath = fileNameLessPath;
                                        if (!string.IsNullOrEmpty(filePath))
                                        {
                                            aFileName = fileNameOnly;
                                            if (!string.IsNullOrEmpty(fileNameLessPath))
                                            {
                                                texturePath += filePath;
                                            }
                                        }
                                        string fileName1 = AnimationStorer.
                                            GetFileNameFromFullName(aFileName);
                                        aFileName = texturePath + fileName1;
                                        fi = new FileInfo(aFileName);
                                        // A missing texture file leaves the material without a
                                        // texture and raises no error.
                                        if (fi.Exists)
                                        {
                                            byte[] fileContentInBytes;
                                            Bitmap aBitmap;
                                            bool bHasAlphaInformation;
                                            bool bHasTransparentPixel;
                                            float heightWidthRatio;
                                           
                                            // When the fetch succeeds, the decoded bitmap is
                                            // disposed at once. Only the raw file bytes are kept,
                                            // written to a temporary file whose path becomes
                                            // fileNameOnMachine, while fileNameOnObject keeps the
                                            // bare name.
                                            if(ImageFileFetcher.Fetch(aFileName,
                                                graphicWindow.device,
                                                64, 64, Color.Gray, true, 
                                                out fileContentInBytes, out aBitmap,
                                                out bHasAlphaInformation,
                                                out bHasTransparentPixel,
                                                out heightWidthRatio))
                                            {
                                                if (aBitmap != null)
                                                {
                                                    aBitmap.Dispose();
                                                    aBitmap = null;
                                                }
                                                if (fileContentInBytes != null)
                                                {                                                    
                                                    currentMaterial.fileNameOnObject = fileName1;
                                                    // alphaState is combined with OR, so once a texture
                                                    // with alpha sets it, it stays set.
                                                    currentMaterial.alphaState |= bHasAlphaInformation;
                                                    currentMaterial.fileNameOnMachine =
                                                        AnimationStorer.WriteTemperaryTextureFile(
                                                        fileContentInBytes);
                                                }
                                                else
                                                {
                                                    currentMaterial.fileNameOnMachine = null;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // A specular power of 0 would give an exponent of 0, which does not narrow the
            // highlight at any angle. Such materials therefore get a black specular colour, which
            // turns highlights off.
            foreach (SkinMaterial sm in skinMaterials)
            {
                if (sm.material.Power == 0f)
                {
                    sm.material.Specular = (Color4)Color.FromArgb(0, 0, 0);
                }
            }
            return skinMaterials;
        }
        #region Functions for obj
        /// <summary>
        /// Returns the first word in the rest of the line that starts with a digit or a period and
        /// parses as a float, skipping the others: "d -halo 0.5" returns 0.5. Negative numbers
        /// start with '-' and are skipped too. When no word qualifies, the result is 1.
        /// </summary>
        private float ReadFloatOBJ(char[] strLine, ref int position, ref bool lineEndReached)
        {
            while (true)
            {
                if (lineEndReached)
                {
                    break;
                }
                string aString = ReadNextWord(strLine, ref position,
                        ref lineEndReached);
                aString = aString.Trim();
                if (aString != string.Empty)
                {
                    char c = aString[0];
                    if (Char.IsDigit(c) || c == '.')
                    {
                        try
                        {
                            float aFInt = My3DUtil.CorrectFloatValue(float.Parse(aString, CultureInfo.InvariantCulture));
                            return aFInt;
                        }
                        catch
                        {
                        }
                    }
                }
                
            }
            return 1f;
        }
        /// <summary>
        /// Reads up to three channel values in the range 0 to 1, each scaled to 0 to 255 with
        /// rounding. Green and blue start at -1 as markers, so a single value is repeated: "Ka 0.5"
        /// gives (128, 128, 128). Red starts at 0, so a line with no value gives black. Any parse
        /// failure, as with a non-numeric word after Kd, returns white.
        /// </summary>
        private Color ReadColorOBJ(char[] strLine, ref int position, ref bool lineEndReached)
        {
            try
            {
                int[] colorArray = new int[3];
                colorArray[0] = 0;
                colorArray[1] = -1;
                colorArray[2] = -1;

                for (int i = 0; i < 3; i++)
                {
                    if (lineEndReached)
                    {
                        break;
                    }
                    string aString = ReadNextWord(strLine, ref position,
                            ref lineEndReached);

                    // Out-of-range values are clamped: 1.2 gives 306 before clamping and ends as
                    // 255, and -0.1 gives -25 and ends as 0.
                    int aIntValue = (int)(My3DUtil.CorrectFloatValue(float.Parse(aString, CultureInfo.InvariantCulture)) * 255 + 0.5f);
                    aIntValue = Math.Max(0, aIntValue);
                    aIntValue = Math.Min(255, aIntValue);
                    colorArray[i] = aIntValue;
                }
                if (colorArray[1] == -1)
                {
                    colorArray[1] = colorArray[0];
                }
                if (colorArray[2] == -1)
                {
                    colorArray[2] = colorArray[0];
                }
                Color aColor = Color.FromArgb(colorArray[0], colorArray[1], colorArray[2]);
                return aColor;
            }
            catch { }
            return Color.White; 
        }
        private string ReadNextWord_Obselete(char[] strLine, ref int position, ref bool lineEndReached)
        {
            string aString = string.Empty;
            while (position < strLine.Length - 1)
            {
                position++;
                char cc = strLine[position];
                if (cc == ' ')
                {
                    if (aString != string.Empty)
                    {
                        break;
                    }
                }
                else
                {
                    aString += cc.ToString();
                    if (cc == '"' || cc == '(' || cc == ')' || cc == '{' || 
                        cc == '}' || cc == '[' || cc == ']')
                    {
                        break;
                    }
                }
            }
            if (position == strLine.Length - 1)
            {
                lineEndReached = true;
            }
            return aString;
        }
        /// <summary>
        /// Returns the next space-separated word after position and leaves position on the
        /// character that ended it. Leading spaces are skipped by moving begin. A quote or bracket
        /// ends the word and is included in it, so "a(b" reads as "a(" then "b". A rest of line
        /// that is empty or all spaces returns an empty string.
        /// </summary>
        private string ReadNextWord(char[] strLine, ref int position, ref bool lineEndReached)
        {
            string aString = string.Empty;
            int begin = position + 1;
            int count = 0;
            while (position < strLine.Length - 1)
            {
                position++;
                char cc = strLine[position];
                if (cc == ' ')
                {
                    if (count > 0)
                    {
                        break;
                    }
                    begin++;
                }
                else
                {
                    count++;
                    if (cc == '"' || cc == '(' || cc == ')' || cc == '{' ||
                        cc == '}' || cc == '[' || cc == ']')
                    {
                        break;
                    }
                }
            }
            // begin has been moved past any leading spaces, so begin and count bracket the word
            // exactly.
            if (count > 0)
            {
                aString = new string(strLine, begin, count);
            }

            // Set only when the scan stops on the last character. For "v 1 2" the third call
            // returns "2" and sets the flag, while earlier words that end at a space leave it
            // false. On a zero-length line, position stays -1, which equals Length - 1, so the
            // flag is set too.
            if (position == strLine.Length - 1)
            {
                lineEndReached = true;
            }
            return aString;
        }
        /// <summary>
        /// Appends every character after position up to the end of the line and returns them
        /// trimmed. Afterwards lineEndReached is true, so callers looping on the flag run it once.
        /// </summary>
        private string ReadRestOfTheLine(char[] strLine, ref int position, ref bool lineEndReached)
        {
            string aString = string.Empty;
            while (position < strLine.Length - 1)
            {
                position++;
                char cc = strLine[position];
                aString += cc.ToString();
            }
            if (position == strLine.Length - 1)
            {
                lineEndReached = true;
            }
            return aString.Trim();
        }
        #endregion

        /// <summary>
        /// Wraps the object at index in a parsed Object_OBJ in a new character: a root frame named
        /// Bone_Root and one child frame named after the object, which BuildComponentFromOBJ fills.
        /// index must fall within objectNames. smIn is added to the holder only when the builder
        /// reports that it is needed.
        /// </summary>
        private BaseCharacterHolder ConvertOBJObjectToCharacterHolder(
            Object_OBJ object_OBJ, int index,
            string characterName, SkinMaterial smIn)
        {
            // Passed to DoCommonImportTask; the holder always gets the two-frame skeleton built
            // below.
            bool HasBone = true;
            Character aCharacter = new StandardCharacter(-1, -1, null, false,
                characterName,
                null, null, Guid.NewGuid().ToString(),
                false, null, null, graphicWindow, false, false);
            BaseCharacterHolder characterHolder = new BaseCharacterHolder();
            characterHolder.CharacterObject = aCharacter;
            aCharacter.genericName = null;
            aCharacter.isInModeling = true;
            aCharacter.boneVisible = true;

            // Both frames start with identity current and previous transforms, so the object is
            // imported without any offset or rotation of its own.
            FrameDerived frameRoot = new FrameDerived();
            aCharacter.frameRoot = frameRoot;
            frameRoot.TransformationMatrix = Matrix.Identity;
            frameRoot.TransformMatrixPrev = Matrix.Identity;
            frameRoot.Name = "Bone_Root";
            frameRoot.character = aCharacter;

            FrameDerived frame1 = new FrameDerived();
            frame1.TransformationMatrix = Matrix.Identity;
            frame1.TransformMatrixPrev = Matrix.Identity;
            frame1.Name = (string)object_OBJ.objectNames[index];
            frame1.character = aCharacter;

            frameRoot.AppendChild(frame1);

            bool bCreateMaterial;
            // bCreateMaterial comes back from BuildComponentFromOBJ and decides whether smIn is
            // registered with the holder.
            BuildComponentFromOBJ(characterHolder, frame1, object_OBJ, index, smIn, out bCreateMaterial);

            if (bCreateMaterial)
            {
                characterHolder.AddMaterial(smIn);
            }

                // Identity except M33 = -1, which mirrors the Z axis and so flips the handedness
                // of the coordinates: a point (1, 2, 3) maps to (1, 2, -3). The matrix goes to
                // DoCommonImportTask together with the bone flag.
                Matrix mC = Matrix.Identity;
                mC.M11 = 1;
                mC.M12 = 0;
                mC.M13 = 0;
                mC.M21 = 0;
                mC.M22 = 1;
                mC.M23 = 0;
                mC.M31 = 0;
                mC.M32 = 0;
                mC.M33 = -1;
            DoCommonImportTask(characterHolder, HasBone, mC, true, true);
            return characterHolder;
        }
    }
}
