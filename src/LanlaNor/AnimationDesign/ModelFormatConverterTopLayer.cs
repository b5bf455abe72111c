/*
 * Reads Wavefront MTL material libraries into lists of SkinMaterial objects, and turns one parsed
 * OBJ object into a CharacterHolder that holds a root frame, child frames and mesh components. The
 * MTL reader walks each line with a shared char-array cursor. ReadNextWord_Static,
 * ReadFloatOBJ_Static, ReadColorOBJ_Static and ReadRestOfTheLine all advance the same ref position
 * and set the same ref lineEndReached flag, so they must be called in the order the tokens appear
 * on the line. The converter builds a single-mesh character first. Depending on the import
 * settings, it can then split that mesh into one frame and component per polygon group. After that
 * it applies the up-axis matrix and rebuilds smoothing, bones and animation data.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>
            /// Window handed to the StandardCharacter constructor in
            /// ConvertOBJObjectToCharacterHolder; the mesh containers are created with
            /// modelDesigner.graphicWindow instead.
            /// </summary>
            protected LanlaNor.BaseGraphicWindow graphicWindow = null;
            /// <summary>
            /// Owning designer; passed to each new CharacterHolder and read for its graphicWindow
            /// and meshHierarchyModeUIHidden flag during conversion.
            /// </summary>
            ModelDesigner modelDesigner { get;  }
            /// <summary>
            /// Parses an MTL file line by line and returns its materials in file order, one
            /// SkinMaterial per newmtl line, duplicate names included. Ka, Kd, Ks, d, Ns and map_Kd
            /// lines change only the most recent material. A missing file yields an empty list. An
            /// exception stops the parse but keeps every material read so far, so a partly readable
            /// file still returns something.
            /// </summary>
            static ArrayList ReadOBJMaterial(LanlaNor.BaseGraphicWindow graphicWindow, string fileName, string alternativeTextureFilePath)
            {
                ArrayList ar_Materials = new ArrayList();
                LanlaNor.SkinMaterial currentMaterial = null;
                try
                {
                    // Folder of the MTL file, passed to CreateTexture together with the
                    // alternative path so that texture names can be resolved against it.
                    string pathString = AnimationStorer.GetFilePathFromFileFullName(fileName);
                    FileInfo fileInfo = new FileInfo(fileName);
                    if (fileInfo.Exists)
                    {

                        using (System.IO.StreamReader sr = new System.IO.StreamReader(fileName, System.Text.Encoding.Default))
                        {
                            string aLine;
                            while ((aLine = sr.ReadLine()) != null)
                            {
                                // Control characters such as tabs become spaces, because
                                // ReadNextWord_Static only treats ' ' as a separator; "Kd\t1 0 0"
                                // would otherwise read as a single word.
                                char[] aLine2 = new char[aLine.Length];
                                int pos0;
                                for (int i = 0; i < aLine.Length; i++)
                                {
                                    char c = aLine[i];
                                    if (System.Char.IsControl(c))
                                        c = ' ';
                                    aLine2[i] = c;
                                }
                                // The cursor starts at -1 because every reader begins at position
                                // + 1; after the first word it rests on the separator that ended
                                // that word.
                                pos0 = -1;
                                bool lineEndReached = false;
                                string result = ReadNextWord_Static(aLine2, ref pos0, ref lineEndReached);
                                // An empty or all-space line returns an empty first word and is
                                // skipped.
                                if (result != string.Empty)
                                {
                                    // Lines whose first word starts with '#' or '$' are treated as
                                    // comments and ignored.
                                    if (result[0] != '#' && result[0] != '$')
                                    {
                                        // Keywords are compared without regard to case, so
                                        // "NEWMTL" and "newmtl" match alike.
                                        if (string.Compare(result, "newmtl", true) == 0)
                                        {
                                            string materialName = string.Empty;
                                            // Takes every character after the separator following
                                            // "newmtl" and trims it, so a name containing spaces
                                            // stays whole; "newmtl Red Metal" gives "Red Metal".
                                            for (int d = pos0 + 1; d < aLine2.Length; d++)
                                            { materialName += aLine2[d].ToString(); }
                                            materialName = materialName.Trim();
                                            // The new material becomes current, so the property
                                            // lines below apply to it until the next newmtl.
                                            currentMaterial = new LanlaNor.SkinMaterial(materialName);
                                            ar_Materials.Add(currentMaterial);
                                        }
                                        else if (string.Compare(result, "Ka", true) == 0)
                                        {
                                            // A property line that comes before any newmtl finds
                                            // no current material and is dropped.
                                            if (currentMaterial != null)
                                            {
                                                currentMaterial.material.Ambient = ReadColorOBJ_Static(aLine2, ref pos0, ref lineEndReached);
                                            }
                                        }
                                        else if (string.Compare(result, "Kd", true) == 0)
                                        {
                                            if (currentMaterial != null)
                                            {
                                                // Only the RGB part is replaced, and the existing
                                                // alpha is kept, so a "d" line keeps its effect
                                                // whether it comes before or after Kd.
                                                currentMaterial.material.Diffuse = System.Drawing.Color.FromArgb(currentMaterial.material.Diffuse.ToColor().A, ReadColorOBJ_Static(aLine2, ref pos0, ref lineEndReached));
                                            }
                                        }
                                        else if (string.Compare(result, "Ks", true) == 0)
                                        {
                                            if (currentMaterial != null)
                                            {
                                                currentMaterial.material.Specular = ReadColorOBJ_Static(aLine2, ref pos0, ref lineEndReached);
                                            }
                                        }
                                        else if (string.Compare(result, "d", true) == 0)
                                        {
                                            if (currentMaterial != null)
                                            {
                                                // Opacity 0..1 becomes an alpha byte with rounding:
                                                // "d 0.5" gives 0.5*255+0.5 = 128, and a value above
                                                // 1 or below 0 is clamped to 255 or 0. A missing
                                                // value reads as 1, giving 255.
                                                int alpha = (int)(ReadFloatOBJ_Static(aLine2, ref pos0, ref lineEndReached) * 255 + 0.5f);
                                                alpha = Math.Max(0, alpha);
                                                alpha = Math.Min(255, alpha);
                                                // Rebuilds the diffuse colour with the new alpha and
                                                // the current RGB, so an earlier Kd colour survives.
                                                currentMaterial.material.Diffuse = new Color4(System.Drawing.Color.FromArgb(alpha, currentMaterial.material.Diffuse.ToColor()));
                                            }
                                        }
                                        else if (string.Compare(result, "Ns", true) == 0)
                                        {
                                            if (currentMaterial != null)
                                            {
                                                // Specular power is clamped to 0..1000, so "Ns 2000"
                                                // becomes 1000. A power of 0 later makes the
                                                // specular colour black in the pass after the loop.
                                                float Ns = ReadFloatOBJ_Static(aLine2, ref pos0, ref lineEndReached);
                                                Ns = Math.Max(0f, Ns);
                                                Ns = Math.Min(1000f, Ns);
                                                currentMaterial.material.Power = Ns;
                                            }
                                        }
                                        // map_Kd
                                        else if (string.Compare(result, "map_Kd", true) == 0)
                                        {
                                            if (currentMaterial != null)
                                            {
                                                string finalResult = string.Empty;
                                                // Reads everything after the keyword as one trimmed
                                                // string, so a texture file name containing spaces
                                                // is kept whole. If "map_Kd" is the last word on the
                                                // line, the loop does not run and finalResult stays
                                                // empty.
                                                while (lineEndReached == false)
                                                {
                                                    result = ReadRestOfTheLine(aLine2, ref pos0, ref lineEndReached);
                                                    finalResult = result;
                                                }
                                                if (finalResult != null)
                                                {
                                                    // When the import setting says to ignore the file's
                                                    // materials, no texture is created, but the material
                                                    // itself is still kept.
                                                    if (!SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.objImport_ignoreMaterialsInFile)
                                                    {
                                                        CreateTexture(graphicWindow, pathString, alternativeTextureFilePath, finalResult, currentMaterial);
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
                catch (Exception ext)
                {
                    // Errors are reported in a message box only in debug mode; otherwise they are
                    // silently swallowed and the partial list is returned.
                    if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ext.ToString());
                    }
                }

                // Runs even after an exception. Any material whose Power is 0, whether from an
                // explicit "Ns 0" or left at that value, gets its specular set to black.
                foreach (LanlaNor.SkinMaterial sm in ar_Materials)
                {
                    if (sm.material.Power == 0f)
                        sm.material.Specular = System.Drawing.Color.FromArgb(0, 0, 0);
                }

                return ar_Materials;
            }

            /// <summary>
            /// Scans forward word by word for the first word that parses as a float and returns it
            /// after CorrectFloatValue. Only words starting with a digit or '.' are tried, so
            /// "-0.5" or "+1" is passed over. If no word qualifies before the line ends, it returns
            /// 1.
            /// </summary>
            static float ReadFloatOBJ_Static(char[] strLine, ref int position, ref bool lineEndReached)
            {
                string text;
                while (lineEndReached == false)
                {
                    text = ReadNextWord_Static(strLine, ref position, ref lineEndReached);
                    text = text.Trim();
                    if (text != string.Empty && ((char.IsDigit(text[0])) || (text[0] == '.')))
                    {
                        try
                        {
                            // Invariant culture is used, so "0.5" parses the same under any system
                            // locale; a word like "1.2.3" throws and the scan moves on to the next
                            // word.
                            float f1 = My3DUtil.CorrectFloatValue(float.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
                            return f1;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
                // The fallback of 1 means a bare "d" line gives full opacity and a bare "Ns" line
                // gives a power of 1.
                return 1;
            }

            /// <summary>
            /// Instance wrapper that only forwards to the static reader.
            /// </summary>
            float ReadFloatOBJ(char[] strLine, ref int position, ref bool lineEndReached)
            {
                return ReadFloatOBJ_Static(strLine, ref position, ref lineEndReached);
            }

            /// <summary>
            /// Reads up to three floats as an RGB colour in the 0..255 range. Each float is scaled
            /// with rounding and clamped. If a word fails to parse, the whole colour falls back to
            /// white.
            /// </summary>
            static System.Drawing.Color ReadColorOBJ_Static(char[] strLine, ref int position, ref bool lineEndReached)
            {
                try
                {
                    // Green and blue start at -1 to mark them as not read, so a single value fills
                    // all three channels: "Kd 0.5" reads 128 and gives gray (128,128,128). Red
                    // starts at 0, so a keyword with no values gives black.
                    int[] color = new int[3] { 0, -1, -1 };
                    for (int i = 0; i < 3; i++)
                    {
                        // Stops as soon as the previous word ended the line; without this check
                        // the next read would return an empty word and throw.
                        if (lineEndReached)
                            break;

                        // Example: 0.2 * 255 + 0.5 = 51.5, truncated to 51. A value of 1.5 gives
                        // 383, which is clamped to 255.
                        int color1 = (int)(My3DUtil.CorrectFloatValue(float.Parse(ReadNextWord_Static(strLine, ref position, ref lineEndReached), System.Globalization.CultureInfo.InvariantCulture)) * 255 + 0.5f);
                        color1 = Math.Max(0, color1);
                        color1 = Math.Min(255, color1);
                        color[i] = color1;
                    }
                    if (color[1] == -1)
                        color[1] = color[0];
                    if (color[2] == -1)
                        color[2] = color[0];
                    return System.Drawing.Color.FromArgb(color[0], color[1], color[2]);
                }
                catch
                {
                }
                return System.Drawing.Color.White;
            }

            /// <summary>
            /// Instance wrapper that only forwards to the static colour reader.
            /// </summary>
            System.Drawing.Color ReadColorOBJ(char[] strLine, ref int position, ref bool lineEndReached)
            {
                return ReadColorOBJ_Static(strLine, ref position, ref lineEndReached);
            }

            /// <p>指定したテキストに対して、指定した開始カーソル位置から空白までの
            /// テキスト情報を取得する処理(非破壊メソッド)。</p>
            /// <param name="position">処理の途中結果が残るので、必ず変数を初期化して引き渡すこと</param>
            /// <returns>空白を除いた取得文字列</returns>
            string ReadNextWord(char[] strLine, ref int position, ref bool lineEndReached)
            {
                // Forwards to the static reader, which holds the cursor logic.
                return ReadNextWord_Static(strLine, ref position, ref lineEndReached);
            }

            /// <p>指定したテキストに対して、指定した開始カーソル位置から空白までの
            /// テキスト情報を取得する処理(非破壊メソッド)。</p>
            /// <param name="position">処理の途中結果が残るので、必ず変数を初期化して引き渡すこと</param>
            /// <returns>空白を除いた取得文字列</returns>
            static string ReadNextWord_Static(char[] strLine, ref int position, ref bool lineEndReached)
            {
                // Skips leading spaces by moving startPos forward, then counts non-space
                // characters until a space or a bracket-like delimiter. For "Kd 1 0" starting at
                // -1, the first call returns "Kd" and leaves position at 2, the space. The next
                // call starts at 3 and returns "1".
                string result = string.Empty;
                int startPos = position + 1;
                int count = 0;
                while (position < strLine.Length - 1)
                {
                    position++;
                    char c = strLine[position];
                    if (c == ' ')
                    {
                        // A space ends the word only after at least one character has been
                        // counted; leading spaces just shift startPos.
                        if (count > 0)
                        {
                            break;
                        }
                        else
                        {
                            startPos++;
                        }
                    }
                    else
                    {
                        count++;
                        // A quote or bracket is counted into the word and then ends it, so "ab(cd"
                        // gives "ab(" and then "cd" on the next call. A delimiter that comes first
                        // is returned alone.
                        if (c == '\"' || c == '(' || c == ')' || c == '{' || c == '}' || c == '[' || c == ']')
                        {
                            break;
                        }
                    }
                }
                // When nothing but spaces remain, count stays 0 and the empty string is returned;
                // callers use this to detect blank input.
                if (count > 0)
                {
                    result = new string(strLine, startPos, count);
                }
                // The flag is set only when the cursor has reached the last character. Trailing
                // spaces therefore keep it false until a further call consumes them. An empty
                // array sets it at once, because -1 equals Length - 1.
                if (position == strLine.Length - 1) lineEndReached = true;
                return result;
            }

            /// <summary>
            /// Appends every character after the cursor, moves the cursor to the end, sets
            /// lineEndReached and trims the result. After "map_Kd" in "map_Kd  my tex.png " this
            /// returns "my tex.png".
            /// </summary>
            static string ReadRestOfTheLine(char[] strLine, ref int position, ref bool lineEndReached)
            {
                string result = string.Empty;
                while (position < strLine.Length - 1)
                {
                    position++;
                    char c = strLine[position];
                    result += c.ToString();
                }
                if (position == strLine.Length - 1) lineEndReached = true;
                return result.Trim();
            }

            /// <summary>
            /// Builds a CharacterHolder with a "Bone_Root" frame and one child frame per mesh.
            /// BuildComponentFromOBJ fills the first component from the OBJ object at index. When
            /// the polygon-group import settings call for it, that component is split into a
            /// separate frame and component per group. The holder then goes through the shared
            /// import steps and has its bone, profile and animation data set up.
            /// </summary>
            CharacterHolder ConvertOBJObjectToCharacterHolder(Object_OBJ object_OBJ, int index,
                string characterName, float scale, SkinMaterial smIn, bool isCC3Style)
            {
                // Passed unchanged to DoCommonImportTask.
                bool isStandard = true;

                int mf;
                int mi;
                bool mm;
                string mx;
                mf = -1;
                mi = -1;
                mm = false;
                mx = characterName;
                // The character is created with -1 indices, null strings and a fresh GUID, and it
                // uses the graphicWindow field rather than the designer's window.
                LanlaNor.Character character = new StandardCharacter(mf, mi, (string)null, mm, mx, (string)null, (string)null, System.Guid.NewGuid().ToString(), false, (string)null, (string)null, (LanlaNor.AbstractGraphicWindow)graphicWindow, false, false);
                CharacterHolder characterHolder = new CharacterHolder(modelDesigner);
                characterHolder.CharacterObject = character;
                // Flags the holder as a plain mesh object, and the lines below put the character
                // into modelling and design mode with bones visible.
                characterHolder.isMeshObject = true;

                character.genericName = null;
                character.isInModeling = true;
                character.IsInDesignMode = true;
                character.boneVisible = true;

                // The root frame and every child frame start with identity transforms, so the
                // imported geometry is not moved until the axis matrix is applied in
                // DoCommonImportTask.
                character.frameRoot = new FrameDerived();
                character.frameRoot.TransformationMatrix = Matrix.Identity;
                character.frameRoot.TransformMatrixPrev = Matrix.Identity;
                character.frameRoot.Name = "Bone_Root";
                character.frameRoot.character = character;

                FrameDerived frameChild = new FrameDerived();
                frameChild.TransformationMatrix = Matrix.Identity;
                frameChild.TransformMatrixPrev = Matrix.Identity;
                // The first mesh frame takes its name from the OBJ object's name at index; the
                // group split can rename it later.
                frameChild.Name = (string)object_OBJ.objectNames[index];
                frameChild.character = character;

                MeshContainerDerived meshContainer = BaseCharacterHolder.CreateNewMeshContainer(false, (LanlaNor.AbstractGraphicWindow)modelDesigner.graphicWindow);

                frameChild.MeshContainer = meshContainer;
                // Attaches the mesh frame under the root before geometry is built, so
                // BuildComponentFromOBJ receives a frame that is already in the hierarchy.
                FrameDerived.AppendChild(character.frameRoot, frameChild);

                bool usedSkinMaterial;

                BuildComponentFromOBJ(characterHolder, frameChild, scale, object_OBJ, index, smIn, isCC3Style,
                    out usedSkinMaterial);

                // The passed-in material is registered on the holder only when the build reports
                // that it was used.
                if (usedSkinMaterial)
                {
                    characterHolder.AddMaterial(smIn);
                }

                // Splitting happens when objects are to be divided by polygon group, or when
                // meshes are to be divided and the mesh hierarchy UI is not hidden.
                if (SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.divideIntoObjectsByPolygonGroups || 
                    (SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.divideIntoMeshesByPolygonGroups && !modelDesigner.meshHierarchyModeUIHidden) )
                {
                    // Only the first component is split. Nothing is done when it has no polygons.
                    Component originalComponent = (Component)characterHolder.components[0];
                    if (originalComponent.totalNumPolys > 0)
                    {
                        ArrayList ar_Groups = new ArrayList();
                        // The hashtable keys collect each group once; only polygons that belong to
                        // exactly one group count.
                        Hashtable ht = new System.Collections.Hashtable();
                        foreach (Polygon p in originalComponent.ar_Polys)
                        {
                            if (p.polygonGroupHolder != null)
                            {
                                if (p.polygonGroupHolder.groups.Count == 1)
                                {
                                    ht[p.polygonGroupHolder.groups[0]] = true;  // just using it as a key container
                                }
                            }
                        }
                        foreach (object o in ht.Keys)
                        {
                            ar_Groups.Add(o);
                        }
                        if (ar_Groups.Count > 0)
                        {
                            // see if there are possible groups of 3
                            int numPossibleMeshes = 0;
                            // Estimates how much extra geometry the splits need. For each vertex
                            // it gathers the groups of its surrounding polygons, using one shared
                            // placeholder for ungrouped ones, and adds the list size minus one. A
                            // vertex between groups A and B adds 1.
                            foreach (Vertex v in originalComponent.ar_Vertexs)
                            {
                                ArrayList ar_Polys = Vertex.GetAllPolysFromSmoothGroups(v);
                                ArrayList ar_Groups2 = new ArrayList();
                                GeneralGroup baseGroup = new GeneralGroup(string.Empty);
                                foreach (Polygon p in ar_Polys)
                                {
                                    GeneralGroup thisGroup = baseGroup;
                                    if (p.polygonGroupHolder != null && p.polygonGroupHolder.groups.Count == 1)
                                    {
                                        thisGroup = (GeneralGroup)p.polygonGroupHolder.groups[0];
                                    }
                                    else ar_Groups2.Add(baseGroup);
                                    if (!ar_Groups2.Contains(thisGroup)) ar_Groups2.Add(thisGroup);
                                }
                                numPossibleMeshes += ar_Groups2.Count - 1;
                            }
                            int numNeededMeshes = 0;
                            // Counts the edges whose two polygons have different groups. An edge
                            // with a polygon on only one side is not counted, and a polygon
                            // without exactly one group counts as null.
                            foreach (Edge e in originalComponent.ar_Edges)
                            {
                                Polygon pa = (Polygon)Edge.GetPolyA(e);
                                // pa and pb are the polygons on either side of the edge; when
                                // their groups differ, the edge counts toward numNeededMeshes.
                                Polygon pb = (Polygon)Edge.GetPolyB(e);
                                if (pa != null && pb != null)
                                {
                                    GeneralGroup ga = null;
                                    GeneralGroup gb = null;
                                    if (pa.polygonGroupHolder != null && pa.polygonGroupHolder.groups.Count == 1)
                                    {
                                        ga = (GeneralGroup)pa.polygonGroupHolder.groups[0];
                                    }
                                    if (pb.polygonGroupHolder != null && pb.polygonGroupHolder.groups.Count == 1)
                                    {
                                        gb = (GeneralGroup)pb.polygonGroupHolder.groups[0];
                                    }
                                    if (ga != gb) numNeededMeshes++;
                                }
                            }

                            if (numPossibleMeshes > 0 || numNeededMeshes > 0)
                            {
                                // Both counts are doubled and handed over as room for the vertices
                                // and edges the splits below add.
                                originalComponent.AllocateNewGeometryInMemory(2 * numPossibleMeshes, 2 * numNeededMeshes, 0);

                                // duplicate vertex, adding
                                foreach (GeneralGroup group in ar_Groups)
                                {
                                    ArrayList selectedPolygons = new ArrayList();
                                    foreach (Polygon p in originalComponent.ar_Polys)
                                    {
                                        if (p != null)
                                        {
                                            GeneralGroup thisGroup = null;

                                            if (p.polygonGroupHolder != null)
                                            {
                                                if (p.polygonGroupHolder.groups.Count == 1)
                                                {
                                                    thisGroup = (GeneralGroup)p.polygonGroupHolder.groups[0];
                                                }
                                            }
                                            // Selection is overwritten on every polygon in each
                                            // pass; the flags are cleared again after conversion.
                                            p.selected = (thisGroup == group);
                                            if (thisGroup == group)
                                            {
                                                selectedPolygons.Add(p);
                                            }
                                        }
                                    }
                                    // A successful split clears normalsModified on the component.
                                    if (selectedPolygons.Count > 0 && Util.SplitPolygons(originalComponent, selectedPolygons, false,false) == true) originalComponent.normalsModified = false;
                                }
                            }
                            // Brings the custom normal data back in line with the component after
                            // the splits.
                            BaseComponent.SynclonizeCustomNormalInfo(originalComponent);
                        }

                        // see if need breakup into more components
                        {
                            // A group is rejected if any vertex of its polygons touches, through
                            // edges, a polygon that has no group holder, has more than one group,
                            // or has a different group. Rejected groups are removed from the list,
                            // so their polygons stay in the original component.
                            ArrayList ar_badGroupList = new ArrayList();
                            foreach (GeneralGroup group in ar_Groups)
                            {
                                bool isBad = false;
                                foreach (Polygon p in originalComponent.ar_Polys)
                                {
                                    if (p.polygonGroupHolder != null)
                                    {
                                        if (p.polygonGroupHolder.groups.Count > 0)
                                        {
                                            if (p.polygonGroupHolder.groups[0] == group)
                                            {
                                                ArrayList ar_Vertexs = new ArrayList(BasePolygon.GetVertexArray(p));
                                                foreach (Vertex v in ar_Vertexs)
                                                {
                                                    ArrayList ar_Polygons2 = Vertex.GetAllPolysFromEdges(v);
                                                    foreach (Polygon p2 in ar_Polygons2)
                                                    {
                                                        if (p2.polygonGroupHolder != null)
                                                        {
                                                            if (p2.polygonGroupHolder.groups.Count == 1)
                                                            {
                                                                if (p2.polygonGroupHolder.groups[0] != group)
                                                                {
                                                                    isBad = true;
                                                                    break;
                                                                }
                                                            }
                                                            else { isBad = true; break; }
                                                        }
                                                        else { isBad = true; break; }                                                        
                                                    }
                                                    if (isBad) break;
                                                }
                                            }
                                        }
                                        if (isBad) break;
                                    }
                                }
                                if (isBad) ar_badGroupList.Add(group);
                            }
                            foreach (object b in ar_badGroupList)
                            {
                                ar_Groups.Remove(b);
                            }

                            // need at least two group and then make one extra parent object
                            ar_Groups.Add(null);   // to acconmodate the main object that will be on top of combo box 
                            // One list per group plus a last slot for the polygons left over,
                            // which matches the null entry just added.
                            ArrayList[] ar_NewLists = new ArrayList[ar_Groups.Count];
                            {
                                ArrayList finalPolys = new ArrayList();
                                // flag all polygons
                                foreach (Polygon p in originalComponent.ar_Polys) p.generalFlag = true;
                                // get polygons assigned to each of the groups indicating they have to go another component of the object that was imported
                                for (int j = 0; j < ar_Groups.Count - 1; j++)
                                {
                                    // Lists are filled in group order, and a polygon joins only
                                    // the first matching group while its generalFlag is still
                                    // true. Clearing the flag keeps it out of every later list and
                                    // out of the leftover list.
                                    ArrayList ar_Polygons= new ArrayList();
                                    ar_NewLists[j] = ar_Polygons;
                                    GeneralGroup group = (GeneralGroup)ar_Groups[j];
                                    foreach (Polygon p in originalComponent.ar_Polys)
                                    {
                                        if (p.generalFlag && p.polygonGroupHolder!=null && p.polygonGroupHolder.groups.Count> 0 && p.polygonGroupHolder.groups[0] == group)
                                        {
                                            p.generalFlag = false;
                                            ar_Polygons.Add(p);
                                        }
                                    }
                                }
                                // get non-flagged polygons
                                foreach (Polygon p in originalComponent.ar_Polys)
                                {
                                    // Polygons still flagged belong to no accepted group and stay
                                    // with the original component.
                                    if (p.generalFlag) finalPolys.Add(p);

                                }
                                ar_NewLists[ar_Groups.Count-1] = finalPolys;

                                {
                                    ArrayList ar_Bones= new ArrayList();
                                    ArrayList ar_Meshes = new ArrayList();

                                    // When no polygon is left over, the original frame and
                                    // component are reused for the first group and renamed after
                                    // it. Only groups 1 onward get new frames, so the loop starts
                                    // at 1.
                                    if (finalPolys.Count == 0)
                                    {
                                        // if original object is completely covered and all polygons became assigned to bones to be created, then recycle that object
                                        // used as a bone in so make it the first bone in the list and no need all any more polygons from other components into it after that
                                        GeneralGroup group = (GeneralGroup)ar_Groups[0];
                                        // Empty or null group names fall back to "Bone_01" and
                                        // "Mesh_01", and each name is made unique against the
                                        // names already gathered in ar_Bones or ar_Meshes.
                                        string name2 = My3DUtil.GetUniqueName(ar_Bones, group.name != null && group.name != string.Empty ? group.name : "Bone_01");
                                        ar_Bones.Add(name2);
                                        frameChild.Name = name2;

                                        string name = My3DUtil.GetUniqueName(ar_Meshes, group.name != null && group.name != string.Empty ? group.name : "Mesh_01");
                                        ar_Meshes.Add(name);
                                        originalComponent.Name = name;

                                        // The upper bound skips the last slot, which holds the
                                        // empty leftover list.
                                        for (int i = 1; i < ar_Groups.Count - 1; i++)
                                        {
                                            group = (GeneralGroup)ar_Groups[i];
                                            string boneName = My3DUtil.GetUniqueName(ar_Bones, group.name != null && group.name != string.Empty ? group.name : "Bone_01");

                                            ar_Bones.Add(boneName);
                                            string meshName = My3DUtil.GetUniqueName(ar_Meshes, group.name != null && group.name != string.Empty ? group.name : "Mesh_01");
                                            ar_Meshes.Add(meshName);

                                            ArrayList selectedPolygons = ar_NewLists[i];

                                            // Each new frame is a direct child of the root with an
                                            // identity transform and its own mesh container,
                                            // alongside the first mesh frame.
                                            FrameDerived newFrameChild = new FrameDerived();
                                            newFrameChild.TransformationMatrix = Matrix.Identity;
                                            newFrameChild.TransformMatrixPrev = Matrix.Identity;
                                            newFrameChild.Name = boneName;
                                            newFrameChild.character = character;

                                            MeshContainerDerived newMeshContainer = BaseCharacterHolder.CreateNewMeshContainer(false, (LanlaNor.AbstractGraphicWindow)modelDesigner.graphicWindow);

                                            newFrameChild.MeshContainer = newMeshContainer;
                                            FrameDerived.AppendChild(character.frameRoot, newFrameChild);
                                            newFrameChild.parentFrame = character.frameRoot;

                                            Component newComponent = new Component();
                                            characterHolder.components.Add(newComponent);

                                            newComponent.characterHolder = characterHolder;
                                            newComponent.frame = newFrameChild;
                                            newComponent.Name = meshName;

                                            // Moves the group's polygons out of the original
                                            // component into the new one, which then takes on the
                                            // original's normalsModified flag.
                                            Util.MovePolygonsBtwComponents(newComponent, originalComponent, selectedPolygons, true);
                                            newComponent.normalsModified = originalComponent.normalsModified;

                                            newComponent.TidyUpSubobjectArrays();

                                            // The original is tidied and its normals synchronised
                                            // after every move, because it shrinks on each loop
                                            // pass.
                                            originalComponent.TidyUpSubobjectArrays();
                                            BaseComponent.SynclonizeCustomNormalInfo(originalComponent);

                                        }
                                    }
                                    else
                                    {
                                        // if original does not get all the polygons, create a new mesh for it and hide it under hidden "ObjectRelatedBone"
                                        for (int i = 0; i < ar_Groups.Count - 1; i++)
                                        {
                                            // In this branch every accepted group, from index 0
                                            // on, gets a new frame and component; the original
                                            // component keeps the leftover polygons and its name.
                                            GeneralGroup group = (GeneralGroup)ar_Groups[i];
                                            string boneName = My3DUtil.GetUniqueName(ar_Bones, group.name != null && group.name != string.Empty ? group.name : "Bone_01");

                                            ar_Bones.Add(boneName);
                                            string meshName = My3DUtil.GetUniqueName(ar_Meshes, group.name != null && group.name != string.Empty ? group.name : "Mesh_01");
                                            ar_Meshes.Add(meshName);
                                            ArrayList selectedPolygons = ar_NewLists[i];

                                            FrameDerived newFrameChild = new FrameDerived();
                                            newFrameChild.TransformationMatrix = Matrix.Identity;
                                            newFrameChild.TransformMatrixPrev = Matrix.Identity;
                                            newFrameChild.Name = boneName;
                                            newFrameChild.character = character;

                                            MeshContainerDerived newMeshContainer = BaseCharacterHolder.CreateNewMeshContainer(false, (LanlaNor.AbstractGraphicWindow)modelDesigner.graphicWindow);

                                            newFrameChild.MeshContainer = newMeshContainer;
                                            FrameDerived.AppendChild(character.frameRoot, newFrameChild);
                                            newFrameChild.parentFrame = character.frameRoot;

                                            Component newComponent = new Component();
                                            characterHolder.components.Add(newComponent);

                                            newComponent.characterHolder = characterHolder;
                                            newComponent.frame = newFrameChild;
                                            newComponent.Name = meshName;

                                            // Same move, tidy and normal synchronisation as in the
                                            // branch above, with the original keeping its own
                                            // frame.
                                            Util.MovePolygonsBtwComponents(newComponent, originalComponent, selectedPolygons, true);
                                            newComponent.normalsModified = originalComponent.normalsModified;

                                            newComponent.TidyUpSubobjectArrays();

                                            originalComponent.TidyUpSubobjectArrays();
                                            BaseComponent.SynclonizeCustomNormalInfo(originalComponent);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                

                // do the rest of the stuf needed
                foreach (BaseComponent newComponent in characterHolder.components)
                {
                    // Clears vertex weights and the edge and polygon selection on every component,
                    // including the selection flags set during group splitting.
                    newComponent.TidyUpSubobjectArrays();
                    foreach (Vertex v in newComponent.ar_Vertexs) v.weight = 0;
                    foreach (Edge newEdge in newComponent.ar_Edges) newEdge.selected = false;
                    foreach (Polygon newPolygon in newComponent.ar_Polys) newPolygon.selected = false;
                }

                // Default conversion matrix: identity with M33 = -1, which flips Z. It is used for
                // any up-axis setting other than 0 or 2.
                Matrix m = Matrix.Identity;
                m.M11 = 1.0f;
                m.M12 = 0f;
                m.M13 = 0f;

                m.M21 = 0f;
                m.M22 = 1.0f;
                m.M23 = 0f;

                m.M31 = 0f;
                m.M32 = 0f;
                m.M33 = -1f;
                // override by parameter best option
                int axis = SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.objImport_upAxisType;
                // Setting 0 replaces the default with the X-up matrix and setting 2 with the Z-up
                // matrix.
                if (axis == 0)
                {
                    m = GetConvertMatrix(UpAxisType.X_UP);
                }
                else if (axis == 2)
                {
                    m = GetConvertMatrix(UpAxisType.Z_UP);
                }

                // The chosen matrix and the isStandard flag go into the shared import step, which
                // runs once after all frames and components exist.
                DoCommonImportTask(characterHolder, isStandard, m, true, true);
                // Custom normals are set up only when the holder renders with sharp or soft edges.
                if (characterHolder.renderInSharpEdges || characterHolder.renderInSoftEdges)
                {
                    foreach (Component component in characterHolder.components)
                    {
                        component.SetUpCustomNormals();
                    }
                }
                // make sure all groups are setup up properly (assignments are made in Directx style clockwise and not in Wavefront OBJ3d style anticlockwise)

                foreach (Component component in characterHolder.components)
                {
                    foreach (BaseVertex v in component.ar_Vertexs)
                    {
                        int index2 = v.vertexIndexInArray;
                        // Reassigns each vertex's attaching smooth group after the import
                        // transforms and any splits.
                        BaseVertex.AssignAttachingSmoothGroup(v);
                    }
                    foreach (BasePolygon baseP in component.ar_Polys)
                    {
                        Polygon p = (Polygon)baseP;
                        BaseVertex[] ar_vs = BasePolygon.GetVertexArray(p);
                        // Writes each polygon's own vertex array back through SetPolygonVertices,
                        // so the polygon's vertex data is set again through that call.
                        BasePolygon.SetPolygonVertices(p, ar_vs);
                    }
                }

                // Frame matrices are updated before the bone properties, profile data, helping
                // frame infos and animation drawing data are computed from the finished hierarchy.
                character.UpdateFrameMatrices();

                characterHolder.SetBoneProperties();
                characterHolder.ComputeProfileData();
                Character.SetupHelpingFrameInfos(characterHolder.CharacterObject);
                characterHolder.CharacterObject.SetupAnimationDrawingData();
                // Returns the holder with every split component in characterHolder.components, the
                // first of which may have been renamed.
                return characterHolder;
            }
        }
    }
}
